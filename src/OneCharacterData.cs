using UnityEngine;

/// <summary>
/// Everything one fighter is created from: its scene character row (a copy, so a fight may change
/// it), the owning user and the fight-time state.
/// </summary>
public class OneCharacterData
{
    public SceneCharacterData SceneCharacterData;
    public int UserId;
    public int UserLevel;
    public string NickName = string.Empty;
    public FightTeam FightTeam = FightTeam.TeamA;
    public MSG_COMMUCATION_TYPE CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
    public CharacterState CharacterState = CharacterState.Reaady;
    public Vector3 InitPos;
    public int CardStar;
    public int HealthBarCount = 1;
    public Vector3 SpawnMeasurementRate = Vector3.one;

    /// <summary>
    /// Takes the scene row of this character, type and level (level 1, then any row of the
    /// character when there is none); a character without rows gets a blank row.
    /// </summary>
    public OneCharacterData(int characterId, CharacterType characterType, int level)
    {
        UserLevel = level;
        SceneCharacterData data = DataManager.GetSceneCharacterData((byte)characterId, characterType, level);
        if (data == null)
        {
            data = DataManager.GetSceneCharacterData((byte)characterId, characterType, 1);
        }
        if (data == null)
        {
            foreach (SceneCharacterData row in DataManager.SceneCharacterData.Objects)
            {
                if (row.CharacterId == characterId)
                {
                    data = row;
                    break;
                }
            }
        }
        if (data != null)
        {
            SceneCharacterData = data.Clone();
        }
        else
        {
            SceneCharacterData = new SceneCharacterData();
            SceneCharacterData.CharacterId = (byte)characterId;
            SceneCharacterData.Level = level;
            SceneCharacterData.ScaleFactor = 1;
        }
        SceneCharacterData.CharacterType = characterType;
    }
}
