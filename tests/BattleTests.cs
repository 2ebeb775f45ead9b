using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 40: a battle, from the start window to the world map, and the rules under it.</summary>
public class BattleTests
{
    static DateFile D => DateFile.instance;
    static BattleSystem B => BattleSystem.instance;
    const string Window = "BattleSystem/battleWindow/";

    /// <summary>A new game with its opening event answered; the hero knows and wears an attack gong-fa and carries a tonic.</summary>
    static int NewHero()
    {
        TestGame.Start();
        TestGame.NewGame();
        while (MassageWindow.instance.evenIsShowing)
        {
            string screen = Program.Show(null);
            int at = screen.IndexOf("/Choose,");
            Program.Run("click " + screen.Substring(0, screen.IndexOf('/', at + 1)).Substring(screen.LastIndexOf('\n', at) + 1));
            Engine.Run(2f);
        }
        int hero = D.MianActorID();
        D.ChangeActorGongFa(hero, 70401, 100, 0, 0, false);
        D.GetActorEquipGongFa(hero)[1][0] = 70401;
        D.GetItem(hero, 4401, 1, true, -1, 0);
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
        TestGame.RunUntil(() => (bool)Field("battleGo"), 10f);
    }

    static object Field(string name)
    {
        return typeof(BattleSystem).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(B);
    }

    /// <summary>A wound past the lose line (and more), as a heavy hit leaves: the next blow on that side ends the fight.</summary>
    static void Wound(int actorId)
    {
        D.battleActorsInjurys[actorId][171] = new[] { 3000, 3000 };
    }

    /// <summary>Runs to the end window, lets its ratings and loot come in, closes it and waits for the world map.</summary>
    static string EndAndClose()
    {
        TestGame.RunUntil(() => B.battleEndWindow.activeSelf, 180f);
        Engine.Run(5f);
        string end = Program.Show(B.battleEndWindow);
        Program.Run("click " + Window + "battleEndWindow/closeBattleEndWindowButton");
        TestGame.RunUntil(() => !B.battleWindow.activeSelf && !D.battleStart, 10f);
        return end;
    }

    [Fact]
    public void AFightRunsFromTheStartWindowToItsEndAndBackToTheMap()
    {
        int hero = NewHero();
        Random.InitState(5);
        Open(101);
        Assert.Contains("StartBattleEnemyNameText: " + D.GetActorName(D.enemyBattlerIdDate[0], false, false), Program.Show(StartBattle.instance.startBattleWindow));
        // The tonic from the item list, and the first tactic.
        Program.Run("click StartBattle/startBattleWindow/mianBack/useItemIcon");
        int tonic = int.Parse(StartBattle.instance.itemHolder.GetChild(0).name.Split(',')[1]);
        Program.Run("click StartBattle/startBattleWindow/itemWindow/itemHolder/Item," + tonic);
        Program.Run("click StartBattle/startBattleWindow/useItemButton");
        Assert.Equal(tonic, StartBattle.instance.actorUseItemId);
        Program.Run("click StartBattle/startBattleWindow/mianBack/battleTypButton1/firstBattleTyp1,0");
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
        Assert.Equal(30, B.actorNeedRange);
        Program.Run("call BattleSystem.StopMove");
        Assert.Equal(B.battleRange, B.actorNeedRange);
        Program.Run("click " + Window + "actorWeapons,2");
        TestGame.RunUntil(() => B.actorChanageWeaponWindowText.text == "Kick", 5f);
        Button gongFa = B.actorGongFaHolder[0].Find("BattleGongFa,70401/GongFaIcon,70401").GetComponent<Button>();
        TestGame.RunUntil(() => gongFa.interactable, 40f);
        Program.Run("click " + Window + "actorGongFaHolder,0/BattleGongFa,70401/GongFaIcon,70401");
        TestGame.RunUntil(() => B.actorGongFaName.text == D.gongFaDate[70401][0], 5f);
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
        D.battleActorsInjurys[hero][171] = new[] { 100, 100 };
        D.battleActorsPoisons[hero][0] = 50;
        int heals = ((Dictionary<int, int>)Field("actorDoHealSize"))[hero];
        Program.Run("click " + Window + "doHealButton");
        Assert.Equal(heals - 1, ((Dictionary<int, int>)Field("actorDoHealSize"))[hero]);
        TestGame.RunUntil(() => !D.battleActorsInjurys[hero].ContainsKey(171) || D.battleActorsInjurys[hero][171][0] < 100, 20f);
        TestGame.RunUntil(() => B.doRemovePoisonButton.interactable, 20f);
        Program.Run("click " + Window + "doRemovePoisonButton");
        TestGame.RunUntil(() => D.battleActorsPoisons[hero][0] < 50, 20f);
        // A spent count leaves its button off.
        ((Dictionary<int, int>)Field("actorDoHealSize"))[hero] = 0;
        Engine.Step();
        Assert.False(B.doHealButton.interactable);
    }

