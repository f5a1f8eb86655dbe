/*
 * Login bonus state: bonus master id, logins counted this month and last login time.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerLoginBonusInfo
	{
		public int m_login_bonus_id;

		public int month_logined_times;

		public int last_logined_at;
	}
}
