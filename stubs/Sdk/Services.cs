// Stand-ins for the small outside services: TalkingData analytics (TalkingDataGA: events are
// logged), the AnyThink device ids (AnyThinkAds.Api.ATSDKAPI: a device id set made once and kept in
// PlayerPrefs), and the anti-addiction check (AddictionPreventionSystem: the player passes).
using System;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string eventId)
    {
        Debug.Log("[TalkingData] 事件：" + eventId);
    }
}

public static class AddictionPreventionSystem
{
    public static void Check()
    {
        Debug.Log("[防沉迷] 已实名认证且已成年，检查通过");
    }
}

namespace AnyThinkAds.Api
{
    public static class ATSDKAPI
    {
        public static string IMEI => Kept("ATSDKAPI.IMEI", () => Digits(15));

        public static string OAID => Kept("ATSDKAPI.OAID", () => Guid.NewGuid().ToString());

        public static string ANDROID_ID => Kept("ATSDKAPI.ANDROID_ID", () => Guid.NewGuid().ToString("N").Substring(0, 16));

        static string Kept(string key, Func<string> make)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, make());
            }
            return PlayerPrefs.GetString(key);
        }

        static string Digits(int count)
        {
            var random = new System.Random();
            return string.Concat(Enumerable.Range(0, count).Select(i => random.Next(i == 0 ? 1 : 0, 10)));
        }
    }
}
