/// <summary>
/// The PlayerPrefs keys of the player's progress.
/// </summary>
public static class GameEnums
{
    public const string challangesCompleted = "challangesCompleted";
    public const string coins = "coins";
}
