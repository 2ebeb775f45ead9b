using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes' contents, in place of the scene files: which objects each scene holds, with which
/// components, and the scene table (array lengths, element names, prefab parts) that the engine
/// stand-in fills their fields from (see ../shared/gaps/scenes.md).
/// </summary>
public static partial class Scenes
{
    /// <summary>Scene id → its objects in creation order: name and component class names.</summary>
    public static readonly Dictionary<int, string[][]> objects = new Dictionary<int, string[][]>
    {
        [0] = new[] {
            new[] { "GetSprites", "GetSprites" },
            new[] { "SaveDateFile", "SaveDateFile" },
            new[] { "DateFile", "DateFile" },
            new[] { "Loading", "Loading" },
        },
        [1] = new[] {
            new[] { "Camera", "Camera", "SetMainCamera" },
            new[] { "WindowManage", "WindowManage" },
            new[] { "MainMenu", "MainMenu" },
            new[] { "SystemSetting", "SystemSetting" },
            new[] { "YesOrNoWindow", "YesOrNoWindow", "OnClick" },
        },
        [2] = new[] {
            new[] { "Camera", "Camera", "SetMainCamera" },
            new[] { "WindowManage", "WindowManage" },
            new[] { "NewGame", "NewGame" },
            new[] { "GongFaTreeWindow", "GongFaTreeWindow" },
            new[] { "YesOrNoWindow", "YesOrNoWindow", "OnClick" },
        },
        [3] = new[] {
            new[] { "Camera", "Camera", "SetMainCamera" },
            new[] { "WindowManage", "WindowManage" },
            new[] { "EscKeyboardHandler", "EscKeyboardHandler" },
            new[] { "EasyCursor", "EasyCursor" },
            new[] { "DropUpdate", "DropUpdate" },
            new[] { "UIMove", "UIMove" },
            new[] { "TipsWindow", "TipsWindow" },
            new[] { "Teaching", "Teaching" },
            new[] { "WorldMapSystem", "WorldMapSystem" },
            new[] { "UIDate", "UIDate" },
            new[] { "ActorMenu", "ActorMenu" },
            new[] { "HomeSystem", "HomeSystem" },
            new[] { "MassageWindow", "MassageWindow" },
            new[] { "StorySystem", "StorySystem" },
            new[] { "StartBattle", "StartBattle" },
            new[] { "BattleSystem", "BattleSystem", "BattleVaule" },
            new[] { "SkillBattleSystem", "SkillBattleSystem" },
            new[] { "QuquBattleSystem", "QuquBattleSystem" },
            new[] { "GetQuquWindow", "GetQuquWindow" },
            new[] { "QuquBox", "QuquBox" },
            new[] { "ShopSystem", "ShopSystem" },
            new[] { "BookShopSystem", "BookShopSystem" },
            new[] { "Warehouse", "Warehouse" },
            new[] { "MakeSystem", "MakeSystem" },
            new[] { "StudyWindow", "StudyWindow" },
            new[] { "ReadBook", "ReadBook" },
            new[] { "MissionSystem", "MissionSystem" },
            new[] { "ActorScore", "ActorScore" },
            new[] { "AgeChanage", "AgeChanage" },
            new[] { "PeopleLifeAI", "PeopleLifeAI" },
            new[] { "GongFaTreeWindow", "GongFaTreeWindow" },
            new[] { "GetItemWindow", "GetItemWindow" },
            new[] { "SystemSetting", "SystemSetting" },
            new[] { "YesOrNoWindow", "YesOrNoWindow", "OnClick" },
        },
    };

    public static readonly SceneTable table = MakeTable();

