/*
 * Drives the online-reward panel: it builds four reward entries, enables the claim button only
 * while some entry is both reached and unclaimed, and opens the reward flow on click. The claimed
 * count lives in OnLineTimeManagerScript.OnLineGetAwardCount and the online seconds in
 * WEBTimeManagerScript.CurrentOnLineTime. Claiming increments the count and rebuilds the entries,
 * and Update rechecks the button every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;


public class OnLineGetButScript : MonoBehaviour
{


    List<GameObject> showAward;
    Transform getAwardBut;
    private bool TEMP = true;


    public OnLineGetButScript onLineGetButScript;

    // Start is called before the first frame update
    void Start()
    {
        // The claim button is a sibling found by name under the parent, so it must exist before
        // Start runs.
        getAwardBut = transform.parent.Find("GetAwardOnLineBUT");
        getAwardBut.GetComponent<Button>().onClick.AddListener(GetAwardBut);
        CreatShowAwardUI();
    }

    void GetAwardBut()
    {

        Debug.Log("领取" + GameManager.OnlineRewards[PlayerPrefs.GetInt("OnLineAwardNumber")].ToString());
        Debug.Log("领取" + PlayerPrefs.GetInt("OnLineAwardNumber").ToString());


        // The panel amount is indexed by the claimed count, so the first claim uses entry 0 of
        // OnlineRewards.
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
        {
            getEnmu = GetEnmu.Common,
            hbMoney = GameManager.OnlineRewards[OnLineTimeManagerScript.OnLineGetAwardCount],
            AdCommonFront = () =>
            {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.CheckinOnlineVideo);
            },
            GetAction = (hb) =>
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
                {
                    hbMoney = hb,
                    getEnmu = GetEnmu.Confirm,
                    GetAction = (a) => { },
                    isOpenTian = false
                });
                // The count rises only inside GetAction, after the reward is taken, and persists
                // through PlayerPrefs.
                OnLineTimeManagerScript.OnLineGetAwardCount++;


                CreatShowAwardUI();
            },
        });
    }

    // Update is called once per frame
    void Update()
    {
        ButtonWeatherShow();
    }

    // LISt容器当中创建UI 
    public void CreatShowAwardUI()
    {
        if (showAward != null)
        {
            for (int i = 0; i < showAward.Count; i++)
            {
                Destroy(showAward[i]);
            }
            
            showAward.Clear();
        }

        if (showAward == null) showAward = new List<GameObject>();


        for (int i = 0; i < 4; i++)
        {
            // Loads the prefab from Resources on each pass; IDs run 1 to 4.
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/SingInUI/GetOnLineAward"), transform);
            showAward.Add(obj);
            obj.GetComponent<IDOnLineAwardScript>().ID = (i + 1);

        }
    }



    void ButtonWeatherShow()
    {

        // Each frame the button starts disabled with the BG overlay shown; the loop below
        // re-enables it only when it finds a claimable entry.
        getAwardBut.GetComponent<Button>().enabled = false;
        getAwardBut.Find("BG").gameObject.SetActive(true);

        for (int i = showAward.Count-1; i>=0; i--)
        {
            IDOnLineAwardScript iDOnLineAwardScript = showAward[i].GetComponent<IDOnLineAwardScript>();
            if (iDOnLineAwardScript.OnlineTimeLenght<=WEBTimeManagerScript.CurrentOnLineTime)
            {
                Debug.Log("在线奖励--如果自身的领取奖励时间小于等于在线时长那么表示这个奖励可以领取--- "+iDOnLineAwardScript.OnlineTimeLenght.ToString()+"-------"+WEBTimeManagerScript.CurrentOnLineTime.ToString());

                // Example: with one reward claimed, an entry with ID 2 whose time has been reached
                // passes 2 > 1 and enables the button.
                if (iDOnLineAwardScript.ID> OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    Debug.Log("在线奖励--id 大于领取次数,表示有可以领取的奖励--" + iDOnLineAwardScript.ID.ToString() + "-------" + OnLineTimeManagerScript.OnLineGetAwardCount.ToString());
                    getAwardBut.GetComponent<Button>().enabled = true;
                    getAwardBut.Find("BG").gameObject.SetActive(false);
                    break;
                }
            }

        }
    }
}
