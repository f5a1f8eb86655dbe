/*
 * Lets the user drag one of two overlapping character images sideways to swap their slots, or tap
 * it to change which one draws on top. Start reads both images' current positions as the left and
 * right slots. A drag moves only this image, clamped between the slots. On release past a
 * threshold both images swap, otherwise both return. After each change BgLocation puts the
 * foreground backdrop on the side of the top image, and a message goes up the hierarchy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Main.Avatar
{
	public class ItemDragable : MonoBehaviour, IBeginDragHandler , IEndDragHandler , IDragHandler,IPointerClickHandler{

	    public Image nextItem;
		/// <summary>
		/// The Image on this object; nextItem is its partner.
		/// </summary>
		private Image currentItem;

		//　Direction is left?
		private bool isLeft ;
		private bool isTop;

		private bool hasChange;
		private bool dragable;
	    /// <summary>
	    /// Sum of horizontal drag deltas in the current gesture; reset to 0 at every drag end.
	    /// </summary>
	    private float diffDistance;

		public Image foreGround;
		public Image backGround;

		/// <summary>
		/// groundLeft and groundRight are fixed backdrop spots; bodyLeft and bodyRight are replaced
		/// in Start by the images' actual positions.
		/// </summary>
		private Vector2 groundLeft = new Vector2(-125,-184);
		private Vector2 groundRight = new Vector2(126, -187);

		private Vector2 bodyLeft = new Vector2(-85,-25);
	    private Vector2 bodyRight = new Vector2(100, -25);

		private float trigerDistance=20;

		void Start()
		{
			currentItem = gameObject.GetComponent<Image>();
			isLeft = GetCurrentDirection();
			isTop =  GetCurrentTop();

			// Whichever image has the smaller x defines bodyLeft; equal x counts as this image
			// being on the left.
			if(isLeft)
			{
				bodyLeft =  currentItem.rectTransform.anchoredPosition;
				bodyRight =  nextItem.rectTransform.anchoredPosition;
			}
			else
			{
				bodyLeft =  nextItem.rectTransform.anchoredPosition;
				bodyRight =  currentItem.rectTransform.anchoredPosition;
			}
			isLeft = GetCurrentDirection();
			isTop =  GetCurrentTop();
			BgLocation();
		}

		#region IDragHandler implementation
		private void BgLocation()
		{
			// The foreground backdrop follows the top image. If this image is on top and on the
			// left, it gets groundLeft; if the partner is on top while this image is on the left,
			// it gets groundRight. The foreground always takes sibling index 1 so it draws over
			// the background.
			if(isTop)
			{
				if(isLeft)
				{
					foreGround.rectTransform.anchoredPosition = groundLeft;
					foreGround.rectTransform.SetSiblingIndex(1);
					backGround.rectTransform.anchoredPosition = groundRight;
					backGround.rectTransform.SetSiblingIndex(0);
				}
				else
				{
					foreGround.rectTransform.anchoredPosition = groundRight;
					foreGround.rectTransform.SetSiblingIndex(1);
					backGround.rectTransform.anchoredPosition = groundLeft;
					backGround.rectTransform.SetSiblingIndex(0);
				}
			}
			else
			{
				if(isLeft)
				{
					foreGround.rectTransform.anchoredPosition = groundRight;
					foreGround.rectTransform.SetSiblingIndex(1);
					backGround.rectTransform.anchoredPosition = groundLeft;
					backGround.rectTransform.SetSiblingIndex(0);
				}
				else
				{
					foreGround.rectTransform.anchoredPosition = groundLeft;
					foreGround.rectTransform.SetSiblingIndex(1);
					backGround.rectTransform.anchoredPosition = groundRight;
					backGround.rectTransform.SetSiblingIndex(0);
				}
			}
		}
		public void OnDrag(PointerEventData eventData)
		{
			diffDistance  += eventData.delta.x ;	

			// Only drags toward the other slot move the image. For example, with slots at x=-85
			// and 100 and this image on the left, diffDistance 50 places it at -35 and 250 clamps
			// it at 100. A net -10 sets hasChange false and leaves the image where it is. Both
			// branches take y from bodyLeft.
			if(isLeft)
			{
				if(diffDistance>0)
				{
					hasChange =true;
					if(bodyLeft.x+diffDistance<=bodyRight.x)
					{
						currentItem.rectTransform.anchoredPosition = new Vector2(bodyLeft.x+diffDistance, bodyLeft.y);
					}
					else
					{
	                    currentItem.rectTransform.anchoredPosition = new Vector2(bodyRight.x, bodyLeft.y);
					}
				}
				else
				{
					hasChange = false;
				}
			}
			else
			{
				if(diffDistance<0)
				{
					hasChange = true;
	                if (bodyRight.x + diffDistance < bodyLeft.x)
					{
						currentItem.rectTransform.anchoredPosition = new Vector2(bodyLeft.x, bodyLeft.y);
					}
					else
					{
	                    currentItem.rectTransform.anchoredPosition = new Vector2(bodyRight.x + diffDistance, bodyLeft.y);
					}
				}
				else
				{
	                hasChange = false;
				}
			}
	    }
			#endregion

		#region IBeginDragHandler implementation

		public void OnBeginDrag(PointerEventData eventData)
		{
			dragable = true;
			isLeft = GetCurrentDirection();
		}
		#endregion

		#region IEndDragHandler implementation

		public void OnEndDrag(PointerEventData eventData)
		{
			dragable = false;
			if(hasChange==false){diffDistance = 0;return;}
			// Net moves under 20 pixels snap both images back, and larger ones swap slots and send
			// ChangeCharacterPosition. For example, 15 snaps back while -30 from the right slot
			// swaps.
			if(Mathf.Abs(diffDistance)<trigerDistance)
			{
				if(isLeft)
				{
					currentItem.rectTransform.anchoredPosition = bodyLeft;
					nextItem.rectTransform.anchoredPosition = bodyRight;
				}
				else
				{
					currentItem.rectTransform.anchoredPosition = bodyRight;
					nextItem.rectTransform.anchoredPosition = bodyLeft;
				}
			}
			else
			{
				if(isLeft)
				{
					currentItem.rectTransform.anchoredPosition = bodyRight;
					nextItem.rectTransform.anchoredPosition = bodyLeft;
				}
				else
				{
					currentItem.rectTransform.anchoredPosition = bodyLeft;
					nextItem.rectTransform.anchoredPosition = bodyRight;
				}
				SendMessageUpwards("ChangeCharacterPosition");
			}
		    diffDistance = 0;
			isLeft=GetCurrentDirection();
			isTop =  GetCurrentTop();
			BgLocation();
		}
		#endregion

		#region IPointerClickHandler implementation

		public void OnPointerClick(PointerEventData eventData)
		{
			// dragable is set in OnBeginDrag and cleared in OnEndDrag, so clicks during a drag are
			// ignored.
			if(dragable)
			{
				return;
			}
			isTop =  GetCurrentTop();
			// Flips the draw order: if this image is on top it moves to index 0 under its partner,
			// otherwise to index 1 above it.
			if(isTop)
			{
				currentItem.rectTransform.SetSiblingIndex(0);
				nextItem.rectTransform.SetSiblingIndex(1);
			}
			else
			{
				currentItem.rectTransform.SetSiblingIndex(1);
				nextItem.rectTransform.SetSiblingIndex(0);
			}
			isTop =  GetCurrentTop();
			isLeft=GetCurrentDirection();
			BgLocation();
			SendMessageUpwards("ChangeCharacterIndex");
		}

		#endregion
		private bool GetCurrentDirection()
		{
			// True when this image is left of, or level with, its partner.
			if (currentItem.rectTransform.anchoredPosition.x <= nextItem.rectTransform.anchoredPosition.x)
			{
				return true;
			}
			return false;
		}
		private bool GetCurrentTop()
		{
			// True when this image has the higher sibling index, which draws on top in UGUI.
			if (currentItem.rectTransform.GetSiblingIndex() > nextItem.rectTransform.GetSiblingIndex())
			{
				return true;
			}
			return false;
		}

	}
}
