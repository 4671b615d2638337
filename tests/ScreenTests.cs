/*
 * Checks the overlay screens reached from a run or from the main screen: pause, home and restart,
 * settings, the quit dialog and Turkish labels. Each test plays through GameTest's helpers and
 * then compares scene state, UI text and the Output buffer. The settings test relaunches on the
 * same prefs file to show that its choices persist.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void PauseStopsTheWorldAndResumeGivesTheBallItsVelocityBack()
    {
        // With seed 2, four landings bring the fifth turner, which RunTests shows carrying an
        // obstacle, so the FindObjectOfType call below finds one.
        UnityEngine.Random.InitState(2);
        Launch();
        PlayAndLand(4);
        Throw();
        // Velocity read right after the tap, before pausing.
        Vector2 velocity = Ball.GetComponent<Rigidbody2D>().velocity;
        Run("click Canvas/PauseButton", "wait 0.1");
        Assert.Equal("Paused", TextAt("Canvas/PauseScreen/Paused"));
        Assert.Equal("Resume", TextAt("Canvas/PauseScreen/Resume/Text"));
        Assert.True(Get<Button>("Canvas/SettingsButton").interactable);
        Vector2 ball = Ball.position;
        float[] angles = Turners.Select(t => t.transform.rotation.eulerAngles.z).ToArray();
        Obstacle obstacle = UnityEngine.Object.FindObjectOfType<Obstacle>();
        float obstacleAngle = obstacle.transform.rotation.eulerAngles.z;
        // One full second paused: the ball position, turner angles and obstacle angle are compared
        // exactly afterwards.
        Run("wait 1");

        Assert.Equal(ball, (Vector2)Ball.position);
        Assert.Equal(angles, Turners.Select(t => t.transform.rotation.eulerAngles.z).ToArray());
        Assert.Equal(obstacleAngle, obstacle.transform.rotation.eulerAngles.z);
        Run("click Canvas/PauseScreen/Resume");
        Assert.False(Shown("Canvas/PauseScreen"));
        // Resume gives back exactly the recorded velocity.
        Assert.Equal(velocity, Ball.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Get<Button>("Canvas/PauseButton").interactable);
    }

    [Fact]
    public void HomeClearsTheWorldAndRestartStartsANewRun()
    {
        Launch();
        PlayAndLand(1);
        Miss();
        // Restart rebuilds a run: the first turner and a new second one, score 0, and the first
        // turner back at 150.
        Run("click Canvas/GameOverScreen/Restart", "wait 0.1");
        Assert.False(Shown("Canvas/GameOverScreen"));
        Assert.Equal(2, Turners.Length);
        Assert.Equal("0", TextAt("Canvas/Score"));
        Assert.Equal(150, Game.firstTurner.GetComponent<Turner>().turningSpeed);

        Throw();
        // Home from pause returns to the main-screen state: only the first turner, no obstacles,
        // the ball on it, the camera at (0, 2.8) and speed 30.
        Run("wait 1.2", "click Canvas/PauseButton", "click Canvas/PauseScreen/Home", "wait 0.1");
        Assert.True(Shown("Canvas/MainScreen"));
        Assert.Equal(Game.firstTurner, Turners.Single().gameObject);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Obstacle>());
        Assert.Equal(0, Score);
        Assert.Equal(Game.firstTurner.transform, Ball.parent);
        Assert.Equal(new Vector2(0, 2.8f), (Vector2)Game.cameraHolder.transform.position);
        Assert.Equal(30, Game.firstTurner.GetComponent<Turner>().turningSpeed);
        Assert.False(Shown("Canvas/PauseScreen"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationAndKeepThem()
    {
        Launch();
        Run("click Canvas/SettingsButton", "wait 0.1");
        Assert.True(Shown("Canvas/Fader"));
        Assert.Equal("Settings", TextAt("Canvas/SettingsDialog/Title"));
        Assert.Equal("Remove Ads", TextAt("Canvas/SettingsDialog/RemoveAds/Text"));
        Assert.True(Get<Button>("Canvas/SettingsDialog/RemoveAds").interactable);
        Output();
        // Both toggles switch off; turning vibration back on writes a single vibrate line, and
        // with sound off the clicks write no sound line.
        Run("click Canvas/SettingsDialog/Sound", "click Canvas/SettingsDialog/Vibration");
        Assert.Equal("soundOff", Get<Image>("Canvas/SettingsDialog/Sound").sprite.name);
        Assert.Equal("vibrationOff", Get<Image>("Canvas/SettingsDialog/Vibration").sprite.name);
        Run("click Canvas/SettingsDialog/Vibration");
        Assert.Equal("vibrate", Output().Trim());
        Run("click Canvas/SettingsDialog/Close");
        Assert.False(Shown("Canvas/Fader"));

        // Sound off silences the whole game, after a relaunch too
        Program.Launch();
        Run("wait 2.1", "click Canvas/SettingsButton", "wait 0.1");
        Assert.Equal("soundOff", Get<Image>("Canvas/SettingsDialog/Sound").sprite.name);
        Assert.Equal("vibrationOn", Get<Image>("Canvas/SettingsDialog/Vibration").sprite.name);
        // Threshold 0 lets the miss after one landing bring the continue screen.
        Game.continueScreenOpenThreshold = 0;
        // Goes through gift, pause and resume, a continue through the ad and a spike pop; the
        // final check finds no sound line in any of it.
        Run("click Canvas/SettingsDialog/Close", "click Canvas/MainScreen/Gift", "wait 1", "click Canvas/MainScreen/Play");
        Throw();
        Run("wait 1.2", "click Canvas/PauseButton", "click Canvas/PauseScreen/Resume");
        Miss("Canvas/ContinueScreen");
        Run("click Canvas/ContinueScreen/WatchAd");
        Throw();
        PutInThePath(Game.spikePrefab);
        WaitFor("Canvas/GameOverScreen");
        Assert.DoesNotContain("sound:", Output());
    }

    [Fact]
    public void EscapeAsksToQuitAndTheRateButtonOpensTheStore()
    {
        Launch();
        // Escape opens the quit dialog over the fader, and No closes both.
        Run("key Escape", "wait 0.1");
        Assert.True(Shown("Canvas/QuitDialog"));
        Assert.True(Shown("Canvas/Fader"));
        Assert.Equal("Do you want to quit?", TextAt("Canvas/QuitDialog/Question"));
        Run("click Canvas/QuitDialog/No");
        Assert.False(Shown("Canvas/QuitDialog"));
        Assert.False(Shown("Canvas/Fader"));
        Output();

        Run("click Canvas/MainScreen/Rate");
        // Only the URL scheme written to output is checked.
        Assert.StartsWith("open url: https://", Output());
        Run("key Escape", "click Canvas/QuitDialog/Yes");
        // Yes sets Engine.quit and writes quit.
        Assert.True(Engine.quit);
        Assert.Contains("quit", Output());
    }

    [Fact]
    public void LabelsComeInTurkishOnATurkishSystem()
    {
        // The UI culture is restored in finally so that a failure does not leave Turkish on for
        // later tests, which run one at a time.
        CultureInfo system = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("tr-TR");
        try
        {
            Launch();
            // The fifth landing brings the congrats text, which is checked against the four
            // Turkish variants while the game is paused.
            PlayAndLand(4);
            Throw();
            Run("wait 1.2", "click Canvas/PauseButton", "wait 0.1");
            Assert.Equal("Duraklatıldı", TextAt("Canvas/PauseScreen/Paused"));
            Assert.Equal("Ana Sayfa", TextAt("Canvas/PauseScreen/Home/Text"));
            Assert.Contains(TextAt("Canvas/Congrats"), new[] { "Harika!", "Süper!", "Mükemmel!", "Muhteşem!" });
            Run("click Canvas/PauseScreen/Customize", "wait 0.1");
            Assert.Equal("Özelleştir", TextAt("Canvas/CustomizeScreen/Title"));
            Assert.Equal("Toplar", TextAt("Canvas/CustomizeScreen/BallsTab/Text"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = system;
        }
    }
}
