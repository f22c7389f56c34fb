/*
 * Runs the KOF match HUD: the ready countdown, the fight timer, the round label and one status
 * slot per team. Init resets the widgets and calls OnStartBattle at once. That binds each fighter
 * from the room's start-battle record to the slot for its team and works out the round from the
 * death count. Broadcast messages drive the rest: the countdown start flag that Update watches,
 * plus health, defeat and energy refreshes sent to the slot holding that character. Update plays
 * the start tween once, steps the ready countdown until it hands over to the fight timer, and
 * updates the fight timer on every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudKOF : HudBase
{
    public UILabel ReadyCountDownLbl;
    public UILabel FightCountDownLbl;
    public UILabel HuiHe_Lbl;
    public GameObject BattleStart;
    public List<KOFCharUIInfo> TeamUIs;//四个队伍的UI信息
    /// <summary>
    /// Parallel to TeamUIs: TeamTypes[j] is the team shown by TeamUIs[j].
    /// </summary>
    public List<FightTeam> TeamTypes;//设置队伍类型
    public List<Transform> HuiHes;//回合图片

    public KofTestPanel KofTestPanel;

    /// <summary>
    /// Makes the BattleStart scale tween play only on the first countdown frame after Init.
    /// </summary>
    private bool _firstTime;
    private bool _startReadyCountDown;

    public override void Init()
    {
        base.Init();
        ReadyCountDownLbl.gameObject.SetActive(false);
        FightCountDownLbl.gameObject.SetActive(false);
        BattleStart.SetActive(false);
        _firstTime = true;
        // The debug test panel appears only when the room has PhotonLog set.
        if (ProxyRoom.Instance.PhotonLog)
        {
            KofTestPanel.gameObject.SetActive(true);
            KofTestPanel.Init();
        }
        else
        {
            KofTestPanel.gameObject.SetActive(false);
        }

        this.OnStartBattle();
    }

    public override void AddListener()
    {
        // The _addListener guard from HudBase stops handlers from being registered twice;
        // ReleaseListener checks the same flag the other way round.
        if (_addListener == true)
        {
            return;
        }
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CHARACTER_LOSE.ToString(), OnCharacterLose);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
    }

    public override void ReleaseListener()
    {
        if (_addListener == false)
        {
            return;
        }
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CHARACTER_LOSE.ToString(), OnCharacterLose);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
    }

    public override void Update()
    {
        if (_startReadyCountDown)
        {
            if (_firstTime == true)
            {
                TweenScale tween = BattleStart.GetComponent<TweenScale>();
                tween.ResetToBeginning();
                tween.Play();
                _firstTime = false;
            }
            ReadyCountDownLogic();
        }
        FightCountDownLogic();
    }

    public void StartReadyCountDown()
    {
        ReadyCountDownLbl.gameObject.SetActive(true);
        _startReadyCountDown = true;
    }

    public void OnStartBattle()
    {
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        // UserIds and CharIds are read as parallel arrays. Each pair is looked up and added to
        // every slot whose team type matches, so a slot ends up holding the last matching fighter.
        for (int i = 0; i < userIds.Length; i++)
        {
            for (int j = 0; j < TeamUIs.Count; j++)
            {
                CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);
                if (TeamTypes[j] == character.OneCharacterData.FightTeam)
                {
                    TeamUIs[j].Init(this);
                    TeamUIs[j].gameObject.SetActive(true);
                    TeamUIs[j].AddCharacter(character);
                }
            }
        }

        //回合
        FightModeKOF curMode = FightManager.Instance.CurFightMode as FightModeKOF;
        int curHuiHe = 0;
        //统计死亡角色 
        foreach (var item in curMode.DieCharacters)
        {
            foreach (var o in item.Value)
            {
                curHuiHe++;
            }
        }

        //设置回合效果
        switch (curHuiHe)
        {
            case 0:
                {
                    HuiHe_Lbl.text = "第一轮";
                }
                break;
            case 1:
                {
                    HuiHe_Lbl.text = "第二轮";
                }
                break;
            case 2:
                {
                    HuiHe_Lbl.text = "第三轮";
                }
                break;
            case 3:
                {
                    HuiHe_Lbl.text = "第四轮";
                }
                break;
            case 4:
                {
                    HuiHe_Lbl.text = "第五轮";
                }
                break;
        }
        // Refreshed even when the test panel is hidden.
        KofTestPanel.UpdateUI();
    }

    public void OnUpdateHealth(CharacterBase character)
    {
        // TeamUIs is indexed by user position, so it needs at least as many entries as UserIds.
        for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
        {
            if (TeamUIs[i].Character == character)
            {
                TeamUIs[i].UpdateHealthUI();
            }
        }
    }

    public void OnCharacterLose(int loseUserId)
    {
        for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
        {
            // Slots with no character are skipped; the match is by user id, not by character.
            if (TeamUIs[i].Character != null&&TeamUIs[i].Character.OneCharacterData.UserId == loseUserId)
            {
                TeamUIs[i].OnCharacterLose();
            }
        }
    }

    public void OnUpdateSkillEnergePoint(CharacterBase character)
    {
        for (int i = 0; i < TeamUIs.Count; i++)
        {
            if (TeamUIs[i].Character == character)
            {
                TeamUIs[i].UpdateEnergyPointUI();
            }
        }
    }

    public void ReadyCountDownLogic()
    {
        // Whole seconds left, truncated: with a 3 s countdown at Timing 1.4, num is 1. In the last
        // fraction of a second num is 0 while time remains, so BattleStart replaces the number.
        // Once time runs out BattleStart hides, the countdown stops and the fight timer label
        // appears.
        int num = (int)(FightModeBase.ReadyCountDownTime - FightManager.Instance.CurFightMode.Timing);
        if (num > 0)
        {
            ReadyCountDownLbl.text = num.ToString();
        }
        else
        {
            if (FightModeBase.ReadyCountDownTime > FightManager.Instance.CurFightMode.Timing)
            {
                BattleStart.SetActive(true);
                ReadyCountDownLbl.gameObject.SetActive(false);
            }
            else
            {
                BattleStart.SetActive(false);
                _startReadyCountDown = false;
                FightCountDownLbl.gameObject.SetActive(true);
            }
        }
    }
    private bool playOnlyOnce = false;//倒计时10秒进入只播一次流血浴火声音
    public void FightCountDownLogic()
    {
        int num = (int)(FightModeBase.FightCountDonwTime - FightManager.Instance.CurFightMode.Timing);
        // The sound plays on the first frame the remaining whole seconds equal 10. playOnlyOnce is
        // set only by its field initializer, so it fires once per instance.
        if (num == 10 && !playOnlyOnce)
        {
            AudioManager.PlaySound(AudioManager.CountDownPath, 0.1f);
            playOnlyOnce = true;
        }
        // Negative remaining time leaves the label at its last value.
        if (num >= 0)
        {
            FightCountDownLbl.text = num.ToString();
        }
    }
}
