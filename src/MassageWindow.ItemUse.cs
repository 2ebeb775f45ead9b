/*
 * Resolves what happens when the player applies a chosen item to another actor from the message
 * window, and animates the actor-picker panel in and out. ShowActorsWindow stores the action kind
 * in massageItemTyp before the picker opens. SetItem later reads that kind, the target from
 * mianEventDate[1] and the item from ActorMenu.instance.choseItemId. It applies the outcome
 * through DateFile and the other singletons and picks an event id. Every path ends by closing the
 * item window and starting BackToMassageWindow with the item, the event id and an extra value. The
 * four wine-style kinds share UseWineEvent for their common effects before picking their own
 * event.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public partial class MassageWindow : MonoBehaviour
{
	/// <summary>
	/// Branches on massageItemTyp, changes actor and item state, and hands changeEvent and
	/// otherValue to BackToMassageWindow. If massageItemTyp matches no case, both stay 0 and the
	/// window still returns, with event 0.
	/// </summary>
	public void SetItem()
	{
		// Cleared first, so only a successful 900500002 attempt leaves an item id here; every
		// other path ends with 0.
		robItemId = 0;
		int giveActorId = this.mianEventDate[1];
		int mianActorID = DateFile.instance.MianActorID();
		int giveItemId = ActorMenu.instance.choseItemId;
		// These fields are parsed once, before any case runs; int.Parse throws on a non-numeric
		// field, which stops the method before any state changes.
		int itemGrade = int.Parse(DateFile.instance.GetItemDate(giveItemId, 8, true));
		int itemMood = int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true));
		int itemFavor = int.Parse(DateFile.instance.GetItemDate(giveItemId, 102, true));
		int actorWariness = DateFile.instance.GetActorWariness(giveActorId);
		int changeEvent = 0;
		int otherValue = 0;
		switch (this.massageItemTyp)
		{
		// The item is moved to the target first, so later calls that name giveActorId as owner
		// (AIUseItem, LoseItem, ChangeItemHp) act on the copy now in the target's hands.
		case 900200001:
		{
			DateFile.instance.ChangeTwoActorItem(mianActorID, giveActorId, giveItemId, 1, -1);
			bool hasPoison = false;
			// Poison is only checked when field 4 is 3. For any other item hasPoison stays false,
			// and the plain favour branch below runs without AIUseItem.
			if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 4, true)) == 3)
			{
				for (int i = 0; i < 6; i++)
				{
					int poison = int.Parse(DateFile.instance.GetItemDate(giveItemId, 71 + i, true));
					if (poison > 0)
					{
						hasPoison = true;
					}
				}
				if (!hasPoison)
				{
					// An unpoisoned item of that kind is used by the recipient on itself;
					// Random.Range with int bounds excludes the upper bound, so the count is 1, 2
					// or 3.
					DateFile.instance.AIUseItem(false, giveActorId, giveActorId, giveItemId, 0, true, true, UnityEngine.Random.Range(1, 4));
				}
			}
			if (hasPoison)
			{
				// Contest: grade × 50 plus the giver's value 510 must strictly beat the target's
				// value 510 plus wariness. Example: grade 3 and giver value 200 gives 350, against
				// 150 + 100 = 250, so it succeeds. A tie fails.
				int attackValue = itemGrade * 50 + DateFile.instance.GetActorValue(mianActorID, 510, true);
				int defendValue = DateFile.instance.GetActorValue(giveActorId, 510, true);
				defendValue += actorWariness;
				if (attackValue > defendValue)
				{
					DateFile.instance.AIUseItem(false, giveActorId, giveActorId, giveItemId, 0, true, true, 1);
					// Field 5 matched against the target's 202 gives full mood, favour × 2.5 and
					// flag 207. A match against 203 gives base favour and flag 208. Otherwise half
					// mood and favour × 1.5. With itemFavor 1000 this is 2500, 1000 or 1500
					// (integer division).
					if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 5, true)) == int.Parse(DateFile.instance.GetActorDate(giveActorId, 202, false)))
					{
						DateFile.instance.SetActorMood(giveActorId, int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true)), 100, false);
						DateFile.instance.ChangeFavor(giveActorId, itemFavor * 250 / 100, true, true);
						DateFile.instance.actorsDate[giveActorId][207] = "1";
						changeEvent = 9112;
					}
					else if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 5, true)) == int.Parse(DateFile.instance.GetActorDate(giveActorId, 203, false)))
					{
						DateFile.instance.ChangeFavor(giveActorId, itemFavor, true, true);
						DateFile.instance.actorsDate[giveActorId][208] = "1";
						changeEvent = 9113;
					}
					else
					{
						DateFile.instance.SetActorMood(giveActorId, int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true)) / 2, 100, false);
						DateFile.instance.ChangeFavor(giveActorId, itemFavor * 150 / 100, true, true);
						changeEvent = 9114;
					}
				}
				else
				{
					// On a failed contest the gift, now owned by the target, is removed when field
					// 6 is 1 and otherwise loses one durability; penalties then fall on the giver
					// and event 9175 is chosen.
					if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 6, true)) == 1)
					{
						DateFile.instance.LoseItem(giveActorId, giveItemId, 1, true, true);
					}
					else
					{
						DateFile.instance.ChangeItemHp(giveActorId, giveItemId, -1, 0, true);
					}
					DateFile.instance.actorLife[giveActorId].Remove(708);
					DateFile.instance.ChangeFavor(giveActorId, -int.Parse(DateFile.instance.GetActorDate(giveActorId, 3, false)), true, true);
					DateFile.instance.AddSocial(giveActorId, mianActorID, 402);
					PeopleLifeAI.instance.AISetMassage(117, giveActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], mianActorID, true);
					DateFile.instance.SetActorMood(mianActorID, -itemMood, 100, false);
					DateFile.instance.SetActorFameList(mianActorID, 105, 1, 0);
					DateFile.instance.SetTalkFavor(giveActorId, 6, -3000);
					changeEvent = 9175;
				}
				// Applied after both outcomes of a poisoned gift, but not on the unpoisoned path.
				this.ChangeGoodnees(3, mianActorID, 50);
			}
			else
			{
				// Same three-way outcome as the successful poisoned gift, reached without any
				// contest.
				if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 5, true)) == int.Parse(DateFile.instance.GetActorDate(giveActorId, 202, false)))
				{
					DateFile.instance.SetActorMood(giveActorId, int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true)), 100, false);
					DateFile.instance.ChangeFavor(giveActorId, itemFavor * 250 / 100, true, true);
					DateFile.instance.actorsDate[giveActorId][207] = "1";
					changeEvent = 9112;
				}
				else if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 5, true)) == int.Parse(DateFile.instance.GetActorDate(giveActorId, 203, false)))
				{
					DateFile.instance.ChangeFavor(giveActorId, itemFavor, true, true);
					DateFile.instance.actorsDate[giveActorId][208] = "1";
					changeEvent = 9113;
				}
				else
				{
					DateFile.instance.SetActorMood(giveActorId, int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true)) / 2, 100, false);
					DateFile.instance.ChangeFavor(giveActorId, itemFavor * 150 / 100, true, true);
					changeEvent = 9114;
				}
			}
			break;
		}
		case 900500001:
		{
			// Threshold is grade × 50 + wariness − 50, and the giver's value 602 must exceed it.
			// Example: grade 2 and wariness 100 give 150, so 151 succeeds.
			int defendValue = itemGrade * 50 + actorWariness - 50;
			int stealValue = DateFile.instance.GetActorValue(mianActorID, 602, true);
			if (stealValue > defendValue)
			{
				// On success the item moves from the target to the main actor, their moods shift
				// by itemMood in opposite directions, and the actors at the chosen place are
				// refreshed.
				DateFile.instance.ChangeTwoActorItem(giveActorId, mianActorID, giveItemId, 1, 0);
				DateFile.instance.SetActorMood(giveActorId, -itemMood, 100, false);
				DateFile.instance.SetActorMood(mianActorID, itemMood, 100, false);
				WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
				changeEvent = 9166;
			}
			else
			{
				DateFile.instance.actorLife[giveActorId].Remove(708);
				DateFile.instance.SetActorMood(mianActorID, -itemMood, 100, false);
				DateFile.instance.SetActorFameList(mianActorID, 102, 1, 0);
				// A failure costs 7500 plus the item's favour value on top of the mood and fame
				// changes.
				DateFile.instance.ChangeFavor(giveActorId, -(7500 + itemFavor), true, true);
				changeEvent = 9167;
			}
			// Talk-favour and goodness changes apply whether or not the attempt succeeded.
			DateFile.instance.SetTalkFavor(giveActorId, 4, -1000);
			this.ChangeGoodnees(3, mianActorID, 50);
			break;
		}
		case 900500002:
		{
			// Both sides use field 993, with the target's wariness counted ten times. Example:
			// target 300 with wariness 20 makes 500, so the main actor needs at least 501.
			int defendValue = int.Parse(DateFile.instance.GetActorDate(giveActorId, 993, false)) + actorWariness * 10;
			int robValue = int.Parse(DateFile.instance.GetActorDate(mianActorID, 993, false));
			if (robValue > defendValue)
			{
				// Only this success path records the taken item in robItemId.
				robItemId = giveItemId;
				DateFile.instance.ChangeTwoActorItem(giveActorId, mianActorID, giveItemId, 1, 0);
				DateFile.instance.SetActorMood(giveActorId, -itemMood, 100, false);
				DateFile.instance.SetActorMood(mianActorID, itemMood, 100, false);
				DateFile.instance.AddSocial(giveActorId, mianActorID, 401);
				PeopleLifeAI.instance.AISetMassage(116, giveActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], mianActorID, true);
				WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
				changeEvent = 9171;
			}
			else
			{
				DateFile.instance.SetActorMood(mianActorID, -itemMood, 100, false);
				changeEvent = 9172;
			}
			// These consequences, including the 15000 + itemFavor favour loss, apply after both
			// success and failure.
			DateFile.instance.actorLife[giveActorId].Remove(708);
			DateFile.instance.SetActorFameList(mianActorID, 103, 1, 0);
			DateFile.instance.ChangeFavor(giveActorId, -(15000 + itemFavor), true, true);
			DateFile.instance.SetTalkFavor(giveActorId, 5, -2000);
			this.ChangeGoodnees(3, mianActorID, 50);
			break;
		}
		case 900500003:
		{
			// Same contest formula as the poisoned gift, but the item stays with the main actor
			// and is used on the target by the main actor.
			int attackValue = itemGrade * 50 + DateFile.instance.GetActorValue(mianActorID, 510, true);
			int defendValue = DateFile.instance.GetActorValue(giveActorId, 510, true) + actorWariness;
			if (attackValue > defendValue)
			{
				DateFile.instance.AIUseItem(false, mianActorID, giveActorId, giveItemId, 0, true, true, 1);
				DateFile.instance.SetActorMood(giveActorId, -itemMood, 100, false);
				DateFile.instance.SetActorMood(mianActorID, itemMood, 100, false);
				changeEvent = 9174;
			}
			else
			{
				// On failure the main actor's own copy is removed or damaged, since in this case
				// the item was never handed over.
				if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 6, true)) == 1)
				{
					DateFile.instance.LoseItem(mianActorID, giveItemId, 1, true, true);
				}
				else
				{
					DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
				}
				DateFile.instance.actorLife[giveActorId].Remove(708);
				DateFile.instance.ChangeFavor(giveActorId, -int.Parse(DateFile.instance.GetActorDate(giveActorId, 3, false)), true, true);
				DateFile.instance.AddSocial(giveActorId, mianActorID, 402);
				PeopleLifeAI.instance.AISetMassage(117, giveActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], mianActorID, true);
				DateFile.instance.SetActorMood(mianActorID, -itemMood, 100, false);
				DateFile.instance.SetActorFameList(mianActorID, 105, 1, 0);
				changeEvent = 9175;
			}
			// Unlike the gift case, the talk-favour penalty here applies after both outcomes.
			DateFile.instance.SetTalkFavor(giveActorId, 6, -3000);
			this.ChangeGoodnees(3, mianActorID, 50);
			break;
		}
		case 940600001:
		{
			// When field 901 is 1 or less the case ends at once with 9515 and changes nothing.
			if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 901, true)) <= 1)
			{
				changeEvent = 9515;
				break;
			}
			int pageIndex = -1;
			int bookId = int.Parse(DateFile.instance.GetItemDate(giveItemId, 32, true));
			int[] bookPages = DateFile.instance.GetBookPage(giveItemId);
			// Field 31 equal to 17 selects gongFaBookPages, and any other value selects
			// skillBookPages. A book with no entry gets a fresh ten-zero array that is not stored.
			int[] readPages = (int.Parse(DateFile.instance.GetItemDate(giveItemId, 31, true)) != 17) ? ((!DateFile.instance.skillBookPages.ContainsKey(bookId)) ? new int[10] : DateFile.instance.skillBookPages[bookId]) : ((!DateFile.instance.gongFaBookPages.ContainsKey(bookId)) ? new int[10] : DateFile.instance.gongFaBookPages[bookId]);
			// First pass: the first page marked 0 in the book whose read entry is neither 1 nor at
			// or below −100. Example: bookPages [1,0,0,…] and readPages [0,1,0,…] skip index 0
			// (page set) and index 1 (read), then pick index 2.
			for (int n = 0; n < bookPages.Length; n++)
			{
				if (bookPages[n] == 0 && readPages[n] != 1 && readPages[n] > -100)
				{
					pageIndex = n;
					break;
				}
			}
			// Fallback: if every candidate was excluded, take the first page marked 0 regardless
			// of read state.
			if (pageIndex == -1)
			{
				for (int n = 0; n < bookPages.Length; n++)
				{
					if (bookPages[n] == 0)
					{
						pageIndex = n;
						break;
					}
				}
			}
			// With no page marked 0 the book only loses one durability.
			if (pageIndex == -1)
			{
				DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
				changeEvent = 9514;
			}
			else
			{
				int bookGrade = int.Parse(DateFile.instance.GetItemDate(giveItemId, 8, true));
				int bookType = int.Parse(DateFile.instance.GetItemDate(giveItemId, 506, true));
				// When field 506 is 20 or more, the target must know the book's skill (field 32)
				// at level 10 or more, with an FTyp equal to the book's field 35 or equal to 2.
				if (bookType >= 20)
				{
					int gongFaId = int.Parse(DateFile.instance.GetItemDate(giveItemId, 32, true));
					int bookFTyp = int.Parse(DateFile.instance.GetItemDate(giveItemId, 35, true));
					int gongFaFTyp = DateFile.instance.GetGongFaFTyp(giveActorId, gongFaId);
					if (DateFile.instance.actorGongFas[giveActorId].ContainsKey(gongFaId) && DateFile.instance.GetGongFaFLevel(giveActorId, gongFaId, false) >= 10 && (gongFaFTyp == bookFTyp || gongFaFTyp == 2))
					{
						// The page is set to 1 and written back to field 33 as ten pipe-separated
						// values, so bookPages needs at least ten entries. The target's favour
						// then drops by grade × 1500, for example 6000 at grade 4.
						bookPages[pageIndex] = 1;
						DateFile.instance.itemsDate[giveItemId][33] = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}", new object[]
						{
							bookPages[0],
							bookPages[1],
							bookPages[2],
							bookPages[3],
							bookPages[4],
							bookPages[5],
							bookPages[6],
							bookPages[7],
							bookPages[8],
							bookPages[9]
						});
						DateFile.instance.ChangeFavor(giveActorId, -(bookGrade * 1500), true, true);
						DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
						changeEvent = 9512;
					}
					else
					{
						DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
						changeEvent = 9513;
					}
				}
				else
				{
					// Favour divided by 3000 and the target's skill at 501 + bookType − 4 must
					// both reach the book grade. Example: favour 15000 gives 5, so with skill 7 a
					// grade-5 book passes and a grade-6 book fails.
					int favorLevel = DateFile.instance.GetActorFavor(false, mianActorID, giveActorId, false, false) / 3000;
					if (Mathf.Min(this.GetSkillValue(giveActorId, 501 + bookType - 4), favorLevel) >= bookGrade)
					{
						bookPages[pageIndex] = 1;
						DateFile.instance.itemsDate[giveItemId][33] = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}", new object[]
						{
							bookPages[0],
							bookPages[1],
							bookPages[2],
							bookPages[3],
							bookPages[4],
							bookPages[5],
							bookPages[6],
							bookPages[7],
							bookPages[8],
							bookPages[9]
						});
						DateFile.instance.ChangeFavor(giveActorId, -(bookGrade * 1500), true, true);
						DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
						changeEvent = 9512;
					}
					else
					{
						// The book loses one durability whether the page is gained or not.
						DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
						changeEvent = 9513;
					}
				}
			}
			break;
		}
		case 952700001:
			// MianQi is checked after UseWineEvent has raised it. The main actor at 6000 or more
			// wins first, then the target; next comes a target whose gang row (field 19) has entry
			// 2 equal to 1 while its field 47 is not 1.
			this.UseWineEvent(giveActorId, giveItemId);
			if (DateFile.instance.GetActorMianQi(mianActorID) >= 6000)
			{
				changeEvent = 9531;
			}
			else if (DateFile.instance.GetActorMianQi(giveActorId) >= 6000)
			{
				changeEvent = 9534;
			}
			else if (int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(giveActorId, 19, false)), 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(giveActorId, 47, false)) != 1)
			{
				changeEvent = 9528;
			}
			else
			{
				changeEvent = 9533;
			}
			break;
		// Same order as the previous case, without the gang check.
		case 953200001:
			this.UseWineEvent(giveActorId, giveItemId);
			if (DateFile.instance.GetActorMianQi(mianActorID) >= 6000)
			{
				changeEvent = 9531;
			}
			else if (DateFile.instance.GetActorMianQi(giveActorId) >= 6000)
			{
				changeEvent = 9534;
			}
			else
			{
				changeEvent = 9533;
			}
			break;
		case 941500001:
		{
			// Injuries are sorted by injuryDate fields 1 and 2, so one injury can land in both
			// lists. healRate and cureRate are 50 plus the main actor's values 509 and 510.
			bool healed = false;
			List<int> outerInjuries = new List<int>();
			List<int> innerInjuries = new List<int>();
			List<int> injuryIds = new List<int>(DateFile.instance.actorInjuryDate[giveActorId].Keys);
			for (int l = 0; l < injuryIds.Count; l++)
			{
				int injuryId = injuryIds[l];
				if (int.Parse(DateFile.instance.injuryDate[injuryId][1]) > 0)
				{
					outerInjuries.Add(injuryId);
				}
				if (int.Parse(DateFile.instance.injuryDate[injuryId][2]) > 0)
				{
					innerInjuries.Add(injuryId);
				}
			}
			int healRate = 50 + DateFile.instance.GetActorValue(mianActorID, 509, true);
			int cureRate = 50 + DateFile.instance.GetActorValue(mianActorID, 510, true);
			int healValue;
			if (outerInjuries.Count > 0)
			{
				healValue = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(giveItemId, 11, true)));
				if (healValue > 0)
				{
					// One random injury per list is treated. The item's amount is scaled by
					// healRate and cut to a fifth when the injury exceeds three times that.
					// Example: 100 at healRate 150 gives 150; an injury of 500 exceeds 450, so 30
					// is removed.
					int injuryId = outerInjuries[UnityEngine.Random.Range(0, outerInjuries.Count)];
					healValue = healValue * healRate / 100;
					if (DateFile.instance.actorInjuryDate[giveActorId][injuryId] > healValue * 3)
					{
						healValue /= 5;
					}
					DateFile.instance.RemoveInjury(giveActorId, injuryId, -healValue);
					healed = true;
				}
			}
			if (innerInjuries.Count > 0)
			{
				healValue = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(giveItemId, 12, true)));
				if (healValue > 0)
				{
					int injuryId = innerInjuries[UnityEngine.Random.Range(0, innerInjuries.Count)];
					healValue = healValue * healRate / 100;
					if (DateFile.instance.actorInjuryDate[giveActorId][injuryId] > healValue * 3)
					{
						healValue /= 5;
					}
					DateFile.instance.RemoveInjury(giveActorId, injuryId, -healValue);
					healed = true;
				}
			}
			bool poisoned = false;
			// For each of the six poison kinds, cure = item field (61 + m) × 5 × cureRate / 100,
			// cut to a fifth when the poison exceeds three times it. Example: 20 at cureRate 100
			// gives 100; poison 400 exceeds 300, so it drops to 380.
			for (int m = 0; m < 6; m++)
			{
				int actorPoison = int.Parse(DateFile.instance.GetActorDate(giveActorId, 51 + m, false));
				if (actorPoison > 0)
				{
					healValue = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(giveItemId, 61 + m, true)));
					if (healValue > 0)
					{
						healValue = healValue * 5 * cureRate / 100;
						if (actorPoison > healValue * 3)
						{
							healValue /= 5;
						}
						DateFile.instance.actorsDate[giveActorId][51 + m] = Mathf.Max(0, actorPoison - healValue).ToString();
						healed = true;
					}
				}
				// A poisoned medicine raises the target's poison of that kind by ten times the
				// item's value and flags the use as poisoned.
				int itemPoison = int.Parse(DateFile.instance.GetItemDate(giveItemId, 71 + m, true));
				if (itemPoison > 0)
				{
					DateFile.instance.actorsDate[giveActorId][51 + m] = Mathf.Max(0, actorPoison + itemPoison * 10).ToString();
					poisoned = true;
				}
			}
			int itemHealth = int.Parse(DateFile.instance.GetItemDate(giveItemId, 13, true));
			if (itemHealth > 0)
			{
				// When the missing health exceeds the item's value, the value is cut to a fifth,
				// with a minimum of 1. Example: item 50, max 300, health 100: the gap of 200
				// exceeds 50, so health becomes 110. The result is capped at the maximum.
				int maxHealth = ActorMenu.instance.MaxHealth(giveActorId);
				int health = ActorMenu.instance.Health(giveActorId);
				if (health < maxHealth)
				{
					if (maxHealth - health > itemHealth)
					{
						itemHealth = Mathf.Max(itemHealth / 5, 1);
					}
					DateFile.instance.actorsDate[giveActorId][12] = Mathf.Min(health + itemHealth, maxHealth).ToString();
					healed = true;
				}
			}
			// Field 39 × 10, scaled by healRate, is subtracted from the target's MianQi and cut to
			// a fifth when MianQi exceeds it. The result is clamped to 0–8000.
			int mianQiHeal = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(giveItemId, 39, true))) * 10;
			if (mianQiHeal > 0)
			{
				int actorMianQi = DateFile.instance.GetActorMianQi(giveActorId);
				if (actorMianQi > 0)
				{
					mianQiHeal = mianQiHeal * healRate / 100;
					if (actorMianQi > mianQiHeal)
					{
						mianQiHeal /= 5;
					}
					DateFile.instance.actorsDate[giveActorId][39] = Mathf.Clamp(actorMianQi - mianQiHeal, 0, 8000).ToString();
					healed = true;
				}
			}
			// A poisoned medicine uses the same contest as a poisoned gift. Success yields 9552 or
			// 9554 depending on whether anything was healed, and failure applies the 9175
			// penalties.
			if (poisoned)
			{
				int attackValue = itemGrade * 50 + DateFile.instance.GetActorValue(mianActorID, 510, true);
				int defendValue = DateFile.instance.GetActorValue(giveActorId, 510, true);
				defendValue += actorWariness;
				if (attackValue > defendValue)
				{
					if (healed)
					{
						changeEvent = 9552;
					}
					else
					{
						changeEvent = 9554;
					}
				}
				else
				{
					DateFile.instance.actorLife[giveActorId].Remove(708);
					DateFile.instance.ChangeFavor(giveActorId, -int.Parse(DateFile.instance.GetActorDate(giveActorId, 3, false)), true, true);
					DateFile.instance.AddSocial(giveActorId, mianActorID, 402);
					PeopleLifeAI.instance.AISetMassage(117, giveActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], mianActorID, true);
					DateFile.instance.SetActorMood(mianActorID, -itemMood, 100, false);
					DateFile.instance.SetActorFameList(mianActorID, 105, 1, 0);
					DateFile.instance.SetTalkFavor(giveActorId, 6, -3000);
					changeEvent = 9175;
				}
				this.ChangeGoodnees(3, mianActorID, 50);
			}
			else if (healed)
			{
				changeEvent = 9552;
			}
			else
			{
				changeEvent = 9553;
			}
			// otherValue is always capped at the target's resource 5. For 9552 the base is field
			// 904 × grade: for example 10 × 4 = 40 gives 100 plus a value from 30 to 60. 9553
			// gives 10–60, and 9554 gives 1–6 plus a 6000 favour loss. 9175 has no case here and
			// leaves 0.
			switch (changeEvent)
			{
			case 9552:
			{
				DateFile.instance.ChangeFavor(giveActorId, itemFavor, true, true);
				int rewardBase = int.Parse(DateFile.instance.GetItemDate(giveItemId, 904, true)) * itemGrade;
				otherValue = Mathf.Min(100 + UnityEngine.Random.Range(rewardBase * 75 / 100, rewardBase * 150 / 100 + 1), ActorMenu.instance.ActorResource(giveActorId)[5]);
				DateFile.instance.SetActorFameList(mianActorID, 15, 1, giveActorId);
				break;
			}
			case 9553:
				otherValue = Mathf.Min(10 + UnityEngine.Random.Range(0, 51), ActorMenu.instance.ActorResource(giveActorId)[5]);
				break;
			case 9554:
				DateFile.instance.ChangeFavor(giveActorId, -6000, true, true);
				otherValue = Mathf.Min(1 + UnityEngine.Random.Range(0, 6), ActorMenu.instance.ActorResource(giveActorId)[5]);
				DateFile.instance.SetActorFameList(mianActorID, 703, 1, 0);
				break;
			}
			// The medicine, still in the player's pack, is consumed in every outcome, after the
			// effects have read its fields.
			if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 6, true)) == 1)
			{
				DateFile.instance.LoseItem(mianActorID, giveItemId, 1, true, true);
			}
			else
			{
				DateFile.instance.ChangeItemHp(mianActorID, giveItemId, -1, 0, true);
			}
			// Moves otherValue of resource 5 between the two actors; on the 9175 path the amount
			// is 0.
			UIDate.instance.ChangeTwoActorResource(giveActorId, mianActorID, 5, otherValue, true);
			break;
		}
		case 941700001:
			// Favour divided by 7500 must reach the item grade; a grade-2 item needs at least
			// 15000. Below that the case only sets 9557.
			if (DateFile.instance.GetActorFavor(false, mianActorID, giveActorId, false, false) / 7500 < itemGrade)
			{
				changeEvent = 9557;
			}
			else
			{
				// The base rate is 400, replaced by 300, 350, 450 or 500 for goodness values 1 to
				// 4.
				int rate = 400;
				switch (DateFile.instance.GetActorGoodness(giveActorId))
				{
				case 1:
					rate = 300;
					break;
				case 2:
					rate = 350;
					break;
				case 3:
					rate = 450;
					break;
				case 4:
					rate = 500;
					break;
				}
				// The rate shrinks by 5 percent per unit of the favour value read with the third
				// argument true. Example: 400 with 4 gives 320, and field 905 of 1000 then gives
				// otherValue 3200. The amount is only passed to BackToMassageWindow here.
				rate = rate * (100 - DateFile.instance.GetActorFavor(false, mianActorID, giveActorId, true, false) * 5) / 100;
				otherValue = int.Parse(DateFile.instance.GetItemDate(giveItemId, 905, true)) * rate / 100;
				changeEvent = 9556;
			}
			break;
		case 956500001:
			// Same decision order as the first wine case, with this case's own event ids.
			this.UseWineEvent(giveActorId, giveItemId);
			if (DateFile.instance.GetActorMianQi(mianActorID) >= 6000)
			{
				changeEvent = 9569;
			}
			else if (DateFile.instance.GetActorMianQi(giveActorId) >= 6000)
			{
				changeEvent = 9572;
			}
			else if (int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(giveActorId, 19, false)), 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(giveActorId, 47, false)) != 1)
			{
				changeEvent = 9566;
			}
			else
			{
				changeEvent = 9571;
			}
			break;
		case 957000001:
			// Same as the previous case, without the gang check.
			this.UseWineEvent(giveActorId, giveItemId);
			if (DateFile.instance.GetActorMianQi(mianActorID) >= 6000)
			{
				changeEvent = 9569;
			}
			else if (DateFile.instance.GetActorMianQi(giveActorId) >= 6000)
			{
				changeEvent = 9572;
			}
			else
			{
				changeEvent = 9571;
			}
			break;
		case 941900001:
			// Checked in order: grade 8 or more gives 9576, an item id not divisible by 5 gives
			// 9575, and then fields 2006 − 2009 must reach 150 − min(target value 516 / 5, 120).
			// Example: 300 gives 60, so the threshold is 90.
			if (itemGrade >= 8)
			{
				changeEvent = 9576;
			}
			else if (giveItemId % 5 != 0)
			{
				changeEvent = 9575;
			}
			else if (int.Parse(DateFile.instance.GetItemDate(giveItemId, 2006, true)) - int.Parse(DateFile.instance.GetItemDate(giveItemId, 2009, true)) >= 150 - Mathf.Min(DateFile.instance.GetActorValue(giveActorId, 516, true) / 5, 120))
			{
				// The pool holds every cricket entry with field 5 equal to 1 and the same field 97
				// as the item's type. Each entry is repeated field 6 times, so the draw is
				// weighted. An empty pool makes the index access throw.
				int cricketType = int.Parse(DateFile.instance.cricketDate[int.Parse(DateFile.instance.GetItemDate(giveItemId, 2002, true))][97]);
				List<int> cricketPool = new List<int>();
				List<int> cricketIds = new List<int>(DateFile.instance.cricketDate.Keys);
				for (int j = 0; j < cricketIds.Count; j++)
				{
					int cricketId = cricketIds[j];
					if (int.Parse(DateFile.instance.cricketDate[cricketId][5]) == 1 && int.Parse(DateFile.instance.cricketDate[cricketId][97]) == cricketType)
					{
						for (int k = 0; k < int.Parse(DateFile.instance.cricketDate[cricketId][6]); k++)
						{
							cricketPool.Add(cricketId);
						}
					}
				}
				// otherValue carries the id of the newly made item. The listed fields are copied
				// from the given item so the new cricket keeps them.
				otherValue = DateFile.instance.MakeNewItem(10000, 0, 0, 50, 20);
				GetQuquWindow.instance.MakeQuqu(otherValue, cricketPool[UnityEngine.Random.Range(0, cricketPool.Count)], 0);
				DateFile.instance.itemsDate[otherValue][901] = DateFile.instance.itemsDate[giveItemId][901];
				DateFile.instance.itemsDate[otherValue][902] = DateFile.instance.itemsDate[giveItemId][902];
				DateFile.instance.itemsDate[otherValue][2004] = DateFile.instance.itemsDate[giveItemId][2004];
				DateFile.instance.itemsDate[otherValue][2006] = DateFile.instance.itemsDate[giveItemId][2006];
				DateFile.instance.itemsDate[otherValue][2007] = DateFile.instance.itemsDate[giveItemId][2007];
				DateFile.instance.itemsDate[otherValue][2009] = DateFile.instance.itemsDate[giveItemId][2009];
				DateFile.instance.itemsDate[otherValue][2010] = DateFile.instance.itemsDate[giveItemId][2010];
				DateFile.instance.itemsDate[otherValue][2011] = DateFile.instance.itemsDate[giveItemId][2011];
				changeEvent = 9573;
			}
			else
			{
				changeEvent = 9574;
			}
			break;
		}
		// The item window closes before the coroutine waits 0.2 seconds and returns to the message
		// window with the result.
		this.CloseItemsWidow();
		base.StartCoroutine(this.BackToMassageWindow(0.2f, giveItemId, changeEvent, otherValue));
	}

	/// <summary>
	/// Shared effect of the wine kinds. Favour starts at field 102 × 2: a 202 match doubles it
	/// again with half mood and flag 207, a 203 match sets it to −100 with flag 208, and otherwise
	/// the target gets a quarter of the mood. Both actors then gain 500 + grade² × 30 MianQi (770
	/// at grade 3), each less its own GetDeferDefuse and never below 0. Finally the main actor uses
	/// the item on itself and on the target. Callers read MianQi only after this runs.
	/// </summary>
	private void UseWineEvent(int giveActorId, int giveItemId)
	{
		int mianActorId = DateFile.instance.MianActorID();
		int itemKind = int.Parse(DateFile.instance.GetItemDate(giveItemId, 5, true));
		int favorChange = int.Parse(DateFile.instance.GetItemDate(giveItemId, 102, true)) * 2;
		int moodValue = int.Parse(DateFile.instance.GetItemDate(giveItemId, 103, true));
		if (itemKind == int.Parse(DateFile.instance.GetActorDate(giveActorId, 202, false)))
		{
			favorChange *= 2;
			DateFile.instance.SetActorMood(giveActorId, moodValue / 2, 100, false);
			DateFile.instance.actorsDate[giveActorId][207] = "1";
		}
		else if (itemKind == int.Parse(DateFile.instance.GetActorDate(giveActorId, 203, false)))
		{
			favorChange = -100;
			DateFile.instance.actorsDate[giveActorId][208] = "1";
		}
		else
		{
			DateFile.instance.SetActorMood(giveActorId, moodValue / 4, 100, false);
		}
		DateFile.instance.ChangeFavor(giveActorId, favorChange, false, false);
		int itemGrade = int.Parse(DateFile.instance.GetItemDate(giveItemId, 8, true));
		int mianQiValue = 500 + itemGrade * itemGrade * 30;
		ActorMenu.instance.ChangeMianQi(mianActorId, Mathf.Max(mianQiValue - BattleVaule.instance.GetDeferDefuse(true, mianActorId, false, 2, 0), 0), 5);
		ActorMenu.instance.ChangeMianQi(giveActorId, Mathf.Max(mianQiValue - BattleVaule.instance.GetDeferDefuse(false, giveActorId, false, 2, 0), 0), 5);
		DateFile.instance.AIUseItem(false, mianActorId, mianActorId, giveItemId, 0, false, false, 1);
		DateFile.instance.AIUseItem(false, mianActorId, giveActorId, giveItemId, 0, true, false, 1);
	}

	/// <summary>
	/// Stores the action kind that SetItem later branches on, refreshes the actor list, and slides
	/// the message window left while the picker slides in from x = 800 to 450.
	/// </summary>
	public void ShowActorsWindow(int chooseId)
	{
		this.massageItemTyp = chooseId;
		this.GetActor();
		this.actorWindow.transform.localPosition = new Vector3(800f, 0f, 0f);
		this.massageWindow.transform.DOLocalMoveX(-200f, 0.2f, false).SetEase(Ease.OutBack);
		this.actorWindow.SetActive(true);
		this.actorWindow.GetComponent<RectTransform>().DOLocalMoveX(450f, 0.2f, false).SetEase(Ease.OutBack);
		// Each Graphic is set to alpha 0 instantly and then faded to 1 over the same 0.2 seconds
		// as the slide.
		Component[] componentsInChildren = this.actorWindow.GetComponentsInChildren<Component>();
		foreach (Component component in componentsInChildren)
		{
			if (component is Graphic)
			{
				(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				(component as Graphic).CrossFadeAlpha(1f, 0.2f, true);
			}
		}
		this.useActorButton.interactable = false;
		this.useActorButton.gameObject.SetActive(true);
		this.itemMask.SetActive(true);
		this.itemWindowIsShow = true;
	}

	/// <summary>
	/// Reverses ShowActorsWindow: the message window slides back to 0 while the picker fades out
	/// and slides away.
	/// </summary>
	public void CloseActorsWidow()
	{
		this.useActorButton.gameObject.SetActive(false);
		this.massageWindow.transform.DOLocalMoveX(0f, 0.2f, false).SetEase(Ease.OutBack);
		Component[] componentsInChildren = this.actorWindow.GetComponentsInChildren<Component>();
		foreach (Component component in componentsInChildren)
		{
			if (component is Graphic)
			{
				(component as Graphic).CrossFadeAlpha(0f, 0.2f, true);
			}
		}
		// Deactivating the panel, hiding the mask and clearing itemWindowIsShow wait for
		// OnComplete, so the slide and fade finish before the panel disappears.
		this.actorWindow.GetComponent<RectTransform>().DOLocalMoveX(800f, 0.2f, false).SetEase(Ease.OutBack).OnComplete(delegate
		{
			this.actorWindow.SetActive(false);
			this.itemMask.SetActive(false);
			this.itemWindowIsShow = false;
		});
	}
}
