/*
 * Sets up the three food slots and refreshes whether each one has been taken. Init pairs each info
 * entry with the item at the same position, then calls SetData. SetData marks an item as taken
 * when its index appears in the user's BeautyReceivedTiLi list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveGetTiLiPanel : MonoBehaviour
{
    public List<LoveGetTiLiInfo> LoveGetTiLiInfos;
    public List<LoveGetTiLiItem> LoveGetTiLiItems;
    public UILabel AddTiLiDescriptLbl;

    public void Init(LoveRightPanel manager)
    {
        // Loops over the info count, so LoveGetTiLiItems needs at least as many entries or the
        // index goes out of range. Items must be initialized here before SetData, because SetData
        // looks them up by Index.
        for (int i = 0; i < LoveGetTiLiInfos.Count; i++)
        {
            LoveGetTiLiItems[i].Init(LoveGetTiLiInfos[i], i);
        }
        AddTiLiDescriptLbl.text = "[522c05]每份小吃[-][ef1e02]体力+" + Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE) + "[-]";
        SetData();
    }


    public void SetData()
    {
        for (int i = 0; i < LoveGetTiLiItems.Count; i++)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Contains(LoveGetTiLiItems[i].Index))
            {
                LoveGetTiLiItems[i].SetData(true);
            }
            else
            {
                LoveGetTiLiItems[i].SetData(false);
            }
        }    
    }
}


[System.Serializable]
public class LoveGetTiLiInfo
{
    public string ChineseName;
}
