/*
 * Plain holder of the signed-in player's state, filled in one pass by PlayerData.Init and read
 * through PlayerData.playerSignInResponseData. Most lists become dictionaries. Those whose
 * elements carry an id are keyed by that id. Guest, entry, vote, secret, event guest and event
 * ranking lists are keyed by position.
 */
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;

namespace Game.Common.Data
{
	/**
	 * サインインで受け取ったプレイヤー情報（一覧はIDなどをキーにした辞書）
	 */
	public class PlayerSignInResponseData
	{
		/// <summary>
		/// The headers of the same response the data came from.
		/// </summary>
		public APIInfoData apiInfo;
		public SystemInfoData systemInfo;

		public Player player;
		public Dictionary<int, Information> informationDictionary;
		public Dictionary<int, PresentBox> presentBoxDictionary;
		/// <summary>
		/// Taken separately from the server, so it need not equal presentBoxDictionary.Count.
		/// </summary>
		public int presentBoxCount;
		public Dictionary<int, PlayerItem> playerItemDictionary;
		public Dictionary<int, PlayerCharacterGroup> playerCharacterGroupDictionary;
		public Dictionary<int, PlayerCharacter> playerCharacterDictionary;
		public Dictionary<int, PlayerAvatar> playerAvatarDictionary;
		public Dictionary<int, PlayerDefaultAvatar> playerDefaultAvatarDictionary;
		public Dictionary<int, PlayerAlbumCGInfo> playerAlbumCGInfoDictionary;
		public Dictionary<int, PlayerEnding> playerEndingDictionary;
		public CurrentPlayerCharacterGroupProgress currentPlayerCharacterGroupProgress;
		public Dictionary<int, PlayerAlbumScenarioInfo> playerAlbumScenarioInfoDictionary;
		public Dictionary<int, PlayerSave> playerSaveDictionary;
		public PlayerAvatarLimit playerAvatarLimit;
		public PlayerLoginBonusInfo playerLoginBonusInfo;
		public Dictionary<int, PlayerAlbumAvatarSave> playerAlbumAvatarSaveDictionary;
		/// <summary>
		/// Keyed 0, 1, 2 and so on by list order, not by id.
		/// </summary>
		public Dictionary<int, GuestPlayer> guestPlayerDictionary;
		public Dictionary<int, PlayerGachaHistoryInfo> playerGachaHistoryInfoDictionary;
		public Dictionary<int, GachaInfo> playerGachaListDictionary;
		public int currentMonthRankingPage;
		public int totalRankingPage;
		public int voteRankingTotalPage;
		public VoteRankingInfo voteRankingInfo;
		public CurrentGroupRankingInfo currentGroupRankingInfo;
		public OneselfVoteRankingInfo oneselfVoteRankingInfo;
		/// <summary>
		/// Both ranking dictionaries use RankingInfo ids as keys.
		/// </summary>
		public Dictionary<int, RankingInfo> currentMonthRankingDictionary;
		public Dictionary<int, RankingInfo> totalRankingDictionary;
		public Dictionary<int, EntryPlayer> entryPlayerDictionary;
		public Dictionary<int, VoteRanking> voteRankingDictionry;
		public Dictionary<int, MCharacterSecretInfo> mCharacterSecretInfoDictionry;
		public Dictionary<int, EventCharacter> eventCharacterDictionary;
		public CurrentEventCharacterProgress currentEventCharacterProgress;
		/// <summary>
		/// Init does not assign this field, so after Init it holds 0.
		/// </summary>
		public int ranking_point;
		public Dictionary<int, EventGuestPlayer> eventGuestPlayerDictionary;
		public OneselfEventRankingInfo oneselfEventRankingInfo;
		public int eventRankingTotalPage;
		public Dictionary<int, EventRankingInfo> eventRankingDictionary;
		public Dictionary<int, PlayerAlbumVoiceScenarioInfo> playerAlbumVoiceScenarioInfoDictionary;
		public Dictionary<int, PlayerEndingCompleteSheetInfo> playerEndingCompleteSheetInfoDictionary;
		/// <summary>
		/// These three stay lists and are never null after Init, since missing ones are replaced by
		/// empty lists.
		/// </summary>
		public List<PlayerBuyShopItemInfo> playerBuyShopItemInfoList;
		public List<PlayerGachaInfo> playerGachaInfoList;
		public List<int> playerClearedMCharacterGroupIdList;
	}
}
