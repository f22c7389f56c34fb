/*
 * Tracks the platform login state on a channel enabled by ConfigManager. Init queries the current
 * login through CallJavaManager, and OnLoginNotify parses a numeric result string. Both broadcast
 * TENCENT_LOGIN_NOTIFY so listeners can read IsLogin and TencentPlatform.
 */
using UnityEngine;

public class TencentListener:MonoBehaviour {
     

    private bool _isLogin = false;
    private bool _tencentLogining = false;
    private float _tencentLogin = 0 ;
    private TencentPlatform _tencentPlatform;


    public bool IsLogin { get { return this._isLogin; } }
    public TencentPlatform TencentPlatform { get { return this._tencentPlatform; } }



    //--------------------------------------------------------------------------------------------

    public void Init() {
        if (!ConfigManager.Instance.IsTencentChannel) {
            return;
        }

        _tencentLogining = true;

        // A broadcast is sent only when a login already exists. Otherwise the state is left as not
        // logged in, with no broadcast.
        if (CallJavaManager.Instance.IsTencentLogin() != TencentPlatform.None) {
            _isLogin = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString() );
            _tencentLogining = false;
        }
        else {
            _isLogin = false;
            _tencentLogining = false;
        }
    }

    //------------------------------------------------------------
    /// <summary>
    /// 
    /// 连接腾讯平台登录
    /// 
    /// 平台鉴权登录结果：
    /// 0 QQ登录成功
    /// 2 微信登录成功
    /// 7 游客登录成功
    /// 其他 登录失败
    /// </summary>
    /// <param name="result"></param>
    public void OnLoginNotify(string result) {
        if (!ConfigManager.Instance.IsTencentChannel) {
            return;
        }

        // A result that does not parse becomes 1, a failure. "2" sets the platform to value 2 with
        // IsLogin true, and "abc" leaves it None with IsLogin false.
        int temp = 1 ;
        if (!int.TryParse(result, out temp)) {
            temp = 1;
        }

        _isLogin = false;

        _tencentPlatform = TencentPlatform.None;
        if (temp == 0  //  腾讯平台_QQ
            || temp == 2 //  腾讯平台_微信
            || temp == 7  // 腾讯平台_游客
            ) {
            _tencentPlatform = (TencentPlatform) temp;
            _isLogin = true;
        }

        // This broadcast is sent on failure as well, so listeners must check IsLogin.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
    }
}
