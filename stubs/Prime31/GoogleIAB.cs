// Stand-in for Prime31's Google Play billing plug-in. It answers unpaid: init and queryInventory
// raise their events with no purchases, purchaseProduct raises purchaseFailedEvent, and
// consumeProduct says truthfully whether there was a purchase to consume. Only a test's own call
// (UnityStandIn.Billing.Grant) makes a product bought, and then the success events run.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;

        public override string ToString() => "<GooglePurchase> productId: " + productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string price;
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();
        internal static void InventoryQueried(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
        internal static void PurchaseSucceeded(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);
        internal static void PurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
        internal static void ConsumeSucceeded(GooglePurchase p) => consumePurchaseSucceededEvent?.Invoke(p);
        internal static void ConsumeFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);

        internal static void Clear()
        {
            billingSupportedEvent = null;
            billingNotSupportedEvent = null;
            queryInventorySucceededEvent = null;
            queryInventoryFailedEvent = null;
            purchaseCompleteAwaitingVerificationEvent = null;
            purchaseSucceededEvent = null;
            purchaseFailedEvent = null;
            consumePurchaseSucceededEvent = null;
            consumePurchaseFailedEvent = null;
        }
    }

    public static class GoogleIAB
    {
        /// <summary>
        /// The public key is ignored and billingSupportedEvent is raised at once inside this call,
        /// whereas Prime31's plug-in first connects to Google Play and answers later through its
        /// events, sometimes with billingNotSupportedEvent, which this stub never raises.
        /// </summary>
        public static void init(string publicKey) => GoogleIABManager.BillingSupported();

        public static void queryInventory(string[] skus)
        {
            List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
            foreach (string id in skus)
                if (Billing.Prices.TryGetValue(id, out string price)) found.Add(new GoogleSkuInfo { productId = id, price = price });
            // The purchase list is always empty, even for products held in Billing.Owned, whereas
            // the plug-in's inventory reports the purchases the user already owns.
            GoogleIABManager.InventoryQueried(new List<GooglePurchase>(), found);
        }

        public static void purchaseProduct(string sku)
        {
            if (Billing.Granted.Remove(sku))
            {
                Billing.Owned.Add(sku);
                GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku });
            }
            else
            {
                GoogleIABManager.PurchaseFailed("Purchase of " + sku + " was not completed", 1);
            }
        }

        public static void consumeProduct(string sku)
        {
            if (Billing.Owned.Remove(sku)) GoogleIABManager.ConsumeSucceeded(new GooglePurchase { productId = sku });
            else GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is System.Collections.IEnumerable list)
                foreach (object o in list) Engine.Print(o.ToString());
            else
                Engine.Print(obj?.ToString());
        }
    }
}

namespace UnityStandIn
{
    /// <summary>The store's side: nothing is paid for unless a test grants it.</summary>
    public static class Billing
    {
        internal static readonly HashSet<string> Granted = new HashSet<string>();
        internal static readonly HashSet<string> Owned = new HashSet<string>();
        internal static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        internal static void Reset()
        {
            Granted.Clear();
            Owned.Clear();
            Prices.Clear();
            Prime31.GoogleIABManager.Clear();
        }

        /// <summary>For tests: the next purchase of this product goes through.</summary>
        public static void Grant(string productId) => Granted.Add(productId);

        /// <summary>For tests: the store lists this product at this price.</summary>
        public static void List(string productId, string price) => Prices[productId] = price;
    }
}
