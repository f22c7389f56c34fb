/*
 * Shows the level-upgrade view for the selected equipment through its own display copy of an
 * EquipItem. HudEquip passes the user level, equipment id and equipment level through SetData.
 * UpdateUI feeds them to the copy, then builds the title from the copy's name, step text and data,
 * and combines ProxyUser's current and next-level stats. Invoke_Upgrade checks the max level, the
 * player level and silver before it sends the request. PlayEffects runs after HudEquip hears that
 * the upgrade succeeded.
 */
using UnityEngine;

public class EquipUpgradePanel : MonoBehaviour
{

    public RedPoint RedPoint;

    EquipItem _equipItem;
    public GameObject ItemsParent;
    public EquipBottomPanel EquipBottomPanel;
    public ParticleSystem Fx;

    public UI2DSprite UpgradeBtnSprite;

    public UILabel EquipItemName;
    public UILabel Attack;
    public UILabel Defence;
    public UILabel Health;

    public Vector3 RealValue;
    public Vector3 NextUpgradeValue;

    public UILabel UpgradeCostCoins;

    int _userLv;
    int _equipId;
    int _equipLv;

    public void Init(HudEquip manager)
    {
        Fx.gameObject.SetActive(false);

        // The copy is built once and scaled to 0.85 so that EquipItem hides its Type2Root. Its
        // collider is banned, so it never broadcasts a selection.
        if (_equipItem == null)
        {
            _equipItem = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/EquipItem")) as GameObject).GetComponent<EquipItem>();
            _equipItem.transform.parent = ItemsParent.transform;
            _equipItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            _equipItem.transform.localPosition = Vector3.zero;
            _equipItem.BanCollider = true;
        }
        _equipItem.Init();
    }

    public void SetData(int userLv, int equipId, int equipLv)
    {
        _userLv = userLv;
        _equipId = equipId;
        _equipLv = equipLv;

        UpdateUI();
    }

    public void UpdateUI()
    {
        //没有数据的情况
        if (_userLv == 0 || _equipId == 0)
        {
            // A user level or equipment id of zero means SetData has not supplied data yet, so
            // nothing is drawn.
            return;
        }

        _equipItem.SetData(_userLv, _equipId, _equipLv);

        //强化后名字
        if (_equipItem.EquipData.Step != 0)
        {
            // The title wraps the name and step text in the quality colour tag, which [-] closes.
            EquipItemName.text = Common.GetQualityColorByString(_equipItem.EquipData.Quality) + _equipItem.ItemName.text + " " + _equipItem.StepValue.text + "[-]";
        }
        else
        {
            EquipItemName.text = Common.GetQualityColorByString(_equipItem.EquipData.Quality) + _equipItem.ItemName.text + "[-]";
        }
        //强化x银币
        UpgradeCostCoins.text = DataManager.EquipUpgradeData.GetObject(_equipLv).NeedSilverNumber.ToString();

        //强化前数值,颜色
        RealValue = ProxyUser.Instance.CalculateEquipValue(_equipId, _equipLv);
        //强化后数值,颜色
        NextUpgradeValue = ProxyUser.Instance.CalNextUpgradeValue(_equipId, _equipLv);

        //数值
        Attack.text = RealValue.x.ToString() + Common.GetQualityColorByString(_equipItem.EquipData.Quality) + " +" + NextUpgradeValue.x.ToString() + "[-]";
        // Each stat shows the current value and then the next-level gain in the quality colour, so
        // 120 and 15 give "120 +15".
        Defence.text = RealValue.y.ToString() + Common.GetQualityColorByString(_equipItem.EquipData.Quality) + " +" + NextUpgradeValue.y.ToString() + "[-]";
        Health.text = RealValue.z.ToString() + Common.GetQualityColorByString(_equipItem.EquipData.Quality) + " +" + NextUpgradeValue.z.ToString() + "[-]";

        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.装备_升级, _equipId);
    }

    /// <summary>
    /// 升级装备等级
    /// </summary>
    public void Invoke_Upgrade()
    {
        //满阶
        if ( _equipLv >= DataManager.GetMaxEquipLevel())
        {
            HudTips.Instance.PlayTip("装备满级");
            return;
        }

        //钱不足
        int needCoins = _equipItem.EquipUpgradeData.NeedSilverNumber;

        // The equipment level may not pass the player's level, so level 30 gear with a level 30
        // player is refused.
        if( _equipLv >= ProxyUser.Instance.RecLogin.UserInfo.Lv )
        {
            HudTips.Instance.PlayTip("装备等级不能大于玩家等级");
            return;
        }

        // needCoins comes from the upgrade record of the current level, the same cost the label
        // shows. A shortfall opens the buy window for the difference.
        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < needCoins)
        {
            HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null, true) as HudBuyGoldOrSilver;
            hud.SetData(2, needCoins - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.EquipSystem);
            return;
        }

        //升级
        ProxyUser.Instance.ReqEquipUpgradeLevel(_equipId);
    }

    public void PlayEffects()
    {
        Fx.gameObject.SetActive(true);
        Fx.Play(true);

        AudioManager.PlaySound(AudioManager.UpgradePath, 0.1f, 1f);
    }
}
