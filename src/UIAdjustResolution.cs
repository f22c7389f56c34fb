/*
 * Sizes widgets to the UI root's virtual resolution. In Awake it scales the screen size by
 * UIRoot.activeHeight / Screen.height and stores the result in the static s_width and s_height for
 * other code. It then sets each listed widget's width to that value.
 */
using UnityEngine;
//该脚本分辨率调整，加在UIRoot下面
public class UIAdjustResolution : MonoBehaviour 
{
    public UIWidget[] m_widgets;
    /// <summary>
    /// 输出的宽度
    /// </summary>
    public static int s_width = 0;
    /// <summary>
    /// 输出的高度
    /// </summary>
    public static int s_height = 0;

	// Use this for initialization
	void Awake () 
    {
        // With no widgets it returns early, and the statics keep their prior values (0 at start).
        if ((m_widgets == null) || (m_widgets.Length ==0))
            return;

        UIRoot root = FindObjectOfType<UIRoot>();
        
        // Without a UIRoot in the scene, nothing is computed or set.
        if(root != null)
        {
            //设备的像素与activeheight之间的值
            float ratio = (float)root.activeHeight / Screen.height;
            //真实分辨率
            int height = Mathf.RoundToInt(Screen.height * ratio);
            // E.g. activeHeight 720 on a 1920x1080 screen gives ratio 0.667, height 720 and width
            // 1280.
            int width = Mathf.RoundToInt(Screen.width * ratio);
            //与home中不同，接收身入参数，maxWidth、maxHeight
            SetWidthAndHeight(width,height);

            for (int i = 0; i < m_widgets.Length; i++)
			{
                m_widgets[i].width = width;
			}
           
        }
	}

    void Start()
	{
        
	}

    /// <summary>
    /// 设置输出的宽度和高度
    /// </summary>
    /// <param name="width">宽度</param>
    /// <param name="height">高度</param>
    void SetWidthAndHeight(int width,int height)
    {
        s_width = width;
        s_height = height;
    }
}
