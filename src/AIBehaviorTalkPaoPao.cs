/*
 * Shows a speech bubble over the character when triggered. The bubble uses either the configured
 * text or, with AutoTalk, a duration and text from the character's spawner data. The behaviour
 * then ends on the next Update not blocked by a hit behaviour.
 */
using UnityEngine;

public class AIBehaviorTalkPaoPao : AIBehaviorBase
{

    AIBehaviorParamTalkPaoPao _paramP;
    Vector3 _dir;
    CharacterBase _target;
    float _moveTime;
    /// <summary>
    /// Set by the first accepted Trigger and reset by neither Init nor Trigger. With OnlyOnce, this
    /// blocks every later bubble from this instance.
    /// </summary>
    private bool _first;

    public override void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        base.Init(worldGoods, aiStateData, manager);
        _paramP = _stateParam as AIBehaviorParamTalkPaoPao;
    }

    public override bool Trigger(Callback endCallback = null)
    {
        if (base.Trigger(endCallback))
        {
            _paramP = _stateParam as AIBehaviorParamTalkPaoPao;
            // Equivalent to !OnlyOnce || !_first. The bubble shows unless OnlyOnce is set and
            // Trigger has already been accepted once.
            if ((_paramP.OnlyOnce && !_first) || !_paramP.OnlyOnce)
            {
                if (!_paramP.AutoTalk)
                {
                    _character.CharacterUIController.TriggerTalkPaoPao(_paramP.TalkContent, _paramP.Duration, _paramP.Scale, _paramP.Audio);
                }
                else
                {
                    if (_character.LevelSpawner != null && !string.IsNullOrEmpty(_character.LevelSpawner.Data.Talk1))
                    {
                        // Talk1 is read as "duration|text", so "2.5|Hello" shows "Hello" for 2.5.
                        // With fewer than two parts, no bubble is shown.
                        string[] strs = Util.GetStringArrayFromString(_character.LevelSpawner.Data.Talk1, '|');
                        if (strs != null && strs.Length >= 2)
                        {
                            _character.CharacterUIController.TriggerTalkPaoPao(strs[1], float.Parse(strs[0], System.Globalization.CultureInfo.InvariantCulture), _paramP.Scale, _paramP.Audio);
                        }
                    }
                }
            }
            _first = true;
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

        if (_character.CurHitBehavior != null)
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
