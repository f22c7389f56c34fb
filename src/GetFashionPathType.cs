/// <summary>
/// How a fashion item can be obtained or its current ownership state.
/// </summary>
public enum GetFashionPathType
{
    ByHuoDong_NoOpen = 0,
    ByHuoDong_Open = 1,
    ByTaoZhuang = 2,
    HasGet = 3,
    HasEquip = 4,
    NoGet = 5
}
