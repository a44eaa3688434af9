/*
 * Picks ad calls on each scene start. The main menu gets a popup ad, a top banner and a cached
 * more-apps page if none exists. Any other scene requests and caches interstitials and hides the
 * banner.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private void Start()
    {
        if (Application.loadedLevelName == "mainmenu")
        {
            // The first main-menu visit only sets the shared flag, so interstitials are requested
            // only on later returns.
            if (Globals.didOpenMainMenu)
            {
                TPAdmobManager.RequestInterstitial(false);
            }
            else
            {
                Globals.didOpenMainMenu = true;
            }

            PopupAdManager.ShowPopupAd();

            if (!TPChartboostManager.HasCachedMoreApps())
            {
                TPChartboostManager.CacheMoreApps();
            }

            TPAdmobManager.ShowTopBanner(true);
        }
        else
        {
            TPAdmobManager.RequestInterstitial(false);
            TPChartboostManager.CacheInterstitial(false);
            TPAdmobManager.HideBanner();
        }
    }
}
