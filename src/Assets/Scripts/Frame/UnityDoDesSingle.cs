/*
 * Resolves one shared T per closed generic type. It reuses a T already in the scene or creates a
 * new object named after T, and in both cases marks the object to survive scene loads.
 */
using UnityEngine;

/// <summary>
/// 单例基类：UnityDoDesSingle&lt;T&gt;.Get 取场景中已有的 T，没有就新建一个以 T 命名的物体挂上 T，切场景不销毁
/// </summary>
public class UnityDoDesSingle<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Get
    {
        get
        {
            // After the instance is destroyed this check passes again, and a replacement is looked
            // up or created.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance != null)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}
