using System;

/// <summary>
/// 服务器接口列表：每次取用都是一个新的请求
/// 服务器地址只有一处设置：环境变量 GAME_SERVER，默认本机 http://127.0.0.1:8765
/// </summary>
public static class HttpPostListConfig
{
    /// <summary> 服务器地址 </summary>
    public static string Server
    {
        get
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            return (string.IsNullOrEmpty(server) ? "http://127.0.0.1:8765" : server).TrimEnd('/');
        }
    }

    /// <summary> 登录后的用户令牌 </summary>
    private static string Token
    {
        get { return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token ?? ""; }
    }

    private static HttpControl Post(string path, bool withToken = true)
    {
        return new HttpControl(Server + path, "", withToken ? Token : "", 1);
    }

    private static HttpControl Get(string path, bool withToken = true)
    {
        return new HttpControl(Server + path, "", withToken ? Token : "", 0);
    }

    /// <summary> 游戏配置 </summary>
    public static HttpControl GetGameConfigData => Get("/api/config", false);

    /// <summary> 玩家的游戏数据 </summary>
    public static HttpControl GetGameData => Get("/api/game/data");

    /// <summary> 上传游戏数据（红包币、关卡、引导、签到…） </summary>
    public static HttpControl WXSetHBMoneyUp => Post("/api/game/upload");

    /// <summary> 微信提现 </summary>
    public static HttpControl WXPay => Post("/api/wx/pay");

    /// <summary> 提现记录 </summary>
    public static HttpControl WXquery => Get("/api/wx/query");

    /// <summary> 微信登录 </summary>
    public static HttpControl WXLoin => Post("/api/wx/login", false);

    /// <summary> 上传看完的广告（凭令牌） </summary>
    public static HttpControl PostUpVerify => Post("/api/ad/verify");

    /// <summary> 看广告前取令牌 </summary>
    public static HttpControl Passport => Post("/api/ad/passport");

    /// <summary> 广告平台账号 </summary>
    public static HttpControl NewUser => Post("/api/ad/newuser", false);

    /// <summary> 广告展示统计 </summary>
    public static HttpControl Incview => Post("/api/ad/incview", false);

    /// <summary> 推荐位 </summary>
    public static HttpControl Recommend => Get("/api/recommend", false);

    /// <summary> 头条投放回调 </summary>
    public static HttpControl sendADTT => Post("/api/tt/ad", false);

    /// <summary> 头条关键行为回调 </summary>
    public static HttpControl sendKeyAction => Post("/api/tt/keyaction", false);

    /// <summary> 服务器时间：响应头 Date 与 sysTime2 </summary>
    public static string SysTime => Server + "/getSysTime.do";
}
