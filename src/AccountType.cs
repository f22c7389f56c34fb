/// <summary>
/// Values 6 to 10 are unassigned; TYPE1 through TYPE10 occupy 11 to 20.
/// </summary>
public enum AccountType
{
    /// <summary>
    /// 匿名
    /// </summary>
    ANONYMOUS = 0,

    /// <summary>
    /// 注册用户的 uid 和 密码
    /// </summary>
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,

    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20
}
