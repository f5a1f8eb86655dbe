/*
 * Inventory row with an item type, master item id, avatar material id, count and creation time.
 * Three lazy properties resolve the master item, the avatar material and that material's rarity
 * from the global master data, and each keeps a non-null result for later reads.
 */
using Game.Common.Data;
using Game.Common.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerItem : PlayerResponse
	{
		public int item_type;

		public int m_item_id;

		public int m_avatar_material_id;

		public int num;

		public int created_at;

		private MItem mItem;

		private MAvatarMaterial mAvatarMaterial;

		private MAvatarMaterialRarity mAvatarMaterialRarity;

		public MAvatarMaterial MAvatarMaterial
		{
			get
			{
				if (mAvatarMaterial == null)
				{
					mAvatarMaterial = Game.Common.GlobalData.MasterData.GetMAvatarMaterial(m_avatar_material_id);
				}
				return mAvatarMaterial;
			}
		}

		public MAvatarMaterialRarity MAvatarMaterialRarity
		{
			get
			{
				if (mAvatarMaterialRarity == null)
				{
					// Reads through the MAvatarMaterial property, so asking for the rarity also
					// loads and caches the material.
					mAvatarMaterialRarity = Game.Common.GlobalData.MasterData.GetMAvatarMaterialRarity(MAvatarMaterial.m_avatar_material_rarity_id);
				}
				return mAvatarMaterialRarity;
			}
		}

		public MItem MItem
		{
			get
			{
				if (mItem == null)
				{
					mItem = Game.Common.GlobalData.MasterData.GetMItem(m_item_id);
				}
				return mItem;
			}
		}
	}
}
