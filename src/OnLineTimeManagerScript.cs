/*
 * Keeps the claimed online-reward count in PlayerPrefs; reading it writes 0 first when the key is
 * missing, and WEBTimeManagerScript resets it on a new day.
 */
using UnityEngine;

public class OnLineTimeManagerScript : WEBTimeManagerScript
{

    public static int OnLineGetAwardCount
    {
        get
        {
            if (!PlayerPrefs.HasKey("OnLineGetAwardCount"))
            {
                PlayerPrefs.SetInt("OnLineGetAwardCount",0);
            }
            return PlayerPrefs.GetInt("OnLineGetAwardCount");
            
        }
        set
        {
            PlayerPrefs.SetInt("OnLineGetAwardCount", value);
            
        }
    }
}
