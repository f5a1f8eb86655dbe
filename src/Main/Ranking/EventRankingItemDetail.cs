/*
 * Popup for another player's ranking entry: SetData writes the player name and builds the entry's
 * event avatar at 0.9 scale with its background shown, and the close button destroys the whole
 * popup object.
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
	public class EventRankingItemDetail : MonoBehaviour
	{
		/// <summary> 閉じるボタン </summary>
		public Button closeBtn;

		/// <summary> アバターコンテナ </summary>
		public GameObject avatarContainer;

		/// <summary> プレイヤーネーム </summary>
		public Text playerName;

		private GameObject avatarImageGameObject;

		private void Start()
		{
			closeBtn.onClick.AddListener(CloseBtnClickHandler);
		}

		public void SetData(EventRankingInfo eventRanking)
		{
			playerName.text = eventRanking.player_name;

			// The avatar is built from the ranking entry, not from the local player's event
			// character.
			EventCreateAvatarManager avatarManager = new EventCreateAvatarManager();
			avatarImageGameObject = avatarManager.CreateEventAvatar(eventRanking, false, avatarContainer.transform);
			avatarImageGameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			avatarImageGameObject.GetComponent<EventAvatarPhoto>().ShowAvatarBg(true);
		}

		private void CloseBtnClickHandler()
		{
			// Destroying the popup object also runs OnDestroy, which removes the close listener.
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			closeBtn.onClick.RemoveListener(CloseBtnClickHandler);
		}
	}
}
