using System;

/// <summary>
/// One state of a character AI. AIId groups the states of one AI; ToStateIds lists the states it
/// can go to ('|' separated), with ConditionTypes and ConditionParams the conditions for each.
/// Position is "x;y". The AI editor changes copies made with Clone.
/// </summary>
public class AIStateData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int AIId { get; set; }

    [CsvColumn]
    public int StateType { get; set; }

    [CsvColumn]
    public string StateParam { get; set; }

    [CsvColumn]
    public string ToStateIds { get; set; }

    [CsvColumn]
    public string ConditionTypes { get; set; }

    [CsvColumn]
    public string ConditionParams { get; set; }

    [CsvColumn]
    public string Position { get; set; }

    [CsvColumn]
    public string Descript { get; set; }

    public AIStateData Clone()
    {
        return (AIStateData)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
