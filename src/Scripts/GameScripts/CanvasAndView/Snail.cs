using UnityEngine;

/// <summary>
/// 提现页面上的蜗牛
/// </summary>
public class Snail : MonoBehaviour
{
}
