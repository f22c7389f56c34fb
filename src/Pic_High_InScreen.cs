/*
 * A spring state that moves the picture to the screen center and resizes it to the maximum width
 * together. Execute passes 2, so control returns to Pic_Normal only after both tracks finish.
 */
using UnityEngine;

public class Pic_High_InScreen:FSState<PicWatch>
{

    #region 单例模式

    static Pic_High_InScreen instance;

    public static Pic_High_InScreen Instance()
    {
        if (instance == null)
        {
            instance = new Pic_High_InScreen();
        }
        return instance;
    }
    #endregion

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_High_InScreen");
        text = "Middle图片向右上角滑动";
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
        Debug.Log("退出Pic_High_InScreen");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        Vector3 position = Vector3.zero;
    	// These are integer halves of the screen size, for example 960 and 540 on a 1920 by 1080
    	// screen, converted to world space by the UI camera.
    	position.x = Screen.width / 2;
        position.y = Screen.height / 2;
        position = UICamera.currentCamera.ScreenToWorldPoint(position);
        float temp = Target.m_maxwidth;
        Target.CaculatePosAndSize(position, temp,true,true);

    }
}
