/*
 * Builds the seven check-in day buttons under this transform, destroying any set made by an
 * earlier call first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatSingInScript : MonoBehaviour
{
    public GameObject SingIn;
    public GameObject SingInSeven;

    int count = 0;
    List<GameObject> singin_ListArr;
    // Start is called before the first frame update
    void Start()
    {
        CreatSinginNum();
    }

    /// <summary>
    /// 创建签到按钮 并且排列
    /// </summary>
    public void CreatSinginNum()
    {
        if (singin_ListArr == null)
        {
            singin_ListArr = new List<GameObject>();
        }
        else
        {
            for (int i = 0; i < singin_ListArr.Count; i++)
            {
                Destroy(singin_ListArr[i]);
            }
            singin_ListArr.Clear();
        }
        // Two rows of three, IDs 1 to 6, at x = 76, 376, 676 and y = -76, -276; for example j = 1,
        // i = 2 gives ID 6 at (676, -276).
        for (int j = 0; j < 2; j++)
        {
           
            for (int i = 0; i < 3; i++)
            {
                count++;
                GameObject dayButton = Instantiate(SingIn,transform);
                dayButton.transform.localPosition = new Vector3(76 + i * 300, -76-j*200,0);
                dayButton.GetComponent<SIngIDSetScript>().ID = count;
                singin_ListArr.Add(dayButton);
                // Reached only on the sixth button, which adds the day-seven button below the grid
                // and resets count so the next rebuild numbers from 1 again.
                if (count >= 6)
                {
                    GameObject sevenDayButton = Instantiate(SingInSeven, transform);
                    sevenDayButton.transform.localPosition = new Vector3(375, -480, 0);
                    singin_ListArr.Add(sevenDayButton);
                    sevenDayButton.transform.GetComponent<SIngIDSetScript>().ID = 7;
                    count = 0;
                }
            }
        }
    }
}
