using System.Collections.Generic;

/// <summary>
/// 广告的每日上限配置，新老用户分开，服务器配置（HttpTool.RefreshWebData）会覆盖默认值
/// </summary>
public static class AdConfig
{
    /// <summary>
    /// 老用户每天可展示的信息流次数
    /// </summary>
    public static int oldFeeDayMax = 40;

    /// <summary>
    /// 老用户每天可展示的插屏次数
    /// </summary>
    public static int oldIntDayMax = 20;

    /// <summary>
    /// 新用户每天可展示的信息流次数
    /// </summary>
    public static int newFeeDayMax = 60;

    /// <summary>
    /// 新用户每天可展示的插屏次数
    /// </summary>
    public static int newIntDayMax = 30;

    /// <summary>
    /// 每天可展示的Banner次数
    /// </summary>
    public static int BannerDayMax = 50;

    /// <summary>
    /// 当前用户每天可展示的插屏次数
    /// </summary>
    public static int IntDayMax
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser ? oldIntDayMax : newIntDayMax;
        }
    }

    /// <summary>
    /// 当前用户每天可展示的信息流次数
    /// </summary>
    public static int FeeDayMax
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser ? oldFeeDayMax : newFeeDayMax;
        }
    }

    /// <summary>
    /// 穿山甲
    /// </summary>
    public static class Csj
    {
        /// <summary>
        /// 激励视频的代码位，服务器按 "_" 分隔下发
        /// </summary>
        public static List<string> Hui_RewardVideoPosIds = new List<string>() { "REWARD_VIDEO_POS_ID_1", "REWARD_VIDEO_POS_ID_2", "REWARD_VIDEO_POS_ID_3" };
    }
}
