using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The home village, its buildings, workers and shops, study, the warehouse and the cricket box.</summary>
public class HomeTests
{
    static DateFile D => DateFile.instance;
    static HomeSystem H => HomeSystem.instance;
    const string Map = "HomeSystem/homeSystem/homeMapHolder/";
    const string Window = "HomeSystem/buildingWindow/";

    int part, place, hero;

    /// <summary>The home place as the building tips name it.</summary>
    string HomeName => D.partWorldMapDate[part][0] + "·" + D.GetNewMapDate(part, place, 0);

    /// <summary>A new game (with these creation-screen picks, if any) whose hero has founded the home village, with its home list open.</summary>
    void Home(params string[] picks)
    {
        TestGame.Start();
        Random.InitState(5);
        if (picks.Length == 0) TestGame.NewGame();
        else
        {
            TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
            Program.Run("call MainMenu.SetLoadIndex 1");
            TestGame.RunUntil(() => TestGame.LoadedScene(2) && NewGame.instance != null);
            foreach (string pick in picks) Program.Run("click NewGame/" + pick);
            Program.Run("click NewGame/inputName/RandNameButton");
            Program.Run("click NewGame/newGameButton");
            Yes();
            TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        }
        const string choices = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/";
        // The opening's first reply makes the hut the home village (event 1263's end).
        Program.Run("click " + choices + "Choose,100100001");
        part = D.mianPartId;
        place = D.mianPlaceId;
        hero = D.MianActorID();
        Open();
    }

    void Open()
    {
        Program.Run("click HomeSystem/homeSystemButton");
        Program.Run("wait 1");
    }

    /// <summary>Clicks a building slot of the map (4 is the centre, the Main Hall).</summary>
    void Slot(int index)
    {
        Program.Run("click " + Map + string.Format("HomeMapPlace,{0},{1},{2}/buildingButton", part, place, index));
        Program.Run("wait 1");
    }

    static void Yes()
    {
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
    }

