/*
 * Runs the pool demo scenes under xUnit and advances play time with Game.play. Each test then
 * checks either the pools that PoolManager holds or counts of log lines the demos print to the
 * console. Every test starts from a cleared Engine with the console redirected into a string
 * buffer, and disposal puts the original console back.
 */
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>The pool demos, on the scenes that the start builds; the demos' log is read from the console.</summary>
public class PoolDemoTests : IDisposable
{
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Saved so that Dispose can restore the console the constructor replaced.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public PoolDemoTests()
    {
        // Clearing before redirecting gives each test a fresh engine and an empty log.
        Engine.Clear();
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>
    /// Counts matching lines, not occurrences, so a line holding the text twice counts once.
    /// </summary>
    int logged(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

    static SpawnPool pool(string name) => PoolManager.Pools[name];

    [Fact]
    public void TheCreatedDelegateRunsForEachCreationOfItsPool()
    {
        Scenes.poolMakerDemo();
        Game.play(9);
        Assert.Equal(5, logged("RunMe ran for pool Shapes"));
    }

    [Fact]
    public void OnSpawnedAndOnDespawnedReachTheInstance()
    {
        Scenes.poolDemos();
        Game.play(6);
        Assert.Equal(1, logged("OnDespawned unning for 'Sparks(Clone)' in pool 'Particles'"));
        Assert.Equal(4, logged("OnSpawned running for 'Sparks(Clone)' in pool 'Particles'"));
    }

    [Fact]
    public void APoolMadeAgainInTheSameFrameStaysAndDestroyAllEmptiesThePools()
    {
        Scenes.poolMakerDemo();
        Game.play(1);
        SpawnPool first = pool("Shapes");
        Game.play(2);
        SpawnPool second = pool("Shapes");
        Assert.False(first);
        Assert.True(second && second != first);
        Game.play(2);
        Assert.False(second);
        Assert.Single(PoolManager.Pools);
    }

    [Fact]
    public void ParticleWaitTestWaitsForItsEmitterThenDespawnsTheSecondTwoSecondsLater()
    {
        Scenes.poolDemos();
        // The time steps bracket each event: the second spawn falls between 3.2 and 3.4 seconds,
        // and its despawn between 5.2 and 5.6 seconds, two seconds later.
        Game.play(3.2f);
        Assert.Equal(1, logged("OnSpawned"));
        Game.play(0.2f);
        Assert.Equal(2, logged("OnSpawned"));
        Game.play(1.8f);
        Assert.Equal(0, logged("OnDespawned"));
        Game.play(0.2f);
        Assert.Equal(1, logged("OnDespawned"));
    }

    [Fact]
    public void TheAudioSpawnerPlaysEachIntervalAtARandomPitchAndMusicGoesBackToThePool()
    {
        Scenes.poolDemos();
        Game.play(2.5f);
        var sounds = pool("Audio").spawned.Where(t => t.name == "Blip(Clone)").Select(t => t.GetComponent<AudioSource>()).ToList();
        Assert.Equal(2, sounds.Count);
        Assert.All(sounds, s => Assert.InRange(s.pitch, 0.7f, 1.4f));
        // Two different values show the pitch is drawn for each spawn rather than once.
        Assert.NotEqual(sounds[0].pitch, sounds[1].pitch);
        Assert.Equal("Music(Clone)", pool("Audio").despawned.Single().name);
    }

    [Fact]
    public void TheParticleSpawnerSpawnsEachIntervalFromItsPool()
    {
        Scenes.poolDemos();
        Game.play(3.5f);
        Assert.Equal(4, pool("Particles").spawned.Count(t => t.name == "Smoke(Clone)"));
    }
}
