/*
 * Shows its product's price on a child label every frame and starts that product's purchase when
 * clicked.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class ShopItem : MonoBehaviour
{
    ShopManager shopManager;
    public string id;

    UILabel priceLabel;
    UIButton button;

    void Start()
    {
        shopManager = FindObjectOfType<ShopManager>();
        priceLabel = transform.FindChild("PriceText").GetComponent<UILabel>();
    }

    void OnClick()
    {
        shopManager.Purchase(id);
    }

    void Update()
    {
        // An ellipsis is shown until the product id appears in the shop's table.
        if(shopManager.Products.ContainsKey(id)==false)
        {
            priceLabel.text = "...";
            return;
        }

        ProductData product = shopManager.Products[id];

        // The label is written only when the text differs, not every frame.
        if(priceLabel.text != product.Cost)
        {
            priceLabel.text = product.Cost;
        }
    }
}
