/*
 * Extends FashionData with one more CsvColumn-marked text field, EffectMat.
 */
using UnityEngine;

public class WeaponData : FashionData
{
    public WeaponData()
    {

    }
    [CsvColumn]
    public string EffectMat { get; set; }
}
