/*
 * Describes each scene as a list of named objects with their component class names, and builds one
 * table of array lengths, parent objects, extra components and click wiring that SceneFill uses to
 * fill those components' fields. Register puts one builder closure per scene id in
 * SceneManager.builders, and loading a scene runs Build. Build resolves each class name through
 * FindType, skips any object none of whose classes resolve, and passes the rest, with the shared
 * table, to SceneFill.Build. The table is made once by MakeTable and the per-area partial methods,
 * so every entry must be in place before the first scene is built. Start registers the builders
 * and then loads scene 0, whose objects outlive later scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes' contents, in place of the scene files: which objects each scene holds, with which
/// components, and the scene table (array lengths, element names, prefab parts) that the engine
/// stand-in fills their fields from.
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

    /// <summary>
    /// Built once, when the class is first used, and shared by every Build call. Wiring delegates
    /// take the component and its object as arguments, so one delegate serves every scene that
    /// holds the same class.
    /// </summary>
    public static readonly SceneTable table = MakeTable();

    /// <summary>
    /// Keys have the form "Class.field". lengths gives an array field its element count, parents
    /// names the object that a field's object is placed under, parts lists the components its
    /// object gets, and wiring runs code on the made object with its owning component.
    /// </summary>
    static SceneTable MakeTable()
    {
        SceneTable t = new SceneTable();
        // Gives the table the same name-to-class lookup that Build uses.
        t.findType = FindType;
        // Start-up: the sprite sheets that the scene assigns to GetSprites, enough for every index the data uses.
        t.lengths["GetSprites.*"] = 64;
        // baseGameDateAsset has its own entry of 0, set apart from the GetSprites.* entry of 64.
        t.lengths["GetSprites.baseGameDateAsset"] = 0;
        Parts(t, "DateFile.systemGUI", "Canvas");
        // The loading window holds its picture, texts and bar.
        Under(t, "Loading", "LoadingWindow", "loadingImageBack", "loadingText", "loadingBar", "loadingNameText", "loadingTipsText", "loadingMassageText");
        // A second level: loadingImage sits under loadingImageBack, which itself sits under
        // LoadingWindow.
        Under(t, "Loading", "loadingImageBack", "loadingImage");
        // Main menu.
        Lengths(t, "MainMenu", 2, "scrollMid", "scrollEdge1", "scrollEdge2");
        Lengths(t, "MainMenu", 4, "buttonText");
        Lengths(t, "MainMenu", 3, "startGameImage");
        // The three load-set texts and the six teaching fields are all listed with length 6 in
        // this one call.
        Lengths(t, "MainMenu", 6, "loadSetText1", "loadSetText2", "loadSetText3", "teachingBack", "teachingEnd", "teachingNameText", "teachingMassageText", "teachingTypText", "teachingEndText");
        Parts(t, "MainMenu.startText", "CanvasGroup", "Text");
        Parts(t, "MainMenu.startMask", "Button", "CanvasGroup", "Image");
        Parts(t, "MainMenu.gameTitle", "Image", "CanvasGroup");
        Under(t, "MainMenu", "mainMenu", "buttonText", "gameVersionText");
        Under(t, "MainMenu", "startGameWindow", "deleteButton1", "deleteButton2", "deleteButton3", "nameText1", "nameText2", "nameText3", "timeText1", "timeText2", "timeText3",
            "samsaraText1", "samsaraText2", "samsaraText3", "playerSeatText1", "playerSeatText2", "playerSeatText3", "actor1Face", "actor2Face", "actor3Face", "startGameImage",
            "loadSetText1", "loadSetText2", "loadSetText3");
        Under(t, "MainMenu", "teachingWindow", "teachingBack", "teachingEnd", "teachingNameText", "teachingMassageText", "teachingTypText", "teachingEndText", "offTeaching");
        // Each of the three slot faces gets an ActorFace component.
        foreach (string face in new[] { "actor1Face", "actor2Face", "actor3Face" }) Parts(t, "MainMenu." + face, "ActorFace");
        // The menu's buttons in the order of their labels (massageDate[14][0]); a slot's picture loads it, its delete button asks to delete it.
        // Start Game's button is startGameButton, which UpdateStartGameButton locks until the tutorials are done or off.
        Parts(t, "MainMenu.buttonText", "Text", "Button");
        t.wiring["MainMenu.buttonText"] = (o, go) =>
        {
            // The text after the first comma of an element's name is its array index, so an
            // element named with ",2" yields 2.
            int i = int.Parse(go.name.Split(',')[1]);
            if (i == 0) ((MainMenu)o).startGameButton = go.GetComponent<UnityEngine.UI.Button>();
            // Index 0 to 3 picks start window, quit, teaching window, settings. The length of 4
            // set for buttonText gives exactly one element per handler.
            go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(new UnityEngine.Events.UnityAction[] {
                ((MainMenu)o).ShowStartGameWindow, ((MainMenu)o).CloseGame, ((MainMenu)o).ShowTeachingWindow, ((MainMenu)o).ShowSystemSetting }[i]);
        };
        // The "Press to start" mask: a click once it is shown moves the title up and fades the mask.
        t.wiring["MainMenu.startMask"] = (o, go) => go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(((MainMenu)o).HidStartMask);
        Parts(t, "MainMenu.startGameImage", "Image", "Button");
        // Image elements are numbered from 0 but SetLoadIndex takes slot numbers, so element 0
        // loads slot 1 and element 2 loads slot 3.
        t.wiring["MainMenu.startGameImage"] = (o, go) => go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(() => ((MainMenu)o).SetLoadIndex(int.Parse(go.name.Split(',')[1]) + 1));
        for (int n = 1; n <= 3; n++)
        {
            // Copied inside the body so each delete listener keeps its own slot, 1, 2 or 3. A
            // lambda capturing n itself would see 4 once the loop has ended.
            int slot = n;
            Parts(t, "MainMenu.deleteButton" + slot, "Button");
            t.wiring["MainMenu.deleteButton" + slot] = (o, go) => go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(() => ((MainMenu)o).DeleteSaveFile(slot));
        }
        // System settings window.
        Lengths(t, "SystemSetting", 8, "windowText");
        Lengths(t, "SystemSetting", 4, "itemSortToggle");
        Under(t, "SystemSetting", "SystemSettingWindow", "windowText", "setResolution", "setFullScreen", "exitButton", "BGMVolumeSlider", "SEVolumeSlider", "BGMOffToggle", "SEOffToggle",
            "BGMVolumeText", "SEVolumeText", "DamageValueToggle", "DamagePartToggle", "ShowTaiwuToggle", "HeidTaiwuToggle", "itemSortToggle");
        // The sliders run 0-10 (the code keeps volume = slider / 10); the controls call the window's handlers, a close button closes and saves.
        Parts(t, "SystemSetting.BGMVolumeSlider", "Slider");
        Parts(t, "SystemSetting.SEVolumeSlider", "Slider");
        // maxValue 10 with whole numbers gives eleven steps, 0 to 10. The listener discards the
        // value v and calls the handler with no argument.
        t.wiring["SystemSetting.BGMVolumeSlider"] = (o, go) => { var s = go.GetComponent<UnityEngine.UI.Slider>(); s.maxValue = 10; s.wholeNumbers = true; s.onValueChanged.AddPersistentListener(v => ((SystemSetting)o).SetBGMVolume()); };
        t.wiring["SystemSetting.SEVolumeSlider"] = (o, go) => { var s = go.GetComponent<UnityEngine.UI.Slider>(); s.maxValue = 10; s.wholeNumbers = true; s.onValueChanged.AddPersistentListener(v => ((SystemSetting)o).SetSEVolume()); };
        Parts(t, "SystemSetting.BGMOffToggle", "Toggle");
        Parts(t, "SystemSetting.SEOffToggle", "Toggle");
        // Both toggles discard the new state on and call their handler with no argument.
        t.wiring["SystemSetting.BGMOffToggle"] = (o, go) => go.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddPersistentListener(on => ((SystemSetting)o).SetBGMOff());
        t.wiring["SystemSetting.SEOffToggle"] = (o, go) => go.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddPersistentListener(on => ((SystemSetting)o).SetSEOff());
        Parts(t, "SystemSetting.exitButton", "Button");
        t.wiring["SystemSetting.exitButton"] = (o, go) => go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(((SystemSetting)o).BackToStartMenu);
        Parts(t, "SystemSetting.SystemSettingWindow", "CloseButton/Button");
        // The part path "CloseButton/Button" and the Find("CloseButton") here must name the same
        // child, or Find returns null and this wiring throws.
        t.wiring["SystemSetting.SystemSettingWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(((SystemSetting)o).CloseSettingWindow);
        // Each pair of choices is a toggle group held by its first toggle, which sets the choice; each item-sort toggle flips its sort.
        Parts(t, "SystemSetting.DamageValueToggle", "Toggle", "ToggleGroup");
        Parts(t, "SystemSetting.ShowTaiwuToggle", "Toggle", "ToggleGroup");
        Parts(t, "SystemSetting.DamagePartToggle", "Toggle");
        Parts(t, "SystemSetting.HeidTaiwuToggle", "Toggle");
        // The first toggle of each pair owns the ToggleGroup and joins it itself. Turning the
        // partner on turns this one off, so its listener fires with false, and
        // SetShowDamage(false) runs without the partner having a listener.
        t.wiring["SystemSetting.DamageValueToggle"] = (o, go) => { var tg = go.GetComponent<UnityEngine.UI.Toggle>(); tg.group = go.GetComponent<UnityEngine.UI.ToggleGroup>(); tg.onValueChanged.AddPersistentListener(on => DateFile.instance.SetShowDamage(on)); };
        t.wiring["SystemSetting.ShowTaiwuToggle"] = (o, go) => { var tg = go.GetComponent<UnityEngine.UI.Toggle>(); tg.group = go.GetComponent<UnityEngine.UI.ToggleGroup>(); tg.onValueChanged.AddPersistentListener(on => DateFile.instance.SetShowTaiwuName(on)); };
        // Reads the group through the window's DamageValueToggle field, so that field must already
        // hold its object when this wiring runs.
        t.wiring["SystemSetting.DamagePartToggle"] = (o, go) => go.GetComponent<UnityEngine.UI.Toggle>().group = ((SystemSetting)o).DamageValueToggle.GetComponent<UnityEngine.UI.ToggleGroup>();
        t.wiring["SystemSetting.HeidTaiwuToggle"] = (o, go) => go.GetComponent<UnityEngine.UI.Toggle>().group = ((SystemSetting)o).ShowTaiwuToggle.GetComponent<UnityEngine.UI.ToggleGroup>();
        Parts(t, "SystemSetting.itemSortToggle", "Toggle");
        // Every change, on or off, calls SetItemSort with the element's own index, so flipping the
        // toggle named with ",2" calls SetItemSort(2).
        t.wiring["SystemSetting.itemSortToggle"] = (o, go) => go.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddPersistentListener(on => DateFile.instance.SetItemSort(int.Parse(go.name.Split(',')[1])));
        // The yes-or-no window.
        Parts(t, "YesOrNoWindow.windowMask", "Image");
        Parts(t, "YesOrNoWindow.getItemWindowMask", "Image");
        Under(t, "YesOrNoWindow", "yesOrNoWindow", "yesOrNoTitle", "yesOrNoMassage", "yes", "no");
        // No closes the window; OnClick.Start gives Yes its listener.
        Parts(t, "YesOrNoWindow.no", "Button");
        t.wiring["YesOrNoWindow.no"] = (o, go) => go.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(((YesOrNoWindow)o).CloseYesOrNoWindow);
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

    /// <summary>
    /// Sets one length for several fields of one class. A key already present is overwritten, so
    /// the last call wins.
    /// </summary>
    static void Lengths(SceneTable t, string type, int length, params string[] fields)
    {
        foreach (string f in fields) t.lengths[type + "." + f] = length;
    }

    /// <summary>
    /// Replaces any earlier part list for the key rather than adding to it.
    /// </summary>
    static void Parts(SceneTable t, string key, params string[] parts) { t.parts[key] = parts; }

    /// <summary>
    /// Overwrites any earlier parent for the same field, like Lengths.
    /// </summary>
    static void Under(SceneTable t, string type, string parent, params string[] fields)
    {
        foreach (string f in fields) t.parents[type + "." + f] = parent;
    }

    /// <summary>A class of the game (or of the engine) by its name.</summary>
    public static Type FindType(string name)
    {
        // Looks first in the game's own assembly, the one holding GetSprites, then in each engine
        // namespace in turn inside the assembly named Stubs. The ?? keeps the first hit, so a game
        // class shadows an engine class of the same name. For example, "Camera" is not in the game
        // assembly and resolves as "UnityEngine.Camera, Stubs". A name matching nothing returns
        // null.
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
            // Each builder closure captures its own scene id. Calling Register again replaces the
            // builders for the same ids.
            int scene = id;
            SceneManager.builders[scene] = () => Build(scene);
        }
    }

    /// <summary>Creates one scene's objects; those of scene 0 are kept alive across scenes.</summary>
    public static void Build(int scene)
    {
        // objects[scene] throws KeyNotFoundException for an id without an entry. Register only
        // registers ids that have one.
        foreach (string[] spec in objects[scene])
        {
            List<Type> types = new List<Type>();
            // spec[0] is the object's name, and the class names start at index 1.
            for (int i = 1; i < spec.Length; i++)
            {
                Type type = FindType(spec[i]);
                // Names that resolve to nothing are dropped, so an object is built with whichever
                // of its classes exist.
                if (type != null) types.Add(type);
            }
            // An object none of whose classes resolve is not created at all.
            if (types.Count == 0) continue;
            GameObject go = SceneFill.Build(spec[0], types, table);
            // Scene 0's objects are kept through every later LoadScene, so later scenes can still
            // reach them after scene 0 is replaced.
            if (scene == 0) UnityEngine.Object.DontDestroyOnLoad(go);
        }
    }

    /// <summary>Starts the game: the start-up scene, as the engine loads scene 0 at launch.</summary>
    public static void Start()
    {
        // The builders go in first, so that LoadScene(0) finds the one for scene 0.
        Register();
        SceneManager.LoadScene(0);
    }
}
