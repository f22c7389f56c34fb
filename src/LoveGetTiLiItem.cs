/*
 * Drives one free TiLi pickup slot. Each slot is tied to one of three daily hour windows from
 * static data. Init picks the window hours from the slot index. SetData takes the server clock and
 * the "already taken" flag, then sorts the slot into before the window, in it, or past it.
 * UpdateUI turns that state into sprites, button text and a red point. Invoke_Get sends a free
 * request in the window, or a gold-paid request once the window has passed.
 */
using UnityEngine;

public class LoveGetTiLiItem : MonoBehaviour
{
    public RedPoint RedPoint;
    public UILabel NameLbl;
    public UI2DSprite GetBtnSprite;
    public UI2DSprite TiLiSprite;
    public UI2DSprite NoTiLiSprite;
    public UI2DSprite ChiWanSprite;
    public UILabel GetItemLbl;
    public GameObject GetBtn;
    public UILabel GetBtnLbl;
    public UILabel GetCostLbl;
    public GameObject GetCostRoot;

    private LoveGetTiLiInfo _data;
    /// <summary>
    /// Slot position 0–2. It selects the window constants and is sent with the request.
    /// </summary>
    private int _index;               
    private bool _getted;
    private bool _inTime;
    /// <summary>
    /// True once today's window has ended. Together with _inTime it gives three states: before
    /// (both false), in the window, and past it.
    /// </summary>
    private bool _beyongTime;
    private int _getTime;
    private int _endTime;

    public int Index { get { return _index; } }

    public void Init(LoveGetTiLiInfo data, int index)
    {
        _data = data;
        _index = index;

        // Indexes 0, 1 and 2 read the first, second and third window constants. Any other index
        // leaves both hours at 0.
        if (_index == 0)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_1);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_1);
        }
        else if (_index == 1)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_2);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_2);
        }
        else if (_index == 2)
        {
            _getTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_3);
            _endTime = (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_3);
        }
    }

    public void SetData(bool getted)
    {
        System.DateTime now = ServerTime.Instance.GetTime();
        _getted = getted;
        // Both bounds fall on today's date at a whole hour. The configured hours must lie in 0–23,
        // or the DateTime constructor throws.
        System.DateTime windowStart = new System.DateTime(now.Year, now.Month, now.Day, _getTime, 0, 0);
        System.DateTime windowEnd = new System.DateTime(now.Year, now.Month, now.Day, _endTime, 0, 0);

        double sinceStart = (ServerTime.Instance.GetTime() - windowStart).TotalSeconds;
        double sinceEnd = (ServerTime.Instance.GetTime() - windowEnd).TotalSeconds;

        // Worked example with a 12–14 window. At 13:30, sinceStart is 5400 and sinceEnd is -1800,
        // so the slot is in the window. At 15:00 both are positive, so it is past. At 11:00
        // sinceStart is negative, so it is before.
        if (sinceStart > 0 && sinceEnd > 0)
        {
            _inTime = false;
            _beyongTime = true;
        }
        else if (sinceStart < 0)
        {
            _inTime = false;
            _beyongTime = false;
        }
        else if (sinceStart >= 0 && sinceEnd <= 0)
        {
            _inTime = true;
            _beyongTime = false;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (!_inTime && !_beyongTime)
        {
            NameLbl.text = "[613923]" + _data.ChineseName + "[-]";
        }
        else
        {
            NameLbl.text = "[613923]" + _data.ChineseName + "开饭[-]";
        }
        GetCostLbl.text = "[613923]" + Common.GetStaticData(StaticDataEnum.COST_GOLD_REPAIR_GET_TILI).ToString() + "[-]";
        GetBtnSprite.color = Color.white;
        // A TiLi sprite shows while food can still be taken, free or paid. The ChiWan sprite shows
        // once it is taken. The NoTiLi sprite shows only before the window if nothing is taken.
        if ((_inTime && !_getted) || (_beyongTime && !_getted))
        {
            TiLiSprite.gameObject.SetActive(true);
            NoTiLiSprite.gameObject.SetActive(false);
            ChiWanSprite.gameObject.SetActive(false);
        }else if (_getted)
        {
            TiLiSprite.gameObject.SetActive(false);
            NoTiLiSprite.gameObject.SetActive(false);
            ChiWanSprite.gameObject.SetActive(true);
        }
        else
        {
            TiLiSprite.gameObject.SetActive(false);
            NoTiLiSprite.gameObject.SetActive(true);
            ChiWanSprite.gameObject.SetActive(false);
        }

        // These branches are checked in order. A slot that is taken but still before the window
        // hits the second branch and shows the start-hour label, not the taken button.
        if (_inTime && !_getted && !_beyongTime)
        {
            GetBtnLbl.text = "领 取";
            GetBtn.gameObject.SetActive(true);   
            GetItemLbl.gameObject.SetActive(false);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
        }
        else if (!_inTime && !_beyongTime)
        {
            GetBtn.gameObject.SetActive(false);
            GetItemLbl.text = "[613923]" + _getTime.ToString() + ":00开饭[-]";
            GetItemLbl.gameObject.SetActive(true);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
        }
        else if (!_inTime && _beyongTime && !_getted)
        {
            GetBtnLbl.text = "补 领";
            GetBtn.gameObject.SetActive(true);
            GetItemLbl.gameObject.SetActive(false);
            NameLbl.gameObject.SetActive(false);
            GetCostRoot.gameObject.SetActive(true);
        }
        else if (_getted)
        {
            GetBtnLbl.text = "已领取";
            GetBtn.gameObject.SetActive(true);
            GetItemLbl.gameObject.SetActive(false);
            NameLbl.gameObject.SetActive(true);
            GetCostRoot.gameObject.SetActive(false);
            // The button stays visible when taken, but its sprite is tinted black.
            GetBtnSprite.color = Color.black;
        }

        //红点
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.情缘_饭点免费体力, _index);
    }

    /// <summary>
    /// A taken slot does nothing, and so does a slot before its window. In the window, the request
    /// costs 0. Past it, the gold cost comes from static data.
    /// </summary>
    public void Invoke_Get()
    {
        if (_getted)
        {
            return;
        }
        if ((_inTime && !_beyongTime))
        {
            ProxyUser.Instance.ReqLoveGetTiLi(_index, 0, (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE));
        }
        else if(_beyongTime)
        {
            int costValue = (int)Common.GetStaticData(StaticDataEnum.COST_GOLD_REPAIR_GET_TILI);
            // When gold is short, the buy hud opens with only the shortfall. For example, a cost
            // of 20 with 5 gold asks for 15.
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < costValue)
            {
                HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                hud.SetData(1, costValue - ProxyUser.Instance.RecLogin.UserInfo.Gold,SystemType.LoveSystem);
                return;
            }
            ProxyUser.Instance.ReqLoveGetTiLi(_index, costValue, (int)Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE));
        }
    }
}
