/*
 * Runs the attack part of one skill segment and is the base for every concrete attack style. Init
 * binds it to a transition behavior and resolves the attacking character through that behavior's
 * segment and skill controller. Trigger marks it in use, may put a configured buff on the
 * attacker, and may fire a scene trigger event tied to this segment id. Subclasses call
 * base.Trigger first, then do their hit logic, and finish with End, which also ends the transition
 * behavior if it is still in use.
 */
using UnityEngine;

public class AttackBehaviorBase
{
    protected TransBehaviorBase _tranBehavior;
    protected CharacterBase _character;

    /// <summary>
    /// True from Trigger until End; subclasses check it in Update to decide whether per-frame hit
    /// logic still runs.
    /// </summary>
    protected bool _using;
    public bool Using
    {
        get
        {
            return _using;
        }
    }

    public TransBehaviorBase TranBehavior
    {
        get
        {
            return _tranBehavior;
        }
    }
    /// <summary>
    /// Must run before Trigger, because Trigger and every subclass read _tranBehavior and
    /// _character; the factory calls it right after construction.
    /// </summary>
    public virtual void Init(TransBehaviorBase transBehavior)
    {
        _using = false;
        _tranBehavior = transBehavior;
        _character = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
    }

    public virtual void Trigger()
    {
        _using = true;

        // A BuffType1 of 0 means the segment carries no buff.
        if (_tranBehavior.SkillCompCtrl.Data.BuffType1 != 0)
        {
            // Only effect types 2 and 4 are applied here, and the buff goes on the attacking
            // character itself, not on a target.
            if (_tranBehavior.SkillCompCtrl.Data.BuffEffectType1 == 2 || _tranBehavior.SkillCompCtrl.Data.BuffEffectType1 == 4)
            {
                BuffParamBase param = BuffFactory.Instance.CreateBuffParam((BuffType)_tranBehavior.SkillCompCtrl.Data.BuffType1, _tranBehavior.SkillCompCtrl.Data.BuffParam1);
                
                string buffParam = _tranBehavior.SkillCompCtrl.Data.BuffParam1;

                // A skill flagged IsWuGong with a non-zero buff time gets the equipped entry's
                // UpgradeBuffAdd added to it; for example BuffTime 3 and UpgradeBuffAdd 2 gives 5.
                // With no equipped entry the time is unchanged.
                if (param.BuffTime != 0 && _tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData != null && _tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.IsWuGong)
                {
                    WuGongData wg = ProxyUser.Instance.GetEquipedWuGongDataBySkillId(_tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.Id);
                    int wgLv = 1;
                    if (wg != null)
                    {
                        wgLv = ProxyUser.Instance.RecLogin.UserInfo.WuGong[wg.Id];
                        param.BuffTime += wg.UpgradeBuffAdd;
                    }
                }
                
                // A buff time of 0 after that adjustment means no buff is added.
                if (param.BuffTime != 0)
                {
                    _character.AddBuff((BuffType)_tranBehavior.SkillCompCtrl.Data.BuffType1, param);
                }
            }
        }

        // 此技能片段会附带触发事件
        if (!string.IsNullOrEmpty(_character.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp))
        {
            // Expected as "segmentId|eventType|eventParam"; fewer than three parts does nothing,
            // and int.Parse throws if either of the first two fields is not an integer.
            string[] evenParams = Util.GetStringArrayFromString(_character.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp, '|');
            if (evenParams != null && evenParams.Length >= 3)
            {
                if (int.Parse(evenParams[0]) == _tranBehavior.SkillCompCtrl.Data.Id)
                {
                    TriggerEventBase triggerEvent = TriggerEventFactory.CreateTriggerEvent((TriggerEventType)(int.Parse(evenParams[1])), _character);
                    triggerEvent.Trigger(evenParams[2]);
                }
            }
        }
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Ends the transition behavior only while it reports Using, so an End reached from both this
    /// class and the segment controller does not end it twice.
    /// </summary>
    public virtual void End()
    {
        _using = false;
        if (_tranBehavior.Using)
        {
            _tranBehavior.End();
        }
    }
}
