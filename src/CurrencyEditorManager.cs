using UnityEngine;

/// <summary>
/// The player's coins, kept in PlayerPrefs "Coins", as the editor spends and refunds them.
/// </summary>
public class CurrencyEditorManager : Singleton<CurrencyEditorManager>
{
    /// <summary>
    /// Set while a saved map is placed again, so its items are neither charged nor sounded.
    /// </summary>
    [System.NonSerialized]
    public bool LockWallet;

    public int CoinsAvailable
    {
        get
        {
            return PlayerPrefs.GetInt("Coins");
        }
    }

    void Start()
    {
        Singleton<UIEditorManager>.Instance.RefreshAvailableCoins();
    }

    /// <summary>
    /// A negative amount spends, a positive one refunds or earns.
    /// </summary>
    public void AddRemoveCoins(int amount)
    {
        if (LockWallet)
        {
            return;
        }

        PlayerPrefs.SetInt("Coins", CoinsAvailable + amount);
        Singleton<UIEditorManager>.Instance.RefreshAvailableCoins();
    }

    public bool AreThereEnoughCoinsFor(int amount)
    {
        return CoinsAvailable >= amount;
    }

    /// <summary>
    /// Level 1 of each ability is free; every level above it cost one bar.
    /// </summary>
    public int GetCoinsUsedForBossAbilities()
    {
        MapSerialisation.BossProperties abilities = Singleton<MapEditorManager>.Instance.BossAbilities;
        int bars = Mathf.Max(0, abilities.stamina - 1) + Mathf.Max(0, abilities.observation - 1) + Mathf.Max(0, abilities.noise - 1);

        return bars * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
    }
}
