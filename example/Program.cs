using System;
using UnityEngine;

/// <summary>
/// Starts the game on the main menu and reads one command a line; end of input quits like quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Start();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Game.Execute(line);
        }
        if (!Application.isQuitting) Application.Quit();
    }
}
