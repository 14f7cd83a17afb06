/*
 * Drives one row of the task list, showing a task's description, reward, progress slider and claim
 * button, and reacting to TaskManager broadcasts. InitRefresh must run first because it fixes
 * mytask, the id every other handler compares against. BindAction then subscribes Refresh,
 * Accomplish, NoAccomplish, RefreshHierarchy and GetGO, and RemoveAction drops them once the
 * reward is taken. Every row hears every broadcast, so each handler returns unless the task id
 * matches its own. A "tenGet" row works differently: it runs a cooldown, and each finished reward
 * ad adds one progress step and restarts the cooldown until the target is reached.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class TaskGo : MonoBehaviour
{
    /// <summary>
    /// Button sprites are picked by index: 0 in NoAccomplish and Unfinished, 1 in Accomplish, 2 in
    /// InGet and the claim flow, 3 while the cooldown runs and 4 when it ends.
    /// </summary>
    public Sprite[] getAwardButSprite;
    public Text describe, award, toState;
    public Text downTimeText;
    public Button getAward;
    public Slider schedule;
    Task mytask;
    /// <summary>
    /// Cooldown length handed to GameManager.StartDownTimer after a tenGet reward; while nowAmount
    /// is still 0 a duration of 0 is used instead.
    /// </summary>
    float countDown = 120;
    /// <summary>
    /// The row's owner supplies this lookup. InitRefresh and GetAward read awardGold, hbMoney and
    /// isMustLookAds from it by task id, so it must be set before either needs them.
    /// </summary>
    public delegate TaskTest GetTaskdelegate(int taskId);
    public GetTaskdelegate GetTaskData;
    /// <summary>
    /// Set when the tenGet cooldown has ended and an ad may be watched; TaskManager.RefreshTotip
    /// counts this row as one ready item while it is true.
    /// </summary>
    public bool isLook;
    /// <summary>
    /// coroutine holds the running cooldown so that Accomplish and InGet can stop it.
    /// </summary>
    Coroutine coroutine, tenCore;
    /// <summary>
    /// Guards BindAction so the five callbacks are added at most once; RemoveAction clears it
    /// again.
    /// </summary>
    bool isbanding;
    public void InitRefresh(Task task)
    {
        // Only the first call stores the task and wires the click handler. Later calls with the
        // same id only redraw, and calls with another id stop at the id check below.
        if (mytask == null)
        {
            mytask = task;
            // Dispatches on the first condition's sign of the task given to this first call. play
            // hides the task panel, adv shows a reward ad with no callback, and turntable calls
            // OpenMyPanel(false) on the menu panel. tenGet acts only while isLook is set.
            getAward.onClick.AddListener(() => {
                if (task.condition[0].conditionSign == "play")
                {
                    UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
                    return;
                }
                if (task.condition[0].conditionSign =="adv")
                {
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd(null);
                    return;
                }
                if (task.condition[0].conditionSign == "turntable")
                {
                    UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenMyPanel(false);
                    return;
                }
                if(task.condition[0].conditionSign == "tenGet"&&isLook)
                {
                    UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TaskDirectWatchVideo);
                    // After the ad, one tenGet step is added and the coin amount is credited here.
                    // The Confirm panel is then opened with isOpenTian false, so the panel credits
                    // nothing more.
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd(()=> {
                        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "tenGet", amount = 1 });
                        UnityDoDesSingle<GameDataManager>.Get.AddHb(Config.TenEveryTask.awardGold);
                        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { hbMoney = Config.TenEveryTask.awardGold, getEnmu = GetEnmu.Confirm, GetAction = (hb) => {
                            // Once the step just added reaches the target, no new cooldown starts.
                            // For example, with a target of 10, nowAmount 10 returns and nowAmount
                            // 9 restarts the timer.
                            if (mytask.condition[0].nowAmount >= mytask.condition[0].targetAmount)
                                return;
                            StartDownTime();
                        },  isOpenTian=false });
                    });
                }
            });
        }
        if (task.id != mytask.id)
            return;
        describe.text = task.describe;

        // A finished tenGet task leaves the button alone; an unfinished one restarts its cooldown
        // on every refresh.
        if (task.condition[0].conditionSign == "tenGet")
        {
            if(task.condition[0].isFinish==false)
            {
                StartDownTime();
                award.text = task.awardGold.ToString();
            }          
        }
        else
        {

            // The reward text prefers awardGold and falls back to hbMoney; if both are 0, the text
            // keeps its old value.
            if (GetTaskData(task.id).awardGold > 0)
            {
                Debug.Log("刷新任务试图");
                award.text = GetTaskData(task.id).awardGold.ToString();
            }
            else if (GetTaskData(task.id).hbMoney > 0)
            {
                award.text = GetTaskData(task.id).hbMoney.ToString();
            }
        }
        // maxValue is set before value so that the slider does not clamp the new progress to an
        // older, smaller maximum.
        schedule.maxValue = task.condition[0].targetAmount;
        schedule.value = task.condition[0].nowAmount;
        toState.text = string.Format("{0}/{1}", task.condition[0].nowAmount, task.condition[0].targetAmount);
    }

    /// <summary>
    /// Hides the watch option while timing and refreshes the badge count so that this row stops
    /// counting. When the timer ends, it sets isLook and refreshes the count again.
    /// </summary>
    void StartDownTime()
    {
        downTimeText.enabled = true;
        isLook = false;
        getAward.GetComponent<Image>().sprite = getAwardButSprite[3];
        UnityDoDesSingle<TaskManager>.Get.RefreshTotip();
        // For example, nowAmount 0 gives a duration of 0, so the first ad is available at once,
        // while nowAmount 3 gives 120.
        var t=mytask.condition[0].nowAmount == 0 ? 0 : countDown;
        coroutine = GameManager.Ins.StartDownTimer(t, downTimeText, () => {
            downTimeText.enabled = false;
            isLook = true;
            getAward.GetComponent<Image>().sprite = getAwardButSprite[4];
            UnityDoDesSingle<TaskManager>.Get.RefreshTotip();
        });
    }
    /// <summary>
    /// Formats a number as whole minutes plus a zero-padded remainder, for example 125 becomes 2:05
    /// and 59 becomes 0:59.
    /// </summary>
    string TimeConversion(float num)
    {
        return string.Format("{0}:{1}", (int)(num / 60), ((int)(num % 60)).ToString("00"));
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="task"></param>
    public void Refresh(Task task,bool replaceTask =false)
    {
        // Redraws progress only. With replaceTask true, as TaskManager.RefreshAllTask sends it,
        // the row adopts the newly passed Task object so that later reads see current data.
        if (task.id != mytask.id)
            return;
        if(replaceTask)
        {
            mytask = task;
        }
        schedule.value = task.condition[0].nowAmount;
        toState.text = string.Format("{0}/{1}", task.condition[0].nowAmount, task.condition[0].targetAmount);
    }
    /// <summary>
    /// 刷新哪个任务排列
    /// </summary>
    public void RefreshHierarchy(Task task,int index)
    {
        if (task.id != mytask.id)
            return;
        // The index comes from TaskManager.RefreshTaskHierarchy, which orders rows by descending
        // progress.
        transform.SetSiblingIndex(index);
    }
    /// <summary>
    /// 刷新达成按钮
    /// </summary>
    /// <param name="task"></param>
    public void Accomplish(Task task)
    {
        if (task.id != mytask.id)
            return;
        // A completed tenGet task has nothing to claim, so it stops the cooldown and goes straight
        // to the claimed look.
        if(task.condition[0].conditionSign=="tenGet")
        {
            downTimeText.enabled = false;
            if (coroutine != null)
                GameManager.Ins.StopCoroutine(coroutine);
            downTimeText.enabled = false;
            InGet();
            return;
        }
        // A claimable task moves to the top, and its button handler is swapped for GetAward;
        // RemoveAllListeners keeps the old dispatch from also firing on the same click.
        transform.SetAsFirstSibling();
        getAward.GetComponent<Image>().sprite = getAwardButSprite[1];
        getAward.onClick.RemoveAllListeners();
        getAward.onClick.AddListener(GetAward);
    }

    /// <summary>
    /// 刷新未达成按钮
    /// </summary>
    /// <param name="task"></param>
    public void NoAccomplish(Task task)
    {
        if (task.id != mytask.id)
            return;
        // tenGet rows keep their cooldown button. Every other row gets sprite 0 and the same sign
        // dispatch that InitRefresh wires.
        if (task.condition[0].conditionSign == "tenGet")
            return;
        getAward.GetComponent<Image>().sprite = getAwardButSprite[0];
        getAward.onClick.RemoveAllListeners();
        getAward.onClick.AddListener(() => {
            if (task.condition[0].conditionSign == "play")
            {
                UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
                return;
            }
            if (task.condition[0].conditionSign == "adv")
            {
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(null);
                return;
            }
            if (task.condition[0].conditionSign == "turntable")
            {
                UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenMyPanel(false);
                return;
            }
            //没用
            if (task.condition[0].conditionSign == "tenGet"&&isLook)
            {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TaskDirectWatchVideo);
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => {
                    UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "tenGet", amount = 1 });
                    UnityDoDesSingle<GameDataManager>.Get.AddHb(Config.TenEveryTask.awardGold);
                    UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { hbMoney = Config.TenEveryTask.awardGold, getEnmu = GetEnmu.Confirm, GetAction = (hb) => {
                        if (mytask.condition[0].nowAmount >= mytask.condition[0].targetAmount)
                            return;
                        StartDownTime();
                    }, isOpenTian = false });
                });
            }
        });
    }
    /// <summary>
    /// 刷新未完成按钮
    /// </summary>
    /// <param name="task"></param>
    public void Unfinished(Task task)
    {
        if (task.id != mytask.id)
            return;
        getAward.GetComponent<Image>().sprite = getAwardButSprite[0];
    }
    /// <summary>
    /// 已领取状态
    /// </summary>
    public void InGet()
    {
        // The claimed look moves the row to the bottom and disables the button. Stopping the
        // cooldown keeps its end callback from turning the ad option back on.
        getAward.GetComponent<Image>().sprite = getAwardButSprite[2];
        transform.SetAsLastSibling();
        getAward.interactable = false;
        downTimeText.enabled = false;
        if (coroutine != null)
            GameManager.Ins.StopCoroutine(coroutine);
    }
    /// <summary>
    /// 去领奖
    /// </summary>
    void GetAward()
    {
        // Opens a reward panel with awardGold as the amount. When isMustLookAds is set, Ads mode
        // requires a reward ad; otherwise Common mode offers a multiplied ad reward or a plain
        // claim. Each statistics callback fires just before its ad.
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { hbMoney= mytask.awardGold, getEnmu = GetTaskData(mytask.id).isMustLookAds ? GetEnmu.Ads : GetEnmu.Common,
            AdCommonFront =()=> {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TaskMultiFoldVideo);
            },
        AdAdsFront = () =>
          {
              UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TaskForcedVideo);
          },
            GetAction = (hb) => {
            // hb is the amount the first panel credited, multiplied on the Common ad path.
            // TaskManager marks the task claimed and saves before the Confirm panel opens, and
            // isOpenTian false keeps that panel from crediting again.
            UnityDoDesSingle<TaskManager>.Get.GetAward(mytask);
            UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData() { hbMoney = hb, getEnmu = GetEnmu.Confirm, GetAction=(a)=> {
               // Unsubscribing first keeps later TaskManager broadcasts from redrawing this
               // claimed row.
               RemoveAction();
                getAward.GetComponent<Image>().sprite = getAwardButSprite[2];
                transform.SetAsLastSibling();
                getAward.onClick.RemoveAllListeners();
            }
            ,isOpenTian = false});
        } });
    }
    /// <summary>
    /// 我完成的是下一期标识
    /// </summary>
    public void GetGO(Task task, bool b)
    {
        if (task.id != mytask.id)
            return;
        // TaskManager passes true for finished unclaimed tasks, which go to the top, and false for
        // claimed tasks, which go to the bottom.
        if (b)
        {
            transform.SetAsFirstSibling();
            return;
        }
        transform.SetAsLastSibling();
    }
    /// <summary>
    /// Can be called repeatedly; the subscriptions stay in place until RemoveAction runs after a
    /// claim.
    /// </summary>
    public void BindAction()
    {
        if (!isbanding)
        {
            UnityDoDesSingle<TaskManager>.Get.RefreshTaskView += Refresh;
            UnityDoDesSingle<TaskManager>.Get.RefreshFinishTaskView += Accomplish;
            UnityDoDesSingle<TaskManager>.Get.RefreshNoFinishTaskView += NoAccomplish;
            UnityDoDesSingle<TaskManager>.Get.RefreshHierarchy += RefreshHierarchy;
            UnityDoDesSingle<TaskManager>.Get.GetTaskGo += GetGO;

            isbanding = true;
        }
      
    }
    void RemoveAction()
    {
        UnityDoDesSingle<TaskManager>.Get.RefreshTaskView -= Refresh;
        UnityDoDesSingle<TaskManager>.Get.RefreshFinishTaskView -= Accomplish;
        UnityDoDesSingle<TaskManager>.Get.RefreshNoFinishTaskView -= NoAccomplish;
        UnityDoDesSingle<TaskManager>.Get.RefreshHierarchy -= RefreshHierarchy;
        UnityDoDesSingle<TaskManager>.Get.GetTaskGo -= GetGO;
        isbanding = false;
    }

}
