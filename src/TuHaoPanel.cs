/*
 * Activity overlay that shows the event's date range and a list of top-paying users. Init fills
 * the date label and registers for the ON_MAX_PAY_USER broadcast. SetData sends a ReqMaxPayUser
 * request at most once per ten seconds and shows CircleObj until a reply arrives. A success
 * broadcast fills the labels from ProxyUser.Instance.MaxPayUserList; a failure only hides
 * CircleObj.
 */
using System.Collections.Generic;
using DG.Tweening.Core;
using LitJson;
using UnityEngine;

public class TuHaoPanel : MonoBehaviour
{
    public List<UILabel> Lbls;
    public GameObject CircleObj;
    public UILabel TimeTipLbl;

    private string _startTime;
    private string _endTime;

    /// <summary>
    /// Time.time of the last request sent, used only for the ten-second throttle.
    /// </summary>
    private float _reqTime = -10;
    private float _reqTiming;

    private bool _addListener;

    /// <summary>
    /// 初始化，时间格式暂定为2015-07-14 12：12：12
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    public void Init(string startTime, string endTime)
    {
        _startTime = startTime;
        _endTime = endTime;

        //----------------------提示活动开始时间
        System.DateTime startdt = System.Convert.ToDateTime(_startTime);
        System.DateTime enddt = System.Convert.ToDateTime(_endTime);
        // Only the month and day of each date are shown; the time of day is dropped.
        TimeTipLbl.text = (string.Format("活动时间：{0}~{1},每日下午3点刷新累冲排行榜", startdt.Month + "月" + startdt.Day + "日",
            enddt.Month + "月" + enddt.Day + "日" ));

        AddListener();
    }

    public void SetData()
    {
        // Example: a request sent at 12 s blocks calls until 22 s, so a call at 18 s returns at
        // once.
        if (Time.time <= _reqTime + 10f )
        {
            return;
        }
        var req = new ReqMaxPayUser();
        req.ReqFailedCallback = OnMaxPayUserFailed;
        req.HttpRequest();
        // The throttle time is recorded only once a request has actually been sent.
        _reqTime = Time.time;
        CircleObj.gameObject.SetActive(true);
    }

    void OnMaxPayUser()
    {
        CircleObj.gameObject.SetActive(false);
        UpdateUI();
    }

    private void OnMaxPayUserFailed(int result)
    {
        CircleObj.gameObject.SetActive(false);
    }

    void UpdateUI()
    {
        if (ProxyUser.Instance.MaxPayUserList == null)
        {
            return;
        }
        for (int i = 0; i < ProxyUser.Instance.MaxPayUserList.Count; i++)
        {
            // Labels are filled in list order up to the number of labels. Extra entries are
            // ignored, and labels beyond the list keep their old text.
            if (Lbls.Count - 1 >= i)
            {
                Lbls[i].text = (ProxyUser.Instance.MaxPayUserList[i]);
            }
        }
    }

    public void AddListener()
    {
        // The flag keeps Init and OnEnable from registering the handler twice; OnDestroy releases
        // it.
        if (_addListener)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ON_MAX_PAY_USER.ToString(), OnMaxPayUser);
        _addListener = true;
    }

    public void ReleaseListener()
    {
        if (!_addListener)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_MAX_PAY_USER.ToString(), OnMaxPayUser);
        _addListener = false;
    }

    void OnEnable()
    {
        AddListener();
    }

    private void OnDestroy()
    {
        ReleaseListener();
    }
}
