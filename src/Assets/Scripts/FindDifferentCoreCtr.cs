/*
 * Runs a spot-the-difference level. StartGame replaces the child level with a prefab picked by the
 * player's level grade and prepares one Toggle tick per required difference. Each find calls True,
 * which checks the next tick and calls GoWin once the count reaches winnum. The hint button, wired
 * in MyStart, spends a hint stored in PlayerPrefs, or shows a rewarded ad when none are left. Both
 * paths make the child FindDifferentLevel reveal one difference.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI; public class FindDifferentCoreCtr : CoreBase
{
    public static FindDifferentCoreCtr Ins;
    GameObject texiao;
    private void Awake()
    {
        Ins = this;
    }
    public override void Init()
    {
        MyStart();
    }

    public override void StartPlay()
    {
        StartGame();
    }

    public override void NextLevel()
    {
    }

    Button Tooltip;
    public Sprite guanggao;
    public Sprite moren;
    public GameObject winConditionTooltipGrid;
    /// <summary>
    /// Hints used in the current level; StartGame resets it, and it is capped at winnum.
    /// </summary>
    int haveTooltip = 0;
    Transform winConditionTooltipParent;
    /// <summary>
    /// Differences found so far; it also selects the next tick to switch on.
    /// </summary>
    int trueNum;

    public LevlesDataConfig levlesDataConfig;
    int winnum;

    /// <summary>
    /// Cleared-level count kept in PlayerPrefs; each GoWin adds one.
    /// </summary>
    public int DayCustomsClearance { get => PlayerPrefs.GetInt("DayCustomsClearance", 0); set => PlayerPrefs.SetInt("DayCustomsClearance", value); }
    void MyStart()
    {
        texiao = transform.parent.Find("texiao").gameObject;
        Tooltip = UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().TpButton;
        // Each MyStart call adds one more listener to the same button.
        Tooltip.onClick.AddListener(() =>
        {
            if (GameManager.Ins.IsSettlement)
            {
                global::Tooltip.ShowTooltip("请等待结算本关");
                return;
            }

            if (haveTooltip >= winnum)
            {

                global::Tooltip.ShowTooltip("已到本关可提示上限！");
                return;
            }
            // The stored hint count starts at 5 if the key was never set, and each use here lowers
            // it by one.
            int x = PlayerPrefs.GetInt("提示次数", 5);
            if (x > 0)
            {
                GetComponentInChildren<FindDifferentLevel>().Tooltip();
                x--;
                PlayerPrefs.SetInt("提示次数", x);
                RefView();

                UnityDoDesSingle<StatisticsManager>.Get.SendEvent(StatisticsConfig.EventId.PromptVideo);
            }
            else
            {
                // Without stored hints, the hint is given only in the ad callback, which raises
                // haveTooltip itself. The method returns so the shared increment below is skipped.
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(()=> { GetComponentInChildren<FindDifferentLevel>().Tooltip(); haveTooltip++; }, false);
                return;
            }

            haveTooltip++;
        });
        RefView();
        StartPlay();
    }

    private void OnEnable()
    {
    }


    public void RefView()
    {
        // With hints left, shows the default sprite and a count badge such as "X4"; with none,
        // hides the badge and shows the ad sprite.
        if (PlayerPrefs.GetInt("提示次数", 5) > 0)
        {
            Tooltip.transform.GetChild(0).GetComponent<Image>().sprite = moren;
            Tooltip.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            Tooltip.GetComponentInChildren<Text>(true).transform.parent.gameObject.SetActive(true);
            Tooltip.GetComponentInChildren<Text>().text = "X" + PlayerPrefs.GetInt("提示次数", 5).ToString();
        }
        else
        {
            Tooltip.GetComponentInChildren<Text>(true).transform.parent.gameObject.SetActive(false);
            Tooltip.transform.GetChild(0).GetComponent<Image>().sprite = guanggao;
            Tooltip.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }
    }

    public void StartGame()
    {
        // Destroy takes effect at the end of the frame, so the old level child still exists for
        // the rest of this call.
        if (transform.childCount > 0)
        {
            Destroy(transform.GetChild(0).gameObject);
        }
        texiao = transform.parent.Find("texiao").gameObject;
        texiao.SetActive(false);
        winConditionTooltipParent = transform.parent.Find("winConditionTooltipParent");
        // Level grade is 1-based, so grade 3 uses Levels[2]. With 10 prefabs, grade 11 or higher
        // gives 10 >= 10 and picks a random prefab.
        var _index = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 >= levlesDataConfig.Levels.Count ? UnityEngine.Random.Range(0, levlesDataConfig.Levels.Count) : UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1;
        haveTooltip = 0;
        GameObject levelObj = Instantiate(levlesDataConfig.Levels[_index], transform);
        levelObj.transform.localPosition = new Vector3(-21f, 84.4f, 0);

        winnum = levelObj.GetComponent<FindDifferentLevel>().WinNum;
        // Existing tick children are reused; when GetChild throws for a missing index, a new tick
        // is made from winConditionTooltipGrid. Every used tick is reset to off and shown.
        for (int i = 1; i <= winnum; i++)
        {
            Transform tick;
            try
            {
                tick = winConditionTooltipParent.GetChild(i - 1);
            }
            catch (Exception e)
            {
                tick = Instantiate(winConditionTooltipGrid, winConditionTooltipParent).transform;
                Console.WriteLine(e);
            }
            tick.GetComponent<Toggle>().isOn = false;
            tick.gameObject.SetActive(true);
        }
        // Hides extra ticks left from an earlier level that needed more differences.
        for (int i = winnum; i < winConditionTooltipParent.childCount; i++)
        {
            winConditionTooltipParent.GetChild(i).gameObject.SetActive(false);
        }
        trueNum = 0;
    }
    public void True()
    {
        trueNum++;
        // The first find switches on tick 0; with winnum 2, the second call reaches GoWin.
        winConditionTooltipParent.GetChild(trueNum - 1).GetComponent<Toggle>().isOn = true;
        if (trueNum >= winnum)
        {
            GoWin();
        }
    }

    public void GoWin()
    {

        texiao.SetActive(true);
        StartCoroutine(GameManager.Ins.GoSettlement(0f, true, 1.5f));
        // The statistics StartLevel call runs 0.5 seconds later, while settlement is already
        // started.
        StartCoroutine(Tool.DelayedAction(() => {
            UnityDoDesSingle<StatisticsManager>.Get.StartLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
        },0.5f));
        DayCustomsClearance++;
    }
}
