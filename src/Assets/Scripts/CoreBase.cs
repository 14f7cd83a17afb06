using UnityEngine;

/// <summary>
/// 游戏核心玩法的基类（找不同 FindDifferentCoreCtr、连连看 PlayCore），GameManager 在开始时找到它并 Init
/// </summary>
public abstract class CoreBase : MonoBehaviour
{
    /// <summary>
    /// 子类重写时先调 base.Awake()
    /// </summary>
    protected virtual void Awake()
    {
    }

    /// <summary>
    /// 初始化玩法（只调一次），并开始第一局
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 按当前关卡开始一局
    /// </summary>
    public abstract void StartPlay();

    /// <summary>
    /// 进入下一关
    /// </summary>
    public abstract void NextLevel();
}
