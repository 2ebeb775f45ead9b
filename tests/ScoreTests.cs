using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The samsara score screen after an heir takes over, and the tutorials.</summary>
public class ScoreTests
{
    static DateFile D => DateFile.instance;
    const string Choose = "click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,";
    const string Score = "ActorScore/actorScoreWindow/";
    const string Place = "click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,16,9990,";

    static string Screen(string path) { return Program.Show(Program.Find(path)); }

    /// <summary>Waits for the reply on screen, clicks it and lets a second pass.</summary>
    static void Answer(int reply)
    {
        TestGame.RunUntil(() => Program.Find("MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply) != null);
        Program.Run(Choose + reply);
        Program.Run("wait 1");
    }

    static void Yes()
    {
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
    }

    // ---------------------------------------------------------------- the samsara score screen

    /// <summary>A new game whose hero has earned deeds and has an heir in the family; the hero dies and fate picks the heir.</summary>
    static (int hero, int heir) HeroDiesWithAnHeir()
    {
        TestGame.Start();
        TestGame.NewGame();
        Answer(900700001);
        int hero = D.MianActorID();
        D.AddActorScore(601, 900);
        D.AddActorScore(601, 900);
        D.AddActorScore(101, 250);
        int heir = D.MakeNewActor(102, false, 0, -1, -1, null, null, null, null, 20);
        D.AddActorToFamily(heir, false);
        D.RemoveActor(new List<int> { hero }, true);
        Answer(1102);
        return (hero, heir);
    }

    [Fact]
    public void AfterAnHeirTakesOverTheOldHeroScoreIsSpentOnAPerkAndTheSettingsAndTheNewHeroCarryOn()
    {
        int heir = HeroDiesWithAnHeir().heir;
        Assert.Equal(heir, D.MianActorID());
        Answer(1701);
        Answer(1801);
        // Deeds 601 (category 7) are capped at the base 1000 scaled by the settings (enemy birth 1: +40%); deed 101 (category 2) is under its cap.
        string screen = Screen("ActorScore");
        Assert.Contains("getScoreMassageText: Deeds: 0 / Battles: 250 / Life skills: 0 / Gong-fa: 0 / Home: 0 / Crickets: 0 / Travels: 1400 / Total score: 1650", screen);
        Assert.Contains("scoreBootyName,2: Craft", screen);
        Assert.Equal(-1, D.oldMianActorId);

        // Perk 3 (cost 300): asked (802), taken, its picture shown; its button turns off and 300 points go.
        Program.Run("click " + Score + "scoreBootyButton,2");
        Yes();
        Assert.True(D.makePower);
        Assert.False(ActorScore.instance.scoreBootyButton[2].interactable);
        Assert.Contains("1350</color>", Screen(Score + "allGetScoreText"));
        Assert.True(ActorScore.instance.getImageHolder.gameObject.activeSelf);
        Program.Run("click " + Score + "getImageHolder");
        Yes();
        Assert.False(ActorScore.instance.getImageHolder.gameObject.activeSelf);

        // A world setting changed on the screen is written when it closes (805); a quarter of the points left goes to the new hero's fame.
        int fame = ActorMenu.instance.ActorResource(heir)[6];
        Program.Run("click " + Score + "setEnemyBornToggles,3");
        Assert.Equal(1, D.enemyBorn);
        Program.Run("click " + Score + "CloseButton");
        Yes();
        TestGame.RunUntil(() => !ActorScore.instance.actorScoreWindow.activeSelf);
        Assert.Equal(3, D.enemyBorn);
        Assert.Equal(fame + 1350 * 25 / 100, ActorMenu.instance.ActorResource(heir)[6]);
    }

    /// <summary>
    /// In play: a hero born with a relative (ability 6) minds the valley, catches the cricket the relative tells of and
    /// falls to the valley's foe; the heir chosen from the family (1101, Yes 701) gets event 17 before the foe standing
    /// there, and the screen shows the crickets' points.
    /// </summary>
    [Fact]
    public void ScoreEarnedInPlayReachesTheScreenOfTheHeirChosenFromTheFamily()
    {
        void Play(params string[] lines) { foreach (string line in lines) Program.Run(char.IsDigit(line[0]) ? Choose + line : line); }
        TestGame.Start();
        foreach (string line in new[] { "wait 70", "call Random.InitState 1", "call MainMenu.SetLoadIndex 1", "wait 10", "click NewGame/inputName/RandNameButton",
            "click NewGame/abilityHolder,0/0,6", "click NewGame/newGameButton", "wait 1", "click YesOrNoWindow/yesOrNoWindow/yes", "wait 60" }) Program.Run(line);
        int hut = D.mianPlaceId, heir = D.actorFamilyDate.Find(id => id != D.MianActorID()), side = int.Parse(D.partWorldMapDate[D.mianPartId][98]);
        string place = "click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.mianWorldId + "," + D.mianPartId + ",";
        string west = place + (hut - 1), north = place + (hut - side), relative = "click ActorMenu/actorMenu/listActorsHolder/Actor," + heir;
        Play("100100003", "wait 2", "100200005", "wait 2", "102200001", "wait 15", "click UIDate/trunChangeWindow", "wait 5", "900700001", "wait 2",
            "click UIMove/moveTopUI/ActorMenuButton", "wait 1", relative, "click ActorMenu/actorMenu/actorTalkButton", "wait 1", "900000001", "wait 1", "900100003", "wait 1", "103100001", "wait 3",
            "click GetQuquWindow/getQuquWindow/startTimeBack");
        // The player reaches into the cage whose cricket calls at its loudest.
        GetQuquWindow g = GetQuquWindow.instance;
        int cage = -1;
        TestGame.RunUntil(() => { for (int k = 0; k < g.placeImage.Length; k++) if (g.cricketDate[k][6] >= g.highLevel) cage = k; return cage >= 0; }, 70);
        Play("click GetQuquWindow/getQuquWindow/placeImage," + cage, "wait 8", "103200001", "wait 2", west, west, "wait 5", "106400001", "wait 3");
        // The walk north meets the next search (1310) on the way, or the foe that blocks the road first.
        for (int i = 0; i < 4 && Program.Find(Choose.Substring(6) + "11300001") == null; i++)
        {
            Program.Run(MassageWindow.instance.evenIsShowing && Program.Find(Choose.Substring(6) + "131000001") != null ? Choose + "131000001" : north);
            Program.Run("wait 4");
        }
        Play("11300001", "wait 2", "click StartBattle/startBattleWindow/mianBack/startBattleButton", "wait 150", "click BattleSystem/battleWindow/battleEndWindow/closeBattleEndWindowButton", "wait 5",
            "12100001", "wait 3", "1101", "wait 2", relative, "click ActorMenu/actorMenu/setNewMianActorButton", "wait 1", "click YesOrNoWindow/yesOrNoWindow/yes", "wait 3", "1701", "wait 3", "1801", "wait 3");
        Assert.Equal(heir, D.MianActorID());
        Assert.Contains("Crickets: 200 / Travels: 0 / Total score: 200", Screen(Score + "getScoreMassageText"));
    }

    static void Go(string place)
    {
        Program.Run(place);
        Program.Run(place);
        TestGame.RunUntil(() => !D.playerMoveing && !WorldMapSystem.instance.startPathMove, 30f);
    }

    /// <summary>
    /// The birth village founded as home (seed 7), the hero dies with an heir; the rebuild perk (200) raises two old
    /// buildings on its empty ground, and the home map opened by the heir shows them.
    /// </summary>
    [Fact]
    public void TheRebuildPerkRaisesTwoBuildingsThatStandOnTheFoundedHome()
    {
        TestGame.Start();
        Random.InitState(7);
        TestGame.NewGame();
        Answer(100100002);
        int part = int.Parse(D.GetGangDate(16, 3)), home = int.Parse(D.GetGangDate(16, 4));
        string place = "click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.mianWorldId + "," + part + ",";
        // The hero reaches the land of birth, or one of the hidden places around the village (event 1100) first.
        TestGame.RunUntil(() => Program.Find(Choose.Substring(6) + "110000001") != null || Program.Find(Choose.Substring(6) + "104600001") != null);
        if (Program.Find(Choose.Substring(6) + "110000001") == null)
        {
            Answer(900700001);
            Go(place + D.GetWorldMapNeighbor(part, home).Find(p => p != home && D.HaveShow(part, p) < 0));
        }
        Answer(110000001);
        Answer(108500001);
        Go(place + home);
        foreach (int reply in new[] { 122800001, 122900001, 125500001 }) Answer(reply);
        int heir = D.MakeNewActor(102, false, 0, -1, -1, null, null, null, null, 20);
        D.AddActorToFamily(heir, false);
        D.AddActorScore(101, 250);
        D.RemoveActor(new List<int> { D.MianActorID() }, true);
        foreach (int reply in new[] { 1102, 1701, 1801 }) Answer(reply);
        Program.Run("click " + Score + "scoreBootyButton,1");
        Yes();
        Program.Run("click " + Score + "getImageHolder");
        Yes();
        Program.Run("click " + Score + "CloseButton");
        Yes();
        TestGame.RunUntil(() => !ActorScore.instance.actorScoreWindow.activeSelf);
        Program.Run("click HomeSystem/homeSystemButton");
        Program.Run("wait 1");
        string map = Screen("HomeSystem/homeSystem/homeMapHolder");
        Assert.Equal(2, map.Split("placeName: <color=#E1CDAAFF>Old ").Length - 1);
    }

    [Fact]
    public void AHeroWhoDiesWithoutFamilyCanOnlyEndTheJourney()
    {
        TestGame.Start();
        TestGame.NewGame();
        Answer(900700001);
        D.RemoveActor(new List<int> { D.MianActorID() }, true);
        TestGame.RunUntil(() => Program.Find("MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,1103") != null);
        foreach (int reply in new[] { 1101, 1102 })
            Assert.False(Program.Find("MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply).GetComponent<UnityEngine.UI.Button>().interactable);
        Answer(1103);
        TestGame.RunUntil(() => TestGame.LoadedScene(1));
    }

    [Fact]
    public void APerkDearerThanThePointsLeftIsRefusedAndTheGongFaPerkForgetsTheChosenArt()
    {
        int heir = HeroDiesWithAnHeir().heir;
        D.ChangeActorGongFa(heir, 70401, 100);
        Answer(1701);
        Answer(1801);
        // Of 1650 points perks 6, 5 and 4 leave 150: perk 2 (200) is then refused, its button off and no confirm asked.
        foreach (int perk in new[] { 6, 5, 4 })
        {
            Program.Run("click " + Score + "scoreBootyButton," + (perk - 1));
            Yes();
            Program.Run("click " + Score + "getImageHolder");
            Yes();
        }
        Assert.Contains("150</color>", Screen(Score + "allGetScoreText"));
        Assert.False(ActorScore.instance.scoreBootyButton[1].interactable);
        ActorScore.instance.GetScoreBooty(2);
        Assert.False(YesOrNoWindow.instance.yesOrNoIsShow);

        // Perk 1 (100): the heir's arts, the first class with any shown; the chosen art is forgotten after confirm 803.
        Program.Run("click " + Score + "scoreBootyButton,0");
        Program.Run("wait 1");
        Program.Run("click " + Score + "setStudyWindow/gongFaHolder/GongFa,70401");
        Program.Run("click " + Score + "setStudyWindow/setGongFaButton");
        Yes();
        Assert.Equal(0, D.actorGongFas[heir][70401][0]);
        Assert.Contains("50</color>", Screen(Score + "allGetScoreText"));
    }

    // ---------------------------------------------------------------- the tutorials

    static void Menu()
    {
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null && Program.Find("MainMenu/mainMenu/buttonText,2") != null);
    }

    static void OpenTutorial(int id)
    {
        Program.Run("click MainMenu/teachingWindow/teachingBack," + id);
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
    }

    static void Walk(int place)
    {
        Program.Run(Place + place);
        Program.Run(Place + place);
        Program.Run("wait 3");
    }

    /// <summary>The end of a lesson (13016) takes the player back to the menu with the tutorial window open.</summary>
    static void EndLesson()
    {
        Answer(1301601);
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null && MainMenu.instance.teachingWindow.activeSelf, 300f);
    }

    [Fact]
    public void TheFirstTutorialIsPlayedFromTheMenuToItsEndAndOpensTheNext()
    {
        TestGame.Start();
        Menu();
        Program.Run("click MainMenu/mainMenu/buttonText,2");
        Yes();
        Assert.Contains("teachingBack,0/teachingNameText,0: Walking", Screen("MainMenu/teachingWindow"));
        Assert.DoesNotContain("teachingBack,1", Screen("MainMenu/teachingWindow"));
        OpenTutorial(0);
        Assert.Equal(14, D.mianPlaceId);
        Answer(1300001);
        // West to the hut: its lock, worn as a charm through the sheet (hints 1, 3 on the lock, 5), then the master in the middle.
        Walk(13);
        Answer(1300401);
        Answer(1300501);
        Assert.Contains("teaching1Holder,1/teaching1Object,1(Clone): Wear the lock as a charm from your sheet, then close it.", Screen("Teaching"));
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Program.Run("click ActorMenu/actorMenu/actorEquipToggle");
        Program.Run("wait 1");
        int charm = D.nextItemId - 1;
        Assert.Contains("Equip," + charm + "/teaching1Object,3(Clone): Drag the lock onto a free charm slot.", Screen("ActorMenu"));
        Program.Run("drag ActorMenu/actorMenu/actorEquips/equipHolders,0/Equip," + charm + " ActorMenu/actorMenu/actorEquips/EquipIcon,311");
        Assert.Equal((102, charm.ToString()), (D.teachingOpening, D.GetActorDate(D.MianActorID(), 311, false)));
        Program.Run("click ActorMenu/actorMenu/closeButton");
        Answer(1301701);
        Assert.DoesNotContain("Close the sheet.", Screen("Teaching"));
        Walk(12);
        Answer(1300901);
        EndLesson();
        string window = Screen("MainMenu/teachingWindow");
        Assert.Contains("teachingBack,0/teachingEnd,0/teachingEndText,0: Done", window);
        Assert.Contains("teachingBack,1/teachingNameText,1: Gathering", window);
        Assert.Equal(1, D.teachingId);
        Assert.False(MainMenu.instance.startGameButton.interactable);
    }

    [Fact]
    public void TheGatheringTutorialAfterAnotherLessonGathersFetchesItsToolAndMakesItsGoods()
    {
        TestGame.Start();
        Menu();
        // A first lesson left early, after its lock was made: the next lesson's world numbers its items afresh (the tool is 1000004).
        Program.Run("call MainMenu.OpenTeaching 0");
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        Answer(1300001);
        Walk(13);
        Answer(1300401);
        Answer(1300501);
        D.teachingOpening = 101;
        D.SetEvent(new[] { 0, -1, 13016 }, true, true);
        EndLesson();
        OpenTutorial(1);
        Answer(1310001);
        Walk(11);
        Program.Run(Place + 11);
        Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        Program.Run("click WorldMapSystem/workWindow/allworkButton,1");
        Answer(1310701);
        Answer(1310801);
        Walk(12);
        Answer(1311101);
        Answer(1311301);
        Answer(1311401);
        const string Building = "HomeSystem/buildingWindow/buildingMassageWindow/", Make = "MakeSystem/makeWindowBack/";
        Program.Run("click HomeSystem/homeSystemButton");
        Program.Run("wait 1");
        Program.Run("click HomeSystem/homeSystem/homeMapHolder/HomeMapPlace,9990,12,4/buildingButton");
        Program.Run("click " + Building + "warehouseButton");
        foreach (string item in new[] { "1000004", "5003" })
            Program.Run("drag Warehouse/warehouseWindow/warehouseItemHolder,0/WarehouseItem," + item + " Warehouse/warehouseWindow/actorItemDes");
        Program.Run("click Warehouse/warehouseWindow/CloseButton");
        Assert.Contains("Open the workshop and make goods.", Screen("Teaching"));
        Program.Run("click " + Building + "openMakeWindowButton");
        Program.Run("click " + Make + "mianItemHolder/Item,1000004");
        Program.Run("click " + Make + "secondItemHolder/Item,5003");
        Program.Run("click " + Make + "MakeWindow,0/addResourceLevelButton,0");
        Program.Run("click " + Make + "MakeWindow,0/startWorkButton,0");
        Yes();
        Program.Run("click " + Make + "makeingImage/getItemButton");
        Program.Run("click " + Make + "CloseButton");
        Program.Run("call HomeSystem.CloseHomeSystem");
        Answer(1311501);
        EndLesson();
        Assert.Equal(2, D.teachingId);
    }

    [Fact]
    public void TheSparTutorialShowsItsBattleLessonsInTurnAndEnds()
    {
        TestGame.Start();
        Menu();
        Program.Run("call MainMenu.OpenTeaching 2");
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        Random.InitState(2);
        Answer(1320001);
        Answer(1320601);
        const string Fight = "BattleSystem/battleWindow/";
        Program.Run("click StartBattle/startBattleWindow/mianBack/startBattleButton");
        Answer(1320701);
        Program.Run("set " + Fight + "actorNeedRangeSlider 40");
        Answer(1322201);
        // Resumed, the pupil closes to 40 (13209); his strikes begin: a missed sweep (13210, 13213), two extra turns (13214), the guard learned.
        Program.Run("click " + Fight + "timePauseButton");
        Answer(1320901);
        Program.Run("click " + Fight + "timePauseButton");
        Answer(1321001);
        Answer(1321301);
        Answer(1321401);
        Assert.Equal(303, D.teachingOpening);
        // The guard, used whenever it lights, resumes the fight and brings it to its end.
        string guard = "click " + Fight + "actorGongFaHolder,0/BattleGongFa,80605/GongFaIcon,80605";
        Program.Run(guard);
        Assert.False(BattleSystem.instance.timePause);
        TestGame.RunUntil(() => Program.Run(guard) == "" && BattleSystem.instance.battleEndWindow.activeSelf, 300f);
        Program.Run("click " + Fight + "battleEndWindow/closeBattleEndWindowButton");
        Answer(1323001);
        EndLesson();
        Assert.Equal(3, D.teachingId);
    }

    [Fact]
    public void TheLastTutorialShowsItsOwnHintsAndUnlocksStartGameAndAFinishedTutorialCountsOnce()
    {
        TestGame.Start();
        Menu();
        Program.Run("call MainMenu.OpenTeaching 5");
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        // A tutorial already loading refuses another.
        Program.Run("call MainMenu.OpenTeaching 0");
        Assert.Equal(600, D.teachingOpening);
        Answer(1350001);
        Assert.Contains("teaching6Holder,0/teaching6Object,0(Clone): Open the region map.", Screen("Teaching"));
        Answer(1350101);
        EndLesson();
        Yes();
        Assert.Equal(7, D.teachingId);
        Assert.True(MainMenu.instance.startGameButton.interactable);
        Assert.False(MainMenu.instance.offTeaching.gameObject.activeSelf);

        // The first tutorial played again leaves the count where it is, also after the next start.
        OpenTutorial(0);
        Answer(1300001);
        D.teachingOpening = 103;
        D.SetEvent(new[] { 0, -1, 13016 }, true, true);
        EndLesson();
        Engine.Reset();
        Scenes.Start();
        Menu();
        Assert.Equal(7, D.teachingId);
    }

    [Fact]
    public void TurningTutorialsOffUnlocksStartGameAndIsKept()
    {
        TestGame.Start();
        Menu();
        Program.Run("click MainMenu/mainMenu/buttonText,2");
        Yes();
        Assert.False(MainMenu.instance.startGameButton.interactable);
        Program.Run("click MainMenu/teachingWindow/offTeaching");
        Assert.True(MainMenu.instance.startGameButton.interactable);
        Program.Run("click MainMenu/teachingWindow/BackButton");
        Assert.False(MainMenu.instance.teachingWindow.activeSelf);
        Engine.Reset();
        Scenes.Start();
        Menu();
        Assert.True(D.teachingOff && MainMenu.instance.startGameButton.interactable);
    }
}
