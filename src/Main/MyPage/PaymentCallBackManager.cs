/*
 * Supplies PaymentManager with its product list and result handlers, which MyPage registers as
 * delegates. Product ids come from master data for group 1 and the "android" platform. Each
 * server-verified charge result is handled by its receipt status: it updates the player and header
 * coins and sends KPI data, or is retried, or is consumed.
 */
using Debuger = Game.Common.Debug.Debuger;
using Game.Common.GlobalData;
using Game.Common.Api.Model;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Common.Payment;
using Game.Common.Util;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Game.Manager;

namespace Game.Main.MyPage
{
    public class PaymentCallBackManager : MonoBehaviour
    {
        public string[] FetchProductsIDHandler()
        {
            var productsIdList = MasterData.GetProductByGroupAndPlatform(1, "android");
            // An empty product list yields an empty array.
            var productIds = new string[productsIdList.Count];
            for (int i = 0; i < productsIdList.Count; i++)
            {
                productIds[i] = productsIdList[i].product_id;
            }
            return productIds;
        }

        public void ChargeResultCallBack(string code, string obj, Common.Payment.PaymentModel productModel)
        {
            // The base64 purchase token is read before the code is checked and is later passed to
            // the KPI pay call as revenue.
            var revenue = productModel.GetBase64PurchaseToken();
            // Any code other than "OK", and any receipt status other than 1, 2 or 3, is ignored.
            if (code == "OK")
            {
                var result = JsonMapper.ToObject<BELResponse>(obj);
                if (result.API_INFO.receipt_status == 1)
                {
                    PaymentManager.currentRequestTime = 0;
                    PaymentManager.GetInstance().ConsumePaymentAfterServer(productModel.productID);
                    PlayerDataSetter.SetPlayer(result.UPDATE_INFO.player);
                    // The header shows paid plus free coins, so 120 coin and 30 free_coin shows
                    // 150.
                    SceneConstant.sceneContainer.header.SetCoinNum(result.UPDATE_INFO.player.coin + result.UPDATE_INFO.player.free_coin);
                    KPISend(productModel);
                    Game.Common.KPI.KPIManager.GetInstance().pay(revenue, productModel.price.ToString());
                }
                else if (result.API_INFO.receipt_status == 2)
                {
                    PaymentManager.GetInstance().ChargeRepeatRequest();
                }
                else if (result.API_INFO.receipt_status == 3)
                {
                    // Status 3 consumes the purchase without updating the player or sending KPI
                    // data.
                    PaymentManager.GetInstance().ConsumePaymentAfterServer(productModel.productID);
                }
            }
        }

        public void ChargeCheckErrorCallBack(string error)
        {
            PaymentManager.GetInstance().ChargeRepeatRequest();
        }

        private void KPISend(PaymentModel paymentModel)
        {
            if (paymentModel == null)
            {
                return;
            }
            AdjustManager.Instance().SendTrackEventCharge(paymentModel);
        }
    }
}
