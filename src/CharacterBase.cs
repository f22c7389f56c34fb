/*
 * Drives one fighting character in a 2D scene: Init builds its controllers from spawn data and
 * stats, and Unity's Update, FixedUpdate and LateUpdate then tick them each frame. A hit travels
 * from the attacker's Attack, which filters it, to the target's Damage, which plays reactions, hit
 * effects and buffs. Health changes only through UpdateHealth, which hands zero health to the
 * fight mode, and Die then plays a break, fly or death animation before TriggerDisappear removes
 * the character. Init leaves the body hidden until AppearFinish1 restores it, and AppearFinish2
 * finishes setup such as spawner buffs and AI. PlanePosY is the shared ground line that the shadow
 * and the light follow, and Realive reruns Init in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using DG.Tweening;

/// <summary>
/// Relies on WorldGoods being a Unity component, since the class uses transform, GetComponent,
/// Invoke and the Update, FixedUpdate, LateUpdate and OnDestroy messages.
/// </summary>
public class CharacterBase : WorldGoods
{
    [HideInInspector]
    public List<Transform> WeaponRoots;
    
    /// <summary>
    /// Created only for obstacles that have a collider, and only once per object; Damage shakes it
    /// when it exists.
    /// </summary>
    private TransformShake _transformShake;
    public TransformShake TransformShake
    {
        get
        {
            return _transformShake;
        }
    }
    
    [HideInInspector]
    public BoxCollider2D DefaultPhysicsCollider;
    
    [HideInInspector]
	public CharacterUIController CharacterUIController;
	
	[HideInInspector]
	public AIController CharAICtrl;
	
	[HideInInspector]
	public CharBodyController CharBodyCtrl;
	
	[HideInInspector]
	public AnimaController AnimaCtrl;
	
	[HideInInspector]
	public MoveBehaviorBase MoveCtrl;
	
	[HideInInspector]
	public SkillController SkillCtrl;
	
	[HideInInspector]
	public CharacterNetWorkController NetWorkCtrl;
	
	[HideInInspector]
	public Transform OffsetRoot;
	
	[HideInInspector]
	public CharColliderController ColliderCtrl;
	
	[HideInInspector]
	public CharAttackPointController AttackPointCtrl;
	
	/// <summary>
	/// Hold the collider and attack point controllers that were present on the first Init, so that
	/// the Remove methods can restore them after a temporary replacement.
	/// </summary>
	[HideInInspector]
	public CharColliderController _oldColliderCtrl;
	
	[HideInInspector]
	public CharAttackPointController _oldAttackPointCtrl;
	
	private Gravity2 _gravity;
	public Gravity2 Gravity 
	{
	    get 
	    {
	        return _gravity;
	    }
	}
	
	[HideInInspector]
	public GameObject Shadow;
	
	/// <summary>
	/// Changed only by SetCharacterFlipped; GetOffsetRootSymbol turns it into the sign of the
	/// OffsetRoot x scale.
	/// </summary>
	private bool _flipped;
    public bool Flipped
    {
        get
        {
            return _flipped;
        }
    }
    
    [HideInInspector]
    public CharacterEventController _eventCtrl;
    
    [HideInInspector]
    public CharacterUnit CharacterUnit;
    
    [HideInInspector]
    public List<Transform> BulletPoints;
    
    /// <summary>
    /// The x scale the transform had before the first Init replaced it with ScaleFactor, so it
    /// keeps the prefab value across later Inits and Realive.
    /// </summary>
    protected float _initScale = 0f;
    
    public float InitScale
    {
        get
        {
            return _initScale;
        }
    }
    
    /// <summary>
    /// Set from the spawn data on every Init; Realive first moves it to the current position.
    /// </summary>
    protected Vector2 _initPosition2D;
    public Vector2 InitPosition
    {
        get
        {
            return _initPosition2D;
        }
        set
        {
            _initPosition2D = value;
        }
    }
    
    /// <summary>
    /// Makes the InitScale capture happen only on the first Init.
    /// </summary>
    private bool _getInitScaleAndPos = false;
    
	/// <summary>
	/// Rebuilt on every Init with exactly a HitBack and a HitFly entry, so TriggerHitBehavior can
	/// only start those two types.
	/// </summary>
	private Dictionary<HitBehaviorType, HitBehaviorBase> _hitBehaviors = new Dictionary<HitBehaviorType, HitBehaviorBase>();
	
	/// <summary>
	/// Non-null while the character is knocked back or flying; while it is set, PlanePosY is not
	/// refreshed from the transform, so the ground line stays where the hit started.
	/// </summary>
	private HitBehaviorBase _curHitBehavior;
	public HitBehaviorBase CurHitBehavior
	{
	    get
	    {
	        return _curHitBehavior;
	    }
	    set
	    {
	        _curHitBehavior = value;
	    }
	}
	
	private StatisticsController _statisticsCtrl;
	public StatisticsController StatisticsCtrl
	{
	    get
	    {
	        return _statisticsCtrl;
	    }
	}
	
	private CharWeaponController _weaponCtrl;
	/// <summary>
	/// Lazily created here, but Init creates it too when missing, so the same instance survives
	/// repeated Inits.
	/// </summary>
	public CharWeaponController WeaponCtrl
	{
	    get
	    {
	        if (_weaponCtrl == null)
	        {
	            _weaponCtrl = new CharWeaponController();
	        }
	        
	        return _weaponCtrl;
	    }
	}
	
	private CharSkinController _skinCtrl;
	/// <summary>
	/// Same lazy pattern as WeaponCtrl; Init reuses an existing instance and only re-runs its Init
	/// with the new skin id.
	/// </summary>
	public CharSkinController SkinCtrl
	{
	    get
	    {
	        if (_skinCtrl == null)
	        {
	            _skinCtrl = new CharSkinController();
	        }
	        
	        return _skinCtrl;
	    }
	}
	
	private PassiveSkillController _passiveSkillCtrl;
	public PassiveSkillController PassiveSkillCtrl
	{
	    get
	    {
	        return _passiveSkillCtrl;
	    }
	}
	    
	private BaTiBrokerController _baTiBrokerCtrl;
	public BaTiBrokerController BaTiBrokerCtrl
	{
	    get
	    {
	        return _baTiBrokerCtrl;
	    }
	}
	
	private HitFeelingController _hitFeelingCtrl;
	public HitFeelingController HitFeelingCtrl
	{
	    get
	    {
	        return _hitFeelingCtrl;
	    }
	}
	
	/// <summary>
	/// The ground Y used for the shadow and light in LateUpdate; refreshed from
	/// transform.position.y in Init, Update and Damage whenever no hit behaviour is running.
	/// </summary>
	private float _planePosY;
	public float PlanePosY
	{
	    get
	    {
	        return _planePosY;
	    }
	    set
	    {
	        _planePosY = value;
	    }
	}
	
	public float ReallyPosZ = 0f; // 实际Z方向上的深度值，将Z坐标除以100获得
	
	/// <summary>
	/// Defaults to the animation transform on first Init; Init scales it to zero to hide the body
	/// and AppearFinish1 restores the scale captured in _animaScale.
	/// </summary>
	public Transform _childRoot;
	/// <summary>
	/// Captured once, on the first Init, before the child root is scaled to zero, so later Inits do
	/// not capture the hidden zero scale.
	/// </summary>
	private Vector3 _animaScale;
	private bool _getAnimaScale;
	
	public AudioClip BeAttackClip;
	
	/// <summary>
	/// Setting it to true logs an error with the object name; the flag itself is only stored here.
	/// </summary>
	private bool _dontDestroy = false;
	public bool DontDestroy
	{
	    get
	    {
	        return _dontDestroy;
	    }
	    set
	    {
	        if (value)
	        {
	            Debug.LogError("DontDestroy True : " + gameObject.name);
	        }

	        _dontDestroy = value;
	    }
	}
	
	/// <summary>
	/// Kept so that Realive can pass the same skin id back into Init.
	/// </summary>
	private int _skinId;
	
	private CharacterAppearScript _appearScript;
	
	private int _temp;
	private CameraShakeInfo _cameraShakeInfo;
	
	public WuGongEffectBase WuGongEffect;
	
	/// <summary>
	/// Copied from the spawn data on every Init and written into MoveCtrl as its default speeds.
	/// </summary>
	public float OldMoveSpeed;
	public float OldMoveAnimSpeed;
	
	private string _appearFx = string.Empty;
	
	[HideInInspector]
	public OneCharacterData OneCharacterData;
	
	[HideInInspector]
	public CharacterType CharacterType;

	[HideInInspector]
	public CharacterData CharacterData;
	
	[HideInInspector]
	public bool IsBoss;
	
	/// <summary>
	/// Null when the character was not spawned by a level spawner; when set, it supplies the BaTi
	/// and the two buffs in AppearFinish2 and the ReturnCharacter flag in TriggerDisappear.
	/// </summary>
	[HideInInspector]
	public LevelCharSpawner LevelSpawner;

	/// <summary>
	/// Makes the capture of the original collider and attack point controllers happen only once, so
	/// Realive does not overwrite them with temporary replacements.
	/// </summary>
	private bool _firstInit = false;
    /// <summary>
    /// Callable more than once on the same object: Realive calls it again with the stored stats, so
    /// every step must tolerate controllers and values left from an earlier call.
    /// </summary>
    public void Init(OneCharacterData oneCharacterData, int attack, int defence, int health, bool isBoss,
            LevelCharSpawner spawner = null, bool appear = true, bool needFight = true, Dictionary<PassiveSkillType, string> passiveSkills = null,
            int weaponId = 0, int skinId = 0)
    {
	    OneCharacterData = oneCharacterData;
        
        if (_firstInit == false)
        {
            _oldColliderCtrl = ColliderCtrl;
            _oldAttackPointCtrl = AttackPointCtrl;
            
            _firstInit = true;
        }
        // Taken from the spawn data, not from MoveCtrl, so a speed changed at runtime is reset on
        // every Init.
        OldMoveSpeed = OneCharacterData.SceneCharacterData.MoveSpeed;
        OldMoveAnimSpeed = OneCharacterData.SceneCharacterData.MoveAnimaSpeed;
        
	    LevelSpawner = spawner;
	    
	    // Runs before CharacterData is loaded; it only touches the buff list and flags, so it does
	    // not depend on CharacterData.
	    ResetProperties(isBoss);
        CharacterData = DataManager.CharacterData.GetObject(OneCharacterData.SceneCharacterData.CharacterId);

        // CharacterData must be loaded first because the obstacle and collider flags come from it.
        if (CharacterData.IsObstacle && CharacterData.HaveCollider)
        {
            if (_transformShake == null)
            {
                _transformShake = OffsetRoot.gameObject.AddComponent<TransformShake>();
            }
        }
        
        if (_gravity == null)
        {
            _gravity = GetComponent<Gravity2>();
        }
        // Gravity starts disabled on every Init; Die also disables it on some paths.
        if (_gravity != null)
        {
            _gravity.enabled = false;
        }

        // InitScale is read before localScale is replaced with ScaleFactor, so it holds the
        // prefab's x scale, not the configured one.
        if (_getInitScaleAndPos == false)
        {
            _initScale = transform.localScale.x;

            _getInitScaleAndPos = true;
        }
        _initPosition2D = oneCharacterData.InitPos;
        transform.position = OneCharacterData.InitPos;
        
        // Example: UserId 5 and CharacterId 12 give the object name "5_12".
        name = OneCharacterData.UserId.ToString() + "_" + OneCharacterData.SceneCharacterData.CharacterId;
        
        transform.localScale = new Vector3(OneCharacterData.SceneCharacterData.ScaleFactor, OneCharacterData.SceneCharacterData.ScaleFactor, OneCharacterData.SceneCharacterData.ScaleFactor);
        
        // Stops any DOTween tweens still running on the transform from a previous life, so they do
        // not move or scale the character after the reset.
        transform.DOKill(false);
        
        // The event controller is not created here, so it must already be assigned before Init
        // runs.
        _eventCtrl.Init(this);
        
        if (CharBodyCtrl == null)
        {
            CharBodyCtrl = new CharBodyController();
        }
        CharBodyCtrl.Init(this);
        
        if (_skinCtrl == null)
        {
            _skinCtrl = new CharSkinController();
        }
        _skinId = skinId;
        _skinCtrl.Init(this, skinId);
        
        AnimaCtrl.Init(this, needFight);
        
        // A fresh dictionary is built, but the previous CurHitBehavior is still referenced, and
        // SetHitBehaviorEnd(true) ends that old instance.
        _hitBehaviors = new Dictionary<HitBehaviorType, HitBehaviorBase>();
        HitBehaviorBase hitBehaviorCtrl = new HitBackBehavior();
        hitBehaviorCtrl.Init(this);
        _hitBehaviors.Add(HitBehaviorType.HitBackBehavior, hitBehaviorCtrl);
        hitBehaviorCtrl = new HitFlyBehavior();
        hitBehaviorCtrl.Init(this);
        _hitBehaviors.Add(HitBehaviorType.HitFlyBehavior, hitBehaviorCtrl);
        SetHitBehaviorEnd(true);
        
        if (ColliderCtrl != null)
        {
            ColliderCtrl.Init(this);
        }
        if (AttackPointCtrl != null)
        {
            AttackPointCtrl.Init(this);
        }
        
        // Skill, statistics, network, move, AI and BaTi broker controllers are recreated on every
        // Init, while body, skin, weapon, passive skill, UI and hit feeling controllers are kept
        // and only re-initialised.
        SkillCtrl = new SkillController();
        SkillCtrl.Init(this);
        
        _statisticsCtrl = new StatisticsController();
        _statisticsCtrl.Init(this);
        
        if (_weaponCtrl == null)
        {
            _weaponCtrl = new CharWeaponController();
        }
        _weaponCtrl.Init(this, weaponId);
        
        if (_passiveSkillCtrl == null)
        {
            _passiveSkillCtrl = new PassiveSkillController();
        }
        _passiveSkillCtrl.Init(this, passiveSkills);
        
        NetWorkCtrl = new CharacterNetWorkController();
        NetWorkCtrl.Init(this);
        
		MoveCtrl = new MoveHumanBehavior();
        MoveCtrl.Init(this);

        // Starts in NotMove with X, Y and scale limits on; the Update call after the speeds are
        // set applies this state once before the first frame.
        MoveCtrl.ChangeMoveState(MoveState.NotMove);

        MoveCtrl.NeedLimitPositionX = true;
        MoveCtrl.NeedLimitPositionY = true;
        MoveCtrl.NeedLimitScale = true;
        
        if (oneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {
            MoveCtrl.DefaultMoveSpeed = oneCharacterData.SceneCharacterData.MoveSpeed * 1.1f;
        }
        MoveCtrl.DefaultMoveSpeed = OldMoveSpeed;
        MoveCtrl.DefaultMoveAnimSpeed = OldMoveAnimSpeed;
        
        MoveCtrl.Update();

        // On a fresh Init no hit behaviour is set, so this sets the ground line to the spawn
        // position.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }
        
        CharacterManager.Instance.AddCharacter(this);
        
        InitLight();
        
        // A new CharacterUnit is created each time, so health and attack from a previous life are
        // dropped.
        CharacterUnit = new CharacterUnit();
        CharacterUnit.OldAttack = attack;
        // Without a fight mode only OldAttack is set here, and Attack keeps the CharacterUnit
        // default.
        if (FightManager.Instance.CurFightMode != null)
        {
            CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(this, CharacterUnit.OldAttack);
        }
        CharacterUnit.Defence = defence;
        // A nonzero HealthTest config value replaces the given health, for Role characters only.
        if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            if (ConfigManager.Instance.HealthTest != 0)
            {
                health = ConfigManager.Instance.HealthTest;
            }
        } 

        CharacterUnit.MaxOldHealth = health;
        if (FightManager.Instance.CurFightMode != null)
        {
            // Zero health is a request for the fight mode to supply the base max health; the fight
            // mode then converts the base value to MaxHealth.
            if (health == 0)
            {
                CharacterUnit.MaxOldHealth = FightManager.Instance.CurFightMode.GetMaxHealth(this);
            }

            CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(this, CharacterUnit.MaxOldHealth);
        }
        // The character starts at full health; without a fight mode MaxHealth is not set here, so
        // CurHealth takes the CharacterUnit default.
        CharacterUnit.CurHealth = CharacterUnit.MaxHealth;
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.TriggerState(this);
        }
        CharAICtrl = new AIController();
        CharAICtrl.Init(this);
        
        if (CharacterUIController == null)
        {
            CharacterUIController = new CharacterUIController();
        }
        
        CharacterUIController.Init(this);

        _baTiBrokerCtrl = new BaTiBrokerController();
        _baTiBrokerCtrl.Init(this);
        
        if (_hitFeelingCtrl == null)
        {
            _hitFeelingCtrl = new HitFeelingController();
        }
        _hitFeelingCtrl.Init(this);
        
        // IsAppear and Disappear start false on every Init; AppearFinish2 and TriggerDisappear set
        // them.
        _appear = false;
        _disappear = false;
        
        if (_getAnimaScale == false)
        {
            _animaScale = AnimaCtrl.transform.localScale;

            _getAnimaScale = true;
        }
        
        if (_childRoot == null)
        {
            _childRoot = AnimaCtrl.transform;
        }
		if (_childRoot != null)
        {
            // The body is hidden by zero scale and the animator is disabled until AppearFinish1
            // restores the scale.
            _childRoot.localScale = Vector3.zero;
        }
        
        AnimaCtrl.Animator.enabled = false;

        // The Invincible setter cannot clear the flag while the scene data marks the character
        // invincible, so both branches end with Invincible matching the scene flag.
        if (OneCharacterData.SceneCharacterData.Invincible)
        {
            Invincible = true;
        }
        else
        {
            Invincible = false;
        }
        
        // Overrides the damage display switches and font scale with the fight mode's settings;
        // without a fight mode the field defaults (true, true, 1) remain.
        if (FightManager.Instance.CurFightMode != null)
        {
            _showDamage_Num = FightManager.Instance.CurFightMode.ShowDamage_Num;
            _showDamage_SpriteFont = FightManager.Instance.CurFightMode.ShowDamage_SpriteFont;
            ShowDamageSpriteFontScale = FightManager.Instance.CurFightMode.ShowDamageSpriteFontScale;
        }
        
        // With appear false the character stays hidden until Appear or the AppearFinish methods
        // are called by other code.
        if (appear)
        {
            Appear();
        }
        
        CharacterType = OneCharacterData.SceneCharacterData.CharacterType;
	    
	    BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), this);
	}
	
	/**
	 * 重置属性
	 */
	void ResetProperties(bool isBoss)
	{
		_buffs = new List<BuffBase>();
		
		Invincible = false;
		FixedBody = false;
		Vertigo = false;
        IsBoss = isBoss;
	}
	
	/// <summary>
	/// Outside play mode a fresh FightModeSingleTest handles the entry; in play mode the current
	/// fight mode does, and with no fight mode nothing happens.
	/// </summary>
	public void Appear(bool force = false)
	{
        if (!Application.isPlaying)
        {
            FightModeSingleTest fightModeSingleTest = new FightModeSingleTest();
            
            fightModeSingleTest.OnAppear(this, force);
        }
        else if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.OnAppear(this, force);
        }
	}
	
	/// <summary>
	/// First stage of entry: shows the body by restoring the scale captured in Init, reactivates
	/// the object if it was inactive, and starts the animation controller's appear handling.
	/// </summary>
	public void AppearFinish1()
	{
		if (_childRoot != null)
        {
            _childRoot.localScale = _animaScale;
        }
		
		if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        
        AnimaCtrl.OnAppear();
	}
	
	/// <summary>
	/// Second stage of entry, the only place IsAppear becomes true; it turns on collisions, applies
	/// spawner extras and starts the AI.
	/// </summary>
	public void AppearFinish2()
	{
		// 身体碰撞开启
        if (CharBodyCtrl.BodyCollider != null)
        {
            // The collider follows CharacterData.HaveCollider, so characters configured without
            // collision stay non-solid after appearing.
            CharBodyCtrl.BodyCollider.enabled = CharacterData.HaveCollider;
        }
        
        if (IsBoss && Application.isPlaying)
        {
            BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), this);
        }
        
        if (LevelSpawner != null)
        {
            // Any nonzero HaveBaTiBroker value creates a BaTi.
            if (LevelSpawner.Data.HaveBaTiBroker != 0)
            {
                _baTiBrokerCtrl.CreateBaTi();
            }
            
            if (LevelSpawner.Data.BuffType1 != BuffType.None)
            {
                // The spawner stores buff params with '|' as the separator, and they are changed
                // to ';' before parsing; a buff whose parsed BuffTime is zero is not added.
                BuffParamBase param_1 = BuffFactory.Instance.CreateBuffParam(LevelSpawner.Data.BuffType1, LevelSpawner.Data.BuffParam1.Replace("|", ";"));
                if (param_1.BuffTime != 0f)
                {
                    AddBuff(LevelSpawner.Data.BuffType1, param_1);
                }
            }
            if (LevelSpawner.Data.BuffType2 != BuffType.None)
            {
                BuffParamBase param_2 = BuffFactory.Instance.CreateBuffParam(LevelSpawner.Data.BuffType2, LevelSpawner.Data.BuffParam2.Replace("|", ";"));
                if (param_2.BuffTime != 0f)
                {
                    AddBuff(LevelSpawner.Data.BuffType2, param_2);
                }
            }
        }
        
        // The AI starts only in play mode and only for a nonzero AIId.
        if ((OneCharacterData.SceneCharacterData.AIId != 0) && (Application.isPlaying))
        {
            CharAICtrl.TestAI(OneCharacterData.SceneCharacterData.AIId);
        }
        
        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), this);
        
        _appear = true;
	}
	
	/// <summary>
	/// MustUpdate runs every frame, even while the fight is in CharPause; all other per-frame logic
	/// stops during the pause.
	/// </summary>
	void Update()
	{
		if (MoveCtrl == null)
        {
            return;
        }
        
        MoveCtrl.MustUpdate();
        
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause)
        {
            return;
        }

        MoveCtrl.Update();
        
        NetWorkCtrl.Update();
        
        if (SkillCtrl != null)
        {
            SkillCtrl.Update();
        }
        
        if (CurHitBehavior != null)
        {
            CurHitBehavior.Update();
        }
        
        // While no hit behaviour runs, the ground line tracks the character's Y; during a
        // knockback or fly it keeps the last ground value, so the shadow stays on the floor.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }
        
        if (CharAICtrl != null)
        {
            CharAICtrl.Update();
        }
        
        _hitFeelingCtrl.Update();
        
        // 更新BUFF
        BuffLogic();
        
        // Example: a z position of 250 gives ReallyPosZ 2.5.
        ReallyPosZ = transform.position.z / 100f;
        
        if (_baTiBrokerCtrl != null)
        {
            _baTiBrokerCtrl.Update();
        }
        
        _passiveSkillCtrl.Update();
	}
	
	void FixedUpdate()
	{
        if (MoveCtrl == null)
        {
            return;
        }
        
        MoveCtrl.FixedUpdate();
        
        if (CurHitBehavior != null)
        {
            CurHitBehavior.FixedUpdate();
        }
	}
	
	/// <summary>
	/// Runs after Update so the shadow and light snap to PlanePosY after all movement of the frame;
	/// only their Y is changed.
	/// </summary>
	void LateUpdate()
	{
        if (MoveCtrl == null)
        {
            return;
        }
        
        MoveCtrl.LateUpdate();
        
        if (Shadow != null)
        {
            Shadow.transform.position = new Vector3(Shadow.transform.position.x, PlanePosY, Shadow.transform.position.z);
        }
        
        if (_lightUI != null)
        {
            _lightUI.transform.position = new Vector3(_lightUI.transform.position.x, PlanePosY, _lightUI.transform.position.z);
        }
	}
	
	/// <summary>
	/// Runs on the attacking character: checks whether the hit counts, works out which effects the
	/// target may receive, calls the target's Damage, and reports health damage through
	/// NetWorkCtrl.
	/// </summary>
	public void Attack(CharacterBase damageChar, SkillCompController skillCompCtrl, Vector2 damagePoint, SkillData forceSkillData = null)
	{
        // A forced skill is written into the component's skill controller so the rest of the
        // method reads it as the current skill; it is cleared again after the hit has been
        // applied.
        if (forceSkillData != null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = forceSkillData;
        }
        
        if (skillCompCtrl.SkillCtrl.CurSkillData == null && skillCompCtrl != null && skillCompCtrl.SkillCtrl != null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = skillCompCtrl.SkillData;
        }
        
	    if (skillCompCtrl.SkillCtrl.CurSkillData == null)
        {
            return;
        }
        // If this character tracks event-driven components for the skill, a component not listed
        // for that skill id is ignored.
        if (SkillCtrl.EventSkillCompCounts.ContainsKey(skillCompCtrl.SkillCtrl.CurSkillData.Id) && !SkillCtrl.EventSkillCompCounts[skillCompCtrl.SkillCtrl.CurSkillData.Id].ContainsKey(skillCompCtrl.Data.Id))
        {
            return;
        }
        
        // A negative DamageValue is ignored against an invincible target.
        if (skillCompCtrl.Data.DamageValue < 0 && damageChar.Invincible)
        {
            return;
        }

        // Outside the Running state a hit counts only during a PlotDirector plot, and CharPause
        // blocks hits in every case.
        if (FightManager.Instance.CurFightMode != null)
        {
            if (FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running)
            {
                if (PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
                {
                    return;
                }
            }

            if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause)
            {
                return;
            }
        }

        // A dying target that is already lying down after a hit fly is no longer hit.
        if (damageChar.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            if (damageChar.CurHitBehavior != null 
                && damageChar.CurHitBehavior.HitBehaviorType == HitBehaviorType.HitFlyBehavior 
                && ((HitFlyBehavior)damageChar.CurHitBehavior).HitFlyType == HitFlyType.Lay)
            {
                return;
            }
        }
        
        // 是否攻击到目标
        if (skillCompCtrl != null)
        {
            if (skillCompCtrl.AttackHit == false)
            {
                skillCompCtrl.AttackHit = true;
            }
        }
        
        // 是否可以击飞对方
        bool canHitBehavior = false;
        // Example: attacker HitLevel 2 against a target whose current skill has HitLevel 3 gives
        // false; equal levels or a target with no current skill give true.
        if (damageChar.SkillCtrl.CurSkillData == null ||
            skillCompCtrl.SkillCtrl.CurSkillData.HitLevel >= damageChar.SkillCtrl.CurSkillData.HitLevel)
        {
            canHitBehavior = true;
        }
        else
        {
            canHitBehavior = false;
        }
        
        // BaTi on the target overrides the level comparison and always blocks the hit reaction.
        if (damageChar.BaTi == true)
        {
            canHitBehavior = false;
        }
        
        // 是否可以掉血
        bool canDamageHealth = false;
        // Uses the same rule as the hit reaction, but with DamageHealthLevel; BaTi does not affect
        // it.
        if (damageChar.SkillCtrl.CurSkillData == null ||
            skillCompCtrl.SkillCtrl.CurSkillData.DamageHealthLevel >= damageChar.SkillCtrl.CurSkillData.DamageHealthLevel)
        {
            canDamageHealth = true;
        }
        else
        {
            canDamageHealth = false;
        }
        
        // Damage reacts to the hit; health changes only when it is reported below and later
        // reaches UpdateHealth.
        damageChar.Damage(OneCharacterData.UserId, CharacterData.Id, skillCompCtrl, skillCompCtrl.Data.DamageValue, skillCompCtrl.Data.BreakEndureValue, damagePoint, 
                            canHitBehavior, canDamageHealth);

        if (canDamageHealth)
        {
            NetWorkCtrl.Damage(OneCharacterData.UserId, CharacterData.Id, damageChar.OneCharacterData.UserId, damageChar.CharacterData.Id,
                               skillCompCtrl, skillCompCtrl.Data.DamageValue);
        }
        
        // With CameraShakeOnlyHit the shake happens here, only when a hit lands, using the skill's
        // shake level.
        if (skillCompCtrl.Data.CameraShakeOnlyHit == true)
        {
            skillCompCtrl.TriggerCameraShake(skillCompCtrl.SkillData.ShakeLevel);
        }
        
        if (skillCompCtrl.SkillCtrl.CurSkillData != null)
        {
            // Skills flagged CommitSuicideWhenAttack kill the attacker once the hit is applied.
            if (skillCompCtrl.SkillCtrl.CurSkillData.CommitSuicideWhenAttack == true)
            {
                CommitSuicide();
            }
        }
        
        if (forceSkillData != null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = null;
        }
        
        if (skillCompCtrl.Data.HitFeeling > 0f && FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.TriggerHitFeeling(this, skillCompCtrl.Data.HitFeeling);
        }
	}
	
	/// <summary>
	/// Returns true only when the behaviour both allowed and accepted the trigger; on success it
	/// becomes CurHitBehavior, the current skill is ended, the AI is told, and the hit animation
	/// starts.
	/// </summary>
	public bool TriggerHitBehavior(HitBehaviorType hitBehaviorType, int attackUserId, byte characterId, SkillCompController skillCompCtrl)
	{
        if (CharacterData.IsStatic)
        {
            return false;
        }

        // 当前如果正在飞，再次触发击飞的话，怎么处理：目前处理为：如果当前是升天状态，则触发起飞，否则触发受击飞
        if (CurHitBehavior != null && CurHitBehavior.HitBehaviorType == HitBehaviorType.HitFlyBehavior)
        {
            // Example: a target flying after a hit and then hit by HitBack is switched to HitFly
            // again; during GetUping the requested HitBack is kept.
            if (_hitBehaviors.ContainsKey(hitBehaviorType))
            {
                if (((HitFlyBehavior)CurHitBehavior).HitFlyType != HitFlyType.GetUping)
                {
                    hitBehaviorType = HitBehaviorType.HitFlyBehavior;
                }
            }
        }
        
	    if (_hitBehaviors.ContainsKey(hitBehaviorType))
	    {
	        if (_hitBehaviors[hitBehaviorType].CanTrigger(skillCompCtrl))
	        {
	            if (_hitBehaviors[hitBehaviorType].Trigger(attackUserId, characterId, skillCompCtrl))
                {
                    CurHitBehavior = _hitBehaviors[hitBehaviorType];
                    
                    // 中断技能
                    SkillCtrl.EndSkill(false);
                    CharAICtrl.OnHitBehavior();
                    
                    CurHitBehavior.TriggerAnim();
                    
                    return true;
                }
            }
        }
        
        return false;
	}
	
	/// <summary>
	/// Runs on the target: plays hit reactions, effects, sounds and buffs, and tells the fight
	/// mode; CharacterUnit health is not changed here.
	/// </summary>
	public void Damage(int attackUserId, byte characterId, SkillCompController skillCompCtrl, int damageValue, int attackBreakEndure, Vector2 damagePoint, 
	                   bool canHitBehavior, bool canDamageHealth)
	{
        // Refreshes the ground line before any new hit behaviour can start, so the shadow stays at
        // the height where the hit began.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }
        
        // Invincible targets get no reaction, effect, buff or fight mode notification at all.
        if (Invincible)
        {
            return;
        }
        
        CharacterBase char_attack = CharacterManager.Instance.GetCharacter(attackUserId, characterId);
        
        if (SkillCtrl.CurSkillData != null)
        {
            // Being hit during an ultimate skill calls UltralSkillEffect(false, 0.2f) on the
            // target.
            if (SkillCtrl.CurSkillData.IsUltralSkill)
            {
                SkillCtrl.UltralSkillEffect(false, 0.2f);
            }
        }
        
        // The animation reaction and the hit behaviour are played only for a damage value of zero
        // or below.
        if (damageValue <= 0)
        {
            if (canDamageHealth)
            {
                AnimaCtrl.Damage(0.2f);
            }
            
            if (canHitBehavior)
            {
                // Allows any attacker except the same character: another user, or the same user
                // with a different character id.
                if ((attackUserId == OneCharacterData.UserId && characterId != CharacterData.Id) ||
                    attackUserId != OneCharacterData.UserId)
                {
                    if (TriggerHitBehavior((HitBehaviorType)skillCompCtrl.Data.HitBehaviorType, attackUserId, characterId, skillCompCtrl))
                    {
                        // A successful hit behaviour also ends the normal skill link, so a combo
                        // does not continue after the character is knocked.
                        SkillCtrl.EndSkill(false);
                        SkillCtrl.EndNormalSkillLink();
                    }
                }
            }
        }
        
        if (canDamageHealth)
        {
            if (string.IsNullOrEmpty(skillCompCtrl.Data.HitEffect) == false)
            {
                GameObject fxObj = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + skillCompCtrl.Data.HitEffect);
                if (fxObj != null)
                {
                    // Example: an attacker at x 2 and a target at x 5 give 2 - 5 = -3, which is
                    // below 0, so dir is 1 and the effect keeps a positive x scale; an attacker to
                    // the right gives -1 and a mirrored effect.
                    if (char_attack != null)
                    {
                        float dir = (char_attack.transform.position - transform.position).x < 0 ? 1 : -1;
                        FxBase fxCtrl = fxObj.GetComponent<FxBase>();
                        // The effect is placed at the 2D hit point but on the target's z, so it
                        // sorts with the target.
                        fxCtrl.transform.position = new Vector3(damagePoint.x, damagePoint.y, transform.position.z);
                        fxCtrl.transform.localScale = new Vector3(skillCompCtrl.Data.HitEffectScale * dir, skillCompCtrl.Data.HitEffectScale, skillCompCtrl.Data.HitEffectScale);
                        
                        fxCtrl.Init(ResourceType.Fx.ToString() + "/" + skillCompCtrl.Data.HitEffect, skillCompCtrl.Data.HitEffectZEulerAngle);
                        fxCtrl.gameObject.SetActive(true);
                    }
                    
                }
            }
            
            char_attack.PassiveSkillCtrl.OnAttackToDamge(new Vector3(damagePoint.x, damagePoint.y, transform.position.z), this);
            
            if (string.IsNullOrEmpty(skillCompCtrl.Data.HitSound) == false)
            {
                AudioManager.PlaySound("Sounds/" + skillCompCtrl.Data.HitSound, 0.1f, 1f);
            }
        }
        
        // Buff 1 of the component goes to the target unless its effect type is
        // AttackToDebuffTarget; a zero BuffTime means no buff.
        if (skillCompCtrl.Data.BuffEffectType1 != BuffEffectType.AttackToDebuffTarget)
        {
            BuffParamBase param = BuffFactory.Instance.CreateBuffParam((BuffType)skillCompCtrl.Data.BuffType1, skillCompCtrl.Data.BuffParam1);
            // For WuGong skills the equipped WuGong's UpgradeBuffAdd lengthens the buff, so a zero
            // base time can still become a buff.
            if (param.BuffTime != 0f && skillCompCtrl.SkillCtrl.CurSkillData != null && skillCompCtrl.SkillCtrl.CurSkillData.IsWuGong)
            {
                WuGongData wuGongData = ProxyUser.Instance.GetEquipedWuGongDataBySkillId(skillCompCtrl.SkillCtrl.CurSkillData.Id);
                int wuGongLevel = 1;
                if (wuGongData != null)
                {
                    wuGongLevel = ProxyUser.Instance.RecLogin.UserInfo.WuGong[wuGongData.Id];
                    param.BuffTime += wuGongData.UpgradeBuffAdd;
                }
            }
            if (param.BuffTime != 0f)
            {
                AddBuff((BuffType)skillCompCtrl.Data.BuffType1, param);
            }
        }
        
        if (_transformShake != null)
        {
            _transformShake.Shake(0.5f, 0.05f, 20);
        }
        
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.CharacterDamage(char_attack, this);
        }
	}
	
	/// <summary>
	/// Safe to call more than once: a character already Dying returns at once, so repeated zero
	/// health updates do not replay the death.
	/// </summary>
	public void Die(CharacterBase attackCharacter, bool commitSuicide = false, int breakDir = (int)global::Gravity.GravityForceDirection.Dir_Up, float breakRate = 1)
	{
	    if (OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        
	    if (CharBodyCtrl.BodyCollider != null)
        {
	        CharBodyCtrl.BodyCollider.enabled = false;
	    }
        
        
        // A death skill takes over instead: the skill runs with TriggerDisappear as its callback,
        // the character is marked Dying, and the rest of the teardown here is skipped.
        if (OneCharacterData.SceneCharacterData.AutoSkillWhenZeroHealth != 0)
        {
            SkillCtrl.TriggerSkill(OneCharacterData.SceneCharacterData.AutoSkillWhenZeroHealth, _flipped, TriggerDisappear);
            OneCharacterData.CharacterState = CharacterState.Dying;
            return;
        }
        
        SkillCtrl.EndSkill(false);
        
        _passiveSkillCtrl.End();
        
        _hitFeelingCtrl.End();
        
        OneCharacterData.CharacterState = CharacterState.Dying;
        
        if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && !CharacterData.IsStatic)
        {
            // The break animation is used only when the animation has gravity parts and the fight
            // is neither KOF nor ThreeVSThree; otherwise the enemy flies off instead.
            if (AnimaCtrl.Gravitys.Count != 0 && FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF && FightManager.Instance.CurFightMode.FightModeType != FightModeType.ThreeVSThree)
            {
                bool breakDirFlipped = false;
                if (attackCharacter != null)
                {
                    // Example: an attacker middle x of 8 against the dying character's 5 gives 3,
                    // which is not negative, so breakDirFlipped is true.
                    breakDirFlipped = attackCharacter.GetMiddlePosition().x - GetMiddlePosition().x >= 0 ? true : false;
                }
                
                AnimaCtrl.PlayDieBreak((global::Gravity.GravityForceDirection)breakDir, breakDirFlipped, TriggerDisappear, breakRate);
                if (attackCharacter != null)
                {
                    if (attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                    {
                        _temp = 1;
                        if (_cameraShakeInfo != null)
                        {
                            _cameraShakeInfo = new CameraShakeInfo();
                        }
                        if (attackCharacter._eventCtrl.SkillCompCtrl != null)
                        {
                            _temp = attackCharacter._eventCtrl.SkillCompCtrl.Data.BreakShakeLevel;
                        }
                        
                        CameraManager.Instance.ShakeScreen2(0.07f, 0.07f, 0.1f, 1, true, ShakeType.ShakePosition, 2);
                    }
                }
                
                // The gravity component, shadow and light are turned off so that only the break
                // animation is visible.
                if (Gravity != null)
                {
                    Gravity.enabled = false;
                }
                
                if (Shadow != null)
                {
                    Shadow.gameObject.SetActive(false);
                }
                if (_lightUI != null)
                {
                    _lightUI.gameObject.SetActive(false);
                }
            }
            else 
            {
                if (CharacterData.IsStatic == false)
                {
                    // With no attacker, the character itself is used as the source of the fly.
                    if (attackCharacter == null)
                    {
                        attackCharacter = this;
                    }

                    TriggerHitBehavior(HitBehaviorType.HitFlyBehavior, attackCharacter.OneCharacterData.UserId, attackCharacter.OneCharacterData.SceneCharacterData.CharacterId, null);
					
					// If the fly started, the character disappears when the fly is ready to get
					// up; otherwise it disappears at once.
					if (CurHitBehavior is HitFlyBehavior)
					{
					    ((HitFlyBehavior)CurHitBehavior).ReadyGetUpCallback = TriggerDisappear;
					} else {
					    TriggerDisappear();
					}
                }
                else
                {
                    TriggerDisappear();
                }
            }

        }
        else
        {
            // Non-enemies, and static enemies, play the die animation unless a fly is already
            // running; only static ones are removed from this method.
            if (!(CurHitBehavior is HitFlyBehavior))
            {
                AnimaCtrl.PlayDieAnim();
                if (Gravity != null)
                {
                    Gravity.enabled = false;
                }
            }
            
            if (CharacterData.IsStatic)
            {
                if (Shadow != null)
                {
                    Shadow.gameObject.SetActive(false);
                }
                if (_lightUI != null)
                {
                    _lightUI.gameObject.SetActive(false);
                }
                if (CharacterData.HaveDieAnimation == true)
                {
                    // Invoke finds the method by its name string, so renaming TriggerDisappear
                    // breaks this delayed removal without a compile error.
                    Invoke("TriggerDisappear", CharacterData.DisTimeDieAnima);
                }
                else
                {
                    TriggerDisappear();
                }
            }
        }
        
        if (CharBodyCtrl.BodyCollider != null)
        {
	        CharBodyCtrl.BodyCollider.enabled = false;
	    }
	    
	    if (CharBodyCtrl.PhysicsCollider != null)
        {
	        CharBodyCtrl.PhysicsCollider.enabled = false;
	    }
	    
	    // A suicide does not broadcast CHARACTER_DIE.
	    if (commitSuicide == false)
	    {
	        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.CHARACTER_DIE.ToString(), this);
	    }
        
        if (CharacterUIController.HeadTalkPaoPaoController != null)
        {
            CharacterUIController.HeadTalkPaoPaoController.CharacterDie();
        }
	}
	
	/// <summary>
	/// Obstacles never flip, and calling with the current value does nothing.
	/// </summary>
	public void SetCharacterFlipped(bool flipped)
	{
        if (_flipped == flipped)
        {
            return;
        }
        
        if (CharacterData.IsObstacle)
        {
            return;
        }

        _flipped = flipped;
        
	    // Only the sign of the OffsetRoot x scale changes; example: x 1.2 with flipped true
	    // becomes -1.2, and flipping back gives 1.2 again.
	    OffsetRoot.transform.localScale = new Vector3(GetOffsetRootSymbol() * Mathf.Abs(OffsetRoot.transform.localScale.x), 
	                                                               OffsetRoot.transform.localScale.y, 
	                                                               OffsetRoot.transform.localScale.z);
	}
	
	public bool UsingSkill()
	{
	    return SkillCtrl.UsingSkill();
	}
	
	private bool _showDamage_Num = true;
	private bool _showDamage_SpriteFont = true;
	
	private float ShowDamageSpriteFontScale = 1f;
	/// <summary>
	/// Positions use a random x offset within ±0.3 and a height of half the scaled character height
	/// above the feet, so stacked numbers do not overlap exactly.
	/// </summary>
	public void ShowDamage(float damage, Color color, float scale, List<PassiveSkillType> passiveSkillType)
	{
        if (_showDamage_Num)
        {
            CharStateDisplay.Show((int)damage, 
                              GetPosition3D() + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), transform.localScale.x * Common.CharacterDefaultHeight / 2f, 0), 
                              PassiveSkillType.None, 
                              color, 
                              scale * ShowDamageSpriteFontScale);
        }
        
        // Each passive skill type adds one more popup of the same damage value, labelled with that
        // type.
        if (_showDamage_SpriteFont && passiveSkillType != null && passiveSkillType.Count > 0)
        {
            for (int i = 0; i < passiveSkillType.Count; i++)
            {
                CharStateDisplay.Show((int)damage, 
                                  GetPosition3D() + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), transform.localScale.x * Common.CharacterDefaultHeight / 2f, 0), 
                                  passiveSkillType[i], 
                                  color, 
                                  scale * ShowDamageSpriteFontScale);
            }
        }
	}
	
	/// <summary>
	/// The height comes from the transform's x scale times CharacterDefaultHeight; example: scale 2
	/// puts the middle one full CharacterDefaultHeight above the feet.
	/// </summary>
	public Vector3 GetMiddlePosition()
	{
	    return transform.position + new Vector3(0f, transform.localScale.x * Common.CharacterDefaultHeight / 2f, 0);
	}
	
	public int GetOffsetRootSymbol()
	{
	    if (_flipped)
	    {
	        return -1;
	    }
	    else
	    {
	        return 1;
	    }
	}
	
	public Vector2 GetPosition2D()
    {
        return new Vector2(transform.position.x, transform.position.y);
    }
    
    /// <summary>
    /// Drops z to 0, unlike GetMiddlePosition, which keeps the transform's z.
    /// </summary>
    public Vector3 GetPosition3D()
    {
        return new Vector3(transform.position.x, transform.position.y, 0);
    }
    
    public Vector2 GetMiddlePosition2D()
    {
        Vector2 result = GetMiddlePosition();
        return result;
    }
    
    /// <summary>
    /// Reused only as scratch storage; Vector3 is a struct, so each caller receives its own copy.
    /// </summary>
    private Vector3 _planePosition;
    public Vector3 GetPlanePosition()
    {
        _planePosition.x = transform.position.x;
        _planePosition.y = PlanePosY;
        _planePosition.z = transform.position.z;
        return _planePosition;
    }
    
    private Vector2 _planePosition2D;
    public Vector2 GetPlanePosition2D()
    {
        _planePosition2D.x = transform.position.x;
        _planePosition2D.y = PlanePosY;
        return _planePosition2D;
    }

    private bool _justDie = false;
    private float _tempOldHealth;
    
    int _tempShowDamageHealth;
    int _tempValue;
    /// <summary>
    /// The only method in this class that changes CurHealth; it clamps the value, detects the
    /// moment of death, broadcasts changes, asks the fight mode to kill at zero and shows the
    /// damage number.
    /// </summary>
    public void UpdateHealth(int health, int damageHealth, CharacterBase attackCharacter = null, bool commitSuicide = false, 
                             int breakDir = (int)global::Gravity.GravityForceDirection.Dir_Up, float breakRate = 1, bool force = false, 
                             List<PassiveSkillType> passiveSkillType = null, bool showDamage = true)
    {
        // Uses the same pause rules as Attack, but force bypasses them; during a PlotDirector plot
        // health updates go through.
        if (FightManager.Instance.CurFightMode != null)
        {
            if (FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running 
                && force == false)
            {
                if (PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
                {
                    return;
                }
            }

            if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause 
                && force == false)
            {
                if (PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
                {
                    return;
                }
            }
        }

        _justDie = false;
        
        // 记录之前的HP
        _tempOldHealth = CharacterUnit.CurHealth;
        
        // 更新当前血量
        CharacterUnit.CurHealth = health;

        // Example: health -5 is stored as 0; health 150 with MaxHealth 120 is stored as 120.
        if (CharacterUnit.CurHealth < 0)
        {
            CharacterUnit.CurHealth = 0;
        }
        
        // The BaTi broker sees the damage only while the character is still alive, and before the
        // maximum clamp.
        if (CharacterUnit.CurHealth > 0)
        {
            _baTiBrokerCtrl.OnDamage(damageHealth);
        }

        if (CharacterUnit.CurHealth > CharacterUnit.MaxHealth)
        {
            CharacterUnit.CurHealth = CharacterUnit.MaxHealth;
        }
        
        // Uses the raw health argument; example: old health 10 and new health -5 mark a fresh
        // death, and the running hit behaviour is told.
        if (_tempOldHealth > 0 && health <= 0)
        {
            _justDie = true;
        } 
        else
        {
            _justDie = false;
        }
        if (_justDie)
        {
            if (CurHitBehavior != null)
            {
                CurHitBehavior.JustDie();
            }
        }

        // Compares the old value with the raw argument, so a heal that the clamp cancels still
        // broadcasts.
        if (_tempOldHealth != health && commitSuicide == false)
        {
            BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), this);
            
            if (this == CharacterManager.Instance.Role)
            {
                BroadcastMsg.Instance.Broadcast<int, int>(MSG_FIGHT.UPDATE_ROLE_HEALTH.ToString(), damageHealth, CharacterUnit.CurHealth);
            }
        }
        CharacterUIController.UpdateUI();
        
        // Zero health is passed on every call; Die returns early once the character is Dying, so
        // repeats are harmless.
        if (CharacterUnit.CurHealth <= 0 && FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.CharacterDie(attackCharacter, this, commitSuicide, breakDir, breakRate);
        }
        
        _tempShowDamageHealth = damageHealth;
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ResourceLevel)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (damageHealth != 0)
                {
                    // Keeps only the sign of the damage; example: -30 gives -1 and 30 gives 1.
                    _tempValue = damageHealth / Mathf.Abs(damageHealth);
                }
                else
                {
                    _tempValue = 0;
                }
                // Example: damage -30, a static param of 2 and user level 10 show -1 * (int)(30 +
                // 20) = -50; only the displayed number changes.
                _tempShowDamageHealth = _tempValue * (int)(Mathf.Abs(damageHealth) + Common.GetStaticData(
                                                   StaticDataEnum.RESOURCE_LEVEL_DAMAGE_SHOW_PARAM) * ProxyUser.Instance.RecLogin.UserInfo.Lv);
            }
        }
        if (commitSuicide == false && showDamage)
        {
            // Zero or negative values are damage, shown red and smaller for Role characters and
            // white for others; positive values are heals shown in green.
            if (_tempShowDamageHealth <= 0)
            {
                if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                {
                    ShowDamage(_tempShowDamageHealth, new Color(1f, 0f, 0f, 1f), 0.7f, passiveSkillType);
                }
                else
                {
                    ShowDamage(_tempShowDamageHealth, new Color(1f, 1f, 1f, 1f), 1f, passiveSkillType);
                }
            }
            else if (_tempShowDamageHealth > 0)
            {
                ShowDamage(_tempShowDamageHealth, new Color(0f, 1f, 0f, 1f), 1f, passiveSkillType);
            }
        }
        
    }
	
	/// <summary>
	/// Writes the field directly instead of the property and clears the current hit behaviour; a
	/// natural end (autoEnd) also returns a living character to the stand animation.
	/// </summary>
	public void NotifyHitBehaviorEnd(bool autoEnd)
	{
	    _curHitBehavior = null;
	    BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), this);
	    if (autoEnd)
	    {
	        PlayStandAnim();
	    }
	    
	    CharAICtrl.OnHitBehaviorOver(autoEnd);
	}
	
	public void PlayStandAnim()
	{
	    if (CharacterUnit.CurHealth > 0)
        {
            AnimaCtrl.PlayStandAnim(0.05f);
        }
	}
	
	private List<BuffBase> _buffs = new List<BuffBase>();
	public List<BuffBase> Buffs
    {
        get
        {
            return _buffs;
        }
    }
	
	/// <summary>
	/// None and obstacles are ignored; a new buff is created and appended even when one of the same
	/// type is already present, so a type can appear more than once.
	/// </summary>
	public void AddBuff(BuffType buffType, BuffParamBase buffParam, bool needPlayFx = true, int level = 1)
    {
        if (buffType == BuffType.None)
        {
            return;
        }
        
        if (CharacterData.IsObstacle)
        {
            return;
        }

        BuffBase buff = GetBuff(buffType);

        buff = BuffFactory.Instance.CreateBuff(buffType, this, buffParam, level);
        if (buff != null)
        {
            _buffs.Add(buff);
            buff.Start(needPlayFx);
        }
    }
	
	/// <summary>
	/// Returns the first non-null buff of the type, or null.
	/// </summary>
	public BuffBase GetBuff(BuffType buffType)
    {
        if (_buffs != null)
        {
            for (int i = 0; i < _buffs.Count; i++)
            {
                if (_buffs[i] != null && _buffs[i].BuffType == buffType)
                {
                    return _buffs[i];
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// Removes only the first matching buff; other buffs of the same type stay.
    /// </summary>
    public void RemoveBuff(BuffType buffType)
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i] != null && _buffs[i].BuffType == buffType)
            {
                _buffs.RemoveAt(i);
                break;
            }
        }
    }
    
    /// <summary>
    /// Called every frame from Update; null entries in the list are skipped.
    /// </summary>
    public void BuffLogic()
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        // 这里加上判断，暂时防止出错
        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i] != null)
            {
                _buffs[i].Update();
            }
        }
    }
    
    private GameObject _lightUI;

    public void InitLight()
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        // Role gets Green, Partner Blue, a boss enemy Red, and any other character Red when a
        // fight mode other than SingleTest is running; otherwise there is no light and the shadow
        // is shown.
        string lightName = "Green";
        if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            lightName = "Green";
        }
        else if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
        {
            lightName = "Blue";
        }
        else if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && IsBoss)
        {
            lightName = "Red";
        }
        else if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            lightName = "Red";
        }
        else
        {
            lightName = string.Empty;
        }
        
        // The existing light is reused when its name already matches the chosen colour; otherwise
        // it is destroyed and a new one is loaded.
        if (_lightUI == null || _lightUI.name != "Light_" + lightName)
        {
            if (_lightUI != null)
            {
                GameObject.Destroy(_lightUI.gameObject);
            }
            if (string.IsNullOrEmpty(lightName) == false)
            {
                GameObject lightUI = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Model.ToString() + "/Other/Light_" + lightName)) as GameObject;
                if (lightUI != null)
                {
                    lightUI.name = "Light_" + lightName;
                }
                _lightUI = lightUI;
            }
        }
        
        if (_lightUI != null)
        {
            // The light is first placed and scaled under the animation root's parent, then
            // reparented to the character; Unity's parent setter keeps its world placement across
            // the move.
            _lightUI.transform.parent = AnimaCtrl.transform.parent;
            
            if (Shadow != null)
            {
                _lightUI.transform.position = Shadow.transform.position;
                Shadow.gameObject.SetActive(false);
            }
            else
            {
                _lightUI.transform.localPosition = new Vector3(0, 0, 0);
            }
            _lightUI.transform.localEulerAngles = Vector3.zero;
            if (CharacterData.LightScale != 0)
            {
                _lightUI.transform.localScale = new Vector3(CharacterData.LightScale, CharacterData.LightScale, CharacterData.LightScale);
            }
            else
            {
                // With no configured LightScale the size follows the body collider width; example:
                // width 2 gives a scale of 3.
                _lightUI.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f) * CharBodyCtrl.BodyCollider.size.x;
            }
            _lightUI.transform.parent = transform;
            
            // The local x scale is forced positive.
            _lightUI.transform.localScale = new Vector3(Mathf.Abs(_lightUI.transform.localScale.x), _lightUI.transform.localScale.y, _lightUI.transform.localScale.z);
            
            _lightUI.gameObject.SetActive(true);
        }
        else
        {
            if (Shadow != null)
            {
                Shadow.gameObject.SetActive(true);
            }
        }
    }
	
	private bool _fixedBody;
	public bool FixedBody
    {
        get
        {
            return _fixedBody;
        }
        set
        {
            _fixedBody = value;
        }
    }
    
    private bool _vertigo;
    public bool Vertigo
    {
        get
        {
            return _vertigo;
        }
        set
        {
            _vertigo = value;
        }
    }
    
    private bool _invincible;
    public bool Invincible
    {
        // The scene-data flag wins in both directions: the getter returns true whenever it is set,
        // and the setter cannot clear the field while it is set.
        get
        {
            if (OneCharacterData.SceneCharacterData.Invincible)
            {
                return true;
            }
            return _invincible;
        }
        set
        {
            if (value == false && OneCharacterData.SceneCharacterData.Invincible)
            {
                _invincible = true;
                return;
            }
            _invincible = value;
        }
    }
    
    private bool _baTi;
    public bool BaTi
    {
        get
        {
            return _baTi;
        }
        set
        {
            _baTi = value;
        }
    }
    
    /// <summary>
    /// Only ends a running behaviour; CurHitBehavior is not cleared here, so clearing is left to
    /// NotifyHitBehaviorEnd.
    /// </summary>
    public void SetHitBehaviorEnd(bool autoEnd)
    {
        if (CurHitBehavior != null)
        {
            CurHitBehavior.End(autoEnd);
        }
    }
    public void OnTriggerEdge(DirectionType directionType)
    {
        if (CharAICtrl != null)
        {
            CharAICtrl.OnTriggerEdge(directionType);
        }
    }

    private bool _disappear;
    public bool Disappear
    {
        get
        {
            return _disappear;
        }
    }

    private bool _appear;
    public bool IsAppear
    {
        get
        {
            return _appear;
        }
    }
    
    /// <summary>
    /// In modes with NotNeedDisappear nothing happens, and Disappear stays false; without a fight
    /// mode only the flag is set.
    /// </summary>
    public void TriggerDisappear()
    {
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.NotNeedDisappear)
        {
            return;
        }
        
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.CharacterDisappear(this);
            
            if (LevelSpawner != null)
            {
                // Spawner characters follow the level's ReturnCharacter setting; others are
                // destroyed with true.
                CharacterManager.Instance.DestroyCharacter(this, LevelSpawner.LevelMode.Manager.LevelData.ReturnCharacter);
            }
            else
            {
                CharacterManager.Instance.DestroyCharacter(this, true);
            }
        }
        
        _disappear = true;
    }
    
    public Transform GetBulletPoint(int index = 0)
    {
        // Example: with two bullet points, index 1 returns the second one and index 2 falls back
        // to the feet; an empty list always returns the feet.
        if (BulletPoints.Count - 1 >= index)
        {
            return BulletPoints[index];
        }
        else
        {
            // 脚底
            return transform;
        }
    }
    
    /// <summary>
    /// Publishes a REC_ATTACK message with zero health and zero attacker ids on the local
    /// broadcast, so the death goes through whatever handles received attacks; force sets both
    /// CommitSuicide and Force.
    /// </summary>
    public void CommitSuicide(bool force = false)
    {
        RecAttack recAttack = new RecAttack();
        recAttack.UserId = OneCharacterData.UserId;
        recAttack.CharacterId = OneCharacterData.SceneCharacterData.CharacterId;
        recAttack.AttackUserId = 0;
        recAttack.AttackCharId = 0;
        recAttack.SkillId = 0;
        recAttack.DamageHealth = 0;
        recAttack.CurHealth = 0;
        recAttack.CommitSuicide = force;
        recAttack.Force = force;
        
        BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), recAttack);
    }
    
    public void AddCharColliderCtrl(CharColliderController ctrl)
    {
        if (ctrl != null)
        {
            ColliderCtrl = ctrl;
        }
    }
    
    /// <summary>
    /// Any non-null argument restores the controller captured on the first Init, whichever
    /// controller is passed.
    /// </summary>
    public void RemoveCharColliderCtrl(CharColliderController ctrl)
    {
        if (ctrl != null)
        {
            ColliderCtrl = _oldColliderCtrl;
        }
    }
    
    public void AddAttackPointCtrl(CharAttackPointController ctrl)
    {
        if (ctrl != null)
        {
            AttackPointCtrl = ctrl;
        }
    }
    
    public void RemoveAttackPointCtrl(CharAttackPointController ctrl)
    {
        if (ctrl != null)
        {
            AttackPointCtrl = _oldAttackPointCtrl;
        }
    }
    
    float _realiveTime;
    /// <summary>
    /// Two calls in the same frame see the same Time.time, so the second one is ignored.
    /// </summary>
    public void Realive(bool invincible = true)
    {
        if (_realiveTime != 0 && _realiveTime == Time.time)
        {
            return;
        }
        
        _realiveTime = Time.time;
        
        
        OneCharacterData.CharacterState = CharacterState.Fighting;
        OneCharacterData.InitPos = GetPosition3D();
        // Re-runs the full Init with the stored base attack, defence, base max health, passive
        // skills, weapon and skin, so every controller is rebuilt from the current state; the
        // fight mode adjusts the base values again, as on the first Init. InitPos is set
        // to the current position first, so the character revives where it fell rather than at its
        // spawn point.
        Init(OneCharacterData, CharacterUnit.OldAttack, CharacterUnit.Defence, CharacterUnit.MaxOldHealth, IsBoss,
            LevelSpawner, true, true, _passiveSkillCtrl.PassiveSkillParams,
            _weaponCtrl.WeaponId, _skinId);
        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), this);
        SkillCtrl.EndSkill(false);
        AnimaCtrl.PlayStandAnim(0f);
        CharacterUIController.UpdateUI();
        
        // The 3-second invincibility is requested from the server when this client sends, applied
        // locally in single play, and not applied here for received characters.
        if (invincible)
        {
            BuffInvincibleParam param = new BuffInvincibleParam();
            param.DelayTime = 0f;
            param.BuffTime = 3f;
            if (OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
            {
                ReqAddBuff req = new ReqAddBuff();
                req.UserId = new int[]{OneCharacterData.UserId};
                req.CharacterId = new byte[]{CharacterData.Id};
                req.BuffType = (int)BuffType.BuffInvincible;
                req.BuffParam = param.ToString();
                req.SendMessage();
            }
            else if (OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
            {
                AddBuff(BuffType.BuffInvincible, param);
            }
        }
        
        // Reviving the Role sets the fight back to Running.
        if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running);
            BroadcastMsg.Instance.Broadcast<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OneCharacterData.UserId, CharacterData.Id);
        }

        foreach (KeyValuePair<int, SkillBtnBehaviorBase> behavior in SkillCtrl.SkillBtnBehaviors)
        {
			// Energy skills start full; StatisticsCtrl.CurEnerge is set for each such button, so
			// with several it ends at the CoolDown of the last one visited.
			if (behavior.Value.SkillData.CDType == 1) // 能量CD
			{
				StatisticsCtrl.CurEnerge = behavior.Value.SkillData.CoolDown;
				behavior.Value.CurValue = behavior.Value.SkillData.CoolDown;
				behavior.Value.UpdateDisplay();
			}
        }

		SkillCtrl.OnUpdateSkillEnergePoint();
		BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), this);

        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.REALIVE_SUCCESS.ToString());
    }
    
    /// <summary>
    /// Forwarded only while an AI id is active.
    /// </summary>
    public void OnHitSuccess()
    {
        if (CharAICtrl != null)
        {
            if (CharAICtrl.CurAIId != 0)
            {
                CharAICtrl.OnHitSuccess();
            }
        }
    }
    
    public void OnBigSkillByIndex(int index)
    {
        _passiveSkillCtrl.OnBigSkillByIndex(index);
    }
    
    /// <summary>
    /// Ends passive skills when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (_passiveSkillCtrl != null)
        {
            _passiveSkillCtrl.End();
        }
    }
    [HideInInspector]
    public List<SpriteRenderer> PreloadSprites;
    
    public void OnEquipWeapon(int weaponId)
    {
        AnimaCtrl.OnEquipWeapon(weaponId);
    }
}
