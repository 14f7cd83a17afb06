/*
 * Open-red-packet panel whose button, wired once in Init, hides this panel and opens HbAwardPanel
 * with an award of GameManager.HBMoneyAward.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开红包页面：每过5关、新用户登录后弹出，点"开"拆开红包，到红包奖励页面领取
/// </summary>
public class OpenHbPanel : BaseUI
{
    public override string UIPrefabName => "OpenHbPanel";

    public override string UIDescribe => "开红包页面";

    public Button open_button;

    public override void Init()
    {
        base.Init();
        open_button.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<OpenHbPanel>();
            UnityDoDesSingle<UIManager>.Get.OpenUI<HbAwardPanel>(new HbAwardPanelData()
            {
                AwardEnum = HbAwardEnum.award,
                hbNum = GameManager.HBMoneyAward
            });
        });
    }
}
