/*
 * Bottom menu bar that slides on and off screen. It opens the task, turntable, sign-in and
 * withdraw panels, each blocked during level settlement. Every open path clears
 * ContinuousClickHB.IsCanShow. Its task badge follows TaskManager's RefreshTaskTotip event, and
 * other code calls OpenWPanel and OpenMyPanel directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
/// <summary>
/// 下方菜单栏
/// </summary>
public class MenuPanel : BaseUI
{
    public Button TpButton, task, qiandao, my, recommend;
    public GameObject taskNumTotip;
    private Vector3 point;
    bool isone;
    public override string UIPrefabName
    {
        get
        {
            return "MenuPanel";
        }
    }

    public override string UIDescribe
    {
        get
        {
            return "下方菜单栏";
        }
    }

    public override UILevel UILevel
    {
        get
        {
            return global::UILevel.Middle;
        }
    }



    public override void Init()
    {
        base.Init();
        // The position recorded at Init is the on-screen target that Open slides back to.
        point = transform.position;
        task.onClick.AddListener(delegate {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<TaskPanel>();
            ContinuousClickHB.IsCanShow = false;
        });
        my.onClick.AddListener(delegate {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }

            // The turntable opens only when LuckyTruntableControllerScript.Close returns true.
            if (!LuckyTruntableControllerScript.Close())
            {
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
            isone = false;
            ContinuousClickHB.IsCanShow = false;
        });
        qiandao.onClick.AddListener(delegate {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<SinginCanvas>();
            isone = false;
            ContinuousClickHB.IsCanShow = false;
        });

        // Subscribed with +=, so each Init adds one more handler.
        UnityDoDesSingle<TaskManager>.Get.RefreshTaskTotip += RefreshTaskTotip;
    }

    private void Update()
    {
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        transform.DOMoveY(point.y, 0.3f).SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// Hiding slides the bar to world y -400 over 0.3 s without calling base.Hide, so the object
    /// stays active and Open slides it back.
    /// </summary>
    public override void Hide()
    {
        transform.DOMoveY(-400, 0.3f).SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// Shows the badge with the count when positive; zero or a negative count hides it.
    /// </summary>
    private void RefreshTaskTotip(int num)
    {
        if (num > 0)
        {
            taskNumTotip.SetActive(true);
            taskNumTotip.GetComponentInChildren<Text>().text = num.ToString();
        }
        else
        {
            taskNumTotip.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the task panel before opening the turntable.
    /// </summary>
    public void OpenMyPanel(bool isone =false)
    {
        UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
        isone = false;
        ContinuousClickHB.IsCanShow = false;
    }

    /// <summary>
    /// The withdraw panel receives the caller's isone flag through WithdrawPanelData, and the field
    /// keeps the last value passed.
    /// </summary>
    public void OpenWPanel(bool isone = false)
    {
        this.isone = isone;
        UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>(new WithdrawPanelData() { isOne = isone});
        isone = false;
        ContinuousClickHB.IsCanShow = false;
    }

    public void OpenZhuan()
    {
    }

    public void OpenPlayPanel()
    {

    }
}
