/// <summary>
/// Carries the same twenty spawner columns as LevelSpawnerData, in the same order, but derives from
/// DataBase and has no ToString override. Each row gives level and stage, a prefab path and zombie
/// id, an attack mode string, start position and time, spawn interval bounds, distances, spawn
/// position, capacity and count, and loot prefab, count, value and probability.
/// </summary>
public class LevelSpawnersData : DataBase
{
    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
    public int StageLevel { get; set; }

    [CsvColumn]
    public string PrefabPath { get; set; }

    [CsvColumn]
    public int ZombieId { get; set; }

    [CsvColumn]
    public string AttackMode { get; set; }

    [CsvColumn]
    public float StartX { get; set; }

    [CsvColumn]
    public float StartY { get; set; }

    [CsvColumn]
    public float StartTime { get; set; }

    /// <summary>
    /// MinInterval and MaxInterval are independent floats; nothing here ensures the minimum is at
    /// most the maximum.
    /// </summary>
    [CsvColumn]
    public float MinInterval { get; set; }

    [CsvColumn]
    public float MaxInterval { get; set; }

    [CsvColumn]
    public float DistanceX { get; set; }

    [CsvColumn]
    public float DistanceY { get; set; }

    [CsvColumn]
    public float SpawnX { get; set; }

    [CsvColumn]
    public float SpawnY { get; set; }

    [CsvColumn]
    public int Capacity { get; set; }

    [CsvColumn]
    public int Count { get; set; }

    [CsvColumn]
    public string LootPrefabPath { get; set; }

    [CsvColumn]
    public int LootCount { get; set; }

    [CsvColumn]
    public int LootValue { get; set; }

    [CsvColumn]
    public float Probability { get; set; }
}
