using System.Collections.Generic;

/// <summary>
/// 激励视频轮换的存档（JsonTool 存取）
/// </summary>
public class AdModel
{
    /// <summary>
    /// 当前轮到的平台在优先级表里的下标
    /// </summary>
    public int currPriority;

    /// <summary>
    /// 当前平台每次看完广告的时间
    /// </summary>
    public List<string> adTime = new List<string>();
}
