using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Learning a gong-fa on the study disk, reading a book, and making, repairing, refining and poisoning items.</summary>
public class StudyTests
{
    static DateFile D => DateFile.instance;
    static StudyWindow S => StudyWindow.instance;
    const string Make = "MakeSystem/makeWindowBack/";
    const string Building = "HomeSystem/buildingWindow/buildingMassageWindow/";

    int part, place, hero;
    int[] bought;

    /// <summary>A new game whose hero has founded the home village and bought the items from a villager's pack (bought), with the building standing on the slot and its window open.</summary>
    void Home(int building, int slot = 3, params int[] buys)
    {
        TestGame.Start();
        TestGame.NewGame();
        const string choices = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/";
        Program.Run("click " + choices + Program.Find(choices.TrimEnd('/')).transform.GetChild(0).name);
        if (!D.baseHomeDate.Values.Any(p => p.Values.Any(v => v != 0)))
            typeof(MassageWindow).GetMethod("EndEvent1263_1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(MassageWindow.instance, null);
        part = D.mianPartId;
        place = D.mianPlaceId;
        hero = D.MianActorID();
        // A hero of intelligence 60, at 50 in music and swords.
        D.actorsDate[hero][65] = "60";
        D.actorsDate[hero][501] = "50";
        D.actorsDate[hero][609] = "50";
        bought = buys.Select(b => TestGame.Buy(part, place, b)).ToArray();
        Program.Run("click HomeSystem/homeSystemButton");
        Open(building, slot);
    }

    void Open(int building, int slot)
    {
        D.homeBuildingsDate[part][place][slot][0] = building;
        D.homeBuildingsDate[part][place][slot][1] = 1;
        Program.Run("wait 1");
        Program.Run(string.Format("click HomeSystem/homeSystem/homeMapHolder/HomeMapPlace,{0},{1},{2}/buildingButton", part, place, slot));
        Program.Run("wait 1");
    }

    static void Yes()
    {
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
    }

    /// <summary>The gong-fa chosen for practice at the Training Hall and its study disk opened (confirm 506).</summary>
    void StudyDisk(int gongFa)
    {
        Home(1003);
        D.ChangeActorGongFa(hero, gongFa, 0, 0, 0, false);
        D.gongFaExperienceP = 1000;
        Program.Run("click " + Building + "openStudyWindowButton");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowImage,1/Image");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowBack,1/ChooseButton");
        Program.Run("click HomeSystem/setStudyWindow/gongFaHolder/GongFa," + gongFa);
        Program.Run("click HomeSystem/setStudyWindow/setGongFaButton");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/SkillStudyWindow/StartLevelUPButton");
        Random.InitState(7);
        Yes();
        Program.Run("wait 4");
    }

    /// <summary>Clicks the tile of the disk whose name starts with "studyGameobject,i|".</summary>
    static void Tile(int i)
    {
        Program.Run("click StudyWindow/studyWindow/" + S.studyGameobject[i].name + "/ChooseButton," + i);
    }

    /// <summary>A tile's place on the board: the 56 tiles in columns of 8, the 42 between them in columns of 7.</summary>
    static Vector2 At(int i) => i < 56 ? new Vector2(i / 8 * 2, i % 8 * 2) : new Vector2((i - 56) / 7 * 2 + 1, (i - 56) % 7 * 2 + 1);