    static SceneTable MakeTable()
    {
        SceneTable t = new SceneTable();
        t.findType = FindType;
        // Start-up: the sprite sheets that the scene assigns to GetSprites, enough for every index the data uses.
        t.lengths["GetSprites.*"] = 64;
        t.lengths["GetSprites.baseGameDateAsset"] = 0;
        Parts(t, "DateFile.systemGUI", "Canvas");
        // The loading window holds its picture, texts and bar.
        Under(t, "Loading", "LoadingWindow", "loadingImageBack", "loadingText", "loadingBar", "loadingNameText", "loadingTipsText", "loadingMassageText");
        Under(t, "Loading", "loadingImageBack", "loadingImage");
        // Main menu (gaps/scenes.md §6, §7).
        Lengths(t, "MainMenu", 2, "scrollMid", "scrollEdge1", "scrollEdge2", "buttonText");
        Lengths(t, "MainMenu", 3, "startGameImage");
        Lengths(t, "MainMenu", 6, "loadSetText1", "loadSetText2", "loadSetText3", "teachingBack", "teachingEnd", "teachingNameText", "teachingMassageText", "teachingTypText", "teachingEndText");
        Parts(t, "MainMenu.startText", "CanvasGroup", "Text");
        Parts(t, "MainMenu.startMask", "Button", "CanvasGroup", "Image");
        Parts(t, "MainMenu.gameTitle", "Image", "CanvasGroup");
        Under(t, "MainMenu", "mainMenu", "buttonText", "gameVersionText");
        Under(t, "MainMenu", "startGameWindow", "deleteButton1", "deleteButton2", "deleteButton3", "nameText1", "nameText2", "nameText3", "timeText1", "timeText2", "timeText3",
            "samsaraText1", "samsaraText2", "samsaraText3", "playerSeatText1", "playerSeatText2", "playerSeatText3", "actor1Face", "actor2Face", "actor3Face", "startGameImage",
            "loadSetText1", "loadSetText2", "loadSetText3");
        Under(t, "MainMenu", "teachingWindow", "teachingBack", "teachingEnd", "teachingNameText", "teachingMassageText", "teachingTypText", "teachingEndText", "offTeaching");
        foreach (string face in new[] { "actor1Face", "actor2Face", "actor3Face" }) Parts(t, "MainMenu." + face, "ActorFace");
        // System settings window.
        Lengths(t, "SystemSetting", 8, "windowText");
        Lengths(t, "SystemSetting", 4, "itemSortToggle");
        Under(t, "SystemSetting", "SystemSettingWindow", "windowText", "setResolution", "setFullScreen", "exitButton", "BGMVolumeSlider", "SEVolumeSlider", "BGMOffToggle", "SEOffToggle",
            "BGMVolumeText", "SEVolumeText", "DamageValueToggle", "DamagePartToggle", "ShowTaiwuToggle", "HeidTaiwuToggle", "itemSortToggle");
        // The yes-or-no window.
        Parts(t, "YesOrNoWindow.windowMask", "Image");
        Parts(t, "YesOrNoWindow.getItemWindowMask", "Image");
        Under(t, "YesOrNoWindow", "yesOrNoWindow", "yesOrNoTitle", "yesOrNoMassage", "yes", "no");
        NewGameScene(t);
        WorldScene(t);
        MapScene(t);
        TurnScene(t);
        ActorScene(t);
        HomeScene(t);
        StudyScene(t);
        ShopScene(t);
        StoryScene(t);
        BattleScene(t);
        DuelScene(t);
        ScoreScene(t);
        return t;
    }

    // Each area of the scenes' contents, in a file of its own (Scenes.<Area>.cs).
    static partial void NewGameScene(SceneTable t);
    static partial void WorldScene(SceneTable t);
    static partial void MapScene(SceneTable t);
    static partial void TurnScene(SceneTable t);
    static partial void ActorScene(SceneTable t);
    static partial void HomeScene(SceneTable t);
    static partial void StudyScene(SceneTable t);
    static partial void ShopScene(SceneTable t);
    static partial void StoryScene(SceneTable t);
    static partial void BattleScene(SceneTable t);
    static partial void DuelScene(SceneTable t);
    static partial void ScoreScene(SceneTable t);

    static void Lengths(SceneTable t, string type, int length, params string[] fields)
    {
        foreach (string f in fields) t.lengths[type + "." + f] = length;
    }

    static void Parts(SceneTable t, string key, params string[] parts) { t.parts[key] = parts; }

    static void Under(SceneTable t, string type, string parent, params string[] fields)
    {
        foreach (string f in fields) t.parents[type + "." + f] = parent;
    }

    /// <summary>A class of the game (or of the engine) by its name.</summary>
    public static Type FindType(string name)
    {
        Type found = typeof(GetSprites).Assembly.GetType(name);
        foreach (string space in new[] { "UnityEngine.", "UnityEngine.UI.", "Spine.Unity.", "DG.Tweening." })
            found = found ?? Type.GetType(space + name + ", Stubs");
        return found;
    }

    /// <summary>Registers every scene's builder with the engine stand-in.</summary>
    public static void Register()
    {
        foreach (int id in objects.Keys)
        {
            int scene = id;
            SceneManager.builders[scene] = () => Build(scene);
        }
    }

    /// <summary>Creates one scene's objects; those of scene 0 are kept alive across scenes.</summary>
    public static void Build(int scene)
    {
        foreach (string[] spec in objects[scene])
        {
            List<Type> types = new List<Type>();
            for (int i = 1; i < spec.Length; i++)
            {
                Type type = FindType(spec[i]);
                if (type != null) types.Add(type);
            }
            if (types.Count == 0) continue;
            GameObject go = SceneFill.Build(spec[0], types, table);
            if (scene == 0) UnityEngine.Object.DontDestroyOnLoad(go);
        }
    }

    /// <summary>Starts the game: the start-up scene, as the engine loads scene 0 at launch.</summary>
    public static void Start()
    {
        Register();
        SceneManager.LoadScene(0);
    }
}
