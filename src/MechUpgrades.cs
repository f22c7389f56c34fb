/// <summary>
/// Stores one upgrade row as CsvColumn-marked properties: a FromId and ToId pair, separate gold,
/// gem and fragment amounts, a description, and two further gold and gem amounts, with nothing
/// linking or checking the ids.
/// </summary>
public class MechUpgrades : DataBase
{
    public MechUpgrades()
    {
    }

    [CsvColumn]
    public int FromId
    {
        get;
        set;
    }

    [CsvColumn]
    public int ToId
    {
        get;
        set;
    }

    [CsvColumn]
    public int Gold
    {
        get;
        set;
    }

    [CsvColumn]
    public int Gems
    {
        get;
        set;
    }
    
    [CsvColumn]
    public int Fragment
    {
        get;
        set;
    }

    [CsvColumn]
    public string Description
    {
        get;
        set;
    }

    [CsvColumn]
    public int OneKeyFullGold
    {
        get;
        set;
    }
    [CsvColumn]
    public int OneKeyFullGems
    {
        get;
        set;
    }
}
