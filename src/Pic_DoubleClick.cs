/*
 * Double-click state for PicWatch. On entry it zooms the picture to m_maxwidth and keeps the
 * tapped point in place. After that, each frame runs the base logic and passes 2 to the target's
 * Execute.
 */
using UnityEngine;
/// <summary>
/// 双击状态
/// </summary>
public class Pic_DoubleClick : FSState<PicWatch>
{
    private static Pic_DoubleClick instance;

    public Pic_DoubleClick()
    {

    }

    /// <summary>
    /// Created on first call and reused afterwards.
    /// </summary>
    public static Pic_DoubleClick Instance()
    {
        if (instance == null)
        {
            instance = new Pic_DoubleClick();
        }

        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_DoubleClick");
        text = "双击状态";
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
        Debug.Log("退出Pic_DoubleClick");
        base.Exit(entityType);
    }

    void CaculatePosAndSize()
    {
        //计算双击中心到 图片中心的偏移距离
        float scale = Target.m_maxwidth / Target.m_fullscreenwidth;
        // In screen space the new centre is tap + (centre - tap) * scale, so the tapped spot stays
        // put; e.g. centre x 500, tap x 600 and scale 2 give 400.
        Vector3 poscneter = UICamera.currentCamera.WorldToScreenPoint(Target.transform.position);
        //这里为什么要加 之前的 物体中心点与Pivot对应位置的距离 ，呃 因为是放大了 。偏移增大了。。有点饶口
        Vector3 temppos = Target.m_doubleclickpos * scale;
        Vector3 picpos = poscneter * scale;
        Vector3 offset = Target.m_doubleclickpos - temppos;  
        Vector3 o = picpos+offset ;
        //物体中心点与Pivot对应位置的距离
        o = UICamera.currentCamera.ScreenToWorldPoint(o);    
         
        float wid = Target.m_maxwidth;//1080左右
        Target.CaculatePosAndSize(o,wid,true,true);
    }
}
