/*
 * Holds three mail actions on the web server: picking attachments, deleting mail and requesting
 * default mail. The pick and delete requests both send their MailIds string under the same
 * "mail_id" key and differ only in their message type. Their replies return a PickedMail or
 * DeleteMail string. The default-mail request sends HasCopyRight as "hascopyright" and gets back a
 * list of MailBean. All three requests set MustWebServer.
 */
using System.Collections.Generic;

/// <summary>
/// 请求领取邮件附件
/// </summary>
public class ReqPickMailAttachment : ReqWebBase
{
    public string MailIds;
    public ReqPickMailAttachment()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // The whole MailIds string goes out as one field value, with no splitting or checking on
        // the client.
        req.AddField("mail_id", MailIds);
        return req;
    }
}
/// <summary>
/// 领取邮件附件
/// </summary>
public class RecPickMailAttachment : RecWebBase
{
    public string PickedMail;
    public RecPickMailAttachment()
    { }
}
/// <summary>
/// 请求删除邮件
/// </summary>
public class ReqDelMail : ReqWebBase
{
    public string MailIds;
    public ReqDelMail()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_DEL_MAIL;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // This uses the same key as the pick request, so only WebMsgType tells the two calls
        // apart.
        req.AddField("mail_id", MailIds);
        return req;
    }
}
/// <summary>
/// 删除邮件
/// </summary>
public class RecDelMail : RecWebBase
{
    public string DeleteMail;
    public RecDelMail()
    { }
}
/// <summary>
/// 请求默认邮件
/// </summary>
public class ReqDefaultMail : ReqWebBase
{
    public int HasCopyRight;
    public ReqDefaultMail()
    { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_DEFAULT_MAIL;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // Sent as decimal text, so 1 goes out as "1".
        req.AddField("hascopyright", HasCopyRight.ToString());
        return req;
    }
}
/// <summary>
/// 默认邮件
/// </summary>
public class RecDefaultMailL : RecWebBase
{
    public RecDefaultMailL()
    { }

    /// <summary>
    /// Same shape as RecMailList.Mail, so default mails can go through the same MailBean handling.
    /// </summary>
    public List<MailBean> Mail { get; set; }
}
