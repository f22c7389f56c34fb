/*
 * Builds the runtime pieces of an AI state graph from table data. CreateState turns an AIStateData
 * row into a concrete StateBase subclass, sets its Chinese label and two flags, then initializes
 * it. CreateStateParam pairs a state with its parameter object and parses the row's StateParam
 * string into it. CreateConditions splits the '|'-separated condition columns and builds one
 * condition per entry, each linked to a target state and given a parsed parameter object. Every
 * factory method picks its class by testing the type against each supported enum member in turn;
 * the only shared field is the lazily created singleton.
 */
using System.Collections.Generic;

/// <summary>
/// 状态工厂
/// </summary>
public class StateFactory
{
    /// <summary>
    /// Backing field for the singleton; it stays null until Instance is first read.
    /// </summary>
    static StateFactory _instance;

    /// <summary>
    /// 单实例
    /// </summary>
    public static StateFactory Instance
    {
        // The first read creates the instance and later reads return the same one. No lock is
        // taken, so the first read is expected from only one thread at a time.
        get { if (_instance == null) _instance = new StateFactory(); return _instance; }
    }

    /// <summary>
    /// 创建状态逻辑
    /// </summary>
    /// <param name="aiStateData"></param>
    /// <param name="worldGoods"></param>
    /// <returns></returns>
    public StateBase CreateState(AIStateData aiStateData,WorldGoods worldGoods,AIControllerBase manager = null)
    {
        // Maps the row's integer StateType to one of nineteen behavior classes and sets
        // JudgeConditionWhenEnd and CanDelete for each. Nothing and Hit are the only types with
        // both flags false. Patrol and CommitSuicide have JudgeConditionWhenEnd false but
        // CanDelete true, and every other type has both true.
        StateBase state = null;
        // StateType is stored in the data row as an int, so each branch casts the enum member to
        // compare.
        if (aiStateData.StateType == (int)StateType.AIBehaviorNothing)
        {
            state = new AIBehaviorNothing();
            state.StateChineseType = StateChineseType.行为_空;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorWait)
        {
            state = new AIBehaviorWait();
            state.StateChineseType = StateChineseType.行为_等待;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorPatrol)
        {
            state = new AIBehaviorPatrol();
            state.StateChineseType = StateChineseType.行为_徘徊;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorFindOpponent)
        {
            state = new AIBehaviorFindOpponent();
            state.StateChineseType = StateChineseType.行为_寻找对手或主角;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorUseSkill)
        {
            state = new AIBehaviorUseSkill();
            state.StateChineseType = StateChineseType.行为_使用技能攻击对手;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorLeaveOpponent)
        {
            state = new AIBehaviorLeaveOpponent();
            state.StateChineseType = StateChineseType.行为_远离对手;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorHit)
        {
            state = new AIBehaviorHit();
            state.StateChineseType = StateChineseType.击中状态;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorRunToCenter)
        {
            state = new AIBehaviorRunToCenter();
            state.StateChineseType = StateChineseType.行为_朝中心移;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCommitSuicide)
        {
            state = new AIBehaviorCommitSuicide();
            state.StateChineseType = StateChineseType.行为_自杀;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorTalkPaoPao)
        {
            state = new AIBehaviorTalkPaoPao();
            state.StateChineseType = StateChineseType.行为_喊话泡泡;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorMoveToBornPos)
        {
            state = new AIBehaviorMoveToBornPos();
            state.StateChineseType = StateChineseType.行为_移动到出生位置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorFollowerRole)
        {
            state = new AIBehaviorFollowerRole();
            state.StateChineseType = StateChineseType.行为_跟随主角;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorPlayAnim)
        {
            state = new AIBehaviorPlayAnim();
            state.StateChineseType = StateChineseType.行为_播放动作;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorAddBuff)
        {
            state = new AIBehaviorAddBuff();
            state.StateChineseType = StateChineseType.行为_添加BUFF;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorSetPos)
        {
            state = new AIBehaviorSetPos();
            state.StateChineseType = StateChineseType.行为_设置位置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorMove)
        {
            state = new AIBehaviorMove();
            state.StateChineseType = StateChineseType.行为_移动;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCameraMove)
        {
            state = new AIBehaviorCameraMove();
            state.StateChineseType = StateChineseType.行为_镜头移动;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCareraReset)
        {
            // The enum member AIBehaviorCareraReset maps to the class AIBehaviorCameraReset.
            state = new AIBehaviorCameraReset();
            state.StateChineseType = StateChineseType.行为_镜头重置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorRealive)
        {
            state = new AIBehaviorRealive();
            state.StateChineseType = StateChineseType.行为_复活;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        // Init is called only after the label and both flags are assigned, so anything it reads
        // from them has its final value. manager is null when the caller leaves it out. A
        // StateType matching no branch leaves state null at this call, so callers must pass one of
        // the nineteen handled types.
        state.Init(worldGoods, aiStateData,manager);


        return state;
    }

    /// <summary>
    /// 创建状态操作器
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public StateParamBase CreateStateParam(StateBase state)
    {
        // Casts the stored int back to StateType so the overload below picks the class. SetState
        // then stores the state and calls Parse with the row's StateParam, so the returned object
        // has already parsed that string.
        StateParamBase stateParam = CreateStateParam((StateType)state.AIStateData.StateType);
        stateParam.SetState(state);
        return stateParam;
    }

    /// <summary>
    /// Uses the same nineteen-way mapping as CreateState, but to parameter classes. An unlisted
    /// type returns null, so direct callers must check. This overload does not call SetState, so
    /// the result has no State until one is assigned.
    /// </summary>
    public StateParamBase CreateStateParam(StateType stateType)
    {
        StateParamBase stateParam = null;
        if (stateType == StateType.AIBehaviorNothing)
        {
            stateParam = new AIBehaviorParamNothing();
        }
        else if (stateType == StateType.AIBehaviorWait)
        {
            stateParam = new AIBehaviorParamWait();
        }
        else if (stateType == StateType.AIBehaviorPatrol)
        {
            stateParam = new AIBehaviorParamPatrol();
        }
        else if (stateType == StateType.AIBehaviorFindOpponent)
        {
            stateParam = new AIBehaviorParamFindOpponent();
        }
        else if (stateType == StateType.AIBehaviorUseSkill)
        {
            stateParam = new AIBehaviorParamUseSkill();
        }
        else if (stateType == StateType.AIBehaviorLeaveOpponent)
        {
            stateParam = new AIBehaviorParamLeaveOpponent();
        }
        else if (stateType == StateType.AIBehaviorHit)
        {
            stateParam = new AIBehaviorParamHit();
        }
        else if (stateType == StateType.AIBehaviorRunToCenter)
        {
            stateParam = new AIBehaviorParamRunToCenter();
        }
        else if (stateType == StateType.AIBehaviorCommitSuicide)
        {
            stateParam = new AIBehaviorParamCommitSuicide();
        }
        else if (stateType == StateType.AIBehaviorTalkPaoPao)
        {
            stateParam = new AIBehaviorParamTalkPaoPao();
        }
        else if (stateType == StateType.AIBehaviorMoveToBornPos)
        {
            stateParam = new AIBehaviorParamMoveToBornPos();
        }
        else if (stateType == StateType.AIBehaviorFollowerRole)
        {
            stateParam = new AIBehaviorParamFollowerRole();
        }
        else if (stateType == StateType.AIBehaviorPlayAnim)
        {
            stateParam = new AIBehaviorParamPlayAnim();
        }
        else if (stateType == StateType.AIBehaviorAddBuff)
        {
            stateParam = new AIBehaviorParamAddBuff();
        }
        else if (stateType == StateType.AIBehaviorSetPos)
        {
            stateParam = new AIBehaviorParamSetPos();
        }
        else if (stateType == StateType.AIBehaviorMove)
        {
            stateParam = new AIBehaviorParamMove();
        }
        else if (stateType == StateType.AIBehaviorCameraMove)
        {
            stateParam = new AIBehaviorParamCameraMove();
        }
        else if (stateType == StateType.AIBehaviorCareraReset)
        {
            stateParam = new AIBehaviorParamCameraReset();
        }
        else if (stateType == StateType.AIBehaviorRealive)
        {
            stateParam = new AIBehaviorParamRealive();
        }
        return stateParam;
    }


    /// <summary>
    /// 创建状态所有条件
    /// </summary>
    /// <param name="state"></param>
    /// <param name="toStates"></param>
    /// <returns></returns>
    public List<ConditionBase> CreateConditions(StateBase state, List<StateBase> toStates)
    {
        // Condition types and parameters are stored as '|'-separated columns, and entry n of each,
        // with toStates[n], describes one transition. Example: ConditionTypes "1|2" with
        // ConditionParams "a|b" builds a ConditionHealth with "a" toward toStates[0] and a
        // ConditionDistance with "b" toward toStates[1].
        int[] condiotnTypes = Util.GetIntArrayFromString(state.AIStateData.ConditionTypes, '|');
        string[] condiotnParams = Util.GetStringArrayFromString(state.AIStateData.ConditionParams, '|');
        List<ConditionBase> conditions = new List<ConditionBase>();
        // Returns an empty list rather than null when the type column parses to null or to no
        // entries, so callers can iterate the result directly.
        if (condiotnTypes == null || condiotnTypes.Length == 0)
        {
            return conditions;
        }
        // The loop counts only the types, so the params array and toStates must each hold at least
        // as many entries. A shorter params array throws IndexOutOfRangeException, and a shorter
        // toStates list throws ArgumentOutOfRangeException.
        for (int n = 0; n < condiotnTypes.Length; n++)
        {
            // Each int is cast to ConditionType without a range check and must be 0 to 4, the
            // values CreateCondition handles.
            ConditionBase condition = CreateCondition(state, toStates[n], (ConditionType)condiotnTypes[n], condiotnParams[n]);
            conditions.Add(condition);
        }
        return conditions;
    }

    /// <summary>
    /// 创建状态单个条件
    /// </summary>
    /// <param name="state"></param>
    /// <param name="toState"></param>
    /// <param name="conditionType"></param>
    /// <param name="conditionParam"></param>
    /// <returns></returns>
    public ConditionBase CreateCondition(StateBase state, StateBase toState, ConditionType conditionType, string conditionParam)
    {
        // Chooses one of five condition classes by type. Init then links the condition to its
        // source and target states and attaches a parameter object built from conditionParam.
        ConditionBase condition = null;
        if (conditionType == ConditionType.ConditionNone)
        {
            condition = new ConditionNone();
        }
        else if (conditionType == ConditionType.ConditionHealth)
        {
            condition = new ConditionHealth();

        }
        else if (conditionType == ConditionType.ConditionDistance)
        {
            condition = new ConditionDistance();
        }
        else if (conditionType == ConditionType.ConditionCoolDown)
        {
            condition = new ConditionCoolDown();
        }
        else if (conditionType == ConditionType.ConditionOutEdge)
        {
            condition = new ConditionOutEdge();
        }
        // The parameter object is built after the condition exists, so CreateConditionParam can
        // hand the condition to the param's Init. conditionType must be one of the five handled
        // values, or condition is still null here.
        condition.Init(state, toState, conditionType, CreateConditionParam(conditionType, condition, conditionParam));
        return condition;
    }

    /// <summary>
    /// 创建状态过渡条件参数
    /// </summary>
    /// <param name="conditionType"></param>
    /// <param name="condition"></param>
    /// <param name="conditionParam"></param>
    /// <returns></returns>
    public ConditionParamBase CreateConditionParam(ConditionType conditionType, ConditionBase condition, string conditionParam)
    {
        // Mirrors CreateCondition's five branches with matching parameter classes.
        ConditionParamBase conditionParamInst = null;
        if (conditionType == ConditionType.ConditionNone)
        {
            conditionParamInst = new ConditionNoneParam();
        }
        else if (conditionType == ConditionType.ConditionHealth)
        {
            conditionParamInst = new ConditionHealthParam();
        }
        else if (conditionType == ConditionType.ConditionDistance)
        {
            conditionParamInst = new ConditionDistanceParam();
        }
        else if (conditionType == ConditionType.ConditionCoolDown)
        {
            conditionParamInst = new ConditionCoolDownParam();
        }
        else if (conditionType == ConditionType.ConditionOutEdge)
        {
            conditionParamInst = new ConditionOutEdgeParam();
        }
        // Init links the param to its condition before Parse runs, so parsing can refer to the
        // condition. A null conditionParam skips parsing and keeps the defaults, but an empty
        // string is still passed to Parse.
        conditionParamInst.Init(condition);
        if (conditionParam != null)
        {
            conditionParamInst.Parse(conditionParam);
        }
        return conditionParamInst;
    }
}
