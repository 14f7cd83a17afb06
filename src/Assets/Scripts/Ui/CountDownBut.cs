/*
 * A button that runs ClickAction and then locks itself for countDown seconds, showing the seconds
 * left on its child Text and restoring the label when done or disabled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点一次后要倒计时几秒才能再点的按钮（看视频按钮，防止连点），倒计时显示在按钮的文字上
/// </summary>
public class CountDownBut : MonoBehaviour
{
    /// <summary>
    /// 点击时做的事
    /// </summary>
    public Action ClickAction;
    /// <summary>
    /// 倒计时秒数
    /// </summary>
    public int countDown = 3;

    private Button button;
    private Text text;
    private string defaultText;
    private Coroutine coroutine;

    void Awake()
    {
        button = GetComponent<Button>();
        text = GetComponentInChildren<Text>();
        defaultText = text.text;
        button.onClick.AddListener(() =>
        {
            ClickAction?.Invoke();
            // The action runs before the lock starts; while locked the button is not interactable,
            // so only one countdown runs at a time.
            coroutine = StartCoroutine(CountDown());
        });
    }

    //隐藏时倒计时跟着停下，按钮恢复
    void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        button.interactable = true;
        text.text = defaultText;
    }

    IEnumerator CountDown()
    {
        button.interactable = false;
        // With countDown 3 the label shows 3s, 2s and 1s for one second each; at 0 or less the
        // button unlocks at once.
        for (int i = countDown; i > 0; i--)
        {
            text.text = $"{i}s";
            yield return new WaitForSeconds(1);
        }
        text.text = defaultText;
        button.interactable = true;
        coroutine = null;
    }
}
