/*
 * Switches the lover screen's right side between three tabs: ShuangXiu, liking gifts and food
 * pickup. It also holds the HudLove owner that the tabs reach through Manager. Init1 must run
 * before any OpenPanel, because OpenPanel calls into the owner. Init sets up the three sub-panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveRightPanel : MonoBehaviour
{
    public LoveMajorPanel LoveMajorPanel;
    public LoveSendLikingPanel LoveSendLikingPanel;
    public LoveGetTiLiPanel LoveGetTiLiPanel;
    private HudLove _manager;
    public List<GameObject> TabActiveds;
    public List<GameObject> TabDeActiveds;

    public HudLove Manager { get { return _manager; } }

    public void Init1(HudLove manager)
    {
        _manager = manager;
        Invoke_OpenLoveMajorPanel();
    }

    public void Init()
    {
        LoveMajorPanel.Init(this);
        LoveSendLikingPanel.Init(this);
        LoveGetTiLiPanel.Init(this);
    }

    public void SetData()
    {

    }

    public void Invoke_OpenLoveMajorPanel()
    {
        OpenPanel(0);
    }

    public void Invoke_OpenLoveSendLikingPanel()
    {
        OpenPanel(1);
    }

    public void Invoke_OpenLoveGetTiLiPanel()
    {
        OpenPanel(2);
    }

    /// <summary>
    /// Hides all three panels first, so at most one is shown. Only tabs 0 and 1 notify the owner.
    /// An index outside 0–2 leaves every panel hidden and every tab in its deactivated look.
    /// </summary>
    public void OpenPanel(int index)
    {
        LoveMajorPanel.gameObject.SetActive(false);
        LoveSendLikingPanel.gameObject.SetActive(false);
        LoveGetTiLiPanel.gameObject.SetActive(false);
      
        if (index == 0)
        {
           
            LoveMajorPanel.gameObject.SetActive(true);
            _manager.OnOpenMajorPanel();
        }
        else if (index == 1)
        {
           
            LoveSendLikingPanel.gameObject.SetActive(true);
            _manager.OnOpenLikingPanel();
        }
        else if (index == 2)
        {
          
            LoveGetTiLiPanel.gameObject.SetActive(true);

        }

        // TabDeActiveds is indexed in step with TabActiveds, so it needs at least as many entries.
        for (int i = 0; i < TabActiveds.Count; i++)
        {
            if (i == index)
            {
                TabActiveds[i].gameObject.SetActive(true);
                TabDeActiveds[i].gameObject.SetActive(false);
            }
            else
            {
                TabActiveds[i].gameObject.SetActive(false);
                TabDeActiveds[i].gameObject.SetActive(true);
            }
        }
    }
}
