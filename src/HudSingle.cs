/*
 * Runs the single-player battle HUD. It picks the level-mode panel and the medicine button from
 * the current level's data. It listens for broadcast messages, routing health, energy and death
 * events to the player's own info panel, the enemy panel or the boss panel. Wave and first-spawn
 * events come in through flags on ProxyRoom, which the handlers consume and clear. Init also runs
 * both handlers once, so flags set before the HUD opened are still shown. While a plot is playing,
 * the wave handlers return without clearing their flags and the battle banner root is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using System.Linq;

public class HudSingle : HudBase
{
    public SingleCharUIInfo SingleCharUIInfo;
    public List<LevelModeUIPanel> LevelModeUIPanels;
    public FightModeSingleTest FightModeSingle;
    public LevelModeBase LevelMode;
    public GameObject BattleGoRoot;
    public BattleGo BattleGo;

    public FightCharacterPanel FightCharacterPanel_Enemy;
    public FightCharacterPanel FightCharacterPanel_Boss;
    public ComboFontEffect ComboFontEffect;
    /// <summary>
    /// When true, the medicine guide fires once the player's health falls to 30% or less. It is set
    /// in Init and recomputed after each use of the medicine.
    /// </summary>
    bool _medicalGuide = false;
    public GameObject Medical;
    public GameObject ChangeControlMemberBtn;

    public GameObject Medical_Anchor; //血量和药瓶
    public GameObject EnergyBar;  //能量

    public override void Init()
    {
        base.Init();

        SetEnableWithHealthBar(true);

        // LevelMode stays null when the fight has no level manager, which is why UpdateUI checks
        // it before opening a mode panel.
        FightModeSingle = FightManager.Instance.CurFightMode as FightModeSingleTest;
        if (FightModeSingle.LevelManager != null)
        {
            LevelMode = FightModeSingle.LevelManager.LevelMode;
        }

        // The medicine button is shown only in adventure and elite levels.
        if (FightModeSingle.LevelManager != null && (FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.AdventureLevel || FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.EliteLevel))
        {
            Medical.gameObject.SetActive(true);
        }
        else
        {
            Medical.gameObject.SetActive(false);
        }

        // Every mode panel is initialized and hidden here, and UpdateUI then re-enables only the
        // one matching the current level mode.
        for (int i = 0; i < LevelModeUIPanels.Count; i++)
        {
            LevelModeUIPanels[i].Init(this);
            LevelModeUIPanels[i].gameObject.SetActive(false);
        }

        FightCharacterPanel_Enemy.Init();
        FightCharacterPanel_Enemy.gameObject.SetActive(false);
        FightCharacterPanel_Boss.Init();
        FightCharacterPanel_Boss.gameObject.SetActive(false);
        ComboFontEffect.Init();
        ComboFontEffect.gameObject.SetActive(false);

        UpdateUI();

        //元素控制按钮
        UpdateChangeControlMember();

        //更新与伙伴的列表
        SingleCharUIInfo.FightCharacterPanel.UpdateSinglePartnerHeadsPanel();

        // Arms the guide in a guide level that is not a character-test level, when the login
        // record has no stage entry for this level and guides are turned on.
        if (FightModeSingle.LevelManager != null && Common.GuideLevels.Contains(FightModeSingle.LevelManager.LevelData.Id)
            && FightModeSingle.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel
            && (ProxyUser.Instance.RecLogin == null || !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(FightModeSingle.LevelManager.LevelData.Id))
            && ConfigManager.Instance.GuideOpen)
        {
            _medicalGuide = true;
        }
        // The preference stays 0 until Invoke_UseMedical writes 1, so the guide also arms until
        // the player has used the medicine once.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.MedicalGuide.ToString(), 0) == 0
            && ConfigManager.Instance.GuideOpen)
        {
            _medicalGuide = true;
        }

        // These handlers do nothing unless their ProxyRoom flags are already set, so calling them
        // here only picks up events that arrived before Init.
        OnLevelWaveTrigger(); //波次出现
        OnFirstSpawnAppear(); //第一波出现 BattleGo
    }

    public void UpdateUI()
    {
        UpdateGoRootDisplay();

        if (LevelMode != null)
        {
            OpenLevelModeUI(LevelMode.LevelModeType);
        }
    }

    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString(), OnLevelWaveTrigger);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString(), OnFirstSpawnAppear);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), OnBossAppearFinish);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), Trigger);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LIANJI_OVER.ToString(), Over);
        Broadcast.BroadcastMsg.Instance.AddListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString(), OnOpenHudLevelResult);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        Broadcast.BroadcastMsg.Instance.AddListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString(), OnLevelWaveTrigger);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString(), OnFirstSpawnAppear);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), OnBossAppearFinish);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), Trigger);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LIANJI_OVER.ToString(), Over);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString(), OnOpenHudLevelResult);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
    }

    /// <summary>
    /// UserIds and CharIds are parallel arrays read at the same index. Each entry that belongs to
    /// the local user re-initializes the player info panel and adds that character to it if it is a
    /// Role.
    /// </summary>
    public void OnStartBattle()
    {
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        for (int i = 0; i < userIds.Length; i++)
        {
            if (userIds[i] == ProxyUser.Instance.UserId)
            {
                SingleCharUIInfo.Init(this);
                SingleCharUIInfo.gameObject.SetActive(true);
                CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);
                if (character != null && character.CharacterType == CharacterType.Role)
                {
                    SingleCharUIInfo.AddCharacter(character);
                }
            }
        }
    }

    /// <summary>
    /// Routes a health change. The player's own character updates its panel and may trigger guide
    /// 1006. A non-boss enemy uses the shared enemy panel and a boss uses the boss panel. Any other
    /// character is ignored.
    /// </summary>
    public void OnUpdateHealth(CharacterBase character)
    {
        if (SingleCharUIInfo.Character == character)
        {
            SingleCharUIInfo.UpdateHealthUI();
            // The float cast keeps the ratio fractional, e.g. 30 of 100 health gives 0.3 and
            // triggers the guide, while 31 gives 0.31 and does not.
            if (_medicalGuide && FightModeSingle.LevelManager != null && FightModeSingle.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel
                && (float)character.CharacterUnit.CurHealth / character.CharacterUnit.MaxHealth <= 0.3f)
            {
                Medical_Anchor.SetActive(true);
                GuideManager.Instance.TriggerGuide(1006);
            }
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && !character.IsBoss)
        {
            // The single enemy panel rebinds to whichever enemy was hit last, so it always shows
            // the most recent target.
            if (FightCharacterPanel_Enemy.Character != character)
            {
                FightCharacterPanel_Enemy.AddCharacter(character);
            }
            FightCharacterPanel_Enemy.gameObject.SetActive(true);
            FightCharacterPanel_Enemy.UpdateHealthUI();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss)
        {
            if (FightCharacterPanel_Boss.Character != character)
            {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.gameObject.SetActive(true);
            FightCharacterPanel_Boss.UpdateHealthUI();
        }
    }

    public void OnCharacterDie(CharacterBase character)
    {
        if (SingleCharUIInfo.Character == character)
        {
            SingleCharUIInfo.OnCharacterLose();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && !character.IsBoss)
        {
            // The panel is activated and bound before OnCharacterLose so that a dying enemy that
            // was never hit still gets its panel shown in the lost state.
            FightCharacterPanel_Enemy.gameObject.SetActive(true);
            if (FightCharacterPanel_Enemy.Character != character)
            {
                FightCharacterPanel_Enemy.AddCharacter(character);
            }
            FightCharacterPanel_Enemy.UpdateHealthUI();
            FightCharacterPanel_Enemy.OnCharacterLose();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss)
        {
            FightCharacterPanel_Boss.gameObject.SetActive(true);
            if (FightCharacterPanel_Boss.Character != character)
            {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.UpdateHealthUI();
            FightCharacterPanel_Boss.OnCharacterLose();
        }

        //更新與夥伴的血量顯示面板
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role 
            || character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
        {
            SingleCharUIInfo.FightCharacterPanel.UpdateSinglePartnerHeadsPanel();
        }
    }

    /// <summary>
    /// Shows and binds the boss panel as soon as the boss finishes appearing, before any health
    /// change has reached OnUpdateHealth.
    /// </summary>
    void OnBossAppearFinish(CharacterBase character)
    {
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss)
        {
            FightCharacterPanel_Boss.gameObject.SetActive(true);
            if (FightCharacterPanel_Boss.Character != character)
            {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.UpdateHealthUI();
        }
    }

    public void OnUpdateSkillEnergePoint(CharacterBase character)
    {
        if (SingleCharUIInfo.Character == character)
        {
            SingleCharUIInfo.UpdateEnergyPointUI();
        }
    }

    /// <summary>
    /// Panels whose mode matches are shown and all others are hidden. If no panel matches, every
    /// panel ends up hidden.
    /// </summary>
    public void OpenLevelModeUI(LevelModeType levelModeType)
    {
        foreach (LevelModeUIPanel levelModeUIPanel in LevelModeUIPanels)
        {
            if (levelModeUIPanel.LevelModeType == levelModeType)
            {
                levelModeUIPanel.gameObject.SetActive(true);
            }
            else
            {
                levelModeUIPanel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Consumes the wave flag set on ProxyRoom. Defence levels forward the wave index to the first
    /// defence panel found, and every other mode shows the battle banner.
    /// </summary>
    public void OnLevelWaveTrigger()
    {
        if(!ProxyRoom.Instance.IsLevelWaveTrigger)
            return;

        //剧情中不允许触发新的波次 （伤害的后续处理是必须要有，避免卡住了）
        if (PlotManager.Instance.CurPlotType != PlotType.None)
        {
            return;
        }

        if (LevelMode.LevelModeType == LevelModeType.Defence)
        {
            foreach (LevelModeUIPanel levelModeUIPanel in LevelModeUIPanels)
            {
                if (levelModeUIPanel.LevelModeType == LevelMode.LevelModeType)
                {
                    levelModeUIPanel.OnLevelWaveTrigger(ProxyRoom.Instance.LevelWaveTriggerIndex);
                    break;
                }
            }
        }
        else
        {
            BattleGo.ShowGo();
        }

        ProxyRoom.Instance.IsLevelWaveTrigger = false;
    }

    public void OnFirstSpawnAppear()
    {
        // Same flag pattern as OnLevelWaveTrigger: the banner is hidden only when the flag is set
        // and no plot is running.
        if (!ProxyRoom.Instance.IsFirstSpawnAppear)
            return;

        //剧情中不允许触发新的波次（不影响伤害等计算 避免卡住了）
        if (PlotManager.Instance.CurPlotType != PlotType.None)
        {
            return;
        }

        //处理第一波怪物出现
        BattleGo.HideGo();
        ProxyRoom.Instance.IsFirstSpawnAppear = false;
    }

    public void Trigger(int comboNum)
    {
        ComboFontEffect.Trigger(comboNum);
    }

    public void Over()
    {
        ComboFontEffect.Over();
    }

    /// <summary>
    /// Handles ADD_ROLE_CHARACTER, which Invoke_ChangeCharacter broadcasts after creating the new
    /// role. The new role is bound to the player panel, and its ultimate-skill effect is passed
    /// false.
    /// </summary>
    public void OnAddRoleCharacter(int userId, byte characterId)
    {
        CharacterBase role = CharacterManager.Instance.GetCharacter(userId, characterId);
        if (role != null)
        {
            SingleCharUIInfo.AddCharacter(role);
            role.SkillCtrl.UltralSkillEffect(false);
        }
    }

    /// <summary>
    /// Opens a menu with one entry per character definition. Picking an entry hides the current
    /// role and creates a Role of the chosen id for the same user at the same position, in the
    /// fighting state. It then broadcasts the new role to the HUD, points the camera at it and
    /// closes the menu.
    /// </summary>
    public void Invoke_ChangeCharacter()
    {
        if (SingleGameGUIController.Instance == null) return;
        int roleUserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        List<GUIMenuData> menuDatas = new List<GUIMenuData>();
        foreach (CharacterData characterData in DataManager.CharacterData.Objects)
        {
            // menuData is declared inside the loop, so each callback captures its own entry and
            // reads that entry's Typee.
            GUIMenuData menuData = new GUIMenuData();
            menuData.Typee = characterData.Id;
            menuData.Descript = Common.GetNameByIp(characterData.Name);
            menuData.callBack = () =>
            {
                CharacterManager.Instance.Role.gameObject.SetActive(false);
                OneCharacterData oneCharacterData = new OneCharacterData((byte)menuData.Typee, CharacterType.Role, 1);
                oneCharacterData.UserId = roleUserId;
                oneCharacterData.UserLevel = 1;
                oneCharacterData.NickName = "测试主角";
                oneCharacterData.FightTeam = FightTeam.TeamA;
                oneCharacterData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                oneCharacterData.InitPos = CharacterManager.Instance.Role.GetPosition3D();
                oneCharacterData.CharacterState = CharacterState.Fighting;
                oneCharacterData.SceneCharacterData.CharacterId = (byte)menuData.Typee;
                oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Role;
                CharacterBase character = CharacterManager.Instance.CreateCharacter(oneCharacterData);
                if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                {
                    BroadcastMsg.Instance.Broadcast<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(),
                        character.OneCharacterData.UserId, character.CharacterData.Id);
                    CameraManager.Instance.CameraFollower.Init(character);
                }
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            menuDatas.Add(menuData);
        }
        SingleGameGUIController.Instance.StateNGUIMenu.Open(menuDatas, new Vector2(0, 170), "切换角色");
        SingleGameGUIController.Instance.StateNGUIMenu.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
    }

    /// <summary>
    /// The guards run in order: there must be a role, it must not be dying, it must not be at full
    /// health (which shows a tip instead), and the fight must be running. Only then is the medicine
    /// applied.
    /// </summary>
    public void Invoke_UseMedical()
    {
        if (CharacterManager.Instance.Role == null)
        {
            return;
        }

        if(CharacterManager.Instance.Role.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }

        if (CharacterManager.Instance.Role.CharacterUnit.MaxHealth == CharacterManager.Instance.Role.CharacterUnit.CurHealth)
        {
            HudTips.Instance.PlayTip("血量已满,不需要使用药瓶");
            return;
        }

        if (FightManager.Instance.CurFightMode == null || FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running)
        {
            return;
        }

        FightModeSingle.TriggerMedical(CharacterManager.Instance.Role);

        AudioManager.PlaySound(AudioManager.AddHealthPath, 0.1f, 1f);

        // After a use, the guide stays armed only in a guide level, not a character test level,
        // that the login record shows as uncleared and while guides are on. In every other case it
        // is cleared.
        if (Common.GuideLevels.Contains(FightModeSingle.LevelManager.LevelData.Id)
            && FightModeSingle.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel)
        {
            if ((ProxyUser.Instance.RecLogin == null || !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(FightModeSingle.LevelManager.LevelData.Id))
                && ConfigManager.Instance.GuideOpen)
            {
                _medicalGuide = true;
            }
            else
            {
                _medicalGuide = false;
            }
        }
        else
        {
            _medicalGuide = false;
        }

        // Writing 1 stops Init from re-arming the guide through the preference on later battles.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.MedicalGuide.ToString(), 1);
        // The medicine anchor is hidden only once the guide is no longer needed.
        if (!_medicalGuide)
        {
            Medical.gameObject.SetActive(false);
        }
    }

    public void OnOpenHudLevelResult()
    {
        ComboFontEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closing this HUD's own type hides the combo effect, in the same way as opening the level
    /// result.
    /// </summary>
    public override void OnCloseHud(HudType hudType)
    {
        base.OnCloseHud(hudType);
        if (hudType == HudType)
        {
            OnOpenHudLevelResult();
        }
    }

    void OnTriggerPlot(PlotType plotType)
    {
        UpdateGoRootDisplay();
    }

    void OnEndPlot(int id)
    {
        UpdateGoRootDisplay();
    }

    /// <summary>
    /// Both plot start and plot end call this, so the battle banner root is hidden exactly while
    /// PlotManager reports a plot.
    /// </summary>
    void UpdateGoRootDisplay()
    {
        //剧情中不允许触发新的波次 （伤害的后续处理是必须要有，避免卡住了）
        if (PlotManager.Instance.CurPlotType != PlotType.None)
        {
            BattleGoRoot.SetActive(false);
        }
        else
        {
            BattleGoRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Without a room state the button is left as it was. Otherwise it is shown only when there are
    /// at least two fight characters and the mode is SingleTest.
    /// </summary>
    public void UpdateChangeControlMember()
    {
        if (ProxyRoom.Instance.RoomState == null)
        {
            return;
        }

        if (FightModeSingle.FightChars.Count <= 1
            || FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            ChangeControlMemberBtn.gameObject.SetActive(false);
            return;
        }

        ChangeControlMemberBtn.gameObject.SetActive(true);
    }

    public void Invoke_ChangeControlMember()
    {
        // Ignores calls while the button is hidden, so the control swap only runs when
        // UpdateChangeControlMember allowed it.
        if (!ChangeControlMemberBtn.activeSelf)
        {
            return;
        }
        if (FightManager.Instance.CurFightMode.ChangeControlMember())
        {
        }
    }


    /// <summary>
    /// Without an argument this hides both the health/medicine anchor and the energy bar. Init
    /// passes true to show them.
    /// </summary>
    public void SetEnableWithHealthBar(bool enable = false)
    {
        Medical_Anchor.SetActive(enable);
        EnergyBar.SetActive(enable);
    }
}
