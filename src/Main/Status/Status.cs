/*
 * Shows a status page for one character: the player's name and avatar thumbnail, the character's
 * level, experience and skill points, its favor heart and images, plus tabs and a team button that
 * show another character. Awake reads the current character group, and Start uses it to show that
 * group's selected character. Every switch goes through SetData. SetData rebuilds the
 * per-character lookup, fills the experience numbers, the team button, the tabs and the gray
 * heart, then starts SetFavorPoint, which reads that lookup. The button handlers read the
 * character and group that SetData last stored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Api.Model.PlayerSignIn;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Delegate;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.MyAvatarImage;
using Game.Common.Popup;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Main.Album;
using Game.Main.Ranking;
using Game.StartSplash;
using Game.Tutorial;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 168

namespace Game.Main.Status
{

public class Status : MonoBehaviour
{
	public List<GameObject> charaSelectTabList = new List<GameObject>();
	public Button backBtn;
	public Button rankingBtn;
	public Button changNameBtn;
	public Button changeTeamBtn;
	public Button completeSheetBtn;
	public Button profileBtn;
	public Image changeTeamBtnImage;
	public Transform avatarContainer;
	public Text userName;
	public Text totalExpValue;
	public Image characterFavorHeart;
	public Text characterFavorValue;
	public Text characterFavorValueBG;
	public Image characterName;
	public Image CharacterFace;
	public Text expNum;
	public Text skillNum;
	public Text nextLevelEXPNum;
	public Text nextLevelEXPText;
	public Slider expSlider;
	public Text levelText;
	public Image grayHeart;
	public PlayerCharacterGroup beforePlayerCharacterGroup;
	public PlayerCharacterGroup currentPlayerCharacterGroup;
	/// <summary>
	/// Keyed by master character id (m_character_id), not by the getter's own keys; rebuilt on each
	/// SetData call and then read by SetFavorPoint.
	/// </summary>
	private Dictionary<int, PlayerCharacter> playerCharacterDictionary = new Dictionary<int, PlayerCharacter>();
	/// <summary>
	/// Used when the player has no record for the shown character, so the page shows level 1 with
	/// the type's other field values.
	/// </summary>
	private PlayerCharacter defaultCharacterData = new PlayerCharacter { level = 1 };
	private Player player;
	private GameObject avatarImageGameObject;
	private Vector3 heartScale;
	private MCharacterGroup currentMCharacterGroup;
	private MCharacter currentMCharacter;

	private void Awake()
	{
		// Awake runs before Start, so this group is ready when Start asks it for the selected
		// character.
		currentPlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
		beforePlayerCharacterGroup = BELLocalPlayerData.GetCurrentPlayerCharacterGroup(PlayerDataGetter.GetPlayerCharacterGroupDictionary());
	}

	private void Start()
	{
		TutorialController.getInstance().DestroyMyPageTutorial();
		SoundControll.getInstance().CreateSound(
			"mypage",
			AssetBundleName.Bgm.ToString()
		);
		InitButtons();
		player = PlayerDataGetter.GetPlayer();
		userName.text = player.first_name + " " + player.last_name;
		StartCoroutine(ShowAvatarImage());
		SetData(currentPlayerCharacterGroup.SelectedPlayerCharacter().MCharacter);
		if (!TutorialController.getInstance().statusIsEnd) {
			TutorialController.getInstance().ShowTutorialMain().ShowStatusTutorialNext();
		}
	}

	public void SetData(MCharacter mCharacter, bool isFavorChange = false)
	{
		// Rebuilt from current player data on every call; Dictionary.Add throws if two records
		// share one m_character_id.
		playerCharacterDictionary = new Dictionary<int, PlayerCharacter>();
		foreach (KeyValuePair<int, PlayerCharacter> keyValuePair in PlayerDataGetter.GetPlayerCharacterDictionary()) {
			playerCharacterDictionary.Add(keyValuePair.Value.m_character_id, keyValuePair.Value);
		}

		// Stored before SetTeamBtnImage, which reads the group, and before any handler that uses
		// them.
		currentMCharacterGroup = mCharacter.MCharacterGroup;
		currentMCharacter = mCharacter;
		PlayerCharacter playerCharacter = new PlayerCharacter();
		if (playerCharacterDictionary.ContainsKey(mCharacter.id)) {
			playerCharacter = playerCharacterDictionary[mCharacter.id];
		}
		else {
			playerCharacter = defaultCharacterData;
		}

		SetPlayerExpData(playerCharacter);
		SetTeamBtnImage();
		InitTabs(mCharacter);
		// The gray heart is hidden only when a character is selected and it is the one being
		// shown.
		if (PlayerDataGetter.GetCurrentSelectedPlayerCharacter().m_character_id == mCharacter.id && PlayerDataGetter.IsSelectedCharacter()) {
			grayHeart.gameObject.SetActive(false);
		}
		else {
			grayHeart.gameObject.SetActive(true);
		}

		// StartCoroutine runs SetFavorPoint at once up to its single yield, so the favor display
		// is filled during this call.
		StartCoroutine(SetFavorPoint(mCharacter, isFavorChange));
	}

	private void InitButtons()
	{
		backBtn.onClick.AddListener(() =>
		{
			ViewController.GetInstance().Back();
		});
		rankingBtn.onClick.AddListener(() =>
		{
			StackViewFactory.Create("Game/Main/Ranking/Prefab/Ranking", SceneConstant.sceneContainer.pageContainer);
		});
		changNameBtn.onClick.AddListener(ChangeNameClickHandler);
		completeSheetBtn.onClick.AddListener(CompleteSheetBtnClickHandler);
		profileBtn.onClick.AddListener(ProfileBtnClickHandler);
		changeTeamBtn.onClick.AddListener(ChangeTeamBtnClickHandler);
	}

	private void InitTabs(MCharacter mCharacter)
	{
		// Tab i shows character id i + 1 for group 1 and i + 4 for any other group; with group 2,
		// tab 0 shows id 4.
		int firstCharacterId = (mCharacter.MCharacterGroup.id == 1) ? 1 : 4;
		for (int i = 0; i < charaSelectTabList.Count; i++) {
			// Declared inside the loop, so each tab's delegate captures its own id rather than the
			// last one.
			int currentCharacterId = i + firstCharacterId;
			charaSelectTabList[i].GetComponent<TabButtonDelegate>().label.text = MasterData.GetMcharacter(currentCharacterId).name;
			charaSelectTabList[i].GetComponent<TabButtonDelegate>().voidDelegate = delegate
			{
				this.SetData(MasterData.GetMcharacter(currentCharacterId));
			};
			Toggle component = charaSelectTabList[i].GetComponent<Toggle>();
			bool isOn = component.isOn;
			bool isOn2;
			if (currentCharacterId == mCharacter.id) {
				isOn2 = true;
			}
			else {
				isOn2 = component.isOn;
			}
			// The result is true for the shown character's tab, and the toggle's own state for the
			// others, so no tab is switched off here.
			component.isOn = (isOn2 || isOn);
		}
	}

	private void ChangeTeamBtnClickHandler()
	{
		// Shows the other group's first character: from group 1 it shows character 4, from any
		// other group character 1.
		int characterGroupId = (currentMCharacterGroup.id == 1) ? 2 : 1;
		SetData(
			(characterGroupId != 1) ? MasterData.GetMcharacter(4) : MasterData.GetMcharacter(1)
		);
	}

	private void CompleteSheetBtnClickHandler()
	{
		// Stored in PlayerSenceData before the sheet is created and given its data.
		PlayerSenceData.currentCharacter = currentMCharacter;
		PlayerSenceData.currentMCharacterGroupId = currentMCharacterGroup.id;
		EndingCompleteSheet component = StackViewFactory.Create("Game/Main/Album/Prefab/EndingCompleteSheet", SceneConstant.sceneContainer.pageContainer).GetComponent<EndingCompleteSheet>();
		component.firstTabCharacterId = currentMCharacter.id;
		component.SetData(currentMCharacter);
	}

	private void ProfileBtnClickHandler()
	{
		// The popup gets no confirm buttons, so a close button is shown; if the child path is not
		// found, no data is set.
		GameObject gameObject = PopupDlgController.Popup(string.Empty, "Game/StartSplash/Prefab/ChooseCharacterDetailConfirmDlg", new List<ConfirmButton>());
		gameObject.GetComponent<ConfirmDlg>().ShowCloseButton();
		Transform transform = gameObject.transform.FindChild("Container/Content/ChooseCharacterDetailConfirmDlg");
		if (transform != null) {
			ChooseCharacterDetailConfirmDlg component = transform.GetComponent<ChooseCharacterDetailConfirmDlg>();
			component.SetData(currentMCharacter);
		}
	}

	private IEnumerator ShowAvatarImage()
	{
		AvatarImage.CreateThumbnail(new AvatarData(), avatarContainer.gameObject);
		// Yields one frame after creating the thumbnail, then the coroutine ends.
		yield return 1;
	}

	public IEnumerator SetFavorPoint(MCharacter mCharacter, bool isFavorChange = false)
	{
		bool isExistPlayerCharacter = playerCharacterDictionary.ContainsKey(mCharacter.id);
		// No player record gives 0 favor, which hides the heart.
		int favorPoint = isExistPlayerCharacter ? playerCharacterDictionary[mCharacter.id].favor_point : 0;
		if (favorPoint > 0) {
			characterFavorHeart.gameObject.SetActive(true);
			// For example, 45 falls in the 60 bucket, giving sprite "heart_60".
			float characterLevel = GetPointLevel(favorPoint);
			string charaFavorImageName = "heart_" + characterLevel;
			gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
				AssetBundleName.Common.ToString(),
				charaFavorImageName,
				characterFavorHeart
			);
		}
		else {
			characterFavorHeart.gameObject.SetActive(false);
		}

		string charaNameImageName = "status_" + mCharacter.image_resource_name;
		// Each sprite request adds a new AssetBundleSpriteSetter component to this GameObject.
		gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
			AssetBundleName.Character.ToString(),
			charaNameImageName,
			characterName
		);
		characterName.SetNativeSize();
		string statusImageName = "status_" + mCharacter.image_resource_name + "_img";
		gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
		     AssetBundleName.Character.ToString(),
		     statusImageName,
		     CharacterFace
		);
		// Both text layers get the same string, for example "45%".
		characterFavorValue.text = favorPoint + "%";
		characterFavorValueBG.text = favorPoint + "%";
		if (isFavorChange) {
			ShowHeartEffect();
		}

		yield return 1;
	}

	private void ShowHeartEffect()
	{
		// Saves the heart's scale, shrinks it to 0.7, then tweens it back over 0.5 s after a 0.5 s
		// delay; OnComplete sets the saved scale exactly.
		heartScale = characterFavorHeart.transform.localScale;
		characterFavorHeart.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		characterFavorHeart.transform.DOScale(heartScale, 0.5f).
		SetDelay(0.5f).SetLoops(1).OnComplete(ComeBackScaleA);
	}

	private void ComeBackScaleA()
	{
		characterFavorHeart.transform.localScale = heartScale;
	}

	/// <summary>
	/// Buckets favor points for the heart sprite: 20 gives 20, 21 gives 40, 99 gives 95, and 100 or
	/// more gives 100.
	/// </summary>
	private static float GetPointLevel(int point)
	{
		if (point <= 20) {
			return 20f;
		}

		if (point <= 40) {
			return 40f;
		}
		if (point <= 60) {
			return 60f;
		}
		if (point <= 80) {
			return 80f;
		}
		if (point <= 99) {
			return 95f;
		}
		return 100f;
	}

	/// <summary>
	/// Maps points to a suffix: up to 30 gives no suffix, 31–60 gives "_30", 61–90 gives "_60",
	/// above 90 gives "_90".
	/// </summary>
	private static string GetFaceImage(int point)
	{
		if (point <= 30) {
			return string.Empty;
		}
		if (point <= 60) {
			return "_30";
		}
		if (point <= 90) {
			return "_60";
		}
		return "_90";
	}

	private void ChangeNameClickHandler()
	{
		GameObject gameObject = GameObjectFactory.Create("Game/Main/Status/Prefab/ChangeNameDlg", SceneConstant.UIContainer.transform);
		ChangeNameDlg component = gameObject.GetComponent<ChangeNameDlg>();
		component.SetData(player.first_name, player.last_name);
		// When the dialog calls refreshData, the name label is read again from player data.
		component.refreshData = delegate
		{
			this.RefreshPlayerData();
		};
	}

	public void SetPlayerExpData(PlayerCharacter playerCharacter)
	{
		int experience_point = playerCharacter.experience_point;
		int level = playerCharacter.level;
		int skillPoint = MasterData.GetSkillPoint(level);
		// Points still needed for the next level. If GetNextExperience(4) returns 250 at level 3
		// with 180 points, this is 70.
		int restExperience = MasterData.GetNextExperience(level + 1) - experience_point;
		// The span of the current level. With level thresholds 100 and 250 it is 150, and it is 0
		// when level + 1 has no master row.
		int levelExperience = (MasterData.GetCharacterLevel(level + 1) == null)
			? 0
			: MasterData.GetCharacterLevel(level + 1).need_experience - MasterData.GetCharacterLevel(level).need_experience;
		expNum.text = Game.Util.NumberFormat.NumberThreeSprite(experience_point);
		skillNum.text = Game.Util.NumberFormat.NumberThreeSprite(skillPoint);
		// The maximum level comes from system parameters; at or above it the label reads "Level
		// Max" and the number is blank.
		bool isMaxLevel = PlayerDataGetter.GetSystemInfo().m_parameter.MAX_LEVEL <= playerCharacter.level;
		nextLevelEXPText.text = "あと";
		if (isMaxLevel) {
			nextLevelEXPText.text = "Level Max";
		}

		nextLevelEXPNum.text = isMaxLevel ? " " : Game.Util.NumberFormat.NumberThreeSprite(restExperience);
		// A 0 span fills the bar (max 1, value 1). Otherwise it shows progress within the level:
		// 150 − 70 = 80 of 150 in the example above.
		expSlider.maxValue = (levelExperience == 0) ? 1 : levelExperience;
		expSlider.value = (levelExperience == 0) ? 1 : (levelExperience - restExperience);
		// The player's total experience, not the shown character's.
		totalExpValue.text = Game.Util.NumberFormat.NumberThreeSprite(PlayerDataGetter.GetPlayerTotalExperience());
		levelText.text = Game.Util.NumberFormat.NumberThreeSprite(level);
	}

	public void RefreshPlayerData()
	{
		player = PlayerDataGetter.GetPlayer();
		userName.text = player.first_name + " " + player.last_name;
	}

	private void OnDestroy()
	{
		// Only the back button's listeners are removed here.
		backBtn.onClick.RemoveAllListeners();
	}

	private void SetTeamBtnImage()
	{
		// The button shows the other group's image: group 1 shows group 2's, any other group shows
		// group 1's.
		string sourcName = "switch_" + MasterData.GetMCharacterGroup((currentMCharacterGroup.id == 1) ? 2 : 1).image_resource_name;
		gameObject.AddComponent<AssetBundleSpriteSetter>().CreateSprite(
			AssetBundleName.Common.ToString(),
			sourcName,
			changeTeamBtnImage
		);
	}
}

}
