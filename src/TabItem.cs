using UnityEngine;

/// <summary>
/// Tab下面的横杠
/// </summary>
public class TabItem : MonoBehaviour
{
    /// <summary>
    /// 选中的显示
    /// </summary>
    public GameObject SelectObj;

    /// <summary>
    /// 没选中时显示
    /// </summary>
    public GameObject UnSelectObj;

    public void SetSelect(bool selected)
    {
        // Exactly one of the selected and unselected objects is active at a time.
        SelectObj.SetActive(selected);
        UnSelectObj.SetActive(!selected);
    }
}
