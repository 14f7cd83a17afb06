/*
 * Holds how many differences a level needs. On a hint, it finds the first spot under "area" that
 * is neither hinted nor found and calls its ButFunc, which counts that spot as found.
 */
using UnityEngine;
using UnityEngine.UI;public class FindDifferentLevel : MonoBehaviour
{
    public void Tooltip() {
        for (int i = 0; i < transform.Find("area").childCount; i++)
        {
            if(!transform.Find("area").GetChild(i).GetComponent<differentBut>().istooltip&&! transform.Find("area").GetChild(i).GetComponent<differentBut>().istrue)
            {
                transform.Find("area").GetChild(i).GetComponent<differentBut>().ButFunc();
                return;
            }
        }
    }
    public int WinNum = 2;
}
