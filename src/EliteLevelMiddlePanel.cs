/*
 * Holds the strip of elite-level cards and tracks which one is centered. Init hooks the centering
 * callbacks and, only while the list is empty, borrows one pooled card per elite-level entry in
 * the level table; later calls just refresh the existing cards. Centering a card makes it the
 * current item that the bottom panel and the HUD act on, and updates the displayed stamina cost.
 * Shortly after Init, Update centers the first level the user has no record for.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class EliteLevelMiddlePanel : MonoBehaviour
{
    List<EliteLevelItem> _items;
    public List<EliteLevelItem> Items { get { return _items; } }

    public EliteLevelConditionPanel EliteLevelConditionPanel;

    public EliteLevelItem CurrEliteLevelItem;

    public GameObject ItemRoot;

    private int _leftTimes;

    private HudEliteLevel _manager;

    public HudEliteLevel Manager
    {
        get { return _manager; }
    }

    public UICenterOnChild UICenter;

    private bool _initCenterOn;

    private float _timing = 0;

    public void Init(HudEliteLevel manager)
    {
        _timing = 0;
        _initCenterOn = false;
        _manager = manager;

        UICenter.onCenter = OnCenterCallback;
        UICenter.onFinished = OnCenterCompleteCallback;

        // Cards are built only when the list is empty, so calling Init again does not borrow a
        // second set.
        if (_items == null || _items.Count == 0)
        {
            _items = new List<EliteLevelItem>();
            int count = 0;

            foreach (var item in DataManager.NewLevelData.Objects)
            {
                if (item.LevelSystemType == LevelSystemType.EliteLevel)
                {
                    GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/EliteLevelItem",true);
                    go.transform.parent = ItemRoot.transform;
                    // Cards sit 300 units apart in table order, so the fourth elite level ends up
                    // at x 900.
                    go.transform.localPosition = new Vector3(count * 300, 0, 0);
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);
                    var levelItem = go.GetComponent<EliteLevelItem>();
                    levelItem.Init(this, item);
                    _items.Add(levelItem);
                    count++;
                }
            }
        }

        EliteLevelConditionPanel.gameObject.SetActive(false);

        UpdateUI();
    }

    public void SetData(int levelId, bool firstpass)
    {
    }

    void Update()
    {
        _timing += Time.deltaTime;
        // Runs once, after more than 0.2 seconds have accumulated since Init reset the timer. If
        // every level has a record, nothing is centered, but the flag is still set.
        if (!_initCenterOn && _timing > 0.2f && _items != null)
        {
            foreach (var item in _items)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(item._data.Id))
                {
                    UICenter.CenterOn(item.transform);
                    break;
                }
            }

            _initCenterOn = true;
        }
    }

    public void UpdateUI()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].UpdateUI();
        }
    }

    private EliteLevelItem _movingItem;
    /// <summary>
    /// Fired by UICenterOnChild when a card becomes centered. The centered object must carry an
    /// EliteLevelItem, because its data is read straight away.
    /// </summary>
    void OnCenterCallback(GameObject centeredObject)
    {
        _movingItem = centeredObject.GetComponent<EliteLevelItem>();
        CurrEliteLevelItem = _movingItem;
        //体力消耗
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        // The cost shown in the bottom bar follows the centered level, and UseTiLi later compares
        // the user's stamina against this value.
        _manager.EliteLevelBottomPanel.TiLi_Display.UpdateConsumeTiLi(CurrEliteLevelItem._data.CostTiLi);
    }

    void OnCenterCompleteCallback()
    {
    }

    /// <summary>
    /// Recomputes remaining attempts only for the current item, as PassLimit minus PassCount, then
    /// writes both its label and its LeftTimes.
    /// </summary>
    public void OnMoppedEliteLevel()
    {
        var itemStagesCurLevel = ProxyUser.Instance.RecLogin.UserInfo.Stage;

        _leftTimes = CurrEliteLevelItem._data.PassLimit;

        StageInfo stageInfo;

        if (itemStagesCurLevel.TryGetValue(CurrEliteLevelItem._data.Id, out stageInfo))
        {
            _leftTimes -= stageInfo.PassCount;
        }

        CurrEliteLevelItem.TimesToPass.text = _leftTimes.ToString();

        CurrEliteLevelItem.LeftTimes = _leftTimes;

    }
}
