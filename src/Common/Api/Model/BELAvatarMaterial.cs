/*
 * Avatar material with sell price, charge flag, avatar points, rarity, space and a bonus scenario.
 */
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELAvatarMaterial
	{
		public int id;
		public int type;
		public int sell_price;
		public bool is_charge_material;
		public int avatar_point;
		public BELAvatarMaterialRarity avatarMaterialRarity;
		public int space;
		public MScenario bonusScenario;
	}
}
