public class Constant
{
    public static string DEV = "DEV";
    public static string PRD = "PRD";
    public static string IDC = "unknown";
    /// <summary>
    /// IDG, the channel and SECRET_KEY are hashed together for the URL_BASE request, so changing
    /// any of them changes the hash sent.
    /// </summary>
    public static string IDG = "20160413";
    /// <summary>
    /// 网页版本号，网页HtmlPurchase.js中的版本保持一致
    /// </summary>
    public static string WebProtocolVersion = "02";

    public static string SECRET_KEY = "SECRET_KEY_PLACEHOLDER";

    public static string URL_BASE = "http://plugin.example/waterplanet/control.php";

    public static string URL_BASE_IOS = "http://plugin.example/waterplanet/custom_control_ios.php";
}
