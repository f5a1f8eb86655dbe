/*
 * A player's character group holding the selected character id, battle counts, left character,
 * background, logo and effect materials with serial numbers, avatar points and ending progress
 * status.
 */
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;
using Game.Common.MasterEntities;
using Game.Common.Api.Model;

namespace Game.Common.Api.Model
{
	public class BELPlayerCharacterGroup
	{
		public int id;
		public MCharacterGroup characterGroup;
		public int selected_m_character_id;
		public int battle_num;
		public int successed_battle_num;
		public MCharacter leftMCharacter;

		public MAvatarMaterial backgroundAvatarMaterial;
		public int bgSerialNum;

		public MAvatarMaterial logoAvatarMaterial;
		public int logoSerailNum;

		public MAvatarMaterial effectAvatarMaterial;
		public int effectSerialNum;

		public int avatar_point;
		/// <summary>
		/// Holds BELPlayerCharacter entries, while leftMCharacter is a master record.
		/// </summary>
		public List<BELPlayerCharacter> playerCharacterList;
		public PlayerCharacterGroupProgressEndingStatus playerCharacterGroupProgressEndingStatus;
	}
}
