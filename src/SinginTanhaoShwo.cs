/*
 * Sets the alert mark each frame: on when a check-in is due and fewer than seven are claimed, and
 * also on when any online reward is reached but unclaimed.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public class SinginTanhaoShwo : MonoBehaviour
{
    public GameObject tanhao;

    // Update is called once per frame
    void Update()
    {
        if (SingManagerScript.SingInNumber == 0 || SingManagerScript.WeatherSinginDay())//这里判断是为了防止如果今天已经报到了  那么记录参考时间保存的是当前时间所以就不能签到领取奖励了
        {
            if (SingManagerScript.SingInNumber < 7)
            {
                tanhao.SetActive(true);
            }
            else
            {
                tanhao.SetActive(false);
            }
        }
        else
        {
            tanhao.SetActive(false);

        }

        //在线奖励
        for (int i = 3; i >=0; i--)
        {
            // Example: with 650 online seconds and one claim, ID 2 needs 600 and 2 > 1, so the
            // mark turns on.
            if (IDoRTime(i + 1) <= WEBTimeManagerScript.CurrentOnLineTime)
            {
                if ((i + 1) > OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    tanhao.SetActive(true);
                    break;
                }
            }
        }
    }
    public static int IDoRTime(int id)
    {
        switch (id)
        {
            case 1:
                return 120;
            case 2:
                return 600;
            case 3:
                return 1200;
            case 4:
                return 1800;
        }
        // IDs other than 1 to 4 get 0.
        return 0;
    }
}
