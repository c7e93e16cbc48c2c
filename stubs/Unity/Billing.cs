// Stand-in for the billing SDK: it answers unpaid, nothing is bought; only the tests raise a success.
using System;
using UnityEngine;

namespace BecomeAdPlugin
{
    public class BecomeInappManager
    {
        public class Product
        {
            public string product_id;
            public int product_give_cash;
        }

        public static event Action<Product> PurchaseSucceedEvent;

        public void Init()
        {
        }

        public void InappPurchase(string productId) => Debug.Log("InappPurchase " + productId + ": unpaid, nothing bought");

        internal static void RaisePurchaseSucceed(Product product) => PurchaseSucceedEvent?.Invoke(product);
    }
}
