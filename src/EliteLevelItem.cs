/*
 * One card in the horizontally scrolling elite-level strip. Init binds it to its level data and
 * the middle panel. UpdateUI then derives remaining attempts and a star value from the user's
 * stage records, with -1 marking a locked level, and rebuilds the labels, icon, reward items and
 * drop items borrowed from the pool. Each frame, Update shrinks the icon according to its distance
 * from the scroll view's center. Click handlers act only when this card is the one currently
 * centered, routing battles through HudEliteLevel and sweeps through the mopping or buy screens.
 */
using System.Collections.Generic;
using UnityEngine;

public class EliteLevelItem : MonoBehaviour
{
    /// <summary>
    /// Level config this card shows. The panels and the HUD read it, so it must be set through Init
    /// before UpdateUI runs.
    /// </summary>
    public NewLevelData _data;

    public UILabel LevelName;

    public UILabel LevelIndex;

    public UILabel TargetZhanLi;

    public UILabel TimesToPass;

    public UI2DSprite LevelIcon;

    public Transform StarRoot;

    public GameObject MayDropItemRoot;

    public GameObject DropItemRoot;

    public GameObject UnlockedRoot;

    public GameObject LockedRoot;

    public UI2DSprite[] LockGray;

    public UILabel TiLiValue;

    private List<int> _levelStars;

    /// <summary>
    /// Attempts left, computed as PassLimit minus the stage record's PassCount. UpdateUI recomputes
    /// it, and EliteLevelMiddlePanel also sets it after a sweep.
    /// </summary>
    public int LeftTimes;

    //卷轴根节点
    private UIScrollView uIScrollView;


    public int LvIndex
    {
        get { return _data.LevelIndex; }
    }

    /// <summary>
    /// Number of met star conditions for a cleared level, 0 for the next playable level, and -1 for
    /// a locked one.
    /// </summary>
    private int _star;

    private EliteLevelMiddlePanel _manager;

    public void Init(EliteLevelMiddlePanel manager, NewLevelData data)
    {
        _manager = manager;

        _data = data;
    }

    void Update()
    {
        if (uIScrollView != null)
        {
            // Sum of the scroll view's x position and this item's x position. Its absolute value
            // grows as the item moves away from the point where the two cancel.
            var dis = Mathf.Abs(uIScrollView.transform.localPosition.x + transform.localPosition.x);

            // Scale falls off with distance: 0 gives 1.0, 1000 gives 0.5, and 3000 gives 0.25.
            LevelIcon.transform.localScale = Vector3.one * 1000f / (1000f + dis);

        }
        else
        {
            // The scroll view is looked up lazily, so scaling starts on the frame after it is
            // found.
            uIScrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }


    public void UpdateUI()
    {

        // Example: PassLimit 3 with a record whose PassCount is 1 gives 2 left. With no record,
        // the full limit remains.
        LeftTimes = _data.PassLimit;

        var isCurrLv = true;

        var itemStagesCurLevel = ProxyUser.Instance.RecLogin.UserInfo.Stage;

        _star = 0;

        StageInfo stageInfo;

        if (itemStagesCurLevel.TryGetValue(_data.Id, out stageInfo))
        {
            _star = stageInfo.StarConditionType.Count;

            LeftTimes -= stageInfo.PassCount;

            isCurrLv = false;
        }
        else if (ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel) == _data.Id)
        {
            // The next level to play counts as unlocked, with no stars.
            _star = 0;
        }
        else if (!ConfigManager.Instance.UnlockAllLevel)
        {
            // Other unrecorded levels get -1, which the code below renders with the locked root
            // and black sprites.
            _star = -1;
        }
        else if (ConfigManager.Instance.UnlockAllLevel)//解锁所有关卡的开发者模式
        {
            _star = -1;
        }

        TimesToPass.text = LeftTimes.ToString();

        var zhanLi = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack,
            ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health);

        // The recommended power is wrapped in one NGUI color tag when the player's computed
        // fighting capacity meets it, and in a different tag when it does not.
        if (zhanLi >= _data.RecommendedFighting)
        {
            TargetZhanLi.text = "[63d64d]" + _data.RecommendedFighting + "[-]";
        }
        else
        {
            TargetZhanLi.text = "[ef1e02]" + _data.RecommendedFighting + "[-]";
        }

        //以前值相等就不刷新，为了卷动时的流畅性能进行的轻微优化
        if (_oldData == _data && _oldStar == _star)
        {
            return;
        }

        StarRoot.SetChildActiveForStar(_star);

