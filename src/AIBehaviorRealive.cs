/*
 * When triggered, looks up one character from the Id parameter and revives it. It then ends on the
 * next Update and stops its own character's movement unless the end is forced.
 */
using UnityEngine;

public class AIBehaviorRealive : AIBehaviorBase
{
    AIBehaviorParamRealive _paramP;
    string[] _strs;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamRealive;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamRealive;
            // The Id is split on '_' into two integers for GetCharacter, so "3_7" calls
            // GetCharacter(3, 7). An Id with fewer than two parts, or no matching character,
            // revives nothing but still returns true.
            _strs = Util.GetStringArrayFromString(_paramP.Id, '_');
            if(_strs != null && _strs.Length >= 2)
            {
                CharacterBase character = CharacterManager.Instance.GetCharacter(int.Parse(_strs[0]), int.Parse(_strs[1]));
                if(character != null)
                {
                    character.Realive();
                }
            }
            return true;
        }

        return false;
    }

    public override void Update()
    {
        base.Update();

        if (!Using)
        {
            return;
        }

        End(false);
    }

    public override void End(bool forceNotJudge = false)
    {
        if (!forceNotJudge)
        {
            _character.MoveCtrl.ChangeMoveState(MoveState.EndMove);
        }

        base.End(forceNotJudge);
    }
}
