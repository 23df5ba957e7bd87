using System;
using UnityEngine;
using Xunit;
using XInputDotNetPure;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scene afresh and plays typed lines into it, as a player would.</summary>
static class Game
{
    public static void Load(bool keyboard = false)
    {
        Array.Clear(GamePad.States);
        Program.keyboard = keyboard;
        UnityEngine.Random.InitState(1);
        Engine.Register(Program.SceneName, Program.Build);
        Engine.Load(Program.SceneName);
    }

    public static void Play(string line) => Assert.Null(Program.Play(line));

    /// <summary>Pads 1 and 2 join, hold A, and the lobby hands them their cars.</summary>
    public static void StartRound()
    {
        Play("0.1 p1:start p2:start");
        Play("2.1 p1:a p2:a");
    }
}
