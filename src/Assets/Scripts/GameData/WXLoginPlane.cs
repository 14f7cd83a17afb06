/*
 * A login panel whose one button, bound once in Init, sets GameManager.IsOpenSing for the coming
 * return from WeChat and then starts the login through WXLoginManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信登录界面：没有登录过（没有 Token）时打开，点按钮拉起微信授权，
/// 微信把授权 code 交给 GameManager.GetCode，登录成功后由 GameManager 关掉本界面
/// </summary>
public class WXLoginPlane : BaseUI
{
    public Button login_but;

    public override string UIPrefabName
    {
        get
        {
            return "WXLoginPlane";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "微信登录界面";
        }
    }

    public override void Init()
    {
        base.Init();
        login_but.onClick.AddListener(() =>
        {
            //拉起微信，回来时不弹开屏
            GameManager.IsOpenSing = true;
            WXLoginManager.Instance.Login();
        });
    }
}
