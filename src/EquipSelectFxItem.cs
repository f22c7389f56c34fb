/*
 * Selection frame whose border sprite is tinted by the quality of the selected equipment.
 */
using UnityEngine;

public class EquipSelectFxItem : MonoBehaviour {

    public UI2DSprite BianKuang;

    public void SetEffectColor(QUALITY_EMUM quality)
    {
        BianKuang.color = Common.GetEffectQualityColor(quality);
    }

}
