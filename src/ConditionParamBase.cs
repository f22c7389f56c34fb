/*
 * Base for condition parameters. Level orders a state's transitions, and Rate weights the random
 * pick between them. ToString and Parse convert the values to and from semicolon-separated text,
 * and subclasses append their own fields after these two. InitGUI builds the editor widget once
 * and places it between the two states. OnGUI copies the control text back into the fields every
 * frame.
 */
using UnityEngine;

public class ConditionParamBase
{
    public int Level;
    public int Rate = 100;

    public float _horizon = 60;
    /// <summary>
    /// This is the row step. AddVetical moves _curVetical by a multiple of it, 20 by default.
    /// </summary>
    public float _vetical = 20;
    protected ConditionBase _condition;
    /// <summary>
    /// The position in the split text of the next field to read. Parse advances it, and subclass
    /// Parse methods continue from wherever it stops.
    /// </summary>
    protected int _parseIndex;
    protected bool _createGUI;
    public float _curHorizon;
    public float _curVetical;

    public ConditionBase Condition
    {
        get { return _condition; }
        set { _condition = value; }
    }

    public virtual void Init(ConditionBase condition)
    {
        _condition = condition;
    }

    public override string ToString()
    {
        // With the default values this gives "0;100".
        return string.Format("{0};{1}",Level,Rate);
    }

    public virtual void Parse(string str)
    {
        string[] dataArray = str.Split(new char[]{';'});
        // TryParse sets the field to 0 when the text is not a number. A missing entry leaves the
        // field unchanged.
        if (dataArray != null && dataArray.Length > this._parseIndex)
        {
            int.TryParse(dataArray[this._parseIndex], out this.Level);
        }
        // The index advances even when an entry is missing, so subclasses always start after two
        // slots.
        this._parseIndex++;
        if (((dataArray != null) && (dataArray.Length > this._parseIndex)))
        {
            int.TryParse(dataArray[this._parseIndex], out this.Rate);
        }
        this._parseIndex++;
    }

    /// <summary>
    /// An input box whose text is not a whole number keeps the field's previous value.
    /// </summary>
    public virtual void OnGUI()
    {
        if (Condition.ConditionGUIItem != null)
        {
            Level = Util.ParseOrKeep(Condition.ConditionGUIItem.GUI("Level"), Level);
            Rate = Util.ParseOrKeep(Condition.ConditionGUIItem.GUI("Rate"), Rate);
        }
    }

    public bool CreateGUI
    {
        get { return _createGUI; }
        set { _createGUI = value; }
    }

    public virtual void AddVetical(int fuhao = 1)
    {
        // With the default of -1, each call lowers the row by 20: four calls give -80.
        _curVetical += fuhao*_vetical;
    }

    public virtual void InitGUI()
    {
        if (_createGUI)
        {
            return;
        }
        // Without a GUI controller instance, no widget is built and the flag stays clear.
        if (SingleGameGUIController.Instance == null)
        {
            return;
        }
        // A widget is instantiated from the controller's prefab only when the condition has none.
        // Either way it is then bound to the condition.
        if (Condition.ConditionGUIItem == null)
        {
            Condition.ConditionGUIItem = GameObject.Instantiate(SingleGameGUIController.Instance.StateGUIController.ConditionGUIItemPref.gameObject).GetComponent<ConditionGUIItem>();
        }
        Condition.ConditionGUIItem.Init(Condition);

        // This uses the midpoint of the two states' corner positions: x 0 and x 200 give 100.
        // ConditionBase.OnGUI later recomputes the midpoint from the centres.
        Condition.Position.x = (Condition.State.Position.x + Condition.ToState.Position.x)/2;
        Condition.Position.y = (Condition.State.Position.y + Condition.ToState.Position.y) / 2;
        
        Condition.ConditionGUIItem.transform.parent = SingleGameGUIController.Instance.StateGUIController.StatesRoot.transform;
        Condition.ConditionGUIItem.transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
        Condition.ConditionGUIItem.transform.localPosition = new Vector3(Condition.Position.x, Condition.Position.y, 0);


        // Subclass InitGUI methods test this flag before calling the base. After the first build
        // they therefore skip both the base rows and their own.
        _createGUI = true;

        // Rows restart from 0 on every build. Each AddVetical(-1) moves down one step, so the
        // Level label sits at -20 and the Rate field at -80.
        _curHorizon = 15;
        _curVetical = 0;
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Level_Lbl", GuiControlType.Label, "优先级", new Vector3(0,_curVetical,0));

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Level", GuiControlType.InputField, Level.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Rate_Lbl", GuiControlType.Label, "概率", new Vector3(0,_curVetical,0));

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Rate", GuiControlType.InputField, Rate.ToString(), new Vector3(0, _curVetical, 0));
    }
}
