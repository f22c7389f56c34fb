/// <summary>
/// Task ids with special handling. HasCharge is the top-up task (DailyTaskData row 30, the
/// template TaskManager copies per top-up tier); finished-task keys start with "30_".
/// </summary>
public enum DailyTaskLimitType
{
    HasCharge = 30
}
