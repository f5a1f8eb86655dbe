/*
 * Holds one purchase for server verification. The token is sent as Base64 of its UTF-8 bytes; e.g.
 * "ab" becomes "YWI=".
 */
using System;
using System.Text;

namespace Game.Common.Payment
{
    public class PaymentModel
    {
        public string productID;
        public int price;
        public string currency;
        public string purchaseToken;
        public string signature;

        public string GetBase64PurchaseToken()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(purchaseToken));
        }
    }
}
