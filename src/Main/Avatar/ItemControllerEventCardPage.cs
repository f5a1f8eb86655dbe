/*
 * Binds avatar material thumbnails in an InfiniteScrollDoubleRow to data from one of three event
 * pages. A SetData overload stores the item list, the page, the avatars in use and the event
 * character. OnPostSetupItems subscribes OnUpdateItem, which the scroll calls for each cell it
 * reuses. Each call shows or hides the cell, binds its PlayerItem and attaches the page's click
 * and press handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Common;
using Game.Common.Assetbundle;
using Game.Common.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;

namespace Game.Main.Avatar
{

    /// <summary>
    /// Guarantees the InfiniteScrollDoubleRow that OnPostSetupItems fetches with GetComponent.
    /// </summary>
    [RequireComponent(typeof (InfiniteScrollDoubleRow))]
    public class ItemControllerEventCardPage : UIBehaviour, IInfiniteScrollSetup
    {
        /// <summary>
        /// Items held as an IList; any cell whose index is at or past its Count is hidden.
        /// </summary>
        IList data;
		Game.Events.Avatar.EventCardPage eventCardPage;
        Game.Events.Avatar.EventScenePage eventScenePage;
        Game.Events.Avatar.EventStoragePage eventStoryPage;
        List<PlayerItem> avatarInUsingList;
        BELEventPlayerCharacter eventCharacter;

        /// <summary>
        /// Each overload sets only its own page field, so the other page fields keep whatever value
        /// they already had.
        /// </summary>
        public void SetData(Game.Events.Avatar.EventCardPage eventCardPage, object data, List<PlayerItem> avatarInUsingList, BELEventPlayerCharacter eventCharacter)
        {
            this.data = data as IList;
			this.eventCardPage = eventCardPage;
            this.avatarInUsingList = avatarInUsingList;
            this.eventCharacter = eventCharacter;
        }

        public void SetData(Game.Events.Avatar.EventScenePage eventScenePage, object data, List<PlayerItem> avatarInUsingList, BELEventPlayerCharacter eventCharacter)
        {
            this.data = data as IList;
            this.eventScenePage = eventScenePage;
            this.avatarInUsingList = avatarInUsingList;
            this.eventCharacter = eventCharacter;
        }

        public void SetData(Game.Events.Avatar.EventStoragePage eventStoryPage, object data, List<PlayerItem> avatarInUsingList, BELEventPlayerCharacter eventCharacter)
        {
            this.data = data as IList;
            this.eventStoryPage = eventStoryPage;
            this.avatarInUsingList = avatarInUsingList;
            this.eventCharacter = eventCharacter;
        }

        public void OnPostSetupItems()
        {
            var infiniteScroll = GetComponent<InfiniteScrollDoubleRow>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
            // Switches the nearest ScrollRect, on this object or a parent, to elastic bounds.
            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;
        }
        
        public void OnUpdateItem(int index, GameObject item)
        {            
			// Cells past the end of the data are deactivated, and the binding below is skipped for
			// them.
			item.SetActive(index < data.Count);
            if (item.activeSelf)
			{
                AvatarMakingThumb avatarMakingThumb = item.GetComponent<AvatarMakingThumb>();


                // The handler source is chosen in the order card page, scene page, storage page.
                // The storage page supplies only the press handler, so the cell keeps whatever
                // click handler it already had.
                if(eventCardPage != null){
					avatarMakingThumb.avatarMakingThumbClick = eventCardPage.AvatarMakingThumbClick;
                    avatarMakingThumb.avatarMakingThumbPress = eventCardPage.AvatarMakingThumbPress;
				} else if (eventScenePage != null) {
                    avatarMakingThumb.avatarMakingThumbClick = eventScenePage.AvatarMakingThumbClick;
                    avatarMakingThumb.avatarMakingThumbPress = eventScenePage.AvatarMakingThumbPress;
				} else {
                    avatarMakingThumb.avatarMakingThumbPress = eventStoryPage.AvatarMakingThumbPress;
				}
                    

                avatarMakingThumb.SetData(data[index] as PlayerItem, avatarInUsingList);
                // Names the cell after the material id, e.g. id 42 gives "avatarMakingThumb_42".
                item.name = "avatarMakingThumb_" + (data[index] as PlayerItem).m_avatar_material_id;
            } 
        }
		        
	}
}
