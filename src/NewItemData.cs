/// <summary>
/// Stores one item row as CsvColumn-marked properties: ints for the id, quality and type, several
/// text strings, and three int bonus values, with nothing computed or checked.
/// </summary>
public class NewItemData : DataBase
{
    public NewItemData()
    {
    }

    [CsvColumn]
    public int ID
    {
        get;
        set;
    }
    [CsvColumn]
    public int ItemQuality
    {
        get;
        set;
    }
    [CsvColumn]
    public string Name
    {
        get;
        set;
    }

    [CsvColumn]
    public string NameNoIp
    {
        get;
        set;
    }

    [CsvColumn]
    public string IconName
    {
        get;
        set;
    }
    [CsvColumn]
    public string Comment
    {
        get;
        set;
    }

    [CsvColumn]
    public string CommentNoIp
    {
        get;
        set;
    }
    [CsvColumn]
    public string GetPathDescript
    {
        get;
        set;
    }
    [CsvColumn]
    public int ItemType
    {
        get;
        set;
    }
    /// <summary>
    /// AttackAdd, DefenceAdd and HealthAdd are plain ints, so unset ones read as 0 and negative
    /// values are kept.
    /// </summary>
    [CsvColumn]
    public int AttackAdd
    {
        get;
        set;
    }
    [CsvColumn]
    public int DefenceAdd
    {
        get;
        set;
    }
    [CsvColumn]
    public int HealthAdd
    {
        get;
        set;
    }
}
