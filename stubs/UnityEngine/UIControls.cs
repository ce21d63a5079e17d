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

        /// <summary>Like Unity: false when itself or an enclosing enabled CanvasGroup is not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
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
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent()); }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        protected virtual void Set(float input)
        {
            float v = Math.Max(Math.Min(m_MinValue, m_MaxValue), Math.Min(Math.Max(m_MinValue, m_MaxValue), input));
            if (m_WholeNumbers)
            {
                v = (float)Math.Round(v);
            }
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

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

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit ?? (m_OnEndEdit = new SubmitEvent()); }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent()); }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                {
                    v = v.Substring(0, m_CharacterLimit);
                }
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
                onValueChanged.Invoke(v);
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
        [NonSerialized] private Vector2 m_Normalized;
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

        public Vector2 velocity
        {
            get { return Vector2.zero; }
            set { }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(true); }
            set { SetNormalized(value, true); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(false); }
            set { SetNormalized(value, false); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(true), GetNormalized(false)); }
            set { SetNormalized(value.x, true); SetNormalized(value.y, false); }
        }

        public void StopMovement() { }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform ?? GetComponent<RectTransform>(); }
        }

        private float Hidden(bool x)
        {
            Vector2 c = m_Content.sizeDelta, v = viewRect.sizeDelta;
            return x ? c.x - v.x : c.y - v.y;
        }

        private float GetNormalized(bool x)
        {
            if (m_Content == null)
            {
                return x ? m_Normalized.x : m_Normalized.y;
            }
            float size = x ? m_Content.sizeDelta.x : m_Content.sizeDelta.y;
            float contentMin = (x ? m_Content.localPosition.x : m_Content.localPosition.y) - size / 2;
            float viewMin = -(x ? viewRect.sizeDelta.x : viewRect.sizeDelta.y) / 2;
            float hidden = Hidden(x);
            if (hidden <= 0)
            {
                return viewMin > contentMin ? 1 : 0;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalized(float value, bool x)
        {
            if (m_Content == null)
            {
                if (x) m_Normalized.x = value; else m_Normalized.y = value;
                return;
            }
            float size = x ? m_Content.sizeDelta.x : m_Content.sizeDelta.y;
            float viewMin = -(x ? viewRect.sizeDelta.x : viewRect.sizeDelta.y) / 2;
            float p = viewMin - value * Hidden(x) + size / 2;
            Vector3 lp = m_Content.localPosition;
            if (x) lp.x = p; else lp.y = p;
            m_Content.localPosition = lp;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_Dragging = true;
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content.localPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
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
