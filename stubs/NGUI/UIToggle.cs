// Stand-in for NGUI's UIToggle, UIProgressBar/UISlider and UIPopupList (library not available here): values with their onChange lists.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public UIWidget activeSprite;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive = true;
    bool mStarted;

    // Before Start a value only becomes the starting state; in a group a toggle is switched off by another one.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    protected virtual void OnClick()
    {
        if (enabled)
        {
            value = group != 0 ? true : !value;
        }
    }

    void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t.group == group && t.mIsActive)
                {
                    t.Set(false);
                }
            }
        }
        mIsActive = state;
        if (activeSprite != null)
        {
            // The check mark shows or hides at once. NGUI fades it over a short time unless the
            // toggle asks for an instant change.
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle was = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = was;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    // Keeps the value within 0..1; onChange runs when it changed and notify is set.
    public void Set(float val, bool notify = true)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val)
        {
            return;
        }
        // Only the number is kept. NGUI's bar also redraws its foreground and thumb to match.
        mValue = val;
        if (notify && current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// Has no touch handling here: nothing opens a list on click, and the value changes only when set
/// from code.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}
