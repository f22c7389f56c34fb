/*
 * The resting state of PicWatch, in which the user drags, pinches and double-taps the picture
 * directly. Enter subscribes EasyTouch gesture handlers, and Exit, OnDisable and OnDestroy remove
 * them. A single-finger drag follows the finger while the picture covers the screen and is damped
 * once an edge shows. Pinches resize the picture around the point first touched. When a drag ends,
 * the picture's screen bounds and width pick a spring state, which animates the picture back and
 * then returns here. The instance is a shared singleton, so its fields carry over between entries.
 */
using UnityEngine;

public class Pic_Normal : FSState<PicWatch>
{
    #region 拖动处理使用的参数

    /// <summary>
    /// Per-axis finger travel allowed after an edge shows; a 1920-wide screen with ratio 0.33 gives
    /// 633.6.
    /// </summary>
    Vector2 m_dragenabledist;

    /// <summary>
    /// Set at each drag start so the first over-bound drag frame records a fresh anchor in
    /// m_dragStartpos.
    /// </summary>
    bool StartDragSpring =false;

    /// <summary>
    /// True from a two-finger touch until the picture covers the screen at maximum width or more.
    /// </summary>
    bool WidthGreaterMax=false;

    #endregion


    #region 手指双指捏合处理    
    /// <summary>
    /// Screen point of the two-finger touch, and the offset from it to the picture's center on
    /// screen; pinches scale this offset so the touched spot stays under the fingers.
    /// </summary>
    Vector2 m_PichDown2fingersPos = Vector2.zero;//g
    Vector2 m_PichScreenOffset = Vector2.one;//S-origin_of_S
    #endregion

    /// <summary>
    /// Width at the two-finger touch and the latest unrounded pinch width; their ratio scales the
    /// offset.
    /// </summary>
    int m_pichDown2fingersWidth = 800;
    float m_currentwidth = 800;

    #region 单例模式


    static Pic_Normal instance;

    public static Pic_Normal Instance()
    {
        if (instance == null)
        {
            instance = new Pic_Normal();
        }

        return instance;
    }
    #endregion
    public override void OnAwake()
    {
    }
    public override void OnStart()
    {

        // With s_width 1746 and ratios 1 and 1.5, the minimum is 1746 and the maximum 2619.
        Target.m_fullscreenwidth = UIAdjustResolution.s_width;
        Target.m_minwidth = Mathf.RoundToInt( UIAdjustResolution.s_width * Target.m_minsizeratio);
        Target.m_maxwidth = Mathf.RoundToInt(UIAdjustResolution.s_width * Target.m_maxsizeratio);
        m_dragenabledist = new Vector2(Screen.width * Target.m_distboundratio, Screen.height * Target.m_distboundratio);

        CaculateMaxSize();

    }

    /// <summary>
    /// Sets the maximum width just long enough to measure it in screen pixels into m_maxsizeX and
    /// m_maxsizeY, then leaves the width at full screen.
    /// </summary>
    void CaculateMaxSize()
    {
        Camera cam = NGUITools.FindCameraForLayer(Target.gameObject.layer);
        Target.m_sprite.width = Target.m_maxwidth;
        Target.m_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(Target.transform);
        Vector3 min = cam.WorldToScreenPoint(Target.m_bounds.min);
        Vector3 max = cam.WorldToScreenPoint(Target.m_bounds.max);
        Target.m_maxsizeX = max.x - min.x;
        Target.m_maxsizeY = max.y - min.y;
        Target.m_sprite.width = Target.m_fullscreenwidth;
    }

    public override void Enter(PicWatch entityType)
    {


        text = "普通拖动放大状态";
        base.Enter(entityType);
        // newPivot makes the next drag take the grab offset again; m_recaulate lets the next drag
        // end pick a spring state.
        Target.newPivot = true;
        Target.m_recaulate = true;

        // Every Enter adds the handlers again, so each Enter needs a matching Exit before the next
        // one, or each handler would run twice per event.
        subscribeEvent();

    }

