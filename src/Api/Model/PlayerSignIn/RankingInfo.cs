/*
 * One ranking row with rank, monthly and total experience points and avatar points, plus the
 * ranked player's profile: character group, characters, avatars, items and default avatars.
 */
using System.Collections.Generic;

namespace Game.Api.Model.PlayerSignIn
{
	public class RankingInfo : PlayerResponse
	{
		public int rank;

		public int month_experience_point;

		public int total_experience_point;

		public int avatar_point;

		public Player player;

		public PlayerCharacterGroup player_character_group;

		public List<PlayerCharacter> player_character_list;

		public List<PlayerAvatar> player_avatar_list;

		public List<PlayerItem> player_item_list;

		public List<PlayerDefaultAvatar> player_default_avatar_list;
	}
}
