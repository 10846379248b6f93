using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the game level as scene 2, loads it and runs its frames for the game seconds
/// given (argument 1, default 5). The save folder (PlayerPrefs) is --save DIR, default ./save.
/// Once a game second it prints: time, player position, money, health, wanted stars, and the
/// traffic cars, pedestrians and police alive.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 5f;
        string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else seconds = float.Parse(args[i], CultureInfo.InvariantCulture);
        }
        Directory.CreateDirectory(save);
        Application.persistentDataPath = save;

        Engine.RegisterScene(2, Level.Build);
        SceneManager.LoadScene(2);
        Engine.Step(Engine.FrameTime);
        // Counted in unscaled time, so a pause (time scale 0) can't hold the loop forever.
        float next = 1f;
        while (Time.unscaledTime < seconds)
        {
            Engine.Step(Engine.FrameTime);
            if (Time.unscaledTime >= next - Engine.FrameTime / 2f)
            {
                Console.WriteLine(Level.Status());
                next += 1f;
            }
        }
        return 0;
    }
}
