/*
 * Buys buyNum of itemShopId through SHOP_BUY_ITEM, with isPayCoin sent as a boolean. When the
 * response has no error, it replaces the player, item, present box, album and bought-item info
 * stores. It then reports the negated is_error flag to functionDel if one is set.
 */
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;
using UnityEngine;

namespace Game.Common.Api.BusinessEntities
{
	/// <summary>
	/// アイテム購入のロジック
	/// </summary>
	public class BELShopBuyItemLogic : BELGeneralAPILogic
	{
		public int itemShopId = 0;
		/// <summary>
		/// Defaults to 0 and is sent unchecked, so callers assign it before SendAPIRequest.
		/// </summary>
		public int buyNum = 0;
		public bool isPayCoin = true;

		public BELShopBuyItemLogic ()
		{
		}
		
		public override void SendAPIRequest ()
		{

			JsonData jsn = new JsonData ();
			
			jsn ["m_item_shop_id"] = itemShopId;
			jsn ["num"] = buyNum;
			jsn ["is_pay_coin"] = isPayCoin;
			
			string param = jsn.ToJson ();

			SendAPIRequest<BELResponse> (APIs.SHOP_BUY_ITEM, param);
			
		}

		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELResponse belResponse = obj as BELResponse;

			// UPDATE_INFO must be present whenever is_error is false, because it is read without a
			// null check.
			if (!belResponse.API_INFO.is_error) {
				PlayerDataSetter.SetPlayer (belResponse.UPDATE_INFO.player);
				PlayerDataSetter.SetPlayerItemDictionary (belResponse.UPDATE_INFO.player_item_list);
				PlayerDataSetter.SetPresentBoxDictionary (belResponse.UPDATE_INFO.present_box_list);
				PlayerDataSetter.SetPresentBoxCount (belResponse.UPDATE_INFO.present_box_count);
				PlayerDataSetter.SetPlayerAlbumScenarioInfoDictionary (belResponse.UPDATE_INFO.player_album_scenario_info_list);
				PlayerDataSetter.SetPlayerBuyShopItemInfoList (belResponse.UPDATE_INFO.player_buy_shop_item_info_list);

			}
			
			if (functionDel != null) {
				functionDel (!belResponse.API_INFO.is_error, obj);
			}
		}
	}
}
