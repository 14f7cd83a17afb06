/*
 * Maps keys to interface text from a JSON object under Resources, parsed on the first lookup and
 * kept afterwards.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 界面文字：按键取文本，文本在 Resources/Language/zh-CN.json（键 → 文本，文本里的 {0} 由调用处填）
/// </summary>
public class LanguageManager : UnityDoDesSingle<LanguageManager>
{
    private const string TextPath = "Language/zh-CN";

    private Dictionary<string, string> texts;

    private Dictionary<string, string> Texts
    {
        get
        {
            if (texts == null)
            {
                texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>(TextPath).text);
            }
            return texts;
        }
    }

    public string GetTextValue(string key)
    {
        // A key missing from the file throws KeyNotFoundException from the dictionary.
        return Texts[key];
    }

    /// <summary>
    /// 按数量取文本（单复数）。中文不分单复数，任何数量都是同一条文本
    /// </summary>
    public string GetTextValue(string key, int count)
    {
        return GetTextValue(key);
    }
}
