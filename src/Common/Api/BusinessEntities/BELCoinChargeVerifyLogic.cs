/*
 * Sends a completed purchase's currency, price, base64 purchase token and signature to the server
 * for verification, then stores the returned player and shows its coin count in the header.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Api.Model.PlayerSignIn;
    using Game.Common.Api.Model;
    using Game.Common.Data;
    using LitJson;

    public class BELCoinChargeVerifyLogic : BELGeneralAPILogic
    {
        public Game.Common.Payment.PaymentModel payment;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            data["currency"] = this.payment.currency;
            data["price"] = this.payment.price;
            // The purchase token is sent base64 encoded under the key signed_data, next to the
            // signature.
            data["signed_data"] =this.payment.GetBase64PurchaseToken();
            data["signature"] = this.payment.signature;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHARGE_VERIFY, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            Player player = response.UPDATE_INFO.player;
            PlayerDataSetter.SetPlayer(response.UPDATE_INFO.player);
            Scene.SceneConstant.sceneContainer.header.SetCoinNum(player.coin);
            if (base.functionDel != null)
            {
                // The delegate always receives true here; the response's error flags are not read.
                base.functionDel(true, obj);
            }
        }
    }
}
