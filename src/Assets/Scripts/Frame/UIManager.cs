/*
 * Loads each BaseUI panel class from Resources "UI/" the first time it is opened and keeps it in a
 * dictionary keyed by that class, so later opens reuse the same object. Panels are parented under
 * one node per UILevel, inside a canvas the manager builds under itself on first use. HideUI only
 * deactivates a panel and keeps it cached. CloseUI also drops it from the cache and destroys it,
 * so the next OpenUI loads a fresh copy and runs Init again. Tips are passed straight to Tooltip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// 界面管理：第一次打开某界面时从 Resources/UI 加载预制体、放到画布对应层级下并 Init，
/// 之后每次打开只调 Open；隐藏、关闭（销毁）、查找界面，以及弹提示
/// </summary>
public class UIManager : UnityDoDesSingle<UIManager>
{
    private const string UIPath = "UI/";

    /// <summary>
    /// Keyed by typeof(T), so each panel class has at most one live instance.
    /// </summary>
    private readonly Dictionary<Type, BaseUI> panels = new Dictionary<Type, BaseUI>();

    /// <summary>
    /// Filled only by GetLevelParent, at the moment the canvas is built.
    /// </summary>
    private readonly Dictionary<UILevel, Transform> levelParents = new Dictionary<UILevel, Transform>();

    private Transform canvas;

    /// <summary>
    /// 取某层级的节点；第一次用时建画布，画布下按 UILevel 的顺序各建一个层级节点
    /// </summary>
    private Transform GetLevelParent(UILevel level)
    {
        // This also comes out true once the canvas object has been destroyed, because Unity's null
        // check covers destroyed objects; in that case the canvas is rebuilt.
        if (canvas == null)
        {
            GameObject go = new GameObject("UICanvas");
            go.AddComponent<Canvas>();
            go.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            go.transform.SetParent(transform);
            canvas = go.transform;
            // Clearing first is required on a rebuild: without it, Add would throw on the level
            // keys left over from the old canvas.
            levelParents.Clear();
            // Level nodes are created in enum order, so that order becomes their sibling order
            // under the canvas.
            foreach (UILevel item in Enum.GetValues(typeof(UILevel)))
            {
                GameObject levelGo = new GameObject(item.ToString());
                levelGo.transform.SetParent(canvas);
                levelParents.Add(item, levelGo.transform);
            }
        }
        return levelParents[level];
    }

    /// <summary>
    /// 打开界面：没加载过就先加载并 Init，然后放到本层最上面并 Open
    /// </summary>
    public void OpenUI<T>(BaseUIData data = null) where T : BaseUI
    {
        T panel = GetPanel<T>();
        if (panel == null)
        {
            panel = LoadPanel<T>();
        }
        // Moves the panel to the end of its level node, so it draws over the other panels on the
        // same level.
        panel.transform.SetAsLastSibling();
        panel.Open(data);
    }

    /// <summary>
    /// 隐藏界面（不销毁）
    /// </summary>
    public void HideUI<T>() where T : BaseUI
    {
        T panel = GetPanel<T>();
        if (panel != null)
        {
            panel.Hide();
        }
    }

    /// <summary>
    /// 关闭界面：隐藏后销毁，下次打开重新加载
    /// </summary>
    public void CloseUI<T>() where T : BaseUI
    {
        T panel = GetPanel<T>();
        if (panel != null)
        {
            panel.Hide();
            panels.Remove(typeof(T));
            Destroy(panel.gameObject);
        }
    }

    /// <summary>
    /// 取已加载的界面，没加载过返回 null
    /// </summary>
    public T GetPanel<T>() where T : BaseUI
    {
        // A panel destroyed outside CloseUI compares equal to null here, so it counts as not
        // loaded and OpenUI loads it again.
        if (panels.TryGetValue(typeof(T), out BaseUI panel) && panel != null)
        {
            return (T)panel;
        }
        return null;
    }

    /// <summary>
    /// 弹出提示
    /// </summary>
    public void ShowTipPanel(string str)
    {
        Tooltip.ShowTooltip(str);
    }

    private T LoadPanel<T>() where T : BaseUI
    {
        //预制体名字是界面的实例属性，加载前先读出来（只读属性，不运行构造）
        T info = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        // An empty UIPrefabName falls back to the class name, so a class named X loads "UI/X".
        // UILevel is read from the same uninitialised object.
        string prefabName = string.IsNullOrEmpty(info.UIPrefabName) ? typeof(T).Name : info.UIPrefabName;

        T prefab = Resources.Load<T>(UIPath + prefabName);
        T panel = Instantiate(prefab, GetLevelParent(info.UILevel));
        // Replaces the "(Clone)" suffix that Instantiate adds, so the object carries the prefab's
        // name.
        panel.gameObject.name = prefabName;
        panels[typeof(T)] = panel;
        // The panel is cached before Init runs, so GetPanel<T> already finds it during Init.
        panel.Init();
        return panel;
    }
}