    public override void Execute(PicWatch entityType)
    {
        base.Execute(entityType);

    }

    public override void Exit(PicWatch entityType)
    {
        base.Exit(entityType);

        UnsubscribeEvent();
    }
    public override void OnDisable()
    {
        UnsubscribeEvent();
    }
    public override void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void subscribeEvent()
    {
        EasyTouch.On_DragStart += On_DragStart;             //拖动开始
        EasyTouch.On_Drag += On_Drag;                       //正在拖动
        EasyTouch.On_DragEnd += On_DragEnd;                 //拖动结束
        EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers; //双指处理开始
        EasyTouch.On_TouchDown2Fingers += On_TouchDown2Fingers;   //双指状态保持
        EasyTouch.On_PinchIn += On_PinchIn;                       //双指捏合操作
        EasyTouch.On_PinchOut += On_PinchOut;                    //双指捏合操作开方
        EasyTouch.On_Cancel2Fingers += On_Cancel2Fingers;        //双指操作被取消
        EasyTouch.On_DoubleTap += On_DoubleTap;                  //双击事件
    }

    private void On_Cancel2Fingers(Gesture gesture)
    {
        // If a finger stays down, the next drag takes a new grab offset, so the picture does not
        // jump to the remaining finger.
        if (gesture.touchCount > 0)
        {
            Target.newPivot = true;
        }
     
    }      

    void UnsubscribeEvent()
    {
        EasyTouch.On_DragStart -= On_DragStart;          
        EasyTouch.On_Drag -= On_Drag;                    
        EasyTouch.On_DragEnd -= On_DragEnd;              
        EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
        EasyTouch.On_TouchDown2Fingers -= On_TouchDown2Fingers;
    
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_Cancel2Fingers -= On_Cancel2Fingers; 

        EasyTouch.On_DoubleTap -= On_DoubleTap;
    }
    void On_DragStart(Gesture gesture)
    {

        // Set before the NGUI check, so even a drag starting over listed UI resets the spring
        // anchor.
        StartDragSpring = true;
        if (IsTouchHoverNGui(gesture))
            return;
        Target.m_recaulate = true;
        if (gesture.touchCount == 1)
        {
            // Stores the finger-to-picture offset so the picture keeps its place under the finger.
            Vector3 worldPosition = gesture.GetTouchToWordlPoint(2);
            Target.deltaPosition = worldPosition - Target.transform.position;
        }
    }

    void On_Drag(Gesture gesture)
    {
        if (IsTouchHoverNGui(gesture))
            return;
        if (gesture.touchCount == 1)
        {
            fingercount = 1;
            Vector3 worldPosition = gesture.GetTouchToWordlPoint(2);
            if (Target.newPivot)
            {
                Target.deltaPosition = worldPosition - Target.transform.position;
                Target.newPivot = false;
            }

            // While the picture covers the whole screen, it follows the finger exactly.
            if (isoverflowbound() == false)
            {
                Target.transform.position = (worldPosition - Target.deltaPosition);
            }
            else      //检测到超出了边界
            {
                if (StartDragSpring)
                {
                    Target.m_dragStartpos = gesture.position;
                    StartDragSpring = false;
                }

                #region 通过手指的坐标来控制拖动
                // Damping uses total finger travel since the anchor. The factor per axis is max(0,
                // (limit - travel) / limit), multiplied by the gesture delta, deltaTime and
                // m_allspringratio. With limit 633.6, a travel of 316.8 gives 0.5, and a travel of
                // 633.6 or more gives 0, so the picture stops on that axis.
                Vector2 currentdist = gesture.position - Target.m_dragStartpos;
  
                Vector2 realmovedist = new Vector2(Mathf.Abs(currentdist.x), Mathf.Abs(currentdist.y));
                float x = Mathf.Max(0, (m_dragenabledist.x - realmovedist.x) / m_dragenabledist.x);
                float y =Mathf.Max(0,(m_dragenabledist.y - realmovedist.y) / m_dragenabledist.y);
                Target.transform.position += new Vector3(gesture.deltaPosition.x * x, gesture.deltaPosition.y * y,0)* Time.deltaTime* Target.m_allspringratio;

                #endregion

            }

        }
    }

