/*
 * Holds the saved task lists and pushes their state to the list rows through public delegates that
 * the views fill in. Progress enters through RefreshTask, which updates matching conditions and
 * saves. CheackFinishTask then sorts each task into unfinished, claimable or claimed, and the rows
 * are re-sorted. RefreshAllTaskView builds the rows from principal tasks, daily tasks and the
 * single ten-step task, and RefreshAllTask later redraws them without rebuilding. Badge counts
 * come from RefreshTotip, which adds the ten-step row when its cooldown is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : UnityDoDesSingle<TaskManager>
{
    /// <summary>
    /// Factory supplied by the view. It builds a row for a task, with the flag true for daily tasks
    /// and the ten-step task, and returns the created object.
    /// </summary>
    public delegate GameObject RefreshView(Task t,bool b);
    public RefreshView AcceptTaskRefreshView;
    public Action<Task, bool> RefreshTaskView;
    public Action<Task> RefreshFinishTaskView;
    public Action<Task> RefreshNoFinishTaskView;
    public Action<Task, bool> GetTaskGo;
    public Action<Task,int> RefreshHierarchy;
    public Action<int> RefreshTaskTotip;
    public Action<int, int> LineOrEvertRefreshTaskTotip;
    GameObject TenTaskgo;
    TaskGo tenTask;
  /// <summary>
  /// Reads and writes go straight to GameDataManager's model, so this class keeps no task data of
  /// its own.
  /// </summary>
  public GameTaskModel TaskModel
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameTaskModel;
        }
        set
        {
            UnityDoDesSingle<GameDataManager>.Get.GameTaskModel = value;
        }
    }
    List<Task> principaltasks
    {
        get { return TaskModel.principalTask; }
    }
    List<Task> everydaytasks
    {
        get { return TaskModel.everydayTask; }
    }
    /// <summary>
    /// 接取任务
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="isEvery"></param>
    public void AcceptTask(int taskId,bool isEvery = false)
    {
        // Duplicates are skipped by reference equality because Task does not override Equals. Save
        // runs only when a task is actually added, but the badge count is always re-sent.
        if(isEvery)
        {
            Task t = UnityDoDesSingle<GameDataManager>.Get.GetEverydayTaskModel(taskId);
            if (!everydaytasks.Contains(t))
            {
                everydaytasks.Add(t);
                Save();
            }
               
        }
        else
        {
            Task t = UnityDoDesSingle<GameDataManager>.Get.GetPrincipalTaskModel(taskId);
            if (!principaltasks.Contains(t))
            {
                principaltasks.Add(t);
                Save();
            }
               
        }
        RefreshTaskTotip?.Invoke(FinishTaskNum());
    }
    /// <summary>
    /// 刷新任务列表排序
    /// </summary>
    void RefreshTaskHierarchy()
    {
        // Sorts the model's own daily list in place, so the saved order changes too. The order is
        // descending progress ratio, for example 3/5 (0.6) before 1/10 (0.1). Float division means
        // a target of 0 yields Infinity or NaN instead of throwing.
        List<Task> tasks = everydaytasks;
        tasks.Sort((x, y) =>
        {
            return -((float)x.condition[0].nowAmount / x.condition[0].targetAmount).CompareTo((float)y.condition[0].nowAmount / y.condition[0].targetAmount);
        });
        // Unfinished, unclaimed rows get consecutive sibling indexes 0, 1, 2 in sorted order. The
        // next loop then lifts claimable rows to the top and sinks claimed ones.
        int index = 0;
        for (int i = 0; i < tasks.Count; i++)
        {
            if(!tasks[i].IsGet&&!tasks[i].condition[0].isFinish)
            {
                RefreshHierarchy?.Invoke(tasks[i], index);
                index++;
            }
        }
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].IsGet)
            {
                GetTaskGo?.Invoke(tasks[i], false);
                continue;
            }
            if (tasks[i].condition[0].isFinish)
            {
                GetTaskGo?.Invoke(tasks[i], true);
                continue;
            }
        }
        // The ten-step row is pinned above everything last, so the earlier moves cannot push it
        // down.
        if (TenTaskgo != null)
            TenTaskgo.transform.SetAsFirstSibling();
    }
    /// <summary>
    /// A call with no arguments binds to this overload rather than to the one with a default
    /// parameter, so the ten-step row is counted. For example, two claimable daily tasks plus a
    /// ready ten-step row give 3.
    /// </summary>
    public void RefreshTotip()
    {
        int tenTaskReadyCount = 0;
        if(tenTask!=null)
        {
            if(tenTask.isLook)
            {
                tenTaskReadyCount++;
            }
        }
        RefreshTotip(tenTaskReadyCount);
    }
    public void RefreshTotip(int tenTaskReadyCount=0)
    {
  
        // The first value feeds the overall badge. The pair splits principal counts from daily
        // counts, with the ten-step row added to the daily side.
        RefreshTaskTotip?.Invoke(FinishTaskNum()+tenTaskReadyCount);
        LineOrEvertRefreshTaskTotip?.Invoke(FinshLineTaskNum(principaltasks), FinshLineTaskNum(everydaytasks)+tenTaskReadyCount);
    }
    public void AcceptTenEveryTask()
    {
        // The reward amount is refreshed from Config on every call. The whole task is replaced
        // from Config only when the saved one has no conditions.
        TaskModel.TenEveryTask.awardGold = Config.TenEveryTask.awardGold;
        if (TaskModel.TenEveryTask.condition.Count == 0)
        {
            TaskModel.TenEveryTask = Config.TenEveryTask;
            Save();
        }
    }
    int FinishTaskNum()
    {
        return FinshLineTaskNum(everydaytasks);
    }
    /// <summary>
    /// Counts tasks whose first condition is finished but not yet claimed. For example,
    /// finished-unclaimed, finished-claimed and unfinished tasks give 1.
    /// </summary>
    int FinshLineTaskNum(List<Task> tasks)
    {
        int num = 0;
        foreach (var item in tasks)
        {
            if (item.condition[0].isFinish && !item.IsGet)
                num++;
        }
        return num;
    }


    /// <summary>
    /// 刷新所有任务视图
    /// </summary>
    public void RefreshAllTaskView()
    {
        foreach (var item in principaltasks)
        {
            // Claimed rows are collected and given the claimed look only after the hierarchy pass,
            // so they end up at the bottom.
            GameObject g = AcceptTaskRefreshView?.Invoke(item, false);
            if (item.IsGet)
            {
                getAwardGoList.Add(g);
                continue;
            }
            CheackFinishTask(item);
        }
        Debug.Log("刷新任务试图" + everydaytasks.Count);
        foreach (var item in everydaytasks)
        {
            GameObject g = AcceptTaskRefreshView?.Invoke(item, true);
            if (item.IsGet)
            {
                getAwardGoList.Add(g);
                continue;
            }
            // A claimable daily row is moved to the top before its state is applied.
            if (item.condition[0].isFinish&&!item.IsGet)
            {
                g.transform.SetAsFirstSibling();
                CheackFinishTask(item);
                continue;
            }
            CheackFinishTask(item);
        }
        // The ten-step row is created once per manager, and its TaskGo is kept so RefreshTotip can
        // read isLook.
        if (!tenTaskViewCreated)
        {
            tenTaskViewCreated=true;
            TenTaskgo = AcceptTaskRefreshView?.Invoke(TaskModel.TenEveryTask,true);
            tenTask = TenTaskgo.GetComponent<TaskGo>();
            TenTaskgo.transform.SetAsFirstSibling();
            CheackFinishTask(TaskModel.TenEveryTask);
        }
        RefreshTaskHierarchy();
        foreach (GameObject item in getAwardGoList)
        {
            item.GetComponent<TaskGo>().InGet();
        }
    }
    bool tenTaskViewCreated;
    /// <summary>
    /// 不重新创建直接刷新视图
    /// </summary>
    public void RefreshAllTask()
    {
        // Rebinds the row callbacks, then passes replaceTask true so that each row swaps to the
        // current Task object before it redraws.
        UnityDoDesSingle<UIManager>.Get.GetPanel<TaskPanel>().BindAllGoAction();
        foreach (var item in everydaytasks)
        {
            CheackFinishTask(item,true);
        }
        RefreshTaskHierarchy();
        CheackFinishTask(TaskModel.TenEveryTask,true);
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void RefreshTask(TaskArgs args)
    {
        // Without a network connection, progress is dropped, not queued.
        if(!GameManager.IsHaveWifi)
        {
            return;
        }
        // Only daily tasks and the ten-step task receive progress here; principal tasks are not
        // touched.
        foreach (var item in everydaytasks)
        {
            RefreshData(item, args);
            CheackFinishTask(item);
        }
        RefreshTaskHierarchy();
        RefreshData(TaskModel.TenEveryTask, args);
        CheackFinishTask(TaskModel.TenEveryTask);
    }

    void RefreshData(Task item,TaskArgs args)
    {
        //遍历任务条件
        foreach (var con in item.condition)
        {
            // Conditions already at their target are skipped, so a negative amount cannot lower
            // them. For example, target 5, now 4 and amount 3 gives 7, which is clamped to 5 and
            // finished; now 2 and amount -5 gives 0, unfinished. Save runs once per matching
            // condition.
            if (args.sign == con.conditionSign && con.nowAmount < con.targetAmount)
            {
                //如果标识相同就刷新
                con.nowAmount += args.amount;
                //如果是减的话可能减成负数
                if (con.nowAmount < 0)
                    con.nowAmount = 0;
                if (con.nowAmount >= con.targetAmount)
                {
                    con.nowAmount = con.targetAmount;
                    con.isFinish = true;
                }
                else
                {
                    con.isFinish = false;
                }
                //接取信息下应该刷新UI和任务数据
                Save();
            }
        }
    }

    /// <summary>
    /// The row is redrawn first. The first unfinished condition routes to the not-finished view,
    /// and a finished but claimed task stops silently. Only a task with every condition finished
    /// and not claimed triggers the finished view and badge refresh, and an empty condition list
    /// counts as finished.
    /// </summary>
    private void CheackFinishTask(Task item, bool replaceTask = false)
    {
        RefreshTaskView?.Invoke(item, replaceTask);
        foreach (var condit in item.condition)
        {
            if (condit.isFinish == false)
            {
                RefreshNoFinishTaskView?.Invoke(item);
                return;      
            }else if (item.IsGet)
            {
                return;
            }
        }
        FinishTask(item);
        RefreshTotip();
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    /// <param name="item"></param>
    private void FinishTask(Task item)
    {
        RefreshFinishTaskView?.Invoke(item);
    }

    public void GetAward(Task item)
    {
        // Principal tasks are checked first. The ten-step task is in neither list, so for it only
        // the badge refresh runs.
        if (principaltasks.Contains(item))
        {
            principaltasks[principaltasks.IndexOf(item)].IsGet = true;
            Save();
        }
        else if (everydaytasks.Contains(item))
        {
            everydaytasks[everydaytasks.IndexOf(item)].IsGet = true;
            Save();
        }
        RefreshTotip();
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    public void Save()
    {
        //更新任务文件
        JsonTool.Save(TaskModel);
    }
    List<GameObject> getAwardGoList = new List<GameObject>();
}
