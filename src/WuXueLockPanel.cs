/// <summary>
/// 武学升阶未解锁的显示
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// For a martial art that is not yet learned, shows the stats its next step would give and whether
/// enough unlock material is held. Its button acquires that material through a lottery, a gift bag
/// or the item-source screen.
/// </summary>
public class WuXueLockPanel : MonoBehaviour
{

    public RedPoint RedPoint;
    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;
    public UILabel NoEnoughMaterialLbl;
    public GameObject CostSilverRoot;
    public UILabel StepCostSilverLbl;
    public UILabel GiftBtnLbl;
    public GameObject GiftBtn;

    /// <summary>
    /// _wuGongData is the selected config entry and _oneStepWuGongData is its next step. Both are
    /// set in SetData, which must run before UpdateUI.
    /// </summary>
    private WuGongData _wuGongData;
    private WuGongData _oneStepWuGongData;
    /// <summary>
    /// Level-1 upgrade row, used as the base for the preview stats.
    /// </summary>
    private WuGongUpgradeData _oneLvWuGongUpgradeData;
    private NewItemData _itemData;
    /// <summary>
    /// Non-null only when a gift bag containing the unlock item was found. _lotteryDatas is
    /// non-null only when that bag came from a lottery.
    /// </summary>
    private GiftBagData _giftBagData;
    private List<LotteryData> _lotteryDatas;

    /// <summary>
    /// Step panel that owns this one. Init sets it; it supplies NextWuGongData and performs the
    /// actual upgrade.
    /// </summary>
    private WuXueStepPanel _manager;

