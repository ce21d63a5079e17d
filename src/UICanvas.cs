/*
 * Keeps the last awakened canvas in a static field so that panels can be parented to it.
 */
using UnityEngine;

/// <summary>
/// 常驻UI画布，所有面板挂在它下面。
/// </summary>
public class UICanvas : MonoBehaviour
{
    public static UICanvas instance;

    void Awake()
    {
        instance = this;
    }
}
