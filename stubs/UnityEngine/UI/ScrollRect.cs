// Stand-in for Unity's UnityEngine.UI.ScrollRect: keeps its settings and the horizontal scroll position (0..1 unless unrestricted).
// A move of its content turns the position by the move's share of the content's width (the view is not measured); a new
// position is reported through onValueChanged at the end of the frame.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private float m_HorizontalNormalizedPosition;
        private float m_ReportedPosition;
        private float m_ContentX;
        private bool m_ContentSeen;

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public RectTransform content { get; set; }

        public bool vertical { get; set; } = true;

        public MovementType movementType { get; set; } = MovementType.Elastic;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = movementType == MovementType.Unrestricted ? value : Mathf.Clamp01(value); }
        }

        private void LateUpdate()
        {
            if (content != null)
            {
                float x = content.localPosition.x;
                if (m_ContentSeen && x != m_ContentX && content.rect.width > 0f)
                {
                    horizontalNormalizedPosition -= (x - m_ContentX) / content.rect.width;
                }
                m_ContentX = x;
                m_ContentSeen = true;
            }
            if (m_HorizontalNormalizedPosition != m_ReportedPosition)
            {
                m_ReportedPosition = m_HorizontalNormalizedPosition;
                onValueChanged.Invoke(new Vector2(m_HorizontalNormalizedPosition, 0f));
            }
        }
    }
}
