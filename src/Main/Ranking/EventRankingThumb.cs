/*
 * One row of the ranking list, reused by the infinite scroll. UpdateItem and SetData fill in the
 * rank, rank background, point label, name and points, and replace any avatar under the container
 * with one for the new entry. Clicking the avatar container opens an EventRankingItemDetail popup
 * for the entry that was set last.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Factory;
using Game.Common.Language;
using Game.Common.MasterEntities;
using Game.Common.Scene;
using Game.Main.Avatar;
using Game.Main.StoryPage;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Main.Ranking
{
	public class EventRankingThumb : MonoBehaviour
	{
		/// <summary> アバターコンテナ </summary>
		public GameObject avatarContainer;

		/// <summary> ランキング1位背景 </summary>
		public Image rankingBgImage;

		/// <summary> プレイヤーランキング </summary>
		public Text playerRankingValue;

		/// <summary> プレイヤーネーム </summary>
		public Text playerName;

		/// <summary> ポイントテキスト </summary>
		public Text pointText;

		/// <summary> ポイント </summary>
		public Text pointValue;

		private GameObject avatarImageGameObject;

		/// <summary>
		/// Kept so that a click opens the detail for the entry this reused row shows now.
		/// </summary>
		private EventRankingInfo eventRanking;

		private void Start()
		{
			avatarContainer.GetComponent<Button>().onClick.AddListener(OnPointerClick);
		}

		public void SetData(EventRankingInfo eventRanking, MEvents events)
		{
			this.eventRanking = eventRanking;

			playerRankingValue.text = eventRanking.rank.ToString();

			SetRankingNumBg(eventRanking.rank);

			pointText.text = events.unit_name;

			playerName.text = eventRanking.player_name;

			pointValue.text = NumberFormat.NumberThreeSprite(eventRanking.total_point);

			// Clears avatars left from an entry this row showed before, going from the last child
			// down to the first.
			for (int i = avatarContainer.transform.childCount; i > 0; i--)
			{
				Destroy(avatarContainer.transform.GetChild(i - 1).gameObject);
			}

			EventCreateAvatarManager avatarManager = new EventCreateAvatarManager();

			avatarImageGameObject = avatarManager.CreateEventAvatar(eventRanking, false, avatarContainer.transform);

			avatarImageGameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}

		private void SetRankingNumBg(int renkNum)
		{
			// Ranks 1 to 3 get their own background and hide the number text; any other rank,
			// including 0, uses the default background and shows the number, so rank 4 shows 4.
			switch (renkNum)
			{
				case 1:
					rankingBgImage.sprite = Game.Util.PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_1");
					playerRankingValue.gameObject.SetActive(false);
					break;
				case 2:
					rankingBgImage.sprite = Game.Util.PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_2");
					playerRankingValue.gameObject.SetActive(false);
					break;
				case 3:
					rankingBgImage.sprite = Game.Util.PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_3");
					playerRankingValue.gameObject.SetActive(false);
					break;
				default:
					rankingBgImage.sprite = Game.Util.PrefabImage.Get("Game/Main/Ranking/Prefab/Image/ranking_num_area_default");
					playerRankingValue.gameObject.SetActive(true);
					break;
			}
		}

		public void OnPointerClick()
		{
			GameObject thumbControllerObj = GameObjectFactory.Create("Game/Events/Ranking/Prefab/EventRankingItemDetail", SceneConstant.UIContainer.transform);

			EventRankingItemDetail thumbController = thumbControllerObj.GetComponent<EventRankingItemDetail>();
			thumbController.SetData(eventRanking);
		}

    	void OnDestroy()
		{
			avatarContainer.GetComponent<Button>().onClick.RemoveListener(OnPointerClick);
		}
		/// <summary>
		/// Called by ItemControllerEventRanking for each index it binds; it only forwards to
		/// SetData.
		/// </summary>
		public void UpdateItem(EventRankingInfo eventRanking, MEvents events)
		{
			SetData(eventRanking, events);
		}
	}
}
