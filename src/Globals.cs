/*
 * Holds static game state shared across scenes, such as level progress, stars, money, owned cars
 * and ad flags. Also offers helpers that open store pages through Application.OpenURL.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
    // score and level variables
    public static int[] stars;
    public static int selectedLevel;
    public static int bestScore;

    // prefs stuff
    public static bool hasRemoveAds;

    // IAP items
    public static int totalMoney;


    /// <summary>
    /// Stays false until the first main-menu Start, which lets AdManager skip the interstitial
    /// request on that first visit.
    /// </summary>
    public static bool didOpenMainMenu;
    public static bool isAdmobCached;

    // Autos
    public static bool hasCar2;
    public static bool hasCar3;

    /// <summary>
    /// This is the only field here given an explicit starting value.
    /// </summary>
    public static bool shouldDisplayAd = true;


    public static void goToSniperPage()
    {
        Application.OpenURL("market://details?id=com.examplestudio.sniper");
    }

    public static void goToNinjaPage()
    {
        Application.OpenURL("market://details?id=com.examplestudio.ninjarunner");
    }

    public static void openMoreAppsPage()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
}
