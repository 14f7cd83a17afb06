/*
 * A forced-update panel: Init binds its one button to ask the Android activity to download the new
 * package, and each Open writes the running version into the notice.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 强制更新界面：当前版本在需要更新的版本里时打开，不能关闭，只能去下载新版本
/// </summary>
public class UpdatePanel : BaseUI
{
    public Text des_text;
    public Button update_but;

    public override string UIPrefabName
    {
        get
        {
            return "UpdatePanel";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "强制更新界面";
        }
    }

    public override void Init()
    {
        base.Init();
        update_but.onClick.AddListener(() =>
        {
            //安卓端下载安装包并安装
            Debug.Log("下载新版本：" + CoerceUpdate.DownLoadApkUrl);
            // Passes the URL kept in CoerceUpdate, so that value must be set before the button is
            // pressed.
            Tool.GetActivity().Call("DownLoadApk", CoerceUpdate.DownLoadApkUrl);
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        des_text.text = $"当前版本{Application.version}已停止使用，请下载新版本后继续游戏";
    }
}