    /// <summary>Closes the home windows, ends the turn as the player does and opens the home list again.</summary>
    void EndTurn()
    {
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Program.Run("call HomeSystem.CloseHomeSystem");
        Program.Run("wait 1");
        Program.Run("call UIDate.ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoWindow.gameObject.activeSelf) Yes();
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
        Program.Run("click UIDate/trunChangeWindow");
        Program.Run("wait 1");
        Open();
    }

    /// <summary>Buys one of an item from a villager's pack at the home place, with the home closed, and opens the home again.</summary>
    int Buy(int baseId)
    {
        Program.Run("click HomeSystem/homeSystem/CloseButton");
        int item = TestGame.Buy(part, place, baseId);
        Open();
        return item;
    }

    /// <summary>Walks to a neighbouring place, works there a day unit for each resource typ given, walks home and opens the home again.</summary>
    void Work(int near, params int[] typs)
    {
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Program.Run("call HomeSystem.CloseHomeSystem");
        foreach (int at in new[] { near, place })
        {
            for (int i = 0; i < 2; i++) Program.Run(string.Format("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,{0},{1},{2}", D.mianWorldId, part, at));
            TestGame.RunUntil(() => !D.playerMoveing && !WorldMapSystem.instance.startPathMove, 30f);
            if (at != near) continue;
            Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
            foreach (int typ in typs)
            {
                Program.Run("click WorldMapSystem/workWindow/allworkButton," + typ);
                Program.Run("click WorldMapSystem/workWindow/workTypWindow/timeWorkTime");
                TestGame.RunUntil(() => !WorldMapSystem.instance.timeWorkWindow.activeSelf, 30f);
            }
            Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        }
        Assert.Equal(place, D.mianPlaceId);
        Open();
    }

    /// <summary>Builds a building from its bought plan on a slot next to the Main Hall, with the least manpower, and waits its turns out.</summary>
    void Build(int index, int plan)
    {
        int item = Buy(plan);
        Slot(index);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,1");
        Program.Run("click " + Window + "newBuildingWindowBack/itemHolder/Item," + item);
        Program.Run("click " + Window + "newBuildingWindowBack/canBuildingButton");
        Yes();
        while (D.homeBuildingsDate[part][place][index][3] > 0) EndTurn();
    }

    [Fact]
    public void TheVillageListAndMapOpenFromTheHomeButtonAndThePlaceMenu()
    {
        Home();
        string screen = Program.Show(Program.Find("HomeSystem"));
        Assert.Contains(string.Format("homeListHolder/ListHome,{0},{1}/ListHomeSizeText: 1/8", part, place), screen);
        Assert.Contains(string.Format("HomeMapPlace,{0},{1},4/placeImage/placeName: ", part, place), screen);
        Assert.Contains("Main Hall", screen);
        // Closed and opened again, now from the place menu: the map of the chosen place.
        Program.Run("call HomeSystem.CloseHomeSystem");
        Program.Run("wait 1");
        Assert.False(H.homeSystem.activeSelf);
        Assert.False(YesOrNoWindow.instance.MaskShow());
        Program.Run("call WorldMapSystem.InToPlaceHome");
        Program.Run("wait 1");
        Assert.True(H.homeSystem.activeSelf);
        Assert.Equal(WorldMapSystem.instance.choosePlaceId, H.homeMapPlaceId);
    }

    [Fact]
    public void ANewBuildingIsPaidQueuedWithItsManpowerAndFinishesAfterItsTurns()
    {
        Home();
        Buy(5101);
        // The home opened again by the place menu's home button builds as well.
        Program.Run("click HomeSystem/homeSystem/CloseButton");
        Program.Run("click WorldMapSystem/inToPlaceHomeButton");
        Program.Run("wait 1");
        int free = UIDate.instance.UpdateManpower(), food = ActorMenu.instance.ActorResource(hero)[0];
        Slot(1);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,1");
        string page = Program.Show(Program.Find(Window + "newBuildingWindowBack"));
        Assert.Contains("Study Room", page);
        Assert.Contains("newNeedTimeText: 2", page);
        // One hand more than needed takes a turn off; fewer than needed are not allowed.
        Program.Run("click " + Window + "newBuildingWindowBack/useMenpowerUpButton");
        Program.Run("click " + Window + "newBuildingWindowBack/useMenpowerDownButton");
        Program.Run("click " + Window + "newBuildingWindowBack/useMenpowerDownButton");
        Assert.Contains("newNeedTimeText: 2", Program.Show(Program.Find(Window + "newBuildingWindowBack")));
        Program.Run("click " + Window + "newBuildingWindowBack/useMenpowerUpButton");
        Assert.Contains("newNeedTimeText: 1", Program.Show(Program.Find(Window + "newBuildingWindowBack")));
        Program.Run("click " + Window + "newBuildingWindowBack/canBuildingButton");
        Yes();
        Assert.Equal(new[] { 1002, 1, 1, 1 }, D.homeBuildingsDate[part][place][1].Take(4));
        Assert.Contains("tipsMassage: At " + HomeName + " work began on the Study Room.", Program.Show(Program.Find("TipsWindow")));
        Assert.Equal(free - 3, UIDate.instance.UpdateManpower());
        Assert.Equal(food - 20, ActorMenu.instance.ActorResource(hero)[0]);
        Assert.DoesNotContain(ActorMenu.instance.GetActorItems(hero, 0, false).Keys, id => D.GetItemDate(id, 301) == "1002");
        Assert.Contains("buildingText: Building", Program.Show(Program.Find(Map)));
        EndTurn();
        Assert.Equal(0, D.homeBuildingsDate[part][place][1][3]);
        Assert.Equal(free, UIDate.instance.UpdateManpower());
    }

    [Fact]
    public void BuildingIsRefusedWithoutItsCostOrOnAFullVillage()
    {
        Home();
        // The Training Hall's plan needs wood and stone, which a new hero lacks: the button is off and its click queues nothing.
        Buy(5104);
        string plan = "click " + Window + "newBuildingWindowBack/itemHolder/Item," + Buy(5101);
        Slot(1);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,1");
        Program.Run("click " + Window + "newBuildingWindowBack/itemHolder/Item," + ActorMenu.instance.GetActorItems(hero, 0, false).Keys.First(id => D.GetItemDate(id, 301) == "1003"));
        Assert.False(H.canBuildingButton.interactable);
        Assert.Equal(D.massageDate[642][2].Split('|')[0] + "\n", H.UpdateCanBuildingButtonMassage());
        Program.Run("click " + Window + "newBuildingWindowBack/canBuildingButton");
        Assert.False(YesOrNoWindow.instance.yesOrNoIsShow);
        Assert.Equal(0, D.homeBuildingsDate[part][place][1][0]);
        Program.Run(plan);
        Assert.True(H.canBuildingButton.interactable);
        // Every standing building takes a place of the village's size (favour / 5 + 8).
        for (int i = 0; i < 9; i++) if (i != 1 && i != 4) D.homeBuildingsDate[part][place][i][2] = 1;
        Program.Run(plan);
        Assert.False(H.canBuildingButton.interactable);
        Assert.Equal(D.massageDate[642][2].Split('|')[3] + "\n", H.UpdateCanBuildingButtonMassage());
    }

    [Fact]
    public void ABuildingIsUpgradedThenDemolishingIsStartedAndStopped()
    {
        Home();
        Build(1, 5101);
        int free = UIDate.instance.UpdateManpower();
        Slot(1);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,2");
        Assert.Contains("levelChanageText: ", Program.Show(Program.Find(Window + "buildingUPWindowBack")));
        // The upgrade costs more food than is left after the turns: refused until the hero works for food at the neighbour richest in it.
        Assert.False(H.buildingUpCanBuildingButton.interactable);
        Assert.Equal(D.massageDate[642][2].Split('|')[0] + "\n", H.UpdateCanUpButtonMassage());
        Work(D.GetWorldMapNeighbor(part, place).Where(p => p != place).OrderByDescending(p => D.GetPlaceResource(part, p)[0]).First(), 0, 0);
        Slot(1);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,2");
        Program.Run("click " + Window + "buildingUPWindowBack/buildingUpCanBuildingButton");
        Yes();
        Assert.Equal(2, D.homeBuildingsDate[part][place][1][5]);
        Assert.Contains("tipsMassage: At " + HomeName + " work began on upgrading the Study Room.", Program.Show(Program.Find("TipsWindow")));
        EndTurn();
        EndTurn();
        Assert.Equal(2, D.homeBuildingsDate[part][place][1][1]);
        Assert.Equal(free, UIDate.instance.UpdateManpower());
        Slot(1);
        Program.Run("click " + Window + "buildingTypHolder/buildingTyp,3");
        Program.Run("click " + Window + "removeBuildingWindowBack/buildingRemoveCanBuildingButton");
        Yes();
        Assert.True(D.homeBuildingsDate[part][place][1][6] > 0);
        Assert.Equal(free - 2, UIDate.instance.UpdateManpower());
        // The closing window clears the tip at once: the tips log keeps it.
        Program.Run("click TipsWindow/tipsButton");
        Assert.Contains("At " + HomeName + " work began on removing the Study Room.", Program.Show(Program.Find("TipsWindow/tipsReadWindow")));
        Program.Run("click TipsWindow/tipsReadWindow/CloseButton");
        Slot(1);
        Program.Run("click " + Window + "buildingMassageWindow/stopRemoveButton");
        Yes();
        Assert.Contains("tipsMassage: At " + HomeName + " work on removing the Study Room was stopped.", Program.Show(Program.Find("TipsWindow")));
        Assert.Equal(0, D.homeBuildingsDate[part][place][1][6]);
        Assert.Equal(free, UIDate.instance.UpdateManpower());
        Assert.Equal(1002, D.homeBuildingsDate[part][place][1][0]);
    }
    [Fact]
    public void AVillagerWorksInTheMarketAndItsOutputIsTaken()
    {
        Home();
        Build(5, 5102);
        Slot(5);
        // The skill the work rests on (column 33, a life skill's field): pointing at its icon names it.
        Program.Run("point " + Window + "workingActor/skillTypBack/ActorAttr," + D.basehomePlaceDate[1005][33]);
        Assert.Contains("informationName: " + D.baseSkillDate[int.Parse(D.basehomePlaceDate[1005][33]) - 501][0], Program.Show(Program.Find("WindowManage")));
        Program.Run("click " + Window + "workingActor/noActorBack");
        int worker = D.GetGangActor(16, 9).First(id => !D.GetFamily(true, true).Contains(id) && int.Parse(D.GetActorDate(id, 11, false)) > 14);
        Program.Run("click HomeSystem/actorListWindow/listActorsHolder/Actor," + worker);
        Assert.True(H.canChanageActorButton.interactable);
        Program.Run("click HomeSystem/actorListWindow/canChanageActorButton");
        Assert.Equal(worker, D.actorsWorkingDate[part][place][5]);
        Assert.Contains("actorName: " + D.GetActorName(worker, false, false), Program.Show(Program.Find(Window + "workingActor")));
        // Someone who already works can be looked at but not put to work.
        Program.Run("click " + Window + "workingActor/actorFaceBack");
        Program.Run("click HomeSystem/actorListWindow/listActorsHolder/Actor," + worker);
        Assert.False(H.canChanageActorButton.interactable);
        Random.InitState(3);
        for (int turn = 0; turn < 3 && !D.homeShopBootysDate.ContainsKey(part); turn++) EndTurn();
        // The turn's tip is gone by now: the tips log keeps it.
        Program.Run("click TipsWindow/tipsButton");
        Assert.Contains("At " + HomeName + " the Market finished a round of work.", Program.Show(Program.Find("TipsWindow/tipsReadWindow")));
        Program.Run("click TipsWindow/tipsReadWindow/CloseButton");
        int[] booty = D.homeShopBootysDate[part][place][5][0];
        int before = ActorMenu.instance.ActorResource(hero)[booty[1]], count = D.homeShopBootysDate[part][place][5].Count;
        // The new messages' mark on the map carries their count; the window opens on them, and closing it marks them read.
        string mark = string.Format("HomeMapPlace,{0},{1},5/placeImage/newMassageIcon/newMassageText: {2}", part, place, D.homeBuildingsDate[part][place][5][12]);
        Assert.Contains(mark, Program.Show(Program.Find(Map)));
        Slot(5);
        Assert.True(H.shopWindowBack.activeSelf);
        Program.Run("click " + Window + "shopWindowBack/shopBootyHolder/ShopBooty,0");
        Assert.Equal(before + booty[2], ActorMenu.instance.ActorResource(hero)[booty[1]]);
        Assert.Equal(count - 1, D.homeShopBootysDate[part][place][5].Count);
        Program.Run("click " + Window + "CloseButton");
        Assert.DoesNotContain("newMassageIcon", Program.Show(Program.Find(Map)));
        Assert.NotEmpty(D.homeShopMassagesDate[part][place][5]);
    }

    [Fact]
    public void TheFamilysSkillViewShowsTheSkillsItKnowsAndHidesAgain()
    {
        Home();
        // Music's ninth skill (grade 9), known at 50% with four pages read.
        int skill = int.Parse(D.baseSkillDate[0][9]);
        D.ChangeMianSkill(skill, 50, 4, false);
        Program.Run("click HomeSystem/homeSystem/SkillViewButton");
        string view = Program.Show(H.skillView);
        Assert.Contains("baseHomeActorSkill,0/NameText: " + D.baseSkillDate[0][0], view);
        Assert.Contains("baseHomeActorSkill,0/FamilyLevelText: " + D.massageDate[2002][1] + 4, view);
        Assert.Contains("skillLevelTexts,0/SkillLevelText,8: 50%", view);
        Assert.DoesNotContain("SkillLevelText,7: ", view);
        Program.Run("click HomeSystem/homeSystem/SkillViewButton");
        Assert.False(H.skillView.activeSelf);
    }

    [Fact]
    public void AVillagerIsSentToStudyForFame()
    {
        // The hero's birth art picked at creation; a villager of the home place joins the family by the talk reply.
        Home("placeToggles,3", "abilityHolder,2/0,209");
        int art = D.actorGongFas[hero].Keys.First(id => id > 0);
        Program.Run("call HomeSystem.CloseHomeSystem");
        Program.Run("wait 1");
        Program.Run(string.Format("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,{0},{1},{2}", D.mianWorldId, part, place));
        string villager = Program.Find("WorldMapSystem/actorHolder").transform.GetChild(0).name;
        int pupil = int.Parse(villager.Split(',')[1]);
        Program.Run("click WorldMapSystem/actorHolder/" + villager);
        foreach (string reply in new[] { "900000004", "900400003", "900300001", "900700001" }) Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply);
        Open();
        Build(5, 5102);
        Slot(5);
        Program.Run("click " + Window + "buildingMassageWindow/templeWindowButton");
        string study = "click HomeSystem/studyWindow/templeBack/studyActorHolder/StudyActor," + pupil + "/StudySkill,";
        Program.Run(study + 2);
        Program.Run("click HomeSystem/setStudyWindow/gongFaHolder/GongFa," + art);
        Program.Run("click HomeSystem/setStudyWindow/setGongFaButton");
        Yes();
        Assert.Equal(new[] { 3, art }, D.actorStudyDate[pupil][2].Take(2));
        Assert.True(D.actorGongFas[pupil].ContainsKey(art));
        Assert.Equal(800, ActorMenu.instance.ActorResource(hero)[6]);
        Assert.Contains("StudySkill,2/StudyEffectText: ", Program.Show(Program.Find("HomeSystem/studyWindow")));
        // A filled place, or less fame than the price of the studies bought so far (200), opens nothing.
        Program.Run(study + 2);
        D.actorsDate[hero][407] = "199";
        Program.Run(study + 3);
        Assert.False(H.setStudyWindow.gameObject.activeSelf);
    }