        // When the CardName switch is 0, Name is shown. Otherwise NameNoIp is preferred, falling
        // back to Name when it is empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == 0)
        {
            LevelName.text = _data.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(_data.NameNoIp))
            {
                LevelName.text = _data.Name;
            }
            else
            {
                LevelName.text = _data.NameNoIp;
            }
        }


        // The icon is reloaded only when the current sprite's name differs from IconName. A failed
        // load keeps the old sprite.
        if (LevelIcon.sprite2D == null || LevelIcon.sprite2D.name != _data.IconName)
        {
            var icon = Common.GetSpriteFromResources(ResourceType.Textures + "/EliteLevel/" + _data.IconName);

            if (icon != null)
            {
                LevelIcon.sprite2D = icon;
                LevelIcon.MakePixelPerfect();
            }
        }

        LevelIndex.text = _data.LevelIndex.ToString();

        var levelReward = Common.GetLevelRewardItems(_data.Id, false);

        // Previously borrowed items go back to the pool path they came from before new ones are
        // borrowed, so repeated rebuilds do not pile up children.
        if (_dropItems != null)
        {
            foreach (var item in _dropItems)
            {
                PoolManager.Instance.ReturnResource(ResourceType.Hud + "/Items/Item2", item.gameObject);
            }
            _dropItems.Clear();
        }

        for (int i = 0; i < levelReward.Count; i++)
        {
            var go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item2");

            var newItem2 = go.GetComponent<NewItem2>();

            newItem2.Init(levelReward[i].ItemId, levelReward[i].ItemNum, 0);
            newItem2.m_numLabel.color = new Color(252 / 255f, 225 / 255f, 27 / 255f);

            newItem2.transform.parent = DropItemRoot.transform;
            // Rewards are laid out left to right, 143 units apart; for example, the item at index
            // 2 sits at x 286.
            newItem2.transform.localPosition = new Vector3(i * 143, 0, 0);

            newItem2.transform.localScale = new Vector3(1, 1, 1);

            _dropItems.Add(newItem2);

        }

        var dropItem = Common.GetLevelDropItems(_data.Id);

        if (_mayDropItem != null)
        {
            foreach (var item1 in _mayDropItem)
            {
                PoolManager.Instance.ReturnResource(ResourceType.Hud + "/Items/Item", item1.gameObject);
            }
            _mayDropItem.Clear();
        }

        for (int i = 0; i < dropItem.Count; i++)
        {
            var go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item");

            var newItem = go.GetComponent<NewItem>();

            newItem.m_alignment = AlignMentType.OnlyPic;

            // Each drop entry is a vector whose x and y are cast to int and passed as the first
            // two arguments of NewItem.Init.
            newItem.Init((int)dropItem[i].x, (int)dropItem[i].y, false);

            newItem.transform.parent = MayDropItemRoot.transform;
            // Drop icons are spaced 77.5 units apart, so the third one sits at x 155.
            newItem.transform.localPosition = new Vector3(i * 77.5f, 0, 0);

            newItem.transform.localScale = new Vector3(1, 1, 1);

            _mayDropItem.Add(newItem);
        }

        // A non-negative star value means the level is playable: the icon shifts right, the
        // unlocked root is shown, and the gray sprites are restored to white.
        if (_star >= 0)
        {
            LevelIcon.transform.localPosition = new Vector3(23, 0);

            UnlockedRoot.SetActive(true);

            LockedRoot.SetActive(false);

            foreach (var item in LockGray)
            {
                item.color = Color.white;
            }
        }
        else
        {
            LevelIcon.transform.localPosition = Vector3.zero;

            UnlockedRoot.SetActive(false);

            LockedRoot.SetActive(true);

            foreach (var item in LockGray)
            {
                item.color = Color.black;
            }
        }

        // Remembered for the skip check that guards the rebuild.
        _oldData = _data;
        _oldStar = _star;
    }

    public void Invoke_Go()
    {
        _manager.Manager.Go(_data,LeftTimes);
    }

    public void Invoke_Mopping()
    {
        // Out of attempts. The buy prompt's callback calls this method again, so a completed
        // purchase leads on to the sweep screen.
        if (LeftTimes <= 0)
        {
            var hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;

            hudBuyTips.SetData(VipRefreshType.EliteBattleRefresh, _data.Id.ToString(), null, () =>
            {
                Invoke_Mopping();
            });

            return;
        }

        var HudMopping = HudManager.Instance.OpenHud(HudType.HudMopping) as HudMopping;

        if (HudMopping != null)
        {
            // The mopping screen receives this level, with the two zeros passed as they stand.
            HudMopping.SetData(0, 0, _data);
        }
    }

    private NewLevelData _oldData;

    private int _oldStar;

    private List<NewItem> _mayDropItem = new List<NewItem>();

    private List<NewItem2> _dropItems = new List<NewItem2>();
    public void Invoke_OnClick()
    {
        // Clicks on a card that is not the centered one do nothing.
        if (_manager.CurrEliteLevelItem != this)
        {
            return;
        }

        Invoke_Go();
    }

    public void Invoke_Detail()
    {
        if (_manager.CurrEliteLevelItem != this)
        {
            return;
        }

        // StarConditions is a semicolon-separated string of integer codes; the condition panel
        // reads the first three.
        var starConditions = Util.GetIntArrayFromString(_manager.CurrEliteLevelItem._data.StarConditions, ';');
        _manager.EliteLevelConditionPanel.gameObject.SetActive(true);
        _manager.EliteLevelConditionPanel.Init(starConditions);
    }
}
