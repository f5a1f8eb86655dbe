/*
 * Builds the final checkpoint page of an event story. Start pairs each checkpoint key material
 * from ScenarioData with its avatar material and item shop master entries, marks which ones the
 * player holds, and then runs SetData. SetData shows up to two of those materials as thumbnails
 * and flags the one the current event character is wearing. ReadScenrio then enables the read
 * button only when some listed material is owned and one of the shown ones is worn. A click asks
 * for confirmation and then adds a BELScenarioEventsStartLogic component, whose callback refreshes
 * the header ticket counts and either replays the scenario or opens the next checkpoint page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using Game.Common.Popup;
using Game.Main.StoryPage;
using System.Security.Policy;
using Game.Common.MasterEntities;
using Game.Common.Factory;
using Game.Common.Api.BusinessEntities;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Scenario;
using Game.Common.Scene;

namespace Game.Events.StoryPage
{
	public class EventFinalCheckPoint : MonoBehaviour
	{
		/// <summary>
		/// Taken from ScenarioData.ScenarioEventsCheckPoint in Start, and must be non-null there
		/// because Start reads its Count.
		/// </summary>
		private List<MEventsCheckPointKeyMaterial> checkPointMaterialList = null;

		public GameObject AvatarContainer1;
		public GameObject AvatarContainer2;

		/// <summary>
		/// Set true in Start if the player holds at least one material from the whole list.
		/// Together with isWear it decides both the read button state and what a click does.
		/// </summary>
		private bool isOwnAvatar = false;
		/// <summary>
		/// Set true in SetData when one of the first two materials matches the current event
		/// character's body, making or face material id.
		/// </summary>
		private bool isWear = false;

		public Button readBtn;
		public GameObject unReadBtn;

		public Text MessageTipText;

		/// <summary>
		/// The worn material found by SetData, or null if none is worn, in which case
		/// OnClickHandler sends id 0.
		/// </summary>
		private BELAvatarCheckMaterial selecteCheckMaterial;

		/// <summary>
		/// Holds one entry per checkpoint material in list order, but SetData only displays the
		/// first two.
		/// </summary>
		List<BELAvatarCheckMaterial> avatarCheckMaterialList = new List<BELAvatarCheckMaterial>();

		// Use this for initialization
		private void Start()
		{
			Game.Events.Avatar.EventInstance.GetInstance ().CreateBgSprite (transform);
			var playerItemDictionary = PlayerDataGetter.GetPlayerItemDictionary();
			checkPointMaterialList = ScenarioData.ScenarioEventsCheckPoint.m_check_point_key_material_list;

			MEventsCheckPointKeyMaterial checkPointMaterial;
			for(int i =0;i<checkPointMaterialList.Count;i++)
			{
				checkPointMaterial = checkPointMaterialList [i];
				MAvatarMaterial mavatarMaterial = GlobalData.MasterData.GetMAvatarMaterial (checkPointMaterial.m_avatar_material_id);
				MItemShop mitemShop = GlobalData.MasterData.GetMItemShopByAvatarMaterialId (checkPointMaterial.m_avatar_material_id);

				BELAvatarCheckMaterial avatarCheckMaterial = new BELAvatarCheckMaterial ();
				avatarCheckMaterial.avatarMaterialId = checkPointMaterial.m_avatar_material_id;
				avatarCheckMaterial.eventCheckPointMaterial = checkPointMaterial;
				avatarCheckMaterial.avatarMaterial = mavatarMaterial;
				avatarCheckMaterial.mItemShop = mitemShop;
				avatarCheckMaterial.isOwn = false;

				// Scans every player item. A match needs a nonzero material id equal to this
				// material's id and a count above zero, so items with id 0 never count as owned.
				foreach (KeyValuePair<int, PlayerItem> pairValue in playerItemDictionary) 
				{
					PlayerItem item = pairValue.Value;
					if (item.m_avatar_material_id!=0 && item.m_avatar_material_id == checkPointMaterial.m_avatar_material_id && item.num>0) 
					{
						avatarCheckMaterial.isOwn = true;
						isOwnAvatar = true;
						break;
					}
				}
				avatarCheckMaterialList.Add (avatarCheckMaterial);
			}
			// Started only after the list is filled, because SetData reads avatarCheckMaterialList
			// and isOwnAvatar.
			StartCoroutine (SetData ());
		}

		//chenkpoint时显示返回按钮
		void OnEnable()
		{
			SceneConstant.sceneContainer.header.Show();
		}

		/// <summary>
		/// Although this is a coroutine, all its work runs before the single yield, in the same
		/// frame it is started.
		/// </summary>
		public IEnumerator SetData()
		{
			MessageTipText.text = ScenarioData.ScenarioEventsCheckPoint.description;
		
			EventCharacter eventCharacter = Game.Events.Avatar.EventInstance.GetInstance ().GetCurrentEventCharacter ();
			int count = 0;
			foreach (BELAvatarCheckMaterial avatarCheck in avatarCheckMaterialList) 
			{
				bool currentWear = false;
				// Stops after two materials. The first (count 0) goes to AvatarContainer2 and the
				// second (count 1) goes to AvatarContainer1.
				if(count >=2)
				{
					break;
				}
				// If both shown materials are worn, the second one overwrites
				// selecteCheckMaterial.
				if (eventCharacter.body_m_avatar_material_id == avatarCheck.avatarMaterialId ||
					eventCharacter.making_m_avatar_material_id == avatarCheck.avatarMaterialId ||
					eventCharacter.face_m_avatar_material_id == avatarCheck.avatarMaterialId) {
					selecteCheckMaterial = avatarCheck;
					isWear = true;
					currentWear = true;
				}

				if (count == 1) {
					GameObject avatarCheckThumb = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/AvatarCheckMaterialThumb", AvatarContainer1.transform);
					AvatarCheckMaterialThumb avatarCheckThumbScript = avatarCheckThumb.GetComponent<AvatarCheckMaterialThumb>();
					avatarCheckThumbScript.SetData (avatarCheck, true);
					ActiveWearIcon (avatarCheckThumbScript, currentWear);
				} else {
					GameObject avatarCheckThumb = GameObjectFactory.Create ("Game/Main/StoryPage/Prefab/AvatarCheckMaterialThumb", AvatarContainer2.transform);
					AvatarCheckMaterialThumb avatarCheckThumbScript = avatarCheckThumb.GetComponent<AvatarCheckMaterialThumb>();
					avatarCheckThumbScript.SetData (avatarCheck, true);
					ActiveWearIcon (avatarCheckThumbScript, currentWear);
				}
				count++;
			}
				
			// Must run after the loop so that isWear reflects the shown materials.
			ReadScenrio ();
			yield return 1;
		}

		/// <summary>
		/// When both flags hold, enables the button and its arrow and hides unReadBtn. Otherwise it
		/// disables the button, hides the arrow and shows unReadBtn. Listeners are cleared before
		/// adding, so repeated calls register the click only once.
		/// </summary>
		private void ReadScenrio()
		{
			if (isOwnAvatar && isWear) 
			{
				readBtn.gameObject.SetActive (true);
				readBtn.enabled = true;
				readBtn.transform.FindChild ("Arrow").gameObject.SetActive (true);
				unReadBtn.gameObject.SetActive (false);
				readBtn.onClick.RemoveAllListeners ();
				readBtn.onClick.AddListener (ReadScenrioClick);
			} 
			else 
			{
				readBtn.transform.FindChild ("Arrow").gameObject.SetActive (false);
				readBtn.enabled = false;
				unReadBtn.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// Puts the button in the unlocked state without checking any materials. Because it sets
		/// isWear to false, ReadScenrioClick will not open the confirmation dialog afterwards.
		/// </summary>
		public void ActiveReadScenrioBtn()
		{
			isOwnAvatar = true;
			isWear = false;
			readBtn.gameObject.SetActive (true);
			readBtn.enabled = true;
			readBtn.transform.FindChild ("Arrow").gameObject.SetActive (true);
			unReadBtn.gameObject.SetActive (false);
			readBtn.onClick.RemoveAllListeners ();
			readBtn.onClick.AddListener (ReadScenrioClick);
		}

		/// <summary>
		/// Opens a yes/no dialog only when an owned material is worn. Yes runs OnClickHandler, and
		/// No has a null delegate.
		/// </summary>
		private void ReadScenrioClick()
		{
			if (isOwnAvatar && isWear) {
				string title = LanguageJP.CONFIRM;
				string content = LanguageJP.EVENT_END_CONFIRM_DLG;

				List<ConfirmButton> listConfirmBtn = new List<ConfirmButton>();
				listConfirmBtn.Add(new ConfirmButton(ConfirmButtonType.YesBtn, LanguageJP.OK_BTN, new Common.Delegate.DelegateConstant.VoidDelegate(OnClickHandler), true, true));
				listConfirmBtn.Add(new ConfirmButton(ConfirmButtonType.NoBtn, LanguageJP.NO_BTN, null, true, true));

				PopupDlgController.Popup(title, content, listConfirmBtn, false); 
				
			} else if (isOwnAvatar && !isWear) {
			}
		}

		/// <summary>
		/// Disables the read button before adding the start logic, so it cannot be pressed again.
		/// launch is set only after the id and callback are assigned.
		/// </summary>
		private void OnClickHandler()
		{
			readBtn.enabled = false;
			BELScenarioEventsStartLogic logic = this.gameObject.AddComponent<BELScenarioEventsStartLogic> ();
			logic.m_event_check_point_material_id = selecteCheckMaterial == null ? 0 : selecteCheckMaterial.eventCheckPointMaterial.m_event_check_point_material_id;
			logic.functionDel = ScenerioSuccess;
			logic.launch = true;
		}

		/// <summary>
		/// On failure nothing happens, and the read button stays disabled.
		/// </summary>
		private void ScenerioSuccess(bool success, System.Object obj)
		{
			if (success) 
			{
				CheckEventNextStep ();
				// Refreshes the header with free tickets, the system default ticket number and
				// owned tickets from the player data.
				SceneConstant.sceneContainer.header.SetTicketNum(PlayerDataGetter.GetPlayer().player_login_info.free_ticket_num,
					PlayerDataGetter.GetSystemInfo().m_parameter.DEFAULT_TICKET_NUM,
					PlayerDataGetter.GetPlayer().player_login_info.ticket_num);
			}
		}

		/// <summary>
		/// Continue replays the stored Utage scenario file. Checkpoint picks the next page by event
		/// status: cleared reopens this final checkpoint prefab, while underway or none opens the
		/// avatar checkpoint when the required point is 0 and the normal checkpoint otherwise. Any
		/// other result type does nothing.
		/// </summary>
		private void CheckEventNextStep()
		{
			switch (ScenarioData.CurrentScenarioType) 
			{
				case ScenarioResultType.Continue:
				{
					ScenarioController.GetInstance().PlaySingle(ScenarioData.UtageFileType, ScenarioData.UtageFilePath, ScenarioData.UtageFileName, 
						ScenarioEntrance.None, null, true);
					break;
				}
				case ScenarioResultType.Checkpoint:
				{
					if (PlayerDataGetter.GetCurrentEventCharacterProgress().event_status == (int)Game.Events.Avatar.EventStatusType.EventClear)
					{
						this.Goto ("Game/Events/StoryPage/Prefab/EventFinalCheckPoint");
					}
					else if (PlayerDataGetter.GetCurrentEventCharacterProgress().event_status == (int)Game.Events.Avatar.EventStatusType.EventUnderway || PlayerDataGetter.GetCurrentEventCharacterProgress().event_status == (int)Game.Events.Avatar.EventStatusType.Event_None)
					{
						if(ScenarioData.ScenarioEventsCheckPoint.point == 0)
						{
							this.Goto ("Game/Events/StoryPage/Prefab/EventAvatarCheckPoint");
						}
						else
						{
							this.Goto ("Game/Events/StoryPage/Prefab/EventNormalCheckPoint");
						}
					}
					break;
				}
			}
		}

		private void Goto(string str)
		{
			Game.Common.Factory.StackViewFactory.Create(str, SceneConstant.sceneContainer.pageContainer, true );
		}

		/// <summary>
		/// Destroys the given popup and opens the event avatar edit page. Its signature matches
		/// EventFinalCheckPopup.ConfirmDelegate.
		/// </summary>
		private void WearAvatar(GameObject popup)
		{
			GameObject.Destroy (popup);
			Game.Common.Factory.StackViewFactory.Create ("Game/Events/Avatar/Prefab/EventAvatarEdit", Game.Common.Scene.SceneConstant.sceneContainer.pageContainer, true);
		}

		/// <summary>
		/// Shows or hides the worn badge on a thumbnail. The parameter shadows the isWear field.
		/// </summary>
		private void ActiveWearIcon (AvatarCheckMaterialThumb thumb, bool isWear)
		{
			thumb.iconWear.gameObject.SetActive (isWear);
		}
	}
}
