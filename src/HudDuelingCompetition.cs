/*
 * Hosts three tab panels: season awards, season instructions and the MrtPanel list. It shows one
 * panel at a time and marks the active tab with SelectSprites 0, 1 and 2. Once AddListener has
 * run, a PVPMRT_UPDATA broadcast refreshes MrtPanel's data and the instruction panel.
 */
using UnityEngine;
using Broadcast;
public class HudDuelingCompetition : MonoBehaviour {
    public MrtPanel m_MrtPanel;
    public SeasonInstructionPanel m_instruction;
    public DuanWeiPanel m_AwardPanel;
    public UI2DSprite[] SelectSprites;
    public void Init()
    {
        m_AwardPanel.Init();
        m_instruction.Init(this);
        m_MrtPanel.Init();
    }
    /// <summary>
    /// Checks the panels in order and lights only the first active panel's sprite; if no panel is
    /// active, the sprites are left unchanged.
    /// </summary>
    public void InitToggleCondition()
    {
        if(m_AwardPanel.gameObject.activeSelf==true)
        {
            SelectSprites[0].gameObject.SetActive(true);
            SelectSprites[1].gameObject.SetActive(false);
            SelectSprites[2].gameObject.SetActive(false);
            return;
        }
        if(m_instruction.gameObject.activeSelf==true)
        {
            SelectSprites[0].gameObject.SetActive(false);
            SelectSprites[1].gameObject.SetActive(true);
            SelectSprites[2].gameObject.SetActive(false);
            return;
        }
        if(m_MrtPanel.gameObject.activeSelf==true)
        {
            SelectSprites[0].gameObject.SetActive(false);
            SelectSprites[1].gameObject.SetActive(false);
            SelectSprites[2].gameObject.SetActive(true);
            return;
        }
    }
	public void End () {
	
	}

    public void AddListener()
    {
       // ReleaseListener must pass this same method so that the subscription is removed.
       BroadcastMsg.Instance.AddListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);
    }

    public void ReleaseListener()
    { 
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPMRT_UPDATA.ToString(), RefreshMrtData);
    }
    public void RefreshMrtData()
    {
        m_MrtPanel.SetData();
        m_instruction.UpdateUI();
    }
    /// <summary>
    /// Each Open method activates one panel, hides the other two, then updates the tab sprites.
    /// </summary>
    public void OpenSeasonAwardPanel()
    {
        m_AwardPanel.gameObject.SetActive(true);
        m_MrtPanel.gameObject.SetActive(false);
        m_instruction.gameObject.SetActive(false);
        InitToggleCondition();
    }
    public void OpenSeasonInstructionPanel()
    {
        m_instruction.gameObject.SetActive(true);
        m_MrtPanel.gameObject.SetActive(false);
        m_AwardPanel.gameObject.SetActive(false);
        InitToggleCondition();
    }
    public void OpenMrtPanel()
    {
        m_MrtPanel.gameObject.SetActive(true);
        m_instruction.gameObject.SetActive(false);
        m_AwardPanel.gameObject.SetActive(false);
        InitToggleCondition();
    }
}
