/*
 * Checks what happens over a run: the fifth landing, a wall bounce, how spawned turners are built
 * as the index grows, and how a run is lost. RunTests and LoseTests play through GameTest's Throw
 * and Miss. DifficultyTests instead calls SpawnTurner directly and checks each spawned turner's
 * size, speed, obstacles and spikes against fixed ranges.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void FifthLandingShowsCongratsClearsItsObstacleAndDropsTurnersBelowTheView()
    {
        // Reseeds with 2 after the base constructor's 7; the Single calls below need the fifth
        // turner to carry exactly one obstacle, which depends on the seed.
        UnityEngine.Random.InitState(2);
        Launch();
        PlayAndLand(4);
        Turner fifth = Turners.Single(t => t.index == 5);
        GameObject obstacle = fifth.obstacles.Single();
        Throw();
        // Steps in frame-sized waits for up to 90 frames and stops as soon as the ball has a
        // parent, so the congrats text and the Destroy trigger are read right at landing.
        for (int frame = 0; frame < 90 && Ball.parent == null; frame++)
        {
            Run("wait 0.0167");
        }

        Assert.Equal(fifth.transform, Ball.parent);
        Assert.Contains(TextAt("Canvas/Congrats"), Game.localizationManager.congratsVariations);
        Assert.Contains("Destroy", obstacle.GetComponent<Animator>().triggers);
        // One second later the obstacle is destroyed (Unity's == null holds for destroyed
        // objects), turner 1 is gone from below the view, and the first turner remains.
        Run("wait 1");
        Assert.True(obstacle == null);
        Assert.DoesNotContain(Turners, t => t.index == 1);
        Assert.Contains(Turners, t => t.gameObject == Game.firstTurner);
    }

    [Fact]
    public void OnlyAWallHitLetsTheTurnerItLeftCatchTheBallAgain()
    {
        Launch();
        PlayAndLand(1);
        Turner origin = Ball.parent.GetComponent<Turner>();
        Turner next = Turners.Single(t => t.index == 2);
        // Straight at the nearer wall
        Throw(Mathf.Atan2(next.transform.position.y - origin.transform.position.y, next.transform.position.x - origin.transform.position.x) * Mathf.Rad2Deg
            - (origin.transform.position.x > 0 ? 0 : 180));
        // The angle passed above cancels the next turner's angle in Throw's formula, so the ball
        // leaves at 0 degrees (to the right) when its turner is right of centre and at 180 degrees
        // otherwise; after 0.1 s it has not reached the wall yet.
        Run("wait 0.1");
        Assert.False(Ball.GetComponent<Throwable>().hasHitWall);
        Assert.Null(Ball.parent);
        // Within the next second it hits the wall and the turner it left catches it again, with
        // the score still 1.
        Run("wait 1");

        Assert.Contains("sound: hitWall", Output());
        Assert.Equal(origin.transform, Ball.parent);
        Assert.Equal(1, Score);
    }
}

public class DifficultyTests : GameTest
{
    [Fact]
    public void TurnersGetObstaclesFromTheFifthAndSpikesBySizeFromTheEighth()
    {
        Launch();
        Run("click Canvas/MainScreen/Play");
        // 59 direct spawns plus the one that Play makes give the 60 turners with an index above 0.
        for (int i = 0; i < 59; i++)
        {
            Game.SpawnTurner();
        }
        Run("wait 0.1");

        Turner[] spawned = Turners.Where(t => t.index > 0).OrderBy(t => t.index).ToArray();
        Assert.Equal(60, spawned.Length);
        foreach (Turner turner in spawned)
        {
            float size = turner.GetComponent<CircleCollider2D>().radius;
            Assert.InRange(size, 0.8f, 1.4f);
            Assert.InRange(turner.turningSpeed, 60, 150);
            Assert.Contains(turner.turningDirection, new[] { -1, 1 });
            // The visual scales with the collider radius: radius 1 gives 0.535.
            Assert.Equal(size * 0.535f, turner.transform.Find("Visual").localScale.x, 3);
            Assert.True(turner.index >= 5 || turner.obstacles.Count == 0);
            foreach (GameObject obstacle in turner.obstacles)
            {
                Transform body = obstacle.transform.Find("Obstacle");
                Vector3 outward = body.position - turner.transform.position;
                // Each obstacle body sits 0.9 beyond the rim and faces outward; the angle is
                // mapped into [0, 360) to match eulerAngles.z, so -90 becomes 270.
                Assert.Equal(size + 0.9f, outward.magnitude, 3);
                Assert.Equal((Mathf.Atan2(outward.y, outward.x) * Mathf.Rad2Deg + 360) % 360, body.rotation.eulerAngles.z, 1);
            }
            Transform[] spikes = turner.transform.Cast<Transform>().Where(c => c.tag == "Spike").ToArray();
            // The spike cap depends on index and size: none before index 8 or below radius 1, at
            // most 1 below 1.2, and at most 3 from 1.2 up; for example, radius 1.3 at index 10
            // allows 0 to 3.
            Assert.InRange(spikes.Length, 0, turner.index < 8 || size < 1 ? 0 : size < 1.2f ? 1 : 3);
            foreach (Transform spike in spikes)
            {
                // Spikes sit exactly on the rim.
                Assert.Equal(size, (spike.position - turner.transform.position).magnitude, 3);
            }
        }
        // Between 30 and 55 of the 60 turners have obstacles, and every Obstacle-tagged object
        // appears in some turner's list.
        Assert.InRange(spawned.Count(t => t.obstacles.Count > 0), 30, 55);
        Assert.Equal(spawned.Sum(t => t.obstacles.Count), GameObject.FindGameObjectsWithTag("Obstacle").Length);
        // At least one turner carries more than one spike, so the higher cap is actually reached.
        Assert.Contains(spawned, t => t.transform.Cast<Transform>().Count(c => c.tag == "Spike") > 1);
    }
}

public class LoseTests : GameTest
{
    [Fact]
    public void FlyingOutEndsTheRunAndSavesABeatenBest()
    {
        Launch();
        PlayAndLand(1);
        Output();
        // Uses Throw(180) rather than Miss so that the moment the ball turns inactive can be
        // checked: the blocker is up and the vibration fires before the game over screen.
        Throw(180);
        WaitUntil(() => !Ball.gameObject.activeSelf);
        Assert.True(Shown("Canvas/GameOverBlocker"));
        Assert.Contains("vibrate", Output());
        WaitFor("Canvas/GameOverScreen");

        Assert.False(Shown("Canvas/GameOverBlocker"));
        // Best score 1 is saved from a run of 1 when there was no earlier best.
        Assert.Equal("1", TextAt("Canvas/GameOverScreen/BestScore"));
        Assert.Equal(1, PlayerPrefsManager.GetHighscore());
        Assert.Contains("analytics: level end mainLevel score 1", Output());

        // A run below the best leaves it as it is
        Run("click Canvas/GameOverScreen/Restart");
        // This run scores 0, below the best of 1.
        Miss();
        Assert.Equal("1", TextAt("Canvas/GameOverScreen/BestScore"));
    }

    [Fact]
    public void HittingASpikePopsTheBallAndEndsTheRun()
    {
        Launch();
        Run("click Canvas/MainScreen/Play");
        Output();
        Throw();
        // The spike is placed 0.15 s ahead; by 0.3 s, pop and then vibrate have been written in
        // that order and the ball is stopped while still active, and it turns inactive within 0.3
        // s more as game over shows.
        PutInThePath(Game.spikePrefab);
        Run("wait 0.3");

        Assert.Contains("sound: pop\nvibrate", Output());
        Assert.True(Shown("Canvas/GameOverBlocker"));
        Assert.Equal(Vector2.zero, Ball.GetComponent<Rigidbody2D>().velocity);
        Run("wait 0.3");
        Assert.False(Ball.gameObject.activeSelf);
        Assert.True(Shown("Canvas/GameOverScreen"));
        Assert.False(Shown("Canvas/GameOverBlocker"));
    }
}
