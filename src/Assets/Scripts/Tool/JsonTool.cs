using System.IO;
using UnityEngine;

/// <summary>
/// 数据存档：每个模型存成存档目录下的一个 json 文件（默认文件名为类型名），
/// 用 Unity 的 JsonUtility 序列化：只存字段，不存属性和 [NonSerialized] 字段
/// </summary>
public static class JsonTool
{
    private static string GetPath<T>(string fileName)
    {
        return Path.Combine(FileTool.PersistentDataPathFolder, (fileName ?? typeof(T).Name) + ".json");
    }

    /// <summary>
    /// 保存模型
    /// </summary>
    public static void Save<T>(T data, string fileName = null)
    {
        string path = GetPath<T>(fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// 读取模型，没有存档时返回新模型
    /// </summary>
    public static T Read<T>(string fileName = null) where T : new()
    {
        string path = GetPath<T>(fileName);
        if (!File.Exists(path))
        {
            return new T();
        }
        return JsonUtility.FromJson<T>(FileTool.ReadDatas(path));
    }
}
