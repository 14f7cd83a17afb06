using System.IO;
using UnityEngine;

/// <summary>
/// 文件读写
/// </summary>
public static class FileTool
{
    /// <summary>
    /// 存档目录
    /// </summary>
    public static string PersistentDataPathFolder
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// 读出文件全部文字
    /// </summary>
    public static string ReadDatas(string path)
    {
        return File.ReadAllText(path);
    }
}
