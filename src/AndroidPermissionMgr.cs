/*
 * Requests a fixed list of Android runtime permissions one at a time, then loads the next scene.
 * GetPermissionWithName either asks for a missing permission and hands off to CheckPermission, or
 * moves index forward and loads the scene after the last entry. CheckPermission calls back with
 * the same name, which now equals asked, so the chain moves on whether the permission was granted
 * or refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Android;

/// <summary>
/// 安卓权限管理 替换掉StartScene 场景
/// 这个挂在AndroidPermissionMgr（Empty）上
/// </summary>
public class AndroidPermissionMgr : MonoBehaviour
{
    /// <summary>
    /// Static, so each Init call appends four more entries to the same list.
    /// </summary>
    public static List<string> permissionList = new List<string>();
    private int index = 0;
    private string asked;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        permissionList.Add("android.permission.READ_PHONE_STATE");
        permissionList.Add("android.permission.READ_EXTERNAL_STORAGE");
        permissionList.Add("android.permission.WRITE_EXTERNAL_STORAGE");
        permissionList.Add("android.permission.ACCESS_FINE_LOCATION");
        StartCheckPermission(0.02f);
    }

    public void StartCheckPermission(float time)
    {
        if (permissionList.Count > 0)
        {
            GetPermissionWithName(permissionList[index], time);
        }
    }

    void GetPermissionWithName(string name, float delaytime)
    {
        // Example: if all four are already granted, the else branch recurses from index 0 to 3 and
        // loads the scene within Start.
        if (!Permission.HasUserAuthorizedPermission(name) && name != asked)
        {
            asked = name;
            Permission.RequestUserPermission(name);
            StartCoroutine(CheckPermission(name, delaytime));
        }
        else
        {
            if (index < permissionList.Count - 1)
            {
                index += 1;
                GetPermissionWithName(permissionList[index], delaytime);
            }
            else
            {
                //跳转场景
                SceneManager.LoadScene("lOAD");
            }
        }
    }
    IEnumerator CheckPermission(string name, float time)
    {
        yield return new WaitForSeconds(time);
        //等用户答完权限弹窗（回到前台），答过的不再请求
        while (!Application.isFocused) yield return null;
        GetPermissionWithName(name, time);
    }

}
