/*
 * State for a High picture. On entry it places the picture at the stored point m_pichpos with
 * width m_pichwidth. After that, each frame runs the base logic and passes 2 to the target's
 * Execute.
 */
using UnityEngine;
/// <summary>
/// High图片超出最大
/// </summary>
public class Pic_High_AdapterScreen : FSState<PicWatch>
{
    private static Pic_High_AdapterScreen instance;

    public Pic_High_AdapterScreen()
    {

    }

    /// <summary>
    /// Created on first call and reused afterwards.
    /// </summary>
    public static Pic_High_AdapterScreen Instance()
    {
        if (instance == null)
        {
            instance = new Pic_High_AdapterScreen();
        }

        return instance;
    }

    public override void Enter(PicWatch entityType)
    {
        Debug.Log("进入Pic_High_AdapterScreen");
        text = "High图片超出最大";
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
        Debug.Log("退出Pic_High_AdapterScreen");
        base.Exit(entityType);
    }
   

    void CaculatePosAndSize()
    {
        // m_pichpos is read as a screen point and converted through the UI camera before use.
        Vector3 o = Target.m_pichpos;
        o = UICamera.currentCamera.ScreenToWorldPoint(o);
        float wid = Target.m_pichwidth;
        Target.CaculatePosAndSize(o, wid, true, true);
    }
}
