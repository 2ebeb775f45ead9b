/*
 * Drives the character sheet through the simulated engine the way a player would. Each test starts
 * a game, either with TestGame.NewGame or through the creation screen in Create, opens the sheet
 * and then clicks, drags or points at objects by name or path. Named, Drag and Click act on live
 * objects directly and step the engine once, while Program.Run takes text commands with full
 * paths. State is read back from the DateFile and ActorMenu singletons, and the shown text from
 * Program.Show, so most tests check both the data and what the sheet prints. Slow steps are
 * awaited with TestGame.RunUntil, and a few with fixed Engine.Run pauses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The character sheet in a new game, driven as the host drives it.</summary>
public class ActorMenuTests
{
    static DateFile D => DateFile.instance;
    static ActorMenu M => ActorMenu.instance;

    /// <summary>A new game with two more people in the family (the second a prisoner), and the sheet open on the hero.</summary>
    static int[] Open()
    {
        TestGame.Start();
        TestGame.NewGame();
        // The reply is clicked on the live object without stepping the engine, so the family
        // changes below act on the state that the reply leaves.
        ExecuteEvents.Click(Named("Choose,900700001"));
        List<int> people = new List<int>();
        // Gathers every actor other than the hero whose field 8 reads "1" and whose field 11 is
        // above 3. The first two of them join the family, so the test needs at least two such
        // actors in a new game.
        foreach (int id in D.actorsDate.Keys)
            if (id != D.MianActorID() && D.GetActorDate(id, 8, false) == "1" && int.Parse(D.GetActorDate(id, 11, false)) > 3) people.Add(id);
        D.AddActorToFamily(people[0], true);
        D.AddActorToFamily(people[1], true);
        D.actorsDate[people[1]][27] = "1";
        Program.Run("call ActorMenu.ShowActorMenu false");
        // Opening the sheet is asynchronous, so the helper waits until the sheet is active and
        // showing the hero before it returns the three ids.
        TestGame.RunUntil(() => M.actorMenu.activeSelf && M.acotrId == D.MianActorID());
        return new[] { D.MianActorID(), people[0], people[1] };
    }

    /// <summary>A shown object by its own name, on the sheet or else anywhere (clones share their path).</summary>
    static GameObject Named(string name)
    {
        // The sheet is searched first, so that a name that also exists elsewhere resolves to the
        // sheet's copy. Inactive objects are skipped in both passes, and null comes back when
        // nothing matches.
        foreach (Transform t in M.GetComponentsInChildren<Transform>()) if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
        foreach (Transform t in Object.FindObjectsOfType<Transform>()) if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
        return null;
    }

    static void Drag(string from, string to)
    {
        // Each drag or click is followed by one engine step, so its effects are applied before the
        // caller's asserts read them.
        ExecuteEvents.DragTo(Named(from), Named(to));
        Engine.Step();
    }

    static void Click(string name)
    {
        ExecuteEvents.Click(Named(name));
        Engine.Step();
    }

    /// <summary>Yes on the confirm that the button raises, once the window has slid in.</summary>
    static void Confirm(string button)
    {
        // The wait runs until no confirm window is showing, so a confirm left over from an earlier
        // action cannot take the yes.
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow);
        Program.Run("click ActorMenu/actorMenu/" + button);
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
    }

    [Fact]
    public void TheSheetShowsTheFamilyAndItsPages()
    {
        int[] p = Open();
        string screen = Program.Show(M.actorMenu);
        Assert.Contains("actorNameText: " + D.GetActorName(p[0], true), screen);
        Assert.Contains("strText: " + D.BaseAttr(p[0], 0), screen);
        // Three people are counted: the hero and the two relatives that Open added.
        Assert.Contains("familySizeText: <color=#FBFBFBFF>3 / ", screen);
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[1]);
        Assert.Equal(p[1], M.acotrId);
        Assert.Contains("ageText: " + D.ShowActorAge(p[1]), Program.Show(M.actorMenu));
        Program.Run("click ActorMenu/actorMenu/actorMassageToggle");
        Assert.Contains("pagSizeText: 1 / 1", Program.Show(M.actorMenu));
        // The message log has only one page, so asking for page 1 leaves the counter at 1 / 1.
        Program.Run("call ActorMenu.SetMassagePage 1");
        Assert.Contains("pagSizeText: 1 / 1", Program.Show(M.actorMenu));
        Program.Run("click ActorMenu/actorMenu/closeButton");
        // Once the sheet is closed, its name label appears nowhere in the whole shown screen.
        Assert.DoesNotContain("actorNameText", Program.Show(null));
    }

    [Fact]
    public void ItemsAreEquippedUsedAndSoldByDragAndDrop()
    {
        int[] p = Open();
        int hero = p[0];
        int weapon = D.GetItem(hero, 80201, 1), salve = D.GetItem(hero, 8001, 1), tonic = D.GetItem(hero, 8101, 1), venom = D.GetItem(hero, 8301, 1);
        D.GetItem(hero, 8401, 3);
        D.AddInjury(hero, 101, 50, true);
        // Health is set 20 below its maximum so that the tonic's effect can be seen as a return to
        // the maximum.
        D.actorsDate[hero][12] = (M.MaxHealth(hero) - 20).ToString();
        Program.Run("click ActorMenu/actorMenu/actorEquipToggle");
        int strength = D.BaseAttr(hero, 0);
        // Equipping moves the weapon out of the bag, giving a count of 0, into slot 301, and the
        // raised strength shows at once on the sheet's label.
        Drag("Equip," + weapon, "EquipIcon,301");
        Assert.Equal(weapon.ToString(), D.GetActorDate(hero, 301, false));
        Assert.Equal(0, D.GetItemNumber(hero, weapon));
        Assert.True(D.BaseAttr(hero, 0) > strength);
        Assert.Equal(D.BaseAttr(hero, 0).ToString(), M.strText.text);
        Assert.Contains("Weight 2.0 / ", M.equipWeightText.text);
        // Dropping the slot's icon on the back area unequips the weapon, and strength returns to
        // its earlier value.
        Drag("EquipDropDes,301,301", "equipOffBack");
        Assert.Equal("0", D.GetActorDate(hero, 301, false));
        Assert.Equal(strength, D.BaseAttr(hero, 0));
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        int uses = int.Parse(D.GetItemDate(salve, 901));
        Drag("Item," + salve, "injury,101");
        // The salve takes wound 101 from 50 down to 20, healing 30, and uses one of its uses.
        Assert.Equal(20, D.actorInjuryDate[hero][101]);
        Assert.Equal(uses - 1, int.Parse(D.GetItemDate(salve, 901)));
        Drag("Item," + tonic, "UseItemDes,1");
        Assert.Equal(M.MaxHealth(hero), M.Health(hero));
        Drag("Item," + venom, "UseItemDes,0");
        Assert.Equal("50", D.GetActorDate(hero, 51, false));
        int money = int.Parse(D.GetActorDate(hero, 406, false));
        // The three items from 8401 are dragged by the one name built from that base id. The drop
        // on place 5 takes them all, since the count ends at 0, and money rises by between 240 and
        // 360.
        Drag("Item,8401", "UseItemDes,5");
        Assert.InRange(int.Parse(D.GetActorDate(hero, 406, false)) - money, 240, 360);
        Assert.Equal(0, D.GetItemNumber(hero, 8401));
        // Dropping an item on a family member's entry gives it to that person.
        Drag("Item," + weapon, "Actor," + p[1]);
        Assert.Equal(1, D.GetItemNumber(p[1], weapon));
    }

    [Fact]
    public void ADropOnAPlaceTheItemDoesNotListChangesNothing()
    {
        int[] p = Open();
        int venom = D.GetItem(p[0], 8301, 1);
        string uses = D.GetItemDate(venom, 901);
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        // The venom works when dropped on place 0 in the equip test. Here, places 1 and 6 leave
        // field 51 at "0", the uses unchanged and the item in the bag.
        Drag("Item," + venom, "UseItemDes,1");
        Drag("Item," + venom, "UseItemDes,6");
        Assert.Equal("0", D.GetActorDate(p[0], 51, false));
        Assert.Equal(uses, D.GetItemDate(venom, 901));
        Assert.Equal(1, D.GetItemNumber(p[0], venom));
    }

    [Fact]
    public void AHealThatIsSmallAgainstTheWoundHealsAFifth()
    {
        int[] p = Open();
        int salve = D.GetItem(p[0], 8001, 1);
        D.AddInjury(p[0], 101, 100, true);
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        Drag("Item," + salve, "injury,101");
        // In the equip test the same salve heals 30 of a 50 wound. Against 100 it heals only 6, a
        // fifth of 30, which leaves 94.
        Assert.Equal(94, D.actorInjuryDate[p[0]][101]);
    }

    [Fact]
    public void GongFaAreEquippedAndQiIsSpentWithinWhatTheArtsGive()
    {
        int[] p = Open();
        foreach (int g in new[] { 150001, 40801, 90101 }) D.ChangeActorGongFa(p[0], g, 100, 10);
        Program.Run("click ActorMenu/actorMenu/actorGongFaToggle");
        Click("qiGongFaIcon");
        // Choosing an art in the qi slot and pressing equip puts it in row 0, column 0 of the
        // equipped arts. Slot 1 is then filled through its own button and emptied again with the
        // remove button.
        Click("GongFa,150001");
        Click("equipGongFaViewButton");
        Assert.Equal(150001, D.GetActorEquipGongFa(p[0])[0][0]);
        Assert.Contains("qiGongFaNameText: Stance Art 150001", Program.Show(M.actorGongFa));
        Click("GongFaEquipButton,1,0");
        Click("baseMianActorGongFa,8");
        Click("GongFa,40801");
        Click("equipGongFaViewButton");
        Assert.Equal(40801, D.GetActorEquipGongFa(p[0])[1][0]);
        Click("GongFaEquipButton,1,0");
        Click("removeGongFaViewButton");
        Assert.Equal(0, D.GetActorEquipGongFa(p[0])[1][0]);
        // Three arts of grade 1 at 100% give 30 qi: raising a value to n costs n + n*n/100.
        Assert.Contains("allQiText: <color=#8FBAE7FF>30</color> / 30", Program.Show(M.actorGongFa));
        // Ten clicks stop at 7: steps 1 to 7 cost 1 + 2 + … + 7 = 28, since n*n/100 is 0 below 10
        // in integer terms. That leaves 2 of 30. Step 8 would cost 8, so the last three clicks
        // change nothing, and one click on the other button lowers the value to 6.
        for (int i = 0; i < 10; i++) Click("qiValueCanSet,0");
        Assert.Equal("7", D.GetActorDate(p[0], 902, false));
        Assert.Contains("allQiText: <color=#8FBAE7FF>2</color> / 30", Program.Show(M.actorGongFa));
        Click("qiValueCantSet,0");
        Assert.Equal("6", D.GetActorDate(p[0], 902, false));
    }

    [Fact]
    public void TheTeamIsChangedAndPeopleAreSentAwayOrReleased()
    {
        int[] p = Open();
        Program.Run("click ActorMenu/actorMenu/actorTeamToggle");
        // A person already in the team is not placed a second time, so slot 2 stays -1. Dragging
        // slot 1's icon to the back area empties that slot again.
        Drag("ActorDargIcon," + p[1], "teamDragDes,1");
        Assert.Equal(p[1], D.acotrTeamDate[1]);
        Assert.Contains("teamActorName,1: " + D.GetActorName(p[1]), Program.Show(M.actorTeam));
        Drag("ActorDargIcon," + p[1], "teamDragDes,2");
        Assert.Equal(-1, D.acotrTeamDate[2]);
        Drag("teamDropDes,1", "teamOffBack");
        Assert.Equal(-1, D.acotrTeamDate[1]);
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[1]);
        // For this relative the send-away button is hidden at first. A talk closes the sheet and
        // opens the message window with that person in it.
        Assert.False(M.actorBackButton.activeSelf);
        Program.Run("click ActorMenu/actorMenu/actorTalkButton");
        Assert.False(M.actorMenu.activeSelf);
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing && MassageWindow.instance.massageActors.Contains(p[1]));
        Program.Run("call ActorMenu.ShowActorMenu false");
        TestGame.RunUntil(() => M.actorMenu.activeSelf);
        D.gameLine = 10;
        // After gameLine is set to 10, the same relative's send-away confirm goes through and
        // takes them out of the family.
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[1]);
        Confirm("actorBackButton");
        Assert.DoesNotContain(p[1], D.actorFamilyDate);
        Assert.False(M.actorMenu.activeSelf);
        Program.Run("call ActorMenu.ShowActorMenu false");
        TestGame.RunUntil(() => M.actorMenu.activeSelf);
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[2]);
        // The release button shows for the relative whose field 27 Open set to "1". Confirming it
        // removes them from the family and sets field 27 back to "0".
        Assert.True(M.releaseActorButton.activeSelf);
        Confirm("releaseActorButton");
        Assert.DoesNotContain(p[2], D.actorFamilyDate);
        Assert.Equal("0", D.GetActorDate(p[2], 27, false));
    }

    [Fact]
    public void WhenTheHeroDiesAnHeirIsChosenFromTheFamilyAndTalks()
    {
        int[] p = Open();
        Program.Run("click ActorMenu/actorMenu/closeButton");
        D.actorsDate[p[2]][27] = "0";
        // Removing the hero raises the heir prompt. Until an heir is set, the sheet opens without
        // its close button.
        D.RemoveActor(new List<int> { p[0] }, true);
        TestGame.RunUntilShown("has died. Who will carry on?");
        Click("Choose,1101");
        TestGame.RunUntil(() => M.actorMenu.activeSelf);
        Assert.False(M.closeButton.activeSelf);
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[1]);
        Assert.True(M.setNewMianActorButton.activeSelf);
        Confirm("setNewMianActorButton");
        // Confirming the heir makes p[1] the main actor and puts them in team slot 0, and
        // setNewMianActor is cleared.
        Assert.Equal(p[1], D.MianActorID());
        Assert.Equal(p[1], D.acotrTeamDate[0]);
        Assert.False(D.setNewMianActor);
        TestGame.RunUntilShown("as the new heir.");
        // The heir wears the clothes people are made with: the sheet is not "Unclad" and a talk opens the greeting (not 9296).
        Reply(1701);
        Reply(1801);
        TestGame.RunUntil(() => ActorScore.instance.actorScoreWindow.activeSelf);
        Program.Run("click ActorScore/actorScoreWindow/CloseButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => !ActorScore.instance.actorScoreWindow.activeSelf && !MassageWindow.instance.evenIsShowing);
        // The sheet is opened from the top bar this time, after the score window's close has been
        // confirmed and no event is showing.
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        TestGame.RunUntil(() => M.actorMenu.activeSelf);
        Assert.NotEqual("Unclad", M.charmText.text);
        Program.Run("click ActorMenu/actorMenu/listActorsHolder/Actor," + p[2]);
        Program.Run("click ActorMenu/actorMenu/actorTalkButton");
        TestGame.RunUntilShown("Could you help me?");
    }

    /// <summary>A new game made on the creation screen with the given picks (creation-screen paths), answered past nothing.</summary>
    static int Create(params string[] picks)
    {
        TestGame.Start();
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
        // A fixed random seed makes the creation picks and the random name come out the same on
        // every run.
        UnityEngine.Random.InitState(7);
        Program.Run("call MainMenu.SetLoadIndex 1");
        TestGame.RunUntil(() => TestGame.LoadedScene(2) && NewGame.instance != null);
        foreach (string pick in picks) Program.Run("click NewGame/" + pick);
        Program.Run("click NewGame/inputName/RandNameButton");
        Program.Run("click NewGame/newGameButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        // Loading into the world and reaching the first event can take long, hence the 300-second
        // limit.
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        return D.MianActorID();
    }

    [Fact]
    public void ABirthArtChosenAtCreationIsKnownAndWorn()
    {
        // Birth place 4 and the Birth Art ability: a fist art of that land, known at 100%.
        int hero = Create("placeToggles,3", "abilityHolder,2/0,209");
        // The first art with a positive id is the one the Birth Art gave, and it must be one of
        // the three fist arts listed.
        int art = new List<int>(D.actorGongFas[hero].Keys).Find(g => g > 0);
        Assert.Contains(art, new[] { 20407, 30407, 70407 });
        Program.Run("call ActorMenu.ShowActorMenu false");
        TestGame.RunUntil(() => M.actorMenu.activeSelf);
        Program.Run("click ActorMenu/actorMenu/actorGongFaToggle");
        Click("GongFaEquipButton,1,0");
        Click("baseMianActorGongFa,4");
        Click("GongFa," + art);
        Click("equipGongFaViewButton");
        Assert.Equal(art, D.GetActorEquipGongFa(hero)[1][0]);
    }

    [Fact]
    public void PointingAtAnItemInTheBagShowsItsNameAndPointingAwayHidesIt()
    {
        TestGame.Start();
        TestGame.NewGame();
        // The hut made the home: its reply gives the hero his first item.
        ExecuteEvents.Click(Named("Choose,100100001"));
        // The first item in the hero's bag, read through the sheet's own item query, gives the id
        // used in the object names below.
        int item = new List<int>(M.GetActorItems(D.MianActorID(), 0, false).Keys)[0];
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Program.Run("wait 1");
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        // The pointer on the icon reaches the item's slot around it, as a mouse's does.
        Program.Run("point ActorMenu/actorMenu/actorItems/itemsHolder,0/Item," + item + "/ItemIcon," + item);
        string window = Program.Show(Program.Find("WindowManage"));
        Assert.Contains("informationName: <color=", window);
        Assert.Contains(D.GetItemDate(item, 0, false) + "</color>", window);
        // Moving the pointer onto the bag's holder, away from the item, hides the information
        // window.
        Program.Run("point ActorMenu/actorMenu/actorItems/itemsHolder,0");
        Assert.False(WindowManage.instance.informationWindow.activeSelf);
    }

    static void Reply(int id)
    {
        string choice = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + id;
        // Each reply waits up to 60 seconds for its choice to appear, since messages arrive after
        // engine frames.
        TestGame.RunUntil(() => Program.Find(choice) != null, 60f);
        Program.Run("click " + choice);
    }

    static void Go(int place)
    {
        // The place on the current part of the world map is clicked twice. The wait then runs
        // until neither the player's move nor the path move is still going.
        for (int i = 0; i < 2; i++) Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.mianWorldId + "," + D.mianPartId + "," + place);
        TestGame.RunUntil(() => !D.playerMoveing && !WorldMapSystem.instance.startPathMove, 30f);
    }

    [Fact]
    public void ARelativeComesWithTheHeroAndAVillagerJoinsByTheTiesReply()
    {
        int hero = Create("abilityHolder,0/0,6");
        // The first actor in the hero's social list 301 is the relative who must already be in the
        // family.
        int relative = D.GetActorSocial(hero, 301, false, false)[0];
        Assert.Contains(relative, D.actorFamilyDate);
        // The opening's way to the birth village, founded as home; its people stand there.
        Reply(100100002);
        int home = int.Parse(D.GetGangDate(16, 4));
        const string smoke = "Smoke rises from a village nearby.";
        TestGame.RunUntil(() => Program.Show(null).Contains("You reach the land of your birth.") || Program.Show(null).Contains(smoke));
        // Which message the journey opens with differs. If the birth-land message comes instead of
        // the smoke, it is answered and the hero walks to a neighbouring place for which HaveShow
        // returns a negative value.
        if (!Program.Show(null).Contains(smoke))
        {
            Reply(900700001);
            Go(D.GetWorldMapNeighbor(D.mianPartId, home).Find(p => p != home && D.HaveShow(D.mianPartId, p) < 0));
        }
        Reply(110000001);
        Reply(108500001);
        Go(home);
        foreach (int reply in new[] { 122800001, 122900001, 125500001 }) Reply(reply);
        Engine.Run(2f);
        // The birth-land message may show again on arrival home, and then it is answered before
        // the map is used.
        if (Program.Show(null).Contains("You reach the land of your birth.")) Reply(900700001);
        Engine.Run(2f);
        // A place chosen, then home again: the list shows who stands there.
        foreach (int place in new[] { D.GetWorldMapNeighbor(D.mianPartId, home).Find(p => p != home), home })
            Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.mianWorldId + "," + D.mianPartId + "," + place);
        Engine.Run(1f);
        string people = Program.Show(WorldMapSystem.instance.actorHolder.gameObject);
        // The villager id is cut from the shown holder text. In "…/Actor,1234/…" the index moves
        // past "/Actor," (7 characters) to '1', and the substring runs up to the next '/', giving
        // 1234.
        int at = people.IndexOf("/Actor,") + 7;
        int villager = int.Parse(people.Substring(at, people.IndexOf('/', at) - at));
        Program.Run("click WorldMapSystem/actorHolder/Actor," + villager);
        // These three replies in the talk with the villager end with the villager in the family
        // and the join message shown.
        foreach (int reply in new[] { 900000004, 900400003, 900300001 }) Reply(reply);
        Assert.Contains(villager, D.actorFamilyDate);
        Assert.Equal("They join your family.", MassageWindow.instance.mianMassageText.text);
    }
}
