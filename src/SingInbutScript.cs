/*
 * Wires the daily check-in claim button: Start enables it only when a claim is due, and a click
 * opens the reward panel. The panel's claim callback counts the check-in, locks the button and
 * rebuilds the day buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class SingInbutScript : MonoBehaviour
{
    Button getSinginAward;
    int singinNumber;
    public CreatSingInScript creatSingInScript;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find needs this exact active hierarchy path; it returns null otherwise, and
        // GetComponent then throws.
        getSinginAward = GameObject.Find("SinginCanvas(Clone)/SinginBGImage/GetSingINAwardBUT").GetComponent<Button>();

        getSinginAward.onClick.AddListener(SinginButton);

        singinNumber = SingManagerScript.SingInNumber;
        // The == 0 test short-circuits, so WeatherSinginDay, which needs LastSingInTime to be set,
        // runs only after a first claim.
        if (singinNumber==0|| SingManagerScript.WeatherSinginDay())
        {
            if (SingManagerScript.SingInNumber<7)
            {
                transform.Find("Image").gameObject.SetActive(false);
                return;
            }
        }
        getSinginAward.enabled = false;

    }


    void SinginButton()
    {
        // Stored on click, before the panel's claim callback runs.
        SingManagerScript.LastSingInTime = WEBTimeManagerScript.CurrentTime;
        Debug.Log("领取");
        Debug.Log(singinNumber.ToString()+"-=------------"+ GameManager.SingInAward[singinNumber].ToString());
        // The amount index is zero-based: with no claims it is SingInAward[0], the day-one amount.
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
        {
            getEnmu = GetEnmu.Common,
            hbMoney = GameManager.SingInAward[SingManagerScript.SingInNumber],
            AdCommonFront = () =>
            {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.DailyCheckinVideo);
            },
            GetAction = (hb) =>
            {
                SingManagerScript.SingInNumber ++;
                
                transform.Find("Image").gameObject.SetActive(true);
                getSinginAward.enabled = false;
                creatSingInScript.CreatSinginNum();
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
                {
                    hbMoney = hb,
                    getEnmu = GetEnmu.Confirm,
                    GetAction = (a) => { },
                    isOpenTian = false
                });
            },
        });
    }
}
