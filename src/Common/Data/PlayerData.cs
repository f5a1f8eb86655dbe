/*
 * Turns the sign-in response into the in-memory player snapshot that the rest of the client reads.
 * Init copies the API and system headers and every UPDATE_INFO field into a new
 * PlayerSignInResponseData. Lists that carry an id become id-keyed dictionaries here, and lists
 * without one become position-keyed dictionaries through PlayerDataConvertor. Init then publishes
 * the result through the static playerSignInResponseData field and records the player's device id.
 * Later calls replace the whole snapshot.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Util;

namespace Game.Common.Data
{
	/**
	 * プレイヤー情報
	 */
	public class PlayerData
	{
		/// <summary>
		/// Not assigned by Init.
		/// </summary>
		public static string playerUuid;

		/// <summary>
		/// Null until Init runs; each Init swaps in a fresh object, so references taken earlier
		/// keep the old data.
		/// </summary>
		public static PlayerSignInResponseData playerSignInResponseData;

		/**
		 * サインインのレスポンスからプレイヤー情報を作る
		 */
		public static void Init(PlayerSignInResponse response)
		{
			// response.UPDATE_INFO and its player must be present, since both are dereferenced
			// without checks.
			UpdateInfoData info = response.UPDATE_INFO;
			PlayerSignInResponseData data = new PlayerSignInResponseData();

			data.apiInfo = response.API_INFO;
			data.systemInfo = response.SYSTEM_INFO;
			data.player = info.player;
			// Each of these calls returns an empty dictionary for a missing list, so these fields
			// are never null after Init.
			data.informationDictionary = ConvertPlayerResponseToDictionary(info.information_list);
			data.presentBoxDictionary = ConvertPlayerResponseToDictionary(info.present_box_list);
			// Copied as the server reports it, independently of how many entries
			// presentBoxDictionary holds.
			data.presentBoxCount = info.present_box_count;
			data.playerItemDictionary = ConvertPlayerResponseToDictionary(info.player_item_list);
			data.playerCharacterGroupDictionary = ConvertPlayerResponseToDictionary(info.player_character_group_list);
			data.playerCharacterDictionary = ConvertPlayerResponseToDictionary(info.player_character_list);
			data.playerAvatarDictionary = ConvertPlayerResponseToDictionary(info.player_avatar_list);
			data.playerDefaultAvatarDictionary = ConvertPlayerResponseToDictionary(info.player_default_avatar_list);
			data.playerAlbumCGInfoDictionary = ConvertPlayerResponseToDictionary(info.player_album_cg_info_list);
			data.playerEndingDictionary = ConvertPlayerResponseToDictionary(info.player_ending_list);
			data.currentPlayerCharacterGroupProgress = info.current_player_character_group_progress;
			data.playerAlbumScenarioInfoDictionary = ConvertPlayerResponseToDictionary(info.player_album_scenario_info_list);
			data.playerSaveDictionary = ConvertPlayerResponseToDictionary(info.player_save_list);
			data.playerAvatarLimit = info.player_avatar_limit;
			data.playerLoginBonusInfo = info.player_login_bonus_info;
			data.playerAlbumAvatarSaveDictionary = ConvertPlayerResponseToDictionary(info.player_album_avatar_save_list);
			// Guest players and the other lists sent through PlayerDataConvertor have no id, so
			// they are keyed by their order instead.
			data.guestPlayerDictionary = PlayerDataConvertor.ConvertGuestPlayerDictionary(info.guest_player_list);
			data.playerGachaHistoryInfoDictionary = ConvertPlayerResponseToDictionary(info.player_gacha_history_list);
			data.playerGachaListDictionary = ConvertPlayerResponseToDictionary(info.gacha_list);
			data.currentMonthRankingPage = info.current_month_ranking_page;
			data.totalRankingPage = info.total_ranking_page;
			data.voteRankingTotalPage = info.vote_ranking_total_page;
			data.voteRankingInfo = info.vote_ranking_info;
			data.currentGroupRankingInfo = info.current_group_ranking_info;
			data.oneselfVoteRankingInfo = info.oneself_vote_ranking_info;
			data.currentMonthRankingDictionary = ConvertPlayerResponseToDictionary(info.current_month_ranking_list);
			data.totalRankingDictionary = ConvertPlayerResponseToDictionary(info.total_ranking_list);
			data.entryPlayerDictionary = PlayerDataConvertor.ConvertEntryPlayerList(info.entry_player_list);
			data.voteRankingDictionry = PlayerDataConvertor.ConvertVoteRankingList(info.vote_ranking_list);
			data.mCharacterSecretInfoDictionry = PlayerDataConvertor.ConvertMCharacterSecretInfoList(info.m_character_secret_info_list);
			data.eventCharacterDictionary = ConvertPlayerResponseToDictionary(info.event_character_list);
			data.currentEventCharacterProgress = info.current_event_character_progress;
			data.eventGuestPlayerDictionary = PlayerDataConvertor.ConvertEventGuestPlayer(info.event_guest_player_list);
			data.oneselfEventRankingInfo = info.oneself_event_ranking_info;
			data.eventRankingTotalPage = info.event_ranking_total_page;
			data.eventRankingDictionary = PlayerDataConvertor.ConvertEventRanking(info.event_ranking_list);
			data.playerAlbumVoiceScenarioInfoDictionary = ConvertPlayerResponseToDictionary(info.player_album_voice_scenario_info_list);
			data.playerEndingCompleteSheetInfoDictionary = ConvertPlayerResponseToDictionary(info.player_ending_complete_sheet_info_list);
			// Plain lists keep their order; a missing one becomes an empty list so readers can
			// iterate without null checks.
			data.playerBuyShopItemInfoList = info.player_buy_shop_item_info_list ?? new List<PlayerBuyShopItemInfo>();
			data.playerGachaInfoList = info.player_gacha_info_list ?? new List<PlayerGachaInfo>();
			data.playerClearedMCharacterGroupIdList = info.player_cleared_m_character_group_id_list ?? new List<int>();

			// Assigned only after every field is filled, so readers never see a half-built
			// snapshot through this field.
			playerSignInResponseData = data;

			// 登録済みの端末としてデバイスIDを覚える
			if (!string.IsNullOrEmpty(info.player.device_id))
			{
				// A null or empty device_id leaves the currently stored id in place.
				AppSystemInfo.PlayerDeviceOveride(info.player.device_id);
			}
		}

		/**
		 * レスポンスの配列をIDをキーにした辞書にする
		 */
		public static Dictionary<int, T> ConvertPlayerResponseToDictionary<T>(List<T> list) where T : PlayerResponse
		{
			// A missing list yields an empty dictionary. For duplicate ids the later item wins;
			// e.g. ids 3, 7, 3 give two entries, with key 3 holding the third item.
			Dictionary<int, T> dictionary = new Dictionary<int, T>();
			if (list != null)
			{
				foreach (T item in list)
				{
					dictionary[item.id] = item;
				}
			}
			return dictionary;
		}
	}
}
