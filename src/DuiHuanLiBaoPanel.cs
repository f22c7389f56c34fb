/*
 * Sends the typed code to ProxyUser.ReqPickCDKey, then resets the input field to a single space.
 */
using UnityEngine;

/////////////////////////////
/// 系统管理-兑换礼包面板
/////////////////////////////
public class DuiHuanLiBaoPanel : SystemSecondPanelBase
{

    public UIInput CDKeyInput;

    public void Invoke_PickCDKey()
    {
        ProxyUser.Instance.ReqPickCDKey(CDKeyInput.value);
        CDKeyInput.value = " ";
    }
}
