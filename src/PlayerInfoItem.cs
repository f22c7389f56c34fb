/*
 * One summary card for the game system named by Type. Init shows the content or the lock overlay
 * depending on the unlock state, with XiaKeSystem always shown. Only on the first call, Init also
 * borrows a fixed number of child items from the pool and lays them out in a row. UpdateUI fills
 * those children from the logged-in user's data and shows the attack, defence and health bonuses
 * that ProxyUser calculates for that system. Type None skips both methods, and Init must run
 * before UpdateUI because UpdateUI indexes _childItems.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerInfoItem : MonoBehaviour
{
    public SystemType Type;
    public UILabel Title;

    public UILabel Tip1;
    public UILabel Tip2;
    public GameObject ADHRoot;
    public UILabel AttackValue;
    public UILabel DefenceValue;
    public UILabel HealthValue;
    public Transform ItemsRootTrans;

    public GameObject ContentFlag;
    public GameObject LockFlag;


    /// <summary>
    /// The horizontal spacing between children: child i sits at x = i * _distance.
    /// </summary>
    protected float _distance;
    protected int _clildItemMaxNum;
    protected List<GameObject> _childItems;
    /// <summary>
    /// Children are borrowed only while this is true, so repeated Init calls refresh the lock state
    /// without borrowing the children twice.
    /// </summary>
    protected bool _firstInit = true;

    /// <summary>
    /// XiaKeSystem keeps this default of 1. The other types set their own scale before placing
    /// their children.
    /// </summary>
    protected float _clildItemScale = 1f;


    public virtual void Init()
    {
        if (Type == SystemType.None)
            return;
        // XiaKeSystem is shown as unlocked whatever SystemUtil reports.
        if (SystemUtil.IsUnlockSystem(Type) || Type == SystemType.XiaKeSystem)
        {
            ContentFlag.SetActive(true);
            LockFlag.SetActive(false);
        }
        else
        {
            LockFlag.SetActive(true);
            ContentFlag.SetActive(false);
        }

        // The lock state above is refreshed on every call; everything after this line runs only
        // once.
        if (!_firstInit)
            return;
        _childItems = new List<GameObject>();

        if (Type == SystemType.XiaKeSystem)
        {
            _distance = 60f;
            _clildItemMaxNum = 4;

            ItemsRootTrans.localPosition = new Vector3(-8f, -51f, 0f);
            ADHRoot.SetActive(true);
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                GameObject card = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Card", true);
                card.transform.parent = ItemsRootTrans;
                // With a spacing of 60, the four cards sit at x = 0, 60, 120 and 180.
                card.transform.localPosition = new Vector3(i * _distance, 0f, 0f);
                card.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(card);
            }
        }

        if (Type == SystemType.EquipSystem)
        {
            _distance = 60f;
            _clildItemMaxNum = 6;
            _clildItemScale = 0.55f;
            ItemsRootTrans.localPosition = new Vector3(-8f, -51.0f, 0f);
            ADHRoot.SetActive(true);

            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var item = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/EquipItem", true);
                item.transform.parent = ItemsRootTrans;
                item.transform.localPosition = new Vector3(i * _distance, 0, 0);
                item.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(item);
            }
        }

        if (Type == SystemType.WuXueSystem)
        {
            _distance = 70f;
            // With a spacing of 70 and a scale of 0.8, the three slots sit at x = 0, 70 and 140.
            _clildItemMaxNum = 3;
            _clildItemScale = 0.8f;
            ItemsRootTrans.localPosition = new Vector3(156f, -50f, 0f);
            ADHRoot.SetActive(true);
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                GameObject wuslot = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/WuXueItem", true);
                wuslot.transform.parent = ItemsRootTrans;
                wuslot.transform.localPosition = new Vector3(i * _distance, 0, 0);
                wuslot.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(wuslot);
            }
        }

        if (Type == SystemType.LoveSystem)
        {
            _distance = 80f;
            _clildItemMaxNum = 3;
            _clildItemScale = 0.75f;

            ItemsRootTrans.localPosition = new Vector3(136f, -56f, 0f);
            ADHRoot.SetActive(true);
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                GameObject loveItem = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/LoverItem", true);
                // The love items are activated here, because UpdateUI does not change their active
                // state.
                loveItem.SetActive(true);
                loveItem.transform.parent = ItemsRootTrans;
                loveItem.transform.localPosition = new Vector3(i * _distance, 0, 0);
                loveItem.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(loveItem);
            }
        }



        _firstInit = false;
    }
    public virtual void UpdateUI()
    {
        if (Type == SystemType.None)
            return;

        if (Type == SystemType.XiaKeSystem)
        {
            // infos follows the order of CardData and keeps only the cards the user owns, so the
            // slots show the first owned cards in table order.
            List<CardInfo> infos = new List<CardInfo>();
            foreach (CardData v in DataManager.CardData.Objects)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((byte)v.ID))
                {
                    CardInfo tmpInfo = new CardInfo();
                    tmpInfo.CardId = (byte)v.ID;
                    tmpInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[(byte)v.ID];
                    infos.Add(tmpInfo);
                }
            }
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                // Slots past the owned card count are hidden.
                if (i < ProxyUser.Instance.RecLogin.UserInfo.Cards.Count)
                {
                    _childItems[i].gameObject.SetActive(true);
                    Card card = _childItems[i].GetComponent<Card>();
                    card.Init(DataManager.CharacterData.GetObject(infos[i].CardId), infos[i].CardStar);
                    card.BoxCollider2d.enabled = false;
                }
                else
                {
                    _childItems[i].gameObject.SetActive(false);
                }
            }
            Title.text = "侠 客";
            // Adds the card and fashion bonus vectors; x, y and z go to the attack, defence and
            // health labels.
            var tmp = ProxyUser.Instance.CalculateAllCardsValue() + ProxyUser.Instance.CalculateFashionsValue();
            AttackValue.text = "+" + tmp.x.ToString();
            DefenceValue.text = "+" + tmp.y.ToString();
            HealthValue.text = "+" + tmp.z.ToString();
        }

        if (Type == SystemType.EquipSystem)
        {
            List<int> ids = new List<int>();
            List<int> lvs = new List<int>();

            // ids and lvs follow the Equip dictionary's enumeration order. The slot loop reads
            // ids[i] for all six slots, so Equip must hold at least six entries.
            foreach (var v in ProxyUser.Instance.RecLogin.UserInfo.Equip)
            {
                ids.Add(v.Key);
                lvs.Add(v.Value);
            }

            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                EquipItem item = _childItems[i].GetComponent<EquipItem>();
                item.Init();
                item.SetData((int)ProxyUser.Instance.RecLogin.UserInfo.Lv, ids[i], lvs[i]);
                item.Type2Root.SetActive(false);
                item.BoxCollider.enabled = false;
            }
            Title.text = "装 备";
            Vector3 tmp = ProxyUser.Instance.CalculateAllEquipsValue();
            AttackValue.text = "+" + tmp.x.ToString();
            DefenceValue.text = "+" + tmp.y.ToString();
            HealthValue.text = "+" + tmp.z.ToString();
        }

        if (Type == SystemType.WuXueSystem)
        {
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                if (i < ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count)
                {
                    _childItems[i].gameObject.SetActive(true);
                    WuXueItem wuXue = _childItems[i].GetComponent<WuXueItem>();
                    // Each slot is given the scroll view from this card's own UIDragScrollView.
                    wuXue.Init(GetComponent<UIDragScrollView>().scrollView);
                    int id = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong[i];
                    // An equipped id with no WuGong entry logs that id and every owned id, and the
                    // slot stays shown without SetData.
                    if (!ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(id))
                    {
                        Debug.LogError("没有找到装备上的对应的武学 : " + id);
                        foreach (var v in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                        {
                            Debug.LogError("当前武学 : " + v.Key);
                        }
                    }
                    else
                    {
                        wuXue.SetData(id, ProxyUser.Instance.RecLogin.UserInfo.WuGong[id]);
                    }
                    wuXue.EquippedFlag.SetActive(false);
                    wuXue.ItemLbl.gameObject.SetActive(false);
                    wuXue.RedPoint.gameObject.SetActive(false);
                    // The slot's collider is turned off, as with the card and equip children, so
                    // it only displays.
                    wuXue.GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    _childItems[i].gameObject.SetActive(false);
                }
            }
            Title.text = "绝 学";
            // Tip1 shows the number of martial arts owned, not the number equipped.
            Tip1.text = ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count.ToString();
            Vector3 tmp = ProxyUser.Instance.CalculateAllWuGongsValue();
            AttackValue.text = "+" + tmp.x.ToString();
            DefenceValue.text = "+" + tmp.y.ToString();
            HealthValue.text = "+" + tmp.z.ToString();
        }

        if (Type == SystemType.LoveSystem)
        {
            List<int> ids = new List<int>();
            // Slot i shows LoveData.Objects[i] and looks up its state in BeautyInfo by ids[i].
            foreach (LoveData v in DataManager.LoveData.Objects)
            {
                ids.Add((int)v.Id);
            }
            int activeNum = 0;
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                if (i < ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo.Count)
                {
                    LoverItem loveItem = _childItems[i].GetComponent<LoverItem>();
                    loveItem.Init(DataManager.LoveData.Objects[i]);
                    // Active entries are drawn white and inactive ones black. Tip1 counts only the
                    // active entries among the slots shown, so it is at most three.
                    if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[ids[i]].IsActive)
                    {
                        activeNum++;
                        loveItem.Bg.color = Color.white;
                    }
                    else
                    {
                        loveItem.Bg.color = Color.black;
                    }
                }
            }
            Title.text = "情 缘";
            Tip1.text = activeNum.ToString();
            Vector3 tmp = ProxyUser.Instance.CalculateAllLoverValue();
            AttackValue.text = "+" + tmp.x.ToString();
            DefenceValue.text = "+" + tmp.y.ToString();
            HealthValue.text = "+" + tmp.z.ToString();
        }
    }
}
