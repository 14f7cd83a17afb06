/*
 * Runs the first-play guide as a list of steps taken from the children of the scene object named
 * Guide. FindGuideInfo must run first to fill the list and hide every step. StartGuideOver then
 * shows a step by its 1-based number, and each NextGuideOver hides the current step and shows the
 * next. Past the last step the guide ends: the finished flag is saved locally and reported to the
 * server.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导：第一关打开游戏时开始。
/// 每一步是场景里 "Guide" 物体下的一个子物体（手指、遮罩），按顺序显示；
/// 玩家做完一步（开始游戏、找到不同、提现时微信登录）就到下一步，全部做完上报服务器。
/// </summary>
public class GuideManager : UnityDoDesSingle<GuideManager>
{
    private readonly List<GameObject> guideSteps = new List<GameObject>();

    /// <summary>
    /// 当前步骤，从1开始
    /// </summary>
    private int currIndex;

    /// <summary>
    /// 引导是否正在进行
    /// </summary>
    public bool IBeStart { get; private set; }

    /// <summary>
    /// 找到场景里的引导步骤，先全部隐藏
    /// </summary>
    public void FindGuideInfo()
    {
        guideSteps.Clear();
        GameObject guide = GameObject.Find("Guide");
        if (guide == null)
        {
            return;
        }
        for (int i = 0; i < guide.transform.childCount; i++)
        {
            GameObject step = guide.transform.GetChild(i).gameObject;
            step.SetActive(false);
            guideSteps.Add(step);
        }
    }

    /// <summary>
    /// 从第 index 步开始引导（已完成过引导、场景里没有引导步骤时不开始）
    /// </summary>
    public void StartGuideOver(int index)
    {
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide || index > guideSteps.Count)
        {
            return;
        }
        IBeStart = true;
        currIndex = index;
        // Steps are numbered from 1, so step N sits at index N-1; with three steps,
        // StartGuideOver(1) shows the first child.
        guideSteps[currIndex - 1].SetActive(true);
    }

    /// <summary>
    /// 完成当前这一步，显示下一步；最后一步做完引导结束
    /// </summary>
    public void NextGuideOver()
    {
        if (!IBeStart)
        {
            return;
        }
        guideSteps[currIndex - 1].SetActive(false);
        currIndex++;
        if (currIndex <= guideSteps.Count)
        {
            guideSteps[currIndex - 1].SetActive(true);
            return;
        }
        // Reached once currIndex passes the count: starting at 1 with three steps, the third
        // NextGuideOver makes it 4.
        IBeStart = false;
        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide = true;
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
        //服务器的 GuideIndex 为1表示已完成引导（见 HttpTool.WXSion）
        UnityDoDesSingle<HttpTool>.Get.UpGuidin(1);
    }
}
