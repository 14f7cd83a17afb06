using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// 数据存档：每个模型存成存档目录下的一个 json 文件（默认文件名为类型名），
/// 和 Unity 的序列化一样只存字段，不存属性和 [NonSerialized] 字段
/// </summary>
public static class JsonTool
{
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldsResolver(),
        //读档时替换掉字段初值里的列表，而不是往里追加
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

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
        File.WriteAllText(path, JsonConvert.SerializeObject(data, settings));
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
        return JsonConvert.DeserializeObject<T>(FileTool.ReadDatas(path), settings);
    }

    private class FieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return base.GetSerializableMembers(objectType).Where(m => m is FieldInfo).ToList();
        }
    }
}
