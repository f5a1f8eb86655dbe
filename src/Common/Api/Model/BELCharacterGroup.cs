/*
 * Character group with a description, background, logo and effect avatar materials, and the list
 * of its characters.
 */
using System.Collections.Generic;

namespace Game.Common.Api.Model
{
	public class BELCharacterGroup
	{
		public int id;
		public string description;
		public BELAvatarMaterial backgroundAvatarMaterial;
		public BELAvatarMaterial logoAvatarMaterial;
		public BELAvatarMaterial effectAvatarMaterial;
		public List<BELCharacter> playerCharacterList;
	}
}
