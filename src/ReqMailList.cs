/*
 * Fetches the player's mail list from the web server with no extra form fields. Each MailBean
 * carries the sender and receiver ids, title, content, attachment text, send time, a picked flag
 * and an item-count map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MailBean
{
    public int Id;
    public string Send_ID;
    public string Receive_ID;
    public string Title;
    public string Content;
    public string Attachment;
    public DateTime Send_Time;
    public bool IsPicked;
    public Dictionary<int, int> MultipleItem;
    /// <summary>
    /// Id defaults to -1 rather than 0, so a bean that was never filled stands apart from one that
    /// holds an id.
    /// </summary>
    public MailBean(){ Id = -1; }
}
//请求获取邮件列表
public class ReqMailList : ReqWebBase
{
    public ReqMailList()
    { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_MAIL_LIST;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        return req;
    }
}

public class RecMailList : RecWebBase
{
    public RecMailList()
    { }

    public List<MailBean> Mail { get; set; }
}
