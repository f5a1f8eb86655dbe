/*
 * Builds the avatar album page. It filters the player's saved avatars down to those that belong to
 * a chosen character, then hands the filtered list to the grid's item controller and double-row
 * infinite scroller. It also shows how many save slots are used against the limit. SetData
 * supplies the character and the player's current character group, and Start then runs Init and
 * RefreshSpanValue, so SetData has to come first for the filter to apply. The spread button looks
 * for an avatar-save increase ticket among the player's items and opens either an item-use dialog
 * or a shortage dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Main.Item;
using Game.Main.Menu;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.MasterEntities;
using Game.Common.Api.Model.EnumType;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.ConstDef;
using Game.Common.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Popup;
using Game.Common.Scroll;
using Game.Api;
using Game.Events.Jacekt;

namespace Game.Main.Album
{
	public class AvatarPage : GridScroll
	{
		/// <summary>
		/// Because it is static, it holds the list from the most recent Init of any instance; it
		/// stays null until some Init has run.
		/// </summary>
		public static List<PlayerAlbumAvatarSave> plAmAvatarSaveList;
		/// <summary>
		/// Null means no filter, and Init then lists every save.
		/// </summary>
		MCharacter mCharacter;
		public Button SpreadBtn;
		public Text JacetValueNum;
		public PlayerCharacterGroup currentPlayerGroup;
		List<BELPlayerItem> playerItemList;
		int count;
		/// <summary>
		/// These three values go to SetArrowBtn along with the filtered item count.
		/// </summary>
		int scrollCount = 4;
		int itemWidth = 225;
		int itemSpace = 10;

		private void Start()
		{
			leftArrow.onClick.AddListener(RightArrowClick);
			rightArrow.onClick.AddListener(LeftArrowClicked);
			// StartCoroutine runs Init up to its first yield at once, so the list is built here,
			// before RefreshSpanValue.
			StartCoroutine(Init());
			RefreshSpanValue();
		}

		public void SetData(MCharacter mCharacter)
		{
			this.mCharacter = mCharacter;
			Dictionary<int, PlayerCharacterGroup> playerGroups = PlayerDataGetter.GetPlayerCharacterGroupDictionary();
			// Keeps the group whose id equals the player's current group id. The loop does not
			// stop at a match, and with no match currentPlayerGroup keeps its old value, which is
			// null at first.
			foreach (var kvp in playerGroups)
			{
				if (kvp.Value.id == PlayerDataGetter.GetPlayer().current_player_character_group_id)
				{
					this.currentPlayerGroup = kvp.Value;
				}
			}
			SpreadBtn.onClick.AddListener(SpreadBtnOnClickHandler);
		}

		/// <summary>
		/// True only when a character is set and the save was made with that character selected.
		/// This lets Init keep saves whose group id is not in the character's list.
		/// </summary>
		bool AddEventAvatar(PlayerAlbumAvatarSave avatarSave)
		{
			if (mCharacter != null)
			{
				if (mCharacter.id == avatarSave.selected_m_character_id)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator Init()
		{
			List<PlayerAlbumAvatarSave> playerAlbumAvatarSaveList = new List<PlayerAlbumAvatarSave>();
			// Null when no character is set, but it is only read in the branch where mCharacter is
			// not null.
			List<int> groups = GenerateByCharacter();
			Dictionary<int, PlayerAlbumAvatarSave> playerAvatarSaveDictionary = PlayerDataGetter.GetPlayerAlbumAvatarSaveDictionary();

			foreach (KeyValuePair<int, PlayerAlbumAvatarSave> kvp in playerAvatarSaveDictionary)
			{
				PlayerAlbumAvatarSave avatarSave = kvp.Value;
				// A save is kept if its group id is in the character's list or its selected
				// character is the set one. For example, for a character mapped to 3, 5 and 9, a
				// save in group 5 is kept.
				if (mCharacter == null)
				{
					playerAlbumAvatarSaveList.Add(avatarSave);
				}
				else if (groups.Contains(avatarSave.m_character_group_id) || AddEventAvatar(avatarSave))
				{
					playerAlbumAvatarSaveList.Add(avatarSave);
				}
			}
			// Arrow setup uses the filtered count, not the size of the whole dictionary.
			SetArrowBtn(playerAlbumAvatarSaveList.Count, itemWidth, itemSpace, scrollCount);
			ItemControllerAvatarPage itemController = grid.GetComponent<ItemControllerAvatarPage>();
			if (itemController != null)
			{
				itemController.SetData(currentPlayerGroup, playerAlbumAvatarSaveList);
			}

			InfiniteScrollDoubleRow infiniteScroll = grid.GetComponent<InfiniteScrollDoubleRow>();
			if (infiniteScroll != null)
			{
				infiniteScroll.SetData(playerAlbumAvatarSaveList);
			}
			plAmAvatarSaveList = playerAlbumAvatarSaveList;
			// All the work happens before this yield; the coroutine ends on the next frame.
			yield return 1;
		}

		public void RefreshSpanValue()
		{
			PlayerAvatarLimit playerAvatarLimit = PlayerDataGetter.GetPlayerAvatarLimit();
			Dictionary<int, PlayerAlbumAvatarSave> playerAlbumAvatarSaveDictionary = PlayerDataGetter.GetPlayerAlbumAvatarSaveDictionary();
			int playerNum = playerAlbumAvatarSaveDictionary.Count;
			// Both texts get the saved count and the limit. Below the limit the LIMIT format is
			// used, and at or above it the MAX format, so 5 of 10 gives LIMIT and 10 of 10 gives
			// MAX.
			if (playerAlbumAvatarSaveDictionary.Count < playerAvatarLimit.avatar_save_limit_num)
			{
				JacetValueNum.text = string.Format(LanguageJP.ALBUM_DETAIL_AVATAR_PAGE_SPANNUM_LIMIT, playerNum, playerAvatarLimit.avatar_save_limit_num);
			}
			else
			{
				JacetValueNum.text = string.Format(LanguageJP.ALBUM_DETAIL_AVATAR_PAGE_SPANNUM_MAX, playerNum, playerAvatarLimit.avatar_save_limit_num);
			}
		}

		void gridInit()
		{
			int gridWidth = 0;
			if (count % 2 == 0)
			{
				gridWidth = count / 2;
			}
			else
			{
				gridWidth = count / 2 + 1;
			}
			if (count > 6)
			{
				grid.GetComponent<RectTransform>().sizeDelta = new Vector2(gridWidth * (225 + 10 + 2), 0);
			}
		}

		/// <summary>
		/// 広げるボタンが押された時の処理
		/// </summary>
		void SpreadBtnOnClickHandler()
		{
			playerItemList = BELLocalPlayerData.GetBELPlayerItemFromMItem();
			// Takes the first ticket entry with a positive count, opens the item-use dialog for it
			// and returns. The shortage dialog below is reached only when no such entry exists.
			foreach (BELPlayerItem belPlayerItem in playerItemList)
			{
				if (belPlayerItem.item_type == (int)ItemType.AvatarSaveIncreaseTicket)
				{
					if (belPlayerItem.num > 0)
					{
						GameObject itemUseCommonDlgObject = GameObjectFactory.Create("Game/Main/Item/Prefab/ItemUseCommonDlg", SceneConstant.UIContainer.transform);
						ItemUseCommonDlg ItemUseCommonDlgClass = itemUseCommonDlgObject.GetComponentInChildren<ItemUseCommonDlg>();
						ItemUseCommonDlgClass.SetData(belPlayerItem);
						return;
					}
				}
			}
			// The shortage dialog needs the master item for the ticket type; if master data has
			// none, the click does nothing.
			MItem itemData = GlobalData.MasterData.GetMItemByType((int)ItemType.AvatarSaveIncreaseTicket);
			if (itemData != null)
			{
				GameObject ItemUseCommonDlgLeck = GameObjectFactory.Create("Game/Main/Menu/Prefab/ItemUseLackDlg", SceneConstant.UIContainer.transform);
				ItemUseLackDlg ItemUseCommonDlgLeckClass = ItemUseCommonDlgLeck.GetComponent<ItemUseLackDlg>();
				ItemUseCommonDlgLeckClass.SetData(itemData);
			}
		}

		void OnDestory()
		{
			SpreadBtn.onClick.RemoveListener(SpreadBtnOnClickHandler);
		}

		/// <summary>
		/// Returns a fixed list of group ids for each of four characters, or null when no character
		/// is set. Init tests each save's group id against this list.
		/// </summary>
		private List<int> GenerateByCharacter()
		{
			List<int> groups = new List<int>();
			int[] list = null;
			if (mCharacter == null)
			{
				return null;
			}
			switch (mCharacter.id)
			{
				case (int)CharacterID.Ena:
					list = new int[3] { 3, 5, 9 };
					break;
				case (int)CharacterID.Miyamae:
					list = new int[3] { 3, 6, 10 };
					break;
				case (int)CharacterID.Anastasia:
					list = new int[3] { 5, 6, 12 };
					break;
				case (int)CharacterID.Musashino:
					list = new int[3] { 9, 10, 12 };
					break;
			}
			foreach (int id in list)
			{
				groups.Add(id);
			}
			return groups;
		}
	}
}
