/*
 * Shows the next chapter or ending before the player spends a ticket to start it. Start plays a
 * sound, fills the title and an "index of total" progress text from master data based on the event
 * character's progress, and then creates the ticket use button. A coroutine keeps that button
 * disabled for Constants.SCENARIO_STARTBTN_WAITTIME seconds. A click marks the scenario as read
 * and starts a ScenarioStarter.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Assetbundle;
using Game.Common.ConstDef;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.GlobalData;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Common.Sound;
using Game.Common.View;
using Game.Events.Avatar;
using Game.Scenario;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;

namespace Game.Events.StoryPage
{
	public class EventTicketCheck : MonoBehaviour {
			
		void Start () 
		{
			isReadScenario = false;
			SoundControll.getInstance ().CreateSound ("nextstory", AssetBundleName.Sound.ToString ());
			var currentEventCharacterProgress = PlayerDataGetter.GetCurrentEventCharacterProgress();
			//当前章节为 新开始 或 新继续章
			if (currentEventCharacterProgress==null || currentEventCharacterProgress.event_status == (int)EventStatusType.Event_None) {
				int index = currentEventCharacterProgress==null? 1 : currentEventCharacterProgress.m_event_chapter_index;
				var chapter = GlobalData.MasterData.GetEventChapter (EventInstance.GetInstance ().GetCurrentEventCharacter ().m_event_character_id, EventInstance.GetInstance ().currentEventId, index);
				var chapters = GlobalData.MasterData.GetEventChapters(EventInstance.GetInstance ().GetCurrentEventCharacter ().m_event_character_id, EventInstance.GetInstance().currentEventId);
				chapterTitle.text = chapter.title;
				// For example, chapter index 2 out of 5 chapters passes 2 and 5 to the format
				// string.
				process.text = string.Format(LanguageJP.TICKETCHAECK_EVENT_PRECESS, index, chapters.Count);
			} 
			// 当前章节为 剧终
			else if(currentEventCharacterProgress.event_status == (int)EventStatusType.EventUnderway) {
				// Progress is non-null here, so the fallbacks to 1 are never used. The ending is
				// looked up by ending type and chapter index, and the total counts the endings of
				// that type.
				int chapterIndex = currentEventCharacterProgress==null? 1 : currentEventCharacterProgress.m_event_chapter_index;
				int endingType = currentEventCharacterProgress==null? 1 : currentEventCharacterProgress.event_ending_type;
				var ending = GlobalData.MasterData.GetEventEnding (EventInstance.GetInstance().currentEventId, EventInstance.GetInstance ().GetCurrentEventCharacter ().m_event_character_id, endingType, chapterIndex);
				var allEndings = GlobalData.MasterData.GetEventEndings(EventInstance.GetInstance().currentEventId, EventInstance.GetInstance ().GetCurrentEventCharacter ().m_event_character_id, endingType);
				chapterTitle.text = ending.title;
				process.text = string.Format(LanguageJP.TICKETCHAECK_EVENT_PRECESS, chapterIndex, allEndings.Count);
			}
			CheckAndShowTicket ();
		}

		IEnumerator SetScenarioBtnEnable()
		{
			// Unity's overloaded null check also catches a button that has been destroyed during
			// the wait.
			yield return new UnityEngine.WaitForSeconds (Constants.SCENARIO_STARTBTN_WAITTIME);
			if (ticketUseBtn != null) {
				ticketUseBtn.enabled = true;
			}
		}

		/// <summary>
		/// Switches to the my page BGM only if the scenario was not started.
		/// </summary>
		void CompleteSoundHandler()
		{
			if (!isReadScenario) {
				SoundControll.getInstance ().CreateSound ("mypage", AssetBundleName.Bgm.ToString ());
			}
		}

		void CheckAndShowTicket()
		{
			var obj = GameObjectFactory.Instantiate ("Game/Events/StoryPage/Prefab/EventTicketUseBtn", container);
			ticketUseBtn = obj.GetComponent<Button> ();
			// Starts disabled so the button cannot be tapped before the wait ends.
			ticketUseBtn.enabled = false;
			ticketUseBtn.onClick.AddListener (new UnityAction (TicketUseBtnOnClickHandler));
			StartCoroutine (SetScenarioBtnEnable ());
		}

		//剧情结束时显示返回按钮
		void OnEnable()
		{
			SceneConstant.sceneContainer.header.Show();
		}

		private void TicketUseBtnOnClickHandler()
		{
			// Set before starting so that CompleteSoundHandler will not switch to the my page BGM.
			isReadScenario = true;
			new ScenarioStarter ().Start ();
			// Disabled after starting to block repeated taps.
			ticketUseBtn.enabled = false;
		}

		void OnDestroy()
		{
			if (ticketUseBtn != null) {
				ticketUseBtn.onClick.RemoveListener (new UnityAction(TicketUseBtnOnClickHandler));
			}
		}

		public Image titleStoryTicketNextStory;
		public Image ownNum;
		public Text chapterTitle;
		public Text process;
		public Text TicketNum;

		public Transform container;

		private Button ticketUseBtn;

		EventCharacter eventCharacter;
		private bool isReadScenario = false;
	}
}
