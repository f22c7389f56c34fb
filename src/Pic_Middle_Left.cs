/*
 * Slide state for a Middle picture. On entry it moves the picture horizontally, keeping the
 * sprite's current width and passing false as the last flag. After that, each frame passes 1 to
 * the target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间靠左位置
/// </summary>
public class Pic_Middle_Left : FSState<PicWatch>
{
    private static Pic_Middle_Left instance;
    public Pic_Middle_Left()
    {

    }

    public static Pic_Middle_Left Instance()
    {
        if (instance == null)
        {
            instance = new Pic_Middle_Left();
        }
        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_Middle_Left");
        text = "Middle图片向左滑动";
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
        Debug.Log("退出Pic_Middle_Left");
        base.Exit(entityType);
    }


    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // x puts the centre half m_sizeX in from the right edge, and y starts from Target.min.y;
        // e.g. min.y 50 and size 1200x900 on a 1920-wide screen give (1320, 500).
        o.x = Screen.width - Target.m_sizeX / 2f;
        o.y = Target.min.y + Target.m_SizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_sprite.width;
        Target.CaculatePosAndSize(o, wid, true, false);
    }
}
