using System;
using UnityEngine;
using Xunit;

// The engine's state is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh on the scene that example/ builds, and plays it by its commands.</summary>
public class RaceTests
{
    public RaceTests()
    {
        foreach (var key in Enum.GetValues<KeyCode>()) Input.Release(key);
        Game.Boot();
    }

    private static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.True(Game.Do(line), line);
    }

    [Fact]
    public void OpensOnTheMainMenuAndTheRaceButtonShowsTheRace()
    {
        Assert.Equal("views: menu", Game.Screen());
        Do("click race");
        Assert.StartsWith("views: places race", Game.Screen());
    }
}
