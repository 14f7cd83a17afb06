/*
 * Holds one flag from the Android side: GetCanOpenDownLoadTask calls the activity's IsLimitArea
 * and stores its negation, and until that call the flag stays false.
 */
using UnityEngine;

/// <summary>
/// 定位：所在地区能否开下载任务和提拉（AdManager.adUp）
/// </summary>
public class LocationTool : UnityDoDesSingle<LocationTool>
{
    /// <summary>
    /// 当前地区能否开下载任务
    /// </summary>
    public bool IsCanOpenDownLoadTask { get; private set; }

    /// <summary>
    /// 向安卓层查询定位，限制地区内不开下载任务
    /// </summary>
    public void GetCanOpenDownLoadTask()
    {
        IsCanOpenDownLoadTask = !Tool.GetActivity().Call<bool>("IsLimitArea");
        Debug.Log("当前地区能否开下载任务--" + IsCanOpenDownLoadTask);
    }
}
