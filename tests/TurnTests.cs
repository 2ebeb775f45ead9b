using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The end of a turn, the NPCs' life and ageing.</summary>
public class TurnTests
{
    static DateFile D => DateFile.instance;

    /// <summary>A new game, its opening event answered, so the map takes the player's orders.</summary>
    static void NewGame()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Random.InitState(7);
    }

    /// <summary>Ends the turn as the player does (the button, then Yes on the warnings) and waits for the report.</summary>
    static void EndTurn()
    {
        Program.Run("click UIMove/moveTopUI/ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoIsShow)
        {
            TestGame.RunUntil(() => !OnClick.instance.Over);
            Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        }
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
    }

    static string Report() { return Program.Show(Program.Find("UIDate/trunChangeWindow")); }

    /// <summary>The living people on the map, other than the main actor.</summary>
    static List<int> Npcs()
    {
        List<int> npcs = new List<int>();
        foreach (KeyValuePair<int, Dictionary<int, List<int>>> life in D.actorLife)
            if (life.Key != D.MianActorID() && life.Value.ContainsKey(11) && D.GetActorDate(life.Key, 26, false) == "0" && D.GetActorDate(life.Key, 8, false) == "1")
                npcs.Add(life.Key);
        return npcs;
    }

    [Fact]
    public void EndingTheTurnAdvancesTheTermPaysWorkBuildsReportsAndSaves()
    {
        NewGame();
        int part = int.Parse(D.GetGangDate(16, 3)), place = int.Parse(D.GetGangDate(16, 4)), hero = D.MianActorID();
        int dayTrun = D.dayTrun, year = D.year;
        // Food work booked at the home village (as the manpower job books it), and a building
        // there one turn from done.
        Program.Run(string.Format("call UIDate.UPlistAdd 0 {0} {1} 1", part, place));
        D.SetHomeMapShow(part, place, true);
        int slot = new List<int>(D.homeBuildingsDate[part][place].Keys).Find(k => D.homeBuildingsDate[part][place][k][0] == 0);
        D.SetHomeBuildingValue(part, place, slot, 0, 1002);
        D.SetHomeBuildingValue(part, place, slot, 1, 1);
        D.SetHomeBuildingValue(part, place, slot, 3, 1);
        D.dayTime = 3;
        // The food income is the work's yield less the buildings' upkeep.
        int food = ActorMenu.instance.ActorResource(hero)[0], income = UIDate.instance.ResourceUPValue(0, D.foodUPList);
        Assert.True(UIDate.instance.GetWorkPower(0, part, place) > 0);

        EndTurn();
        Assert.Equal((dayTrun - 2, year, D.GetMaxDayTime()), (D.dayTrun, D.year, D.dayTime));
        Assert.Equal(food + income, ActorMenu.instance.ActorResource(hero)[0]);
        Assert.Equal(0, D.homeBuildingsDate[part][place][slot][3]);
        string report = Report();
        Assert.Contains("mianTrunText: Now: " + D.solarTermsDate[D.dayTrun][0], report);
        Assert.Contains("trunSaveText: Saved.", report);
        // The opening region's report lists no events, only the quiet-turn icon.
        Assert.Equal("TrunEventIcon,0", UIDate.instance.trunEventHolder.GetChild(UIDate.instance.trunEventHolder.childCount - 1).name);
        // The autosave reads back with the new date.
        TestGame.RunUntil(() => SaveDateFile.instance.LoadSaveDate(SaveDateFile.instance.dateId)?._dayTrun == D.dayTrun, 30f);

        Program.Run("click UIDate/trunChangeWindow");
        TestGame.RunUntil(() => !UIDate.instance.trunChangeWindow.activeSelf && !YesOrNoWindow.instance.MaskShow(), 10f);
        Program.Run("click UIDate/trunDisk");
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 10f);
        Assert.Contains("mianTrunText: Now: " + D.solarTermsDate[D.dayTrun][0], Report());
    }

    [Fact]
    public void NpcsLiveTheirTurn()
    {
        NewGame();
        List<int> npcs = Npcs();
        Dictionary<int, string> where = new Dictionary<int, string>(), mood = new Dictionary<int, string>();
        foreach (int npc in npcs)
        {
            where[npc] = string.Join(",", D.actorLife[npc][11]);
            mood[npc] = D.GetActorDate(npc, 4, false);
        }
        int messages = 0;
        foreach (List<int[]> log in D.actorLifeMassage.Values) messages += log.Count;

        EndTurn();
        Assert.False(UIDate.instance.doAIChange);
        int moved = 0, moodChanged = 0, after = 0;
        foreach (int npc in npcs)
        {
            if (where[npc] != string.Join(",", D.actorLife[npc][11])) moved++;
            if (mood[npc] != D.GetActorDate(npc, 4, false)) moodChanged++;
        }
        foreach (List<int[]> log in D.actorLifeMassage.Values) after += log.Count;
        Assert.True(moved > 0 && moodChanged > 0 && after > messages, moved + " moved, " + moodChanged + " changed mood, " + (after - messages) + " messages");
        // Everyone who acted gets the gong-fa re-equip; the player does not act.
        Assert.Equal(npcs.Count, UIDate.instance.doEquipActors[0].Count + UIDate.instance.doEquipActors.GetValueOrDefault(1, new List<int>()).Count);
        Assert.DoesNotContain(D.MianActorID(), UIDate.instance.doEquipActors[0]);
    }

    [Fact]
    public void ThePeopleAtTheHerosPlaceTurnToHim()
    {
        TestGame.Start();
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
        Random.InitState(7);
        TestGame.NewGame();
        // The old hut made home, where its villagers live.
        foreach (string reply in new[] { "100100001", "900700001" }) Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply);
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Random.InitState(7);
        for (int turn = 0; turn < 3 && !MassageWindow.instance.evenIsShowing; turn++)
        {
            EndTurn();
            Program.Run("click UIDate/trunChangeWindow");
            TestGame.RunUntil(() => !UIDate.instance.trunChangeWindow.activeSelf, 10f);
            Engine.Run(10f);
        }
        // Someone standing where he stands asks him for a thing (the people's events 201-233).
        int asker = MassageWindow.instance.mianEventDate[1];
        Assert.InRange(MassageWindow.instance.mianEventDate[2], 201, 233);
        Assert.NotEqual(D.MianActorID(), asker);
        Assert.Equal(new List<int> { D.mianPartId, D.mianPlaceId }, D.actorLife[asker][11]);
    }

    [Fact]
    public void BirthdaysAgeThePeopleAndTheQuarterAgesTheCrickets()
    {
        NewGame();
        int npc = Npcs()[0], hero = D.MianActorID();
        int age = int.Parse(D.GetActorDate(npc, 11, false)), health = ActorMenu.instance.Health(npc);
        int ququ = D.MakRandQuqu(0);
        D.GetItem(hero, ququ, 1, false);
        int ququAge = int.Parse(D.GetItemDate(ququ, 2007));
        // The coming turn is term 10, the quarter on which crickets age; the NPC was born in it.
        D.dayTrun = 12;
        D.actorsDate[npc][25] = "10";

        EndTurn();
        Assert.Equal(age + 1, int.Parse(D.GetActorDate(npc, 11, false)));
        Assert.Equal(health - 1, ActorMenu.instance.Health(npc));
        Assert.Equal(ququAge + 1, int.Parse(D.GetItemDate(ququ, 2007)));
    }

    [Fact]
    public void TheTurnThatEndsAYearStartsTheNextOne()
    {
        NewGame();
        int npc = Npcs()[0], year = D.year;
        D.actorsDate[npc][11] = "41";
        D.dayTrun = 2;
        EndTurn();
        Assert.Equal((year + 1, D.GetMaxTrun()), (D.year, D.dayTrun));
        // The calendar counts down: a year opens in spring.
        Assert.Contains("mianTrunText: Now: Spring Starts Spring", Report());
        // The new year's term renames everyone's generation (one a 20 years of age).
        Assert.Equal("2", D.GetActorDate(npc, 1, false));
    }

    [Fact]
    public void ADeathLeavesItsPlaceAndAMainActorsDeathAnHeir()
    {
        NewGame();
        int hero = D.MianActorID(), npc = Npcs()[0], heir = Npcs()[1];
        D.AddActorToFamily(heir, true);
        D.actorsDate[npc][12] = "0";
        D.actorsDate[hero][12] = "0";

        EndTurn();
        Assert.Equal(("1", "1"), (D.GetActorDate(npc, 26, false), D.GetActorDate(hero, 26, false)));
        Assert.DoesNotContain(npc, Npcs());
        Assert.True(D.actorLife[npc].ContainsKey(11));
        // The game waits for the heir (event 11) and does not save meanwhile.
        Assert.True(D.setNewMianActor);
        Assert.Contains(D.eventId, e => e[2] == 11);
        Assert.Contains("trunSaveText: Not saved: an heir must be chosen.", Report());
        D.SetNewMianActor(true);
        Assert.Equal(heir, D.MianActorID());
    }

    [Fact]
    public void TheReportListsTheTurnsEventsOutsideTheOpeningRegionAndASilentTurnNeitherShowsNorSaves()
    {
        NewGame();
        int part = int.Parse(D.GetGangDate(16, 3)), place = int.Parse(D.GetGangDate(16, 4)), dayTrun = D.dayTrun;
        D.SetHomeMapShow(part, place, true);
        D.SetHomeBuildingValue(part, place, 0, 0, 1002);
        D.SetHomeBuildingValue(part, place, 0, 1, 1);
        D.SetHomeBuildingValue(part, place, 0, 3, 1);
        Program.Run("call UIDate.ChangeTrun False");
        TestGame.RunUntil(() => D.dayTrun == dayTrun - 2 && D.dayTime == D.GetMaxDayTime(), 30f);
        Engine.Run(10f);
        Assert.False(UIDate.instance.trunChangeWindow.activeSelf);
        Assert.NotEqual(D.dayTrun, SaveDateFile.instance.LoadSaveDate(SaveDateFile.instance.dateId)?._dayTrun);

        // Outside the opening region a finished building shows as its event icon.
        D.partWorldMapDate[D.mianPartId][101] = "1";
        D.SetHomeBuildingValue(part, place, 0, 3, 1);
        EndTurn();
        Assert.NotNull(UIDate.instance.trunEventHolder.Find(string.Format("TrunEventIcon,55,{0},{1},1002", part, place)));
    }

    /// <summary>An art people come by in their turn is a book (500000 + art) or a copy (700000 + art): both have their rows.</summary>
    [Fact]
    public void EveryArtPeopleComeByAsABookHasItsBookAndItsCopy()
    {
        TestGame.Start();
        TestGame.RunUntil(() => TestGame.LoadedScene(1));
        foreach (int art in D.allGongFaKey)
            if (D.gongFaDate[art][15] == "1")
                Assert.True(D.presetitemDate.ContainsKey(500000 + art) && D.presetitemDate.ContainsKey(700000 + art), "art " + art);
    }

    [Fact]
    public void SectPeopleSpendTheirHerbsOnVenoms()
    {
        NewGame();
        // The sect people (gang column 1 set) with herbs enough for AIShoping's price; they buy from row 104.
        List<int> sect = Npcs().FindAll(npc => D.GetGangDate(int.Parse(D.GetActorDate(npc, 19, false)), 1) != "0");
        foreach (int npc in sect) UIDate.instance.ChangeResource(npc, 4, 1000, false);
        int Venom(int npc) => D.actorItemsDate.ContainsKey(npc) ? new List<int>(D.actorItemsDate[npc].Keys).Find(item => D.GetItemDate(item, 5) == "30") : 0;
        EndTurn();
        int holder = sect.Find(npc => Venom(npc) != 0), venom = Venom(holder);
        Assert.Contains(D.GetItemDate(venom, 999), new[] { "8301", "8302" });
        // The purchase stands in the buyer's life log: herbs (4) spent on the venom.
        Assert.Contains(D.actorLifeMassage[holder], m => m[0] == 60 && m[5] == 4 && m[6] == int.Parse(D.GetItemDate(venom, 999)));
    }
}
