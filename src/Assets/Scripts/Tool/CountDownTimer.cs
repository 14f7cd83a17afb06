using UnityEngine;

/// <summary>
/// 倒计时器：按 Time.time 计时，可暂停、继续、重置
/// </summary>
public class CountDownTimer
{
    /// <summary>
    /// 总时长（秒）
    /// </summary>
    private readonly float duration;
    /// <summary>
    /// 到时后是否自动从头再计
    /// </summary>
    private readonly bool isAutoCycle;
    private bool isPause;
    /// <summary>
    /// 计时开始的时刻
    /// </summary>
    private float startTime;
    /// <summary>
    /// 暂停时已经走过的时间
    /// </summary>
    private float pauseElapsed;

    /// <param name="duration">总时长（秒）</param>
    /// <param name="isAutoCycle">到时后是否自动重新计时</param>
    /// <param name="isStart">是否立即开始（否则暂停在起点，等 Continue）</param>
    public CountDownTimer(float duration, bool isAutoCycle = false, bool isStart = true)
    {
        this.duration = duration;
        this.isAutoCycle = isAutoCycle;
        startTime = Time.time;
        pauseElapsed = 0;
        isPause = !isStart;
    }

    /// <summary>
    /// 已走过的时间
    /// </summary>
    private float Elapsed
    {
        get
        {
            float elapsed = isPause ? pauseElapsed : Time.time - startTime;
            if (isAutoCycle)
            {
                elapsed %= duration;
            }
            return Mathf.Min(elapsed, duration);
        }
    }

    /// <summary>
    /// 进度 0~1，到时为 1
    /// </summary>
    public float GetPercent()
    {
        return Elapsed / duration;
    }

    /// <summary>
    /// 剩余时间（秒）
    /// </summary>
    public float GetTime()
    {
        return duration - Elapsed;
    }

    public void Pause()
    {
        if (!isPause)
        {
            pauseElapsed = Time.time - startTime;
            isPause = true;
        }
    }

    public void Continue()
    {
        if (isPause)
        {
            startTime = Time.time - pauseElapsed;
            isPause = false;
        }
    }

    /// <summary>
    /// 从头计时（暂停中则仍暂停在起点）
    /// </summary>
    public void Reset()
    {
        startTime = Time.time;
        pauseElapsed = 0;
    }
}
