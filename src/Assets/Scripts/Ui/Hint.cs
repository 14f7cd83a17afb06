using UnityEngine;

/// <summary>
/// 提现页面上的提示框
/// </summary>
public class Hint : MonoBehaviour
{
}
