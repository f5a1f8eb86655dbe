/*
 * Shows the album detail screen for one character: a tab area holding one page prefab at a time,
 * plus a character image loaded from an asset bundle. Awake builds the Event page first. Start
 * restores the character from PlayerSenceData and passes it to SetData, which gives it to that
 * page and stores its id back. Switching tabs destroys the current page, builds a new one from the
 * tab name's prefix, and hands it the same character. The complete-sheet button opens a stacked
 * sheet view for that character and updates the shared PlayerSenceData fields first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Common.MasterEntities;
using Game.Common.GlobalData;
using Game.Common.Scene;
using Game.Common.View;
using Game.Common.Assetbundle;
using Game.Common.MyAvatarImage;
using Game.Common.Sound;
using Game.Common.Factory;

namespace Game.Main.Album
{
	public class AlbumDetails : MonoBehaviour
	{
		public Button backBtn;
		public Button jumpCompleteSheet;
		public Transform tabContainer;
		/// <summary>
		/// Start treats this as unset when it is null or its id is 0.
		/// </summary>
		public MCharacter character;
		public Image charaImg;
		/// <summary>
		/// Full name last passed to SwitchTabHandler, including any suffix after an underscore;
		/// VoiceScenarioDataReset replays it.
		/// </summary>
		public string currentTabName;

		/// <summary>
		/// The single page instance under tabContainer; replaced on each tab switch.
		/// </summary>
		private GameObject currentTab;

		void Awake()
		{
			// Awake runs before Start, so this Event page already exists when SetData looks for
			// its EventPage component.
			currentTab = GameObjectFactory.Create("Game/Main/Album/Prefab/Event_Page",tabContainer);
		}

		private void Start()
		{
			if (character == null || character.id == 0)
			{
				PlayerSenceData.currentCharacter = MasterData.GetMcharacter (PlayerSenceData.albumDetailCharacterId);
			}
			SetData (PlayerSenceData.currentCharacter);
		}

		public void SetData(MCharacter character)
		{
			backBtn.onClick.AddListener (BackBtnOnClickHandler);
			jumpCompleteSheet.onClick.AddListener (JampCompleteSheetBtnOnClickHandler);

			this.character = character;
			// Stored so that Start can look the character up again by id when the screen is
			// rebuilt.
			PlayerSenceData.albumDetailCharacterId = character.id;

			// Only the page created in Awake gets its data here; pages built later get theirs
			// through ScenceSwitch.
			var eventPage = currentTab.GetComponent<EventPage>();
			if (eventPage != null) 
			{
				eventPage.SetData (character); 
			}

			AssembleSprite();
		}

		private void AssembleSprite()
		{
			List<AvatarImageData> avatarDataList = new List<AvatarImageData>();
			charaImg.gameObject.SetActive(true);
			// For example, image_resource_name "abc" gives the sprite name "album_abc_img".
			string charaImgName = "album_" + character.image_resource_name + "_img";
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(AssetBundleName.Character.ToString(), charaImgName, charaImg);
		}

		void OnEnable()
		{
			// Runs each time the object becomes active, so the header and the album music are
			// restored after returning to this screen.
			SceneConstant.sceneContainer.header.Show ();
		    SoundControll.getInstance().CreateSound("album", AssetBundleName.Bgm.ToString());
		}
		private void BackBtnOnClickHandler()
		{
			ViewController.GetInstance().Back();
		}

		void OnDestroy()
		{
			backBtn.onClick.RemoveListener (BackBtnOnClickHandler);
		}

        public void VoiceScenarioDataReset()
        {
            // Rebuilds the current tab from scratch by running the switch again with the saved
            // name.
            SwitchTabHandler(currentTabName);
        }
		public void SwitchTabHandler(string tabName)
		{
			// Destroy takes effect at the end of the frame, so the old and new pages briefly share
			// tabContainer.
			GameObject.Destroy(currentTab);
            
            this.currentTabName = tabName;

			// Only the part before the first underscore picks the prefab: "Scenario_2" loads
			// "Game/Main/Album/Prefab/Scenario_Page". A name with no underscore is used whole.
			currentTab = GameObjectFactory.Create("Game/Main/Album/Prefab/"+tabName.Split('_')[0]+"_Page",tabContainer);

            ScenceSwitch(currentTab, tabName.Split('_')[0]);
		}

		/// <summary>
		/// Finds the page component that matches the prefix and passes it the character; an unknown
		/// prefix leaves the new page without data.
		/// </summary>
		void ScenceSwitch(GameObject targetTab,string tabName)
		{
			switch (tabName)
			{
				case "Scenario":
					ScenarioPage scenarioPage = targetTab.GetComponent<ScenarioPage> ();
					scenarioPage.SetData(character);
					break;
				case "Event":
					EventPage eventPage = targetTab.GetComponent<EventPage> ();
					eventPage.SetData(character);
					break;
				case "VoiceScenario":
					VoiceScenarioPage voiceScenarioPage = targetTab.GetComponent<VoiceScenarioPage> ();
					voiceScenarioPage.SetData(character);
					break;
				case "Avatar":
					AvatarPage avatarPage = targetTab.GetComponent<AvatarPage> ();
					avatarPage.SetData(character);
					break;
				default:
					break;
			}
		}

		private void JampCompleteSheetBtnOnClickHandler()
		{
			// AlbumDlg and AlbumThumb read these shared fields, so they are set before the sheet
			// is created.
			PlayerSenceData.currentCharacter = character;
			PlayerSenceData.currentMCharacterGroupId = character.m_character_group_id;
			var end = StackViewFactory.Create ("Game/Main/Album/Prefab/EndingCompleteSheet", SceneConstant.sceneContainer.pageContainer, true);
		    var endGameObject = end.gameObject;
			var endingcompleteSheet = endGameObject.GetComponent<EndingCompleteSheet> ();
		    endingcompleteSheet.SetData(character);
            endingcompleteSheet.firstTabCharacterId = character.id;
            PlayerSenceData.albumDetailCharacterId = character.id;
		}
	}	
}
