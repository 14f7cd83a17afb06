/// <summary>
/// 强制更新：需要更新的版本号（多个用 _ 隔开）和新安装包的下载地址，由游戏配置 needVersions / zcwzqDownLoadUrl 填入
/// </summary>
public static class CoerceUpdate
{
    public static string DownLoadVersion;
    public static string DownLoadApkUrl;
}
