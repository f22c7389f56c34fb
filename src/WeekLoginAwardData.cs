/// <summary>
/// The reward of day Dayth of the 7-day login, with a bonus for two VIP levels (VIPTypeN gets
/// VIPRewardAddValueN added as VIPRewardAddTypeN says).
/// </summary>
public class WeekLoginAwardData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Dayth { get; set; }

    [CsvColumn]
    public int RewardId1 { get; set; }

    [CsvColumn]
    public int RewardNum1 { get; set; }

    [CsvColumn]
    public VipType VIPType1 { get; set; }

    [CsvColumn]
    public VIPRewardAddType VIPRewardAddType1 { get; set; }

    [CsvColumn]
    public float VIPRewardAddValue1 { get; set; }

    [CsvColumn]
    public VipType VIPType2 { get; set; }

    [CsvColumn]
    public VIPRewardAddType VIPRewardAddType2 { get; set; }

    [CsvColumn]
    public float VIPRewardAddValue2 { get; set; }
}
