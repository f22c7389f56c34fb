/*
 * Holds the zoomable card picture and its shared gesture state, and runs a state machine of
 * PicWatch states from Update. Init resets the picture to full-screen width at the center, enters
 * Pic_Normal and clears the animation flags. End exits Pic_Normal so it drops its touch events.
 * Spring states call CaculatePosAndSize to snapshot start and target values, then call Execute
 * each frame, which lerps position and width and returns to Pic_Normal once the expected number of
 * tracks finish.
 */
using System;
using UnityEngine;

//支持的操作   手指双指捏合  双击点击放大到全屏 放大到最大尺寸
public class PicWatch : MonoBehaviour
{


    [TooltipAttribute("需要略过的NGUI层")]
    public GameObject[] m_NGUILayer;  //包含上面会略过EasyTouch的响应，方便操作其他的UI物体

    /// <summary>
    /// These widths are replaced in Pic_Normal.OnStart from the screen width and the size ratios;
    /// the values here only hold until then.
    /// </summary>
    [NonSerialized]
    public int m_minwidth = 400;
    [NonSerialized]
    public int m_maxwidth = 1000;
    [NonSerialized]
    public int m_fullscreenwidth = 1746;

    #region 动画处理

    [NonSerialized]
    public Vector3 deltaPosition;
    [NonSerialized]
    public Vector3 rotation;
    [NonSerialized]
    public bool newPivot = false;

    [NonSerialized]
    public Vector3 m_frompos = Vector3.zero;

    [NonSerialized]
    public float m_fromsize = 1746;


    [NonSerialized]
    public Vector3 m_targetpos = Vector3.zero;

    [NonSerialized]
    public float m_targetsize = 1746;
    public UITexture m_sprite;
    [NonSerialized]
    public bool m_recaulate;
    [NonSerialized]
    public bool m_startadjustPos;
    [NonSerialized]
    public bool m_startjustScale;
    #endregion


    /// <summary>
    /// Last measured screen-space bounds and size of the picture, written by Pic_Normal before it
    /// chooses a spring state.
    /// </summary>
    [NonSerialized]
    public Bounds m_bounds;
    [NonSerialized]
    public float m_sizeX;
    [NonSerialized]
    public float m_SizeY;
    [NonSerialized]
    public Vector3 min;
    [NonSerialized]
    public Vector3 max;

    [NonSerialized]
    public Vector2 m_dragStartpos = Vector2.zero;

    /// <summary>
    /// 捏合的倍数
    /// </summary>
    [RangeAttribute(25, 500)]
    [TooltipAttribute("手指捏合放大倍数")]
    public int m_pitchratio = 300;

    /// <summary>
    /// Fraction of the screen size the finger may travel, after the picture stops covering the
    /// screen, before dragging halts.
    /// </summary>
    [RangeAttribute(0, 1)]
    [TooltipAttribute("可滑动离边界的距离")]
    public float m_distboundratio = 0.33f;

    [TooltipAttribute("总的滑动距离比例调节")]
    [RangeAttribute(0,1)]
    public float m_allspringratio = 0.5f; 
 

    [RangeAttribute(1, 3)]
    [TooltipAttribute("最大尺寸比例")]
    public float m_maxsizeratio=1.5f;
    [NonSerialized]
    public float m_maxsizeX;
    [NonSerialized]
    public float m_maxsizeY;

    [RangeAttribute(0.5f, 1)]
    [TooltipAttribute("最小尺寸比例")]
    public float m_minsizeratio=1;


    [RangeAttribute(0.1f, 5)]
    [TooltipAttribute("位置回弹时间")]
    public float m_springpostime = 0.2f;

    /// <summary>
    /// Progress of the position track from 0 to 1; it advances by deltaTime divided by
    /// m_springpostime.
    /// </summary>
    [NonSerialized]
    public float m_currentpostime = 0;

    [RangeAttribute(0.1f, 5)]
    [TooltipAttribute("缩放回弹时间")]
    public float m_springscaletime = 0.2f;

    [NonSerialized]
    public float m_currentscaletime = 0;

    [NonSerialized]
    public int m_pichwidth = 1746;
    [NonSerialized]
    public Vector3 m_pichpos = Vector3.zero;


    void Awake()
    {
        m_sprite = GetComponent<UITexture>();
    }

    void Start()
    {
    }

    void Update()
    {
        // Before Init there is no state machine, so nothing runs.
        if (m_statemachine != null)
            m_statemachine.SMUpdate();
    }

