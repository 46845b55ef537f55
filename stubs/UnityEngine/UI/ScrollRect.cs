// Stand-in for the Unity engine: UI ScrollRect; drags move content inside the view, and the normalized
// positions are read from and written to content.anchoredPosition (UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>No inertia is simulated; the value is kept for callers that set and read it.</summary>
        public Vector2 velocity { get; set; }

        // How far content reaches past the view on each axis (content is anchored at the view's top left).
        private Vector2 Hidden
        {
            get
            {
                RectTransform view = m_Viewport != null ? m_Viewport : (RectTransform)transform;
                return m_Content.sizeDelta - view.sizeDelta;
            }
        }

        /// <summary>0 = left edge shown, 1 = right edge shown.</summary>
        public float horizontalNormalizedPosition
        {
            get { return Hidden.x <= 0 ? 0 : -m_Content.anchoredPosition.x / Hidden.x; }
            set { SetContent(new Vector2(-value * Math.Max(Hidden.x, 0), m_Content.anchoredPosition.y)); }
        }

        /// <summary>1 = top edge shown, 0 = bottom edge shown.</summary>
        public float verticalNormalizedPosition
        {
            get { return Hidden.y <= 0 ? 1 : 1 - m_Content.anchoredPosition.y / Hidden.y; }
            set { SetContent(new Vector2(m_Content.anchoredPosition.x, (1 - value) * Math.Max(Hidden.y, 0))); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        private void SetContent(Vector2 position)
        {
            if (m_Content.anchoredPosition == position)
            {
                return;
            }
            m_Content.anchoredPosition = position;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            velocity = Vector2.zero;
        }

        /// <summary>Moves content with the pointer along the enabled axes, kept within the view.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 p = m_Content.anchoredPosition;
            Vector2 hidden = Hidden;
            if (m_Horizontal)
            {
                p.x = Math.Clamp(p.x + eventData.delta.x, -Math.Max(hidden.x, 0), 0);
            }
            if (m_Vertical)
            {
                p.y = Math.Clamp(p.y + eventData.delta.y, 0, Math.Max(hidden.y, 0));
            }
            SetContent(p);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
