/// <summary>
/// One weapon upgrade step, keyed by FromId (the weapon it upgrades from).
/// </summary>
public class WeaponUpgrades : DataBase
{
    [CsvColumn]
    public int FromId { get; set; }
}
