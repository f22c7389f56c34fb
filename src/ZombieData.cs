/// <summary>
/// One enemy prefab of the old survival mode.
/// </summary>
public class ZombieData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string PrefabPath { get; set; }
}
