/*
 * Sells a quantity of one avatar material: playerItem's id and num go to AVATAR_MATERIAL_SELL, and
 * the reply replaces the player, item and avatar data. Two callbacks follow in fixed order.
 * UpdateCallBack runs only on success and receives the sold item; functionDel then receives the
 * success flag.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api.Model;
using Game.Common.Data;
using LitJson;

namespace Game.Common.Api.BusinessEntities
{
    /// <summary>
    /// アバター素材の売却
    /// </summary>
    public class BELAvatarMaterialSellLogic : BELGeneralAPILogic
    {
        public delegate void UpdateCallBackDelegate(PlayerItem playerItem);

        public PlayerItem playerItem;
        public int num;
        public UpdateCallBackDelegate UpdateCallBack;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // playerItem must be set before sending.
            data["player_item_id"] = this.playerItem.id;
            data["num"] = this.num;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.AVATAR_MATERIAL_SELL, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            PlayerDataSetter.SetPlayerItemDictionary(response.UPDATE_INFO.player_item_list);
            PlayerDataSetter.SetPlayerAvatarDictionary(response.UPDATE_INFO.player_avatar_list);
            if (!response.API_INFO.is_error && this.UpdateCallBack != null)
            {
                // Passes the object that was sent in the request, not one looked up from the
                // reply.
                this.UpdateCallBack(this.playerItem);
            }
            if (base.functionDel != null)
            {
                base.functionDel(!response.API_INFO.is_error, obj);
            }
        }
    }
}
