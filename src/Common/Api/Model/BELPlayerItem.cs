/*
 * Player item holding an item_type, a plain item, avatar material data with rarity and images, a
 * character, a count, serial number, favor points and description.
 */
using System.Collections.Generic;
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELPlayerItem
	{
		public int id;
		public int item_type;
		public BELItem item;
		public MAvatarMaterial avatarMaterial;
		public MAvatarMaterialRarity avatarMaterialRarity;
		public List<MAvatarMaterialImage> avatarMaterialImage;
		public MCharacter character;
		public int num;
		public int created_at;
		public int serialNum;
		public int favor_point;
		public string description;
	}
}
