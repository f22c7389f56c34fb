/*
 * Button that opens the HUD named by hudType, either on click or, when pressTrigger is set, on
 * press-down. For the mail HUD, a user with id -1 or whose IsReqName is false goes through
 * ReqRegDevice first, and the HUD opens in its callback.
 */
using UnityEngine;

public class HudButton : MonoBehaviour
{
	public HudType hudType;
    public bool pressTrigger = false;

    /// <summary>
    /// With pressTrigger set, OnPress has already fired, so returning here keeps one tap from
    /// triggering twice.
    /// </summary>
    public virtual void OnClick(){
        if (pressTrigger)
        {
            return;
        }
            
        MyTrigger();
    }

	public virtual void OnPress(bool isDown)
	{
        if (isDown&&pressTrigger)
        {
            MyTrigger();
        }
	}

	public virtual void MyTrigger()
	{
        if (hudType == HudType.HudMail)
        {
            if (ProxyUser.Instance.UserId == -1 || ProxyUser.Instance.IsReqName() == false)
            {
                ProxyUser.Instance.ReqRegDevice(delegate
                {
                    HudManager.Instance.OpenHud(this.hudType);
                });
                return ;
            }
        }
        HudManager.Instance.OpenHud(this.hudType);
	}
}
