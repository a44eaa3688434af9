// Stand-ins for the outside code that the scripts call and that can't run here: the ad services
// (AdMob, Chartboost, AdColony, the popup ads), the in-app store and 2D Toolkit's camera. They are
// not those services: each call prints what it did, and the store answers unpaid.
using UnityEngine;

public static class TPAdmobManager
{
    public static void Init()
    {
        Debug.Log("AdMob: started");
    }

    public static void RequestInterstitial(bool show)
    {
        Debug.Log("AdMob: interstitial requested");
    }

    public static void ShowTopBanner(bool show)
    {
        Debug.Log("AdMob: top banner shown");
    }

    public static void HideBanner()
    {
        Debug.Log("AdMob: banner hidden");
    }
}

public static class TPChartboostManager
{
    private static bool cachedMoreApps;

    public static void Init()
    {
        Debug.Log("Chartboost: started");
    }

    public static void CacheInterstitial(bool show)
    {
        Debug.Log("Chartboost: interstitial cached");
    }

    public static bool HasCachedMoreApps()
    {
        return cachedMoreApps;
    }

    public static void CacheMoreApps()
    {
        cachedMoreApps = true;
        Debug.Log("Chartboost: more apps cached");
    }
}

public static class TPAdcolonyManager
{
    public static void Init()
    {
        Debug.Log("AdColony: started");
    }
}

public static class PopupAdManager
{
    public static void ShowPopupAd()
    {
        Debug.Log("Popup ad shown");
    }
}

/// <summary>
/// The in-app store. Nothing is paid: a purchase or a restore raises no event, unless a test
/// puts the product id in paid.
/// </summary>
public static class TPIAPManager
{
    public static string unlockAllBikesStr = "unlock_all_bikes";
    public static readonly HashSet<string> paid = new HashSet<string>();

    public static event Action<string> iapPurchaseNonconsumableSuccessEvent;
    public static event Action<string> iapPurchaseRestoreEvent;

    public static void Init()
    {
        Debug.Log("Store: started");
    }

    public static void ClearAllEvents()
    {
        iapPurchaseNonconsumableSuccessEvent = null;
        iapPurchaseRestoreEvent = null;
    }

    public static void PurchaseNonconsumableProduct(string id)
    {
        Debug.Log("Store: purchase of " + id + (paid.Contains(id) ? " paid" : " not paid"));
        if (paid.Contains(id))
        {
            iapPurchaseNonconsumableSuccessEvent?.Invoke(id);
        }
    }

    public static void RestoreCompletedTransactions()
    {
        Debug.Log("Store: restore asked, " + paid.Count + " paid");
        foreach (var id in paid)
        {
            iapPurchaseRestoreEvent?.Invoke(id);
        }
    }
}

public class tk2dCamera : Component
{
    public float ZoomFactor;
}
