/*
 * Draws one equipment tile. SetData looks up the user level, equipment and upgrade-level records,
 * UpdateUI fills in the name, step, level and icon, and UpdateLockDisplay then lays the lock state
 * over them. A click runs Invoke_Select, which either shows the unlock level as a tip or
 * broadcasts EQUIP_SELECT_EQUIP_ITEM with this tile so that HudEquip can select it.
 */
using UnityEngine;

public class EquipItem : MonoBehaviour
{

    public RedPoint RedPoint;

    //稀有度选中框
    public GameObject Type1Root;
    public GameObject Type2Root;

    public UILabel ItemName;
    public UILabel ItemLvValue;
    public UILabel StepValue;
    public UI2DSprite IconSprite;

    UserLevelData _userLevelData;
    EquipData _equipData;
    EquipUpgradeData _equipUpgradeData;

    public UserLevelData UserLevelData { get { return _userLevelData; } }
    public EquipData EquipData { get { return _equipData; } }
    public EquipUpgradeData EquipUpgradeData { get { return _equipUpgradeData; } }

    public EquipItemType EquipItemType;

    public BoxCollider2D BoxCollider;

    public bool BanCollider;
    public void Init()
    {
        // BanCollider lets a copy that is only for display, such as the one EquipUpgradePanel
        // builds, ignore clicks.
        BoxCollider.enabled = !BanCollider;
    }

    public GameObject UnlockLevelRoot;
    public UILabel UnlockLevelLbl;

    //如果等级为0. 则不显示这个
    public GameObject LvRoot;

    public void SetData(int userLv, int equipId, int equipLv)
    {
        _userLevelData = DataManager.UserLevelData.GetObject(userLv);
        _equipData = DataManager.EquipData.GetObject(equipId);
        _equipUpgradeData = DataManager.EquipUpgradeData.GetObject(equipLv);

        UpdateUI();
    }

    public void UpdateUI()
    {
        ItemName.text = _equipData.Name;
        ItemName.color = Common.GetQualityColor(_equipData.Quality);

        // A step of 0 means there is no step bonus, so the label is hidden. Otherwise step 2 reads
        // "+2" in the quality colour, or "Max" when this id is already the highest id of its step
        // line.
        if (_equipData.Step != 0)
        {
            StepValue.text = "+" + _equipData.Step.ToString();
            StepValue.color = Common.GetQualityColor(_equipData.Quality);
            StepValue.gameObject.SetActive(true);
            //判断是否是最大升阶装备
            if( Common.GetMaxEquipId( _equipData.Id ) == _equipData.Id )
            {
                StepValue.text = "Max";
            }
        }
        else
        {
            StepValue.gameObject.SetActive(false);
        }

        ItemLvValue.text = _equipUpgradeData.Id.ToString();
        LvRoot.gameObject.SetActive(true);
        IconSprite.sprite2D = Common.GetEquipSprite(_equipData.Id);

        IconSprite.MakePixelPerfect();

        // A tile scaled to 0.85, as EquipUpgradePanel scales its copy, hides Type2Root. Unity's
        // Vector3 == compares approximately.
        if (transform.localScale == new Vector3(0.85f, 0.85f, 0.85f))
        {
            Type2Root.SetActive(false);
        }

        UpdateLockDisplay();
    }

    public void UpdateLockDisplay()
    {
        //有解锁条件的装备
        if (_userLevelData.ID < _equipData.UnlockLevel)
        {
            // The tile is locked when the user level record's ID is below UnlockLevel, for example
            // 10 against 15. The icon turns black, and the level and step labels that UpdateUI
            // just showed are hidden again.
            UnlockLevelRoot.gameObject.SetActive(true);
            IconSprite.color = Color.black;
            LvRoot.gameObject.SetActive(false);
            StepValue.gameObject.SetActive(false);
        }
        else//解锁的装备
        {
            UnlockLevelRoot.gameObject.SetActive(false);
        }

        //解锁等级提示信息
        UnlockLevelLbl.text = "[fee11b]" + _equipData.UnlockLevel.ToString() + "[-]级解锁";
    }

    public void Invoke_Select()
    {
        //解锁
        if (_userLevelData.ID < _equipData.UnlockLevel)
        {
            HudTips.Instance.PlayTip(_equipData.UnlockLevel.ToString() + "级解锁");
            return;
        }

        //选中事件
        Broadcast.BroadcastMsg.Instance.Broadcast<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), this);
    }

}
