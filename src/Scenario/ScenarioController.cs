/*
 * Drives scenario playback through one lazily created controller instance. On its first run, Play
 * loads the Scenario scene additively, and LoadingCompleteHandler then takes the scenario
 * component and routes its completion and result callbacks here. PlaySingle queues labels, builds
 * a folder path from a numeric function type, and records the page to return to. Each completion
 * removes the head label and plays the next. When the queue is empty, the controller notifies the
 * server, closes and runs the caller's callback. CheckNextStep and CheckEventNextStep read
 * ScenarioData's result type to pick the page that opens after a scenario.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Common.Net;
using Game.Common.Scene;
using UnityEngine;
using VoidDelegate = Game.Common.Delegate.DelegateConstant.VoidDelegate;

namespace Game.Scenario
{
	public class ScenarioController
	{
		/// <summary>
		/// Used both as the backlog entry's name and as the key for the saved choice record, so the
		/// live log and the saved choice share one label.
		/// </summary>
		private const string CHOOSE_NOTICE = "Your choice is";
		/// <summary>
		/// Full address of the boot table, formed by appending the relative path to the common
		/// server address when the type is initialised.
		/// </summary>
		public static string URL_Scenario_Data = string.Format(ServiceConfig.COMMON_SERVER_IP_ADDRESS + "{0}",
			"/utagefiles/Boot.tsv");

		/// <summary>
		/// Base address for scenario resources, using the same server prefix as URL_Scenario_Data.
		/// </summary>
		public static string URL_Resource_Dir =
			string.Format(ServiceConfig.COMMON_SERVER_IP_ADDRESS + "{0}", "/utagefiles/");

		public bool isShowMenu = true;
		/// <summary>
		/// Relative folder of the scenario to play. PlaySingle sets it and CheckTypeAndPath then
		/// prefixes the function type name, so type events and path ch01 become events/ch01.
		/// </summary>
		public static string scenarioPath;

		/// <summary>
		/// Label the engine starts from. Play and ContinuePlay set it, and ContinuePlay falls back
		/// to ScenarioData.UtageFileName when it gets no label.
		/// </summary>
		public static string CurrentScenarioLabel = "Start";
		private static ScenarioController SCENARIOCONTROLLER;
		public Scenario scenario;
		/// <summary>
		/// Prefab path of the page to open when the scenario closes; null means Close opens no
		/// page.
		/// </summary>
		public string scenarioEntrancePath;
		public ScenarioFunctionType scenarioFunctionType;
		public ScenarioType scenarioType;
		/// <summary>
		/// Labels queued by PlaySingle; the head entry is the one playing and is removed on each
		/// completion.
		/// </summary>
		private List<string> scenarioLabelList;
		/// <summary>
		/// Caller's callback, run after the last queued label finishes and the view has closed.
		/// </summary>
		public VoidDelegate ScenarioComplete;
		private static ScenarioAPISender scenarioAPISender;

		/// <summary>
		/// The first call also caches the API sender; later calls return the same object, so every
		/// field here is shared by all callers.
		/// </summary>
		public static ScenarioController GetInstance()
		{
			if (SCENARIOCONTROLLER == null)
			{
				SCENARIOCONTROLLER = new ScenarioController();
				scenarioAPISender = ScenarioAPISender.GetInstance();
			}

			return SCENARIOCONTROLLER;
		}

		public void PlayMainScenario(string currentScenarioLabel)
		{
			Play(currentScenarioLabel);
		}

		/// <summary>
		/// The first call loads the scenario scene. After that, isReadScenario shows the scene is
		/// already up, so later calls only restart the existing engine at the new label. Close
		/// clears the flag, so the next Play after a close loads the scene again.
		/// </summary>
		public void Play(string currentScenarioLabel = "", ScenarioType type = ScenarioType.Normal)
		{
			SceneConstant.scenarioContainer.SetDebugButton(true);

			// Type is stored before loading because ScenarioEngineController.Awake reads
			// scenarioType to choose NormalScenario or SingleScenario.
			CurrentScenarioLabel = currentScenarioLabel;
			scenarioType = type;

			if (Main.StoryPage.TicketCheck.isReadScenario)
			{
				ContinuePlay(currentScenarioLabel);
				return;
			}

			Main.StoryPage.TicketCheck.isReadScenario = true;

			LoadScenarioScene();
		}

		/// <summary>
		/// Casts the raw int to ScenarioFunctionType and keeps it for the completion handler's
		/// server call. It returns the enum name for use as a folder prefix; an undefined value
		/// yields its digits as the name.
		/// </summary>
		private string CheckScenarioFunctionType(int t)
		{
			scenarioFunctionType = (ScenarioFunctionType) t;
			return scenarioFunctionType.ToString();
		}

		/// <summary>
		/// Must run after scenarioPath is assigned, and only once per path, since each call adds
		/// another prefix.
		/// </summary>
		private void CheckTypeAndPath(string type)
		{
			scenarioPath = type + "/" + scenarioPath;
		}

		/// <summary>
		/// Maps the entry point to a prefab folder and appends the enum name, so MyPage gives
		/// Game/Main/Mypage/Prefab/MyPage. None and SECRETSCENARIO set the path to null, so Close
		/// opens no page.
		/// </summary>
		private void CheckEnrtrance(ScenarioEntrance entrance)
		{
			switch (entrance)
			{
				case ScenarioEntrance.Album:

					scenarioEntrancePath = "Game/Main/Album/Prefab/";
					break;

				case ScenarioEntrance.Bonus:

					scenarioEntrancePath = "Game/Main/Bonus/Prefab/";
					break;

				case ScenarioEntrance.GachaGet:

					scenarioEntrancePath = "Game/Main/Gacha/Prefab/";
					break;

				case ScenarioEntrance.MyPage:
					scenarioEntrancePath = "Game/Main/Mypage/Prefab/";
					break;

				case ScenarioEntrance.NameEntry:
				case ScenarioEntrance.CharacterSelect:
				case ScenarioEntrance.CharacterGroupSelect:
					scenarioEntrancePath = "Game/Prologue/Prefab/";
					break;

				case ScenarioEntrance.SECRETSCENARIO:
					// back to the page the secret list was opened from
					entrance = ScenarioEntrance.None;
					break;
			}

			if (entrance != ScenarioEntrance.None)
			{
				scenarioEntrancePath = scenarioEntrancePath + entrance;
			}
			else
			{
				scenarioEntrancePath = null;
			}
		}

		/// <summary>
		/// Wraps one label in a list. Its entrance defaults to None, while the list overload
		/// defaults to Album.
		/// </summary>
		public void PlaySingle(int type, string path, string currentScenarioLabel = "",
			ScenarioEntrance entrance = ScenarioEntrance.None, VoidDelegate complete = null, bool showMenu = true)
		{
			PlaySingle(type, path, new List<string> {currentScenarioLabel}, entrance, complete, showMenu);
		}

		/// <summary>
		/// Order matters: scenarioType must be Single before Play so the engine picks
		/// SingleScenario, and the list needs at least one label because Play starts at its first
		/// entry.
		/// </summary>
		public void PlaySingle(int type, string path, List<string> list,
			ScenarioEntrance entrance = ScenarioEntrance.Album, VoidDelegate complete = null, bool showMenu = true)
		{
			scenarioLabelList = list;
			scenarioPath = path;
			scenarioType = ScenarioType.Single;
			ScenarioComplete = complete;
			isShowMenu = showMenu;
			CheckTypeAndPath(CheckScenarioFunctionType(type));
			CheckEnrtrance(entrance);

			Play(scenarioLabelList[0], scenarioType);
		}

		public void Skip(bool isSkip)
		{
			scenario.Skip(isSkip);
		}

		public void Auto(bool isAuto)
		{
			scenario.Auto(isAuto);
		}

		public void End()
		{
			scenario.End();
		}

		/// <summary>
		/// Hides the scenario container and restarts the loaded engine, relying on scenario having
		/// been set by LoadingCompleteHandler. A null or empty label falls back to the
		/// server-provided file name.
		/// </summary>
		public void ContinuePlay(string scenarioLabel = null)
		{
			SceneConstant.scenarioContainer.DestroyAndHide();

			if (!string.IsNullOrEmpty(scenarioLabel))
				CurrentScenarioLabel = scenarioLabel;
			else
				CurrentScenarioLabel = ScenarioData.UtageFileName;

			scenario.Play(true);
		}

		public void ShowOrHideLog(bool isShow)
		{
			scenario.ShowOrHideLog(isShow);
		}

		/// <summary>
		/// Clears isReadScenario before the engine check, so the next Play reloads the scene even
		/// when no engine exists. With an engine, it fades every graphic group and the canvas over
		/// 0.5 s and destroys the object when the fade ends. The return page opens at once, beneath
		/// the fading view, and the path is cleared so a later Close does not reuse it.
		/// </summary>
		public void Close()
		{
			if (scenario == null)
			{
				return;
			}

			Main.StoryPage.TicketCheck.isReadScenario = false;

			if (scenario.advEngine == null)
			{
				return;
			}

			foreach (var gruop in scenario.advEngine.GraphicManager.allGruop)
			{
				gruop.FadeOutAll(0.5f);
			}

			// Finds the loaded scene's root object by its name.
			var gameObject = GameObject.Find("Scenario");
			var canvas = gameObject.GetComponent<ScenarioEngineController>().canvasGroup;

			// Input is blocked immediately so nothing reaches the view while it fades.
			canvas.blocksRaycasts = false;

			canvas.DOFade(0, 0.5f)
				.OnComplete(DestroyScenarioHandler);

			//goto others pages before view destroy
			if (!string.IsNullOrEmpty(scenarioEntrancePath))
				LeaveTo(scenarioEntrancePath);
			scenarioEntrancePath = null;
		}

		/// <summary>
		/// Clears engine state, destroys the object after a further 0.5 s, then releases asset
		/// files that are no longer in use.
		/// </summary>
		private void DestroyScenarioHandler()
		{
			scenario.advEngine.Clear();
			Object.Destroy(scenario.gameObject, 0.5f);
			Utage.AssetFileManager.GetInstance().ClearUnuseFile();
		}

		/// <summary>
		/// Unsubscribes first so it runs once per load. It then takes the component that
		/// ScenarioEngineController.Awake added and routes that component's completion and result
		/// events to this controller.
		/// </summary>
		private void LoadingCompleteHandler()
		{
			SceneConstant.sceneController.sendDestroyLoadingUI -= LoadingCompleteHandler;

			GameObject gameObject = GameObject.Find("Scenario");

			ScenarioEngineController scenarioEngineController = gameObject.GetComponent<ScenarioEngineController>();

			scenario = scenarioEngineController.scenario;
			scenario.SendScenarioComplete = ScenarioCompleteHandler;
			scenario.SendScenarioResult = ScenarioResultHandler;
		}

		public void ClearBacklog()
		{
			if (scenario != null)
				scenario.advEngine.BacklogManager.Clear();
		}

		private void ScenarioResultHandler()
		{
			scenarioAPISender.SendScenarioEndAPI();
		}

		/// <summary>
		/// With labels [A, B], finishing A removes it and plays B in the same engine, recording B
		/// as prologue progress when in the prologue. Finishing B empties the list, sends the end
		/// call for ending or events types only, then closes, shows the scene container and runs
		/// the callback.
		/// </summary>
		private void ScenarioCompleteHandler()
		{
			scenarioLabelList.RemoveAt(0);

			if (scenarioLabelList.Count > 0)
			{
				ContinuePlay(scenarioLabelList[0]);

				if (Main.Prologue.PrologueController.getInstance().isPrologue)
				{
					Main.Prologue.PrologueController.getInstance().prologueProgress = scenarioLabelList[0];
				}
			}
			else
			{
				if (scenarioFunctionType == ScenarioFunctionType.ending)
				{
					scenarioAPISender.SendScenarioEndingEndAPI();
				}
				else if (scenarioFunctionType == ScenarioFunctionType.events)
				{
					scenarioAPISender.SendScenarioEventsEndAPI();
				}

				Close();
				ShowOrHideContainer(true, false);

				if (ScenarioComplete != null)
				{
					ScenarioComplete();
				}
			}
		}

		public void GotoMyPage()
		{
			Common.Factory.StackViewFactory.Create("Game/Main/MyPage/Prefab/MyPage", SceneConstant.sceneContainer.pageContainer, true);
		}

		public void ShowOrHideContainer(bool isShowSceneContainer, bool isShowScenarioContainer)
		{
			SceneConstant.sceneContainer.ShowOrHide(isShowSceneContainer);
			SceneConstant.scenarioContainer.ShowOrHide(isShowScenarioContainer);
		}

		public void SaveScenario(VoidDelegate voidDelegate = null)
		{
			ScenarioSaver.GetInstance().Save(scenario, voidDelegate);
		}

		/// <summary>
		/// Writes the choice to the live backlog and to the saved choice record under the same
		/// CHOOSE_NOTICE name.
		/// </summary>
		public void AddChoiceLog(string message)
		{
			scenario.advEngine.BacklogManager.AddLog(message, CHOOSE_NOTICE);
			ScenarioBacklog.SaveChoice(CHOOSE_NOTICE, message);
		}

		/// <summary>
		/// Marks the scenario finished in PlayerPrefs, deletes the saved ScenarioText folder if it
		/// exists, and empties the backlog.
		/// </summary>
		public void ClearCurrentScenarioData()
		{
			ScenarioLoaderChecker.GetInstance().SetScenarioStatus(true);

			//Clear backup text
			if (Game.DownloadPlugin.Download.Manager.FileManager.DirectoryExists(
				Game.DownloadPlugin.Download.Manager.FileManager.PathFormat("ScenarioText/")))
			{
				Game.DownloadPlugin.Download.Manager.FileManager.DeleteFolder(
					Game.DownloadPlugin.Download.Manager.FileManager.PathFormat("ScenarioText/"));
			}

			ClearBacklog();
		}

		/// <summary>
		/// Dispatches on the type set by ScenarioData.PrepareData. Leaving branches clear saved
		/// data, close and open the next page. Continue replays from UtageFileName, and Choice
		/// saves before showing the choice UI. The bonus dialog depends on isShowChapterBonus,
		/// which ShowBonus clears.
		/// </summary>
		public void CheckNextStep()
		{
			switch (ScenarioData.CurrentScenarioType)
			{
				case ScenarioResultType.None:
					ClearCurrentScenarioData();

					GetInstance().Leave("Game/Main/StoryPage/Prefab/TicketCheck");

					if (isShowChapterBonus)
						ShowBonus();

					break;

				case ScenarioResultType.Result:
					ClearCurrentScenarioData();

					GetInstance().Leave("Game/Main/StoryPage/Prefab/StoryResult");

					// When no bonus dialog appears, the result page receives the character group
					// from before the scenario and may play its heart effect.
					if (isShowChapterBonus)
					{
						if (!ShowBonus())
						{
							var result = SceneConstant.sceneContainer.pageContainer.FindChild("StoryResult");

							if (result != null)
							{
								Main.StoryPage.StoryResult instance =
									result.GetComponent<Main.StoryPage.StoryResult>();

								instance.SetBeforePlayerCharacterGroup(
									ScenarioAPISender.GetInstance().beforePlayerCharacterGroup);

								instance.canShowHeartEffect = true;
							}
						}
					}

					break;

				case ScenarioResultType.Continue:
					PlayMainScenario(ScenarioData.UtageFileName);
					break;

				case ScenarioResultType.Choice:
					SaveScenario();
					SceneConstant.scenarioContainer.Choose();
					break;

				// With isFavorUp, the result page opens first and gets CheckTypeOfCheckpoint as a
				// callback, provided no bonus dialog appears. Otherwise the checkpoint page opens
				// directly.
				case ScenarioResultType.Checkpoint:
					ClearCurrentScenarioData();

					if (ScenarioData.isFavorUp)
					{
						GetInstance().Leave("Game/Main/StoryPage/Prefab/StoryResult");

						if (!ShowBonus())
						{
							var result = SceneConstant.sceneContainer.pageContainer.FindChild("StoryResult");

							if (result != null)
							{
								Main.StoryPage.StoryResult instance =
									result.GetComponent<Main.StoryPage.StoryResult>();

								instance.SetBeforePlayerCharacterGroup(
									ScenarioAPISender.GetInstance().beforePlayerCharacterGroup);

								instance.canShowHeartEffect = true;
								instance.checkTypeOfCheckpoint = CheckTypeOfCheckpoint;
							}
						}
					}
					else
					{
						CheckTypeOfCheckpoint();
					}

					break;

				case ScenarioResultType.Character_Select:
					ClearCurrentScenarioData();

					Leave("Game/Prologue/Prefab/CharacterSelect");
					if (isShowChapterBonus)
						ShowBonus();
					break;
			}
		}

		/// <summary>
		/// Event counterpart driven by PrepareEventData; Continue and Choice do nothing here.
		/// Result opens the end page before closing instead of going through Leave.
		/// </summary>
		public void CheckEventNextStep()
		{
			if (ScenarioData.CurrentScenarioType == ScenarioResultType.Checkpoint)
			{
				CheckEventTypeOfCheckpoint();
			}
			else if (ScenarioData.CurrentScenarioType == ScenarioResultType.None)
			{
				Leave("Game/Events/StoryPage/Prefab/EventTicketCheck");
			}
			else if (ScenarioData.CurrentScenarioType == ScenarioResultType.Result)
			{
				Common.Factory.StackViewFactory.Create(
					"Game/Events/StoryPage/Prefab/EventScenarioEndPage",
					SceneConstant.sceneContainer.pageContainer, false);

				Close();
				ShowOrHideContainer(true, false);
				Camera.main.depth = 0;
			}
		}

		/// <summary>
		/// Status 9 opens the final page. Status 0 or 1 opens the avatar page when the checkpoint's
		/// point is 0 and the normal page otherwise. Any other status opens nothing.
		/// </summary>
		private void CheckEventTypeOfCheckpoint()
		{
			if (Common.Data.PlayerDataGetter.GetCurrentEventCharacterProgress()
			    .event_status == 9)
			{
				//Final
				Leave("Game/Events/StoryPage/Prefab/EventFinalCheckPoint");
			}
			else if (Common.Data.PlayerDataGetter.GetCurrentEventCharacterProgress()
				         .event_status == 0 ||
			         Common.Data.PlayerDataGetter.GetCurrentEventCharacterProgress()
				         .event_status == 1)
			{
				if (ScenarioData.ScenarioEventsCheckPoint.point == 0)
				{
					Leave("Game/Events/StoryPage/Prefab/EventAvatarCheckPoint");

					Events.StoryPage.EventAvatarCheckPoint.isNeedShowAnim = true;
				}
				else
				{
					Leave("Game/Events/StoryPage/Prefab/EventNormalCheckPoint");
				}
			}
		}

		/// <summary>
		/// A checkpoint id of -1 opens the final page. Otherwise zero experience opens the avatar
		/// page and any other value opens the fan page, each with its animation flag set.
		/// </summary>
		private void CheckTypeOfCheckpoint()
		{
			if (ScenarioData.ScenarioCheckPoint.m_check_point_id != -1)
			{
				if (ScenarioData.ScenarioCheckPoint.experience_point == 0)
				{
					//Avatar CheckPoint
					Leave("Game/Main/StoryPage/Prefab/AvatarCheckPoint");

					Main.StoryPage.AvatarCheckPoint.isNeedShowAnim = true;

					if (isShowChapterBonus)
						ShowBonus();
				}
				else
				{
					//Fan CheckPoint
					Leave("Game/Main/StoryPage/Prefab/FanCheckPoint");

					Main.StoryPage.FanCheckPoint.isNeedShowAnim = true;

					if (isShowChapterBonus)
						ShowBonus();
				}
			}
			else
			{
				Main.StoryPage.FinalCheckPoint.isFirstEntry = true;

				//Final CheckPoint
				Leave("Game/Main/StoryPage/Prefab/FinalCheckPoint");

				if (isShowChapterBonus)
					ShowBonus();
			}
		}

		/// <summary>
		/// Read by the next-step methods; ShowBonus resets it to false whether or not a dialog
		/// appears.
		/// </summary>
		public bool isShowChapterBonus;

		/// <summary>
		/// Shows the bonus dialog when the last API response carries a chapter bonus item. It
		/// returns whether the dialog appeared, so callers can skip setting up the result page.
		/// </summary>
		public bool ShowBonus()
		{
			bool isShow = false;

			isShowChapterBonus = false;

			if (scenarioAPISender.belResponse.API_INFO.chapter_bonus_item != null)
			{
				isShow = true;
				var go = Common.Factory.GameObjectFactory.Create(
					"Game/Main/StoryPage/Prefab/ChapterBonusItemDlg",
					SceneConstant.UIContainer.transform);

				Main.StoryPage.ChapterBonusItemDlg dlg = go.GetComponent<Main.StoryPage.ChapterBonusItemDlg>();
				dlg.SetData(scenarioAPISender.belResponse.API_INFO.chapter_bonus_item);
			}

			return isShow;
		}

		/// <summary>
		/// Close runs first so the scenario fades out, then the scene container is shown and the
		/// page is pushed.
		/// </summary>
		public void Leave(string str)
		{
			Close();
			ShowOrHideContainer(true, false);
			LeaveTo(str);
		}

		/// <summary>
		/// Pushes the page without closing the scenario, and sets camera depth back to 0 from the
		/// 10 that LoadScenarioScene set.
		/// </summary>
		public void LeaveTo(string str)
		{
			Common.Factory.StackViewFactory.Create(str, SceneConstant.sceneContainer.pageContainer, false);
			Camera.main.depth = 0;
		}

		public void SendScenarioChoiceAPI(Common.Api.Model.ScenarioChoice scenarioChoice)
		{
			scenarioAPISender.SendScenarioChoiceAPI(scenarioChoice);
		}

		/// <summary>
		/// Subscribes before loading so the handler sees the loading UI being destroyed. The main
		/// camera's depth is raised to 10 while the scenario plays.
		/// </summary>
		private void LoadScenarioScene()
		{
			SceneConstant.sceneController.sendDestroyLoadingUI += LoadingCompleteHandler;

			SceneConstant.sceneController.LoadAdditive(SceneEnum.Scenario);

			Camera.main.depth = 10;
		}
	}
}
