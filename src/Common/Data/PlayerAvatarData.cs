/*
 * Keeps the player's current avatar selection in static fields and picks a material's image name
 * for a given character.
 */
using Game.Common.GlobalData;
using Game.Common.MasterEntities;
using Game.Common.MyAvatarImage;

namespace Game.Common.Data
{
	/**
	 * 自分のアバター情報
	 */
	public class PlayerAvatarData
	{
		public static int player_character_group_id;
		public static int m_character_group_id;
		public static int selected_m_character_id;
		public static AvatarData avatarData;

		/**
		 * キャラクターに合わせたアバター素材の画像リソース名（背景などはキャラクター0）
		 */
		public static string GetImageResource(int mCharacterId, int mAvatarMaterialId)
		{
			// Returns the first matching image; with no match, including an empty image list, the
			// result is an empty string.
			foreach (MAvatarMaterialImage image in MasterData.GetMAvatarMaterialImage(mAvatarMaterialId))
			{
				if (image.m_character_id == mCharacterId)
				{
					return image.image_resource_name;
				}
			}
			return string.Empty;
		}
	}
}
