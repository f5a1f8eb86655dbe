/*
 * Rarity of an avatar material: id, image resource name and rarity number.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELAvatarMaterialRarity
	{
		public int id;
		public string image_resource_name;
		public int rarity_num;
	}
}
