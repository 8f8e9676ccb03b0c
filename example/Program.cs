// The start: plays the engine's part (the host's part, no more). It loads the first scene, runs the
// loop at 60 frames a second of game time and reads the player's commands, one a line.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Install();
        if (Environment.GetEnvironmentVariable("SCREEN_SIZE") is string size && size != "")
        {
            string[] sides = size.Split('x');
            Engine.SetScreen(int.Parse(sides[0]), int.Parse(sides[1]));
        }
        SceneManager.LoadScene(Scenes.First);
        Commands.Frames(3);
        Console.WriteLine("Ready. Type a command ('help' lists them).");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Commands.Execute(line.Trim())) break;
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
