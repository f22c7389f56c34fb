/*
 * Runs a round-based fight. Init sets up the street, camera and move limits. GameStart places the
 * current character of each entry in the start-battle message and hides every other pooled
 * character. Update then starts real play once the ready countdown has passed, and it watches the
 * fight timer. ThisRoundResult ends a round, records the losing character in _dieCharacters and
 * chooses what follows from the over type: a time-out HUD, a deferred disconnect settlement
 * handled through Update, or a half-speed pause before ThisRoundNormalOver. In robot mode,
 * networking is off and CharacterDie reports round results locally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class FightModeKOF : FightModeBase
{
    /// <summary>
    /// Characters placed for the current round by GameStart. ThisRoundResult stops their AI, and
    /// every pooled character not in this list is hidden.
    /// </summary>
    private List<CharacterBase> _dengChangCharacters = new List<CharacterBase>();
    /// <summary>
    /// Timing value at the moment a round ended. Update restores Time.timeScale one second after it
    /// and then pushes it to 100000, so the restore runs once per round.
    /// </summary>
    private float _dieTime;
    /// <summary>
    /// Maps a user id to the ids of that user's characters that lost a round, without duplicates.
    /// Init replaces it, and DieCharacters exposes the same instance.
    /// </summary>
    private Dictionary <int, List<int>> _dieCharacters;
    public int ThisRoundWinUserId;
    public Dictionary<int, List<int>> DieCharacters
    {
        get { return _dieCharacters; }
    }
    /// <summary>
    /// Set only when a round ends by disconnect. Update keeps checking it until
    /// HandleDisconnectOver runs and clears it.
    /// </summary>
    private bool _canHandleDisconnect;

    public override void Init()
    {
        _canHandleDisconnect = false;
        _sceneStreetId = 1601;
        SelfCharacterType = CharacterType.Role;

        // With a KOF robot opponent the fight runs offline, and CharacterDie reports round results
        // itself.
        if(ProxyRoom.Instance.KofRobot)
            ConnectNetwork = false;
        else 
            ConnectNetwork = true;
        OtherCharsSameUserCharaType = CharacterType.Role;
        // The camera follower is switched off before base.Init. GameStart later points it at the
        // Role character, and ReallyGameStart lets it update again.
        CameraManager.Instance.CameraFollower.enabled = false;
        _dieCharacters = new Dictionary <int, List<int>>();
        base.Init();

        CameraManager.Instance.SetOrthographicSize(2.7f);
        StreetControl.Instance.CreateStreet(false, _sceneStreetId, false);

        // Half the visible width in world units, read after the SetOrthographicSize call above.
        // With size 2.7 on a 16:9 screen this is 2.7 × 1.78 ≈ 4.8. With a zero PVP_MOVE_OFFSET,
        // the x range becomes (6.3 − 4.8, 4.5 + 4.8) = (1.5, 9.3).
        float halfWidth = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / (float)Screen.height);
        SceneManager.Instance.SetMoveRange(new Vector2(6.3f - halfWidth - Common.GetStaticData(StaticDataEnum.PVP_MOVE_OFFSET),
                                                           4.5f + halfWidth + Common.GetStaticData(StaticDataEnum.PVP_MOVE_OFFSET)),
                                                           Common.GetMapRangeY(_sceneStreetId));
        CameraManager.Instance.CameraFollower.transform.localPosition = new Vector3(9, 0, 0);

        ForceLimitPosition = true;
        NotNeedDisappear = true;

        InitSOundCtrl = false;
        SetCharacterSoundActive(true);

        _dengChangCharacters.Clear();
    }

    public override void Update()
    {
        base.Update();

        // Once the fight countdown has run out, this call repeats on every frame that the
        // condition holds.
        if( (FightModeBase.FightCountDonwTime - FightManager.Instance.CurFightMode.Timing) <= 0)
        {
            ProxyRoom.Instance.RecKofTimeOverMonitor();
        }
        
        // Real play begins only after the ready countdown, and only once, because
        // IsReallyGameStart is set straight after.
        if (!IsReallyGameStart && IsGameStart && Timing >= ReadyCountDownTime)
        {
            ReallyGameStart();

            IsReallyGameStart = true;
        }

        // Undoes the 0.5 slow-motion that ThisRoundResult sets for a normal ending, about one
        // Timing second after the round ended.
        if (_characterDie == true && Timing >= _dieTime + 1)
        {
            Time.timeScale = 1;

            _dieTime = 100000;
        }

        UpdateHandleDisconnectLogic();
    }

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3, float breakRate = 1f)
    {
        base.CharacterDie(attackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);

        // In robot mode no server announces the round end, so the attacker and the dying
        // character's users are passed on as a normal round over.
        if(ProxyRoom.Instance.KofRobot)
        {
            ProxyRoom.Instance.RecThisKofRoundOverMonitor(attackCharacter.OneCharacterData.UserId, dieCharacter.OneCharacterData.UserId, FightOverType.NormalOver);
        }
    }

    public void ThisRoundResult(int winUserId, FightOverType fightOverType)
    {
        // Marks the fight as over first, then freezes AI and records the loser.
        SetFightRunningType(FightRunningType.Over, false);

        ThisRoundWinUserId = winUserId;

        _dieTime = Timing;

        foreach (CharacterBase character in _dengChangCharacters)
        {
            // Only characters running an AI (non-zero id) are stopped.
            if(character.CharAICtrl.CurAIId != 0)
                character.CharAICtrl.StopAI();
        }

        FightManager.Instance.CurFightMode.UltralSkillEffect(false, 0.2f);

        int loseUserId = 0;
        CharacterBase loseCharacter = null;
        // The loser is taken to be the first room user whose id differs from the winner. If none
        // differs, loseUserId stays 0 and loseCharacter stays null, so nothing is recorded in
        // _dieCharacters.
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++ )
        {
            if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId != winUserId)
            {
                loseUserId = ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId;
                loseCharacter = GetCurFightCharacter(loseUserId);
                break;
            }
        }

        // The first loss creates the user's list. Later losses append the character id only if it
        // is not already there, so a character that loses twice is listed once.
        if (loseCharacter != null && !_dieCharacters.ContainsKey(loseCharacter.OneCharacterData.UserId))
        {
            _dieCharacters.Add(loseCharacter.OneCharacterData.UserId, new List <int>(){(int)loseCharacter.CharacterData.Id});
        }
        else if (loseCharacter != null && !_dieCharacters[loseCharacter.OneCharacterData.UserId].Contains(loseCharacter.CharacterData.Id))
        {
            _dieCharacters[loseCharacter.OneCharacterData.UserId].Add(loseCharacter.CharacterData.Id);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHARACTER_LOSE.ToString(), loseUserId);

        // Time-out shows its HUD straight away. Disconnect waits for Update to reach the Test
        // scene. Any other ending slows time to half speed and opens the result HUD after a 0.5
        // timer.
        if (fightOverType == FightOverType.TimeOutOver)
        {
            HudManager.Instance.OpenHud(HudType.HudKofTimeOut);
        }
        else if (fightOverType == FightOverType.DisConnnectOver)
        {
            _canHandleDisconnect = true;
        }
        else
        {
            Time.timeScale = 0.5f;

            GameRunningData.Instance.Timer(0.5f, new Callback(ThisRoundNormalOver));
        }
    }

    public void ThisRoundNormalOver()
    {
        Time.timeScale = 1f;

        HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
        HudManager.Instance.OpenHud(HudType.HudBattleResult);
    }

    public void UpdateHandleDisconnectLogic()
    {
        if (_canHandleDisconnect)
        {
            // Settlement is held back until InitScene exists and reports the Test scene. Until
            // then the flag stays set and this check repeats each frame.
            if (InitScene.Instance != null && InitScene.Instance.sceneName == SceneName.Test.ToString())
            {
                HandleDisconnectOver();
            }
        }
    }

    public void HandleDisconnectOver()
    {
        HudManager.Instance.CloseHud(HudType.HudMatchInfo, true);
        HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
        HudBattleSettle hud = (HudBattleSettle)HudManager.Instance.OpenHud(HudType.HudBattleSettle);

        // The settlement figures come from the stored game-over message, not from this mode's own
        // round records.
        hud.UpdateUI(ProxyRoom.Instance.RecGameOver.WinUserId,
                     ProxyRoom.Instance.RecGameOver.LoseUserId,
                     ProxyRoom.Instance.RecGameOver.WinAddScore,
                     ProxyRoom.Instance.RecGameOver.LoseAddScore);

        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.GameOver();
        }

        // Clearing the flag keeps the settlement from opening again on the next frame.
        _canHandleDisconnect = false;
    }

    public override void GameStart()
    {
        base.GameStart();

        _canHandleDisconnect = false;
        SetFightRunningType(FightRunningType.Running, true);

        StreetControl.Instance.CreateStreet(true, _sceneStreetId, false);
        // UserIds[i] and CharIds[i] are read as a pair: the i-th user fights with the i-th
        // character id.
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        byte[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;

        _dengChangCharacters.Clear();
        for (int i = 0; i < userIds.Length; i++)
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);

            Vector3 initPos = new Vector3(0, 0, 0);
            if (character.OneCharacterData.FightTeam == FightTeam.TeamA)
            {
                // Start positions are given in hundredths of a world unit and divided by 100
                // below. TeamA starts at x 2.0 facing unflipped, and the other team starts at
                // about x 8.15 facing flipped, both at y −0.9. The character keeps its current z.
                initPos = new Vector3(200, -90, 0);
                character.SetCharacterFlipped(false);
            }
            else
            {
                initPos = new Vector3(814.99994f, -90, 0);

                character.SetCharacterFlipped(true);
            }

            character.OneCharacterData.InitPos = new Vector3(initPos.x / 100, initPos.y / 100, character.transform.position.z);
            character.transform.localPosition = character.OneCharacterData.InitPos;

            // Any tween, skill or movement left over from the previous round is stopped before the
            // character appears.
            character.MoveCtrl.StopTweenMove();
			character.SkillCtrl.EndSkill();
			character.MoveCtrl.ChangeMoveState(MoveState.EndMove);

            // Non-Role characters on SINGLE communication get a robot AI id chosen from the
            // robot's point and the character id, and their state AI is reset.
            if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE && character.OneCharacterData.SceneCharacterData.CharacterType != CharacterType.Role)
            {
                character.OneCharacterData.SceneCharacterData.AIId = DataManager.GetRobotAIId(ProxyRoom.Instance.RecRobot.point, charIds[i]);
                character.CharAICtrl.ResetStateAI();
            }

            character.Appear(true);

            if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), character.OneCharacterData.UserId, character.CharacterData.Id);
                CameraManager.Instance.CameraFollower.Init(character);
                // Camera following stays paused during the ready countdown. ReallyGameStart turns
                // it back on.
                CameraManager.Instance.CameraFollower.CanLateUpdate = false;
                CameraManager.Instance.CameraFollower.transform.localPosition = new Vector3(5.16f, 0.14f, 0);
            }

            _dengChangCharacters.Add(character);
        }


        #region 将出战人物和未出战人物分开显示
        // Every character in the manager's pools is visited. Those not fighting this round are
        // deactivated, and fighting ones are reactivated if they were hidden.
        foreach (KeyValuePair<int, List<CharacterBase>> onePool in CharacterManager.Instance.AllCharacters)
        {
            foreach (CharacterBase character in onePool.Value)
            {
                if (!_dengChangCharacters.Contains(character))
                {
                    character.gameObject.SetActive(false);
                }
                else if (!character.gameObject.activeSelf)
                {
                    character.gameObject.SetActive(true);
                }
            }
        }
        #endregion

        HudManager.Instance.CloseHud(HudType.HudMatch);
        HudManager.Instance.OpenHud(HudType.HudKOF, true);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());
    }

    public override void ReallyGameStart()
    {
        base.ReallyGameStart();
        // Clears the round-over flag in ProxyRoom as real play begins.
        ProxyRoom.Instance.ThisKofRoundOver = false;
        HudManager.Instance.OpenHud(HudType.HudBattleTest);
        CameraManager.Instance.CameraFollower.CanLateUpdate = true;
    }

    public override void LoadRoomResources()
    {
        base.LoadRoomResources();

        // Each effect is borrowed and handed straight back, so the pool has loaded it once before
        // the fight.
        GameObject chuXianFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Anim_ChuXian", true);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Anim_ChuXian", chuXianFx, true);

        GameObject smokeFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/Smoke", true);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/Smoke", smokeFx, true);

        GameObject wuDiBuffFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Buff_WuDi", true);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Buff_WuDi", wuDiBuffFx, true);

        GameObject xiaoShiFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_Anim_XiaoShi", true);
        PoolManager.Instance.ReturnResource(ResourceType.Fx + "/EF_Anim_XiaoShi", xiaoShiFx, true);
    }

    /// <summary>
    /// Returns the position of the character's id in the enumeration order of its user's pool. For
    /// example, ids 3, 7, 9 give index 1 for id 7. It returns −1 when the user has no pool entry or
    /// the pool is empty. If the id is absent from a non-empty pool, the loop ends with index equal
    /// to the pool size minus one.
    /// </summary>
    public int FindCharacterIndex(CharacterBase character)
    {
        int index = -1;
        if (CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            foreach (KeyValuePair<byte, CharacterBase> keyValue in CharacterPool[character.OneCharacterData.UserId])
            {
                index++;
                if (keyValue.Key == character.CharacterData.Id)
                    return index;
            }
        }

        return index;
    }

    public List<byte> GetAllCharacterIds(CharacterBase character)
    {
        List<byte> charIds = new List<byte>();
        if (CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            foreach (KeyValuePair<byte, CharacterBase> keyValue in CharacterPool[character.OneCharacterData.UserId])
            {
                charIds.Add(keyValue.Key);
            }
        }

        return charIds;
    }

    /// <summary>
    /// Finds the character id paired with userId in the start-battle message. If the user is not
    /// listed, charId stays 0 and that value is passed to GetCharacter.
    /// </summary>
    public CharacterBase GetCurFightCharacter(int userId)
    {
        if (ProxyRoom.Instance.RecStartBattle == null || ProxyRoom.Instance.RecStartBattle.UserIds == null)
        {
            return null;
        }

        byte charId = 0;
        for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
        {
            if (ProxyRoom.Instance.RecStartBattle.UserIds[i] == userId)
            {
                charId = ProxyRoom.Instance.RecStartBattle.CharIds[i];
                break;
            }
        }

        return CharacterManager.Instance.GetCharacter(userId, charId);
    }

    public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        SkillCompController skillCompController = attackCharacter.SkillCtrl.GetCompCtrlById(skillData.Id, compData.Id);
        if (skillCompController == null)
        {
            return 0;
        }

        int damage = 0;
        // The base is 50000 for normal skills and 420000 otherwise, varied by ±10%, then scaled by
        // PvpSkillDamageParam.
        if(attackCharacter.SkillCtrl.IsNormalSkill(skillData.Id))
        {
            damage = (int)((50000) * (1 + UnityEngine.Random.Range(-0.1f, 0.1f)) * skillData.PvpSkillDamageParam);
        }
        else
        {
            damage = (int)((420000) * (1 + UnityEngine.Random.Range(-0.1f, 0.1f)) * skillData.PvpSkillDamageParam);
        }

        // The damage is split across the skill's component count and the event count for this
        // component, using integer division. Example: a normal skill with no random change and a
        // param of 1 gives 50000. Counts of 2 and 5 reduce it to 5000, which is returned as −5000.
        // A zero count gives 0.
        if (attackCharacter.SkillCtrl.CompCounts[skillData.Id] != 0 &&
            attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id] != 0)
        {
            damage = damage / attackCharacter.SkillCtrl.CompCounts[skillData.Id] /
                     attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id];
        }
        else
        { 
            damage = 0;
        }
        // The sign is set by the param, not by the computed value: a negative param returns a
        // positive number, and any other param returns a negative one.
        if(skillData.PvpSkillDamageParam < 0)
        {
            damage = Mathf.Abs(damage);
        }
        else
        {
            damage = -Mathf.Abs(damage);
        }

        return damage;
    }

    public override int GetMaxHealth(CharacterBase character)
    {
        // Every character gets the same maximum health from static data, whatever its own stats.
        return (int)Common.GetStaticData(StaticDataEnum.JUEDOUCHANG_MAX_HEALTH);
    }

    public override void OnGetUp(CharacterBase character)
    {
        base.OnGetUp(character);

        if (character == null)
        {
            return;
        }

        if (character.IsBoss)
        {
            return;
        }

        // On getting up, a non-boss character gets 2.2 seconds of invincibility with no delay.
        BuffInvincibleParam invincibileParam = new BuffInvincibleParam();
        invincibileParam.DelayTime = 0;
        invincibileParam.BuffTime = 2.2f;
        // SEND characters ask the server to add the buff, and SINGLE characters add it locally.
        // Other communication types get no buff.
        if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            ReqAddBuff reqAddBuff = new ReqAddBuff();
            reqAddBuff.UserId = new int[] { character.OneCharacterData.UserId };
            reqAddBuff.CharacterId = new byte[] { character.CharacterData.Id };
            reqAddBuff.BuffType = (byte)BuffType.BuffInvincible;
            reqAddBuff.BuffParam = invincibileParam.ToString();
            reqAddBuff.SendMessage();
        }
        else if(character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            character.AddBuff (BuffType.BuffInvincible, invincibileParam, true);
        }
    }

    public override void OnShockWave(string offset, CharacterBase character)
    {
        // Screen shock waves play only for the local user's characters.
        if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
            base.OnShockWave(offset, character);
    }

    public override void OnBlurRadial(string offset, CharacterBase character)
    {
        // Radial blur plays only for the local user's characters.
        if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
            base.OnBlurRadial(offset, character);
    }
}
