/*
 * Shows one giftable item in the liking-send list: its icon, name, liking gain and silver cost. On
 * a send request it runs a chain of checks, then asks ProxyUser to send the item to the lover
 * selected in the HUD. A failed check shows a tip or opens the silver purchase HUD and stops. A
 * successful request replays the heart tweens, whose finish callback restores the heart's alpha
 * and scale.
 */
using UnityEngine;

public class LikingItem : MonoBehaviour {
    private LikingItemInfo _data;
    public UI2DSprite IconSprite;
    public UILabel NameLbl;
    public UILabel AddLikingValue;
    public UILabel CostSilverLbl;
    public UI2DSprite LoveHeart;
    private UITweener[] _tweeners;
    private LoveSendLikingPanel _manager;

    /// <summary>
    /// Tweens on LoveHeart are collected and disabled here so they stay still until Invoke_Send
    /// enables them.
    /// </summary>
    public void Init(LoveSendLikingPanel manger, LikingItemInfo data) {
        _manager = manger;
        _data = data;
        _tweeners = LoveHeart.GetComponents<UITweener>();
        foreach (UITweener ut in _tweeners) {
            ut.enabled = false;
        }

        UpdateUI();
    }

    public void UpdateUI() {
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/HudLove/" + _data.Name);
        NameLbl.text = _data.ChineseName;
        AddLikingValue.text = "+" + _data.AddLikingValue.ToString();
        CostSilverLbl.text = _data.CostSilverCount.ToString();
    }

    /// <summary>
    /// Checks run in this order, and each failure returns: system locked, lover locked, this HUD
    /// still opening or closing, then too little silver.
    /// </summary>
    public void Invoke_Send() {
        if(!SystemUtil.IsUnlockSystem(SystemType.LoveSystem)) {
            _manager.Manager.Manager.LoveTips.PlayTip("[fee11b]定情[-] 通关 [fee11b]1-6[-] 后解封");
            return;
        }
        // _manager.Manager.Manager resolves to the HUD that owns LoveTips, CurSelectId and
        // HudType.
        if(!Common.UnlockLover(_manager.Manager.Manager.CurSelectId)) {
            LoveData loveData = DataManager.LoveData.GetObject(_manager.Manager.Manager.CurSelectId);
            // UnlockLikingValue is split on ';' into ints. The first is looked up as another
            // lover's id and the second is shown as the threshold beside that lover's name. Fewer
            // than two values, or a record with Id 0, shows no tip.
            int[] conditions = Util.GetIntArrayFromString(loveData.UnlockLikingValue, ';');
            if(loveData.Id == 0 || conditions == null || conditions.Length < 2) {
                return;
            }
            int lvId = conditions[0];
            LoveData leftLoveData = DataManager.LoveData.GetObject(lvId);
            string message = string.Empty;
            message += "攻略条件: ";
            if(leftLoveData != null) {
                message += string.Format("[fee11b]{0}定情≥{1}级\n", leftLoveData.Name, conditions[1]);
            }
            if (loveData != null) {
                message += string.Format("                      玩家等级≥{0}级[-]", loveData.UnlockUserLv);
            }
            _manager.Manager.Manager.LoveTips.PlayTip(message);
            return;
        }

        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.Manager.HudType)) {
            return;
        }
        // The purchase HUD receives the shortfall: with 300 silver and a cost of 500 it is passed
        // 200.
        if(ProxyUser.Instance.RecLogin.UserInfo.Silver < _data.CostSilverCount) {
            HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            hudBuyGoldOrSilver.SetData(2, _data.CostSilverCount - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.LoveSystem);
            return;
        }

        int costSilver = _data.CostSilverCount;
        // While the HAS_LIKING preference reads 0, the request carries a cost of 0 instead of
        // CostSilverCount.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HAS_LIKING.ToString()) == 0) {
            costSilver = 0;
        }
        ProxyUser.Instance.ReqLiking(_manager.Manager.Manager.CurSelectId, _data.AddLikingValue, costSilver);

        // Each tween is rewound and played from the start, so repeated sends restart the heart
        // animation.
        foreach (UITweener ut in _tweeners) {
            ut.enabled = true;
            ut.ResetToBeginning();
            ut.PlayForward();
            ut.SetOnFinished(LoveHeartAnimFinishCallBack);
        }
    }

    public void LoveHeartAnimFinishCallBack() {
        LoveHeart.alpha = 1;
        LoveHeart.transform.localScale = Vector3.one;
    }
}
