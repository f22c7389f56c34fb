/*
 * Refreshes the KOF debug view: the robot log first, then one character log for each user in the
 * start-battle record.
 */
using UnityEngine;
using System.Collections.Generic;

public class KofTestPanel : MonoBehaviour
{
    public KofRobotLogPanel KofRobotLogPanel;
    public List<KofCharLogPanel> KofCharLogPanels;

    public void Init()
    {

    }

    public void UpdateUI()
    {
        KofRobotLogPanel.UpdateUI();
        if (ProxyRoom.Instance.RecStartBattle != null)
        {
            // Panels are matched by index, so KofCharLogPanels needs an entry for each user.
            for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
            {
                KofCharLogPanels[i].UpdateUI(ProxyRoom.Instance.RecStartBattle.UserIds[i]);
            }
        }
    }
}
