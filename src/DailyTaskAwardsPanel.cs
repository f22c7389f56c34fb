/*
 * Popup that lists up to three rewards of one activity box. Init links each slot to this panel and
 * hides the popup. OpenShowAwardsPanel stores the box data, shows the popup and fills the slots,
 * hiding any slot whose reward ID is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskAwardsPanel : MonoBehaviour 
{
    public GameObject Grid;
    /// <summary>
    /// SetData indexes slots 0, 1 and 2, so this list needs at least three entries.
    /// </summary>
    public List<DailyTaskAwardsItem> _awardItems;

    DailyTaskAchieveValueData _data;


    #region 初始化
    public void Init()
    {
        foreach (var item in _awardItems)
        {
            item.Init(this);
        }

        CloseShowAwardsPanel();
    }
    #endregion

    #region 设置数据
    public void SetData()
    {
        #region 设置显示内容
        // A reward ID of 0 marks an empty slot, which is hidden rather than filled.
        if (_data.RewardItemId1 != 0)
        {
            _awardItems[0].gameObject.SetActive(true);
            _awardItems[0].SetData(_data.RewardItemId1, _data.RewardItemNum1);
        }
        else
        {
            _awardItems[0].gameObject.SetActive(false);
        }

        if (_data.RewardItemId2 != 0)
        {
            _awardItems[1].gameObject.SetActive(true);
            _awardItems[1].SetData(_data.RewardItemId2, _data.RewardItemNum2);
        }
        else
        {
            _awardItems[1].gameObject.SetActive(false);
        }


        if (_data.RewardItemId3 != 0)
        {
            _awardItems[2].gameObject.SetActive(true);
            _awardItems[2].SetData(_data.RewardItemId3, _data.RewardItemNum3);
        }
        else
        {
            _awardItems[2].gameObject.SetActive(false);
        }
        #endregion
    }


    #endregion

    #region 显示面板
    public void OpenShowAwardsPanel(DailyTaskAchieveValueData data)
    {
        _data = data;

        this.gameObject.SetActive(true);

        // SetData reads _data, so it has to follow the assignment above.
        SetData();
    }

    public void CloseShowAwardsPanel()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
