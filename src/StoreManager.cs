using UnityEngine;

/// <summary>
/// Keeps the coin total in PlayerPrefs.
/// </summary>
public static class StoreManager
{
    /// <summary>
    /// Adds amount to the coin total, or takes it off when add is false.
    /// </summary>
    public static void AddCoins(int amount, bool add)
    {
        PlayerPrefs.SetInt(GameEnums.coins, PlayerPrefs.GetInt(GameEnums.coins, 0) + (add ? amount : -amount));
    }
}
