/*
 * Runs coroutines on one object made on first use and kept across scene loads, so they go on after
 * whatever started them is destroyed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 在常驻物体上运行协程，不随发起者销毁而中断
/// </summary>
public class EffectTimer : MonoBehaviour
{
    private static EffectTimer instance;

    public static Coroutine Do(IEnumerator routine)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("EffectTimer");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<EffectTimer>();
        }
        return instance.StartCoroutine(routine);
    }
}
