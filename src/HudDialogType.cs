/// <summary>
/// Dialog button sets: OK and cancel, OK only, or cancel only.
/// </summary>
public enum HudDialogType
{
    OkCancle = 0,
    Ok = 1,
    Cancle = 2
}
