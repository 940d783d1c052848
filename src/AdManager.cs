/*
 * Keeps a single ad object alive across scenes. It starts the ad SDK, requests banner,
 * interstitial and rewarded ads, and reacts to the SDK's string events. GameManager shows ads
 * through ShowVideoAd and ShowPreloadedInterAd. When either kind of ad closes, the event handler
 * requests a replacement and loads the "Game" or "Title" scene, which is how a continue or a
 * return actually moves on. The three flags record whether each kind of ad has loaded.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so every instance shares it and it survives scene loads; the first
    /// instance sets it and any later copy destroys itself.
    /// </summary>
    private static bool _created = false;
    private bool _isBanner;
    private bool _isInter;
    private bool _isVideo;

    private void Awake()
    {
        if (!_created)
        {
            DontDestroyOnLoad(this.gameObject);
            _created = true;
            Debug.Log("Awake: "+ this.gameObject);
            AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
            // Registers this GameObject's name as the listener target for SDK events.
            AppLovin.SetUnityAdListener(gameObject.name);
            AppLovin.InitializeSdk();
        }
        else
        {
            Destroy(this.gameObject);
        }
        Debug.Log("AWAKE?");
    }

    // Start is called before the first frame update
    void Start()
    {
        // The flags start false, so the first Start requests all three ad kinds; they only become
        // true through SDK events.
        if (!_isBanner)
        {
            ShowBannerAd();
        }

        if (!_isInter)
        {
            AppLovin.PreloadInterstitial(null);
        }

        if (!_isVideo)
        {
            AppLovin.LoadRewardedInterstitial(null);
        }
    }

    public void ShowPreloadedInterAd()
    {
        if(AppLovin.HasPreloadedInterstitial(null))
        {
            AppLovin.ShowInterstitial();
        }
    }

    public void ShowBannerAd()
    {
        AppLovin.ShowAd(-10000, -50000);
    }

    /// <summary>
    /// The banner, interstitial and rewarded blocks are three separate if-chains, so one event
    /// string is tested against each group independently.
    /// </summary>
    public void onAppLovinEventReceived(string ev)
    {
        // Banner events //
        if (ev.Contains("LOADEDBANNER"))
        {
            _isBanner = true;
        }
        else if (ev.Contains("LOADBANNERFAILED"))
        {
            _isBanner = false;
        }

        // Interstitial events //
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An interstitial was successfully displayed on the screen 
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // Reload interstitial at this point in time
            AppLovin.PreloadInterstitial(null);

            // An interstitial ad was successfully closed
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            _isInter = true;
        }
        else if (ev.Equals("LOADINTERFAILED"))
        {
            _isInter = false;
        }

        // Rewarded Interstitial events //
        if (ev.Contains("REWARDAPPROVED"))
        {
            // a rewarded interstitial video is available to display.
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            _isVideo = true;
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            _isVideo = false;
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial(null);

            // a rewarded interstitial ad was successfully closed
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        }
    }

    public void ShowVideoAd()
    {
        if (AppLovin.IsIncentInterstitialReady(null))
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }
}
