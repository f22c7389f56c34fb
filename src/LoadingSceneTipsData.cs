/// <summary>
/// Links a CardId to a Tips string and a TipsNoIp variant.
/// </summary>
public class LoadingSceneTipsData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int CardId { get; set; }

    [CsvColumn]
    public string Tips { get; set; }

	[CsvColumn]
	public string TipsNoIp{get;set;}
	
}
