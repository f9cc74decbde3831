/*
 * Loads a product catalogue from a text asset into a table keyed by product id, adds a store
 * listener component, and passes purchase requests to it. Start must build Products and ProductIds
 * before the listener's Init runs, because Init queries those ids.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

#region Data structs

public class ProductData
{
    public string ProductName;
    public string ProductId;

    public string Cost;
    public int NumCoins;
}

#endregion

public class ShopManager : MonoBehaviour
{
    public TextAsset StoreData;

    public Dictionary<string, ProductData> Products;
    public string[] ProductIds;

    StoreEventListener storeEventListener;

    public void Start()
    {
        Products = new Dictionary<string, ProductData>();

        storeEventListener = gameObject.AddComponent<StoreEventListener>();

        // Each line is read as name,id,coinCount. Splitting on the newline characters with
        // RemoveEmptyEntries drops blank lines and the empty pieces left by CRLF line endings.
        string[] lines = StoreData.ToString().Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

        ProductIds = new string[lines.Length];

        int i = 0;

        foreach (string line in lines)
        {
            string[] fields = line.Split(',');

            ProductData product = new ProductData();
            product.ProductName = fields[0];
            product.ProductId = fields[1];
            // Stays "N/A" until a successful inventory query writes the store's price string.
            product.Cost = "N/A";
            product.NumCoins = int.Parse(fields[2]);

            // A duplicate id overwrites the earlier table entry, while ProductIds keeps both.
            Products[product.ProductId] = product;

            ProductIds[i++] = product.ProductId;
        }
        storeEventListener.Init();
    }

    public void RestorePurchases()
    {
        storeEventListener.Restore();
    }

    public void Purchase(string id)
    {
        storeEventListener.Purchase(id);
    }

    public void WatchAd()
    {
        FindObjectOfType<AdManager>().ShowAd();
    }

    /// <summary>
    /// Checks the three level flags from highest to lowest, so the highest unlocked level wins;
    /// flags never set read as 0, so the result is 0.
    /// </summary>
    public static int PurchasedBossLevel()
    {
        if (PlayerPrefs.GetInt("com.mitatra.blink.level3") == 1)
            return 3;

        if (PlayerPrefs.GetInt("com.mitatra.blink.level2") == 1)
            return 2;

        if (PlayerPrefs.GetInt("com.mitatra.blink.level1") == 1)
            return 1;


        return 0;
    }
}
