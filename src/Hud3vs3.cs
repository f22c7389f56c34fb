/*
 * In-battle 3v3 HUD showing both players' names and levels, a ready countdown followed by a
 * battle-start banner, a fight countdown, and optional debug log panels. Broadcast messages drive
 * it: START_BATTLE_COUNT_DOWN turns on the ready countdown, START_BATTLE fills the names, and
 * REALLY_GAME_START shows the log panels when PhotonLog is set. Update reads the current fight
 * mode's Timing every frame for both countdowns.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hud3vs3 : HudBase
{
    public UILabel ReadyCountDownLbl;
    public UILabel FightCountDownLbl;

    public UILabel LeftUserName;
    public UILabel LeftUserLv;
    public UILabel RightUserName;
    public UILabel RightUserLv;

    public GameObject BattleStart;

    public List<JiFenShaiLogPanel> JiFenShaiLogPanels;

    private bool _startReadyCountDown = false;

    public override void Init1()
    {
        base.Init1();

        ReadyCountDownLbl.gameObject.SetActive(false);
        FightCountDownLbl.gameObject.SetActive(false);

        BattleStart.SetActive(false);
        // Calling this at init fills the names if start data has already arrived; otherwise it
        // returns and the START_BATTLE broadcast fills them later.
        OnStartBattle();
        foreach (JiFenShaiLogPanel item in JiFenShaiLogPanels)
        {
            item.gameObject.SetActive(false);
        }
    }

    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REALLY_GAME_START.ToString(), OnReallyGameStart);

    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REALLY_GAME_START.ToString(), OnReallyGameStart);
    }

    /// <summary>
    /// The ready countdown only runs after its broadcast. The fight countdown runs every frame.
    /// </summary>
    public override void Update()
    {
        if (_startReadyCountDown)
        {
            ReadyCountDownLogic();
        }

        FightCountDownLogic();
    }

    public void StartReadyCountDown()
    {
        ReadyCountDownLbl.gameObject.SetActive(true);
        _startReadyCountDown = true;
    }

    public void ReadyCountDownLogic()
    {
        // The cast truncates: with ReadyCountDownTime 3 and Timing 0.4, 2.6 becomes 2.
        int time = (int)(FightModeBase.ReadyCountDownTime - FightManager.Instance.CurFightMode.Timing);
        // Three phases. A whole second or more left shows the number. Under one second left, time
        // truncates to 0 while the remaining time is still positive, so the label is hidden and
        // the banner shown. Once Timing reaches the limit, the banner goes away, the flag clears
        // and the fight label appears.
        if (time > 0)
        {
            ReadyCountDownLbl.text = time.ToString();
        }
        else if (FightModeBase.ReadyCountDownTime > FightManager.Instance.CurFightMode.Timing)
        {
            ReadyCountDownLbl.gameObject.SetActive(false);
            BattleStart.SetActive(true);
        }
        else
        {
            BattleStart.SetActive(false);
            _startReadyCountDown = false;
            FightCountDownLbl.gameObject.SetActive(true);

        }
    }

    public void FightCountDownLogic()
    {
        int time = (int)(FightModeBase.FightCountDonwTimeTest - FightManager.Instance.CurFightMode.Timing);
        // Truncation means a remaining time of -0.5 still shows 0; the label only stops updating
        // once the remaining time reaches -1 or less.
        if (time >= 0)
        {
            FightCountDownLbl.text = time.ToString();
        }
    }

    public void OnStartBattle()
    {
        // At least six user ids are required; with fewer, or no start data, the labels are left as
        // they are.
        if (ProxyRoom.Instance.RecStartBattle == null || ProxyRoom.Instance.RecStartBattle.UserIds.Length < 6)
        {
            return;
        }

        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;

        // The left side uses the first user and character id; its name comes from room info slot 0
        // and its level from the character. The right side comes from JiFenShaiAdversaryData.
        CharacterBase leftUser = CharacterManager.Instance.GetCharacter(userIds[0], charIds[0]);

        LeftUserName.text = ProxyRoom.Instance.RoomState.RoomUserInfos[0].NickName;
        LeftUserLv.text = "Lv." + leftUser.OneCharacterData.UserLevel;

        RightUserName.text = ProxyRoom.Instance.JiFenShaiAdversaryData.Name;
        RightUserLv.text = "Lv." + ProxyRoom.Instance.JiFenShaiAdversaryData.Lv;
    }

    private void OnReallyGameStart()
    {
        foreach (JiFenShaiLogPanel item in JiFenShaiLogPanels)
        {
            // The panels are shown or hidden according to PhotonLog, and they are only filled when
            // it is on.
            item.gameObject.SetActive(ConfigManager.Instance.PhotonLog);
        }

        if (ConfigManager.Instance.PhotonLog)
        {
            foreach (JiFenShaiLogPanel item in JiFenShaiLogPanels)
            {
                item.UpdateUI();
            }
        }
    }
}
