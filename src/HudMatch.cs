/*
 * Matchmaking waiting hud. It reacts to room state changes and PVP start by opening MatchingPanel
 * when the room holds exactly one user who is Waiting. CancelMatch closes the hud and disconnects
 * the socket.
 */
using UnityEngine;

public class HudMatch : HudBase {

    public MatchingPanel MatchingPanel;
    RoomUserState _selfLastUserRoomState;


    #region  Overrides.

    /// <summary>
    /// The base listeners are kept, and ReleaseListener removes the same handlers so the pairs
    /// match.
    /// </summary>
    public override void AddListener() {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ON_START_PVP.ToString(), UpdateUI);
    }

    public override void ReleaseListener() {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_START_PVP.ToString(), UpdateUI);
    }

     public override void Init() {
         base.Init();

         UpdateUI();
    }

    #endregion  Overrides.


    #region Public Methods.

    /// <summary>
    /// Returns early when there is no room state, the room has no users, or IsPlaying is 1. It only
    /// opens the panel and never closes it.
    /// </summary>
    public void UpdateUI() {
        Debug.Log("HudMatchUpdateUI");
        if (ProxyRoom.Instance.RoomState == null ) 
        {
            return;
        }

        if ( ProxyRoom.Instance.GetUserInfoLength() == 0 )
        {
            return;
        }
            

        if (ProxyRoom.Instance.RoomState.IsPlaying == 1) {
            return;
        }


        if ( ProxyRoom.Instance.GetUserInfoLength()  == 1
            && ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserState == RoomUserState.Waiting) 
        {
            MatchingPanel.OpenPanel();
        }


    }

    private void OnChangeRoomState() {
        UpdateUI();
    }

    //-----------------------------------------------
    public void CancelMatch() {

        Debug.Log("取消匹配");

        
        // The hud is closed through HudManager before the socket disconnects.
        HudManager.Instance.CloseHud(this.HudType);
        PhotonSocket.Instance.Disconnect();
        
    }

    #endregion  Public Methods.

}
