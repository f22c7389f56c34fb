/// <summary>
/// Blacklist categories: CouldLogin at 0, then ThreeVsThree, OneVsOne and CP.
/// </summary>
public enum BlackListType
{
    CouldLogin = 0,
    ThreeVsThree = 1,
    OneVsOne = 2,
    CP = 3
}
