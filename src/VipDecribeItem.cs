/*
 * For the given tier, finds the VipRefreshData rows whose type matches this item's VipRefreshType,
 * activates the object and shows the row's text and "+N次". With several matches, the last row's
 * text remains. With none, the active state and labels stay as they were.
 */
using UnityEngine;

/////////////////////////////
///  VIP说明
/////////////////////////////
public class VipDecribeItem : MonoBehaviour
{
    public UILabel Content;
    public UILabel Additon;

    public VipRefreshType VipRefreshType;

    public void Init(VipType vipType)
    {
        foreach (var data in DataManager.VipRefreshData.Objects)
        {
            if (data.VipType != vipType || data.VipRefreshType != VipRefreshType)
            {
                continue;
            }

            gameObject.SetActive(true);

            Content.text = data.SpecialAwards;

            Additon.text = "+" + data.AddCount.ToString() + "次";
        }
    }
}
