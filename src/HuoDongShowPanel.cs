/*
 * Shows a list of activities as a horizontal strip of pooled picture panels that slides one
 * picture width at a time, with one indicator bar per activity. Init resets the strip, returns
 * earlier panels to the pool, builds the bars and calls UpdateUI, which borrows one CDNPicPanel
 * per activity, lays them side by side and starts their downloads. Drags, the Invoke_ methods and
 * the Update-driven timer all go through ToLeft and ToRight, which share _curIndex, _isMoving and
 * _auToRight. A click is mapped to a point inside the picture and opens a HUD or a web page.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 活动展示面板，展示单一图片
/// </summary>
public class HuoDongShowPanel : MonoBehaviour
{
    /// <summary>
    /// 图片面板父节点
    /// </summary>
    public GameObject PicPanel;

    /// <summary>
    /// 活动列表
    /// </summary>
    private List<HuoDong> _huoDongs;

    /// <summary>
    /// CDN图片列表
    /// </summary>
    private List<CDNPicPanel> _cdnPicPanels;

    /// <summary>
    /// 当前下标(从0开始)
    /// </summary>
    private int _curIndex;

    /// <summary>
    /// CDN图片路径
    /// </summary>
    private string _path;

    /// <summary>
    /// 图片宽度
    /// </summary>
    private float _picWidth;

    /// <summary>
    /// 正在移动中
    /// </summary>
    private bool _isMoving;

    /// <summary>
    /// 没有活动时的文字提示
    /// </summary>
    public GameObject NoHuoDongRoot;

    private HuoDongSecondPanel _manager;

    /// <summary>
    /// 自动移动的时间间隔
    /// </summary>
    private float _autoMoveInterval = 4.5f;

    /// <summary>
    /// 自动切换时累计时间
    /// </summary>
    private float _autoMoveTiming;

    /// <summary>
    /// 自动移动向右
    /// </summary>
    private bool _auToRight;

    public GameObject TabItemObj;

    public GameObject TabRoot;

    /// <summary>
    /// 下面的杠
    /// </summary>
    private List<TabItem> _tabs;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(HuoDongSecondPanel manager, List<HuoDong> huoDongs)
    {
        _manager = manager;
        NoHuoDongRoot.SetActive(false);
        _curIndex = 0;
        _isMoving = false;
        _path = ResourceType.Hud + "/Other/CDNPicPanel";
        // Kills any running slide before snapping the strip back to zero. A killed tween never
        // reaches its OnComplete, which is why _isMoving is cleared by hand just above.
        PicPanel.transform.DOKill();
        PicPanel.transform.localPosition = Vector3.zero;
        _auToRight = false;

        // Must run before _huoDongs and _cdnPicPanels are replaced, because it returns the
        // previous list's panels to the pool.
        Return();
        _huoDongs = huoDongs;
        // A fresh empty list keeps a later OnOpenPanel or Return from touching objects already
        // given back when the new list is empty.
        _cdnPicPanels = new List<CDNPicPanel>();
        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            // With no activities, only the notice is shown: no tabs are built and UpdateTabDisplay
            // is not called.
            NoHuoDongRoot.SetActive(true);
            return;
        }

        InitTabItem();
        UpdateUI();
    }

    public void OnOpenPanel()
    {
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                if (_cdnPicPanels[i] != null)
                {
                    _cdnPicPanels[i].OnOpenPanel();
                }
            }
        }
    }

    public void AddListener()
    {

    }

    public void ReleaseListener()
    {

    }

    private void Update()
    {
        AutoMoveLogic();
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    public void UpdateUI()
    {
        if (_huoDongs.Count == 0)
        {
            return;
        }

        // There is one picture per activity, so _cdnPicPanels[i] pairs with _huoDongs[i];
        // ClickCallback relies on that index match.
        _cdnPicPanels = new List<CDNPicPanel>();
        for (int i = 0; i < _huoDongs.Count; i++)
        {
            CDNPicPanel cdnPicPanel = PoolManager.Instance.BorrowResource(_path, true).GetComponent<CDNPicPanel>();
            cdnPicPanel.transform.parent = PicPanel.transform;
            cdnPicPanel.transform.localScale = Vector3.one;
            // Pictures sit one scaled width apart. With a 1000-wide picture and the 0.73305
            // factor, picture 2 sits at x = 1466.1, matching the step that ToLeft and ToRight move
            // the strip by.
            cdnPicPanel.transform.localPosition = new Vector3(cdnPicPanel.Pic.width * i * 0.73305f, 0, 0);
            cdnPicPanel.Init(0.73305f);
            cdnPicPanel.DragToLeft = ToRight;
            cdnPicPanel.DragToRight = ToLeft;
            cdnPicPanel.ClickCallback = ClickCallback;
            _cdnPicPanels.Add(cdnPicPanel);
            // Reassigned on every pass, so the slide step comes from the last created panel.
            _picWidth = cdnPicPanel.Pic.width * 0.73305f;

            cdnPicPanel.StartDownLoad(Common.GetResourcePath(ResourceSystemType.HuoDong) + _huoDongs[i].BgImg + ".zip", "HuoDong/Pic", _huoDongs[i].BgImg, DownLoadFinished, cdnPicPanel, true
                , _huoDongs[i].ActivityType, _huoDongs[i].StartTime, _huoDongs[i].EndTime);
        }

        UpdateTabDisplay();
    }

    private void DownLoadFinished(object obj)
    {

    }

    # region 活动点击逻辑

    /// <summary>
    /// 点击回调
    /// 若点击区域内可以跳转功能，则跳转功能
    /// 若无法跳转功能，则打开web网址
    /// </summary>
    private void ClickCallback(CDNPicPanel panel)
    {
        int nIndex = _cdnPicPanels.IndexOf(panel);
        if (nIndex == -1)
        {
            return;
        }

        if (string.IsNullOrEmpty(_huoDongs[nIndex].JumpToUI) && string.IsNullOrEmpty(_huoDongs[nIndex].UITriggerArea)
            && string.IsNullOrEmpty(_huoDongs[nIndex].WebUrl))
        {
            return;
        }

        Vector2 leftUpPoint = new Vector2(base.transform.position.x - HudRoot.Instance.transform.localScale.x * panel.Pic.width * 0.5f
           , base.transform.position.y + HudRoot.Instance.transform.localScale.y * panel.Pic.height * 0.5f);
        Vector2 rightDownPoint = new Vector2(base.transform.position.x + HudRoot.Instance.transform.localScale.x * panel.Pic.width * 0.5f
        , base.transform.position.y - HudRoot.Instance.transform.localScale.y * panel.Pic.height * 0.5f);
        Vector2 mouseRelativeToLeftPoint = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition) - leftUpPoint;
        Vector2 mousePointCoefficient = new Vector2(0, 0);
        // Normalises the click inside the picture's world rectangle: x runs from 0 at the left
        // edge to 1 at the right, and y from 0 at the top to 1 at the bottom. For example, a
        // 1-unit-wide rectangle centred at x 0 and clicked at x 0.25 gives 0.75 / 1 = 0.75.
        mousePointCoefficient.y = 1.0f / (rightDownPoint - leftUpPoint).y * mouseRelativeToLeftPoint.y;
        mousePointCoefficient.x = 1.0f / (rightDownPoint - leftUpPoint).x * mouseRelativeToLeftPoint.x;

        //是否已进入点击处理逻辑
        bool hasDone = false;

        //功能跳转
        if (!string.IsNullOrEmpty(_huoDongs[nIndex].JumpToUI))
        {
            //点击区域
            float[] clickArea = Util.GetFloatArrayFromString(_huoDongs[nIndex].UITriggerArea, ';');
            // UITriggerArea is split on ';' into xMin, xMax, yMin and yMax in those normalised
            // units. With fewer than four values the click ends here, without trying WebUrl
            // either.
            if (clickArea == null || clickArea.Length < 4)
            {
                return;
            }

            //判断是否在点击区域
            if (mousePointCoefficient.x >= clickArea[0] && mousePointCoefficient.x <= clickArea[1]
                && mousePointCoefficient.y >= clickArea[2] && mousePointCoefficient.y <= clickArea[3])
            {
                // JumpToUI is matched against every HudType name. hasDone is set only on a match,
                // so an unknown name or a click outside the area falls through to the web link.
                foreach (HudType hud in System.Enum.GetValues(typeof(HudType)))
                {
                    if (_huoDongs[nIndex].JumpToUI == hud.ToString())
                    {
                        HudManager.Instance.OpenHud(hud);

                        hasDone = true;

                        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Function, string.Empty, string.Empty, string.Empty);
                    }
                }
            }
        }

        //网页跳转
        if (!hasDone && !string.IsNullOrEmpty(_huoDongs[nIndex].WebUrl))
        {
            PGIAPManager.sharedInstance.OpenWebView(_huoDongs[nIndex].WebUrl);

            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Web, string.Empty, string.Empty, string.Empty);
        }
    }

    #endregion

    #region 滑动逻辑

    /// <summary>
    /// 向左填充活动
    /// </summary>
    public void ToLeft()
    {
        // Refusing while a slide runs keeps the strip on whole steps, since each tween's target is
        // computed from the current x.
        if (_isMoving)
        {
            return;
        }

        if (_curIndex <= 0)
        {
            return;
        }

        _curIndex--;

        // Manual and timed moves both set the auto direction and restart the 4.5-second timer, so
        // a drag delays the next automatic slide.
        _auToRight = false;

        _autoMoveTiming = 0;
        _isMoving = true;
        // Moving the strip right by one width brings the previous picture to the origin. For
        // example, going from index 2 with a 733.05 step moves the strip from -1466.1 to -733.05.
        PicPanel.transform.DOLocalMoveX(PicPanel.transform.localPosition.x + _picWidth, 0.4f).OnComplete(ToLeftComplete);
    }

    /// <summary>
    /// 向右填充活动
    /// </summary>
    public void ToRight()
    {
        if (_isMoving)
        {
            return;
        }

        if (_curIndex >= _cdnPicPanels.Count - 1)
        {
            return;
        }

        _curIndex++;

        _auToRight = true;

        _autoMoveTiming = 0;
        _isMoving = true;
        PicPanel.transform.DOLocalMoveX(PicPanel.transform.localPosition.x - _picWidth, 0.4f).OnComplete(ToRightComplete);
    }

    private void ToLeftComplete()
    {
        _isMoving = false;
        UpdateTabDisplay();
    }

    private void ToRightComplete()
    {
        _isMoving = false;
        UpdateTabDisplay();
    }

    /// <summary>
    /// 用于按钮事件触发，向左切换
    /// </summary>
    public void Invoke_ToLeft()
    {
        ToLeft();
    }

    /// <summary>
    /// 用于按钮事件触发，向右切换
    /// </summary>
    public void Invoke_ToRight()
    {
        ToRight();
    }

    #endregion

    /// <summary>
    /// 回收资源至对象池
    /// </summary>
    public void Return()
    {
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                PoolManager.Instance.ReturnResource(_path, _cdnPicPanels[i].gameObject, true);
            }
        }
    }

    #region 自动移动

    /// <summary>
    /// 自动移动逻辑处理
    /// </summary>
    void AutoMoveLogic()
    {
        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            return;
        }

        _autoMoveTiming += Time.deltaTime;
        // Every 4.5 seconds the strip steps once and reverses at either end. With three pictures,
        // starting at index 0 with _auToRight false, the first tick flips to right and goes to 1,
        // then 2, then flips and returns through 1 to 0.
        if (_autoMoveTiming >= _autoMoveInterval)
        {
            if (_curIndex <= 0)
            {
                // At index 0 this flip always runs, so with a single picture the direction just
                // toggles and both moves are refused.
                _auToRight = !_auToRight;
            }
            else if (_curIndex >= _cdnPicPanels.Count - 1)
            {
                _auToRight = !_auToRight;
            }

            if (_auToRight)
            {
                ToRight();
            }
            else
            {
                ToLeft();
            }

            // Reset here as well, because a refused move, such as one during a slide, does not
            // clear the timer itself.
            _autoMoveTiming = 0;
        }
    }

    #endregion

    #region 下面的杠

    /// <summary>
    /// 初始化Tab
    /// </summary>
    public void InitTabItem()
    {
        TabItemObj.SetActive(false);
        if (_tabs == null)
        {
            _tabs = new List<TabItem>();
        }
        // Creates tabs only beyond those already made, up to at least eight. A first Init with 3
        // activities makes 8; a later one with 10 adds 2 more, at x = 136 and x = 153.
        for (int i = _tabs.Count; i < Mathf.Max(8, _huoDongs.Count); i++)
        {
            TabItem tab = (Instantiate(TabItemObj) as GameObject).GetComponent<TabItem>();
            tab.transform.parent = TabRoot.transform;
            tab.transform.localScale = Vector3.one;
            tab.transform.localPosition = new Vector3(17 * i, 0, 0);
            _tabs.Add(tab);
        }
    }

    /// <summary>
    /// 更新下面杠显示
    /// </summary>
    public void UpdateTabDisplay()
    {
        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            TabRoot.SetActive(false);
            return;
        }
        else
        {
            TabRoot.SetActive(true);
        }

        // Shifts the root left by 17 units per activity beyond the first, e.g. to x = -34 for
        // three activities.
        TabRoot.transform.localPosition = new Vector3(-17 * (_huoDongs.Count - 1), 0, 0);

        for (int i = _huoDongs.Count; i < _tabs.Count; i++)
        {
            _tabs[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _huoDongs.Count; i++)
        {
            _tabs[i].gameObject.SetActive(true);

            if (_curIndex == i)
            {
                _tabs[i].SetSelect(true);
            }
            else
            {
                _tabs[i].SetSelect(false);
            }
        }
    }

    #endregion
}
