/*
 * Opens the card preview popup through HudManager and starts loading a fixed card's picture into
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 点击这个可以打开大图
/// </summary>
public class OpenCardPreviewButton : MonoBehaviour
{
    public void OpenCard()
    {

        HudCardPreview hudCardCtrl = HudManager.Instance.OpenHud(HudType.HudCardPreview) as HudCardPreview;
        // StartDownLoad is called with no close callback.
        hudCardCtrl.StartDownLoad("HuangRong");
    }

    static Dictionary<string, int> sc;

    public void Init(string name, Transform parent)
    {
        switch (name)
        {
            case "黄蓉":
                break;
            case "杨过":
                break;
            case "小龙女":
                break;
        }
    }
}
