// Stand-in for the framework's billing layer: there is no store here, so it answers unpaid (product data not
// available, purchases fail, restore finds nothing paid). Only a test's own InAppPurchases.TestSucceedNext(productId)
// makes that product's data available and its next purchase succeed; a restore then finds the products so bought.
using System.Collections.Generic;
using UnityEngine;

namespace Hive.InAppPurchases
{
    public enum InAppProductType
    {
        Consumable
    }

    public enum InAppProductState
    {
        Loaded,
        NotAvailable
    }

    public class InAppProduct
    {
        public readonly string Identifier;
        public InAppProductState State;
        public string FormattedPrice;

        public InAppProduct(string identifier, InAppProductType type)
        {
            Identifier = identifier;
        }
    }

    public class InAppEventArgs
    {
        public bool Succeeded;
        public string Receipt;
        public string Signature;
        public InAppProduct[] Products = new InAppProduct[0];
        public string Error;

        public override string ToString()
        {
            return string.Format("Succeeded: {0}, Products: {1}, Error: {2}", Succeeded, Products.Length, Error);
        }
    }

    public delegate void InAppEventHandler(object sender, InAppEventArgs args);

    public static class InAppPurchases
    {
        public static readonly List<InAppProduct> Products = new List<InAppProduct>();
        private static readonly HashSet<string> _testPaid = new HashSet<string>();
        private static List<InAppProduct> _bought = new List<InAppProduct>();

        public static void TestSucceedNext(string productId)
        {
            _testPaid.Add(productId);
            foreach (var product in Products)
            {
                if (product.Identifier == productId) Load(product);
            }
        }

        public static void Start()
        {
            Debug.LogFormat("InAppPurchases: started with {0} products", Products.Count);
            RequestProductsData(Products.ToArray(), null);
        }

        public static void RequestProductsData(InAppProduct[] products, InAppEventHandler handler)
        {
            var loaded = new List<InAppProduct>();
            foreach (var product in products)
            {
                if (Load(product)) loaded.Add(product);
            }
            var args = new InAppEventArgs { Succeeded = loaded.Count > 0, Products = loaded.ToArray() };
            if (loaded.Count < products.Length) args.Error = "Product data not available";
            if (handler != null) handler(null, args);
        }

        public static void PurchaseProduct(InAppProduct product, InAppEventHandler handler)
        {
            var args = new InAppEventArgs { Succeeded = _testPaid.Remove(product.Identifier), Products = new[] { product } };
            if (args.Succeeded) _bought.Add(product);
            else args.Error = "Purchase failed: not paid";
            Debug.LogFormat("InAppPurchases: purchase {0}: {1}", product.Identifier, args);
            if (handler != null) handler(null, args);
        }

        public static void RestorePurchases(InAppEventHandler handler)
        {
            Debug.LogFormat("InAppPurchases: restore found {0} products", _bought.Count);
            if (handler != null) handler(null, new InAppEventArgs { Succeeded = true, Products = _bought.ToArray() });
        }

        private static bool Load(InAppProduct product)
        {
            bool available = _testPaid.Contains(product.Identifier);
            product.State = available ? InAppProductState.Loaded : InAppProductState.NotAvailable;
            product.FormattedPrice = available ? "TEST" : null;
            return available;
        }
    }
}
