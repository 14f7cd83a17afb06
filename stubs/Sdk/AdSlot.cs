// Shared part of the ad network stand-ins (TopOn, 穿山甲, 快手, Sigmob, 优量汇, Klevin): an ad slot
// that loads (ready on the next frame), shows nothing but a log line, is used up by showing, and
// reports the ad's end on a later frame through the game's own callbacks, as the SDKs' listeners
// do once the ad is closed. SdkCallbacks is the SDKs' hop back to Unity's main thread.
using System;
using System.Collections;
using UnityEngine;

/// <summary>一个广告位：加载后下一帧就绪，展示即用掉，广告结束在之后的一帧回调</summary>
internal class AdSlot
{
    readonly string name;
    //加载和填充都记在 SDK 的回调对象上：游戏世界重来（对象销毁）时一并作废
    SdkCallbacks loading;
    SdkCallbacks loaded;

    public bool Ready => loaded != null;

    /// <summary>本次填充的报价（元/千次），每次加载时由竞价给出</summary>
    public float Ecpm { get; private set; }

    public AdSlot(string name)
    {
        this.name = name;
    }

    public void Load(Action onLoaded = null)
    {
        if (Ready || loading != null)
        {
            return;
        }
        loading = SdkCallbacks.Post(() =>
        {
            loaded = loading;
            loading = null;
            Ecpm = UnityEngine.Random.Range(5f, 60f);
            onLoaded?.Invoke();
            Debug.Log($"[{name}] 广告加载成功 ecpm:{Ecpm:0.00}");
        });
    }

    /// <summary>展示；onEnd 为广告关闭时 SDK 的回调（没有则广告一直挂着，直到游戏移除）</summary>
    public bool Show(Action onEnd)
    {
        if (!Ready)
        {
            Debug.Log($"[{name}] 广告未加载，展示失败");
            return false;
        }
        loaded = null;
        Debug.Log($"[{name}] 展示广告");
        if (onEnd != null)
        {
            SdkCallbacks.Post(() =>
            {
                Debug.Log($"[{name}] 广告关闭");
                onEnd();
            });
        }
        return true;
    }
}

/// <summary>激励视频广告位：看完后通知 AdManager.GetReward(平台)，并自动加载下一条</summary>
internal class RewardVideo : AdSlot
{
    readonly int adId;

    /// <param name="adId">AdManager 的平台编号（Number.AdId）</param>
    public RewardVideo(string name, int adId) : base(name)
    {
        this.adId = adId;
    }

    public bool ShowReward()
    {
        return Show(() =>
        {
            Debug.Log("激励视频播放完成，发放奖励");
            UnityDoDesSingle<AdManager>.Get.GetReward(adId);
            Load();
        });
    }
}

/// <summary>SDK 回调回到主线程：放到下一帧执行</summary>
internal class SdkCallbacks : MonoBehaviour
{
    static SdkCallbacks instance;

    /// <summary>下一帧执行 action；返回执行它的回调对象</summary>
    public static SdkCallbacks Post(Action action)
    {
        if (instance == null)
        {
            var go = new GameObject("[SdkCallbacks]");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SdkCallbacks>();
        }
        instance.StartCoroutine(NextFrame(action));
        return instance;
    }

    static IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }
}
