/*
 * Drives a character's sprite rig. The first Init caches the Animator and child SpriteRenderers,
 * and the Play methods start named states, mostly on layer 1, only when the character has
 * animation, is active and is not dying. Init leaves the Animator disabled, and OnAppear has
 * Update enable it on the next frame. PlayDieBreak releases the Gravity pieces, disables the
 * Animator and chains two ShowColor calls through BreakCallback1 into DieBreakCallback, which
 * fires the caller's callback once. OnEquipWeapon refreshes the sprite list and passes the weapon
 * id to ChangeEffColor.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
public partial class AnimaController : MonoBehaviour 
{
    private Animator _animator; 
    private CharacterBase _character;
    private SpriteRenderer[] _allSprites;
    private bool _needFight = true;
    private float _colorRate = 1;
    private Color _tempColor = Color.white;

    private bool _initOnlyOnce = false;
    private CardData _tempData;

    private Color _curColor;
    private Color _colorCallback = Color.white;
    private bool _enableAnimatorOnUpdate = false;
    private bool _onceCallback = false;
    private TweenCallback _showColorCallback;
    private bool _beAttackSwap = false;
    private Material _tmpMaterial;

    public List<Gravity> Gravitys;
    private Gravity.GravityCallBack _callback;
    public List<Vector3> GravityInitPoss;
    private FxBase _breakFx;

    public SpriteRenderer[] EffRenders1;
    public SpriteRenderer[] EffRenders2;
    private string _effMat1;
    private string _effMat2;

    public Animator Animator
    {
        get
        {
            return _animator;
        }
    }
    public CharacterBase Character
    {
        get
        {
            return _character;
        }
    }
    public SpriteRenderer[] AllSprites
    {
        get
        {
            return _allSprites;
        }
    }

    /// <summary>
    /// Can run again when the character is reused. _character is set before InitOnlyOnce so its
    /// first run can look up card data, and the final _needFight assignment replaces whatever
    /// InitOnlyOnce derived.
    /// </summary>
    public void Init(CharacterBase character, bool needFight = true)
    {
        _character = character;
        _onceCallback = false;

        InitOnlyOnce();
        _beAttackSwap = false;
        
        ShowColor(0f, 1, Color.white, Color.white, 0f, null, needFight);
        // Gravitys and GravityInitPoss are read by the same index, so GravityInitPoss needs at
        // least as many entries; each piece goes back to its start position and stays disabled
        // until PlayDieBreak.
        for (int i = 0; i < Gravitys.Count; i++)
        {
            Gravitys[i].transform.localPosition = GravityInitPoss[i];
            Gravitys[i].enabled = false;
        }
        _animator.enabled = false;
        _needFight = needFight;
    }

    private int _index = -1;
    /// <summary>
    /// Builds a Resources path from the skin model name and the suffix: model Hero with suffix
    /// Fight gives Animator/Hero_Fight. The load is skipped when the current controller is already
    /// named Hero_Fight, and nothing happens before Init has set a character.
    /// </summary>
    public void LoadAnimatorCtrl(string str)
    {
        if (_character == null)
        {
            return;
        }
        string path = ResourceType.Animator.ToString() + "/" + _character.SkinCtrl.ModelName + "_" + str;
        if (_animator.runtimeAnimatorController != null)
        {
            if (_animator.runtimeAnimatorController.name.Equals(_character.SkinCtrl.ModelName + "_" + str))
            {
                return;
            }
        }
        _animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(path);
    }

    /// <summary>
    /// The body runs once per component. It caches the Animator and every child SpriteRenderer,
    /// including inactive ones, and takes _colorRate from the red channel of the first active
    /// sprite; _colorRate stays 1 when no sprite is active.
    /// </summary>
    private void InitOnlyOnce()
    {
        if (_initOnlyOnce)
        {
            return;
        }

        _animator = (Animator)GetComponent(typeof(Animator));
        _allSprites = base.GetComponentsInChildren<SpriteRenderer>(true);
        if (_allSprites != null && _allSprites.Length > 0)
        {
            for (int i = 0; i < _allSprites.Length; i++)
            {
                if (_allSprites[i].gameObject.activeSelf)
                {
                    _colorRate = _allSprites[i].color.r;
                    break;
                }
            }
        }

        // With a controller and a character, _needFight follows whether the controller name
        // contains Fight when card data exists for the character id; otherwise it is true only in
        // the Test scene. In every other case it is false.
        if (_animator.runtimeAnimatorController != null && _character != null)
        {
            _tempData = DataManager.CardData.GetObject((int)_character.CharacterData.Id, false);
            if (_tempData != null)
            {
                if (_animator.runtimeAnimatorController.name.Contains("Fight"))
                {
                    _needFight = true;
                }
                else
                {
                    _needFight = false;
                }
            }
            else
            {
                if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
                {
                    _needFight = true;
                }
                else
                {
                    _needFight = false;
                }
            }
        }
        else
        {
            _needFight = false;
        }
        _initOnlyOnce = true;
    }

    public void OnAppear()
    {
        _enableAnimatorOnUpdate = true;
    }

    /// <summary>
    /// The Animator starts here, one frame after OnAppear, and the flag is cleared so this happens
    /// once per OnAppear call.
    /// </summary>
    void Update()
    {
        if (_enableAnimatorOnUpdate)
        {
            _animator.enabled = true;
            _enableAnimatorOnUpdate = false;
        }
    }

    public void ChangeColorCallback()
    {
        if (_showColorCallback != null)
        {
            _showColorCallback();
        }
        _colorCallback = _tempColor;
        _onceCallback = true;
    }

    /// <summary>
    /// Plays Skill_&lt;id&gt; on layer 1 from the start, or cross-fades into it when a transition
    /// time is given. The HaveAnimation check applies only when CharacterData exists, and speed is
    /// reset to 1 because PlayMovingAnim changes it.
    /// </summary>
    public void PlaySkillAnim(int skillIndexId, float transitionDuration = 0f)
    {
        if (_character.CharacterData != null)
        {
            if (!_character.CharacterData.HaveAnimation)
            {
                return;
            }
        }
        if (!_character.gameObject.activeSelf)
        {
            return;
        }

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        _animator.speed = 1f;
        _animator.StopPlayback();
        if (transitionDuration == 0f)
        {
            _animator.Play("Skill_" + skillIndexId, 1, 0);
        }
        else
        {
            _animator.CrossFade("Skill_" + skillIndexId,
                                transitionDuration,
                                1, 0);
        }
    }

    public void PlayDieAnim()
    {
        _animator.speed = 1f;
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        _animator.Play("Die");
        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip);
        }
    }

    public void PlayAnim(string anim)
    {
        _animator.speed = 1f;
        if (_character != null)
        {
            if (!_character.gameObject.activeSelf)
            {
                return;
            }
        }
        _animator.Play(anim);
    }
    public void PlayBeAttackAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        _animator.speed = 1f;
        // Toggling before playing makes hits alternate: the first hit after Init plays BeAttack_1,
        // the next BeAttack_2, then BeAttack_1 again.
        _beAttackSwap = !_beAttackSwap;
        _animator.Play("BeAttack_" + (_beAttackSwap ? 1 : 2));
        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip);
        }
    }
    public void PlayMovingAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }

        // The state starts at speed 1, and then the speed is set to the move controller's default
        // move speed; NotifyChangeAnimaSpeed reapplies that same value on its own.
        _animator.speed = 1f;
        _animator.Play("Moving", 1, 0);
        _animator.speed = Character.MoveCtrl.DefaultMoveAnimSpeed;
    }
    public void NotifyChangeAnimaSpeed()
    {
        _animator.speed = Character.MoveCtrl.DefaultMoveAnimSpeed;
    }
    public void PlayStandAnim(float transitionDuration = 0f)
    {
        if (_character == null)
        { 
            return;
        }
        // During a skill, Stand is skipped only when the move controller allows free movement
        // while using a skill; otherwise control falls through and Stand replaces the layer 1
        // state.
        if (_character.UsingSkill())
        {
            if (!_character.MoveCtrl.CanFreeMoveWhenSkill)
            {
            }
            else
            {
                return;
            }
        }
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        // A game object named YangGuo that is in Moving on layer 1 plays MovingToStand and calls
        // MoveToStand on the move controller; every other case goes straight to Stand.
        if (gameObject.name == "YangGuo")
        {
            if (IsPlayingName(1, "Moving"))
            {
                _animator.Play("MovingToStand", 1);
                _animator.speed = 1f;
                _character.MoveCtrl.MoveToStand();
            }
            else
            {
                _animator.Play("Stand", 1);
                _animator.speed = 1f;
            }
        }
        else
        {
            _animator.Play("Stand", 1);
            _animator.speed = 1f;
        }
    }
    public bool IsPlayingName(int layer,string name)
    {
        if (_animator.GetCurrentAnimatorStateInfo(layer).IsName(name))
        {
            return true;
        }
        return false;
    }

    public void PlayFlyingAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1f;
        _animator.Play("Flying", 1, 0);
    }

    public void PlayStandToFlyAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1f;
        _animator.Play("StandToFly", 1, 0);
    }

    public void PlayLayAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1f;
        _animator.Play("Lay", 1);
    }

    public void PlayGetUpAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1f;
        _animator.Play("GetUp", 1);
    }

    /// <summary>
    /// Gives every sprite whose shared material is Sprites-Default one TransparentColored instance,
    /// created on first use and shared by all sprites. When a cached sprite is null in the Level
    /// scene, the list is rebuilt, the loop is abandoned and the method restarts on the new list.
    /// </summary>
    public void SetDefaultMaterial(string materialName)
    {
        if (_allSprites == null)
        {
            return;
        }

        if (_tmpMaterial == null)
        {
            _tmpMaterial = new Material(GameRunningData.Instance.Load(ResourceType.Materials.ToString() + "/TransparentColored") as Material);
        }

        for (int i = 0; i < _allSprites.Length; i++)
        {
            if (_allSprites[i] == null && Application.loadedLevelName == SceneName.Level.ToString())
            {
                _allSprites = base.GetComponentsInChildren<SpriteRenderer>(true);
                SetDefaultMaterial(string.Empty);
                break;
            }
            if (_allSprites[i].sharedMaterial.name == "Sprites-Default")
            {
                _allSprites[i].sharedMaterial = _tmpMaterial;
            }
        }
    }

    public void PlayDieBreak(Gravity.GravityForceDirection dir, bool flipped, Gravity.GravityCallBack callback = null, float breakRate = 1)
    {
        // The character's plane height places both the falling pieces and the break effect; it is
        // 0 when there is no character.
        float posY = 0f;
        if (_character != null)
        {
            posY = _character.PlanePosY;
        }
        else
        {
            posY = 0;
        }

        foreach (var gravity in Gravitys)
        {
            gravity.enabled = true;
            gravity.PlayRandom(posY, dir, null, null, flipped, breakRate);
        }
        // With a character, the Animator is stopped and disabled, and ShowColor runs from opaque
        // white to 80% black with BreakCallback1 as its callback, which starts the next step.
        if (_character != null)
        {
            _animator.StopRecording();
            _animator.StopPlayback();
            _animator.enabled = false;
            _character.AnimaCtrl.ShowColor(0.5f, 1, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 0f, BreakCallback1, true);
        }

        AudioManager.PlaySound(AudioManager.DeadBreakPath, 0.1f);
        // The MonsterDie effect is borrowed from the pool once and reused on later breaks. Each
        // time it is reset to zero rotation and unit scale, placed at the character's x and z at
        // posY, and its child Animator is restarted from the beginning.
        if (_breakFx == null)
        {
            _breakFx = PoolManager.Instance.BorrowResource(ResourceType.Fx.ToString() + "/MonsterDie").GetComponent<FxBase>();
        }
        if (_breakFx != null)
        {
            _breakFx.gameObject.SetActive(true);
            _breakFx.Init(ResourceType.Fx.ToString() + "/MonsterDie", 0);
            _breakFx.transform.localEulerAngles = Vector3.zero;
            _breakFx.transform.position = new Vector3(_character.transform.position.x, posY, _character.transform.position.z);
            _breakFx.transform.localScale = new Vector3(1f, 1f, 1f);
            Animator breakFxAnimator = _breakFx.gameObject.GetComponentInChildren<Animator>();
            if (breakFxAnimator != null)
            {
                breakFxAnimator.Play("MonsterDie", 0, 0f);
            }
        }
        _callback = callback;
    }
    /// <summary>
    /// Second step of the shatter: ShowColor from 80% black to fully transparent, with
    /// DieBreakCallback as its callback.
    /// </summary>
    private void BreakCallback1()
    {
        _character.AnimaCtrl.ShowColor(0.25f, 1, new Color(0f, 0f, 0f, 0.8f), new Color(0f, 0f, 0f, 0f), 1f, DieBreakCallback, true);
    }

    /// <summary>
    /// Fires the callback given to PlayDieBreak at most once; clearing it makes a repeat call do
    /// nothing.
    /// </summary>
    public void DieBreakCallback()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    public void OnEquipWeapon(int weaponId)
    {
        _allSprites = base.GetComponentsInChildren<SpriteRenderer>(true);
        ChangeEffColor(weaponId);
    }

    private bool _hasChange = false;
    private string _loadPath;
    private string _path;
    /// <summary>
    /// _hasChange is set only after a weapon with a non-empty EffectMat has been applied. Calls
    /// that return early leave it unset, and once it is set every later weapon is ignored.
    /// </summary>
    public void ChangeEffColor(int weaponId)
    {
        if (_hasChange)
        {
            return;
        }
        if (EffRenders1 == null || EffRenders1.Length == 0)
        {
            return;
        }

        WeaponData weaponData = DataManager.WeaponData.GetObject(weaponId, true);
        if (weaponData == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(weaponData.EffectMat))
        {
            return;
        }
        // EffectMat is split on |. The first name goes to EffRenders1 and the second to
        // EffRenders2, each loaded from Materials/WeaponMat/<name>, so A|B loads WeaponMat/A and
        // WeaponMat/B; null renderers are skipped.
        string[] strs = Util.GetStringArrayFromString(weaponData.EffectMat, '|');
        if (strs != null && strs.Length >= 1)
        {
            _effMat1 = strs[0];
        }
        if (strs != null && strs.Length >= 2)
        {
            _effMat2 = strs[1];
        }
        _loadPath = ResourceType.Materials.ToString() + "/WeaponMat";
        _path = _loadPath + "/" + _effMat1;
        for (int i = 0; i < EffRenders1.Length; i++)
        {
            if (EffRenders1[i])
            {
                EffRenders1[i].sharedMaterial = GameRunningData.Instance.Load(_path, typeof(Material)) as Material;
            }
        }

        _path = _loadPath + "/" + _effMat2;
        for (int i = 0; i < EffRenders2.Length; i++)
        {
            if (EffRenders2[i])
            {
                EffRenders2[i].sharedMaterial = GameRunningData.Instance.Load(_path, typeof(Material)) as Material;
            }
        }
        _hasChange = true;
    }
}
