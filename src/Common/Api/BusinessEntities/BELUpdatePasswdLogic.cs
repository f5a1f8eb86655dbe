/*
 * Sends passwd as the password field to DEVICE_PASSWD_UPDATE. A returned player replaces the
 * stored one, and functionDel, if set, gets the negated is_error flag.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// パスワードアップデートのロジック
	/// </summary>
	public class BELUpdatePasswdLogic : BELGeneralAPILogic
	{
		public string passwd = null;
		
		public override void SendAPIRequest ()
		{

			JsonData jsn = new JsonData ();
			
			// The string goes into the JSON body unchanged, with no validation before sending.
			jsn ["password"] = passwd;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.DEVICE_PASSWD_UPDATE, param);
		}
		
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = (obj as BELResponse);
			if (belResponse.UPDATE_INFO != null) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
			}
			
			if (functionDel != null) {
				
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
	}
}
