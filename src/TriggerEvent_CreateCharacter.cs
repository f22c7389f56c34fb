/*
 * Spawns a fighting character from a "characterId;x;y" parameter string. The position can be
 * replaced by the nearest character or by the caster's position, and the spawn copies some of the
 * caster's data.
 */
using UnityEngine;

public class TriggerEvent_CreateCharacter : TriggerEventBase
{
    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Trigger(string paramStr)
    {
        base.Trigger(paramStr);
        // Fewer than three fields ends the event without spawning.
        if (_paramStrs == null || _paramStrs.Length < 3)
        {
            End();
            return;
        }
        int characterId = int.Parse(_paramStrs[0]);
        // Invariant culture makes '.' the decimal point whatever the system locale is.
        float posX = float.Parse(_paramStrs[1], System.Globalization.CultureInfo.InvariantCulture);
        float posY = float.Parse(_paramStrs[2], System.Globalization.CultureInfo.InvariantCulture);
        Vector3 pos = new Vector3(posX, posY, 0);

        //特殊逻辑
        //特殊位置逻辑
        if ((int)posX == -99)//最近的敌人
        {
            CharacterBase nearestEnemy = CharacterManager.Instance.GetNearestCharacter(_character, false);
            if (nearestEnemy != null)
            {
                pos = nearestEnemy.GetPosition3D();
            }
        }
        else if ((int)posX == -999)//施法者的位置
        {
            pos = _character.GetPosition3D();
        }

        SceneCharacterData data = DataManager.SceneCharacterData.GetObject(characterId, true);
        if (data == null)
        {
            End();
            Debug.LogError("没有找到SceneCharacterData");
            return;
        }
        OneCharacterData oneCharacterData = new OneCharacterData(data.CharacterId,data.CharacterType, data.Level);
        oneCharacterData.SceneCharacterData = data;
        // Mixes in the caster id, the scene data Id and the current event index. For example,
        // caster 5, scene Id 20 and index 1 give 5 + 1000 + 20 + 1 = 1026.
        oneCharacterData.UserId = _character.OneCharacterData.UserId + 1000 + oneCharacterData.SceneCharacterData.Id + _character.SkillCtrl.CurSkillEventIndex;
        oneCharacterData.NickName = data.Name;
        oneCharacterData.UserLevel = data.Level;
        oneCharacterData.InitPos = pos;
        oneCharacterData.CharacterState = CharacterState.Fighting;
        oneCharacterData.SpawnMeasurementRate = _character.OneCharacterData.SpawnMeasurementRate;
        oneCharacterData.HealthBarCount = _character.OneCharacterData.HealthBarCount;
        bool preCheckEffectName = false;
        CharacterManager.Instance.CreateCharacter(oneCharacterData, preCheckEffectName, 0, 0, 0, null, false, true);
        End();
    }

    public override void End()
    {
        base.End();
    }
}
