using UnityEngine;

/// <summary>
/// Key names and access for the player's saved data, all on PlayerPrefs.
/// </summary>
public class LocalDataSave
{
    public const string Money = "Money";
    public const string MoneyLevel = "MoneyLevel";
    public const string AngerLevel = "AngerLevel";
    public const string OffLineLevel = "OffLineLevel";
    public const string ReviveItemCount = "ReviveItemCount";
    public const string ReceiveFuliCount = "ReceiveFuliCount";
    public const string ReceiveMoneyCount = "ReceiveMoneyCount";
    public const string PlayerCarId = "PlayerCarId";
    public const string LastReceiveTime = "LastReceiveTime";
    public const string HistoryMaxScore = "HistoryMaxScore";
    public const string OfflineMoney = "OfflineMoney";
    /// <summary>
    /// The key differs from the constant's name; changing it loses every saved purchase.
    /// </summary>
    public const string BuyCarIds = "BugCarIds";//saved data keeps this key
    public const string Uid = "Uid";

    public static int GetIntData(string key)
    {
        // A key never saved reads as 0.
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// Empty when the key was never saved.
    /// </summary>
    public static string GetStringData(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SaveData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void ClearAllData()
    {
        // Deletes every PlayerPrefs key, Uid too, so the next HttpClient.Awake makes a new uid.
        PlayerPrefs.DeleteAll();
    }
}
