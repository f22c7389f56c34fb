/*
 * Controls the equipment screen. It owns one EquipItem tile per owned equipment plus the upgrade,
 * step and bottom panels, and keeps them in step with ProxyUser's Equip data. Init builds the
 * tiles, loads their data and selects the first tile. Broadcast messages then send tile clicks to
 * OnSelectEquipItem, and material, currency and success messages to OnRefreshData,
 * OnUpgradeSuccess or OnStepSuccess. One selection frame and one level-up effect are moved under
 * whichever tile is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudEquip : HudBase {

    public EquipBottomPanel EquipBottomPanel;
    public EquipUpgradePanel EquipUpgradePanel;
    public EquipStepPanel EquipStepPanel;

    public GameObject EquipItemsGrid;
    public List<EquipItem> EquipItems;
    public List<int> EquipIds;
    public List<int> EquipLevels;

    #region 点击某个装备的时候,显示选中状态
    EquipItem _selectEquipItem;
    EquipSelectFxItem _equipSelectFxItem;

    GameObject _equipUpFxItem;
    ParticleSystem _equipUpFx;
    #endregion

    public override void Init()
    {
        base.Init();

        EquipUpgradePanel.Init(this);
        EquipStepPanel.Init(this);
        EquipBottomPanel.Init(this);

        //初次实例化装备,并且保存数据
        if (EquipItems == null || EquipItems.Count == 0)
        {
            // Tiles are created only on the first Init, one for each Equip entry. Later Inits
            // reuse them.
            foreach (KeyValuePair<int, int> pair in ProxyUser.Instance.RecLogin.UserInfo.Equip)
            {
                EquipItem item = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/EquipItem")) as GameObject).GetComponent<EquipItem>();
                item.transform.parent = EquipItemsGrid.transform;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                EquipItems.Add(item);
            }
        }

        //位置放置
        for (int i = 0; i < EquipItems.Count; i++)
        {
            // Tiles sit three to a row, 140 units apart. Index 4 lands at (140, -140), the second
            // column of the second row.
            EquipItems[i].transform.localPosition = new Vector3(i % 3 * 140f, i / 3 * -140f, 0f);
        }

        foreach (EquipItem item in EquipItems)
        {
            item.Init();
        }

        if (_equipSelectFxItem == null)//选中框特效初始化
        {
            _equipSelectFxItem = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/EquipSelectFxItem")) as GameObject).GetComponent<EquipSelectFxItem>();
        }

        if (_equipUpFxItem == null)//装备升级特效
        {
            _equipUpFxItem = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/EquipUpFxItem")) as GameObject;
            _equipUpFx = _equipUpFxItem.GetComponentInChildren<ParticleSystem>(); ;
        }

        //刷新数据
        OnRefreshData();

        // By here every tile holds data from the refresh above, which the selection and guide
        // setup below read.
        UpdateUI();

        //选中第1个装备
        OnSelectEquipItem(EquipItems[0]);

        //添加新手指引
        AddGuideBtn(EquipType.Parts1, 214);
    }

    public void UpdateUI()
    {
        EquipUpgradePanel.UpdateUI();
        EquipStepPanel.UpdateUI();
        EquipBottomPanel.UpdateUI();

        RefreshSelectFx();
    }

    public override void AddListener()
    {
        // Each handler added here is removed with the same delegate in ReleaseListener. Both
        // refresh messages rerun OnRefreshData.
        base.AddListener();

        //选择某个具体装备
        Broadcast.BroadcastMsg.Instance.AddListener<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), OnSelectEquipItem);

        //强化材料
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshData);

        //银币和金币
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnRefreshData);

        //强化成功
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeSuccess);

        //升阶成功
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString(), OnStepSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), OnSelectEquipItem);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnRefreshData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString(), OnStepSuccess);
    }

    public void OnSelectEquipItem(EquipItem equipItem)
    {
        _selectEquipItem = equipItem;
        RefreshSelectFx();
        // The tile's upgrade record ID is passed as the equipment level, matching the level
        // EquipItem used to look it up.
        EquipUpgradePanel.SetData(equipItem.UserLevelData.ID, equipItem.EquipData.Id, equipItem.EquipUpgradeData.Id);
        EquipStepPanel.SetData(equipItem.EquipData.Id);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void OnRefreshData()
    {
        // The lists are rebuilt in the Equip collection's enumeration order, and tile i takes
        // entry i, so tile order follows that order on each refresh.
        EquipIds = new List<int>();
        EquipLevels = new List<int>();
        foreach (KeyValuePair<int, int> pair in ProxyUser.Instance.RecLogin.UserInfo.Equip)
        {
            EquipIds.Add(pair.Key);
            EquipLevels.Add(pair.Value);
        }

        for (int i = 0; i < EquipItems.Count; i++)
        {
            // Every tile gets the player's current level, so lock states update when the player
            // levels up.
            EquipItems[i].SetData(ProxyUser.Instance.RecLogin.UserInfo.Lv, EquipIds[i], EquipLevels[i]);
            RedPointManager.Instance.SetRedPoint(EquipItems[i].RedPoint, RedPointType.装备_升级升阶, EquipIds[i]);
        }

        // The selected tile was just refreshed, so both panels are fed its new records again.
        if (_selectEquipItem != null)
        {
            EquipUpgradePanel.SetData(_selectEquipItem.UserLevelData.ID, _selectEquipItem.EquipData.Id, _selectEquipItem.EquipUpgradeData.Id);
            EquipStepPanel.SetData(_selectEquipItem.EquipData.Id);
        }

        //抱歉这样简单粗暴,不过我也没有办法.
        UpdateUI();

    }

    /// <summary>
    /// 进阶成功
    /// </summary>
    public void OnStepSuccess()
    {
        // A step does not refresh at once. EquipStepPanel's trail tween ends in PlayEquipItemFx,
        // which refreshes the data and plays the tile effect.
        AudioManager.PlaySound(AudioManager.StepPath, 0.1f, 1f);

        EquipStepPanel.PlayStepFx();
        RefreshSelectFx();
    }

    /// <summary>
    /// 强化等级成功
    /// </summary>
    public void OnUpgradeSuccess()
    {
        // An upgrade refreshes at once, then plays the panel, bottom and tile effects.
        OnRefreshData();
        EquipUpgradePanel.PlayEffects();
        UpdateTotalAddValue();
        PlayEquipItemUpFx();
    }

    public void UpdateTotalAddValue()
    {
        // Only the bottom panel's animations play here. The totals themselves are redrawn by
        // UpdateUI.
        EquipBottomPanel.PlayImprovementFx();
    }

    public void AddGuideBtn(EquipType equipType, int guideBtnId)
    {
        if (EquipItems == null)
        {
            return;
        }

        for (int i = 0; i < EquipItems.Count; i++)
        {
            // Every tile of the given EquipType gets a GuideBtn carrying the given id, and the
            // component is added if it is absent.
            if (EquipItems[i].EquipData.EquipType == equipType)
            {
                GuideBtn guideBtn = EquipItems[i].GetComponent<GuideBtn>();

                if (guideBtn == null)
                {
                    guideBtn = EquipItems[i].gameObject.AddComponent<GuideBtn>();
                }

                guideBtn.GuideBtnId = guideBtnId;
            }
        }
    }

    /// <summary>
    /// 刷新选择特效
    /// </summary>
    public void RefreshSelectFx()
    {
        if (_selectEquipItem != null)
        {
            // Reparenting moves the single frame instance, which then resets to the tile's centre
            // and unit scale.
            _equipSelectFxItem.transform.parent = _selectEquipItem.transform;
            _equipSelectFxItem.transform.localPosition = Vector3.zero;
            _equipSelectFxItem.transform.localScale = Vector3.one;
            _equipSelectFxItem.SetEffectColor(_selectEquipItem.EquipData.Quality);
        }
    }

    public void PlayEquipItemUpFx()
    {
        // With no selection, the level-up effect is not played.
        if (_selectEquipItem != null)
        {
            _equipUpFxItem.transform.parent = _selectEquipItem.transform;
            _equipUpFxItem.transform.localPosition = Vector3.zero;
            _equipUpFxItem.transform.localScale = Vector3.one;
            _equipUpFx.Play();
        }
    }

}
