/// <summary>
/// Adds one int, MoreWeaponId, to FashionData; it reads as 0 when unset.
/// </summary>
public class SkinData : FashionData
{
    public SkinData()
    {
    }

    [CsvColumn]
    public int MoreWeaponId
    {
        get;
        set;
    }
}
