// Stand-in for the Unity engine: UI ScrollRect; a drag moves content with the pointer, kept within the
// scroll rect's own area (content anchored at its top left) (UnityEngine.UI).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 hidden = m_Content.sizeDelta - ((RectTransform)transform).sizeDelta;
            Vector2 p = m_Content.anchoredPosition + eventData.delta;
            m_Content.anchoredPosition = new Vector2(Math.Clamp(p.x, -Math.Max(hidden.x, 0), 0), Math.Clamp(p.y, 0, Math.Max(hidden.y, 0)));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
