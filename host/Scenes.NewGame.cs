/*
 * Registers in the SceneTable how the character-creation screen and a sect's gong-fa tree are
 * built and hooked up: array lengths, component parts, prefabs, and wiring delegates that attach
 * persistent listeners calling into NewGame. Toggle rows are named "field,i". WireToggleRow reads
 * i at wiring and calls its handler only when a toggle turns on, and most handlers turn that index
 * into the value NewGame is given. WireObject hands its delegate a component fetched from the
 * built object, and buttons on child objects are found by path with Transform.Find.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 2, character creation: NewGame and the sect's gong-fa tree.</summary>
public static partial class Scenes
{
    static partial void NewGameScene(SceneTable t)
    {
        // The scene holds the item-reward backdrop closed (YesOrNoWindow.Start hides only the window mask).
        t.wiring["YesOrNoWindow.getItemWindowMask"] = (o, go) => go.SetActive(false);
        // actorGenderToggle and bodyTypToggles hold two toggles each, so their handlers below only
        // ever see index 0 or 1.
        Lengths(t, "NewGame", 2, "scrollMid", "actorGenderToggle", "bodyTypToggles", "setRandomHeirToggles");
        Lengths(t, "NewGame", 10, "faceColorToggle1", "faceColorToggle2", "faceColorToggle3", "faceColorToggle4", "faceColorToggle5", "faceColorToggle6", "faceColorToggle7", "faceColorToggle8");
        Lengths(t, "NewGame", 8, "faceDateIdText");
        Lengths(t, "NewGame", 5, "goodnessToggle", "goodnessNameText", "views", "toggleNameText", "nameText");
        Lengths(t, "NewGame", 6, "homeTypToggles");
        Lengths(t, "NewGame", 3, "abilityHolder", "allHomeTypText");
        Lengths(t, "NewGame", 4, "setAgeTimeToggles", "setEnemyBornToggles", "setHomeAttackToggles", "setHeirWeakenToggles", "setWorldResourceToggles");
        Lengths(t, "NewGame", 15, "mapPlaceText", "mapGongText", "placeToggles", "placeImage", "placeChoseImage", "placeGongImage");
        // Each of the eight colour rows gets an Image part on every one of its ten toggles.
        foreach (string f in new[] { "faceColorToggle1", "faceColorToggle2", "faceColorToggle3", "faceColorToggle4", "faceColorToggle5", "faceColorToggle6", "faceColorToggle7", "faceColorToggle8" })
            Parts(t, "NewGame." + f, "Image");
        t.prefabs["NewGame.ability"] = new[] { "Button", "AbilityName/Text", "AbilityPText/Text", "AbilityPLevelText/Text" };
        // A pool or chosen ability, named "0,<id>" or "1,<id>", adds or drops that ability.
        t.wiring["NewGame.ability"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => ((NewGame)o).SetAbilityIcon(int.Parse(go.name.Split(',')[1])));
        // Ages run in whole years from 14 to 60, and birthdays from 1 to 24. In both cases the
        // value is not passed, so the handler is called with no arguments on each change.
        WireObject<Slider>(t, "NewGame.ageSlider", (o, s) => { s.minValue = 14; s.maxValue = 60; s.wholeNumbers = true; s.onValueChanged.AddPersistentListener(v => ((NewGame)o).SetAge()); });
        WireObject<Slider>(t, "NewGame.birthdaySlider", (o, s) => { s.minValue = 1; s.maxValue = 24; s.wholeNumbers = true; s.onValueChanged.AddPersistentListener(v => ((NewGame)o).SetBirthday()); });
        // This slider's range is not set here, so it keeps the range the object already has.
        WireObject<Slider>(t, "NewGame.goodnessSlider", (o, s) => s.onValueChanged.AddPersistentListener(v => ((NewGame)o).UpdateGoodnessSlider()));
        // Unlike the toggle rows, this listener has no on-check, so SetGenderChange runs both when
        // the toggle turns on and when it turns off.
        WireObject<Toggle>(t, "NewGame.genderChangeToggle", (o, tg) => tg.onValueChanged.AddPersistentListener(on => ((NewGame)o).SetGenderChange()));
        WireObject<Button>(t, "NewGame.newGameButton", (o, b) => b.onClick.AddPersistentListener(((NewGame)o).ToNewGame));
        // Each toggle of a row calls its handler with its index when it turns on.
        WireToggleRow(t, "NewGame.actorGenderToggle", (o, i) => ((NewGame)o).SetGender(i + 1));
        WireToggleRow(t, "NewGame.bodyTypToggles", (o, i) => ((NewGame)o).SetBodyTyp(i));
        // The toggle index picks from a fixed table: toggle 0 gives 0.5, 1 gives 0.25, 2 gives 0,
        // 3 gives 0.75 and 4 gives 1. The table's five entries match goodnessToggle's length of 5.
        WireToggleRow(t, "NewGame.goodnessToggle", (o, i) => ((NewGame)o).SetGoodness(new[] { 0.5f, 0.25f, 0f, 0.75f, 1f }[i]));
        // The 15 place toggles give birth place ids 1 to 15.
        WireToggleRow(t, "NewGame.placeToggles", (o, i) => ((NewGame)o).SetBirthPlaceId(i + 1));
        WireToggleRow(t, "NewGame.homeTypToggles", (o, i) => ((NewGame)o).SetHomeTypId(i));
        WireToggleRow(t, "NewGame.setAgeTimeToggles", (o, i) => ((NewGame)o).SetAgetTime(i));
        WireToggleRow(t, "NewGame.setEnemyBornToggles", (o, i) => ((NewGame)o).SetEnemyBorn(i));
        WireToggleRow(t, "NewGame.setHomeAttackToggles", (o, i) => ((NewGame)o).SetHomeAttack(i));
        WireToggleRow(t, "NewGame.setHeirWeakenToggles", (o, i) => ((NewGame)o).SetHeirWeaken(i));
        WireToggleRow(t, "NewGame.setRandomHeirToggles", (o, i) => ((NewGame)o).SetRandomHeir(i));
        WireToggleRow(t, "NewGame.setWorldResourceToggles", (o, i) => ((NewGame)o).SetWorldResource(i));
        for (int n = 0; n < 8; n++)
        {
            // part copies n because the for loop shares one variable. Without the copy, every
            // lambda would see n's final value, 8.
            int part = n;
            // For example, the fourth toggle (index 3) of faceColorToggle3 sends "2,3". The row
            // number is zero-based here, one less than the field name's digit.
            WireToggleRow(t, "NewGame.faceColorToggle" + (n + 1), (o, i) => ((NewGame)o).SetFaceColorTyp(part + "," + i));
        }
        // Each face part's count (faceDateIdText,0-6: parts 1-7, each bounded by its sprite group) and the clothes' (7) step up and down by
        // their buttons; the preview's button draws random looks.
        int[] faceGroups = { 2, 3, 4, 6, 7, 8, 9 };
        Parts(t, "NewGame.faceDateIdText", "UpButton/Button", "DownButton/Button");
        t.wiring["NewGame.faceDateIdText"] = (o, go) =>
        {
            NewGame n = (NewGame)o;
            // i is parsed once at wiring and shared by both buttons' listeners.
            int i = int.Parse(go.name.Split(',')[1]);
            Button up = go.transform.Find("UpButton").GetComponent<Button>(), down = go.transform.Find("DownButton").GetComponent<Button>();
            up.onClick.AddPersistentListener(() => { if (i < 7) n.SetFaceIdUp((i + 1) + "," + faceGroups[i]); else n.SetClothesIndex(1); });
            down.onClick.AddPersistentListener(() => { if (i < 7) n.SetFaceIdDown((i + 1) + "," + faceGroups[i]); else n.SetClothesIndex(-1); });
        };
        Parts(t, "NewGame.baseActorFace", "RandFaceButton/Button");
        t.wiring["NewGame.baseActorFace"] = (o, go) => go.transform.Find("RandFaceButton").GetComponent<Button>().onClick.AddPersistentListener(((NewGame)o).RandFace);
        // The name field's random-name button (RandName).
        Parts(t, "NewGame.inputName", "RandNameButton/Button");
        t.wiring["NewGame.inputName"] = (o, go) => go.transform.Find("RandNameButton").GetComponent<Button>().onClick.AddPersistentListener(((NewGame)o).RandName);
        Parts(t, "NewGame.closeButton", "Button");
        WireObject<Button>(t, "NewGame.closeButton", (o, b) => b.onClick.AddPersistentListener(((NewGame)o).BackToStartMenu));

        // The birth place's sect: its button opens the sect's gong-fa tree.
        Parts(t, "NewGame.placeMassageHolder", "GongFaTreeButton/Button");
        // The GongFaTreeWindow is looked up only when the button is clicked. FindObjectOfType
        // returns null when no active one exists, and the call would then throw.
        t.wiring["NewGame.placeMassageHolder"] = (o, go) => go.transform.Find("GongFaTreeButton").GetComponent<Button>().onClick.AddPersistentListener(() => Object.FindObjectOfType<GongFaTreeWindow>().NewGameGongFaTreeWindow());

        // A sect's gong-fa tree (scenes 2 and 3): one SetGongFaTree entry per gong-fa of the sect.
        Under(t, "GongFaTreeWindow", "gongFaTreeWindow", "gongFaListHolder", "gangPlaceImage", "gangNameText", "gangMassageText", "gangVluaeText", "gangPowerNameText",
            "gangPowerIcon", "gangValueLevelBar", "gangVluaeBack");
        // Each entry of the tree's list is a prefab carrying a SetGongFaTree component, and its
        // icon gets an Image and a PointerEnter.
        t.prefabs["GongFaTreeWindow.gongFaList"] = new[] { "SetGongFaTree" };
        Parts(t, "SetGongFaTree.gongFaIcon", "Image", "PointerEnter");
    }

    /// <summary>
    /// The component is fetched once, when the wiring runs, and handed to the delegate. If T is
    /// absent, the delegate receives null. The assignment replaces any earlier wiring for the key.
    /// </summary>
    static void WireObject<T>(SceneTable t, string key, System.Action<Component, T> wire) where T : Component
    {
        t.wiring[key] = (o, go) => wire(o, go.GetComponent<T>());
    }

    /// <summary>An array of toggles named "field,i": toggle i calls the handler with i when it turns on.</summary>
    static void WireToggleRow(SceneTable t, string key, System.Action<Component, int> handler)
    {
        t.wiring[key] = (o, go) =>
        {
            // The index is parsed at wiring, so each toggle's listener keeps its own i. Only a
            // change to on calls the handler; turning off calls nothing.
            int i = int.Parse(go.name.Split(',')[1]);
            go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) handler(o, i); });
        };
    }
}
