using UnityEngine;
using DG.Tweening;
using Broadcast;

#if false // kept out of the build: BaTiBrokerStateType.cs holds the built copy
public enum BaTiBrokerStateType
{
    None,
    Create,
    Creating,
    StartUse,
    Using,
    StartVertigo,
    Vertigoing,
    StartDisappear,
    Disappearing,
}
#endif

/// <summary>
/// Super-armor (BaTi) gauge state machine, advanced once per Update. The path is Create, then
/// Creating for 1s, then Using. When the gauge reaches 0 it goes to StartVertigo, then Vertigoing
/// for 3s, then StartDisappear, then Disappearing for 10s, and then back to Create.
/// </summary>
public class BaTiBrokerController
{
    private BaTiBrokerStateType _stateType = BaTiBrokerStateType.None;
    public BaTiBrokerStateType StateType
    {
        get
        {
            return _stateType;
        }
    }

    private float _curBaTiBrokerValue = 0;
    
    public float CurBaTiBrokerValue
    {
        get
        {
            return _curBaTiBrokerValue;
        }
    }

    private float _timing = 0;

    private CharacterBase _character;
    private float _maxBaTiBrokerValue = 0;
    public float MaxBaTiBrokerValue
    {
        get
        {
            return _maxBaTiBrokerValue;
        }
    }

    private float _damageTiming = 0;

    public bool BaTiPlayer = false;

    public void Init(CharacterBase character)
    {
        _character = character;
        _stateType = BaTiBrokerStateType.None;
        _timing = 0;
        _damageTiming = 0;
        _damageLongToRecover = false;
        BaTiPlayer = false;
    }

    public void CreateBaTi()
    {
        _stateType = BaTiBrokerStateType.Create;
        BaTiPlayer = true;
    }

    private CameraFilterPack_Distortion_ShockWave _cameraShockWave;
    private int _index;
    private Vector3 _waveTemp;

    public void Update()
    {
        if (_stateType == BaTiBrokerStateType.None)
        {
            return;
        }
        // The timers are frozen while the character is dying.
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        _timing += Time.deltaTime;
        // The no-damage timer does not run while the shield is down.
        if (_stateType != BaTiBrokerStateType.StartDisappear && _stateType != BaTiBrokerStateType.Disappearing)
        {
            _damageTiming += Time.deltaTime;
        }
        if (_stateType == BaTiBrokerStateType.Create)
        {
            // The gauge holds 30% of max health. For example, 1000 HP gives a gauge of 300.
            _maxBaTiBrokerValue = _character.CharacterUnit.MaxHealth * 0.3f;
            _curBaTiBrokerValue = _maxBaTiBrokerValue;
            //霸体
            BuffBaTiParam buffBaTiParam = new BuffBaTiParam();
            buffBaTiParam.DelayTime = 0;
            // The buff duration is effectively unlimited. The buff ends when the gauge breaks or
            // the character dies.
            buffBaTiParam.BuffTime = 999999;
            _character.AddBuff(BuffType.BuffBaTi, buffBaTiParam, true, 2); 
            
            Common.CreateCharacterFx("HuiDun", _character, Vector3.zero, Vector3.zero, true);

            _stateType = BaTiBrokerStateType.Creating;
            _timing = 0;
            _damageTiming = 0;
            _damageLongToRecover = false;
            string x1 = "-0.05;0.04;0.08;1;True;2";
            CameraShake2Info cameraShake2Info = new CameraShake2Info();
            cameraShake2Info.Parse(x1);
            CameraManager.Instance.ShakeScreen2(cameraShake2Info.amplitudeX, cameraShake2Info.amplitudeY, cameraShake2Info.duration, cameraShake2Info.times, cameraShake2Info.isFixed, cameraShake2Info.shakeType);
        }
        else if (_stateType == BaTiBrokerStateType.Creating)
        {
            Creating();
        }
        else if (_stateType == BaTiBrokerStateType.StartUse)
        {
            _stateType = BaTiBrokerStateType.Using;
            _timing = 0;
            _damageTiming = 0;
            _damageLongToRecover = false;
        }
        else if (_stateType == BaTiBrokerStateType.Using)
        {
            Using();
        }
        else if (_stateType == BaTiBrokerStateType.StartVertigo)
        {
            _stateType = BaTiBrokerStateType.Vertigoing;

            // On a break, time slows to 0.4 and a shock wave is centred on the character in
            // normalized screen coordinates. The wave runs only if it is not already active and
            // the pre-filters are on. It turns off after 0.7s, and any earlier timer is cancelled
            // first.
            GameRunningData.Instance.SetTimeScale(0.4f, 0.1f);
            //晕炸
            Common.CreateCharacterFx("PoDun", _character, Vector3.zero, Vector3.zero, true);
            AudioManager.PlaySound("Sounds/Heros/Break", 0.1f);

            _waveTemp = CameraManager.Instance.Camera.WorldToScreenPoint(_character.transform.position);
            if (_cameraShockWave == null)
            {
                _cameraShockWave = CameraManager.Instance.DistortionShockWave;
            }
            if (_cameraShockWave != null)
            {
                if (!_cameraShockWave.enabled && CameraManager.Instance.PreFilters.enabled)
                {
                    _cameraShockWave.PosX = _waveTemp.x / CameraManager.Instance.Camera.pixelWidth;
                    _cameraShockWave.PosY = _waveTemp.y / CameraManager.Instance.Camera.pixelHeight;
                    _cameraShockWave.Speed = 0.7f;
                    _cameraShockWave.OnValidate();
                    _cameraShockWave.enabled = true;
                    _cameraShockWave.TimeX = 0f;
                    GameRunningData.Instance.RemoveTimer(_index);
                    _index = GameRunningData.Instance.Timer(0.7f, SetCameraFilterCallback);
                }
            }
            

            BuffBase buffBatiShuntui = _character.GetBuff(BuffType.BuffBaTi);
            if (buffBatiShuntui != null)
            {
                buffBatiShuntui.End();
            }

            string x1 = "-0.05;0.04;0.08;1;True;2";
            CameraShake2Info cameraShake2Info = new CameraShake2Info();
            cameraShake2Info.Parse(x1);
            CameraManager.Instance.ShakeScreen2(cameraShake2Info.amplitudeX, cameraShake2Info.amplitudeY, cameraShake2Info.duration, cameraShake2Info.times, cameraShake2Info.isFixed, cameraShake2Info.shakeType);

            BuffVertigoParam buffVertigoParam = new BuffVertigoParam();
            buffVertigoParam.DelayTime = 0;
            buffVertigoParam.BuffTime = 999999;
            _character.AddBuff(BuffType.BuffVertigo, buffVertigoParam, true, 2);

            _stateType = BaTiBrokerStateType.Vertigoing;
            BroadcastMsg.Instance.Broadcast(MSG_FIGHT.BATI_VERTIGO.ToString());
            _timing = 0;
        }
        else if (_stateType == BaTiBrokerStateType.Vertigoing)
        {
            Vertigoing();
        }
        else if (_stateType == BaTiBrokerStateType.StartDisappear)
        {
            BuffBase buffXuanyun = _character.GetBuff(BuffType.BuffVertigo);
            if (buffXuanyun != null)
            {
                buffXuanyun.End();
            }

            _stateType = BaTiBrokerStateType.Disappearing;
            _timing = 0;
        }
        else if (_stateType == BaTiBrokerStateType.Disappearing)
        {
            Disappearing();
        }
        CommonLogic();
    }

