/*
 * Drives whole games through the same text commands a player script would use: `Program.Run`
 * issues click, call, set, drag and wait steps, and `TestGame.RunUntil` advances frames until a
 * condition holds or its time runs out. `NewHero` builds the shared starting point: a fresh game,
 * a created hero with the birth art equipped, and a bought tonic. It also fills the static `art`
 * and `trader` that later steps read, so every test calls it first. Battles then go through
 * `Open`, `Start`, an optional `Wound` and `EndAndClose`, in that order. `Field` reads private
 * `BattleSystem` state by reflection so tests can wait on or change it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A battle, from the start window to the world map, and the rules under it.</summary>
public class BattleTests
{
    /// <summary>
    /// These read the singletons on every access, so they always point at the instances the current
    /// test's `TestGame.Start` created, not ones cached from an earlier test.
    /// </summary>
    static DateFile D => DateFile.instance;
    static BattleSystem B => BattleSystem.instance;
    const string Window = "BattleSystem/battleWindow/";

    /// <summary>The birth art of the new hero (a fist art of birth place 4, a move art of birth place 1).</summary>
    static int art;
    /// <summary>The person put at the hero's place by NewHero, whose pack sold the tonic.</summary>
    static int trader;

    /// <summary>
    /// A new game made on the creation screen with birth place 4 and the Birth Art ability, its
    /// opening answered; the art is worn from the sheet and a battle tonic bought from a person's
    /// pack (the person is put at the hero's place: a new world puts nobody beside the hero).
    /// </summary>
    static int NewHero(int birthPlace = 3)
    {
        TestGame.Start();
        TestGame.RunUntil(() => TestGame.LoadedScene(1) && MainMenu.instance != null);
        // Seeding here makes the random name and the generated world the same on every run, which
        // the fixed event replies and item ids below rely on.
        Random.InitState(7);
        Program.Run("call MainMenu.SetLoadIndex 1");
        TestGame.RunUntil(() => TestGame.LoadedScene(2) && NewGame.instance != null);
        // Each pick becomes a click on `NewGame/<pick>`: first the birth place toggle, then the
        // ability entry.
        foreach (string pick in new[] { "placeToggles," + birthPlace, "abilityHolder,2/0,209" }) Program.Run("click NewGame/" + pick);
        Program.Run("click NewGame/inputName/RandNameButton");
        Program.Run("click NewGame/newGameButton");
        // The confirm window is only clicked once `OnClick.instance.Over` clears.
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        // World generation gets a 300-second limit, far above the defaults used elsewhere.
        TestGame.RunUntil(() => TestGame.LoadedScene(3) && MassageWindow.instance.evenIsShowing, 300f);
        // Each pass answers the current opening event. It takes the first line of the shown screen
        // that contains `/Choose,` and cuts it from the line start up to the first `/` after that
        // marker. For example, `…/chooseHolder/Choose,5/Text: Go` becomes the click path
        // `…/chooseHolder/Choose,5`. The two-second run then lets the next event appear.
        while (MassageWindow.instance.evenIsShowing)
        {
            string screen = Program.Show(null);
            int at = screen.IndexOf("/Choose,");
            Program.Run("click " + screen.Substring(0, screen.IndexOf('/', at + 1)).Substring(screen.LastIndexOf('\n', at) + 1));
            Engine.Run(2f);
        }
        int hero = D.MianActorID();
        // The first positive key among the hero's arts is taken. `List.Find` gives 0 if there is
        // none.
        art = new List<int>(D.actorGongFas[hero].Keys).Find(g => g > 0);
        const string sheet = "ActorMenu/actorMenu/actorGongFa/";
        // Column 6 of the art picks its equip slot: 1 means the attack row, anything else the
        // positioning row. The same `kind` indexes the equip check in the final asserts.
        int kind = int.Parse(D.gongFaDate[art][6]);
        Program.Run("call ActorMenu.ShowActorMenu false");
        Program.Run("click ActorMenu/actorMenu/actorGongFaToggle");
        Program.Run("click " + sheet + (kind == 1 ? "attack" : "positioning") + "EquipGongFa,0/GongFaEquipButton," + kind + ",0");
        Program.Run("click " + sheet + "gongFaView/gongFaListHolder/baseMianActorGongFa," + D.gongFaDate[art][1]);
        Program.Run("click " + sheet + "gongFaView/gongFaHolder/GongFa," + art);
        Program.Run("click " + sheet + "gongFaView/equipGongFaViewButton");
        Program.Run("click ActorMenu/actorMenu/closeButton");
        // The trader is the first actor in the dictionary's key order, other than the hero, whose
        // field 8 is `"1"` and whose field 19 is above 100. It stays -1 if no actor matches.
        trader = -1;
        foreach (int id in D.actorsDate.Keys)
            if (trader < 0 && id != hero && D.GetActorDate(id, 8, false) == "1" && int.Parse(D.GetActorDate(id, 19, false)) > 100) trader = id;
        D.MoveToPlace(D.mianPartId, D.mianPlaceId, trader);
        // The hero clicks a neighbouring place and then back. Only after that is the trader
        // clicked in the hero's place's actor list.
        foreach (int place in new[] { D.GetWorldMapNeighbor(D.mianPartId, D.mianPlaceId).Find(p => p != D.mianPlaceId), D.mianPlaceId })
            Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + D.mianWorldId + "," + D.mianPartId + "," + place);
        Program.Run("click WorldMapSystem/actorHolder/Actor," + trader);
        Program.Run("wait 1");
        foreach (int reply in new[] { 900000003, 901300005, 932000001 })
        {
            Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply);
            Program.Run("wait 0.5");
        }
        // The shop item whose column 999 is `"4401"` is the tonic. The same number is the state
        // key that the first fight test expects once the tonic is used.
        int tonic = new List<int>(ShopSystem.instance.shopItems.Keys).Find(id => D.GetItemDate(id, 999) == "4401");
        string icon = "ShopSystem/shopWindow/shopItemHolder,0/Item," + tonic + ",3,0";
        // Buying means dragging the item's icon onto the shop's drop area, then confirming with
        // the OK button and the yes/no window.
        UnityEngine.EventSystems.ExecuteEvents.DragTo(Program.Find(icon + "/ItemIcon," + tonic + ",3,0"), Program.Find("ShopSystem/shopWindow/dragItemDes,3"));
        Program.Run("wait 0.1");
        Program.Run("click ShopSystem/shopWindow/shopOkButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
        Program.Run("click ShopSystem/shopWindow/CloseButton");
        TestGame.RunUntil(() => !ShopSystem.instance.shopWindow.activeSelf, 5f);
        // The equipped art sits in slot 0 of the `kind` row, and exactly one tonic was bought.
        Assert.Equal(art, D.GetActorEquipGongFa(hero)[kind][0]);
        Assert.Equal(1, D.GetItemNumber(hero, tonic));
        return hero;
    }

    /// <summary>An event opens the start window against the team (map 1).</summary>
    static void Open(int team)
    {
        Program.Run("call StartBattle.ShowStartBattleWindow " + team + " 0 1");
        TestGame.RunUntil(() => StartBattle.instance.startBattleWindow.activeSelf, 5f);
    }

    static void Start()
    {
        Program.Run("click StartBattle/startBattleWindow/mianBack/startBattleButton");
        // `battleGo` is private, so it is polled through `Field` and cast to `bool`. The `Start`
        // helper returns only once the fight is actually running.
        TestGame.RunUntil(() => (bool)Field("battleGo"), 10f);
    }

    static object Field(string name)
    {
        // An unknown field name makes `GetField` return null, and the `GetValue` call then throws.
        return typeof(BattleSystem).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(B);
    }

    /// <summary>A wound past the lose line (and more), as a heavy hit leaves: the next blow on that side ends the fight.</summary>
    static void Wound(int actorId)
    {
        // This overwrites any existing entry for injury 171 with both values at 3000.
        D.battleActorsInjurys[actorId][171] = new[] { 3000, 3000 };
    }

    /// <summary>Runs to the end window, lets its ratings and loot come in, closes it and waits for the world map.</summary>
    static string EndAndClose()
    {
        TestGame.RunUntil(() => B.battleEndWindow.activeSelf, 180f);
        Engine.Run(5f);
        // The window's text is captured before the close click hides it.
        string end = Program.Show(B.battleEndWindow);
        Program.Run("click " + Window + "battleEndWindow/closeBattleEndWindowButton");
        // Both the hidden battle window and a cleared `battleStart` must hold before the world map
        // is checked.
        TestGame.RunUntil(() => !B.battleWindow.activeSelf && !D.battleStart, 10f);
        return end;
    }

    [Fact]
    public void AFightRunsFromTheStartWindowToItsEndAndBackToTheMap()
    {
        int hero = NewHero();
        // Reseeding after `NewHero` fixes the fight's own random rolls regardless of what creation
        // consumed.
        Random.InitState(5);
        Open(101);
        Assert.Contains("StartBattleEnemyNameText: " + D.GetActorName(D.enemyBattlerIdDate[0], false, false), Program.Show(StartBattle.instance.startBattleWindow));
        // The tonic from the item list, and the first tactic.
        Program.Run("click StartBattle/startBattleWindow/mianBack/useItemIcon");
        // Item entries are named `Item,<id>`, so the part after the comma of the first child is
        // the tonic's id.
        int tonic = int.Parse(StartBattle.instance.itemHolder.GetChild(0).name.Split(',')[1]);
        Program.Run("click StartBattle/startBattleWindow/itemWindow/itemHolder/Item," + tonic);
        Program.Run("click StartBattle/startBattleWindow/useItemButton");
        Assert.Equal(tonic, StartBattle.instance.actorUseItemId);
        Program.Run("click StartBattle/startBattleWindow/mianBack/battleTypButton1/firstBattleTyp1,0");
        // Column 901 counts the tonic's remaining uses. Starting the fight spends one and puts
        // state 4401 on the hero.
        int uses = int.Parse(D.GetItemDate(tonic, 901));
        Start();
        Assert.Equal(uses - 1, int.Parse(D.GetItemDate(tonic, 901)));
        Assert.True(D.battlerStates[hero][0].ContainsKey(4401));
        // A pause and back, the wanted range on the slider, a halt; the kick, then the gong-fa once its button lights up.
        Program.Run("click " + Window + "timePauseButton");
        Assert.True(B.timePause);
        Program.Run("click " + Window + "timePauseButton");
        Assert.False(B.timePause);
        B.actorNeedRangeSlider.value = 30f;
        // The slider's float value becomes the integer wanted range.
        Assert.Equal(30, B.actorNeedRange);
        Program.Run("call BattleSystem.StopMove");
        // A halt sets the wanted range to the current range.
        Assert.Equal(B.battleRange, B.actorNeedRange);
        Program.Run("click " + Window + "actorWeapons,2");
        TestGame.RunUntil(() => B.actorChanageWeaponWindowText.text == "Kick", 5f);
        Button gongFa = B.actorGongFaHolder[0].Find("BattleGongFa," + art + "/GongFaIcon," + art).GetComponent<Button>();
        TestGame.RunUntil(() => gongFa.interactable, 40f);
        Program.Run("click " + Window + "actorGongFaHolder,0/BattleGongFa," + art + "/GongFaIcon," + art);
        TestGame.RunUntil(() => B.actorGongFaName.text == D.gongFaDate[art][0], 5f);
        // The waits are staged: first a charged power, then a damage entry on screen, then
        // injuries on both sides.
        TestGame.RunUntil(() => (int)Field("actorUseGongFaPower") > 0, 30f);
        TestGame.RunUntil(() => Program.Show(B.battleWindow).Contains("/Damage,"), 30f);
        TestGame.RunUntil(() => D.battleActorsInjurys[hero].Count > 0 && D.battleActorsInjurys[D.enemyBattlerIdDate[0]].Count > 0, 60f);
        string end = EndAndClose();
        Assert.Contains("RatedIcon,4/RatedNameText: Fought", end);
        Assert.True(D.gongFaExperienceP > 0);
        Assert.Equal(0, D.ActorIsInBattle(hero));
        Assert.False(D.inToBattle);
        Assert.True(WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeSelf);
    }

    [Fact]
    public void HealingAndCuringWorkOnTheWoundsAndPoisonOfTheFight()
    {
        int hero = NewHero();
        Random.InitState(3);
        Open(101);
        Start();
        // A light wound and poison are written directly into the fight's tables so healing and
        // curing have something to act on.
        D.battleActorsInjurys[hero][171] = new[] { 100, 100 };
        D.battleActorsPoisons[hero][0] = 50;
        // `actorDoHealSize` is the per-actor count of heals left, and one click spends one.
        int heals = ((Dictionary<int, int>)Field("actorDoHealSize"))[hero];
        Program.Run("click " + Window + "doHealButton");
        Assert.Equal(heals - 1, ((Dictionary<int, int>)Field("actorDoHealSize"))[hero]);
        // The heal passes either by removing injury 171 or by lowering its first value.
        TestGame.RunUntil(() => !D.battleActorsInjurys[hero].ContainsKey(171) || D.battleActorsInjurys[hero][171][0] < 100, 20f);
        TestGame.RunUntil(() => B.doRemovePoisonButton.interactable, 20f);
        Program.Run("click " + Window + "doRemovePoisonButton");
        TestGame.RunUntil(() => D.battleActorsPoisons[hero][0] < 50, 20f);
        // A spent count leaves its button off.
        ((Dictionary<int, int>)Field("actorDoHealSize"))[hero] = 0;
        // One frame lets the battle window refresh the button from the zeroed count.
        Engine.Step();
        Assert.False(B.doHealButton.interactable);
    }

    [Fact]
    public void AFullPoisonBarBurnsTheHeroAsItMovesAndTheFightStillEnds()
    {
        int hero = NewHero();
        // Fire venom taken twice from the sheet (50 a dose) fills the bar of 100.
        int venom = D.GetItem(hero, 8301, 1);
        Program.Run("call ActorMenu.ShowActorMenu false");
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        for (int dose = 0; dose < 2; dose++) Program.Run("drag ActorMenu/actorMenu/actorItems/itemsHolder,0/Item," + venom + " ActorMenu/actorMenu/actorItems/UseItemDes,0");
        Program.Run("click ActorMenu/actorMenu/closeButton");
        Assert.Equal(ActorMenu.instance.MaxPoison(hero, 0), ActorMenu.instance.Poison(hero, 0));
        Open(101);
        Start();
        // Each step of the hero counts the full bar down; at its end the venom burns (injury 48 + tier).
        Program.Run("set " + Window + "actorNeedRangeSlider 90");
        EndAndClose();
        // Key 49 is 48 plus the venom's tier of 1.
        Assert.True(D.actorInjuryDate[hero].ContainsKey(49));
    }

    [Fact]
    public void FlightIsAllowedOrRefusedByTheTeamsColumnFive()
    {
        NewHero();
        Open(101);
        Start();
        // The range is forced to 90 by a direct call, so only the team decides whether the run
        // button is enabled.
        Program.Run("call BattleSystem.UpdateBattleRange 90 true 0 -1");
        Assert.True(B.battlerRunButton.interactable);
        Program.Run("click " + Window + "battlerRunButton");
        Assert.Contains("RatedIcon,1/RatedNameText: Fled", EndAndClose());
        // Team 8001 is the one that refuses flight: same range, disabled button.
        Open(8001);
        Start();
        Program.Run("call BattleSystem.UpdateBattleRange 90 true 0 -1");
        Assert.False(B.battlerRunButton.interactable);
    }

    [Fact]
    public void TheBirthMoveArtOutpacesTheFoeToTheFleeingRange()
    {
        // Birth place 0 gives a different birth art; `art` is refreshed by this `NewHero` call.
        NewHero(0);
        Random.InitState(5);
        Open(120);
        Start();
        // The art lights up in reach of the fists; then the slider to its top and the art.
        string icon = "actorGongFaHolder,1/BattleGongFa," + art + "/GongFaIcon," + art;
        // Holder 1 holds the movement arts; its icon becomes usable only within reach of the
        // fists.
        TestGame.RunUntil(() => Program.Find(Window + icon).GetComponent<Button>().interactable, 60f);
        Program.Run("set " + Window + "actorNeedRangeSlider 90");
        Program.Run("click " + Window + icon);
        TestGame.RunUntil(() => B.battlerRunButton.interactable, 30f);
        Program.Run("click " + Window + "battlerRunButton");
        Assert.Contains("RatedIcon,1/RatedNameText: Fled", EndAndClose());
    }

    [Fact]
    public void AWinRatesAndLootsTheEnemyALossRatesTheDefeatAndKeepsTheWounds()
    {
        int hero = NewHero();
        Open(101);
        int enemy = D.enemyBattlerIdDate[0];
        // The loot is placed in the enemy's items before the fight. A win should show that same id
        // in the booty list and move it to the hero.
        int loot = D.GetItem(enemy, 4401, 1, true, -1, 0);
        Start();
        Wound(enemy);
        string end = EndAndClose();
        Assert.Contains("RatedIcon,2/RatedNameText: Victory", end);
        Assert.Contains("battleBootyHolder/Item," + loot + "/ItemNumberText", end);
        Assert.True(D.actorItemsDate[hero].ContainsKey(loot));
        // The experience shown in the end window equals the total `gongFaExperienceP` after the
        // win.
        Assert.Contains("getExperiencePText: +" + D.gongFaExperienceP, end);
        Open(101);
        Start();
        Wound(hero);
        end = EndAndClose();
        Assert.Contains("RatedIcon,0/RatedNameText: Defeated", end);
        Assert.DoesNotContain("battleBootyHolder/Item", end);
        // The wound goes home with the hero, less what the spare heals mend at the end.
        Assert.InRange(D.actorInjuryDate[hero][171], 1000, 3000);
    }

    [Fact]
    public void ALostFightToTheDeathThatEndsTheHerosHealthLeadsToTheSuccessor()
    {
        int hero = NewHero();
        D.actorsDate[hero][12] = "1";
        Open(8001);
        Start();
        Wound(hero);
        EndAndClose();
        // The lethal wound in this fight to the death leaves the hero's health at 0.
        Assert.Equal(0, ActorMenu.instance.Health(hero));
        // The turn's ageing takes the hero out of play, and the successor's choice (event 11) comes up.
        Program.Run("call UIDate.ChangeTrunButton");
        // The turn change may or may not ask for confirmation, so it is answered only when shown.
        if (YesOrNoWindow.instance.yesOrNoIsShow)
        {
            TestGame.RunUntil(() => !OnClick.instance.Over);
            Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        }
        TestGame.RunUntil(() => D.setNewMianActor, 60f);
        // Field 26 is `"1"` for the hero once the successor is being chosen.
        Assert.Equal("1", D.GetActorDate(hero, 26, false));
    }

    [Fact]
    public void APersonBeatenInAChallengeAndLetGoRunsNineStepsAway()
    {
        NewHero();
        // `trader`, set by `NewHero`, is challenged here instead of traded with.
        Program.Run("click WorldMapSystem/actorHolder/Actor," + trader);
        foreach (int reply in new[] { 900000004, 900400004 })
        {
            Program.Run("wait 1");
            Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose," + reply);
        }
        TestGame.RunUntil(() => StartBattle.instance.startBattleWindow.activeSelf, 5f);
        Start();
        Wound(trader);
        EndAndClose();
        TestGame.RunUntilShown("They lie beaten at your feet.", 10f);
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,918100002");
        Program.Run("wait 2");
        // Column 98 is the width of the part's map, and a place id is `row * side + column`. The
        // check is therefore a grid step count. With side 10, places 23 and 5 sit at row 2, column
        // 3 and row 0, column 5, giving 2 + 2 = 4 steps; here it must be 9.
        int side = int.Parse(D.partWorldMapDate[D.mianPartId][98]);
        int[] at = D.GetActorAtPlace(trader);
        Assert.Equal(9, Mathf.Abs(at[1] / side - D.mianPlaceId / side) + Mathf.Abs(at[1] % side - D.mianPlaceId % side));
        Assert.False(MassageWindow.instance.evenIsShowing);
    }

    [Fact]
    public void ABrokenWeaponHitsAndWoundsAtHalfStrength()
    {
        int hero = NewHero();
        int blade = D.GetItem(hero, 80201, 1, true, -1, 0);
        BattleVaule v = BattleVaule.instance;
        // Hit and damage are read while the blade is whole, to compare against after breaking.
        int hit = v.GetWeaponHit(true, hero, false, blade, 1), damage = v.GetWeaponDamage(true, hero, false, blade);
        // Whole damage is column 602 at 75 percent in integer math: 40 gives 30.
        Assert.Equal(int.Parse(D.GetItemDate(blade, 602)) * 75 / 100, damage);
        D.ChangeItemHp(hero, blade, -100, 0, false);
        // Breaking halves column 602 before the 75 percent is applied, in that order: 41 gives 20,
        // then 15.
        Assert.Equal(int.Parse(D.GetItemDate(blade, 602)) * 50 / 100 * 75 / 100, v.GetWeaponDamage(true, hero, false, blade));
        Assert.True(v.GetWeaponHit(true, hero, false, blade, 1) < hit);
        // Its reach stays: the item's 502/503 in tenths of the 2.0-9.0 range.
        Assert.Equal(20, v.GetWeaponMinRange(true, blade));
        Assert.Equal(60, v.GetWeaponMaxRange(true, blade));
    }
}
