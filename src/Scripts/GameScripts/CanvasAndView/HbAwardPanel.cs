/*
 * Shows an hb award and pays it out through three buttons, each of which closes the panel and then
 * calls GetAction. Plain collect adds hbNum. Give-up adds nothing. The multiple button plays a
 * reward ad, then adds hbNum times multiple. Open picks which ad to show by award kind. On
 * AdPlatform.KUAISHOU, a flag blocks all three buttons for ATSDKManager.KuaishouDel after opening.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DG.Tweening;
using UnityEngine.Events;
using System;

public class HbAwardPanelData : BaseUIData
{
    public HbAwardEnum AwardEnum;

    public int hbNum;

    public Action GetAction;
    public int feeEnum;
    /// <summary>
    /// A multiple of 1, the default, hides both the multiple button and the give-up button.
    /// </summary>
    public int multiple =1;
}
public class HbAwardPanel : BaseUI
{

    public Sprite[] AwardEnumSprites;
    public Text hb_text;
    public Button get_button, duobei_button;
    [FormerlySerializedAs("zhijeiGet_button")]
    public Button fangqiGet_button;
    public Image tianJiangGo;

    private HbAwardPanelData mydata;

    bool IsKUAISHOU;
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
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        mydata = data as HbAwardPanelData;
        IsKUAISHOU = false;
        // Open requires HbAwardPanelData. The award kind's int value indexes AwardEnumSprites, so
        // the array must follow the enum order.
        tianJiangGo.sprite = AwardEnumSprites[(int)mydata.AwardEnum];
        if (UnityDoDesSingle<AdManager>.Get.GetFeePlatform() == AdPlatform.KUAISHOU)
        {
            IsKUAISHOU = true;
            // A delayed call resets the flag, so clicks within that delay only show a tooltip.
            UnityDoDesSingle<DelayedUtility>.Get.DelayedFunc(() => { IsKUAISHOU = false; }, ATSDKManager.KuaishouDel);
        }
        switch (mydata.AwardEnum)
        {
            case HbAwardEnum.award:
                AdPlatform adp;
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out adp, mydata.feeEnum);
                break;
            case HbAwardEnum.tianjiang:
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true, false);
                break;
            case HbAwardEnum.qipao:
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(true, false);
                break;
        }
        
        // With a multiplier, the give-up button starts hidden and is opened later by the
        // Tool.DelayedOpenGo coroutine.
        duobei_button.gameObject.SetActive(mydata.multiple != 1);
        fangqiGet_button.gameObject.SetActive(false);
        if (mydata.multiple != 1)
        {
            StartCoroutine(Tool.DelayedOpenGo(fangqiGet_button.gameObject));
        }


        hb_text.text = mydata.hbNum.ToString();
        // Listeners are cleared because the same panel is reopened with new data; the new closures
        // capture the mydata of this Open.
        get_button.onClick.RemoveAllListeners();
        fangqiGet_button.onClick.RemoveAllListeners();
        duobei_button.onClick.RemoveAllListeners();
        get_button.onClick.AddListener(delegate
        {
            if (IsKUAISHOU)
            {
                Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                return;
            }
            UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbNum);
            UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
            mydata.GetAction?.Invoke();
        });

        fangqiGet_button.onClick.AddListener(() =>
        {
            if (IsKUAISHOU)
            {
                Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
            mydata.GetAction?.Invoke();
         });
        duobei_button.onClick.AddListener(delegate
        {
            if (IsKUAISHOU)
            {
                Tooltip.ShowTooltip("当前操作过于频繁， 请稍后后再试。");
                return;
            }
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(delegate
            {
                // Example: hbNum 300 with multiple 3 adds 900.
                UnityDoDesSingle<GameDataManager>.Get.AddHb(mydata.hbNum * mydata.multiple);
                UnityDoDesSingle<UIManager>.Get.HideUI<HbAwardPanel>();
                mydata.GetAction?.Invoke();
            });

        });

    }

    public override void Hide()
    {
        base.Hide();
        // Closing stops any pending delayed interstitial and the feed ad started in Open.
        UnityDoDesSingle<AdManager>.Get.StopInterstitialAdDelayedCoroutine();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }


}
