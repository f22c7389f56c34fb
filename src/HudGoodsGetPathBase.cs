/// <summary>
/// Base HUD for showing where an item can be obtained. SetData records the item ID, the needed
/// count and the source HUD, then calls the overridable UpdateUI; Init resets the source HUD to
/// None. While listening, a REFRESH_ITEM broadcast redraws the HUD only when its ID matches the
/// current item. Rows read ItemId, NeedNumber and SourceHud through the read-only properties.
/// </summary>
public class HudGoodsGetPathBase : HudBase {
    protected int _itemId;
    public int ItemId
    {
        get { return _itemId; }
    }

    protected int _needNumber;
    public int NeedNumber
    {
        get { return _needNumber; }
    }

    protected HudType _sourceHud;
    public HudType SourceHud
    {
        get { return _sourceHud; }
    }

    #region 初始化
    public override void Init()
    {
        base.Init();

        _sourceHud = HudType.None;
    }

    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_ITEM.ToString(), OnRefreshItem);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_ITEM.ToString(), OnRefreshItem);
    }

    #endregion

    #region 设置数据
    public virtual void SetData(int goodsId, int needNumber, HudType sourceHud)
    {
        _sourceHud = sourceHud;

        _itemId = goodsId;
        _needNumber = needNumber;

        UpdateUI();
    }

    #endregion


    #region 显示面板
    public virtual void OnRefreshItem(int itemId)
    {
        if (itemId == _itemId)
        {
            UpdateUI();
        }
    }

    public virtual void UpdateUI()
    {
    }
    #endregion
}
