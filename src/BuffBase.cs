/*
 * Runs the lifecycle shared by the buff classes. Init binds a character and parameters, and Start
 * arms the buff. Trigger applies it, at once or after a delay. Update counts first the delay and
 * then the duration, once per frame, and End tears the buff down and removes it from the character
 * by type. Subclasses override Trigger and End to apply and undo their effect before calling the
 * base versions. _trigger, _using and _end track the current phase.
 */
using UnityEngine;

public class BuffBase
{
    protected float _timing = 0f;
    protected BuffType _buffType;
    protected BuffParamBase _buffParam;
    protected CharacterBase _character;
    protected bool _using = false;
    /// <summary>
    /// _end starts true, so Update does nothing until Start clears it.
    /// </summary>
    protected bool _end = true;
    protected bool _needPlayFx = false;
    protected FxBase _fx;
    protected string _fxName;
    protected int _level = 0;
    protected float _delayTime = 0;
    private bool _trigger = false;

    public BuffBase()
    {
    }
    public BuffType BuffType
    {
        get { return _buffType; }
    }
    public bool IsEnd
    {
        get { return _end; }
    }

    public bool Using
    {
        get { return _using; }
    }

    public int Level
    {
        get { return _level; }
    }

    public virtual void Init(CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        _character = character;
        _buffParam = buffParam;
        _trigger = false;
        _timing = 0f;
        _using = false;
        _level = level;
        // A negative DelayTime is read as a level, not a delay, and overrides the level argument:
        // DelayTime -3 gives level 3 with no delay.
        if (_buffParam != null && _buffParam.DelayTime < 0f)
        {
            this._level = -(int)_buffParam.DelayTime;
            this._delayTime = 0f;
        }
        else if (_buffParam != null)
        {
            this._delayTime = _buffParam.DelayTime;
        }
        else
        {
            this._delayTime = 0f;
        }
    }

    public virtual void Start(bool needPlayFx)
    {
        _trigger = false;
        _needPlayFx = needPlayFx;
        _timing = 0f;
        _using = false;
        _end = false;
        // With no delay the buff is applied here. Otherwise Update triggers it once _timing
        // reaches _delayTime.
        if (_delayTime == 0f)
        {
            _timing = 0f;
            _trigger = true;
            Trigger();
        }
    }

    public virtual void Trigger()
    {
        if (!string.IsNullOrEmpty(_fxName) && _needPlayFx)
        {
            if (Common.ThisBuffInMiddlePosition.Contains(_buffType))
            {
                CreateBuffEffect(_fxName, _character.GetMiddlePosition(), false);
            }
            else
            {
                CreateBuffEffect(_fxName, Vector3.zero);
            }
            _character.CharacterUIController.PlayBuffFont(_buffType);
        }
        _using = true;
        _timing = 0f;
        // A zero BuffTime makes the buff one-shot: it is applied and ended within the same call.
        if (_buffParam.BuffTime == 0f)
        {
            _using = true;
            End();
        }
    }

    public bool Isrigger
    {
        get { return _trigger; }
    }

    public virtual void Update()
    {
        if (_end)
        {
            return;
        }
        if (!_trigger)
        {
            _timing += Time.deltaTime;
            // Once the delay has elapsed, the timer restarts so that the duration is counted from
            // the trigger.
            if (_timing >= _delayTime)
            {
                Trigger();
                _timing = 0f;
                _trigger = true;
            }
        }
        if (!_using)
        {
            return;
        }
        _timing += Time.deltaTime;
        if (_timing >= _buffParam.BuffTime)
        {
            End();
        }
        // The buff also ends early once its character is dying.
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            End();
        }
    }

    public virtual void End()
    {
        if (_fx != null)
        {
            _fx.Return();
        }
        _end = true;
        _trigger = false;
        _timing = 0f;
        _using = false;
        if (_character != null)
        {
            _character.RemoveBuff(this.BuffType);
        }
    }

    public virtual void CreateBuffEffect(string buffName, Vector3 pos, bool localPos=true)
    {
        // Any earlier effect is returned first, so the buff never holds more than one effect.
        if (_fx != null)
        {
            _fx.Return();
        }
        _fx = Common.CreateCharacterFx(buffName, _character, pos, Vector3.zero, localPos);
    }
}
