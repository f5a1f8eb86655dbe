/*
 * System section of a reply: system code, access token, current and webpage display times, and
 * master parameters.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class SystemInfoData
	{
		public int system_code;

		public string access_token;

		public int current_time;

		public int webpage_display_time;

		public MParameter m_parameter;
	}
}
