/// <summary>
/// Activity kinds, including three single activities, numbered 1 to 9.
/// </summary>
public enum HuoDongType
{
    None = 0,
    HuoDongShowPic = 1,
    MeiRiTask = 2,
    ZhaoCaiMao = 3,
    RiChang = 4,
    XinShou = 5,
    SingleHuoDong1 = 6,
    SingleHuoDong2 = 7,
    SingleHuoDong3 = 8,
    ChongZhi = 9
}
