/*
 * Lists the player's history records from ProxyUser.RecIntegralZhanBao, one pooled item per entry
 * stacked under ItemRoot, or shows the NoZhanBaoRoot placeholder while there are none. Init shows
 * the placeholder first and then calls UpdateUI, and an INTEGRALZHANBAO_UPDATA broadcast calls
 * UpdateUI again. Each redraw returns the previously borrowed items to the pool before borrowing
 * new ones, and End returns them as well, so m_zhanbaoitemlists always tracks what is currently
 * borrowed.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class HudIntegralZhanBao : HudBase
{
    public Transform ItemRoot;
    public Transform NoZhanBaoRoot;
    private RecIntegralZhanBao m_data;
    public Vector3 m_scale = new Vector3(0.8f,0.8f,1.0f);
    /// <summary>
    /// Holds every item borrowed from the pool, so that ReturnResource can give each one back under
    /// the same key.
    /// </summary>
    private List<IntegralZhaoBaoItem> m_zhanbaoitemlists = new List<IntegralZhaoBaoItem>();

    #region --------Public Methods
    public override void Init()
    {
        base.Init();
        NoZhanBaoRoot.gameObject.SetActive(true);
        ItemRoot.gameObject.SetActive(false);
        UpdateUI();
    }

    public override void End()
    {
        // _init comes from HudBase; when it is false, neither base.End nor the pool return runs.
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
        BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString(), UpdateUI);
    }
    public void CloseHud()
    {
        HudManager.Instance.CloseHud(this.HudType);
    }

    public void UpdateUI()
    {

        // With no data at all, the items already shown are left untouched.
        if (ProxyUser.Instance.RecIntegralZhanBao == null)
        {
            return;
        }

        // Earlier items go back to the pool before the rebuild; otherwise every update would add a
        // second copy of each row.
        ReturnResource();

        m_data = ProxyUser.Instance.RecIntegralZhanBao;
        if (m_data == null || m_data.history == null || m_data.history.Count==0)
        {
            return;
        }

        NoZhanBaoRoot.gameObject.SetActive(false);
        ItemRoot.gameObject.SetActive(true);

        // Server time is the reference, but the local clock replaces it when the difference's
        // Seconds component is negative. Seconds is only the seconds part of the span, so a
        // difference of -2 min 0 s gives 0 and keeps server time.
        System.DateTime timeNow = ServerTime.Instance.GetTime();
        System.DateTime loginTime = System.DateTime.Now;
        if (timeNow.Subtract(loginTime).Seconds < 0)
        {
            timeNow = loginTime;
        }

        for (int i = 0; i < m_data.history.Count; i++)
        {
            // This pool key must match the one in ReturnResource exactly, or the returned items
            // would go to a different pool.
            GameObject prefab = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/" +"HudIntegralZhanBao" + "/" + "IntegralZhanBaoItem", true);
            IntegralZhaoBaoItem integralZhanBaoItem = prefab.GetComponent<IntegralZhaoBaoItem>();
            integralZhanBaoItem.Init(this, m_data.history[i],timeNow);
            m_zhanbaoitemlists.Add(integralZhanBaoItem);
            prefab.transform.parent = ItemRoot;
            prefab.transform.localScale = m_scale;
            // Rows are spaced 80 units apart downward; for example, the third entry (i = 2) sits
            // at y = -160.
            prefab.transform.localPosition = new Vector3(0, -80 * i, 0);
                
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }

    #endregion
    #region --------PrivateMethods
    public void ReturnResource()
    {
        for (int i = 0; i < m_zhanbaoitemlists.Count; i++)
        {
            PoolManager.Instance.ReturnResource(ResourceType.Hud + "/" + "HudIntegralZhanBao" + "/" + "IntegralZhanBaoItem", m_zhanbaoitemlists[i].gameObject);
        }
        m_zhanbaoitemlists.Clear();
    }

    #endregion
    #region --------Event Handlers



    #endregion
}
