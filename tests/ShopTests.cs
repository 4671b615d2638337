/*
 * Checks buying and selecting balls and themes on the customize screen, and the daily gift
 * countdown. Coins, bought items and gift times are written through PlayerPrefsManager before
 * launch and read back afterwards. A second Launch inside a test shows what persists. The gift
 * tests pass today's date to SetDate as a yyyyMMdd integer.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path prefixes for the two tab views; only the open tab's view is found by Shown.
    /// </summary>
    private const string Balls = "Canvas/CustomizeScreen/BallsView/";
    private const string Themes = "Canvas/CustomizeScreen/ThemesView/";

    [Fact]
    public void BuyingABallAndAThemePaysSelectsAndAppliesThem()
    {
        // 160 coins: the 50-coin ball leaves 110, and the theme then leaves 10, so the theme costs
        // 100.
        PlayerPrefsManager.AddMoney(160);
        Launch();
        Run("click Canvas/MainScreen/Play");
        // Twelve extra turners so that obstacles and spikes exist to be recolored; the NotEmpty
        // check on spikes relies on them.
        for (int i = 0; i < 12; i++)
        {
            Game.SpawnTurner();
        }
        Run("click Canvas/PauseButton", "click Canvas/PauseScreen/Customize", "wait 0.1");
        Assert.Equal("160", TextAt("Canvas/Coins"));
        Assert.Equal("50", TextAt(Balls + "Ball1/PriceBackground/Text"));
        Assert.False(Shown(Themes));

        // Buying a ball hides its price, moves the selection mark to it and swaps the thrown
        // ball's sprite at once.
        Run("click " + Balls + "Ball1");
        Assert.Equal("110", TextAt("Canvas/Coins"));
        Assert.False(Shown(Balls + "Ball1/PriceBackground"));
        Assert.True(Shown(Balls + "Ball1/selectedImage"));
        Assert.False(Shown(Balls + "Ball0/selectedImage"));
        Assert.Equal("ball_1", Get<SpriteRenderer>("Turner/Throwable/Visual").sprite.name);

        Run("click Canvas/CustomizeScreen/ThemesTab", "click " + Themes + "Theme1");
        Assert.False(Shown(Balls));
        Assert.Equal("10", TextAt("Canvas/Coins"));
        Assert.Equal(Game.themeManager.backgroundColors[1], Camera.main.backgroundColor);
        // Theme 1 recolors every turner, obstacle and spike already in the scene, not only new
        // ones.
        Assert.All(Turners, t => Assert.StartsWith("turner1_", t.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite.name));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Obstacle>(), o => Assert.Equal("obstacle_1", o.transform.Find("Obstacle/Visual").GetComponent<SpriteRenderer>().sprite.name));
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Spike>());
        Assert.All(UnityEngine.Object.FindObjectsOfType<Spike>(), s => Assert.Equal("spike_1", s.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite.name));
    }

    [Fact]
    public void WithoutEnoughCoinsNothingIsStoredAndABoughtBallIsSelectedFree()
    {
        // 60 coins buy ball 1 at 50 and leave 10, too few for ball 2.
        PlayerPrefsManager.AddMoney(60);
        Launch();
        Run("click Canvas/MainScreen/Customize", "wait 0.1", "click " + Balls + "Ball1", "click " + Balls + "Ball2", "wait 0.02");
        // The failed purchase fires NoMoney within 0.02 s and changes nothing: the money, the
        // bought list and the selected ball stay as they were.
        Assert.Contains("NoMoney", Get<Animator>(Balls + "Ball2").triggers);
        Assert.Equal(10, PlayerPrefsManager.GetMoney());
        Assert.DoesNotContain("2", PlayerPrefsManager.GetBoughtBalls());
        Assert.Equal("1", PlayerPrefsManager.GetBall());

        // Selecting the default ball 0 costs nothing.
        Run("click " + Balls + "Ball0");
        Assert.Equal(10, PlayerPrefsManager.GetMoney());
        Assert.Equal("ball_0", Get<SpriteRenderer>("Turner/Throwable/Visual").sprite.name);

        // Kept for the next launch
        Launch();
        // The second launch reads the same prefs file: 10 coins, ball 1 owned, ball 2 still priced
        // and ball 0 selected.
        Run("click Canvas/MainScreen/Customize", "wait 0.1");
        Assert.Equal("10", TextAt("Canvas/Coins"));
        Assert.False(Shown(Balls + "Ball1/PriceBackground"));
        Assert.True(Shown(Balls + "Ball2/PriceBackground"));
        Assert.True(Shown(Balls + "Ball0/selectedImage"));
    }
}

public class GiftTests : GameTest
{
    /// <summary>
    /// Local date as a yyyyMMdd integer, formatted with the invariant culture so that the digits do
    /// not depend on the system culture.
    /// </summary>
    private static int Today { get { return int.Parse(DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture)); } }

    [Fact]
    public void ClaimingTheGiftAddsCoinsAndStartsTheCountdown()
    {
        Launch();
        Assert.Equal("Gift", TextAt("Canvas/MainScreen/Gift/Text"));
        Output();
        // A claim adds 50 coins and plays collectStars, and the button text becomes a countdown
        // between 23:59:50 and 23:59:59.
        Run("click Canvas/MainScreen/Gift", "wait 0.1");
        Assert.Equal(50, PlayerPrefsManager.GetMoney());
        Assert.Matches(@"^23:59:5\d$", TextAt("Canvas/MainScreen/Gift/Text"));
        Run("wait 1");
        Assert.Equal("50", TextAt("Canvas/Coins"));
        Assert.Contains("sound: collectStars", Output());

        // Claimed twice: nothing more
        Run("click Canvas/MainScreen/Gift", "wait 1");
        Assert.Equal(50, PlayerPrefsManager.GetMoney());

        // The countdown goes on after a relaunch
        Launch();
        // After a relaunch the text still counts down within the 23:59 minute.
        Assert.Matches(@"^23:59:\d\d$", TextAt("Canvas/MainScreen/Gift/Text"));
    }

    [Fact]
    public void TheCountdownRunsFromTheSavedDateAndTime()
    {
        // Claimed up to 5 hours ago, today
        TimeSpan ago = TimeSpan.FromSeconds(Math.Min(5 * 3600, (int)DateTime.Now.TimeOfDay.TotalSeconds));
        PlayerPrefsManager.SetDate(Today);
        PlayerPrefsManager.SetTime((DateTime.Now - ago).ToString("HH:mm:ss", CultureInfo.InvariantCulture));
        Launch();
        // Parses h:m:s into seconds, which must lie within 5 s below 24 hours minus ago; an ago of
        // 5 hours gives 68395 to 68400.
        int[] left = TextAt("Canvas/MainScreen/Gift/Text").Split(':').Select(int.Parse).ToArray();
        Assert.InRange(left[0] * 3600 + left[1] * 60 + left[2], 24 * 3600 - ago.TotalSeconds - 5, 24 * 3600 - ago.TotalSeconds);
        // While the countdown runs, the gift button component is disabled.
        Assert.False(Get<Button>("Canvas/MainScreen/Gift").enabled);

        // A claim saved yesterday is ready today
        PlayerPrefsManager.SetDate(Today - 1);
        // A claim dated yesterday makes the gift ready: the text is back to Gift, the button is
        // enabled and GiftReady is set.
        Launch();
        Assert.Equal("Gift", TextAt("Canvas/MainScreen/Gift/Text"));
        Assert.True(Get<Button>("Canvas/MainScreen/Gift").enabled);
        Assert.True(Get<Animator>("Canvas/MainScreen/Gift").bools["GiftReady"]);
    }
}