    FSStateMachine<PicWatch> m_statemachine;
    public FSStateMachine<PicWatch> PicStateMachine()
    {
        if (m_statemachine != null)
            return m_statemachine;
        return null;
    }

    void OnEnable()
    {
        if (m_statemachine != null)
            m_statemachine.OnEnable();
    }

    void OnDisable()
    {
        if (m_statemachine != null)
            m_statemachine.OnDisable();
    }

    void OnDestroy()
    {
        if (m_statemachine != null)
            m_statemachine.OnDestroy();
    }

    public void Change2DSprite(Texture newsprite)
    {
        m_sprite.mainTexture = newsprite;
    }

    public void Init()
    {
        Debug.Log("开始初始化操作");
        if (!m_sprite)
            m_sprite = GetComponent<UITexture>();
        SetWidthAndPos();
        // The machine is created once and reused; each Init puts it back into Pic_Normal and
        // recomputes the sizes in OnStart.
        if (m_statemachine == null)
        {
            m_statemachine = new FSStateMachine<PicWatch>(this);
            m_statemachine.SetCurrentState(Pic_Normal.Instance());
            m_statemachine.OnStart();
        }
        else
        {
            m_statemachine.SetCurrentState(Pic_Normal.Instance());
            m_statemachine.OnStart();
        }


        m_doubleclick = false;
        m_startadjustPos = false;
        m_startjustScale = false;
        animateindex = 0;
        m_currentpostime = 0;
        m_currentscaletime = 0;

    }

    public void End()
    {
        // Only the Pic_Normal state is exited here, which removes its touch subscriptions.
        if (m_statemachine != null && m_statemachine.CurrentState() != null && m_statemachine.CurrentState().Equals(Pic_Normal.Instance()))
        {
            m_statemachine.CurrentState().Exit(this);

        }

    }

    public void SetWidthAndPos()
    {
        // Full-screen width, centered on the parent.
        m_sprite.width = UIAdjustResolution.s_width;
        m_sprite.transform.localPosition = Vector3.zero;
    }




    [NonSerialized]
    public bool m_doubleclick;
    [NonSerialized]
    public Vector3 m_doubleclickpos;
    /// <summary>
    /// Counts the tracks that have finished in the current spring animation.
    /// </summary>
    int animateindex;

    public void Execute(PicWatch entityType, int index)
    {
        if (m_startadjustPos)
        {
            // With m_springpostime 0.2 and deltaTime 0.02, each frame adds 0.1, so the track ends
            // after ten frames, clamped to exactly 1.
            m_currentpostime += (1 / m_springpostime) * Time.deltaTime;
            if (m_currentpostime >= 1)
            {
                m_currentpostime = 1;

                m_startadjustPos = false;

                animateindex++;
            }
            transform.position = Vector3.Lerp(m_frompos, m_targetpos, m_currentpostime);

        }



        if (m_startjustScale)
        {
            m_currentscaletime += (1 / m_springscaletime) * Time.deltaTime;
            if (m_currentscaletime >= 1)
            {
                m_currentscaletime = 1;
                m_startjustScale = false;

                animateindex++;

            }

            // From 1746 to 1000 at progress 0.5 this gives width 1373.
            m_sprite.width = Mathf.RoundToInt(Mathf.Lerp(m_fromsize, m_targetsize, m_currentscaletime));
        }





        // index is the number of tracks the calling state started; once that many have finished,
        // control returns to Pic_Normal.
        if (animateindex == index)
        {
            animateindex = 0;
            PicStateMachine().ChangeState(Pic_Normal.Instance());
        }

    }
    /// <summary>
    /// 计算刚性动画使用的位置和大小信息
    /// </summary>
    /// <param name="targetpos"></param>
    /// <param name="targetsize"></param>
    public void CaculatePosAndSize(Vector3 targetpos, float targetsize,bool pos,bool scale)
    {


        // Resetting the counters here lets a new spring start cleanly even if an earlier one was
        // cut off.
        animateindex = 0;
        m_currentpostime = 0;
        m_currentscaletime = 0;
        m_frompos = transform.position;
        m_targetpos = targetpos;
        m_fromsize = m_sprite.width;
        m_targetsize = targetsize;

        // pos and scale choose which tracks run; a track left false is skipped by Execute.
        m_startadjustPos = pos;
        m_startjustScale = scale;
    }
}
