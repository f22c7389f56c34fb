/// <summary>
/// Shop tabs; values run 1 to 4, then jump to 10 for JiFen.
/// </summary>
public enum HudShopType
{
    None = 0,
    DaoJu = 1,
    LiBao = 2,
    ChongZhi = 3,
    ZhaoCai = 4,
    JiFen = 10
}
