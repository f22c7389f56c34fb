/*
 * Coordinates the WuXue HUD's left list, middle detail, bottom and settings subpanels. SetData
 * builds AllWuGongDatas by merging DataManager.WuGongDataDict with the player's WuGong entries,
 * treating ids with the same id/100 as one group. The selected id is kept in _curSelect. Broadcast
 * handlers rebuild the map and reselect after a material refresh or an upgrade or step success;
 * purchase and server-control events go to the middle panel's upgrade and step subpanels. In Init
 * the subpanels get Init(this) before SetData, and the first left item supplies the initial
 * selection.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

/// <summary>
/// 武学面板
/// </summary>
public class HudWuXue : HudBase
{
    public WuXueLeftPanel WuXueLeftPanel;
    public WuXueMiddlePanel WuXueMiddlePanel;
    public WuXueBottomPanel WuXueBottomPanel;
    public WuXueSettingPanel WuXueSettingPanel;

    /// <summary>
    /// Each key is the player's own id where they have an entry in that group, otherwise the config
    /// id; the value is the player's value, or 1 when the config default is used.
    /// </summary>
    private Dictionary<int, int> _allWuGongDatas;

    /// <summary>
    /// Key [武功Id] 
    /// Value [等级+阶级]
    /// </summary>
    public Dictionary<int, int> AllWuGongDatas
    {
        get { return _allWuGongDatas; }
    }



    private int _curSelect;

    public override void Init()
    {
        base.Init();

        _allWuGongDatas = new Dictionary<int, int>();

        WuXueLeftPanel.Init(this);
        WuXueMiddlePanel.Init(this);
        WuXueBottomPanel.Init(this);

        SetData();

        // The initial selection comes from the first left-panel item, so WuXueItems must be
        // non-empty once the left panel is initialised.
        _curSelect = WuXueLeftPanel.WuXueItems[0].WuGongData.Id;

        OnSelectWuXue(_curSelect);

        WuXueLeftPanel.Reposition();
    }

    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXue);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshMaterial);

        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevelSuccess);
        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), OnStepLevelSuccess);

        BroadcastMsg.Instance.AddListener(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString(), OnChangeWuGong);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString(), OnReqingWuXueFastMaxLv);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString(), OnReqingWuXueFastMaxStep);

        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXue);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshMaterial);

        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevelSuccess);
        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), OnStepLevelSuccess);

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString(), OnChangeWuGong);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString(), OnReqingWuXueFastMaxLv);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString(), OnReqingWuXueFastMaxStep);
        
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
    }

    /// <summary>
    /// For each config entry, this looks for a user entry in the same group. For example, config
    /// 1201 with user entry 1203 adds key 1203 with the user's value, while config 1301 with no
    /// user entry adds key 1301 with value 1. Several config ids in one group all resolve to the
    /// same user key. Without a user entry, each of them adds its own key.
    /// </summary>
    private void SetData()
    {
        _allWuGongDatas = new Dictionary<int, int>();

        //先读配置表的1级武功，武功Id,虽然用户数据里的武功可能不会这么多
        foreach (var item in DataManager.WuGongDataDict)
        {
            bool isFind = false;
            //从用户数据里找，如果找到对应档次，就传过去
            foreach (var umData in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
            {
                //当前的武功
                if (umData.Key/100 == item.Key/100)
                {
                    // The add and the overwrite together leave the key holding the latest user
                    // value whether or not it already existed.
                    if (!_allWuGongDatas.ContainsKey(umData.Key))
                    {
                        _allWuGongDatas.Add(umData.Key, umData.Value);
                    }

                    _allWuGongDatas[umData.Key] = umData.Value;
                    isFind = true;
                    break;
                }
            }

            //否则如果用户数据里没有，就以配置表里的武功默认显示
            if (!isFind)
            {
                if (!_allWuGongDatas.ContainsKey(item.Key))
                {
                    _allWuGongDatas.Add(item.Key, 1);
                }

                _allWuGongDatas[item.Key] = 1;
            }
        }

        // The bottom panel is refreshed after every rebuild.
        WuXueBottomPanel.UpdateUI();
    }

    public void OnRefreshMaterial()
    {
        SetData();
        // OnSelectWuXue maps the stored id back to whichever key now holds its group, so the
        // selection survives a key change made by an upgrade.
        OnSelectWuXue(_curSelect);
    }

    public void OnUpgradeLevelSuccess(bool _isOneKey)
    {
        SetData();
        WuXueMiddlePanel.WuXueIconUpdateUI();
        OnSelectWuXue(_curSelect);

        // The one-key path plays a different sound from the single upgrade path.
        if (!_isOneKey)
        {
            AudioManager.PlaySound(AudioManager.UpgradePath);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.YiJianUpgradePath);
        }

        WuXueMiddlePanel.PlayUpgradeFx(_isOneKey);
        UpdateTotalAddValue();
    }

    public void OnStepLevelSuccess(bool _isOneKey)
    {
        SetData();
        WuXueMiddlePanel.WuXueIconUpdateUI();
        OnSelectWuXue(_curSelect);

        if (!_isOneKey)
        {
            AudioManager.PlaySound(AudioManager.StepPath);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.YiJianStepPath);
        }
        // After a step, the left list is re-sorted and the middle panel gets the current data
        // again before the step effect plays.
        WuXueLeftPanel.Sort();
        WuXueMiddlePanel.SetData(_curSelect, _allWuGongDatas[_curSelect]);
        WuXueMiddlePanel.PlayStepFx(_isOneKey);
        UpdateTotalAddValue();
    }

    public void UpdateTotalAddValue()
    {
        WuXueBottomPanel.PlayImprovementFx();
    }


    /// <summary>
    /// 操作武学装备
    /// </summary>
    public void OpenSettingPanel()
    {
        // The panel is activated before its Init runs.
        WuXueSettingPanel.gameObject.SetActive(true);
        WuXueSettingPanel.Init(this);
    }


    /// <summary>
    /// 选择武学
    /// </summary>
    public void OnSelectWuXue(int wuGongId)
    {
        // Ids match by group: for example, 1207 and 1203 both give 1200. The first match in
        // enumeration order wins. If none matches, _curSelect keeps its old value, which must
        // already be a key for the lookup below.
        foreach (var item in _allWuGongDatas)
        {
            //武学Id除100 判断武学是否属于同一组武学
            if (wuGongId / 100*100 == item.Key/100*100)
            {
                _curSelect = item.Key;
                break;
            }
        }

        WuXueLeftPanel.OnSelectWuXue(_curSelect);
        WuXueMiddlePanel.SetData(_curSelect, _allWuGongDatas[_curSelect]);
    }

    private void OnChangeWuGong()
    {
        AudioManager.PlaySound(AudioManager.ChangePlayerPath);
        WuXueSettingPanel.UpdateUI();
        WuXueLeftPanel.UpdateUI();
    }

    private void OnReqingWuXueFastMaxLv()
    {
        WuXueMiddlePanel.WuXueUpgradePanel.ReqingWuGongFastMaxLv();
    }

    private void OnReqingWuXueFastMaxStep()
    {
        WuXueMiddlePanel.WuXueStepPanel.ReqingWuGongFastMaxStep();
    }
 
    private void OnBuySuccess()
    {
        WuXueMiddlePanel.WuXueUpgradePanel.OnBuySuccess();
        WuXueMiddlePanel.WuXueStepPanel.OnBuySuccess();
    }

    private void OnServerControlSuccess()
    {
        WuXueMiddlePanel.WuXueUpgradePanel.OnServerControl();
        WuXueMiddlePanel.WuXueStepPanel.OnServerControl();
    }
}
