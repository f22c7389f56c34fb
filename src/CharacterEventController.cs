/*
 * Receives event calls and forwards them to the bound character's skill controller, movement
 * controller, audio and the current fight mode. Init must be called first; most handlers return
 * quietly when the character or its skill controller is missing, but OnStartFreeMove and
 * OnEndFreeMove use the character directly. OnSkillCompEvent stores the chosen skill component,
 * which is read through SkillCompCtrl, and both Init and OnEndSkill clear it.
 */
using UnityEngine;

/// <summary>
/// 角色事件控制器
/// </summary>
public class CharacterEventController : MonoBehaviour
{
    private CharacterBase _character;//绑定的角色

    private CameraShakeInfo _cameraShakeInfo;
    private CameraShake2Info _cameraShake2Info;

    private Vector3 _waveTemp;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CharacterBase character)
    {
        this._character = character;
        // The shake info objects are created once and kept across later Init calls; only the
        // character and the stored skill component are reset.
        if (_cameraShakeInfo == null)
        {
            _cameraShakeInfo = new CameraShakeInfo();
        }

        if (_cameraShake2Info == null)
        {
            _cameraShake2Info = new CameraShake2Info();
        }

        _skillCompCtrl = null;
    }

    /// <summary>
    /// 技能结束动作
    /// </summary>
    public void OnEndSkill()
    {
        if (_character == null || _character.SkillCtrl == null)
        {
            return;
        }

        // Cleared before EndSkill so the finished skill's component is no longer exposed through
        // SkillCompCtrl.
        _skillCompCtrl = null;
        _character.SkillCtrl.EndSkill(true);
    }

    /// <summary>
    /// 结束某段链招
    /// </summary>
    public void OnEndNormalSkillLink()
    {
    }

    /// <summary>
    /// 相机震屏
    /// </summary>
    public void OnCameraShake(int index)
    {
        if (_character == null || _character.SkillCtrl == null)
        {
            return;
        }

        SkillCompController skillCompCtrl = _character.SkillCtrl.GetCompCtrlByIndex(index);
        // Components flagged to shake only on hit are skipped here.
        if (skillCompCtrl != null && !skillCompCtrl.Data.CameraShakeOnlyHit)
        {
            skillCompCtrl.TriggerCameraShake(skillCompCtrl.SkillData.ShakeLevel);
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySoundByName(string name)
    {
        // Volume falls back to full when no fight mode or no character exists; otherwise the fight
        // mode derives it from the character's transform.
        _volume = 1.0f;
        if(FightManager.Instance.CurFightMode != null && _character != null)
        {
            _volume = FightManager.Instance.CurFightMode.GetCharacterSoundVolumn(_character.transform);
        }
        AudioManager.PlaySound("Sounds/" + name, 0, _volume);
    }

    private float _volume;

    private SkillCompController _skillCompCtrl;

    public SkillCompController SkillCompCtrl
    {
        get
        {
            return _skillCompCtrl;
        }
    }

    /// <summary>
    /// 技能特效控制器
    /// </summary>
    public void OnSkillCompEvent(int which)
    {
        if (_character == null || _character.SkillCtrl == null)
        {
            return;
        }

        _skillCompCtrl = _character.SkillCtrl.GetCompCtrlByIndex(which);
        // Components marked TriggerAtStart are still stored as the current component but are not
        // triggered here.
        if (_skillCompCtrl != null && !_skillCompCtrl.Data.TriggerAtStart)
        {
            _skillCompCtrl.Trigger();
        }
    }

    /// <summary>
    /// 开起允许技能中水平运动
    /// </summary>
    public void OnStartFreeMove()
    {
        // Uses the character and MoveCtrl without a check, so Init with a character must have run.
        _character.MoveCtrl.CanFreeMoveWhenSkill = true;
    }

    /// <summary>
    /// 关闭允许技能中运动的能力
    /// </summary>
    public void OnEndFreeMove()
    {
        _character.MoveCtrl.CanFreeMoveWhenSkill = false;
    }

    /// <summary>
    /// 结束当前连招
    /// </summary>
    public void OnEndLink()
    {
        if (_character == null || _character.SkillCtrl == null)
        {
            return;
        }

        _character.SkillCtrl.EndLink();
    }

    /// <summary>
    /// 技能的方向移动
    /// </summary>
    public void OnSkillMove(int index)
    {
        if (_character == null || _character.SkillCtrl == null)
        {
            return;
        }

        _character.SkillCtrl.SkillMove(index);
    }

    /// <summary>
    /// 角色播放声音
    /// </summary>
    public void PlaySound(int i)
    {
        AudioManager.PlaySound("Sounds/Weapons/Fire/Dagger_" + i, 0.1f, 1f);
    }

    /// <summary>
    /// 角色可站立落地，如果当前不是空中技能 技能另外处理
    /// </summary>
    public void OnStand()
    {
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }
        
        // Applies only when a current skill exists and its IsWuGong flag is false. The skill is
        // ended when none is in use, or when one is in use but free movement is off; an in-use
        // skill with free movement on keeps running.
        if (_character != null && _character.SkillCtrl != null && _character.SkillCtrl.CurSkillData != null && !_character.SkillCtrl.CurSkillData.IsWuGong)
        {

            if(_character.SkillCtrl.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill)
            {
                _character.SkillCtrl.EndSkill(false);
            }
            else if(!_character.SkillCtrl.UsingSkill())
            {
                _character.SkillCtrl.EndSkill(false);
            }
        }
    }
	
	public void OnShockWave(string offset)
    { 
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

    	// Skipped when no fight mode exists; FightMode3vs3 leaves both OnShockWave and
    	// OnBlurRadial empty.
    	FightManager.Instance.CurFightMode.OnShockWave(offset, _character);
    }

    /// <summary>
    /// 相机径向模糊事件
    /// </summary>
    public void OnBlurRadial(string offset)
    {
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        FightManager.Instance.CurFightMode.OnBlurRadial(offset, _character);
    }

    /// <summary>
    /// 结束相机径向模糊
    /// </summary>
    public void OnBlurRadialFinish()
    {
        // Turns the radial blur filter off directly on the camera manager, without the fight-mode
        // check OnBlurRadial makes.
        CameraManager.Instance.SetCameraFilter(CameraFilterType.BlurRadial, false, -1);
    }

    public void OnBlurFocus()
    {
    }
}
