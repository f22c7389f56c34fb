/*
 * Marks a UI element as a guide target. On Start it finds a UIButton, or else a UIEventTrigger, or
 * else a UIPlayAnimation among its children, puts its own Click delegate first in that component's
 * event list, and registers itself with GuideManager under GuideBtnId. GuideManager calls
 * TriggerGuide to attach the shared finger, raise this object's panel above its parent panel and
 * show a mask. When the element fires, or when the player clicks anywhere with ClickAnyWhere set,
 * ClickBool accepts the click only after DelayTime has passed and only if this is GuideManager's
 * current button, and then ends that guide step.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using DG.Tweening;

//引导按钮，挂在按钮上设置点击事件回调
public class GuideBtn : MonoBehaviour
{
    //对应引导表的GuideBtnId
    public int GuideBtnId;
    public GuideBtnTouchType TouchType;

    public UIButton _button;
    public UIEventTrigger _uiEventTrigger;
    public UIPlayAnimation _uiPlayAnimation;
    /// <summary>
    /// Created once and reused, so that the same delegate instance can be removed again in
    /// OnDestroy.
    /// </summary>
    private EventDelegate _edClick;
    /// <summary>
    /// Panel found or added by TriggerGuide to lift this element above the mask; ClickBool destroys
    /// it once the delay has passed.
    /// </summary>
    private UIPanel _uiPanel;

    public bool FingerMove = false;
    public Vector2 StartFingerPos;
    public Vector2 EndFingerPos;
    public bool ClickAnyWhere;
    //引导延迟
    public float DelayTime;
    private GameObject _mask;
    /// <summary>
    /// Seconds since the last enable, advanced in Update and compared with DelayTime; OnEnable and
    /// OnDisable reset it to zero.
    /// </summary>
    private float _timing;
    /// <summary>
    /// One-shot callback that runs on the next Click and is then cleared.
    /// </summary>
    public Callback ExtanceClickCallback;
    //外界是否开启蒙版
    public bool NeedMask = true;
    /// <summary>
    /// Set after the first accepted click-anywhere, so Update stops listening for later presses for
    /// the life of this component.
    /// </summary>
    private bool _hasClickAnyWhere;

    void Start()
    {
        if (_edClick == null)
        {
            _edClick = new EventDelegate(Click);
        }
        if (_button == null)
        {
            _button = GetComponentInChildren<UIButton>();
        }
        // The trigger is searched for only when there is no button, and the animation only when
        // there is no trigger, so the first kind found wins.
        if (_button == null)
        {
            _uiEventTrigger = GetComponentInChildren<UIEventTrigger>();
        }
        if (_uiEventTrigger == null)
        {
            _uiPlayAnimation = GetComponentInChildren<UIPlayAnimation>();
        }
        // Inserting at index 0 makes Click run before the element's own handlers; only the
        // UIEventTrigger case switches to onPress for Press.
        if (_button != null)
        {
            if (this.TouchType == GuideBtnTouchType.Click)
            {
                this._button.onClick.Insert(0, _edClick);
            }
            else
            {
                this._button.onClick.Insert(0, _edClick);
            }
        }
        else if (_uiEventTrigger != null)
        {
            if (this.TouchType == GuideBtnTouchType.Click)
            {
                this._uiEventTrigger.onClick.Insert(0, _edClick);
            }
            else
            {
                this._uiEventTrigger.onPress.Insert(0, _edClick);
            }
        }
        else if (_uiPlayAnimation != null)
        {
            if (this.TouchType == GuideBtnTouchType.Click)
            {
                this._uiPlayAnimation.onFinished.Insert(0, _edClick);
            }
            else
            {
                this._uiPlayAnimation.onFinished.Insert(0, _edClick);
            }
        }
        // Registering replaces any other GuideBtn already held under the same GuideBtnId.
        GuideManager.Instance.AddGuide(this);
    }

    private void OnEnable()
    {
        _timing = 0;
        // Registering on each enable and unregistering on each disable ties this button's entry in
        // GuideManager to whether the object is active, so a step waiting for this id can start
        // once the object is enabled.
        GuideManager.Instance.AddGuide(this);
    }

    private void OnDisable()
    {
        _timing = 0;
        GuideManager.Instance.RemoveGuide(this);
    }

    /// <summary>
    /// Removes the delegate from whichever components were found and then unregisters; RemoveGuide
    /// ignores the call if another button has since taken this id.
    /// </summary>
    private void OnDestroy()
    {
        if (_button != null)
        {
            this._button.onClick.Remove(_edClick);
        }
        if (_uiEventTrigger != null)
        {
            if (this.TouchType == GuideBtnTouchType.Click)
            {
                this._uiEventTrigger.onClick.Remove(_edClick);
            }
            else
            {
                this._uiEventTrigger.onPress.Remove(_edClick);
            }
        }
        if (_uiPlayAnimation != null)
        {
            if (this.TouchType == GuideBtnTouchType.Click)
            {
                this._uiPlayAnimation.onFinished.Remove(_edClick);
            }
            else
            {
                this._uiPlayAnimation.onFinished.Remove(_edClick);
            }
        }
        GuideManager.Instance.RemoveGuide(this);
    }

    private bool ClickBool()
    {
        // Before DelayTime has elapsed, the click is refused and nothing changes.
        if (_timing < this.DelayTime)
        {
            return false;
        }
        if (_mask != null)
        {
            _mask.SetActive(false);
        }
        // Destroying the UIPanel component, not the object, drops the raised depth set by
        // TriggerGuide; the mask and panel are cleared even if this button is not the current
        // guide target.
        if (_uiPanel != null)
        {
            GameObject.Destroy(_uiPanel);
        }
        // Only the button GuideManager currently points at can end a guide step; clicks on other
        // registered buttons stop here after the mask is cleared.
        if (GuideManager.Instance.GuideBtn != this)
        {
            return false;
        }
        GuideManager.Instance.OnClickGuideBtn(this);
        if (FightManager.Instance.CurFightMode != null)
        {
            // Resumes the fight that ContinueOneGuide paused with CharPause when this step began.
            FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running, false);
        }
        return true;
    }

    private void Click()
    {
        // The result is ignored: the external callback and the broadcast of GuideBtnId happen on
        // every Click, whether or not the guide step was accepted.
        ClickBool();
        //回调一次后清空
        if (ExtanceClickCallback != null)
        {
            ExtanceClickCallback();
            ExtanceClickCallback = null;
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_CLICK_GUIDE_BTN_NORMAL.ToString(), this.GuideBtnId);
    }

    //触发引导
    public void TriggerGuide()
    {
        // Moves the single shared finger object onto this element, at its origin and unit scale.
        GuideManager.Instance.FingerObj.transform.parent = this.transform;
        GuideManager.Instance.FingerObj.transform.localPosition = Vector3.zero;
        GuideManager.Instance.FingerObj.transform.localScale = Vector3.one;
        GuideManager.Instance.FingerObj.gameObject.SetActive(true);
        GuideFinger guideFinger = GuideManager.Instance.FingerObj.GetComponent<GuideFinger>();

        // An existing UIPanel on this object is reused, and one is added only when NeedMask is
        // set; with no panel, the depth changes below are skipped.
        _uiPanel = this.gameObject.GetComponent<UIPanel>();
        if (_uiPanel == null && this.NeedMask)
        {
            _uiPanel = this.gameObject.AddComponent<UIPanel>();
        }
        if (_uiPanel != null)
        {
            _uiPanel.depth = 9;
            _uiPanel.sortingLayerName = "UI";
            _uiPanel.sortingOrder = 9;
        }
        UIPanel parentUiPanel = GetParentUIPanel(this.transform.parent);
        if (parentUiPanel != null && _uiPanel != null)
        {
            // Depth and sorting order are set four above the nearest ancestor panel's sorting
            // order, and the finger five above, so the finger draws over this element. For
            // example, a parent order of 10 gives this panel 14 and the finger 15. Without an
            // ancestor panel, the fixed value 9 stays.
            _uiPanel.depth = parentUiPanel.sortingOrder + 4;
            _uiPanel.sortingOrder = parentUiPanel.sortingOrder + 4;
        }
        else
        {
        }
        if (parentUiPanel != null)
        {
            guideFinger.SetDepth(parentUiPanel.sortingOrder + 5);
        }
        if (FingerMove)
        {
            guideFinger.Move(StartFingerPos, EndFingerPos, 1);
        }
        guideFinger.transform.ChangeLayer(LayerMask.NameToLayer("UI"), true);
        // The mask is instantiated once from the Hud/Other/Mask resource as a child and reused on
        // later triggers; ClickBool only deactivates it.
        if (_mask == null && this.NeedMask)
        {
            GameObject maskObj = GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Mask") as GameObject;
            GameObject clone = GameObject.Instantiate(maskObj) as GameObject;
            clone.transform.parent = this.transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.position = Vector3.zero;
            _mask = clone;
        }
        if (_mask != null)
        {
            UIMask uiMask = _mask.GetComponent<UIMask>();
            uiMask.Sprite2d.color = new Color(1, 1, 1, 0.35f);
            _mask.gameObject.SetActive(true);
        }
        this.gameObject.SetActive(false);
        // Toggling the object off and on fires OnDisable and OnEnable, which reset the delay timer
        // and re-register this button, so DelayTime counts from this trigger.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Walks up the parents recursively and returns the first UIPanel found, or null at the root;
    /// the search starts from the parent, so a panel on this object itself is not considered.
    /// </summary>
    private UIPanel GetParentUIPanel(Transform trans)
    {
        if (trans == null)
        {
            return null;
        }
        UIPanel uiPanel = trans.GetComponent<UIPanel>();
        if (uiPanel == null)
        {
            if (trans.parent == null)
            {
                return null;
            }
            return GetParentUIPanel(trans.parent);
        }
        else
        {
            return uiPanel;
        }
    }

    private void Update()
    {
        _timing += Time.deltaTime;
        if (_timing < DelayTime)
        {
            return;
        }
        //监听玩家点击任意位置
        if (ClickAnyWhere && !_hasClickAnyWhere)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (ClickBool())
                {
                    _hasClickAnyWhere = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns the object of the same component kind that Start chose, checked in the same order.
    /// </summary>
    public GameObject GetTriggerObj()
    {
        if (_button != null)
        {
            return _button.gameObject;
        }
        else if (_uiEventTrigger != null)
        {
            return _uiEventTrigger.gameObject;
        }
        else if (_uiPlayAnimation != null)
        {
            return _uiPlayAnimation.gameObject;
        }
        return null;
    }

    public enum GuideBtnTouchType
    {
        Click,
        Press,
    }
}
