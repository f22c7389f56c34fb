/*
 * Lists PVP count rewards. HudPvpAward.SetData keeps the config rows of one award type and builds
 * one pooled AwardItem per row. Each AwardItem shows its reward icons and whether it is claimed,
 * claimable or still counting up. A claim tap sends ReqPvpAward and blocks further taps through
 * the static buttonhasdown. A PVPAWARD_TYPE broadcast then makes the hud clear that flag and
 * rebuild every row from fresh PVP info. Rows and their icons are borrowed from PoolManager and
 * handed back in ReturnResource before each rebuild and at End.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
public class AwardItem : MonoBehaviour
{
    public UILabel m_num;
    public UIGrid m_grid;
    public UILabel m_Confirm;
    public UILabel Process;
    public GameObject BtnRoot;
    public GameObject YiLing;
    /// <summary>
    /// Static, so one pending request blocks claim buttons on every row until the hud redraws on the reply.
    /// </summary>
    public static bool buttonhasdown = false;
    public PVP_AWARD_TYPE m_type;
    private PVPAwardsData m_data;
    /// <summary>
    /// Set by UpdataMessage when the fight count reaches the target; ReceiveButton reads it.
    /// </summary>
    private bool m_canreceive = false;
    private bool m_hasget = false;
    /// <summary>
    /// Icons borrowed from the pool for this row; ReturnResource gives them back and empties the
    /// list.
    /// </summary>
    private List<NewItem> m_newitemlists = new List<NewItem>();

    /// <summary>
    /// manager is not stored; the row keeps only its data and draws right away.
    /// </summary>
    public void Init(HudPvpAward manager, PVPAwardsData data)
    {
        m_data = data;
        UpdateUI();
        AddListener();
    }

    private void AddListener()
    {
    }

    private void ReleaseListener()
    {
    }

    public void UpdateUI()
    {
        // Nothing is drawn until both the row config and the PVP info exist.
        if (m_data == null || ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.flag == null)
        {
            // An empty claim dictionary is created when none is present, so HasGet can look up ids
            // without a null check.
            ProxyUser.Instance.RecPVPInfo.pvpinfo.flag = new Dictionary<int, int>();
        }
        UpdataMessage();
        UpdateItems();

    }

    private void UpdataMessage()
    {
        // Uses NGUI colour tags: the label name in black, then the target count in red followed by
        // a black 次.
        m_num.text = string.Format("[000000]{0}[-]\n[ef1e02]{1}[-][000000]次[-]", (PvpAwardsNumChineseType)m_data.PvpAwardsNumType, m_data.Num.ToString());
        //判断领取条件，并显示领取按钮或第几次数显示
        m_hasget = HasGet(ProxyUser.Instance.RecPVPInfo.pvpinfo.flag, m_data.ID);
        // Three cases, checked in order. If already claimed, the YiLing mark shows. If the count
        // is at or above Num, the 领取 button shows. Otherwise the progress text shows; for example,
        // 3 of 5 fights renders as a red 3 and a black /5.
        int curpvpcount = ProxyUser.Instance.RecPVPInfo.pvpinfo.HasFightCount(m_type);
        if (m_hasget)//领过不能领
        {
            Process.gameObject.SetActive(false);
            m_Confirm.gameObject.SetActive(false);
            YiLing.SetActive(true);
            BtnRoot.SetActive(false);
        }
        else if (curpvpcount >= m_data.Num)//没领代领
        {
            Process.gameObject.SetActive(false);
            m_Confirm.gameObject.SetActive(true);
            m_Confirm.text = "领取";
            m_canreceive = true;
            BtnRoot.SetActive(true);
            YiLing.SetActive(false);
        }
        else
        {
            m_Confirm.gameObject.SetActive(false);
            Process.gameObject.SetActive(true);
            Process.text = "[ef1e02]" + curpvpcount + "[-][000000]/" + m_data.Num + "[-]";
            m_canreceive = false;
            BtnRoot.SetActive(false);
            YiLing.SetActive(false);
        }
    }

    private void UpdateItems()
    {
        // Earlier icons go back to the pool first, so a redraw does not add duplicates.
        ReturnResource();
        AwardData data = DataManager.GetAwardInfo(m_data.AwardID);
        // There are up to three reward slots, and a slot with count 0 is skipped, so a row shows
        // between zero and three icons.
        if (data.ItemNum1 != 0)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item", true);
            NewItem item = obj.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;
            item.Init(data.ItemID1, data.ItemNum1);
            m_newitemlists.Add(item);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }
        if (data.ItemNum2 != 0)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item", true);
            NewItem item = obj.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;
            item.Init(data.ItemID2, data.ItemNum2);
            m_newitemlists.Add(item);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }
        if (data.ItemNum3 != 0)
        {
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item", true);
            NewItem item = obj.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;
            item.Init(data.ItemID3, data.ItemNum3);
            m_newitemlists.Add(item);
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }
        // Asks the grid to lay out the newly parented icons.
        m_grid.repositionNow = true;
    }
    public void ReturnResource()
    {
        ReleaseListener();
        for (int i = 0; i < m_newitemlists.Count; i++)
        {
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/Items/Item", m_newitemlists[i].gameObject, true);
        }
        m_newitemlists.Clear();
    }
    /// <summary>
    /// Checks run in this order: a pending request on any row, then already claimed, then not
    /// enough fights. Only a claimable row sends the request and sets the shared flag.
    /// </summary>
    public void ReceiveButton()
    {
        if (buttonhasdown)
        {
            HudTips.Instance.PlayTip("等待领取中", 1.0f, 0.0f);
            return;
        }
        if (m_hasget)
        {
            HudTips.Instance.PlayTip("已领取请勿重复领取", 1.0f, 0.0f);
            return;
        }
        if (m_canreceive)
        {
            ProxyUser.Instance.ReqPvpAward(m_data.ID);
            buttonhasdown = true;
        }
        else
        {
            HudTips.Instance.PlayTip("次数不足,请打满次数再来领取", 1.0f, 0.0f);
            return;
        }

    }
    private bool HasGet(Dictionary<int, int> awardlists, int id)
    {
        // A reward counts as claimed only when its id maps to 1; a missing id or any other value
        // means unclaimed.
        if (awardlists.ContainsKey(id) && awardlists[id] == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
public class HudPvpAward : HudBase
{
    public UILabel m_titlelabel;
    public UILabel m_messagelabel;
    private PVP_AWARD_TYPE m_type;
    public UIGrid m_grid;
    private List<PVPAwardsData> m_data;
    private int m_num;
    private List<AwardItem> m_itemlists = new List<AwardItem>();

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Keeps only the config rows whose AwardType equals the requested type, in config order, then
    /// draws.
    /// </summary>
    public void SetData(PVP_AWARD_TYPE pvpAwardType)
    {
        m_type = pvpAwardType;
        m_data = new List<PVPAwardsData>();
        foreach (PVPAwardsData pAData in DataManager.PVPAwardsData.Objects)
        {
            if (pAData.AwardType == (int)m_type)
            {
                m_data.Add(pAData);
            }
        }
        UpdateHud();
    }

    public override void End()
    {
        // End does nothing for a hud that has not run Init, so no release or pool return happens
        // before setup.
        if (!_init)
        {
            return;
        }
        base.End();
        ReturnResource();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.PVPAWARD_TYPE.ToString(), UpdateHud);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPAWARD_TYPE.ToString(), UpdateHud);
    }

    private void UpdateHud()
    {
        // Runs on SetData and on each PVPAWARD_TYPE broadcast; clearing the shared flag here
        // re-enables the claim buttons once the reply arrives.
        AwardItem.buttonhasdown = false;
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }
        UpdateData();
        UpdateAwardData();
    }

    private void UpdateData()
    {
        m_num = ProxyUser.Instance.RecPVPInfo.pvpinfo.HasFightCount(m_type);
        m_titlelabel.text = ((PVP_AWARD_CHINESE_TYPE)m_type).ToString() + "奖励";
    }

    private void UpdateAwardData()
    {
        if (m_data == null)
        {
            return;
        }

        // Old rows and their icons go back to the pool before new ones are borrowed.
        ReturnResource();

        for (int i = 0; i < m_data.Count; i++)
        {
            GameObject _item = PoolManager.Instance.BorrowResource(ResourceType.Hud.ToString() + "/HudPvpAward/AwardItem");
            _item.transform.parent = m_grid.transform;
            _item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            AwardItem _awarditem = _item.GetComponent<AwardItem>();
            _awarditem.m_type = (PVP_AWARD_TYPE)m_data[i].AwardType;
            _awarditem.Init(this, m_data[i]);
            m_itemlists.Add(_awarditem);
        }
        m_grid.repositionNow = true;
        // The summary text uses the first row's format string, filled with the fight count and
        // that row's time.
        m_messagelabel.text = string.Format(m_data[0].message, m_num, m_data[0].time);
    }

    /// <summary>
    /// Each row returns its icons before the row object itself goes back to the pool.
    /// </summary>
    public void ReturnResource()
    {
        for (int i = 0; i < m_itemlists.Count; i++)
        {
            m_itemlists[i].ReturnResource();
            PoolManager.Instance.ReturnResource(ResourceType.Hud.ToString() + "/HudPvpAward/AwardItem",
                m_itemlists[i].gameObject);
        }
        m_itemlists.Clear();
    }

    /// <summary>
    /// Closes this hud through HudManager using its own HudType.
    /// </summary>
    public void CloseEnd()
    {
        HudManager.Instance.CloseHud(HudType);
    }
}
