/*
 * Shows the home-screen click button only when AdManager.adFeed is on, and each click schedules
 * ContinuousClickPanel to open after adupDelayTime. The shared static IsCanShow lets other code
 * cancel a pending opening by clearing it before the delay ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 首页的连点红包：服务器开了 adFeed 才显示。
/// 点一下，稍后弹出连点红包页面（信息流）；点满 adFeedNum 次弹出满额的样子。
/// 弹出前玩家打开了别的页面（IsCanShow 被置为 false）就不弹。
/// </summary>
public class ContinuousClickHB : MonoBehaviour
{
    /// <summary>
    /// 连点红包的物体（服务器配置 adFeed 时开关它）
    /// </summary>
    public static GameObject ins;

    /// <summary>
    /// 这次点击后能否弹出连点红包页面
    /// </summary>
    public static bool IsCanShow;

    private int clickNum;

    void Awake()
    {
        ins = gameObject;
        GetComponent<Button>().onClick.AddListener(Click);
        gameObject.SetActive(UnityDoDesSingle<AdManager>.Get.adFeed);
    }

    void Click()
    {
        clickNum++;
        UnityDoDesSingle<StatisticsManager>.Get.SendEvent(StatisticsConfig.EventId.ContinuousClicksRedNum);
        // Every adFeedNum-th click opens the full version and restarts the count; with adFeedNum
        // 3, clicks 3, 6 and 9 do.
        bool isMax = clickNum >= UnityDoDesSingle<AdManager>.Get.adFeedNum;
        if (isMax)
        {
            clickNum = 0;
        }
        IsCanShow = true;
        UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() =>
        {
            // Quick clicks share one flag, so only the first delay to expire opens the panel and
            // the later ones find the flag cleared.
            if (!IsCanShow)
            {
                return;
            }
            IsCanShow = false;
            UnityDoDesSingle<UIManager>.Get.OpenUI<ContinuousClickPanel>(isMax ? new ContinuousClickData() : null);
        }, UnityDoDesSingle<AdManager>.Get.adupDelayTime);
    }
}
