/*
 * HUD that shows one WuGong. SetData stores the data and an optional close callback, and UpdateUI
 * loads the icon effect, gives every text sprite the WuGong's text and quality color, and plays
 * its name sound. Closing is ignored while _timing is below 1, and the callback runs at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudGetWuGong : HudBase
{
    public Transform WuGongIconRoot;
    public List<UI2DSprite> WuGongTextSprites;

    private WuXueIcon _wuGongIcon;
    private WuGongData _wuGongData;
    System.Action _closeCallback;


    public void SetData(WuGongData wuGongData,System.Action closeCallback=null)
    {
        _closeCallback = closeCallback;
        _wuGongData = wuGongData;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_wuGongData == null)
            return;

     

        // The icon is rebuilt only when missing or when its name differs from the data's Icon key,
        // which is written to the name below.
        if(_wuGongIcon == null || _wuGongIcon.name != _wuGongData.Icon)
        {
           
            if(_wuGongIcon != null)
                Destroy(_wuGongIcon.gameObject);

            // The effect prefab path is the Icon key with "_1" appended.
            _wuGongIcon = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx.ToString() + "/WuGong/Icon/" + _wuGongData.Icon+"_1"))).GetComponent<WuXueIcon>();
            _wuGongIcon.transform.parent = WuGongIconRoot;
            _wuGongIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            _wuGongIcon.transform.localPosition = Vector3.zero;
            _wuGongIcon.SetLayer(47);
            _wuGongIcon.name = _wuGongData.Icon;

            
            // FxRoot shows only when the player's WuGong record has this ID; this check runs only
            // when the icon is rebuilt, so a reused icon keeps its earlier state.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id))
            {
                _wuGongIcon.FxRoot.SetActive(true);
            }
            else
            {
                _wuGongIcon.FxRoot.SetActive(false);
            }
        }

        // Every text sprite gets the same texture and the quality color.
        for (int i = 0; i < WuGongTextSprites.Count; i++)
        {
            WuGongTextSprites[i].sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/WuGong/Text/Text_" + _wuGongData.Icon, true);
            WuGongTextSprites[i].MakePixelPerfect();
            WuGongTextSprites[i].color = Common.GetQualityColor((QUALITY_EMUM)_wuGongData.ShowQuality);
        }
        // The name sound plays on every UpdateUI call, including repeat calls with the same data.
        AudioManager.PlaySound(ResourceType.Sounds.ToString()+ "/WuGong/"+ _wuGongData.NameSound, 0.1f, 1f);

    }

    public override void Invoke_Close()
    {
        if (_timing < 1)
            return;

        base.Invoke_Close();

        if(_closeCallback!=null)
        {
            _closeCallback();
            // Clearing the callback keeps a second close from running it again.
            _closeCallback = null;
        }
    }


}
