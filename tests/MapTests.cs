using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Walking and travel, places and their people, work, manpower, healing, the gong-fa tree, tips, missions.</summary>
public class MapTests
{
    static DateFile D => DateFile.instance;
    static WorldMapSystem W => WorldMapSystem.instance;
    const string Cells = "WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/";

    /// <summary>A new game in the opening valley (11×11, the hero on its centre 60), the opening event answered.</summary>
    static void NewGame()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Random.InitState(5);
    }

    static void Yes()
    {
        TestGame.RunUntil(() => YesOrNoWindow.instance.yesOrNoIsShow && !OnClick.instance.Over, 10f);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow, 10f);
    }

    static void Click(int place) { Program.Run("click " + Cells + string.Format("WorldMapPlace,{0},{1},{2}", D.mianWorldId, D.mianPartId, place)); }

    /// <summary>Clicks a place twice (select, then go) and waits until the hero stands.</summary>
    static void Go(int place)
    {
        Click(place);
        Click(place);
        TestGame.RunUntil(() => !D.playerMoveing && !W.startPathMove, 30f);
    }

    static int Resource(int index) { return ActorMenu.instance.ActorResource(D.MianActorID())[index]; }

    /// <summary>Picks a region in the region window and confirms; turn reports on the way are closed.</summary>
    static void Travel(int world, int part)
    {
        Program.Run("call WorldMapSystem.ShowPartWorldMapWindow -1");
        Program.Run("click WorldMapSystem/partWorldMapWindow/partWorldView/placeToggles," + world);
        Program.Run(string.Format("click WorldMapSystem/partWorldMapWindow/partWorldView/partWorldButton,{0},{1},{2}", world, part, new List<int>(D.baseWorldDate[world].Keys).IndexOf(part)));
    }

    /// <summary>Travels to a region whose station (built with building 1006) stands on the place.</summary>
    static void TravelTo(int world, int part, int place)
    {
        D.baseWorldDate[world][part][1] = place;
        Travel(world, part);
        Yes();
        TestGame.RunUntil(() =>
        {
            if (UIDate.instance.trunChangeWindow.activeSelf) Program.Run("click UIDate/trunChangeWindow");
            return D.mianPartId == part && !D.doMapMoveing && TestGame.LoadedScene(3);
        }, 120f);
    }

    /// <summary>The place of a part that a template (PalceWorld id) was put on.</summary>
    static int PlaceOf(int part, int template)
    {
        foreach (KeyValuePair<int, Dictionary<int, string>> place in D.newWorldDate[part])
            if (place.Value[999] == template.ToString()) return place.Key;
        return -1;
    }

    [Fact]
    public void WalkingStepsToANeighbourFollowsARouteAndTakesKeysSpendingDayTime()
    {
        NewGame();
        D.mapPlaceShowDate[9999][72] = 0;
        Engine.Step();
        Assert.DoesNotContain("WorldMapPlace,15,9999,72/placeNameText", Program.Show(null));
        // The first click selects the place and draws the route with its cost; the second goes.
        Click(61);
        Assert.Contains("WorldMapPlace,15,9999,61/placeImage/movePathIcon(Clone)/MovePathCostText: <color=#6DB75FFF>1</color>", Program.Show(null));
        Click(61);
        TestGame.RunUntil(() => !D.playerMoveing);
        Assert.Equal((61, 29), (D.mianPlaceId, D.dayTime));
        // Its neighbour 72 is revealed and drawn.
        Assert.Equal(1, D.HaveShow(9999, 72));
        Assert.Contains("WorldMapPlace,15,9999,72/placeNameText: ", Program.Show(null));
        // A far place: three steps along the route.
        Go(48);
        Assert.Equal((48, 26), (D.mianPlaceId, D.dayTime));
        // D steps right.
        Input.Press(KeyCode.D);
        TestGame.RunUntil(() => D.mianPlaceId == 49 && !D.playerMoveing, 5f);
        Assert.Equal(25, D.dayTime);
        Assert.Contains("moveMapPlaceName: Home Valley / ", Program.Show(Program.Find("UIDate")));
    }

    [Fact]
    public void RoutesTakeTheCheapestWayAndStopWhereDayTimeRunsOut()
    {
        NewGame();
        D.newWorldDate[9999][49][86] = "4";
        Assert.Equal(4, D.GetMapMoveNeed(9999, 49));
        // Around the steep place 49; each node holds the day time spent up to it, the start left out.
        Assert.Equal(new[] { "59:1", "48:2" }, Pathfinding.FindPath(60, 48, true).ConvertAll(n => n.placeId + ":" + n.costToHere));
        Assert.Equal(new[] { "61:1", "50:2" }, Pathfinding.FindPath(60, 50, true).ConvertAll(n => n.placeId + ":" + n.costToHere));
        Assert.Equal(new[] { "49:1", "48:2" }, Pathfinding.FindPath(60, 48, false).ConvertAll(n => n.placeId + ":" + n.costToHere));
        Assert.Empty(Pathfinding.FindPath(60, 60, true));
        // With one unit left the route stops after its first step and asks to end the turn.
        D.dayTime = 1;
        Click(48);
        Click(48);
        TestGame.RunUntil(() => YesOrNoWindow.instance.yesOrNoIsShow, 10f);
        Assert.Equal((201, 59, 0), (OnClick.instance.ID, D.mianPlaceId, D.dayTime));
        // A step with no day time asks the same and does not move; Yes ends the turn.
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow, 10f);
        Go(60);
        Assert.Equal((201, 59), (OnClick.instance.ID, D.mianPlaceId));
        int dayTrun = D.dayTrun;
        Yes();
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
        Assert.Equal((dayTrun - 2, D.GetMaxDayTime()), (D.dayTrun, D.dayTime));
    }

    [Fact]
    public void TravelToAnotherRegionSpendsTimeAndMoneyAndBuildsItsMap()
    {
        NewGame();
        // A region without a station cannot be reached.
        Travel(15, 9998);
        Assert.Equal((-1, "That region has no station."), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
        Yes();
        int money = Resource(5), time = D.dayTime, town = PlaceOf(21, 3);
        // A town's station (building 1006) is its region's station from the start.
        Assert.Equal((1006, town), (D.homeBuildingsDate[21][town][4][0], D.baseWorldDate[2][21][1]));
        TravelTo(2, 21, town);
        Assert.Equal((2, 21, town), (D.mianWorldId, D.mianPartId, D.mianPlaceId));
        // 36 days from the opening land to Jade Lake (a turn passes on the way) and 36×1×5 money.
        Assert.Equal((money - 180, D.GetMaxDayTime() - (36 - time)), (Resource(5), D.dayTime));
        string screen = Program.Show(null);
        Assert.Contains("WorldMapPlace,2,21," + town + "/placeNameText: Jade Lake Town", screen);
        Assert.Contains("worldMapNameText: <color=#FBFBFBFF>Jade Lake</color><color=#E1CDAAFF>[Wrenwick]</color>", screen);
    }

    [Fact]
    public void AMeetingInTheTownIsNotOfferedInItsOwnRegion()
    {
        NewGame();
        int town = PlaceOf(1, 1);
        TravelTo(0, 1, town);
        int npc = new List<int>(D.actorsDate.Keys).Find(id => id != D.MianActorID() && D.GetActorDate(id, 8, false) == "1" && int.Parse(D.GetActorDate(id, 11, false)) > 14);
        D.MoveToPlace(1, town, npc);
        Click(town);
        Program.Run("click WorldMapSystem/actorHolder/Actor," + npc);
        Reply(900000001);
        Reply(900100013);
        Program.Run("wait 1");
        Assert.NotNull(Program.Find(Choices + "900800003"));
        Assert.Null(Program.Find(Choices + "900800002"));
    }

    const string Choices = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,";
    const string GoOn = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001";

    /// <summary>Answers the message window: "Go on." where it stands, else its last reply (the people at the hero's place may ask him for things).</summary>
    static void Answer()
    {
        Transform choices = MassageWindow.instance.chooseHolder;
        if (Program.Find(GoOn) != null) Program.Run("click " + GoOn);
        else if (MassageWindow.instance.evenIsShowing && choices.childCount > 0) Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/" + choices.GetChild(choices.childCount - 1).name);
    }

    /// <summary>Clicks the reply once it shows; an event that only says "Go on." (the birth land's greeting, 1046, may come between) is answered first.</summary>
    static void Reply(int id)
    {
        string choice = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + id;
        TestGame.RunUntil(() =>
        {
            if (Program.Find(choice) == null && Program.Find(GoOn) != null) Program.Run("click " + GoOn);
            return Program.Find(choice) != null;
        }, 60f);
        Program.Run("click " + choice);
    }

    [Fact]
    public void TheBirthVillageFoundedOnTheWayBuildsAStationToSetOutFrom()
    {
        TestGame.Start();
        Random.InitState(7);
        TestGame.NewGame();
        Reply(100100002);
        int part = int.Parse(D.GetGangDate(16, 3)), home = int.Parse(D.GetGangDate(16, 4));
        // The hidden places around the village (event 1100) lead to it and its founding (1228 .. 1263);
        // the hero may arrive on one of them.
        const string smoke = "Smoke rises from a village nearby.";
        TestGame.RunUntil(() => Program.Show(null).Contains("You reach the land of your birth.") || Program.Show(null).Contains(smoke));
        if (!Program.Show(null).Contains(smoke))
        {
            Reply(900700001);
            Go(D.GetWorldMapNeighbor(part, home).Find(p => p != home && D.HaveShow(part, p) < 0));
        }
        Reply(110000001);
        Reply(108500001);
        Go(home);
        Reply(122800001);
        Reply(122900001);
        Reply(125500001);
        Program.Run("click HomeSystem/homeSystemButton");
        Program.Run("wait 1");
        Program.Run(string.Format("click HomeSystem/homeSystem/homeMapHolder/HomeMapPlace,{0},{1},1/buildingButton", part, home));
        Program.Run("wait 1");
        Program.Run("click HomeSystem/buildingWindow/buildingTypHolder/buildingTyp,1");
        Program.Run("call HomeSystem.StartNewBuilding");
        Yes();
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Program.Run("call HomeSystem.CloseHomeSystem");
        // Outside a station the region window refuses; the station stands after its two turns.
        int townPart = int.Parse(D.allWorldDate[D.birthWorldId][101]);
        Travel(D.birthWorldId, townPart);
        Assert.Equal("You can set out only from a station.", YesOrNoWindow.instance.yesOrNoMassage.text);
        Yes();
        Program.Run("call WorldMapSystem.ColsePartWorldMapWindow");
        for (int turn = 0; turn < 2; turn++)
        {
            TestGame.RunUntil(() =>
            {
                Answer();
                return !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow() && !UIDate.instance.trunChangeImage[0].gameObject.activeSelf && !W.partWorldMapWindow.activeSelf;
            }, 10f);
            Program.Run("call UIDate.ChangeTrunButton");
            Yes();
            TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
            Program.Run("click UIDate/trunChangeWindow");
        }
        Assert.Equal(new[] { 1, home }, new[] { D.baseWorldDate[D.birthWorldId][part][0], D.baseWorldDate[D.birthWorldId][part][1] });
        TestGame.RunUntil(() => !UIDate.instance.trunChangeImage[0].gameObject.activeSelf, 10f);
        Travel(D.birthWorldId, townPart);
        Yes();
        TestGame.RunUntil(() =>
        {
            if (UIDate.instance.trunChangeWindow.activeSelf) Program.Run("click UIDate/trunChangeWindow");
            Answer();
            return D.mianPartId == townPart && !D.doMapMoveing && TestGame.LoadedScene(3);
        }, 120f);
    }

    [Fact]
    public void TravelCostsTimeMoneyAndFameAndIsRefusedWithoutThem()
    {
        NewGame();
        // Inside a world: ten days. To another: its days and days × factor × 5 money.
        Assert.Equal(new[] { 10, 0, 0 }, W.GetMoveTime(15, 9998));
        Assert.Equal(new[] { 36, 180, 0 }, W.GetMoveTime(2, 21));
        // The question names the land and the region apart.
        Program.Run("call WorldMapSystem.MoveToMap 2 21 0 False True True");
        Assert.Contains("to reach <color=#FBFBFBFF>Jade Lake Wrenwick</color> at ", YesOrNoWindow.instance.yesOrNoMassage.text);
        TestGame.RunUntil(() => !OnClick.instance.Over, 10f);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow, 10f);
        // Fame: 50 for each station held beyond the first, for a region that is none yet.
        D.baseWorldDate[0][1][0] = D.baseWorldDate[1][11][0] = 1;
        Assert.Equal(new[] { 36, 180, 100 }, W.GetMoveTime(2, 21));
        Assert.Equal(new[] { 38, 190, 0 }, W.GetMoveTime(1, 11));
        // Refusals: not enough fame, not enough money, not setting out from a station.
        D.baseWorldDate[2][21][1] = 0;
        Program.Run("call WorldMapSystem.MoveToMap 2 21 0 False True True");
        Assert.Equal((-1, "Not enough fame to travel there."), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
        Yes();
        UIDate.instance.ChangeResource(D.MianActorID(), 5, -Resource(5));
        Program.Run("call WorldMapSystem.MoveToMap 1 11 0 False True True");
        Assert.Equal("Not enough money to travel there.", YesOrNoWindow.instance.yesOrNoMassage.text);
        Yes();
        D.baseWorldDate[15][9999][0] = 0;
        Program.Run("call WorldMapSystem.MoveToMap 1 11 0 False True True");
        Assert.Equal("You can set out only from a station.", YesOrNoWindow.instance.yesOrNoMassage.text);
    }

    [Fact]
    public void LookingAtAPlaceListsItsPeopleByKindAndTalksToThemThere()
    {
        NewGame();
        int town = PlaceOf(21, 3);
        List<int> people = D.HaveActor(21, town, true);
        D.actorsDate[people[0]][6] = "1";
        int far = D.GetWorldMapNeighbor(21, town, 2).Find(p => !D.GetWorldMapNeighbor(21, town).Contains(p));
        TravelTo(2, 21, far);
        // Seen from afar the town's people go unnamed; from next door they are named.
        Click(town);
        Assert.Contains("Actor," + people[1] + "/listActorNameText: <color=#E1CDAAFF>???</color>", Program.Show(null));
        Go(D.GetWorldMapNeighbor(21, town).Find(p => D.GetWorldMapNeighbor(21, far).Contains(p)));
        Click(town);
        // The own tab lists those at peace, the enemy tab the hostile one; nobody else is there.
        Assert.True(W.placeActorToggle[0].isOn && !W.placeActorToggle[2].interactable);
        Assert.Contains("Actor," + people[1] + "/listActorNameText: " + D.GetActorName(people[1]), Program.Show(null));
        // The sect and the rank read apart.
        Assert.Contains("/gangNameText: <color=#E1CDAAFF>" + D.GetGangDate(int.Parse(D.GetActorDate(people[1], 19, false)), 0) + "</color>·<color=", Program.Show(Program.Find("WorldMapSystem/actorHolder/Actor," + people[1])));
        Program.Run("click WorldMapSystem/placeActorToggle,1");
        string list = Program.Show(Program.Find("WorldMapSystem/actorHolder"));
        Assert.Contains("Actor," + people[0] + "/listActorNameText: ", list);
        Assert.DoesNotContain("Actor," + people[1], list);
        // A person elsewhere only gives a tip; at the hero's place a click opens a talk.
        Program.Run("click WorldMapSystem/actorHolder/Actor," + people[0]);
        Assert.Contains("tipsMassage: Too far away to talk.", Program.Show(Program.Find("TipsWindow")));
        Click(town);
        TestGame.RunUntil(() => !D.playerMoveing);
        Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        Assert.True(W.workWindowIsShow && W.allworkButton[0].interactable);
        Program.Run("click WorldMapSystem/actorHolder/Actor," + people[1]);
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing, 10f);
        Assert.Contains("mianActorNameText: " + D.GetActorName(people[1]), Program.Show(Program.Find("MassageWindow")));
    }

    [Fact]
    public void TimedWorkSpendsADayUnitAndGainsThePlacesResource()
    {
        NewGame();
        Go(5);
        int stock = D.GetPlaceResource(9999, 5)[1], cap = int.Parse(D.GetNewMapDate(9999, 5, 2)), wood = Resource(1), time = D.dayTime, power = D.worldResource != 0 ? 2 : 4;
        Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        Program.Run("click WorldMapSystem/workWindow/allworkButton,1");
        Assert.True(W.timeWorkWindow.activeSelf);
        TestGame.RunUntil(() => !W.timeWorkWindow.activeSelf, 30f);
        int got = stock * 40 / 100;
        Assert.InRange(Resource(1) - wood, (got - got * 20 / 100) * power, (got + got * 20 / 100) * power);
        // The place loses a quarter of its cap.
        Assert.Equal((Mathf.Max(stock - Mathf.Max(cap / 4, 1), 0), time - 1), (D.GetPlaceResource(9999, 5)[1], D.dayTime));
        // Without day time it is refused.
        D.dayTime = 0;
        Program.Run("click WorldMapSystem/workWindow/allworkButton,1");
        Assert.Equal((-1, "Not enough day time."), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
    }

    [Fact]
    public void ManpowerIsSentToAPlaceAndCalledBack()
    {
        NewGame();
        D.SetGameLine(10);
        Go(5);
        Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        Program.Run("click WorldMapSystem/workWindow/allworkButton,1");
        Assert.True(W.workTypWindow.activeSelf);
        Program.Run("click WorldMapSystem/workWindow/workTypWindow/workNeedManpowerText");
        Assert.Equal((152, "Send workers here?"), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
        Yes();
        Assert.Equal((2, 1, 1, 4), (D.worldMapWorkState[9999][5], D.manpowerUseList[9999][5][0], D.manpowerUseList[9999][5][1], UIDate.instance.UpdateManpower()));
        Assert.True(D.woodUPList[9999].ContainsKey(5));
        Assert.Contains("workingText: Cut wood", Program.Show(Program.Find("WorldMapSystem/workWindow")));
        // Called back: the work ends and the workers walk home (away from the home village).
        Program.Run("click WorldMapSystem/workWindow/removeWorkButton");
        Assert.Equal(151, OnClick.instance.ID);
        Yes();
        Assert.False(D.HaveWork(9999, 5) || D.woodUPList.ContainsKey(9999));
        Assert.Equal((1, 4), (D.backManpowerList[9999][5][0], UIDate.instance.UpdateManpower()));
        Assert.DoesNotContain("workingText", Program.Show(Program.Find("WorldMapSystem/workWindow")));
        // From the icon of a working place.
        Program.Run("click WorldMapSystem/workWindow/allworkButton,0");
        Program.Run("click WorldMapSystem/workWindow/workTypWindow/workNeedManpowerText");
        Yes();
        Program.Run("wait 0.1");
        Assert.Contains("PlaceNameText: " + D.GetNewMapDate(9999, 5, 98) + "·" + D.GetNewMapDate(9999, 5, 0), Program.Show(Program.Find("UIMove/moveBottomUI/workIconHolder/WorkIcon,9999,5")));
        Program.Run("click UIMove/moveBottomUI/workIconHolder/WorkIcon,9999,5");
        Assert.Equal(155, OnClick.instance.ID);
        Yes();
        Assert.False(D.HaveWork(9999, 5) || D.foodUPList.ContainsKey(9999));
        Program.Run("wait 0.1");
        Assert.Null(Program.Find("UIMove/moveBottomUI/workIconHolder/WorkIcon,9999,5"));
        // A place that needs more workers than are free is refused.
        D.newWorldDate[9999][5][12] = "9";
        Program.Run("click WorldMapSystem/workWindow/allworkButton,2");
        Program.Run("click WorldMapSystem/workWindow/workTypWindow/workNeedManpowerText");
        Assert.Equal((-1, "Not enough workers."), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
    }

    /// <summary>The healer's power: 100 plus half of the hero's skill and of half the family's others', at most 350.</summary>
    static int Healing(int skill)
    {
        int value = 0;
        foreach (int actor in D.GetFamily(false, true)) value += actor == D.MianActorID() ? D.GetActorValue(actor, skill) : D.GetActorValue(actor, skill, false) / 2;
        return Mathf.Min(100 + value / 2, 350);
    }

    [Fact]
    public void HealingTreatsTheFamilyOnceForHerbs()
    {
        NewGame();
        int hero = D.MianActorID();
        D.MakeRandInjury(hero, 0, 300);
        Dictionary<int, int> injuries = new Dictionary<int, int>(D.actorInjuryDate[hero]);
        // 300 herbs at a place without a healer's price of its own (key 89).
        Program.Run("click WorldMapSystem/mapHealingButton,0");
        Assert.Equal((-1, "You need 300 herbs."), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
        Yes();
        UIDate.instance.ChangeResource(hero, 4, 700);
        Program.Run("click WorldMapSystem/mapHealingButton,0");
        Assert.Equal((153, "Pay 300 herbs to have the family's wounds treated?"), (OnClick.instance.ID, YesOrNoWindow.instance.yesOrNoMassage.text));
        Yes();
        int heal = Healing(509);
        foreach (KeyValuePair<int, int> injury in injuries)
            Assert.Equal(Mathf.Max(injury.Value - heal, 0), D.actorInjuryDate[hero].ContainsKey(injury.Key) ? D.actorInjuryDate[hero][injury.Key] : 0);
        Assert.Equal(400, Resource(4));
        Assert.False(W.mapHealingButton[0].interactable || D.mapHealing1);
        // The second kind draws poison out.
        D.actorsDate[hero][51] = "500";
        Program.Run("click WorldMapSystem/mapHealingButton,1");
        Assert.Equal(154, OnClick.instance.ID);
        Yes();
        Assert.Equal((500 - Healing(510), 100), (ActorMenu.instance.Poison(hero, 0), Resource(4)));
    }

    [Fact]
    public void TheGongFaTreeShowsASectsGongFaFromTheRegionWindowAndItsPlace()
    {
        NewGame();
        Assert.False(W.showGongFaTreeButton.interactable);
        Program.Run("call WorldMapSystem.ShowPartWorldMapWindow -1");
        // The window opens on the opening land (world 15): its tree is the home line's.
        Program.Run("click WorldMapSystem/partWorldMapWindow/partWorldView/GongFaTreeButton");
        Assert.Contains("gangNameText: Ancestral Hall", Program.Show(Program.Find("GongFaTreeWindow")));
        Program.Run("click GongFaTreeWindow/gongFaTreeWindow/CloseButton");
        Program.Run("click WorldMapSystem/partWorldMapWindow/partWorldView/placeToggles,2");
        Program.Run("click WorldMapSystem/partWorldMapWindow/partWorldView/GongFaTreeButton");
        string tree = Program.Show(Program.Find("GongFaTreeWindow"));
        Assert.Contains("gangNameText: Jade Lake Sect Hall", tree);
        Assert.Contains("gongFaList(Clone)/gongFaNameText: <color=#E1CDAAFF>Stance Art 150001</color>", tree);
        Program.Run("click GongFaTreeWindow/gongFaTreeWindow/CloseButton");
        Assert.Equal("", Program.Show(Program.Find("GongFaTreeWindow")));
        Program.Run("click WorldMapSystem/partWorldMapWindow/partWorldView/CloseButton");
        // At the sect's hall, its region's station from the start, the place menu shows it too.
        Assert.Equal(PlaceOf(22, 103), D.baseWorldDate[2][22][1]);
        TravelTo(2, 22, PlaceOf(22, 103));
        Program.Run("click WorldMapSystem/showGongFaTreeButton");
        Assert.Contains("gangPowerNameText: Sect Power 3", Program.Show(Program.Find("GongFaTreeWindow")));
    }

    [Fact]
    public void TheTipsLogListsTipsByPage()
    {
        NewGame();
        for (int i = 0; i < 26; i++) TipsWindow.instance.SetTips(19, new[] { "Place " + i }, 60);
        Program.Run("click TipsWindow/tipsButton");
        string log = Program.Show(Program.Find("TipsWindow/tipsReadWindow"));
        Assert.Contains("pagSizeText: 2 / 2", log);
        Assert.Contains("Reached Place 25.", log);
        Program.Run("click TipsWindow/tipsReadWindow/BackButton");
        log = Program.Show(Program.Find("TipsWindow/tipsReadWindow"));
        Assert.Contains("pagSizeText: 1 / 2", log);
        Assert.Contains("Reached Place 0.", log);
        Assert.DoesNotContain("Reached Place 25.", log);
        Program.Run("click TipsWindow/tipsReadWindow/BackButton");
        Assert.Contains("pagSizeText: 2 / 2", Program.Show(Program.Find("TipsWindow/tipsReadWindow")));
        Program.Run("click TipsWindow/tipsReadWindow/CloseButton");
        Assert.False(TipsWindow.instance.tipsReadWindow.activeSelf);
        Assert.Equal(26, D.tipsTextList.Count);
    }

    [Fact]
    public void AMissionAnEventGivesShowsUntilAnotherEventEndsIt()
    {
        NewGame();
        D.SetEvent(new[] { 0, -1, 1262 });
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing, 10f);
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,126200001");
        TestGame.RunUntil(() => MissionSystem.instance.missionBack.activeSelf, 10f);
        Assert.Contains("missionHolder/MissionText,6: Find the lost seal.", Program.Show(Program.Find("MissionSystem")));
        D.SetEvent(new[] { 0, -1, 1074 });
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing, 10f);
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,107400001");
        TestGame.RunUntil(() => !MissionSystem.instance.missionBack.activeSelf, 10f);
        Assert.False(D.missionDate.ContainsKey(6));
    }
}