    [Fact]
    public void FlightIsAllowedOrRefusedByTheTeamsColumnFive()
    {
        NewHero();
        Open(101);
        Start();
        Program.Run("call BattleSystem.UpdateBattleRange 90 true 0 -1");
        Assert.True(B.battlerRunButton.interactable);
        Program.Run("click " + Window + "battlerRunButton");
        Assert.Contains("RatedIcon,1/RatedNameText: Fled", EndAndClose());
        Open(8001);
        Start();
        Program.Run("call BattleSystem.UpdateBattleRange 90 true 0 -1");
        Assert.False(B.battlerRunButton.interactable);
    }

    [Fact]
    public void AWinRatesAndLootsTheEnemyALossRatesTheDefeatAndKeepsTheWounds()
    {
        int hero = NewHero();
        Open(101);
        int enemy = D.enemyBattlerIdDate[0];
        int loot = D.GetItem(enemy, 4401, 1, true, -1, 0);
        Start();
        Wound(enemy);
        string end = EndAndClose();
        Assert.Contains("RatedIcon,2/RatedNameText: Victory", end);
        Assert.Contains("battleBootyHolder/Item," + loot + "/ItemNumberText", end);
        Assert.True(D.actorItemsDate[hero].ContainsKey(loot));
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
        Assert.Equal(0, ActorMenu.instance.Health(hero));
        // The turn's ageing takes the hero out of play, and the successor's choice (event 11) comes up.
        Program.Run("call UIDate.ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoIsShow)
        {
            TestGame.RunUntil(() => !OnClick.instance.Over);
            Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        }
        TestGame.RunUntil(() => D.setNewMianActor, 60f);
        Assert.Equal("1", D.GetActorDate(hero, 26, false));
    }

    [Fact]
    public void ABrokenWeaponHitsAndWoundsAtHalfStrength()
    {
        int hero = NewHero();
        int blade = D.GetItem(hero, 80201, 1, true, -1, 0);
        BattleVaule v = BattleVaule.instance;
        int hit = v.GetWeaponHit(true, hero, false, blade, 1), damage = v.GetWeaponDamage(true, hero, false, blade);
        Assert.Equal(int.Parse(D.GetItemDate(blade, 602)) * 75 / 100, damage);
        D.ChangeItemHp(hero, blade, -100, 0, false);
        Assert.Equal(int.Parse(D.GetItemDate(blade, 602)) * 50 / 100 * 75 / 100, v.GetWeaponDamage(true, hero, false, blade));
        Assert.True(v.GetWeaponHit(true, hero, false, blade, 1) < hit);
        // Its reach stays: the item's 502/503 in tenths of the 2.0-9.0 range.
        Assert.Equal(20, v.GetWeaponMinRange(true, blade));
        Assert.Equal(60, v.GetWeaponMaxRange(true, blade));
    }
}
