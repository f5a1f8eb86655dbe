/*
 * Runs in-app purchases through the store and has the game server verify them. Init loads product
 * prices. A purchase from StartPay, or an unconsumed one found by CheckPendingPayment, becomes the
 * current PaymentModel and is posted for verification. The server's answer goes to
 * ChargeResultCallBack or ChargeCheckErrorCallBack. Callers may retry with ChargeRepeatRequest and
 * finish with ConsumePaymentAfterServer. Only one payment is held at a time.
 */
using System.Collections.Generic;
using Billing;
using Game.Common.CommonConstants;
using Game.Common.Request;
using LitJson;
using UnityEngine;

namespace Game.Common.Payment
{
    public class PaymentManager : MonoBehaviour
    {
        public delegate string[] FetchProductsIDDelegate();
        public delegate void ChargeCheckErrorDelegate(string error);
        public delegate void ChargeResultDelegate(string code, string obj, PaymentModel productModel);

        /// <summary>
        /// Caps retries through ChargeRepeatRequest; the first Verify call after a purchase is not
        /// counted.
        /// </summary>
        private const int MAX_REQUEST_TIME = 3;

        /// <summary>
        /// CheckPendingPayment resets this to 0 before re-verifying; StartPay leaves it unchanged.
        /// </summary>
        public static int currentRequestTime = 0;

        private static PaymentManager instance;

        public string[] productsID;
        public FetchProductsIDDelegate FetchProductsIDHandler;
        public ChargeCheckErrorDelegate ChargeCheckErrorCallBack;
        public ChargeResultDelegate ChargeResultCallBack;

        private Dictionary<string, StoreProduct> products = new Dictionary<string, StoreProduct>();
        private PaymentModel currentPayment;

        public static PaymentManager GetInstance(GameObject parent = null)
        {
            if (instance == null)
            {
                // Without a parent, a new object is created and survives scene loads; with a
                // parent, the manager lives and dies with that parent.
                if (null == parent)
                {
                    GameObject go = new GameObject("PaymentManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<PaymentManager>();
                }
                else
                {
                    instance = parent.AddComponent<PaymentManager>();
                }
            }
            return instance;
        }

        /// <summary>
        /// fetch the details (price, currency) of the products on sale from the store
        /// </summary>
        public void Init()
        {
            // The handler is asked only when no ids were assigned directly.
            if ((productsID == null || productsID.Length == 0) && FetchProductsIDHandler != null)
            {
                productsID = FetchProductsIDHandler();
            }
            // Cleared first, so prices from an earlier Init do not survive.
            products.Clear();
            foreach (StoreProduct product in Store.QueryProducts(productsID))
            {
                products[product.productId] = product;
            }
        }

        /// <summary>
        /// a purchase paid but not consumed yet (the app stopped before the server verified it) is verified again
        /// </summary>
        public void CheckPendingPayment()
        {
            List<StorePurchase> purchases = Store.QueryPurchases();
            if (purchases.Count > 0)
            {
                currentRequestTime = 0;
                // Only the first purchase returned is verified per call.
                PurchaseSucceeded(purchases[0]);
            }
        }

        public void StartPay(string productID)
        {
            Store.Purchase(productID, PurchaseSucceeded, PurchaseFailed);
        }

        public void ChargeRepeatRequest()
        {
            // Does nothing once the payment is consumed or the cap is reached; e.g. with the cap
            // of 3, the fourth call returns without sending.
            if (currentPayment == null || currentRequestTime >= MAX_REQUEST_TIME)
            {
                return;
            }
            currentRequestTime++;
            Verify();
        }

        public void ConsumePaymentAfterServer(string productID)
        {
            Store.Consume(productID);
            // Clearing the current payment stops ChargeRepeatRequest from sending this payment
            // again.
            currentPayment = null;
        }

        private void PurchaseSucceeded(StorePurchase purchase)
        {
            currentPayment = new PaymentModel();
            currentPayment.productID = purchase.productId;
            currentPayment.purchaseToken = purchase.purchaseToken;
            currentPayment.signature = purchase.signature;
            StoreProduct product;
            // If Init has not loaded this product, price stays 0 and currency stays null in the
            // request.
            if (products.TryGetValue(purchase.productId, out product))
            {
                currentPayment.price = product.price;
                currentPayment.currency = product.currency;
            }
            Verify();
        }

        private void PurchaseFailed(string error)
        {
            Game.Common.Debug.Debuger.Log("payment failed: " + error);
        }

        /// <summary>
        /// send the purchase to the server (CHARGE_VERIFY)
        /// </summary>
        private void Verify()
        {
            JsonData data = new JsonData();
            data["currency"] = currentPayment.currency;
            data["price"] = currentPayment.price;
            // The purchase token is sent Base64-encoded as signed_data.
            data["signed_data"] = currentPayment.GetBase64PurchaseToken();
            data["signature"] = currentPayment.signature;
            // SERVER_IP is used as a format string, with the API name filled into its placeholder.
            string url = string.Format(ConstantsManager.GetInstance().SERVER_IP, ConstantsManager.GetInstance().CHARGE_VERIFY_API);
            StartCoroutine(HttpRequest.Post(url, data.ToJson(), VerifyResponseHandler));
        }

        private void VerifyResponseHandler(string status, string contents)
        {
            if (status == HttpRequest.success)
            {
                if (ChargeResultCallBack != null)
                {
                    // The current payment is passed along so the caller can consume it by its
                    // product id.
                    ChargeResultCallBack(status, contents, currentPayment);
                }
            }
            else if (ChargeCheckErrorCallBack != null)
            {
                ChargeCheckErrorCallBack(status);
            }
        }
    }
}
