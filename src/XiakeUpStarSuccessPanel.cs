/*
 * Shows a card's stats before and after its latest star upgrade, its talent at the new star and,
 * at star 5, its awakened talent, then plays an animation. OpenPanel hides the talent items and
 * the animation first. If SetData finds the card not owned, the panel opens with neither of them
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiakeUpStarSuccessPanel : MonoBehaviour
{
    public PanelEffect PanelEffect;
    private int _foreStar = -1;
    private int _curStar;
    private bool _newCard;
    public UILabel ForeAttackLbl;
    public UILabel CurAddAttackLbl;
    public UILabel ForeDefenceLbl;
    public UILabel CurAddDefenceLbl;
    public UILabel ForeHealthLbl;
    public UILabel CurAddHealthLbl;
    public UILabel ForeZDL;
    public UILabel CurZDL;
    public UILabel TianFuName;
    public UILabel JueXingName;
    private CardData _cardData;
    public List<XiaKeTianFuItem> XiaKeTianFuItems;
    public Animation Anim;
    private Vector3 _lastStarGFX;
    private Vector3 _curStarGFX;

    public void OpenPanel(CardData cardData)
    {
        this.gameObject.SetActive(true);
        _cardData = cardData;

        foreach (XiaKeTianFuItem item in XiaKeTianFuItems)
        {
            item.gameObject.SetActive(false);
        }
        Anim.gameObject.SetActive(false);

        SetData();
        PanelEffect.Do(0, false);
    }

    public void SetData()
    {
        if(!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_cardData.ID) || ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] <= 0)
        {
            return;
        }
        // The previous star is one below the current display star, and both index the base arrays
        // at star minus 1. Owning 3 stars with CardStarShowAdd 1 gives star 4, read from index 3,
        // compared with star 3 at index 2.
        _curStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] + _cardData.CardStarShowAdd;
        _foreStar = _curStar -1;
        _lastStarGFX.x = Util.GetIntArrayFromString(_cardData.BaseAttackValue, '|')[_foreStar- 1];
        _curStarGFX.x = Util.GetIntArrayFromString(_cardData.BaseAttackValue, '|')[_curStar - 1];
        _lastStarGFX.y = Util.GetIntArrayFromString(_cardData.BaseDefenceValue, '|')[_foreStar - 1];
        _curStarGFX.y = Util.GetIntArrayFromString(_cardData.BaseDefenceValue, '|')[_curStar - 1];
        _lastStarGFX.z = Util.GetIntArrayFromString(_cardData.BaseHealthValue, '|')[_foreStar - 1];
        _curStarGFX.z = Util.GetIntArrayFromString(_cardData.BaseHealthValue, '|')[_curStar - 1];
        
        // The same fashion bonus is added to both values, so before and after differ only by their
        // base stats.
        _curStarGFX += ProxyUser.Instance.CalculateThisCardFashionValue((byte)_cardData.ID);
        _lastStarGFX += ProxyUser.Instance.CalculateThisCardFashionValue((byte)_cardData.ID);

        ForeAttackLbl.text = _lastStarGFX.x.ToString();
        // The CurAdd labels show the full new value, not the gain.
        CurAddAttackLbl.text = _curStarGFX.x.ToString();
        ForeDefenceLbl.text = _lastStarGFX.y.ToString();
        CurAddDefenceLbl.text = _curStarGFX.y.ToString();
        ForeHealthLbl.text = _lastStarGFX.z.ToString();
        CurAddHealthLbl.text = _curStarGFX.z.ToString();
        ForeZDL.text = Common.CalculateFightingCapacity((int)_lastStarGFX.x,(int)_lastStarGFX.y,(int)_lastStarGFX.z).ToString();
        CurZDL.text = Common.CalculateFightingCapacity((int)_curStarGFX.x, (int)_curStarGFX.y, (int)_curStarGFX.z).ToString();

        UpdateItemDisplay();

        Anim.gameObject.SetActive(true);
        Anim.Play();
    }

    public void UpdateItemDisplay()
    {
        // Item 0 shows the talent at the new star, using the same lock and icon rules as the
        // talent panel.
        XiaKeTianFuItems[0].gameObject.SetActive(true);
        XiaKeTianFuItems[0].SetData(_cardData, _curStar, false);
        TianFuName.text = XiaKeTianFuItems[0].PassiveSkillData.Title;
        
        // Only display star 5 adds the awakened talent. Item 0 then moves left to -150 to sit
        // beside it; otherwise item 0 is placed at -40.
        if (_curStar == 5)
        {
            XiaKeTianFuItems[1].gameObject.SetActive(true);
            XiaKeTianFuItems[1].SetData(_cardData, _curStar, true);
            JueXingName.text = XiaKeTianFuItems[1].PassiveSkillData.Title;
            XiaKeTianFuItems[0].transform.localPosition = new Vector3(-150, 0, 0);
        }
        else
        {
            XiaKeTianFuItems[0].transform.localPosition = new Vector3(-40, 0, 0);
        }
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }


    #region InvokeMethod
    public void Invoke_Close()
    {
        ClosePanel();
    }

    #endregion
}
