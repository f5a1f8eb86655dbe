/*
 * Writes server response pieces into the shared PlayerData.playerSignInResponseData object that
 * PlayerDataGetter reads from. List-typed inputs are converted to id-keyed dictionaries, either
 * with the generic PlayerData.ConvertPlayerResponseToDictionary or with a type-specific
 * PlayerDataConvertor method. Each one replaces the stored value wholesale rather than merging.
 * Most setters ignore a null argument and keep the previous value. Some setters assign
 * unconditionally: current progress, event progress, self event ranking, the cleared id list, and
 * the int counters. The response object must already exist, or every setter throws.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Main.StoryPage;

namespace Game.Common.Data
{
	/**
	 * プレイヤー情報のセッター
	 */
	public class PlayerDataSetter
	{
		/// <summary>
		/// All members are static; an instance carries no state.
		/// </summary>
		public PlayerDataSetter()
		{
		}

		public static void SetPlayer(Player player)
		{
			// A null player is ignored, leaving the stored player unchanged.
			if (player != null)
			{
				// Runs before the assignment below, so GetPlayer still returns the previous player
				// at this point. GetSystemInfo throws if no response has been stored yet.
				new FreeTicketNum().CheckFreeTicketNum(player, PlayerDataGetter.GetSystemInfo());
				PlayerData.playerSignInResponseData.player = player;
			}
		}

		public static void SetCurrentPlayerCharacterGroupProgress(CurrentPlayerCharacterGroupProgress currentPlayerCharacterGroupProgress)
		{
			// No null check: passing null clears the progress. IsSelectedCharacter then returns
			// false, and IsFreeTicket falls back to the current character group.
			PlayerData.playerSignInResponseData.currentPlayerCharacterGroupProgress = currentPlayerCharacterGroupProgress;
		}

		/**
		 * プレイヤーCG情報セット
		 */
		public static void SetPlayerAlbumCGInfoDictionary(List<PlayerAlbumCGInfo> list)
		{
			if (list != null)
			{
				// Replaces the whole dictionary: any entry missing from the new list disappears
				// from the getter's result.
				PlayerData.playerSignInResponseData.playerAlbumCGInfoDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレゼントボックスの情報セット
		 */
		public static void SetPresentBoxDictionary(List<PresentBox> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.presentBoxDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーアバターの容量情報セット
		 */
		public static void SetPlayerAvatarLimit(PlayerAvatarLimit playerAvatarLimit)
		{
			if (playerAvatarLimit != null)
			{
				PlayerData.playerSignInResponseData.playerAvatarLimit = playerAvatarLimit;
			}
		}

		/**
		 * プレイヤーキャラクター群情報セット
		 */
		public static void SetPlayerCharacterGroupDictionary(List<PlayerCharacterGroup> list)
		{
			if (list != null)
			{
				// GetCurrentPlayerCharacterGroup indexes this dictionary by the player's current
				// group id, so a list lacking that id makes that lookup throw.
				PlayerData.playerSignInResponseData.playerCharacterGroupDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーキャラクター情報セット
		 */
		public static void SetPlayerCharacterDictionary(List<PlayerCharacter> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerCharacterDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーアバター情報セット
		 */
		public static void SetPlayerAvatarDictionary(List<PlayerAvatar> list)
		{
			if (list != null)
			{
				// GetUsingPlayerAvatarItem resolves each avatar's player_item_id against the item
				// dictionary. If avatars are replaced without the matching items, that lookup can
				// throw.
				PlayerData.playerSignInResponseData.playerAvatarDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーアバターセーブ欄情報セット
		 */
		public static void SetPlayerAlbumAvatarSaveDictionary(List<PlayerAlbumAvatarSave> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerAlbumAvatarSaveDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーアイテム情報セット
		 */
		public static void SetPlayerItemDictionary(List<PlayerItem> list)
		{
			if (list != null)
			{
				// Read by GetPlayerAvatarItemDictionary, GetUsingPlayerAvatarItem and
				// GetTotalAvatarPoint, so replacing it changes all three results.
				PlayerData.playerSignInResponseData.playerItemDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーエンディング情報セット
		 */
		public static void SetPlayerEndingDictionary(List<PlayerEnding> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerEndingDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーEDシーンコンプリート情報配列をセット
		 * ※プレイヤーEDコンプリートシート情報配列ではない
		 */
		public static void SetPlayerEndingCompleteSheetInfoDictionary(List<PlayerEndingCompleteSheetInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerEndingCompleteSheetInfoDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーシナリオ情報セット
		 */
		public static void SetPlayerAlbumScenarioInfoDictionary(List<PlayerAlbumScenarioInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerAlbumScenarioInfoDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * プレイヤーセーブ情報セット
		 */
		public static void SetPlayerSaveDictionary(List<PlayerSave> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerSaveDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * ゲスト情報セット
		 */
		public static void SetGuestPlayerDictionary(List<GuestPlayer> list)
		{
			if (list != null)
			{
				// Uses the PlayerDataConvertor helper rather than the generic converter used by
				// the other dictionary setters.
				PlayerData.playerSignInResponseData.guestPlayerDictionary = PlayerDataConvertor.ConvertGuestPlayerDictionary(list);
			}
		}

		/**
		 * ガチャ履歴情報セット
		 */
		public static void SetPlayerGachaHistoryDictionary(List<PlayerGachaHistoryInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerGachaHistoryInfoDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * ガチャマスター情報
		 */
		public static void SetPlayerGachaInfoDictionary(List<GachaInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerGachaListDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * 今月のランキング情報セット
		 */
		public static void SetCurrentMonthRankingDictionary(List<RankingInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.currentMonthRankingDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * 累計のランキング情報セット
		 */
		public static void SetTotalRankingDictionary(List<RankingInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.totalRankingDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * 投票ランキング情報セット
		 */
		public static void SetVoteRankingInfo(VoteRankingInfo voteRankingInfo)
		{
			if (voteRankingInfo != null)
			{
				PlayerData.playerSignInResponseData.voteRankingInfo = voteRankingInfo;
			}
		}

		/**
		 * 主人公ランキング情報セット
		 */
		public static void SetCurrentGroupRankingInfo(CurrentGroupRankingInfo currentGroupRankingInfo)
		{
			if (currentGroupRankingInfo != null)
			{
				PlayerData.playerSignInResponseData.currentGroupRankingInfo = currentGroupRankingInfo;
			}
		}

		/**
		 * 今月のランキングページ総数セット
		 */

		public static void SetCurrentMonthRankingPage(int currentMonthRankingPage)
		{
			// Plain assignment with no range check; 0 or negative values are stored as given.
			PlayerData.playerSignInResponseData.currentMonthRankingPage = currentMonthRankingPage;
		}

		/**
		 * 累計のランキングページ総数セット
		 */

		public static void SetTotalRankingPage(int totalRankingPage)
		{
			PlayerData.playerSignInResponseData.totalRankingPage = totalRankingPage;
		}

		/**
		 *  ランキング
		 *  投票ランキングページ総数セット
		 */
		public static void SetVoteRankingTotalPage(int voteRankingTotalPage)
		{
			PlayerData.playerSignInResponseData.voteRankingTotalPage = voteRankingTotalPage;
		}

		/**
		 * 自分の投票ランキング情報セット
		 */
		public static void SetOneSelfVoteRankingInfo(OneselfVoteRankingInfo info)
		{
			if (info != null)
			{
				PlayerData.playerSignInResponseData.oneselfVoteRankingInfo = info;
			}
		}

		/**
		 * 出場プレイヤー情報セット
		 */
		public static void SetEntryPlayerDictionary(List<EntryPlayer> list)
		{
			if (list != null)
			{
				// Converted through PlayerDataConvertor; null lists are skipped as elsewhere.
				PlayerData.playerSignInResponseData.entryPlayerDictionary = PlayerDataConvertor.ConvertEntryPlayerList(list);
			}
		}

		/**
		 * 投票ランキング情報セット
		 */
		public static void SetVoteRankingDictionary(List<VoteRanking> list)
		{
			if (list != null)
			{
				// The target field is spelled voteRankingDictionry, and GetVoteRankingDictionary
				// reads that same field.
				PlayerData.playerSignInResponseData.voteRankingDictionry = PlayerDataConvertor.ConvertVoteRankingList(list);
			}
		}

		/**
		 * キャラクター秘匿情報セット
		 */
		public static void SetMCharacterSecretInfoDictionary(List<MCharacterSecretInfo> list)
		{
			if (list != null)
			{
				// Stored in the mCharacterSecretInfoDictionry field, which
				// GetMCharacterSecretDictionary returns.
				PlayerData.playerSignInResponseData.mCharacterSecretInfoDictionry = PlayerDataConvertor.ConvertMCharacterSecretInfoList(list);
			}
		}
		
		/**
		 * イベントキャラ情報セット
		 */
		public static void SetEventCharacterDictionary(List<EventCharacter> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.eventCharacterDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * 現在のイベントキャラ情報セット
		 */
		public static void SetCurrentEventCharacterProgress(CurrentEventCharacterProgress item)
		{
			// Unlike most setters, null is accepted and overwrites the current event progress.
			PlayerData.playerSignInResponseData.currentEventCharacterProgress = item;
		}

		/**
		 * イベントランキング獲得ポイントセット
		 */
		public static void SetEventRankingPoint(int ranking_point)
		{
			// Stored directly and returned unchanged by GetEventRankingPoint.
			PlayerData.playerSignInResponseData.ranking_point = ranking_point;
		}

		/**
		 * イベント用ゲストセット
		 */
		public static void SetEventGuestPlayer(List<Common.Api.Model.EventGuestPlayer> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.eventGuestPlayerDictionary = PlayerDataConvertor.ConvertEventGuestPlayer(list);
			}
		}

		/**
		 * イベント用自身のランキング情報セット
		 */
		public static void SetOneselfEventRankingInfo(OneselfEventRankingInfo oneselfEventRankingInfo)
		{
			// Null is accepted and clears the stored self ranking.
			PlayerData.playerSignInResponseData.oneselfEventRankingInfo = oneselfEventRankingInfo;
		}

		/**
		 * イベント用ランキング最大ページ数セット
		 */
		public static void SetEventRankingTotalPage(int page)
		{
			PlayerData.playerSignInResponseData.eventRankingTotalPage = page;
		}

		/**
		 * イベント用ランキング情報セット
		 */
		public static void SetEventRankingDictionary(List<Common.Api.Model.EventRankingInfo> list)
		{
			if (list != null)
			{
				// Converted by PlayerDataConvertor.ConvertEventRanking into the dictionary read by
				// GetEventRankingDictionary.
				PlayerData.playerSignInResponseData.eventRankingDictionary = PlayerDataConvertor.ConvertEventRanking(list);
			}
		}

		/**
		 * プレゼントボックスほうのライブラリ数セット
		 */
		public static void SetPresentBoxCount(int presentBoxCount)
		{
			PlayerData.playerSignInResponseData.presentBoxCount = presentBoxCount;
		}

		public static void SetPlayerCleardMCahracterIdList(List<int> list)
		{
			// Stored as the same list instance with no null check. IsFreeTicket calls Contains on
			// it, so storing null makes that call throw.
			PlayerData.playerSignInResponseData.playerClearedMCharacterGroupIdList = list;
		}

		/**
		 * プレイヤーボイスシナリオ情報セット
		 */
		public static void SetPlayerAlbumVoiceScenarioInfoDictionary(List<PlayerAlbumVoiceScenarioInfo> list)
		{
			if (list != null)
			{
				PlayerData.playerSignInResponseData.playerAlbumVoiceScenarioInfoDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}

		/**
		 * ショップから購入したアバターの情報セット
		 */
		public static void SetPlayerBuyShopItemInfoList(List<PlayerBuyShopItemInfo> list)
		{
			if (list != null)
			{
				// The caller's list instance is stored without copying, so later changes to it
				// show through GetPlayerBuyShopItem.
				PlayerData.playerSignInResponseData.playerBuyShopItemInfoList = list;
			}
		}

		/**
		 * プレイスルームに直近で最後に使用したガチャの情報
		 */
		public static void SetPlayerGachaInfoList(List<PlayerGachaInfo> list)
		{
			if (list != null)
			{
				// Kept as a list rather than a dictionary, and stored as the same instance
				// GetPlayerGachaInfoList returns.
				PlayerData.playerSignInResponseData.playerGachaInfoList = list;
			}
		}

		/**
		 * プレイヤーインフォメーション情報セット
		 */
		public static void SetPlayerInformationDictionary(List<Information> list)
		{
			if (list != null)
			{
				// Same list-to-dictionary replacement as the other setters;
				// GetInformationDictionary returns the result.
				PlayerData.playerSignInResponseData.informationDictionary = PlayerData.ConvertPlayerResponseToDictionary(list);
			}
		}
	}
}
