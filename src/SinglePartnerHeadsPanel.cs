/*
 * Fills the partner head slots from the current mode's OtherFightChars, looking each id up under
 * the local user's id, and hides slots beyond that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SinglePartnerHeadsPanel : MonoBehaviour
{
    public List<SingleHead> Heads;

    public void UpdateUI()
    {
        for (int i = 0; i < Heads.Count; i++)
        {
            // Slot i shows OtherFightChars[i], so ids beyond the number of slots are not shown.
            if(i< FightManager.Instance.CurFightMode.OtherFightChars.Count)
            {
                Heads[i].UpdateUI(CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, FightManager.Instance.CurFightMode.OtherFightChars[i]));
                Heads[i].gameObject.SetActive(true);
            }
            else
            {
                Heads[i].gameObject.SetActive(false);
            }
            
        }
    }
}
