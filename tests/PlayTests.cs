/*
 * Checks launching, starting a run and throwing, driving the game with GameTest's commands and
 * reading positions, speeds and UI state from the scene. Each test starts on a fresh prefs file
 * with random seed 7, so spawned turners are repeatable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void LaunchShowsTheMainScreenWithTheSavedThemeAndBall()
    {
        // Saved before Program.Launch so that the launch reads theme 2, ball 1 and 40 coins.
        PlayerPrefsManager.SetTheme("2");
        PlayerPrefsManager.SetBall("1");
        PlayerPrefsManager.AddMoney(40);
        Program.Launch();
        // The splash is checked before any wait; after 2.1 seconds it is gone.
        Assert.True(Shown("Splash"));
        Run("wait 2.1");

        Assert.False(Shown("Splash"));
        Assert.Equal("Customize", TextAt("Canvas/MainScreen/Customize/Text"));
        Assert.Equal("Gift", TextAt("Canvas/MainScreen/Gift/Text"));
        Assert.Equal("40", TextAt("Canvas/Coins"));
        Assert.Equal(Game.themeManager.backgroundColors[2], Camera.main.backgroundColor);
        Assert.Equal("ball_1", Get<SpriteRenderer>("Turner/Throwable/Visual").sprite.name);
        // On the main screen the first turner turns at 30, and the ball sits 1.25 from its centre.
        Assert.Equal(30, Game.firstTurner.GetComponent<Turner>().turningSpeed);
        Assert.Equal(1.25f, (Ball.position - Game.firstTurner.transform.position).magnitude, 3);
    }

    [Fact]
    public void PlayStartsARunAndSpawnsTheSecondTurner()
    {
        Launch();
        Output();
        Run("click Canvas/MainScreen/Play", "wait 0.1");

        Assert.False(Shown("Canvas/MainScreen"));
        Assert.False(Get<Button>("Canvas/SettingsButton").interactable);
        Assert.True(Get<Button>("Canvas/PauseButton").interactable);
        Assert.True(Get<Text>("Canvas/Score").enabled);
        Assert.Equal("0", TextAt("Canvas/Score"));
        Assert.Contains("sound: openDialog", Output());
        // Play raises the first turner's speed from 30 to 150.
        Assert.Equal(150, Game.firstTurner.GetComponent<Turner>().turningSpeed);
        Turner second = Turners.Single(t => t.index == 1);
        Assert.InRange(second.transform.position.y, 3.2f, 6.4f);
        float radius = second.GetComponent<CircleCollider2D>().radius;
        // The collider edge stays at least 0.05 inside a half-width of 2.5; for example, radius 1
        // allows |x| up to 1.45.
        Assert.InRange(System.Math.Abs(second.transform.position.x), 0, 2.5f - radius - 0.05f);
    }

    [Fact]
    public void ATapThrowsTheBallOntoTheNextTurner()
    {
        Launch();
        Run("click Canvas/MainScreen/Play");
        Throw();
        Assert.Null(Ball.parent);
        Assert.True(Ball.GetComponentInChildren<TrailRenderer>().enabled);
        // A tap detaches the ball, turns on its trail and sends it off at speed 10.
        Assert.Equal(10, Ball.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Run("wait 1.2");

        Turner landed = Turners.Single(t => t.index == 1);
        Assert.Equal(landed.transform, Ball.parent);
        // The ball lands at collider radius plus 0.25 from the centre, for example 1.25 for radius
        // 1, and each landing spawns the following turner.
        Assert.Equal(landed.GetComponent<CircleCollider2D>().radius + 0.25f, (Ball.position - landed.transform.position).magnitude, 3);
        Assert.Equal("1", TextAt("Canvas/Score"));
        Assert.Contains(Turners, t => t.index == 2);
        Vector3 camera = Game.cameraHolder.transform.position;
        // The camera holder ends 2.8 above the turner landed on.
        Assert.Equal(landed.transform.position.y + 2.8f, camera.y, 2);

        // The view ends 2.8 above each turner landed on, whatever it passes on the way
        for (int i = 0; i < 2; i++)
        {
            Throw();
            Run("wait 1.5");
        }
        // After two more landings, the 2.8 offset still holds for the active turner.
        Assert.Equal(Game.activeTurner.transform.position.y + 2.8f, Game.cameraHolder.transform.position.y, 2);
    }

    [Fact]
    public void APressHeldInFlightThrowsOnLandingAndAReleaseCancelsIt()
    {
        Launch();
        Run("click Canvas/MainScreen/Play");
        Throw();
        // A press held and released in flight does nothing: after the landing and 0.5 s more the
        // ball is still on its turner with a score of 1.
        Run("press", "wait 0.2", "release");
        WaitUntil(() => Ball.parent != null);
        Run("wait 0.5");
        Assert.Equal(1, Score);
        Assert.NotNull(Ball.parent);

        Throw();
        // A press held through the landing throws again at once: about 1/60 s after the score
        // reaches 2 the ball is free again at speed 10.
        Run("press");
        WaitUntil(() => Score == 2);
        Run("wait 0.0167");
        Assert.Null(Ball.parent);
        Assert.Equal(10, Ball.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
    }
}
