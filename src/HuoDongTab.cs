/*
 * A tab button for one HuoDongType that forwards clicks to the HudHuoDong given by Init, so Init
 * must run before Invoke_Open. SetShow toggles ShowObj, and ChangeTabTitle writes the same title
 * to every non-null label.
 */
using System.Collections.Generic;
using UnityEngine;

public class HuoDongTab : MonoBehaviour
{
    /// <summary>
    /// 活动类型
    /// </summary>
    public HuoDongType HuoDongType;

    private HudHuoDong _manager;

    /// <summary>
    /// tab显示和隐藏时的效果
    /// </summary>
    public GameObject ShowObj;

    public List<UILabel> NameLbls;

    public void Init(HudHuoDong manager)
    {
        _manager = manager;
    }

    public void Invoke_Open()
    {
        _manager.OnClickTab(this);
    }

    public void SetShow(bool active)
    {
        ShowObj.SetActive(active);
    }

    /// <summary>
    /// 修改Tab文字
    /// </summary>
    public void ChangeTabTitle(string title)
    {
        for (int i = 0; i < NameLbls.Count; i++)
        {
            if (NameLbls[i] != null)
            {
                NameLbls[i].text = title;
            }
        }
    }
}
