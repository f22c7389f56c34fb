/*
 * Shows a guide after a failure: a plot is played for the first unlocked game system that
 * qualifies, and then a finger marker is placed on that system's guide button. Init builds a
 * fixed, ordered table that links each system to a red-point check, a plot id and a guide button
 * id. TriggerFailedGuide walks this table and records the chosen entry in _curFailedGuideData.
 * When the plot finishes, TriggerPlotCallback reads that entry to place the finger. A click on any
 * guide button, reported through the broadcast listener, hides the finger again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FailGuide
{
    private static FailGuide _instance;
    private List<FailGuideData> _failGuideDatas;
    private FailGuideData _curFailedGuideData;
    private GameObject _fingerObj;

    #region 公共

    /// <summary>
    /// The first access also runs Init, which registers the click listener and fills the table.
    /// </summary>
    public static FailGuide Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FailGuide();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Registers the listener before the table is built; the order of the entries added below
        // is the priority order that TriggerFailedGuide uses.
        AddListener();

        _failGuideDatas = new List<FailGuideData>();

        FailGuideData failGuideData = null;
        _curFailedGuideData = null;

        //排行榜
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.PaiHangBangSystem;
        failGuideData.RedPointType = RedPointType.主界面_排行榜;
        failGuideData.PlotId = 30007;
        failGuideData.GuideBtnId = 12;
        _failGuideDatas.Add(failGuideData);

        //装备
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.EquipSystem;
        failGuideData.RedPointType = RedPointType.主界面_装备;
        failGuideData.PlotId = 30001;
        failGuideData.GuideBtnId = 2;
        _failGuideDatas.Add(failGuideData);

        //武学
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.WuXueSystem;
        failGuideData.RedPointType = RedPointType.主界面_武学;
        failGuideData.PlotId = 30002;
        failGuideData.GuideBtnId = 3;
        _failGuideDatas.Add(failGuideData);

        //情缘
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.LoveSystem;
        failGuideData.RedPointType = RedPointType.主界面_情缘;
        failGuideData.PlotId = 30003;
        failGuideData.GuideBtnId = 8;
        _failGuideDatas.Add(failGuideData);

        //资源副本
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.Resource_FuBen;
        failGuideData.RedPointType = RedPointType.主界面_资源副本;
        failGuideData.PlotId = 30004;
        failGuideData.GuideBtnId = 5;
        _failGuideDatas.Add(failGuideData);

        //积分赛
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.JiFenShai;
        // RedPointType.NONE entries skip the red-point test, so they qualify as soon as their
        // system is unlocked.
        failGuideData.RedPointType = RedPointType.NONE;
        failGuideData.PlotId = 30005;
        failGuideData.GuideBtnId = 9;
        _failGuideDatas.Add(failGuideData);

        //决斗场
        failGuideData = new FailGuideData();
        failGuideData.SystemType = SystemType.JueDouChang;
        failGuideData.RedPointType = RedPointType.NONE;
        failGuideData.PlotId = 30006;
        failGuideData.GuideBtnId = 10;
        _failGuideDatas.Add(failGuideData);
    }

    /// <summary>
    /// 增加监听事件
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN_NORMAL.ToString(), OnClickGuideBtn);
    }

    /// <summary>
    /// 停止教学
    /// </summary>
    public void None()
    {

    }

    /// <summary>
    /// 触发教学
    /// </summary>
    public void TriggerFailedGuide()
    {
        // The first entry that passes both checks and for which TriggerPlot returns non-null wins.
        // Each failed TriggerPlot clears the current entry and the loop moves on, so if nothing
        // qualifies _curFailedGuideData stays null.
        FailGuideData tempFailGuideData;
        _curFailedGuideData = null;

        for (int i = 0; i < _failGuideDatas.Count; i++)
        {
            tempFailGuideData = _failGuideDatas[i];
            if (SystemUtil.IsUnlockSystem(tempFailGuideData.SystemType))
            {
                //判断红点是否存在
                if ((RedPointManager.Instance.Pass(tempFailGuideData.RedPointType, 0) || tempFailGuideData.RedPointType == RedPointType.NONE))
                {
                    // Set before TriggerPlot so that TriggerPlotCallback can find the entry.
                    _curFailedGuideData = tempFailGuideData;

                    if (PlotManager.Instance.TriggerPlot(tempFailGuideData.PlotId, new Callback(TriggerPlotCallback), string.Empty) != null)
                    {
                        // Nested HUDs are closed only once a plot has actually started.
                        HudManager.Instance.CloseNestHud();
                        break;
                    }
                    else
                    {
                        _curFailedGuideData = null;
                    }
                }
            }
        }
    }

    //剧情播完开始教学
    public void TriggerPlotCallback()
    {
        // Nothing happens if no entry was chosen or its button id cannot be found.
        if (_curFailedGuideData == null)
        {
            return;
        }

        GuideBtn guideBtn = GuideManager.Instance.FindGuideBtn(_curFailedGuideData.GuideBtnId);
        if (guideBtn == null)
        {
            return;
        }

        // The finger is parented to the button and reset to unit scale at its local origin, so it
        // sits on the button and keeps the button's transform.
        FingerObj.transform.parent = guideBtn.transform;
        FingerObj.transform.localScale = Vector3.one;
        FingerObj.transform.localPosition = Vector3.zero;
        FingerObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// The id is ignored, so a click on any guide button hides the finger; the object is kept for
    /// later reuse.
    /// </summary>
    private void OnClickGuideBtn(int guideBtnId)
    {
        if (_fingerObj != null)
        {
            _fingerObj.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Gets and Sets

    /// <summary>
    /// Created on first use from the HUD prefab at Other/Finger and left inactive until
    /// TriggerPlotCallback shows it.
    /// </summary>
    public GameObject FingerObj
    {
        get
        {
            if (_fingerObj == null)
            {
                _fingerObj = (GameObject)MonoBehaviour.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Other/Finger", 0) as GameObject);
                _fingerObj.SetActive(false);
            }

            return _fingerObj;
        }
    }

    #endregion
}

public class FailGuideData
{
    public SystemType SystemType;
    public RedPointType RedPointType;
    public int PlotId;
    public int GuideBtnId;
}
