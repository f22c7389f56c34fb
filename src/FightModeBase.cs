/*
 * Runs one fight: it builds characters from the room roster, places the ones named in the
 * start-battle message, and moves the fight from ready to running to over. Init registers the
 * character listener before LoadRoomResources creates every roster character hidden and PreLoad
 * warms their hit effects. GameStart then shows the listed characters, ReallyGameStart sets them
 * fighting, and End or GameOver closes the fight. Alongside this it holds per-fight state that
 * other systems query: the character pool, drop counts, the rotation of characters the local
 * player can switch to, and camera-relative sound volume. It also computes the default damage
 * formula.
 */
#region

using System;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

#endregion

/// <summary>
/// Virtual members are hooks that specific fight modes can override; the base versions either pass
/// values through unchanged or do nothing.
/// </summary>
public class FightModeBase
{
    /// <summary>
    /// Id of the local player's controlled character; GameStart sets it from the start-battle
    /// message and ChangeControlMember updates it on a switch.
    /// </summary>
    private byte _curRoleCharacterId;

    public byte CurRoleCharacterId
    {
        get { return _curRoleCharacterId; }
        set { _curRoleCharacterId = value; }
    }


    /// <summary>
    /// IsPlaying becomes true only in ReallyGameStart; GameStart clears it again.
    /// </summary>
    public bool IsPlaying;

    /// <summary>
    /// Seconds since GameStart; Update adds frame time until the running type is Over.
    /// </summary>
    public float Timing;

    public bool IsGameStart;

    public bool IsReallyGameStart;

    /// <summary>
    /// Set by CharacterDie and cleared by GameStart; subclasses can read it to see whether anyone
    /// died in this fight.
    /// </summary>
    protected bool _characterDie;

    public CharacterType SelfCharacterType = CharacterType.Role;

    public bool ConnectNetwork = false;

    public static float ReadyCountDownTime = 4f;

    public static float FightCountDonwTime = 64f;

    public static float FightCountDonwTimeTest = 1003f;

    public float EdgeMoveOffset = 0.5f;

    /// <summary>
    /// Outer key is a user id, inner key is a character data id. In this class only OnAddCharacter
    /// adds entries, and GameStart looks its participants up here.
    /// </summary>
    public Dictionary<int, Dictionary<byte, CharacterBase>> CharacterPool =
        new Dictionary<int, Dictionary<byte, CharacterBase>>();

    public bool ShowDamage_Num = true;
    public bool ShowDamage_SpriteFont = true;
    public float ShowDamageSpriteFontScale = 1f;

    /// <summary>
    /// Latest nickname seen per user id, kept in step with CharacterPool by OnAddCharacter.
    /// </summary>
    public Dictionary<int, string> UserNames = new Dictionary<int, string>();

    /// <summary>
    /// Guards Init against running twice; End clears it so the mode can be initialised again.
    /// </summary>
    private bool _init;

    public FightModeType FightModeType;

    protected int _sceneStreetId = 1201;

    /// <summary>
    /// A value of zero means "not set", so LoadRoomResources keeps the scale factor already in the
    /// character data.
    /// </summary>
    protected float _defaultScaleFactor;

    /// <summary>
    /// A value of zero means "not set", so LoadRoomResources keeps the AI id already in the
    /// character data.
    /// </summary>
    protected int _defaultAI;

    /// <summary>
    /// Character type given to the local user's second and later characters; the first one gets
    /// SelfCharacterType.
    /// </summary>
    public CharacterType OtherCharsSameUserCharaType = CharacterType.Partner;

    /// <summary>
    /// 战斗类型
    /// </summary>
    protected FightRunningType _fightRunningType;

    public FightRunningType FightRunningType
    {
        get { return _fightRunningType; }
    }

    public bool ForceLimitPosition;

    public bool NotNeedDisappear;

    public bool ResourceLevel;

    public bool HasResultOver;

    public bool NoNeedPosAndScaleLimit = false;

    protected CharacterAppearScript _appearScript;

    protected string _appearFx = string.Empty;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        // Returns at once if the mode is already initialised, so a second Init neither doubles the
        // listener nor rebuilds the characters.
        if (_init) return;

        IsUltralSkillUI = false;

        NoNeedPosAndScaleLimit = false;

        HasResultOver = false;

        // Fresh dictionaries are created before the listener is added and characters are loaded,
        // so characters from an earlier fight are not carried over.
        CharacterPool = new Dictionary<int, Dictionary<byte, CharacterBase>>();

        UserNames = new Dictionary<int, string>();

        InitDropItem();

