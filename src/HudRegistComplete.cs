/*
 * Shows the new account's user id, nickname and NetworkKey from ProxyUser when the HUD
 * initializes, with buttons that open the change-password HUD or close this one.
 */
using UnityEngine;

public class HudRegistComplete : HudBase
{
    public UILabel IdLbl;
    public UILabel NicknameLbl;
    public UILabel PasswordLbl;

    public override void Init()
    {
        base.Init();

        this.IdLbl.text = ProxyUser.Instance.UserId.ToString();
        this.NicknameLbl.text = ProxyUser.Instance.NickName.ToString();
        this.PasswordLbl.text = ProxyUser.Instance.NetworkKey.ToString();
    }
    public void Invoke_ChangePassword()
    {
        HudManager.Instance.OpenHud(HudType.HudChangePassword,false);
    }
    public void Invoke_Ok()
    {
        HudManager.Instance.CloseHud(HudType,false);
    }
}