    bool isoverflowbound()
    {
        Target.m_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(Target.transform);
        Vector3 min = UICamera.currentCamera.WorldToScreenPoint(Target.m_bounds.min);
        Vector3 max = UICamera.currentCamera.WorldToScreenPoint(Target.m_bounds.max);
        // True when any picture edge lies inside the screen, so a picture smaller than the screen
        // always counts as over the bound.
        if (min.x > 0 || min.y > 0 || max.x < Screen.width || max.y < Screen.height)
            return true;
        return false;
    }
    /// <summary>
    /// 拖动结束
    /// </summary>
    /// <param name="gesture"></param>
    void On_DragEnd(Gesture gesture)            //位置和大小的回弹操作
    {

        // Picks a spring state when the drag ends; m_recaulate limits this to once per drag or
        // entry.
        if(gesture.touchCount <= 2)
        CaculateCardState();

    }

    /// <summary>
    /// 双指按下的时候调整拖动的参照物
    /// </summary>
    /// <param name="gesture"></param>
    void On_TouchStart2Fingers(Gesture gesture)
    {
        WidthGreaterMax = true;
        // These pinch anchors are recorded before the NGUI check, so they are set even for touches
        // over listed UI.
        m_PichDown2fingersPos = gesture.position;
        Vector2 targetScreenPos = UICamera.currentCamera.WorldToScreenPoint(Target.transform.position);
        m_PichScreenOffset = targetScreenPos - m_PichDown2fingersPos;
        m_pichDown2fingersWidth = Target.m_sprite.width;

        //调整位置
        if (IsTouchHoverNGui(gesture))     //屏蔽UI布局
            return;
       
        Vector3 worldPosition = gesture.GetTouchToWordlPoint(2);
        Target.deltaPosition = worldPosition - Target.transform.position;

    }

    int fingercount;
    void On_TouchDown2Fingers(Gesture gesture)
    {




        // Marks the gesture as two-fingered; CaculateCardState uses this in its last case.
        fingercount = 2;


        if (WidthGreaterMax == true)
        {
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(Target.transform);
            Vector3 min = UICamera.currentCamera.WorldToScreenPoint(bounds.min);
            Vector3 max = UICamera.currentCamera.WorldToScreenPoint(bounds.max);
            // Once the picture covers the screen at maximum width or more, its screen position and
            // width are recorded in m_pichpos and m_pichwidth, and the check stops.
            if (min.x < 0 && max.x > Screen.width && min.y < 0 && max.y > Screen.height && Target.m_sprite.width>=Target.m_maxwidth)
            {
                WidthGreaterMax = false;

                Target.m_pichpos = UICamera.currentCamera.WorldToScreenPoint(Target.transform.position);
                Target.m_pichwidth = Target.m_sprite.width; 
            }
        }

        if (IsTouchHoverNGui(gesture))     //屏蔽UI布局
         return;

    }
    private void On_PinchIn(Gesture gesture)
    {

        if (IsTouchHoverNGui(gesture))     //屏蔽UI布局
            return;

        // The width change is deltaTime × deltaPinch × m_pitchratio; 0.016 × 10 × 300 shrinks the
        // width by 48 pixels.
        float m_deltaX = Time.deltaTime * gesture.deltaPinch * Target.m_pitchratio;
        int currentwidth = Target.m_sprite.width;
      
        // Shrinking happens only above the minimum and is clamped to it; at the minimum,
        // m_currentwidth keeps its last value, so the position set below stays put.
        if (Target.m_sprite.width > Target.m_minwidth)
        {
            m_currentwidth = currentwidth - m_deltaX;
            Target.m_sprite.width = Mathf.RoundToInt(currentwidth - m_deltaX);
     

            if (Target.m_sprite.width <= Target.m_minwidth)
            {
                Target.m_sprite.width = Target.m_minwidth;
            }
        }


        // A start width of 1746 and a current width of 873 give 0.5, so an offset of (200, 0)
        // becomes (100, 0) and the center is placed 100 pixels right of the touch point.
        float temp = m_currentwidth / m_pichDown2fingersWidth;
        Vector2 direction = m_PichScreenOffset * temp;
        Vector2 SceenWindowOffset = m_PichDown2fingersPos + direction;
        Vector3 position = UICamera.currentCamera.ScreenToWorldPoint(SceenWindowOffset);
       
        Target.transform.position = position;

    }

