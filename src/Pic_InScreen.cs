/*
 * State for a picture fully inside the screen. On entry it centres the picture on the screen at
 * width m_fullscreenwidth. After that, each frame runs the base logic and passes 2 to the target's
 * Execute.
 */
using UnityEngine;
/// <summary>
/// 完全在屏幕内
/// </summary>
public class Pic_InScreen : FSState<PicWatch>
{
    private static Pic_InScreen instance;

    public Pic_InScreen()
    {

    }

    public static Pic_InScreen Instance()
    {
        if (instance == null)
        {
            instance = new Pic_InScreen();
        }

        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_InScreen");
        text = "完全在屏幕内";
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
        Debug.Log("退出Pic_InScreen");
        base.Exit(entityType);
    }


    void CaculatePosAndSize()
    {
        Vector3 o = Vector3.zero;
        // This is integer division, so odd sizes round down before the float assignment; e.g. a
        // 1081-pixel-wide screen gives x 540.
        o.x = Screen.width / 2;
        o.y = Screen.height / 2;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);     //调用该方法得出的是,物体中心点与Pivot对应位置的距离
        float wid = Target.m_fullscreenwidth;
        Target.CaculatePosAndSize(o, wid, true, true);
    }
}
