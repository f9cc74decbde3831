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

        string[] t = StoreData.ToString().Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

        ProductIds = new string[t.Length];

        int i = 0;

        foreach (string a in t)
        {
            string[] s = a.Split(',');

            ProductData d = new ProductData();
            d.ProductName = s[0];
            d.ProductId = s[1];
            d.Cost = "N/A";
            d.NumCoins = int.Parse(s[2]);

            Products[d.ProductId] = d;

            ProductIds[i++] = d.ProductId;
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