    [Fact]
    public void AGongFaIsLearnedOnTheStudyDiskUpToItsGoal()
    {
        StudyDisk(40801);
        int goal = Enumerable.Range(0, 98).First(i => S.studyDiskId[i][0] == 1);
        // Each pick goes to the open tile with the shortest way to the goal past the failed tiles, until the goal opens.
        while (S.studyDiskId[goal][3] != 2)
        {
            Assert.True(S.closeButton.activeSelf);
            int[] steps = Enumerable.Repeat(99, 98).ToArray();
            var way = new System.Collections.Generic.Queue<int>(new[] { goal });
            for (steps[goal] = 0; way.Count > 0;)
                for (int at = way.Dequeue(), i = 0; i < 98; i++)
                    if (steps[i] == 99 && S.studyDiskId[i][3] != 4 && Mathf.Abs(At(i).x - At(at).x) <= 1 && Vector2.Distance(At(i), At(at)) < 2.1f)
                    {
                        steps[i] = steps[at] + 1;
                        way.Enqueue(i);
                    }
            Tile(Enumerable.Range(0, 98).Where(i => S.studyDiskId[i][3] == 2).OrderBy(i => steps[i]).First());
        }
        int gain = S.studyDiskOk.Where(i => S.studyDiskId[i][3] == 3).Sum(i => S.GetStudyPower(i));
        Assert.True(gain > 0);
        Assert.Contains("+" + gain, S.skillLevelText.text);
        Tile(goal);
        Assert.Equal(508, OnClick.instance.ID);
        Yes();
        Assert.Equal(gain, D.GetGongFaLevel(hero, 40801));
        Assert.Equal(1000 - HomeSystem.instance.useValue, D.gongFaExperienceP);
        Assert.Equal(0, D.addGongFaStudyValue);
    }

    [Fact]
    public void TilesOpenTheirNeighboursAndLeavingTheDiskKeepsNothing()
    {
        StudyDisk(40801);
        int start = Enumerable.Range(0, 98).First(i => S.studyDiskId[i][0] == 0 && S.studyDiskId[i][3] == 3);
        int[] open = Enumerable.Range(0, 98).Where(i => S.studyDiskId[i][3] == 2).ToArray();
        // The tiles next to the start open: the six around it, less those its name lists as off the board.
        Assert.Equal(6 - S.studyGameobject[start].name.Split('|')[1].Split(',').Count(slot => slot != "-1"), open.Length);
        Assert.All(open, i => Assert.True(Mathf.Abs(At(i).x - At(start).x) <= 1 && Vector2.Distance(At(i), At(start)) < 2.1f));
        // A closed tile does not react; an open one is won or lost and costs a turn.
        Tile(Enumerable.Range(0, 98).First(i => S.studyDiskId[i][3] == 1 && S.studyDiskId[i][0] != 1));
        Assert.Empty(S.studyDiskOk);
        Tile(open[0]);
        Assert.Equal(new[] { open[0] }, S.studyDiskOk);
        Assert.Contains(S.studyDiskId[open[0]][3], new[] { 3, 4 });
        Assert.Contains(">" + D.studyDiskDate[S.studyDiskId[open[0]][0]][1] + "</color> / ", S.studyTurnText.text);
        Program.Run("call StudyWindow.CloseStudyWindowButton");
        Assert.Equal(507, OnClick.instance.ID);
        Yes();
        Program.Run("wait 5");
        Assert.Equal(0, D.GetGongFaLevel(hero, 40801));
        Assert.Equal(1000, D.gongFaExperienceP);
    }

