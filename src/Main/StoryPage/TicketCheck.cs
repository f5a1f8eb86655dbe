/*
 * Shows the confirmation panel before a scenario. Start fills in the ending or chapter title and
 * progress text and plays a sound. CheckAndShowTicket then fills the container with a use button,
 * a TicketItemUse or a TicketItemBuy, depending on the free-ticket flag and the ticket counts. The
 * use button starts a ScenarioStarter unless a "Scenario" object already exists. Refresh clears
 * the container and rebuilds it, and TicketRecoverPopup calls CheckAndShowTicket through a
 * delegate after a recovery.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using UnityEngine;
using UnityEngine.UI;
using Game.Tutorial;
using Game.Common.View;

namespace Game.Main.StoryPage{
	public class TicketCheck : MonoBehaviour {

		public Image titleStoryTicketNextStory, ownNum;

		public Text chapterTitle, process, despText;
		/// <summary>
		/// チケットチェックパネルのコンテナ
		/// </summary>
		public Transform container;

		/// <summary>
		/// Set only when a use button is created, and null otherwise, which is why OnDestroy checks
		/// it.
		/// </summary>
		private Button ticketUseBtn;

		/// <summary>
		/// 次のシナリオを読んでいる状態
		/// </summary>
		public static bool isReadScenario = false;


		private void Start () {
			isReadScenario = false;
			// During the AvatarEdit step on page J001, this pushes MyPage and destroys the panel.
			// Destroy is deferred, so the rest of Start still runs this frame.
			if(TutorialController.getInstance().IsTutorialCurrentStep (TutorialStep.AvatarEdit.ToString ())
				&& TutorialController.getInstance ().IsTutorialPageNum("J001"))
			{
				StackViewFactory.Create ("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer, true);
				Destroy(this.gameObject);
			}

			Player player = PlayerDataGetter.GetPlayer ();

			CurrentPlayerCharacterGroupProgress currentPlayerCharacterGroupProgress = PlayerDataGetter.GetCurrentPlayerCharacterGroupProgress ();

			Game.Common.Sound.SoundControll.getInstance ().CreateSound ("nextstory", AssetBundleName.Sound.ToString(), null);

			PlayerEnding playerEnding = Game.Common.Api.Model.BELLocalPlayerData.GetCharacterGroupEnding (player.current_player_character_group_id);

			// エンディングの進行度数を取る
			if (playerEnding != null) {
				MEnding mEnding = MasterData.GetMEndingById (playerEnding.m_ending_id);
				if (mEnding != null) {
					this.chapterTitle.text = mEnding.title;
					// Example: an ending with 5 chapters whose current scenario is in chapter
					// index 2 formats (2, 5). A missing chapter list gives a total of 0, and an
					// unknown scenario gives a position of 1.
					var totalProcess = MasterData.GetEndingChapterListByEndingId (playerEnding.m_ending_id) == null ? 0 : MasterData.GetEndingChapterListByEndingId (playerEnding.m_ending_id).Count;
					var chapterPosition = MasterData.GetEndingChapterByScenarioId (currentPlayerCharacterGroupProgress.m_scenario_id) == null ? 1 : MasterData.GetEndingChapterByScenarioId (currentPlayerCharacterGroupProgress.m_scenario_id).index;
					this.process.text = string.Format (LanguageJP.TICKETCHECK_ENDING_PRECESS, chapterPosition , totalProcess);
				}
			} else if (currentPlayerCharacterGroupProgress == null || currentPlayerCharacterGroupProgress.m_chapter_id == 0) {
				MChapterGroup mChapterGroup = MasterData.GetMChapterGroupByID (PlayerDataGetter.GetCurrentPlayerCharacterGroup().m_character_group_id, 0);
				chapterTitle.text = mChapterGroup.title;
				process.text = string.Format (LanguageJP.TICKETCHECK_PRECESS, 1);
			}
			else {
				MChapterGroup mChapterGroup = MasterData.GetMChapterGroupByID (currentPlayerCharacterGroupProgress.m_chapter_group_id);
				chapterTitle.text = mChapterGroup.title;
				MChapter mChapter = MasterData.GetMChapterById (currentPlayerCharacterGroupProgress.m_chapter_id);
				// When the chapter is not found, the progress text keeps its previous value.
				if (mChapter != null) {
					process.text = string.Format(LanguageJP.TICKETCHECK_PRECESS, mChapter.chapter_index);
				}
			}
			CheckAndShowTicket ();
			// The coin-buy button is hidden only during the Scenario tutorial step.
			if(TutorialController.getInstance().IsTutorialCurrentStep (TutorialStep.Scenario.ToString ())){
				SceneConstant.sceneContainer.header.SetCoinBuyBtn (false);
			}
			else{
				SceneConstant.sceneContainer.header.SetCoinBuyBtn (true);
			}
		}

		/// <summary>
		/// Plays the mypage BGM only while isReadScenario is false.
		/// </summary>
		private void CompleteSoundHandler(){
			if (!isReadScenario) {
				Game.Common.Sound.SoundControll.getInstance ().CreateSound ("mypage", AssetBundleName.Bgm.ToString(), null);
			}
		}
			
		/*---チケットを使用して／使用しないでシナリオを始める---*/
		public void CheckAndShowTicket () {

			PlayerLoginInfo player_login_info = PlayerDataGetter.GetPlayer ().player_login_info;

			// A free-ticket state takes precedence over the counts, showing the same use button as
			// the normal branch but with different text.
			if (PlayerDataGetter.IsFreeTicket()) {
				despText.text = "シナリオチケットは消費されません";
				ticketUseBtn = GameObjectFactory.Instantiate ("Game/Main/StoryPage/Prefab/TicketUseBtn", container).GetComponent<Button>();
				ticketUseBtn.transform.localPosition = new Vector3 (-1.5f, 6f, 0f);
				ownNum.rectTransform.sizeDelta = new Vector2 (1136f, 50f);
				ticketUseBtn.onClick.AddListener (TicketUseBtnOnClickHandler);
				ticketUseBtn.enabled = true;
				return;
			}

			// With no free tickets, the text switches to the recovery tip and the row grows to 67.
			// A positive ticket_num then adds TicketItemUse; otherwise TicketItemBuy is added.
			if (player_login_info.free_ticket_num == 0) {
				despText.text = LanguageJP.STORY_TICKET_RECOVER_TIP;
				ownNum.rectTransform.sizeDelta = new Vector2 (1136f, 67f);
				if (player_login_info.ticket_num > 0) {
					// On tutorial page S002 this advances one tutorial step, unless
					// scenarioIsAddTicket is already set.
					if (TutorialController.getInstance ().IsTutorialPageNum ("S002") && !TutorialController.getInstance().scenarioIsAddTicket)
					{
						TutorialController.getInstance().ShowTutorialMain ().ScenarioStepNext ();
					} 
					GameObjectFactory.Instantiate("Game/Main/StoryPage/Prefab/TicketItemUse", new Vector3(0, -110f, 0), Vector3.one, container);
				} 
				else 
				{
					GameObjectFactory.Instantiate("Game/Main/StoryPage/Prefab/TicketItemBuy", new Vector3(0, -13.8f, 0), Vector3.one, container);
				}
			} 
			else 
			{
				// Tutorial pages S001 and S012 advance one step before the use button appears.
				if (TutorialController.getInstance ().IsTutorialPageNum ("S001") || TutorialController.getInstance ().IsTutorialPageNum ("S012") ) {
					TutorialController.getInstance ().ShowTutorialMain ().ScenarioStepNext ();
				}
				despText.text = "シナリオチケットを１枚使用します";
				ticketUseBtn = GameObjectFactory.Instantiate ("Game/Main/StoryPage/Prefab/TicketUseBtn", container).GetComponent<Button>();
				ticketUseBtn.transform.localPosition = new Vector3 (-1.5f, 6f, 0f);
				ownNum.rectTransform.sizeDelta = new Vector2 (1136f, 50f);
				ticketUseBtn.onClick.AddListener (TicketUseBtnOnClickHandler);
				ticketUseBtn.enabled = true;
				return;
			}
		}

		private void OnEnable () {
			SceneConstant.sceneContainer.header.Show ();
		}

		/// <summary>
		/// チケットを１枚使用するボタン処理（シナリオチケットを１枚使用します）
		/// 呼び出しのみ
		/// </summary>
		private void TicketUseBtnOnClickHandler (){
			// This keeps a second scenario from starting while a "Scenario" object already exists.
			if (GameObject.Find ("Scenario") == null) {
					new Game.Scenario.ScenarioStarter ().Start ();
			}
		}

		public void Refresh () {
			// Destroy is deferred, so childCount stays stable while the loop indexes the children.
			for (int i = 0; i < container.childCount; i++)
			{
				Destroy (container.GetChild (i).gameObject);
			}

			CheckAndShowTicket ();
		}

		void OnDestroy () {

			// ストーリー一覧から実行すると回数が変わってクラッシュするのでチェック
			if (ticketUseBtn != null) {
				ticketUseBtn.onClick.RemoveListener (TicketUseBtnOnClickHandler);
			}

		}
		
	}
}
