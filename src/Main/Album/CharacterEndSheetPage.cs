/*
 * Lists a character's ending complete sheets in a scrolling grid and plays the scenario of a
 * chosen sheet. SetData loads the sheets for a character and an optional group before Start runs
 * Init. Init sets up the arrows, gives the item controller the list and its click callback, and
 * fills the infinite scroll with a chapter count that depends on whether the character id is 0. A
 * click caches the sheet's scenario type, file path and file name and opens a confirm dialog,
 * whose readScenario callback plays the scenario from those cached values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Game.Common;
using Game.Common.Api.Model;
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.Api.Model.EnumType;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.ConstDef;
using Game.Common.Popup;
using Game.Common.Delegate;
using Game.Common.Scroll;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using DG.Tweening;
using Game.Scenario;
using Utage;


namespace Game.Main.Album
{
	public class CharacterEndSheetPage : GridScroll
	{

		public int characterId;

		/// <summary>
		/// Starts empty, so running Init without SetData sets up zero items.
		/// </summary>
		List<BELEndingCompleteSheetInfo> scenarioInfoList = new List<BELEndingCompleteSheetInfo>();
		private int itemWidth = 226;
		private int itemSpace = 10;
		private int scrollCount = 4;
		private EndingCompleteSheetThumb selectedThumb;
		public List<GameObject> itemList = new List<GameObject>();
		MCharacter character;
		private int characterGroupId;

		private List<List<BELEndingCompleteSheetInfo>> scenarioByCharacterGroupInfoList = new List<List<BELEndingCompleteSheetInfo>>();

		private string scenarioInfoUtageFile;

		private int scenarioType;
		private string utageFilePath;

		public int chapterGroupIndexMax;

		private void Start()
		{
			leftArrow.onClick.AddListener(RightArrowClick);
			rightArrow.onClick.AddListener(LeftArrowClicked);
			StartCoroutine(Init());
		}

		public void SetData(int character, int choicedCharacterGroupID = 0)
		{
			this.characterId = character;
			this.characterGroupId = choicedCharacterGroupID;
			// Group id 0 is the default when no group is chosen. The list is fetched here, so
			// SetData must come before Start for Init to see it.
			this.scenarioInfoList = BELLocalPlayerData.GetEndingCompleteSheetByCharacter(this.characterId, choicedCharacterGroupID);
		}

		public IEnumerator Init()
		{
			SetArrowBtn(scenarioInfoList.Count, itemWidth, itemSpace, scrollCount);
			ItemControllerEndingCompleteSheetPage itemController = grid.GetComponent<ItemControllerEndingCompleteSheetPage>();
			if (itemController != null)
			{
				itemController.EndingCompleteSheetInfoItemClick = EndingCompleteSheetInfoItemClick;
				itemController.SetData(this, AlbumTabType.Scenario, scenarioInfoList);
			}

			InfiniteScroll infiniteScroll = grid.GetComponent<InfiniteScroll>();

			// Id 0 takes the common chapter maximum, and every other id takes the personal one.
			if (this.characterId == 0) //共通の場合
			{
				chapterGroupIndexMax = Constants.COMMON_STORY_CHAPTER_MAX_NUM;
			}
			else //それ以外の場合
			{
				chapterGroupIndexMax = Constants.PERSONAL_STORY_CHAPTER_MAX_NUM;
			}

			if (infiniteScroll != null)
			{
				// The default item count is the chapter maximum, not the number of sheets.
				infiniteScroll.defaultItemCount = chapterGroupIndexMax;
				infiniteScroll.CreatDefaultItem();
			}
			yield return 1;
		}

		//シナリオ詳細へ移動
		public void EndingCompleteSheetInfoItemClick(EndingCompleteSheetThumb endingCompleteSheetThumb)
		{
			selectedThumb = endingCompleteSheetThumb;
			// Scenario details are cached before the dialog opens, because ConfirmCallBack later
			// reads these fields rather than the sheet.
			SetScenarioInfoDetail(endingCompleteSheetThumb.endingCompleteSheet);
			GameObject AlbumDetailConfirmDlg = GameObjectFactory.Create("Game/Main/Album/Prefab/AlbumDetailConfirmDlg", SceneConstant.UIContainer.transform);
			AlbumDlg albumDlg = AlbumDetailConfirmDlg.GetComponent<AlbumDlg>();
			albumDlg.readScenario = ConfirmCallBack;
			AlbumDetailConfirmDlg.GetComponentInChildren<AlbumDlg>().SetData(endingCompleteSheetThumb.endingCompleteSheet);
		}

		public void ConfirmCallBack()
		{
			// Plays with no entrance and a null last argument, using the values from the most
			// recent SetScenarioInfoDetail.
			ScenarioController.GetInstance().PlaySingle(scenarioType, utageFilePath, scenarioInfoUtageFile, ScenarioEntrance.None, null);
		}

		//オブジェクトの配置を初期化
		void DestroyList()
		{
			foreach (GameObject item in itemList)
			{
				Destroy(item);
			}

			itemList.Clear();
		}

		//シナリオファイルのデータを取得
		void SetScenarioInfoDetail(BELEndingCompleteSheetInfo scenarioInfo)
		{
			// Maps the sheet's scenario id to its master scenario entry and copies the three
			// fields that ConfirmCallBack needs.
			MScenario mScenario = MasterData.GetMScenario(scenarioInfo.m_ending_complete_sheet_scenario_id);

			scenarioType = mScenario.scenario_type;
			utageFilePath = mScenario.utage_file_path;
			this.scenarioInfoUtageFile = mScenario.utage_file_name;
		}

	}

}
