// Stand-in for NGUI's UIButton, UIEventTrigger, UIPlayAnimation and UIPlaySound (library not available here): touch notifications run their EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    [SerializeField] protected bool mIsEnabled = true;

    // A disabled button takes no touches at all (NGUI turns its collider off).
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        // Only the flag is stored here. NGUI's setter also turns the button's collider on or off
        // and switches its look to the disabled state.
        set { mIsEnabled = value; }
    }

    protected virtual void OnClick()
    {
        // NGUI also skips clicks of the right and middle mouse buttons at this point. This stub
        // does not check which button clicked.
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDeselect = new List<EventDelegate>();
    public List<EventDelegate> onDragStart = new List<EventDelegate>();
    public List<EventDelegate> onDrag = new List<EventDelegate>();
    public List<EventDelegate> onDragEnd = new List<EventDelegate>();

    void Run(List<EventDelegate> list)
    {
        if (current == null && enabled)
        {
            current = this;
            EventDelegate.Execute(list);
            current = null;
        }
    }

    protected virtual void OnClick()
    {
        Run(onClick);
    }

    protected virtual void OnPress(bool pressed)
    {
        Run(pressed ? onPress : onRelease);
    }

    protected virtual void OnSelect(bool selected)
    {
        Run(selected ? onSelect : onDeselect);
    }

    protected virtual void OnDragStart()
    {
        Run(onDragStart);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        Run(onDrag);
    }

    protected virtual void OnDragEnd()
    {
        Run(onDragEnd);
    }
}

// Plays an animation when touched; the stand-in animations have no length, so onFinished runs at once.
public class UIPlayAnimation : MonoBehaviour
{
    public static UIPlayAnimation current;

    public Animation target;
    public Animator animator;
    public string clipName;
    public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (enabled && trigger == AnimationOrTween.Trigger.OnClick)
        {
            Play(true);
        }
    }

    protected virtual void OnPress(bool pressed)
    {
        if (enabled && (trigger == AnimationOrTween.Trigger.OnPress
            || trigger == (pressed ? AnimationOrTween.Trigger.OnPressTrue : AnimationOrTween.Trigger.OnPressFalse)))
        {
            Play(pressed);
        }
    }

    /// <summary>
    /// The forward argument and playDirection are not used, so the clip always plays as Unity plays
    /// it, whereas NGUI can play it backwards.
    /// </summary>
    public void Play(bool forward)
    {
        if (target != null)
        {
            if (string.IsNullOrEmpty(clipName))
            {
                target.Play();
            }
            else
            {
                target.Play(clipName);
            }
        }
        if (animator != null && !string.IsNullOrEmpty(clipName))
        {
            animator.Play(clipName);
        }
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;

    public void Play()
    {
        NGUITools.PlaySound(audioClip, volume);
    }
}
