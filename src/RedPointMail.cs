/*
 * Shows a count of unread mail on a label. Refresh(true) requests the mail list. OnMailList stores
 * the received list and calls Refresh(false), which counts mails whose MailID_New pref for their
 * id is still 0 and shows the label only when that count is above zero. Update repeats the request
 * every MAIL_REFRESH seconds while enabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RedPointMail : MonoBehaviour
{
    public List<MailBean> Mail = new List<MailBean>();
    static float MAIL_REFRESH = 50;
    public UILabel Count;

    private void Start()
    {
        Refresh();
    }

    private void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
        // A timer of 0 drops below zero on the next frame, so a request goes out one frame later,
        // and then every 50 seconds.
        mailRefreshTimeTemp = 0;
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
    }

    void Refresh(bool req = true)
    {
        if (req)
        {
            ProxyUser.Instance.ReqMailList();
        }
        else
        {
            int count = 0;
            if (Mail != null)
            {
                foreach (var item in Mail)
                {
                    if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.MailID_New.ToString() + item.Id) == 0)
                    {
                        count++;
                    }
                }
            }
            Count.gameObject.SetActive(count > 0);
            Count.text = count.ToString();
        }
    }

    float mailRefreshTimeTemp;
    void Update()
    {
        if (mailRefreshTimeTemp < 0 || mailRefreshTimeTemp > MAIL_REFRESH)
        {
            Refresh();
            mailRefreshTimeTemp = MAIL_REFRESH;
        }
        else
        {
            mailRefreshTimeTemp -= Time.deltaTime;
        }
    }

    public void OnMailList(RecWebBase msg)
    {
        if (msg is RecMailList)
        {
            Mail = (msg as RecMailList).Mail;
        }

        Refresh(false);
    }
}
