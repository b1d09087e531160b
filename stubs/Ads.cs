// Stand-ins for the two ad services (not the services): each call prints what would be shown.
// Both are kept across scene loads; a second copy in a reloaded scene removes itself.
using UnityEngine;

public class adsController : MonoBehaviour
{
    public static adsController instance;

    void Awake()
    {
        if (instance) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void showInterstitial() => print("Ads: interstitial would be shown.");
    public void showHideBanner(bool show) => print("Ads: banner would be " + (show ? "shown." : "hidden."));
    public void showRewardedVideo() => print("Ads: rewarded video would be shown.");
}

public class customAds : MonoBehaviour
{
    public static customAds instance;

    void Awake()
    {
        if (instance) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void showCustomIconAds(bool show) => print("Custom ads: icon ads would be " + (show ? "shown." : "hidden."));
    public void showCustomInterstitials(bool show) => print("Custom ads: interstitials would be " + (show ? "shown." : "hidden."));
}
