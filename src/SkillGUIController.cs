/*
 * Hosts the skill test panel for single-player testing: a grid of buttons for the current role's
 * skills, reset and save buttons, and a draggable window that edits the chosen skill. OnGUI builds
 * the tab editors once, then redraws the buttons on each pass. Clicking a skill both selects it
 * for editing and triggers it on the role. DoWindow draws a toolbar and hands the selected tab's
 * DataGUI the chosen skill and the role.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillGUIController : MonoBehaviour
{
    public GUIStyle GUIStyle, GUIStyle2;

    private Dictionary<SkillGUIType, DataGUI> _dataGUIs;

    /// <summary>
    /// The default window starts at mid-screen and is 60% wide and 90% tall: on a 1920 by 1080
    /// screen that is x 960, 1152 wide and 972 tall.
    /// </summary>
    private Rect _defaultWindowRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.6f, Screen.height * 0.9f);

    private Rect _windowRect;
    public Rect WindowRect { get { return _windowRect; } }

    public float ToolBarHeight = 50;

    private SkillGUIType _selectGUIType;

    private bool _init;

    private SkillData _skillData;
    private CharacterBase _character;

    //复制内容
    private string _copyStr = string.Empty;

    public void OnGUI()
    {
        // The panel draws when there is no fight manager or mode, or the mode is SingleTest, and
        // only while the test button flag is on.
        if (FightManager.Instance != null && FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            return;
        }

        if (!SingleGameGUIController.Instance.SkillTestBtn)
        {
            return;
        }

        // _init is set only at the end of the method, so the editors are built once, on the first
        // pass that gets past the checks above.
        if (!_init)
        {
            _windowRect = _defaultWindowRect;

            _dataGUIs = new Dictionary<SkillGUIType, DataGUI>();
            DataGUI tempDataGUI = null;

            tempDataGUI = new SkillDataGUI();
            tempDataGUI.Init(this);
            _dataGUIs.Add(SkillGUIType.SkillGUI, tempDataGUI);
            tempDataGUI = null;

            tempDataGUI = new SkillCompDataGUI();
            tempDataGUI.Init(this);
            _dataGUIs.Add(SkillGUIType.SkillCompGUI, tempDataGUI);
        }

        // Dragging may move the window, but its size is reset to the default on every pass.
        _windowRect = new Rect(_windowRect.x, _windowRect.y, _defaultWindowRect.width, _defaultWindowRect.height);
        _character = CharacterManager.Instance.Role;

        if (_character != null)
        {
            float btn_width = 120;
            float btn_height = 50;
            float w = 900F;
            float h = 0;

            // A scratch text box sits left of the second button row, at x 780 and y 50; its text
            // is kept in _copyStr between passes.
            _copyStr = GUI.TextArea(new Rect(w - btn_width, h + btn_height, btn_width, btn_height), _copyStr);

            foreach (SkillData skill in _character.SkillCtrl.SkillDatas)
            {
                if (GUI.Button(new Rect(w, h, btn_width, btn_height), skill.Name, GUIStyle2))
                {
                    _skillData = skill;
                    _character.NetWorkCtrl.TriggerSkill(skill.Id, _character.Flipped);
                }

                // Buttons fill x 900, 1020, 1140 and 1260. After the 1260 button, w is not below
                // 1250, so it wraps to 900 and drops one 50-unit row, giving four buttons per row.
                if (w < 1250)
                {
                    w += btn_width;
                }
                else
                {
                    w = 900;
                    h += btn_height;
                }
            }

            //重置按钮
            w = 0;
            h = Screen.height - btn_height;

            if (GUI.Button(new Rect(w, h, btn_width, btn_height), "重置数据", GUIStyle2))
            {
                // Reset clears the cached skill and component tables and the object pool, then
                // reloads the test scene in SingleTest mode.
                DataManager.SkillData = null;
                DataManager.SkillCompData = null;
                PoolManager.Instance.Clear();
                GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true);
            }
            w += btn_width;

            if (GUI.Button(new Rect(w, h, btn_width, btn_height), "保存数据", GUIStyle2))
            {
                SaveEditorData.SaveSkillData(CharacterManager.Instance.Role.SkillCtrl.SkillDatas);
                List<SkillCompData> list = new List<SkillCompData>();
                // Component data is flattened from every skill's controller list into one list so
                // it can be saved in a single call.
                foreach (KeyValuePair<int, List<SkillCompController>> skill in CharacterManager.Instance.Role.SkillCtrl.SkillCompCtrls)
                {
                    foreach (SkillCompController ctrl in skill.Value)
                    {
                        list.Add(ctrl.Data);
                    }
                }
                SaveEditorData.SaveSkillCompData(list);
            }
            w += btn_width;
        }
        

        if (_character != null && _skillData != null)
        {
            // The editing window appears only once a skill button has set _skillData.
            _windowRect = GUI.Window(0, _windowRect, DoWindow, string.Empty, GUIStyle);
        }

        _init = true;
    }

    public void DoWindow(int windowId)
    {
        // The toolbar index is cast to SkillGUIType and its captions come from
        // SkillGUIChineseType. Both enums must line up with the two keys in _dataGUIs, or the
        // lookup below throws.
        _selectGUIType = (SkillGUIType)GUI.Toolbar(new Rect(0, 0, _windowRect.width, ToolBarHeight), (int)_selectGUIType, System.Enum.GetNames(typeof(SkillGUIChineseType)));
        
        _dataGUIs[_selectGUIType].OnGUI(_skillData, CharacterManager.Instance.Role);

        // A drag area far larger than the window lets it be dragged from anywhere inside.
        GUI.DragWindow(new Rect(0, 0, 10000, 10000));
    }
}
