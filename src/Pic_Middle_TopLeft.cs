/*
 * Slide state for a Middle picture. On entry it moves the picture to a position set by the screen
 * edges, keeping the sprite's current width and passing false as the last flag. After that, each
 * frame passes 1 to the target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间顶部靠左位置
/// </summary>
public class Pic_Middle_TopLeft : FSState<PicWatch>
{
    private static Pic_Middle_TopLeft instance;
    public Pic_Middle_TopLeft()
    {

    }

    public static Pic_Middle_TopLeft Instance()
    {
        if (instance == null)
        {
            instance = new Pic_Middle_TopLeft();
        }
        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_Middle_TopLeft");
        text = "Middle图片向左上角滑动";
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
        Debug.Log("退出Pic_Middle_TopLeft");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // The centre sits half of m_sizeX and m_SizeY in from the right and bottom edges; e.g.
        // size 1200x900 on a 1920x1080 screen gives (1320, 450).
        o.x = Screen.width - Target.m_sizeX / 2f;
        o.y = Target.m_SizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_sprite.width;
        Target.CaculatePosAndSize(o, wid, true, false);
    }
}
