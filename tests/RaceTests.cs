/*
 * Plays the game only through Game.Do and checks the views, labels and positions it exposes. The
 * constructor runs before each test: it releases every key and boots a fresh scene, because Input
 * and Engine keep their state in static fields. One frame is Engine.Step, 0.02 s, so 50 frames
 * make one second of game time. Speed, Climb and Gain turn position changes over such runs into
 * the numbers asserted. Named objects are fetched while still active, because Find searches only
 * the active tree under race.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh on the scene that example/ builds, and plays it by its commands.</summary>
public class RaceTests
{
    /// <summary>
    /// Release marks only keys still held; the frame that Boot runs then clears those marks.
    /// </summary>
    public RaceTests()
    {
        foreach (var key in Enum.GetValues<KeyCode>()) Input.Release(key);
        Game.Boot();
    }

    private static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.True(Game.Do(line), line);
    }

    private static float X(GameObject o) => o.transform.position.x;
    private static float Y(GameObject o) => o.transform.position.y;

    /// <summary>Runs one frame and gives the distance that the bike covered, per second.</summary>
    private static float Speed(GameObject bike)
    {
        float x = X(bike);
        Do("run 1");
        return (X(bike) - x) / Engine.Step;
    }

    private static float Climb(int frames)
    {
        float y = Y(Game.player);
        Do("run " + frames);
        return Y(Game.player) - y;
    }

    /// <summary>How far the player gains on cpu1, which rides the same bike, over the frames.</summary>
    private static float Gain(int frames)
    {
        float gap = X(Game.bikes[1]) - X(Game.player);
        Do("run " + frames);
        return gap - (X(Game.bikes[1]) - X(Game.player));
    }

    private static void RunUntil(Func<bool> done)
    {
        // The check comes before each frame, and 3000 frames of 0.02 s are the minute named in the
        // message.
        for (int frames = 0; !done(); frames++)
        {
            Assert.True(frames < 3000, "not within a minute of game time");
            Do("run 1");
        }
    }

    /// <summary>
    /// Every object has a Transform, so this finds any active object under race by name; a missing
    /// name throws.
    /// </summary>
    private static GameObject Find(string name) =>
        Array.Find(Game.race.GetComponentsInChildren<Transform>(), t => t.gameObject.name == name).gameObject;

    [Fact]
    public void OpensOnTheMainMenuAndTheRaceButtonShowsTheRace()
    {
        Assert.Equal("views: menu", Game.Screen());
        Do("click race", "run 10");
        Assert.StartsWith("views: places race", Game.Screen());
        Assert.True(X(Game.player) > 0); // time runs
    }

    [Fact]
    public void GarageButtonShowsTheGarage()
    {
        Do("click garage");
        Assert.Equal("views: garage", Game.Screen());
    }

    [Fact]
    public void BikesSpeedUpToTheirTopSpeedAndKeepIt()
    {
        // 50 frames are 1 s at acceleration 2. 150 frames, 3 s, pass the 2.5 s needed to reach top
        // speed 5.
        Do("click race", "run 50");
        Assert.InRange(Speed(Game.player), 1, 4);
        Do("run 100");
        foreach (var bike in Game.bikes) Assert.Equal(5, Speed(bike), 0.01);
        Do("run 40");
        Assert.Equal(5, Speed(Game.player), 0.01);
    }

    [Fact]
    public void SteersUpAndDownAtItsVerticalSpeedAndStopsAtTheEdges()
    {
        // The frame after each key change is left out, so Climb measures steady movement: 10
        // frames at vertical speed 2 give 0.2 × 2 = 0.4.
        Do("click race", "press W", "run 1");
        Assert.Equal(0.4, Climb(10), 0.001);
        Do("press S", "run 1");
        Assert.Equal(-0.4, Climb(10), 0.001);
        Do("release S", "run 1");
        Assert.Equal(0.4, Climb(10), 0.001); // W, still held, takes over
        Do("release W", "run 1");
        Assert.Equal(0, Climb(10), 0.001);
        // 150 frames at speed 2 could cover 6, yet the player ends exactly at the bottom edge, -2.
        Do("press S", "run 150");
        Assert.Equal(-2, Y(Game.player));
        Do("release S", "press W", "run 250");
        Assert.Equal(2, Y(Game.player));
    }

    [Fact]
    public void DSpeedsUpByOneUnitPerSecondAndABrakesAsMuch()
    {
        Do("click race", "press D", "run 1");
        Assert.Equal(1, Gain(50), 0.01);
        Do("press A", "run 1");
        Assert.Equal(0, Gain(50), 0.01);
        Do("release D", "run 1");
        Assert.Equal(-1, Gain(50), 0.01);
    }

    [Fact]
    public void PunchesSlowTheRiderInReachAndPayItsPrize()
    {
        Do("click race");
        Assert.Equal("$0", Game.score.text);
        GameObject cpu1 = Game.bikes[1], cpu2 = Game.bikes[2];
        // Climbing 25 frames, 0.5 s, lifts the player from 0 to cpu1's height 1. K is pressed and
        // released before the frame, and GetKeyDown still sees it because pressed keys are cleared
        // only at a frame's end.
        Do("press W", "run 25", "release W", "run 125", "press K", "release K", "run 2");
        Assert.Equal("Punched", cpu1.GetComponentInChildren<Animator>().trigger);
        Assert.Equal("$10", Game.score.text);
        Assert.Equal(3, Speed(cpu1), 0.01); // top speed 5, less 2
        Do("run 110");
        Assert.Equal(5, Speed(cpu1), 0.01); // the slowdown ran out after 1 s
        // 50 frames down at speed 2 take the player from 1 to -1, cpu2's height, for the punch
        // with M.
        Do("press S", "run 50", "release S", "press M", "release M", "run 2");
        Assert.Equal("Punched", cpu2.GetComponentInChildren<Animator>().trigger);
        Assert.Equal("$20", Game.score.text);
    }

    [Fact]
    public void PickupsApplyTheirBoostSlowdownOrNewSpeedForTheirTimeOnce()
    {
        Do("click race");
        GameObject boost = Find("boost"), slowdown = Find("slowdown"), newSpeed = Find("new speed");
        RunUntil(() => !boost.activeSelf); // gone once taken
        Do("run 30");
        Assert.Equal(7, Speed(Game.player), 0.01); // +2 in 0.5 s: acceleration 2 plus its 2; its zero new speed set none
        Do("run 80");
        Assert.Equal(5, Speed(Game.player), 0.01); // its 2 s ran out
        RunUntil(() => !slowdown.activeSelf);
        Assert.Equal(3, Speed(Game.player), 0.01);
        RunUntil(() => !newSpeed.activeSelf);
        Assert.Equal(8, Speed(Game.player), 0.01);
        Do("run 60");
        Assert.Equal(5, Speed(Game.player), 0.01);
    }

    [Fact]
    public void ComputerRidersDodgeSlowdownsAndLineUpWithNearBoosts()
    {
        Do("click race");
        GameObject cpu1 = Game.bikes[1], cpu2 = Game.bikes[2];
        GameObject slowdown = Find("cpu1 slowdown"), boost = Find("cpu2 boost"), farBoost = Find("cpu1 boost");
        // Past x 32, cpu1 has passed the slowdown at x 30.
        RunUntil(() => X(cpu1) > 32);
        Assert.True(Y(cpu1) < 1 && slowdown.activeSelf); // steered down, away from the slowdown above
        Assert.True(Y(cpu2) < -1 && !boost.activeSelf); // steered down onto the boost 0.1 below
        float y = Y(cpu1);
        RunUntil(() => !farBoost.activeSelf);
        Do("run 30");
        Assert.Equal(y, Y(cpu1)); // a boost 0.3 above is not steered for
    }

    [Fact]
    public void PlaceCountsTheRidersAtOrAheadOfThePlayer()
    {
        Do("click race");
        // At the start cpu1 is 1 ahead of the player and cpu2 is 1 behind.
        Assert.Equal("2 / 3", Game.placeLabel.text);
        Do("press D", "run 150");
        Assert.Equal("1 / 3", Game.placeLabel.text);
    }

    [Fact]
    public void HudShowsTheDistanceLeftAndTheSpeedEvery16Steps()
    {
        // The click's frame plus 14 make 15 steps, and the next frame must show labels derived
        // from the x after step 15.
        Do("click race", "run 14");
        float x = X(Game.player); // after 15 steps, from 0
        Do("run 1");
        Assert.Equal($"{(100 - x) * 24:0.0}m", Game.distance.text);
        Assert.Equal($"{x * 24:0.0}km/h", Game.speed.text);
    }

    [Fact]
    public void FinishStopsThePlayersKeysButNotAComputerRiderAndFreezesTheRace()
    {
        Do("click race", "press A"); // braking, the player finishes last
        GameObject cpu1 = Game.bikes[1];
        var keys = Game.player.GetComponent<PlayerInput>();
        // The finish box ends at x 100.25, so past 101 cpu1 has crossed it.
        RunUntil(() => X(cpu1) > 101);
        Assert.True(keys.enabled);
        Assert.True(Speed(cpu1) > 0);
        RunUntil(() => !keys.enabled);
        RunUntil(() => Game.finishView.activeInHierarchy);
        Assert.StartsWith("views: finish places | place 3 / 3 | score $0 | speed", Game.Screen());
        Assert.Equal("Finished!", Game.distance.text);
        float x = X(Game.player);
        Do("run 50");
        Assert.Equal(x, X(Game.player));
    }

    [Fact]
    public void MenuButtonOnTheFinishViewLoadsAFreshRace()
    {
        Do("click race");
        RunUntil(() => Game.finishView.activeInHierarchy);
        Do("click menu");
        Assert.Equal("views: menu", Game.Screen());
        Do("click race", "run 10");
        // A fresh race starts the player at x 0 again, so 10 frames move it less than 1.
        Assert.InRange(X(Game.player), 0.01, 1);
    }

    [Fact]
    public void ExitButtonEndsTheProgram()
    {
        // Main reads from the string, and its output must end with the screen printed after "click
        // exit".
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("click exit\nclick race\n"));
        Game.Main();
        Assert.EndsWith("views: menu" + Environment.NewLine, output.ToString()); // "click race" is never read
    }

    [Fact]
    public void CameraFollowsThePlayersBikeAlongXOnly()
    {
        // Steering down for 60 frames changes the player's height, but the camera stays at Build's
        // 0.5.
        Do("click race", "press S", "run 60");
        Assert.Equal(X(Game.player), X(Game.camera));
        Assert.Equal(0.5f, Y(Game.camera));
    }
}
