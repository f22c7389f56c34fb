/*
 * Checks a new password typed twice, sends it with ReqChangePwd and shows a wait panel until the
 * request answers. On success this hud and the wait panel close, the password becomes the user's
 * NetworkKey, a user save upload is requested and CHANGE_USER_PWD_SUCCESS is broadcast. On failure
 * a tip appears and only the wait panel closes, so the form stays open for another try. Closing
 * the hud shows a tip saying the password can still be changed from settings.
 */
using UnityEngine;
using Broadcast;

public class HudChangePassword : HudBase {
    public UIInput NewPasswordLbl;
    public UIInput CheckPasswordLbl;

    #region Invoke Method
    public void Invoke_Change()
    {
        // The checks run in order and stop at the first failure, so a short password that also
        // mismatches reports only its length; lengths 6 through 12 pass.
        if (NewPasswordLbl.value.Length < 6)
        {
            HudTips.Instance.PlayTip("密码过短,请重新输入", 1, 0);
            return;
        }

        if (NewPasswordLbl.value.Length > 12) {
			HudTips.Instance.PlayTip("密码过长,请重新输入",1,0);
			return;
		}

        if (NewPasswordLbl.value != CheckPasswordLbl.value)
        {
            HudTips.Instance.PlayTip("密码不一致,请重新输入",1,0);
            return;
        }

        // The spaces between the listed characters are part of the string too, so a space in the
        // password is rejected as well.
        string str="\" ' [{]} | : , \\";
        for (int i = 0; i < NewPasswordLbl.value.Length; i++)
        {
            if (str.Contains(NewPasswordLbl.value[i].ToString()))
            {
                HudTips.Instance.PlayTip("包含非法字符,只能输入英文字母或者数字", 1, 0);
                return;
            }
        }

        ReqChangePwd req = new ReqChangePwd() {
            Password = NewPasswordLbl.value,
            ReqSuccessCallback = this.ChangePwdSuccess,
            ReqFailedCallback = this.ChangePwdFailed
        };
        req.HttpRequest();
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true);
    }
    #endregion

    public void ChangePwdSuccess() {
        HudTips.Instance.PlayTip("修改成功", 1, 0);
        HudManager.Instance.CloseHud(this.HudType);
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        ProxyUser.Instance.NetworkKey = NewPasswordLbl.value;
        ProxyUser.Instance.ReqUploadUserSave();
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString());
    }

    public void ChangePwdFailed(int errorResult) {
        HudTips.Instance.PlayTip("修改失败", 1, 0);
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    #region 公用方法
    public override void Invoke_Close()
    {
        base.Invoke_Close();
        HudTips.Instance.PlayTip("提示:可在\"设置->账号管理\"中修改密码", 1, 0);
    }
    #endregion
}
