/*
 * Drives the game through its own UI. Each test starts a game with a fixed random seed and clicks
 * through the world map to one person. It then presses reply buttons by id and checks the event
 * shown, the person's data and the hero's resources. The helpers share the Replies path prefix and
 * the DateFile instance. Meet, or a seeded new game with a map click, must come first, because
 * Choose, Give, OpenShop, Drag and Confirm only click in windows an open talk has put on screen.
 * Shop tests drag icons onto drop targets, confirm through the yes/no window and compare money and
 * stock before and after.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Talking to people (the talk tree, gifts, the people picker), the shop and the book shop.</summary>
public class TalkTests
{
    /// <summary>
    /// A reply's id is appended after the trailing comma to name one button, so Replies + 900100002
    /// is the path of that reply's button.
    /// </summary>
    const string Replies = "MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,";
    static DateFile Df { get { return DateFile.instance; } }
    /// <summary>
    /// This is read again on each access, so it follows whichever game was started last.
    /// </summary>
    static int Me { get { return DateFile.instance.MianActorID(); } }

    /// <summary>
    /// A new game; the first grown person that fits is put at the hero's place (a new world puts
    /// nobody beside the hero) and talked to from the place's list.
    /// </summary>
    static int Meet(Func<int, bool> fits)
    {
        TestGame.Start();
        // The seed is set between start and new game so the generated world is the same on every
        // run, and so is the person Meet picks.
        UnityEngine.Random.InitState(11);
        TestGame.NewGame();
        // This is the reply the first test ends a talk with; here it clears the talk a new game
        // leaves open so the map can be clicked.
        Program.Run("click " + Replies + "900700001");
        int npc = -1;
        // The first key in the dictionary's order that passes every check wins. If nobody passes,
        // npc stays -1 and is passed on as it is.
        foreach (int id in Df.actorsDate.Keys)
            if (npc < 0 && id != Me && Df.GetActorDate(id, 8, false) == "1" && int.Parse(Df.GetActorDate(id, 11, false)) > 14 && fits(id)) npc = id;
        Df.MoveToPlace(Df.mianPartId, Df.mianPlaceId, npc);
        // Clicking the hero's own place rebuilds the actorHolder list, which gives the moved
        // person an Actor,npc button to click.
        Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + Df.mianWorldId + "," + Df.mianPartId + "," + Df.mianPlaceId);
        Program.Run("click WorldMapSystem/actorHolder/Actor," + npc);
        Program.Run("wait 1");
        return npc;
    }

    /// <summary>
    /// Each click waits half a second so the next set of reply buttons exists before the next reply
    /// is clicked.
    /// </summary>
    static void Choose(params int[] replies)
    {
        foreach (int reply in replies)
        {
            Program.Run("click " + Replies + reply);
            Program.Run("wait 0.5");
        }
    }

    /// <summary>
    /// A reply that is shown but not allowed keeps its button with interactable off, so this tells
    /// a locked reply from a usable one.
    /// </summary>
    static bool Offered(int reply) { return Program.Find(Replies + reply).GetComponent<Button>().interactable; }

    static string Text { get { return MassageWindow.instance.mianMassageText.text; } }

    /// <summary>
    /// Column 3 is parsed as an int, so a non-number there makes the test throw.
    /// </summary>
    static int Favor(int npc) { return int.Parse(Df.GetActorDate(npc, 3, false)); }

    /// <summary>Gives the item through the gift reply and the item picker.</summary>
    static void Give(int item)
    {
        // The gift reply leads to a second reply that opens the item picker. The item must already
        // be in the hero's bag to have an Item button.
        Choose(900000002, 900200001);
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/itemHolder/Item," + item);
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/useItemButton");
        Program.Run("wait 1");
    }

    /// <summary>Drags an icon of a list (0 to sell, 1 bag, 2 to buy, 3 stock) onto the drop target that takes it.</summary>
    static void Drag(string shop, string holder, int item, int list)
    {
        // For example, item 11 from list 3 drags .../Item,11,3,0/ItemIcon,11,3,0 onto
        // dragItemDes,3. The drop target carries the same list number as the icon.
        string icon = shop + "/shopWindow/" + holder + "/Item," + item + "," + list + ",0/ItemIcon," + item + "," + list + ",0";
        ExecuteEvents.DragTo(Program.Find(icon), Program.Find(shop + "/shopWindow/dragItemDes," + list));
        Program.Run("wait 0.1");
    }

    /// <summary>The shop's OK button, then Yes once the confirm window has slid in.</summary>
    static void Confirm(string shop)
    {
        Program.Run("click " + shop + "/shopWindow/shopOkButton");
        // Clicking yes while the window is still moving would miss, so this polls until
        // OnClick.instance.Over turns false.
        TestGame.RunUntil(() => !OnClick.instance.Over);
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
    }

    /// <summary>
    /// This is slot 5 of the hero's resources. The tests below assert that a new game leaves it at
    /// 1000.
    /// </summary>
    static int Money { get { return ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[5]; } }

    static void OpenShop()
    {
        // These three replies in order bring up ShopSystem, whose money is later read from
        // storyShopMoney[1].
        Choose(900000003, 901300005, 932000001);
        Program.Run("wait 1");
    }

    [Fact]
    public void TalkingToAPersonWalksTheTalkTree()
    {
        int npc = Meet(id => Df.GetActorDate(id, 20, false) == "9");
        Assert.Equal("They greet you.", Text);
        // The talk window's sheet button shows the speaker's sheet.
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/showActorMenuButton");
        Program.Run("wait 1");
        Assert.Contains(Df.GetActorName(npc, false, false), ActorMenu.instance.actorNameText.text);
        Program.Run("click ActorMenu/actorMenu/closeButton");
        Program.Run("wait 1");
        // Reply 900100002 is shown but locked. Hovering its need icon opens the information
        // window, and clicking it anyway leaves the talk where it was.
        Choose(900000001);
        Assert.False(Offered(900100002));
        ExecuteEvents.Hover(Program.Find(Replies + "900100002/IconHolder/NeedIcon,900100002"), true);
        Assert.Contains("informationWindow/informationMassage", Program.Show(Program.Find("WindowManage")));
        Program.Run("click " + Replies + "900100002");
        Assert.True(Offered(900100001));
        // The first reply can be used once. It ends in one of events 9101 to 9103, raises favour,
        // and then disappears while 900100002 opens up.
        Choose(900100001);
        Assert.InRange(MassageWindow.instance.mianEventDate[2], 9101, 9103);
        Assert.True(Favor(npc) > 0);
        Choose(900000001);
        Assert.False(Offered(900100001));
        Choose(900100002);
        Assert.Equal("They listen and give you good counsel.", Text);

        // The hero is handed one item 15 straight into the bag so Give has something to pick.
        Df.GetItem(Me, 15, 1, false);
        int favor = Favor(npc);
        Give(15);
        Assert.Contains("Herbs", Text);
        Assert.Equal(1, Df.GetItemNumber(npc, 15));
        Assert.True(Favor(npc) > favor);

        // These replies open the people picker. Choosing the hero makes the person tend the hero's
        // wounds.
        Choose(900000004, 932100001);
        Program.Run("click MassageWindow/massageWindowBack/actorWindow/actorHolder/Actor," + Me);
        Program.Run("click MassageWindow/massageWindowBack/actorWindow/useActorButton");
        Program.Run("wait 1");
        Assert.Equal("They tend to the wounds of " + Df.GetActorName(Me) + ".", Text);
        Choose(900700001);
        // After the closing reply no event is showing, which is the state Meet relies on when it
        // clicks the same reply.
        Assert.False(MassageWindow.instance.evenIsShowing);
    }

    [Fact]
    public void SwornSiblingsFromTheTiesMenuTakeTheOath()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(7);
        TestGame.NewGame();
        // The old hut made home: its villagers stand at the hero's place.
        Choose(100100001);
        Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + Df.mianWorldId + "," + Df.mianPartId + "," + Df.mianPlaceId);
        // This takes the first member of that group whose column 11 is above 14; Find returns 0
        // when nobody matches.
        int npc = Df.GetGangActor(16, 9).Find(id => int.Parse(Df.GetActorDate(id, 11, false)) > 14);
        // The favour column is written before the person is clicked, so the talk is built with the
        // high favour already in place.
        Df.actorsDate[npc][3] = "30000";
        Program.Run("click WorldMapSystem/actorHolder/Actor," + npc);
        Program.Run("wait 1");
        // "Could you help me?", "Let us speak of our ties.", "Let us swear to be siblings." (FAVOR&4).
        Choose(900000004, 900400003, 900600002);
        // The person joins the hero's 308 list. The event id grows with their goodness, so
        // goodness 2 gives 9198.
        Assert.Contains(npc, Df.GetActorSocial(Me, 308, false, false));
        Assert.Equal(9196 + Df.GetActorGoodness(npc), MassageWindow.instance.mianEventDate[2]);
        Assert.Contains("sibling", Text);
    }

    [Fact]
    public void AMockingIsToldInBothLives()
    {
        int npc = Meet(id => Df.GetActorDate(id, 20, false) == "9");
        Choose(900000001, 900100014, 900500011);
        // The mocking is logged in the person's life messages as type 118, with the hero in field
        // 5.
        Assert.Contains(Df.actorLifeMassage[npc], m => m[0] == 118 && m[5] == Me);
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Program.Run("wait 1");
        // The hero's own sheet shows the same deed in its message tab, with the person's name
        // coloured.
        Program.Run("click ActorMenu/actorMenu/actorMassageToggle");
        Assert.Contains("mocked <color=#FBFBFBFF>" + Df.GetActorName(npc, false, false) + "</color> at ", ActorMenu.instance.actorMassageText.text);
    }

    [Fact]
    public void RobbingsBringIllFameThatShowsOnTheSheetAndGivesTheFamilyNoRoom()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(7);
        TestGame.NewGame();
        Choose(100100001);
        int npc = Df.GetGangActor(16, 9).Find(id => int.Parse(Df.GetActorDate(id, 11, false)) > 14);
        Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + Df.mianWorldId + "," + Df.mianPartId + "," + Df.mianPlaceId);
        // Each of the three passes opens a fresh talk, because the closing reply below ends the
        // previous one.
        for (int i = 0; i < 3; i++)
        {
            Program.Run("click WorldMapSystem/actorHolder/Actor," + npc);
            Program.Run("wait 1");
            // "Pick a quarrel.", "Take what they carry.": held on to or taken, a robbing is ill fame (103).
            Choose(900000001, 900100014, 900500002);
            // The item picked is whatever sits first in the holder, since its child name is read
            // at run time.
            Program.Run("click MassageWindow/massageWindowBack/itemWindow/itemHolder/" + Program.Find("MassageWindow/massageWindowBack/itemWindow/itemHolder").transform.GetChild(0).name);
            Program.Run("click MassageWindow/massageWindowBack/itemWindow/useItemButton");
            Program.Run("wait 1");
            Assert.Equal(9172, MassageWindow.instance.mianEventDate[2]);
            Choose(900700001);
        }
        Program.Run("click UIMove/moveTopUI/ActorMenuButton");
        Program.Run("wait 1");
        // -30: the band past -25; only good fame widens the family (10 + fame / 10).
        Assert.Contains("Rank 3", ActorMenu.instance.fameText.text);
        // The family counter stays at 10 because the fame is bad and adds nothing.
        Assert.Contains("1 / 10", ActorMenu.instance.familySizeText.text);
    }

    [Fact]
    public void AVenomBoughtFromAVillagerIsSlippedToThemInAQuarrel()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(7);
        TestGame.NewGame();
        Choose(100100001);
        // TestGame.Buy returns the id of the bought copy of item 8301, which is checked below by
        // its dose column 901.
        int venom = TestGame.Buy(Df.mianPartId, Df.mianPlaceId, 8301);
        int npc = Df.GetGangActor(16, 9).Find(id => int.Parse(Df.GetActorDate(id, 11, false)) > 14);
        int doses = int.Parse(Df.GetItemDate(venom, 901));
        Program.Run("click WorldMapSystem/actorHolder/Actor," + npc);
        Program.Run("wait 1");
        // "Pick a quarrel.", "Slip them a poison.": the picker lists the venom (kind 30); slipped or found out, a dose is spent.
        Choose(900000001, 900100014, 900500003);
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/itemHolder/Item," + venom);
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/useItemButton");
        Program.Run("wait 1");
        // Events 9174 and 9175 are the two outcomes. Both spend one dose, which the dose check
        // below confirms.
        Assert.InRange(MassageWindow.instance.mianEventDate[2], 9174, 9175);
        Assert.Contains("Fire Venom", Text);
        Assert.Equal(doses - 1, int.Parse(Df.GetItemDate(venom, 901)));
    }

    [Fact]
    public void AGiftMovesFavourByWhatTheTakerLikes()
    {
        int npc = Meet(id => Df.GetActorDate(id, 20, false) == "9");
        int[] gains = new int[3];
        for (int i = 0; i < 3; i++)
        {
            // Herbs are kind 31: liked (202), disliked (203), then neither.
            Df.actorsDate[npc][202] = i == 0 ? "31" : "0";
            Df.actorsDate[npc][203] = i == 1 ? "31" : "0";
            Df.GetItem(Me, 15, 1, false);
            int favor = Favor(npc);
            Give(15);
            gains[i] = Favor(npc) - favor;
            // The three passes give events 9112, 9113 and 9114 in order.
            Assert.Equal(9112 + i, MassageWindow.instance.mianEventDate[2]);
        }
        // Liked 250%, disliked 100%, neither 150% of the item's favour (102), give or take rounding.
        Assert.InRange(gains[0] - gains[1] * 5 / 2, -1, 1);
        Assert.InRange(gains[2] - gains[1] * 3 / 2, -1, 1);
        Assert.Equal("1", Df.GetActorDate(npc, 207, false));
        Assert.Equal("1", Df.GetActorDate(npc, 208, false));
    }

    [Fact]
    public void RobbingTheOtherSideOfATradeTakesTheirCoinAndTheirGoodnessAnswers()
    {
        // Anyone the hero is tied to (301-311) cannot be robbed (9543).
        int npc = Meet(id => ActorMenu.instance.ActorResource(id)[5] > 0 && !Enumerable.Range(301, 11).Any(t => Df.GetActorSocial(Me, t, false, false).Contains(id)));
        int theirs = ActorMenu.instance.ActorResource(npc)[5];
        Choose(900000003, 901300011, 940200006);
        // The hero started with 1000, so anything above that was taken. If the hero ends with
        // 1250, the person must have lost exactly 250.
        int taken = Money - 1000;
        Assert.True(taken > 0);
        Assert.Equal(theirs - taken, ActorMenu.instance.ActorResource(npc)[5]);
        // As with the oath, the event id is a base plus the person's goodness.
        Assert.Equal(9538 + Df.GetActorGoodness(npc), MassageWindow.instance.mianEventDate[2]);
        Assert.Contains(" " + taken + " coins", Text);
    }

    [Fact]
    public void MedicineGivenToTheWoundedHealsThemAndTheyPay()
    {
        int npc = Meet(id => Df.GetActorDate(id, 20, false) == "9");
        Df.GetItem(Me, 15, 1, false);
        // The wound at slot 2 is set to 20 so healing can be seen as a drop below 20.
        Df.AddInjury(npc, 2, 20, false);
        int money = Money;
        // A reply under the gift branch opens the item picker for medicine instead of a present.
        Choose(900000002, 941500001);
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/itemHolder/Item,15");
        Program.Run("click MassageWindow/massageWindowBack/itemWindow/useItemButton");
        Program.Run("wait 1");
        // Herbs mend an outer wound (item column 11): the healed pay (event 9552, the sum at slot 6), and the herbs are used up.
        Assert.Equal(9552, MassageWindow.instance.mianEventDate[2]);
        Assert.True(Df.actorInjuryDate[npc][2] < 20);
        // The payment is read from slot 6 of the event data, so the check holds whatever sum was
        // paid.
        Assert.Equal(money + MassageWindow.instance.mianEventDate[6], Money);
        Assert.Equal(0, Df.GetItemNumber(Me, 15));
    }

    [Fact]
    public void BuyingAndSellingInAShopMovesGoodsAndMoney()
    {
        // Any person does here, since only the shop behind the talk is used.
        Meet(id => true);
        OpenShop();
        Assert.True(ShopSystem.instance.shopWindow.activeSelf);
        int shopMoney = Df.storyShopMoney[1], stock = ShopSystem.instance.shopItems[11];
        // The price is read from the label on the stock icon, the same figure the money-change
        // text must show.
        int price = int.Parse(Program.Find("ShopSystem/shopWindow/shopItemHolder,0/Item,11,3,0/itemMoneyText").GetComponent<Text>().text);
        Drag("ShopSystem", "shopItemHolder,0", 11, 3);
        Assert.Contains(">-" + price + "<", ShopSystem.instance.moneyChangeText.text);
        Confirm("ShopSystem");
        Assert.Equal(1, Df.GetItemNumber(Me, 11));
        Assert.Equal(1000 - price, Money);
        // Buying the last one may drop the key, so a missing key counts as 0 left.
        Assert.Equal(stock - 1, ShopSystem.instance.shopItems.TryGetValue(11, out int left) ? left : 0);

        // The sell price is read separately from the bag icon, because it need not equal the
        // buying price.
        int sell = int.Parse(Program.Find("ShopSystem/shopWindow/actorItemHolder,0/Item,11,1,0/itemMoneyText").GetComponent<Text>().text);
        Drag("ShopSystem", "actorItemHolder,0", 11, 1);
        Confirm("ShopSystem");
        Assert.Equal(0, Df.GetItemNumber(Me, 11));
        Assert.Equal(1000 - price + sell, Money);
        // The shop's purse gains the price paid and loses what it paid back for the sale.
        Assert.Equal(shopMoney + price - sell, Df.storyShopMoney[1]);
        Program.Run("click ShopSystem/shopWindow/CloseButton");
        // This waits up to 5 seconds for the window to close.
        TestGame.RunUntil(() => !ShopSystem.instance.shopWindow.activeSelf, 5f);
    }

    [Fact]
    public void ABuyBeyondTheMoneyIsRefusedAndChangesNothing()
    {
        Meet(id => true);
        OpenShop();
        int jar = -1;
        // The match is made on item column 0; the last match wins, and jar stays -1 if there is
        // none.
        foreach (int id in ShopSystem.instance.shopItems.Keys) if (Df.GetItemDate(id, 0, false) == "Bronze Jar") jar = id;
        Drag("ShopSystem", "shopItemHolder,0", jar, 3);
        Confirm("ShopSystem");
        Assert.Contains("too little money", YesOrNoWindow.instance.yesOrNoMassage.text);
        // A refused buy leaves money, bag and stock exactly as they were.
        Assert.Equal(1000, Money);
        Assert.Equal(0, Df.GetItemNumber(Me, jar));
        Assert.True(ShopSystem.instance.shopItems.ContainsKey(jar));
    }

    [Fact]
    public void BuyingABookPaysTheSellerInPrestige()
    {
        // The seller is the first person whose column 19 is above 100.
        int seller = Meet(id => int.Parse(Df.GetActorDate(id, 19, false)) > 100);
        // People learn their rank's arts (GangGroupValue 601) as the turns pass, and keep the books.
        Choose(900700001);
        // At most four turns are spent, stopping as soon as the seller holds a book. Each turn is
        // confirmed, waited on for up to 60 seconds and then dismissed.
        for (int turn = 0; turn < 4 && Df.GetActorBook(seller, false, false).Count == 0; turn++)
        {
            Program.Run("call UIDate.ChangeTrunButton");
            TestGame.RunUntil(() => !OnClick.instance.Over);
            Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
            TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf, 60f);
            Program.Run("wait 3");
            Program.Run("click UIDate/trunChangeWindow");
            Program.Run("wait 3");
        }
        int book = Df.GetActorBook(seller, false, false)[0], books = Df.GetActorBook(seller, false, false).Count;
        // The seller is placed at the hero's place again after the turns have passed.
        Df.MoveToPlace(Df.mianPartId, Df.mianPlaceId, seller);
        // Another place picked, then the hero's again: the list shows who stands there.
        foreach (int place in new[] { Df.GetWorldMapNeighbor(Df.mianPartId, Df.mianPlaceId).Find(p => p != Df.mianPlaceId), Df.mianPlaceId })
            Program.Run("click WorldMapSystem/worldMapSystemHolder/worldMapView/worldMapPlaceHolder/WorldMapPlace," + Df.mianWorldId + "," + Df.mianPartId + "," + place);
        Program.Run("click WorldMapSystem/actorHolder/Actor," + seller);
        Program.Run("wait 1");
        // The hero gets 100 of resource 6 to pay with.
        UIDate.instance.ChangeResource(Me, 6, 100);
        Choose(900000004, 900200005);
        Assert.True(BookShopSystem.instance.shopWindow.activeSelf);
        int price = int.Parse(Program.Find("BookShopSystem/shopWindow/shopItemHolder/Item," + book + ",3,0/itemMoneyText").GetComponent<Text>().text);
        Drag("BookShopSystem", "shopItemHolder", book, 3);
        Confirm("BookShopSystem");
        Assert.Equal(1, Df.GetItemNumber(Me, book));
        Assert.Equal(100 - price, ActorMenu.instance.ActorResource(Me)[6]);
        // The seller's resource 6 must equal the price exactly, so this only holds while the
        // seller starts with none of it.
        Assert.Equal(price, ActorMenu.instance.ActorResource(seller)[6]);
        Assert.Equal(books - 1, Df.GetActorBook(seller, false, false).Count);
    }
}
