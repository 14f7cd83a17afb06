// Stand-in for the WeChat sign-in SDK bridge (WXLoginManager): Login() "opens WeChat", the player
// agrees, and on a later frame the auth code is handed to GameManager.GetCode, as the SDK's message
// to Unity does. The code names this device's WeChat account (made once, kept in PlayerPrefs) and a
// one-time part; the stand-in server signs that account in. The account's nickname and avatar
// (WxNckName, WxIcon) come back from the server's login answer, and WXLoginAction is called then.
using System;
using UnityEngine;

public class WXLoginManager : UnityDoDesSingle<WXLoginManager>
{
    public static string WxNckName;
    public static Texture WxIcon;

    /// <summary>登录完成、拿到昵称和头像后调用</summary>
    public Action WXLoginAction;

    bool listening;

    public static WXLoginManager Instance
    {
        get
        {
            var manager = Get;
            manager.Listen();
            return manager;
        }
    }

    /// <summary>本机登录的微信账号</summary>
    static string OpenId
    {
        get
        {
            if (!PlayerPrefs.HasKey("WXLoginManager.OpenId"))
            {
                PlayerPrefs.SetString("WXLoginManager.OpenId", Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString("WXLoginManager.OpenId");
        }
    }

    /// <summary>拉起微信授权登录</summary>
    public void Login()
    {
        Debug.Log("拉起微信授权登录");
        string code = OpenId + "." + Guid.NewGuid().ToString("N").Substring(0, 8);
        SdkCallbacks.Post(() =>
        {
            Debug.Log("微信授权成功");
            GameManager.Ins.GetCode(code);
        });
    }

    void Listen()
    {
        if (listening)
        {
            return;
        }
        listening = true;
        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (name, icon) =>
        {
            WxNckName = name;
            WxIcon = icon;
            WXLoginAction?.Invoke();
        };
        //已登录过：微信还记得这个账号
        var model = UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
        if (!string.IsNullOrEmpty(model.Token) && !string.IsNullOrEmpty(model.WxIconUrl))
        {
            WxNckName = model.WxName;
            UnityDoDesSingle<HttpTool>.Get.WXGetIcon(model.WxIconUrl, t => WxIcon = t);
        }
    }
}
