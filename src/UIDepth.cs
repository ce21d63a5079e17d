/*
 * Applies a sorting order each time the object is enabled: for UI it makes the object's own Canvas
 * override sorting, and otherwise it sets the order on every Renderer beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI;

    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        if (isUI)
        {
            Canvas can = GetComponent<Canvas>();

            if (can == null)
            {
                // A Canvas is added when absent so that the order has something to apply to.
                can = this.gameObject.AddComponent<Canvas>();
            }

            can.overrideSorting = true;
            can.sortingOrder = order;
        }
        else
        {
            Renderer[] rs = GetComponentsInChildren<Renderer>();

            foreach (var item in rs)
            {
                item.sortingOrder = order;
            }
        }
    }
}
