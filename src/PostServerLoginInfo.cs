/// <summary>
/// 服务器状态请求参数
/// </summary>
public class PostServerLoginInfo
{
    /// <summary>
    /// Each key and value pair becomes one form field in ServerTest's request.
    /// </summary>
    public string key;
    public string value;
    public string win;

    public PostServerLoginInfo(string _key, string _value)
    {
        key = _key;
        value = _value;
    }
}
