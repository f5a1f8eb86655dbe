/*
 * Swaps two overlapping character images and repositions their two backdrop images. A fast
 * horizontal drag swaps the images' x positions once per gesture, while a tap without such a drag
 * swaps which image draws on top. After either change the backdrops are moved and a message goes
 * up the hierarchy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Game.Common.Delegate;
using UnityEngine.UI;

namespace Game.Main.Avatar
{
	public class Dragable : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
	{

		private const int RATIO = 30;

		public Image left;
		public Image right;

		public Image front;
		public Image back;

		private bool hasChange;
		/// <summary>
		/// Marks that the current gesture already swapped positions, so the release is not also
		/// treated as a draw-order tap.
		/// </summary>
		private bool hasScroll;

		private bool isLeftTop;

		/// <summary>
		/// Flips on every position swap; while true, ChangeBgPosition exchanges the backdrops
		/// instead of placing them by draw order.
		/// </summary>
		private bool isPosition;

		public event DelegateConstant.VoidDelegate frontAndBackChanged;
		public event DelegateConstant.VoidDelegate leftAndRightChanged;

		private Vector2 leftVector = new Vector2(-140f,-184f);
		private Vector2 rightVector = new Vector2(135f, -187f);

		// Use this for initialization
		void Start()
		{

		}

		#region IDragHandler implementation
		public void OnDrag(PointerEventData eventData)
		{
			// The threshold applies to a single drag event's delta, not a running total: one
			// 40-pixel move swaps, eight 10-pixel moves do not.
			if (Mathf.Abs(eventData.delta.x) > RATIO && !hasScroll)
			{
				hasScroll = true;
				ChangePosition();
			}
		}

		public void OnPointerDown(PointerEventData data)
		{
			hasChange = true;

		}

		public void OnPointerUp(PointerEventData data)
		{
			if (hasChange && !hasScroll)
			{
				if (frontAndBackChanged != null)
				{
					frontAndBackChanged();
				}

				// In UGUI a higher sibling index draws on top, so if left is above right it is
				// moved below and isLeftTop becomes false; otherwise left is raised.
				if (left.rectTransform.GetSiblingIndex() > right.rectTransform.GetSiblingIndex())
				{
					left.rectTransform.SetSiblingIndex(0);
					right.rectTransform.SetSiblingIndex(1);
	                isLeftTop = false;
					ChangeBgPosition();
				}
				else
				{
					right.rectTransform.SetSiblingIndex(0);
					left.rectTransform.SetSiblingIndex(1);
	                isLeftTop = true;
					ChangeBgPosition();
				}
			}
			// Reset here so the next gesture can swap again; ChangeCharacterIndex is sent on every
			// release, whether tap or drag.
			hasScroll = false;
			SendMessageUpwards("ChangeCharacterIndex");
		}
		#endregion

		private void ChangePosition()
		{
			isPosition = !isPosition;
			if (leftAndRightChanged != null)
			{
				leftAndRightChanged();
			}
			// Whichever image is further right moves to x=-85 and the other to x=100, both at
			// y=-25, so images sitting at those two spots trade places.
			if (left.rectTransform.anchoredPosition.x > right.rectTransform.anchoredPosition.x)
			{
				left.rectTransform.anchoredPosition = new Vector2(-85f, -25f);
				right.rectTransform.anchoredPosition = new Vector2(100f, -25f);
				ChangeBgPosition();
			}
			else
			{
				left.rectTransform.anchoredPosition = new Vector2(100f, -25f);
				right.rectTransform.anchoredPosition = new Vector2(-85f, -25f);
				ChangeBgPosition();
			}
			SendMessageUpwards("ChangeCharacterPosition");
		}

	    private void ChangeBgPosition()
	    {
	        // When isPosition is true the two backdrops exchange positions; otherwise the front
	        // backdrop goes to the left spot when the left image is on top, else to the right.
	        if(isPosition)
	        {
	            ChangeBg();
	        }
	        else
	        {
	            if(isLeftTop)
	            {
	                front.rectTransform.anchoredPosition = leftVector;
	                back.rectTransform.anchoredPosition = rightVector;
	            }
	            else
	            {
	                front.rectTransform.anchoredPosition = rightVector;
	                back.rectTransform.anchoredPosition = leftVector;
	            }
	        }

	    }

	    private void ChangeBg()
		{
			Vector2 temp = new Vector2();
			temp = front.GetComponent<RectTransform>().anchoredPosition;
			front.GetComponent<RectTransform>().anchoredPosition = back.rectTransform.anchoredPosition;	
			back.rectTransform.anchoredPosition = temp;
		}

	}
}
