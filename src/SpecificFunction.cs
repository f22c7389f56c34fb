using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


/// <summary>
/// Holds the control-table bit flags fetched from URL_BASE. Instance is looked up on ServerTime's
/// GameObject, so this component must sit there.
/// </summary>
public class SpecificFunction : MonoBehaviour
{

    private static SpecificFunction m_pIns = null;

    public static SpecificFunction Instance {
        get {
            if (m_pIns == null) {
                m_pIns = ServerTime.Instance.gameObject.GetComponent<SpecificFunction>();
            }
            return m_pIns;
        }
    }

    private void Awake() {
        if (m_pIns == null) {
            m_pIns = this;
        }
        requestTimes = 3;
        connectSuccess = false;
        connecting = false;

    }

    #region 与控制表交互

    public IEnumerator RequestFunResult() {
        connecting = true;

        string _hash = (Constant.IDG + CallJavaManager.Instance.GetTDAppChannel() + Constant.SECRET_KEY).Md5Hash();

        string url = Constant.URL_BASE + "?idg=" + Constant.IDG + "&idc=" + CallJavaManager.Instance.GetTDAppChannel() + "&hash=" + _hash;

        WWW wwwPost = new WWW(url);

        float stop = Time.time + waitTime;

        // Polls every 0.5 s for up to 20 s. On timeout, an error, or a body not starting with
        // "Info|", funString ends up empty.
        while (!wwwPost.isDone && stop > Time.time) {
            yield return new WaitForSeconds(yieldWait);
        }

        if (!wwwPost.isDone) {
            funString = string.Empty;
        } else if (wwwPost.error != null) {
            funString = string.Empty;
        } else if (wwwPost.text.StartsWith("Info|")) {
            string[] _strs = wwwPost.text.Split('|');
            if (_strs.Length >= 2) {
                // For example, a body of "Info|12" gives funString "12".
                funString = _strs[1];
            } else {
                funString = string.Empty;
            }
        } else {
            funString = string.Empty;
        }
        if (!string.IsNullOrEmpty(funString)) {
            connectSuccess = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString());
        }

        connecting = false;
    }

    bool connectSuccess, connecting;
    float waitTime = 20.0f;
    float yieldWait = 0.5f;
    public string funString = string.Empty;

    int requestTimes = 3;

    void Update() {

        // At most one request is in flight, with up to three attempts until one succeeds.
        if (!connectSuccess && !connecting && requestTimes > 0) {
            connecting = true;
            requestTimes--;
            StartCoroutine(RequestFunResult());
        }
    }
    #endregion
    /// <summary>
    /// 获取功能属性
    /// </summary>
    /// <param name="qf"></param>
    /// <returns>true功能存在 ,false功能不存在</returns>
    public bool getSpecificFunction(QYSpecificFunction qf) {

        //为了跳过公众 ，没有请求到控制表 单例爆掉的情况 
        if (!connectSuccess) {
            // Reading a flag before a successful fetch re-arms three more attempts, so Update
            // keeps retrying.
            requestTimes = 3;
        }
        int _sp;
        try {
            if (string.IsNullOrEmpty(funString)) {
                funString = "0";
            }
            _sp = int.Parse(funString);
        } catch (Exception e) {
            Debug.LogError( e?.Message);
            _sp = 0;
        }
        // For example, with funString "6" a flag valued 2 is on (6 & 2 = 2) and one valued 1 is
        // off. An unparsable string turns every flag off.
        int _funVal = _sp & (int)qf;
        return !(_funVal == 0);
    }

    /**服务器通信时使用字符串格式*/
    Dictionary<string, string> StringToDictionary(string s) {
        /*把字符串s变成字典e.g:req_first_time=1&content_count=2*/
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // A duplicate key or an item without '=' throws.
        string[] strs = s.Split('&');
        foreach (var item in strs) {
            string[] kv = item.Split('=');
            dict.Add(kv[0], kv[1]);
        }
        return dict;
    }
    bool CheckFormat(string s) {
        /**正则表达式检查*/
        Regex regex = new Regex("^([A-Za-z0-9]+=([A-Za-z0-9]*)&)*([A-Za-z0-9]+=([A-Za-z0-9]*))$");
        // "a=1&b=" matches; an empty string or a trailing '&' does not.
        if (regex.IsMatch(s)) {
            return true;
        }
        Debug.LogError("The result is not match the pattern");//格式错误
        return false;
    }

}
