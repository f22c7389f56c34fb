/*
 * Holds the fight reward popup: Init1 hides the multiply-awards panel, and OpenMultiplyAwardsPanel
 * passes the item list and title index to it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Broadcast;

public class HudFightRewardPop : HudBase
{
    public MultiplyAwardsPanel MultiplyAwardsPanel;

    public override void Init1()
    {
        base.Init1();
        MultiplyAwardsPanel.gameObject.SetActive(false);
    }

    public void OpenMultiplyAwardsPanel(List<NewItemStruct> lists, int titleIndex)
    {
        MultiplyAwardsPanel.OpenPanel(lists, titleIndex);
    }

}
