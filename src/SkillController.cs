/*
 * Loads a character's skills once from its comma-separated skill lists and builds, for each skill,
 * its movement segments, its button behavior and one SkillCompController per non-zero component
 * slot. After Init, TriggerSkill makes a skill current and may first route an ultimate through the
 * fight mode's UI. TriggerSkillCallback then plays the skill's animation, adjusts energy and fires
 * its start components. Update ticks every component, the normal-attack link timer and skill
 * movement, and EndSkill stops started components, clears the current skill and runs the stored
 * end callback. Later Init calls reuse the first tables, because InitData runs once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillController
{
    //角色自己
    private CharacterBase _character;

    /// <summary>
    /// 等级技能数据
    /// </summary>
    private List<SkillData> _skillDatas;
    //评价用
    public Dictionary<int, Dictionary<int, int>> EventSkillCompCounts = new Dictionary<int, Dictionary<int, int>>();//技能Id->(技能组件Id->数量)
    /// <summary>
    /// Number of non-zero component slots per skill, from 0 to 4, counted in InitData.
    /// </summary>
    public Dictionary<int, int> CompCounts = new Dictionary<int, int>();//技能ID-> 技能组件数量
    //技能位移
    private Dictionary<int, float[]> _skillMoveDistances = new Dictionary<int, float[]>();//技能Id->技能每段位移距离
    private Dictionary<int, float[]> _skillMoveTime = new Dictionary<int, float[]>();//技能ID->技能每段位移时间

    /// <summary>
    /// 角色的普通攻击技能Id
    /// </summary>
    private int[] _normalSkillIds;
    /// <summary>
    /// 角色的固定技能Id(闪避技能)
    /// </summary>
    private int[] _fixedSkillIds;
    /// <summary>
    /// 角色的武功技能id
    /// </summary>
    private int[] _wuGongSkillIds;

    //当前技能data
    private SkillData _curSkillData;
    //当前技能Id
    private int _curSkillId;
    //当前技能组件控制器
    private Dictionary<int, List<SkillCompController>> _skillCompCtrls = new Dictionary<int, List<SkillCompController>>();

    //技能与技能按钮行为
    private Dictionary<int, SkillBtnBehaviorBase> _skillBtnBehaviors;

    /// <summary>
    /// Reset to 0 by TriggerSkill; TriggerEvent_CreateCharacter adds it into the UserId of spawned
    /// characters.
    /// </summary>
    private int _curSkillEventIndex;

    /// <summary>
    /// 初始化数据
    /// </summary>
    private bool _initData;

    //普通攻击连接标记
    private float _normalEndLinkTiming;
    //结束技能回调
    private Callback _endSkillCallback;

    /// <summary>
    /// Set true when the fight mode accepts the ultimate UI, and cleared in TriggerSkillCallback;
    /// while true, UltralSkillEffect(false) returns early.
    /// </summary>
    private bool _ultralSkillUI;

    /// <summary>
    /// Scratch values for GetSkillIdByIndex and GetIndexBySkillId, overwritten on every call.
    /// </summary>
    private int _foreIndex;
    private int _tempSkillId;
    private int _tempIndex;

    //技能位移状态
    private bool _skillMove;
    /// <summary>
    /// Speed is segment distance divided by segment time, Timing is the elapsed time in the current
    /// segment, and MovingTime is that segment's length.
    /// </summary>
    private float _skillMoveSpeed;
    private float _skillMoveTiming;
    private float _skillMovingTime;

    /// <summary>
    /// 普通攻击连接
    /// </summary>
    public bool NormalEndLink;
    /// <summary>
    /// 普通攻击之后不能移动标记
    /// </summary>
    public bool NormalCanNotMove;

    /// <summary>
    /// 角色行为数据
    /// </summary>
    public CharacterBase Character
    {
        get { return _character; }
    }
    /// <summary>
    /// 等级技能数据
    /// </summary>
    public List<SkillData> SkillDatas
    {
        get
        {
            return _skillDatas;
        }
    }

    /// <summary>
    /// 技能每段位移距离
    /// </summary>
    public Dictionary<int, float[]> SkillMoveDistances
    {
        get { return _skillMoveDistances; }
    }
    /// <summary>
    /// 技能移动时间
    /// </summary>
    public Dictionary<int, float[]> SkillMoveTime
    {
        get { return _skillMoveTime; }
    }
	/// <summary>
	/// 角色的普通攻击技能Id
	/// </summary>
	public int[] NormalSkillIds
	{
		get { return _normalSkillIds; }
	}
	/// <summary>
	/// 角色的固定技能Id(闪避技能)
	/// </summary>
	public int[] FixedSkillIds
	{
		get { return _fixedSkillIds; }
	}
	/// <summary>
	/// 角色的武功技能id
	/// </summary>
	public int[] WuGongSkillIds
	{
		get { return _wuGongSkillIds; }
	}
	/// <summary>
	/// 当前技能data
	/// </summary>
	public SkillData CurSkillData
	{
		get { return _curSkillData; }
		set { _curSkillData = value; }
	}

    /// <summary>
    /// 技能组件
    /// </summary>
    public Dictionary<int, List<SkillCompController>> SkillCompCtrls
    {
        get { return _skillCompCtrls; }
    }

    /// <summary>
    /// 当前技能Id
    /// </summary>
    public int CurSkillId
    {
        get { return _curSkillId; }
        set { _curSkillId = value; }
    }

    /// <summary>
    /// 技能与技能按钮行为
    /// </summary>
    public Dictionary<int, SkillBtnBehaviorBase> SkillBtnBehaviors
    {
        get { return _skillBtnBehaviors; }
    }

    /// <summary>
    /// Sums the per-component counts registered in InitData; for example Comp1Count 2 and
    /// Comp2Count 3 give 5. Unknown skills give 0.
    /// </summary>
    public int GetEventSkillCompAllCount(int skillId)
    {
        int count = 0;
        if (!EventSkillCompCounts.ContainsKey(skillId))
        {
            return count;
        }
        foreach (KeyValuePair<int, int> kvp in EventSkillCompCounts[skillId])
        {
            count += kvp.Value;
        }
        return count;
    }

    public int CurSkillEventIndex
    {
        get { return _curSkillEventIndex; }
        set { _curSkillEventIndex = value; }
    }

    /// <summary>
    /// 初始化角色技能数据
    /// </summary>
    private void InitData()
    {
        // Runs once per controller; later Init calls skip the rebuild even for a different
        // character.
        if (_initData)
        {
            return;
        }
        _ultralSkillUI = false;
        List<int> skillIds = new List<int>();
        //玩家技能id
        _normalSkillIds = Util.GetIntArrayFromString(_character.CharacterData.NormalSkill, ',');
        _fixedSkillIds = Util.GetIntArrayFromString(_character.CharacterData.FixedSkills, ',');
        _wuGongSkillIds = Util.GetIntArrayFromString(_character.CharacterData.WuGongSkills, ',');
        int[] characterSkillIds = Util.GetIntArrayFromString(_character.CharacterData.Skills, ',');

        if (_normalSkillIds != null)
        {
            for (int i = 0; i < _normalSkillIds.Length; i++)
            {
                skillIds.Add(_normalSkillIds[i]);
            }
        }
        else
        {
            _normalSkillIds = new int[0];
        }

        if (_fixedSkillIds != null)
        {
            for (int i = 0; i < _fixedSkillIds.Length; i++)
            {
                skillIds.Add(_fixedSkillIds[i]);
            }
        }
        else
        {
            _fixedSkillIds = new int[0];
        }

        if (_wuGongSkillIds != null)
        {
            for (int i = 0; i < _wuGongSkillIds.Length; i++)
            {
                skillIds.Add(_wuGongSkillIds[i]);
            }
        }
        else
        {
            _wuGongSkillIds = new int[0];
        }
        if (characterSkillIds != null)
        {
            for (int j = 0; j < characterSkillIds.Length; j++)
            {
                skillIds.Add(characterSkillIds[j]);
            }
        }
        else
        {
            characterSkillIds = new int[0];
        }
        _skillDatas = new List<SkillData>();
        _skillMoveDistances.Clear();
        _skillMoveTime.Clear();

        _skillBtnBehaviors = new Dictionary<int, SkillBtnBehaviorBase>();

        // Ids are visited as normal, fixed, wugong, then other skills. An id listed twice makes
        // Dictionary.Add throw at the movement tables.
        for (int i = 0; i < skillIds.Count; i++)
        {
            // Ids with no table entry are skipped, so they get no movement, button or component
            // entries.
            SkillData Data = DataManager.SkillData.GetObject(skillIds[i], false);
            if (Data == null)
            {
                continue;
            }

            // Line breaks are trimmed, then the string is split on ';' into one value per movement
            // segment; SkillMove picks a segment by its index.
            float[] distances = Util.GetFloatArrayFromString(Data.SkillMoveDis.Trim(new char[] { '\r', '\n' }), ';');
            float[] times = Util.GetFloatArrayFromString(Data.SkillMoveTime.Trim(new char[] { '\r', '\n' }), ';');
            _skillMoveDistances.Add(Data.Id, distances);
            _skillMoveTime.Add(Data.Id, times);
            _skillDatas.Add(Data);

            SkillBtnBehaviorBase behavior = null;
            // CDType 0 uses a simple cooldown and 1 uses stored energy; any other value stores
            // null as the skill's behavior.
            if (Data.CDType == 0)
            {
                behavior = new SkillBtnBehaviorEasyCoolDown();
                behavior.Init(Data);
            }
            else if (Data.CDType == 1)
            {
                behavior = new SkillBtnBehaviorReserveEnergy();
                behavior.Init(Data);
            }
            _skillBtnBehaviors.Add(Data.Id, behavior);
        }
        _skillCompCtrls.Clear();
        EventSkillCompCounts.Clear();
        CompCounts.Clear();
        // Slots Comp1 to Comp4 are read in order, and 0 means empty, so list positions follow the
        // order of the non-empty slots. GetCompCtrlByIndex and GetSkillCompIndex use these
        // positions. The same component id in two slots of one skill makes the count dictionary's
        // Add throw.
        for (int i = 0; i < _skillDatas.Count; i++)
        {
            if (!_skillCompCtrls.ContainsKey(_skillDatas[i].Id))
            {
                _skillCompCtrls.Add(_skillDatas[i].Id, new List<SkillCompController>());
            }
            EventSkillCompCounts.Add(_skillDatas[i].Id, new Dictionary<int, int>());

            CompCounts.Add(_skillDatas[i].Id, 0);

            if (_skillDatas[i].Comp1 != 0)
            {
                SkillCompController comp = new SkillCompController();
                comp.Init(this, _skillDatas[i], _skillDatas[i].Comp1);
                _skillCompCtrls[_skillDatas[i].Id].Add(comp);

                EventSkillCompCounts[_skillDatas[i].Id].Add(_skillDatas[i].Comp1, _skillDatas[i].Comp1Count);

                CompCounts[_skillDatas[i].Id]++;
            }
            if (_skillDatas[i].Comp2 != 0)
            {
                SkillCompController comp = new SkillCompController();
                comp.Init(this, _skillDatas[i], _skillDatas[i].Comp2);
                _skillCompCtrls[_skillDatas[i].Id].Add(comp);

                EventSkillCompCounts[_skillDatas[i].Id].Add(_skillDatas[i].Comp2, _skillDatas[i].Comp2Count);
                CompCounts[_skillDatas[i].Id]++;
            }
            if (_skillDatas[i].Comp3 != 0)
            {
                SkillCompController comp = new SkillCompController();
                comp.Init(this, _skillDatas[i], _skillDatas[i].Comp3);
                _skillCompCtrls[_skillDatas[i].Id].Add(comp);

                EventSkillCompCounts[_skillDatas[i].Id].Add(_skillDatas[i].Comp3, _skillDatas[i].Comp3Count);
                CompCounts[_skillDatas[i].Id]++;
            }
            if (_skillDatas[i].Comp4 != 0)
            {
                SkillCompController comp = new SkillCompController();
                comp.Init(this, _skillDatas[i], _skillDatas[i].Comp4);
                _skillCompCtrls[_skillDatas[i].Id].Add(comp);

                EventSkillCompCounts[_skillDatas[i].Id].Add(_skillDatas[i].Comp4, _skillDatas[i].Comp4Count);
                CompCounts[_skillDatas[i].Id]++;
            }
        }
        _initData = true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CharacterBase character)
    {
        _character = character;
        InitData();

        // The link and movement state is reset on every Init, even when InitData skipped.
        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0.0f;

        EndSkillMoving();
    }

    /// <summary>
    /// Indexes the current skill's component list; returns null when the current skill has no list
    /// or which is past its end.
    /// </summary>
    public SkillCompController GetCompCtrlByIndex(int which)
    {
        if (!_skillCompCtrls.ContainsKey(_curSkillId))
        {
            return null;
        }
        if (_skillCompCtrls[_curSkillId].Count <= which)
        {
            return null;
        }
        return _skillCompCtrls[_curSkillId][which];
    }

    /// <summary>
    /// Linear search by component data id; returns null for an unknown skill or component.
    /// </summary>
    public SkillCompController GetCompCtrlById(int skillId, int compId)
    {
        if (!_skillCompCtrls.ContainsKey(skillId))
        {
            return null;
        }
        foreach (var item in _skillCompCtrls[skillId])
        {
            if (item.Data.Id == compId)
            {
                return item;
            }
        }
        return null;
    }

    public void Update()
    {
        // Ticks every component of every skill, not only the current one, so components can keep
        // running after the skill changes.
        if (_skillCompCtrls != null && _skillCompCtrls.Count != 0)
        {
            foreach (List<SkillCompController> comps in _skillCompCtrls.Values)
            {
                for (int i = 0, iMax = comps.Count; i < iMax; ++i)
                {
                    comps[i].Update();
                }
            }
        }

        //普通攻击连接
        if (NormalEndLink)
        {
            // The link window counts up from EndLink. At 0.1 s it releases movement once, with a
            // broadcast only when the current skill is a normal attack, and at 0.75 s
            // EndNormalSkillLink closes it.
            _normalEndLinkTiming += Time.deltaTime;
            if (_normalEndLinkTiming >= 0.75f)
            {
                EndNormalSkillLink();
            }
            if (NormalCanNotMove && _normalEndLinkTiming >= 0.1f)
            {
                if (IsNormalSkill(_curSkillId))
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), _character.OneCharacterData.UserId);
                }
                NormalCanNotMove = false;
            }
        }

        SkillMovingLogic();
    }

    /// <summary>
    /// The skill data is looked up first. If it is missing, CurSkillData stays null and nothing
    /// plays, but the callback is still stored and the link state is still reset.
    /// </summary>
    public void TriggerSkill(int skillId, bool flipped = false, Callback endSkillCallback = null)
    {
        CurSkillEventIndex = 0;
        _endSkillCallback = endSkillCallback;
        if (_character.SkillCtrl.SetCurSkillData(skillId))
        {
            _character.SkillCtrl.CurSkillId = skillId;
        }
        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0;
        //播放镜头效果
        if (CurSkillData != null && CurSkillData.IsUltralSkill)
        {
            //判断是否是武功
            if (FightManager.Instance.CurFightMode != null && _character.CharacterType == CharacterType.Role)
            {
                // For a Role's non-wugong ultimate, the fight mode decides whether to show the
                // ultimate UI. If it does, the skill is deferred to the delegate, which runs when
                // the UI finishes; the character is invincible until then and every enemy gets
                // BuffFixedBody. The delegate lifts invincibility, plays the skill and ends those
                // buffs.
                if (CurSkillData.IsWuGong == false)
                {
                    //主角的技能判断
                    if (FightManager.Instance.CurFightMode.UltralSkillUI(_character.CharacterData, new Callback(delegate ()
                    {
                        _character.Invincible = false;
                        TriggerSkillCallback(skillId, flipped, endSkillCallback);
                        //主角的武功释放完毕后找除主角外的，同Camp派系的敌方角色状态改回正常
                        foreach (KeyValuePair<int, List<CharacterBase>> allCharacters in CharacterManager.Instance.AllCharacters)
                        {
                            if (allCharacters.Value != null)
                            {
                                for (int i = 0; i < allCharacters.Value.Count; i++)
                                {
                                    if (Common.IncludeCharacterType(EffectTargetType.Enemy, (_character.OneCharacterData.SceneCharacterData.CharacterType), (allCharacters.Value[i].OneCharacterData.SceneCharacterData.CharacterType)))
                                    {
                                        BuffBase buff = allCharacters.Value[i].GetBuff(BuffType.BuffFixedBody);
                                        if (buff != null)
                                        {
                                            buff.End();
                                        }
                                    }
                                }
                            }
                        }

                    })))
                    {
                        _ultralSkillUI = true;
                        _character.Invincible = true;

                        //主角的大招动画释放时，将除主角外的，同Camp派系的敌方角色状态设置为固体状态
                        foreach (KeyValuePair<int, List<CharacterBase>> allCharacters in CharacterManager.Instance.AllCharacters)
                        {
                            if (allCharacters.Value != null)
                            {
                                for (int i = 0; i < allCharacters.Value.Count; i++)
                                {
                                    if (Common.IncludeCharacterType(EffectTargetType.Enemy, (_character.OneCharacterData.SceneCharacterData.CharacterType), (allCharacters.Value[i].OneCharacterData.SceneCharacterData.CharacterType)))
                                    {
                                        //调用给角色添加buff的方法给player施加buff
                                        BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffFixedBody, "99999" + ";" + "0");
                                        allCharacters.Value[i].AddBuff(BuffType.BuffFixedBody, buffParam);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //直接释放技能
                        TriggerSkillCallback(skillId, flipped, endSkillCallback);
                    }
                }
                else
                {
                    //直接释放技能
                    TriggerSkillCallback(skillId, flipped, endSkillCallback);
                }
            }
            else
            {
                //直接释放技能
                TriggerSkillCallback(skillId, flipped, endSkillCallback);
            }
            // Runs for every ultimate, whichever branch above was taken.
            UltralSkillEffect(true);
        }
        else if (CurSkillData != null)
        {
            TriggerSkillCallback(skillId, flipped, endSkillCallback);
        }
    }
    /// <summary>
    /// Does the actual cast; it may run later from the ultimate UI delegate, which is why it
    /// reloads the skill data.
    /// </summary>
    private void TriggerSkillCallback(int skillId, bool flipped = false, Callback endSkillCallback = null)
    {
        _ultralSkillUI = false;
        //取消位移准备状态
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove, true);
        if (_character.SkillCtrl.SetCurSkillData(skillId))
        {
            _character.SkillCtrl.CurSkillId = skillId;
        }
        // An Index of -1 means the skill plays no skill animation.
        if (CurSkillData.Index != -1)
        {
            _character.AnimaCtrl.PlaySkillAnim(CurSkillData.Index);
        }
        // CDType 1 skills push 0 to the energy display through SetEnergePoint, which does not
        // change CurEnerge. Other non-normal skills raise CurEnerge by one first (2 becomes 3) and
        // then push the new value.
        if (CurSkillData.CDType == 1)
        {
            _character.StatisticsCtrl.SetEnergePoint(0);
        }
        if ((CurSkillData.CDType != 1))
        {
            if (!IsNormalSkill(CurSkillData.Id))
            {
                _character.StatisticsCtrl.SetEnergePoint(++_character.StatisticsCtrl.CurEnerge);
            }
        }

        //改变朝向
        _character.SetCharacterFlipped(flipped);

        //---发送开启技能 停止之前技能的同步移动位置
        Broadcast.BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), _character);

        // skillId must be one loaded by InitData, since both dictionaries are indexed directly
        // here.
        foreach (var item in _character.SkillCtrl.SkillCompCtrls[skillId])
        {
            if (item.Data.TriggerAtStart == true)
            {
                item.Trigger();
            }
        }

        _skillBtnBehaviors[skillId].TriggerSkillSuccess();

        //武功
        if (CurSkillData.IsWuGong)
        {
            HandleWuGong(CurSkillData);
        }
        // GetIndexBySkillId is 1-based among the other skills, so 0 means the skill is a normal,
        // fixed or wugong skill, or not found.
        int commandBigSkillIndex = GetIndexBySkillId(skillId);
        //只有大招按钮才会刷新技能描述
        if (commandBigSkillIndex != 0)
        {
            _character.OnBigSkillByIndex(commandBigSkillIndex);
        }
    }
    /// <summary>
    /// 当前技能数据
    /// </summary>
    public bool SetCurSkillData(int skillId)
    {
        // Overwrites CurSkillData even when the lookup fails, leaving it null.
        CurSkillData = DataManager.SkillData.GetObject(skillId);
        if (CurSkillData != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns at once when there is no fight mode. Otherwise it ends every started component of
    /// every skill and clears CurSkillData, so UsingSkill turns false; _curSkillId keeps the last
    /// skill.
    /// </summary>
    public void EndSkill(bool eventEnd = false)
    {
        if (FightManager.Instance.CurFightMode == null)
            return;

        if (_character.WuGongEffect != null)
        {
            _character.WuGongEffect.EndSkill();
        }

        if (CurSkillData != null)
        {
            if (CurSkillData.IsUltralSkill)
            {
                UltralSkillEffect(false);
            }
            if (Character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), CurSkillData.Id);
            }

        }

        foreach (List<SkillCompController> comps in _skillCompCtrls.Values)
        {
            foreach (var comp in comps)
            {
                if (comp.Start)
                {
                    comp.End();
                }
            }
        }
        CurSkillData = null;

        //重置统计面板
        _character.StatisticsCtrl.OnEndSkill();
        //取消感知时间
        _character.HitFeelingCtrl.End();

        //移动位移stop
        _character.MoveCtrl.CanFreeMoveWhenSkill = false;

        // The callback fires only for event-driven ends. It is cleared before it runs, so a nested
        // EndSkill cannot run it twice; for other ends it stays stored until the next TriggerSkill
        // replaces it.
        if (_endSkillCallback != null && eventEnd)
        {
            Callback temp = _endSkillCallback;
            _endSkillCallback = null;
            temp();
        }

        EndSkillMoving();

        //---发送结束
        Broadcast.BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), _character);
    }

    /// <summary>
    /// Closes the link window and resets its flags and timer; the end broadcast is sent only when
    /// the current skill is a normal attack.
    /// </summary>
    public void EndNormalSkillLink()
    {
        if (IsNormalSkill(_curSkillId))
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), _character.OneCharacterData.UserId);
        }
        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0.0f;
    }

    /// <summary>
    /// Opens the link window that Update times, but only for normal attacks.
    /// </summary>
    public void EndLink()
    {
        if (IsNormalSkill(_curSkillId))
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), _character.OneCharacterData.UserId, _curSkillId);
            //---发送结束 停止之前技能的同步移动位置
            Broadcast.BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), _character);
            NormalEndLink = true;
            NormalCanNotMove = true;
        }
    }

    /// <summary>
    /// 获取技能组件顺序
    /// </summary>
    public int GetSkillCompIndex(SkillCompController skillCompCtrl)
    {
        foreach (List<SkillCompController> comps in _skillCompCtrls.Values)
        {
            for (int i = 0; i < comps.Count; i++)
            {
                if (comps[i] == skillCompCtrl)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 获得技能的所有技能组件Id
    /// </summary>
    public List<int> GetAllSkillCompIds(int skillId)
    {
        List<int> ids = new List<int>();
        int id = DataManager.SkillData.GetObject(skillId).Comp1;
        if (id != 0)
        {
            ids.Add(id);
        }
        id = DataManager.SkillData.GetObject(skillId).Comp2;
        if (id != 0)
        {
            ids.Add(id);
        }
        id = DataManager.SkillData.GetObject(skillId).Comp3;
        if (id != 0)
        {
            ids.Add(id);
        }
        id = DataManager.SkillData.GetObject(skillId).Comp4;
        if (id != 0)
        {
            ids.Add(id);
        }
        return ids;
    }

    /// <summary>
    /// These lookups rely on InitData having replaced null id arrays with empty ones.
    /// </summary>
    public bool IsNormalSkill(int skillId)
    {
        for (int i = 0; i < _normalSkillIds.Length; i++)
        {
            if (skillId == _normalSkillIds[i])
                return true;
        }
        return false;
    }
    public bool IsFixedSkill(int skillId)
    {
        for (int i = 0; i < _fixedSkillIds.Length; i++)
        {
            if (skillId == _fixedSkillIds[i])
                return true;
        }
        return false;
    }

    public bool IsWuGongSkill(int skillId)
    {
        for (int i = 0; i < _wuGongSkillIds.Length; i++)
        {
            if (skillId == _wuGongSkillIds[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// 是否正在使用技能
    /// </summary>
    public bool UsingSkill()
    {
        return CurSkillData != null ? true : false;
    }

    /// <summary>
    /// 返回普通技能组的最后一个技能Id
    /// </summary>
    public int GetLastNormalSkillId()
    {
        if (_normalSkillIds != null && _normalSkillIds.Length > 0)
        {
            return _normalSkillIds[_normalSkillIds.Length - 1];
        }
        return 0;
    }

    /// <summary>
    /// Only the first CDType 1 skill in load order gets CurEnerge pushed into its button, and its
    /// display is refreshed.
    /// </summary>
    public void OnUpdateSkillEnergePoint()
    {
        SkillData skillData = null;
        foreach (SkillData temp in _skillDatas)
        {
            if (temp.CDType == 1)
            {
                skillData = temp;
                break;
            }
        }
        if (skillData == null)
        {
            return;
        }
        if (skillData.CDType == 1)
        {
            _character.SkillCtrl.SkillBtnBehaviors[skillData.Id].ChangeCurValue(_character.StatisticsCtrl.CurEnerge);
            _character.SkillCtrl.SkillBtnBehaviors[skillData.Id].UpdateDisplay();
        }
    }

    /// <summary>
    /// Walks the buttons in the dictionary's enumeration order and keeps the last other skill that
    /// is ready, or any other skill when ignoreCD is set. If none is found it falls back to the
    /// first normal attack, and then to 0.
    /// </summary>
    public int GetLastCanUseSkillId(bool ignoreCD = false)
    {
        int tempSkillId = 0;
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> temp in SkillBtnBehaviors)
        {
            if (temp.Value.CoolDown == false || ignoreCD == true)
            {
                if (IsNormalSkill(temp.Key) == false && IsFixedSkill(temp.Key) == false && IsWuGongSkill(temp.Key) == false)
                {
                    tempSkillId = temp.Key;
                }
            }
        }
        if (tempSkillId == 0)
        {
            if (_normalSkillIds != null && _normalSkillIds.Length > 0)
            {
                tempSkillId = _normalSkillIds[0];
            }
        }
        return tempSkillId;
    }

    /// <summary>
    /// The index is 0-based over all other skills, ready or cooling. An index out of range gives
    /// false.
    /// </summary>
    public bool IsCoolDownByIndex(int index)
    {
        int foreIndex = 0;
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> temp in SkillBtnBehaviors)
        {
            if (IsNormalSkill(temp.Key) == false && IsFixedSkill(temp.Key) == false && IsWuGongSkill(temp.Key) == false)
            {
                if (foreIndex == index)
                {
                    if (temp.Value.CoolDown == true)
                    {
                        return true;
                    }
                    return false;
                }
                foreIndex++;
            }
        }
        return false;
    }

    /// <summary>
    /// Unknown skill ids count as not cooling down.
    /// </summary>
    public bool IsCoolDown(int skillId)
    {
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> temp in SkillBtnBehaviors)
        {
            if (temp.Key == skillId)
            {
                if (temp.Value.CoolDown == true)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// The index is 0-based over other skills that are ready (or all of them with ignoreCD).
    /// Cooling skills are skipped, so with A cooling and B, C ready, index 0 gives B. With no match
    /// it falls back to the first normal attack.
    /// </summary>
    public int GetSkillIdByIndex(int index, bool ignoreCD = false)
    {
        _tempSkillId = 0;
        _foreIndex = 0;
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> temp in SkillBtnBehaviors)
        {
            if (temp.Value.CoolDown == false || ignoreCD == true)//冷却中或者无视冷却
            {
                if (IsNormalSkill(temp.Key) == false && IsFixedSkill(temp.Key) == false && IsWuGongSkill(temp.Key) == false)
                {
                    if (_foreIndex == index)
                    {
                        _tempSkillId = temp.Key;
                        break;
                    }
                    _foreIndex++;
                }
            }
        }

        if (_tempSkillId == 0)
        {
            if (_normalSkillIds != null && _normalSkillIds.Length > 0)
            {
                _tempSkillId = _normalSkillIds[0];
            }
        }

        return _tempSkillId;
    }

    /// <summary>
    /// The result is 1-based and does not skip cooling skills: with other skills A, B and C, B
    /// gives 2. Skills outside that set give 0.
    /// </summary>
    public int GetIndexBySkillId(int skillId)
    {
        _tempIndex = 0;
        foreach (KeyValuePair<int, SkillBtnBehaviorBase> temp in SkillBtnBehaviors)
        {
            if (IsNormalSkill(temp.Key) == false && IsFixedSkill(temp.Key) == false && IsWuGongSkill(temp.Key) == false)
            {
                _tempIndex++;
                if (temp.Key == skillId)
                {
                    return _tempIndex;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Acts only in a fight mode, and only for a Role or during a PlotDirector plot. The exit call
    /// is skipped while the ultimate UI flag is set.
    /// </summary>
    public void UltralSkillEffect(bool enter = true, float changeTime = 0.2f)
    {
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }
        if (enter == true)
        {
            if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role 
                || PlotManager.Instance.CurPlotType == PlotType.PlotDirector)
            {
                FightManager.Instance.CurFightMode.UltralSkillEffect(enter, changeTime);
            }
        }
        else
        {
            //透支币的影响下，加血技能什么的也会销毁UI，这里加一个判断
            if (_ultralSkillUI == true)
            {
                return;
            }
            if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role
                || PlotManager.Instance.CurPlotType == PlotType.PlotDirector)
            {
                FightManager.Instance.CurFightMode.UltralSkillEffect(enter, changeTime);
            }
        }
    }

    /// <summary>
    /// 技能位移
    /// </summary>
    public void SkillMove(int index)
    {
        _skillMoveTiming = 0;
        _skillMovingTime = _skillMoveTime[_curSkillId][index];
        _skillMoveSpeed = _skillMoveDistances[_curSkillId][index] / _skillMovingTime;
        _skillMove = true;
    }

    /// <summary>
    /// Moves along world X in the direction given by GetOffsetRootSymbol. Once the elapsed time
    /// passes the segment length, the move stops without a final partial step. With 0.2 s frames
    /// and a 0.5 s segment, two steps are taken, 2.4 of 3 units.
    /// </summary>
    public void SkillMovingLogic()
    {
        if (_skillMove)
        {
            _skillMoveTiming += Time.deltaTime;
            if (_skillMoveTiming <= _skillMovingTime)
            {
                _character.transform.Translate((int)_character.GetOffsetRootSymbol() * Vector3.right * _skillMoveSpeed * Time.deltaTime, Space.World);
            }
            else
            {
                _skillMove = false;
            }
        }
    }

    public void EndSkillMoving()
    {
        _skillMove = false;
    }
    //武功--脚本特效的时候
    public void HandleWuGong(SkillData skillData)
    {
        if (skillData == null)
        {
            return;
        }
        string path = ResourceType.Fx.ToString() + "/WuGong/SkillFx/" + skillData.WuGongEffect;
        GameObject effect = PoolManager.Instance.BorrowResource(path);
        if (effect == null)
        {
            Debug.LogError("没有找到对应的武学特效 " + skillData.WuGongEffect);
            return;
        }
        WuGongEffectBase scriptEffect = effect.GetComponent<WuGongEffectBase>();
        scriptEffect.Init(_character, path);

        if (_character.OneCharacterData.CharacterState != CharacterState.Dying)
        {
            //防止武功音效没播放完，直接跳转到站立状态的问题
            _character.AnimaCtrl.PlayStandAnim();
        }
    }

    /// <summary>
    /// 获得SkillBtnBehavior
    /// </summary>
    public SkillBtnBehaviorBase GetSkillBtnBehavior(int skillId)
    {
        if (_skillBtnBehaviors.ContainsKey(skillId))
        {
            return _skillBtnBehaviors[skillId];
        }
        return null;
    }

    public void OnHitSuccess()
    {
        _character.OnHitSuccess();
    }
}
