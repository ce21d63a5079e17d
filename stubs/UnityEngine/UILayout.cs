// Stand-in for Unity's canvas components (Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster) and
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

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = value; } }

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
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount) columns = m_ConstraintCount;
            else if (m_Constraint == Constraint.FixedRowCount) columns = Mathf.CeilToInt(children.Count / (float)m_ConstraintCount);
            else columns = Mathf.FloorToInt((size.x + m_Spacing.x) / step.x);
            columns = Mathf.Clamp(columns, 1, children.Count);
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
