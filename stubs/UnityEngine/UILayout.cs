// Stand-in for Unity's canvas components (Canvas, CanvasGroup, GraphicRaycaster) and
// UnityEngine.UI's GridLayoutGroup: they hold their settings; the start command reads them
// (a disabled GraphicRaycaster refuses clicks on its panel). The grid places its active children
// in cells, row by row from the upper left, aligned in its rect by childAlignment.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_WorldCamera;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    /// <summary>
    /// Only alpha is held in this stub; Unity's CanvasGroup also has interactable, blocksRaycasts
    /// and ignoreParentGroups.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        /// <summary>
        /// This grid only repositions children, every LateUpdate, with no padding, start corner,
        /// start axis or constraint. Unity's GridLayoutGroup also resizes each child to cellSize
        /// and does its work during the layout rebuild.
        /// </summary>
        void LateUpdate()
        {
            var children = new System.Collections.Generic.List<Transform>();
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf) children.Add(child);
            }
            if (children.Count == 0) return;
            Vector2 size = ((RectTransform)transform).sizeDelta;
            Vector2 step = m_CellSize + m_Spacing;
            int columns = Mathf.Clamp(Mathf.FloorToInt((size.x + m_Spacing.x) / step.x), 1, children.Count);
            int rows = Mathf.CeilToInt(children.Count / (float)columns);
            Vector2 used = new Vector2(columns * step.x - m_Spacing.x, rows * step.y - m_Spacing.y);
            int anchor = (int)m_ChildAlignment;
            float left = -size.x / 2 + (size.x - used.x) * (anchor % 3) / 2f;
            float top = size.y / 2 - (size.y - used.y) * (anchor / 3) / 2f;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].localPosition = new Vector3(left + (i % columns) * step.x + m_CellSize.x / 2,
                    top - (i / columns) * step.y - m_CellSize.y / 2, children[i].localPosition.z);
            }
        }
    }
}
