using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game as the host does, with its saves in a fresh folder, and runs its frames.</summary>
public static class TestGame
{
    public static void Start()
    {
        Engine.Reset();
        Application.dataPath = AppContext.BaseDirectory.TrimEnd('/');
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Engine.frameSleepMilliseconds = 1;
        Scenes.Start();
    }

    /// <summary>Runs frames until the condition holds; fails after the given simulated seconds.</summary>
    public static void RunUntil(Func<bool> condition, float seconds = 120f)
    {
        for (float end = Time.unscaledTime + seconds; !condition(); Engine.Step())
            if (Time.unscaledTime > end) throw new TimeoutException("still waiting after " + seconds + " s");
    }

    /// <summary>Runs frames until the screen shows the text.</summary>
    public static void RunUntilShown(string text, float seconds = 120f)
    {
        RunUntil(() => Program.Show(null).Contains(text), seconds);
    }
}
