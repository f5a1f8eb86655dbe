/*
 * Fills a carousel grid with character data: LoadData stores the list and starts GenerateGrid,
 * which passes it to the grid's controller, creates the first carousel items, then sets snapping,
 * scroll speed and arrow buttons.
 */
using UnityEngine;
using System.Collections;
using Game.Common.Scroll;
using System.Collections.Generic;
using Game.Common.MasterEntities;
using Game.Common.Factory;
using AsPerSpec;
using Game.Common.ConstDef;
using Game.Common.Delegate;

namespace Game.Main.Prologue{
	public class CharacterGroupSelectCarousel : GridDisplay {
		public GameObject grid;
		public CarouselToggler carouselScript;

		private List<MCharacter> mCharacters;
		private List<GameObject> tempList = new List<GameObject>();

		public void LoadData(List<MCharacter> mCharacters){
			this.mCharacters = mCharacters;
			StartCoroutine(GenerateGrid());
		}

		private IEnumerator GenerateGrid(){
			ItemControllerCharacterGroupSelect itemController = grid.GetComponent<ItemControllerCharacterGroupSelect>();
			if(itemController != null){
				itemController.SetData(mCharacters);
			}
			
			InfiniteScroll itemScroll = grid.GetComponent<InfiniteScroll>();
			if(null != itemScroll){
				// Creates at most CREATE_DETAULT_ITEM_COUNT items at first, fewer when the list is
				// shorter.
				itemScroll.defaultItemCount = mCharacters.Count > Constants.CREATE_DETAULT_ITEM_COUNT? Constants.CREATE_DETAULT_ITEM_COUNT : mCharacters.Count;
				itemScroll.CreateCaroucelItem();
			}
			
			// When a scroll move finishes, the carousel snaps to the closest item.
			moveComplete = carouselScript.SnapToClosest;
			scrollSpeed = 0.5f;
			
			base.SetInifiniteArrowBtn(grid, itemScroll.ItemScale, 1);
			yield return null;
		}
	}
}
