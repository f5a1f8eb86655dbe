/*
 * Update section of the sign-in reply. It carries the player plus lists for presents, information,
 * items, character groups, characters, avatars, album entries, endings, saves, guests, gacha,
 * rankings, votes, events and shop purchases. It also holds single progress, login bonus and
 * ranking summary objects, along with page and present counts.
 */
using System.Collections.Generic;
using Game.Common.Api.Model;

namespace Game.Api.Model.PlayerSignIn
{
	public class UpdateInfoData
	{
		public Player player;

		public List<PresentBox> present_box_list;

		public List<Information> information_list;

		public List<PlayerItem> player_item_list;

		public List<PlayerCharacterGroup> player_character_group_list;

		public List<PlayerCharacter> player_character_list;

		public List<PlayerAvatar> player_avatar_list;

		public List<PlayerDefaultAvatar> player_default_avatar_list;

		public List<PlayerAlbumCGInfo> player_album_cg_info_list;

		public List<PlayerEnding> player_ending_list;

		/// <summary>
		/// A single progress object for the current character group, not a list.
		/// </summary>
		public CurrentPlayerCharacterGroupProgress current_player_character_group_progress;

		public List<PlayerAlbumScenarioInfo> player_album_scenario_info_list;

		public List<PlayerSave> player_save_list;

		public PlayerAvatarLimit player_avatar_limit;

		public PlayerLoginBonusInfo player_login_bonus_info;

		public List<PlayerAlbumAvatarSave> player_album_avatar_save_list;

		public List<GuestPlayer> guest_player_list;

		public List<PlayerGachaHistoryInfo> player_gacha_history_list;

		public List<GachaInfo> gacha_list;

		/// <summary>
		/// Page counts for the monthly and total rankings, whose rows come in
		/// current_month_ranking_list and total_ranking_list.
		/// </summary>
		public int current_month_ranking_page;

		public int total_ranking_page;

		public int vote_ranking_total_page;

		public int present_box_count;

		/// <summary>
		/// The vote ranking period, this player's group and this player's own vote standing come as
		/// single objects, while the rows are in vote_ranking_list.
		/// </summary>
		public VoteRankingInfo vote_ranking_info;

		public CurrentGroupRankingInfo current_group_ranking_info;

		public OneselfVoteRankingInfo oneself_vote_ranking_info;

		public List<RankingInfo> current_month_ranking_list;

		public List<RankingInfo> total_ranking_list;

		public List<EntryPlayer> entry_player_list;

		public List<VoteRanking> vote_ranking_list;

		public List<MCharacterSecretInfo> m_character_secret_info_list;

		public List<EventCharacter> event_character_list;

		public CurrentEventCharacterProgress current_event_character_progress;

		public List<Game.Common.Api.Model.EventGuestPlayer> event_guest_player_list;

		public OneselfEventRankingInfo oneself_event_ranking_info;

		/// <summary>
		/// Page count for the rows in event_ranking_list.
		/// </summary>
		public int event_ranking_total_page;

		public List<Game.Common.Api.Model.EventRankingInfo> event_ranking_list;

		public List<PlayerAlbumVoiceScenarioInfo> player_album_voice_scenario_info_list;

		public List<PlayerEndingCompleteSheetInfo> player_ending_complete_sheet_info_list;

		public List<PlayerBuyShopItemInfo> player_buy_shop_item_info_list;

		public List<PlayerGachaInfo> player_gacha_info_list;

		/// <summary>
		/// Bare character group ids, unlike the other lists, which hold row objects.
		/// </summary>
		public List<int> player_cleared_m_character_group_id_list;
	}
}
