/*
 * Holds the shared state for mopping one level and keeps the two child panels in step. SetData
 * loads the wanted item, the level, the remaining run count, the star conditions and the drop
 * list, then refreshes both panels. BeginMoppingPanel and MoppingRunningPanel each get this HUD in
 * Init and read its properties. The running panel sets IsMopping while runs are firing and
 * ReqLevelReward while the server request is pending. Broadcast listeners redraw the panels on
 * material, TiLi, VIP and elite-limit messages, and Invoke_Close uses the two flags to decide
 * between hurrying the run and closing.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 扫荡界面
/// </summary>
public class HudMopping : HudBase
{
    public MoppingRunningPanel MoppingRunningPanel;
    public BeginMoppingPanel BeginMoppingPanel;
    
    /// <summary>
    /// 需求数量
    /// </summary>
    private int _needItemNumber;
    /// <summary>
    /// 物品信息
    /// </summary>
    private NewItemData _itemData;
    /// <summary>
    /// 物品id
    /// </summary>
    private int _itemId;
    /// <summary>
    /// 关卡信息
    /// </summary>
    private NewLevelData _levelData;
    /// <summary>
    /// 最大次数
    /// </summary>
    private int _maxMopNumber;
    /// <summary>
    /// 关卡达成条件列表
    /// </summary>
    private List<LevelStarConditionType> _levelStarConditionTypes;
    /// <summary>
    /// 掉落物品
    /// </summary>
    private List<Vector3> _dropItems;
    /// <summary>
    /// 正在扫荡
    /// </summary>
    private bool _isMopping;
    /// <summary>
    /// 正在请求关卡奖励
    /// </summary>
    private bool _reqLevelReward;
   

    /// <summary>
    /// 倍数扫荡
    /// </summary>
    private bool _moppingMultiply = true;
    /// <summary>
    /// Set by the toggles on both panels; true by default. When true, a batch runs CanMoppingNum
    /// times; when false, it runs once.
    /// </summary>
    public bool MoppingMultiply
    {
        get { return _moppingMultiply; }
        set { _moppingMultiply = value; }
    }
    /// <summary>
    /// 可以扫荡的次数
    /// </summary>
    public int CanMoppingNum = 5;
    #region properties
    /// <summary>
    /// 需求物品数量
    /// </summary>
    public int NeedItemNumber
    {
        get { return _needItemNumber; }
    }
    /// <summary>
    /// 需求物品
    /// </summary>
    public NewItemData ItemData
    {
        get { return _itemData; }
    }
    /// <summary>
    /// 需求物品ID
    /// </summary>
    public int ItemId
    {
        get { return _itemId; }
    }
    /// <summary>
    /// 点击关卡的信息
    /// </summary>
    public NewLevelData LevelData
    {
        get { return _levelData; }
    }
    /// <summary>
    /// 关卡达成条件列表
    /// </summary>
    public List<LevelStarConditionType> LevelStarConditionTypes
    {
        get { return _levelStarConditionTypes; }
    }
    /// <summary>
    /// 掉落信息(物品ID + 掉落数量 + 概率)
    /// </summary>
    public List<Vector3> DropItems
    {
        get { return _dropItems; }
    }
    /// <summary>
    /// 正在扫荡
    /// </summary>
    public bool IsMopping
    {
        get { return _isMopping; }
        set { _isMopping = value; }
    }
    /// <summary>
    /// 是否正在请求关卡奖励
    /// </summary>
    public bool ReqLevelReward
    {
        get { return _reqLevelReward; }
        set { _reqLevelReward = value; }
    }
    #endregion
    /// <summary>
    /// Both flags are cleared before the panels' Init, because Invoke_StartMopping returns early
    /// while either one is set.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _isMopping = false;
        _reqLevelReward = false;
        MoppingRunningPanel.Init(this);
        BeginMoppingPanel.Init(this);
    }

    public override void AddListener()
    {
        base.AddListener();

        // Each handler added here must be released with the same message and delegate in
        // ReleaseListener.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiZhiUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiZhiUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }

    /// <summary>
    /// Both panels draw from the same state, so they are always refreshed together.
    /// </summary>
    public void UpdateUI()
    {
        this.MoppingRunningPanel.UpdateUI();
        this.BeginMoppingPanel.UpdateUI();
    }

    public void UpdateTiLiZhiUI()
    {
        this.MoppingRunningPanel.UpdateTiLiZhi();
        this.BeginMoppingPanel.UpdateTiLiZhi();
    }
    
    /// <summary>
    /// 设置界面数据
    /// </summary>
    /// <param name="itemId">物品ID</param>
    /// <param name="needItemNumber">要求的物品数量</param>
    /// <param name="levelData">关卡信息</param>
    public void SetData(int itemId,int needItemNumber, NewLevelData levelData)
    {
        _itemId = itemId;
        // An itemId of 0 leaves _itemData as it was, which is null on a fresh instance.
        if (itemId != 0)
        {
            _itemData = DataManager.NewItemData.GetObject(itemId);
        }
        
        this._levelData = levelData;
        // A PassLimit of 0 gives a fixed 5 runs. Otherwise the count is the limit minus this
        // stage's PassCount, e.g. limit 3 with 1 pass gives 2. The user's Stage data must hold an
        // entry for the level id.
        _maxMopNumber = levelData.PassLimit;//传入的关卡最大扫荡次数
        if (_maxMopNumber == 0)
        {
            CanMoppingNum = 5;
        }else if (_maxMopNumber != 0)
        {
            this.CanMoppingNum = _maxMopNumber - ProxyUser.Instance.RecLogin.UserInfo.Stage[this._levelData.Id].PassCount;
        }

        // The ';'-separated ints are cast to LevelStarConditionType into a new list on each call;
        // ReqPassLevel later sends this list.
        int[] starConditions = Util.GetIntArrayFromString(_levelData.StarConditions,';');
        _levelStarConditionTypes = new List<LevelStarConditionType>();
        for (int i = 0; i < starConditions.Length; i++)
        {
            _levelStarConditionTypes.Add((LevelStarConditionType)starConditions[i]);
        }
       
        _needItemNumber = needItemNumber;
       
        _dropItems = Common.GetLevelDropItems(levelData.Id);
        // Refreshes both panels only after every field above is set, since their UpdateUI reads
        // them.
        UpdateUI();
    }
    
    /// <summary>
    /// 关闭
    /// </summary>
    public override void Invoke_Close()
    {
        // While runs are firing, a close only hurries the next run; while only the reward request
        // is pending, it does nothing.
        if(_isMopping||_reqLevelReward){
            if (_isMopping)
            {
                this.MoppingRunningPanel.SetMoppingTimeEnd();
            }
        }else{
            // Stays open while MoppingComplete is scheduled but has not yet run.
            if(!MoppingRunningPanel.MoppingCompleteLogic){
                HudManager.Instance.CloseHud(HudType,false);
            }
        }
    }

    public void OnResetEliteLevelLimit(int levelId)
    {
        // Reacts only when the reset is for the level on show; re-running SetData recomputes
        // CanMoppingNum from the stage data.
        if (LevelData != null && LevelData.Id == levelId)
        {
            SetData(this.ItemId, this.NeedItemNumber, this._levelData);
        }
    }

    private void OnUpgradeUserVip()
    {
        // A VIP upgrade only redraws the TiLi labels.
        BeginMoppingPanel.UpdateTiLiZhi();
        MoppingRunningPanel.UpdateTiLiZhi();
    }
}
