/*
 * Extension methods that find a descendant by name through a recursive depth-first search, in
 * GameObject and Component forms with typed variants. A further helper parents a transform and
 * resets its local pose.
 */
using UnityEngine;

/// <summary>
/// 查找子物体与挂接的扩展方法
/// </summary>
public static class UIExtensions
{
    /// <summary>
    /// 按名字深度优先查找子物体（包括未激活的，不含自身）
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        Transform child = FindInChildren(go.transform, name);
        return child == null ? null : child.gameObject;
    }

    public static T FindChild<T>(this GameObject go, string name) where T : Component
    {
        Transform child = FindInChildren(go.transform, name);
        // Gives null when either the child or the component is missing.
        return child == null ? null : child.GetComponent<T>();
    }

    public static GameObject FindChild(this Component comp, string name)
    {
        return comp.gameObject.FindChild(name);
    }

    public static T FindChild<T>(this Component comp, string name) where T : Component
    {
        return comp.gameObject.FindChild<T>(name);
    }

    /// <summary>
    /// 挂到parent下并重置本地位置、旋转、缩放
    /// </summary>
    public static void AttachTo(this Transform trans, Transform parent)
    {
        // Passing false keeps local values, which are then reset so the object sits at the
        // parent's origin, unrotated, at unit scale.
        trans.SetParent(parent, false);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    private static Transform FindInChildren(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // A child is checked before its subtree. With duplicate names, a deep match in an
            // earlier child wins over a direct later child.
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindInChildren(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
