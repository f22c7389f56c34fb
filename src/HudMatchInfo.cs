/*
 * Hud shown once opponents are in the room. It counts down from 20 seconds on the base timer and
 * broadcasts a status code once at zero. It closes itself when the room is missing, empty or
 * playing, and when two or more users are all Waiting it opens MatchInfoPanel and starts the
 * battle load. The panel reads ParagraphType back from this hud.
 */
using UnityEngine;


public class HudMatchInfo : HudBase
{

    public MatchInfoPanel MatchInfoPanel;
    RoomUserState _selfLastUserRoomState;
    public UILabel CountDownLbl;
	private float _countDownTime =20;
	private float _countDownTiming = 0;

    PARAGRAPH_TYPE _paragraphType;

    bool _timeOut;


    public override void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        Broadcast.BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnClose);
    }

    public override void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnClose);
    }

    /// <summary>
    /// Resetting _timeOut lets a reused hud fire its timeout broadcast again.
    /// </summary>
    public override void Init()
    {
        base.Init();

        MatchInfoPanel.Init(this);
		_countDownTiming =0;
        _timeOut = false;
	}

	public override void Update(){
		base.Update ();

		// The remaining time is 20 minus the inherited _timing, clamped at 0. With _timing at 7.6
		// that gives 12.4, and the int cast shows "12".
		_countDownTiming =_countDownTime - _timing;

		if (_countDownTiming < 0) {
			_countDownTiming = 0;
		} 

		CountDownLbl.text = ((int)_countDownTiming).ToString ();

        // _timeOut limits the broadcast of status 1025 to once per Init.
        if (_countDownTiming <= 0 && !_timeOut)
        {
            RecPhotonStatus status = new RecPhotonStatus(){StatusCode = 1025};
            status.BroadCast();
            _timeOut = true;
        }
	}

    public PARAGRAPH_TYPE ParagraphType
    {
        get { return _paragraphType; }
    }

    /// <summary>
    /// MatchInfoPanel reads the stored type back through ParagraphType to pick rank data.
    /// </summary>
    public void SetData(PARAGRAPH_TYPE paragraphType)
    {
        _paragraphType = paragraphType;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyRoom.Instance.RoomState == null)
        {
            HudManager.Instance.CloseHud(this.HudType);
            return;
        }

        if (ProxyRoom.Instance.GetUserInfoLength() == 0)
        {
            HudManager.Instance.CloseHud(this.HudType);
            return;
        }


        if (ProxyRoom.Instance.RoomState.IsPlaying == 1)
        {
            HudManager.Instance.CloseHud(this.HudType);
            return;
        }

        // isNo stays true only if every user is Waiting, since one user in another state sets it
        // false. With a single user nothing happens.
        if (ProxyRoom.Instance.GetUserInfoLength() > 1) 
        {
            bool isNo = true;
            for (int i = 0; i < ProxyRoom.Instance.GetUserInfoLength(); i++)
            {
                if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserState == RoomUserState.Waiting )
                {
                    continue;
                }
                else
                {
                    isNo = false;
                }
            }


            if (isNo)
            {
                MatchInfoPanel.OpenPanel();
                MatchInfoPanel.OnLoadBattle();
            }

        }

    }

    /// <summary>
    /// CLOSE_HUD is broadcast for every hud, so cards go back to the pool only when the closed type
    /// is this hud's own.
    /// </summary>
    void OnClose(HudType type)
    {
        if (type == HudType)
        {
            MatchInfoPanel.OnClose();
        }
    }

    private void OnChangeRoomState()
    {
        UpdateUI();
    }

 


}
