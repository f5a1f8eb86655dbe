/*
 * Sign-in reply that adds API, update and system sections to the base Response fields.
 */
using Game.Common.Api.Model;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerSignInResponse : Response
	{
		public APIInfoData API_INFO;

		public UpdateInfoData UPDATE_INFO;

		public SystemInfoData SYSTEM_INFO;
	}
}
