/*
 * Drives the technique level-upgrade panel. SetData looks up the technique row, the upgrade row
 * for the current level and the next level's row. UpdateUI shows the level against the step's cap,
 * the stat bonuses with their gain at the next level, and the buttons. One level is bought with
 * silver through ReqWuGongUpgradeLevel. The max level is bought with the WuGongMaxLv gift bag, or
 * reached by a one-key request when the server allows it.
 */
using UnityEngine;
using System.Collections.Generic;

// WuXueStepPanel, WuXueUpgradePanel, WuXuePanel 两两沟通
public class WuXueUpgradePanel : MonoBehaviour
{
    // hud 对象
    
    public RedPoint RedPoint;

    public UILabel CurLvLbl;
    public UILabel CurMaxLvLbl;
    public GameObject MaxFlag;
    public GameObject UnMaxFlag;
    public GameObject BtnRoot;
    public UILabel UpgradeCostLbl;
    public UI2DSprite UpgradeOneLvSprite;
    public UI2DSprite UpgradeMaxLvSprite;
    public UILabel UpgradeMaxCostLbl;

    private int _wuGongId;
    private int _curLv;

    private WuGongData _wuGongData;
    private WuGongUpgradeData _wuGongUpgradeData;
    private WuGongUpgradeData _wuGongNextUpgradeData;
    public ParticleSystem NumberUpgradeFx;
    public List<GameObject> OneKeyLvBtn;
    public GameObject FingerBtnTips;

    private HudWuXue _manager;
    public UILabel AttackAddLbl;
    public UILabel DefenceAddLbl;
    public UILabel HealthAddLbl;

    private BuyData _buyData;
    private GiftBagData _giftBagData;
    private List<Vector2> _rewards;
    // 是否点击购买了
    private bool _buying;

    // Use this for initialization
    public void Init(HudWuXue manager)
    {
        _manager = manager;
        InitGiftBagData();
        OnServerControl();

        FingerBtnTips.SetActive(false);
    }

    public void SetData(int wuGongId, int curLv)
    {
        _curLv = curLv;
        _wuGongId = wuGongId;
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);
        // Upgrade rows are keyed by level. Without a row for _curLv, both display methods return
        // early and the next-level row is left unchanged.
        _wuGongUpgradeData = DataManager.WuGongUpgradeData.GetObject(_curLv);

