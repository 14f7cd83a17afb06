using UnityEngine;
using UnityEngine.UI;
public class OnLinePackgeScript : MonoBehaviour
{
    //UI在线时长  用于计算多少分钟后领取
    int  maxOnLineTiem;
    Image progress_Image;
    
    // Start is called before the first frame update
    void Start()
    {
        // 1800 seconds matches the last online tier and the cap in SaveOnLineTime.
        maxOnLineTiem = 1800;
        progress_Image = transform.Find("OnLineTimeProgresssBGImage/Progress").GetComponent<Image>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // While online time is 0 the fill is left as it is.
        if (WEBTimeManagerScript.CurrentOnLineTime!=0)
        {
            // Clamped to 0..1800 and then scaled: 900 s gives 0.5, and anything above 1800 gives
            // 1.
            float f= 1.0f / maxOnLineTiem * Mathf.Clamp(WEBTimeManagerScript.CurrentOnLineTime, 0, maxOnLineTiem);
            Debug.Log(f);
            if (f>1)
            {
                f = 1;
            }
            progress_Image.fillAmount = f;
        }
    }


}
