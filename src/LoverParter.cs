/*
 * Makes one touchable body part of a lover respond to clicks. For a locked lover other than id 1,
 * the unlock conditions are shown through the manager's LoveTips. Otherwise the click goes to the
 * owning Lover, but only when the BeautyClothes switch is at least 1. In edit mode, Update
 * registers Invoke_Click as the trigger's click handler.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D), typeof(UIEventTrigger))]
[ExecuteInEditMode, RequireComponent(typeof(UI2DSprite))]
public class LoverParter : MonoBehaviour
{
    public LoverParterType LoverParterType;

    private Lover _lover;
    private UIEventTrigger _uiEventTrigger;
    LoveData _data;
    private HudLove _manager;

    public void Init(HudLove manager,Lover lover,LoveData data)
    {
        _manager = manager;
        _lover = lover;
        _data = data;
    }

    public void Invoke_Click()
    {

        if (!Common.UnlockLover(_data.Id) && _data.Id != 1)
        {

            // Builds the same condition text as LoveUnlockTip, but shows it as a short-lived tip.
            // A malformed pair shows nothing and drops the click.
            int[] loveIds = Util.GetIntArrayFromString(_data.UnlockLikingValue, ';');
            if (_data.Id == 0 || loveIds == null || loveIds.Length < 2)
                return;
            int prowessloveId = loveIds[0];

            LoveData myloveData = DataManager.LoveData.GetObject(prowessloveId);
            string str = string.Empty;

            str += "攻略条件: ";
            if (myloveData != null)
            {
                str += string.Format("[fee11b]{0}定情≥{1}级\n", myloveData.Name, loveIds[1]);
            }

            if (_data != null)
            {
                str += string.Format("                      玩家等级≥{0}级[-]", _data.UnlockUserLv);
            }
            _manager.LoveTips.PlayTip(str);
            
            return;

        }
        if (ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes >= 1)
        {
            _lover.ClickLover(this);
        }
    }

    private void Update()
    {
        if (_uiEventTrigger == null && !Application.isPlaying)
        {
            _uiEventTrigger = GetComponent<UIEventTrigger>();
            // Replaces the whole click list, leaving Invoke_Click as the only handler.
            // EventDelegate finds the method by its name, so renaming Invoke_Click breaks the
            // binding.
            _uiEventTrigger.onClick = new List<EventDelegate>();
            EventDelegate clickDelegate = new EventDelegate(this, "Invoke_Click");
            _uiEventTrigger.onClick.Add(clickDelegate);
        }
    }
}