        ProxyCharMove.Instance.ClearSyncMove();
        // The listener is registered before LoadRoomResources so any ADD_CHARACTER broadcast
        // raised while characters are created reaches OnAddCharacter and fills CharacterPool.
        BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), OnAddCharacter);

        LoadRoomResources();

        CameraManager.Instance.SetOrthographicSize(Common.SingleGameOrthographic);

        IsPlaying = false;
        IsGameStart = false;
        IsReallyGameStart = false;

        CameraManager.Instance.CameraFollower.enabled = true;

        ForceLimitPosition = false;
        NotNeedDisappear = false;

        // Runs after the room characters exist, so the switch rotation is built from the current
        // room state.
        InitFightCharInfos();

        AudioManager.MuteFlag = false;
        _init = true;
    }


    /// <summary>
    /// 结束战斗
    /// </summary>
    public virtual void End()
    {
        if (!_init) return;
        // Only a call made while initialised gets here; the listener is released so later
        // character additions no longer touch this mode's pool.
        BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), OnAddCharacter);

        _init = false;
        // Without force this only changes the type when it is not already Over; either way the
        // mode ends in Over.
        SetFightRunningType(FightRunningType.Over); //无论什么情况下，战斗结束了之后都转到战斗结束类型
    }


    /// <summary>
    /// 加载房间资源
    /// </summary>
    public virtual void LoadRoomResources()
    {
        // Cleared first so PreLoad scans only the characters made in this call.
        _tempChgaracters.Clear();
        // Every roster user and every character id of that user gets a character. WeaponIds,
        // SkinIds and CharacterStars are read at the same index j, so they must be as long as
        // CharacterId.
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            RoomUserInfo roomUserInfo = ProxyRoom.Instance.RoomState.RoomUserInfos[i];
            for (int j = 0; j < roomUserInfo.CharacterId.Length; j++)
            {
                CharacterBase createdCharacter = null;
                // The local user's characters send their state when ConnectNetwork is on and use
                // the logged-in level; everyone else is built as an Enemy that receives state, at
                // level 1, with the network attack, defence and health values.
                if (ProxyUser.Instance.UserId == roomUserInfo.UserId)
                {
                    // Level falls back to 1 when no login record or user info is present.
                    int userLevel = 1;
                    if (ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo != null)
                        userLevel = ProxyUser.Instance.RecLogin.UserInfo.Lv;

                    CharacterType otherTyep = SelfCharacterType;
                    if (j > 0)
                        otherTyep = OtherCharsSameUserCharaType;

                    OneCharacterData oneCharacterData = new OneCharacterData(roomUserInfo.CharacterId[j], SelfCharacterType, userLevel);
                    oneCharacterData.UserId = roomUserInfo.UserId; //防止出现账户掉线,userId为null的情况
                    oneCharacterData.UserLevel = userLevel;
                    oneCharacterData.NickName = roomUserInfo.NickName; //角色昵称初始化
                    oneCharacterData.FightTeam = roomUserInfo.FightTeam;
                    oneCharacterData.CommucationType = ConnectNetwork ? MSG_COMMUCATION_TYPE.SEND : MSG_COMMUCATION_TYPE.SINGLE;
                    // A random height between -0.1 and 0.1 (Range(-10, 10) divided by 100), for
                    // example 7.3 / 100 = 0.073.
                    oneCharacterData.InitPos = new Vector3(
                        0,
                        UnityEngine.Random.Range(-10f, 10f) / 100f, 0);
                    oneCharacterData.CharacterState = CharacterState.Reaady;
                    if (roomUserInfo.CharacterId != null)
                        oneCharacterData.SceneCharacterData.CharacterId = roomUserInfo.CharacterId[j];
                    if (null != roomUserInfo.CharacterStars)
                        oneCharacterData.CardStar = roomUserInfo.CharacterStars[j];

                    oneCharacterData.SceneCharacterData.CharacterType = otherTyep;

                    if (0 != _defaultScaleFactor)
                        oneCharacterData.SceneCharacterData.ScaleFactor = _defaultScaleFactor;
                    if (0 != _defaultAI)
                        oneCharacterData.SceneCharacterData.AIId = _defaultAI;

                    // Local characters are created with advanceLv 2, remote ones with 1, and
                    // neither with an appear flag. Attack, defence and health are 0 here, while
                    // remote ones pass the network stats.
                    createdCharacter = CreateCharacter(oneCharacterData, false, 0, 0, 0, null, false, false, 2, null,
                                                       roomUserInfo.WeaponIds[j], roomUserInfo.SkinIds[j]);
                }
                else
                {
                    OneCharacterData oneCharacterData = new OneCharacterData(roomUserInfo.CharacterId[j], CharacterType.Role, 1);
                    oneCharacterData.UserId = roomUserInfo.UserId; //防止出现账户掉线,userId为null的情况
                    oneCharacterData.UserLevel = 1;
                    oneCharacterData.NickName = roomUserInfo.NickName; //角色昵称初始化
                    oneCharacterData.FightTeam = roomUserInfo.FightTeam;
                    oneCharacterData.CommucationType = ConnectNetwork ? MSG_COMMUCATION_TYPE.RECEIVE : MSG_COMMUCATION_TYPE.SINGLE;
                    oneCharacterData.InitPos = new Vector3(0, 0, 0);
                    oneCharacterData.CharacterState = CharacterState.Reaady;
                    oneCharacterData.SceneCharacterData.CharacterId = roomUserInfo.CharacterId[j];
                    if (null != roomUserInfo.CharacterStars)
                        oneCharacterData.CardStar = roomUserInfo.CharacterStars[j];
                    oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Enemy;

                    if (0 != _defaultScaleFactor)
                        oneCharacterData.SceneCharacterData.ScaleFactor = _defaultScaleFactor;
                    if (0 != _defaultAI)
                        oneCharacterData.SceneCharacterData.AIId = _defaultAI;

                    createdCharacter = CreateCharacter(oneCharacterData, false, roomUserInfo.AttackNetwork, roomUserInfo.DefenceNetwork, roomUserInfo.HealthNetwork, null, false,
                                                       false, 1, null, roomUserInfo.WeaponIds[j], roomUserInfo.SkinIds[j]);
                }

                // Each created character is hidden at once; GameStart parks it and calls Appear
                // only for the characters in the start-battle message.
                createdCharacter.gameObject.SetActive(false);
                if (!_tempChgaracters.Contains(createdCharacter))
                    _tempChgaracters.Add(createdCharacter);
            }
        }

        PreLoad();
    }


    /// <summary>
    /// Characters made by the last LoadRoomResources call, in creation order and without
    /// duplicates; PreLoad reads them.
    /// </summary>
    protected List<CharacterBase> _tempChgaracters = new List<CharacterBase>();

    /// <summary>
    /// 进行mode的预加载
    /// </summary>
    public virtual void PreLoad()
    {
        // Collects each distinct hit-effect name over every skill component of every loaded
        // character.
        List<string> fx = new List<string>();
        foreach (CharacterBase chara in _tempChgaracters)
        {
            if (chara != null && chara.SkillCtrl != null)
            {
                foreach (
                    KeyValuePair<int, List<SkillCompController>> pair in chara.SkillCtrl.SkillCompCtrls)
                {
                    foreach (SkillCompController comp in pair.Value)
                    {
                        if (!fx.Contains(comp.Data.HitEffect))
                        {
                            fx.Add(comp.Data.HitEffect);
                        }
                    }
                }
            }
        }

        foreach (string fxName in fx)
        {
            // Components without a hit effect are recorded as null or empty names; those names are
            // skipped here.
            if (string.IsNullOrEmpty(fxName))
            {
                continue;
            }

            // Each effect is borrowed from the pool and handed straight back under the same
            // "Fx/name" key, so it has gone through the pool once before combat begins.
            GameObject caseGo = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + fxName);
            PoolManager.Instance.ReturnResource(ResourceType.Fx + "/" + fxName, caseGo);
        }
    }

    /// <summary>
    /// 进入战斗
    /// </summary>
    public virtual void GameStart()
    {
        _characterDie = false;

        // UserIds and CharIds are parallel arrays: entry i pairs a user with the character that
        // user fights with.
        int[] fightPeople = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] characters = ProxyRoom.Instance.RecStartBattle.CharIds;
        for (int i = 0; i < fightPeople.Length; i++)
        {
            // Takes the first entry that matches the local user. If none matches,
            // CurRoleCharacterId keeps its earlier value.
            if (fightPeople[i] == ProxyUser.Instance.UserId)
            {
                CurRoleCharacterId = characters[i];
                break;
            }
        }

        foreach (var pair1 in CharacterPool)
        {
            foreach (var pair2 in pair1.Value)
            {
                // Every pooled character is first moved far away with position and scale limits
                // off, so the limits cannot pull it back. Characters not named in the battle
                // message stay parked there.
                pair2.Value.transform.position = new Vector3(1000f, 1000f, 1000f);
                pair2.Value.MoveCtrl.NeedLimitPositionX = false;
                pair2.Value.MoveCtrl.NeedLimitPositionY = false;
                pair2.Value.MoveCtrl.NeedLimitScale = false;
            }
        }

        for (int i = 0; i < fightPeople.Length; i++)
        {
            // Pairs missing from the pool are skipped without error.
            if (CharacterPool.ContainsKey(fightPeople[i]) && CharacterPool[fightPeople[i]].ContainsKey(characters[i]))
            {
                CharacterBase chara = CharacterPool[fightPeople[i]][characters[i]];
                chara.OneCharacterData.CharacterState = CharacterState.Reaady;
                chara.Appear();
                chara.MoveCtrl.NeedLimitPositionX = true;
                chara.MoveCtrl.NeedLimitPositionY = true;
                chara.MoveCtrl.NeedLimitScale = true;

                // Only the character of type Role gets the HUD broadcast and the camera. If more
                // than one participant is a Role, the camera ends on the last of them in array
                // order.
                if (chara.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), chara.OneCharacterData.UserId,
                                                        chara.CharacterData.Id);
                    CameraManager.Instance.CameraFollower.Init(chara, true);
                }
            }
        }

        StreetControl.Instance.gameObject.SetActive(true);

        // The fight counts as started but not playing; ReallyGameStart later sets IsPlaying and
        // IsReallyGameStart's running state.
        IsPlaying = false;
        IsGameStart = true;
        IsReallyGameStart = false;
        Timing = 0f;
        IsPlaying = false;


        BroadcastMsg.Instance.Broadcast(MSG_HUD.FIGHT_MODE_GAME_START.ToString());
    }

    /// <summary>
    /// 真正开战
    /// </summary>
    public virtual void ReallyGameStart()
    {
        // Reads the same start-battle pairs as GameStart, but finds characters through
        // CharacterManager instead of CharacterPool.
        int[] fightPeople = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] characters = ProxyRoom.Instance.RecStartBattle.CharIds;

        IsPlaying = true;
        for (int i = 0; i < fightPeople.Length; i++)
        {
            CharacterBase chara = CharacterManager.Instance.GetCharacter(fightPeople[i], characters[i]);
            if (chara != null)
                chara.OneCharacterData.CharacterState = CharacterState.Fighting;
        }

        // Force lets the fight go to Running even if End has already set the type to Over.
        SetFightRunningType(FightRunningType.Running, true);
    }

    public virtual void Update()
    {
        // Timing stops growing once the fight is Over, so it holds the fight's length at that
        // moment.
        if (this.FightRunningType != FightRunningType.Over)
            Timing += Time.deltaTime;
    }


    public virtual void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
    }

    public virtual void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3,
                                     float breakRate = 1)
    {
        // The flag is set even when dieCharacter is null.
        _characterDie = true;

        if (dieCharacter != null)
        {
            dieCharacter.Die(attackCharacter, commitSuicide, breakDir, breakRate);
        }
    }

    public virtual void CharacterDisappear(CharacterBase dieCharacter)
    {
    }


    public void SetFightRunningType(FightRunningType fightRunningType, bool force = false)
    {
        // Over is sticky: only a forced call can change the type after it.
        if (_fightRunningType == FightRunningType.Over && !force) return; // 战斗结束了就不能再改变战斗类型了

        _fightRunningType = fightRunningType;

        // Entering CharPause stops every character's movement by moving it to the EndMove state;
        // other types change no movement.
        if (_fightRunningType == FightRunningType.CharPause)
        {
            foreach (var pair in CharacterManager.Instance.AllCharacters)
            {
                foreach (CharacterBase tmpCharacter in pair.Value)
                {
                    tmpCharacter.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
                }
            }
        }
    }

    public virtual void GameOver()
    {
        End();
    }

    /// <summary>
    /// 角色进入战斗
    /// </summary>
    /// <param name="character">Character.</param>
    public virtual void OnAddCharacter(CharacterBase character)
    {
        // Creates the inner dictionary on a user's first character, then stores the character by
        // its data id. A second character with the same user and id replaces the first.
        if (!CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            CharacterPool.Add(character.OneCharacterData.UserId, new Dictionary<byte, CharacterBase>());
        }

        CharacterPool[character.OneCharacterData.UserId][character.CharacterData.Id] = character;

        // The nickname from the most recently added character wins for that user.
        if (!UserNames.ContainsKey(character.OneCharacterData.UserId))
        {
            UserNames.Add(character.OneCharacterData.UserId, character.OneCharacterData.NickName);
        }
        else
        {
            UserNames[character.OneCharacterData.UserId] = character.OneCharacterData.NickName;
        }
    }


    public virtual int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        // The base version ignores passiveSkillTypes and uses the common formula.
        return GetCommonDamage(attackCharacter, skillData, compData, damageCharacter);
    }

    public virtual Rect GetReallyMoveRange(Rect moveRange)
    {
        // The base version returns the given move range unchanged.
        return moveRange;
    }

    /// <summary>
    /// These scratch values and _fudong are fields rather than locals, so each GetCommonDamage call
    /// overwrites those of the previous call.
    /// </summary>
    private float defence;

    private float attack;

    private float _fudong = 0;

    private float GetFuDong()
    {
        return _fudong;
    }

    /// <summary>
    /// Returns a signed health change: negative for a skill with a positive damage parameter and
    /// positive for a negative one. It is zero when the skill component can't be found or when
    /// either count used for the split is zero.
    /// </summary>
    public int GetCommonDamage(CharacterBase attackCharacter, SkillData skillData, SkillCompData skillComp, CharacterBase damageCharacter)
    {
        // Random multiplier between 0.9 and 1.1, drawn on every call, including calls that return
        // early.
        _fudong = 1 + UnityEngine.Random.Range(-0.1f, 0.1f);

        //设置攻击力
        if (attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role && ConfigManager.Instance.AttackTest != 0)
            return -ConfigManager.Instance.AttackTest;

        _compCtrl = null;
        if (skillData != null && skillComp != null)
            _compCtrl = attackCharacter.SkillCtrl.GetCompCtrlById(skillData.Id, skillComp.Id);

        // Null skillData or skillComp leaves _compCtrl null, so the result is 0.
        if (_compCtrl == null)
        {
            return 0;
        }

        _tempIntValue = 0;
        defence = 0;
        attack = 0;

        // Defence is subtracted only for skills with a positive damage parameter; for zero or
        // negative parameters it stays 0.
        if (skillData.SkillDamageParam > 0 && damageCharacter != null)
            defence = damageCharacter.CharacterUnit.Defence;

        //公式计算（算式）
        if (attackCharacter.LevelSpawner != null)
        {
            // Multiple scales the attacker's own Attack. Example: Attack 100, parameter 1.5 and
            // rate 1 give 150; against defence 50 with a multiplier of 1.05 this gives (int)(100 *
            // 1.05) = 105.
            if (attackCharacter.LevelSpawner.Data.AttackValueType == AttackValueType.Multiple)
            {
                if (attackCharacter != null && damageCharacter != null)
                {
                    _wuGongAttackRate = GetWuGongRate(attackCharacter, skillData.Id);

                    attack = attackCharacter.CharacterUnit.Attack * Mathf.Abs(skillData.SkillDamageParam * _wuGongAttackRate);
                    _tempIntValue = (int)((attack - defence) * GetFuDong());

                    // The floor applies only when attack is below defence. A result in [-500, 0]
                    // becomes a random 5 to 9 (Random.Range with int arguments excludes the top
                    // value), and anything lower becomes 1 to 4.
                    if (attack < defence)
                    {
                        if (_tempIntValue <= 0 && _tempIntValue >= -500)
                        {
                            _tempIntValue = UnityEngine.Random.Range(5, 10);
                        }
                        else if (_tempIntValue < -500)
                        {
                            _tempIntValue = UnityEngine.Random.Range(1, 5);
                        }
                    }
                }
            }
            else
            {
                if (attackCharacter != null && damageCharacter != null)
                {
                    _wuGongAttackRate = GetWuGongRate(attackCharacter, skillData.Id);

                    // This branch scales the target's MaxHealth instead of the attacker's Attack.
                    // Example: parameter 0.2, rate 1, AttackFactor 0.5 and MaxHealth 1000 give 100
                    // before defence.
                    attack = Mathf.Abs(skillData.SkillDamageParam * _wuGongAttackRate) * attackCharacter.LevelSpawner.Data.AttackFactor * damageCharacter.CharacterUnit.MaxHealth;
                    _tempIntValue = (int)((attack - defence) * GetFuDong());
                    //攻击不动防御的时候,随机数
                    if (attack < defence)
                    {
                        if (_tempIntValue <= 0 && _tempIntValue >= -500)
                        {
                            _tempIntValue = UnityEngine.Random.Range(5, 10);
                        }
                        else if (_tempIntValue < -500)
                        {
                            _tempIntValue = UnityEngine.Random.Range(1, 5);
                        }
                    }
                }
            }
        }
        else
        {
            if (attackCharacter != null && damageCharacter != null)
            {
                _wuGongAttackRate = GetWuGongRate(attackCharacter, skillData.Id);

                attack = attackCharacter.CharacterUnit.Attack * Mathf.Abs(skillData.SkillDamageParam * _wuGongAttackRate);
                // With no level spawner, the floor applies whenever the result is 0 or less, not
                // only when attack is below defence.
                _tempIntValue = (int)((attack - defence) * GetFuDong());
                //攻击不动防御的时候,随机数
                if (_tempIntValue <= 0 && _tempIntValue >= -500)
                {
                    _tempIntValue = UnityEngine.Random.Range(5, 10);
                }
                else if (_tempIntValue < -500)
                {
                    _tempIntValue = UnityEngine.Random.Range(1, 5);
                }
            }
        }


        // The damage is split across the skill's component count and this component's event count
        // with integer division. Example: 105 / 3 / 1 = 35. A result that rounds to 0 is raised to
        // 1, and a zero count makes the damage 0.
        if (attackCharacter.SkillCtrl.CompCounts[skillData.Id] != 0 && attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][skillComp.Id] != 0)
        {
            _tempIntValue = _tempIntValue / attackCharacter.SkillCtrl.CompCounts[skillData.Id] / attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][skillComp.Id];
            if (_tempIntValue == 0)
                _tempIntValue = 1;
        }
        else
        {
            _tempIntValue = 0;
        }

        //伤害值是负的表示掉血
        if (skillData.SkillDamageParam < 0)
        {
            _tempIntValue = Mathf.Abs(_tempIntValue);
        }
        else
        {
            _tempIntValue = -Mathf.Abs(_tempIntValue);
        }


        return _tempIntValue;
    }

    /// <summary>
    /// The base version returns the stored MaxHealth unchanged.
    /// </summary>
    public virtual int GetMaxHealth(CharacterBase character)
    {
        return character.CharacterUnit.MaxHealth;
    }

    /// <summary>
    /// Gives the triger character state.
    /// </summary>
    /// <param name="character">Character.</param>
    public virtual void TriggerState(CharacterBase character)
    {
    }

    /// <summary>
    /// 总魂攻击倍率
    /// </summary>
    private float _wuGongAttackRate = 0;

    /// <summary>
    /// Returns 1 for skills that are not WuGong skills. WuGong skills use 5 unless the attacker is
    /// a Role, a login record exists and an equipped WuGong matches the skill, in which case its
    /// AttackRate is used.
    /// </summary>
    public float GetWuGongRate(CharacterBase attackCharacter, int skillId)
    {
        if (!attackCharacter.SkillCtrl.IsWuGongSkill(skillId))
        {
            return 1;
        }

        float attackRate = 5f;

        if (attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            //不是玩家的话不存在总魂
            if (ProxyUser.Instance.RecLogin != null)
            {
                WuGongData wugongData = ProxyUser.Instance.GetEquipedWuGongDataBySkillId(skillId);

                if (wugongData != null)
                {
                    attackRate = wugongData.AttackRate;
                }
            }
        }

        return attackRate;
    }

    private int _tempIntValue = 0;

    private SkillCompController _compCtrl = null;

    /// <summary>
    /// 可能会被服务器重写的掉落物品
    /// </summary>
    private Dictionary<int, int> _dropItems = new Dictionary<int, int>();

    public Dictionary<int, int> DropItems
    {
        get { return _dropItems; }
    }


    /// <summary>
    /// Called from Init so drop counts start empty in each fight.
    /// </summary>
    private void InitDropItem()
    {
        _dropItems.Clear();
    }

    /// <summary>
    /// Adds itemNum to the running total for itemId, starting from 0 on first sight. For example,
    /// calls with (7, 2) and then (7, 3) leave 5.
    /// </summary>
    public virtual void GetDropItem(int itemId, int itemNum)
    {
        if (!_dropItems.ContainsKey(itemId))
            _dropItems.Add(itemId, 0);
        _dropItems[itemId] += itemNum;
    }

    /// <summary>
    /// 目前在战斗中的角色ID
    /// </summary>
    private List<byte> _fightChars = new List<byte>();

    public List<byte> FightChars
    {
        get { return _fightChars; }
    }

    /// <summary>
    /// 除了目前在战斗中的玩家控制的角色，其余角色物品ID
    /// </summary>
    private List<byte> _otherFightChars;

    public List<byte> OtherFightChars
    {
        get { return _otherFightChars; }
    }


    /// <summary>
    /// 角色切换
    /// </summary>
    /// <returns></returns>
    public bool ChangeControlMember()
    {
        // The switch is refused if the current Role is not one of the local fight characters, if
        // there are fewer than two of them, or if the Role is casting an ultimate skill.
        if (!FightChars.Contains(CharacterManager.Instance.Role.CharacterData.Id))
        {
            return false;
        }

        if (FightChars == null || FightChars.Count <= 1)
        {
            return false;
        }

        if (CharacterManager.Instance.Role != null && CharacterManager.Instance.Role.SkillCtrl.CurSkillData != null && CharacterManager.Instance.Role.SkillCtrl.CurSkillData.IsUltralSkill == true)
            return false;

        CharacterBase nowCharactger = CharacterManager.Instance.Role;
        // Uses the first non-dying character in the rotation order.
        CharacterBase otherCanFightCharacter = GetOtherCanFightChar();

        if (otherCanFightCharacter == null)
        {
            return false;
        }

        // The outgoing character becomes an AI-driven Partner running its current AI id, with a
        // blue health bar.
        nowCharactger.OneCharacterData.SceneCharacterData.CharacterType = CharacterType.Partner;
        nowCharactger.CharAICtrl.TestAI(nowCharactger.CharAICtrl.CurAIId);
        nowCharactger.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
        nowCharactger.CharacterUIController.UpdateUI();
        nowCharactger.InitLight();

        //清除一下SkillBtnBehavior
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> pair in nowCharactger.SkillCtrl.SkillBtnBehaviors)
        {
            pair.Value.SetManagerUI(null);
        }

        // The incoming character's bar is hidden before being shown green so it does not keep the
        // partner colour.
        otherCanFightCharacter.OneCharacterData.SceneCharacterData.CharacterType = CharacterType.Role;
        otherCanFightCharacter.CharacterUIController.HideHealthBar();
        otherCanFightCharacter.CharacterUIController.ShowHealthBar(Common.GreenHealthColor);
        otherCanFightCharacter.CharacterUIController.UpdateUI();

        otherCanFightCharacter.InitLight();
        otherCanFightCharacter.MoveCtrl.StopTweenMove();
        // CharacterManager.Role must change before UpdateOtherFightInfo, because the rotation is
        // built around the current Role.
        CharacterManager.Instance.Role = otherCanFightCharacter;

        // A character that is not mid-skill is put into EndMove so it is not left in a partner
        // movement state.
        if (otherCanFightCharacter.SkillCtrl.CurSkillData == null)
            otherCanFightCharacter.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);

        UpdateOtherFightInfo();

        BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), otherCanFightCharacter.OneCharacterData.UserId, otherCanFightCharacter.CharacterData.Id);
        CurRoleCharacterId = otherCanFightCharacter.CharacterData.Id;
        CameraManager.Instance.CameraFollower.Init(otherCanFightCharacter, false);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString());
        return true;
    }

    /// <summary>
    /// Returns the first character in _otherFightChars order that exists for the local user and is
    /// not Dying, or null if there is none.
    /// </summary>
    public CharacterBase GetOtherCanFightChar()
    {
        if (_otherFightChars == null || _otherFightChars.Count == 0)
            return null;
        for (int i = 0; i < _otherFightChars.Count; i++)
        {
            CharacterBase otherCanFightCharacter = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, _otherFightChars[i]);
            if (otherCanFightCharacter != null && otherCanFightCharacter.OneCharacterData.CharacterState != CharacterState.Dying)
            {
                return otherCanFightCharacter;
            }
        }
        return null;
    }

    /// <summary>
    /// Does nothing, and keeps the previous list, when there is no room state. If the local user is
    /// not in the room, the list becomes empty.
    /// </summary>
    public void InitFightCharInfos()
    {
        if (ProxyRoom.Instance.RoomState == null)
            return;
        _fightChars = new List<byte>();
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId == ProxyUser.Instance.UserId)
            {
                _fightChars = ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId.ToDynList();
                break;
            }
        }
        UpdateOtherFightInfo();
    }

    public void UpdateOtherFightInfo()
    {
        // Starts from a copy of the current fight mode's FightChars, read through FightManager
        // rather than this instance.
        _otherFightChars = new List<byte>();
        for (int i = 0; i < FightManager.Instance.CurFightMode.FightChars.Count; i++)
        {
            _otherFightChars.Add(FightManager.Instance.CurFightMode.FightChars[i]);
        }
        // With no Role or an empty list, the copy is left in roster order.
        if (_otherFightChars.Count == 0 || CharacterManager.Instance.Role == null || CharacterManager.Instance.Role.CharacterData == null)
            return;
        List<byte> nowCharacterIds = new List<byte>();
        // Walks backward up to the current Role, collecting the ids after it (in reverse) and
        // removing the Role's own id.
        for (int i = _otherFightChars.Count - 1; i >= 0; i--)
        {
            if (_otherFightChars[i] != CharacterManager.Instance.Role.CharacterData.Id)
            {
                nowCharacterIds.Add(_otherFightChars[i]);
            }
            else
            {
                _otherFightChars.RemoveAt(i);
                break;
            }
        }

        // The collected ids are moved to the front in reverse collection order, which rotates the
        // list. Example: [1,2,3,4] with Role 2 gives collected [4,3], remaining [1], and result
        // [3,4,1]. If the Role is absent, the original order is kept.
        for (int i = 0; i < nowCharacterIds.Count; i++)
        {
            if (_otherFightChars.Contains(nowCharacterIds[i]))
            {
                _otherFightChars.Remove(nowCharacterIds[i]);
            }
        }

        for (int i = 0; i < nowCharacterIds.Count; i++)
        {
            _otherFightChars.Insert(0, nowCharacterIds[i]);
        }
    }

    /// <summary>
    /// 复活功能如果存在则重写
    /// </summary>
    public virtual void Realive()
    {
        // The base version only reopens the battle HUD; it does not restore the character.
        HudManager.Instance.OpenHud(HudType.HudBattleTest, true, null, true);
    }

    /// <summary>
    /// 角色起立时触发
    /// </summary>
    /// <param name="character"></param>
    public virtual void OnGetUp(CharacterBase character)
    {
    }

    /// <summary>
    /// 允许角色登场
    /// </summary>
    /// <param name="character"></param>
    public virtual void OnAppear(CharacterBase character, bool force = false)
    {
        // An already appeared character is skipped unless force is set.
        if (character.IsAppear && !force)
        {
            return;
        }

        // The Z buffer step runs before both appear-finish calls, and the two finish calls keep
        // this order.
        character.MoveCtrl.BufferZ();
        character.AppearFinish1();

        character.AppearFinish2();
    }

    /// <summary>
    /// 获取SkillData的冷却时间
    /// </summary>
    /// <param name="skillData"></param>
    /// <returns></returns>
    public virtual float GetSkillDataCoolDown(SkillData skillData)
    {
        // A null skill has no cooldown, so 0 is returned.
        if (skillData == null)
        {
            return 0;
        }
        return skillData.CoolDown;
    }

    /// <summary>
    /// 获取最大HP
    /// </summary>
    /// <returns></returns>
    public virtual int GetReallyMaxHealth(CharacterBase character, int inputHealth)
    {
        return inputHealth;
    }

    /// <summary>
    /// 获取攻击值
    /// </summary>
    /// <returns></returns>
    public virtual int GetReallyAttack(CharacterBase character, int inputAttack)
    {
        return inputAttack;
    }

    public virtual void SetEnergePoint(CharacterBase character, int value)
    {
        // The skill controller and HUD are told after the energy value changes, so both read the
        // new value.
        character.StatisticsCtrl.CurEnerge = value;
        character.SkillCtrl.OnUpdateSkillEnergePoint();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), character);
    }

    /// <summary>
    /// 操作完武功edit场景是否要恢复无敌
    /// </summary>
    /// <returns></returns>
    public virtual bool TouchPlaneToInvincible(CharacterBase character)
    {
        return true;
    }

    public virtual void OnBlurRadial(string offset, CharacterBase character)
    {
        // The offset string holds at least two floats separated by '_' (x then y); with fewer, no
        // blur is applied.
        float[] values = Util.GetFloatArrayFromString(offset, '_');

        if (values == null || values.Length <= 1)
            return;

        // The blur centre is the character's screen position as a fraction of the screen size,
        // shifted by the offset; the x offset is mirrored when the character is flipped. Example:
        // screen x 480 of 960 with offset 0.1 and a flipped character gives 0.5 - 0.1 = 0.4.
        _radialTemp = CameraManager.Instance.Camera.WorldToScreenPoint(character.transform.position);

        float dir = character.Flipped ? -1 : 1;

        CameraManager.Instance.SetCameraFilterPackBlurRadial(_radialTemp.x / CameraManager.Instance.Camera.pixelWidth + values[0] * dir,
                                                             _radialTemp.y / CameraManager.Instance.Camera.pixelHeight + values[1]);
        CameraManager.Instance.SetCameraFilter(CameraFilterType.BlurRadial, true, 0.5f);
    }


    public virtual void OnShockWave(string offset, CharacterBase character)
    {
        // Works the same way as OnBlurRadial, but drives the wave filter with strength and
        // duration 0.7.
        float[] values = Util.GetFloatArrayFromString(offset, '_');

        if (values == null || values.Length <= 1)
            return;

        _waveTemp = CameraManager.Instance.Camera.WorldToScreenPoint(character.transform.position);

        float dir = character.Flipped ? -1 : 1;

        CameraManager.Instance.SetCameraFilterPackWave(_waveTemp.x / CameraManager.Instance.Camera.pixelWidth + values[0] * dir,
                                                             _waveTemp.y / CameraManager.Instance.Camera.pixelHeight + values[1], 0.7f);
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Wave, true, 0.7f);
    }



    /// <summary>
    /// Init resets this to false, and the base UltralSkillUI clears it too.
    /// </summary>
    protected bool _isUltralSkillUI = false;

    public bool IsUltralSkillUI
    {
        get { return _isUltralSkillUI; }
        set { _isUltralSkillUI = value; }
    }

    private Vector3 _radialTemp;
    private Vector3 _waveTemp;


    /// <summary>
    /// 必杀技展示时的UI处理
    /// </summary>
    public virtual bool UltralSkillUI(CharacterData characterData, Callback endCallback)
    {
        IsUltralSkillUI = false;
        return false;
    }

    #region 音效处理

    /// <summary>
    /// Slope and intercept of the two linear volume ramps; InitSoundCtrl recomputes them from the
    /// camera on every volume query.
    /// </summary>
    private float _leftRampSlope = 0;
    private float _leftRampIntercept = 0;

    private float _rightRampSlope = 0;
    private float _rightRampIntercept = 0;

    private float _leftRampWidth;
    private float _rightRampWidth;

    private bool _initSOundCtrl = false;

    public bool InitSOundCtrl
    {
        get
        {
            return _initSOundCtrl;
        }
        set
        {
            _initSOundCtrl = value;
        }
    }

    /// <summary>
    /// 声音调整范围偏移
    /// </summary>
    float _soundMaxRangeOffset = 1f;

    float _soundMinRangeOffset = 1f;

    /// <summary>
    /// Returns false, and leaves the ramps unchanged, when either ramp width is zero. _edgeX.x is
    /// used as the left edge and _edgeX.y as the right edge.
    /// </summary>
    public bool InitSoundCtrl()
    {
        _leftRampWidth = CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset - (CameraManager.Instance.CameraFollower._edgeX.x - _soundMinRangeOffset);
        _rightRampWidth = CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset - (CameraManager.Instance.CameraFollower._edgeX.y + _soundMinRangeOffset);

        if (_leftRampWidth == 0 || _rightRampWidth == 0)
            return false;

        // Linear ramp: volume is 1 at camX - offset and 0 at _edgeX.x - minOffset. Example: camX
        // 0, offsets 1 and edge.x -5 give width 5, slope 0.2 and intercept 1.2, so x = -1 gives 1
        // and x = -6 gives 0.
        _leftRampSlope = 1f / _leftRampWidth;

        _leftRampIntercept = 1f - _leftRampSlope * (CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset);

        // Right ramp example: camera x 0, both offsets 1 and edge.y 5 give width 1 - 6 = -5, slope
        // -0.2 and intercept 1.2. So x = 1 gives 1 and x = 6 gives 0.
        _rightRampSlope = 1f / _rightRampWidth;

        _rightRampIntercept = 1f - _rightRampSlope * (CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset);

        _initSOundCtrl = true;

        return true;
    }

    /// <summary>
    /// Returns 0 while sound is switched off (the default) or while the fight is paused. Otherwise
    /// it returns 1 within the band around the camera and the ramp value past either side of it.
    /// </summary>
    public float GetCharacterSoundVolumn(Transform trans)
    {
        if (!_characterSountActive)
            return 0;

        if (this.FightRunningType == FightRunningType.CharPause || this.FightRunningType == FightRunningType.Pause)
        {
            return 0;
        }

        // Ramps are recomputed each call, so the volume follows the current camera position; if
        // they can't be built, the volume is 1.
        if (InitSoundCtrl())
        {

            if (trans.position.x <= CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset)
            {
                return _leftRampSlope * trans.position.x + _leftRampIntercept;
            }
            else if (trans.position.x >= CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset)
            {
                return _rightRampSlope * trans.position.x + _rightRampIntercept;
            }
            else
            {
                return 1f;

            }
        }
        else
        {
            return 1f;
        }
    }

    /// <summary>
    /// 设置音效是否有效
    /// </summary>
    /// <param name="active"></param>
    public void SetCharacterSoundActive(bool active)
    {
        _characterSountActive = active;
    }

    /// <summary>
    /// Starts false, so character sounds are silent until SetCharacterSoundActive(true) is called.
    /// </summary>
    protected bool _characterSountActive = false;

    #endregion

    /// <summary>
    /// 角色创建实例化时的AI加载会覆盖默认AI配置
    /// </summary>
    /// <param name="oneCharacterData"></param>
    /// <param name="attack"></param>
    /// <param name="defence"></param>
    /// <param name="health"></param>
    /// <param name="spawner"></param>
    /// <param name="editor"></param>
    /// <param name="appear"></param>
    /// <param name="advanceLv">0 初级武魂,1中级武魂,2高级武魂,3 神武,4 霸气</param>
    /// <param name="passiveSkills"></param>
    /// <returns></returns>
    public virtual CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss, int attack, int defence, int health, LevelCharSpawner spawner = null,
                                                 bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null, int weaponId = 0, int skinId = 0)
    {
        // The base version passes everything straight to CharacterManager; subclasses can override
        // it to change what gets created.
        return CharacterManager.Instance.CreateCharacter(oneCharacterData, isBoss, attack, defence, health, spawner, editor,
                                                         appear, advanceLv, passiveSkills, weaponId, skinId);
    }

    public virtual void TriggerHitFeeling(CharacterBase character, float duration)
    {

    }

    protected List<PassiveSkillType> _tempPassiveSkillType = new List<PassiveSkillType>();

    private float changeHudAlphaValue = 0f;
    private float streetChangeValue = 0.5f;

    public void UltralSkillEffect(bool enter = true, float changeTime = 0.2f)
    {
        // Entering dims the street from white to 50% grey and fades each HUD that is present from
        // alpha 1 to 0 over changeTime. Leaving runs the same steps in reverse.
        if (enter)
        {
            StreetControl.Instance.ChangeStreetColor(Color.white, new Color(streetChangeValue, streetChangeValue, streetChangeValue, 1), changeTime);
            HudBase hud = HudManager.Instance.GetHud(HudType.HudSingle);
            if (hud != null)
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            hud = HudManager.Instance.GetHud(HudType.HudBattleTest);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
                // The battle HUD's joystick sprites are set to 0.1 at once instead of fading, and
                // go back to 1 on exit.
                UI2DSprite[] sprites = (((HudBattleTest)hud).VirtualJoystick.GetComponentsInChildren<UI2DSprite>());
                foreach (UI2DSprite sprite in sprites)
                {
                    sprite.alpha = 0.1f;
                }
            }
            hud = HudManager.Instance.GetHud(HudType.Hud3vs3);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudKOF);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            }

        }
        else
        {
            StreetControl.Instance.ChangeStreetColor(new Color(streetChangeValue, streetChangeValue, streetChangeValue, 1), Color.white, changeTime);
            HudBase hud = HudManager.Instance.GetHud(HudType.HudSingle);
            if (hud != null)
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            hud = HudManager.Instance.GetHud(HudType.HudBattleTest);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
                UI2DSprite[] sprites = (((HudBattleTest)hud).VirtualJoystick.GetComponentsInChildren<UI2DSprite>());
                foreach (UI2DSprite sprite in sprites)
                {
                    sprite.alpha = 1;
                }
            }
            hud = HudManager.Instance.GetHud(HudType.Hud3vs3);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudKOF);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            }
        }


    }
}
