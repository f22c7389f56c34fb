/*
 * Displays one mail as a row or as the detail view. InitData stores the MailBean, and RefreshUI
 * fills the labels, an attachment row or the action buttons, and the remaining validity time.
 * While enabled, the item listens for REFRESH_ONE_MAIL. On a matching id, as on a click, it marks
 * the mail picked, stores its read flag in PlayerPrefs and broadcasts, so HudMail updates the
 * selection, the detail view and the red point.
 */
using System;
using Broadcast;
using UnityEngine;
using DG.Tweening;

public class MailItem : MonoBehaviour
{
	public MailBean _MailBean;
	public UILabel _Title;
	public UILabel _Content;
	public UILabel _Info;
	public UILabel _SendTime;
	public UILabel LeftTimeCanRecv;
	public Transform _New;
	public GameObject ItemRoot;
	public GameObject DelBtn;
	public GameObject ReceiveBtn;

	public UI2DSprite SelectSprite;
	
	public void InitData(MailBean _mailBean)
	{
		_MailBean = _mailBean;
		RefreshUI();
	}
	
	private void OnEnable()
	{
		BroadcastMsg.Instance.AddListener<string> (MSG_HUD.REFRESH_ONE_MAIL.ToString(), OnPickMail);
	}

	private void OnDisable () 
	{
		BroadcastMsg.Instance.ReleaseListener<string> (MSG_HUD.REFRESH_ONE_MAIL.ToString(), OnPickMail);
	}

	private void RefreshUI()
	{
		// A null bean becomes a default MailBean, and an Id of -1 hides the row.
		if (_MailBean == null) _MailBean = new MailBean();
		gameObject.SetActive(_MailBean.Id != -1);
		
		if (_Title != null)
		{
			_Title.text = _MailBean.Title;
		}
            
		if (_Content != null)
		{
			// _Content shows the sender id and _Info shows the body.
			_Content.text = _MailBean.Send_ID;
		}
            
		if (_Info != null)
		{
			_Info.text = _MailBean.Content;
		}
            
		if (_SendTime != null)
		{
			_SendTime.text = getDeltaTimeStr();
		}
            
		if (_New != null)
		{
			_New.transform.SetChildActive(PlayerPrefsUtil.GetInt(
				PlayerPrefsEnum.MailID_New + _MailBean.Id.ToString()).ToString());
		}

		if (ItemRoot != null)
		{
			ItemRoot.transform.DestroyAllChild();
	 
			// Unpicked attachments show the receive button; otherwise the delete button is shown.
			if (_MailBean.MultipleItem != null && !_MailBean.IsPicked)
			{
				var i = 0;
				// Icons are centred 60 units apart, so three items start at -60 and sit at -60, 0
				// and 60.
				var start = (_MailBean.MultipleItem.Count - 1) * -30;
				foreach (var item in _MailBean.MultipleItem)
				{
					var newItem = ((GameObject) GameObject.Instantiate(
						GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Item")))
						.GetComponent<NewItem>();
					newItem.transform.parent = ItemRoot.transform;
					newItem.transform.localPosition = new Vector3(start + i * 60, 0, 0);
					newItem.transform.localScale = Vector3.one;
					newItem.m_alignment = AlignMentType.Vertical;
					newItem.gameObject.SetActive(true);
					newItem.Init(item.Key, item.Value, false);
					i++;
				}

				if (ReceiveBtn != null)
				{
					ReceiveBtn.SetActive(true);
				}
				if (DelBtn != null)
				{
					DelBtn.SetActive(false);
				}
			}
			else
			{
				if (ReceiveBtn != null)
				{
					ReceiveBtn.SetActive(false);
				}
				if (DelBtn != null)
				{
					DelBtn.SetActive(true);
				}
			}
		}

        if (LeftTimeCanRecv != null)
        {
			// Mails stay valid 15 days from sending. The label shows only the largest non-zero
			// unit of what remains, so 2 days 5 hours shows just the day count.
			var resaveData = _MailBean.Send_Time.AddDays(15);
			var currData = ServerTime.Instance.GetTime();
			var ts = resaveData - currData;
			string dateStr = "";
			if (ts.Days > 0)
			{
				dateStr = ts.Days + "天";
			}
			else if (ts.Hours > 0)
			{
				dateStr = ts.Hours + "小时";
			}
			else if (ts.Minutes > 0)
			{
				dateStr = ts.Minutes + "分钟";
			}
			else
			{
				dateStr = ts.Seconds + "秒";
			}
			LeftTimeCanRecv.text = "[000000]有效期：[-][ef1e02]" + dateStr + "[-]";
        }
	}
	
	
	public void Invoke_Click()
	{
		if (_MailBean == null) return;
		// Mails without attachments, or already picked, are marked read on click; ones with
		// pending attachments wait for OnPickMail.
		if(_MailBean.MultipleItem == null || _MailBean.IsPicked)
		{
			_MailBean.IsPicked = true;
			PlayerPrefsUtil.SetInt(PlayerPrefsEnum.MailID_New.ToString() + _MailBean.Id, 1);
			BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), false);
		}
		BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CURR_MAIL.ToString(), _MailBean);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_SELECT_MAILITEM.ToString(), this);
		RefreshUI();
	}
    

	private void OnPickMail(string id)
	{
		// Ids are compared as strings because the broadcast carries the id text from the server
		// reply.
		if (id.Equals(_MailBean.Id.ToString()))
		{
			PlayerPrefsUtil.SetInt(PlayerPrefsEnum.MailID_New.ToString() + _MailBean.Id, 1);
			_MailBean.IsPicked = true;
			BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), false);
			RefreshUI();
		}
	}

	private string getDeltaTimeStr()
	{
		var ts = ServerTime.Instance.GetTime().Subtract(_MailBean.Send_Time);

		if (ts.Days > 0)
		{
			return ts.Days + "天前";
		}
		if (ts.Hours > 0)
		{
			return ts.Hours + "小时前";
		}
		if (ts.Minutes > 0)
		{
			return ts.Minutes + "分钟前";
		}
		// Abs keeps the seconds count non-negative when the send time is slightly ahead of server
		// time.
		return Mathf.Abs(ts.Seconds) + "秒前";
	}

	public void SetSelectDisplay(bool select)
	{
		if(select)
		{
			SelectSprite.gameObject.SetActive(true);
		}
		else
		{
			SelectSprite.gameObject.SetActive(false);
		}
	}
}
