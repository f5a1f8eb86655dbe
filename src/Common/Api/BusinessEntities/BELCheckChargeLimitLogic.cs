/*
 * Asks the server whether paying the product's yen amount is within the charge limit, and starts
 * the payment for that product when the answer is yes.
 */
namespace Game.Common.Api.BusinessEntities
{
    using Game.Common.Api.Model;
    using Game.Common.MasterEntities;
    using Game.Common.Payment;
    using LitJson;
    using UnityEngine;

    public class BELCheckChargeLimitLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// Optional callback, given this component's GameObject once the limit answer arrives,
        /// whatever the answer is.
        /// </summary>
        public ReleaseEnableStatus ReleaseEnable;
        public MProduct product;

        public override void SendAPIRequest()
        {
            JsonData data = new JsonData();
            // Only the price is sent, so product must be set before sending.
            data["price"] = this.product.jpy_amount;
            string postString = data.ToJson();
            base.SendAPIRequest<BELResponse>(APIs.CHECK_CHARGE_LIMIT, postString);
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELResponse response = obj as BELResponse;
            if (base.functionDel != null)
            {
                // The delegate receives can_charge rather than an error flag, and it runs before
                // ReleaseEnable and before payment starts.
                base.functionDel(response.API_INFO.can_charge, obj);
            }
            if (this.ReleaseEnable != null)
            {
                this.ReleaseEnable(base.gameObject);
            }
            bool canCharge = response.API_INFO.can_charge;
            if (canCharge)
            {
                PaymentManager.GetInstance(null).StartPay(this.product.product_id);
            }
        }

        public delegate void ReleaseEnableStatus(GameObject game);
    }
}
