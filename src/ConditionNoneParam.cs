/*
 * Parameters holding only Level and Rate. The widget shows just the base rows, plus one extra step
 * before it is sized.
 */
using UnityEngine;

public class ConditionNoneParam : ConditionParamBase
{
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
