/*
 * Parameters with nothing beyond Level and Rate. The overrides only pass through to the base, and
 * InitGUI adds one step before sizing the widget.
 */
using UnityEngine;

public class ConditionOutEdgeParam : ConditionParamBase
{
    public override string ToString()
    {
        return base.ToString();
    }

    public override void Parse(string str)
    {
        base.Parse(str);
    }

    public override void OnGUI()
    {
        base.OnGUI();
    }

    public override void InitGUI()
    {
        if (CreateGUI)
        {
            return;
        }

        base.InitGUI();
        AddVetical(-1);
        Condition.ConditionGUIItem.SetBackgroundHeight();
    }
}