    private void On_PinchOut(Gesture gesture)
    {
        if (IsTouchHoverNGui(gesture))     //屏蔽UI布局
            return;

        float m_deltaX = Time.deltaTime * gesture.deltaPinch * Target.m_pitchratio;
        int currentwidth = Target.m_sprite.width;
        // Growth is not clamped here; widths at or above the maximum take the High branch in
        // CaculateCardState.
        m_currentwidth = currentwidth + m_deltaX;
            Target.m_sprite.width = Mathf.RoundToInt(currentwidth + m_deltaX);

        float temp = m_currentwidth / m_pichDown2fingersWidth;
        Vector2 direction = m_PichScreenOffset * temp;
        Vector2 SceenWindowOffset = m_PichDown2fingersPos + direction;
        Vector3 position = UICamera.currentCamera.ScreenToWorldPoint(SceenWindowOffset);


        Target.transform.position = position;

    }


    private void On_Twist(Gesture gesture)
    {
        Target.transform.Rotate(new Vector3(0, 0, gesture.twistAngle));
  
    }



    /// <summary>
    /// 双击 两种状态，双击之后放大centralpos  然后再双击返回到正常的显示
    /// </summary>
    /// <param name="gesture"></param>
    private void On_DoubleTap(Gesture gesture)
    {
        if (gesture.pickObject != null)
            Debug.Log(gesture.pickObject.name);
        if (IsTouchHoverNGui(gesture))     //屏蔽UI布局
            return;
         // Each accepted double tap flips m_doubleclick: on enters Pic_DoubleClick, and off enters
         // Pic_InScreen.
         Target.m_doubleclickpos = gesture.position;
        Target.m_doubleclick = !Target.m_doubleclick;
        if (Target.m_doubleclick)
        {
            Target.PicStateMachine().ChangeState(Pic_DoubleClick.Instance());
        }
        else
        {
            Target.PicStateMachine().ChangeState(Pic_InScreen.Instance());
        }
    }



