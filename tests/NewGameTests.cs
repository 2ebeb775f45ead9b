/*
 * Drives character creation and checks the hero and world stored in DateFile once the game scene,
 * build index 3, has loaded. ToCreation brings a fresh start to the creation scene, Ui reads
 * controls under the NewGame root, and Yes clicks the confirm button once OnClick reports no click
 * in progress. Random.InitState is called before world generation where exact results are
 * asserted, so every run draws the same numbers. Later tests begin from TestGame.NewGame and pick
 * a reply in the opening event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NewGameTests
{
    /// <summary>From a fresh start to the creation screen of slot 1.</summary>
    static void ToCreation()
    {
        TestGame.Start();
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
        Program.Run("call MainMenu.SetLoadIndex 1");
        TestGame.RunUntil(() => TestGame.LoadedScene(2) && NewGame.instance != null);
    }

    static T Ui<T>(string path) where T : Component { return Program.Find("NewGame/" + path).GetComponent<T>(); }

    static void Yes()
    {
        // The click is held back while OnClick.instance.Over is set.
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
    }

    [Fact]
    public void TheHeroIsMadeFromThePicksAndStartsAtTheOpeningEvent()
    {
        ToCreation();
        // Name fields and the age slider are set directly. Toggles and the birthday slider go
        // through commands. Place toggle 2 and home type toggle 1 reappear as birthWorldId 2 and
        // homeTypId 1, and age 30 reappears as field 11.
        Ui<InputField>("inputSurname").text = "Lin";
        Ui<InputField>("inputName").text = "Mei";
        Program.Run("click NewGame/actorGenderToggle,1");
        Ui<Slider>("ageSlider").value = 30;
        Program.Run("click NewGame/placeToggles,2");
        Assert.Contains("birthPlaceNameText: Wrenwick", Program.Show(null));
        Program.Run("click NewGame/homeTypToggles,1");
        Program.Run("set NewGame/birthdaySlider 7");
        Program.Run("click NewGame/abilityHolder,1/0,109");
        Program.Run("click NewGame/abilityHolder,1/0,101");
        Program.Run("click NewGame/placeMassageHolder/GongFaTreeButton");
        Assert.Contains("gangNameText: Jade Lake Sect Hall", Program.Show(null));
        Assert.Contains("Stance Art 150001", Program.Show(Program.Find("GongFaTreeWindow/gongFaTreeWindow/gongFaListHolder")));
        Program.Run("click GongFaTreeWindow/gongFaTreeWindow/CloseButton");
        Assert.False(Program.Find("GongFaTreeWindow/gongFaTreeWindow").activeSelf);
        // The seed is set just before the button, so everything generated after it, counted in the
        // checks below, is the same each run.
        Random.InitState(1);
        Program.Run("click NewGame/newGameButton");
        Yes();
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing);

        DateFile df = DateFile.instance;
        int hero = df.MianActorID();
        // One birth feature, the chosen term's; the study and reading windows stay hidden, so Esc reaches the sheet.
        Assert.Equal(new[] { 3007 }, df.GetActorFeature(hero).Where(f => f >= 3000 && f < 3100));
        // Show gives an empty string for windows with nothing showing, so the two joined give ""
        // only when both are hidden.
        Assert.Equal("", Program.Show(Program.Find("StudyWindow")) + Program.Show(Program.Find("ReadBook")));
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Assert.True(ActorMenu.instance.actorMenu.activeSelf);
        Program.Run("call Input.Press Escape");
        Program.Run("wait 1");
        Assert.False(ActorMenu.instance.actorMenu.activeSelf);
        Assert.Equal(("LinMei", "2", "30"), (df.GetActorName(hero, false, false), df.GetActorDate(hero, 14, false), df.GetActorDate(hero, 11, false)));
        Assert.Equal((2, 1, 50), (df.birthWorldId, df.homeTypId, df.homeFavorAdd));
        string screen = Program.Show(null);
        Assert.Contains("mianMassageText: You wake in an old hut.", screen);
        Assert.Contains("chooseHolder/Choose,900700001/NameText: LinMei", screen);
        Assert.Contains("UIDate/moneyText: 10000", screen);
        // The numbers after WorldMapPlace are the world, part and place ids that mianWorldId,
        // mianPartId and mianPlaceId hold below.
        Assert.Contains("WorldMapPlace,15,9999,60/placeNameText: Old Hut", screen);
        // The world made for it: sixteen worlds, the home village in the birth world's third
        // region, the warehouse and the shops' cash.
        Assert.Equal(16, df.baseWorldDate.Count);
        Assert.Equal((15, 9999, 60), (df.mianWorldId, df.mianPartId, df.mianPlaceId));
        Assert.Equal("30001", df.GetNewMapDate(9999, 60, 999));
        // Gang 16's column 3 gives part 23, and its column 4 gives the place in that part whose
        // entry is checked next.
        Assert.Equal(("2", "23"), (df.GetGangDate(16, 11), df.GetGangDate(16, 3)));
        Assert.Equal("30002", df.GetNewMapDate(23, int.Parse(df.GetGangDate(16, 4)), 999));
        Assert.True(df.actorItemsDate.ContainsKey(-999));
        Assert.Equal(1000, df.storyShopMoney[1]);
        Assert.Equal(10, df.xxList.Count);
    }

    [Fact]
    public void CreationRefusesAnEmptyNameAndKeepsTheAbilityRules()
    {
        ToCreation();
        Program.Run("click NewGame/newGameButton");
        // Empty name fields stay empty, so after a second no confirm window has opened.
        Engine.Run(1f);
        Assert.False(YesOrNoWindow.instance.yesOrNoIsShow);
        // Rich needs a point spent on its kind first; dropping that point drops Rich too.
        Program.Run("click NewGame/abilityHolder,1/0,101");
        Assert.DoesNotContain("chooseHolder/1,101", Program.Show(null));
        Program.Run("click NewGame/abilityHolder,1/0,109");
        Program.Run("click NewGame/abilityHolder,1/0,101");
        // Two picks take the points from 10 to 7.
        Assert.Contains("NewGame/abilityP: Points left: 7", Program.Show(null));
        Program.Run("click NewGame/chooseHolder/1,109");
        Engine.Step();
        // The check runs after one step. The prefix "chooseHolder/1,10" matches both 1,101 and
        // 1,109, so removing the first pick drops both, and all 10 points come back.
        Assert.DoesNotContain("chooseHolder/1,10", Program.Show(null));
        Assert.Contains("NewGame/abilityP: Points left: 10", Program.Show(null));
        // A random name fills the empty field, so the same button now asks for confirmation.
        Program.Run("click NewGame/inputName/RandNameButton");
        Program.Run("click NewGame/newGameButton");
        Assert.True(YesOrNoWindow.instance.yesOrNoIsShow);
    }

    [Fact]
    public void ASavedGameListsInItsSlotAndLoadsBackWhereItWasLeft()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.MaskShow());
        Program.Run("call UIDate.ChangeTrunButton");
        Yes();
        // Waits for slot 1's save file to exist before the state is captured.
        TestGame.RunUntil(() => System.IO.File.Exists(SaveDateFile.instance.datePath + "/SaveFiles/Date_1/TW_Save_Date_0.twV0"));
        DateFile df = DateFile.instance;
        int hero = df.MianActorID();
        // The hero's record is copied into a new dictionary, and the tuple holds values, so later
        // changes cannot alter what is compared after loading.
        Dictionary<int, string> hero0 = new Dictionary<int, string>(df.actorsDate[hero]);
        var saved = (df.mianPlaceId, df.dayTrun, df.year, df.newWorldDate[9999].Count, df.actorItemsDate[hero].Count);
        Program.Run("click UIMove/moveTopUI/SystemSettingButton");
        Program.Run("click SystemSetting/SystemSettingWindow/exitButton");
        Yes();
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
        Program.Run("call MainMenu.ShowStartGameWindow");
        Assert.Contains("startGameWindow/nameText1: " + df.GetActorName(hero, false, false), Program.Show(null));
        Program.Run("call MainMenu.SetLoadIndex 1");
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && WorldMapSystem.instance != null);
        Assert.Equal(hero0, df.actorsDate[hero]);
        Assert.Equal(saved, (df.mianPlaceId, df.dayTrun, df.year, df.newWorldDate[9999].Count, df.actorItemsDate[hero].Count));
        Assert.Contains("placeNameText: Old Hut", Program.Show(null));
    }

    [Fact]
    public void TheTopBarOpensTheSheetAndThePlaceMenuTheHomeOnlyWhereTheHeroStandsInIt()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,100100001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Program.Run("wait 1");
        Assert.Contains(DateFile.instance.GetActorName(DateFile.instance.MianActorID(), false, false), ActorMenu.instance.actorNameText.text);
        Program.Run("click ActorMenu/actorMenu/closeButton");
        Program.Run("wait 1");
        const string Place = "WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,15,9999,";
        // Place 59 is not where the hero stands, so the home button opens nothing. Place 60, the
        // hero's place, opens the home.
        Program.Run("click " + Place + "59");
        Program.Run("click WorldMapSystem/inToPlaceHomeButton");
        Program.Run("wait 1");
        Assert.False(HomeSystem.instance.homeSystem.activeSelf);
        Program.Run("click " + Place + "60");
        Program.Run("click WorldMapSystem/inToPlaceHomeButton");
        Program.Run("wait 1");
        Assert.True(HomeSystem.instance.homeSystem.activeSelf);
    }

    [Fact]
    public void TheOpeningsSetOutReplyTakesTheHeroToTheLandOfTheirBirth()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,100100002");
        // The hero leaves part 9999, the home village's part, once the reply has taken effect.
        TestGame.RunUntil(() => DateFile.instance.mianPartId != 9999, 30f);
        Assert.Equal(DateFile.instance.birthWorldId, DateFile.instance.mianWorldId);
    }

    /// <summary>No one made at start draws a feature the code sets (widowed, heir, scarred, the rival's marks), nor two grades of one trait (column 8).</summary>
    [Fact]
    public void ThePeopleMadeAtStartDrawNoFeatureTheCodeSetsAndOneGradeOfATrait()
    {
        TestGame.Start();
        // The fixed seed makes the checked cast the same each run.
        Random.InitState(74);
        TestGame.NewGame();
        DateFile df = DateFile.instance;
        foreach (int actor in df.actorsDate.Keys)
        {
            List<int> features = df.GetActorFeature(actor);
            Assert.Empty(features.Intersect(new[] { 4004, 4005, 4006, 9998, 9999 }));
            // Column 8 of a feature's row names its group, with "0" for none. Two features of one
            // group repeat a value, so [g, g] gives a distinct count of 1 against 2.
            List<string> groups = features.Select(f => df.actorFeaturesDate[f][8]).Where(g => g != "0").ToList();
            Assert.Equal(groups.Distinct().Count(), groups.Count);
        }
    }
}
