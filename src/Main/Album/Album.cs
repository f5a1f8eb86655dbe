/*
 * Shows the character album for one of two character groups. Start reads the player's current
 * group, wires the buttons and calls Init, which creates an item for each master character in that
 * group and sizes the horizontal container. The change team button destroys those items and calls
 * Init with the other group, while the button image shows the group that is not displayed.
 * Clicking a character stores it and the group in GlobalData.PlayerSenceData and opens its detail
 * page. The complete sheet button opens the ending sheet, preselecting the chosen character only
 * when the displayed group is the player's own.
 */
using Game.Common.Api;
using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Scroll;
using Game.Common.Sound;
using Game.Common.Util;
using Game.Common.View;
using Game.Loading;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Game.Common.Assetbundle;
using System;
using Game.Common.Module;
using Game.Tutorial;
using Game.Api.Model.PlayerSignIn;

namespace Game.Main.Album
{
	public class Album : GridDisplay
	{
		public GameObject container;
		public Button backBtn;
		public Button changeTeamBtn;
		public Button goToCompleteSheetBtn;

		public int currentCharacterGroupId;

		public Image changeTeamBtnImage;

		private List<GameObject> characters = new List<GameObject>();
		private float width = 250;
		private float height = 500;

		private void Start ()
		{
			TutorialController.getInstance ().DestroyMyPageTutorial ();
			SoundControll.getInstance ().CreateSound ("album", AssetBundleName.Bgm.ToString ());


			// Looks up the player's group record by its id, then keeps that record's master group
			// id.
			currentCharacterGroupId = PlayerDataGetter.GetPlayerCharacterGroupDictionary () [PlayerDataGetter.GetPlayer ().current_player_character_group_id].m_character_group_id;

			backBtn.onClick.AddListener (new UnityEngine.Events.UnityAction (BackBtnOnClickHandler));
			changeTeamBtn.onClick.AddListener (new UnityEngine.Events.UnityAction (ChangeTeamClickHandler));
			goToCompleteSheetBtn.onClick.AddListener (new UnityEngine.Events.UnityAction (GoToCompleteSheetHandler));
			Init (currentCharacterGroupId);
		}

		/// <summary>
		/// The parameter selects which characters are listed, while the button image uses the
		/// currentCharacterGroupId field. Both callers pass that field, so the two agree.
		/// </summary>
		public void Init (int currentCharacterID)
		{
			var hashtable = GlobalData.MasterData.characterHb;
			// Maps 1 to 2 and any other id to 1, so the button image shows the other team.
			var mCharacterGroup = GlobalData.MasterData.GetMCharacterGroup (currentCharacterGroupId == 1?2:1);
			var IN_GAME_IMAGE_RESOURCE_ROOT_PATH = gameObject.AddComponent<AssetBundleSpriteSetter> ();
			IN_GAME_IMAGE_RESOURCE_ROOT_PATH.CreateSprite(AssetBundleName.Common.ToString(), "album_" + mCharacterGroup.image_resource_name + "_btn",changeTeamBtnImage);
			// Walks the whole character hashtable, so the item order follows the hashtable's
			// unspecified order rather than any sort.
			foreach (System.Collections.DictionaryEntry entry in hashtable) {
				var character = entry.Value as MCharacter;
				if (character.m_character_group_id == currentCharacterID) {
					var characterObj = GameObjectFactory.Create ("Game/Prologue/prefab/AlbumCharacterItem", container.transform);
					var itemScript = characterObj.GetComponent<AlbumCharacterItem> ();
					itemScript.CharacterClicked = new AlbumCharacterItem.AlbumCharacterClicked (CharaBtnOnClickHandler);
					itemScript.SetData (character);
					characters.Add (characterObj);
				}
			}
			// Called after all items are created, because the container width depends on
			// characters.Count, with each item 250 by 500.
			SetHorizontalContainerWidth (container, width, height, characters.Count, 4);
		}

		void OnEnable()
		{
			if (SceneConstant.sceneContainer.header != null) {
				SideMenu.currentSideMenuEnum = SideMenuEnum.Album;
				SceneConstant.sceneContainer.header.Show();
			}
		}

		private void CharaBtnOnClickHandler(MCharacter character)
		{
			GlobalData.PlayerSenceData.currentCharacter = character;
			GlobalData.PlayerSenceData.currentMCharacterGroupId = currentCharacterGroupId;
			var obj = StackViewFactory.Create("Game/Main/Album/Prefab/AlbumDetail", SceneConstant.sceneContainer.pageContainer, true).gameObject;
			var albumDetail = obj.GetComponent<AlbumDetails>();
			albumDetail.character = character;
		}

		private void BackBtnOnClickHandler()
		{
			ViewController.GetInstance().Back(null, true);
		}

		/// <summary>
		/// Destroys the created items. Only the back button listener is removed here.
		/// </summary>
		private void OnDestroy()
		{
			backBtn.onClick.RemoveListener (new UnityEngine.Events.UnityAction (BackBtnOnClickHandler));

			foreach(GameObject obj in characters)
			{
				Destroy (obj);
			}
		}

		/// <summary>
		/// The list is cleared after destroying the items, so Init starts from zero and the width
		/// counts only the new group.
		/// </summary>
		private void ChangeTeamClickHandler()
		{
			foreach(GameObject obj in characters)
			{
				Destroy (obj);
			}
			characters.Clear ();
			if (currentCharacterGroupId==1) {
				currentCharacterGroupId = 2;
			} else {
				currentCharacterGroupId = 1;
			}
			Init (currentCharacterGroupId);
		}

		private void GoToCompleteSheetHandler()
		{
			GlobalData.PlayerSenceData.currentMCharacterGroupId = currentCharacterGroupId;
			GlobalData.PlayerSenceData.currentCharacter = PlayerDataGetter.GetCurrentSelectedPlayerCharacter().MCharacter;
			var obj = StackViewFactory.Create("Game/Main/Album/Prefab/EndingCompleteSheet", SceneConstant.sceneContainer.pageContainer, true).gameObject;
			var completeSheet = obj.gameObject.GetComponent<EndingCompleteSheet>();
			// firstTabCharacterId stays 0 for the other group or when the player has no selected
			// character.
			if (currentCharacterGroupId == PlayerDataGetter.GetCurrentPlayerCharacterGroup().m_character_group_id) {
				completeSheet.firstTabCharacterId = PlayerDataGetter.IsSelectedCharacter() ? PlayerDataGetter.GetCurrentPlayerCharacterGroup().selected_m_character_id : 0;
			} else {
				completeSheet.firstTabCharacterId = 0;
			}
		}
	}
}
