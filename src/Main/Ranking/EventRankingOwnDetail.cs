/*
 * Popup for the local player's own event standing. Start fills the point label from the event's
 * unit name, the total points and rank from PlayerDataGetter's own ranking info, and the player's
 * full name. It also adds an avatar built from the current event character at 0.88 scale.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.MasterEntities;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.Scene;
using Game.Events.Avatar;
using Game.Main.Avatar;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Ranking
{
	public class EventRankingOwnDetail : MonoBehaviour
	{
		/// <summary> 閉じるボタン </summary>
		public Button closeBtn;

		/// <summary> アバターコンテナ </summary>
		public GameObject avatarContainer;

		/// <summary> プレイヤーネーム </summary>
		public Text playerName;

		/// <summary> 合計点テキスト </summary>
		public Text eventPointText;

		/// <summary> 合計点テキスト </summary>
		public Text eventPointValue;

		/// <summary> イベントランキング </summary>
		public Text eventRankingValue;

		/// <summary> イベント単位 </summary>
		public Text eventUnit;

		private GameObject avatarImageGameObject;

		private void Start()
		{
			closeBtn.onClick.AddListener(CloseBtnClickHandler);

			eventPointText.text = Game.Events.Avatar.EventInstance.GetInstance().GetEvent().unit_name;

			OneselfEventRankingInfo oneSelfInfo = PlayerDataGetter.GetOneselfEventRankingInfo();

			eventPointValue.text = NumberFormat.NumberThreeSprite(oneSelfInfo.total_point);

			// Rank 0 means unranked: the rank number is hidden and the unit label shows the
			// not-ranked text instead; a rank of 12 shows its formatted number beside the unit.
			if (oneSelfInfo.rank == 0)
			{
				eventRankingValue.gameObject.SetActive(false);

				eventUnit.text = LanguageJP.RANKING_NOTRANKING;
			}
			else
			{
				eventRankingValue.text = NumberFormat.NumberThreeSprite(oneSelfInfo.rank);
			}

			Player player = PlayerDataGetter.GetPlayer();

			// Shown as first name, a space, then last name.
			playerName.text = player.first_name + " " + player.last_name;

			EventCreateAvatarManager avatarManager = new EventCreateAvatarManager();

			EventCharacter ev = EventInstance.GetInstance().GetCurrentEventCharacter();

			// Unlike the other detail popup, the avatar comes from the current event character
			// rather than from a ranking entry.
			avatarImageGameObject = avatarManager.CreateEventAvatar(ev, false, avatarContainer.transform).gameObject;
			avatarImageGameObject.transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
			avatarImageGameObject.GetComponent<EventAvatarPhoto>().ShowAvatarBg(true);
		}

		private void CloseBtnClickHandler()
		{
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
		}
	}
}
