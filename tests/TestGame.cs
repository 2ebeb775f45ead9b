using System;
using System.IO;
using System.Linq;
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
        Program.Run("click NewGame/inputName/RandNameButton");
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
    /// <summary>Buys one of an item from a grown villager's pack at the place, as the player does (talk, trade, drag, settle); returns the item's id.</summary>
    public static int Buy(int part, int place, int baseId)
    {
        DateFile d = DateFile.instance;
        const string choices = "click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,", shop = "ShopSystem/shopWindow/";
        Program.Run("wait 1");
        Program.Run(string.Format("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,{0},{1},{2}", d.mianWorldId, part, place));
        Transform people = Program.Find("WorldMapSystem/actorHolder").transform;
        Program.Run("click WorldMapSystem/actorHolder/" + Enumerable.Range(0, people.childCount).Select(i => people.GetChild(i).name).First(n => int.Parse(d.GetActorDate(int.Parse(n.Split(',')[1]), 11, false)) > 14));
        foreach (string reply in new[] { "900000003", "901300005", "932000001" }) Program.Run(choices + reply);
        Program.Run("wait 2");
        int item = ShopSystem.instance.shopItems.Keys.First(id => d.GetItemDate(id, 999) == baseId.ToString());
        Program.Run(string.Format("drag {0}shopItemHolder,0/Item,{1},3,0/ItemIcon,{1},3,0 {0}dragItemDes,3", shop, item));
        Program.Run("click " + shop + "shopOkButton");
        RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
        Program.Run("click " + shop + "CloseButton");
        Program.Run("wait 2");
        return item;
    }
}
