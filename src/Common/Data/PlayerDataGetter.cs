/*
 * Reads the signed-in player's state from the shared PlayerData.playerSignInResponseData object,
 * which PlayerDataSetter fills, and derives a few values from it. Most getters return the stored
 * object or dictionary itself, not a copy. They dereference the response without checking it, so
 * they throw if no sign-in data is stored yet; only GetPlayer and
 * GetPlayerCharacterGroupDictionary return null in that case. The derived helpers build on each
 * other: GetCurrentPlayerCharacterGroup feeds GetCurrentSelectedPlayerCharacter, which feeds
 * GetCurrentHighestExpNum and GetCurrentAttackPoint.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.ConstDef;
using Game.Common.GlobalData;

namespace Game.Common.Data
{
	/**
	 * プレイヤー情報取得関数群
	 */
	public class PlayerDataGetter
	{
		/// <summary>
		/// All members are static, so this instance holds no state.
		/// </summary>
		public PlayerDataGetter()
		{
		}

		/**
		 * プレイヤー情報取得
		 */
		public static Player GetPlayer()
		{
			// Returns null until a sign-in response has been stored, so callers such as
			// GetCurrentPlayerCharacterGroup can test for "not signed in" without catching an
			// exception.
			if (PlayerData.playerSignInResponseData != null)
				return PlayerData.playerSignInResponseData.player;
			else
				return null;
		}

		/// <summary>
		/// Has no null guard. PlayerDataSetter.SetPlayer calls this, so a response must already be
		/// stored before SetPlayer runs.
		/// </summary>
		public static SystemInfoData GetSystemInfo()
		{
			return PlayerData.playerSignInResponseData.systemInfo;
		}

		/**
		 * インフォメーション情報取得
		 */
		public static Dictionary<int, Information> GetInformationDictionary()
		{
			return PlayerData.playerSignInResponseData.informationDictionary;
		}

		/**
		 * プレゼントボックス情報取得
		 */
		public static Dictionary<int, PresentBox> GetPresentBoxDictionary()
		{
			return PlayerData.playerSignInResponseData.presentBoxDictionary;
		}

		/**
		 * プレイヤーセーブ情報取得
		 */
		public static Dictionary<int, PlayerSave> GetPlayerSaveDictionary()
		{
			return PlayerData.playerSignInResponseData.playerSaveDictionary;
		}

		/**
		 * プレイヤーアバター容量情報取得
		 */
		public static PlayerAvatarLimit GetPlayerAvatarLimit()
		{
			return PlayerData.playerSignInResponseData.playerAvatarLimit;
		}

		/**
		 * プレイヤーエンディング情報取得
		 */
		public static Dictionary<int, PlayerEnding> GetPlayerEndingDictionary()
		{
			return PlayerData.playerSignInResponseData.playerEndingDictionary;
		}

		/**
		 * 現在プレイ中のストーリー群に関わる情報取得
		 */
		public static CurrentPlayerCharacterGroupProgress GetCurrentPlayerCharacterGroupProgress()
		{
			return PlayerData.playerSignInResponseData.currentPlayerCharacterGroupProgress;
		}

		/**
		 * プレイヤーキャラクター群情報取得
		 */
		public static Dictionary<int, PlayerCharacterGroup> GetPlayerCharacterGroupDictionary()
		{
			// Guarded like GetPlayer: yields null rather than throwing when no response is stored.
			if (PlayerData.playerSignInResponseData == null)
				return null;
			else
				return PlayerData.playerSignInResponseData.playerCharacterGroupDictionary;
		}

		/**
		 * プレイヤーキャラクター情報取得
		 */
		public static Dictionary<int, PlayerCharacter> GetPlayerCharacterDictionary()
		{
			return PlayerData.playerSignInResponseData.playerCharacterDictionary;
		}

		/**
		 * プレイヤーアバターセーブ欄情報取得
		 */
		public static Dictionary<int, PlayerAlbumAvatarSave> GetPlayerAlbumAvatarSaveDictionary()
		{
			return PlayerData.playerSignInResponseData.playerAlbumAvatarSaveDictionary;
		}

		/**
		 * プレイヤーアイテム情報取得
		 */
		public static Dictionary<int, PlayerItem> GetPlayerItemDictionary()
		{
			return PlayerData.playerSignInResponseData.playerItemDictionary;
		}

		/**
		 * アバター用のアイテム情報取得
		 */
		public static Dictionary<int, PlayerItem> GetPlayerAvatarItemDictionary()
		{
			// Builds a new dictionary on every call, so adding or removing entries in the result
			// leaves the stored item dictionary unchanged.
			var itemDic = new Dictionary<int, PlayerItem>();

			foreach (var item in GetPlayerItemDictionary())
			{
				// Keeps only items whose item_type is below the threshold; the rest are excluded
				// from the avatar view.
				if (item.Value.item_type < Constants.DISPOSABLE_ITEM_TYPE_THRESHOLD_NUM)
				{
					itemDic.Add(item.Key, item.Value);
				}
			}
			return itemDic;
		}

		/**
		 * プレイヤーCG情報取得
		 */
		public static Dictionary<int, PlayerAlbumCGInfo> GetPlayerCGInfoDictionary()
		{
			return PlayerData.playerSignInResponseData.playerAlbumCGInfoDictionary;
		}

		/**
		 * プレイヤーシナリオ情報取得
		 */
		public static Dictionary<int, PlayerAlbumScenarioInfo> GetPlayerScenarioInfoDictionary()
		{
			return PlayerData.playerSignInResponseData.playerAlbumScenarioInfoDictionary;
		}

		/**
		 * プレイヤーボイスシナリオ情報取得
		 */
		public static Dictionary<int, PlayerAlbumVoiceScenarioInfo> GetPlayerVoiceScenarioInfoDictionary()
		{
			return PlayerData.playerSignInResponseData.playerAlbumVoiceScenarioInfoDictionary;
		}

		/**
		 * プレイヤーEDシーンコンプリート情報取得
		 */
		public static Dictionary<int, PlayerEndingCompleteSheetInfo> GetPlayerEndingCompleteSheetInfoDictionary()
		{
			return PlayerData.playerSignInResponseData.playerEndingCompleteSheetInfoDictionary;
		}

		/**
		 * ログインボーナス情報取得
		 */
		public static PlayerLoginBonusInfo GetPlayerLoginBonusInfo()
		{
			return PlayerData.playerSignInResponseData.playerLoginBonusInfo;
		}

		/**
		 * プレイヤーゲストキャラリスト取得
		 */
		public static Dictionary<int, GuestPlayer> GetGuestPlayerList()
		{
			return PlayerData.playerSignInResponseData.guestPlayerDictionary;
		}

		/**
		 * 選択中のキャラクター群情報取得
		 */
		public static PlayerCharacterGroup GetCurrentPlayerCharacterGroup()
		{
			// Returns null when no player is stored. Otherwise the indexer throws
			// KeyNotFoundException if the player's current_player_character_group_id is not a key
			// of the group dictionary.
			if (GetPlayer() == null)
				return null;
			return GetPlayerCharacterGroupDictionary()[GetPlayer().current_player_character_group_id];
		}

		/**
		 * 自身が選択中の主人公情報
		 */
		public static PlayerCharacter GetCurrentSelectedPlayerCharacter()
		{
			// When no player is stored, group is null and the foreach below throws.
			var group = GetCurrentPlayerCharacterGroup();

			foreach (var player in group.player_character_list)
			{
				// Matches on m_character_id against the group's selected_m_character_id and
				// returns the first hit, or null if the list has none.
				if (player.m_character_id == group.selected_m_character_id)
				{
					return player;
				}
			}
			return null;
		}
		
		/**
		 * キャラクター群内のキャラ一覧取得
		 */
		public static List<PlayerCharacter> GetCurrentGroupPlayerCharacterList()
		{
			// Throws when no player is stored, because GetCurrentPlayerCharacterGroup then returns
			// null.
			return GetCurrentPlayerCharacterGroup().player_character_list;
		}

		/**
			ガチャ履歴情報取得
		 */
		public static Dictionary<int, PlayerGachaHistoryInfo> GetPlayerGachaHistoryInfoList()
		{
			return PlayerData.playerSignInResponseData.playerGachaHistoryInfoDictionary;
		}

		/**
		 * ガチャマスター情報取得
		 */
		public static Dictionary<int, GachaInfo> GetPlayerGachaInfoDictionary()
		{
			return PlayerData.playerSignInResponseData.playerGachaListDictionary;
		}

		/**
		 * 今月のランキング情報取得
		 */
		public static Dictionary<int, RankingInfo> GetCurrentMonthRankingDictionary()
		{
			return PlayerData.playerSignInResponseData.currentMonthRankingDictionary;
		}

		/**
		 * 累計のランキング情報取得
		 */
		public static Dictionary<int, RankingInfo> GetTotalRankingDictionary()
		{
			return PlayerData.playerSignInResponseData.totalRankingDictionary;
		}

		/**
		 * 投票ランキング情報取得
		 */
		public static VoteRankingInfo GetVoteRankingInfo()
		{
			return PlayerData.playerSignInResponseData.voteRankingInfo;
		}

		/**
		 * 主人公ランキング情報取得
		 */
		public static CurrentGroupRankingInfo GetCurrentGroupRankingInfo()
		{
			return PlayerData.playerSignInResponseData.currentGroupRankingInfo;
		}

		/**
		 * 今月のランキングページ総数取得
		 */

		public static int GetCurrentMonthRankingPage()
		{
			return PlayerData.playerSignInResponseData.currentMonthRankingPage;
		}

		/**
		 * 累計のランキングページ総数取得
		 */

		public static int GetTotalRankingPage()
		{
			return PlayerData.playerSignInResponseData.totalRankingPage;
		}

		/**
		 *  ランキング
		 *  投票ランキングページ総数取得
		 */
		public static int GetVoteRankingTotalPage()
		{
			return PlayerData.playerSignInResponseData.voteRankingTotalPage;
		}

		/**
		 * 自分の投票ランキング情報取得
		 */
		public static OneselfVoteRankingInfo GetOneSelfVoteRankingInfo()
		{
			return PlayerData.playerSignInResponseData.oneselfVoteRankingInfo;
		}

		/**
		 * 出場プレイヤー情報取得取得
		 */
		public static Dictionary<int, EntryPlayer> GetEntryPlayerDictionary()
		{
			return PlayerData.playerSignInResponseData.entryPlayerDictionary;
		}

		/**
		 * 投票ランキング情報取得
		 */
		public static Dictionary<int, VoteRanking> GetVoteRankingDictionary()
		{
			return PlayerData.playerSignInResponseData.voteRankingDictionry;
		}

		/**
		 * キャラクター秘匿情報取得
		 */
		public static Dictionary<int, MCharacterSecretInfo> GetMCharacterSecretDictionary()
		{
			return PlayerData.playerSignInResponseData.mCharacterSecretInfoDictionry;
		}
		
		/**
		 * イベントキャラ情報取得
		 */
		public static Dictionary<int, EventCharacter> GetEventCharacterDictionary()
		{
			return PlayerData.playerSignInResponseData.eventCharacterDictionary;
		}

		/**
		 * 現在のイベントキャラ情勢取得
		 */
		public static CurrentEventCharacterProgress GetCurrentEventCharacterProgress()
		{
			return PlayerData.playerSignInResponseData.currentEventCharacterProgress;
		}

		/**
		 * イベントランキング獲得ポイント取得
		 */
		public static int GetEventRankingPoint()
		{
			return PlayerData.playerSignInResponseData.ranking_point;
		}

		/**
		 * イベント用ゲスト取得
		 */
		public static Dictionary<int, Common.Api.Model.EventGuestPlayer> GetEventGuestPlayerDictionary()
		{
			return PlayerData.playerSignInResponseData.eventGuestPlayerDictionary;
		}

		/**
		 * イベント用自身のランキング情報取得
		 */
		public static OneselfEventRankingInfo GetOneselfEventRankingInfo()
		{
			return PlayerData.playerSignInResponseData.oneselfEventRankingInfo;
		}

		/**
		 * イベント用ランキング最大ページ数取得
		 */
		public static int GetEventRankingTotalPage()
		{
			return PlayerData.playerSignInResponseData.eventRankingTotalPage;
		}

		/**
		 * イベント用ランキング情報取得
		 */
		public static Dictionary<int, Common.Api.Model.EventRankingInfo> GetEventRankingDictionary()
		{
			return PlayerData.playerSignInResponseData.eventRankingDictionary;
		}

		/**
		 * プレゼントボックスほうのライブラリ数取得
		 */
		public static int GetPresentBoxCount()
		{
			return PlayerData.playerSignInResponseData.presentBoxCount;
		}

		/// <summary>
		/// The list of cleared character group ids that IsFreeTicket checks.
		/// </summary>
		public static List<int> GetPlayerCleardMCharacterGroupIdList()
		{
			return PlayerData.playerSignInResponseData.playerClearedMCharacterGroupIdList;
		}

		/**
		 * プレイヤーのアバター情報取得
		 */
		public static Dictionary<int, PlayerAvatar> GetPlayerAvatarDictionary()
		{
			return PlayerData.playerSignInResponseData.playerAvatarDictionary;
		}
		
		/**
		 * プレイヤーの初期アバター情報取得
		 */
		public static Dictionary<int, PlayerDefaultAvatar> GetPlayerDefaultAvatarDictionary()
		{
			return PlayerData.playerSignInResponseData.playerDefaultAvatarDictionary;
		}

		/**
		 * プレイヤーがアバター用に装備しているアイテム情報取得し配列で返す
		 */
		public static List<PlayerItem> GetUsingPlayerAvatarItem()
		{
			// Result order follows the avatar dictionary's enumeration order. If two avatars
			// reference the same player_item_id, the same item appears twice.
			var itemDic = GetPlayerItemDictionary();
			var avatarList = new List<PlayerItem>();

			foreach (var avatar in GetPlayerAvatarDictionary())
			{
				var itemAvatar = avatar.Value;
				// Throws KeyNotFoundException when an avatar points at an item id missing from the
				// item dictionary.
				var item = itemDic[itemAvatar.player_item_id];
				avatarList.Add(item);
			}
			return avatarList;
		}

		/**
		 * 現在の選択ヒロインの持つ最大の経験値
		 */
		public static int GetCurrentHighestExpNum()
		{
			// Matches on id, not m_character_id as GetCurrentSelectedPlayerCharacter does. Returns
			// 0 only when no list entry has the selected character's id.
			var playerCharacterList = GetCurrentGroupPlayerCharacterList();

			foreach (var playerCharacter in playerCharacterList)
			{
				if (playerCharacter.id == GetCurrentSelectedPlayerCharacter().id)
				{
					return playerCharacter.experience_point;
				}
			}
			return 0;
		}

		/**
		 * 装備中のアバターポイントの総計を算出
		 */
		public static int GetTotalAvatarPoint()
		{
			var itemDic = GetPlayerItemDictionary();
			var avatarList = new List<PlayerItem>();

			// Items with m_avatar_material_id 0 carry no avatar material and are skipped.
			foreach (var item in itemDic)
			{
				if (item.Value.m_avatar_material_id == 0)
				{
					continue;
				}
				avatarList.Add(item.Value);
			}

			// Sorts by avatar_point descending, so the equipment cap below is filled with the
			// highest-scoring materials first.
			avatarList.Sort((a, b) => b.MAvatarMaterial.avatar_point - a.MAvatarMaterial.avatar_point);

			var playerTotalAvatarPoint = 0;
			var playerTotalAvatarNum = 0;
			var maxAvatarNum = Constants.AVATAR_MAX_EQUIPMENT_NUM;

			// Takes whole stacks until one would pass the cap, then only the remainder. If the cap
			// were 10 with stacks of 6 items at 5 points and 7 items at 3 points: the first stack
			// adds 30 (count 6); the second gives 13 > 10, so count becomes 4 and adds 12; the
			// count reaches 10, the loop stops, and the method returns 42.
			foreach (var avatar in avatarList)
			{
				var count = avatar.num;

				if ((playerTotalAvatarNum + avatar.num) > maxAvatarNum)
				{
					count -= (playerTotalAvatarNum + avatar.num) - maxAvatarNum;
				}
				playerTotalAvatarPoint += count * avatar.MAvatarMaterial.avatar_point;
				playerTotalAvatarNum += count;

				// Stops once the cap is reached, so lower-valued materials never add points. An
				// empty item list returns 0.
				if (playerTotalAvatarNum >= maxAvatarNum)
				{
					break;
				}
			}
			return playerTotalAvatarPoint;
		}

		/**
		 * キャラクター群の選択がされているかどうか
		 */
		public static bool IsSelectedCharacter()
		{
			var progress = GetCurrentPlayerCharacterGroupProgress();

			// True only when a progress exists, has a chapter group, and that group has a positive
			// m_character_id.
			if (progress != null && progress.MChapterGroup != null && progress.MChapterGroup.m_character_id > 0)
			{
				return true;
			}
			return false;
		}

		/**
		 * ショップから直近で購入したアイテムの情報取得
		 */
		public static List<PlayerBuyShopItemInfo> GetPlayerBuyShopItem()
		{
			return PlayerData.playerSignInResponseData.playerBuyShopItemInfoList;
		}

		/**
		 * プレイヤーが閲覧しているガチャの情報配列を取得
		 */
		public static List<PlayerGachaInfo> GetPlayerGachaInfoList()
		{
			return PlayerData.playerSignInResponseData.playerGachaInfoList;
		}

		/**
		 * 現在攻撃できるポイントを取得
		 */
		public static int GetCurrentAttackPoint()
		{
			// Adds the capped avatar point total to the selected character's skill points. Throws
			// if no character is selected.
			return GetTotalAvatarPoint() + GetCurrentSelectedPlayerCharacter().GetSkillPoint();
		}


		/**
		 * プレイヤーの現在持っているexp総数
		 */
		public static int GetPlayerTotalExperience()
		{
			int total = 0;

			// Sums experience over every entry in the character dictionary, not just the current
			// group. An empty dictionary gives 0.
			foreach (var playerChara in GetPlayerCharacterDictionary())
			{
				var chara = playerChara.Value;
				total = total + chara.experience_point;
			}
			return total;
		}

		public static bool IsFreeTicket()
		{
			Common.MasterEntities.MChapterGroup group;
			var progress = GetCurrentPlayerCharacterGroupProgress();

			// With no progress, or a chapter id of 0, the chapter group is looked up from the
			// current character group with fixed extra arguments; otherwise it is looked up from
			// the progress's chapter group id.
			if (progress == null || progress.m_chapter_id == 0)
			{
				group = MasterData.GetMChapterGroupByID(GetCurrentPlayerCharacterGroup().m_character_group_id, 0, 1);
			}
			else
			{
				group = MasterData.GetMChapterGroupByID(progress.m_chapter_group_id);
			}

			// Only a found chapter group whose m_character_id is 0 can qualify.
			if (group == null || group.m_character_id != 0)
			{
				return false;
			}

			var clearIdList = GetPlayerCleardMCharacterGroupIdList();

			// The group must also be in the cleared list. A null list throws here.
			if (!clearIdList.Contains(group.m_character_group_id))
			{
				return false;
			}
			return true;
		}
	}
}