    private void SetCameraFilterCallback()
    {
        _cameraShockWave.enabled = false;
    }

    public void Creating()
    {
        if (_timing >= 1)
        {
            _stateType = BaTiBrokerStateType.StartUse;
        }
    }
    public void Using()
    {
    }

    public void Disappearing()
    {
        if (_timing >= 10f)
        {
            CreateBaTi();
        }
    }
    public void Vertigoing()
    {
        if (_timing >= 3)
        {
            _stateType = BaTiBrokerStateType.StartDisappear;
        }
    }

    /// <summary>
    /// After 5s with no damage, the gauge begins to regenerate. The flag ensures this happens once
    /// per quiet spell.
    /// </summary>
    public void CommonLogic()
    {
        if (_damageTiming >= 5f && !_damageLongToRecover)
        {
            TriggerRecoverWhenDamageLong();
        }
    }

    private DG.Tweening.Tweener _recoverTweener;
    private float _recoverSpeed = 0.1f;  //每秒回血速度，百分比，
    private bool _damageLongToRecover = false;
    
    /// <summary>
    /// Refills at 10% of max per second. For example, with max 300 and current 150, time = 150 / 30
    /// = 5s. Any running refill is killed before a new one starts.
    /// </summary>
    public void TriggerRecoverWhenDamageLong()
    {
        _damageLongToRecover = true;
        _damageTiming = 0f;
        float time = (_maxBaTiBrokerValue - _curBaTiBrokerValue) / (_maxBaTiBrokerValue * _recoverSpeed);
        _recoverTweener.Kill();
        _recoverTweener = DOTween.To(ChangeCurValue, _curBaTiBrokerValue,
                _maxBaTiBrokerValue, time).SetEase(Ease.Linear).OnUpdate(UpdateRecoverDisplay);
    }

    public void ChangeCurValue(float value)
    {
        _curBaTiBrokerValue = value;
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            _curBaTiBrokerValue = 0;
        }
    }

    public void UpdateRecoverDisplay()
    {
        
    }

    public void UpdateUI()
    {
    }
    /// <summary>
    /// Damage is added to the gauge, so callers are expected to pass negative values. The result is
    /// clamped to [0, max], and hitting 0 triggers the break. Any damage in any active state resets
    /// the no-damage timer.
    /// </summary>
    public void OnDamage(int damageValue)
    {
        if (_stateType == BaTiBrokerStateType.None)
        {
            return;
        }
        if (_stateType == BaTiBrokerStateType.Using)
        {
            //霸体量
            _curBaTiBrokerValue += damageValue;
            if (_curBaTiBrokerValue > _maxBaTiBrokerValue)
            {
                _curBaTiBrokerValue = _maxBaTiBrokerValue;
            }
            if (_curBaTiBrokerValue < 0)
            {
                _curBaTiBrokerValue = 0;
            }

            if (_curBaTiBrokerValue <= 0)
            {
                _stateType = BaTiBrokerStateType.StartVertigo;
            }
            _recoverTweener.Kill();
        }

        _damageTiming = 0f;
        _damageLongToRecover = false;
        UpdateUI();
    }

    public void OnDie()
    {
        BuffBase buffBatiShuntui = _character.GetBuff(BuffType.BuffBaTi);
        if (buffBatiShuntui != null)
        {
            buffBatiShuntui.End();
        }

        _stateType = BaTiBrokerStateType.None;

        // Resets the slow-motion set on a break, in case death happens during it.
        Time.timeScale = 1;
    }
}
