/*
 * Bundles a player character group with the shop entry, avatar material and material image for one
 * avatar purchase.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.MasterEntities;

namespace Game.Common.Api.Model
{
	public class BELAvatarBuyInfo
	{
		public int id;
		public PlayerCharacterGroup playerCharacterGroup;
		public MItemShop itemShop;
		public MAvatarMaterial avatarMaterial;
		public MAvatarMaterialImage avatarMaterialImage;
	}
}
