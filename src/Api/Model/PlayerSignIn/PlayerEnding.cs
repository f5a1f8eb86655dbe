/*
 * Player data row linking a master character, a master ending and a player character group.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerEnding : PlayerResponse
	{
		public int m_character_id;

		public int m_ending_id;

		public int player_character_group_id;
	}
}
