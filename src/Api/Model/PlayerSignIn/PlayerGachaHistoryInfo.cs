/*
 * Gacha history row holding one avatar material master id beside the inherited id.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerGachaHistoryInfo : PlayerResponse
	{
		public int m_avatar_material_id;
	}
}
