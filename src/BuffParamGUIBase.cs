using UnityEngine;

/// <summary>
/// Editor GUI (OnGUI, in the skill component editor) for one buff's parameters: each field is a
/// label and a text field at the shared DataGUI cursor, written straight back into the param.
/// This base draws the fields every buff has.
/// </summary>
public class BuffParamGUIBase : DataGUI
{
    public virtual void Display(BuffParamBase param)
    {
        if (param == null)
        {
            return;
        }
        param.BuffTime = FloatField("buff持续时间", param.BuffTime);
        param.DelayTime = FloatField("buff延时时间", param.DelayTime);
    }

    protected float FloatField(string label, float value)
    {
        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), label);
        AddVetical(_vetical - 10, false);
        float result;
        if (float.TryParse(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), value.ToString()), out result))
        {
            value = result;
        }
        AddVetical(_vetical, true);
        return value;
    }

    protected int IntField(string label, int value)
    {
        return (int)FloatField(label, value);
    }
}
