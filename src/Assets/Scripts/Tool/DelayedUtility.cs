/*
 * Runs actions later on this component's coroutines; both methods return the Coroutine so that a
 * caller can stop it with StopCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 延时调用：通过单例 UnityDoDesSingle&lt;DelayedUtility&gt;.Get 使用
/// </summary>
public class DelayedUtility : MonoBehaviour
{
    /// <summary>
    /// time 秒后执行一次
    /// </summary>
    public Coroutine DelayedFunc(Action action, float time)
    {
        return StartCoroutine(Tool.DelayedAction(action, time));
    }

    /// <summary>
    /// 每隔 time 秒执行一次，一直循环
    /// </summary>
    public Coroutine DelayedWhileFunc(Action action, float time)
    {
        return StartCoroutine(WhileFunc(action, time));
    }

    private IEnumerator WhileFunc(Action action, float time)
    {
        // Never ends by itself: the first call comes after one full interval, then once per
        // interval until it is stopped or its GameObject is deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }
    }
}
