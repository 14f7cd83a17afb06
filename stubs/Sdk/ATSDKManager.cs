// Stand-in for the TopOn (AnyThink) ad aggregation SDK as the game drives it (ATSDKManager): its
// full-screen video, interstitial, native (信息流), banner and rewarded-video scenes. Nothing is
// shown; each show is logged and its end reported to AdManager on a later frame; TopOn loads the
// next ad by itself after each one.
using System;
using UnityEngine;

public class ATSDKManager : UnityDoDesSingle<ATSDKManager>
{
    /// <summary>快手信息流出现后延迟多少秒才可点击（游戏配置 KuaishouDel）</summary>
    public static int KuaishouDel = 3;

    public FullScene fullScene = new FullScene();
    public Interstitial interstitial = new Interstitial();
    public NativeScene nativeScenes = new NativeScene();
    public BannerScene BannerScenes = new BannerScene();
    public VideoScene vidoeScenes = new VideoScene();

    readonly RewardVideo rewardVideo = new RewardVideo("TopOn 激励视频", 7);
    bool isInit;

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        Debug.Log("TopOn SDK 初始化");
        fullScene.slot.Load();
        interstitial.slot.Load();
        nativeScenes.Load();
        BannerScenes.slot.Load();
        vidoeScenes.slot.Load();
        rewardVideo.Load();
    }

    public bool ShowRewardVideoAd()
    {
        return rewardVideo.ShowReward();
    }

    /// <summary>全屏视频</summary>
    public class FullScene
    {
        internal readonly AdSlot slot = new AdSlot("TopOn 全屏视频");

        public bool showFullSceneAd()
        {
            return slot.Show(() =>
            {
                UnityDoDesSingle<AdManager>.Get.CloseFullScreenAdFunc();
                slot.Load();
            });
        }
    }

    /// <summary>插屏</summary>
    public class Interstitial
    {
        internal readonly AdSlot slot = new AdSlot("TopOn 插屏");

        public bool isReady()
        {
            return slot.Ready;
        }

        public void showInterstitialAd()
        {
            slot.Show(() =>
            {
                UnityDoDesSingle<AdManager>.Get.CloseInterstitialAdFunc();
                slot.Load();
            });
        }
    }

    /// <summary>信息流：每条来自聚合里的某个平台</summary>
    public class NativeScene
    {
        readonly AdSlot slot = new AdSlot("TopOn 信息流");
        AdPlatform platform = AdPlatform.Null;
        bool showing;

        internal void Load()
        {
            slot.Load(() =>
            {
                var platforms = (AdPlatform[])Enum.GetValues(typeof(AdPlatform));
                do
                {
                    platform = platforms[UnityEngine.Random.Range(0, platforms.Length)];
                } while (platform == AdPlatform.Null);
            });
        }

        /// <summary>当前已加载、下次要展示的信息流的平台</summary>
        public AdPlatform get()
        {
            return slot.Ready ? platform : AdPlatform.Null;
        }

        public bool showNative(out AdPlatform adPlatform, int showEnum)
        {
            adPlatform = get();
            if (!slot.Show(null))
            {
                return false;
            }
            Debug.Log($"信息流展示在位置{showEnum}，平台{adPlatform}");
            showing = true;
            Load();
            return true;
        }

        public void cleanView()
        {
            if (showing)
            {
                Debug.Log("移除信息流");
            }
            showing = false;
        }
    }

    /// <summary>横幅</summary>
    public class BannerScene
    {
        internal readonly AdSlot slot = new AdSlot("TopOn Banner");

        public bool adReady()
        {
            return slot.Ready;
        }

        public void showBannerAd(int showEnum)
        {
            if (slot.Show(null))
            {
                Debug.Log($"Banner 展示在位置{showEnum}");
                slot.Load();
            }
        }

        public void removeBannerAd()
        {
            Debug.Log("移除 Banner");
        }
    }

    /// <summary>穿山甲服务端回调的激励视频（看完由穿山甲回调服务器计数）</summary>
    public class VideoScene
    {
        internal readonly RewardVideo slot = new RewardVideo("TopOn 穿山甲回调激励视频", 0);

        public bool showCall_backVideo()
        {
            return slot.ShowReward();
        }
    }
}
