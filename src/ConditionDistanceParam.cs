/*
 * Parameters for the distance condition: a float x range that defaults to 1 and an integer z range
 * that defaults to 30. In the semicolon text they follow Level and Rate. They are edited as two
 * labelled input fields, and OnGUI reads those fields back every frame.
 */
using UnityEngine;

public class ConditionDistanceParam : ConditionParamBase
{
    private float _distanceX = 1;
    private int _distanceY = 30;

    public float DistanceX
    {
        get { return _distanceX; }
        set { _distanceX = value; }
    }
    public int DistanceY
    {
        get { return _distanceY; }
        set { _distanceY = value; }
    }
    public override string ToString()
    {
        // With the default values this gives "0;100;1;30".
        return base.ToString() + ";" + string.Format("{0}", this.DistanceX) + ";" + string.Format("{0}", this.DistanceY);
    }

    /// <summary>
    /// Like the other params, these two fields are checked for length, so an older string
    /// holding only "Level;Rate" keeps the default distances.
    /// </summary>
    public override void Parse(string str)
    {
        base.Parse(str);
        string[] dataArray = str.Split(new char[]{';'});
        // Reading starts at the index base.Parse left, which is 2 on a fresh object. int.Parse
        // throws if the DistanceY text is not a whole number.
        if (dataArray.Length > this._parseIndex)
        {
            // The invariant culture is used, so the decimal separator must be '.'.
            this.DistanceX = float.Parse(dataArray[this._parseIndex], System.Globalization.CultureInfo.InvariantCulture);
            this._parseIndex++;
        }
        if (dataArray.Length > this._parseIndex)
        {
            this.DistanceY = int.Parse(dataArray[this._parseIndex]);
            this._parseIndex++;
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();

        if (Condition.ConditionGUIItem != null)
        {
            // The current value is passed to Util.ParseOrKeep as the value to fall back on.
            DistanceX = Util.ParseOrKeep(Condition.ConditionGUIItem.GUI("DistanceX"), DistanceX);
        }
        if (Condition.ConditionGUIItem != null)
        {
            DistanceY = Util.ParseOrKeep(Condition.ConditionGUIItem.GUI("DistanceY"), DistanceY);
        }
    }

    public override void InitGUI()
    {
        // Returns once the widget exists, so the label and field rows are not duplicated.
        if (CreateGUI)
        {
            return;
        }

        base.InitGUI();

        // Each label sits one row above its input field, and every pair continues below the base
        // rows.
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("DistanceX_Lbl", GuiControlType.Label, "距离X", new Vector3(0, _curVetical, 0));
        
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("DistanceX", GuiControlType.InputField, DistanceX.ToString(), new Vector3(0, _curVetical, 0));

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("DistanceY_Lbl", GuiControlType.Label, "距离Z(整数,X100)", new Vector3(0, _curVetical, 0));
        
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("DistanceY", GuiControlType.InputField, DistanceY.ToString(), new Vector3(0, _curVetical, 0));

        // One more step follows the last field before SetBackgroundHeight; the cooldown widget has
        // no such extra step.
        AddVetical(-1);
        Condition.ConditionGUIItem.SetBackgroundHeight();
    }
}
