/*
 * Drives an in-game editor for the AI state machine of one selected character. OnSelectCharacter
 * stores the character and points _states at its AI controller's state dictionary; it is reached
 * directly or through the TEST_AI broadcast that OnEnable subscribes to. OnGUI then walks that
 * dictionary every frame to draw conditions and states. Button handlers start or cancel a new AI
 * (Invoke_AddAI), save the shown states (Invoke_SaveAI), pick a stored AI from the shared NGUI
 * menu (Invoke_SelectAI), or delete one and fall back to AI 1. The _savingAI flag is shared
 * between them: it is set while an unsaved AI is being added and blocks selection until the AI is
 * saved or cancelled. UpdateAddAIDisplay and UpdateOtherBtn re-apply labels, folding and pausing
 * after many of these handlers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class StateGUIController : MonoBehaviour
{
    public UILabel CurAIInfoLbl;
    public GameObject StatesRoot;

    public GameObject Root;

    /// <summary>
    /// Starts at the horizontal middle of the screen at the top, 60% of the screen wide and 90%
    /// high; it is copied into _windowRect on the first OnGUI call.
    /// </summary>
    private Rect _defaultWindowRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.6f, Screen.height * 0.9f);
    private Rect _windowRect;
    public Rect WindowRect {
        get {
            return _windowRect;
        }
    }

    /// <summary>
    /// Becomes true after the first OnGUI, so the default rect is copied only once.
    /// </summary>
    private bool _init = false;

    private SkillData _skillData;
    private CharacterBase _character;
    /// <summary>
    /// Holds the same dictionary object as the character's AI controller, so states added or
    /// removed by the controller show up here without reassignment.
    /// </summary>
    private Dictionary<int, StateBase> _states;
    public GameObject SaveAIBtn;
    public GameObject SelectAIBtn;
    public GameObject AddAIBtn;
    public UILabel AddAIIdLbl;
    public UILabel AddAILbl;
    /// <summary>
    /// True from the moment Invoke_AddAI creates a temporary AI until it is saved or the add is
    /// cancelled.
    /// </summary>
    private bool _savingAI;
    /// <summary>
    /// Ids of the records created by the last Invoke_AddAI, kept so that cancelling can remove
    /// exactly those records from DataManager.AIStateData.
    /// </summary>
    private List<int> _addingStateIds;
    public UIInput AddDescriptInput;

    public float ToolBarHeight = 50;

    /// <summary>
    /// Every transition instantiated by DrawTransition is appended here.
    /// </summary>
    public List<StateTransition> AllTransitions;

    private float _curHorizonal = 0;
    private float _curVetical = 0;

    public void Init()
    {
        UpdateAddAIDisplay();
        UpdateOtherBtn();
    }

    private void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        // The listener is released in OnDisable with the same handler, so an inactive controller
        // ignores TEST_AI broadcasts; Invoke_SelectAI, Invoke_AddAI and Invoke_DeleteAI raise this
        // message, which then comes back here to refresh the view.
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_TEST.TEST_AI.ToString(), OnTestAI); //测试AI

    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_TEST.TEST_AI.ToString(), OnTestAI);
    }

    private void OnTestAI(CharacterBase character)
    {
        OnSelectCharacter(character);
    }

    /// <summary>
    /// Only an enemy's state dictionary is taken; for other character types _character changes
    /// while _states keeps its previous value.
    /// </summary>
    private void OnAddCharacter(CharacterBase character)
    {
        _character = character;
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            _states = character.CharAICtrl.States;
        }
    }

    void OnGUI()
    {
        if (!_init)
        {
            _windowRect = _defaultWindowRect;
        }

        _init = true;
        // Conditions are drawn in a pass before the states because later IMGUI calls paint over
        // earlier ones.
        if (_states != null && _states.Count != 0)
        {
            foreach(var pair in _states)
            {
                foreach(var condition in pair.Value.Conditions)
                {
                    condition.OnGUI();
                }
            }
        }
        //状态顶层显示
        if (_states != null && _states.Count != 0)
        {
            foreach(var pair in _states)
            {
                pair.Value.OnGUI();
            }
        }

        GUIFunctionBtn();
    }

    public float GuiScaleValue = 0.6f;

    void Update()
    {
        ModifyStateLogic();
    }


    private void ModifyStateLogic()
    {
    }


    /// <summary>
    /// Links two states by double-clicking them in turn. Each StateGUIItem keeps MouseDoubleClick
    /// true for 2 seconds before calling here, so an item other than the clicked one that still has
    /// the flag is taken as the source. Example: double-click A (no other flagged item, so nothing
    /// happens), then B within 2 s, and AddCondition(A, B) runs. Both flags are cleared so that a
    /// third click starts a new pair.
    /// </summary>
    public void OnMouseDoubleClick(StateBase state)
    {
        StateBase oldState = null;

        if(_states != null && _states.Count != 0)
        {
            foreach (var pair in _states)
            {
                if(pair.Value != state)
                {
                    if (pair.Value.StateGUIItem.MouseDoubleClick)
                    {
                        oldState = pair.Value;
                        pair.Value.StateGUIItem.MouseDoubleClick = false;
                        state.StateGUIItem.MouseDoubleClick = false;
                        break;
                    }
                }
            }
        }

        if (oldState != null)
        {
            oldState.Manager.AddCondition(oldState, state);
        }
    }

    /// <summary>
    /// 创建主窗口，用于显示状态机
    /// </summary>
    /// <param name="windowId"></param>
    public void DoWindow(int windowId)
    {
    }

    /// <summary>
    /// Does nothing while the controller is inactive. Each call loads the StateTransition prefab
    /// from Resources, parents the copy under StatesRoot with unit scale and zero local position,
    /// initialises it with both end states and records it in AllTransitions.
    /// </summary>
    public void DrawTransition(StateBase startState, StateBase endState)
    {
        if (!gameObject.activeSelf)
            return;
        GameObject sourceTrans = Resources.Load("Other/StateTransition") as GameObject;
        GameObject trans = Object.Instantiate(sourceTrans.gameObject) as GameObject;
        trans.transform.parent = StatesRoot.transform;
        trans.transform.localScale = Vector3.one;
        trans.transform.localPosition = Vector3.zero;
        StateTransition transition = trans.GetComponent<StateTransition>();
        transition.Init(startState, endState);
        AllTransitions.Add(transition);
    }
    /************************************************************************/
    /* 功能按钮                                                                     */
    /************************************************************************/
    public void GUIFunctionBtn()
    {
        _curVetical = 0;
        // Places the slider two control heights down (60 + 60 = 120); its 0 to 0.6 value is
        // applied by every StateGUIItem.Update as the item's uniform scale.
        _curVetical += _vetical + _vetical;
        GuiScaleValue = GUI.HorizontalSlider(new Rect(_curHorizonal, _curVetical, _horizonal, _vetical), GuiScaleValue, 0, 0.6f);
        
    }

    /// <summary>
    /// The first StateGUIControlValues entry whose type matches supplies the prefab; the copy is
    /// parented, unit-scaled and initialised with value and position. It returns null when no entry
    /// has that type.
    /// </summary>
    public StateGUIControlBase CreateStateGUIControl(Transform parent, GuiControlType type, string value, Vector3 position)
    {
        StateGUIControlBase com = null;
        foreach(var pair in StateGUIControlValues)
        {
            if (pair.GuiControlType == type)
            {
                com = (Object.Instantiate(pair.StateGUIControl.gameObject) as GameObject).GetComponent<StateGUIControlBase>();
                com.transform.parent = parent;
                com.transform.localScale = Vector3.one;
                com.Init(value, position);
                break;
            }
        }
        return com;
    }

    /// <summary>
    /// Blocked while an added AI is unsaved. Otherwise it builds one menu entry per distinct AIId,
    /// and the first record met for each id supplies the description, so records (3, "patrol") and
    /// (3, "guard") give a single "patrol(Id:3)" entry.
    /// </summary>
    public void Invoke_SelectAI()
    {
        if (_savingAI)
        {
            Debug.LogError("先保存，再选择");
            HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
            HudTips.Instance.PlayTip("先保存或取消保存，再选择", 1f, 0, false);
            return;
        }
        List<GUIMenuData> datas = new List<GUIMenuData>();

        Dictionary<int, string> allAIDescript = new Dictionary<int, string>();
        foreach (AIStateData item in DataManager.AIStateData.Objects)
        {
            if (allAIDescript.ContainsKey(item.AIId) == false)
            {
                allAIDescript.Add(item.AIId, item.Descript);
            }
        }

        foreach (var item in allAIDescript)
        {
            int itemId = item.Key;
            GUIMenuData data = new GUIMenuData();
            data.Descript = item.Value + string.Format("(Id:{0})", itemId);
            // Choosing the AI already running only closes the menu; any other id re-initialises
            // the controller, runs that AI and broadcasts TEST_AI, so OnTestAI refreshes labels
            // and buttons.
            data.callBack = delegate ()
            {
                if (itemId == _character.CharAICtrl.CurAIId)
                {
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                }
                else
                {
                    _character.CharAICtrl.Init(_character);
                    _character.CharAICtrl.TestAI(itemId);
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);

                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character); //测试AI
                }

            };
            datas.Add(data);

        }
        // The menu opens 50 units right of the select button; clickIndex 0 makes it close on
        // release of the right or middle mouse button.
        SingleGameGUIController.Instance.StateNGUIMenu.Open(datas, SelectAIBtn.transform.localPosition + new Vector3(50, 0, 0),"选择状态", 0);
    }

    /// <summary>
    /// 选择角色回调
    /// </summary>
    /// <param name="character"></param>
    public void OnSelectCharacter(CharacterBase character)
    {
        gameObject.SetActive(true);
        // The previous character's AI is cleared only when a different character is chosen;
        // picking the same one again keeps its states.
        if (_character != null && _character != character)
        {
            _character.CharAICtrl.ClearAll(false);
        }
        _character = character;
        SingleGameGUIController.Instance.StateGUIController._states = _character.CharAICtrl.States;
        UpdateCurAIInfoLbl(_character.CharAICtrl.CurAIId);
        UpdateAddAIDisplay();
        UpdateOtherBtn();
    }

    public void Invoke_SaveAI()
    {
        // An empty description stops the save with a tip and leaves _savingAI unchanged.
        if (string.IsNullOrEmpty(AddDescriptInput.value))
        {
            HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
            HudTips.Instance.PlayTip("请填写状态描述", 1f, 0, false);
            return;
        }

        int aiId = 0;
        List<AIStateData> saveList = new List<AIStateData>();
        // Each state first writes its editor position into its data and takes the typed
        // description, so the saved records carry both; aiId ends up holding the AIId of the last
        // state enumerated and is used only in the tip.
        foreach (var item in _states)
        {
            item.Value.SetPositionData();
            saveList.Add(item.Value.AIStateData);
            aiId = item.Value.AIStateData.AIId;
            item.Value.AIStateData.Descript = AddDescriptInput.value;
        }

        SaveEditorData.SaveAIStateData(saveList);
        _savingAI = false;


        // The text is read before UpdateAddAIDisplay, which rewrites the input from the first
        // state's description.
        string value = AddDescriptInput.value;
        UpdateAddAIDisplay();
        HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
        HudTips.Instance.PlayTip("保存成功\tAIId:" + aiId + "\t描述:" + value, 1f, 0, false);
    }

    public void Invoke_AddAI()
    {
        // Cancel branch: matching records are collected first and removed afterwards, so Objects
        // is not changed while it is being enumerated; then the AI that ran before the add is
        // restored and broadcast.
        if (_savingAI)
        {
            //在通过保存临时的AI状态数据，先移除
            List<AIStateData> remove = new List<AIStateData>();
            for (int i = 0; i < _addingStateIds.Count; i++)
            {
                foreach(AIStateData state in DataManager.AIStateData.Objects)
                {
                    if (state.Id == _addingStateIds[i])
                    {
                        remove.Add(state);
                    }
                }
            }

            for (int i = 0; i < remove.Count; i++)
            {
                DataManager.AIStateData.Objects.Remove(remove[i]);
            }
            _addingStateIds = new List<int>();
            _character.CharAICtrl.TestAI(_oldAIBeforeAdd);

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character); //测试AI


        }
        else
        {
            // Start branch: the running AI id is remembered for a later cancel, the controller is
            // cleared, and two default states are built for the new id in _addAIId.
            // UpdateAddAIDisplay set that id to the highest AIId plus one, so with a highest AIId
            // of 4 the new states get AIId 5.
            _oldAIBeforeAdd = _character.CharAICtrl.CurAIId;
            _character.CharAICtrl.ClearAll(false);
            _addingStateIds = new List<int>();

            #region 站立状态
            //站立
            StateParamBase stanParam = StateFactory.Instance.CreateStateParam(StateType.AIBehaviorNothing);
            AIStateData stanData = new AIStateData();
            // The new record's Id is one above the highest stored state Id.
            stanData.Id = DataManager.GetMaxStateId() + 1;
            stanData.AIId = _addAIId;
            stanData.StateType = (int)StateType.AIBehaviorNothing;
            stanData.StateParam = stanParam.ToString();
            stanData.ToStateIds = string.Empty;
            stanData.ConditionTypes = string.Empty;
            stanData.ConditionParams = string.Empty;
            // Positions are "x;y" strings; the hit state at "-100;0" is laid out 100 units left of
            // the idle state at "0;0".
            stanData.Position = "0;0";
            stanData.Descript = string.Empty;
            StateBase stanState = StateFactory.Instance.CreateState(stanData, _character, _character.CharAICtrl);
            _character.CharAICtrl.AddDefaultState(stanState, false, false);
            _addingStateIds.Add(stanData.Id);


            //受击状态
            StateParamBase hitParam = StateFactory.Instance.CreateStateParam(StateType.AIBehaviorHit);
            AIStateData hitData = new AIStateData();
            hitData.Id = DataManager.GetMaxStateId() + 1;
            hitData.AIId = _addAIId;
            hitData.StateType = (int)StateType.AIBehaviorHit;
            hitData.StateParam = hitParam.ToString();
            hitData.ToStateIds = string.Empty;
            hitData.ConditionTypes = string.Empty;
            hitData.ConditionParams = string.Empty;
            hitData.Position = "-100;0";
            hitData.Descript = string.Empty;
            StateBase hitState =  StateFactory.Instance.CreateState(hitData, _character, _character.CharAICtrl);
            _character.CharAICtrl.AddDefaultState(hitState, false, false);
            _addingStateIds.Add(hitData.Id);
            #endregion


            _character.CharAICtrl.TestAI(_addAIId);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character); //测试AI

        }

        // Flipped after either branch, so each press alternates between starting and cancelling an
        // add.
        _savingAI = !_savingAI;
        UpdateAddAIDisplay();
    }

    public void Invoke_DeleteAI()
    {
        int aiId = 0;
        List<AIStateData> deleteList = new List<AIStateData>();
        foreach (var item in _states)
        {
            item.Value.SetPositionData();
            deleteList.Add(item.Value.AIStateData);
            aiId = item.Value.AIStateData.AIId;
            item.Value.AIStateData.Descript = AddDescriptInput.value;
        }

        // AIId 1 is the fallback AI, so it cannot be deleted; any other id is deleted and the
        // character falls back to AI 1, with a TEST_AI broadcast to refresh the view.
        if (aiId == 1)
        {
            HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
            HudTips.Instance.PlayTip("AIId=1是不能删除的亲~", 1f, 0, false);
            return;
        }

        SaveEditorData.DeleteAIStateData(deleteList);
        HudManager.Instance.OpenHud(HudType.HudTips, false, null, true);
        HudTips.Instance.PlayTip(string.Format("删除{0}成功， 回滚到AIId:{1}", aiId, 1), 1f, 0, false);
        //删除后回滚至默认AI
        _character.CharAICtrl.TestAI(1);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character); //测试AI
    }

    /// <summary>
    /// AI id restored when an add is cancelled.
    /// </summary>
    private int _oldAIBeforeAdd = 1;
    /// <summary>
    /// AIId shown in AddAIIdLbl and given to the states built by Invoke_AddAI.
    /// </summary>
    private int _addAIId = 1;
    public void UpdateAddAIDisplay()
    {
        // While adding, the id shown is the current highest AIId (the AI being added); otherwise
        // it is the highest plus one, so with a highest of 4 an idle editor shows 5.
        if (_savingAI)
        {
            AddAILbl.text = "取消AI";
            _addAIId = DataManager.GetMaxAIId();
        }
        else
        {
            AddAILbl.text = "添加AI";
            _addAIId = DataManager.GetMaxAIId() + 1;
        }

        if(_states != null)
        {
            foreach (var item in _states)
            {
                // A null description is replaced with an empty string before ToString is called;
                // only the first state enumerated fills the input.
                if(item.Value.AIStateData.Descript == null)
                {
                    item.Value.AIStateData.Descript = string.Empty;
                }
                AddDescriptInput.value = item.Value.AIStateData.Descript.ToString();
                break;
            }
        }

        AddAIIdLbl.text = _addAIId.ToString();
    }

    public void UpdateCurAIInfoLbl(int aiId)
    {
        Dictionary<int, AIStateData> datas = DataManager.GetAIStateDatas(aiId);
        // A null or empty result shows the "none" text and skips the lookup below.
        if(datas == null || datas.Count == 0)
        {
            CurAIInfoLbl.text = "当前AI信息:无";
            return;
        }

        string __Descript = string.Empty;

        foreach(var item in datas)
        {
            __Descript = item.Value.Descript;
            break;
        }
        // The NGUI colour tags show the id in red and the description in green; the description
        // comes from the first record returned.
        CurAIInfoLbl.text = string.Format("当前AI信息: AIId:[ff0000]{0}[-] 描述:[00ff00]{1}[-]", aiId, __Descript);
    }


    //按钮
    private float _horizonal = 150;
    /// <summary>
    /// Width (150) and height (60) of the IMGUI controls laid out in GUIFunctionBtn.
    /// </summary>
    private float _vetical = 60;
    public UILabel PauseAIBtnLbl;
    /// <summary>
    /// When true, UpdateOtherBtn turns off the AI controller of every character.
    /// </summary>
    private bool _pauseAI = false;
    public UILabel FoldStateBtnLbl;
    private bool _foldState = false;
    public bool FoldState
    {
        get
        {
            return _foldState;
        }
    }
    /// <summary>
    /// 折叠条件
    /// </summary>
    public UILabel FoldConditionBtnLbl;
    private bool _foldCondition = false;
    public bool FoldCondition {
        get
        {
            return _foldCondition;
        }
    }

    /// <summary>
    /// These three handlers only flip their flag; UpdateOtherBtn applies the change.
    /// </summary>
    public void Invoke_PauseAI()
    {
        _pauseAI = !_pauseAI;
        UpdateOtherBtn();
    }

    public void Invoke_FoldSate()
    {
        _foldState = !_foldState;
        UpdateOtherBtn();
    }

    public void Invoke_FoldCondition()
    {
        _foldCondition = !_foldCondition;
        UpdateOtherBtn();
    }

    public void Invoke_DoAI()
    {
        //重置AI状态到初始状态
        _character.CharAICtrl.ResetStateAI();
    }

    /// <summary>
    /// Re-applies all three flags on each call. Button texts are set, every state item and
    /// condition item is folded or unfolded (items that are null are skipped), and Enable is set on
    /// the AI controller of every character in CharacterManager.AllCharacters, not only the
    /// selected one.
    /// </summary>
    public void UpdateOtherBtn()
    {
        if (_pauseAI)
        {
            PauseAIBtnLbl.text = "取消暂停";
        }
        else
        {
            PauseAIBtnLbl.text = "暂停AI";
        }

        if (_foldState)
        {
            FoldStateBtnLbl.text = "取消折叠状态";
        }
        else
        {
            FoldStateBtnLbl.text = "折叠状态";
        }

        if (_foldCondition)
        {
            FoldConditionBtnLbl.text = "取消折叠条件";
        }
        else
        {
            FoldConditionBtnLbl.text = "折叠条件";
        }



        if (_states != null)
        {
            foreach (var _state in _states)
            {
                if(_state.Value.StateGUIItem != null)
                {
                    _state.Value.StateGUIItem.Fold(_foldState);
                }
            }
            foreach(var pair in _states)
            {
                foreach(var condition in pair.Value.Conditions)
                {
                    if(condition.ConditionGUIItem != null)
                    {
                        condition.ConditionGUIItem.Fold(_foldCondition);
                    }
                }
            }

        }

        foreach(var pair in CharacterManager.Instance.AllCharacters)
        {
            foreach (var rol in pair.Value)
            {
                rol.CharAICtrl.Enable = !_pauseAI;
            }
        }

    }

    /// <summary>
    /// Maps each GuiControlType to the prefab CreateStateGUIControl instantiates; the first
    /// matching entry wins.
    /// </summary>
    public List<StateGUIControlValue> StateGUIControlValues;
    public StateGUIItem StateGUIItemPref;
    public ConditionGUIItem ConditionGUIItemPref;
}
