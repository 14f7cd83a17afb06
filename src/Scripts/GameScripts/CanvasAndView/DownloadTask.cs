/*
 * Drives the download-task panel. The start button starts the task, or claims the award once
 * DownLoadTaskTool reports it accomplished. The button sprite follows that state through a
 * callback set in Init and a direct check in Open. The remaining-count text is derived from the
 * saved tally of completed tasks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DownLoadTaskPanel : BaseUI
{
    public Button back, start;
    public Text tooltip;
    public Sprite s;
    public Sprite get;

    public override string UIPrefabName
    {
        get;
    }

    public override string UIDescribe
    {
        get;
    }

    public override void Init()
    {
        base.Init();
        start.onClick.AddListener(Click);
        back.onClick.AddListener(delegate
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<DownLoadTaskPanel>();
        });
        // Plain assignment replaces any earlier refreshView handler; true selects the get sprite
        // and false the s sprite.
        UnityDoDesSingle<DownLoadTaskTool>.Get.refreshView = delegate (bool b)
        {
            start.GetComponent<Image>().sprite = b ? get : s;
        };
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        start.GetComponent<Image>().sprite = UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish ? get : s;
        refreshCiShuView();
        UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd();
    }

    public void refreshCiShuView()
    {
        // Remaining is 5 minus completed tasks, so with 2 done this shows 3.
        tooltip.text = string.Format("今日剩余{0}次", 5 - UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum);
    }
    void Click()
    {
        if (UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish)
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.GetAward();
            return;

        }
        StartTask();
    }

    void StartTask()
    {
        UnityDoDesSingle<DownLoadTaskTool>.Get.StartTask();
    }

}
