/// <summary>
/// Shared string constants: save-key names for the three stats, ad identifiers, and two tag names
/// that match those PlayerController compares against.
/// </summary>
public class StringCollection
{
    // 数据存储字符串
    public const string property = "property";
    public const string performance = "performance";
    public const string dexterity = "dexterity";
    public const string wisdom = "wisdom";

    // 广告平台应用ID
    public static string adAppID = "YOUR_AD_APP_ID";
    // 横幅广告最新ID
    public static string adBannerID = "YOUR_AD_BANNER_ID";
    // 插屏广告最新ID
    public static string adInsertID = "YOUR_AD_INSERT_ID";

    // 基础障碍物（核管道）
    public static string hardObstacle = "HardObstacle";
    // 基础支撑柱
    public static string hardSupport = "HardSupport";
}
