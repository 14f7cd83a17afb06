/*
 * Appends one tab-separated line per call (local time, gold, type, source) to GlodStatistics.txt
 * under persistentDataPath; AppendAllText creates the file on the first write.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 金币流水：每次发金币记一行（时间、当时的金币数、类别、来源），追加到本地的统计文件
/// </summary>
public static class SqlSaveManager
{
    private const string FileName = "GlodStatistics.txt";

    public static void SaveGlodStatistics(int gold, MoneyStatistics type, MoneyStatistics source)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, FileName),
            $"{DateTime.Now:yyyy/MM/dd HH:mm:ss}\t{gold}\t{type}\t{source}\n");
    }
}
