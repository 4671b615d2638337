/*
 * Keeps a banner, an interstitial and a rewarded video loaded through the Google Mobile Ads plugin
 * by polling on a timer and tracking load state in flags. Update checks the three loaded flags
 * every requestFrequency seconds and issues a new request for each type still unloaded, counting
 * attempts in on-screen status texts. The SDK callbacks close the loop: a load event sets that
 * type's flag so polling stops, and a close or leave event clears it and zeroes the counter so the
 * next tick fetches a fresh ad. A rewarded completion either grants a continue on an active
 * ContinueScreen or adds coins.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;


public class AdsManager : MonoBehaviour {

    // ADS
    private BannerView bannerView;
    private InterstitialAd interstitial;
    /// <summary>
    /// Shared rewarded video instance, fetched once in Start; unlike the banner and interstitial it
    /// is never recreated, only reloaded.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;

    // ADS TEXT
    public Text bannerStatus;
    public Text interstitialStatus;
    public Text rewardedStatus;

    // REQUEST COUNTERS
    private int bannerRequestCount;
    /// <summary>
    /// Attempts since the last close; the close and leave handlers reset these to 0, so the status
    /// text counts requests for the current ad only.
    /// </summary>
    private int interstitialRequestCount;
    private int rewardedRequestCount;

    // REQUEST FREQUENCY
    public float requestFrequency;
    /// <summary>
    /// Seconds accumulated since the last polling tick; Update compares it against
    /// requestFrequency.
    /// </summary>
    private float timer;

    // UI ELEMENTS
    public Text coinText;

    // ADS LOAD CHECKER BOOLS
    public bool bannerLoaded;
    /// <summary>
    /// Set by each type's load handler and cleared by its close or leave handlers; while true,
    /// Update skips requesting that type. A failed load leaves the flag false, so the next tick
    /// retries.
    /// </summary>
    public bool interstitialLoaded;
    public bool rewardedLoaded;
    /// <summary>
    /// Set when a reward arrives while a ContinueScreen is active, so the close handler does not
    /// treat the close as a refusal; cleared on every close or leave.
    /// </summary>
    private bool continueAwarded;

    // Use this for initialization
    void Start () {
        string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

        MobileAds.SetiOSAppPauseOnBackground(true);
        // Start runs before the first Update, so the SDK is initialized before the first polling
        // tick sends any load request.
        MobileAds.Initialize(appId);

        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		

    }

    // Update is called once per frame
    void Update () {
        // Request ads for a time
        timer += Time.deltaTime;

        // Polling tick: with requestFrequency 5, each unloaded type is requested roughly every 5
        // seconds until its load callback fires; with 0 or less, every frame passes this check.
        if(timer >= requestFrequency)
        {
            if (!bannerLoaded)
            {
                // When ads are removed no banner is requested, but the counter still advances and
                // the flag stays false, so this branch runs on every tick.
                if(PlayerPrefsManager.GetAds() != "REMOVED")
                {
                    RequestBanner();
                }
                
                bannerRequestCount++;
                bannerStatus.text = "banner requested " + bannerRequestCount + "times";
            }

            if (!interstitialLoaded)
            {
                if (PlayerPrefsManager.GetAds() != "REMOVED")
                {
                    RequestInterstitial();
                }
                
                interstitialRequestCount++;
                interstitialStatus.text = "interstitial requested " + interstitialRequestCount + "times";
            }

            if (!rewardedLoaded)
            {
                // The rewarded video is requested regardless of the ads-removed setting.
                RequestRewardBasedVideo();

                rewardedRequestCount++;
                rewardedStatus.text = "rewarded requested " + rewardedRequestCount + "times";
            }
            // Reset to zero rather than reduced by requestFrequency, so any overshoot past the
            // interval is dropped.
            timer = 0;
        }

        
    }



    //ADS SECTION
    // Returns an ad request.
    private AdRequest CreateAdRequest()
    {
        // A plain request with no targeting settings; every load in this class uses it.
        return new AdRequest.Builder()
                .Build();
    }

    // BANNER
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Each request builds a new BannerView; destroying the previous one first keeps a single
        // banner alive, and the new instance needs its handlers attached again below.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }

    //INTERSTITIAL
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Clean up interstitial before using it
        if (interstitial != null)
        {
            // Same pattern as the banner: a new interstitial object is made per request and the
            // old one is destroyed first.
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    //REWARDED VIDEO
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // The singleton keeps the handlers registered in Start, so only a load is needed here.
        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }

    // SHOW ADS
    public void ShowInterstitial()
    {
        // If nothing has loaded yet, only a log line is printed; the polling in Update is what
        // eventually loads an ad.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    // BANNER EVENTS
    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");

        bannerStatus.text = "bannerLoaded after " + bannerRequestCount + "requests";
        // Stops Update from requesting another banner while this one is displayed.
        bannerLoaded = true;
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // The flag stays false after a failure, so Update retries on its next tick.
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
       
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");

        // Clearing the flag makes the next tick request a new banner, which destroys and replaces
        // this one.
        bannerLoaded = false;
        bannerRequestCount = 0;
       
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");

        bannerLoaded = false;
        bannerRequestCount = 0;

    }
    #endregion

    // INTERSTITIAL EVENTS
    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");

        interstitialLoaded = true;

        interstitialStatus.text = "interstitialLoaded after " + interstitialRequestCount + "requests";
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");

        // A shown interstitial is not shown again; clearing the flag lets Update load the next
        // one.
        interstitialLoaded = false;
        interstitialRequestCount = 0;
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");

        interstitialLoaded = false;
        interstitialRequestCount = 0;
    }
    #endregion

    // VIDEO EVENTS
    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");

        rewardedLoaded = true;

        rewardedStatus.text = "rewardedLoaded after " + rewardedRequestCount + "requests";
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");

        // The ContinueScreen is looked up at call time, here and in the reward handler, rather
        // than cached.
        ContinueScreen continueScreen = FindObjectOfType<ContinueScreen>();
        // A close while the continue screen is active, with no reward recorded in continueAwarded,
        // counts as the player declining. Example: the video is skipped early, no reward event
        // sets the flag, so NoThanksPressed runs.
        if(continueScreen != null && continueScreen.gameObject.activeInHierarchy && !continueAwarded)
        {
            continueScreen.NoThanksPressed();
        }

        // Cleared after every close so the next rewarded ad starts without a leftover award.
        continueAwarded = false;
        rewardedLoaded = false;
        rewardedRequestCount = 0;

        
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        ContinueScreen continueScreen = FindObjectOfType<ContinueScreen>();
        // With the continue screen showing, the reward grants the continue and the close handler
        // resets the flags later; otherwise the reward is 25 coins and the flags are reset here so
        // Update can load the next video.
        if(continueScreen != null && continueScreen.gameObject.activeInHierarchy)
        {
            continueScreen.AdWatched();
            continueAwarded = true;
        }
        else
        {
            PlayerPrefsManager.AddMoney(25);
            // The label is refreshed from the stored total after adding, so 100 stored coins show
            // as 125.
            coinText.text = PlayerPrefsManager.GetMoney().ToString();

            rewardedLoaded = false;
            rewardedRequestCount = 0;
        }

        
        
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        // Leaving the app resets the same state as a close but never calls NoThanksPressed.
        continueAwarded = false;
        rewardedLoaded = false;
        rewardedRequestCount = 0;
    }
    #endregion


}
