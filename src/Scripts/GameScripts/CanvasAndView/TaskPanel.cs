/*
 * Task list panel. Init registers CreateTaskGo with TaskManager as the item factory, then asks
 * TaskManager to rebuild all task views. Each task becomes a TaskGo item under the scroll content.
 */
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
        // The factory is assigned before RefreshAllTaskView, so that refresh already has it to
        // call.
        UnityDoDesSingle<TaskManager>.Get.AcceptTaskRefreshView = CreateTaskGo;
        UnityDoDesSingle<TaskManager>.Get.RefreshAllTaskView();
    }

    /// <summary>
    /// 在任务列表里为任务生成一项，绑定它的刷新事件
    /// </summary>
    GameObject CreateTaskGo(Task task, bool isEvery)
    {
        TaskGo taskGo = Instantiate(Resources.Load<GameObject>("UI/TaskGo"), Task_sl.content).GetComponent<TaskGo>();
        // Each item reads its task data through GameDataManager.GetTask.
        taskGo.GetTaskData = UnityDoDesSingle<GameDataManager>.Get.GetTask;
        taskGo.InitRefresh(task);
        taskGo.BindAction();
        return taskGo.gameObject;
    }

    /// <summary>
    /// 重新绑定列表里每一项的刷新事件（领过奖的项解绑过）
    /// </summary>
    public void BindAllGoAction()
    {
        // Passing true includes inactive items, so hidden entries are rebound as well.
        foreach (TaskGo taskGo in Task_sl.content.GetComponentsInChildren<TaskGo>(true))
        {
            taskGo.BindAction();
        }
    }

    public override void Refresh()
    {
        base.Refresh();
    }
}
