/*
 * One entry in the technique equip grid. SetData looks up the WuGongData row by id, stores the
 * equipped flag, the slot index and the level, and then paints the entry. The entry shows the
 * icon, the locked or unlocked mark, the slot number, the name in its quality color, and the
 * level. Invoke_Use checks that the technique is unlocked, that it is owned and that a slot is
 * free. Only then does it ask ProxyUser to toggle the technique's equipped state.
 */
using UnityEngine;

public class WuXueSelectUseItem : MonoBehaviour
{
    private WuGongData _wuGongData;
    public UI2DSprite IconSprite;
    public UILabel IndexLbl;
    public GameObject IndexRoot;
    public GameObject LockFlag;
    public GameObject UnLockFlag;
    public UILabel WuGongNameLbl;
    public UILabel WuGongLvLbl;

    private bool _using;     // true选中,false未选中
    private int _index;
    private int _lv;

    public void Init()
    {
        
    }

    public void SetData(int wuGongId , bool use , int index , int lv)
    {
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);
        _using = use;
        _index = index;
        _lv = lv;

        // With no row for the id, UpdateUI is skipped because it dereferences _wuGongData. The
        // stored flag, index and level still change.
        if (_wuGongData == null)
        {
            return;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Icon
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/WuGong/Icon/" + _wuGongData.Icon);
        // Step 0 marks a technique that has not been learned yet. Any higher step shows as
        // unlocked.
        if (_wuGongData.Step == 0)
        {
            // 锁
            LockFlag.SetActive(true);
            UnLockFlag.SetActive(false);
        }
        else
        {
            // 解锁
            LockFlag.SetActive(false);
            UnLockFlag.SetActive(true);
        }

        if (_using)
        {
            IndexRoot.SetActive(true);
            // The slot index is zero-based but is shown one-based, so index 2 reads as 3.
            IndexLbl.text = (_index + 1).ToString();
        }
        else
        {
            IndexRoot.SetActive(false);
            
        }
        // 名字,颜色
        WuGongNameLbl.text = _wuGongData.Name;
        WuGongNameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_wuGongData.Quality);
        // 等级
        WuGongLvLbl.text = "LV" + _lv.ToString();
    }

    public void Invoke_Use()
    {
        if (_wuGongData.Step == 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1f);
            HudTips.Instance.PlayTip("绝学还未解锁", 1f, 0f);
            return;
        }

        // When all Common.WuGongEquipMaxCount slots are taken, only an already equipped entry may
        // go on, which unequips it. An unequipped entry just plays a click sound.
        if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count >= Common.WuGongEquipMaxCount 
            && !_using )
        {
            // 已经满装备，只能卸下 _using = true 的item
            AudioManager.PlaySound(AudioManager.SelectFilePath_1, 0.1f, 1f);
            return;
        }

        // Ownership is checked apart from Step: the id must be in UserInfo.WuGong with a count
        // above zero. Passing every check sends !_using, so an equipped entry is removed and an
        // unequipped one is added.
        if (!ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id) || 
            ProxyUser.Instance.RecLogin.UserInfo.WuGong[_wuGongData.Id] <= 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1f);
            HudTips.Instance.PlayTip("绝学还未解锁", 1f, 0f);
            return;
        }

        // 发送请求
        ProxyUser.Instance.ReqWuGongChange(_wuGongData.Id, !_using);
    }
}
