/*
 * On open, QQPanel is shown only when the server switch QQBtn is non-zero; RecServerControl must
 * already be set when this runs.
 */
using UnityEngine;

/////////////////////////////
/// 系统管理-联系我们面板
/////////////////////////////
public class ContactUsPanel : SystemSecondPanelBase
{
    public GameObject QQPanel;

    public override void OpenPanel()
    {
        base.OpenPanel();

        QQPanel.SetActive(ProxyUser.Instance.RecServerControl.SwitchControl.QQBtn != 0);
    }
}
