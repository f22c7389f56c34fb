/*
 * Init ignores the manager and calls UpdateUI, which changes nothing.
 */
using UnityEngine;

public class ResourcesRewardPanel : MonoBehaviour
{
    //初始化
    public void Init(HudResources manager)
    {
        UpdateUI();
    }

    //更新UI
    public void UpdateUI()
    {
    }
}
