/*
 * Connects the shop to Google Play billing through the Prime31 plugin. Init subscribes to the
 * billing manager's events, starts billing and queries inventory for the shop's product ids.
 * Inventory results fill in prices and replay owned purchases; those and new successful purchases
 * both go through Unlock, which saves a flag under the product id and credits coins. Coin products
 * are then consumed so they can be bought again.
 */
using System.Text.RegularExpressions;
using UnityEngine.Analytics;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class StoreEventListener : MonoBehaviour
{
    ShopManager shopManager;

    public bool Leave = true;


    static readonly Regex rxNonDigits = new Regex(@"[^\d]+");
    string CleanStringOfNonDigits_V1(string s)
    {
        return string.IsNullOrEmpty(s) ? s : rxNonDigits.Replace(s, string.Empty);
    }

    /// <summary>
    /// Saves 1 under the product id in PlayerPrefs, the same kind of flag PurchasedBossLevel reads.
    /// An id missing from Products throws KeyNotFoundException after the flag is already saved.
    /// </summary>
    public void Unlock(string id)
    {
        Analytics.CustomEvent(id, null);
        Debug.Log("Unlock::" + id);

        PlayerPrefs.SetInt(id, 1);
        ProductData d = shopManager.Products[id];

        // Only coin packs, those with NumCoins above zero, are credited and consumed; other
        // products stay owned.
        if (d.NumCoins > 0)
        {
            Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(d.NumCoins);

            Consume(id);
        }
    }

    public void Restore()
    {
    }

    public void Purchase(string id)
    {
        GoogleIAB.purchaseProduct(id);
    }

    public void Consume(string id)
    {
        GoogleIAB.consumeProduct(id);
    }

    public void Init()
    {
        // Looked up here because ShopManager calls Init right after adding this component, before
        // this component's Start could run.
        shopManager = FindObjectOfType<ShopManager>();
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        var key = @"YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(key);

        // The result arrives later through queryInventorySucceededEvent or
        // queryInventoryFailedEvent.
        GoogleIAB.queryInventory(shopManager.ProductIds);
    }


    void OnDisablex()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;

        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }



    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }


    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }


    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        foreach (GoogleSkuInfo sku in skus)
        {
            // A returned sku whose id is not in Products throws KeyNotFoundException, and the
            // remaining skus and purchases are skipped.
            shopManager.Products[sku.productId].Cost = sku.price;
        }

        // Every purchase the inventory lists goes through Unlock again, so an unconsumed coin pack
        // is credited and consumed at this point.
        foreach (GooglePurchase purchase in purchases)
        {
            Unlock(purchase.productId);
        }
    }


    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }


    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }


    /// <summary>
    /// A completed purchase takes the same Unlock path as one reported by inventory.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Unlock(purchase.productId);
    }


    void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
    }


    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }


    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

}
