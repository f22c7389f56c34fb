/*
 * Reward HUD with two tabs, ranking rewards and tier rewards. Init sets up both sub-panels only on
 * the first call, then every Init switches to the ranking tab. Each Open method shows its own
 * panel and selection icon, hides the other's and sets the title.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using LitJson;
using UnityEngine;
using Object = System.Object;

public class HudIntegralAward : HudBase
{
    public IntegralPaiMingPanel m_paimingpanel;
    public DuanWeiPanel m_duanweipanel;

    private bool _initOnce;

    public UILabel Title;
   
    public override void Init()
    {
        base.Init();

        // Sub-panels are initialised once per instance; later opens only reset the visible tab.
        if (!_initOnce)
        {
            m_paimingpanel.Init(this);
            m_duanweipanel.Init();
            UpdateUI();
            _initOnce = true;
        }

       
        OpenPaiMingPanel();//当打开时显示的是排名奖励
    }
    
    public override void End()
    {
        base.End();

    }

    public override void AddListener()
    {
        base.AddListener();
    }


    public override void ReleaseListener()
    {
        base.ReleaseListener();

    }

    public void UpdateUI()
    {

    }

    public void CloseHud()
    {
        HudManager.Instance.CloseHud(HudType, false);
    }

    public override void DoTweenOpenCallback()
    {
        base.DoTweenOpenCallback();
    }

    /// <summary>
    /// OpenDuanWeiPanel mirrors this method. Both toggle the panels and their SelectIcon objects
    /// together, so only one tab looks selected.
    /// </summary>
    public void OpenPaiMingPanel()
    {
        Debug.Log("打开排名面板");
        Title.text = "排名奖励";
        m_paimingpanel.gameObject.SetActive(true);
        m_paimingpanel.SelectIcon.SetActive(true);
        m_duanweipanel.gameObject.SetActive(false);
        m_duanweipanel.SelectIcon.SetActive(false);

    }

    public void OpenDuanWeiPanel()
    {
        Debug.Log("打开段位面板");
        Title.text = "段位奖励";
        m_paimingpanel.gameObject.SetActive(false);
        m_paimingpanel.SelectIcon.SetActive(false);
        m_duanweipanel.gameObject.SetActive(true);
        m_duanweipanel.SelectIcon.SetActive(true);
    }

}
