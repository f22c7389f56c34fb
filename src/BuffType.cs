/// <summary>
/// Buff kinds numbered 1 to 10 with None at 0; BuffChineseType mirrors these values.
/// </summary>
public enum BuffType
{
    None = 0,
    BuffFixedBody = 1,
    BuffInvincible = 2,
    BuffAddSpeed = 3,
    BuffReduceSpeed = 4,
    BuffAddHealth = 5,
    BuffPoison = 6,
    BuffBaTi = 7,
    BuffVertigo = 8,
    BuffAddAttack = 9,
    BuffGanDian = 10
}
