using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, the samsara score screen (ActorScore) and the tutorials' hint windows (Teaching) (gaps/scenes.md §6, §7).</summary>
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

        // Each tutorial group (teachingOpening / 100) has a hint at every index its code and events show (0-12); a hint reads "Tip <group>,<index>".
        for (int g = 0; g <= 6; g++)
        {
            Lengths(t, "Teaching", 13, "teaching" + g + "Object", "teaching" + g + "Holder");
            t.prefabs["Teaching.teaching" + g + "Object"] = new[] { "Text" };
            t.wiring["Teaching.teaching" + g + "Object"] = (o, go) => go.GetComponent<Text>().text = "Tip " + go.name.Substring(8).Replace("Object", "").Replace("(Clone)", "");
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
        t.prefabs["ActorScore.studygongFa"] = new[] { "Toggle", "GongFaIcon/Image", "GongFaNameText/Text", "GongFaLevelText/Text", "GongFaFLevelText/Text" };
        t.wiring["ActorScore.studygongFa"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((ActorScore)o).UpdateGongFaInformation(int.Parse(go.name.Split(',')[1])); });
        WireObject<Button>(t, "ActorScore.setGongFaButton", (o, b) => b.onClick.AddPersistentListener(((ActorScore)o).RemoveChooseGongFa));
        Parts(t, "ActorScore.setStudyWindow", "CloseButton/Button");
        t.wiring["ActorScore.setStudyWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((ActorScore)o).CloseSetStudyWindow);
    }
}
