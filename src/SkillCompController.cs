/*
 * Drives one segment of a skill. Init loads the segment data by id, creates its transition
 * behavior through the factory and parses its camera shake settings. Trigger starts the segment
 * once until End, advancing the skill's event index and triggering the transition behavior. Update
 * forwards frames to the transition behavior only while started, and End stops the segment and
 * ends the transition behavior if it is in use. The AttackHit setter reports the first hit between
 * resets to the skill controller.
 */
using UnityEngine;

public class SkillCompController
{
    private SkillCompData _data;
    private SkillController _skillCtrl;
    private SkillData _skillData;
    /// <summary>
    /// Created by the factory in Init; Update and End check it for null before use.
    /// </summary>
    protected TransBehaviorBase _transBheavior;
    private CameraShakeInfo _cameraShakeInfo;
    private CameraShake2Info _cameraShake2Info;
    /// <summary>
    /// Guards Trigger against re-entry and gates Update; only End clears it.
    /// </summary>
    private bool _start;
    private bool _attackHit;

    public SkillCompData Data
    {
        get
        {
            return _data;
        }
    }

    public SkillController SkillCtrl
    {
        get
        {
            return _skillCtrl;
        }
    }

    public SkillData SkillData
    {
        get
        {
            return _skillData;
        }
    }

    public TransBehaviorBase TransBheavior
    {
        get
        {
            return _transBheavior;
        }
    }

    public CameraShakeInfo CameraShakeInfo
    {
        get
        {
            return _cameraShakeInfo;
        }
        set
        {
            _cameraShakeInfo = value;
        }
    }

    public CameraShake2Info cameraShake2Info
    {
        get
        {
            return _cameraShake2Info;
        }
        set
        {
            _cameraShake2Info = value;
        }
    }

    public bool Start
    {
        get
        {
            return _start;
        }
    }

    /// <summary>
    /// Trigger and End set this to false, so OnHitSuccess runs at most once between resets, however
    /// many times true is assigned.
    /// </summary>
    public bool AttackHit
    {
        get
        {
            return _attackHit;
        }
        set
        { 
            if (!_attackHit && value)
            {   // 只有false变为true，进行攻击回调
                SkillCtrl.OnHitSuccess();
            }
            _attackHit = value;
        }
    }

    public void Init(SkillController skillCtrl, SkillData skillData, int compId)
    {
        _skillCtrl = skillCtrl;
        _skillData = skillData;
        _data = DataManager.SkillCompData.GetObject(compId);

        _transBheavior = TransBehaviorFactory.CreateTransBehavior((TransBehaviorType)_data.TransChangeType, this);

        // Both are replaced at once by InitCameraShakeInfo, which leaves only one of them
        // non-null.
        _cameraShakeInfo = new CameraShakeInfo();
        _cameraShake2Info = new CameraShake2Info();
        InitCameraShakeInfo();

        _start = false;
        // Assigning false never calls OnHitSuccess; it only resets the flag.
        AttackHit = false;
    }

    public void InitCameraShakeInfo()
    {
        // Type 1 selects the first shake format; any other value is parsed as the second format.
        if (Data.CameraShakeType == 1)
        {
            _cameraShakeInfo = new CameraShakeInfo();
            _cameraShakeInfo.Parse(Data.CameraShakeParam);
            _cameraShake2Info = null;
        }
        else
        {
            _cameraShake2Info = new CameraShake2Info();
            _cameraShake2Info.Parse(Data.CameraShakeParam);
            _cameraShakeInfo = null;
        }
    }

    /// <summary>
    /// Uses whichever shake configuration is non-null and passes youxianLv through unchanged,
    /// defaulting to 1.
    /// </summary>
    public void TriggerCameraShake(int youxianLv = 1)
    {
        if (_cameraShakeInfo != null)
        {
            CameraManager.Instance.ShakeScreen(_cameraShakeInfo.AmplitudeX, _cameraShakeInfo.AmplitudeY, _cameraShakeInfo.Duration, _cameraShakeInfo.Times, _cameraShakeInfo.Damp, youxianLv);
        }
        else if (_cameraShake2Info != null)
        {
            CameraManager.Instance.ShakeScreen2(_cameraShake2Info.amplitudeX, _cameraShake2Info.amplitudeY, _cameraShake2Info.duration, _cameraShake2Info.times, _cameraShake2Info.isFixed, _cameraShake2Info.shakeType, youxianLv);
        }
    }

    public void Trigger()
    {
        // A repeated Trigger while started is ignored, so CurSkillEventIndex advances once per
        // activation.
        if (_start)
        {
            return;
        }

        _skillCtrl.CurSkillEventIndex++;

        _start = true;
        AttackHit = false;

        _transBheavior.Trigger();
    }

    public void Update()
    {
        if (!_start)
        {
            return;
        }

        if (_transBheavior != null)
        {
            _transBheavior.Update();
        }
    }

    public void End()
    {
        _start = false;
        AttackHit = false;

        // The in-use check avoids ending a transition behavior that has already ended itself.
        if (_transBheavior != null && _transBheavior.Using)
        {
            _transBheavior.End();
        }
    }

    /// <summary>
    /// The position is looked up by the skill controller from this instance.
    /// </summary>
    public int GetSkillCompIndex()
    {
        return _skillCtrl.GetSkillCompIndex(this);
    }

    /// <summary>
    /// Asks the skill controller whether the owning skill's id is a normal skill.
    /// </summary>
    public bool IsNormalSkillComp()
    {
        return _skillCtrl.IsNormalSkill(_skillData.Id);
    }
}
