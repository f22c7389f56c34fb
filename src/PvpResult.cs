/// <summary>
/// RecGetPvp.OpResult of a start-PvP reply; 0 is success, like the web replies' Result.
/// </summary>
public enum PvpResult
{
    Success = 0
}
