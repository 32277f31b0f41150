using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine player's part: builds the scenes, starts at "MainMenu", loads "Game" and plays typed
/// commands from standard input until it ends or the game quits. `endless` as an argument plays
/// endless mode once it is bought.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Scenes.Play(args.Contains("endless"));
        EngineHost.Frame(1f / 60);
        Console.Write(Player.State());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            try
            {
                Player.Do(line);
            }
            catch (Exception e)
            {
                // As the engine's player does, an error is logged and the game goes on.
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Console.Write(Player.State());
        }
    }
}
