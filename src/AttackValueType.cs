/// <summary>
/// Whether an attack value is a multiple or a percent.
/// </summary>
public enum AttackValueType
{
    Multiple = 1,
    Percent = 2
}
