/*
 * Once a second, starting after one second, disables this button when the purchased boss level
 * reaches its level value.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public int level;

    void Start()
    {
        InvokeRepeating("UpdateInvoked", 1, 1);
    }
    void UpdateInvoked()
    {
        bool e = false;
        int x = ShopManager.PurchasedBossLevel();

        if (x >= level)
        {
            e = true;
        }
        GetComponent<UIButton>().isEnabled = !e;

    }
}
