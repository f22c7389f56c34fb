/*
 * Slide state for a Middle picture. On entry it moves the picture to a position set by the screen
 * edges, keeping the sprite's current width and passing false as the last flag. After that, each
 * frame passes 1 to the target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间底部靠左位置
/// </summary>
public class Pic_Middle_BottomLeft : FSState<PicWatch>
{
    private static Pic_Middle_BottomLeft instance;
    public Pic_Middle_BottomLeft()
    {

    }

    public static Pic_Middle_BottomLeft Instance()
    {
        if (instance == null)
        {
            instance = new Pic_Middle_BottomLeft();
        }
        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_Middle_BottomLeft");
        text = "Middle图片向左下角滑动";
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
        Debug.Log("退出Pic_Middle_BottomLeft");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // The centre sits half of m_sizeX and m_SizeY in from the right and top edges; e.g. size
        // 1200x900 on a 1920x1080 screen gives (1320, 630).
        o.x = Screen.width - Target.m_sizeX / 2f;
        o.y = Screen.height - Target.m_SizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_sprite.width;
        Target.CaculatePosAndSize(o, wid, true, false);
    }
}
