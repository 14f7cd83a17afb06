using UnityEngine;

/// <summary>
/// 首页的升级菜单
/// </summary>
public class UpgradeMenu : MonoBehaviour
{
}