        if (_wuGongUpgradeData != null)
        {
            _wuGongNextUpgradeData = DataManager.GetNextLvWuGongData(_wuGongUpgradeData);
        }
    }

    public void UpdateUI()
    {
        CurLvLbl.text = "LV." + _curLv.ToString();
        // Uses NGUI color tags: the current level in one color, then "/cap" in another, so 5 of 20
        // reads 5/20.
        CurMaxLvLbl.text = "[ef1e02]" + _curLv.ToString() + "[-][623323]/" + _wuGongData.UpgradeLvLimit.ToString() + "[-]";

        UpdateGFXPanel();
        UpdateBtnDisplay();

        // 红点处理
        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.武学_升级, _wuGongData.Id);
    }

    public void OnServerControl()
    {
        if (ProxyUser.Instance.RecServerControl == null)
        {
            return;
        }

        if (ProxyUser.Instance.RecServerControl.SwitchControl.OneKeyFullLv != 0)
        {
            // Every one-key button follows the server switch. Without control data they keep their
            // state.
            for (int i = 0; i < OneKeyLvBtn.Count; i++)
            {
                OneKeyLvBtn[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < OneKeyLvBtn.Count; i++)
            {
                OneKeyLvBtn[i].SetActive(false);
            }
        }
    }

    public void UpdateGFXPanel()
    {
        if (_wuGongUpgradeData == null)
        {
            return;
        }
        // 如果已经满级，则只显示 curValue
        if (_wuGongData.UpgradeLvLimit == _curLv)
        {
            // 攻伤
            int attackAdd = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongUpgradeData.AttackAdd);
            // Each bonus is the technique's per-level rate times the upgrade row's value, rounded.
            // Rate 1.5 with AttackAdd 40 gives 60. At the cap only this current value is shown.
            AttackAddLbl.text = "[623323]" + attackAdd.ToString() + "[-]";

            // 防御
            attackAdd = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongUpgradeData.DefenceAdd);
            DefenceAddLbl.text = "[623323]" + attackAdd.ToString() + "[-]";

            // 生命
            attackAdd = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongUpgradeData.HealthAdd);
            HealthAddLbl.text = "[623323]" + attackAdd.ToString() + "[-]";


        }
        else
        {
            // 攻伤
            int attackAdd = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongUpgradeData.AttackAdd);
            // Below the cap the gain to the next level is appended. Here 60 now and 72 next reads
            // "60 +12".
            int nextAttackAdd = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongNextUpgradeData.AttackAdd);
            AttackAddLbl.text = "[623323]" + attackAdd.ToString() + "[-] [007f04]+" + (nextAttackAdd - attackAdd).ToString() + "[-]";

            // 防御
            attackAdd = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongUpgradeData.DefenceAdd);
            nextAttackAdd = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongNextUpgradeData.DefenceAdd);
            DefenceAddLbl.text = "[623323]" + attackAdd.ToString() + "[-] [007f04]+" + (nextAttackAdd - attackAdd).ToString() + "[-]";

            // 生命
            attackAdd = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongUpgradeData.HealthAdd);
            nextAttackAdd = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongNextUpgradeData.HealthAdd);
            HealthAddLbl.text = "[623323]" + attackAdd.ToString() + "[-] [007f04]+" + (nextAttackAdd - attackAdd).ToString() + "[-]";
        }
        
    }

    public void UpdateBtnDisplay()
    {
        if (_wuGongUpgradeData == null)
        {
            return;
        }
        // The cost of one level comes from the current level's row.
        UpgradeCostLbl.text = _wuGongUpgradeData.NeedSilverNumber.ToString();

        // At the cap the buttons are hidden and tinted black. The finger tip, which points toward
        // advancing the step, shows only while a further step exists.
        if (_wuGongData.UpgradeLvLimit == _curLv)
        {
            UpgradeOneLvSprite.color = Color.black;
            UpgradeMaxLvSprite.color = Color.black;
            BtnRoot.SetActive(false);
            MaxFlag.SetActive(true);
            UnMaxFlag.SetActive(false);

            WuGongData nextStepWuGongData = DataManager.GetNextStepWuGongData(_wuGongData);
            if (nextStepWuGongData != _wuGongData)
            {
                FingerBtnTips.SetActive(true);
                // 进阶手指提示
            }
            else
            {
                FingerBtnTips.SetActive(false);
            } 
        }
        else
        {
            UpgradeOneLvSprite.color = Color.white;
            UpgradeMaxLvSprite.color = Color.white;
            BtnRoot.SetActive(true);
            MaxFlag.SetActive(false);
            UnMaxFlag.SetActive(true);

            FingerBtnTips.SetActive(false);
        }
        // The price is in hundredths, so 600 shows as 6.
        UpgradeMaxCostLbl.text = "花费" + (_buyData.Price / 100f) + "元立即购买";
    }

    public void Invoke_Upgrade()
    {
        if (_wuGongData.UpgradeLvLimit == _curLv)
        {
            //满级
            HudTips.Instance.PlayTip("当前已经满级", 1f, 0f);
            return;
        }

        // 到界限
        if (_curLv >= _wuGongData.UpgradeLvLimit)
        {
            HudTips.Instance.PlayTip("当前等级已达上限,请进阶绝学", 1f, 0f);
            return;
        }

        if (_wuGongUpgradeData.NeedSilverNumber > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            // 金钱不够
            HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            // The shortfall is cost minus held silver, so a cost of 1000 with 650 held gives 350.
            hudBuyGoldOrSilver.SetData(2, _wuGongUpgradeData.NeedSilverNumber - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.WuXueSystem);
            return;
        }
        // Passes false for a single level; ReqingWuGongFastMaxLv passes true.
        ProxyUser.Instance.ReqWuGongUpgradeLevel(_wuGongId, false);
    }


    public void InitGiftBagData()
    {
        // Clears _buying and takes the first WuGongMaxLv gift bag for price and rewards.
        _buying = false;
        _giftBagData = DataManager.GetGiftBagData(GiftBagType.WuGongMaxLv, false, false)[0];
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
    }

    public void Invoke_UpgradeMax()
    {
        // 是否已经满级
        if (_wuGongData.UpgradeLvLimit == _curLv)
        {
            //满级
            HudTips.Instance.PlayTip("当前已经满级", 1f, 0f);
            return;
        }

        // 调用收费系统
        ProxyUser.Instance.RmbRewards = _rewards;
        // _buying stays true until BuyItemOverCallback or OnBuySuccess clears it. The callback
        // clears it whatever its success flag.
        _buying = true;
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed), BuyItemOverCallback);
    }

    public void BuyItemOverCallback(bool success)
    {
        _buying = false;
    }

    public void ReqingWuGongFastMaxLv()
    {
        ProxyUser.Instance.ReqWuGongUpgradeLevel(_wuGongId, true);
    }

    public void OnBuySuccess()
    {
        _buying = false;
    }

    public void PlayNumberFx()
    {
        NumberUpgradeFx.Play(true);
    }
}
