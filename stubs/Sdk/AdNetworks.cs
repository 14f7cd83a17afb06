// Stand-ins for the rewarded-video SDKs the game calls directly: 穿山甲 (CsjAdManager), 快手
// (KsAdManager), Sigmob (SigMobAdManager), 优量汇 (YlhAdManager), Klevin (KlevinManager), and the
// eCPM bidding over them (EcpmRewardedManager). Nothing is shown: each show is logged and the
// reward reported to AdManager.GetReward on a later frame, as the SDKs' reward listeners do.
using System.Linq;
using UnityEngine;

public class CsjAdManager : UnityDoDesSingle<CsjAdManager>
{
    internal readonly RewardVideo video = new RewardVideo("穿山甲 激励视频", 0);

    /// <summary>安卓的当前 Activity</summary>
    public AndroidJavaObject GetActivity()
    {
        return Tool.GetActivity();
    }

    public bool ShowExpressRewardAd()
    {
        return video.ShowReward();
    }

    /// <summary>下载任务的激励视频：不用预加载，直接请求并播放</summary>
    public void DirectShowRewardVideoAd()
    {
        Debug.Log("[穿山甲 下载任务激励视频] 请求并展示广告");
        SdkCallbacks.Post(() =>
        {
            Debug.Log("激励视频播放完成，发放奖励");
            UnityDoDesSingle<AdManager>.Get.GetReward(0);
        });
    }
}

public class KsAdManager : UnityDoDesSingle<KsAdManager>
{
    internal readonly RewardVideo video = new RewardVideo("快手 激励视频", 3);

    public bool ShowReweadVideoAd()
    {
        return video.ShowReward();
    }
}

public class SigMobAdManager : UnityDoDesSingle<SigMobAdManager>
{
    internal readonly RewardVideo video = new RewardVideo("Sigmob 激励视频", 4);

    public bool ShowRewardVideoAd()
    {
        return video.ShowReward();
    }
}

public static class YlhAdManager
{
    internal static readonly RewardVideo video = new RewardVideo("优量汇 激励视频", 2);

    public static bool ShowReweadVideoAd()
    {
        return video.ShowReward();
    }
}

public static class KlevinManager
{
    internal static readonly RewardVideo video = new RewardVideo("Klevin 激励视频", 6);

    public static bool ShowRewardVideoAd()
    {
        return video.ShowReward();
    }
}

/// <summary>按 eCPM 竞价：各平台各自加载一条激励视频并报价，展示报价最高的一条</summary>
public class EcpmRewardedManager : UnityDoDesSingle<EcpmRewardedManager>
{
    static RewardVideo[] Platforms
    {
        get
        {
            return new[]
            {
                UnityDoDesSingle<CsjAdManager>.Get.video,
                UnityDoDesSingle<KsAdManager>.Get.video,
                UnityDoDesSingle<SigMobAdManager>.Get.video,
                YlhAdManager.video,
                KlevinManager.video,
            };
        }
    }

    public void InitAllPlatform()
    {
        Debug.Log("Ecpm--- 初始化全部平台");
        RefreshEcpm();
    }

    /// <summary>没有广告在手的平台重新加载、重新报价</summary>
    public void RefreshEcpm()
    {
        foreach (var platform in Platforms)
        {
            platform.Load();
        }
    }

    public bool ShowEcpmRewarded()
    {
        var best = Platforms.Where(p => p.Ready).OrderByDescending(p => p.Ecpm).FirstOrDefault();
        if (best == null)
        {
            return false;
        }
        Debug.Log($"Ecpm--- 展示报价最高的激励视频 ecpm:{best.Ecpm:0.00}");
        return best.ShowReward();
    }
}
