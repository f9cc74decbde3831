/*
 * Shows and hides this popup's game object; an open flag makes repeated Open or Close calls do
 * nothing.
 */
using UnityEngine;
using Prime31;

public class ShopPopup : MonoBehaviour
{
    [SerializeField]
    private UIButton CoinsPack01Button;
    [SerializeField]
    private UIButton CoinsPack02Button;
    [SerializeField]
    private UIButton CoinsPack03Button;

    private bool isOpen;

    void Awake()
    {
        // Set true first so that Close actually runs and the popup starts hidden.
        isOpen = true;
        Close();
    }

    public void Open()
    {
        if (isOpen)
            return;

        isOpen = true;

        gameObject.SetActive(true);
    }

    public void Close()
    {
        if (!isOpen)
            return;

        isOpen = false;

        gameObject.SetActive(false);
    }

}
