/*
 * Quality badge for a weapon: the label and colours come from the quality value, with a greyed,
 * blacked-out look available.
 */
using UnityEngine;

public class WeaponQualityItem : MonoBehaviour {
    public UILabel Name;
    public UI2DSprite BG;
	
	public void UpdateUI(QUALITY_EMUM qualityEnum) {
        // The label text is the quality value's member name in QUALITY_CHINESE2_EMUM.
        Name.text = ((QUALITY_CHINESE2_EMUM)qualityEnum).ToString();
		Name.color = Common.GetFashionNameColor(qualityEnum);
		BG.color = Common.GetFashionSmallBGColor(qualityEnum);
	}

	/// <summary>
	/// Passing false changes nothing; call UpdateUI to restore the colours.
	/// </summary>
	public void SetOverDisplay(bool over) {
		if(over) {
			Name.color = new Color((float)0xa3 / 255, (float)0xa3 / 255, (float)0xa3 / 255, 1f);
			BG.color = new Color(0f, 0f, 0f, 1f);
		}
	}
}
