/*
 * Tracks one skill button's cooldown. _curValue rises toward _maxValue, which comes from the fight
 * mode when there is one and from the skill data otherwise. UpdateDisplay turns the pair into a
 * rate and a cooldown flag, and notifies the button once each time the skill becomes usable.
 * Trigger and cooldown hooks are empty virtuals.
 */
using UnityEngine;
/// <summary>
/// 技能按钮的行为
/// </summary>
public class SkillBtnBehaviorBase
{
    protected float _rate;
    protected float _curValue;
    protected float _maxValue;
    protected bool _coolDown;
    /// <summary>
    /// While false, ChangeCurValue pins _curValue at 0.
    /// </summary>
    private bool _enable = true;
    protected BattleSkillBtn _managerUI;
    protected SkillData _skillData;
    public int RandomSeed;

    /// <summary>
    /// Set once readiness has been announced, and cleared when cooldown resumes. This stops the
    /// button from being notified every frame.
    /// </summary>
    private bool _notifyCoolDownFalse = false;

    public float CurValue{ get { return _curValue; }set { _curValue = value; } }
    public float MaxValue{ get { return _maxValue; } }
    public bool CoolDown{ get { return _coolDown; } }
    public BattleSkillBtn ManagerUI { get { return _managerUI; } }
    public SkillData SkillData { get { return _skillData; } }

    public void SetEnable(bool enable)
    {
        _enable = enable;
    }

    public virtual void Init(SkillData skillData, bool reset = false)
    {
        _skillData = skillData;
        if(FightManager.Instance.CurFightMode != null)
        {
            _maxValue = FightManager.Instance.CurFightMode.GetSkillDataCoolDown(skillData);
        }
        else
        {
            _maxValue = skillData.CoolDown;
        }

        _notifyCoolDownFalse = false;
		// Each Init draws a new seed in 0–9999.
		RandomSeed = UnityEngine.Random.Range (0, 10000);
    }

    public virtual void Update()
    {
    }

    public virtual void UpdateUI()
    {
        if(_managerUI == null)
        {
            return;
        }
    }

    public virtual void OnTriggerSkill()
    {

    }

    public virtual void TriggerSkillSuccess()
    {

    }

    public virtual void SetManagerUI(BattleSkillBtn managerUI)
    {
        _managerUI = managerUI;
    }

    public virtual void ChangeCurValue(float value)
    {
        if(!_enable)
        {
            _curValue = 0f;
            return;
        }
        // Values above _maxValue are capped, so 12 against 10 stores 10.
        _curValue = value;
        if(_curValue > _maxValue)
        {
            _curValue = _maxValue;
        }
    }

    public virtual void UpdateDisplay()
    {
        // A maximum of 0 counts as rate 1, meaning ready. Otherwise, 5 of 10 gives 0.5, so the
        // skill is still cooling down.
        if(_maxValue != 0f)
        {
            _rate = _curValue / _maxValue;
        }
        else
        {
            _rate = 1f;
        }

        if(_rate >= 1f)
        {
            _coolDown = false;
        }
        else
        {
            _coolDown = true;
        }

        if(!_coolDown)
        {
            if(!_notifyCoolDownFalse && _managerUI != null)
            {
                _notifyCoolDownFalse = true;
                _managerUI.NotifySkillCanUse();
            }
        }
        else
        {
            _notifyCoolDownFalse = false;
        }
    }

    public virtual void CoolDownOver()
    {
    }

}
