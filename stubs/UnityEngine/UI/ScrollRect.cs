// Stand-in for Unity's UnityEngine.UI.ScrollRect: keeps its settings and the horizontal scroll position (0..1 unless unrestricted).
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

        private float m_HorizontalNormalizedPosition;

        public RectTransform content { get; set; }

        public bool vertical { get; set; } = true;

        public MovementType movementType { get; set; } = MovementType.Elastic;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = movementType == MovementType.Unrestricted ? value : Mathf.Clamp01(value); }
        }
    }
}
