/*
 * Turns joystick or keyboard input into movement for the controlled character, and fills the
 * battle skill buttons for whichever character is bound. Each Update reads a direction and sets
 * the facing flags. In client-sync mode the direction drives the character's move controller
 * directly. Otherwise the HUD accumulates time and sends a predicted, clamped position through the
 * network controller, then waits for a receipt message before it sends again. Broadcast handlers,
 * added in AddListener and removed in ReleaseListener, bind characters, reset the prediction and
 * pass normal-skill events on. The HUD also steps one button through the equipped technique list
 * and plays the ultimate-skill banner with a timed callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudBattleTest : HudBase
{
    public VirtualJoystick VirtualJoystick;

    public UIPanel VirtualJoystickPanel;

    public Transform JoystickFollow;

    /// <summary>
    /// Direction for this frame: the joystick value, or the keyboard axes when the joystick reads
    /// zero. Its x sign sets the facing.
    /// </summary>
    private Vector3 Dir = Vector3.zero;

    private CharacterBase _character = null;

    /// <summary>
    /// Seconds since the last server-sync send. It is reset to 0 on every send and on every idle
    /// frame.
    /// </summary>
    private float _syncMoveTiming = 0f;

    /// <summary>
    /// Minimum gap between sends while connected. At 60 fps each frame adds about 0.0167, so the
    /// third frame reaches 0.05 and sends.
    /// </summary>
    private float _syncMoveInterval = 0.05f;

    /// <summary>
    /// Predicted position sent to the server. Each send advances from this value, not from the
    /// transform, so it must be reset to the real position whenever the character is bound or
    /// repositioned.
    /// </summary>
    private Vector3 _nextPos = Vector3.zero;

    public List<BattleSkillBtn> BattleSkillBtns;

    public BattleSkillBtn BattleNormalSkill;

    /// <summary>
    /// True while input is held. The first idle frame after it uses the flag to send EndMove
    /// exactly once.
    /// </summary>
    private bool _syncMoving = false;

    /// <summary>
    /// True when the last nonzero horizontal input pointed left. It keeps its value while x is
    /// zero.
    /// </summary>
    private bool _skillFlipped = false;

    public CharacterBase Character { get { return _character; } }

    public bool SkillFlipped { get { return _skillFlipped; } }

    /// <summary>
    /// Send gate. ServerSyncMoving clears it and ROLE_REC_CHAR_MOVE_MSG sets it again. It starts
    /// true so the first send can go out.
    /// </summary>
    private bool _hasRecCharMove = true;

    /// <summary>
    /// 手动控制的移动有方向
    /// </summary>
    private bool _isControlMoveDir = false;

    public bool IsControlMoveDir { get { return _isControlMoveDir; } }

    public List<BattleSkillBtn> FixedSkillBtns;

    public BattleSkillBtn WuGongSkillBtn;

    public GameObject WuGongSkillBtnRoot;

    public GameObject PauseButtonRoot;

    public GameObject PauseButton;

    public GameObject RightTopPanelRoot;

    public GameObject RightBottomPanelRoot;

    /// <summary>
    /// Index into equipedWuGong of the technique on the button. It is -1 until ChangeNextWuGong
    /// increments it before use.
    /// </summary>
    public int CurWuGongFlag = -1;

    private List<int> equipedWuGong = new List<int>();

    public FlashRedPanel FlashRedPanel;

    /// <summary>
    /// Cleared by Init1, so only the first Init afterwards builds the technique button.
    /// </summary>
    private bool _initOnce;

    public bool FixedJoystick;

    /// <summary>
    /// Static, so it is shared by every instance. It holds the last nonzero direction seen before
    /// the joystick returned to zero.
    /// </summary>
    public static Vector3 LastDir;

    public GameObject RootOffset;

    public override void Init1()
    {
        base.Init1();
        // RootOffset is activated here because nearly every handler below returns early while it
        // is inactive.
        _initOnce = false;
        RootOffset.SetActive(true);
    }

    public override void Init()
    {
        base.Init();
        FlashRedPanel.Init();
        UltralSkillUIRoot.gameObject.SetActive(false);
        InitUltralSkillUI();

        _isControlMoveDir = false;
        _hasRecCharMove = true;
        // EquipWuGong must fill equipedWuGong, and OnAddRoleCharacter must bind _character, before
        // InitWuGongBtn reads both at the end of Init.
        EquipWuGong();
        OnAddRoleCharacter(ProxyUser.Instance.UserId, FightManager.Instance.CurFightMode.CurRoleCharacterId);

        if(FightManager.Instance != null
            && FightManager.Instance.CurFightMode != null
            && FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF)
        {
            FixedSkillBtns[0].gameObject.SetActive(false);
        }

        SetEnableWithOutMove(true);

        // The pause button and the technique root are shown only in SingleTest mode.
        PauseButton.SetActive(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest);

        if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            WuGongSkillBtnRoot.SetActive(true);
        }
        else
        {
            WuGongSkillBtnRoot.SetActive(false);
        }

        // Later Init calls skip this step; revival re-runs InitWuGongBtn through OnRealiveSuccess
        // instead.
        if(!_initOnce)
        {
            InitWuGongBtn();
            _initOnce = true;
        }
    }

    public override void AddListener()
    {
        if(_addListener)
        {
            return;
        }

        // The buttons are hidden here; InitSkillBtn re-initialises the ones the bound character
        // uses.
        for(int i = 0; i < BattleSkillBtns.Count; i++)
        {
            BattleSkillBtns[i].gameObject.SetActive(false);
        }

        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), OnRoleNormalSkillEnd);
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), OnRoleNormalSkillEndLink);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), OnRoleNormalSkillMove);
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), OnChangeSyncMovePos);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString(), OnRoleRecCharMoveMsg);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString(), OnTriggerGuide);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString(), OnChangeControlMemberSuccess);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_FIGHT.REALIVE_SUCCESS.ToString(), OnRealiveSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);

        FlashRedPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        if(!_addListener)
        {
            return;
        }

        base.ReleaseListener();
        // Each removal uses the same message name and handler as its AddListener call, so the pair
        // stays symmetric.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), OnRoleNormalSkillEnd);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), OnRoleNormalSkillEndLink);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), OnRoleNormalSkillMove);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), OnChangeSyncMovePos);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString(), OnRoleRecCharMoveMsg);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString(), OnTriggerGuide);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString(), OnChangeControlMemberSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.REALIVE_SUCCESS.ToString(), OnRealiveSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
        FlashRedPanel.ReleaseListener();
    }

    public override void Update()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // While the single-test fight is paused by its pause button, input is ignored and Dir
        // keeps its last value.
        if(FightManager.Instance.CurFightMode != null
            && FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest
            && (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.FightMode.FightRunningType == FightRunningType.FightBtnPause)
        {
            return;
        }
        // If the previous frame had a direction and the joystick now reads zero, that direction is
        // saved to LastDir before Dir is overwritten.
        if(Dir.x != 0 || Dir.y != 0)
        {
            if(VirtualJoystick.Dir.x == 0)
            {
                if(VirtualJoystick.Dir.y == 0)
                {
                    LastDir = Dir;
                }

            }
        }

        Dir = VirtualJoystick.Dir;

        // Only joystick input sets _isControlMoveDir, and only for nonzero x. Keyboard input below
        // changes the facing but not this flag.
        if(Dir.x > 0f)
        {
            _skillFlipped = false;
            _isControlMoveDir = true;
        }
        else if(Dir.x < 0f)
        {
            _skillFlipped = true;
            _isControlMoveDir = true;
        }
        else
        {
            _isControlMoveDir = false;
        }
        if(_character == null)
        {
            return;
        }

        // During a skill without free movement, or during a hit reaction, _syncMoving is cleared.
        // As a result the next idle frame sends no EndMove.
        if((_character.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill) || _character.CurHitBehavior != null)
        {
            _syncMoving = false;
            return;
        }

        if(Dir.x == 0f && Dir.y == 0f)
        {
            Dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"), 0f);
            if(Dir.x > 0f)
            {
                _skillFlipped = false;
            }
            else if(Dir.x < 0f)
            {
                _skillFlipped = true;
            }
        }
        // Here _syncMoving is left unchanged and nothing is sent this frame.
        if(_character.SkillCtrl.NormalCanNotMove)
        {
            return;
        }

        if(Dir.x != 0f || Dir.y != 0f)
        {
            _syncMoving = true;
        }
        else
        {
            // Idle frame. Client-sync mode stops the local move and sends the current plane
            // position, using the transform's z. Server mode sends the last predicted _nextPos.
            _syncMoveTiming = 0f;

            if(_syncMoving)
            {
                if(ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
                {
                    _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
                    _character.NetWorkCtrl.EndMove(new Vector3(_character.GetPlanePosition2D().x, _character.GetPlanePosition2D().y, _character.transform.position.z));
                }
                else
                {
                    _character.NetWorkCtrl.EndMove(_nextPos);
                }

            }

            _syncMoving = false;
        }

        SyncMoving();
        JoystickFollow.transform.position = VirtualJoystick.transform.position;
    }

    private float _deltaTime;

    /// <summary>
    /// Client-sync mode calls TriggerMoving every frame. Server mode sends only when the interval
    /// has elapsed and a receipt has arrived; without a network connection it sends every frame,
    /// using the elapsed time accumulated so far.
    /// </summary>
    private void SyncMoving()
    {

        if(_syncMoving)
        {
            _deltaTime = Time.deltaTime;
            _syncMoveTiming += _deltaTime;

            if(ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
            {
                _character.MoveCtrl.TriggerMoving(Dir);
            }
            else
            {
                if((_syncMoveTiming >= _syncMoveInterval && _hasRecCharMove)
                    || !FightManager.Instance.CurFightMode.ConnectNetwork)
                {
                    ServerSyncMoving();
                }
            }
        }
    }

    private float flagX;

    private float flagY;

    private void ServerSyncMoving()
    {
        // Distance per axis is addition × speed × factor × elapsed time. For example, addition 1,
        // speed 4, factor (1, 0.5) and 0.05 s give flagX 0.2 and flagY 0.1.
        flagX = _character.MoveCtrl.MoveToVelocityAddition * _character.MoveCtrl.MoveSpeed * _character.MoveCtrl.MoveFactor.x * _syncMoveTiming;
        flagY = _character.MoveCtrl.MoveToVelocityAddition * _character.MoveCtrl.MoveSpeed * _character.MoveCtrl.MoveFactor.y * _syncMoveTiming;

        // Dir is normalised, so (1,1) becomes (0.707,0.707). Continuing the example, x grows by
        // about 0.141 and y by about 0.071.
        _nextPos = new Vector3(_nextPos.x + Vector3.Normalize(Dir).x * flagX, _nextPos.y + Vector3.Normalize(Dir).y * flagY, _character.transform.position.z);

        _syncMoveTiming = 0f;

        // The position is clamped into MoveRange on each axis. The <= on yMin has the same effect
        // as <.
        if(_nextPos.x < _character.MoveCtrl.MoveRange.xMin)
        {
            _nextPos.x = _character.MoveCtrl.MoveRange.xMin;
        }
        else if(_nextPos.x > _character.MoveCtrl.MoveRange.xMax)
        {
            _nextPos.x = _character.MoveCtrl.MoveRange.xMax;
        }

        if(_nextPos.y <= _character.MoveCtrl.MoveRange.yMin)
        {
            _nextPos.y = _character.MoveCtrl.MoveRange.yMin;
        }
        else if(_nextPos.y > _character.MoveCtrl.MoveRange.yMax)
        {
            _nextPos.y = _character.MoveCtrl.MoveRange.yMax;
        }

        _character.NetWorkCtrl.FixedMoving(_nextPos);
        // When connected, no further send happens until OnRoleRecCharMoveMsg reopens the gate.
        _hasRecCharMove = false;
    }

    private void OnAddRoleCharacter(int userId, byte characterId)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // A failed lookup still assigns null, which makes Update stop before any movement.
        _character = CharacterManager.Instance.GetCharacter(userId, characterId);
        if(_character == null)
        {
            Debug.LogError("_character == null");
            return;
        }

        // The prediction restarts from the real position, so the first send does not jump from the
        // previous character's spot.
        _nextPos = _character.transform.position;

        InitSkillBtn();

        this.FlashRedPanel.AddRoleCharacter(_character);

    }

    private void InitSkillBtn()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }
        // Skills that are not normal, fixed or technique skills fill BattleSkillBtns in list
        // order. The list needs at least as many buttons as there are such skills.
        foreach(BattleSkillBtn btn in BattleSkillBtns)
        {
            btn.gameObject.SetActive(false);
        }

        int index = 0;
        foreach(SkillData skillData in _character.SkillCtrl.SkillDatas)
        {
            if(!_character.SkillCtrl.IsNormalSkill(skillData.Id) && !_character.SkillCtrl.IsFixedSkill(skillData.Id) && !_character.SkillCtrl.IsWuGongSkill(skillData.Id))
            {
                BattleSkillBtns[index].Init(this, _character, false, skillData);
                index++;
            }
        }
        // Outside KOF this hides FixedSkillBtns[0] on every pass, because index stays 0. In KOF,
        // fixed skills fill the buttons in order up to the list's length.
        index = 0;
        foreach (var item in _character.SkillCtrl.SkillDatas)
        {
            if (FightManager.Instance != null
                && FightManager.Instance.CurFightMode != null
                && FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF)
            {
                FixedSkillBtns[index].gameObject.SetActive(false);
            }
            else
            {
                if (_character.SkillCtrl.IsFixedSkill(item.Id) && FixedSkillBtns != null && FixedSkillBtns.Count - 1 >= index)
                {
                    FixedSkillBtns[index].Init(this, _character, false, item);
                    index++;
                }
            }
        }

        if(_character.SkillCtrl.NormalSkillIds != null && _character.SkillCtrl.NormalSkillIds.Length > 0)
        {
            // The normal button always uses the first entry of NormalSkillIds.
            BattleNormalSkill.Init(this, _character, true, DataManager.SkillData.GetObject(_character.SkillCtrl.NormalSkillIds[0]));
        }

    }

    private void OnRoleNormalSkillEnd(int characterId)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Events whose id differs from the bound character's UserId are ignored. The same filter
        // appears in the two handlers below.
        if(characterId != _character.OneCharacterData.UserId)
        {
            return;
        }
        BattleNormalSkill.OnRoleNormalSkillEnd();
    }

    private void OnRoleNormalSkillMove(int characterId)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        if(characterId != _character.OneCharacterData.UserId)
        {
            return;
        }
        BattleNormalSkill.OnRoleNormalSkillMove();
    }

    private void OnRoleNormalSkillEndLink(int characterId, int skillId)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        if(characterId != _character.OneCharacterData.UserId)
        {
            return;
        }
        BattleNormalSkill.OnRoleNormalSkillEndLink(skillId);
    }

    private void OnChangeSyncMovePos(CharacterBase character)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Applies only to the bound character. It resyncs the prediction to the transform and
        // clears _syncMoving, so no EndMove follows.
        if(_character == character)
        {
            _nextPos = character.transform.position;
            _syncMoving = false;
        }
    }

    private void OnRoleRecCharMoveMsg()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        _hasRecCharMove = true;
    }

    private void OnTriggerGuide()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Drops held input. The next Update then reads the released joystick's Dir.
        VirtualJoystick.Release();
    }

    private void OnChangeControlMemberSuccess()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // After the controlled member changes, the technique button takes the new character's
        // behavior but keeps the current cooldown value; with no technique bound there is none to move.
        if(WuGongSkillBtn.SkillBtnBehavior == null)
        {
            return;
        }
        // Looks up the bound character's behaviour for the same skill id. The old cooldown value
        // is copied in, and UpdateDisplay recomputes the cooldown flags before the behaviour is
        // attached to the button.
        SkillBtnBehaviorBase sbb = _character.SkillCtrl.GetSkillBtnBehavior(WuGongSkillBtn.SkillBtnBehavior.SkillData.Id);
        sbb.ChangeCurValue(WuGongSkillBtn.SkillBtnBehavior.CurValue);
        sbb.UpdateDisplay();
        sbb.SetManagerUI(WuGongSkillBtn);
        WuGongSkillBtn.SkillBtnBehavior = sbb;
        WuGongSkillBtn.SkillBtnBehavior.UpdateUI();
        WuGongSkillBtn.Character = _character;
    }

    private void OnRealiveSuccess()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Restarts the technique cycle from its first entry.
        InitWuGongBtn();
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // When the server switch ADOpen is nonzero, the native ad call runs before the pause HUD
        // opens.
        if(ProxyUser.Instance.RecServerControl.SwitchControl.ADOpen != 0)
        {
            CallJavaManager.Instance.onPauseShowAD();
        }
        HudPause hudPause = HudManager.Instance.OpenHud(HudType.HudPause) as HudPause;
        hudPause.SetData(true);
    }

    private WuGongSkillBtn _wuGongSkillBtnEff;

    public void InitWuGongBtn()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // The component is cached on first use. If it is missing, the method does nothing.
        if(_wuGongSkillBtnEff == null)
        {
            _wuGongSkillBtnEff = WuGongSkillBtn.GetComponent<WuGongSkillBtn>();
        }
        if(_wuGongSkillBtnEff == null)
        {
            return;
        }

        // With no login data and no test list, there is nothing to equip, so the button is hidden.
        if(ProxyUser.Instance.RecLogin == null && ConfigManager.Instance.TestEquipWuGong.Count == 0)
        {
            if(_wuGongSkillBtnEff != null)
            {
                _wuGongSkillBtnEff.gameObject.SetActive(false);
            }

            return;
        }
        // Setting the flag to -1 makes ChangeNextWuGong show entry 0.
        CurWuGongFlag = -1;
        ChangeNextWuGong();
    }

    public void UpdateWuGongBtnDisplay()
    {
        if(_character == null)
        {
            return;
        }
    }

    private void EquipWuGong()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Source priority: the login's equipped list, then the config test list, then an empty
        // list.
        equipedWuGong = new List<int>();
        if(ProxyUser.Instance.RecLogin != null)
        {
            equipedWuGong = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong;
        }
        else if(ConfigManager.Instance.TestEquipWuGong.Count > 0)
        {
            equipedWuGong = ConfigManager.Instance.TestEquipWuGong;
        }
        FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
        if(fightModeSingleTest != null && fightModeSingleTest.LevelManager != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)//特定角色测试关卡 
        {
            // A nonzero gift-bag test id replaces the list with that single technique.
            if(ConfigManager.Instance.TestGiftBagWuGongId != 0)
            {
                equipedWuGong = new List<int>();
                equipedWuGong.Add(ConfigManager.Instance.TestGiftBagWuGongId);
            }
            else
            {
                List<int> listNotUnlockSkillId = new List<int>();

                if(ProxyUser.Instance.RecLogin != null)
                foreach(KeyValuePair<int, int> item in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                {
                    if(!listNotUnlockSkillId.Contains(item.Key / 100 * 100))
                    {
                        listNotUnlockSkillId.Add(item.Key / 100 * 100);
                    }
                }

                List<int> notUnlockWuGongId = new List<int>();

                Dictionary<int, List<WuGongData>> dict = DataManager.WuGongDataDict;

                // Each data key not in that set adds key + 3 once. For example, keys
                // 1100/1200/1300 with 1203 owned give 1103 and 1303.
                foreach(KeyValuePair<int, List<WuGongData>> kp in dict)
                {
                    if(!listNotUnlockSkillId.Contains(kp.Key)
                        && !notUnlockWuGongId.Contains(kp.Key + 3))
                    {
                        notUnlockWuGongId.Add(kp.Key + 3);
                    }
                }

                int index = 0;
                if(notUnlockWuGongId.Count > 0)
                {
                    equipedWuGong = new List<int>();
                    // Takes candidates from the front, at most three. If there are no candidates,
                    // equipedWuGong keeps its earlier value.
                    for(index = 0; index < 3 && notUnlockWuGongId.Count > 0; index++)
                    {
                        equipedWuGong.Add(notUnlockWuGongId[0]);
                        notUnlockWuGongId.RemoveAt(0);
                    }
                }
            }
        }
    }

    public void ChangeNextWuGong(bool coolDown = false)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        // Moving past the end wraps to 0 in the character test level and hides the button
        // elsewhere. For example, with two entries, a flag of 1 becomes 2, which is at or past the
        // count.
        CurWuGongFlag++;
        FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
        bool hide = false;
        if(CurWuGongFlag < equipedWuGong.Count)
        {
            hide = false;
        }
        else
        {
            if(fightModeSingleTest != null && fightModeSingleTest.LevelManager != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)//特定角色测试关卡 
            {
                CurWuGongFlag = 0;
                hide = false;
            }
            else
            {
                hide = true;
            }
        }
        if(hide)
        {
            WuGongSkillBtn.SetEnable(false);
            WuGongSkillBtn.RefreshUI();
            WuGongSkillBtnRoot.SetActive(false);
            // Even when hidden, the effect is told the overflowed flag and the count.
            _wuGongSkillBtnEff.UpdateUI(CurWuGongFlag, equipedWuGong.Count);
        }
        else
        {
            if(FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
            {
                WuGongSkillBtnRoot.SetActive(false);
            }
            else
            {
                WuGongSkillBtnRoot.SetActive(true);
            }
            // An empty list in the character test level leaves flag 0 and skips the init, so the
            // button keeps its previous skill.
            if(equipedWuGong.Count > 0)
            {
                SkillData skillData = DataManager.SkillData.GetObject(DataManager.WuGongData.GetObject(equipedWuGong[CurWuGongFlag]).SkillId);
                if(skillData != null)
                {
                    WuGongSkillBtn.Init(this, _character, false, skillData);
                    // When coolDown is requested in single-test mode outside the character test
                    // level, TriggerSkillSuccess runs on the newly initialised behaviour.
                    if(coolDown && fightModeSingleTest != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel)
                    {
                        WuGongSkillBtn.SkillBtnBehavior.TriggerSkillSuccess();
                    }
                    _wuGongSkillBtnEff = WuGongSkillBtn.GetComponent<WuGongSkillBtn>();
                    _wuGongSkillBtnEff.gameObject.SetActive(true);
                    _wuGongSkillBtnEff.UpdateUI(CurWuGongFlag, equipedWuGong.Count);
                }
            }
        }
    }

    /// <summary>
    /// Toggles only the right-side panels; the joystick is untouched. Called without an argument,
    /// it hides them.
    /// </summary>
    public void SetEnableWithOutMove(bool enable = false)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        RightTopPanelRoot.SetActive(enable);
        RightBottomPanelRoot.SetActive(enable);
    }

    public override void UpdatePanelAlphaDisplay()
    {
        base.UpdatePanelAlphaDisplay();
        // The joystick panel follows _curValue but never drops below 0.1, so 0.05 becomes 0.1.
        if(VirtualJoystickPanel.alpha != _curValue)
        {
            VirtualJoystickPanel.alpha = _curValue;
        }

        if(VirtualJoystickPanel.alpha < 0.1f)
        {
            VirtualJoystickPanel.alpha = 0.1f;
        }
    }

    // 大招UI
    public Transform UltralSkillUIRoot;

    public Animation UlTralSkillUIAnim;

    private AnimationClip _ultralSkillClip;

    private UltralSkillUI _ulTralSkillUI;

    private void InitUltralSkillUI()
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        _ultralSkillClip = UlTralSkillUIAnim.GetClip("UltralCamera_Fight");
        if(_ultralSkillClip != null)
        {
            // The delay is the clip length minus 0.2 s: a 1.5 s clip gives 1.3. A result of 0 or
            // less falls back to 1. A missing clip keeps the field default of 1.
            _ultralSkillLength = _ultralSkillClip.length - 0.2f;
            if(_ultralSkillLength <= 0f)
            {
                _ultralSkillLength = 1f;
            }
        }
    }

    private float _ultralSkillLength = 1f;

    // 大招UI
    private int _ultralSkillUICallbackIndex = 0;

    public void OnUltralSkillUI(CharacterData characterData, Callback endCallback)
    {
        if(!RootOffset.activeSelf)
        {
            return;
        }

        PlayUltralSkillUI(characterData, endCallback);
    }

    public bool PlayUltralSkillUI(CharacterData characterData, Callback endCallback)
    {
        if(!RootOffset.activeSelf)
        {
            return false;
        }

        // Hiding first means any failed call below leaves the banner hidden.
        UltralSkillUIRoot.gameObject.SetActive(false);
        if(characterData == null)
        {
            return false;
        }

        // The current instance is reused when its GameObject name equals the model name. Otherwise
        // it goes back to the pool under the prefab path, and a new one is created and parented.
        if(_ulTralSkillUI == null
            || (_ulTralSkillUI != null
            && _ulTralSkillUI.gameObject.name != characterData.ModelName))
        {
            if(_ulTralSkillUI != null)
            {
                PoolManager.Instance.ReturnResource("Prefab/UI/UltralUI/Ultral_" + _ulTralSkillUI.gameObject.name, _ulTralSkillUI.gameObject, true);
                _ulTralSkillUI = null;
            }

            _ulTralSkillUI = Common.CreateUlTralSkillUI(characterData, 0, true);
            if(_ulTralSkillUI != null)
            {
                _ulTralSkillUI.transform.parent = UltralSkillUIRoot;
                _ulTralSkillUI.transform.localScale = Vector3.one;
                _ulTralSkillUI.transform.localPosition = new Vector3(0f, 0f, 100f);
            }
        }

        if(_ulTralSkillUI == null)
        {
            return false;
        }

        UltralSkillUIRoot.gameObject.SetActive(true);
        UlTralSkillUIAnim.Play();
        // Any earlier timer is removed before scheduling, so a replay does not also fire the
        // previous callback. With a null callback, the old handle value stays in the field.
        if(_ultralSkillUICallbackIndex != 0)
        {
            GameRunningData.Instance.RemoveTimer(_ultralSkillUICallbackIndex);
        }
        if(endCallback != null)
        {
            _ultralSkillUICallbackIndex = GameRunningData.Instance.Timer(_ultralSkillLength, endCallback);
        }

        return true;
    }

    private void OnTriggerPlot(PlotType plotType)
    {
        // Director plots release the joystick and clear _syncMoving, so no EndMove is sent. Unlike
        // the other handlers, this one has no RootOffset check.
        if(plotType == PlotType.PlotDirector)
        {
            VirtualJoystick.Release();
            _syncMoving = false;
        }
    }
}
