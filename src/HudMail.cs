/*
 * Drives the mail window. Init1 sends a forced mail-list request, and Init asks ProxyUser for the
 * list as well. Replies arrive as broadcasts: OnMailList parses attachments and rebroadcasts
 * REFRESH_MAIL, so refreshMailLstSuccess rebuilds one pooled MailItem per mail in the shared mails
 * list. Pick and delete replies land in OnPickMail, which grants items and tells each MailItem to
 * mark itself, and in OnDelMail, which prunes mails and rebuilds the list. AddListener and
 * ReleaseListener must stay paired.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;
using DG.Tweening;

public class HudMail : HudBase
{
	public Transform mailRoot;
	/// <summary>
	/// Holds the last broadcast list. The pick and delete handlers search and edit it, so a list
	/// refresh must set it before they run.
	/// </summary>
	public List<MailBean> mails;
	public Transform noMail;
	private List<MailItem> _mailItems;
	private MailItem _selectedItem;

	public MailItem currMail;

	public MailBean currMailBean;

	private bool doTweenFlag;


	public override void AddListener()
	{
		base.AddListener();
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT.ToString(), OnPickMail);
		BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEL_MAIL.ToString(), OnDelMail);

		BroadcastMsg.Instance.AddListener<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), refreshMailLstSuccess);
		BroadcastMsg.Instance.AddListener<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), RefreshShowMail);
		BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
		BroadcastMsg.Instance.AddListener<MailItem>(MSG_HUD.ON_SELECT_MAILITEM.ToString(), PlaySelectEffect);
	}

	public override void ReleaseListener()
	{
		base.ReleaseListener();
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT.ToString(), OnPickMail);
		BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEL_MAIL.ToString(), OnDelMail);
		
		BroadcastMsg.Instance.ReleaseListener<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), refreshMailLstSuccess);
		BroadcastMsg.Instance.ReleaseListener<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), RefreshShowMail);
		BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
		BroadcastMsg.Instance.ReleaseListener<MailItem>(MSG_HUD.ON_SELECT_MAILITEM.ToString(), PlaySelectEffect);
	}


	public override void Init1()
	{
		base.Init1();
		ReqWeb();
	}

	public override void Init()
	{
		base.Init();
		_mailItems = new List<MailItem>();

		doTweenFlag = true;

		Refresh();
	}


	public override void ReqWeb()
	{
		base.ReqWeb();
		var reqList = new ReqMailList {ForceReq = true};
		AddReq(reqList);
		HttpRequest();
	}


	private void RefreshShowMail(MailBean _mailBean)
	{
		// With no mail the detail view is hidden, after the previous bean, if any, is reloaded
		// into it.
		if (_mailBean == null)
		{
			if (currMailBean != null)
				currMail.InitData(currMailBean);
			currMail.gameObject.SetActive(false);
			return;
		}

		currMail.gameObject.SetActive(true);
		currMailBean = _mailBean;
		currMail.InitData(_mailBean);
	}

	public void RecivedItem()
	{
		// Assumes a current mail exists. An unpicked mail requests its attachment; a picked one is
		// deleted instead.
		if (!currMailBean.IsPicked)
		{
			var reqPickMailAttachment = new ReqPickMailAttachment {MailIds = currMailBean.Id.ToString()};
			reqPickMailAttachment.HttpRequest();
		}
		else
		{
			var reqDelMail = new ReqDelMail {MailIds = currMailBean.Id.ToString()};
			reqDelMail.HttpRequest();
		}
	}

	private void refreshMailLstSuccess(List<MailBean> _mails)
	{
		mailRoot.DestroyAllChild();

		mails = _mails;
		if (mails == null || mails.Count == 0)
		{
			BroadcastMsg.Instance.Broadcast<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), null);
			noMail.gameObject.SetActive(true);
			return;
		}


		_mailItems = new List<MailItem>();

		for (var i = 0; i < mails.Count; i++)
		{
			// Mails with no attachment start as not picked on every refresh.
			if (mails[i].MultipleItem == null)
				mails[i].IsPicked = false;

			var mailTransForm = PoolManager.Instance.BorrowResource("Hud/HudMail/MailItem", true).transform;
			mailRoot.AttachChild(mailTransForm);
			var mailItem = mailTransForm.GetComponent<MailItem>();
			mailItem.InitData(mails[i]);
			_mailItems.Add(mailItem);

			// Rows stack downward 70 units apart, so the third mail (i = 2) sits at y = -140.
			mailTransForm.localPosition = new Vector3(0, -70 * i, 0);
		}

		noMail.gameObject.SetActive(false);

		// Springs the scroll panel back to its start offset after the rebuild.
		SpringPanel.Begin(mailRoot.parent.gameObject, new Vector3(0, 113f, 0), 8f);

		// The first mail becomes selected, and one without attachments counts as picked as soon as
		// it is shown.
		_selectedItem = _mailItems[0];
		if (_selectedItem != null && _selectedItem._MailBean != null)
		{
			if (_selectedItem._MailBean.MultipleItem == null || _selectedItem._MailBean.MultipleItem.Count <= 0)
				_selectedItem._MailBean.IsPicked = true;
		}
		
		PlaySelectEffect(_selectedItem);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CURR_MAIL.ToString(), _mails[0]);
	}


	public void DeleteAllCheckedMail()
	{
		var ids = string.Empty;

		for (var i = 0; i < mails.Count; i++)
		{
			var mail = mails[i];
			// The two branches together skip exactly the unpicked mails, so every picked mail is
			// collected; picked mails 3 and 7 give ids "3;7;".
			if (mail.MultipleItem != null && !mail.IsPicked
				|| mail.MultipleItem == null && !mail.IsPicked)
				continue;

			ids += mail.Id + ";";
		}


		if (!ids.Equals(string.Empty))
		{
			var reqDelMail = new ReqDelMail {MailIds = ids };
			reqDelMail.HttpRequest();
		}
		else
		{
			HudTips.Instance.PlayTip("没有可以删除的邮件");
		}
	}


	public override void DoTween(bool force)
	{
		// Only the first call after Init runs the base tween; later calls do nothing until Init
		// sets the flag again.
		if (doTweenFlag)
			base.DoTween(force);

		doTweenFlag = false;
	}

	public void AcceptAllMailAward()
	{
		var ids = string.Empty;

		for (var i = 0; i < mails.Count; i++)
		{
			var mail = mails[i];
			// Only mails with attachments not yet picked are requested, joined with trailing
			// semicolons.
			if (mail.MultipleItem != null && !mail.IsPicked)
				ids += mail.Id + ";";
		}

		if (!ids.Equals(string.Empty))
		{
			var reqPickMailAttachment = new ReqPickMailAttachment {MailIds = ids };
			reqPickMailAttachment.HttpRequest();
		}
		else
		{
			HudTips.Instance.PlayTip("没有可领取的邮件");
		}
	}

	public void OnMailList(RecWebBase msg)
	{
		if (msg is RecMailList)
		{
			foreach (var mailBean in (msg as RecMailList).Mail)
			{
				if (!String.IsNullOrEmpty(mailBean.Attachment))
				{
					var majorAward = new Dictionary<int, int>();
					// An attachment such as "1001:5;1002:3" becomes {1001: 5, 1002: 3};
					// Dictionary.Add throws if the same item id appears twice.
					var stringArrayFromString = mailBean.Attachment.GetStringArrayFromString(';');
					for (var i = 0; i < stringArrayFromString.Length; i++)
					{
						var attackArr = stringArrayFromString[i].GetIntArrayFromString(':');
						majorAward.Add (attackArr[0], attackArr[1]);
					}
					mailBean.MultipleItem = majorAward;
				}
				else
				{
					// An empty attachment leaves MultipleItem null, which the rest of the window
					// treats as a mail with nothing to pick.
					mailBean.MultipleItem = null;
				}
			}
			BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString(), (msg as RecMailList).Mail);
		}
	}

	public void OnPickMail(RecWebBase msg)
	{
		if (msg is RecPickMailAttachment)
		{
			var pickMails = (msg as RecPickMailAttachment).PickedMail;
			// The reply lists picked ids separated by semicolons. Each matching mail's items go to
			// ProxyUser, then REFRESH_ONE_MAIL lets the matching MailItem mark itself picked.
			var mailIdArr = pickMails.GetStringArrayFromString(';');
			foreach (var mailId in mailIdArr)
			{
				foreach (var mailBean in mails)
				{
					if (mailId.Equals(mailBean.Id.ToString()))
					{
						ProxyUser.Instance.ReqAddItems(ref mailBean.MultipleItem);
					}
				}
				BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ONE_MAIL.ToString(), mailId);
			}
		}
	}

	public void OnDelMail(RecWebBase msg)
	{
		if (msg is RecDelMail)
		{
			var pickMails = (msg as RecDelMail).DeleteMail;
			var mailIdArr = pickMails.GetStringArrayFromString(';');
			foreach (var mailId in mailIdArr)
			{
				foreach (var mailBean in mails)
				{
					if (mailId.Equals(mailBean.Id.ToString()))
					{
						mails.Remove(mailBean);
						PlayerPrefsUtil.DeleteKey(PlayerPrefsEnum.MailID_New.ToString() + mailBean.Id);
						// Leaving the inner loop right after Remove avoids enumerating a list that
						// has just changed, which would throw.
						break;
					}
				}
			}
			// Rebroadcasting the pruned list rebuilds the rows and, when it is empty, shows the
			// no-mail view.
			BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString(), mails);
		}
	}


	private void Refresh(bool req = true)
	{
		// MailItem broadcasts false on this message, so only calls with true request a new list.
		if (req)
			ProxyUser.Instance.ReqMailList();
	}

	public void PlaySelectEffect(MailItem mailItem)
	{
		// Exactly one row ends up highlighted, or none if the item is not in the current list.
		foreach (var item in _mailItems)
		{
			if (item == mailItem)
			{
				item.SetSelectDisplay(true);
				_selectedItem = mailItem;
			}
			else
				item.SetSelectDisplay(false);
		}
	}
}
