/*
 * Popup listing a level's three star conditions. Each integer code is shown as the name of its
 * LevelStarConditionChineseType value, and the popup closes itself by deactivating its GameObject.
 */
using UnityEngine;

public class EliteLevelConditionPanel : MonoBehaviour
{

    public UILabel Condition_1;

    public UILabel Condition_2;

    public UILabel Condition_3;

    private HudEliteLevel _manager;

    public void Init(int[] conditions)
    {
        // A null array leaves the labels as they were. A non-null array must hold at least three
        // codes.
        if (conditions != null)
        {
            Condition_1.text = ((LevelStarConditionChineseType)conditions[0]).ToString();
            Condition_2.text = ((LevelStarConditionChineseType)conditions[1]).ToString();
            Condition_3.text = ((LevelStarConditionChineseType)conditions[2]).ToString();
        }
    }

    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }
}
