/*
 * Wraps a shop grid for the ZhaoCai shop type: Init shows the panel and loads the grid, UpdateUI
 * redraws it, and Close only hides the panel.
 */
using UnityEngine;

public class ZhaoCaiPanel : MonoBehaviour
{
    public NewShopPanel NewShopPanel;

    public void Init()
    {
        gameObject.SetActive(true);
        NewShopPanel.Init(HudShopType.ZhaoCai);
    }

    public void UpdateUI()
    {
        NewShopPanel.UpdateUI();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
