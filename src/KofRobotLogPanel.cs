/*
 * Shows the room's robot log text, and leaves the label as it was when there is no robot record.
 */
using UnityEngine;

public class KofRobotLogPanel : MonoBehaviour
{
    public UILabel LogLbl;//log 信息

    public void UpdateUI()
    {
        RecRobot recRobot = ProxyRoom.Instance.RecRobot;
        if (recRobot == null)
        {
            return;
        }
        LogLbl.text = recRobot.Log();
    }
}
