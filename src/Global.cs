/*
 * Holds game state and PlayerPrefs key names as static fields, which keep their values across
 * scene loads. Scenes use them to pass one-shot flags, such as mapFirst and justRated, from one
 * scene's code to the next.
 */
using UnityEngine;

public static class Global  {

    public static int currentLevelIndex = 0;

    public static bool gameOver = false;

    /// <summary>
    /// PlayerPrefsName holds the key strings for stored settings, item ownership and unlock times,
    /// score and flags.
    /// </summary>
    public static int maxLookSensitive = 10;

    public static bool survival = false;

    /// <summary>
    /// Ten minutes. ResultWindow offers an item's video again only when its stored unlock time is
    /// older than this.
    /// </summary>
    public static System.TimeSpan lockTime = new System.TimeSpan(0, 10, 0);

    /// <summary>
    /// Both flags are read and cleared by MenuController.Start, which then opens the stages pane or
    /// the game modes pane directly.
    /// </summary>
    public static bool mapFirst = false;
    public static bool gameModeFirst = false;

    public static bool pause = false;

    public static bool adAvailable = false;

    public static bool loaderDone = false;

    public static int gameCount = 0;

    public static bool justRated = false;

    public static class PlayerPrefsName
    {
        public static string lookSensitive = "lookSensitive";
        public static string musicVolume = "musicVolume";
        public static string soundVolume = "soundVolume";

        public static string gun = "gun";
        public static string gunTime = "gunTime";

        public static string grenade = "grenade";
        public static string grenadeTime = "grenadeTime";

        public static string health = "health";
        public static string healthTime = "healthTime";

        public static string armor = "armor";
        public static string armorTime = "armorTime";

        public static string buyAll = "buyAll";

        public static string level = "level";
        public static string score = "score";

        public static string rated = "rated";

        public static string noAds = "noAds";

        public static string tutorial = "tutorial";

    }
}
