using UnityEngine;

/// <summary>
/// The run of one skill component: triggered by its SkillCompController, it starts the
/// component's attack behaviour (Data.AttackBehaviorType), ticks it and ends it. The attack
/// behaviour ends the run in turn when it is done.
/// </summary>
public class TransBehaviorBase
{
    protected SkillCompController _skillCompCtrl;
    protected AttackBehaviorBase _attackBehavior;
    protected bool _using;

    public SkillCompController SkillCompCtrl
    {
        get { return _skillCompCtrl; }
    }

    public AttackBehaviorBase AttackBehavior
    {
        get { return _attackBehavior; }
    }

    public bool Using
    {
        get { return _using; }
    }

    public virtual void Init(SkillCompController skillCompCtrl)
    {
        _skillCompCtrl = skillCompCtrl;
        _using = false;
        _attackBehavior = AttackBehaviorFactory.CreateAttackBehavior((AttackBehaviorType)skillCompCtrl.Data.AttackBehaviorType, this);
    }

    public virtual void Trigger()
    {
        _using = true;
        if (_attackBehavior != null)
        {
            _attackBehavior.Trigger();
        }
    }

    public virtual void Update()
    {
        if (_using && _attackBehavior != null && _attackBehavior.Using)
        {
            _attackBehavior.Update();
        }
    }

    public virtual void End()
    {
        // Cleared first: the attack behaviour's End calls back here only while this is in use.
        _using = false;
        if (_attackBehavior != null && _attackBehavior.Using)
        {
            _attackBehavior.End();
        }
    }
}
