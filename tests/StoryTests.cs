using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class StoryTests
{
    readonly ITestOutputHelper o;
    public StoryTests(ITestOutputHelper o) { this.o = o; }
    static DateFile D => DateFile.instance;
    static StorySystem S => StorySystem.instance;
    const string Places = "WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace,15,9998,";

    static void Yes()
    {
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
    }

    static int Ready(int story = 10001)
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Program.Run("call WorldMapSystem.MoveToMap 15 9998 4 True False False");
        TestGame.RunUntil(() => D.mianPartId == 9998 && !D.doMapMoveing);
        Random.InitState(12);
        Program.Run("call UIDate.ChangeTrunButton");
        if (YesOrNoWindow.instance.yesOrNoIsShow) Yes();
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
        Program.Run("click UIDate/trunChangeWindow");
        TestGame.RunUntil(() => !UIDate.instance.trunChangeWindow.activeSelf && !YesOrNoWindow.instance.MaskShow(), 10f);
        D.GetItem(D.MianActorID(), 4301, 2, true);
        int place = new[] { 1, 3, 5, 7 }.First(p => D.HaveStory(9998, p) && D.worldMapState[9998][p][0] == 10001);
        D.SetStory(true, 9998, place, story, 3);
        Program.Run("click " + Places + place);
        Program.Run("click " + Places + place);
        TestGame.RunUntil(() => D.mianPlaceId == place && !D.playerMoveing);
        return place;
    }

    [Fact]
    public void Explore()
    {
        int place = Ready(10002);
        o.WriteLine("place " + place);
        Program.Run("click WorldMapSystem/openToStoryButton");
        Engine.Run(1f);
        o.WriteLine(Program.Show(Program.Find("StorySystem")));
        Program.Run("click StorySystem/toStoryMenu/useFood");
        Engine.Run(1f);
        o.WriteLine(Program.Show(Program.Find("StorySystem/itemWindow")));
        Program.Run("click StorySystem/itemWindow/itemHolder/Item,4301");
        Program.Run("click StorySystem/itemWindow/useItemButton");
        Engine.Run(1f);
        o.WriteLine("food " + S.useFoodId + " open " + S.openStoryButton.interactable + " time " + D.dayTime + " food " + ActorMenu.instance.ActorResource(D.MianActorID())[0]);
        Program.Run("click StorySystem/toStoryMenu/openStoryButton");
        Engine.Run(2f);
        o.WriteLine("time " + D.dayTime + " food " + ActorMenu.instance.ActorResource(D.MianActorID())[0] + " buff-3 " + D.storyBuffs[-3]);
        for (int i = 0; i < 30 && S.storySystem.activeSelf; i++)
        {
            Program.Run("click StorySystem/storySystem/Buttons,0");
            if (YesOrNoWindow.instance.yesOrNoIsShow) { o.WriteLine(Program.Show(Program.Find("YesOrNoWindow"))); Yes(); }
            TestGame.RunUntil(() => S.Buttons[0].interactable && !YesOrNoWindow.instance.MaskShow() || !S.storySystem.activeSelf || StartBattle.instance.startBattleWindow.activeSelf, 20f);
            if (StartBattle.instance.startBattleWindow.activeSelf) { o.WriteLine("BATTLE " + Program.Show(Program.Find("StartBattle"))); break; }
            o.WriteLine(S.storyPlayer.parent.parent.name + "/" + S.storyPlayer.parent.name + " " + S.storyPlayer.name + " | " + Program.Show(Program.Find("TipsWindow")).Replace("\n", " ") + " food " + ActorMenu.instance.ActorResource(D.MianActorID())[0]);
        }
        o.WriteLine("end: " + S.storySystem.activeSelf + " story " + D.HaveStory(9998, place) + " map " + WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeSelf + " rations " + D.GetItemNumber(D.MianActorID(), 4301));
    }
}
