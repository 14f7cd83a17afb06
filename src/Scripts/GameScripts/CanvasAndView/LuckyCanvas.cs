/*
 * Turntable panel: each Open refreshes the awards of the LuckyTruntableControllerScript among its
 * children and requests an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public class LuckTurntableCanvas : BaseUI
{
    public override string UIPrefabName
    {
        get;
    }

    public override string UIDescribe
    {
        get;
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        transform.GetComponentInChildren<LuckyTruntableControllerScript>().RefreshAward();
        UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd();
    }

}
