/*
 * End-of-event handlers for the dialogue window. They read the current event's data from the
 * mianEventDate array, where slot 1 is the other actor and slot 2 is the current event id, and
 * read the player's choice from the eventValue list. They then change actors, items, resources and
 * map state through DateFile, UIDate, ActorMenu and WorldMapSystem. Several handlers rebuild
 * mianEventDate so that slots 4 to 6 carry computed amounts for the next event's handler, and then
 * call EndEventChangeMassageWindow to move to that event. The tutorial handlers set
 * teachingOpening and hand control to Teaching and BattleSystem, and the helpers at the end choose
 * map places, start battles, set social links and pick the talk page to return to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public partial class MassageWindow : MonoBehaviour
{
    /// <summary>
    /// Handles the outcome of event 9402 by branching on eventValue[1], and in several branches on
    /// eventValue[2] as a sub-choice. A branch that needs a follow-up event sets endEventId, and
    /// the check after the switch applies it. Branches that call BackToTalkMianPage leave
    /// endEventId at 0, so that call's choice of next event is not overwritten.
    /// </summary>
    private void EndEvent9402_1()
    {//与XX的关系 道德3-
        // Slot 1 of mianEventDate is the actor the player is dealing with in every branch.
        int actor1 = mianEventDate[1];
        int mianActorId = DateFile.instance.MianActorID();
        int actorGoodness = DateFile.instance.GetActorGoodness(actor1);
        // The resources are read once, before any branch changes them. Index 5 is the resource
        // that cases 9411 and 9413 take as money.
        int[] actorRes = ActorMenu.instance.ActorResource(actor1);
        // A value of 0 means no follow-up event. Cases 9412 and 9409/9418 sub-case 5 can end with
        // it still 0, and then the window is left on the current event.
        int endEventId = 0;
        switch (eventValue[1])
        {
            case 9402://无视
                DateFile.instance.ChangeFavor(actor1, -7500, true, true);
                DateFile.instance.SetActorFameList(mianActorId, 701, 1);
                DateFile.instance.ChangeActorLifeFace(actor1, 0, 3);/*角色情绪重置*/
                // ActorLongRun is given the main actor's part and place. The place actor list is
                // refreshed here and again after the switch.
                ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actor1, 2);
                WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
                break;
            case 9403://让XX滚出家里
                // eventValue[2] selects which map data field is tested on the neighbouring places.
                int mapDateType = eventValue[2];
                List<int> ints1 = new List<int>();
                //选择地图
                List<int> ints2 = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 8));
                for (int i = 0; i < ints2.Count; i++)
                {
                    int placeId = ints2[i];
                    // A place qualifies only if its value for that field is above 100 and HaveShow
                    // returns 0 for it. For example, a value of 150 on a place with HaveShow 0 is
                    // a candidate, and 100 is not.
                    int mapDateValue = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, placeId, mapDateType));
                    if (mapDateValue > 100 && DateFile.instance.HaveShow(DateFile.instance.mianPartId, placeId) == 0)
                    {
                        ints1.Add(placeId);
                    }
                }
                // One candidate is picked at random, revealed, and costs 3000 favour, then event
                // 9502 follows. With no candidates, favour is left unchanged and event 9503
                // follows.
                if (ints1.Count > 0)
                {
                    DateFile.instance.ChangeFavor(actor1, -3000, true, true);
                    DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, ints1[UnityEngine.Random.Range(0, ints1.Count)], true, -1, true);
                    endEventId = 9502;
                }
                else
                {
                    endEventId = 9503;
                }
                break;
            case 9404://以蕴元赠送
                int playerResId = eventValue[2];
                // The player offers up to 25% of the chosen resource. playerResId is 1-based, so
                // the array is read at playerResId - 1. The unit price comes from world data at
                // 500 + playerResId.
                int playerResCount = ActorMenu.instance.ActorResource(mianActorId)[playerResId - 1] * 25 / 100;
                int giveResValue = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][500 + playerResId]);
                // Goodness 1 and 2 shrink the amount offered and raise the price. Goodness 3 and 4
                // do the reverse. Any other value leaves both unchanged.
                switch (actorGoodness)
                {
                    case 1:
                        playerResCount = playerResCount * 50 / 100;
                        giveResValue = giveResValue * 120 / 100;
                        break;
                    case 2:
                        playerResCount = playerResCount * 75 / 100;
                        giveResValue = giveResValue * 110 / 100;
                        break;
                    case 3:
                        playerResCount = playerResCount * 125 / 100;
                        giveResValue = giveResValue * 90 / 100;
                        break;
                    case 4:
                        playerResCount = playerResCount * 150 / 100;
                        giveResValue = giveResValue * 80 / 100;
                        break;
                }
                // The actor pays with up to half of their resource 5. The trade is counted in lots
                // of 100 units, so playerResCount / 100 caps the number of lots. Example: the
                // player holds 8000, so 25% is 2000, and goodness 1 cuts it to 1000. A price of
                // 200 rises to 240. If the actor holds 10000, the budget is 5000, 5000 / 240 = 20,
                // clamped to 10 lots, so the total is 2400.
                int giveResConut1 = actorRes[5] * 50 / 100;
                int giveResConut2 = Mathf.Clamp(giveResConut1 / giveResValue, 0, playerResCount / 100);
                int giveResConut3 = giveResValue * giveResConut2;
                // When no lot is affordable (for example, playerResCount below 100), event 9507
                // gets the unit price and a single lot of 100 instead of totals.
                if (giveResConut2 <= 0)
                {
                    endEventId = 9507;
                    mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, playerResId - 1, giveResValue, 100 };
                }
                else
                {
                    endEventId = 9504;
                    // Slot 4 is the resource index, slot 5 is the resource-5 total the actor pays,
                    // and slot 6 is the units the player gives. EndEvent9504_1 reads these three
                    // slots.
                    mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, playerResId - 1, giveResConut3, giveResConut2 * 100 };
                }
                break;
            case 9405://提供所需据点信息当线报
                // The actor's gang comes from actor field 19, and that gang's part and place come
                // from gang fields 3 and 4.
                int gangID = int.Parse(DateFile.instance.GetActorDate(actor1, 19, false));
                int partID = int.Parse(DateFile.instance.GetGangDate(gangID, 3));
                int placeID = int.Parse(DateFile.instance.GetGangDate(gangID, 4));
                // Only one story can be placed. If the gang's place already has one, event 9509
                // reports that and nothing is set.
                if (DateFile.instance.HaveStory(partID, placeID))
                {
                    endEventId = 9509;
                }
                else
                {
                    // Gang field 999 picks the story id. Unlisted values fall back to 10009, the
                    // same as 1002.
                    switch (int.Parse(DateFile.instance.GetGangDate(gangID, 999)))
                    {
                        case 1001:
                            DateFile.instance.SetStory(true, partID, placeID, 10007);
                            break;
                        case 1002:
                            DateFile.instance.SetStory(true, partID, placeID, 10009);
                            break;
                        case 1003:
                            DateFile.instance.SetStory(true, partID, placeID, 10008);
                            break;
                        default:
                            DateFile.instance.SetStory(true, partID, placeID, 10009);
                            break;
                    }
                    endEventId = 9508;
                }
                break;
            case 9406:
                // Cases 9406, 9415, 9417 and 9419 only forward to the event id that an earlier
                // step stored in slot 5.
                endEventId = mianEventDate[5];
                break;
            case 9407:
                switch (eventValue[2])
                {
                    case 0:
                        // Writing "1" to actor field 6 makes MakeEventBattel treat this actor as
                        // having a prefab, so battle 115 is built from the preset group list
                        // rather than the gang-value list.
                        DateFile.instance.actorsDate[actor1][6] = "1";
                        MakeEventBattel(115, 0);
                        break;
                    case 1:
                        DateFile.instance.actorsDate[actor1][2] = "3";
                        break;
                    case 2:
                        DateFile.instance.AddSocial(actor1, mianActorId, 307);
                        // The payout depends on the absolute value of actor field 20, through
                        // GetPrestinge(1000, 10 - |value|). Random.Range(-15, 16) returns an
                        // integer from -15 to 15, so a base of 2000 yields between 1700 and 2300.
                        int moneyPrestige = DateFile.instance.GetPrestinge(1000, 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actor1, 20, false))));
                        UIDate.instance.ChangeResource(mianActorId, 5, moneyPrestige + moneyPrestige * UnityEngine.Random.Range(-15, 16) / 100, true);
                        BackToTalkMianPage();
                        break;
                }
                break;
            case 9408:
                switch (eventValue[2])
                {
                    case 0:
                        DateFile.instance.actorsDate[actor1][2] = "4";
                        break;
                    case 1:
                        // Only acts if actor field 2 is 4, the value sub-choice 0 writes.
                        if (int.Parse(DateFile.instance.GetActorDate(actor1, 2, false)) == 4)
                        {
                            // Field 995 is a '|' list. Item 7 is replaced and the list is rebuilt
                            // with exactly eight placeholders, so only the first eight items are
                            // written back. Format throws if the list has fewer than eight.
                            string[] challengeDate = DateFile.instance.GetActorDate(actor1, 995, false).Split(new char[] { '|' });
                            challengeDate[7] = "15";
                            DateFile.instance.actorsDate[actor1][995] = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", (object[])challengeDate);
                        }
                        DateFile.instance.AddSocial(actor1, mianActorId, 307);
                        int famePrestige = DateFile.instance.GetPrestinge(100, 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actor1, 20, false))));
                        UIDate.instance.ChangeResource(mianActorId, 6, famePrestige + famePrestige * UnityEngine.Random.Range(-15, 16) / 100, true);
                        BackToTalkMianPage();
                        break;
                    case 2:
                        DateFile.instance.ChangeFavor(actor1, -7500, true, true);
                        break;
                }
                break;
            case 9409:
                // eventValue[2] picks the story type. Sub-case 3 forwards to slot 5, 4 tries to
                // open the actor's part value, 5 tests the main actor, and any other value places
                // story 10010 + type. For example, type 1 places story 10011.
                int storyTyp = eventValue[2];
                int actorGangId = int.Parse(DateFile.instance.GetActorDate(actor1, 19, false));
                int gangPartId = int.Parse(DateFile.instance.GetGangDate(actorGangId, 3));
                int gangPlaceId = int.Parse(DateFile.instance.GetGangDate(actorGangId, 4));
                switch (storyTyp)
                {
                    case 3:
                        endEventId = mianEventDate[5];
                        break;
                    case 4:
                        // The part value opens only when favour is at least 5 and wariness is 0 or
                        // less. Success also adds 100 to score 8 and refreshes the icon.
                        if (DateFile.instance.GetActorFavor(false, mianActorId, actor1) >= 5 && DateFile.instance.GetActorWariness(actor1) <= 0)
                        {
                            DateFile.instance.OpenActorPartValue(actor1, actorGangId);
                            DateFile.instance.AddActorScore(8, 100);
                            UpdateActorPartValueIcon(actor1);
                            endEventId = 9529;
                        }
                        else
                        {
                            endEventId = 9530;
                        }
                        break;
                    case 5:
                        // Below 6000 there is no follow-up event, so the window stays on the
                        // current event.
                        if (DateFile.instance.GetActorMianQi(mianActorId) >= 6000)
                        {
                            endEventId = 9531;
                        }
                        break;
                    default:
                        if (DateFile.instance.HaveStory(gangPartId, gangPlaceId))
                        {
                            endEventId = 9524;
                        }
                        else
                        {
                            DateFile.instance.SetStory(true, gangPartId, gangPlaceId, 10010 + storyTyp);
                            endEventId = 9523;
                        }
                        break;
                }
                break;
            case 9410:
                switch (eventValue[2])
                {
                    case 0:
                        endEventId = mianEventDate[5];
                        break;
                    case 1:
                        // Slot 6 holds the prestige cost and slot 4 the actor to promote. These
                        // are written by the step that led here.
                        int needPrestige = mianEventDate[6];
                        // Main actor field 407 is checked against the cost, and then resource 6 is
                        // charged by the same amount.
                        if (int.Parse(DateFile.instance.GetActorDate(mianActorId, 407, false)) >= needPrestige)
                        {
                            UIDate.instance.ChangeResource(mianActorId, 6, -needPrestige, true);
                            int levelUpActor = mianEventDate[4];
                            int levelUpGang = int.Parse(DateFile.instance.GetActorDate(levelUpActor, 19, true));
                            // The level passed is the absolute value of field 20 minus one, so a
                            // value of -5 or 5 becomes 4.
                            int levelUpValue = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(levelUpActor, 20, true)));
                            DateFile.instance.GangActorLevelUp(levelUpActor, levelUpGang, levelUpValue - 1, false);
                            endEventId = 9536;
                        }
                        else
                        {
                            endEventId = 9537;
                        }
                        break;
                }
                break;
            case 9411:
                bool hasRelation = false;
                // Checks social types 301 to 312 but skips 312. Any existing link to actor1 blocks
                // the robbery with event 9543.
                for (int i = 0; i < 12; i++)
                {
                    int socialTyp = 301 + i;
                    if (socialTyp != 312 && DateFile.instance.GetActorSocial(mianActorId, socialTyp, false, false).Contains(actor1))
                    {
                        hasRelation = true;
                    }
                }
                if (hasRelation)
                {
                    endEventId = 9543;
                }
                else
                {
                    int robValue = 0;
                    int favorLoss = 0;
                    // Goodness sets both the favour loss and the share taken from the actor's
                    // resource 5. The share is at least 1 when goodness is 0 to 4. Other goodness
                    // values leave both at 0.
                    switch (actorGoodness)
                    {
                        case 0:
                            favorLoss = 3600;
                            robValue = Mathf.Max(actorRes[5] * 12 / 100, 1);
                            break;
                        case 1:
                            favorLoss = 1200;
                            robValue = Mathf.Max(actorRes[5] * 16 / 100, 1);
                            break;
                        case 2:
                            favorLoss = 2400;
                            robValue = Mathf.Max(actorRes[5] * 14 / 100, 1);
                            break;
                        case 3:
                            favorLoss = 4800;
                            robValue = Mathf.Max(actorRes[5] * 10 / 100, 1);
                            break;
                        case 4:
                            favorLoss = 6000;
                            robValue = Mathf.Max(actorRes[5] * 8 / 100, 1);
                            break;
                    }
                    // Random.Range(500, 1001) returns 500 to 1000, so the take is capped there.
                    // Example: 20000 at goodness 3 gives 10%, which is 2000, and a roll of 730
                    // makes robValue 730.
                    robValue = Mathf.Min(robValue, UnityEngine.Random.Range(500, 1001));
                    // Fame entries and the favour loss apply even when the actor has nothing to
                    // take.
                    DateFile.instance.SetActorFameList(mianActorId, 702, 1);
                    DateFile.instance.SetActorFameList(actor1, 11, 1, mianActorId);
                    DateFile.instance.ChangeFavor(actor1, -favorLoss, true, true);
                    if (actorRes[5] > 0)
                    {
                        UIDate.instance.ChangeTwoActorResource(actor1, mianActorId, 5, robValue);
                        mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, robValue };
                        // Goodness 0 to 4 map to events 9538 to 9542. The rebuilt array carries
                        // robValue in slot 4 for that event.
                        endEventId = 9538 + actorGoodness;
                    }
                    else
                    {
                        endEventId = 9544;
                    }
                }
                break;
            case 9412:
                int leaveGangId = int.Parse(DateFile.instance.GetActorDate(actor1, 19, false));
                // Gang 16 is the destination gang, so an actor already in it gets no change and no
                // follow-up event.
                if (leaveGangId != 16)
                {
                    if (DateFile.instance.GetActorWariness(actor1) <= 0)
                    {
                        // The actor leaves the old gang at the level stored in field 20, then
                        // joins gang 16 through gang field 9. This happens only when wariness is 0
                        // or less.
                        DateFile.instance.RemoveGangActor(leaveGangId, int.Parse(DateFile.instance.GetActorDate(actor1, 20, false)), actor1);
                        DateFile.instance.AddGangDate(16, 9, actor1, true);
                        endEventId = 9545;
                    }
                    else
                    {
                        endEventId = 9546;
                    }
                }
                break;
            case 9413:
                int actorResId = eventValue[2];
                // The mirror of case 9404: the player buys up to 25% of the actor's resource at
                // the world price stored at 600 + actorResId. The goodness multipliers run the
                // other way.
                int actorResCount = actorRes[actorResId - 1] * 25 / 100;
                int buyResValue = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][600 + actorResId]);
                switch (actorGoodness)
                {
                    case 1:
                        actorResCount = actorResCount * 150 / 100;
                        buyResValue = buyResValue * 80 / 100;
                        break;
                    case 2:
                        actorResCount = actorResCount * 125 / 100;
                        buyResValue = buyResValue * 90 / 100;
                        break;
                    case 3:
                        actorResCount = actorResCount * 75 / 100;
                        buyResValue = buyResValue * 110 / 100;
                        break;
                    case 4:
                        actorResCount = actorResCount * 50 / 100;
                        buyResValue = buyResValue * 120 / 100;
                        break;
                }
                int playerMoney = ActorMenu.instance.ActorResource(mianActorId)[5];
                // The trade is counted in lots of 100 units. Example: the actor holds 4000, so 25%
                // is 1000, and goodness 4 cuts it to 500. A price of 100 rises to 120. The
                // player's 1000 money buys 8 lots, clamped to 5, so the cost is 600.
                int buyResCount = Mathf.Clamp(playerMoney / buyResValue, 0, actorResCount / 100);
                int buyResCost = buyResValue * buyResCount;
                if (buyResCount <= 0)
                {
                    endEventId = 9550;
                    mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, actorResId - 1, buyResValue, 100 };
                }
                else
                {
                    endEventId = 9547;
                    // Slot 5 is the money the player pays and slot 6 the units received.
                    // EndEvent9547_1 reads both.
                    mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, actorResId - 1, buyResCost, buyResCount * 100 };
                }
                break;
            case 9414:
                DateFile.instance.AddActorFeature(actor1, 4006);
                break;
            case 9415:
                endEventId = mianEventDate[5];
                break;
            case 9416:
                // The old 1002 entry is removed first, so the Add that follows does not meet an
                // existing key.
                DateFile.instance.actorLife[actor1].Remove(1002);
                int lifeTyp;
                // Two separate rolls: 10% gives type 2, and otherwise a second roll under 60 gives
                // 0, else 1. That makes the overall chances 10%, 54% and 36%.
                if (UnityEngine.Random.Range(0, 100) < 10) lifeTyp = 2; else if (UnityEngine.Random.Range(0, 100) < 60) lifeTyp = 0; else lifeTyp = 1;
                DateFile.instance.actorLife[actor1].Add(1002, new List<int> { lifeTyp, UnityEngine.Random.Range(0, 21) });
                // Main actor field 12 is set to Health minus 10, floored at 0.
                DateFile.instance.actorsDate[mianActorId][12] = Mathf.Max(ActorMenu.instance.Health(mianActorId) - 10, 0).ToString();
                break;
            case 9417:
                endEventId = mianEventDate[5];
                break;
            case 9418:
                int storyTyp2 = eventValue[2];
                int actorGangId2 = int.Parse(DateFile.instance.GetActorDate(actor1, 19, false));
                int gangPartId2 = int.Parse(DateFile.instance.GetGangDate(actorGangId2, 3));
                int gangPlaceId2 = int.Parse(DateFile.instance.GetGangDate(actorGangId2, 4));
                switch (storyTyp2)
                {
                    case 3:
                        endEventId = mianEventDate[5];
                        break;
                    case 4:
                        if (DateFile.instance.GetActorFavor(false, mianActorId, actor1) >= 5 && DateFile.instance.GetActorWariness(actor1) <= 0)
                        {
                            DateFile.instance.OpenActorPartValue(actor1, actorGangId2);
                            DateFile.instance.AddActorScore(8, 100);
                            UpdateActorPartValueIcon(actor1);
                            endEventId = 9567;
                        }
                        else
                        {
                            endEventId = 9568;
                        }
                        break;
                    case 5:
                        if (DateFile.instance.GetActorMianQi(mianActorId) >= 6000)
                        {
                            endEventId = 9569;
                        }
                        break;
                    default:
                        if (DateFile.instance.HaveStory(gangPartId2, gangPlaceId2))
                        {
                            endEventId = 9562;
                        }
                        else
                        {
                            DateFile.instance.SetStory(true, gangPartId2, gangPlaceId2, 10013 + storyTyp2);
                            endEventId = 9561;
                        }
                        break;
                }
                break;
            case 9419:
                endEventId = mianEventDate[5];
                break;
        }
        // Runs after any branch's state changes, so the next event sees them. The place actor list
        // is refreshed for every branch.
        if (endEventId != 0) { EndEventChangeMassageWindow(endEventId); }
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }
    /// <summary>
    /// Follow-up to case 9404, reading the totals stored in slots 5 and 6.
    /// </summary>
    private void EndEvent9504_1()
    {//以蕴元赠送以外的选择
        int actor1 = mianEventDate[1];
        int mianActorId = DateFile.instance.MianActorID();
        int resValue1 = mianEventDate[5];
        int resValue2 = mianEventDate[6];
        switch (eventValue[1])
        {
            case 0://要求更多
                // Asking for more costs 3000 favour and raises the resource-5 total by a quarter,
                // for example 2400 to 3000. The units the player gives stay the same.
                DateFile.instance.ChangeFavor(actor1, -3000, true, true);
                mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, mianEventDate[4], resValue1 * 125 / 100, resValue2 };
                break;
            case 1://回赠
                // The actor pays resource 5 to the main actor, and the main actor gives slot 6
                // units of resource slot 4 to the actor.
                UIDate.instance.ChangeTwoActorResource(actor1, mianActorId, 5, resValue1);
                UIDate.instance.ChangeTwoActorResource(mianActorId, actor1, mianEventDate[4], resValue2);
                break;
        }
    }
    private void EndEvent9512_1()
    {//赠送元功值
        int mianActorId = DateFile.instance.MianActorID();
        // Moves the item whose id is in slot 4 from the main actor to the actor in slot 1.
        DateFile.instance.ChangeTwoActorItem(mianActorId, mianEventDate[1], mianEventDate[4], 1, 4);
        BackToTalkMianPage();
    }
    /// <summary>
    /// Follow-up to case 9413. The same layout as EndEvent9504_1, but with the payment reversed.
    /// </summary>
    private void EndEvent9547_1()
    {//根据时间给钱
        int actor1 = mianEventDate[1];
        int mianActorId = DateFile.instance.MianActorID();
        int resValue1 = mianEventDate[5];
        int resValue2 = mianEventDate[6];
        switch (eventValue[1])
        {
            case 0://要求更多
                DateFile.instance.ChangeFavor(actor1, -3000, true, true);
                // Asking for more costs 3000 favour and lowers the price to 75%, for example 600
                // to 450.
                mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, mianEventDate[4], resValue1 * 75 / 100, resValue2 };
                break;
            case 1://回赠
                UIDate.instance.ChangeTwoActorResource(mianActorId, actor1, 5, resValue1);
                UIDate.instance.ChangeTwoActorResource(actor1, mianActorId, mianEventDate[4], resValue2);
                break;
        }
    }
    /// <summary>
    /// Slot 4 holds the item id and slot 6 the price in resource 5.
    /// </summary>
    private void EndEvent9556_1()
    {//购买空白战书（要钱）
        int actor1 = mianEventDate[1];
        int mianActorId = DateFile.instance.MianActorID();
        int itemid = mianEventDate[4];
        int resValue2 = mianEventDate[6];
        switch (eventValue[1])
        {
            case 0://要求更多
                DateFile.instance.ChangeFavor(actor1, -3000, true, true);
                // Asking for more cuts the price to 75% and zeroes slot 5.
                mianEventDate = new int[] { 0, actor1, mianEventDate[2], actor1, mianEventDate[4], 0, resValue2 * 75 / 100 };
                break;
            case 1://回赠
                // The price is checked against current resource 5, so a discount can make an
                // earlier unaffordable offer payable. A shortfall leads to event 9560 and no
                // trade.
                if (ActorMenu.instance.ActorResource(mianActorId)[5] < resValue2)
                {
                    EndEventChangeMassageWindow(9560);
                }
                else
                {
                    UIDate.instance.ChangeTwoActorResource(mianActorId, actor1, 5, resValue2);
                    DateFile.instance.ChangeTwoActorItem(actor1, mianActorId, itemid);
                    WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
                    EndEventChangeMassageWindow(9559);
                }
                break;
        }
    }
    private void EndEvent9573_1()
    {//偷窃成功扣减，带走偷窃物
        // Slot 4 is the item given up and slot 6 the item received, one of each.
        int item1 = mianEventDate[4];
        int item2 = mianEventDate[6];
        int mianActorId = DateFile.instance.MianActorID();
        DateFile.instance.LoseItem(mianActorId, item1, 1);
        DateFile.instance.GetItem(mianActorId, item2, 1);
        BackToTalkMianPage();
    }
    private void EndEvent13003_1()
    {//扩展的锦囊入口
        // eventValue[1] is passed straight through as the tutorial window id.
        Teaching.instance.SetTeachingWindow(eventValue[1]);
    }
    private void EndEvent13016_1()
    {//锦囊返回游戏结束，设置新锦囊
        // teachingOpening carries its stage in the hundreds, so 302 gives 3. teachingId is only
        // raised, and the system settings are saved only when it changes.
        int teachingday = DateFile.instance.teachingOpening / 100;
        if (teachingday > DateFile.instance.teachingId)
        {
            DateFile.instance.teachingId = teachingday;
            SaveDateFile.instance.SaveSystemSetting();
        }
        DateFile.instance.BackToStartMenu(true);
    }
    private void EndEvent13007_1()
    {//开始锦囊：破酒店锁，生成道具备用
        int mySelf = DateFile.instance.MianActorID();
        // The new item's field 3 is set to "0" right after creation, using the id GetItem returns.
        int getLock = DateFile.instance.GetItem(mySelf, 83603, 1);
        DateFile.instance.itemsDate[getLock][3] = "0";
        DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, 13, true, 0, false);
        // Marks the first tutorial stage, which EndEvent13016_1 reads back as 1.
        DateFile.instance.teachingOpening = 101;
    }
    private void EndEvent13108_1()
    {//开始锦囊：陈举的房门钥匙，生成备用
        DateFile.instance.GetItem(DateFile.instance.MianActorID(), 5002, 1);
        DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, 12, true, 13111, false);
    }
    private void EndEvent13113_1()
    {//开始锦囊：重置食材
        DateFile.instance.teachingOpening = 203;
        int mianActorID = DateFile.instance.MianActorID();
        // Subtracting the whole current amount and then adding 1 leaves resource 1 at exactly 1,
        // whatever it held before.
        UIDate.instance.ChangeResource(mianActorID, 1, -ActorMenu.instance.ActorResource(mianActorID)[1], false);
        UIDate.instance.ChangeResource(mianActorID, 1, 1, false);
    }
    private void EndEvent13114_1()
    {//开始锦囊：开放正确功法地点进入提示，刀魔书用逻辑修改
        DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, 12, true, 0, false);//打开院子，减小遍历数据的概率
        DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, 12, true);
        // Both items are created for actor -999 rather than the main actor. The second item's
        // field 3 is cleared using the id GetItem returns.
        DateFile.instance.GetItem(-999, 5003, 1, true, -1, 0);
        DateFile.instance.itemsDate[DateFile.instance.GetItem(-999, 10001, 1, true, -1, 0)][3] = "0";
        Teaching.instance.SetTeachingWindow(5);
    }
    private void EndEvent13206_1()
    {//开始战斗
        StartBattle.instance.ShowStartBattleWindow(2, 0, 1, new List<int>() { 104 });/*切磋*/
    }
    private void EndEvent13207_1()
    {//练脚蹬拳，刷新角色值和学会功法，修改当前使用功法
        int mianActorID = DateFile.instance.MianActorID();
        // The technique is learned at 100 and placed in equip slot [1][0] before the battle
        // tutorial step runs, and only then does the tutorial window switch.
        DateFile.instance.ChangeActorGongFa(mianActorID, 70704, 100);
        DateFile.instance.actorEquipGongFas[mianActorID][1][0] = 70704;
        BattleSystem.instance.TeachingEvent13207_1();
        Teaching.instance.SetTeachingWindow(0);//结束教学锦囊
        Teaching.instance.SetTeachingWindow(1);//启动战斗输出
    }
    private void EndEvent13209_1()
    {//王望已死，亡命风冲
        DateFile.instance.teachingOpening = 301;
        BattleSystem.instance.TeachingEvent13209_1();
        Teaching.instance.SetTeachingWindow(3);
    }
    private void EndEvent13213_1()
    {//王望坠崖死亡，击杀李光山
        DateFile.instance.teachingOpening = 302;
        BattleSystem.instance.TeachingEvent13213_1();
    }
    private void EndEvent13214_1()
    {//击杀王望
        DateFile.instance.teachingOpening = 303;
        int mianActorID = DateFile.instance.MianActorID();
        DateFile.instance.ChangeActorGongFa(mianActorID, 80605, 100);
        // Slot [1][1] gets the new technique and slot [1][2] is emptied with 0.
        DateFile.instance.actorEquipGongFas[mianActorID][1][1] = 80605;
        DateFile.instance.actorEquipGongFas[mianActorID][1][2] = 0;
        BattleSystem.instance.TeachingEvent13214_1();
        Teaching.instance.SetTeachingWindow(6);//启动防御
    }
    private void EndEvent13222_1()
    {//击杀雷剑门，取消王望亡命风冲
        // Calls the same BattleSystem step as EndEvent13209_1 but leaves teachingOpening
        // unchanged.
        BattleSystem.instance.TeachingEvent13209_1();
        Teaching.instance.SetTeachingWindow(2);//启动攻守兼顾
    }
    private void EndEvent13302_1()
    {//安置小蛇
        int getEquip = DateFile.instance.GetItem(DateFile.instance.MianActorID(), 5005, 1, true, 0, 100);
        // Field 33 of the created item is overwritten with a fixed ten-entry '|' list.
        DateFile.instance.itemsDate[getEquip][33] = "1|1|1|0|1|1|1|1|1|1";
        DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, 12, true);
    }
    private void EndEvent13308_1()
    {//打开居所核心建筑
        int mianHome = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 32));
        // Map field 32 is treated as the side length n of the home grid, and (n*n - 1) / 2 is its
        // centre index. For example, n = 5 gives 12, the middle of 0 to 24.
        HomeSystem.instance.ShowBuildingWindow(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, (mianHome * mianHome - 1) / 2);
    }
    private void EndEvent13410_1()
    {//开始战斗
        StartBattle.instance.ShowStartBattleWindow(3, 0, 1, new List<int>() { 103 });/*试炼*/
    }
    private void EndEvent13414_1()
    {//赢得战斗，开启剑魔书
        BattleSystem.instance.TeachingEvent13414_1();
    }
    private void EndEvent13420_1()
    {//阿卿虚弱，开启战斗
        int mianActorId = DateFile.instance.MianActorID();
        // Sets several main actor fields to fixed values and clears all injuries before battle 4
        // starts. The loop covers fields 902 to 905.
        DateFile.instance.actorsDate[mianActorId][901] = "20";
        DateFile.instance.actorsDate[mianActorId][706] = "55150";
        for (int i = 0; i < 4; i++) { DateFile.instance.actorsDate[mianActorId][902 + i] = "30"; }
        DateFile.instance.actorInjuryDate[mianActorId].Clear();
        StartBattle.instance.ShowStartBattleWindow(4, 0, 1, new List<int>() { 103 });/*试炼*/
    }
    private void EndEvent13422_1()
    {//阴人设置挑战状态
        // Replaces the whole field 995 with a single value rather than editing one '|' item as
        // case 9408 does.
        DateFile.instance.actorsDate[DateFile.instance.MianActorID()][995] = "2013";
    }
    private void EndEvent13423_1()
    {//关闭额外角色按钮
        StartBattle.instance.startBattleButton.interactable = true;
        StartBattle.instance.showActorButton.interactable = false;
        StartBattle.instance.showActorButtonText.SetActive(false);
    }
    private void EndEvent13424_1()
    {//练习三种星技
        int mianActorId = DateFile.instance.MianActorID();
        // eventValue[1] from 0 to 2 picks one of three techniques for equip slot [1][0]. Any other
        // value changes nothing, but the BattleSystem step still runs.
        switch (eventValue[1])
        {
            case 0:
                DateFile.instance.ChangeActorGongFa(mianActorId, 70409, 100);
                DateFile.instance.actorEquipGongFas[mianActorId][1][0] = 70409;
                break;
            case 1:
                DateFile.instance.ChangeActorGongFa(mianActorId, 70508, 100);
                DateFile.instance.actorEquipGongFas[mianActorId][1][0] = 70508;
                break;
            case 2:
                DateFile.instance.ChangeActorGongFa(mianActorId, 70709, 100);
                DateFile.instance.actorEquipGongFas[mianActorId][1][0] = 70709;
                break;
        }
        BattleSystem.instance.TeachingEvent13424_1();
    }
    private void EndEvent13428_1()
    {//重获真跳、重获生息、选择技能，开启采集、开启和风细雨
        BattleSystem.instance.TeachingEvent13428_1();
    }

    private void RemoveMapXX()
    {
        DateFile.instance.xxComeTyp = 0;
        // A new list is assigned rather than clearing the old one, so the old list object is left
        // as it was.
        DateFile.instance.xxEnemyAtPlace = new List<int>();
    }
    private void ActorMoveRun()
    {
        // The home view is closed first if it is open in the hierarchy.
        if(HomeSystem.instance.homeSystem.activeInHierarchy){ HomeSystem.instance.CloseHomeSystem(); }
        List<int> ints = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0));
        // A neighbour is chosen uniformly at random from those returned for argument 0. The
        // choose-place menu is opened on it before the move is started.
        int chooseplace = ints[UnityEngine.Random.Range(0, ints.Count)];
        Transform transform = WorldMapSystem.instance.worldMapPlaces[chooseplace].placeImage.transform;
        WorldMapSystem.instance.ShowChoosePlaceMenu(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, chooseplace, transform);//路径图界面
        WorldMapSystem.instance.MoveToChoosePlace();//移动
    }
    private void MakeStartQuquEvent()
    {
        // Places story 1 on a border place of the main part, two places deep.
        DateFile.instance.SetStory(true, DateFile.instance.mianPartId, MakeCouCountEvent(DateFile.instance.mianPartId, 2), 1);
    }
    /// <summary>
    /// Picks a random empty place near the edge of a part. The part's square map has side length
    /// from partWorldMapDate field 98, and place ids run row by row from 0 to side*side - 1.
    /// </summary>
    private int MakeCouCountEvent(int partId, int sSize)
    {
        int mapWideRange = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
        int mapSum = mapWideRange*mapWideRange;
        List<int> noShow = new List<int>();
        List<int> show = new List<int>();
        for (int i = 0; i < mapSum; i++)
        {
            // A place is in the band if it is in the first sSize rows, near the last rows, or in
            // the first or last sSize columns. Example: side 9 and sSize 2 take ids 0 to 17 and
            // columns 0, 1, 7 and 8.
            if (i < mapWideRange * sSize || i > mapSum - mapWideRange * sSize || i % mapWideRange < sSize || i % mapWideRange >= mapWideRange - sSize)
                if (i != (mapSum - 1) / 2 && i != DateFile.instance.mianPlaceId && !DateFile.instance.HaveStory(partId, i) && DateFile.instance.HaveActor(partId, i, false, false).Count <= 0)
                {
                    show.Add(i);
                    if (int.Parse(DateFile.instance.GetNewMapDate(partId, i, 89)) != 6)//不是座驾
                    {
                        noShow.Add(i);
                    }
                }
        }
        // Places whose map field 89 is not 6 are preferred. The other candidates are used only
        // when no preferred place exists.
        return (noShow.Count == 0) ? show[UnityEngine.Random.Range(0, show.Count)] : noShow[UnityEngine.Random.Range(0, noShow.Count)];
    }

    /// <summary>
    /// Opens the battle window for battleId. When enemyTeamDate field 99 is 1, the enemy is the
    /// actor in slot 1, taken as an absolute value, plus a team list. Otherwise both lists are
    /// passed as null.
    /// </summary>
    private void MakeEventBattel(int battleId, int battleTyp) {//使用随机器使用
        List<int> enemyActor = null;
        List<int> teamEnemy = null;
        if (int.Parse(DateFile.instance.enemyTeamDate[battleId][99]) == 1)
        {
            enemyActor = new List<int>();
            teamEnemy = new List<int>();
            int actorId1 = Mathf.Abs(mianEventDate[1]);
            enemyActor.Add(actorId1);
            bool hasPrefab = int.Parse(DateFile.instance.GetActorDate(actorId1, 6, false)) != 0;
            // A team is built when actor field 48 is not 1 or the actor has a prefab. Otherwise
            // the actor fights alone with an empty team list.
            if (int.Parse(DateFile.instance.GetActorDate(actorId1, 48, false)) != 1 || hasPrefab)//不是无帮派或者带有挑战预制
            {
                int gangValue = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId1, 20, false)));
                int gangValueId = DateFile.instance.GetGangValueId(int.Parse(DateFile.instance.GetActorDate(actorId1, 19, false)), gangValue);
                int randId = int.Parse(DateFile.instance.GetActorDate(actorId1, 8, false));
                string[] array = null;
                // A rand id from actor field 8 that is found in enemyRandDate takes priority.
                // Otherwise a prefab actor uses preset group 60 + gang level and others use the
                // gang's value id, each reading field 301.
                if (DateFile.instance.enemyRandDate.ContainsKey(randId))
                {
                    array = DateFile.instance.enemyRandDate[randId][1].Split(new char[] { '|' });
                }
                else
                {
                    if (hasPrefab)
                    {
                        array = DateFile.instance.presetGangGroupDateValue[60 + gangValue][301].Split(new char[] { '|' });
                    }
                    else
                    {
                        array = DateFile.instance.presetGangGroupDateValue[gangValueId][301].Split(new char[] { '|' });
                    }
                }
                for (int j = 0; j < array.Length; j++)
                {
                    int num3 = int.Parse(array[j]);
                    // Zero entries in the '|' list are skipped, so they add no team member.
                    if (num3 != 0) { teamEnemy.Add(num3); }
                }
            }
        }
        // Map field 201 of the main actor's place is passed as the third battle argument.
        int getMypreBets = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 201));
            StartBattle.instance.ShowStartBattleWindow(battleId, battleTyp, getMypreBets, enemyActor, teamEnemy, null);
    }
    private void MakeNewEnemy(int actorId, int enemyId)
    {
        // An actor already listed under 401 for enemyId is moved up to 402 with message 39.
        // Otherwise 401 is added with message 38. The new int[1] passes a single 0.
        if (DateFile.instance.GetActorSocial(actorId, 401, false, false).Contains(enemyId)){//原仇敌
            DateFile.instance.AddSocial(actorId, enemyId, 402);
            PeopleLifeAI.instance.AISetMassage(39, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], enemyId);
        }
        else//新仇敌社交
        {
            DateFile.instance.AddSocial(actorId, enemyId, 401);
            PeopleLifeAI.instance.AISetMassage(38, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], enemyId);
        }
    }
    private void EndEventChangeMassageWindow(int eventId)
    {
        // Writes the next event id into slot 2 and gives it a fresh empty choice list, so no
        // earlier choice carries into the new event. The rebuilt arrays elsewhere copy slot 2 so
        // the current id survives until this is called.
        this.mianEventDate[2] = eventId;
        this.eventValue = new List<int>();
    }
    /// <summary>
    /// Chooses which talk page to return to, in this order: actor field 11 at 3 or below gives
    /// 12000, main actor field 305 at 0 or below costs 100 favour and gives 9296, a 401 link gives
    /// 9288, and a 402 link gives 9289.
    /// </summary>
    private void BackToTalkMianPage()
    {
        int actId = mianEventDate[1];
        int mianActorId = DateFile.instance.MianActorID();
        // The computed id packs field 14 minus one, goodness and favour into digits. Example:
        // field 14 = 3, goodness 1 and favour 4 give 10000 + 2000 + 100 + 4 = 12104.
        int actorAge = int.Parse(DateFile.instance.GetActorDate(actId, 14, false))-1;
        int actorGoodness = DateFile.instance.GetActorGoodness(actId);
        int favor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actId, true);
        if (int.Parse(DateFile.instance.GetActorDate(actId, 11, false)) <= 3)//死亡
        {
            EndEventChangeMassageWindow(12000);
        }
        else
        {
            if (int.Parse(DateFile.instance.GetActorDate(mianActorId, 305, true)) <= 0) { DateFile.instance.ChangeFavor(actId, -100); EndEventChangeMassageWindow(9296); }
            else if (DateFile.instance.HaveLifeDate(actId, 401) && DateFile.instance.GetActorSocial(actId, 401, false, false).Contains(mianActorId)) { EndEventChangeMassageWindow(9288); }//原仇敌
            else if (DateFile.instance.HaveLifeDate(actId, 402) && DateFile.instance.GetActorSocial(actId, 402, false, false).Contains(mianActorId)) { EndEventChangeMassageWindow(9289); }//宿敌
            else { EndEventChangeMassageWindow(10000 + actorAge * 1000 + actorGoodness * 100 + favor); }
        }
    }
    /// <summary>
    /// Spreads a relation to everyone linked to actorId1 by social types 301 to 306 and 308 to 311.
    /// Types 307 and 312 are not read.
    /// </summary>
    public bool SetBadSocial(int actorId1, int actorId2, int typ) {
        bool sentimentTransfer = false;
        List<int> socials = new List<int>();
        int[] socialTyps = new int[] { 301, 302, 303, 304, 305, 306, 308, 309, 310, 311 };
        for (int i = 0; i < socialTyps.Length; i++)
        {
            List<int> socialValue = new List<int>(DateFile.instance.GetActorSocial(actorId1, socialTyps[i], false, false));
            for (int j = 0; j < socialValue.Count; j++)
            {
                int getSocial = socialValue[j];
                // Both actors themselves are skipped, and the Contains check adds each linked
                // actor once even if they appear under several types.
                if (getSocial != actorId1 && getSocial != actorId2)
                {
                    if (!socials.Contains(getSocial)) { socials.Add(getSocial); }
                }
            }
        }
        if (socials.Count > 0)//出现其他的社会关系
        {
            sentimentTransfer = true;
            for (int i = 0; i < socials.Count; i++)
            {
                int socialActor = socials[i];
                // Each collected actor gains relation typ toward actorId2, and message 125 names
                // both actors. The return value is true only if at least one actor was changed.
                DateFile.instance.AddSocial(socialActor, actorId2, typ);
                PeopleLifeAI.instance.AISetMassage(125, socialActor, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[] { actorId1, actorId2 });
            }
        }
        return sentimentTransfer;
    }
}
