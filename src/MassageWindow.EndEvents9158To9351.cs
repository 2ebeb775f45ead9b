/*
 * Applies the outcome of a set of dialogue events in the message window once the player has picked
 * an option. Each EndEvent method reads its actor and argument from mianEventDate and the picked
 * option from eventValue[1]. It then changes game state held mostly by the DateFile singleton:
 * favor, mood, skills, books, social links, resources, map places, new actors and shops. Many
 * methods finish by calling EndEventChangeMassageWindow with another event id, so the window moves
 * on to a follow-up event picked by a random roll or a state check. EndEvent9013_8 rebuilds
 * mianEventDate before chaining so that EndEvent9331_1 can read the actor and skill it chose.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public partial class MassageWindow : MonoBehaviour
{
    /// <summary>
    /// Handles the gongfa-teaching event: mianEventDate[1] is the teaching actor and
    /// mianEventDate[4] is the gongfa id. Option 2 can fail on a roll, and a failure returns before
    /// anything is learned. Option 1 also gives the main actor a book of the gongfa. Any option
    /// other than 1 that passes the roll chains to 9162.
    /// </summary>
    private void EndEvent9158_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        int gongFaId = this.mianEventDate[4];
        // Field 2 of the gongfa row is the level that scales both the failure chance and the favor
        // cost below.
        int gongFaLevel = int.Parse(DateFile.instance.gongFaDate[gongFaId][2]);
        // Range(0, 100) returns 0 to 99, so a level 5 gongfa fails 55 times in 100 and a level 9
        // gongfa passes only on a roll of 99. A failure costs 3000 favor and chains to 9163
        // without calling ChangeActorGongFa.
        if (this.eventValue[1] == 2 && UnityEngine.Random.Range(0, 100) < gongFaLevel * 11)
        {
            DateFile.instance.ChangeFavor(actorId, -3000, true, true);
            this.EndEventChangeMassageWindow(9163);
            return;
        }
        // This runs for every option that gets past the roll, so option 1 records the gongfa
        // before it also hands over a book.
        DateFile.instance.ChangeActorGongFa(mainActorId, gongFaId, 0, 0, 0, true);
        if (this.eventValue[1] == 1)
        {
            int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
            int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, gongFaId);
            // typ is a base offset that is added to gongFaId to form the item id of the book. A
            // GetGongFaFTyp result of 1 always gives 700000, 0 gives 700000 on 25 rolls in 100,
            // and any other value gives it on 50 in 100. Every other roll gives 500000.
            int typ;
            if (gongFaFTyp != 1)
            {
                if (gongFaFTyp != 0)
                {
                    typ = ((UnityEngine.Random.Range(0, 100) < 50) ? 700000 : 500000);
                }
                else
                {
                    typ = ((UnityEngine.Random.Range(0, 100) < 25) ? 700000 : 500000);
                }
            }
            else
            {
                typ = 700000;
            }
            // The result of GetItem is used as the id of the new book. For gongfa 123 with typ
            // 500000 the requested id is 500123.
            int item = DateFile.instance.GetItem(mainActorId, typ + gongFaId, 1, true, 0, 0);
            int page = int.Parse(DateFile.instance.GetItemDate(item, 8, true));
            // Maps field 8 of the book to the last argument of SetBookPage: 1 and 2 give 6, 3 and
            // 4 give 5, 5 and 6 give 4, 7 and 8 give 3, and 9 gives 2. Any value outside 1 to 9
            // leaves the book as GetItem made it.
            switch (page)
            {
                case 1:
                    {
                        DateFile.instance.SetBookPage(item, 100, 6);
                        break;
                    }
                case 2:
                    {
                        DateFile.instance.SetBookPage(item, 100, 6);
                        break;
                    }
                case 3:
                    {
                        DateFile.instance.SetBookPage(item, 100, 5);
                        break;
                    }
                case 4:
                    {
                        DateFile.instance.SetBookPage(item, 100, 5);
                        break;
                    }
                case 5:
                    {
                        DateFile.instance.SetBookPage(item, 100, 4);
                        break;
                    }
                case 6:
                    {
                        DateFile.instance.SetBookPage(item, 100, 4);
                        break;
                    }
                case 7:
                    {
                        DateFile.instance.SetBookPage(item, 100, 3);
                        break;
                    }
                case 8:
                    {
                        DateFile.instance.SetBookPage(item, 100, 3);
                        break;
                    }
                case 9:
                    {
                        DateFile.instance.SetBookPage(item, 100, 2);
                        break;
                    }
            }
            // The gang comes from field 19 of the teaching actor. A gang field 2 of 1 chains to
            // 9164 with no favor loss. Otherwise favor drops by level times 3000, so a level 4
            // gongfa costs 12000, and the window chains to 9273.
            if (int.Parse(DateFile.instance.GetGangDate(gangId, 2)) == 1)
            {
                this.EndEventChangeMassageWindow(9164);
                return;
            }
            DateFile.instance.ChangeFavor(actorId, -(gongFaLevel * 3000), true, true);
            this.EndEventChangeMassageWindow(9273);
            return;
        }
        else
        {
            this.EndEventChangeMassageWindow(9162);
        }
    }
    /// <summary>
    /// Sends the event actor to a random place among those that GetWorldMapNeighbor returns for the
    /// current part and place. The result must hold at least one place, because list[Range(0, 0)]
    /// reads index 0.
    /// </summary>
    private void EndEvent9268_1()
    {
        int actorId = this.mianEventDate[1];
        List<int> list = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 2));
        DateFile.instance.MoveToPlace(DateFile.instance.mianPartId, list[UnityEngine.Random.Range(0, list.Count)], actorId, false);
        // Refreshes the chosen place so the actor who left is no longer listed there.
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }
    /// <summary>
    /// Handles the gift event. The item in mianEventDate[4] moves to the actor only if the main
    /// actor still holds it. The mood change happens either way.
    /// </summary>
    private void EndEvent9169_1()
    {
        int actorId = this.mianEventDate[1];
        int id = DateFile.instance.MianActorID();
        int itemId = this.mianEventDate[4];
        if (ActorMenu.instance.GetActorItems(id, 0, true).ContainsKey(itemId))
        {
            DateFile.instance.ChangeTwoActorItem(id, actorId, itemId, 1, -1);
        }
        // Field 103 of the item, doubled, is added to the actor's mood and taken from the main
        // actor's mood. A value of 15 gives +30 and -30.
        int moodValue = int.Parse(DateFile.instance.GetItemDate(itemId, 103, true));
        DateFile.instance.SetActorMood(actorId, moodValue * 2, 100, false);
        DateFile.instance.SetActorMood(id, -moodValue * 2, 100, false);
        this.ActorMoveRun();
    }
    private void EndEvent9167_1()
    {
        this.ActorMoveRun();
    }
    /// <summary>
    /// Resolves a confrontation with the actor in mianEventDate[1]. Option 1 removes the actor, and
    /// its follow-up depends on whether anyone else is at the main place. Option 2 lets the actor
    /// flee through ActorLongRun. Any other option changes nothing, but the window refresh at the
    /// end still runs.
    /// </summary>
    private void EndEvent9178_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        switch (this.eventValue[1])
        {
            case 1:
                // Field 12 is set to "0" and message 95 is posted before RemoveActor, so the
                // message still names an actor who is present.
                DateFile.instance.actorsDate[actorId][12] = "0";
                PeopleLifeAI.instance.AISetMassage(95, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, null, -1, true);
                DateFile.instance.RemoveActor(new List<int>
                {
                    actorId
                }, true, false, true);
                // A non-empty HaveActor result means there were witnesses. A fame entry is added
                // only when the removed actor's field 6 is 0. If SetBadSocial returns true with
                // type 402 the window chains to 9186, otherwise to 9184. With no witnesses it
                // chains to 9185 and no fame or social change is made.
                if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, false).Count > 0)
                {
                    if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 0)
                    {
                        DateFile.instance.SetActorFameList(mainActorId, 108, 1, actorId);
                    }
                    if (this.SetBadSocial(actorId, mainActorId, 402))
                    {
                        this.EndEventChangeMassageWindow(9186);
                    }
                    else
                    {
                        this.EndEventChangeMassageWindow(9184);
                    }
                }
                else
                {
                    this.EndEventChangeMassageWindow(9185);
                }
                break;
            case 2:
                // Only an actor whose field 6 is 0 adds fame entry 106 here. The actor then runs
                // through ActorLongRun with 8.
                if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 0)
                {
                    DateFile.instance.SetActorFameList(mainActorId, 106, 1, actorId);
                }
                this.ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId, 8);
                break;
        }
        // Runs after every option so the manpower display and the place's actor list match the
        // changed state.
        UIDate.instance.UpdateManpower();
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }
    /// <summary>
    /// Follows the same witness pattern as EndEvent9178_1, but option 1 keeps the actor. It sets
    /// fields 48 and 27 to "1", lowers the actor's mood by 50 and adds the actor to the family.
    /// Unlike EndEvent9178_1, fame entries 107 and 106 are added without checking field 6.
    /// </summary>
    private void EndEvent9181_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        switch (this.eventValue[1])
        {
            case 1:
                DateFile.instance.actorsDate[actorId][48] = "1";
                DateFile.instance.actorsDate[actorId][27] = "1";
                DateFile.instance.SetActorMood(actorId, -50, 100, false);
                DateFile.instance.AddActorToFamily(actorId, false);
                if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, false).Count > 0)
                {
                    DateFile.instance.SetActorFameList(mainActorId, 107, 1, actorId);
                    if (this.SetBadSocial(actorId, mainActorId, 402))
                    {
                        this.EndEventChangeMassageWindow(9189);
                    }
                    else
                    {
                        this.EndEventChangeMassageWindow(9187);
                    }
                }
                else
                {
                    this.EndEventChangeMassageWindow(9188);
                }
                break;
            case 2:
                DateFile.instance.SetActorFameList(mainActorId, 106, 1, actorId);
                this.ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId, 8);
                break;
        }
        UIDate.instance.UpdateManpower();
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }
    private void EndEvent9182_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        // fameValue is 10 minus the absolute value of field 20. A field of -3 gives 7, 10 gives 0,
        // and 14 gives -4, so the value can be negative. Both options pass it as the fame amount
        // with 0 as the last argument in place of an actor id.
        int fameValue = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)));
        switch (this.eventValue[1])
        {
            case 1:
                DateFile.instance.actorsDate[actorId][12] = "0";
                PeopleLifeAI.instance.AISetMassage(95, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, null, -1, true);
                DateFile.instance.RemoveActor(new List<int>
                {
                    actorId
                }, true, false, true);
                // The witnesses check follows the same three-way chain as EndEvent9178_1, here to
                // 9295, 9293 or 9294.
                if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, false).Count > 0)
                {
                    DateFile.instance.SetActorFameList(mainActorId, 113, fameValue, 0);
                    if (this.SetBadSocial(actorId, mainActorId, 402))
                    {
                        this.EndEventChangeMassageWindow(9295);
                    }
                    else
                    {
                        this.EndEventChangeMassageWindow(9293);
                    }
                }
                else
                {
                    this.EndEventChangeMassageWindow(9294);
                }
                break;
            case 2:
                DateFile.instance.SetActorFameList(mainActorId, 112, fameValue, 0);
                this.ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId, 8);
                break;
        }
        UIDate.instance.UpdateManpower();
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }
    /// <summary>
    /// Branches on the actor's goodness value. Values 0 and 3 are checks that open the actor's part
    /// value on success. Values 1, 2 and 4 hand over to a skill battle or an event battle and chain
    /// nothing here. Any other value does nothing.
    /// </summary>
    private void EndEvent9260_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        int actorGoodness = DateFile.instance.GetActorGoodness(actorId);
        switch (actorGoodness)
        {
            case 0:
                {
                    // mianEventDate[4] is the price. It is checked against field 406 of the main
                    // actor and paid as resource 5. When the check fails, nothing is paid and the
                    // window chains to 9266.
                    int cost = this.mianEventDate[4];
                    if (int.Parse(DateFile.instance.GetActorDate(mainActorId, 406, false)) >= cost)
                    {
                        UIDate.instance.ChangeResource(mainActorId, 5, -cost, true);
                        // Opens the part value for the gang in the actor's field 19, adds score 8
                        // with 100, and refreshes the icon so the window shows the opened value.
                        DateFile.instance.OpenActorPartValue(actorId, int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)));
                        DateFile.instance.AddActorScore(8, 100);
                        this.UpdateActorPartValueIcon(actorId);
                        this.EndEventChangeMassageWindow(9265);
                        return;
                    }
                    this.EndEventChangeMassageWindow(9266);
                    return;
                }
            case 1:
                // Passes mianEventDate[4] to the skill battle as its last argument along with the
                // actor as the only opponent.
                SkillBattleSystem.instance.ShowSkillBattleWindow(111, new List<int>
                {
                    this.mianEventDate[1]
                }, null, this.mianEventDate[4]);
                return;
            case 2:
                this.MakeEventBattel(110, 2);
                return;
            case 3:
                {
                    // For this goodness value mianEventDate[4] is a favor threshold rather than a
                    // price, and nothing is spent on success.
                    int actorFavor = DateFile.instance.GetActorFavor(false, mainActorId, actorId, true, false);
                    if (actorFavor >= this.mianEventDate[4])
                    {
                        DateFile.instance.OpenActorPartValue(actorId, int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)));
                        DateFile.instance.AddActorScore(8, 100);
                        this.UpdateActorPartValueIcon(actorId);
                        this.EndEventChangeMassageWindow(9271);
                        return;
                    }
                    this.EndEventChangeMassageWindow(9272);
                    return;
                }
            case 4:
                this.MakeEventBattel(109, 1);
                return;
            default:
                return;
        }
    }
    /// <summary>
    /// Runs the same three steps as the success branches of EndEvent9260_1, with no price or favor
    /// check.
    /// </summary>
    private void EndEvent9269_1()
    {
        int actorId = this.mianEventDate[1];
        DateFile.instance.OpenActorPartValue(actorId, int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)));
        DateFile.instance.AddActorScore(8, 100);
        this.UpdateActorPartValueIcon(actorId);
    }
    /// <summary>
    /// Removes social links of types 402 and 401 between the actor and the main actor. Each
    /// direction is checked on its own, and message 49 is posted only by a side that actually held
    /// a link, naming the other side. It also clears any life entry 701 on either side that points
    /// at the other, through SetMoveToActor with -1.
    /// </summary>
    private void EndEvent9290_1()
    {
        int actorId = this.mianEventDate[1];
        int mainActorId = DateFile.instance.MianActorID();
        if (DateFile.instance.GetActorSocial(actorId, 402, false, false).Contains(mainActorId) || DateFile.instance.GetActorSocial(actorId, 401, false, false).Contains(mainActorId))
        {
            DateFile.instance.RemoveActorSocial(actorId, mainActorId, 402);
            DateFile.instance.RemoveActorSocial(actorId, mainActorId, 401);
            PeopleLifeAI.instance.AISetMassage(49, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], mainActorId, true);
        }
        if (DateFile.instance.GetActorSocial(mainActorId, 402, false, false).Contains(actorId) || DateFile.instance.GetActorSocial(mainActorId, 401, false, false).Contains(actorId))
        {
            DateFile.instance.RemoveActorSocial(mainActorId, actorId, 402);
            DateFile.instance.RemoveActorSocial(mainActorId, actorId, 401);
            PeopleLifeAI.instance.AISetMassage(49, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], actorId, true);
        }
        if (DateFile.instance.GetLifeDate(actorId, 701, 0) == mainActorId)
        {
            DateFile.instance.SetMoveToActor(actorId, -1, 701, 0);
        }
        if (DateFile.instance.GetLifeDate(mainActorId, 701, 0) == actorId)
        {
            DateFile.instance.SetMoveToActor(mainActorId, -1, 701, 0);
        }
        // The place refresh runs only while UIMove reports movePlaceActorIn.
        if (UIMove.instance.movePlaceActorIn)
        {
            WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
        }
    }
    /// <summary>
    /// Applies one of several rewards picked by option. Options 2, 3, 4, 7 and 9 break out of the
    /// switch and, like any unlisted option, change nothing.
    /// </summary>
    private void EndEvent9010_1()
    {
        int id = DateFile.instance.MianActorID();
        switch (this.eventValue[1])
        {
            case 1:
                {
                    // Gang 16's fields 3 and 4 give the two keys into homeBuildingsDate. The
                    // building keys are copied into a list first so the loop walks a snapshot.
                    int gangValueId = int.Parse(DateFile.instance.GetGangDate(16, 3));
                    int gangPlaceId = int.Parse(DateFile.instance.GetGangDate(16, 4));
                    List<int> list = new List<int>(DateFile.instance.homeBuildingsDate[gangValueId][gangPlaceId].Keys);
                    for (int i = 0; i < list.Count; i++)
                    {
                        int key = list[i];
                        int[] array = DateFile.instance.homeBuildingsDate[gangValueId][gangPlaceId][key];
                        int placeId = array[0];
                        if (int.Parse(DateFile.instance.basehomePlaceDate[placeId][45]) != 0)
                        {
                            // Buildings whose base place field 45 is non-zero get index 1 raised
                            // by 1 to 3, because Range(1, 4) excludes 4. The result is capped at
                            // base field 1. A value of 4 with a roll of 3 and a cap of 6 becomes
                            // 6.
                            DateFile.instance.SetHomeBuildingValue(gangValueId, gangPlaceId, key, 1, Mathf.Min(array[1] + UnityEngine.Random.Range(1, 4), int.Parse(DateFile.instance.basehomePlaceDate[placeId][1])));
                        }
                    }
                    return;
                }
            case 2:
            case 3:
            case 4:
            case 7:
            case 9:
                break;
            case 5:
                // Range(750, 1501) gives 750 to 1500 of resource 6. Option 8 below works the same
                // way, giving 7500 to 15000 of resource 5.
                UIDate.instance.ChangeResource(id, 6, UnityEngine.Random.Range(750, 1501), true);
                return;
            case 6:
                // Lowers the goodness of the actor in mianEventDate[4] by 250 from field 16,
                // floored at 0, so 180 becomes 0. Option 13 raises it by 250 and caps it at 1000.
                DateFile.instance.SetActorGoodness(this.mianEventDate[4], Mathf.Max(int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[4], 16, false)) - 250, 0));
                return;
            case 8:
                UIDate.instance.ChangeResource(id, 5, UnityEngine.Random.Range(7500, 15001), true);
                return;
            case 10:
                DateFile.instance.killActorName = this.inputText;
                return;
            case 11:
                {
                    // gangId is 1 to 15. The base actor comes from field 87 of a separately rolled
                    // place row (1 to 15) plus 0 or 1, so the two rolls are independent.
                    int gangId = UnityEngine.Random.Range(0, 15) + 1;
                    int baseActorId = int.Parse(DateFile.instance.placeWorldDate[UnityEngine.Random.Range(1, 16)][87]) + UnityEngine.Random.Range(0, 2);
                    // The rolled actor level is lowered by 3 and clamped to 1 through 9 before
                    // picking the gang value row. That row supplies the '|' separated lists in
                    // fields 741, 721 and 731 that go to MakeNewActor.
                    int gangValueId2 = DateFile.instance.GetGangValueId(gangId, Mathf.Clamp(DateFile.instance.MakeRandActorLevel() - 3, 1, 9));
                    string[] mPs = DateFile.instance.presetGangGroupDateValue[gangValueId2][741].Split(new char[]
                    {
                        '|'
                    });
                    string[] mPsArr = DateFile.instance.presetGangGroupDateValue[gangValueId2][721].Split(new char[]
                    {
                        '|'
                    });
                    string[] fPsArr = DateFile.instance.presetGangGroupDateValue[gangValueId2][731].Split(new char[]
                    {
                        '|'
                    });
                    int newActorId = DateFile.instance.MakeNewActor(baseActorId, true, 0, UnityEngine.Random.Range(12, 25), -1, mPs, mPsArr, fPsArr, null, 20);
                    // The new actor gets feature 4005, its field 9 set to the rolled gang, and
                    // 10000 favor, and is then passed to GetActor.
                    DateFile.instance.AddActorFeature(newActorId, 4005);
                    DateFile.instance.actorsDate[newActorId][9] = gangId.ToString();
                    DateFile.instance.ChangeFavor(newActorId, 10000, true, true);
                    DateFile.instance.GetActor(new List<int>
                    {
                        newActorId
                    }, 0);
                    return;
                }
            case 13:
                DateFile.instance.SetActorGoodness(this.mianEventDate[4], Mathf.Min(int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[4], 16, false)) + 250, 1000));
                return;
            default:
                return;
        }
    }
    /// <summary>
    /// Shifts one feature of the actor in mianEventDate[4], rather than mianEventDate[1]. Option 0
    /// replaces a chosen feature with the id one lower and option 1 with the id one higher. An
    /// empty candidate list leaves the actor as it is.
    /// </summary>
    private void EndEvent9348_1()
    {
        int actor = this.mianEventDate[4];
        List<int> list = new List<int>(DateFile.instance.GetActorFeature(actor));
        switch (this.eventValue[1])
        {
            case 0:
                List<int> list2 = new List<int>();
                for (int i = 0; i < list.Count; i++)
                {
                    int featureId = list[i];
                    // Candidates have field 8 equal to 4 and an absolute field 4 above 1. Each one
                    // is added as many times as its field 6 weight, so weights 3 and 1 are picked
                    // 75 and 25 times in 100. A weight of 0 or less keeps a feature out.
                    if (int.Parse(DateFile.instance.actorFeaturesDate[featureId][8]) == 4 && Mathf.Abs(int.Parse(DateFile.instance.actorFeaturesDate[featureId][4])) > 1)
                    {
                        int weight = int.Parse(DateFile.instance.actorFeaturesDate[featureId][6]);
                        for (int j = 0; j < weight; j++)
                        {
                            list2.Add(featureId);
                        }
                    }
                }
                if (list2.Count > 0)
                {
                    int chosenFeature = list2[UnityEngine.Random.Range(0, list2.Count)];
                    DateFile.instance.ChangeActorFeature(actor, chosenFeature, chosenFeature - 1);
                    return;
                }
                return;
            case 1:
                List<int> list3 = new List<int>();
                for (int k = 0; k < list.Count; k++)
                {
                    int featureId2 = list[k];
                    // Candidates for option 1 have field 8 equal to 3 and field 4 below 3, and
                    // they use the same weighting.
                    if (int.Parse(DateFile.instance.actorFeaturesDate[featureId2][8]) == 3 && int.Parse(DateFile.instance.actorFeaturesDate[featureId2][4]) < 3)
                    {
                        int weight2 = int.Parse(DateFile.instance.actorFeaturesDate[featureId2][6]);
                        for (int l = 0; l < weight2; l++)
                        {
                            list3.Add(featureId2);
                        }
                    }
                }
                if (list3.Count > 0)
                {
                    int chosenFeature2 = list3[UnityEngine.Random.Range(0, list3.Count)];
                    DateFile.instance.ChangeActorFeature(actor, chosenFeature2, chosenFeature2 + 1);
                    return;
                }
                return;
            default:
                return;
        }
    }
    /// <summary>
    /// Makes one of four items picked by option with the same remaining arguments. It sets field
    /// 901 of the item to "1" before handing it to the main actor, so the flag is in place when
    /// GetItem runs.
    /// </summary>
    private void EndEvent9351_1()
    {
        int itemId = 0;
        switch (this.eventValue[1])
        {
            case 0:
                itemId = DateFile.instance.MakeNewItem(10107, 0, 0, 50, 20);
                break;
            case 1:
                itemId = DateFile.instance.MakeNewItem(10007, 0, 0, 50, 20);
                break;
            case 2:
                itemId = DateFile.instance.MakeNewItem(10307, 0, 0, 50, 20);
                break;
            case 3:
                itemId = DateFile.instance.MakeNewItem(10207, 0, 0, 50, 20);
                break;
        }
        DateFile.instance.itemsDate[itemId][901] = "1";
        DateFile.instance.GetItem(DateFile.instance.MianActorID(), itemId, 1, false, 0, 0);
    }
    /// <summary>
    /// Handles the gang visit event. The gang comes from the actor's field 19, and that gang's
    /// fields 11 and 3 give the base id and the part used by options 1 and 2.
    /// </summary>
    private void EndEvent9013_1()
    {
        int actorId = this.mianEventDate[1];
        int actorGoodness = DateFile.instance.GetActorGoodness(actorId);
        int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
        int gangBaseId = int.Parse(DateFile.instance.GetGangDate(gangId, 11));
        int partId = int.Parse(DateFile.instance.GetGangDate(gangId, 3));
        switch (this.eventValue[1])
        {
            case 1:
                {
                    // The part is treated as a square of side field 98, so a side of 10 gives
                    // places 0 to 99. resourceAdd is (14 - worldResource*4)*3, which gives 42, 30,
                    // 18 and 6 for worldResource 0 to 3.
                    int mapSize = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
                    int placeCount = mapSize * mapSize;
                    int resourceAdd = (14 - DateFile.instance.worldResource * 4) * 3;
                    for (int i = 0; i < placeCount; i++)
                    {
                        int placeId = i;
                        int placeAdd = resourceAdd;
                        // Places with no entry in placeResource are skipped entirely.
                        if (DateFile.instance.placeResource.ContainsKey(partId) && DateFile.instance.placeResource[partId].ContainsKey(placeId))
                        {
                            if (DateFile.instance.badPlaceIds.ContainsKey(partId) && DateFile.instance.badPlaceIds[partId].Contains(placeId))
                            {
                                // For a place on the bad list, the current five resources are
                                // taken as a percent of the sum of new-map fields 1 to 5, with
                                // that sum kept at 1 or more. The percent uses the values from
                                // before this call adds anything. With a maximum of 200 and a
                                // current total of 90 the percent is 45, so the place gets half:
                                // 21 when resourceAdd is 42.
                                int maxResource = Mathf.Max(1, int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 1)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 2)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 3)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 4)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 5)));
                                int[] placeResource = DateFile.instance.GetPlaceResource(partId, placeId);
                                int resourcePercent = (placeResource[0] + placeResource[1] + placeResource[2] + placeResource[3] + placeResource[4]) * 100 / maxResource;
                                if (resourcePercent >= 50)
                                {
                                    // At 50 percent or more the place leaves the bad list. Its map
                                    // tile is re-initialized only when the part is the one now
                                    // shown, and it then gets the full amount.
                                    DateFile.instance.badPlaceIds[partId].Remove(placeId);
                                    if (partId == DateFile.instance.mianPartId)
                                    {
                                        WorldMapSystem.instance.worldMapPlaces[placeId].Initialize(placeId);
                                    }
                                }
                                else
                                {
                                    // A depleted place below 50 percent gets half the base gain.
                                    // Later places start again from the full amount.
                                    placeAdd = resourceAdd * 50 / 100;
                                }
                            }
                            // Adds placeAdd to each of the resource indexes 0 through 7 of the
                            // place.
                            for (int j = 0; j < 8; j++)
                            {
                                UIDate.instance.ChangePlaceResource(false, placeAdd, partId, placeId, j, true);
                            }
                        }
                    }
                    return;
                }
            case 2:
                // Sets the gang value to 150 plus the actor's fame, so fame 30 gives 180.
                DateFile.instance.SetGangValue(gangBaseId, partId, 150 + DateFile.instance.GetActorFame(actorId));
                this.EndEventChangeMassageWindow(9336);
                return;
            case 3:
            case 4:
                break;
            case 5:
                {
                    // The shop level defaults to 250 for goodness 0 or any unlisted value, and
                    // goodness 1 to 4 gives 200, 225, 275 or 300. The third argument is actor
                    // value 506 times 10.
                    int shopLevel = 250;
                    switch (actorGoodness)
                    {
                        case 1:
                            shopLevel = 200;
                            break;
                        case 2:
                            shopLevel = 225;
                            break;
                        case 3:
                            shopLevel = 275;
                            break;
                        case 4:
                            shopLevel = 300;
                            break;
                    }
                    ShopSystem.instance.SetShopItems(0, shopLevel, DateFile.instance.GetActorValue(actorId, 506, false) * 10, 0, actorId);
                    return;
                }
            case 9:
                // Gives 100 of resource 5 to the event actor, not the main actor, raises favor by
                // 300 and chains by goodness: goodness 2 goes to 9326.
                UIDate.instance.ChangeResource(actorId, 5, 100, true);
                DateFile.instance.ChangeFavor(actorId, 300, true, true);
                this.EndEventChangeMassageWindow(9324 + actorGoodness);
                break;
        }
    }
    /// <summary>
    /// Picks the skill that the actor in mianEventDate[1] will teach in the area given by the
    /// option. favorLevel is favor divided by 6000, so 20000 gives 3. The number of entries tried
    /// is the smaller of that and the actor's skill value.
    /// </summary>
    private void EndEvent9013_8()
    {
        int skillTyp = this.eventValue[1];
        int actorId = this.mianEventDate[1];
        int newSkillId = 0;
        int favorLevel = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorId, false, false) / 6000;
        int skillValue = this.GetSkillValue(actorId, 501 + skillTyp);
        int count = Mathf.Min(skillValue, favorLevel);
        // Walks baseSkillDate[skillTyp] entries 1 through count in order. A skill the player knows
        // at 50 or more is skipped. The first known skill below 50 chains to 9330 at once, and the
        // first unknown skill ends the walk for 9331. An earlier entry therefore wins over a later
        // one.
        for (int i = 0; i < count; i++)
        {
            int skillId = int.Parse(DateFile.instance.baseSkillDate[skillTyp][i + 1]);
            if (DateFile.instance.actorSkills.ContainsKey(skillId))
            {
                if (DateFile.instance.GetSkillLevel(skillId) >= 50)
                {
                    continue;
                }
                // mianEventDate is rebuilt with the actor at indexes 1 and 3, index 2 kept, and
                // the skill at index 4, which is where EndEvent9331_1 reads it.
                this.mianEventDate = new int[]
                {
                    0,
                    actorId,
                    this.mianEventDate[2],
                    actorId,
                    skillId
                };
                this.EndEventChangeMassageWindow(9330);
                return;
            }
            else
            {
                newSkillId = skillId;
                break;
            }
        }
        if (newSkillId != 0)
        {
            this.mianEventDate = new int[]
            {
                0,
                actorId,
                this.mianEventDate[2],
                actorId,
                newSkillId
            };
            this.EndEventChangeMassageWindow(9331);
            return;
        }
        // Reached when count is 0 or less or every tried skill is known at 50 or more.
        this.EndEventChangeMassageWindow(9159);
    }
    /// <summary>
    /// Teaches the skill chosen in EndEvent9013_8 and gives the book with id 400000 plus skillId.
    /// It maps book field 8 to the SetBookPage argument the same way as EndEvent9158_1, then takes
    /// favor equal to skill field 2 times 3000, so level 3 costs 9000.
    /// </summary>
    private void EndEvent9331_1()
    {
        int actorId = this.mianEventDate[1];
        int skillId = this.mianEventDate[4];
        int skillLevel = int.Parse(DateFile.instance.skillDate[skillId][2]);
        DateFile.instance.ChangeMianSkill(skillId, 0, 0, true);
        int itemId = DateFile.instance.GetItem(DateFile.instance.MianActorID(), 400000 + skillId, 1, true, 0, 0);
        int page = int.Parse(DateFile.instance.GetItemDate(itemId, 8, true));
        switch (page)
        {
            case 1:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 6);
                    break;
                }
            case 2:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 6);
                    break;
                }
            case 3:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 5);
                    break;
                }
            case 4:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 5);
                    break;
                }
            case 5:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 4);
                    break;
                }
            case 6:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 4);
                    break;
                }
            case 7:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 3);
                    break;
                }
            case 8:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 3);
                    break;
                }
            case 9:
                {
                    DateFile.instance.SetBookPage(itemId, 100, 2);
                    break;
                }
        }
        DateFile.instance.ChangeFavor(actorId, -(skillLevel * 3000), true, true);
    }
    private void EndEvent9318_1()
    {
        int shopType = this.eventValue[1];
        // The shop level added is twice 150 plus the actor's fame, so fame 20 adds 340 to the shop
        // type picked by the option.
        int fameLevel = 150 + DateFile.instance.GetActorFame(this.mianEventDate[1]);
        ShopSystem.instance.ChangeShopLevel(shopType, fameLevel * 2);
    }
    private void EndEvent9320_1()
    {
        ShopSystem.instance.OpenShopWindow();
    }
}
