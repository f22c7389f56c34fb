/*
 * Unity component that checks a status endpoint each time it is enabled and publishes the outcome
 * through the static ServerState and one HUD broadcast message. A coroutine posts id fields plus
 * an MD5 hash and parses a '|'-separated reply, while Update fires the same broadcast once about
 * four seconds have passed since enabling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 服务器状态检测
/// </summary>
public class ServerTest : MonoBehaviour
{
    private List<PostServerLoginInfo> _infos;
    private float _timing;
    private bool _post;
    private bool _chaoshi;
    private string url = "http://status.example/control.php";
    private float _chaoshiTime = 4f;

    //服务器状态
    public static ServerState ServerState;

    private void OnEnable()
    {
        _timing = 0f;
        _post = false;
        _chaoshi = false;
    }

    private void Update()
    {
        _timing += Time.deltaTime;
        // _timing only grows from zero, so this fires on the first Update; _post keeps it to one
        // request per enable.
        if (!_post && _timing >= 0f)
        {
            StartCoroutine(StartServerTest());
            _chaoshi = false;
            _post = true;
        }

        //超时
        if (!_chaoshi && _timing >= _chaoshiTime)
        {
            _chaoshi = true;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 请求服务器状态
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartServerTest()
    {
        _infos = new List<PostServerLoginInfo>();
        _infos.Add(new PostServerLoginInfo("idg", Constant.IDG));
        _infos.Add(new PostServerLoginInfo("idc", Constant.IDC));
        // The hash is the MD5 of IDG, IDC and the key constant joined in that order; the key
        // constant itself is never posted.
        _infos.Add(new PostServerLoginInfo("hash", StringExtension.Md5Hash(Constant.IDG + Constant.IDC + Constant.SECRET_KEY)));

        WWWForm form = new WWWForm();
        foreach (PostServerLoginInfo info in _infos)
        {
            form.AddField(info.key, info.value);
        }

        WWW www = new WWW(url, form);
        yield return www;

        if (www.error != null)
        {
            ServerState = ServerState.Error;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
            yield break;
        }

        string[] strs = www.text.Split('|');
        if (strs == null && strs.Length < 2)
        {
            ServerState = ServerState.Error;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
            yield return null;
        }

        try
        {
            int state = 0;
            // Takes the second '|' segment, the text after its first ':', and parses that text's
            // first character: a reply "a|state:1" gives state 1. A failed parse leaves 0, and
            // only a nonzero state is broadcast here.
            int.TryParse(strs[1].Split(':')[1][0].ToString(), out state);
            ServerState = (ServerState)state;
            if (state != 0)
            {
                BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
            }
        }
        catch (System.Exception)
        {
            // A reply with no second segment, no ':' or nothing after the ':' throws
            // IndexOutOfRangeException and ends here as an error state.
            ServerState = ServerState.Error;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
        }
    }
}
