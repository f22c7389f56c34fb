/// <summary>
/// Has no Id; a row carries a FromId and ToId pair with gold and gem costs, a description, and
/// OneKeyFullGold and OneKeyFullGems costs.
/// </summary>
public class HeroUpgrades : DataBase
{
    //原来的id
    [CsvColumn]
    public int FromId { get; set; }

	//升级到了哪个ID
	[CsvColumn]
	public int ToId { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gems { get; set; }

    [CsvColumn]
    public string Description { get; set; }
	
	[CsvColumn]
	public int OneKeyFullGold {get;set;}
	
    [CsvColumn]
    public int OneKeyFullGems { get; set; }
}
