/// <summary>
/// Negative item ids, one for each kind of random card or material.
/// </summary>
public enum ItemIdSpecialType
{
    RandomB2CCard = -102,
    Random2S2A2B2CCard = -101,
    RandomEquipMaterial = -401,
    RandomWuGongMaterial = -701
}
