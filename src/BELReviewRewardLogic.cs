/*
 * Sends infoId to the NEWS_REVIEW_REWARD endpoint. When the response reports no error, it
 * refreshes the locally stored present box list and count, then passes the success flag and the
 * raw response to functionDel.
 */
using UnityEngine;
using LitJson;
using Game.Common.Api.Model;
using Game.Common.Data;

/// <summary>
/// レビュー／レート報酬を受け取るAPI
/// </summary>
public class BELReviewRewardLogic : Game.Common.Api.BusinessEntities.BELGeneralAPILogic
{
	public int infoId;
	
	public override void SendAPIRequest ()
	{
		JsonData jsn = new JsonData ();

		// Sent as a string, so infoId 7 becomes "7" rather than a JSON number.
		jsn ["infoId"] = infoId.ToString ();

		string param = jsn.ToJson ();

		SendAPIRequest<BELResponse> (Game.Common.Api.APIs.NEWS_REVIEW_REWARD, param);
	}

	public override void UpdateLocalDataAndCallDelegateFunction (object obj)
	{
		BELResponse belResponse = obj as BELResponse;

		if (!belResponse.API_INFO.is_error) {
			PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
			PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
		}

		if (functionDel != null) {
			functionDel (!belResponse.API_INFO.is_error, obj);
		}
	}
}
