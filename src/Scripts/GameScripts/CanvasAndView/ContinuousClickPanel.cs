/*
 * Shows one of two layouts and a feed ad while open. Passing any data selects the maxGo layout and
 * null selects defGo, and Hide removes the feed ad that Open started.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class ContinuousClickData : BaseUIData
{
    public int planeenum;
}
public class ContinuousClickPanel : BaseUI
{
    public Button hide_button;
    public Transform maxGo, defGo;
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
        hide_button.onClick.AddListener(delegate
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<ContinuousClickPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        // Exactly one of the two layouts ends up active, chosen only by whether data is null.
        maxGo.gameObject.SetActive(data != null);
        defGo.gameObject.SetActive(data == null);
        AdPlatform platform;
        UnityDoDesSingle<AdManager>.Get.ShowFeedAd(out platform, 2);
    }

    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }



}
