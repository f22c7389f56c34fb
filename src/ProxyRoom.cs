using System;
using System.Collections.Generic;
using Broadcast;
using ExitGames.Client.Photon;
using UnityEngine;
using Random = UnityEngine.Random;

#if false // kept out of the build: FightOverType.cs holds the built copy
public enum FightOverType
{
    //常规击败
    ConventionalDefeat = 0,

    //常规胜利
    ConventionalVictory = 1,

    //时间到
    TimeOutOver = 2,
}
#endif


public class ProxyRoom : ProxyBase
{
    public bool PhotonLog;
    private RecRoomState _roomState;
    private static ProxyRoom _instance;

    public RecStartBattle RecStartBattle;

    public Adversary JiFenShaiAdversaryData;

    public RecRoomState RoomState
    {
        get { return _roomState; }
        set { _roomState = value; }
    }

    public static ProxyRoom Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyRoom();
            }
            return _instance;
        }
    }

    public override void End()
    {
        base.End();
        RoomState = null;
        RecStartBattle = null;
        RecGameOver = null;
        GameOver = false;
    }

    public override void Init()
    {
        base.Init();
        _recKofTimeOverMonitor = false;
        _curRound1 = 0;
        _curRound2 = 0;
        PhotonLog = ConfigManager.Instance.PhotonLog;
        _jiFenShaiRunOut = false;
        GameOver = false;
        IsLevelWaveTrigger = false;
        IsFirstSpawnAppear = false;
        LevelWaveTriggerIndex = 0;
    }
    


    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_JOIN_ROOM.ToString(), OnJoinRoom);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_LEAVE_ROOM.ToString(), OnLeaveRoom);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), OnRoomState);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_GAME_OVER.ToString(), OnGameOver);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_MATCH_RESULT.ToString(), OnMatchResult);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROBOT.ToString(), OnGetRobot);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_PHOTON_STATUS.ToString(), OnPhotoStatusChanged);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), OnRecThisKofRoundOver);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT.ToString(), OnJiFenShaiResult);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT.ToString(), OnPvpRobotBattleResult);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.AddListener(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString(), OnFirstSpawnAppear);
    }


    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_JOIN_ROOM.ToString(), OnJoinRoom);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_LEAVE_ROOM.ToString(), OnLeaveRoom);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), OnRoomState);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_GAME_OVER.ToString(), OnGameOver);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_MATCH_RESULT.ToString(), OnMatchResult);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROBOT.ToString(), OnGetRobot);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_PHOTON_STATUS.ToString(), OnPhotoStatusChanged);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), OnRecThisKofRoundOver);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT.ToString(), OnJiFenShaiResult);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT.ToString(), OnPvpRobotBattleResult);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString(), OnFirstSpawnAppear);
    }



    public override void Update()
    {
        base.Update();
    }

    public void OnJoinRoom(MsgBase msg)
    {
        Instance.IsFightToRobot = false;
    }

    public void OnLeaveRoom(MsgBase msg)
    {
        //断开连接，销房间玩家数据
        RoomState = null;
    }

    public void OnRoomState(MsgBase msg)
    {
        RecRoomState recv = msg as RecRoomState;
        RoomState = recv;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
    }

    public void OnStartBattle(MsgBase msg)
    {
        RecStartBattle = msg as RecStartBattle;
        FightManager.Instance.CurFightMode.GameStart();
    }

    public RecGameOver RecGameOver;

    public bool GameOver;

    public bool IsFightToRobot;


    public void OnGameOver(MsgBase msg)
    {
        RecGameOver = msg as RecGameOver;
        if (FightManager.Instance.CurFightMode != null)
        {
            GameOver = true;
            if (Application.isEditor)
            {
                Debug.LogError("游戏结束获胜者 ： " + RecGameOver.WinUserId + "\t失败者 ： " + RecGameOver.LoseUserId +
                               "msgR.ResultFlag : " + RecGameOver.ResultFlag);
            }
        }
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.KofFight);

        //客户端异常退出(联网地区)
        if (RecGameOver.WinUserId == ProxyUser.Instance.UserId
            && RecGameOver.ResultFlag == 1)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与玩家战斗掉线");
        }
        else if (RecGameOver.LoseUserId == ProxyUser.Instance.UserId
            && RecGameOver.ResultFlag == 1)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗掉线失败");
        }
        if (!IsFightToRobot && RecGameOver.WinUserId == ProxyUser.Instance.UserId)
        {
            TaskManager.Instance.UserStatisticsFight(SystemType.JueDouChang, 1);
        }
        Instance.IsFightToRobot = false;
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE");
    }

    public RecMatchResult RecMatchFailure = null;

    public void OnMatchResult(MsgBase msg)
    {
        RecMatchFailure = msg as RecMatchResult;
        if (RecMatchFailure.MatchResult == 0)
        {
            Debug.LogError("匹配失败");
            ReqRobt();
        }
        else if (RecMatchFailure.MatchResult == 1)
        {
            Debug.LogError("匹配成功");
            KofRobot = false;
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match, "匹配到玩家");
        }
    }

    public RecPhotonStatus RecPhotonStatus;

    public void OnPhotoStatusChanged(MsgBase msg)
    {
        RecPhotonStatus = msg as RecPhotonStatus;

        switch ((StatusCode)RecPhotonStatus.StatusCode)
        {
            case StatusCode.Connect:
                BroadcastMsg.Instance.Broadcast(MSG_HUD.PHOTON_CONNECT.ToString());
                break;
            case StatusCode.Disconnect:
                Instance.RoomState = null;
                PhotonSocket.Instance.Disconnect();
                BroadcastMsg.Instance.Broadcast(MSG_HUD.PHOTON_DISCONNECT.ToString());
                break;
            case StatusCode.DisconnectByServer:
                break;
            case StatusCode.DisconnectByServerLogic:
                break;
            case StatusCode.DisconnectByServerUserLimit:
                break;
            default:
                break;
        }
    }

    public void OnRecThisKofRoundOver(MsgBase msg)
    {
        RecThisKofRoundOver recv = msg as RecThisKofRoundOver;
        FightModeKOF kof = FightManager.Instance.CurFightMode as FightModeKOF;
        if (kof != null)
        {
            kof.ThisRoundResult(recv.WinUserId, (FightOverType) recv.ResultFlag);
        }
    }

    private void OpponentOfflineCallback()
    {
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE");

        RecPhotonStatus status = new RecPhotonStatus();
        status.StatusCode = (int) StatusCode.Disconnect;
        status.BroadCast();
    }


    public void ReqRobt()
    {
        ReqRobot reqJiFenShaiRobt = new ReqRobot();
        reqJiFenShaiRobt.HttpRequest();
    }


    public RecRobot RecRobot;

    public bool KofRobot = false;

    public void OnGetRobot(RecWebBase msg)
    {
        RecRobot = msg as RecRobot;
        if (Application.isEditor)
        {
            Debug.LogError("匹配机器人成功 " + RecRobot.card1.CardId + "\t" + RecRobot.card2.CardId + "\t" +
                           RecRobot.card3.CardId);
        }
        Instance.IsFightToRobot = true;

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JDC_LOUId.ToString(), RecRobot.uid);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "FALSE");
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match, "匹配到机器人");

        if (RoomState == null)
        {
            RoomState = new RecRoomState();
        }
        RoomState.FightModeType = 2;
        KofRobot = true;
        RoomState.IsPlaying = 0;
        RoomState.RoomUserInfos = new RoomUserInfo[2];

        var enem = (FightTeam) Random.Range(0, 2);
        for (int i = 0; i < RoomState.RoomUserInfos.Length; i++)
        {
            if (i == 0)
            {
                RoomState.RoomUserInfos[i].UserId = ProxyUser.Instance.UserId;
                RoomState.RoomUserInfos[i].UserState = RoomUserState.Waiting;
                RoomState.RoomUserInfos[i].FightTeam = enem == FightTeam.TeamA ? FightTeam.TeamB : FightTeam.TeamA;
                RoomState.RoomUserInfos[i].CharacterId = new byte[3];
                RoomState.RoomUserInfos[i].CharacterStars = new int[3];
                RoomState.RoomUserInfos[i].WeaponIds = new int[3];
                RoomState.RoomUserInfos[i].SkinIds = new int[3];
                //新版测试添加 角色CK
                if (ConfigManager.Instance.TestPvpMyTeams != null && ConfigManager.Instance.TestPvpMyTeams.Length == 3)
                {
                    RoomState.RoomUserInfos[i].CharacterId = ConfigManager.Instance.TestPvpMyTeams;
                }
                else
                {
                    RoomState.RoomUserInfos[i].CharacterId[0] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[1] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[2] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId;

                    RoomState.RoomUserInfos[i].CharacterStars[0] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[1] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[2] = ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardStar;

                    RoomState.RoomUserInfos[i].WeaponIds[0] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId,
                            ItemType.Weapon);
                    RoomState.RoomUserInfos[i].WeaponIds[1] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId,
                            ItemType.Weapon);
                    RoomState.RoomUserInfos[i].WeaponIds[2] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId,
                            ItemType.Weapon);

                    RoomState.RoomUserInfos[i].SkinIds[0] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId,
                            ItemType.Skin);
                    RoomState.RoomUserInfos[i].SkinIds[1] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId,
                            ItemType.Skin);
                    RoomState.RoomUserInfos[i].SkinIds[2] =
                        ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId,
                            ItemType.Skin);
                }


                RoomState.RoomUserInfos[i].NickName = ProxyUser.Instance.NickName;
                RoomState.RoomUserInfos[i].Point = ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint;

                if (Application.isEditor)
                {
                    Debug.LogError("自己的出战阵容" + RoomState.RoomUserInfos[i].CharacterId[0] + "\t" +
                                   RoomState.RoomUserInfos[i].CharacterId[1] + "\t" +
                                   RoomState.RoomUserInfos[i].CharacterId[2]);
                }
            }
            else
            {
                RoomState.RoomUserInfos[i].UserId = RecRobot.uid;
                RoomState.RoomUserInfos[i].UserState = RoomUserState.Waiting;
                RoomState.RoomUserInfos[i].FightTeam = enem;
                RoomState.RoomUserInfos[i].CharacterId = new byte[3];
                RoomState.RoomUserInfos[i].CharacterStars = new int[3];
                RoomState.RoomUserInfos[i].WeaponIds = new int[3];
                RoomState.RoomUserInfos[i].SkinIds = new int[3];

                //新版测试添加 角色CK
                if (ConfigManager.Instance.TestPvpRobots != null && ConfigManager.Instance.TestPvpRobots.Length == 3)
                {
                    RoomState.RoomUserInfos[i].CharacterId = ConfigManager.Instance.TestPvpRobots;
                }
                else
                {
                    RoomState.RoomUserInfos[i].CharacterId[0] = RecRobot.card1.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[1] = RecRobot.card2.CardId;
                    RoomState.RoomUserInfos[i].CharacterId[2] = RecRobot.card3.CardId;

                    RoomState.RoomUserInfos[i].CharacterStars[0] = RecRobot.card1.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[1] = RecRobot.card2.CardStar;
                    RoomState.RoomUserInfos[i].CharacterStars[2] = RecRobot.card3.CardStar;

                    RoomState.RoomUserInfos[i].WeaponIds[0] = RecRobot.card1.WeaponId;
                    RoomState.RoomUserInfos[i].WeaponIds[1] = RecRobot.card2.WeaponId;
                    RoomState.RoomUserInfos[i].WeaponIds[2] = RecRobot.card3.WeaponId;

                    RoomState.RoomUserInfos[i].SkinIds[0] = RecRobot.card1.SkinId;
                    RoomState.RoomUserInfos[i].SkinIds[1] = RecRobot.card2.SkinId;
                    RoomState.RoomUserInfos[i].SkinIds[2] = RecRobot.card3.SkinId;
                }

                RoomState.RoomUserInfos[i].NickName = RecRobot.name;
                RoomState.RoomUserInfos[i].Point = RecRobot.point;
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
    }

    public void LoadRoomResources()
    {
        FightManager.Instance.CreateFightMode((FightModeType)Instance.RoomState.FightModeType);
    }

    public int GetUserInfoLength()
    {
        int length = 0;
        for (int i = 0; i < RoomState.RoomUserInfos.Length; i++)
        {
            if (RoomState.RoomUserInfos[i].UserId != 0)
            {
                length++;
            }
        }
        return length;
    }
    
    
    public void ReqReady()
    {
        if (!Instance.KofRobot)
        {
            ReqRoomReady roomReady = new ReqRoomReady();
            roomReady.UserId = ProxyUser.Instance.UserId;
            roomReady.SendMessage();
        }
        else
        {
            ReqNextRoundMonitor();
        }
    }

    public RoomUserInfo GetRoomUserInfo(int userId)
    {
        if (RoomState != null)
        {
            for (int i = 0; i < RoomState.RoomUserInfos.Length; i++)
            {
                if (RoomState.RoomUserInfos[i].UserId == userId)
                {
                    return RoomState.RoomUserInfos[i];
                }
            }
        }

        return new RoomUserInfo();
    }

    public void OnChangeRoomState()
    {
        if (Instance.RoomState == null || Instance.GetUserInfoLength() == 0)
        {
            return;
        }
        if (Instance.RoomState.IsPlaying == 1)
        {
            return;
        }
        if (Instance.GetUserInfoLength() > 1)
        {
            bool allWaiting = true;
            for (int i = 0; i < Instance.GetUserInfoLength(); i++)
            {
                if (Instance.RoomState.RoomUserInfos[i].UserState != RoomUserState.Waiting)
                {
                    allWaiting = false;
                }
            }
            if (allWaiting)
            {
                if (HudManager.Instance.GetHud(HudType.Hud3vs3Ready) != null)
                {
                    GameRunningData.Instance.ClickBattleFightModeType = FightModeType.KOF;
                    HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
                }
                else
                {
                    GameRunningData.Instance.ClickBattleFightModeType = FightModeType.ThreeVSThree;
                    HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
                }
            }
        }
    }

    private int _reqingJiFenShaiResultCount;
    private int _jiFenShaiWinUserId;
    private int _jiFenShaiLoseUserId;

    /// <summary>
    /// 玩家积分
    /// </summary>
    public void ReqJiFenShaiResult(int winUserId, int loseUserId, bool runOut = false,int connectCount=0)
    {
        _reqingJiFenShaiResultCount = connectCount;
        _jiFenShaiRunOut = runOut;
        _jiFenShaiWinUserId = winUserId;
        _jiFenShaiLoseUserId = loseUserId;

        int userTeamCp = 0;
        try
        {
            if (ProxyUser.Instance.RecGetUserIntegralData != null &&
                ProxyUser.Instance.RecGetUserIntegralData.info != null)
            {
                userTeamCp = Common.CalculateTeamFightingCapacity(
                    ProxyUser.Instance.RecLogin.UserInfo.Attack,
                    ProxyUser.Instance.RecLogin.UserInfo.Defence,
                    ProxyUser.Instance.RecLogin.UserInfo.Health,
                    ProxyUser.Instance.RecGetUserIntegralData.info.Card1,
                    ProxyUser.Instance.RecGetUserIntegralData.info.Card2,
                    ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
            }
        }
        catch (Exception)
        {
        }
        var opponentTeamCp = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_LOTZDL.ToString());
        Debug.LogError("ReqJiFenShaiResult : " + winUserId + "\t\t" + loseUserId);
        _reqJiFenShaiResult = new ReqJiFenShaiResult();
        _reqJiFenShaiResult.WinUId = winUserId;
        _reqJiFenShaiResult.LoseUId = loseUserId;
        _reqJiFenShaiResult.UserTeamCp = userTeamCp;
        _reqJiFenShaiResult.OpponentTeamCp = opponentTeamCp;
        if (_reqingJiFenShaiResultCount >= 0)
        {
            _reqJiFenShaiResult.ReqFailedCallback = ReqJiFenShaiResultFailedCallback;
        }

        _reqJiFenShaiResult.HttpRequest();
    }

    private ReqJiFenShaiResult _reqJiFenShaiResult;
    private bool _jiFenShaiRunOut = false;

    private void ReqJiFenShaiResultFailedCallback(int errorResult)
    {
        _reqingJiFenShaiResultCount++;
        if (_reqingJiFenShaiResultCount < 2)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.FightResultReConnect,
                () =>
                {
                    ReqJiFenShaiResult(_jiFenShaiWinUserId, _jiFenShaiLoseUserId, _jiFenShaiRunOut,
                        _reqingJiFenShaiResultCount);
                },
                () => { HudLoading.Instance.ApplicationLoadLevel(SceneName.Level); }, "重连", "退出");
        }
        else
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, HudDialog.FightResultError,
                () => { HudLoading.Instance.ApplicationLoadLevel(SceneName.Level); }, null, "退出", "取消");
        }
    }

    public void OnJiFenShaiResult(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (-612004 == msg.Result)
            {
                HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.ThreeVsThree]);
                return;
            }
            return;
        }
        RecJiFenShaiResult recv = msg as RecJiFenShaiResult;
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
        {
            Hud3vs3BattleSettle battleSettle = HudManager.Instance.OpenHud(HudType.Hud3vs3BattleSettle) as Hud3vs3BattleSettle;
            battleSettle.UpdateUI(_reqJiFenShaiResult.WinUId, _reqJiFenShaiResult.LoseUId,
                recv.WinAddScore, recv.LoseAddScore);
        }
       
        BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_BATTLE_RESULT.ToString());
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_Over.ToString(), "TRUE");

        if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId)
        {
            Dictionary<int, int> reward = new Dictionary<int, int>();
            reward.Add(2,
                (int) (Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD)*ProxyUser.Instance.RecLogin.UserInfo.Lv));

            ProxyUser.Instance.ReqExchangeItem(new Dictionary<int, int>(), reward);
        }
        else
        {
            Dictionary<int, int> reward = new Dictionary<int, int>();
            reward.Add(2,
                (int) (Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD)*ProxyUser.Instance.RecLogin.UserInfo.Lv));

            ProxyUser.Instance.ReqExchangeItem(new Dictionary<int, int>(), reward);
        }
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.IntegralFight);
        
        if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId)
        {
            TaskManager.Instance.UserStatisticsFight(SystemType.JiFenShai, 1);
        }
        if (_jiFenShaiRunOut)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "逃跑");
        }
        else if (_reqJiFenShaiResult.WinUId == ProxyUser.Instance.UserId)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "胜利");
        }
        else
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Result, "失败");
        }
    }

    public bool IsLevelWaveTrigger = false;
    public int LevelWaveTriggerIndex = 0;

    private void OnLevelWaveTrigger(int index)
    {
        IsLevelWaveTrigger = true;
        LevelWaveTriggerIndex = index;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString());
    }

    public bool IsFirstSpawnAppear = false;

    private void OnFirstSpawnAppear()
    {
        IsFirstSpawnAppear = true;
        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString());
    }

    private int _curRound1 = 0;
    private int _curRound2 = 0;

    public void ReqNextRoundMonitor()
    {
        for (int i = 0; i < Instance.RoomState.RoomUserInfos.Length; i++)
        {
            Instance.RoomState.RoomUserInfos[i].UserState = RoomUserState.Ready;
        }

        RecStartBattle recStartBattle = new RecStartBattle();
        recStartBattle.UserIds = new int[2];
        recStartBattle.CharIds = new byte[2];
        recStartBattle.WeaponIds = new int[2];
        recStartBattle.SkinIds = new int[2];
        recStartBattle.UserIds[0] = Instance.RoomState.RoomUserInfos[0].UserId;
        recStartBattle.UserIds[1] = Instance.RoomState.RoomUserInfos[1].UserId;
        recStartBattle.CharIds[0] = Instance.RoomState.RoomUserInfos[0].CharacterId[_curRound1];
        recStartBattle.CharIds[1] = Instance.RoomState.RoomUserInfos[1].CharacterId[_curRound2];
        recStartBattle.WeaponIds[0] = Instance.RoomState.RoomUserInfos[0].WeaponIds[_curRound1];
        recStartBattle.WeaponIds[1] = Instance.RoomState.RoomUserInfos[1].WeaponIds[_curRound2];
        recStartBattle.SkinIds[0] = Instance.RoomState.RoomUserInfos[0].SkinIds[_curRound1];
        recStartBattle.SkinIds[1] = Instance.RoomState.RoomUserInfos[1].SkinIds[_curRound2];
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_ROOM_STATE.ToString());
        BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), recStartBattle);
        _recKofTimeOverMonitor = false;
    }

    private bool _recKofTimeOverMonitor;

    public void RecKofTimeOverMonitor()
    {
        if (Instance.KofRobot && !_recKofTimeOverMonitor)
        {
            _recKofTimeOverMonitor = true;
            int winUserId = 0;
            int loseUserId = 0;
            CharacterBase character = null;
            if (RecStartBattle == null)
            {
                return;
            }
            for (int i = 0; i < RecStartBattle.UserIds.Length; i++)
            {
                CharacterBase temp = CharacterManager.Instance.GetCharacter(RecStartBattle.UserIds[i],
                    RecStartBattle.CharIds[i]);
                if (temp != null)
                {
                    if (character != null)
                    {
                        if (temp.CharacterUnit.CurHealth > character.CharacterUnit.CurHealth)
                        {
                            winUserId = temp.OneCharacterData.UserId;
                            loseUserId = character.OneCharacterData.UserId;
                        }
                        else if (temp.CharacterUnit.CurHealth == character.CharacterUnit.CurHealth)
                        {
                            winUserId = temp.OneCharacterData.UserId;
                            loseUserId = character.OneCharacterData.UserId;
                        }
                        else
                        {
                            winUserId = character.OneCharacterData.UserId;
                            loseUserId = temp.OneCharacterData.UserId;
                        }
                    }
                    else
                    {
                        winUserId = temp.OneCharacterData.UserId;
                    }
                }
                character = temp;
            }
            RecThisKofRoundOverMonitor(winUserId, loseUserId, FightOverType.TimeOutOver);
        }
    }

    private bool _thisKofRoundOver;

    public bool ThisKofRoundOver
    {
        get { return _thisKofRoundOver; }
        set { _thisKofRoundOver = value; }
    }

    public void RecThisKofRoundOverMonitor(int winUserId, int loseUserId, FightOverType type)
    {
        if (!_thisKofRoundOver)
        {
            _thisKofRoundOver = true;
            if (RecStartBattle.UserIds[0] == loseUserId)
            {
                if (_curRound1 < 3)
                    _curRound1++;
            }
            else
            {
                if (_curRound2 < 3)
                    _curRound2++;
            }
            if (_curRound1 >= 3 || _curRound2 >= 3)
            {
                ReqPvpRobotBattleResult(winUserId == ProxyUser.Instance.UserId ? loseUserId : winUserId, winUserId,
                    loseUserId, type);
            }
            else
            {
                RecThisKofRoundOver recGameOver = new RecThisKofRoundOver();
                recGameOver.WinUserId = winUserId;
                recGameOver.ResultFlag = (byte) type;
                BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), recGameOver);
            }
        }
    }

    public int _reqingWinUserId;
    public int _reqingLoseUserId;
    public int _reqingRobotId;
    public FightOverType _reqingFightOverType;

    public int _reqingRobotBattleResultCount;

    public void ReqPvpRobotBattleResult(int robotUid, int winUid, int loseUid, FightOverType fightOverType, int connectCount = 0)
    {
        _reqingWinUserId = winUid;
        _reqingLoseUserId = loseUid;
        _reqingRobotId = robotUid;
        _reqingFightOverType = fightOverType;
        _reqingRobotBattleResultCount = connectCount;
        ReqPvpRobotBattleResult reqRobotBattle = new ReqPvpRobotBattleResult();
        reqRobotBattle.RobotUid = robotUid.ToString();
        reqRobotBattle.WinUid = winUid.ToString();
        if (_reqingRobotBattleResultCount >= 0)
        {
            reqRobotBattle.ReqFailedCallback = ReqPvpRobotBattleFailedCallback;
        }
        reqRobotBattle.HttpRequest();
    }

    private void ReqPvpRobotBattleFailedCallback(int errorResult)
    {
        _reqingRobotBattleResultCount++;
        if (_reqingRobotBattleResultCount < 2)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.FightResultReConnect,
                () =>
                {
                    ReqPvpRobotBattleResult(_reqingRobotId, _reqingWinUserId, _reqingLoseUserId, _reqingFightOverType,
                        _reqingRobotBattleResultCount);
                },
                () => { HudLoading.Instance.ApplicationLoadLevel(SceneName.Level); }, "重连", "退出");
        }
        else
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, HudDialog.FightResultError,
                () => { HudLoading.Instance.ApplicationLoadLevel(SceneName.Level); }, null, "退出", "取消");
        }
    }

    public void OnPvpRobotBattleResult(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (-504001 == msg.Result)
            {
                HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.OneVsOne]);
                return;
            }
        }
        RecPvpRobotBattleResult recv = msg as RecPvpRobotBattleResult;

        RecGameOver recGameOver = new RecGameOver();
        recGameOver.WinUserId = _reqingWinUserId;
        recGameOver.LoseUserId = _reqingLoseUserId;
        recGameOver.WinAddScore = recv.WinAddScore;
        recGameOver.LoseAddScore = recv.LoseAddScore;
        recGameOver.ResultFlag = (byte) _reqingFightOverType;

        BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_GAME_OVER.ToString(), recGameOver);

        RecThisKofRoundOver recThisKofRoundOverGameOver = new RecThisKofRoundOver();
        recThisKofRoundOverGameOver.WinUserId = _reqingWinUserId;
        recThisKofRoundOverGameOver.ResultFlag = (byte) _reqingFightOverType;
        BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_THIS_KOF_ROUND_OVER.ToString(), recThisKofRoundOverGameOver);

        if (recGameOver.WinUserId == ProxyUser.Instance.UserId)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗胜利");

            TaskManager.Instance.UserStatisticsFight(SystemType.JueDouChang, 1);
        }
        else if (_reqingFightOverType == FightOverType.ConventionalDefeat)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Result, "与机器人战斗正常失败");
        }
    }
}