    public void Init(WuXueStepPanel manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="wuGongId"></param>
    /// <param name="curLv"></param>
    public void SetData(int wuGongId, int curLv)
    {
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);
        _oneStepWuGongData = DataManager.GetNextStepWuGongData(_wuGongData);
        _oneLvWuGongUpgradeData = DataManager.WuGongUpgradeData.GetObject(1);//1级武学

        // When the item id is 0, _itemData stays null.
        _itemData = null;
        // A null _itemData makes both reward searches below match nothing.
        if (_wuGongData.UpgradeStepItemId2 != 0)
        {
            _itemData = DataManager.NewItemData.GetObject(_wuGongData.UpgradeStepItemId2);
        }

        // Cleared on every call, so a gift or lottery found for an earlier selection cannot carry
        // over.
        _giftBagData = null;
        _lotteryDatas = null;
        GiftBagData _curGiftBagData = null;
        List<LotteryData> _curLotteryDatas = null;
        //有控制大礼包
        if (ProxyUser.Instance.RecServerControl != null 
            && ProxyUser.Instance.HasReqServerControl
            && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
        {
            // With a server-controlled pack, the id is first looked up as a gift bag. Only if that
            // returns null is the same id treated as a lottery id.
            _curGiftBagData = DataManager.GiftBagData.GetObject(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
            if (_curGiftBagData == null)
            {
                _curLotteryDatas = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
            }
        }
        else
        {
            // Without server control, the fixed default gift bag id from Common is used.
            _curGiftBagData = DataManager.GiftBagData.GetObject(Common.NoControlBigGiftBagId);
        }

        if (_curGiftBagData != null)
        {
            // The gift bag is kept only if its reward list contains the unlock item; each reward
            // is a Vector2 whose x is read as the item id.
            List<Vector2> itemValues = Common.GetRewardItemsByStr(_curGiftBagData.Reward);
            for (int i = 0; i < itemValues.Count; i++)
            {
                if (_itemData != null && (int)itemValues[i].x == _itemData.ID)
                {
                    _giftBagData = _curGiftBagData;
                    break;
                }
            }
        }
        else if (_curLotteryDatas != null)
        {
            // Lotteries are scanned in order. The first gift bag whose rewards contain the unlock
            // item is kept together with the whole lottery list, and the check at the loop top
            // ends the scan.
            foreach (LotteryData _curLottery in _curLotteryDatas)
            {
                if (_giftBagData != null) 
                {
                    break;
                }

                GiftBagData _giftBag = DataManager.GiftBagData.GetObject(_curLottery.GiftBagId);
                List<Vector2> _itemValues = Common.GetRewardItemsByStr(_giftBag.Reward);
                for (int i = 0; i < _itemValues.Count; i++)
                {
                    if (_itemData != null && (int)_itemValues[i].x == _itemData.ID)
                    {
                        _giftBagData = _giftBag;
                        _lotteryDatas = _curLotteryDatas;
                        break;
                    }
                }
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        // Each preview stat is the next step's per-level rate times the level-1 base, rounded; a
        // rate of 1.5 and a base attack of 30 show 45.
        AttackLbl.text = Mathf.RoundToInt(_oneStepWuGongData.LevelAttackAddRate * _oneLvWuGongUpgradeData.AttackAdd).ToString();//攻击
        DefenceLbl.text = Mathf.RoundToInt(_oneStepWuGongData.LevelDefenceAddRate * _oneLvWuGongUpgradeData.DefenceAdd).ToString();//防御
        HealthLbl.text = Mathf.RoundToInt(_oneStepWuGongData.LevelHealthAddRate * _oneLvWuGongUpgradeData.HealthAdd).ToString();//生命

        // Lottery takes priority over gift bag. With neither, the button still shows and leads to
        // the item-source screen.
        if (_lotteryDatas != null)
        {
            GiftBtnLbl.text = "抽奖获取";
            GiftBtn.SetActive(true);
        }
        else if (_giftBagData != null)
        {
            GiftBtnLbl.text = "礼包获取";
            GiftBtn.SetActive(true);
        }
        else
        {
            GiftBtnLbl.text = "获取途径";
            GiftBtn.SetActive(true);
        }

        // The required count comes from the manager's NextWuGongData, while the held count is of
        // this entry's item 2. Any shortage shows the shortage label; otherwise the next step's
        // item-1 count is shown as the cost.
        if (_manager.NextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))
        {
            NoEnoughMaterialLbl.gameObject.SetActive(true);
            CostSilverRoot.gameObject.SetActive(false);
        }
        else
        {
            NoEnoughMaterialLbl.gameObject.SetActive(false);
            CostSilverRoot.gameObject.SetActive(true);
            StepCostSilverLbl.text = _oneStepWuGongData.UpgradeStepItemNumber1.ToString();
        }

        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.武学_升阶, _wuGongData.Id);
    }

    //抽奖
    public void Invoke_ChouJiang()
    {
        if (_lotteryDatas != null)
        {
            List<int> data = new List<int>();

            // Entries already drawn for this lottery, keyed by the first row's LotteryId, are
            // passed on. A missing or null entry becomes an empty list.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
            {
                data = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
                if (data == null)
                {
                    data = new List<int>();
                }
            }

            HudLottery lottery = HudManager.Instance.OpenHud(HudType.HudLottery, true, null, true) as HudLottery;
            lottery.SetData(_lotteryDatas, data, false);
        }
        else if (_giftBagData != null)
        {
                HudBuyGiftBag buyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, false, null, true) as HudBuyGiftBag;
                if (buyGiftBag != null)
                {
                    buyGiftBag.SetData(_giftBagData.Id, false, true, null);
                }
        }
        else
        {
            // With no lottery or gift bag, opens the item-source screen for the required item and
            // count, passing HudWuXue as the hud type.
            Common.OpenItemPathHud(_manager.NextWuGongData.UpgradeStepItemId2,
                _manager.NextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
            return;
        }
    }

    /// <summary>
    /// 升阶学习
    /// </summary>
    public void Invoke_UpgradeStepOrStudy()
    {
        // Hands off to the step panel, so unlocking and step upgrades share one path.
        _manager.Invoke_UpgradeStepOrStudy();
    }
}
