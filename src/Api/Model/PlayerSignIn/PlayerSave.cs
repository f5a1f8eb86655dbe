/*
 * Save slot of a player character group with its save index, chapter group position and ending
 * master id.
 */
using Game.Common.Data;
using Game.Common.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerSave : PlayerResponse
	{
		public int player_character_group_id;

		public int save_index;

		public int m_chapter_group_id;

		public int chapter_group_index;

		public int m_ending_id;
	}
}
