using UnityEngine;

/// <summary>
/// 数值范围：Range() 在 [min, max] 内随机取值
/// </summary>
[System.Serializable]
public class ArticleScope
{
    public float min;
    public float max;

    public ArticleScope(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// 固定值
    /// </summary>
    public ArticleScope(float value) : this(value, value)
    {
    }

    public float Range()
    {
        return Random.Range(min, max);
    }
}