    /// <summary>
    /// 计算正常状态下是否满足需求
    /// </summary>
    void CaculateCardState()
    {
        if (Target.m_recaulate==false)
            return;
        // The measured bounds are also stored on Target for the spring state that follows.
        Target.m_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(Target.transform);
        Vector3 min = UICamera.currentCamera.WorldToScreenPoint(Target.m_bounds.min);
        Vector3 max = UICamera.currentCamera.WorldToScreenPoint(Target.m_bounds.max);
        Target.min = min;
        Target.max = max;
        Target.m_sizeX = max.x-min.x;
        Target.m_SizeY = max.y - min.y;

        // A width at or below full screen springs back through Pic_InScreen. With 1746 and 2619, a
        // width of exactly 1746 goes here, and exactly 2619 takes the middle branch because that
        // branch is tested first.
        if (Target.m_sprite.width <= Target.m_fullscreenwidth)
            Target.PicStateMachine().ChangeState(Pic_InScreen.Instance());
            else if (Target.m_sprite.width >= Target.m_fullscreenwidth && Target.m_sprite.width <= Target.m_maxwidth )
            {
            // Setting m_doubleclick makes the next double tap return to Pic_InScreen.
            Target.m_doubleclick = true;

           

            // Each case tests which picture edges lie inside the screen. Here the left and bottom
            // edges are inside, so the picture sits toward the top right. Corners are tested
            // before single edges. When the picture covers the screen, no case matches and the
            // state stays.
            if (min.x >= 0 && max.x >= Screen.width && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_TopRight.Instance());
            }

            else if (max.x <= Screen.width && min.x <= 0 && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_TopLeft.Instance());
            }
            else if (max.x <= Screen.width && min.x <= 0 && max.y <= Screen.height && min.y <= 0)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_BottomLeft.Instance());

            }
            else if (min.x >= 0 && max.x >= Screen.width && max.y <= Screen.height && min.y <= 0)
            {
                Target.PicStateMachine().ChangeState(Pic_MIddle_BottomRight.Instance());
            }

            else if (min.x <= 0 && max.x >= Screen.width && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Top.Instance());
            }

            else if (min.x <= 0 && max.x <= Screen.width && min.y <= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Left.Instance());
            }
            else if (min.x <= 0 && max.x >= Screen.width && min.y <= 0 && max.y <= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Bottom.Instance());
            }
            else if (min.x >= 0 && max.x >= Screen.width && min.y <= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Right.Instance());
            }
        }

        else if (Target.m_sprite.width >= Target.m_maxwidth)
       {
            Target.m_doubleclick = true;
        


            // These are the same edge tests as above, but corners use the High states while single
            // edges reuse the Middle states.
            if (min.x >= 0 && max.x >= Screen.width && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_High_TopRight.Instance());
            }

            else if (max.x <= Screen.width && min.x <= 0 && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_High_TopLeft.Instance());
            }
            else if (max.x <= Screen.width && min.x <= 0 && max.y <= Screen.height && min.y <= 0)
            {
                Target.PicStateMachine().ChangeState(Pic_High_BottomLeft.Instance());

            }
            else if (min.x >= 0 && max.x >= Screen.width && max.y <= Screen.height && min.y <= 0)
            {
                Target.PicStateMachine().ChangeState(Pic_High_BottomRight.Instance());
            }

            else if (min.x <= 0 && max.x >= Screen.width && min.y >= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Top.Instance());
            }

            else if (min.x <= 0 && max.x <= Screen.width && min.y <= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Left.Instance());
            }
            else if (min.x <= 0 && max.x >= Screen.width && min.y <= 0 && max.y <= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Bottom.Instance());
            }
            else if (min.x >= 0 && max.x >= Screen.width && min.y <= 0 && max.y >= Screen.height)
            {
                Target.PicStateMachine().ChangeState(Pic_Middle_Right.Instance());
            }
            //恢复到正常大小之外，目前是双指捏合清况下，满足到达最大尺寸，还原到全屏尺寸 
            else if (fingercount == 2)
            {
                // Reached when no edge case matches, such as when the picture covers the screen,
                // and the last gesture held two fingers.
                Target.PicStateMachine().ChangeState(Pic_High_AdapterScreen.Instance());
            }
        }
        // Cleared so later drag ends do nothing until Enter or a new drag start sets it again.
        Target.m_recaulate = false;
    }

   Rect NGUIObjectToRect(GameObject go)
    {
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        Bounds b_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(go.transform);
        Vector3 leftright = cam.WorldToScreenPoint(b_bounds.min);
        Vector3 topbottom = cam.WorldToScreenPoint(b_bounds.max);
        // Screen rectangle with the bottom-left bound as its origin, measured with the camera for
        // the object's layer.
        return new Rect(leftright.x, leftright.y, topbottom.x - leftright.x, topbottom.y - leftright.y);
    }
    bool IsTouchHoverNGui(Gesture gesture)
    {
        // With no listed objects, no touch is filtered.
        if (Target.m_NGUILayer == null || Target.m_NGUILayer.Length == 0)
            return false;
        for (int i = 0; i < Target.m_NGUILayer.Length; i++)
        {
            if (gesture.IsInRect(NGUIObjectToRect(Target.m_NGUILayer[i])))
                return true;
        }
        return false;
    }


}
