/*
 * Each method here applies the outcome of one message-window event to the game state held in
 * DateFile.instance. The methods read their inputs from the shared fields mianEventDate (event
 * parameters such as actor, target and item ids), eventValue[1] (the option the player picked)
 * and, in one case, inputText. They change actor, item, map, mission and gang records through
 * DateFile, then refresh the UI through UIDate and WorldMapSystem. Some continue into another
 * window (EndEventChangeMassageWindow), a battle (MakeEventBattel, StartBattle) or another handler
 * here. Because EndEvent185_1 calls EndEvent176_1 and EndEvent1008_3 calls EndEvent1008_2, editing
 * the called handler changes both events. Most stored values are strings read with int.Parse, so a
 * missing or non-numeric field throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class MassageWindow : MonoBehaviour
{
	/// <summary>
	/// Removes the event actor (mianEventDate[3]) from the main place and rewards the player, but
	/// only when the actor's field 8 is not 1. The refresh at the end runs either way.
	/// </summary>
	private void EndEvent113_3()
	{
		int actorId = this.mianEventDate[3];
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1)
		{
			// rankBonus is 10 minus the absolute value of field 20, and it is squared below, so
			// its sign does not matter. Example: field 20 = -3 gives rankBonus 7, resource 6 grows
			// by (30 + 49*5)/2 = 137 after integer division, and the gang value grows by (10 +
			// 98)/2 = 54. Field 20 = 12 gives rankBonus -2, which squares to 4.
			int rankBonus = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)));
			DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId);
			// After being moved out of the current place, the actor is turned into a map enemy
			// across the main part.
			DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, actorId, 0, false, false, false, -1);
			UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 6, (30 + rankBonus * rankBonus * 5) / 2, true);
			DateFile.instance.SetGangValue(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, (10 + rankBonus * rankBonus * 2) / 2);
		}
		// The place actor list is rebuilt only while UIMove reports movePlaceActorIn, so the
		// visible list matches the removal above.
		if (UIMove.instance.movePlaceActorIn)
		{
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		}
	}

	/// <summary>
	/// Runs the same removal as EndEvent113_3 without any reward. ActorMoveRun is called whether or
	/// not the actor was removed.
	/// </summary>
	private void EndEvent114_1()
	{
		int actorId = this.mianEventDate[3];
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1)
		{
			DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId);
			DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, actorId, 0, false, false, false, -1);
		}
		this.ActorMoveRun();
	}

	private void EndEvent115_1()
	{
		this.MakeEventBattel(105, 0);
	}

	/// <summary>
	/// The actor's field 8 decides whether it has an entry in enemyRandDate.
	/// </summary>
	private void EndEvent117_1()
	{
		int actorTyp = int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[1], 8, false));
		// Random.Range(0, 100) yields 0 to 99, so this branch is taken 20 times in 100.
		if (DateFile.instance.enemyRandDate.ContainsKey(actorTyp) && Random.Range(0, 100) < 20)
		{
			// The return stops the battle below from also starting when the event switches to
			// window 127.
			this.EndEventChangeMassageWindow(127);
			return;
		}
		this.MakeEventBattel(105, 0);
	}

	private void EndEvent102_1()
	{
		ShopSystem.instance.OpenShopWindow();
	}

	/// <summary>
	/// Deletes the item record of every item the shop holds. An empty shop is skipped.
	/// </summary>
	private void EndEvent102_2()
	{
		if (ShopSystem.instance.shopItems.Count > 0)
		{
			// The keys are copied into a list so the loop stays valid even if DeleteItemDate
			// changes shopItems.
			List<int> itemIds = new List<int>(ShopSystem.instance.shopItems.Keys);
			for (int i = 0; i < itemIds.Count; i++)
			{
				DateFile.instance.DeleteItemDate(itemIds[i]);
			}
		}
	}

	/// <summary>
	/// Posts message 95 about the main actor at the current place, then removes that actor. The
	/// message is posted first, while the actor is still present.
	/// </summary>
	private void EndEvent121_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		PeopleLifeAI.instance.AISetMassage(95, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, null, -1, true);
		DateFile.instance.RemoveActor(new List<int>
		{
			mainActorId
		}, true, false, true);
	}

	/// <summary>
	/// Choice 1 removes the event actor and picks a follow-up window. Choice 2 sends the actor away
	/// through ActorLongRun. Any other choice changes nothing but still reaches the refresh at the
	/// end.
	/// </summary>
	private void EndEvent124_1()
	{
		int actorId = this.mianEventDate[1];
		int mainActorId = DateFile.instance.MianActorID();
		int choice = this.eventValue[1];
		if (choice != 1)
		{
			if (choice == 2)
			{
				this.ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId, 8);
			}
		}
		else
		{
			// Field 12 is set to "0" before the message is posted and the actor is removed.
			DateFile.instance.actorsDate[actorId][12] = "0";
			PeopleLifeAI.instance.AISetMassage(95, actorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, null, -1, true);
			DateFile.instance.RemoveActor(new List<int>
			{
				actorId
			}, true, false, true);
			// HaveActor is checked after the removal, so it counts only the actors still left at
			// the place. With none left the event goes to 9185. Otherwise SetBadSocial's result
			// chooses between 9186 and 9184.
			if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, false).Count > 0)
			{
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
		}
		// The manpower and place refresh run for every choice, including ones that changed
		// nothing.
		UIDate.instance.UpdateManpower();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
	}

	/// <summary>
	/// Choice 0 opens a skill battle against mianEventDate[1]. Choice 1 opens a normal battle
	/// against team mianEventDate[5] on battle map mianEventDate[6]. Other choices do nothing.
	/// </summary>
	private void EndEvent128_1()
	{
		int choice = this.eventValue[1];
		if (choice == 0)
		{
			SkillBattleSystem.instance.ShowSkillBattleWindow(this.mianEventDate[4], new List<int>
			{
				this.mianEventDate[1]
			}, null, -1);
		}
		else if (choice == 1)
		{
			// enemyIds stays null for every team except 2004, and null is passed to
			// ShowStartBattleWindow as it is.
			List<int> enemyIds = null;
			int teamId = this.mianEventDate[5];
			if (teamId == 2004)
			{
				enemyIds = new List<int>
				{
					this.mianEventDate[1]
				};
				// For team 2004 the enemy list starts with the event actor. Field 1 of the team
				// record is a '|' list of member ids, and the actor's own entry is dropped from it
				// so the actor cannot be picked a second time.
				List<string> teamMembers = new List<string>(DateFile.instance.enemyTeamDate[teamId][1].Split(new char[]
				{
					'|'
				}));
				// Only the first matching member is removed, and the loop stops at that match.
				int removeIndex = -1;
				for (int i = 0; i < teamMembers.Count; i++)
				{
					if (enemyIds.Contains(int.Parse(teamMembers[i])))
					{
						removeIndex = i;
						break;
					}
				}
				if (removeIndex != -1)
				{
					teamMembers.Remove(teamMembers[removeIndex]);
				}
				// The number of extra members comes from the second '|' part of team field 12 and
				// is capped at the members left. Example: members "5|7|9" with actor 7 leave [5,
				// 9], and field 12 "x|2" gives min(2, 2) = 2, so the enemies end up as 7 followed
				// by 5 and 9 in random order.
				int extraCount = Mathf.Min(teamMembers.Count, int.Parse(DateFile.instance.enemyTeamDate[teamId][12].Split(new char[]
				{
					'|'
				})[1]));
				for (int j = 0; j < extraCount; j++)
				{
					int index = Random.Range(0, teamMembers.Count);
					enemyIds.Add(int.Parse(teamMembers[index]));
					// Each picked member is removed from the list so the random draw never repeats
					// a member.
					teamMembers.Remove(teamMembers[index]);
				}
			}
			StartBattle.instance.ShowStartBattleWindow(teamId, 0, this.mianEventDate[6], enemyIds, null, null);
		}
	}

	/// <summary>
	/// Choice 0 hands over an item and choice 1 hands over a resource amount, and both give the
	/// target fame entry 402. Other choices skip both branches, but the target's mood change at the
	/// end still applies.
	/// </summary>
	private void EndEvent201_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int targetId = this.mianEventDate[3];
		int giftId = this.mianEventDate[4];
		int choice = this.eventValue[1];
		if (choice != 0)
		{
			if (choice == 1)
			{
				int amount = this.mianEventDate[5];
				DateFile.instance.SetActorFameList(targetId, 402, 1, 0);
				// The main actor's mood drops by amount/250, or amount/500 when giftId is 5.
				// Example: amount 1000 gives -4, or -2 for giftId 5. Amounts below the divisor
				// drop nothing.
				DateFile.instance.SetActorMood(mainActorId, -(amount / ((giftId != 5) ? 250 : 500)), 100, false);
				PeopleLifeAI.instance.AISetMassage(10, targetId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
				{
					0,
					giftId
				}, mainActorId, true);
				UIDate.instance.ChangeTwoActorResource(mainActorId, targetId, giftId, amount, true);
			}
		}
		else
		{
			// For an item gift, the mood drop equals the item's field 103.
			int amount = int.Parse(DateFile.instance.GetItemDate(giftId, 103, true));
			DateFile.instance.SetActorFameList(targetId, 402, 1, 0);
			DateFile.instance.SetActorMood(mainActorId, -amount, 100, false);
			PeopleLifeAI.instance.AISetMassage(14, targetId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				0,
				int.Parse(DateFile.instance.GetItemDate(giftId, 999, true))
			}, mainActorId, true);
			// One unit of the item moves from the main actor to the target.
			DateFile.instance.ChangeTwoActorItem(mainActorId, targetId, giftId, 1, -1);
		}
		// The target's mood changes by field 102 of the goodness row for the target's goodness
		// value. This runs after either branch.
		DateFile.instance.SetActorMood(targetId, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(targetId)][102]), 100, false);
	}

	/// <summary>
	/// Works like EndEvent201_1 with the roles swapped: the main actor gives, and the target's mood
	/// and favor rise. Each choice sets giftValue, which then scales the favor and resource-6 gains
	/// at the end. For an unknown choice giftValue stays 0, which still gives 900 favor and +5
	/// resource.
	/// </summary>
	private void EndEvent207_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int targetId = this.mianEventDate[3];
		int giftId = this.mianEventDate[4];
		int giftValue = 0;
		int choice = this.eventValue[1];
		if (choice != 0)
		{
			if (choice != 1)
			{
				if (choice == 2)
				{
					// For choice 2, giftId is a skill id, and the matching book's item record is
					// 500000 + giftId.
					int bookId = 500000 + giftId;
					DateFile.instance.SetActorMood(targetId, int.Parse(DateFile.instance.GetItemDate(bookId, 103, true)), 100, false);
					DateFile.instance.SetActorFameList(mainActorId, 13, 1, targetId);
					PeopleLifeAI.instance.AISetMassage(25, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
					{
						0,
						giftId
					}, targetId, true);
					giftValue = int.Parse(DateFile.instance.GetItemDate(bookId, 102, true));
					// A target that already has the skill gains max(mainLevel * (5 + resource0/10)
					// / 100, 1) levels, otherwise 0. Example: main level 50 and target resource 0
					// of 30 give 50*8/100 = 4.
					DateFile.instance.ChangeActorGongFa(targetId, giftId, (!DateFile.instance.actorGongFas[targetId].ContainsKey(giftId)) ? 0 : Mathf.Max(DateFile.instance.GetGongFaLevel(mainActorId, giftId, 0) * (5 + ActorMenu.instance.GetActorResources(targetId)[0] / 10) / 100, 1), 0, 0, true);
				}
			}
			else
			{
				int amount = this.mianEventDate[5];
				DateFile.instance.SetActorMood(targetId, amount / ((giftId != 5) ? 250 : 500), 100, false);
				DateFile.instance.SetActorFameList(mainActorId, 11, 1, targetId);
				PeopleLifeAI.instance.AISetMassage(12, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
				{
					giftId,
					0
				}, targetId, true);
				// giftValue is the amount, or the amount divided by 3 when giftId is 5.
				giftValue = amount / ((giftId != 5) ? 1 : 3);
				UIDate.instance.ChangeTwoActorResource(mainActorId, targetId, giftId, amount, true);
			}
		}
		else
		{
			int moodChange = int.Parse(DateFile.instance.GetItemDate(giftId, 103, true));
			DateFile.instance.SetActorMood(targetId, moodChange, 100, false);
			DateFile.instance.SetActorFameList(mainActorId, 11, 1, targetId);
			PeopleLifeAI.instance.AISetMassage(16, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				int.Parse(DateFile.instance.GetItemDate(giftId, 999, true)),
				0
			}, targetId, true);
			giftValue = int.Parse(DateFile.instance.GetItemDate(giftId, 102, true));
			DateFile.instance.ChangeTwoActorItem(mainActorId, targetId, giftId, 1, -1);
		}
		// Favor rises by 900 + 3*giftValue, so giftValue 100 adds 1200. Resource 6 below then
		// grows by 5 + 100/35 = 7.
		DateFile.instance.ChangeFavor(targetId, 900 + giftValue * 3, true, true);
		// The main actor's mood changes by field 101 of its goodness row.
		DateFile.instance.SetActorMood(mainActorId, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(mainActorId)][101]), 100, false);
		UIDate.instance.ChangeResource(mainActorId, 6, 5 + giftValue / 35, true);
	}

	/// <summary>
	/// Maps each choice to a favor loss on the target, plus mood and fame changes. Choices 1, 4 and
	/// 5 may also turn the target into an enemy. An unlisted choice leaves favorChange at 0, and
	/// ChangeFavor is still called with it.
	/// </summary>
	private void EndEvent207_2()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int targetId = this.mianEventDate[3];
		int favorChange = 0;
		int choice = this.eventValue[1];
		switch (choice)
		{
		case 0:
			favorChange = -2500;
			break;
		case 1:
			favorChange = -2500;
			DateFile.instance.SetActorMood(targetId, -1, 100, false);
			DateFile.instance.SetActorFameList(mainActorId, 303, 1, 0);
			DateFile.instance.SetActorFameList(targetId, 404, 1, 0);
			// The enemy chance is half of goodness field 14 here. Choices 4 and 5 use the full
			// value, so field 14 = 40 gives 20% for choice 1 and 40% for choices 4 and 5.
			if (Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(targetId)][14]) / 2)
			{
				this.MakeNewEnemy(targetId, mainActorId);
			}
			break;
		case 2:
			favorChange = 0;
			DateFile.instance.SetActorFameList(mainActorId, 301, 1, 0);
			DateFile.instance.SetActorFameList(targetId, 403, 1, 0);
			break;
		case 3:
			favorChange = -1250;
			DateFile.instance.SetActorMood(targetId, -1, 100, false);
			break;
		case 4:
			favorChange = -5000;
			DateFile.instance.SetActorMood(targetId, -5, 100, false);
			DateFile.instance.SetActorFameList(mainActorId, 305, 1, 0);
			DateFile.instance.SetActorFameList(targetId, 405, 1, 0);
			if (Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(targetId)][14]))
			{
				this.MakeNewEnemy(targetId, mainActorId);
			}
			break;
		case 5:
			favorChange = -5000;
			DateFile.instance.SetActorMood(targetId, -10, 100, false);
			DateFile.instance.SetActorFameList(mainActorId, 307, 1, 0);
			DateFile.instance.SetActorFameList(targetId, 406, 1, 0);
			if (Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(targetId)][14]))
			{
				this.MakeNewEnemy(targetId, mainActorId);
			}
			break;
		}
		DateFile.instance.ChangeFavor(targetId, favorChange, true, true);
	}

	/// <summary>
	/// Renames the child (mianEventDate[4]) from the parent's (mianEventDate[3]) fields 29 and 5.
	/// </summary>
	private void EndEvent226_4()
	{
		int parentId = this.mianEventDate[3];
		int childId = this.mianEventDate[4];
		// The child's own fields 5 and 29 are dropped before MakeActorName rebuilds the name from
		// the parent's values.
		DateFile.instance.actorsDate[childId].Remove(5);
		DateFile.instance.actorsDate[childId].Remove(29);
		DateFile.instance.MakeActorName(this.mianEventDate[4], int.Parse(DateFile.instance.GetActorDate(parentId, 29, false)), DateFile.instance.GetActorDate(parentId, 5, true), true);
	}

	private void EndEvent229_1()
	{
		// The text the player typed is stored as-is in field 0 of actor mianEventDate[4].
		DateFile.instance.actorsDate[this.mianEventDate[4]][0] = this.inputText;
	}

	/// <summary>
	/// Applies a relationship choice between the main actor and mianEventDate[1]. Choices 1, 4 and
	/// 7 add a bond. Choices 3 and 6 remove bond 312 or 306 in both directions. Every other value,
	/// 0, 2 and 5 included, falls to the default penalty.
	/// </summary>
	private void EndEvent231_1()
	{
		int actorId = this.mianEventDate[1];
		int mainActorId = DateFile.instance.MianActorID();
		switch (this.eventValue[1])
		{
		case 1:
			this.SetLoveSocial(mainActorId, actorId, 0);
			DateFile.instance.ChangeActorLifeFace(actorId, 0, 2);
			break;
		case 3:
			DateFile.instance.RemoveActorSocial(actorId, mainActorId, 312);
			DateFile.instance.RemoveActorSocial(mainActorId, actorId, 312);
			// The mood loss is read from the favor before the drop on the next line. Example:
			// favor 12000 gives -12 here, -24 for choice 6 (/500) and -6 for the default (/2000).
			DateFile.instance.SetActorMood(actorId, -(DateFile.instance.GetActorFavor(false, mainActorId, actorId, false, false) / 1000), 100, false);
			DateFile.instance.ChangeFavor(actorId, -12000, true, true);
			break;
		case 4:
			this.SetSpouseSocial(mainActorId, actorId, 0);
			DateFile.instance.ChangeActorLifeFace(actorId, 0, 5);
			break;
		case 6:
			DateFile.instance.RemoveActorSocial(actorId, mainActorId, 306);
			DateFile.instance.RemoveActorSocial(mainActorId, actorId, 306);
			DateFile.instance.SetActorMood(actorId, -(DateFile.instance.GetActorFavor(false, mainActorId, actorId, false, false) / 500), 100, false);
			DateFile.instance.ChangeFavor(actorId, -18000, true, true);
			break;
		case 7:
			// For each actor, field 705 is cleared only if it points at the other actor, before
			// the bond is added.
			if (DateFile.instance.GetLifeDate(actorId, 705, 0) == mainActorId)
			{
				DateFile.instance.SetMoveToActor(actorId, -1, 705, 0);
			}
			if (DateFile.instance.GetLifeDate(mainActorId, 705, 0) == actorId)
			{
				DateFile.instance.SetMoveToActor(mainActorId, -1, 705, 0);
			}
			// AddSocial is called once, from actorId to the main actor, while mood and fame are
			// applied to both actors.
			DateFile.instance.AddSocial(actorId, mainActorId, 308);
			DateFile.instance.AddActorScore(5, 100);
			DateFile.instance.SetActorMood(actorId, 25, 100, false);
			DateFile.instance.SetActorMood(mainActorId, 25, 100, false);
			DateFile.instance.SetActorFameList(mainActorId, 3, 1, actorId);
			DateFile.instance.SetActorFameList(actorId, 3, 1, mainActorId);
			DateFile.instance.ChangeActorLifeFace(actorId, 0, 5);
			break;
		default:
			DateFile.instance.SetActorMood(actorId, -(DateFile.instance.GetActorFavor(false, mainActorId, actorId, false, false) / 2000), 100, false);
			DateFile.instance.ChangeFavor(actorId, -6000, true, true);
			break;
		}
	}

	/// <summary>
	/// Creates a new item of type 10000, turns it into a cricket with a color drawn from
	/// cricketDate, and gives it to the main actor.
	/// </summary>
	private void EndEvent243_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int ququItemId = DateFile.instance.MakeNewItem(10000, 0, 0, 50, 20);
		List<int> cricketIds = new List<int>(DateFile.instance.cricketDate.Keys);
		List<int> pool = new List<int>();
		// Builds a weighted pool: each cricket entry whose field 5 is 1 is added field 6 times.
		// Example: weights 3 and 1 give the first entry a 3 in 4 chance. At least one entry must
		// qualify, or the index on the next pick throws.
		for (int i = 0; i < cricketIds.Count; i++)
		{
			int key = cricketIds[i];
			if (int.Parse(DateFile.instance.cricketDate[key][5]) == 1)
			{
				for (int j = 0; j < int.Parse(DateFile.instance.cricketDate[key][6]); j++)
				{
					pool.Add(key);
				}
			}
		}
		int colorId = pool[Random.Range(0, pool.Count)];
		int partId = 0;
		GetQuquWindow.instance.MakeQuqu(ququItemId, colorId, partId);
		// Field 2007 is set after MakeQuqu builds the item and before the item is handed over.
		DateFile.instance.itemsDate[ququItemId][2007] = "0";
		DateFile.instance.GetItem(mainActorId, ququItemId, 1, false, 0, 0);
	}

	private void EndEvent245_2()
	{
		// Overwrites the first element of the actor's life list 901 with 6, so the list must
		// already hold an element.
		DateFile.instance.actorLife[this.mianEventDate[1]][901][0] = 6;
	}

	private void EndEvent248_1()
	{
		int actorId = this.mianEventDate[1];
		// Appends the chosen value to life list 901. The same value can be added more than once.
		DateFile.instance.actorLife[actorId][901].Add(this.eventValue[1]);
	}

	/// <summary>
	/// Each choice sets the actor's field 4 as a string, along with a favor change and an
	/// SetActorXXChange value. Choices 0 and 1 also add social 307 toward the main actor. Choice 4
	/// removes the actor. Unlisted choices only refresh.
	/// </summary>
	private void EndEvent252_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int actorId = this.mianEventDate[1];
		switch (this.eventValue[1])
		{
		case 0:
			DateFile.instance.actorsDate[actorId][4] = "35";
			DateFile.instance.ChangeFavor(actorId, 0, true, true);
			DateFile.instance.SetActorXXChange(actorId, 0, true, true);
			DateFile.instance.AddSocial(actorId, mainActorId, 307);
			break;
		case 1:
			DateFile.instance.actorsDate[actorId][4] = "65";
			DateFile.instance.ChangeFavor(actorId, 30000, true, true);
			DateFile.instance.SetActorXXChange(actorId, 99, true, true);
			DateFile.instance.AddSocial(actorId, mainActorId, 307);
			break;
		case 2:
			DateFile.instance.actorsDate[actorId][4] = "50";
			DateFile.instance.ChangeFavor(actorId, 15000, true, true);
			DateFile.instance.SetActorXXChange(actorId, 50, true, true);
			DateFile.instance.RemoveActorFameTime(actorId, true, 1, 3);
			break;
		case 3:
			// The favor change is minus the actor's own field 3, read before field 4 is reset.
			DateFile.instance.ChangeFavor(actorId, -int.Parse(DateFile.instance.GetActorDate(actorId, 3, false)), true, true);
			DateFile.instance.actorsDate[actorId][4] = "0";
			DateFile.instance.SetActorXXChange(actorId, 200, true, true);
			this.ActorLongRun(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, actorId, 8);
			break;
		case 4:
			DateFile.instance.RemoveActor(new List<int>
			{
				actorId
			}, true, false, true);
			break;
		}
		UIDate.instance.UpdateManpower();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
	}

	private void EndEvent253_1()
	{
		int actorId = this.mianEventDate[1];
		DateFile.instance.AddActorToFamily(actorId, true);
		UIDate.instance.UpdateManpower();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
	}

	/// <summary>
	/// Takes the actor out of the gang slot named by field 19 and the absolute value of field 20,
	/// then adds it to gang 101 + mianWorldId at level 9.
	/// </summary>
	private void EndEvent253_2()
	{
		int actorId = this.mianEventDate[1];
		DateFile.instance.RemoveGangActor(int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)), Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false))), actorId);
		DateFile.instance.AddGangDate(101 + DateFile.instance.mianWorldId, 9, actorId, true);
		UIDate.instance.UpdateManpower();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
	}

	/// <summary>
	/// Entries at indexes 0 to 6 of xxList each get a story placed near gang 16's location. Later
	/// entries instead have world levels 0 and 2 set to -1.
	/// </summary>
	private void EndEvent103_1()
	{
		for (int i = 0; i < DateFile.instance.xxList.Count; i++)
		{
			int xxId = DateFile.instance.xxList[i];
			if (i <= 6)
			{
				List<int> candidates = new List<int>();
				// partId and placeId are read again on every pass, and the neighbor rings are
				// rebuilt from them each time.
				int partId = int.Parse(DateFile.instance.GetGangDate(16, 3));
				int placeId = int.Parse(DateFile.instance.GetGangDate(16, 4));
				List<int> nearPlaces = new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, placeId, 7));
				List<int> farPlaces = new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, placeId, 8));
				// Candidates lie in neighbor ring 8 but not in ring 7, have no story, and have map
				// field 93 equal to 0.
				for (int j = 0; j < farPlaces.Count; j++)
				{
					int place = farPlaces[j];
					if (!nearPlaces.Contains(place) && !DateFile.instance.HaveStory(partId, place) && int.Parse(DateFile.instance.GetNewMapDate(partId, place, 93)) == 0)
					{
						candidates.Add(place);
					}
				}
				if (candidates.Count > 0)
				{
					int storyPlace = candidates[Random.Range(0, candidates.Count)];
					// Actors at the chosen place whose field 8 is not 1 are moved out before the
					// story is placed.
					List<int> actors = new List<int>(DateFile.instance.HaveActor(partId, storyPlace, false, false, true, true));
					for (int k = 0; k < actors.Count; k++)
					{
						int actorId = actors[k];
						if (int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1)
						{
							DateFile.instance.MoveOutPlace(partId, storyPlace, actorId);
						}
					}
					// The story id is 18000 plus the entry's xxList value.
					DateFile.instance.SetStory(true, partId, storyPlace, 18000 + xxId, -1);
					DateFile.instance.SetMapPlaceShow(partId, storyPlace, true, 104, false);
				}
			}
			else
			{
				DateFile.instance.SetWorldXXLevel(xxId, 0, -1);
				DateFile.instance.SetWorldXXLevel(xxId, 2, -1);
			}
		}
		MissionSystem.instance.AddMission(10, null);
		// Dictionary.Add throws if actor 106 already exists, so this event cannot run again before
		// EndEvent107_1 removes that record.
		DateFile.instance.actorsDate.Add(106, new Dictionary<int, string>());
		DateFile.instance.RandActorFace(106, 0, -1);
	}

	private void EndEvent107_1()
	{
		DateFile.instance.actorsDate.Remove(106);
		DateFile.instance.AllMapRemoveEvent(DateFile.instance.mianPartId, 104);
	}

	private void EndEvent147_1()
	{
		// The team id is 9001 plus the world level capped at 6, so levels from 0 up give 9001 to
		// 9007. The enemy list holds only eventValue[1], on battle map 18.
		int enemyTeamId = 9001 + Mathf.Min(DateFile.instance.GetWorldXXLevel(false), 6);
		StartBattle.instance.ShowStartBattleWindow(enemyTeamId, 0, 18, new List<int>
		{
			this.eventValue[1]
		}, null, null);
	}

	private void EndEvent166_1()
	{
		this.RemoveMapXX();
		// The level is read after RemoveMapXX, and window 110 opens only at 7 or above.
		if (DateFile.instance.GetWorldXXLevel(false) >= 7)
		{
			this.EndEventChangeMassageWindow(110);
		}
	}

	private void EndEvent167_1()
	{
		// Uses the same cap as EndEvent147_1 with base 8001. The battle map comes from field 201
		// of the current place, and xxComeTyp is the only enemy.
		int enemyTeamId = 8001 + Mathf.Min(DateFile.instance.GetWorldXXLevel(false), 6);
		int battleMapId = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 201));
		StartBattle.instance.ShowStartBattleWindow(enemyTeamId, 0, battleMapId, new List<int>
		{
			DateFile.instance.xxComeTyp
		}, null, null);
	}

	private void EndEvent176_1()
	{
		// Key lists are copied before the loop, so SetStory can change worldMapState without
		// breaking the iteration.
		List<int> partIds = new List<int>(DateFile.instance.worldMapState.Keys);
		for (int i = 0; i < partIds.Count; i++)
		{
			int partId = partIds[i];
			List<int> placeIds = new List<int>(DateFile.instance.worldMapState[partId].Keys);
			for (int j = 0; j < placeIds.Count; j++)
			{
				int placeId = placeIds[j];
				int[] state = DateFile.instance.worldMapState[partId][placeId];
				// Only places whose base story has field 10 equal to xxComeTyp get their story
				// cleared.
				int storyTyp = int.Parse(DateFile.instance.baseStoryDate[state[0]][10]);
				if (storyTyp == DateFile.instance.xxComeTyp)
				{
					DateFile.instance.SetStory(true, partId, placeId, 0, -1);
				}
			}
		}
		// RemoveMapXX runs after every matching story has been cleared.
		this.RemoveMapXX();
	}

	private void EndEvent185_1()
	{
		// Repeats the whole cleanup of EndEvent176_1, then removes the main actor the same way as
		// EndEvent121_1.
		this.EndEvent176_1();
		int mainActorId = DateFile.instance.MianActorID();
		PeopleLifeAI.instance.AISetMassage(95, mainActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, null, -1, true);
		DateFile.instance.RemoveActor(new List<int>
		{
			mainActorId
		}, true, false, true);
	}

	private void EndEvent186_1()
	{
		this.ActorMoveRun();
	}

	private void EndEvent111_1()
	{
		// Mission 10 is removed before mission 11 is added.
		MissionSystem.instance.RemoveMission(10);
		MissionSystem.instance.AddMission(11, null);
	}

	private void EndEvent1002_3()
	{
		int mainActorId = DateFile.instance.MianActorID();
		// Adds 10 to each of the 16 fields 501 to 516, which are stored as strings. Example: "35"
		// becomes "45".
		for (int i = 0; i < 16; i++)
		{
			DateFile.instance.actorsDate[mainActorId][501 + i] = (int.Parse(DateFile.instance.actorsDate[mainActorId][501 + i]) + 10).ToString();
		}
	}

	private void EndEvent1008_2()
	{
		int mainActorId = DateFile.instance.MianActorID();
		// Removing a skill the actor lacks does nothing. EndEvent1023_1 checks these same nine
		// ids, so it finds none of them once this has run.
		int[] gongFaIds = new int[]
		{
			90101,
			40801,
			70401,
			61301,
			120301,
			111201,
			80501,
			100201,
			150002
		};
		for (int i = 0; i < gongFaIds.Length; i++)
		{
			DateFile.instance.actorGongFas[mainActorId].Remove(gongFaIds[i]);
		}
	}

	private void EndEvent1008_3()
	{
		this.EndEvent1008_2();
		int mainActorId = DateFile.instance.MianActorID();
		int weaponId = DateFile.instance.MakeNewItem(81601, 0, 0, 0, 0);
		// Durability is twice field 902 of the base item named by the new weapon's field 999.
		// Example: 60 gives 120, which is written to both 901 and 902.
		int durability = int.Parse(DateFile.instance.GetItemDate(int.Parse(DateFile.instance.GetItemDate(weaponId, 999, true)), 902, true)) * 2;
		DateFile.instance.itemsDate[weaponId][901] = durability.ToString();
		DateFile.instance.itemsDate[weaponId][902] = durability.ToString();
		DateFile.instance.itemsDate[weaponId][504] = "50001";
		DateFile.instance.GetItem(mainActorId, weaponId, 1, false, -1, 0);
		// The roll runs from 90 to 100, and field 604 only rises, never falls.
		int skillValue = 90 + Random.Range(0, 11);
		if (int.Parse(DateFile.instance.GetActorDate(mainActorId, 604, false)) < skillValue)
		{
			DateFile.instance.actorsDate[mainActorId][604] = skillValue.ToString();
		}
	}

	private void EndEvent1022_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int firstBookId = DateFile.instance.MakeNewItem(650001, 0, 0, 50, 20);
		int secondBookId = DateFile.instance.MakeNewItem(650003, 0, 0, 50, 20);
		// Both books get the same '|' pattern in field 33 before they are handed over.
		DateFile.instance.itemsDate[firstBookId][33] = "1|1|1|1|1|1|1|1|1|0";
		DateFile.instance.itemsDate[secondBookId][33] = "1|1|1|1|1|1|1|1|1|0";
		DateFile.instance.GetItem(mainActorId, new List<int[]>
		{
			new int[]
			{
				firstBookId,
				1
			},
			new int[]
			{
				secondBookId,
				1
			}
		}, false, -1, 0);
		DateFile.instance.GetItem(mainActorId, new List<int[]>
		{
			new int[]
			{
				99,
				10
			},
			new int[]
			{
				100101,
				5
			}
		}, true, -1, 100);
		DateFile.instance.GetItem(-999, new List<int[]>
		{
			new int[]
			{
				100113,
				3
			},
			new int[]
			{
				100109,
				2
			},
			new int[]
			{
				100121,
				1
			},
			new int[]
			{
				10001,
				1
			},
			new int[]
			{
				3001,
				3
			},
			new int[]
			{
				12,
				3
			}
		}, true, -1, 0);
		// The returned item id is used twice below: its hp is lowered by its own field 902 value,
		// and it is passed into mission 10001.
		int item = DateFile.instance.GetItem(-999, 83401, 1, true, -1, 0);
		DateFile.instance.ChangeItemHp(-999, item, -int.Parse(DateFile.instance.GetItemDate(item, 902, true)), 0, true);
		DateFile.instance.ChangeActorGongFa(mainActorId, 150001, 0, 0, 0, true);
		DateFile.instance.ChangeActorGongFa(mainActorId, 150003, 0, 0, 0, true);
		// Slot 0 of equip groups 1 and 2 is set directly, and SetMianActorEquipGongFa is called
		// afterward to apply the change.
		DateFile.instance.actorEquipGongFas[mainActorId][1][0] = 150001;
		DateFile.instance.actorEquipGongFas[mainActorId][2][0] = 150003;
		DateFile.instance.SetMianActorEquipGongFa();
		this.MakeStartQuquEvent();
		DateFile.instance.SetStory(true, DateFile.instance.mianPartId, this.MakeCouCountEvent(DateFile.instance.mianPartId, 2), 9, -1);
		int mapSize = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		// The home index is (size*size - 1)/2, which for an odd size is the middle index. Example:
		// size 15 gives 112 = 7*15 + 7.
		int homePlaceId = (mapSize * mapSize - 1) / 2;
		DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, homePlaceId, true);
		// Every neighbor of the home place is revealed with mark 1064.
		List<int> neighbors = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, homePlaceId, 0));
		for (int i = 0; i < neighbors.Count; i++)
		{
			DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, neighbors[i], true, 1064, false);
		}
		DateFile.instance.SetEvent(new int[]
		{
			4,
			-1,
			1033
		}, false, true);
		MissionSystem.instance.AddMission(1, null);
		MissionSystem.instance.AddMission(10001, new int[]
		{
			item
		});
		UIDate.instance.ChangeTrun(true);
		DateFile.instance.SetEvent(new int[]
		{
			0,
			-1,
			1307
		}, false, true);
	}

	/// <summary>
	/// Each skill the main actor has adds its skill field to skillTyps and creates a matching
	/// weapon and book. Later checks overwrite weaponId and bookId, so only the last match's items
	/// are given, while every match's skill field is raised. 150002 gives items but no skill field.
	/// </summary>
	private void EndEvent1023_1()
	{
		int mainActorId = DateFile.instance.MianActorID();
		int weaponId = 0;
		int bookId = 0;
		List<int> skillTyps = new List<int>();
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(90101))
		{
			skillTyps.Add(610);
			weaponId = DateFile.instance.MakeNewItem(82801, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(590101, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(40801))
		{
			skillTyps.Add(605);
			weaponId = DateFile.instance.MakeNewItem(81601, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(540801, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(70401))
		{
			skillTyps.Add(608);
			weaponId = DateFile.instance.MakeNewItem(82401, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(570401, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(61301))
		{
			skillTyps.Add(607);
			weaponId = DateFile.instance.MakeNewItem(80601, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(561301, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(120301))
		{
			skillTyps.Add(613);
			weaponId = DateFile.instance.MakeNewItem(80201, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(620301, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(111201))
		{
			skillTyps.Add(612);
			weaponId = DateFile.instance.MakeNewItem(82201, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(611201, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(80501))
		{
			skillTyps.Add(609);
			weaponId = DateFile.instance.MakeNewItem(82601, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(580501, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(100201))
		{
			skillTyps.Add(611);
			weaponId = DateFile.instance.MakeNewItem(80401, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(600201, 0, 0, 50, 20);
		}
		if (DateFile.instance.actorGongFas[mainActorId].ContainsKey(150002))
		{
			weaponId = DateFile.instance.MakeNewItem(81601, 0, 0, 0, 0);
			bookId = DateFile.instance.MakeNewItem(650002, 0, 0, 50, 20);
		}
		DateFile.instance.itemsDate[bookId][33] = "1|1|1|1|1|1|1|1|1|0";
		// Uses the same durability rule as EndEvent1008_3: twice the base item's field 902,
		// written to both 901 and 902.
		int durability = int.Parse(DateFile.instance.GetItemDate(int.Parse(DateFile.instance.GetItemDate(weaponId, 999, true)), 902, true)) * 2;
		DateFile.instance.itemsDate[weaponId][901] = durability.ToString();
		DateFile.instance.itemsDate[weaponId][902] = durability.ToString();
		DateFile.instance.itemsDate[weaponId][504] = "50001";
		DateFile.instance.GetItem(mainActorId, new List<int[]>
		{
			new int[]
			{
				bookId,
				1
			},
			new int[]
			{
				weaponId,
				1
			}
		}, false, 0, 0);
		if (skillTyps.Count > 0)
		{
			for (int i = 0; i < skillTyps.Count; i++)
			{
				int skillTyp = skillTyps[i];
				// A fresh roll from 90 to 100 is drawn for each skill field, and a field is raised
				// only when it is below that roll.
				int skillValue = 90 + Random.Range(0, 11);
				if (int.Parse(DateFile.instance.GetActorDate(mainActorId, skillTyp, false)) < skillValue)
				{
					DateFile.instance.actorsDate[mainActorId][skillTyp] = skillValue.ToString();
				}
			}
		}
	}
}
