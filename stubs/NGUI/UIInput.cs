// Stand-in for NGUI's UIInput (library not available here): a text value shown on its label, with onChange and onSubmit lists.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mValue = "";
    [SerializeField] protected string mDefaultText;
    bool mSelected;

    // The label's own text at start is the hint shown while the value is empty.
    public string defaultText
    {
        get
        {
            if (mDefaultText == null)
            {
                mDefaultText = label != null ? label.text : "";
            }
            return mDefaultText;
        }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    // Setting a new value shows it on the label and runs onChange.
    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit)
            {
                value = value.Substring(0, characterLimit);
            }
            if (value == mValue)
            {
                return;
            }
            mValue = value;
            UpdateLabel();
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    public bool isSelected
    {
        get { return mSelected; }
        set { mSelected = value; }
    }

    protected virtual void Start()
    {
        UpdateLabel();
    }

    void UpdateLabel()
    {
        string hint = defaultText;
        if (label != null)
        {
            label.text = string.IsNullOrEmpty(mValue) ? hint : mValue;
        }
    }

    protected virtual void OnSelect(bool selected)
    {
        mSelected = selected;
    }

    public void Submit()
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onSubmit);
            current = null;
        }
    }
}
