using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, the samsara score screen (ActorScore) and the tutorials' hint windows (Teaching).</summary>
public static partial class Scenes
{
    static partial void ScoreScene(SceneTable t)
    {
        // The menu's tutorial window: tutorial i's entry (teachingBack,i) shows once it is open and starts it; its "done" mark (teachingEnd,i) once it is finished.
        Under(t, "MainMenu", "teachingBack", "teachingEnd", "teachingNameText", "teachingMassageText", "teachingTypText");
        Under(t, "MainMenu", "teachingEnd", "teachingEndText");
        Parts(t, "MainMenu.teachingBack", "Button");
        WireObject<Button>(t, "MainMenu.teachingBack", (o, b) => b.onClick.AddPersistentListener(() => ((MainMenu)o).OpenTeaching(int.Parse(b.name.Split(',')[1]))));
        WireObject<Toggle>(t, "MainMenu.offTeaching", (o, tg) => tg.onValueChanged.AddPersistentListener(on => ((MainMenu)o).SetTeachingOff()));
        Parts(t, "MainMenu.teachingWindow", "BackButton/Button");
        t.wiring["MainMenu.teachingWindow"] = (o, go) => go.transform.Find("BackButton").GetComponent<Button>().onClick.AddPersistentListener(((MainMenu)o).BackToMainWindow);

        // Each tutorial group (teachingOpening / 100, tutorial n being group n + 1) has a hint at every index its code and events show (0-12);
        // a hint reads what the code that shows it waits for (ActorMenu, WorldMapSystem, HomeSystem, MakeSystem, BattleSystem, the END&130031 replies).
        var hints = new Dictionary<string, string>
        {
            ["1,1"] = "Wear the lock as a charm from your sheet, then close it.", ["1,3"] = "Drag the lock onto a free charm slot.", ["1,5"] = "Close the sheet.",
            ["2,0"] = "Walk to the hills west of the village.", ["2,1"] = "Open the work menu of the hills.", ["2,2"] = "Pick a resource and work for it.",
            ["2,3"] = "You found an item: it is in your pack.", ["2,4"] = "Go to the village in the middle of the field.", ["2,5"] = "Open your home here.",
            ["2,6"] = "Make goods at the workshop.", ["2,7"] = "Take the raw ore and the hand tool from the warehouse.", ["2,8"] = "Open the workshop and make goods.",
            ["2,9"] = "Put the hand tool in the tool slot.", ["2,10"] = "Put the raw ore in the material slot.", ["2,11"] = "Start making.", ["2,12"] = "Your goods are made.",
            ["3,0"] = "Set the range slider to 4.0.", ["3,1"] = "At range 4.0 your kick reaches him.", ["3,2"] = "Press the pause button to fight on.",
            ["3,3"] = "Press the pause button to go on.", ["3,6"] = "Use the guard when it lights up.",
            ["4,0"] = "Open your home here.", ["4,1"] = "Click the study hall.", ["4,2"] = "Open its study window.", ["4,3"] = "Choose a book to read.", ["4,4"] = "Start reading.",
            ["4,7"] = "Choose an art to practise.", ["4,8"] = "Practise this art.", ["4,9"] = "Choose an art for the breakthrough.", ["4,10"] = "Start the breakthrough.",
            ["4,11"] = "Pick tiles on the disk to reach the goal.",
            ["5,0"] = "Open your sheet at its gong-fa page.", ["5,3"] = "Set the first qi value to 60.", ["5,4"] = "Set the second qi value to 35.",
            ["5,5"] = "Set the third qi value to 50.", ["5,6"] = "Set qi to 60 35 and 50: then the sheet can close.", ["5,7"] = "Qi is set: close the sheet.",
            ["6,0"] = "Open the region map.",
        };
        for (int g = 0; g <= 6; g++)
        {
            Lengths(t, "Teaching", 13, "teaching" + g + "Object", "teaching" + g + "Holder");
            t.prefabs["Teaching.teaching" + g + "Object"] = new[] { "Text" };
            t.wiring["Teaching.teaching" + g + "Object"] = (o, go) => go.GetComponent<Text>().text = hints.GetValueOrDefault(go.name.Substring(8).Replace("Object", "").Replace("(Clone)", ""), "");
        }

        // Tutorial 3 locks the practice window's tabs by their buttons "Image" (HomeSystem.OpenStudyWindow at 400-402); a tab's button shows its panel.
        if (!t.parts.ContainsKey("HomeSystem.studyWindowImage"))
        {
            Parts(t, "HomeSystem.studyWindowImage", "Image/Button");
            t.wiring["HomeSystem.studyWindowImage"] = (o, go) => go.transform.Find("Image").GetComponent<Button>().onClick.AddPersistentListener(() => ((HomeSystem)o).MoveStudyImage(int.Parse(go.name.Split(',')[1])));
        }

        // The score window: the life's score (massageDate[15][3] has 8 labels), the 6 perks of ScoreBooty_Date, the 4 choices of each world setting.
        Under(t, "ActorScore", "actorScoreWindow", "getScoreMassageText", "uiText", "scoreBootyName", "scoreBootyValue", "scoreBaseMassage", "scoreBootyButton", "actorName", "actorFace",
            "setAgeTimeToggles", "setEnemyBornToggles", "setEnemySizeToggles", "setXXSpeedToggles", "setWorldResourceToggles", "allGetScoreText", "setStudyWindow", "setStudyWindowMask", "getImageHolder");
        Lengths(t, "ActorScore", 8, "uiText");
        Lengths(t, "ActorScore", 6, "scoreBootyName", "scoreBootyValue", "scoreBootyButton", "getImage", "getImageName", "getImageMassage");
        Lengths(t, "ActorScore", 4, "setAgeTimeToggles", "setEnemyBornToggles", "setEnemySizeToggles", "setXXSpeedToggles", "setWorldResourceToggles");
        // Perk button i takes perk i + 1; a toggle of a row sets that setting to its index; the close button asks 805.
        WireObject<Button>(t, "ActorScore.scoreBootyButton", (o, b) => b.onClick.AddPersistentListener(() => ((ActorScore)o).GetScoreBooty(int.Parse(b.name.Split(',')[1]) + 1)));
        WireToggleRow(t, "ActorScore.setAgeTimeToggles", (o, i) => ((ActorScore)o).SetAgetTime(i));
        WireToggleRow(t, "ActorScore.setEnemyBornToggles", (o, i) => ((ActorScore)o).SetEnemyBorn(i));
        WireToggleRow(t, "ActorScore.setEnemySizeToggles", (o, i) => ((ActorScore)o).SetEnemySize(i));
        WireToggleRow(t, "ActorScore.setXXSpeedToggles", (o, i) => ((ActorScore)o).SetXXLevel(i));
        WireToggleRow(t, "ActorScore.setWorldResourceToggles", (o, i) => ((ActorScore)o).SetWorldResource(i));
        foreach (string f in new[] { "setAgeTimeToggles", "setEnemyBornToggles", "setEnemySizeToggles", "setXXSpeedToggles", "setWorldResourceToggles" }) Parts(t, "ActorScore." + f, "Toggle");
        Parts(t, "ActorScore.actorScoreWindow", "CloseButton/Button");
        t.wiring["ActorScore.actorScoreWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((ActorScore)o).CloseActorScoreWindow);

        // A perk's picture: perk n shows getImage[n - 1] with its name and text; a click on it asks 804 and fades it.
        Under(t, "ActorScore", "getImageHolder", "getImage");
        Under(t, "ActorScore", "getImage", "getImageName", "getImageMassage");
        Parts(t, "ActorScore.getImageHolder", "Button");
        WireObject<Button>(t, "ActorScore.getImageHolder", (o, b) => b.onClick.AddPersistentListener(((ActorScore)o).ShowEndMassage));

        // Perk 1's window: a toggle per gong-fa class "baseMianActorGongFa,<class>" (0-13) lists the hero's arts of that class; an art "GongFa,<id>" is chosen; the button asks 803.
        Under(t, "ActorScore", "setStudyWindow", "gongFaBackImage", "gongFaHolder", "setGongFaButton", "gongFaListHolder");
        Under(t, "ActorScore", "gongFaListHolder", "baseMianActorGongFa");
        Lengths(t, "ActorScore", 14, "baseMianActorGongFa");
        Parts(t, "ActorScore.baseMianActorGongFa", "Toggle", "LevelText/Text", "FamilyLevelText/Text", "GongFaNumberText/Text");
        WireToggleRow(t, "ActorScore.baseMianActorGongFa", (o, i) => ((ActorScore)o).SetGongFa(i));
        Parts(t, "ActorScore.gongFaHolder", "ToggleGroup");
        t.prefabs["ActorScore.studygongFa"] = new[] { "Toggle", "GongFaIcon/Image", "GongFaNameText/Text", "GongFaLevelText/Text", "GongFaFLevelText/Text", "PointerEnter" };
        t.wiring["ActorScore.studygongFa"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((ActorScore)o).UpdateGongFaInformation(int.Parse(go.name.Split(',')[1])); });
        WireObject<Button>(t, "ActorScore.setGongFaButton", (o, b) => b.onClick.AddPersistentListener(((ActorScore)o).RemoveChooseGongFa));
        Parts(t, "ActorScore.setStudyWindow", "CloseButton/Button");
        t.wiring["ActorScore.setStudyWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((ActorScore)o).CloseSetStudyWindow);
    }
}
