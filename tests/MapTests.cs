using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests
{
    static DateFile D => DateFile.instance;

    static void NewGame()
    {
        TestGame.Start();
        TestGame.NewGame();
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
    }

    static void Yes()
    {
        TestGame.RunUntil(() => YesOrNoWindow.instance.yesOrNoIsShow && !OnClick.instance.Over, 10f);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => !YesOrNoWindow.instance.yesOrNoIsShow, 10f);
    }

    [Fact]
    public void Debug()
    {
        NewGame();
        D.SetGameLine(10);
        Program.Run("click WorldMapSystem/lookToChoosePlaceButton");
        Program.Run("click WorldMapSystem/workWindow/allworkButton,1");
        System.Console.WriteLine(Program.Show(Program.Find("WorldMapSystem/workWindow")));
        Program.Run("click WorldMapSystem/workWindow/workTypWindow/workNeedManpowerText");
        System.Console.WriteLine("ID " + OnClick.instance.ID);
        Yes();
        System.Console.WriteLine("work " + D.HaveWork(D.mianPartId, D.mianPlaceId));
        Program.Run("click WorldMapSystem/workWindow/removeWorkButton");
        System.Console.WriteLine("ID " + OnClick.instance.ID + " " + YesOrNoWindow.instance.yesOrNoIsShow);
        Yes();
        System.Console.WriteLine("work " + D.HaveWork(D.mianPartId, D.mianPlaceId));
    }
}
