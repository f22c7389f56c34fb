/// <summary>
/// Player gender, with UNKNOW at 0.
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2
}
