/// <summary>
/// Gives a level's int attack, defence and health additions with the MinLikingValue it needs.
/// </summary>
public class LikingLvData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

	[CsvColumn]
	public int AttackAdd{get;set;}
	
	[CsvColumn]
	public int DefenceAdd{get;set;}
	
    [CsvColumn]
    public int HealthAdd { get; set; }

    [CsvColumn]
    public int MinLikingValue { get; set; }
}
