/*
 * Starts a PVP match for the local user and joins the room once connected. StartPVP sends a start
 * request. The reply, received through the broadcast system, stores the session id and opens a
 * socket to the returned room address. When the connect broadcast arrives, the current card ids,
 * the user id and the fight team are broadcast, and a join-room request is sent. SessionKey links
 * the reply handler to the connect handler.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;

public class ClientTest : MonoBehaviour
{
	public CharacterBase TestChar;
	public FightTeam TestFightTeam;
	
	/// <summary>
	/// Lazily finds a scene object named ClientTest and reuses its component, or adds one if it has
	/// none; only an object created here is marked to survive scene loads.
	/// </summary>
	public static ClientTest Instance
	{
	    get
	    {
	        if (instance == null)
	        {
	            GameObject go = GameObject.Find("ClientTest");
	            if (go != null)
	            {
	                instance = go.GetComponent<ClientTest>();
	                if (instance == null)
	                {
	                    instance = go.AddComponent<ClientTest>();
	                }
	            }
	            else
	            {
	                go = new GameObject("ClientTest");
	                instance = go.AddComponent<ClientTest>();
	                DontDestroyOnLoad(go);
	            }
	        }
	        return instance;
	    }
	}
	
	void Start()
	{
		// The message names are enum members turned into strings, and OnDestroy releases the same
		// pairs, so both places must use the same members.
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PHOTON_CONNECT.ToString(), OnPhotonConnect);
		Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
	}
	
	private void OnDestroy()
	{
	    Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PHOTON_CONNECT.ToString(), OnPhotonConnect);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
	}
		
	public void StartPVP()
	{
		StartDelay();
	}
	
	public void StartDelay()
	{
		NetworkData nd = DataManager.NetworkData.GetObject(1, true);
        ReqStartPvp data = new ReqStartPvp();
        data.MatchReal = ConfigManager.Instance.MatchReallyMan;
        // MatchReal is true only when the config switch is on and a uniform draw in [0,1] is at
        // most PvpRealRate; a rate of 0.3 gives a real match on roughly 30% of calls.
        if(ConfigManager.Instance.MatchReallyMan)
        {
        	if(UnityEngine.Random.Range(0.0f, 1.0f) <= ProxyUser.Instance.RecServerControl.SwitchControl.PvpRealRate)
        	{
        		data.MatchReal = true;
        	}
	        else
	        {
	        	data.MatchReal = false;
	        }
        }
        else
        {
        	data.MatchReal = false;
        }
        // The server reply comes back later as the REQ_START_PVP broadcast handled by OnStartPvp.
        data.HttpRequest();
	}	
	
	private void OnStartPvp(RecWebBase msg)
	{
		// The reply under this name is expected to be a RecStartPvp; any other type gives null and
		// the next line throws.
		RecStartPvp rec = msg as RecStartPvp;
		SessionKey = rec.PvpServer.SessionId;
		// In PRD mode the application name comes from the network data row with id 1; otherwise a
		// fixed development name is used.
		if (ConfigManager.Instance.PRD)
		{
			PhotonSocket.Instance.Connect(rec.PvpServer.RoomIp, DataManager.NetworkData.GetObject(1, true).ServerName);
		}
		else
		{
			PhotonSocket.Instance.Connect(rec.PvpServer.RoomIp, "CondorHeroesDev");
		}
	}
	
	void OnPhotonConnect()
	{
		// The default ids are replaced by the three current card ids, and card1 to card3 fix the
		// slot order used by the arrays below.
		TestCharId = new byte[]{ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId};
		
		Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_TEST.MSG_TEST_USER_ID.ToString(), ProxyUser.Instance.UserId);
		Broadcast.BroadcastMsg.Instance.Broadcast<byte[]>(MSG_TEST.MSG_TEST_CHAR_ID.ToString(), TestCharId);
		Broadcast.BroadcastMsg.Instance.Broadcast<FightTeam>(MSG_TEST.MSG_TEST_FIGHT_TEAM.ToString(), TestFightTeam);
		
		ReqJoinRoom req = new ReqJoinRoom();
        req.UserId = ProxyUser.Instance.UserId;
        req.CharId = TestCharId;
        req.WeaponIds = new int[3];
        // Each weapon and skin id is looked up for the character in the same slot, so CharId,
        // WeaponIds and SkinIds stay index-aligned.
        req.WeaponIds[0] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[0], ItemType.Weapon);
        req.WeaponIds[1] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[1], ItemType.Weapon);
        req.WeaponIds[2] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[2], ItemType.Weapon);
        req.SkinIds = new int[3];
		req.SkinIds[0] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[0], ItemType.Skin);
        req.SkinIds[1] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[1], ItemType.Skin);
        req.SkinIds[2] = ProxyUser.Instance.GetCurrectFashionId(req.CharId[2], ItemType.Skin);
        // SessionKey is set in OnStartPvp, so the start reply must be handled before this connect
        // message.
        req.SessionKey = SessionKey;
		req.FightTeam = (byte)TestFightTeam;
		req.FightModeType = 2;
        req.SendMessage(); 
	}
	
	public byte[] TestCharId = new byte[]{1, 1, 1}; // 测试读取角色ID值数据
	public string SessionKey = string.Empty;
	
	private static ClientTest instance;	
}
