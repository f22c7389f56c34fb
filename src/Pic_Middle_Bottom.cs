/*
 * Slide state for a Middle picture. On entry it moves the picture vertically, keeping the sprite's
 * current width and passing false as the last flag. After that, each frame passes 1 to the
 * target's Execute.
 */
using UnityEngine;
/// <summary>
/// 中间底部位置
/// </summary>
public class Pic_Middle_Bottom : FSState<PicWatch>
{
    private static Pic_Middle_Bottom instance;
    public Pic_Middle_Bottom()
    {

    }

    public static Pic_Middle_Bottom Instance()
    {
        if (instance == null)
        {
            instance = new Pic_Middle_Bottom();
        }

        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_Middle_Bottom");
        text = "Middle图片向下滑动";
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
        Debug.Log("退出Pic_Middle_Bottom");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // x starts from Target.min.x, while y puts the centre half m_SizeY below the top edge;
        // e.g. min.x 100 and size 1200x900 on a 1080-high screen give (700, 630).
        o.x = Target.min.x + Target.m_sizeX / 2f;
        o.y = Screen.height - Target.m_SizeY / 2f;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_sprite.width;
        Target.CaculatePosAndSize(o, wid, true, false);
    }
}
