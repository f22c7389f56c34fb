/// <summary>
/// Loading mask shown as hidden or loading.
/// </summary>
public enum HudLoadingMaskState
{
    Hide = 0,
    Loading = 1
}
