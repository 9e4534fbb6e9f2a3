/// <summary>
/// The game's progress and choices, kept for the whole run. PlayPrefNames are the PlayerPrefs keys
/// that the saved part is stored under.
/// </summary>
public static class GameContants
{
    public enum PlayPrefNames { UNLOCK_LEVEL, UNLOCK_VEHICLE, COINS_IN_HAND }

    public static bool isPrefInitialized;
    public static int UnlockedLevel;
    public static int currentLevel;
    public static int currentVehicle;
    public static int currentScene;
    public static int coinsInHand;
    public static int vehicleControls;

    // Vehicle 0 is the free one.
    public static bool[] UnlockedVehiclesStatus = { true, false, false, false };
    public static string[] vehiclePrices = { "0", "5,000", "12,500", "20,000" };
}
