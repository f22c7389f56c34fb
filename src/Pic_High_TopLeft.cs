/*
 * Slide state for a High picture. On entry it moves the picture, at width m_maxwidth, to a
 * position set by the screen edges. After that, each frame runs the base logic and passes 2 to the
 * target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间顶部靠左位置
/// </summary>
public class Pic_High_TopLeft : FSState<PicWatch>
{
    private static Pic_High_TopLeft instance;
    public Pic_High_TopLeft()
    {

    }

    public static Pic_High_TopLeft Instance()
    {
        if (instance == null)
        {
            instance = new Pic_High_TopLeft();
        }
        return instance;
    }


    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_High_TopLeft");
        text = "High图片向左上角滑动";
        base.Enter(entityType);
        CaculatePosAndSize();
    }

    public override void Execute(PicWatch entityType)
    {
        base.Execute(entityType);

        Target.Execute(entityType, 2);
    }

    public override void Exit(PicWatch entityType)
    {
        Debug.Log("退出Pic_High_TopLeft");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // The centre sits half the max size in from the right and bottom edges; e.g. size
        // 2400x1600 on a 1920x1080 screen gives (720, 800).
        o.x = Screen.width - Target.m_maxsizeX / 2f;
        o.y = Target.m_maxsizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离     
        float wid = Target.m_maxwidth;
        Target.CaculatePosAndSize(o, wid, true, true);
    }
}
