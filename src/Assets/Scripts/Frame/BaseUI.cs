using UnityEngine;

/// <summary>
/// 打开界面时传入的数据
/// </summary>
public class BaseUIData
{
}

/// <summary>
/// 界面数据（面板上的序列化字段类型）
/// </summary>
[System.Serializable]
public class UIPanelData
{
}

/// <summary>
/// 界面层级：按顺序排列，后面的层显示在前面的层之上
/// </summary>
public enum UILevel
{
    Bottom,
    Middle,
}

/// <summary>
/// 所有界面的基类，由 UIManager 加载：第一次打开时 Init，之后每次打开 Open
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Resources/UI 下的预制体名字
    /// </summary>
    public abstract string UIPrefabName { get; }

    /// <summary>
    /// 界面描述
    /// </summary>
    public abstract string UIDescribe { get; }

    /// <summary>
    /// 界面所在层级
    /// </summary>
    public virtual UILevel UILevel
    {
        get
        {
            return global::UILevel.Bottom;
        }
    }

    /// <summary>
    /// 第一次加载时调用一次，子类在这里绑定按钮
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 每次打开时调用：显示界面并刷新
    /// </summary>
    public virtual void Open(BaseUIData data = null)
    {
        gameObject.SetActive(true);
        Refresh();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新界面显示，子类重写
    /// </summary>
    public virtual void Refresh()
    {
    }
}
