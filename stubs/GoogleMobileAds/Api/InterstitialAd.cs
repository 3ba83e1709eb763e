// Stand-in of the Mobile Ads plug-in's interstitial ad. There is no ad network: loading always
// succeeds at once, and showing only writes to the log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: interstitial loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The game shows it only when loaded; once shown it is used up.
        public void Show()
        {
            loaded = false;
            Debug.Log("Ads: interstitial shown");
        }
    }
}
