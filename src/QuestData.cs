/// <summary>
/// Stores one quest row as CsvColumn-marked properties and, unlike the other rows, derives from no
/// base class; ObjectiveTarget is a float while RewardCoin is an int.
/// </summary>
public class QuestData
{
    public QuestData()
    {
    } 
    [CsvColumn]
	public int Id
	{
        get;
        set;
	}

    [CsvColumn]
    public int RewardCoin
    {
        get;
        set;
    }

    [CsvColumn]
	public string ObjectiveType
	{
        get;
        set;
	}

    [CsvColumn]
	public float ObjectiveTarget
	{
        get;
        set;
	}

    [CsvColumn]
	public string ObjectiveParam
	{
        get;
        set;
	}

    [CsvColumn]
	public string StatusTextFormat
	{
        get;
        set;
	}
}
