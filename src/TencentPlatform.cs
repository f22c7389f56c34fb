/// <summary>
/// The login platform reported by the Android side (IsAutoLogin's result code). Same values as
/// TencentChinesePlatform, which holds the display names.
/// </summary>
public enum TencentPlatform
{
    None = -1,
    QQ = 0,
    WeiXin = 2,
    YouKe = 7
}
