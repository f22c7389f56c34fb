/*
 * Bottom bar of the 3v3 ready screen that turns button presses into other HUDs opening. It keeps
 * the Hud3vs3Ready passed to Init, and the card-change and fight buttons use that reference later.
 */
using UnityEngine;

public class BattleReadyBottomPanel : MonoBehaviour
{
    private Hud3vs3Ready _manager;

    public void Init(Hud3vs3Ready manager)
    {
        _manager = manager;
        UpdateUI();
    }

    public void UpdateUI()
    {
    }

    public void OpenBattleReadyRightPanel()
    {
        //创建右侧卡牌更换界面HudChangeMember
        HudChangeMember member = HudManager.Instance.OpenHud(HudType.HudChangeMember) as HudChangeMember;
        member.SetData(ProxyUser.Instance.SortPvpCardInfos(),true);
        if (member != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
        }

        _manager.CharTrans(false);
    }

    public void OpenRankPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudPvpRank);
    }

    public void OpenZhanBaoPanel()
    {
    }

    public void OpenFriendsPlayPanel()
    {
    }

    public void OpenFightPanel()
    {
        ClientTest.Instance.StartPVP();
        // The ready HUD's own type is stored in shared running data before the match HUD opens,
        // after the PVP start call.
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;
        HudManager.Instance.OpenHud(HudType.HudMatch);
    }
}
