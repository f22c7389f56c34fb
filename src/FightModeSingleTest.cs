/*
 * Runs a local, offline training fight. Init may build a LevelManager from the configured test
 * level, then builds a start-battle record from the room state and calls GameStart. GameStart
 * places every character and calls ReallyGameStart straight away, so no countdown is waited on.
 * Frame updates, deaths, disappearances and damage go to the base mode and, when a level exists,
 * to the LevelManager. The level's system type changes several rules: resource levels use a fixed,
 * randomized damage and force position limits, while character test levels pin attack to the
 * level-one base value and remove cooldowns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 训练战斗模式
/// </summary>
public class FightModeSingleTest : FightModeBase
{
    /// <summary>
    /// Stays null when the configured test level is 0, and each use below checks for null first.
    /// </summary>
    private LevelManager _levelManager;

    /// <summary>
    /// 关卡管理者
    /// </summary>
    public LevelManager LevelManager
    {
        get { return _levelManager; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        if (ConfigManager.Instance.TestLevel != 0)
        {
            // The manager is created and initialised before base.Init, so it already exists when
            // the base setup runs.
            _levelManager = new LevelManager();
            _levelManager.Init(this, ConfigManager.Instance.TestLevel);
        }

        // Character types and the street id are assigned ahead of base.Init, so they are set by
        // the time it runs.
        SelfCharacterType = CharacterType.Role;

        _sceneStreetId = 1201;
        OtherCharsSameUserCharaType = CharacterType.Partner;

        base.Init();

        CameraManager.Instance.SetOrthographicSize(Common.SingleGameOrthographic);
        // The network is switched off, and the start-battle record is built here from the local
        // room state.
        ConnectNetwork = false;
        ProxyRoom.Instance.RecStartBattle = new RecStartBattle();
        // The first pass only counts character slots across all room users so the four arrays can
        // be sized; for example, two users with 2 and 1 characters give 3 slots.
        int userCount = 0;
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            for (int j = 0; j < ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId.Length; j++)
            {
                userCount++;
            }
        }
        ProxyRoom.Instance.RecStartBattle.UserIds = new int[userCount];
        ProxyRoom.Instance.RecStartBattle.CharIds = new byte[userCount];
        ProxyRoom.Instance.RecStartBattle.WeaponIds = new int[userCount];
        ProxyRoom.Instance.RecStartBattle.SkinIds = new int[userCount];
        int slot = 0;
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            for (int j = 0; j < ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId.Length; j++)
            {
                // Flat index is a running slot, so users may list different numbers of
                // characters. For example, with 2 characters each, user 1's second character
                // goes to slot 3.
                ProxyRoom.Instance.RecStartBattle.UserIds[slot] = ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId;
                ProxyRoom.Instance.RecStartBattle.CharIds[slot] = ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId[j];
                ProxyRoom.Instance.RecStartBattle.WeaponIds[slot] = ProxyRoom.Instance.RoomState.RoomUserInfos[i].WeaponIds[j];
                ProxyRoom.Instance.RecStartBattle.SkinIds[slot] = ProxyRoom.Instance.RoomState.RoomUserInfos[i].SkinIds[j];
                slot++;
            }
        }
        // GameStart reads the UserIds and CharIds arrays just filled, so it must run after them.
        GameStart();
        // Only resource levels force position limits; other levels, and a fight with no level,
        // turn them off.
        if (_levelManager != null && _levelManager.LevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            ForceLimitPosition = true;
        }
        else
        {
            ForceLimitPosition = false;
        }

        // Medical-pack use is cleared for every new fight; TriggerMedical sets it again.
        _useMedical = false;
        InitSOundCtrl = false;
        SetCharacterSoundActive(true);
        
        // The camera follows the local role only if one was created.
        if (CharacterManager.Instance.Role != null)
        {
            CameraManager.Instance.CameraFollower.Init(CharacterManager.Instance.Role, true);
        }
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public override void GameStart()
    {
        base.GameStart();
        // Clearing these makes the next CharacterTestLevel damage call read and apply the
        // level-one base attack again.
        _testLevelCalAttack = false;
        _levelOneBaseAttack = 0;

        HudManager.Instance.CloseHud(HudType.HudMatch);
        HudManager.Instance.OpenHud(HudType.HudSingle, false, null, true);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());
        // Walks the slots built in Init; each pair of user id and character id names one
        // character.
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        for (int i = 0; i < userIds.Length; i++)
        {
            int tempUserId = userIds[i];
            byte tempCharId = charIds[i];
            CharacterBase character = CharacterManager.Instance.GetCharacter(tempUserId, tempCharId);
            Vector3 pos = new Vector3(0, 0, 0);
            if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                // Positions are in hundredths of world units and are divided by 100 below, so the
                // role goes to (1.5, -0.5).
                pos = new Vector3(150, -50, 0);
                // The role shows a green bar only when more than one slot exists, that is, when
                // other characters share the fight.
                if (userIds.Length > 1)
                {
                    character.CharacterUIController.ShowHealthBar(Common.GreenHealthColor);
                }
            }
            else
            {
                // Other characters go to x 0.5. Their y is drawn between 50 and a random value in
                // -100..0, so after scaling y lands somewhere from -1 to 0.5.
                pos = new Vector3(50, UnityEngine.Random.Range(50f, UnityEngine.Random.Range(-100f, 0f)), 0);
                character.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
            }
            // The z coordinate is kept, so the character's existing depth is not changed.
            character.transform.position = new Vector3(pos.x / 100f, pos.y / 100f, character.transform.position.z);
        }

        // Called directly, so the real start follows placement in the same call.
        ReallyGameStart();
    }

    /// <summary>
    /// 真正开始游戏
    /// </summary>
    public override void ReallyGameStart()
    {
        base.ReallyGameStart();

        // Opens the battle test HUD that UltralSkillUI later looks up.
        HudManager.Instance.OpenHud(HudType.HudBattleTest, false, null, true);
        if (_levelManager != null)
        {
            _levelManager.ReallyGameStart();
        }
        // Set last, after both the base mode and the level have started.
        IsReallyGameStart = true;
    }

    /// <summary>
    /// 预加载
    /// </summary>
    public override void PreLoad()
    {
        base.PreLoad();

        foreach (CharacterBase character in _tempChgaracters)
        {
            if (character != null && character.CharacterData != null)
            {
                // Borrowing each character's ultimate UI prefab and returning it at once loads it
                // into the pool before the fight; its name is set to the model name before it goes
                // back.
                GameObject hurtSkill = PoolManager.Instance.BorrowResource("Prefab/UI/UltralUI/Ultral_" + character.CharacterData.ModelName, true);
                if (hurtSkill)
                {
                    hurtSkill.name = character.CharacterData.ModelName;
                    PoolManager.Instance.ReturnResource("Prefab/UI/UltralUI/Ultral_" + character.CharacterData.ModelName, hurtSkill, true);
                }
            }
        }
    }
    
    /// <summary>
    /// 需要updater每帧执行
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (_levelManager != null)
        {
            // The level updates after the base mode each frame.
            _levelManager.Update();
        }
    }

    /// <summary>
    /// 有角色死亡
    /// </summary>
    /// <param name="attackCharacter"></param>
    /// <param name="dieCharacter"></param>
    /// <param name="commitSuicide"></param>
    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3, float breakRate = 1)
    {
        // The character's own death handling runs first, then the level is told, and the base mode
        // runs last.
        if (dieCharacter != null && dieCharacter.BaTiBrokerCtrl != null)
        {
            dieCharacter.BaTiBrokerCtrl.OnDie();
        }

        if (_levelManager != null)
        {
            _levelManager.CharacterDie(attackCharacter, dieCharacter);
        }
        base.CharacterDie(attackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);
    }

    /// <summary>
    /// 有角色死亡之后消失
    /// </summary>
    /// <param name="dieCharacter"></param>
    public override void CharacterDisappear(CharacterBase dieCharacter)
    {
        // Unlike death, disappearance is handled by the base mode before the level manager.
        base.CharacterDisappear(dieCharacter);
        if (_levelManager != null)
        {
            _levelManager.CharacterDisappear(dieCharacter);
        }
    }

    /// <summary>
    /// 有角色受伤
    /// </summary>
    /// <param name="attackCharacter"></param>
    /// <param name="dieCharacter"></param>
    public override void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (dieCharacter != null)
        {
            // Ends any hit-feeling freeze on the damaged character, which restores its animator
            // speed, before the damage is handled.
            dieCharacter.HitFeelingCtrl.End();
        }

        base.CharacterDamage(attackCharacter, dieCharacter);
        if (_levelManager != null)
        {
            _levelManager.CharacterDamage(attackCharacter, dieCharacter);
        }
    }

    /// <summary>
    /// 加载服务器住地图资源
    /// </summary>
    public override void LoadRoomResources()
    {
        base.LoadRoomResources();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public override void GameOver()
    {
        base.GameOver();
    }

    /// <summary>
    /// 结束战斗
    /// </summary>
    public override void End()
    {
        base.End();
    }

    private bool _useMedical;
    /// <summary>
    /// 是否使用了医疗包
    /// </summary>
    public bool UseMedical
    {
        get { return _useMedical; }
    }

    /// <summary>
    /// 触发医疗包
    /// </summary>
    /// <param name="character"></param>
    public void TriggerMedical(CharacterBase character)
    {
        //回满血
        character.UpdateHealth(character.CharacterUnit.MaxHealth, character.CharacterUnit.MaxHealth - character.CharacterUnit.CurHealth);
        // The health update passes the maximum and the missing amount, so max 1000 with 400 left
        // heals 600; the flag then records that a pack was used in this fight.
        _useMedical = true;
    }

    /// <summary>
    /// Scratch value reused by every GetDamageValue call.
    /// </summary>
    private float _tempValue;
    /// <summary>
    /// Cached level-one base attack; 0 means it has not yet been read from DataManager.
    /// </summary>
    private int _levelOneBaseAttack;
    /// <summary>
    /// True once the cache has been applied in this fight; GameStart clears both this flag and the
    /// cache.
    /// </summary>
    private bool _testLevelCalAttack;
    private int _tempIntValue;
    /// <summary>
    /// 计算技能伤害
    /// </summary>
    /// <returns></returns>
    public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        // Resource levels skip the base damage formula. A static damage value, randomized by up to
        // ±10%, is divided by the product of the skill's component count and this component's
        // event count, then made negative.
        if (_levelManager != null && _levelManager.LevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            // The divisor defaults to 1, so a zero count never leads to a division by zero.
            _tempValue = 1;
            if (attackCharacter.SkillCtrl.CompCounts[skillData.Id] != 0 && attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id] != 0)
            {
                _tempValue = attackCharacter.SkillCtrl.CompCounts[skillData.Id] * attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id];
            }

            // For example, a static value of 100 with counts 2 and 3 gives a divisor of 6, so the
            // result is about -15 to -18.3 before SkillDamageParam scales it.
            _tempValue = -Mathf.Abs(Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_DAMAGE_VALUE) * (1 + UnityEngine.Random.Range(-0.1f, 0.1f)) / _tempValue);
            _tempValue *= skillData.SkillDamageParam;
        }
        else if (_levelManager != null && _levelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
        {
            // Character test levels pin the attacker's attack to the level-one base attack before
            // the normal formula runs; the table is read only while the cache is still 0.
            if (!_testLevelCalAttack)
            {
                if (_levelOneBaseAttack == 0)
                {
                    _levelOneBaseAttack = DataManager.UserLevelData.GetObject(1).BaseAttack;
                }
                attackCharacter.CharacterUnit.Attack = _levelOneBaseAttack;
                _testLevelCalAttack = true;
            }
            else
            {
                // Later calls reuse the cache, so every attacker in the test uses the same attack.
                attackCharacter.CharacterUnit.Attack = _levelOneBaseAttack;
            }
            _tempValue = base.GetDamageValue(attackCharacter, skillData, compData, damageCharacter, ref passiveSkillTypes);
        }
        else
        {
            _tempValue = base.GetDamageValue(attackCharacter, skillData, compData, damageCharacter, ref passiveSkillTypes);
        }

        // 触发攻击方的Npc的提升攻击，提升暴击被动，触发被攻击方的Npc的被动减伤
        _tempPassiveSkillType.Clear();
        attackCharacter.PassiveSkillCtrl.TriggerAttack(ref _tempValue, ref _tempPassiveSkillType, damageCharacter);
        damageCharacter.PassiveSkillCtrl.TriggerBeAttack(ref _tempValue, ref _tempPassiveSkillType, attackCharacter);

        // The caller receives the shared list itself, so its contents are replaced by the next
        // call.
        passiveSkillTypes = _tempPassiveSkillType;
        // The cast truncates toward zero, so -16.9 becomes -16.
        return (int)_tempValue;
    }

    /// <summary>
    /// 获取角色最大生命值
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public override int GetMaxHealth(CharacterBase character)
    {
        return base.GetMaxHealth(character);
    }

    /// <summary>
    /// 获取角色攻击力
    /// </summary>
    /// <param name="character"></param>
    /// <param name="inputAttack">输入的别的系统计算的攻击力</param>
    /// <returns></returns>
    public override int GetReallyAttack(CharacterBase character, int inputAttack)
    {
        return base.GetReallyAttack(character, inputAttack);
    }

    /// <summary>
    /// 角色复活全部(本地用户自己角色)
    /// </summary>
    public override void Realive()
    {
        // The local user's other fighting characters are revived first, then the role, then the
        // level mode is told, and the base revive runs last.
        foreach (byte charId in this.OtherFightChars)
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, charId);
            if (character != null)
            {
                character.Realive(true);
            }
        }
        if (CharacterManager.Instance.Role != null)
        {
            CharacterManager.Instance.Role.Realive(true);
        }

        if (_levelManager != null && _levelManager.LevelMode != null)
        {
            _levelManager.LevelMode.OnUserCharacterRealive();
        }

        base.Realive();
    }

    /// <summary>
    /// 角色出场
    /// </summary>
    /// <param name="character"></param>
    public override void OnAppear(CharacterBase character, bool force = false)
    {
        // Characters that have already appeared are skipped unless force is set.
        if (character.IsAppear && !force)
        {
            return;
        }

        character.MoveCtrl.BufferZ();

        // If there is no appear effect, the character is not an enemy, or the game is not in play
        // mode, both appear stages finish at once.
        if (string.IsNullOrEmpty(character.CharacterData.AppearFx) || character.OneCharacterData.SceneCharacterData.CharacterType != CharacterType.Enemy || !Application.isPlaying)
        {
            character.AppearFinish1();
            character.AppearFinish2();
        }
        else
        {
            // The effect path is the Fx resource type name plus the character's effect name.
            _appearFx = ResourceType.Fx.ToString() + "/" + character.CharacterData.AppearFx;
            GameObject resObj = PoolManager.Instance.BorrowResource(_appearFx, true);
            if (resObj != null)
            {
                _appearScript = resObj.GetComponent<CharacterAppearScript>();
            }

            if (_appearScript != null)
            {
                _appearScript.Init(character);
                _appearScript.Fx.Init(_appearFx, 0);
                // The effect is briefly parented to the character, given unit local scale, then
                // detached. This leaves it unparented but with the character's world scale, such
                // as a mirrored x, before it is moved to the character's position.
                _appearScript.transform.localEulerAngles = Vector3.zero;
                _appearScript.transform.parent = character.transform;
                _appearScript.transform.localPosition = Vector3.zero;
                _appearScript.transform.localScale = Vector3.one;
                _appearScript.transform.parent = null;
                _appearScript.transform.position = character.transform.position;
                _appearScript.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 返回技能冷却时间
    /// </summary>
    /// <param name="skillData"></param>
    /// <returns></returns>
    public override float GetSkillDataCoolDown(SkillData skillData)
    {
        // A null skill has no cooldown, and neither does any skill in a character test level.
        if (skillData == null)
        {
            return 0;
        }

        if (_levelManager != null && _levelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
        {
            return 0;
        }

        return skillData.CoolDown;
    }

    /// <summary>
    /// 设置角色的能量值
    /// </summary>
    /// <param name="character"></param>
    /// <param name="value"></param>
    public override void SetEnergePoint(CharacterBase character, int value)
    {
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            // The role's energy changes only once stage 1 is recorded for the user or a config
            // flag opens everything; other characters always update.
            if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(1) || ConfigManager.Instance.SystemAllOpen || ConfigManager.Instance.UnlockAllLevel)
            {
                base.SetEnergePoint(character, value);
            }
        }
        else
        {
            base.SetEnergePoint(character, value);
        }
    }
    
    /// <summary>
    /// 是否可以触发地面无敌
    /// </summary>
    /// <returns></returns>
    public override bool TouchPlaneToInvincible(CharacterBase character)
    {
        // The role always qualifies; a boss qualifies only when the level sets LyingToInvincible
        // to a nonzero value. HitFlyBehavior uses this to grant invincibility after repeated
        // landings.
        if ((character.IsBoss && _levelManager != null && _levelManager.LevelData != null && _levelManager.LevelData.LyingToInvincible != 0) || character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 屏幕震动
    /// </summary>
    /// <param name="offset"></param>
    /// <param name="character"></param>
    public override void OnShockWave(string offset, CharacterBase character)
    {
        // Screen shake is passed to the base only when the character is the role.
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            base.OnShockWave(offset, character);
        }
    }

    /// <summary>
    /// 屏幕闪光处理
    /// </summary>
    /// <param name="offset"></param>
    /// <param name="character"></param>
    public override void OnBlurRadial(string offset, CharacterBase character)
    {
        // The radial blur follows the same role-only rule.
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            base.OnBlurRadial(offset, character);
        }
    }

    /// <summary>
    /// Keeps the last result of PlayUltralSkillUI between calls.
    /// </summary>
    private bool _result;
    /// <summary>
    /// 共杀技UI
    /// </summary>
    /// <param name="characterData"></param>
    /// <param name="endCallback"></param>
    /// <returns></returns>
    public override bool UltralSkillUI(CharacterData characterData, Callback endCallback)
    {
        HudBattleTest hud = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
        if (hud != null)
        {
            // The end callback clears IsUltralSkillUI and invokes endCallback at most once,
            // nulling it afterwards.
            _result = hud.PlayUltralSkillUI(characterData, () =>
            {
                IsUltralSkillUI = false;
                if (endCallback != null)
                {
                    endCallback();
                    endCallback = null;
                }
            });
        }
        // IsUltralSkillUI is set only when the HUD reports that the UI played.
        if (_result)
        {
            IsUltralSkillUI = true;
        }
        return _result;
    }

    /// <summary>
    /// 尝试触发状态技能被动
    /// </summary>
    /// <param name="character"></param>
    public override void TriggerState(CharacterBase character)
    {
        // The base implementation is not called; only the character's passive state skills are
        // tried.
        character.PassiveSkillCtrl.TriggerState();
    }

    public override CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss, int attack, int defence, int health, LevelCharSpawner spawner = null, bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null, int weaponId = 0, int skinId = 0)
    {
        // The passiveSkills argument is discarded and replaced by the table lookup for the
        // character id and card star.
        passiveSkills = Common.GetPassiveSkills(oneCharacterData.SceneCharacterData.CharacterId, oneCharacterData.CardStar);
        // Roles and partners always carry Crit and Block entries; an entry is added with the value
        // "0|0" when the table lacks it.
        if (oneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || oneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
        {
            if (!passiveSkills.ContainsKey(PassiveSkillType.Crit))
            {
                passiveSkills.Add(PassiveSkillType.Crit, "0|0");
            }
            if (!passiveSkills.ContainsKey(PassiveSkillType.Block))
            {
                passiveSkills.Add(PassiveSkillType.Block, "0|0");
            }
        }
        return CharacterManager.Instance.CreateCharacter(oneCharacterData, isBoss, attack, defence, health, spawner, editor, appear, advanceLv, passiveSkills, weaponId, skinId);
    }

    /// <summary>
    /// 触发震动效果
    /// </summary>
    /// <param name="character"></param>
    /// <param name="duration"></param>
    public override void TriggerHitFeeling(CharacterBase character, float duration)
    {
        // Hit-feeling freezes apply only to the role and partners.
        if (character.CharacterType == CharacterType.Role || character.CharacterType == CharacterType.Partner)
        {
            character.HitFeelingCtrl.Trigger(duration);
        }
    }

    
}
