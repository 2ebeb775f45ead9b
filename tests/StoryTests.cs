using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A story met on the world map, its menu, its board of tiles, the disk, plans and leaving.</summary>
public class StoryTests
{
    static DateFile D => DateFile.instance;
    static StorySystem S => StorySystem.instance;
    const string Places = "WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,15,9998,";
    const string Menu = "StorySystem/toStoryMenu/";
    const string Board = "StorySystem/storySystem/";

    static void Yes()
    {
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow && !YesOrNoWindow.instance.MaskShow());
    }

    static int Food() { return ActorMenu.instance.ActorResource(D.MianActorID())[0]; }

    static string Screen() { return Program.Show(null); }

    /// <summary>
    /// A new game whose hero has left the opening region for Home Hills (as the opening's event 1046 moves him) and
    /// ended a turn there: the next turn's event (White Dew) puts wild sites on the map. He carries two rations (as a shop
    /// sells them); returns the nearest place whose site he will meet.
    /// </summary>
    static int Met()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Program.Run("call WorldMapSystem.MoveToMap 15 9998 60 True False False");
        TestGame.RunUntil(() => D.mianPartId == 9998 && !D.doMapMoveing);
        Assert.DoesNotContain(D.newWorldDate[9998].Keys, p => D.HaveStory(9998, p));
        Random.InitState(12);
        Program.Run("call UIDate.ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoIsShow) Yes();
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
        Program.Run("click UIDate/trunChangeWindow");
        TestGame.RunUntil(() => !UIDate.instance.trunChangeWindow.activeSelf && !YesOrNoWindow.instance.MaskShow(), 10f);
        D.GetItem(D.MianActorID(), 4301, 2, true);
        return D.newWorldDate[9998].Keys.Where(p => D.HaveStory(9998, p)).OrderBy(p => Mathf.Abs(p / 11 - 5) + Mathf.Abs(p % 11 - 5)).First();
    }

    /// <summary>Walks onto the place (two clicks on it) and presses the meet button.</summary>
    static void Meet(int place)
    {
        Program.Run("click " + Places + place);
        Program.Run("click " + Places + place);
        TestGame.RunUntil(() => D.mianPlaceId == place && !D.playerMoveing);
        Program.Run("click WorldMapSystem/openToStoryButton");
        Engine.Run(1f);
    }

    /// <summary>The food slot lists the hero's food; a ration is chosen and taken along.</summary>
    static void TakeRations()
    {
        Program.Run("click " + Menu + "useFood");
        Engine.Run(1f);
        Program.Run("click StorySystem/itemWindow/itemHolder/Item,4301");
        Program.Run("click StorySystem/itemWindow/useItemButton");
        Engine.Run(1f);
    }

    static void SetOut()
    {
        TakeRations();
        Program.Run("click " + Menu + "openStoryButton");
        TestGame.RunUntil(() => S.storySystem.activeSelf && !YesOrNoWindow.instance.MaskShow());
    }

    /// <summary>Turns the disk (Yes on the first turn's 402) and waits until the step and its tile's event are done.</summary>
    static void Step()
    {
        Program.Run("click " + Board + "Buttons,0");
        if (YesOrNoWindow.instance.yesOrNoIsShow) Yes();
        TestGame.RunUntil(() => S.Buttons[0].interactable && !YesOrNoWindow.instance.MaskShow() || !S.storySystem.activeSelf || StartBattle.instance.startBattleWindow.activeSelf || MassageWindow.instance.evenIsShowing, 20f);
        WalkOn();
    }

    /// <summary>A travelling merchant (102) may stop a step on open ground: "Walk on." passes him by. True if he was there.</summary>
    static bool WalkOn()
    {
        const string walkOn = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,10200002";
        GameObject merchant = Program.Find(walkOn);
        if (merchant == null || !merchant.activeInHierarchy) return false;
        Program.Run("click " + walkOn);
        TestGame.RunUntil(() => S.Buttons[0].interactable && !YesOrNoWindow.instance.MaskShow(), 10f);
        return true;
    }

    [Fact]
    public void ASiteIsPlayedFromItsMenuAcrossItsBoardToTheEndAndTheMapComesBack()
    {
        int place = Met(), hero = D.MianActorID();
        Meet(place);
        int story = D.worldMapState[9998][place][0], time = D.dayTime, food = Food();
        Assert.Contains(Menu + "storyName: " + D.baseStoryDate[story][0], Screen());
        Assert.Contains(Menu + "need,0/needText,0: 10", Screen());
        Program.Run("click " + Menu + "useFood");
        Engine.Run(1f);
        Assert.Contains("itemHolder/Item,4301/ItemNumberText: ×2", Screen());
        Program.Run("click StorySystem/itemWindow/itemHolder/Item,4301");
        Program.Run("click StorySystem/itemWindow/useItemButton");
        Engine.Run(1f);
        Program.Run("click " + Menu + "openStoryButton");
        TestGame.RunUntil(() => S.storySystem.activeSelf && !YesOrNoWindow.instance.MaskShow());
        // The day time (col 11) and the food (col 101) are paid; the board replaces the map, with its starting buff (col 995).
        Assert.Equal((time - 1, food - 10, 1), (D.dayTime, Food(), D.storyBuffs[-3]));
        Assert.False(WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeSelf);
        Assert.Contains(Board + "planText: <color=#FBFBFBFF>Plan×1</color>", Screen());

        // The first turn of the disk in an ordinary region fixes the team (402). Every step enters a slot never
        // entered before, and that slot's event fires there: its tip names the tile.
        Program.Run("click " + Board + "Buttons,0");
        Assert.Contains("yesOrNoMassage: The team is fixed once you set out. Go?", Screen());
        HashSet<string> entered = new HashSet<string> { S.storyPlayer.parent.parent.name + "/" + S.storyPlayer.parent.name };
        Yes();
        for (int steps = 0; S.storySystem.activeSelf; steps++)
        {
            Assert.True(steps < 40);
            TipsWindow.instance.tipsMassage.text = "";
            if (steps > 0) Program.Run("click " + Board + "Buttons,0");
            TestGame.RunUntil(() => S.Buttons[0].interactable && !YesOrNoWindow.instance.MaskShow() || !S.storySystem.activeSelf || MassageWindow.instance.evenIsShowing, 20f);
            Transform slot = S.storyPlayer.parent;
            Assert.True(entered.Add(slot.parent.name + "/" + slot.name));
            if (S.storySystem.activeSelf && !WalkOn())
                Assert.StartsWith("At " + D.storyTerrain[int.Parse(slot.parent.parent.name.Split(',')[3])][0], TipsWindow.instance.tipsMassage.text);
        }
        // The end slot closes the story: the site leaves the map, the map comes back, the buffs are cleared, the team
        // is free again and one ration is eaten.
        Assert.Equal("StoryPlayer,2", S.storyPlayer.name);
        Assert.False(D.HaveStory(9998, place));
        Assert.True(WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeSelf);
        Assert.Equal((0, false, 1), (D.storyBuffs[-3], ActorMenu.instance.cantChanageTeam, D.GetItemNumber(hero, 4301)));
    }

    [Fact]
    public void TheMenuOpensFromAfarButStartsOnlyOnThePlaceWithFoodAndTheResources()
    {
        int place = Met();
        // The site's icon opens its menu from where the hero stands; it cannot start from there.
        Program.Run("click UIMove/moveBottomUI/storyIconHolder/StoryIcon,9998," + place);
        Engine.Run(1f);
        Assert.True(S.toStoryIsShow);
        Assert.False(S.openStoryButton.interactable);
        Assert.Equal("Go there first.\n", S.UpdateToStoryButtonMassage());
        Program.Run("click " + Menu + "CloseButton");
        Engine.Run(1f);
        Assert.False(S.toStoryIsShow);
        // On the place it waits for food: taken along it starts, put back it waits again.
        Meet(place);
        Assert.Equal((false, "Choose food first.\n"), (S.openStoryButton.interactable, S.UpdateToStoryButtonMassage()));
        TakeRations();
        Assert.Equal((4301, true), (S.useFoodId, S.openStoryButton.interactable));
        Program.Run("click " + Menu + "useFood");
        Engine.Run(1f);
        Program.Run("click StorySystem/itemWindow/removeItemButton");
        Engine.Run(1f);
        Assert.Equal((0, false), (S.useFoodId, S.openStoryButton.interactable));
        // Short of the food it costs (col 101), it stays shut, the need in red.
        UIDate.instance.ChangeResource(D.MianActorID(), 0, 5 - Food(), false);
        TakeRations();
        Assert.Equal((false, "Not enough resources.\n"), (S.openStoryButton.interactable, S.UpdateToStoryButtonMassage()));
        Assert.Contains("needText,0: <color=", Screen());
    }

    [Fact]
    public void APlanCostsOnePointAndHoldsForOneStepOnly()
    {
        Meet(Met());
        SetOut();
        // The board gives one plan point; a plan on a team resource spends it (403) and marks that resource.
        Program.Run("click " + Board + "teamResourcesText,2");
        Assert.Contains("yesOrNoMassage: Plan for ", Screen());
        Yes();
        Assert.Contains(Board + "teamResourcesText,2: Planned", Screen());
        Assert.Contains(Board + "planText: <color=#E1CDAAFF>Plan×0</color>", Screen());
        // The same plan again, or another with no point left, is refused.
        Program.Run("click " + Board + "teamResourcesText,2");
        Assert.Contains("is already planned.", Screen());
        Yes();
        Program.Run("click " + Board + "teamResourcesText,3");
        Assert.Contains("yesOrNoMassage: No plans left.", Screen());
        Yes();
        Assert.DoesNotContain("Planned", Program.Show(Program.Find(Board + "teamResourcesText,3")));
        // The plan steers the next step, then it is gone.
        Step();
        Assert.DoesNotContain("Planned", Program.Show(Program.Find(Board + "teamResourcesText,2")));
    }

    [Fact]
    public void LeavingAsksFirstThenGivesTheMapBackAndTheSiteCanBePlayedAgain()
    {
        int place = Met(), hero = D.MianActorID();
        // Battles and cricket catching read these modifiers before any story has run.
        Assert.All(new[] { -3, -4, -7 }, k => Assert.Equal((0, 0), (D.storyBuffs[k], D.storyDebuffs[k])));
        Meet(place);
        SetOut();
        Step();
        Program.Run("click " + Board + "CloseButton");
        Assert.Contains("yesOrNoMassage: Leave this place?", Screen());
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        Engine.Run(1f);
        Assert.True(S.storySystem.activeSelf);
        Program.Run("click " + Board + "CloseButton");
        Yes();
        Engine.Run(1f);
        // Leaving (401) ends the story but not the site: the map and the home button are back, the modifiers cleared,
        // a ration eaten.
        Assert.False(S.storySystem.activeSelf);
        Assert.True(WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeSelf && HomeSystem.instance.homeSystemButton.interactable);
        Assert.True(D.HaveStory(9998, place));
        Assert.Equal((0, false, 1), (D.storyBuffs[-3], ActorMenu.instance.cantChanageTeam, D.GetItemNumber(hero, 4301)));
        // A new board is built for the next visit, with the hero on its start.
        Program.Run("click WorldMapSystem/openToStoryButton");
        Engine.Run(1f);
        SetOut();
        Assert.Equal("StoryEventMask,5", S.storyPlayer.parent.name);
        Assert.StartsWith("StoryMap,0,", S.storyPlayer.parent.parent.name);
        Assert.Equal(1, D.storyBuffs[-3]);
    }

    [Fact]
    public void ACampTileShiftsAnAttributeAndHandsOverToTheBattle()
    {
        int place = Met();
        // The turn's second event (102) places camps (10002-10004): their tiles hold battles (col 909, enemies col 999).
        D.SetStory(true, 9998, place, 10002, 3);
        Meet(place);
        SetOut();
        for (int steps = 0; !StartBattle.instance.startBattleWindow.activeSelf; steps++)
        {
            Assert.True(steps < 20 && S.storySystem.activeSelf);
            Step();
            // One time in five a camp that holds an item first offers a contest for it (128); "Fight them." leads to its fight.
            if (!MassageWindow.instance.evenIsShowing) continue;
            Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,12800002");
            TestGame.RunUntil(() => StartBattle.instance.startBattleWindow.activeSelf, 20f);
        }
        Assert.Contains("foes ahead!", TipsWindow.instance.tipsMassage.text);
        Assert.Contains(new[] { 61, 62, 63, 64, 65, 66, 81, 82, 83, 84, 85, 86 }, k => D.storyBuffs[k] + D.storyDebuffs[k] > 0);
        Assert.Contains("StartBattle/startBattleWindow/startEnemy/enemyTeamBattler,0/StartBattleEnemyNameText", Screen());
    }

    [Fact]
    public void ATravellingMerchantMetOnOpenGroundSellsHisWares()
    {
        Meet(Met());
        SetOut();
        int hero = D.MianActorID();
        // Open ground (terrain col 8: 5) on a wild site (col 997: 1) meets him 5 times in 100; this seed's first step does.
        Random.InitState(4);
        Program.Run("click " + Board + "Buttons,0");
        Yes();
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing, 20f);
        Assert.Contains("mianMassageText: A travelling merchant on the road lays out wares for you.", Screen());
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,10200001");
        TestGame.RunUntil(() => ShopSystem.instance.shopWindow.activeSelf, 10f);
        // His stall is the stock of the step's path (StoryShop row), at 250% of the price.
        const string shop = "ShopSystem/shopWindow/";
        int item = ShopSystem.instance.shopItems.Keys.First(), money = ActorMenu.instance.ActorResource(hero)[5], had = D.GetItemNumber(hero, item);
        int price = int.Parse(Program.Find(shop + "shopItemHolder,0/Item," + item + ",3,0/itemMoneyText").GetComponent<UnityEngine.UI.Text>().text);
        Program.Run(string.Format("drag {0}shopItemHolder,0/Item,{1},3,0/ItemIcon,{1},3,0 {0}dragItemDes,3", shop, item));
        Program.Run("click " + shop + "shopOkButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Engine.Run(1f);
        Assert.Equal((money - price, had + 1), (ActorMenu.instance.ActorResource(hero)[5], D.GetItemNumber(hero, item)));
    }

    [Fact]
    public void AWineGatheringsMeetingShowsItsTipAndMarksTheHerosFame()
    {
        int place = Met();
        // Asking a sect's person of a wine tasting (9409) places 10010: its tiles' kind 7 is the meeting 1041 (1042 failed).
        D.SetStory(true, 9998, place, 10010, 3);
        Meet(place);
        SetOut();
        string[] tips = { "You drink with the gathering and win their goodwill.", "You drink too deep and shame yourself at the gathering." };
        for (int steps = 0; !tips.Contains(TipsWindow.instance.tipsMassage.text); steps++)
        {
            Assert.True(steps < 20 && S.storySystem.activeSelf);
            Step();
        }
        Assert.Contains(D.actorFame[D.MianActorID()], f => f[0] == 407 + System.Array.IndexOf(tips, TipsWindow.instance.tipsMassage.text));
    }

    [Fact]
    public void TheStoryPlacedAtTheBirthVillagesFoundingOpensFromItsIconAndIsPlayedToItsEndAndItsPlaceButtonGoesOff()
    {
        TestGame.Start();
        Random.InitState(7);
        TestGame.NewGame();
        const string choose = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,";
        int part = int.Parse(D.GetGangDate(16, 3)), home = int.Parse(D.GetGangDate(16, 4));
        string places = "WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.birthWorldId + "," + part + ",";
        System.Action<int> reply = id => { TestGame.RunUntil(() => Program.Find(choose + id) != null); Program.Run("click " + choose + id); };
        System.Action<int> go = p =>
        {
            for (int i = 0; i < 2; i++) Program.Run("click " + places + p);
            TestGame.RunUntil(() => !D.playerMoveing && !WorldMapSystem.instance.startPathMove, 30f);
        };
        // The way to the birth village (1001, 1046), its smoke (1100), 1085's reply and the founding (1228 .. 1263).
        reply(100100002);
        TestGame.RunUntil(() => Program.Show(null).Contains("You reach the land of your birth.") || Program.Show(null).Contains("Smoke rises"));
        if (!Program.Show(null).Contains("Smoke rises"))
        {
            reply(900700001);
            go(D.GetWorldMapNeighbor(part, home).Find(p => p != home && D.HaveShow(part, p) < 0));
        }
        reply(110000001);
        reply(108500001);
        go(home);
        foreach (int id in new[] { 122800001, 122900001, 125500001 }) reply(id);
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        // Founding puts story 5 + gameLine near the village; 1085's reply set line 1.
        int place = D.worldMapState[part].Keys.Single(p => D.worldMapState[part][p][0] == 6);
        Program.Run("click UIMove/moveBottomUI/storyIconHolder/StoryIcon," + part + "," + place);
        Engine.Run(1f);
        Assert.Contains(Menu + "storyName: Quest 6", Screen());
        Program.Run("click " + Menu + "CloseButton");
        Engine.Run(1f);
        go(place);
        Program.Run("click WorldMapSystem/openToStoryButton");
        Engine.Run(1f);
        Program.Run("click " + Menu + "openStoryButton");
        TestGame.RunUntil(() => S.storySystem.activeSelf && !YesOrNoWindow.instance.MaskShow());
        for (int steps = 0; S.storySystem.activeSelf; steps++)
        {
            Assert.True(steps < 40);
            Step();
        }
        Assert.False(D.HaveStory(part, place));
        Assert.False(WorldMapSystem.instance.openToStoryButton.interactable);
    }
}
