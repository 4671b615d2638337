/*
 * Checks the rewarded continue offer and the ad flow by driving the game with GameTest's command
 * strings and reading UI text, component state and the Output buffer, which each Output() call
 * empties. ContinueTests covers when the continue screen appears, how the offer ends and what
 * watching the ad restores. AdsTests covers banner, interstitial and rewarded loading, the
 * interstitial's timing, the ads-removed state and the coin reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContinueTests : GameTest
{
    [Fact]
    public void WatchingTheAdContinuesTheRunOnce()
    {
        // Launch already waits 2.1 seconds past the splash, and PlayAndLand(2) asserts a score of
        // 2, so the offer is made on a run that has points to keep.
        Launch();
        PlayAndLand(2);
        // Captured before the miss so that the ball's return can be compared with the turner it
        // was thrown from.
        Turner active = Game.activeTurner.GetComponent<Turner>();
        Output();
        // Miss throws 180 degrees away from the next turner and waits up to 180 frames, here for
        // the continue screen rather than game over.
        Miss("Canvas/ContinueScreen");
        // Unit direction from the turner to the lost ball, kept to check where the ball comes
        // back.
        Vector3 towardLost = (Ball.position - active.transform.position).normalized;

        Assert.Equal("Continue", TextAt("Canvas/ContinueScreen/WatchAd/Text"));
        Assert.Equal("No, thanks", TextAt("Canvas/ContinueScreen/NoThanks/Text"));
        // The No thanks label starts disabled, and two seconds later a click on it still reports
        // no button, so the offer cannot be declined right away.
        Assert.False(Get<Text>("Canvas/ContinueScreen/NoThanks/Text").enabled);
        Run("wait 2", "click Canvas/ContinueScreen/NoThanks");
        Assert.Contains("no button to click", Output());
        // About 2 of the 5 offer seconds have passed, which gives 2/5 = 0.4; the range leaves room
        // for frame timing.
        Assert.InRange(Get<Slider>("Canvas/ContinueScreen/Slider").value, 0.39f, 0.45f);

        // Watching the ad has to close both the continue screen and the blocker, reactivate the
        // ball and reattach it to the turner it left.
        Run("click Canvas/ContinueScreen/WatchAd");
        Assert.Contains("ad: rewarded video shown", Output());
        Assert.False(Shown("Canvas/ContinueScreen"));
        Assert.False(Shown("Canvas/GameOverBlocker"));
        Assert.True(Ball.gameObject.activeSelf);
        Assert.Equal(active.transform, Ball.parent);
        // Back on the rim on the side where it left the view
        Assert.True(Vector3.SqrMagnitude((Ball.position - active.transform.position).normalized - towardLost) < 0.001f);
        // The score stays at 2, so continuing keeps the run's points.
        Assert.Equal(2, Score);
        Assert.True(Get<Button>("Canvas/PauseButton").interactable);

        // The Continue trigger has reached the ball's animator 1.1 seconds after the ad.
        Run("wait 1.1");
        Assert.Contains("Continue", Ball.GetComponent<Animator>().triggers);

        // A second failure in the run goes straight to game over
        Throw();
        // The obstacle is placed where the ball will be 0.15 s later, so it is hit in flight; a
        // pop and a direct game over show that a second offer is not made.
        PutInThePath(Game.obstaclePrefab);
        WaitFor("Canvas/GameOverScreen");
        Assert.Contains("sound: pop", Output());
        Assert.False(Shown("Canvas/ContinueScreen"));
    }

    [Fact]
    public void TheOfferEndsTheRunAtFiveSecondsOnNoThanksOrAClosedVideo()
    {
        Launch();
        // Lowered to 1 so that a miss straight after Play, with no landings, still brings the
        // continue screen.
        Game.continueScreenOpenThreshold = 1;
        Run("click Canvas/MainScreen/Play");
        Miss("Canvas/ContinueScreen");
        // 4.9 and then 0.2 more seconds bracket the five-second limit: the screen is still up just
        // before it and replaced by game over just after.
        Run("wait 4.9");
        Assert.True(Shown("Canvas/ContinueScreen"));
        Run("wait 0.2");
        Assert.False(Shown("Canvas/ContinueScreen"));
        Assert.True(Shown("Canvas/GameOverScreen"));

        Run("click Canvas/GameOverScreen/Restart");
        Miss("Canvas/ContinueScreen");
        // The 3.1-second wait gets past the time when No thanks is not yet clickable; the click
        // then ends the run.
        Run("wait 3.1", "click Canvas/ContinueScreen/NoThanks");
        Assert.True(Shown("Canvas/GameOverScreen"));

        Run("click Canvas/GameOverScreen/Restart");
        Miss("Canvas/ContinueScreen");
        // Calls the closed-video handler directly with a null sender and empty args, as if the
        // video closed; the run still ends in game over.
        Game.adsManager.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
        Assert.True(Shown("Canvas/GameOverScreen"));
    }

    [Fact]
    public void WithoutALoadedRewardedAdThereIsNoOffer()
    {
        // Program.Launch without Launch's 2.1-second wait; at 2.05 seconds the settings are
        // changed before the ads report loaded.
        Program.Launch();
        Run("wait 2.05");
        // With requestFrequency at 100 the rewarded ad is still not loaded after the miss, as the
        // last assert confirms.
        Game.adsManager.requestFrequency = 100;
        // Threshold 0 would allow the offer, yet the plain Miss() reaches game over, so no offer
        // is made without a loaded rewarded ad.
        Game.continueScreenOpenThreshold = 0;
        Run("click Canvas/MainScreen/Play");
        Miss();
        Assert.False(Game.adsManager.rewardedLoaded);
    }
}

public class AdsTests : GameTest
{
    [Fact]
    public void AdsLoadAndAnInterstitialShowsAfterEnoughLostGames()
    {
        Program.Launch();
        Run("wait 2.05");
        // At 2.05 seconds the banner status is still empty; one second later all three ad kinds
        // report being loaded on their first request.
        Assert.Equal("", TextAt("Canvas/BannerStatus"));
        Run("wait 1");
        Assert.Equal("bannerLoaded after 1requests", TextAt("Canvas/BannerStatus"));
        Assert.Equal("interstitialLoaded after 1requests", TextAt("Canvas/InterstitialStatus"));
        Assert.Equal("rewardedLoaded after 1requests", TextAt("Canvas/RewardedStatus"));
        Assert.Contains("ad: banner shown", Output());

        Run("click Canvas/MainScreen/Play");
        // Four lost games in a row: the interstitial shows only after the fourth, and the Output
        // call inside the assert empties the buffer each pass so that each check sees one game.
        for (int game = 1; game <= 4; game++)
        {
            Miss();
            Assert.Equal(game == 4, Output().Contains("ad: interstitial shown"));
            Run("click Canvas/GameOverScreen/Restart");
        }
        // Showing the interstitial uses it up, and 1.1 seconds later it is loaded again on one
        // request.
        Assert.False(Game.adsManager.interstitialLoaded);
        Run("wait 1.1");
        Assert.Equal("interstitialLoaded after 1requests", TextAt("Canvas/InterstitialStatus"));

        // Enough time passed counts as well
        Run("wait 120");
        // After 120 idle seconds, a single miss is enough to show it again without counting games.
        Miss();
        Assert.Contains("ad: interstitial shown", Output());
    }

    [Fact]
    public void WithAdsRemovedNoBannerOrInterstitialIsRequested()
    {
        // Stored before launch, so the ads-removed state is read at startup.
        PlayerPrefs.SetString("Ads", "REMOVED");
        Launch();
        Run("wait 3");
        // The status texts still count 3 requests after three seconds, while the output shows
        // neither ad.
        Assert.Equal("banner requested 3times", TextAt("Canvas/BannerStatus"));
        Assert.Equal("interstitial requested 3times", TextAt("Canvas/InterstitialStatus"));
        Run("click Canvas/MainScreen/Play");
        for (int game = 1; game <= 4; game++)
        {
            // The first pass runs an empty command because Play has just started the run; later
            // passes restart from game over.
            Run(game > 1 ? "click Canvas/GameOverScreen/Restart" : "");
            Miss();
        }
        Assert.DoesNotContain("ad: banner", Output());
        Assert.DoesNotContain("ad: interstitial", Output());

        Run("click Canvas/GameOverScreen/Home", "click Canvas/SettingsButton", "wait 0.1");
        // With ads removed, the Remove Ads button in settings is not interactable, unlike on a
        // fresh launch.
        Assert.False(Get<Button>("Canvas/SettingsDialog/RemoveAds").interactable);
    }

    [Fact]
    public void TheWatchAdButtonGivesTwentyFiveCoins()
    {
        Launch();
        Run("click Canvas/MainScreen/Play");
        Miss();
        Output();
        // Starting from 0 coins on the fresh prefs file, the ad adds 25 both to the on-screen
        // counter and to the stored money.
        Run("click Canvas/GameOverScreen/WatchAd");

        Assert.Contains("ad: rewarded video shown", Output());
        Assert.Equal("25", TextAt("Canvas/Coins"));
        Assert.Equal(25, PlayerPrefsManager.GetMoney());
    }
}
