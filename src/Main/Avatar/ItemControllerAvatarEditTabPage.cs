/*
 * Feeds avatar-material items into a recycling two-row scroll list. SetData stores the items, the
 * in-use list and the click and long-press callbacks. OnPostSetupItems subscribes OnUpdateItem to
 * the list's item updates and clamps the parent ScrollRect. Each update binds a pooled cell to the
 * item at its index and routes the cell's callbacks back through this controller.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Avatar
{
	[RequireComponent(typeof(InfiniteScrollDoubleRow))]
	public class ItemControllerAvatarEditTabPage : UnityEngine.EventSystems.UIBehaviour,IInfiniteScrollSetup {

	    public delegate void AvatarMakingThumbClickDelegate(AvatarMakingThumb avatarThumb);
	    private List<PlayerItem> playerItemList;
	    private List<PlayerItem> avatarInUsingList;

		private	AvatarMakingThumbClickDelegate avatarMakingThumbClick;

		public delegate void AvatarMakingThumbPressDelegate(AvatarMakingThumb avatarThumb);

		private AvatarMakingThumbPressDelegate avatarMakingThumbPress;

	    public void SetData(AvatarMakingThumbClickDelegate avatarMakingThumbClick, AvatarMakingThumbPressDelegate avatarMakingThumbPress,
	        List<PlayerItem> dataList,List<PlayerItem> avatarInUsingList)
	    {
	        playerItemList = dataList;
			this.avatarMakingThumbClick = avatarMakingThumbClick;
			this.avatarMakingThumbPress = avatarMakingThumbPress;
	        this.avatarInUsingList = avatarInUsingList;
	    }

	    public void OnPostSetupItems()
	    {   
	        InfiniteScrollDoubleRow ids = GetComponent<InfiniteScrollDoubleRow>();
	        ids.onUpdateItem.AddListener(OnUpdateItem);

	        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
	    }

		public void OnUpdateItem(int index, GameObject item)
		{
	        // Cells past the end of the data are hidden: with 7 items, indexes 7 and above are
	        // switched off. SetData must run first, since playerItemList is read here.
	        item.SetActive(index < playerItemList.Count);

	        if (item.activeSelf)
	        {
				AvatarMakingThumb avatarThumb = item.GetComponent<AvatarMakingThumb> ();
				// The cell's delegate types differ from this class's, so the forwarding methods
				// are assigned as method groups instead of the stored delegates.
				avatarThumb.avatarMakingThumbClick=AvatarMakingThumbClick;
				avatarThumb.avatarMakingThumbPress=AvatarMakingThumbPress;
				avatarThumb.SetData(playerItemList[index],avatarInUsingList);
	           // Renames the reused cell to match the material id it now shows.
	           item.name = "avatarMakingThumb_" + playerItemList[index].m_avatar_material_id;
	        }
		}

		public void AvatarMakingThumbClick(AvatarMakingThumb avatarThumb)
		{
			if (avatarMakingThumbClick != null) 
			{
				avatarMakingThumbClick.Invoke (avatarThumb);
			}
		}

		public void AvatarMakingThumbPress(AvatarMakingThumb avatarThumb)
		{
			if (avatarMakingThumbPress != null) 
			{
				avatarMakingThumbPress.Invoke (avatarThumb);
			}
		}
	}
}
