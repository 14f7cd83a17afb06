using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到界面里的一档在线奖励（预制体 UI/SingInUI/GetOnLineAward）：在线满 OnlineTimeLenght 秒可领第 ID 档
/// </summary>
public class IDOnLineAwardScript : MonoBehaviour
{
    /// <summary>
    /// 第几档，1 到 4（创建后由 OnLineGetButScript 设置）
    /// </summary>
    public int ID { get; set; }

    public Text award_text, time_text;
    /// <summary>
    /// 已领取的标记
    /// </summary>
    public GameObject accomplish;

    /// <summary>
    /// 领取这一档需要的在线时长（秒），和签到界面的“!”用同一张表
    /// </summary>
    public int OnlineTimeLenght
    {
        get { return SinginTanhaoShwo.IDoRTime(ID); }
    }

    void Start()
    {
        award_text.text = GameManager.OnlineRewards[ID - 1].ToString();
        time_text.text = string.Format("{0}分钟", OnlineTimeLenght / 60);
        accomplish.SetActive(ID <= OnLineTimeManagerScript.OnLineGetAwardCount);
    }
}
