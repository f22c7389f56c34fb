/*
 * Draws one entry of the lover selection list. The entry shows a portrait for the current
 * happiness stage, either the name or a locked label, colours for the locked and selected states,
 * a red-point badge and an unlock animation. Init must run before UpdateUI because it fixes _name.
 * Invoke_Select passes the id to SetJieSuoLoverId before notifying the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoverSelectItem : MonoBehaviour
{
    public RedPoint RedPoint;

    HudLove _manager;

    LoveData _data;
    public LoveData Data
    {
        get
        {
            return _data;
        }
    }


    public UI2DSprite IconSprite;
    public UILabel ChineseNameLbl;
    string _itemName;
    public UI2DSprite Background;
    public GameObject SelectFx;

    bool _select = false;
    public Animator UnLockEffect;

    public void Init(HudLove manager, LoveData data)
    {
        _manager = manager;
        _data = data;

        // Any non-zero CardName switch uses Name. Otherwise NameNoIp is used when it is non-empty,
        // falling back to Name.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            _name = _data.Name;
        }
        else
        {
            if (String.IsNullOrEmpty(_data.NameNoIp))
            {
                _name = _data.Name;
            }
            else
            {
                _name = _data.NameNoIp;
            }
        }

    }

    /// <summary>
    /// _name is the display name chosen in Init; _itemName is the text shown, which becomes the
    /// locked label while the lover is locked.
    /// </summary>
    string _name;

    public void UpdateUI()
    {
        string iconString = null;
        List<HappinessData> happinessDatas = DataManager.GetHappinessDatas(_data.Id);
        int happiness = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_data.Id].Happiness;
        HappinessType happinessType = DataManager.GetHappinessType(_data.Id, happiness);

        foreach (HappinessData happiness_LV in happinessDatas)
            if (happiness_LV.HappinessType == happinessType)
                iconString = happiness_LV.SpriteName;

        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Love/" + iconString);
        IconSprite.MakePixelPerfect();

        // Locked lovers get the locked label and a black background tint.
        if (!Common.UnlockLover(_data.Id))
        {
            _itemName = "未攻略";
            Background.color = Color.black;
        }
        else
        {
            _itemName = _name;
            Background.color = Color.white;
        }

        UpdateJustLockEffectDisplay();
        SelectFx.gameObject.SetActive(_select);
        if (_select)
        {
            ChineseNameLbl.text = "[fcdda1]" + _itemName + "[-]";
        }
        else
        {
            ChineseNameLbl.text = "[613923]" + _itemName + "[-]";
        }

        // The badge is refreshed on every redraw, keyed by the lover id.
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.情缘_爱人, _data.Id);
    }

    public void UpdateJustLockEffectDisplay()
    {
        if (!Common.UnlockLover(_data.Id))
        {
            UnLockEffect.gameObject.SetActive(false);
        }
        else
        {
            // An unlocked lover whose id is not yet in GetHasJieSuoLovers replays the unlock
            // animation on every refresh.
            var hasXiaoliwuData = ProxyUser.Instance.GetHasJieSuoLovers();
            if (!hasXiaoliwuData.Contains(_data.Id))
            {
                PlayUnlockLoverAnim();
                _itemName = _name;
            }
            else
            {
                UnLockEffect.gameObject.SetActive(false);
            }
        }
    }

    public void Invoke_Select()
    {
        ProxyUser.Instance.SetJieSuoLoverId(_data.Id);
        _manager.OnSelectLoverItem(_data.Id);
    }

    /// <summary>
    /// Defaults to false, so calling it with no argument clears the selection before redrawing.
    /// </summary>
    public void UpdateSelectDisplay(bool select = false)
    {
        _select = select;
        UpdateUI();
    }

    public void PlayUnlockLoverAnim()
    {
        UnLockEffect.gameObject.SetActive(true);
        UnLockEffect.Play("Unlock");
    }
}
