/*
 * Drives the lucky wheel. RefreshAward, called when the wheel opens, restores the daily spins on a
 * new day and rolls a fresh coin amount for each slot. The start button spends one spin after a
 * rewarded ad and starts a coroutine that eases the wheel onto a random slot, then opens
 * AwardPanel with that slot's amount and reports one "turntable" task step. The static isRunning
 * flag blocks a second spin and, through Close, closing the wheel mid-turn.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大转盘：每天有抽奖次数（首页红点看 "LuckyDrow"），看激励视频转一次，转到哪格得哪格的红包币
/// </summary>
public class LuckyTruntableControllerScript : MonoBehaviour
{
    /// <summary>
    /// The remaining spins are stored under this key, so they survive restarts until RefreshAward
    /// sees a new day.
    /// </summary>
    private const string DrowKey = "LuckyDrow";
    private const string DrowDayKey = "LuckyDrowDay";
    /// <summary>
    /// 每天的抽奖次数（首页红点读 "LuckyDrow" 时的默认值）
    /// </summary>
    private const int EveryDayDrowNum = 10;

    /// <summary>
    /// 转盘
    /// </summary>
    public Transform turntable;
    public Button start_button;
    /// <summary>
    /// 每一格的奖励文本，顺时针排列，第0格在指针下
    /// </summary>
    public Text[] award_texts;
    public Text residue_text;
    /// <summary>
    /// 转动时长（秒）
    /// </summary>
    public float runTime = 3f;
    /// <summary>
    /// 转动圈数
    /// </summary>
    public int runCircle = 5;

    private int[] awards;

    /// <summary>
    /// 转盘是否在转
    /// </summary>
    private static bool isRunning;

    private int DrowNum
    {
        get
        {
            // With nothing saved, a fresh install starts with EveryDayDrowNum spins.
            return PlayerPrefs.GetInt(DrowKey, EveryDayDrowNum);
        }
        set
        {
            PlayerPrefs.SetInt(DrowKey, value);
        }
    }

    void Awake()
    {
        start_button.onClick.AddListener(StartDrow);
    }

    void OnDisable()
    {
        //转盘页面被关掉时转动的协程也停了
        isRunning = false;
    }

    /// <summary>
    /// 转盘停着时才能关闭或重新打开
    /// </summary>
    public static bool Close()
    {
        return !isRunning;
    }

    /// <summary>
    /// 打开转盘时刷新：隔天恢复抽奖次数，重新随机每格奖励
    /// </summary>
    public void RefreshAward()
    {
        // The local date as a string; if it differs from the saved one, or none is saved, spins go
        // back to 10.
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(DrowDayKey, "") != today)
        {
            PlayerPrefs.SetString(DrowDayKey, today);
            DrowNum = EveryDayDrowNum;
        }
        awards = new int[award_texts.Length];
        for (int i = 0; i < awards.Length; i++)
        {
            // Each slot's value is HBMoneyMinAward.Range() truncated toward zero by the int cast.
            awards[i] = (int)GameManager.HBMoneyMinAward.Range();
            award_texts[i].text = awards[i].ToString();
        }
        residue_text.text = $"今日剩余{DrowNum}次";
    }

    void StartDrow()
    {
        // A click during a spin is ignored.
        if (isRunning)
        {
            return;
        }
        if (DrowNum <= 0)
        {
            Tooltip.ShowTooltip("今日抽奖次数已用完");
            return;
        }
        // Records LuckyDrawVideo as the source of the coming rewarded ad.
        UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.LuckyDrawVideo);
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
        {
            // The spin is spent inside the callback given to ShowRewardAd, not before the ad is
            // shown.
            DrowNum -= 1;
            residue_text.text = $"今日剩余{DrowNum}次";
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Length-1.
            StartCoroutine(Run(UnityEngine.Random.Range(0, awards.Length)));
        });
    }

    IEnumerator Run(int index)
    {
        isRunning = true;
        float slotAngle = 360f / awards.Length;
        // With 8 slots and runCircle 5, slot 3 gives 5*360 + 3*45 = 1935 degrees.
        float targetAngle = runCircle * 360f + index * slotAngle;
        float time = 0;
        while (time < runTime)
        {
            time += Time.deltaTime;
            // Clamping makes the last frame land exactly on targetAngle even if time overshoots
            // runTime.
            float t = Mathf.Clamp01(time / runTime);
            //先快后慢
            float angle = targetAngle * (1 - (1 - t) * (1 - t));
            turntable.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            yield return null;
        }
        // Cleared before the award panel opens, so Close already reports the wheel as idle.
        isRunning = false;
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
        {
            hbMoney = awards[index],
            getEnmu = GetEnmu.Common
        });
        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs { sign = "turntable", amount = 1 });
    }
}
