using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The skill duel, catching crickets and the cricket fight.</summary>
public class DuelTests
{
    const string Duel = "SkillBattleSystem/skillBattleWindow/";
    const string Fight = "QuquBattleSystem/ququBattleWindow/";
    const string Replies = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,";

    static DateFile Df { get { return DateFile.instance; } }

    static void Click(GameObject go) { ExecuteEvents.Click(go); Engine.Step(); }

    static int Fame(int actorId) { return ActorMenu.instance.ActorResource(actorId)[6]; }

    static int Shown(UnityEngine.UI.Image[] points)
    {
        int n = 0;
        foreach (UnityEngine.UI.Image p in points) if (p.gameObject.activeSelf) n++;
        return n;
    }

    /// <summary>
    /// A new game whose hero makes the old hut the home village (reply 100100001); the villagers it
    /// brings stand at the hut and are listed as the player sees them.
    /// </summary>
    static List<int> HutHome(int seed)
    {
        TestGame.Start();
        Random.InitState(seed);
        TestGame.NewGame();
        Random.InitState(seed);
        Program.Run("click " + Replies + "100100001");
        Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + Df.mianWorldId + "," + Df.mianPartId + "," + Df.mianPlaceId);
        List<int> villagers = new List<int>();
        foreach (Transform icon in Program.Find("WorldMapSystem/actorHolder").transform) villagers.Add(int.Parse(icon.name.Split(',')[1]));
        return villagers;
    }

    /// <summary>Clicks the person in the place's list and gives the replies in turn.</summary>
    static void Talk(int actor, params int[] replies)
    {
        Program.Run("click WorldMapSystem/actorHolder/Actor," + actor);
        foreach (int reply in replies)
        {
            Program.Run("wait 0.5");
            Program.Run("click " + Replies + reply);
        }
        Program.Run("wait 1");
    }

    static List<int> Crickets(int actor)
    {
        List<int> crickets = new List<int>();
        foreach (int id in Df.actorItemsDate[actor].Keys) if (Df.GetItemDate(id, 5) == "19") crickets.Add(id);
        return crickets;
    }

    /// <summary>
    /// Asks a villager where crickets sing and catches one: the player skips the count-down, waits for a
    /// cage to call at its loudest and reaches into it; then the valley's follow-up (1032) is answered.
    /// Returns the cage.
    /// </summary>
    static int Catch(int villager)
    {
        GetQuquWindow g = GetQuquWindow.instance;
        Talk(villager, 900000001, 900100003, 103100001);
        TestGame.RunUntil(() => g.getQuquWindow.activeSelf && g.startTimeBack.activeSelf);
        Program.Run("click GetQuquWindow/getQuquWindow/startTimeBack");
        int cage = -1;
        TestGame.RunUntil(() =>
        {
            for (int k = 0; k < g.placeImage.Length; k++) if (g.cricketDate[k][6] >= g.highLevel) cage = k;
            return cage >= 0;
        }, 70);
        Program.Run("click GetQuquWindow/getQuquWindow/placeImage," + cage);
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing);
        Program.Run("click " + Replies + "103200001");
        Program.Run("wait 1");
        return cage;
    }

    /// <summary>The hut's first villager of goodness 1 is asked to test arts (9002's reply, then 9261's): the duel opens, up to its first question.</summary>
    static SkillBattleSystem StartDuel(int seed)
    {
        List<int> villagers = HutHome(seed);
        int rival = villagers.Find(v => Df.GetActorGoodness(v) == 1);
        Talk(rival, 900000002, 900200007, 926000001);
        Assert.Equal(rival, Df.enemyBattlerIdDate[0]);
        Program.Run("click " + Duel + "randChooseBack");
        TestGame.RunUntil(() => SkillBattleSystem.instance.questionWindow.activeSelf);
        return SkillBattleSystem.instance;
    }

    [Fact]
    public void SkillDuelIsPlayedToItsResult()
    {
        SkillBattleSystem s = StartDuel(41);
        int hero = Df.MianActorID(), enemy = Df.enemyBattlerIdDate[0], fame = Fame(hero), exp = Df.gongFaExperienceP;
        string move = "click " + Duel + "questionWindow/actorChooseQuestion,";
        // The player answers what it can, else counters, asks with its own value on its turn, and concedes when nothing else is open.
        for (int i = 0; i < 300 && !s.battleEndWindow.activeSelf; i++)
        {
            if (YesOrNoWindow.instance.yesOrNoIsShow) Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
            else if (s.actorChooseQuestion[2].interactable) Program.Run(move + "2");
            else if (s.actorChooseQuestion[1].interactable) Program.Run(move + "1");
            else if (s.actorChooseQuestion[0].interactable)
            {
                for (int k = 0; k < 9; k++)
                    if (s.actorChooseSkill[k].interactable) { Program.Run("click " + Duel + "skill9Back/actorChooseSkill," + k); break; }
                Program.Run(move + "0");
            }
            else if (s.actorChooseQuestion[3].interactable) Program.Run(move + "3");
            Program.Run("wait 1");
        }
        TestGame.RunUntil(() => s.battleEndBodyText.text.Length > 0);
        bool won = Shown(s.enemySkillP) == 0;
        Assert.True(won || Shown(s.actorSkillP) == 0);
        int reward = (10 - Mathf.Abs(int.Parse(Df.GetActorDate(enemy, 20, false)))) * 20 * (Df.GetActorGoodness(hero) == 4 ? 150 : 100) / 100;
        Assert.Equal(fame + (won ? reward : 0), Fame(hero));
        Assert.True(!won || Df.gongFaExperienceP > exp);
        Program.Run("click " + Duel + "battleEndWindow/closeBattleButton");
        Assert.False(s.skillBattleWindow.activeSelf);
    }

    [Fact]
    public void DuelPointsFallByTheMoveAndFourConcessionsWin()
    {
        SkillBattleSystem s = StartDuel(9);
        if (YesOrNoWindow.instance.yesOrNoIsShow && OnClick.instance.ID == 801)
        {
            // The rival asks first; conceding gives the question back to the player.
            Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
            TestGame.RunUntil(() => s.actorChooseQuestion[3].interactable);
            Program.Run("click " + Duel + "questionWindow/actorChooseQuestion,3");
            Assert.Equal(7, Shown(s.actorSkillP));
            TestGame.RunUntil(() => s.actorChooseQuestion[0].interactable);
        }
        int hero = Df.MianActorID(), enemy = Df.enemyBattlerIdDate[0], fame = Fame(hero), left = Shown(s.actorSkillP);
        // A question at strength 0 is always answered, and the asker loses one point.
        Program.Run("set " + Duel + "questionWindow/questionPowerSlider 0");
        Program.Run("click " + Duel + "questionWindow/actorChooseQuestion,0");
        TestGame.RunUntil(() => Shown(s.actorSkillP) == left - 1, 10);
        // Each concession of the rival costs it three points; the fourth ends the duel in the player's favour.
        for (int i = 1; i <= 4; i++)
        {
            s.LoseQusetion(false);
            Assert.Equal(Mathf.Max(10 - 3 * i, 0), Shown(s.enemySkillP));
            Program.Run("wait 3.5");
        }
        TestGame.RunUntil(() => s.battleEndBodyText.text.Length > 0);
        int reward = (10 - Mathf.Abs(int.Parse(Df.GetActorDate(enemy, 20, false)))) * 20 * (Df.GetActorGoodness(hero) == 4 ? 150 : 100) / 100;
        Assert.Equal(fame + reward, Fame(hero));
        Assert.Contains("Victory", Program.Show(s.battleEndWindow));
    }

    [Fact]
    public void CaughtCricketGoesIntoTheCricketBox()
    {
        List<int> villagers = HutHome(42);
        int hero = Df.MianActorID(), part = Df.mianPartId, place = Df.mianPlaceId;
        GetQuquWindow g = GetQuquWindow.instance;
        int cage = Catch(villagers[0]);
        List<int> caught = Crickets(hero);
        Assert.Single(caught);
        int id = caught[0];
        int colour = int.Parse(Df.GetItemDate(id, 2002)), kind = int.Parse(Df.GetItemDate(id, 2003));
        Assert.Equal(colour, g.cricketDate[cage][1]);
        Assert.Equal(kind, g.cricketDate[cage][2]);
        // In the valley the crickets move on: story 1 waits at its edge.
        Assert.Contains(Df.worldMapState[part].Values, state => state[0] == 1);
        // At home the Main Hall's cricket box takes it into slot 0, beside the jar the hero starts with.
        Program.Run("click HomeSystem/homeSystemButton");
        Program.Run("wait 1");
        Program.Run("click HomeSystem/homeSystem/homeMapHolder/HomeMapPlace," + part + "," + place + ",4/buildingButton");
        Program.Run("wait 1");
        Program.Run("click HomeSystem/buildingWindow/buildingMassageWindow/showQuquBoxButton");
        Program.Run("wait 1");
        Program.Run("click QuquBox/ququBoxWindow/setQuquButton,0");
        Program.Run("click QuquBox/ququBoxWindow/itemWindow/itemHolder/Item," + id);
        Program.Run("click QuquBox/ququBoxWindow/itemWindow/useItemButton");
        Assert.Equal(new[] { id, 71, 0 }, Df.cricketBoxDate[0]);
        Assert.Empty(Crickets(hero));
        int fame = QuquBox.instance.GetAllQuquPrestige();
        Assert.True(fame > 0);
        Assert.Contains("ququNameText,0: ", Program.Show(Program.Find("QuquBox")));
        Assert.Contains("Crickets bring " + fame + " fame", QuquBox.instance.allQuquPrestigeText.text);
        // The remove button gives it back to the bag and empties the slot.
        Program.Run("click QuquBox/ququBoxWindow/setQuquButton,0");
        Program.Run("click QuquBox/ququBoxWindow/itemWindow/removeItemButton");
        Assert.Equal(-97, Df.cricketBoxDate[0][0]);
        Assert.Equal(new List<int> { id }, Crickets(hero));
        Assert.DoesNotContain("ququNameText,0: ", Program.Show(Program.Find("QuquBox")));
    }

    [Fact]
    public void ACagePickedInTheCountDownEndsTheCatchForGood()
    {
        List<int> villagers = HutHome(42);
        GetQuquWindow g = GetQuquWindow.instance;
        Talk(villagers[0], 900000001, 900100003, 103100001);
        // The count-down is not skipped: the player reaches into a cage while it runs.
        TestGame.RunUntil(() => g.getQuquWindow.activeSelf && g.startTimeBack.activeSelf && !g.startGetQuquImage[0].gameObject.activeSelf);
        int time = g.getQuquTime;
        Program.Run("click GetQuquWindow/getQuquWindow/placeImage,0");
        TestGame.RunUntil(() => MassageWindow.instance.evenIsShowing);
        Program.Run("click " + Replies + "103200001");
        Program.Run("wait 60");
        Assert.Equal(time, g.getQuquTime);
        Assert.False(MassageWindow.instance.evenIsShowing);
    }

    [Fact]
    public void CricketValuesComeFromItsPartsAndInjuriesCutThem()
    {
        TestGame.Start();
        TestGame.NewGame();
        int id = Df.MakeNewItem(10000);
        GetQuquWindow.instance.MakeQuqu(id, 1, 6);
        // Grade is the higher of the two rows', strength their sum, the name part then colour.
        Assert.Equal("2", Df.GetItemDate(id, 8));
        Assert.Equal("Broad-Headed Black Cricket", Df.GetItemDate(id, 0));
        Assert.Equal(50, GetQuquWindow.instance.GetQuquDate(id, 11));
        Df.itemsDate[id][2004] = "0|11|21";
        Assert.Equal(45, GetQuquWindow.instance.GetQuquDate(id, 11));
        Assert.Equal(12, GetQuquWindow.instance.GetQuquDate(id, 21));
        Assert.Equal(50, GetQuquWindow.instance.GetQuquDate(id, 11, false));
    }

    /// <summary>An adult of the hut's villagers is offered a cricket fight (replies "I have something for you", 900200003, then 912300001 of event 9123+goodness).</summary>
    static QuquBattleSystem OpenFight(List<int> villagers, out int enemy)
    {
        enemy = villagers.Find(v => int.Parse(Df.GetActorDate(v, 11, false)) > 14);
        Talk(enemy, 900000002, 900200003, 912300001);
        Assert.True(QuquBattleSystem.instance.ququBattleWindow.activeSelf);
        return QuquBattleSystem.instance;
    }

    /// <summary>A hut home whose hero is handed three crickets of the given rows (the rules' tests), then the fight is offered.</summary>
    static QuquBattleSystem OpenFight(int colour, int part, out int[] crickets, out int enemy)
    {
        List<int> villagers = HutHome(43);
        crickets = GiveCrickets(colour, part);
        return OpenFight(villagers, out enemy);
    }

    /// <summary>Hands the hero three crickets of the given rows.</summary>
    static int[] GiveCrickets(int colour, int part)
    {
        int[] crickets = new int[3];
        for (int i = 0; i < 3; i++)
        {
            crickets[i] = Df.MakeNewItem(10000);
            GetQuquWindow.instance.MakeQuqu(crickets[i], colour, part);
            Df.GetItem(Df.MianActorID(), crickets[i], 1, false);
        }
        return crickets;
    }

    /// <summary>Puts the crickets in the slots, opens the stake window and (resource) matches the rival's stake with the same resource.</summary>
    static void SetUpFight(QuquBattleSystem q, int[] crickets, bool resource = true)
    {
        for (int i = 0; i < crickets.Length; i++)
        {
            Click(q.actorQuquIcon[i].gameObject);
            Program.Run("click " + Fight + "itemWindow/itemHolder/Item," + crickets[i]);
            Program.Run("click " + Fight + "itemWindow/useItemButton");
        }
        Click(q.actorBodyImage.gameObject);
        if (resource) Program.Run("click " + Fight + "startBattleWindow/chooseBodyWindow/useResourceButton");
    }

    static void FightToTheEnd(QuquBattleSystem q)
    {
        Program.Run("click " + Fight + "startBattleWindow/startBattleButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        while (!q.closeBattleButton.activeSelf)
        {
            TestGame.RunUntil(() => q.closeBattleButton.activeSelf || System.Array.Exists(q.nextButton, b => b.gameObject.activeSelf), 90);
            for (int k = 0; k < 3; k++) if (q.nextButton[k].gameObject.activeSelf) Click(q.nextButton[k].gameObject);
        }
    }

    [Fact]
    public void CaughtCricketsFightForTheStake()
    {
        List<int> villagers = HutHome(43);
        int hero = Df.MianActorID();
        for (int i = 0; i < 3; i++) Catch(villagers[0]);
        int[] crickets = Crickets(hero).GetRange(0, 3).ToArray();
        QuquBattleSystem q = OpenFight(villagers, out int enemy);
        // The rival stakes the row's column-5 percent of its largest resource; the player matches it.
        int res = int.Parse(q.enemyBodyImage.name.Split(',')[1]);
        int have = ActorMenu.instance.ActorResource(hero)[res], enemyHas = ActorMenu.instance.ActorResource(enemy)[res];
        int stake = enemyHas * int.Parse(Df.cricketBattleDate[q.ququBattleId][5]) / 100;
        SetUpFight(q, crickets);
        Assert.True(q.startBattleButton.interactable);
        FightToTheEnd(q);
        int won = Program.Show(q.battleEndWindow).Contains("Victory") ? 1 : -1;
        Assert.Equal(have + won * stake, ActorMenu.instance.ActorResource(hero)[res]);
        Assert.Equal(enemyHas - won * stake, ActorMenu.instance.ActorResource(enemy)[res]);
        Program.Run("click " + Fight + "battleEndWindow/closeBattleButton");
        Program.Run("wait 1");
        Assert.False(q.ququBattleWindow.activeSelf);
    }

    [Fact]
    public void WeakerCricketsLoseEveryRoundAndTheStake()
    {
        // Black with Yellow (strength 40, bite 10) against the rival's fixed crickets (50, 13).
        QuquBattleSystem q = OpenFight(1, 2, out int[] crickets, out int enemy);
        int hero = Df.MianActorID(), res = int.Parse(q.enemyBodyImage.name.Split(',')[1]);
        int have = ActorMenu.instance.ActorResource(hero)[res], enemyHas = ActorMenu.instance.ActorResource(enemy)[res];
        int stake = enemyHas * int.Parse(Df.cricketBattleDate[q.ququBattleId][5]) / 100;
        SetUpFight(q, crickets);
        FightToTheEnd(q);
        Assert.Contains("Defeat", Program.Show(q.battleEndWindow));
        Assert.Equal(have - stake, ActorMenu.instance.ActorResource(hero)[res]);
        Assert.Equal(enemyHas + stake, ActorMenu.instance.ActorResource(enemy)[res]);
        Assert.Equal("1", Df.GetItemDate(crickets[1], 2009));
        Assert.Equal("0", Df.GetItemDate(crickets[2], 2009));
    }

    [Fact]
    public void AnItemWorthTheRivalsStakeIsStakedAndGoesToTheWinner()
    {
        List<int> villagers = HutHome(43);
        int hero = Df.MianActorID();
        int rival = villagers.Find(v => int.Parse(Df.GetActorDate(v, 11, false)) > 14);
        // The rival stakes a tenth of its money (50); Rice Wine is worth 10, Fine Goods 80.
        Df.actorsDate[rival][406] = "500";
        int cheap = Df.MakeNewItem(4219), dear = Df.MakeNewItem(5014);
        Df.GetItem(hero, cheap, 1, false);
        Df.GetItem(hero, dear, 1, false);
        int[] crickets = GiveCrickets(3, 4);
        QuquBattleSystem q = OpenFight(villagers, out int enemy);
        Assert.Equal("ResourceIcon,5", q.enemyBodyImage.name);
        SetUpFight(q, crickets, false);
        Program.Run("click " + Fight + "startBattleWindow/chooseBodyWindow/UseItemButton");
        Assert.Null(Program.Find(Fight + "itemWindow/itemHolder/Item," + cheap));
        Program.Run("click " + Fight + "itemWindow/itemHolder/Item," + dear);
        Program.Run("click " + Fight + "itemWindow/useItemButton");
        Assert.Contains("Fine Goods", q.actorBodyNameText.text);
        FightToTheEnd(q);
        bool won = Program.Show(q.battleEndWindow).Contains("Victory");
        Assert.Equal(won, Df.actorItemsDate[hero].ContainsKey(dear));
        Assert.Equal(!won, Df.actorItemsDate[rival].ContainsKey(dear));
    }

    [Fact]
    public void FightNeedsThreeCricketsAndAStakeAndGivingUpCosts()
    {
        QuquBattleSystem q = OpenFight(3, 4, out int[] crickets, out int enemy);
        int hero = Df.MianActorID();
        SetUpFight(q, new[] { crickets[0], crickets[1] });
        Assert.False(q.startBattleButton.interactable);
        // A dead cricket stays in the bag at 0 and is not offered for a slot.
        Df.ChangeItemHp(hero, crickets[2], -1000);
        Assert.True(Df.actorItemsDate[hero].ContainsKey(crickets[2]));
        Assert.Equal("0", Df.GetItemDate(crickets[2], 901));
        Click(q.actorQuquIcon[2].gameObject);
        Assert.Null(Program.Find(Fight + "itemWindow/itemHolder/Item," + crickets[2]));
        Program.Run("call QuquBattleSystem.CloseItemWindow");
        // Giving up asks 516 and pays the row's column 9 (10) of resource 6.
        int fame = Fame(hero);
        Program.Run("click " + Fight + "startBattleWindow/loseBattleButton");
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
        Assert.Equal(fame - 10, Fame(hero));
        Assert.False(q.ququBattleWindow.activeSelf);
    }
}
