/*
 * Default avatar row from the player data: keeps an avatar material id and lazily fetches the
 * master avatar material, caching it once the lookup returns non-null.
 */
using System;
using Game.Common.Data;
using Game.Common.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	[Serializable]
	public class PlayerDefaultAvatar : PlayerResponse
	{
		public int m_avatar_material_id;

		private MAvatarMaterial mAvatarMaterial;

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
	}
}
