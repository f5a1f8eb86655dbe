// Stand-in for AsPerSpec.CarouselToggler: sits on a ScrollRect and snaps its content so that the active
// item nearest to the middle is centred.
using UnityEngine;
using UnityEngine.UI;

namespace AsPerSpec
{
    public class CarouselToggler : MonoBehaviour
    {
        public void SnapToClosest()
        {
            RectTransform content = GetComponent<ScrollRect>().content;
            if (content == null)
            {
                return;
            }
            RectTransform closest = null;
            float distance = float.MaxValue;
            for (int i = 0; i < content.childCount; i++)
            {
                RectTransform item = content.GetChild(i) as RectTransform;
                if (item == null || !item.gameObject.activeSelf)
                {
                    continue;
                }
                float d = Mathf.Abs(content.anchoredPosition.x + item.anchoredPosition.x);
                if (d < distance)
                {
                    distance = d;
                    closest = item;
                }
            }
            if (closest != null)
            {
                content.anchoredPosition = new Vector2(-closest.anchoredPosition.x, content.anchoredPosition.y);
            }
        }
    }
}
