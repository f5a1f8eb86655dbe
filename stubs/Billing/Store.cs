// Stand-in for the device store's in-app billing plugin (the app store's purchase service).
// No store answers here: it sells only the products a test puts on sale with AddProduct,
// so every purchase the game starts on its own ends cancelled (unpaid). The engine's reset clears it.
using System;
using System.Collections.Generic;

namespace Billing
{
    public class StoreProduct
    {
        public string productId;
        public int price;
        public string currency;
    }

    public class StorePurchase
    {
        public string productId;
        public string purchaseToken;
        public string signature;
    }

    public static class Store
    {
        public const string CANCELLED = "cancelled";
        public const string ALREADY_OWNED = "already owned";

        private static Dictionary<string, StoreProduct> products = new Dictionary<string, StoreProduct>();
        private static List<StorePurchase> purchases = new List<StorePurchase>();
        private static int orderCount;

        static Store()
        {
            UnityEngine.Engine.Resetting += Clear;
        }

        public static void AddProduct(string productId, int price, string currency)
        {
            products[productId] = new StoreProduct { productId = productId, price = price, currency = currency };
        }

        public static void Clear()
        {
            products.Clear();
            purchases.Clear();
        }

        public static List<StoreProduct> QueryProducts(string[] productIds)
        {
            List<StoreProduct> list = new List<StoreProduct>();
            if (productIds == null)
            {
                return list;
            }
            foreach (string id in productIds)
            {
                StoreProduct product;
                if (products.TryGetValue(id, out product))
                {
                    list.Add(product);
                }
            }
            return list;
        }

        public static List<StorePurchase> QueryPurchases()
        {
            return new List<StorePurchase>(purchases);
        }

        public static void Purchase(string productId, Action<StorePurchase> onPaid, Action<string> onFailed)
        {
            if (!products.ContainsKey(productId))
            {
                if (onFailed != null)
                {
                    onFailed(CANCELLED);
                }
                return;
            }
            // a product bought and not consumed yet cannot be bought again
            if (purchases.Exists(p => p.productId == productId))
            {
                if (onFailed != null)
                {
                    onFailed(ALREADY_OWNED);
                }
                return;
            }
            orderCount++;
            string orderId = "ORDER." + orderCount;
            StorePurchase purchase = new StorePurchase
            {
                productId = productId,
                purchaseToken = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}",
                signature = string.Empty
            };
            purchases.Add(purchase);
            if (onPaid != null)
            {
                onPaid(purchase);
            }
        }

        public static void Consume(string productId)
        {
            int index = purchases.FindIndex(p => p.productId == productId);
            if (index >= 0)
            {
                purchases.RemoveAt(index);
            }
        }
    }
}
