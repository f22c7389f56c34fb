/*
 * Shows the player's daily activity value as a label and a slider, with reward boxes placed along
 * the slider. Init builds the boxes once from DailyTaskAchieveValueData, placing each in
 * proportion to its NeedValue against the largest NeedValue. SetData then reads the current value
 * and the claimed box IDs from the login record and redraws. Once AddListener runs, a successful
 * item addition refreshes the panel and plays a sound, and a box selection sets that box to
 * Opening. The caller pairs AddListener with ReleaseListener.
 */
using System;
using Broadcast;
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskActiveValuePanel : MonoBehaviour
{
    public GameObject BoxPref;
    public GameObject BoxRoot;

    public UI2DSprite SliderSprite;
    public UILabel CurValueLbl;
    public UISlider CurValueSlider;

    /// <summary>
    /// Created in Init and reused afterwards; UpdateUI iterates it, so Init must run before any
    /// refresh.
    /// </summary>
    private List<DailyTaskBox> _boxs;
    public DailyTaskAwardsPanel DailyTaskAwardsPanel;


    private int _maxLength;
    private int _getMaxValue;//需要活跃值最大的箱子

    private int _curActivyValue;//当前活跃度
    private List<int> _hasGetActivyRewardIds;//已经领取奖励ID


    #region 初始化

    public void Init()
    {
        DailyTaskAwardsPanel.Init();

        // The slider sprite's pixel width is the length scale for box positions.
        _maxLength = SliderSprite.width;
        // The template is hidden, so every clone starts hidden until UpdateUI activates it.
        BoxPref.SetActive(false);

        // Boxes are built only on the first Init; later calls skip to SetData and reuse the same
        // boxes.
        if (_boxs == null || _boxs.Count == 0)
        {

            _boxs = new List<DailyTaskBox>();

            _getMaxValue = 0;

            // First pass finds the largest NeedValue so that box sits at the far end of the
            // slider.
            foreach (var item in DataManager.DailyTaskAchieveValueData.Objects)
            {
                if (item.NeedValue > _getMaxValue)
                {
                    _getMaxValue = item.NeedValue;
                }
            }

            foreach (var item in DataManager.DailyTaskAchieveValueData.Objects)
            {
                DailyTaskBox achieve = ((GameObject)GameObject.Instantiate(BoxPref)).GetComponent<DailyTaskBox>();
                achieve.transform.parent = BoxRoot.transform;
                achieve.transform.localScale = Vector3.one;
                // The float cast avoids integer division. Example: width 400, largest NeedValue
                // 150, NeedValue 75 gives x = 400 / 150 * 75 = 200, the midpoint.
                achieve.transform.localPosition = new Vector3((float)_maxLength / _getMaxValue * item.NeedValue, 0, 0);

                achieve.Init(this, item);
                _boxs.Add(achieve);
            }
        }

        SetData();

    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        BroadcastMsg.Instance.AddListener<DailyTaskBox>(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), OnSelectBox);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        BroadcastMsg.Instance.ReleaseListener<DailyTaskBox>(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), OnSelectBox);
    }
    #endregion

    #region 设置数据
    //更新活跃度
    public void SetData()
    {
        _curActivyValue = ProxyUser.Instance.RecLogin.UserInfo.ActiveValue;
        _hasGetActivyRewardIds = ProxyUser.Instance.RecLogin.UserInfo.HasFinishBoxRewardIds;

        UpdateUI();
    }

    void OnAddItemsSuccess()
    {
        SetData();
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1f);
    }



    #endregion

    #region 显示面板
    //显示活跃度
    public void UpdateUI()
    {
        CurValueLbl.text = _curActivyValue.ToString();
        // Same scale as the box positions, e.g. 30 of a largest NeedValue of 120 gives 0.25.
        CurValueSlider.value = (float)_curActivyValue / _getMaxValue;

        foreach (var item in _boxs)
        {

            item.gameObject.SetActive(true);

            // Each box gets the current value and whether its ID is already in the claimed list.
            item.SetData(_curActivyValue, _hasGetActivyRewardIds.Contains(item.Data.Id) ? true : false);
        }
    }

    private void OnSelectBox(DailyTaskBox selectedItem)
    {
        // Selection only changes the box state; DailyTaskBox decides what that state shows.
        selectedItem.StateType = DailyTaskBox.DailyTaskBoxStateType.Opening;
    }



    #endregion
}
