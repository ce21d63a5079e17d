/*
 * Gives each component type T a single lazily resolved instance. The first read of Instance looks
 * for an existing T in the loaded scenes. If none is found, it creates a GameObject named after T,
 * adds T to it and marks it DontDestroyOnLoad.
 */
using UnityEngine;


/// <summary>
/// Mb单例模式.
/// 所有被继承的类 不能在awake中实例化其他需要挂载MonoBehaviour的脚本。
/// </summary>
public class MonoSingleMode<T> : MonoBehaviour where T : Component
{
    private static T instance = null;
    /// <summary>
    /// 单例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (MonoSingleMode<T>.instance == null)
            {
                // An instance found in the scene here is not marked DontDestroyOnLoad, unlike one
                // created below.
                MonoSingleMode<T>.instance = (UnityEngine.Object.FindObjectOfType(typeof(T)) as T);
                if (MonoSingleMode<T>.instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    MonoSingleMode<T>.instance = go.AddComponent<T>();
                    UnityEngine.Object.DontDestroyOnLoad(go);
                }
            }
            return MonoSingleMode<T>.instance;
        }
    }
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
