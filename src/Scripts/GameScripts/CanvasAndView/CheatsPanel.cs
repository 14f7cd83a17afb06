/*
 * Shows whether the ad permission is set and the reward for setting it, and wires the set button
 * to act on that state. The reward line is refreshed on every Open. The status text and the button
 * handler come only from the CheatsPanelData passed to Open. When permission is missing, the
 * button saves the IsGoSetting flag through JsonTool and opens the install menu before closing the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class CheatsPanel : BaseUI
{

    public Text tishi;
    public Text tishi1;
    public Button shezhi;
    public Button back;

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
        back.onClick.AddListener(delegate
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        tishi1.text = string.Format("1.设置广告权限后立即获得：      {0}", GameManager.HBCheatsAward);
        // With null data, the status text and the set button keep whatever the last non-null Open
        // gave them.
        if (data != null)
        {
            CheatsPanelData mdata = data as CheatsPanelData;
            if (mdata.IHave)
            {
                tishi.text = "已设置广告权限！";
            }
            else
            {
                tishi.text = "未设置广告权限！";
            }
            // The panel instance is reused, so old listeners are cleared first; otherwise each
            // Open would stack another handler on the button.
            shezhi.onClick.RemoveAllListeners();
            shezhi.onClick.AddListener(delegate
            {
                if (!mdata.IHave)
                {
                    GameManager.IsOpenSing = true;
                    UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting = true;
                    JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                    GameManager.Ins.OpenInstallMenu();
                }
                UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
            });
            if (mdata.isopenins)
            {
                UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd();
            }
        }
    }
}
