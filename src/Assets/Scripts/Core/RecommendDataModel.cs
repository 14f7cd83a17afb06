/*
 * Holds the server's recommendation reply: status, message and a list of games, each with name,
 * icon and url.
 */
using System.Collections.Generic;

/// <summary>
/// 推荐位数据：服务器返回的整条消息
/// </summary>
public class RecommendDataModel
{
    public int status;
    public string message;
    public List<RecommendItem> data;

    /// <summary> 一个推荐的游戏 </summary>
    public class RecommendItem
    {
        public string name;
        public string icon;
        public string url;
    }
}
