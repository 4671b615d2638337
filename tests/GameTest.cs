using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh player-prefs file and a fixed random seed, and
/// plays it with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Engine.Out = output;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        Engine.Out = Console.Out;
    }

    protected void Launch()
    {
        Program.Launch();
        Run("wait 2.1");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>What was written since the last call.</summary>
    protected string Output()
    {
        string written = output.ToString();
        output.GetStringBuilder().Clear();
        return written;
    }

    protected static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

    protected static string TextAt(string path) { return Get<Text>(path).text; }

    protected static bool Shown(string path) { return GameObject.Find(path) != null; }

    protected static GameManager Game { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }

    protected static Transform Ball { get { return Game.throwable.transform; } }

    protected static Turner[] Turners { get { return UnityEngine.Object.FindObjectsOfType<Turner>(); } }

    protected static int Score { get { return Game.scoreManager.GetScore(); } }

    /// <summary>Waits until the ball on its turner points at the given angle off the next turner, then taps.</summary>
    protected void Throw(float offDegrees = 0)
    {
        Turner active = Game.activeTurner.GetComponent<Turner>();
        Turner next = Turners.Single(t => t.index == active.index + 1);
        for (int frame = 0; frame < 400; frame++)
        {
            Vector3 ball = Ball.position - active.transform.position, target = next.transform.position - active.transform.position;
            float off = Mathf.Atan2(target.y, target.x) - Mathf.Atan2(ball.y, ball.x);
            float degrees = ((off * Mathf.Rad2Deg - offDegrees) % 360 + 540) % 360 - 180;
            if (Math.Abs(degrees) < 2f)
            {
                Run("tap");
                return;
            }
            Engine.Step(Program.Frame);
        }
        throw new Exception("the ball never pointed there");
    }

    /// <summary>Starts a run and lands on the next turner the given number of times.</summary>
    protected void PlayAndLand(int landings)
    {
        Run("click Canvas/MainScreen/Play");
        for (int i = 0; i < landings; i++)
        {
            Throw();
            Run("wait 1.2");
        }
        Assert.Equal(landings, Score);
    }

    /// <summary>Throws away from the next turner, out of the bottom of the view, and waits for the screen that follows.</summary>
    protected void Miss(string screen = "Canvas/GameOverScreen")
    {
        Throw(180);
        WaitFor(screen);
    }

    protected void WaitFor(string path)
    {
        WaitUntil(() => Shown(path));
        Assert.True(Shown(path), path + " is not shown");
    }

    protected static void WaitUntil(Func<bool> condition)
    {
        for (int frame = 0; frame < 180 && !condition(); frame++)
        {
            Engine.Step(Program.Frame);
        }
    }

    /// <summary>Puts an obstacle or a spike where the flying ball will be a moment later.</summary>
    protected static void PutInThePath(GameObject prefab)
    {
        Vector2 ahead = Ball.GetComponent<Rigidbody2D>().velocity * 0.15f;
        UnityEngine.Object.Instantiate(prefab, Ball.position + (Vector3)ahead, Quaternion.identity);
    }
}
