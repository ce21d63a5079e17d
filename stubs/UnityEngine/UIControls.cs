// Stand-in for UnityEngine.UI's controls (Selectable, Button, Slider, InputField, ScrollRect):
// their state and events, driven by the pointer events the start command sends.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Only the serialized flag is read here; Unity's IsInteractable also returns false when a
        /// parent CanvasGroup has interactable turned off.
        /// </summary>
        public bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] protected float m_Value;

        public float value
        {
            get { return m_Value; }
            // This setter always clamps to 0..1 and raises no event. Unity's Slider clamps to its
            // minValue..maxValue, which are 0 and 1 by default. It may also round to whole
            // numbers, and it invokes onValueChanged.
            set { m_Value = Math.Max(0f, Math.Min(1f, value)); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit ?? (m_OnEndEdit = new SubmitEvent()); }
            set { m_OnEndEdit = value; }
        }

        public string text
        {
            get { return m_Text; }
            // This setter stores the text as given. Unity's InputField also applies characterLimit
            // and content validation and invokes onValueChanged. For password content it shows a
            // masked form in textComponent.
            set
            {
                string v = value ?? string.Empty;
                if (v == m_Text)
                {
                    return;
                }
                m_Text = v;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = v;
                }
                if (m_Placeholder != null)
                {
                    m_Placeholder.enabled = v.Length == 0;
                }
            }
        }
    }

    /// <summary>
    /// Content and view are taken as centred on each other's parent space (anchors are not modelled):
    /// normalized 0 puts the content's left/bottom edge on the view's, 1 its right/top edge.
    /// Dragging moves the content with the pointer on the enabled axes, clamped; no inertia.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [NonSerialized] private bool m_Dragging;
        [NonSerialized] private Vector2 m_PointerStart;
        [NonSerialized] private Vector3 m_ContentStart;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(true); }
            set { SetNormalized(value, true); }
        }

        private float Hidden(bool x)
        {
            Vector2 c = m_Content.sizeDelta, v = m_Viewport.sizeDelta;
            return x ? c.x - v.x : c.y - v.y;
        }

        private float GetNormalized(bool x)
        {
            float size = x ? m_Content.sizeDelta.x : m_Content.sizeDelta.y;
            float contentMin = (x ? m_Content.localPosition.x : m_Content.localPosition.y) - size / 2;
            float viewMin = -(x ? m_Viewport.sizeDelta.x : m_Viewport.sizeDelta.y) / 2;
            float hidden = Hidden(x);
            if (hidden <= 0)
            {
                return viewMin > contentMin ? 1 : 0;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalized(float value, bool x)
        {
            float size = x ? m_Content.sizeDelta.x : m_Content.sizeDelta.y;
            float viewMin = -(x ? m_Viewport.sizeDelta.x : m_Viewport.sizeDelta.y) / 2;
            float p = viewMin - value * Hidden(x) + size / 2;
            Vector3 lp = m_Content.localPosition;
            if (x) lp.x = p; else lp.y = p;
            m_Content.localPosition = lp;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            m_Dragging = true;
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content.localPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            // This stub uses the raw screen-space pointer offset, so the content moves one local
            // unit per screen pixel. Unity's ScrollRect first converts the pointer into the
            // viewport's local coordinates, which accounts for canvas scale.
            Vector2 move = eventData.position - m_PointerStart;
            if (m_Horizontal)
            {
                DragAxis(m_ContentStart.x + move.x, true);
            }
            if (m_Vertical)
            {
                DragAxis(m_ContentStart.y + move.y, false);
            }
        }

        private void DragAxis(float p, bool x)
        {
            if (Hidden(x) <= 0)
            {
                return;
            }
            Vector3 lp = m_Content.localPosition;
            if (x) lp.x = p; else lp.y = p;
            m_Content.localPosition = lp;
            SetNormalized(Math.Max(0f, Math.Min(1f, GetNormalized(x))), x);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }
    }
}
