/*
 * Slide state for a Middle picture. On entry it moves the picture to a position set by the screen
 * edges, keeping the sprite's current width and passing false as the last flag. After that, each
 * frame passes 1 to the target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间底部靠右位置
/// </summary>
public class Pic_MIddle_BottomRight : FSState<PicWatch>
{
    private static Pic_MIddle_BottomRight instance;
    public Pic_MIddle_BottomRight()
    {

    }

    public static Pic_MIddle_BottomRight Instance()
    {
        if (instance == null)
        {
            instance = new Pic_MIddle_BottomRight();
        }
        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_MIddle_BottomRight");
        text = "Middle图片向右下角滑动";
        base.Enter(entityType);
        CaculatePosAndSize();
    }

    public override void Execute(PicWatch entityType)
    {
        base.Execute(entityType);

        Target.Execute(entityType, 1);
    }

    public override void Exit(PicWatch entityType)
    {
        Debug.Log("退出Pic_MIddle_BottomRight");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // The centre sits half of m_sizeX and m_SizeY in from the left and top edges; e.g. size
        // 1200x900 on a 1920x1080 screen gives (600, 630).
        o.x = Target.m_sizeX / 2f;
        o.y = Screen.height - Target.m_SizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_sprite.width;
        Target.CaculatePosAndSize(o, wid, true, false);
    }
}
