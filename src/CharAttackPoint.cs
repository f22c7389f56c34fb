/*
 * Selects characters that are in the fighting state, match the owner's target type and lie within
 * range of the owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharAttackPoint : MonoBehaviour 
{
    private CharAttackPointController _manager;

    /// <summary>
    /// Must be called before GetHitCharacters, which reads the owner character through the manager.
    /// </summary>
    public void Init(CharAttackPointController manager)
    {
        _manager = manager;
    }

    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters, EffectTargetType effectTargetType)
    {
        List<CharacterBase> result = new List<CharacterBase>();
        foreach (List<CharacterBase> cs in characters.Values)
        {
            for (int i = 0; i < cs.Count; i++)
            {
                if (cs[i].OneCharacterData.CharacterState != CharacterState.Fighting)
                {
                    continue;
                }
                if (Common.IncludeCharacterType(effectTargetType, _manager.Character.OneCharacterData.SceneCharacterData.CharacterType, cs[i].OneCharacterData.SceneCharacterData.CharacterType))
                {
                    //横的距离
                    float distanceX = Mathf.Abs(_manager.Character.transform.position.z - cs[i].transform.position.z);
                    //纵的距离
                    float distanceY = Vector2.Distance(_manager.Character.GetMiddlePosition2D(), cs[i].GetMiddlePosition2D());
                    // Range 0 means no limit. Otherwise the z gap must not exceed
                    // Common.CharacterDefaultZ, and the 2D distance between middle positions must
                    // not exceed range / 100; range 250, for example, allows 2.5 units.
                    if (range != 0 && (distanceX > Common.CharacterDefaultZ || distanceY > range / 100f))
                    {
                        continue;
                    }
                    result.Add(cs[i]);
                }
            }
        }
        return result;
    }
}
