/*
 * Stuns the defender on a successful base trigger by adding a BuffVertigo built from parameter 2,
 * then ends. With fewer than three parameters it logs an error and returns false without any buff.
 */
using UnityEngine;

/*  由自己攻击触发
    格式：passiveskillvertigo;眩晕几率;触发比率%;眩晕时间

    被动技能 眩晕
*/
public class PassiveSkillVertigo : PassiveSkillAttack
{
    public PassiveSkillVertigo()
    {   
    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Vertigo;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage))
        {
            return false;
        }

        if (_params.Length <= 2)
        {
            Debug.LogError("参数错误");
            return false;
        }

        BuffParamBase param = BuffFactory.Instance.CreateBuffParam(BuffType.BuffVertigo, _params[2]);
        // The buff goes on the defender, not on the attacking character.
        defenceCharacter.AddBuff(BuffType.BuffVertigo, param, true, 2);

        _using = true;
        End();

        return true;
    }
}
