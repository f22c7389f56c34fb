/// <summary>
/// Seven-day reward claim states: can get, got, or cannot get.
/// </summary>
public enum GetSevenDayItemState
{
    None = 0,
    CanGet = 1,
    HasGet = 2,
    CanNotGet = 3
}
