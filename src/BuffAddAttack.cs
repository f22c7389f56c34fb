/*
 * Raises a character's attack by a percentage while the buff lasts. Trigger saves the current
 * attack and writes the boosted value, and End writes the saved value back.
 */
using UnityEngine;
using DG.Tweening;


public class BuffAddAttack : BuffBase
{
    private int _oldAttack;
    private BuffAddAttackParam _paramB;
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddAttack;
        _paramB = buffParam as BuffAddAttackParam;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Trigger()
    {
        // The cast truncates: attack 200 with AddAttackRate 15 gives (int)(200 * 1.15) = 230.
        _oldAttack = _character.CharacterUnit.Attack;
        //增加某个百分比 目前使用 修改属性 buff走起 
        _character.CharacterUnit.Attack = (int)(_oldAttack * (1 + _paramB.AddAttackRate / 100f));
        base.Trigger();
    }

    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }

    public override void Update()
    {
        base.Update();
        if (!_using)
        {
            return;
        }
    }

    public override void End()
    {
        // Restores the value saved in Trigger, so Trigger must have run first.
        _character.CharacterUnit.Attack = _oldAttack;
        base.End();
    }
}
