/*
 * Calls STATUS_GETFANS with a body holding only a first_name entry set to string.Empty. It stores
 * nothing locally and passes the negated is_error flag and the raw response to functionDel, which
 * must be set.
 */
using Game.Common.Api.Model;
using Game.Common.ConstDef;
using LitJson;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// ステータス画面ファンの画像選択画面に入る際のAPI
	/// </summary>
	public class BELStatusGetFansLogic : BELGeneralAPILogic
	{
		public BELStatusGetFansLogic ()
		{
		}

		public override void SendAPIRequest ()
		{

			JsonData jsn = new JsonData ();
			
			jsn ["first_name"] = string.Empty;

			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.STATUS_GETFANS, param);
		
		}



		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{

			functionDel (!(obj as BELResponse).API_INFO.is_error, obj);

		}
	}
}