    [Fact]
    public void ASkillIsPractisedWithExperienceAndTheGongFaWindowIsHandedOver()
    {
        Home();
        Build(3, 5101);
        D.ChangeMianSkill(1, 30, 0);
        D.gongFaExperienceP = 4;
        Slot(3);
        Program.Run("click " + Window + "buildingMassageWindow/openStudyWindowButton");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowImage,0/Image");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowBack,0/ChooseButton");
        Program.Run("click HomeSystem/setStudyWindow/skillHolder/Skill,1");
        Program.Run("call HomeSystem.StartStudy");
        Assert.Contains("gongFaNameText: Music 1", Program.Show(Program.Find("HomeSystem/studyWindow")));
        // Too little experience: refused, nothing spent.
        int day = D.dayTime;
        Program.Run("call HomeSystem.StudySkillUp");
        Assert.Equal(D.massageDate[7006][3].Split('|')[1], YesOrNoWindow.instance.yesOrNoMassage.text);
        Assert.Equal(30, D.GetSkillLevel(1));
        Yes();
        D.gongFaExperienceP = 1000;
        Random.InitState(1);
        UnityEngine.EventSystems.ExecuteEvents.Click(H.gongFaLevelUpButton.gameObject);
        Assert.InRange(D.GetSkillLevel(1), 31, 32);
        Assert.Equal(990, D.gongFaExperienceP);
        Assert.Equal(day - 1, D.dayTime);
        Program.Run("call HomeSystem.StartStudyGongFa");
        Assert.Equal(506, OnClick.instance.ID);
    }

    [Fact]
    public void AnItemMovedToTheWarehouseLeavesTheBagAndComesBack()
    {
        Home();
        Slot(4);
        Program.Run("click " + Window + "buildingMassageWindow/warehouseButton");
        int item = ActorMenu.instance.GetActorItems(hero, 0, false).Keys.First();
        Program.Run("drag Warehouse/warehouseWindow/actorItemHolder,0/ActorItem," + item + " Warehouse/warehouseWindow/warehouseItemDes");
        Program.Run("wait 1");
        Assert.False(ActorMenu.instance.GetActorItems(hero, 0, false).ContainsKey(item));
        Assert.True(ActorMenu.instance.GetActorItems(-999, 0, false).ContainsKey(item));
        string screen = Program.Show(Program.Find("Warehouse"));
        Assert.Contains("warehouseItemHolder,0/WarehouseItem," + item, screen);
        Assert.DoesNotContain("actorItemHolder,0/ActorItem," + item, screen);
        Program.Run("drag Warehouse/warehouseWindow/warehouseItemHolder,0/WarehouseItem," + item + " Warehouse/warehouseWindow/actorItemDes");
        Assert.True(ActorMenu.instance.GetActorItems(hero, 0, false).ContainsKey(item));
        Assert.False(ActorMenu.instance.GetActorItems(-999, 0, false).ContainsKey(item));
    }

    [Fact]
    public void CricketsAndJarsAreKeptInTheCricketBoxOnlyAtHome()
    {
        Home();
        Slot(4);
        Program.Run("click " + Window + "buildingMassageWindow/showQuquBoxButton");
        // The jar of slot 0 goes back to the bag and into slot 2; then a cricket goes into it.
        Program.Run("call QuquBox.SetQuquBox 0");
        Program.Run("call QuquBox.RemoveQuquBoxId");
        Program.Run("call QuquBox.SetQuquBox 2");
        Program.Run("click QuquBox/ququBoxWindow/itemWindow/itemHolder/Item,71");
        Program.Run("call QuquBox.SetQuquBoxId");
        int cricket = D.GetItem(hero, D.MakRandQuqu(3), 1, false);
        Program.Run("click QuquBox/ququBoxWindow/setQuquButton,2");
        Program.Run("click QuquBox/ququBoxWindow/itemWindow/itemHolder/Item," + cricket);
        Program.Run("call QuquBox.SetQuquBoxId");
        Assert.Equal(new[] { cricket, 71, 0 }, D.cricketBoxDate[2]);
        Assert.Equal(-96, D.cricketBoxDate[0][1]);
        Assert.False(ActorMenu.instance.GetActorItems(hero, 0, false).ContainsKey(cricket));
        Assert.Contains("ququNameText,2: ", Program.Show(Program.Find("QuquBox")));
        Assert.Contains(QuquBox.instance.GetAllQuquPrestige().ToString(), QuquBox.instance.allQuquPrestigeText.text);
        Assert.True(QuquBox.instance.GetAllQuquPrestige() > 0);
        // Away from the village the box can't be changed.
        D.mianPlaceId = place + 1;
        Program.Run("call QuquBox.CloseItemWindow");
        Program.Run("click QuquBox/ququBoxWindow/setQuquButton,2");
        Assert.False(QuquBox.instance.itemWindowIsShow);
        Assert.Equal(D.massageDate[1004][2], YesOrNoWindow.instance.yesOrNoMassage.text);
    }
}
