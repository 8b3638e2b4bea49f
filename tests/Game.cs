using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One engine for every test, so none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with the start's own commands.</summary>
static class Game
{
    // The commands that open the level's chests in turn: six, then the star chest.
    static readonly string[][] chests =
    {
        new[] { "hold D 0.8", "press E", "wait 1.3" },
        new[] { "hold A 1.1", "press E", "wait 1.3" },
        new[] { "hold W 0.95", "press E", "wait 1.3" },
        new[] { "hold D 2.6", "wait 1.2", "hold D 0.8", "press E", "wait 1.3" },
        new[] { "hold D 1.3", "press E", "wait 1.4" },
        new[] { "hold D 0.9", "press J", "wait 0.3", "hold D 1.1", "press E", "wait 1.3" },
        new[] { "hold S 0.9", "press E", "wait 1.4" }
    };

    public static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Program.Run(line, output);
        }
        return output.ToString();
    }

    /// <summary>Starts at the main menu, plays into GB Scene and opens that many chests.</summary>
    public static void Level(int chestCount = 0)
    {
        Program.Start();
        Play("click Main PlayGame", "wait 1.2");
        for (int i = 0; i < chestCount; i++)
        {
            OpenChest(i);
        }
    }

    /// <summary>Walks to the chest of that index, from where the one before was opened, and opens it.</summary>
    public static void OpenChest(int index) => Play(chests[index]);

    /// <summary>Starts in the overworld, as the save point loads it, with a fixed random seed.</summary>
    public static OverworldManager Overworld()
    {
        Program.Start();
        UnityEngine.Random.InitState(3);
        Engine.Reset("Overworld");
        Engine.Step();
        return Get<OverworldManager>("Level2");
    }

    /// <summary>Walks into the first checkpoint and waits until the fight is ready for keys.</summary>
    public static PanelScript Fight()
    {
        Play("hold D 1", "wait 2.5");
        return Get<PanelScript>("HeroPanel");
    }

    public static T Get<T>(string name) => Engine.FindAny(name).GetComponent<T>();
}
