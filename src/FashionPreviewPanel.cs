/*
 * Pops up a hero model wearing one weapon or skin. SetData builds a one-star CardInfo for the
 * fashion's character and sets the weapon or skin id by casting the data to that type. It then
 * initialises the HeroCard and applies the fashion.
 */
using UnityEngine;

public class FashionPreviewPanel : MonoBehaviour {

    FashionData _fashionData;
    public HeroCard Hero;

    public void OpenPanel()
    {
        gameObject.SetActive(true);
    }
    
    public void SetData(FashionData fashionData, ItemType itemType)
    {
        _fashionData = fashionData;

        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = _fashionData.CharacterId;
        cardInfo.CardStar = 1;

        if (itemType == ItemType.Weapon)
        {
            cardInfo.WeaponId = ((WeaponData)fashionData).Id;
        }

        if (itemType == ItemType.Skin)
        {
            cardInfo.SkinId = ((SkinData)fashionData).Id;
        }

        Hero.Init();
        Hero.UpdateUI(cardInfo, false, 55, "UI", false);
        Hero.ChangeFashion(_fashionData, itemType);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        ClosePanel();
    }
}
