/*
 * Recovers stamina one point at a time: while the server time is known and TiLi is below its
 * maximum, each call subtracts the unscaled frame time from RecoveryTime. Once it drops below
 * zero, it is reset to the recovery interval and one point is requested.
 */
using DG.Tweening;
using UnityEngine;

#region TiLiUpdateScript

public class TiLiUpdateScript
{
    public void LateUpdate()
    {
        if (!ProxyUser.Instance.HasGetServerTime)
        {
            return;
        }

        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo == null)
        {
            return;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue())
        {
            return;
        }

        ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime -= Time.unscaledDeltaTime;
        if (ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime < 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();
            ProxyUser.Instance.ReqAddTiLi(1, true);
        }
    }
}
#endregion
