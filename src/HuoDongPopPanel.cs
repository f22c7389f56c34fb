/*
 * Loads up to five activity pictures into pooled CDNPicPanel instances, then shows them one at a
 * time. Init moves every panel from _cdnPicPanels back into CDNPicPanelPool and resets it. Pop
 * takes panels from the pool in event order and starts their downloads. Once all started panels
 * report done, OpenNext reveals the first one, and later calls step through the list until the
 * overCallback fires. Clicks are mapped to a fraction of the picture to decide whether to jump to
 * another HUD or advance.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HuoDongPopPanel : MonoBehaviour
{
    private List<HuoDong> _huoDongs;

    /// <summary>
    /// Panels in use, in the same order as _huoDongs, so index i here is the panel for event i;
    /// ClickCallback relies on that.
    /// </summary>
    public List<CDNPicPanel> _cdnPicPanels;
    public List<CDNPicPanel> CDNPicPanelPool;
    public GameObject PicPanelRoot;

    private bool _initOnce;
    private Callback _downloadFinish;
    private Callback _overCallback;

    private bool _openingPicPanel;
    /// <summary>
    /// Index of the panel currently shown; -1 means none has been opened since Init.
    /// </summary>
    private int _openIndex = -1;
    private int _expectedPanelCount;

    public void Init()
    {
        _openingPicPanel = false;
        if (!_initOnce)
        {
            _cdnPicPanels = new List<CDNPicPanel>();
            string PATH = ResourceType.Hud.ToString() + "/Other/CDNPicPanel";
            // The pool holds five panels, which caps how many events one Pop can show.
            for (int i = 0; i < 5; i++)
            {
                var pickPanel = ((GameObject) GameObject.Instantiate(GameRunningData.Instance.Load(PATH, 0) as GameObject)).
                    GetComponent<CDNPicPanel>();
                pickPanel.transform.localPosition = Vector3.zero;
                pickPanel.transform.parent = PicPanelRoot.transform;
                pickPanel.transform.localScale = Vector3.one;
                _cdnPicPanels.Add(pickPanel);
            }
            _initOnce = true;
        }
        _huoDongs = new List<HuoDong>();
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                CDNPicPanelPool.Add(_cdnPicPanels[i]);
            }
        }
        _cdnPicPanels.Clear();
        foreach (var pickPanel in CDNPicPanelPool)
        {
            // Every pooled panel is reset and given this class's click handler again, because
            // CDNPicPanel.Init clears its callbacks.
            pickPanel.Init(0.70657f);
            pickPanel.ClickCallback = ClickCallback;
        }

        _openIndex = -1;
    }

    public void Pop(List<HuoDong> huoDongs,Callback downloadFinish,Callback overCallback)
    {
        _huoDongs = huoDongs;
        _downloadFinish = downloadFinish;
        _overCallback = overCallback;
        // Example: 3 events with 5 free panels give 3.
        _expectedPanelCount = Mathf.Min(_huoDongs.Count, _cdnPicPanels.Count + CDNPicPanelPool.Count);
        foreach (var huoDong in _huoDongs)
        {
            StartOne(huoDong);
        }
    }

    public void StartOne(HuoDong huoDong)
    {
        if (CDNPicPanelPool.Count > 0)
        {
            // The panel is listed before its download starts, so a completion that arrives during
            // this call already sees it in the list.
            _cdnPicPanels.Add(CDNPicPanelPool[0]);
            CDNPicPanelPool[0].StartDownLoad(Common.GetResourcePath(ResourceSystemType.HuoDong)+huoDong.BgImg + ".zip", "HuoDong/Pic",
                huoDong.BgImg, DownLoadFinished, CDNPicPanelPool[0], false,huoDong.ActivityType,huoDong.StartTime,huoDong.EndTime);
            
            CDNPicPanelPool[0].OnOpenPanel();
            CDNPicPanelPool.RemoveAt(0);
        }
    }

    /// <summary>
    /// Waits until every started panel is done and one panel was taken per event that fits in the
    /// pool. With more than five events only the first five are waited for.
    /// </summary>
    void DownLoadFinished(object obj)
    {
        bool can = true;
        for (int i = 0; i < _cdnPicPanels.Count; i++)
        {
            if (!_cdnPicPanels[i].DoFinish)
            {
                can = false;
                break;
            }
        }
        // The count check keeps a completion that arrives while Pop is still starting panels from
        // opening the sequence early.
        if (_cdnPicPanels.Count != _expectedPanelCount)
        {
            can = false;
        }
        if (can)
        {
            // With _openIndex at -1, this shows the first panel before the owner's finish callback
            // runs.
            OpenNext();
            if (_downloadFinish != null)
            {
                _downloadFinish.Invoke();
                _downloadFinish = null;
            }
        }
    }

    public void OpenNext()
    {
        // Hides the current panel only when the index is valid, so the first call from -1 hides
        // nothing.
        if (_openIndex>=0 && _openIndex <= _cdnPicPanels.Count - 1)
        {
            _cdnPicPanels[_openIndex].Root.SetActive(false);
        }
        _openIndex += 1;
        // Past the last panel, the overCallback runs once and is cleared; further calls only keep
        // incrementing the index.
        if (_cdnPicPanels.Count - 1 < _openIndex)
        {
            if (_overCallback != null)
            {
                _overCallback.Invoke();
                _overCallback = null;
            }
        }
        else
        {
            _openingPicPanel = true;
            _cdnPicPanels[_openIndex].Root.SetActive(true);
            PicPanelRoot.transform.localScale = Vector3.zero;
            // The root scales from zero to full size over 0.2 seconds. _openingPicPanel stays set
            // until the tween completes, which blocks Invoke_OpenNext meanwhile.
            PicPanelRoot.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OpenPicPanelComplete);
        }
    }

    void OpenPicPanelComplete()
    {
        _openingPicPanel = false;
    }

    public void Invoke_OpenNext()
    {
        if (_openingPicPanel)
        {
            return;
        }
        OpenNext();
    }
    void ClickCallback(CDNPicPanel panel)
    {
        var i = _cdnPicPanels.IndexOf(panel);
        if (i == -1)
        {
            return;
        }
        // An event with neither a jump target nor a trigger area simply advances on any click.
        if (string.IsNullOrEmpty(_huoDongs[i].JumpToUI) && string.IsNullOrEmpty(_huoDongs[i].UITriggerArea))
        {
            Invoke_OpenNext();
            return;
        }
        // Corners are built from this object's position plus or minus half the picture's size,
        // scaled by the HUD root. The first corner has the smaller x and larger y, the second the
        // larger x and smaller y.
        Vector2 leftDownWorldPoint = new Vector2(
            this.transform.position.x - HudRoot.Instance.transform.localScale.x * panel.Pic.width*0.5f,
            this.transform.position.y + HudRoot.Instance.transform.localScale.y * panel.Pic.height*0.5f);
        Vector2 rightUpWorldPoint = new Vector2(
            this.transform.position.x + HudRoot.Instance.transform.localScale.x * panel.Pic.width * 0.5f,
            this.transform.position.y - HudRoot.Instance.transform.localScale.y * panel.Pic.height * 0.5f);

        Vector2 pointOffSet =
            (Vector2) UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition) - leftDownWorldPoint;
        Vector2 pixelPoint = new Vector2(0, 0);

        float height = 1;
        // Both axes become fractions of the picture: x runs from 0 at the left edge to 1 at the
        // right, and y from 0 at the top to 1 at the bottom. Example: a centre x of 0 and a half
        // width of 2 give edges at -2 and 2, so a click at x 1 gives (1+2)/4 = 0.75.
        pixelPoint.y = height/(rightUpWorldPoint - leftDownWorldPoint).y*pointOffSet.y;

        float width = 1;
        pixelPoint.x = width / (rightUpWorldPoint - leftDownWorldPoint).x * pointOffSet.x;

        bool success = false;
        if (!string.IsNullOrEmpty(_huoDongs[i].JumpToUI))
        {
            // UITriggerArea is read as four ';'-separated fractions: minimum x, maximum x, minimum
            // y, maximum y. With fewer than four values the click is ignored.
            float[] area = Util.GetFloatArrayFromString(_huoDongs[i].UITriggerArea, ';');
            if (area == null || area.Length < 4)
            {
                return;
            }

            if (pixelPoint.x >= area[0] && pixelPoint.x <= area[1] && pixelPoint.y >= area[2] && pixelPoint.y <= area[3])
            {
                // JumpToUI must equal a HudType name exactly. The matching HUD is opened and, if
                // that call returned a HUD, this pop-up is closed.
                foreach (HudType anyHudType in System.Enum.GetValues(typeof(HudType)))
                {
                    if (_huoDongs[i].JumpToUI == anyHudType.ToString())
                    {
                        var hud = HudManager.Instance.OpenHud(anyHudType, false, null, true);
                        if (hud!=null)
                        {
                            HudManager.Instance.CloseHud(HudType.HudHuoDongPop, false);
                        }
                        success = true;

                        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Function, string.Empty,
                            string.Empty, string.Empty);

                    }
                }
            }
        }
        // A click that did not jump advances only when the event has a WebUrl.
        if (!success)
        {
            if (!string.IsNullOrEmpty(_huoDongs[i].WebUrl))
            {
                Invoke_OpenNext();
            }
        }
    }
}
