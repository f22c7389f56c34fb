using System;

/// <summary>
/// An object layer of a street (StreetId): its prefab, placement (Type, spacing, start) and movement,
/// the street's Y range and music. Street keeps copies made with Clone.
/// </summary>
public class StreetData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Prefab { get; set; }

    [CsvColumn]
    public string Music { get; set; }

    [CsvColumn]
    public float MinY { get; set; }

    [CsvColumn]
    public float MaxY { get; set; }

    [CsvColumn]
    public float InitX { get; set; }

    [CsvColumn]
    public int InitGenerates { get; set; }

    [CsvColumn]
    public float MinSpacing { get; set; }

    [CsvColumn]
    public float MaxSpacing { get; set; }

    [CsvColumn]
    public bool MoveSelf { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float MoveSpeedY { get; set; }

    public StreetData Clone()
    {
        return (StreetData)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
