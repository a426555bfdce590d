/*
 * Drives the game for every test class. NewGame starts it in a fresh temporary data folder and
 * clicks New Game, Do feeds commands to Game.Execute while capturing the console, and the other
 * helpers read the scene, objects and inventories afterwards. The path arrays are command
 * sequences that walk a new player to the chest, the trader and the goblin. Parallel runs are
 * turned off for the assembly because all tests share the console, Application settings and the
 * static game state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example program afresh and types commands into it, as a player would.</summary>
public static class Play
{
    public static readonly string[] ToChest = { "move right", "move right", "move up" };
    public static readonly string[] ToTrader = { "move up", "move up" };
    public static readonly string[] ToDetection = { "move right", "move right", "move right", "move right", "move right", "move right", "move right", "move right", "move up", "move up" };

    public static void NewGame()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Start();
        Do("click New Game");
    }

    /// <summary>A new game walked into the goblin's attack radius until the battle has loaded.</summary>
    public static Battle ToBattle(Action setup)
    {
        NewGame();
        setup();
        Do(ToDetection);
        // The further step and two seconds of waiting let the battle load before the Canvas
        // holding the Battle component is looked up.
        Do("move up", "wait 2");
        return Find("Canvas").GetComponent<Battle>();
    }

    /// <summary>Runs the commands and returns what they printed, errors included.</summary>
    public static string Do(params string[] commands)
    {
        // The previous writers are kept and put back in finally, so a throwing command still
        // leaves the console as it was; errors go into the same text, which lets tests assert on
        // exceptions.
        TextWriter console = Console.Out, errors = Console.Error;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            foreach (string command in commands) Game.Execute(command);
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(errors);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        // Gives the first object with that name, or null when there is none, which tests use to
        // check that an object was removed.
        return EngineLoop.Objects().FirstOrDefault(go => go.name == name);
    }

    public static int Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    public static Vector3 PlayerPosition()
    {
        return Find("Player").transform.position;
    }

    public static int Count(InventoryObject inventory, ItemObject item)
    {
        return inventory.Container.Items.Where(slot => slot.item == item).Sum(slot => slot.amount);
    }
}
