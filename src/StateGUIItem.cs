/*
 * Shows one AI state as a draggable NGUI panel. Init binds it to a StateBase and destroys property
 * controls left from an earlier binding; CreateGUIControl adds controls, built by
 * StateGUIController, keyed by property name; and GUI(name) reads a control's value back. Every
 * frame Update copies the panel's local position into the state, tints the title while the state
 * is in use, follows the controller's scale slider, and destroys the panel once the state's Id is
 * gone from its manager. With Drag set, a right click opens a menu to add, delete or retype the
 * state, and a double-click asks the controller to link states; without it, both go to
 * PlotDirectorEditController.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One inspector entry pairing a control type with the prefab used for it.
/// </summary>
[System.Serializable]
public class StateGUIControlValue
{
    public GuiControlType GuiControlType;
    public StateGUIControlBase StateGUIControl;
}


public class StateGUIItem : MonoBehaviour
{
    /// <summary>
    /// 对应状态机器
    /// 状态显示控制UI
    /// </summary>

    public UILabel TitleLbl;
    public Transform Content;
    public UI2DSprite Background;

    public StateBase State;

    public UIDragObject UIDragObject;

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each property name can be created only once per
    /// Init.
    /// </summary>
    private Dictionary<string, StateGUIControlBase> _allGUIControls;

    /// <summary>
    /// Middle-button press and release flags; Invoke_Click clears both on a middle-button release.
    /// </summary>
    public bool MouseButtonDownButton2;
    public bool MouseButtonUpButton2;
    /// <summary>
    /// Stays true for 2 seconds after a double-click so StateGUIController.OnMouseDoubleClick can
    /// find this item as a link source.
    /// </summary>
    public bool MouseDoubleClick;
    public UIDragObject DragObject;

    public bool Drag = false;
    /// <summary>
    /// Handle of the pending timer that clears MouseDoubleClick.
    /// </summary>
    private int timerIndex = 0;

    public void Init(StateBase state, bool drag)
    {
        State = state;
        Drag = drag;
        DragObject.enabled = drag;
        // The title is the StateChineseType name for the stored numeric state type.
        TitleLbl.text = ((StateChineseType)state.AIStateData.StateType).ToString();
        if(_allGUIControls != null)
        {
            foreach(var pair in _allGUIControls)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }
        }

        _allGUIControls = new Dictionary<string, StateGUIControlBase>();
    }

    void Update()
    {
        State.Position.x = transform.localPosition.x;
        State.Position.y = transform.localPosition.y;
        if (State.Manager != null)
        {
            // The panel removes itself once its state Id is no longer a key in the manager's
            // States.
            if (!State.Manager.States.ContainsKey(State.AIStateData.Id))
            {
                //自动销毁,已经找不到对应的状态数据了
                GameObject.Destroy(this.gameObject);
            }
        }

        if (State.Using)
        {
            TitleLbl.color = new Color(0, 1, 0, 1);
        }
        else
        {
            TitleLbl.color = new Color(1, 1, 1, 1);
        }

        transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);

    }
    /// <summary>
    /// 显示
    /// </summary>
    public StateGUIControlBase CreateGUIControl(string propertyName, GuiControlType type, string value, Vector3 position)
    {
        StateGUIControlBase control = SingleGameGUIController.Instance.StateGUIController.CreateStateGUIControl(Content, type, value, position);
        _allGUIControls.Add(propertyName, control);
        return control;
    }

    public void SetBackgroundHeight()
    {
        // Example: a parameter layout cursor of -120 and Content at y = -40 give a background 160
        // high.
        Background.height = (int)Mathf.Abs(State.StateParam._curVetical) + (int)Mathf.Abs(Content.localPosition.y);
    }

    public string GUI(string propertyName)
    {
        return _allGUIControls[propertyName].GUI();
    }

    public void Invoke_Click()
    {
        if (Input.GetMouseButtonUp(1))
        {
            if (Drag)
            {
                List<GUIMenuData> datas = new List<GUIMenuData>();

                GUIMenuData data = new GUIMenuData();
                data.Descript = "添加状态";
                data.callBack = delegate ()
                {
                    State.Manager.AddDefaultState(State, true, true);
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                };
                datas.Add(data);

                // The idle and hit types that Invoke_AddAI creates by default get no delete entry.
                if(State.AIStateData.StateType != (int)StateType.AIBehaviorNothing && State.AIStateData.StateType != (int)StateType.AIBehaviorHit)
                {
                    GUIMenuData data_1 = new GUIMenuData();
                    data_1.Descript = "删除状态";
                    data_1.callBack = delegate ()
                    {
                        State.Manager.RemoveState(State);
                        SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                    };
                    datas.Add(data_1);
                }


                foreach (StateType type in Enum.GetValues(typeof(StateType)))
                {
                    // For those two default types every iteration is skipped, so they get no
                    // retype entries.
                    if (State.AIStateData.StateType == (int)StateType.AIBehaviorNothing || State.AIStateData.StateType == (int)StateType.AIBehaviorHit)
                    {
                        continue;
                    }
                    GUIMenuData _data = new GUIMenuData();
                    _data.Typee = (int)type;
                    _data.Descript = ((StateChineseType)type).ToString();
                    // _data is declared inside the loop, so each callback reads its own chosen
                    // type. The callback rebuilds the state from the same record with a fresh
                    // default parameter and puts it into the manager under the same Id, reusing
                    // this panel and position.
                    _data.callBack = delegate ()
                    {
                        State.AIStateData.StateType = _data.Typee;
                        StateParamBase param = StateFactory.Instance.CreateStateParam((StateType)State.AIStateData.StateType);
                        State.AIStateData.StateParam = param.ToString();
                        State.StateChineseType = (StateChineseType)State.AIStateData.StateType;
                        StateBase fsm = StateFactory.Instance.CreateState(State.AIStateData, State.WorldGoods, State.Manager);
                        fsm.StateGUIItem = this;
                        fsm.Manager.States[State.AIStateData.Id] = fsm;
                        fsm.Position = State.Position;


                        //被的转换连接状态和条件的转换连接状态需要一起替换,并显示transition
                        foreach(var pair in fsm.Manager.States)
                        {
                            // Incoming links are found by identity in each state's ToStates, and
                            // the condition at the same index is repointed too, so ToStates and
                            // Conditions must stay index-aligned.
                            if (pair.Value.ToStates.Contains(State))
                            {
                                int index = pair.Value.ToStates.IndexOf(State);
                                pair.Value.ToStates[index] = fsm;
                                pair.Value.Conditions[index].ToState = fsm;
                                SingleGameGUIController.Instance.StateGUIController.DrawTransition(pair.Value, fsm);
                            }
                        }

                        //新的transition需要连旧的状态和条件
                        fsm.ToStates = State.ToStates;
                        fsm.Conditions = State.Conditions;
                        fsm.UpdateToStatesData();

                        foreach (ConditionBase _condition in fsm.Conditions)
                        {
                            _condition.State = fsm;
                        }

                        SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                    };
                    datas.Add(_data);
                }
                float height = State.Position.y;
                
                // The menu opens 50 units right of the state's position offset by the controller's
                // position; clickIndex 1 makes it close on a left or middle button release.
                SingleGameGUIController.Instance.StateNGUIMenu.Open(datas, new Vector2(State.Position.x, height) + (Vector2)SingleGameGUIController.Instance.StateGUIController.transform.localPosition + new Vector2(50, 0), "状态操作", 1);
            }
            else
            {
                SingleGameGUIController.Instance.PlotDirectorEditController.Change(State);
                return;
            }
        }


        if (Input.GetMouseButtonUp(2))
        {
            MouseButtonUpButton2 = false;
            MouseButtonDownButton2 = false;
        }
    }

    public void Invoke_Press()
    {
        if (Input.GetMouseButtonDown(2))
        {
            MouseButtonDownButton2 = true;
            MouseButtonUpButton2 = false;
        }
    }

    public void Invoke_Release()
    {
        if (Input.GetMouseButtonUp(2))
        {
            MouseButtonUpButton2 = true;
        }
    }

    public void Invoke_MouseDoubleClick()
    {
        GameRunningData.Instance.RemoveTimer(timerIndex);
        MouseDoubleClick = true;
        // The previous timer is removed first, so a repeated double-click restarts the 2-second
        // window.
        timerIndex = GameRunningData.Instance.Timer(2f, () => 
        {
            MouseDoubleClick = false;
        });

        if (Drag)
        {
            SingleGameGUIController.Instance.StateGUIController.OnMouseDoubleClick(State);
        }
        else
        {
            SingleGameGUIController.Instance.PlotDirectorEditController.OnMouseDoubleClick(State);
        }
    }

    /// <summary>
    /// Folded panels hide every control and shrink to 30 high; unfolding shows them again and
    /// recomputes the height from the content.
    /// </summary>
    public void Fold(bool fold = false)
    {
        if (fold)
        {
            foreach(var pair in _allGUIControls)
            {
                pair.Value.gameObject.SetActive(false);
            }
            Background.height = 30;
        }
        else
        {
            foreach (var pair in _allGUIControls)
            {
                pair.Value.gameObject.SetActive(true);
            }
            SetBackgroundHeight();
        }
    }
}
