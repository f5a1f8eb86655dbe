/*
 * Shows a story checkpoint that needs an avatar item, using the static avatarCheck, which the
 * caller must set before Start. Init loads the item's image, name and owned mark, then decides
 * whether the item is worn. During an event it compares the event character's body, making and
 * face material ids; otherwise it scans the player's worn items. If the item is worn, the check
 * button plays a mission-clear animation. When that animation closes, a checkpoint logic component
 * is added, and its callback opens the next page. If the item is not worn, the avatar button opens
 * an avatar editor. btnCanClick blocks repeat taps from the click until the response.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api;
using Game.Common.Api.BusinessEntities;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.View;
using Game.Events.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.StoryPage
{

public class AvatarAchieveCheckPoint : MonoBehaviour
{
	public Button cancelBtn;
	public Button checkBtn;
	public Button avatarBtn;
	public Image itemImage;
	public Image iconOwn;
	public Image iconWear;
	public Text itemName;
	public Text messageText;
	public GameObject notAchievePanel;
	public GameObject checkPanel;
	/// <summary>
	/// Init reads avatarMaterial, mItemShop and isOwn from it; the close handlers read
	/// eventCheckPointMaterial or checkPointKeyMaterial.
	/// </summary>
	public static BELAvatarCheckMaterial avatarCheck;
	private PlayerCharacterGroup beforePlayerCharacterGroup;
	/// <summary>
	/// Cleared on a check click and set again only by the response handlers.
	/// </summary>
	private bool btnCanClick = true;

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		gameObject.AddComponent<AssetBundleSpriteSetter>().
			CreateSprite(AssetBundleName.Avatar.ToString(), avatarCheck.avatarMaterial.image_resource_name, itemImage);
		string text = ((RarityType)avatarCheck.avatarMaterial.m_avatar_material_rarity_id).ToString();
		string sourcName = "icon_Detail_" + text;
		string sourcName2 = "keyItemBG_" + text;
		iconOwn.gameObject.SetActive(avatarCheck.isOwn);
		itemName.text = avatarCheck.mItemShop.name;
		PlayerCharacterGroup beforePlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
		bool used = false;
		if (EventInstance.GetInstance().isEvent) {
			EventCharacter currentEventCharacter = EventInstance.GetInstance().GetCurrentEventCharacter();
			// Worn if any one of the three event slots holds this material.
			if (currentEventCharacter.body_m_avatar_material_id == avatarCheck.avatarMaterialId || currentEventCharacter.making_m_avatar_material_id == avatarCheck.avatarMaterialId || currentEventCharacter.face_m_avatar_material_id == avatarCheck.avatarMaterialId) {
				used = true;
			}
		}
		else {
			foreach (PlayerItem playerItem in PlayerDataGetter.GetUsingPlayerAvatarItem()) {
				if (playerItem.m_avatar_material_id == avatarCheck.avatarMaterialId) {
					used = true;
					break;
				}
			}
		}

		ShowAvatarMission(used);
	}

	/// <summary>
	/// The listener depends on both worn state and event mode, giving four cases. The cancel button
	/// and the panels are set the same way in both modes.
	/// </summary>
	private void ShowAvatarMission(bool isUsing)
	{
		if (isUsing) {
			if (!EventInstance.GetInstance().isEvent) {
				checkBtn.onClick.AddListener(CheckBtnOnClickHandler);
			}
			else {
				checkBtn.onClick.AddListener(EventCheckBtnOnClickHandler);
			}

			messageText.text = LanguageJP.STORYPAGE_AVATARCHECK_ACHIEVE_MESSAGETEXT_USEAVATAR;
		}
		else {
			if (!EventInstance.GetInstance().isEvent) {
				avatarBtn.onClick.AddListener(AvatarBtnClickHandler);
			}
			else {
				avatarBtn.onClick.AddListener(EventAvatarBtnClickHandler);
			}

			messageText.text = LanguageJP.STORYPAGE_AVATARCHECK_ACHIEVE_MESSAGETEXT_NOTUSEAVATAR;
		}
		iconWear.gameObject.SetActive(isUsing);
		cancelBtn.onClick.AddListener(CancelBtnOnClickHandler);
		checkPanel.SetActive(isUsing);
		notAchievePanel.SetActive(!isUsing);
		btnCanClick = true;
	}

	private void AvatarBtnClickHandler()
	{
		StackViewFactory.Create("Game/Main/Avatar/Prefab/Avatar", SceneConstant.sceneContainer.pageContainer);
	}

	private void EventAvatarBtnClickHandler()
	{
		StackViewFactory.Create("Game/Events/Avatar/Prefab/EventAvatarEdit", SceneConstant.sceneContainer.pageContainer);
	}

	private void CancelBtnOnClickHandler()
	{
		ViewController.GetInstance().Back();
	}

	private void EventCheckBtnOnClickHandler()
	{
		if (!btnCanClick) {
			return;
		}
		btnCanClick = false;
		// The animation is created in the effect container and given CloseMissionClearAnimEvent as
		// its closeHandler.
		GameObject gameObject = GameObjectFactory.Create("Game/Common/Prefab/MissionClearAnim", SceneConstant.animeEffectContainer.transform);
		MissionClearAnim component = gameObject.GetComponent<MissionClearAnim>();
		component.closeHandler = CloseMissionClearAnimEvent;
	}

	private void CloseMissionClearAnimEvent()
	{
		BELScenarioEventsCheckpointLogic belscenarioEventsCheckpointLogic = gameObject.AddComponent<BELScenarioEventsCheckpointLogic>();
		// The id and callback are assigned before launch is set true.
		belscenarioEventsCheckpointLogic.m_event_check_point_material_id = avatarCheck.eventCheckPointMaterial.m_event_check_point_material_id;
		belscenarioEventsCheckpointLogic.functionDel = BELEventScenarioCheckpointCompleteHandler;
		belscenarioEventsCheckpointLogic.launch = true;
		// Stays disabled until the response handler re-enables it.
		checkBtn.enabled = false;
	}

	private void BELEventScenarioCheckpointCompleteHandler(bool succeed, object obj)
	{
		// The cast yields null for any other object type; the response is read only when succeed
		// is true.
		BELResponse belresponse = obj as BELResponse;
		if (succeed) {
			if (!string.IsNullOrEmpty(belresponse.API_INFO.bonus_utage_file_name)) {
				GameObject gameObject = StackViewFactory.Create("Game/Main/StoryPage/Prefab/BonusScenario", SceneConstant.sceneContainer.pageContainer).gameObject;
				BonusScenario component = gameObject.GetComponent<BonusScenario>();
				// The event branch passes no character group, unlike the normal branch.
				component.SetData(belresponse.API_INFO, null);
			}
			else {
				StackViewFactory.Create("Game/Events/StoryPage/Prefab/EventTicketCheck", SceneConstant.sceneContainer.pageContainer);
			}
		}

		// Re-enabled whether or not the request succeeded.
		checkBtn.enabled = true;
		btnCanClick = true;
	}

	private void CheckBtnOnClickHandler()
	{
		if (!btnCanClick) {
			return;
		}
		btnCanClick = false;
		GameObject gameObject = GameObjectFactory.Create("Game/Common/Prefab/MissionClearAnim", SceneConstant.animeEffectContainer.transform);
		MissionClearAnim component = gameObject.GetComponent<MissionClearAnim>();
		component.closeHandler = CloseMissionClearAnim;
	}

	private void CloseMissionClearAnim()
	{
		// Captured before the request so the result pages get the group as it was before any
		// change.
		beforePlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
		BELScenarioCheckpointLogic belscenarioCheckpointLogic = base.gameObject.AddComponent<BELScenarioCheckpointLogic>();
		belscenarioCheckpointLogic.checkPointKeyMaterialId = avatarCheck.checkPointKeyMaterial.m_check_point_key_material_id;
		belscenarioCheckpointLogic.functionDel = BELScenarioCheckpointCompleteHandler;
		belscenarioCheckpointLogic.launch = true;
		checkBtn.enabled = false;
	}

	private void BELScenarioCheckpointCompleteHandler(bool succeed, object obj)
	{
		BELResponse belresponse = obj as BELResponse;
		if (succeed) {
			// Priority order: a bonus scenario first, then StoryResult with the heart effect when
			// favor rose, else the ticket page.
			if (!string.IsNullOrEmpty(belresponse.API_INFO.bonus_utage_file_name)) {
				GameObject gameObject = StackViewFactory.Create("Game/Main/StoryPage/Prefab/BonusScenario", SceneConstant.sceneContainer.pageContainer).gameObject;
				BonusScenario component = gameObject.GetComponent<BonusScenario>();
				component.SetData(belresponse.API_INFO, beforePlayerCharacterGroup);
			}
			else if (belresponse.API_INFO.is_favor_up) {
				GameObject gameObject2 = StackViewFactory.Create("Game/Main/StoryPage/Prefab/StoryResult", SceneConstant.sceneContainer.pageContainer).gameObject;
				StoryResult component2 = gameObject2.GetComponent<StoryResult>();
				component2.SetBeforePlayerCharacterGroup(beforePlayerCharacterGroup);
				component2.canShowHeartEffect = true;
			}
			else {
				StackViewFactory.Create("Game/Main/StoryPage/Prefab/TicketCheck", SceneConstant.sceneContainer.pageContainer);
			}
		}

		checkBtn.enabled = true;
		btnCanClick = true;
	}

	private void OnEnable()
	{
		// The shared header is shown every time this view is enabled.
		SceneConstant.sceneContainer.header.Show();
	}

	private void OnDestory()
	{
		cancelBtn.onClick.RemoveAllListeners();
		checkBtn.onClick.RemoveAllListeners();
		avatarBtn.onClick.RemoveAllListeners();
	}
}

}
