/*
 * Parameters for the health condition: a threshold and a Once flag. They are saved after Level and
 * Rate in the semicolon text and edited through an input field and a checkbox. The default
 * threshold of 2000000 falls in the absolute-value range, so any current health up to 2000000
 * passes.
 */
using UnityEngine;

public class ConditionHealthParam : ConditionParamBase
{
    private float _health = 2000000;
    public bool Once;
   
    public float Health
    {
        get { return _health; }
        set { _health = value; }
    }

    public override string ToString()
    {
        // With the default values this gives "0;100;2000000;False".
        return base.ToString() + ";" + string.Format("{0}", this.Health) + ";" + string.Format("{0}", this.Once.ToString());
    }

    public override void Parse(string str)
    {
        base.Parse(str);
        string[] dataArray = str.Split(new char[]{';'});
        // Fields are read from the index base.Parse left. A string with only Level and Rate keeps
        // both defaults.
        if (this._parseIndex <= (dataArray.Length - 1))
        {
			// The invariant culture is used, so a fractional threshold such as 0.3 must use '.' as
			// its separator.
			this.Health = float.Parse(dataArray[this._parseIndex], System.Globalization.CultureInfo.InvariantCulture);
			this._parseIndex++;
		}
        if (this._parseIndex <= (dataArray.Length - 1))
        {
            this.Once = bool.Parse(dataArray[this._parseIndex]);
            this._parseIndex++;
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();

        if (Condition.ConditionGUIItem != null)
        {
            // The current threshold is passed as the value to keep.
            Health = Util.ParseOrKeep(Condition.ConditionGUIItem.GUI("Health"), Health);
        }
        if (Condition.ConditionGUIItem != null)
        {
            // The checkbox text goes through bool.Parse, so it must read True or False.
            Once = bool.Parse(Condition.ConditionGUIItem.GUI("Once"));
        }
    }

    public override void InitGUI()
    {
        // Returns once the widget is built, so the rows are not added again.
        if (CreateGUI)
        {
            return;
        }

        base.InitGUI();

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Health_Lbl", GuiControlType.Label, "少于多少血", new Vector3(0, _curVetical, 0));
        
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Health", GuiControlType.InputField, Health.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("Once", GuiControlType.CheckBox, Once.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("是否只判断1次");

        AddVetical(-1);
        Condition.ConditionGUIItem.SetBackgroundHeight();
    }
}
