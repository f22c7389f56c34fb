/*
 * Displays one transition condition of a state-machine graph as a panel that follows the two
 * states it links. Init binds the condition and destroys any controls left from an earlier
 * binding. CreateGUIControl then adds input controls under Content, keyed by property name, and
 * GUI reads their current values back by the same key. Update keeps the panel at the midpoint of
 * the two states and scales it with the shared GUI zoom value. It destroys the panel and its
 * controls once the source state or the condition leaves the manager. A right-click menu deletes
 * the condition or switches its type, and Fold toggles the detail view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConditionGUIItem : MonoBehaviour
{
    public UILabel TitleLbl;
    /// <summary>
    /// Parent transform handed to the controller when controls are created, so every control sits
    /// inside this panel.
    /// </summary>
    public Transform Content;
    public UI2DSprite Background;

    public ConditionBase Condition;
    /// <summary>
    /// Controls owned by this panel, keyed by property name; it is null until Init runs, so
    /// CreateGUIControl, GUI and Fold need Init first.
    /// </summary>
    private Dictionary<string, StateGUIControlBase> _allGUIControls;

    public void Init(ConditionBase condition)
    {
        Condition = condition;
        // The title is the name of the ConditionChineseType member with the same numeric value as
        // the condition type, so both enums must keep matching values.
        TitleLbl.text = ((ConditionChineseType)Condition.ConditionType).ToString();

        // Re-initialising destroys the controls built for the previous condition before a fresh,
        // empty map replaces them.
        if (_allGUIControls != null)
        {
            foreach (KeyValuePair<string, StateGUIControlBase> kv in _allGUIControls)
            {
                Destroy(kv.Value.gameObject);
                Debug.LogError("Delete " + kv.Key);
            }
        }

        _allGUIControls = new Dictionary<string, StateGUIControlBase>();
    }

    void Update()
    {
        // Update reads Condition with no null check, so Init must run before the first frame. The
        // panel sits at the midpoint of the two states: states at (0, 0) and (200, 100) place it
        // at (100, 50), with z kept at 0.
        transform.localPosition = new Vector3((Condition.State.Position.x + Condition.ToState.Position.x) / 2.0f, (Condition.State.Position.y + Condition.ToState.Position.y) / 2.0f, 0);

        // The panel removes itself when the source state's id is no longer in the manager or its
        // condition was taken out of the state's list, which also happens after a type change
        // swaps in a new condition object.
        if (!Condition.State.Manager.States.ContainsKey(Condition.State.AIStateData.Id) || !Condition.State.Conditions.Contains(Condition))
        {
            if (_allGUIControls != null)
            {
                foreach (KeyValuePair<string, StateGUIControlBase> kv in _allGUIControls)
                {
                    Destroy(kv.Value.gameObject);
                }
            }
            // Destroy takes effect at the end of the frame, so the scaling line below still runs
            // on this pass.
            Destroy(gameObject);
        }

        // A uniform scale from the controller's GuiScaleValue is applied every frame so the panel
        // zooms with the graph.
        transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
    }

    /// <summary>
    /// 创建GUI操作控件
    /// </summary>
    /// <param name="propertyName">属性名称</param>
    /// <param name="type">控件类型</param>
    /// <param name="value">进入初始值</param>
    /// <param name="position">相对位置</param>
    public StateGUIControlBase CreateGUIControl(string propertyName, GuiControlType type, string value, Vector3 position)
    {
        StateGUIControlBase guiControl = SingleGameGUIController.Instance.StateGUIController.CreateStateGUIControl(Content, type, value, position);

        // Dictionary.Add throws on a duplicate key, so each property name may be registered only
        // once per Init.
        _allGUIControls.Add(propertyName, guiControl);

        return guiControl;
    }

    //设置背景高度
    public void SetBackgroundHeight()
    {
        // Height adds the absolute layout cursor of the condition's parameter to the absolute
        // offset of Content, each truncated to int: a cursor of -85.6 and a Content y of -40 give
        // 85 + 40 = 125.
        Background.height = (int)Mathf.Abs(Condition.Param._curVetical) + (int)Mathf.Abs(Content.localPosition.y);
    }

    public string GUI(string propertyName)
    {
        // Throws KeyNotFoundException when no control was created under propertyName.
        return _allGUIControls[propertyName].GUI();
    }

    public void Invoke_Click()
    {
        // Acts only on the frame the right mouse button is released; other clicks do nothing.
        if (Input.GetMouseButtonUp((int)MouseButton.Right))
        {
            List<GUIMenuData> allmenu = new List<GUIMenuData>();

            GUIMenuData menu = new GUIMenuData();

            menu = new GUIMenuData();
            // The first entry deletes the condition through the state manager and hides the shared
            // menu.
            menu.Descript = "删除条件";
            menu.callBack = () =>
            {
                Condition.State.Manager.RemoveCondition(Condition);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            allmenu.Add(menu);

            // One entry is added per ConditionType value, labelled with the ConditionChineseType
            // name that has the same number.
            foreach (ConditionType item in Enum.GetValues(typeof(ConditionType)))
            {
                GUIMenuData menuData = new GUIMenuData();

                menuData.Typee = (int)item;
                menuData.Descript = ((ConditionChineseType)item).ToString();
                menuData.callBack = () =>
                {
                    Debug.LogError(item);
                    //如果立即执行会发现上一个参数的记录仍然保存
                    ConditionParamBase conditionParam = StateFactory.Instance.CreateConditionParam((ConditionType)menuData.Typee, Condition, null);
                    // The fresh parameter and new type are written onto the condition this panel
                    // shows before the replacement below is built.
                    Condition.Param = conditionParam;
                    Condition.Param.Condition = Condition;
                    Condition.ConditionType = (ConditionType)menuData.Typee;

                    //创建条件
                    ConditionBase conditionBase = StateFactory.Instance.CreateCondition(Condition.State, Condition.ToState, (ConditionType)menuData.Typee, null);

                    //将原先的条件替换
                    int index = Condition.State.Conditions.IndexOf(Condition);
                    // IndexOf returns -1 if the condition is no longer in the list, which makes
                    // this assignment throw. Once it succeeds, the old condition leaves the list
                    // and Update destroys this panel.
                    Condition.State.Conditions[index] = conditionBase;

                    //更新状态机数据
                    Condition.State.UpdateToStatesData();
                    Condition.Param.CreateGUI = false;

                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                };
                allmenu.Add(menuData);
            }

            // The menu opens 50 units to the right of the condition, shifted by the controller's
            // local position so it lines up with the panned graph.
            SingleGameGUIController.Instance.StateNGUIMenu.Open(allmenu, new Vector2(Condition.Position.x, Condition.Position.y) + (Vector2)SingleGameGUIController.Instance.StateGUIController.transform.localPosition + new Vector2(50, 0), "条件操作");
        }
    }

    //类表是否收起部分
    public void Fold(bool fold = false)
    {
        // Folding hides every control and shrinks the background to a fixed 30-unit strip.
        // Unfolding shows them again and recomputes the height, and the default false means Fold()
        // with no argument expands.
        if (fold)
        {
            //隐藏细节
            foreach (KeyValuePair<string, StateGUIControlBase> kv in _allGUIControls)
            {
                kv.Value.gameObject.SetActive(false);
            }
            Background.height = 30;
        }
        else
        {
            //恢复细节
            foreach (KeyValuePair<string, StateGUIControlBase> kv in _allGUIControls)
            {
                kv.Value.gameObject.SetActive(true);
            }
            SetBackgroundHeight();
        }
    }
}
