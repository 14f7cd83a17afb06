 /*
  * Asks the Android user for four permissions one at a time, then loads build scene 1. Each
  * request starts a coroutine that waits briefly and then until the app has focus again, and
  * re-enters the same check. Because the permission just asked is remembered in asked, the
  * re-entry moves on to the next one instead of asking again. A shared step counter caps the whole
  * walk at 20 steps, after which the scene loads regardless.
  */
 using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Android;

/// <summary>
/// 游戏第一次启动时先加载此类, 2021.6.12
/// </summary>
public class InitWebData : MonoBehaviour
{
    public static List<string> permissionList = new List<string>();
    int index;
    int num;
    string asked;
   
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("设备id" + Tool.GetAppDevice_id());
        Init();
    }

    public void Init()
    {
        permissionList.Add("android.permission.READ_PHONE_STATE");
        permissionList.Add(Permission.ExternalStorageRead);
        permissionList.Add(Permission.ExternalStorageWrite);
        permissionList.Add(Permission.FineLocation );
        StartCheckPermission(0.02f);
    }

    public void StartCheckPermission(float time)
    {
        if (permissionList.Count > 0)
        {
            GetPermissionWithName(permissionList[index], time);
        }

    }

    void GetPermissionWithName(string type, float time)
    {
        if (!Permission.HasUserAuthorizedPermission(type) && type != asked && num < 20)
        {
            asked = type;
            Permission.RequestUserPermission(type);
            StartCoroutine(Check(type,time));
            num++;
        }
        else
        {
            // A granted or just-asked permission lands here; the last one in the list, or reaching
            // the step cap, loads the scene.
            if (index < permissionList.Count - 1 && num<20)
            {
                index++;
                num++;
                GetPermissionWithName(permissionList[index], time);

            }
            else
            {
                SceneManager.LoadScene(1);

            }
        }
    }

    IEnumerator Check(string type, float time)
    {
        yield return new WaitForSeconds(time);
        //等用户答完权限弹窗（回到前台），答过的不再请求
        while (!Application.isFocused) yield return null;
        GetPermissionWithName(type, time);
    }

}
