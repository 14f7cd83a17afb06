using UnityEngine;
using UnityEngine.UI;
public class TaskPanel : BaseUI
{
    public ScrollRect Task_sl;
    public Button back;
    public override string UIPrefabName
    {
        get;
    }

    public override string UIDescribe
    {
        get;
    }


    private void OnEnable()
    {
       
    }
    private void OnDisable()
    {

    }
public override void Init()
    {
        base.Init();
        back.onClick.AddListener(delegate {
            UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
        });
    }

    public override void Refresh()
    {
        base.Refresh();
    }
}
