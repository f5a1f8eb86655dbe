/*
 * Row holding a gacha master id beside the inherited id.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerGachaInfo : PlayerResponse
	{
		public int m_gacha_id;
	}
}
