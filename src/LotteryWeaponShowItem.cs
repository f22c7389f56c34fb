/*
 * Renders a weapon reward. It shows a hero card of the weapon's character carrying that weapon, a
 * glow tinted from the weapon's data or quality, the quality badge, the weapon sprite, and a label
 * with the owning character's name. SetOverDisplay blacks the reward out, and Return hands the
 * card back to the pool.
 */
using UnityEngine;

public class LotteryWeaponShowItem : MonoBehaviour
{
    public HeroCard HeroCard;

    public UI2DSprite GuangSprite;
    // 名称
    public WeaponQualityItem WeaponQualityItem;

    public UI2DSprite WeaponSprite;

    public UILabel ZhuanShuLbl;

    public void Init()
    {
        if (HeroCard != null)
        {
            HeroCard.Init();
        }
    }
    
    public void UpdateUI(FashionData fashionData, int depth = 47)
    {
        // Star 1 and skin 0 are fixed; only the character and weapon ids come from the fashion
        // data.
        CardInfo cardinfo = new CardInfo();
        cardinfo.CardId = fashionData.CharacterId;
        cardinfo.CardStar = 1;
        cardinfo.WeaponId = fashionData.Id;
        cardinfo.SkinId = 0;

        if (HeroCard != null)
        {
            HeroCard.UpdateUI(cardinfo, false, depth, GameLayer.UI.ToString(), false);
        }

        QUALITY_EMUM qualityEnum = (QUALITY_EMUM)DataManager.NewItemData.GetObject(fashionData.ItemId, true).ItemQuality;

        // When set, MainColor holds ';'-separated 0–255 channels: "255;128;0" gives (1, 0.50, 0,
        // 1). An empty value falls back to the quality colour.
        if(string.IsNullOrEmpty(fashionData.MainColor)) {
            this.GuangSprite.color = Common.GetFashionSmallBGColor(qualityEnum);
        }
        else {
            float[] rgb = Util.GetFloatArrayFromString(fashionData.MainColor, ';');
            this.GuangSprite.color = new Color(rgb[0] / 255, rgb[1] / 255, rgb[2] / 255, 1f);
        }

        this.WeaponQualityItem.UpdateUI(qualityEnum);

        // The sprite path uses only the part of ModelName before the first '|'.
        this.WeaponSprite.sprite2D = Common.GetSpriteFromResources(string.Format("{0}/{1}/{2}", ResourceType.Textures, ItemType.Weapon, Util.GetStringArrayFromString(fashionData.ModelName, '|')[0]));

        this.ZhuanShuLbl.color = Common.GetFashionSmallBGColor(qualityEnum);

        CardData cardData = DataManager.CardData.GetObject((int)fashionData.CharacterId);
        // Without card data, the label keeps its previous text.
        if (cardData != null) {
            this.ZhuanShuLbl.text = Common.GetNameByIp(cardData.Name) + "专属";
        }
    }

    /// <summary>
    /// Only the blacked-out state changes ZhuanShuLbl's colour; restoring it relies on UpdateUI
    /// setting the colour again.
    /// </summary>
    public void SetOverDisplay(bool over) {
        this.WeaponQualityItem.SetOverDisplay(over);
        if (over) {
            this.WeaponSprite.color = Color.black;
            this.ZhuanShuLbl.color = new Color((float)0xa3 / 255, (float)0xa3 / 255, (float)0xa3 / 255, 1f);
        }
        else {
            this.WeaponSprite.color = Color.white;
        }
        if(HeroCard != null) {
            if(over) {
                HeroCard.SetDefaultMaterial("TransparentColored");
                HeroCard.ShowColor(0f, 0, Color.white, Color.black);
            }
            else {
                HeroCard.ShowColor(0f, 0, Color.white, Color.white);
            }
        }
    }

    public void Return() {
        if(HeroCard != null) {
            HeroCard.ReturnCardToPool();
            HeroCard.card = null;
        }
    }
}
