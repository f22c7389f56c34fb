/*
 * Defines the controls a condition panel places, each holding one property value as a string. Init
 * pushes the value through UpdateUI and then places the control, and GUI returns the current value
 * as a string for the panel to read back. The base class ignores the value and returns an empty
 * string, while each subclass maps the string onto its widget.
 */
using UnityEngine;

public class StateGUIControlBase : MonoBehaviour
{
    public virtual void Init(string value, Vector2 position)
    {
        // UpdateUI runs before SetPosition, so an exception from a subclass's UpdateUI leaves the
        // control unplaced.
        UpdateUI(value);
        // The Vector2 widens to the Vector3 parameter with z set to 0.
        SetPosition(position);
    }

    public virtual void UpdateUI(string valuee)
    {
    }

    public virtual string GUI()
    {
        return string.Empty;
    }

    public virtual void SetPosition(Vector3 position)
    {
        gameObject.GetComponent<Transform>().localPosition = position;
    }

    public virtual void SetDescript(string value)
    {

    }
}

public class StateGUIButton : StateGUIControlBase
{
    /// <summary>
    /// Stays null until ClickCallback is called; until then Invoke_Click does nothing.
    /// </summary>
    private Callback _callback;
    public UILabel DescriptLbl;

    //设置描述
    public override void SetDescript(string value)
    {
        base.SetDescript(value);
        DescriptLbl.text = value;
    }

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
    }

    public override string GUI()
    {
        // A button holds no value, so it returns the base empty string.
        return base.GUI();
    }

    //点击进入状态进行操作
    public void ClickCallback(Callback callback)
    {
        _callback = callback;
    }

    public override void SetPosition(Vector3 position)
    {
        base.SetPosition(position);
    }

    public void Invoke_Click()
    {
        if (_callback != null)
        {
            _callback();
        }
    }
}

public class StateGUICheckBox : StateGUIControlBase
{
    public UIToggle Tgl;
    public UILabel DescriptLbl;

    //设置描述
    public override void SetDescript(string value)
    {
        base.SetDescript(value);
        DescriptLbl.text = value;
    }

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        // bool.Parse accepts only True or False, ignoring case and surrounding spaces; any other
        // text, including empty, throws FormatException.
        Tgl.value = bool.Parse(value);
    }

    public override string GUI()
    {
        // Returns "True" or "False", which UpdateUI can parse back.
        return Tgl.value.ToString();
    }
}

public class StateGUIInputField : StateGUIControlBase
{
    public UIInput Input;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        // The string is stored unchanged, so GUI returns exactly what was set or typed.
        Input.value = value;
    }

    public override string GUI()
    {
        return Input.value;
    }
}

public class StateGUILabel : StateGUIControlBase
{
    public UILabel Lbl;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        Lbl.text = value;
    }

    public override string GUI()
    {
        // Returns the label text, which is the value last passed to UpdateUI unless the label is
        // changed elsewhere.
        return Lbl.text;
    }
}

public class StateGUIPopupList : StateGUIControlBase
{
    public UIPopupList PopupList;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        // GUI reads back the popup's current selection.
        PopupList.value = value;
    }

    public override string GUI()
    {
        return PopupList.value;
    }
}
