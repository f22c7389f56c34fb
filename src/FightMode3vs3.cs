/*
 * Runs a match between two room users with three characters each. Init sets mode fields, builds
 * the left street, fixes the camera and movement range, marks all room users ready and after two
 * seconds broadcasts a locally built start-battle command. GameStart places the six characters
 * listed in ProxyRoom.RecStartBattle at fixed slots, and Update calls ReallyGameStart once the
 * ready countdown has elapsed. CharacterDie looks for a user whose characters are all dying, slows
 * time and reports winner and loser after a delay, while damage, health and attack are adjusted
 * through passive skills and CP-based rates.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 战斗模式——计分赛
/// </summary>
public class FightMode3vs3 : FightModeBase
{
    public FightMode3vs3()
        : base()
    {
        
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // These fields are set before base.Init runs; EdgeMoveOffset and the scene setup below
        // come after it.
        ConnectNetwork = false;
        SelfCharacterType = CharacterType.Partner;
        _sceneStreetId = 1602;
        _defaultScaleFactor = 0.35f;
        _defaultAI = 23;
        ShowDamage_Num = true;
        ShowDamage_SpriteFont = true;
        ShowDamageSpriteFontScale = 0.4f;

        base.Init();

        EdgeMoveOffset = 0.5f;

        CameraManager.Instance.SetOrthographicSize(3.25f);
        Street leftStreet = StreetControl.Instance.CreateStreet(false, _sceneStreetId, false);
        leftStreet.transform.localPosition = new Vector3(7.45f, 0, 0);
        leftStreet.transform.localScale = new Vector3(1.6f, 1.6f, 1);

        // Half the visible width in world units: orthographic size is half the height, times the
        // aspect ratio. Size 3.25 on a 16:9 screen gives about 5.78, so the X range is about 3.22
        // to 14.78, centred on 9.
        float tempHalfC = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / (float)Screen.height);
        SceneManager.Instance.SetMoveRange(new Vector2(9 - tempHalfC, 9 + tempHalfC), Common.GetMapRangeY(_sceneStreetId));
        ((Component)CameraManager.Instance.CameraFollower).transform.localPosition = new Vector3(8.75f, 0, 0);
        this.ForceLimitPosition = true;

        this.NotNeedDisappear = true;

        ChangeCharReady();
        // ChangeStartBattle reads room users 0 and 1, so both entries must exist with three
        // character, weapon and skin IDs each when the two-second timer fires.
        GameRunningData.Instance.Timer(2, new Callback(ChangeStartBattle));

        InitSOundCtrl = false;
        SetCharacterSoundActive(true);
    }

    private void ChangeCharReady()
    {
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserState = RoomUserState.Ready;
        }
    }
    
    private void ChangeStartBattle()
    {
        RecStartBattle command = new RecStartBattle();
        // Slots 0 to 2 belong to room user 0 and slots 3 to 5 to room user 1; UserIds, WeaponIds
        // and SkinIds use the same order, so index i in each array describes the same character.
        command.CharIds = new byte[6];
        command.CharIds[0] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[0];
        command.CharIds[1] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[1];
        command.CharIds[2] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[2];

        command.CharIds[3] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[0];
        command.CharIds[4] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[1];
        command.CharIds[5] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[2];

        command.UserIds = new int[] 
        {
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId,
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId,
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId
        };

        command.WeaponIds = new int[] 
        {
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[0],
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[1],
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[2],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[0],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[1],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[2]
        };

        command.SkinIds = new int[]
        {
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[0],
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[1],
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[2],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[0],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[1],
            ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[2]
        };

        Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), command);
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public override void GameStart()
    {
        base.GameStart();
        HudManager.Instance.CloseHud(HudType.HudMatchInfo, false, null);
        HudManager.Instance.OpenHud(HudType.Hud3vs3, true, null, true);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());

        Street rightStreet = StreetControl.Instance.CreateStreet(true, _sceneStreetId, false);
        rightStreet.transform.localPosition = new Vector3(7f, 0, 0);
        rightStreet.transform.localScale = new Vector3(1.6f, 1.6f, 1);

        // These two arrays are read in parallel: index i pairs a user ID with a character ID and
        // decides the spawn slot below.
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;

        List<int> tempUserIds = new List<int>();
        for (int i = 0; i < userIds.Length; i++)
        {
            if (!tempUserIds.Contains(userIds[i]))
            {
                tempUserIds.Add(userIds[i]);
            }
        }

        // The loop index picks the slot: 0 to 2 stand on the left at x 6, 5 and 4 unflipped, and 3
        // to 5 mirror them on the right at x 11.7, 12.7 and 13.7 flipped; any index past 5 keeps
        // the origin.
        for (int i = 0; i < userIds.Length; i++)
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);
            Vector3 tempPos = new Vector3(0, 0, 0);
            if (i == 0)
            { 
                tempPos = new Vector3(6f, -0.1f, 0);
            }
            else if (i == 1)
            {
                tempPos = new Vector3(5f, -0.8f, 0);
            }
            else if (i == 2)
            {
                tempPos = new Vector3(4f, -1.5f, 0);
            }
            else if (i == 3)
            {
                tempPos = new Vector3(11.7f, -0.1f, 0);
            }
            else if (i == 4)
            {
                tempPos = new Vector3(12.7f, -0.8f, 0);
            }
            else if (i == 5)
            {
                tempPos = new Vector3(13.7f, -1.5f, 0);
            }

            // Only x and y come from the slot; the character keeps its own z.
            character.transform.position = new Vector3(tempPos.x, tempPos.y, character.transform.position.z);

            if (i < 3)
            {
                character.SetCharacterFlipped(false);
            }
            else
            {
                character.SetCharacterFlipped(true);
            }

            // Every character on both sides gets the same AI ID from static data and has its AI
            // state reset before it appears.
            character.OneCharacterData.SceneCharacterData.AIId = (int)Common.GetStaticData(StaticDataEnum.INTEGRAL_AI);
            character.CharAICtrl.ResetStateAI();
            character.Appear(true);
            character.StatisticsCtrl.AddEnergePoint(1);
        }
    }

    /// <summary>
    /// 真正的游戏开始，准备读条结束
    /// </summary>
    public override void ReallyGameStart()
    {
        base.ReallyGameStart();

        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        for (int i = 0; i < userIds.Length; i++)
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);

            // Health bar colour follows the character type: Enemy gets red, any other type blue.
            if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
            {
                character.CharacterUIController.ShowHealthBar(Common.RedHealthColor);
            }
            else
            {
                character.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
            }
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REALLY_GAME_START.ToString());
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        base.Update();

        // ReallyGameStart runs at most once, on the first update after game start where Timing has
        // reached ReadyCountDownTime; the flag is set right after the call.
        if (!IsReallyGameStart && IsGameStart && Timing >= FightModeBase.ReadyCountDownTime)
        {
            ReallyGameStart();
            IsReallyGameStart = true;
        }
    }

    /// <summary>
    /// 超时测试
    /// </summary>
    public void TimeOutTest()
    {
        int winUserId = 0;
        int loseUserId = 0;
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        // Each character not owned by the local user goes through UpdateHealth and is killed if
        // its health is then at or below zero; the last such user becomes the loser and the local
        // user the winner before the result is requested.
        for (int i = 0; i < userIds.Length; i++)
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);

            if (userIds[i] != ProxyUser.Instance.UserId)
            {
                character.UpdateHealth(0, 0, null, false, 3, 1f, false, null, true);
                if (character.CharacterUnit.CurHealth <= 0)
                {
                    FightManager.Instance.CurFightMode.CharacterDie(null, character, false, 3, 1f);
                }

                loseUserId = userIds[i];
            }
            else
            {
                winUserId = userIds[i];
            }
        }

        ProxyRoom.Instance.ReqJiFenShaiResult(winUserId, loseUserId, false, 0);
    }

    /// <summary>
    /// 结束测试
    /// </summary>
    public void ReloadLevelScene()
    {
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true, 0);
    }

    /// <summary>
    /// _winUserId and _loseUserId carry the outcome from CharacterDie to the delayed
    /// CharacterDieDelay; _damage is the float working value for GetDamageValue.
    /// </summary>
    private int _winUserId = 0;
    private int _loseUserId = 0;
    private float _attackRate = 1;
    private float _damage;

    /// <summary>
    /// 角色死亡
    /// </summary>
    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false
        , int breakDir = (int)Gravity.GravityForceDirection.Dir_Up, float breakRate = 1)
    {
        base.CharacterDie(attackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);

        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;

        int loseUserId = 0;

        // Distinct user IDs in first-seen order; with the usual slot layout this gives user 0 then
        // user 1.
        List<int> tempUserIds = new List<int>();
        for (int i = 0; i < userIds.Length; i++)
        {
            if (!tempUserIds.Contains(userIds[i]))
            {
                tempUserIds.Add(userIds[i]);
            }
        }

        // The first user whose every character is in the Dying state becomes the loser; a user
        // with any other state on one character is skipped. loseUserId stays 0 when nobody has
        // lost, which the check below relies on.
        for (int i = 0; i < tempUserIds.Count; i++)
        {
            bool allDie = true;
            for (int k = 0; k < userIds.Length; k++)
            {
                if (userIds[k] == tempUserIds[i])
                {
                    CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[k], charIds[k]);
                    if (character.OneCharacterData.CharacterState != CharacterState.Dying)
                    {
                        allDie = false;
                        break;
                    }
                }
            }

            if (allDie)
            {
                loseUserId = tempUserIds[i];
                break;
            }
        }

        if (loseUserId != 0)
        {
            // Time is slowed to 0.3 here, and CharacterDieDelay restores it before requesting the
            // result.
            GameRunningData.Instance.Timer(0.5f, new Callback(CharacterDieDelay));
            Time.timeScale = 0.3f;
            _loseUserId = loseUserId;

            // Without an attacker, the winner is the user in the first slot whose ID differs from
            // the loser; otherwise it is the attacker's user ID.
            if (attackCharacter == null || attackCharacter.OneCharacterData == null)
            {
                for (int i = 0; i < userIds.Length; i++)
                {
                    if (_loseUserId != userIds[i])
                    {
                        _winUserId = userIds[i];
                        break;
                    }
                }
            }
            else
            {
                _winUserId = attackCharacter.OneCharacterData.UserId;
            }
        }
    }

    /// <summary>
    /// 延迟角色死亡
    /// </summary>
    private void CharacterDieDelay()
    {
        // Restores normal time before requesting the result, undoing the slow-down set in
        // CharacterDie.
        Time.timeScale = 1;
        ProxyRoom.Instance.ReqJiFenShaiResult(_winUserId, _loseUserId, false, 0);
    }

    /// <summary>
    /// 加载房间相关资源
    /// </summary>
    public override void LoadRoomResources()
    {
        base.LoadRoomResources();

        // Each effect is borrowed and returned at once, so it is loaded into the pool before the
        // match needs it.
        GameObject chuXianFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Anim_ChuXian", true, 0);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Anim_ChuXian", chuXianFx, true);

        GameObject smokeFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/Smoke", true, 0);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/Smoke", smokeFx, true);

        GameObject wuDiBuffFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Buff_WuDi", true, 0);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Buff_WuDi", wuDiBuffFx, true);

        GameObject xiaoShiFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Anim_XiaoShi", true, 0);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Anim_XiaoShi", xiaoShiFx, true);
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public override void GameOver()
    {
        base.GameOver();
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// 获取角色真正运动范围
    /// </summary>
    public override Rect GetReallyMoveRange(Rect moveRange)
    {
        // Returns the input range unchanged; the x and width assignments copy the same values
        // back.
        Rect result = moveRange;
        result.x = moveRange.xMin;
        result.width = moveRange.width;
        return result;
    }

    /// <summary>
    /// 角色起身后
    /// </summary>
    public override void OnGetUp(CharacterBase character)
    {
        base.OnGetUp(character);
        if (character == null)
        {
            return;
        }

        // After getting up, a character gets 1.3 seconds of invincibility with no delay. A SEND
        // character requests it through a network message carrying the parameter string, a SINGLE
        // character applies it locally, and any other communication type gets nothing here.
        BuffInvincibleParam param = new BuffInvincibleParam();
        param.DelayTime = 0;
        param.BuffTime = 1.3f;

        if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            ReqAddBuff req = new ReqAddBuff();
            req.UserId = new int[] { character.OneCharacterData.UserId };
            req.CharacterId = new byte[] { character.CharacterData.Id };
            req.BuffType = (int)BuffType.BuffInvincible;
            req.BuffParam = param.ToString();
            req.SendMessage();
        }
        else if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            character.AddBuff(BuffType.BuffInvincible, param, true, 1);
        }
    }

    public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData
        , CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        // The base damage is kept in a float field so passive skills can change it by ref: first
        // the attacker's attack passives, then the defender's. The cast back to int truncates, so
        // 123.9 becomes 123.
        _damage = base.GetDamageValue(attackCharacter, skillData, compData, damageCharacter, ref passiveSkillTypes);
        // Whatever base.GetDamageValue put into passiveSkillTypes is replaced by this shared list,
        // so the caller's list is cleared and refilled on the next call.
        _tempPassiveSkillType.Clear();

        attackCharacter.PassiveSkillCtrl.TriggerAttack(ref _damage, ref _tempPassiveSkillType, damageCharacter);
        damageCharacter.PassiveSkillCtrl.TriggerBeAttack(ref _damage, ref _tempPassiveSkillType, attackCharacter);

        passiveSkillTypes = _tempPassiveSkillType;

        return (int)_damage;
    }

    /// <summary>
    /// Returns 1 when there is no adversary data or the rate is switched off in config; otherwise
    /// the rate comes from the own and adversary CP values, truncated to whole numbers.
    /// </summary>
    public float GetAttackRate()
    {
        if (ProxyRoom.Instance.JiFenShaiAdversaryData == null)
        {
            return 1;
        }

        if (ConfigManager.Instance.Cancle3vs3AttackRate)
        {
            return 1;
        }

        Vector2 cpPoints = Common.GetCPPoints(ProxyRoom.Instance.JiFenShaiAdversaryData);
        int ownCP = (int)(cpPoints.x);
        int adversaryCp = (int)(cpPoints.y);

        float rate = DataManager.GetJiFenShaiAttackRate(ownCP, adversaryCp);
        return rate;
    }

    public override int GetReallyMaxHealth(CharacterBase character, int inputHealth)
    {
        // Max health is first scaled by a static-data rate for every character, then the CP-based
        // rate is applied only to the local user's characters. Input 10000 with static rate 1.5
        // and CP rate 0.8 gives 15000, then 12000 for the local user.
        int tempHealth = (int)(inputHealth * Common.GetStaticData(StaticDataEnum.JIFENSHAI_HEALTH_RATE));
        Vector2 cpPoints = Common.GetCPPoints(ProxyRoom.Instance.JiFenShaiAdversaryData);
        int ownCP = (int)(cpPoints.x);
        int adversaryCp = (int)(cpPoints.y);

        float healRate = 1;
        if (!ConfigManager.Instance.Cancle3vs3HealthRate)
        {
            healRate = DataManager.GetJiFenShaiHealthRate(ownCP, adversaryCp);
        }

        if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            tempHealth = (int)(tempHealth * healRate);
        }

        return tempHealth;
    }

    public override int GetReallyAttack(CharacterBase character, int inputAttack)
    {
        int temp_attack = inputAttack;
        // Only the local user's characters get the CP rate; opponents keep the input attack. An
        // attack of 500 with rate 1.2 gives 600.
        if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            float rate = GetAttackRate();
            temp_attack = (int)(temp_attack * rate);
        }

        return temp_attack;
    }

    /// <summary>
    /// 震屏
    /// </summary>
    public override void OnShockWave(string offset, CharacterBase character)
    {
    }

    /// <summary>
    /// 相机径向模糊事件
    /// </summary>
    public override void OnBlurRadial(string offset, CharacterBase character)
    {
    }

    /// <summary>
    /// 触发状态
    /// </summary>
    public override void TriggerState(CharacterBase character)
    {
        // Passes straight to the character's passive skill controller, with no check on the
        // character.
        character.PassiveSkillCtrl.TriggerState();
    }

    public override CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss, int attack, int defence
        , int health, LevelCharSpawner spawner = null, bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null
        , int weaponId = 0, int skinId = 0)
    {
        // The passiveSkills argument is replaced by a lookup from character ID and card star; Crit
        // and Block entries of "0|0" are added when missing, so every character created here has
        // both keys.
        passiveSkills = Common.GetPassiveSkills(oneCharacterData.SceneCharacterData.CharacterId, oneCharacterData.CardStar);
        if (!passiveSkills.ContainsKey(PassiveSkillType.Crit))
        {
            passiveSkills.Add(PassiveSkillType.Crit, "0|0");
        }
        if (!passiveSkills.ContainsKey(PassiveSkillType.Block))
        {
            passiveSkills.Add(PassiveSkillType.Block, "0|0");
        }
        return CharacterManager.Instance.CreateCharacter(oneCharacterData, isBoss, attack
            , defence, health, spawner, editor, appear, advanceLv, passiveSkills, weaponId, skinId, false);
    }

    /// <summary>
    /// 被攻击震屏
    /// </summary>
    public override void TriggerHitFeeling(CharacterBase character, float duration)
    {
        // Only Role and Partner characters get hit feeling; any other type, including Enemy, does
        // not.
        if (character.CharacterType == CharacterType.Role || character.CharacterType == CharacterType.Partner)
        {
            character.HitFeelingCtrl.Trigger(duration);
        }
    }
}