    /// <summary>The book chosen at the building's study window and opened for reading (confirm 509).</summary>
    void Read(int book)
    {
        Program.Run("click " + Building + "openStudyWindowButton");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowImage,2/Image");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/studyWindowBack,2/ChooseButton");
        Program.Run("click HomeSystem/bookWindow/bookHolder/Item," + book);
        Program.Run("click HomeSystem/bookWindow/chooseBookButton");
        Program.Run("click HomeSystem/studyWindow/gongfaBack/SkillStudyWindow/startReadBookButton");
        Yes();
        Program.Run("wait 4");
    }

    [Fact]
    public void ABookIsReadPageByPageAndTeachesItsSkill()
    {
        Home(1002, 3, 400001);
        int book = bought[0];
        Random.InitState(3);
        Read(book);
        Assert.Contains("bookNameText: Reading Skill Book 1", Program.Show(Program.Find("ReadBook")));
        // A tactic is paid from focus and marks the page.
        string focus = ReadBook.instance.actorIntText.text;
        Program.Run("call ReadBook.UseIntPower 1");
        Assert.NotEqual(focus, ReadBook.instance.actorIntText.text);
        Assert.Equal("PageState,1", ReadBook.instance.pageStateHolder[0].GetChild(0).name);
        TestGame.RunUntil(() => D.skillBookPages.ContainsKey(1) && D.skillBookPages[1][0] == 1, 60f);
        Assert.True(D.actorSkills.ContainsKey(1));
        Assert.Equal(1, D.GetSkillFLevel(1));
        Assert.Equal(100, D.gongFaExperienceP);
        Program.Run("call ReadBook.CloseReadBookWindowButton");
        Assert.Equal(510, OnClick.instance.ID);
        Yes();
        Program.Run("wait 5");
        Assert.False(ReadBook.instance.startRead);
        Assert.Equal(int.Parse(D.GetItemDate(book, 902)) - 1, int.Parse(D.GetItemDate(book, 901)));
    }

    [Fact]
    public void AGongFaBooksPagesRaiseItsLevelAndAReadPageGivesATenth()
    {
        Home(1003, 3, 540801);
        int book = bought[0];
        Random.InitState(5);
        // The gong-fa is new to the hero; page 1 is read, page 2 half read from an earlier sitting.
        D.actorGongFas[hero].Remove(40801);
        D.gongFaBookPages[40801] = new[] { 0, 1, -50, 0, 0, 0, 0, 0, 0, 0 };
        Read(book);
        Program.Run("call ReadBook.UseIntPower 6");
        Assert.Equal("0%", ReadBook.instance.readLevelText.text);
        TestGame.RunUntil(() => D.gongFaBookPages[40801][2] == 1, 60f);
        Assert.True(D.actorGongFas[hero].ContainsKey(40801));
        // The page that taught it shows the new-art window with its name.
        Assert.Contains(D.gongFaDate[40801][0], Program.Show(Program.Find("ReadBook/getSkillWindow")));
        Assert.Equal(2, D.GetGongFaFLevel(hero, 40801));
        Assert.Equal(0, D.gongFaBookPages[40801][0]);
        // The read page gave a tenth of the book's 100; the new one all of it.
        Assert.Equal(110, D.gongFaExperienceP);
    }

    [Fact]
    public void AnItemIsMadeFromAToolAndAMaterialAndCollected()
    {
        Home(1004, 3, 3003, 5006);
        int tool = bought[0];
        D.actorsDate[hero][403] = "60";
        int hp = int.Parse(D.GetItemDate(tool, 901)), money = ActorMenu.instance.ActorResource(hero)[5];
        Program.Run("click " + Building + "openMakeWindowButton");
        Program.Run("click " + Make + "mianItemHolder/Item," + tool);
        Program.Run("click " + Make + "secondItemHolder/Item,5006");
        Program.Run("click " + Make + "MakeWindow,0/addResourceLevelButton,0");
        Assert.Contains("useResourceText,2: <color=#8FBAE7FF>60</color> / 20", Program.Show(Program.Find(Make)));
        Program.Run("click " + Make + "MakeWindow,0/startWorkButton,0");
        Yes();
        // The tool wears, one ingot and the stone and money are spent; the goods wait in the building.
        Assert.Equal(hp - 1, int.Parse(D.GetItemDate(tool, 901)));
        Assert.Equal(0, D.GetItemNumber(hero, 5006));
        Assert.Equal(40, ActorMenu.instance.ActorResource(hero)[2]);
        Assert.Equal(money - 20, ActorMenu.instance.ActorResource(hero)[5]);
        Assert.Contains("makeingStateText: Done", Program.Show(Program.Find(Make + "makeingImage")));
        Program.Run("click " + Make + "makeingImage/getItemButton");
        Assert.Contains(ActorMenu.instance.GetActorItems(hero, 0, false).Keys, id => D.GetItemDate(id, 999) == "5011");
        Assert.Equal(0, D.homeBuildingsDate[part][place][3][10]);
    }

    [Fact]
    public void AMakeWithoutItsMaterialOrResourcesIsRefused()
    {
        Home(1004, 3, 3003, 5006);
        int tool = bought[0];
        D.actorsDate[hero][403] = "19";
        Program.Run("click " + Building + "openMakeWindowButton");
        Program.Run("click " + Make + "mianItemHolder/Item," + tool);
        Program.Run("click " + Make + "MakeWindow,0/addResourceLevelButton,0");
        Assert.Contains("makeStateText,2: <color=#E3C66DFF>No material</color>", Program.Show(Program.Find(Make)));
        Assert.False(MakeSystem.instance.startWorkButton[0].interactable);
        Program.Run("click " + Make + "secondItemHolder/Item,5006");
        Program.Run("click " + Make + "MakeWindow,0/addResourceLevelButton,0");
        Assert.Contains("makeStateText,3: <color=#E4504DFF>Short of resources</color>", Program.Show(Program.Find(Make)));
        Program.Run("click " + Make + "MakeWindow,0/startWorkButton,0");
        Assert.False(YesOrNoWindow.instance.yesOrNoIsShow);
        Assert.Equal(1, D.GetItemNumber(hero, 5006));
        Assert.Equal(19, ActorMenu.instance.ActorResource(hero)[2]);
    }

    /// <summary>The Main Hall's tab (type 1) and the Apothecary's (type 10) make the first grade of their recipe's own series from a tool and a material of their type bought from a villager; the item stays in the bag past the turn's end, and no lesson ends.</summary>
    [Theory]
    [InlineData(1001, 4, 10001, 5008, "5011")]
    [InlineData(1007, 5, 3004, 8301, "8211")]
    public void EachMakeTabMakesFromWhatAVillagerSells(int building, int slot, int tool, int material, string product)
    {
        Home(building, slot, tool, material);
        Program.Run("click " + Building + "openMakeWindowButton");
        Program.Run("click " + Make + "mianItemHolder/Item," + bought[0]);
        Program.Run("click " + Make + "secondItemHolder/Item," + bought[1]);
        Program.Run("click " + Make + "MakeWindow,0/addResourceLevelButton,0");
        Program.Run("click " + Make + "MakeWindow,0/startWorkButton,0");
        Yes();
        Program.Run("click " + Make + "makeingImage/getItemButton");
        Assert.Equal(0, D.GetItemNumber(hero, bought[1]));
        int made = ActorMenu.instance.GetActorItems(hero, 0, false).Keys.Single(id => D.GetItemDate(id, 999) == product);
        Program.Run("click " + Make + "CloseButton");
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Program.Run("call HomeSystem.CloseHomeSystem");
        Program.Run("wait 1");
        Program.Run("click UIMove/moveTopUI/ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoWindow.gameObject.activeSelf) Yes();
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
        Assert.True(TestGame.LoadedScene(3));
        Assert.Contains(made, ActorMenu.instance.GetActorItems(hero, 0, false).Keys);
    }

    [Fact]
    public void AnItemIsRefinedPoisonedAndRepaired()
    {
        Home(1004, 3, 3003, 3004, 80209, 8301, 5007);
        int tool = bought[0], mortar = bought[1], blade = bought[2], venom = bought[3];
        D.actorsDate[hero][403] = "100";
        D.actorsDate[hero][405] = "100";
        Program.Run("click " + Building + "openMakeWindowButton");
        // Refining with a whetstone (grade 1, Sharpen 5 a grade) adds 5 to field 50092 and 1 to the refine count.
        Program.Run("click " + Make + "makeToggle,2");
        Program.Run("click " + Make + "mianItemHolder/Item," + tool);
        Program.Run("click " + Make + "secondItemHolder/Item," + blade);
        Program.Run("click " + Make + "thirdItemHolder,0/Item,5007");
        Program.Run("click " + Make + "MakeWindow,2/startWorkButton,2");
        Assert.Equal(513, OnClick.instance.ID);
        Yes();
        Assert.Equal("5", D.GetItemDate(blade, 50092));
        Assert.Equal("1", D.GetItemDate(blade, 996));
        Assert.Equal(0, D.GetItemNumber(hero, 5007));
        Assert.Equal(90, ActorMenu.instance.ActorResource(hero)[2]);
        // Poison is coated at the Apothecary with a mortar: the venom's 10 a grade, times 10, on field 71, paid in herbs.
        Program.Run("click " + Make + "CloseButton");
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Open(1007, 5);
        int venomHp = int.Parse(D.GetItemDate(venom, 901));
        Program.Run("click " + Building + "openMakeWindowButton");
        Program.Run("click " + Make + "makeToggle,3");
        Program.Run("click " + Make + "mianItemHolder/Item," + mortar);
        Program.Run("click " + Make + "secondItemHolder/Item," + blade);
        // The additives are the poisons only, not the mortar (a medicine tool).
        Assert.DoesNotContain("Item," + mortar, Program.Show(Program.Find(Make + "thirdItemHolder,1")));
        Program.Run("click " + Make + "thirdItemHolder,1/Item," + venom);
        Program.Run("click " + Make + "MakeWindow,3/startWorkButton,3");
        Assert.Equal(514, OnClick.instance.ID);
        Yes();
        Assert.Equal("100", D.GetItemDate(blade, 71));
        Assert.Equal(venomHp - 1, int.Parse(D.GetItemDate(venom, 901)));
        Assert.Equal(90, ActorMenu.instance.ActorResource(hero)[4]);
        // The poisoned sword used on the hero in the sheet wears by one; back at the Workshop it is repaired.
        Program.Run("click " + Make + "CloseButton");
        Program.Run("call HomeSystem.CloseBuildingWindow");
        Program.Run("call HomeSystem.CloseHomeSystem");
        Program.Run("call ActorMenu.ShowActorMenu false");
        Program.Run("wait 1");
        Program.Run("click ActorMenu/actorMenu/actorMenuToggleName/ItemsTab");
        Program.Run("drag ActorMenu/actorMenu/actorItems/itemsHolder,0/Item," + blade + " ActorMenu/actorMenu/actorItems/UseItemDes,0");
        int hp = int.Parse(D.GetItemDate(blade, 901)), max = int.Parse(D.GetItemDate(blade, 902));
        Assert.Equal(max - 1, hp);
        Program.Run("call ActorMenu.CloseActorMenu");
        Program.Run("wait 1");
        Program.Run("click HomeSystem/homeSystemButton");
        Open(1004, 3);
        Program.Run("click " + Building + "openMakeWindowButton");
        // Repair at level 2 restores 20% of the durability for (2 * 5 + 2 * 2) * 100 / 500 * 5 stone and (5 * 5 + 5 * 2) * 100 / 500 * 5 money.
        int money = ActorMenu.instance.ActorResource(hero)[5];
        Program.Run("click " + Make + "makeToggle,1");
        Program.Run("click " + Make + "mianItemHolder/Item," + tool);
        Program.Run("click " + Make + "secondItemHolder/Item," + blade);
        Program.Run("click " + Make + "MakeWindow,1/addResourceLevelButton,1");
        Program.Run("click " + Make + "MakeWindow,1/addResourceLevelButton,1");
        Program.Run("click " + Make + "MakeWindow,1/startWorkButton,1");
        Assert.Equal(512, OnClick.instance.ID);
        Yes();
        Assert.Equal(Mathf.Min(hp + max * 2 * 10 / 100, max), int.Parse(D.GetItemDate(blade, 901)));
        Assert.Equal((80, money - 35), (ActorMenu.instance.ActorResource(hero)[2], ActorMenu.instance.ActorResource(hero)[5]));
        Assert.Contains(blade, ActorMenu.instance.GetActorItems(hero, 0, false).Keys);
    }
}
