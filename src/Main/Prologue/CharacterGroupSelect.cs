/*
 * Builds the character group picker from master data, one CharacterGroupItem per group, and opens
 * CharacterGroupSelectDetail when one is tapped. The tapped item is stored in GlobalData before
 * the detail view is pushed, and the detail view's OK is relayed to OkBtnHandler. On start it may
 * run the tutorial's prologue step and records prologue progress.
 */
using UnityEngine;
using System.Collections;
using Game.Common.MasterEntities;
using System.Collections.Generic;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.View;
using Game.Common.GlobalData;
using Game.Common.Sound;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Main.MyPage;
using Game.Tutorial;
using Game.Common.Data;

namespace Game.Main.Prologue{
	public class CharacterGroupSelect : MonoBehaviour {
			
		public delegate void OkBtnHandlerDelegate(CharacterGroupItem selectedCharactGroup);

		public GameObject container;

		public OkBtnHandlerDelegate OkBtnHandler;

		private readonly List<CharacterGroupItem> characterGroupList = new List<CharacterGroupItem>();

		/// <summary>
		/// Static, so the tutorial prologue step runs at most once per app session, and only while
		/// no player data is loaded.
		/// </summary>
		private static bool isRead = false;
		void Start ()
		{
			if(!isRead && PlayerDataGetter.GetPlayer() == null){
				isRead = true;
				TutorialController.getInstance ().ShowTutorialMain ().ProlougeStep();
			}
			// Records progress at team selection while the prologue is running.
			if(PrologueController.getInstance().isPrologue){
				PrologueController.getInstance().prologueProgress = "PrologueTeamSelect";
			}
			Init ();
		}
		
		public void Init()
		{
			// Plays the mypage BGM from the Bgm bundle.
			SoundControll.getInstance().CreateSound("mypage",AssetBundleName.Bgm.ToString());
            Hashtable allCharacterGroupList = MasterData.characterGroupHb;
            // Hashtable enumeration order is not defined, so items appear in that order rather
            // than by id.
            foreach (DictionaryEntry item in allCharacterGroupList)
            {
                MCharacterGroup mCharacterGroup = item.Value as MCharacterGroup;
                GameObject gameObject = GameObjectFactory.Create("Game/Prologue/prefab/CharacterGroupItem", this.container.transform);
                // Appends the group id to the created object's name.
                gameObject.name += mCharacterGroup.id;
                CharacterGroupItem characterGroupItem = gameObject.GetComponent<CharacterGroupItem>();
                characterGroupItem.SetData(mCharacterGroup,false);
                characterGroupItem.CharacterSelectedClick = CharacterSelectedClickHandler;
                this.characterGroupList.Add(characterGroupItem);
            }
        }

        public void CharacterSelectedClickHandler(CharacterGroupItem characterGroupItem)
		{
            // Stored globally before the detail view is created.
            GlobalData.PlayerSenceData.registerSelectedCharacterGroup = characterGroupItem;
			GameObject characterGroupSelectDetail = StackViewFactory.Create("Game/Prologue/Prefab/CharacterGroupSelectDetail", SceneConstant.sceneContainer.pageContainer, true).gameObject;
			CharacterGroupSelectDetail characterGroupSelectDetailScript = characterGroupSelectDetail.GetComponent<CharacterGroupSelectDetail>();
			characterGroupSelectDetailScript.OkBtnHandler = OkBtnClickedHandler;
		}

		private void OkBtnClickedHandler(CharacterGroupItem characterGroupSelect)
		{
			// Relays the detail view's choice; nothing happens if no handler was set.
			if(this.OkBtnHandler != null) {
				OkBtnHandler(characterGroupSelect);
			}
		}


		public void Back()
		{
			// Goes back one view.
			ViewController.GetInstance().Back(null, true);
		}
	}
}
