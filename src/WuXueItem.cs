/// <summary>
/// 武学列表
/// </summary>
using Broadcast;
using UnityEngine;

/// <summary>
/// One row of the martial-arts list. It shows a WuGongData's name, icon, equipped flag and red
/// point, and broadcasts a selection message when invoked.
/// </summary>
public class WuXueItem : MonoBehaviour
{
    public RedPoint RedPoint;
    public GameObject EquippedFlag;
    public UILabel ItemLbl;
    public UI2DSprite IconSprite;
    public UI2DSprite SkillBg;
    public GameObject SelectFxObj;
    public UIDragScrollView DragScrollView;

    /// <summary>
    /// Set by SetData. UpdateUI and Invoke_Select both read it, so SetData must run before either
    /// of them.
    /// </summary>
    private WuGongData _wuGongData;

    /// <summary>
    /// 武功信息对象
    /// </summary>
    public WuGongData WuGongData
    {
        get
        {
            return _wuGongData;
        }
    }

    /// <summary>
    /// 初始化武学对象
    /// </summary>
    /// <param name="scrollView"></param>
    public void Init(UIScrollView scrollView)
    {
        // Pointing the drag forwarder at the shared scroll view lets a drag that starts on this
        // row scroll the whole list.
        DragScrollView.scrollView = scrollView;
        SelectFxObj.SetActive(false);
    }

    /// <summary>
    /// 设置武学项的数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lv"></param>
    public void SetData(int id, int lv)
    {
        // The row shows the config entry for this exact id. Passing a different step id from the
        // same series therefore changes every displayed value.
        _wuGongData = DataManager.WuGongData.GetObject(id);

        UpdateUI();
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpdateUI()
    {
        ItemLbl.color = Common.GetQualityColor((QUALITY_EMUM)(_wuGongData.Quality));
        ItemLbl.text = _wuGongData.Name;
        IconSprite.sprite2D = Common.GetSpriteFromResources(
            ResourceType.Textures + "/WuGong/Icon/" + _wuGongData.Icon, false);

        // Step 0 tints the icon and background black, marking a martial art that is not learned;
        // any other step shows them in white.
        if (_wuGongData.Step == 0)
        {
            IconSprite.color = Color.black;
            ((UIWidget)SkillBg).color = Color.black;
        }
        else
        {
            IconSprite.color = Color.white;
            ((UIWidget)SkillBg).color = Color.white;
        }

        // The equipped flag is recomputed from the user's equipped list on every refresh, so
        // calling UpdateUI after equipping or unequipping keeps it current.
        if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Contains(_wuGongData.Id))
        {
            EquippedFlag.gameObject.SetActive(true);
        }
        else
        {
            EquippedFlag.gameObject.SetActive(false);
        }

        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.武学_升级升阶, _wuGongData.Id);
    }

    /// <summary>
    /// 选中武学
    /// </summary>
    public void Invoke_Select()
    {
        // The exact id is sent as the payload under the WUXUE_SELECT_WUXUE message name. Listeners
        // decide what selection does, such as LeftPanel.OnSelectWuXue.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), _wuGongData.Id);
    }
}
