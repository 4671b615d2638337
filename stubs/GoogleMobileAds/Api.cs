// Stand-in for the Google Mobile Ads plug-in: no ad network is reached. A load request is answered
// with OnAdLoaded on a later engine frame, and each ad shown writes one line to the output. Only the
// members that AdsManager calls. Not Google's code.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    /// <summary>What every ad format does alike: load on a later frame, and its events.</summary>
    public abstract class Ad
    {
        protected bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            Engine.nextFrame.Add(() =>
            {
                if (destroyed) return;
                loaded = true;
                Loaded();
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Loaded() { }

        public bool IsLoaded() { return loaded; }

        public void Destroy() { destroyed = true; }

        protected void Open(string what)
        {
            Engine.Write("ad: " + what + " shown");
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        protected void Close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        protected override void Loaded() { Engine.Write("ad: banner shown"); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void Show()
        {
            Open("interstitial");
            Close();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        private static RewardBasedVideoAd instance;
        private int launch;

        // One for each launch of the program, as the plug-in keeps one for each app process.
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null || instance.launch != Engine.launches) instance = new RewardBasedVideoAd { launch = Engine.launches };
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { LoadAd(request); }

        /// <summary>Plays the video to its end.</summary>
        public void Show()
        {
            Open("rewarded video");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            Close();
        }
    }
}
