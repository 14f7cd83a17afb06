/*
 * Styles one check-in day button from the stored check-in count. Start caches
 * SingManagerScript.SingInNumber. SinginShow then highlights the next day to claim, sets the day
 * label and award text, and shows the done mark on days already claimed. On a new day with seven
 * or more claims, it also writes a new value back to SingInNumber. CreatSingInScript assigns the
 * ID right after Instantiate, before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
public class SIngIDSetScript : MonoBehaviour
{
    public int ID { get; set; }
    public Text  showDayNum;
    public Text  award;
    int maxSinginDay=7;
    public Sprite yellowBG;
    public Sprite greenBG;
    public Sprite sevenGreenBG;
    Image huiGetSinginButton;
    Transform accomplishASingIn;
    /// <summary>
    /// Private and never assigned, so it stays false and SinginShow takes its !singin branch.
    /// </summary>
    bool weatherRepetition;
    int singinNumber;

    private void Start()
    {
        // Read once; a later change to SingInNumber shows only after the buttons are rebuilt.
        singinNumber = SingManagerScript.SingInNumber;
        accomplishASingIn = transform.Find("RedBackground/AccomplishSinginImage");
      
        SinginShow(weatherRepetition, maxSinginDay);
    }


    void SinginShow(bool singin, int daynum)
    {
        //未曾领取的情况下
        if (singinNumber == 0)
        {
            // With nothing claimed, only ID 1 is highlighted, and WeatherSinginDay is skipped,
            // which matters because it needs a stored last check-in time.
            if (ID == (singinNumber + 1))
            {
                GetComponent<Image>().sprite = greenBG;
            }
        }
        else
        {
            //是否在一天进行签到  
            if (SingManagerScript.WeatherSinginDay())
            {
                //这个判断成立是从第一天进行签到
                if (singinNumber >= daynum)
                {
                    // Example: seven claims on a new day store 8, so after a rebuild no button ID
                    // equals singinNumber + 1 and the claim button's < 7 test fails.
                    if (!singin)
                    {
                        SingManagerScript.SingInNumber = daynum + 1;
                    }
                    else
                    {
                        SingManagerScript.SingInNumber = 0;
                    }
                }
                // Uses the cached count, not the value just written; with 3 claims on a new day ID
                // 4 turns green, and ID 7 uses its own sprite.
                if (ID == (singinNumber + 1))
                {
                    if (ID == 7)
                    {
                        GetComponent<Image>().sprite = sevenGreenBG;
                    }
                    else
                    {
                        GetComponent<Image>().sprite = greenBG;
                    }
                }
              
            }
        }

        // Every case indexes SingInAward by ID - 1 and shows the done mark when ID <=
        // singinNumber; with 3 claims, days 1 to 3 are marked. An ID outside 1 to 7 leaves the
        // texts unchanged.
        switch (ID)
        {
            case 1:
                
                showDayNum.text = "第一天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 2:
                showDayNum.text = "第二天";
                award.text = GameManager.SingInAward[ID-1].ToString();
                
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 3:
                showDayNum.text = "第三天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 4:
                showDayNum.text = "第四天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 5:
                showDayNum.text = "第五天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 6:
                showDayNum.text = "第六天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 7:
                showDayNum.text = "第七天";
                award.text = GameManager.SingInAward[ID - 1].ToString();
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
        }
    }
}
