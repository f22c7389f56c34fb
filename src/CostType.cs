/// <summary>
/// Cost kinds; only refreshing the JiFenShai opponent is defined besides None.
/// </summary>
public enum CostType
{
    None = 0,
    JiFenShai_Fresh_Opponent = 1
}
