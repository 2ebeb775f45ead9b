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

    /// <summary>
    /// After Start(): makes a new hero on an empty slot as a player does (the slot in the menu, the
    /// creation screen with its defaults and a random name, Begin, Yes on confirm 305) and returns
    /// once scene 3's world map runs with the opening event 1001 in the message window.
    /// </summary>
    public static void NewGame(int slot = 1)
    {
        RunUntil(() => LoadedScene(1) && MainMenu.instance != null);
        Program.Run("call MainMenu.ShowStartGameWindow");
        Program.Run("call MainMenu.SetLoadIndex " + slot);
        RunUntil(() => LoadedScene(2) && global::NewGame.instance != null);
        Program.Run("call NewGame.RandName");
        Program.Run("click NewGame/newGameButton");
        RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        RunUntil(() => LoadedScene(3) && WorldMapSystem.instance != null && MassageWindow.instance.evenIsShowing, 300f);
    }

    /// <summary>The scene is active and its loading curtain is gone.</summary>
    public static bool LoadedScene(int scene)
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == scene && !Loading.instance.LoadingWindow.activeSelf;
    }

    /// <summary>Runs frames until the screen shows the text.</summary>
    public static void RunUntilShown(string text, float seconds = 120f)
    {
        RunUntil(() => Program.Show(null).Contains(text), seconds);
    }
}
