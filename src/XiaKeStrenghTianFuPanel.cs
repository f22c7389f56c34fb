/*
 * Shows a card's talents as a row of icons, one for each star level plus an optional awakened
 * talent, together with the selected talent's description and the card's attack, defence, health
 * and fighting capacity. XiaKeTianFuPanel.Init creates six XiaKeTianFuItem objects once. Refresh
 * then builds one TianFuItemInfo per talent, binds them to the items, selects the item for the
 * owned star level, and fills the title, the stats and the upgrade progress panel. Clicking an
 * item runs its callback, which calls OnSelect to move the highlight and show that talent's
 * description. Star counts read from the user's Cards table are shifted by CardStarShowAdd before
 * they are displayed.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiaKeTianFuItem : MonoBehaviour
{
    public GameObject Offset;
    public UI2DSprite Icon;
    public GameObject LockObj;
    public GameObject StarRoot;
    public GameObject JueXingRoot;
    public UILabel StarLbl;
    public GameObject SelectEfObj;

    private CardData _cardData;
    private int _showStar = 1;
    public int ShowStar { get { return _showStar; } }
    private bool _jueXing;
    public bool JueXing { get { return _jueXing; } }
    private bool _lock;
    private bool _select;

    private PassiveSkillData _passiveSkillData;
    public PassiveSkillData PassiveSkillData { get { return _passiveSkillData; } }

    System.Action _clickCallback;
    float _scale;

    private string _cardName;
    public string CardName { get { return _cardName; } }

    public void Init(System.Action clickCallback, float scale)
    {
        _scale = scale;
        _clickCallback = clickCallback;
        // The scale is applied to the Offset child, so the item's root keeps the scale its parent
        // gives it.
        Offset.transform.localScale = new Vector3(scale, scale, 1);
    }

    public void SetData(CardData cardData, int showStar, bool jueXing)
    {
        _cardData = cardData;
        _showStar = showStar;

        _jueXing = jueXing;
        // The item unlocks when the owned star count reaches showStar minus CardStarShowAdd: with
        // showStar 3 and CardStarShowAdd 1, owning 2 stars unlocks it. A card missing from Cards
        // stays locked.
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_cardData.ID) && ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] >= (_showStar - _cardData.CardStarShowAdd))
        {
            _lock = false;
        }
        else
        {
            _lock = true;
        }


        // The awakened entry uses MaxStarPassiveSkill. Other entries take the PassiveSkill id at
        // position showStar - 1, so star 1 uses the first id.
        if (jueXing)
        {
            _passiveSkillData = DataManager.PassiveSkillData.GetObject(cardData.MaxStarPassiveSkill);
        }
        else
        {
            _passiveSkillData = DataManager.PassiveSkillData.GetObject(Util.GetIntArrayFromString(cardData.PassiveSkill, '|')[_showStar - 1]);
        }

        UpdateUI();
    }

    /// <summary>
    /// Select does not highlight anything itself; the callback given to Init does that through the
    /// panel, so an item without a callback does nothing on click.
    /// </summary>
    public void Select()
    {
        if (_clickCallback != null)
        {
            _clickCallback();
        }
    }

    public void SetSelectDisplay(bool select)
    {
        _select = select;
        UpdateSelectDisplay();
    }

    public void UpdateUI()
    {
        // The card's model name forms the normal talent icon name, <ModelName>_TianFu, in the
        // TianFu texture folder. The awakened icon uses the passive skill's IconName instead.
        _cardName = DataManager.CharacterData.GetObject((byte)_cardData.ID).ModelName;

        Icon.sprite2D = null;
        if (!_jueXing)
        {
            Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + _cardName + "_TianFu", false);
        }
        else
        {
            Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + _passiveSkillData.IconName, false);
        }


        // Locked talents are tinted black and show the lock object.
        if (_lock)
        {
            Icon.color = Color.black;
        }
        else
        {
            Icon.color = Color.white;
        }
        LockObj.SetActive(_lock);

        // Awakened entries show the awakening marker in place of the star count.
        StarRoot.SetActive(!_jueXing);
        JueXingRoot.SetActive(_jueXing);

        StarLbl.text = _showStar.ToString();

        UpdateSelectDisplay();
    }

    private void UpdateSelectDisplay()
    {
        SelectEfObj.SetActive(_select);
    }
    #region InvokeMethod
    public void Invoke_Select()
    {
        Select();
    }
    #endregion
}


public class XiaKeTianFuPanel : MonoBehaviour
{
    public Transform ItemsRoot;
    private List<XiaKeTianFuItem> _items;
    private XiaKeTianFuItem _selectItem;

    private CardData _cardData;
    public CardData CardData { get { return _cardData; } }

    /// <summary>
    /// Guards Init so the six items are created only on the first call; later calls only replace
    /// the manager.
    /// </summary>
    private bool _initOnce;

    /// <summary>
    /// _curStar and _nextStar are display stars, meaning owned stars plus CardStarShowAdd. A
    /// _curStar of 0 means the card is not owned, and _hasMax means there is no next star.
    /// </summary>
    private bool _hasMax;
    private int _curStar;
    private int _maxStar = 5;
    private int _selectStar = 1;
    private int _nextStar = 1;
    private XiaKeRightPanel _manager;

    public XiaKeUpgradeProgressPanel ProgressPanel;
    public PanelEffect PanelEffect;

    private List<TianFuItemInfo> _allPassiveSkills = new List<TianFuItemInfo>();

    public GameObject TitleCurStarRoot;
    public GameObject TitleNextStarRoot;
    public UILabel TitleCurStarLbl;
    public UILabel TitleNextStarLbl;

    public UI2DSprite TianFuIcon;
    public UILabel TianFuName;
    public UILabel TianFuDescript;

    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;
    private int _addAttack;
    private int _addDefence;
    private int _addHealth;

    /// <summary>
    /// The x, y and z components hold attack, defence and health.
    /// </summary>
    private Vector3 _curGFX;
    private Vector3 _nextGFX;
    private Vector3 _allGFX;
    public UILabel ZDL;


    /// <summary>
    /// 初始化  
    /// </summary>
    public void Init(XiaKeRightPanel manager)
    {
        _manager = manager;
        if (!_initOnce)
        {
            _items = new List<XiaKeTianFuItem>();
            // Items are placed 72.5 units apart starting at x 0 and start hidden. Because item is
            // declared inside the loop body, each lambda captures its own item, so a click reports
            // the item that was clicked.
            for (int i = 0; i < 6; i++)
            {
                XiaKeTianFuItem item = ((GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/TianFuItem")) as GameObject).GetComponent<XiaKeTianFuItem>();
                item.transform.parent = ItemsRoot;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(i * 72.5f, 0, -5);
                item.gameObject.SetActive(false);
                item.Init(()=>{
                    OnSelect(item);
                },0.7f);
                _items.Add(item);
            }
            _initOnce = true;
        }
    }

    public void OpenPanel(CardData cardData)
    {
        this.gameObject.SetActive(true);
        Refresh(cardData);
        PanelEffect.Do(0, false);
    }

    #region InitItem
    /// <summary>
    /// Init must have run first, because this method walks _items. SetData must come before
    /// UpdateItemDisplay, which binds items from _allPassiveSkills, and the selection below matches
    /// on the ShowStar values that this binding sets.
    /// </summary>
    public void Refresh(CardData cardData)
    {
		_cardData = cardData;
        // With no card data, the panel keeps its previous display.
        if (_cardData == null) return;

        //1.Create
        SetData();

        //3.每个item设置图标
        UpdateItemDisplay();

        //2.重置选择项
        if (_curStar != 0)  //有的
        {
            _selectStar = _curStar;
        }
        else  //显示1的
        {
            _selectStar = 1;
        }

        //设置为选中
        for (int i = 0; i < _items.Count; i++)
        {
            // Selects the first item whose ShowStar matches. The awakened entry shares the last
            // star number but comes after the normal entry, so the normal talent is chosen. An
            // unowned card selects star 1. Select reaches OnSelect through the item's callback.
            if (_items[i].ShowStar == _selectStar)
            {
                _items[i].Select();
                break;
            }
        }

        //4.UI
        UpdateUI();
        // The progress panel takes the manager's selected card info and data, not the cardData
        // argument.
        ProgressPanel.SetData(_manager.SelectCardInfo,_manager.SelectCardData);
    }

    private void SetData()
    {      
        _allPassiveSkills.Clear();
        // Example: PassiveSkill "11|12|13|14|15" gives five entries for stars 1–5. A nonzero
        // MaxStarPassiveSkill adds a sixth, awakened entry whose ShowStar is the entry count at
        // that point, 5.
        int[] passiveSkills = Util.GetIntArrayFromString(_cardData.PassiveSkill, '|');
        for (int i = 0; i < passiveSkills.Length; i++)
        {
            TianFuItemInfo info = new TianFuItemInfo();
            info.CardData = _cardData;
            info.ShowStar = i + 1;
            info.JueXing = false;
            _allPassiveSkills.Add(info);
        }

        if (_cardData.MaxStarPassiveSkill != 0)
        {
            TianFuItemInfo info = new TianFuItemInfo();
            info.CardData = _cardData;
            info.ShowStar = _allPassiveSkills.Count;
            info.JueXing = true;
            _allPassiveSkills.Add(info);
        }


        // The max display star is the number of ';'-separated fragment costs plus CardStarShowAdd:
        // four costs with an add of 1 give 5. Owning 2 stars then gives _curStar 3 and _nextStar
        // 4; owning 4 gives _curStar 5, _hasMax true and _nextStar 5.
        _maxStar = Util.GetIntArrayFromString(_cardData.CardFragMentNum,';').Length + _cardData.CardStarShowAdd;
        if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)_cardData.ID) || ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] <= 0)
        {
            _hasMax = false;
            _curStar = 0;
            _nextStar = 1;
        }
        else
        {
            //3.未满星 + nextStar ； 否则nextStar = curStar
            _curStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)_cardData.ID] + _cardData.CardStarShowAdd;
            if (_curStar < _maxStar)
            {
                _hasMax = false;
                _nextStar = _curStar + 1;
            }
            else
            {
                _hasMax = true;
                _nextStar = _curStar;
            }
        }
    }

    public void UpdateUI()
    {
        UpdateTitleDisplay();
        UpdateGFXDisplay();
    }

    public void UpdateItemDisplay()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            // Entries beyond the six items are not shown, and items with no entry are hidden.
            if (_allPassiveSkills.Count > i)
            {
                _items[i].SetData(_allPassiveSkills[i].CardData, _allPassiveSkills[i].ShowStar, _allPassiveSkills[i].JueXing);
                _items[i].gameObject.SetActive(true);
            }
            else
            {
                _items[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnSelect(XiaKeTianFuItem item)
    {
        // Every item's highlight is set, so only the clicked item shows as selected.
        for (int i = 0; i < _items.Count; i++)
        {
            if (item == _items[i])
            {
                _items[i].SetSelectDisplay(true);
                _selectItem = _items[i];
            }
            else
            {
                _items[i].SetSelectDisplay(false);
            }
        }

        // The description reads _selectItem, which the loop above has just set.
        UpdateTianFuDescriptDisplay(item.JueXing);
    }
    
    #region InvokeMethod
    #endregion
    #endregion

    #region CommonMethod
    public void Invoke_Close()
    {
        this.gameObject.SetActive(false);
    }

    public void UpdateTitleDisplay()
    {
        TitleCurStarLbl.text = _curStar.ToString();

        // At max star only the current star is shown, centred. Otherwise it shifts 54 units left
        // to make room for the next star.
        if (_hasMax)
        {
            TitleCurStarRoot.transform.localPosition = new Vector3(0, 0, 0);
            TitleNextStarRoot.gameObject.SetActive(false);
        }
        else
        {
            TitleCurStarRoot.transform.localPosition = new Vector3(-54, 0, 0);
            TitleNextStarRoot.gameObject.SetActive(true);
            TitleNextStarLbl.text = _nextStar.ToString();
        }
    }

    public void UpdateTianFuDescriptDisplay(bool juexing)
    {
        if (!juexing)
        {
            TianFuIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + _selectItem.CardName + "_TianFu",false);
        }
        else
        {
            TianFuIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/TianFu/" + _selectItem.PassiveSkillData.IconName, false);
        }

        TianFuName.text = _selectItem.PassiveSkillData.Title;
        // Parameters may be separated by ';' or '|'. For example, "10;20|3" becomes
        // {"10","20","3"}, which fill {0}, {1} and {2} in Tips. The result is wrapped in an NGUI
        // colour tag.
        string str = _selectItem.PassiveSkillData.PassiveSkillParam.Replace(';', '|');
        string[] strs = Util.GetStringArrayFromString(str, '|');

        TianFuDescript.text = string.Format("[623323]" + _selectItem.PassiveSkillData.Tips + "[-]", strs);
    }

    public void UpdateGFXDisplay()
    {
        _addAttack = 0;
        _addDefence = 0;
        _addDefence = 0;

        // A card that is not owned shows "--" for every stat.
        if (_curStar < 1)
        {
            AttackLbl.text = "--";
            DefenceLbl.text = "--";
            HealthLbl.text = "--";
            ZDL.text = "--";
        }
        else
        {
            //获取等级数值
            int slotID = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, ItemType.Weapon);
            FashionData weaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, slotID);
            slotID = ProxyUser.Instance.GetCurrectFashionId((byte)_cardData.ID, ItemType.Skin);
            FashionData headData = DataManager.GetFashionDataByFashionId(ItemType.Skin, slotID);
            // The totals add the card's own value to the values of its current weapon and skin
            // fashion items.
            _allGFX = ProxyUser.Instance.CalculateSingleCardValue(_cardData) + ProxyUser.Instance.CalculateFashionValue(weaponData) + ProxyUser.Instance.CalculateFashionValue(headData);

            _curGFX = Vector3.zero;
            _nextGFX = Vector3.zero;

            // The base stat arrays are indexed by display star: _curStar 2 reads index 1, and the
            // next star reads index 2. With BaseAttackValue "100|150|220" those are 150 and 220,
            // so attack shows the total followed by "+70" in a colour tag.
            _curGFX.x = Util.GetIntArrayFromString(_cardData.BaseAttackValue, '|')[_curStar - 1];
            _curGFX.y = Util.GetIntArrayFromString(_cardData.BaseDefenceValue, '|')[_curStar - 1];
            _curGFX.z = Util.GetIntArrayFromString(_cardData.BaseHealthValue, '|')[_curStar - 1];

            if (!_hasMax)
            {
                _nextGFX.x = Util.GetIntArrayFromString(_cardData.BaseAttackValue, '|')[_curStar];
                _nextGFX.y = Util.GetIntArrayFromString(_cardData.BaseDefenceValue, '|')[_curStar];
                _nextGFX.z = Util.GetIntArrayFromString(_cardData.BaseHealthValue, '|')[_curStar];

                _addAttack = (int)(_nextGFX.x - _curGFX.x);
                _addDefence = (int)(_nextGFX.y - _curGFX.y);
                _addHealth = (int)(_nextGFX.z - _curGFX.z);

                AttackLbl.text = _allGFX.x + "[5bd201] +" + _addAttack + "[-]";
                DefenceLbl.text = _allGFX.y + "[5bd201] +" + _addDefence + "[-]";
                HealthLbl.text = _allGFX.z + "[5bd201] +" + _addHealth + "[-]";
                // The fighting capacity gain is computed from the three stat gains alone, not as
                // the difference of two totals.
                ZDL.text = Common.CalculateFightingCapacity((int)_allGFX.x, (int)_allGFX.y, (int)_allGFX.z) + "[5bd201] +" + Common.CalculateFightingCapacity(_addAttack, _addDefence, _addHealth) + "[-]";
            }
            else
            {
                AttackLbl.text = _allGFX.x.ToString();
                DefenceLbl.text = _allGFX.y.ToString();
                HealthLbl.text = _allGFX.z.ToString();
                ZDL.text = Common.CalculateFightingCapacity((int)_allGFX.x, (int)_allGFX.y, (int)_allGFX.z).ToString();
            }
        }
    }

    #endregion

}

/// <summary>
/// Holds one talent entry until it is bound to an item; an awakened entry shares the ShowStar of
/// the last star.
/// </summary>
public class TianFuItemInfo
{
    public CardData CardData;
    public int ShowStar;
    public bool JueXing;
}
