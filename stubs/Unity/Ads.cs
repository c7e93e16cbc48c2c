// Stand-ins for the ad SDKs: no ad or offerwall is shown, and a video is reported watched at once.
using System;
using UnityEngine;

namespace itg
{
    public static class BC21ADLib
    {
        public enum Domain { _7DAY }

        public enum Orientation { portrait }

        public static void Init(Domain domain, Orientation orientation, Vector2 size, bool banner, bool exitAd, SystemLanguage language) =>
            Debug.Log("BC21ADLib.Init " + domain + " " + language);

        public static void ReqADEnd()
        {
            Debug.Log("BC21ADLib.ReqADEnd: no exit ad");
            Application.Quit();
        }
    }
}

namespace BecomeAdPlugin
{
    public class BecomeAdPlugin
    {
        public const string DOMAIN_7DAY = "7DAY";

        const string AD_FREE_KEY = "BecomeAdPlugin.adFree";

        public void initAd(string domain, SystemLanguage language) => Debug.Log("BecomeAdPlugin.initAd " + domain);

        public bool isUseBecomeAd() => PlayerPrefs.GetInt(AD_FREE_KEY) == 0;

        public void setAdFree() => PlayerPrefs.SetInt(AD_FREE_KEY, 1);
    }
}

namespace BecomeAds
{
    public class BecomeOfferwallAds
    {
        public static BecomeOfferwallAds Instance { get; } = new BecomeOfferwallAds();

        public static event Action<int> Event_OfferwallSuccess;

        public void ShowOfferwallTapjoy() => Debug.Log("Offerwall (Tapjoy): nothing shown");

        public static void FinishOffer(int points) => Event_OfferwallSuccess?.Invoke(points);
    }
}

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public static class Adpopcorn
        {
            public static void openOfferwall() => Debug.Log("Offerwall (Adpopcorn): nothing shown");
        }
    }
}

public class Day7GlobalVideoAdManager : MonoBehaviour
{
    public event Action Day7VideoAdFinished;

    public void ShowVideoAd()
    {
        Debug.Log("Video ad: none played, reported watched");
        Day7VideoAdFinished?.Invoke();
    }
}

public class Day7GlobalAdManager : MonoBehaviour
{
    public void SetGlobalAdFree() => Debug.Log("Day7GlobalAdManager: ad free");
}
