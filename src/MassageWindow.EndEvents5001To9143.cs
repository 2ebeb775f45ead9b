/*
 * Handles the player's choice at the end of a conversation event. Each method reads the other
 * actor's id from mianEventDate[1] and the chosen option from eventValue[1], then applies favor,
 * mood, social, fame, gang or technique changes through DateFile. It then either opens a follow-up
 * window through EndEventChangeMassageWindow or returns to the talk page. Several methods rebuild
 * mianEventDate as {0, actor, old slot 2, actor, value}, so the next window receives a computed
 * value in slot 4. EndEvent9004_1 fills massageGetGongFas with eligible techniques and
 * EndEvent9143_1 later reads that set, so the former must run first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class MassageWindow : MonoBehaviour
{
	private void EndEvent5001_1()
	{
		// Creates an item from the id in mianEventDate[3] and gives it to the main actor, then
		// removes mission 10001; MakeNewItem's return is the new item id that GetItem receives.
		int num = DateFile.instance.MakeNewItem(this.mianEventDate[3], 0, 0, 100, 20);
		DateFile.instance.GetItem(DateFile.instance.MianActorID(), num, 1, false, 0, 0);
		MissionSystem.instance.RemoveMission(10001);
	}

	private void EndEvent9001_1()
	{
		// num is the partner in the talk and num2 the main actor; the goodness of both drives the
		// option 1 favor choice.
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int actorGoodness2 = DateFile.instance.GetActorGoodness(num2);
		int num3 = DateFile.instance.TalkGetFavor();
		switch (this.eventValue[1])
		{
		// Same goodness gives four times the base talk favor; the two cross pairings of 1 or 2
		// against 3 or 4 set a flat -1000; any other mix gives double. For example, base favor 300
		// with equal goodness yields 1200.
		case 1:
			if (actorGoodness == actorGoodness2)
			{
				DateFile.instance.SetTalkFavor(num, 0, num3 * 4);
				this.EndEventChangeMassageWindow(9101);
			}
			else if ((actorGoodness == 1 || actorGoodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
			{
				DateFile.instance.SetTalkFavor(num, 0, -1000);
				this.EndEventChangeMassageWindow(9102);
			}
			else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (actorGoodness == 3 || actorGoodness == 4))
			{
				DateFile.instance.SetTalkFavor(num, 0, -1000);
				this.EndEventChangeMassageWindow(9102);
			}
			else
			{
				DateFile.instance.SetTalkFavor(num, 0, num3 * 2);
				this.EndEventChangeMassageWindow(9103);
			}
			DateFile.instance.ChangeActorLifeFace(num, 0, 1);
			break;
		// Clears life record 708 on the partner. When the partner's favor toward the main actor is
		// not positive, the first time adds social 401 and the next time 402, each with its own AI
		// message; once both exist nothing new is added.
		case 3:
			DateFile.instance.actorLife[num].Remove(708);
			int actorFavor = DateFile.instance.GetActorFavor(false, num2, num, false, false);
			if (actorFavor <= 0)
			{
				if (!DateFile.instance.GetActorSocial(num, 401, false, false).Contains(num2))
				{
					DateFile.instance.AddSocial(num, num2, 401);
					PeopleLifeAI.instance.AISetMassage(38, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
				}
				else if (!DateFile.instance.GetActorSocial(num, 402, false, false).Contains(num2))
				{
					DateFile.instance.AddSocial(num, num2, 402);
					PeopleLifeAI.instance.AISetMassage(39, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
				}
			}
			// Mood change is the negated favor divided by 2000 with integer division: favor 10000
			// gives -5, favor -4000 gives +2, and favor 1999 gives 0.
			DateFile.instance.SetActorMood(num, -(actorFavor / 2000), 100, false);
			DateFile.instance.ChangeFavor(num, -6000, true, true);
			break;
		// Adds social 301 from the main actor to the partner, lifts both moods by 5, records fame
		// entry 1 both ways, and opens window 9191 plus the partner's goodness.
		case 4:
			DateFile.instance.AddSocial(num2, num, 301);
			DateFile.instance.SetActorMood(num, 5, 100, false);
			DateFile.instance.SetActorMood(num2, 5, 100, false);
			DateFile.instance.SetActorFameList(num2, 1, 1, num);
			DateFile.instance.SetActorFameList(num, 1, 1, num2);
			PeopleLifeAI.instance.AISetMassage(45, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
			DateFile.instance.ChangeActorLifeFace(num, 0, 2);
			this.EndEventChangeMassageWindow(9191 + actorGoodness);
			break;
		case 5:
			DateFile.instance.AddSocial(num2, num, 308);
			DateFile.instance.AddActorScore(5, 100);
			DateFile.instance.SetActorMood(num, 25, 100, false);
			DateFile.instance.SetActorMood(num2, 25, 100, false);
			DateFile.instance.SetActorFameList(num2, 3, 1, num);
			DateFile.instance.SetActorFameList(num, 3, 1, num2);
			PeopleLifeAI.instance.AISetMassage(52, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
			DateFile.instance.ChangeActorLifeFace(num, 0, 5);
			this.EndEventChangeMassageWindow(9196 + actorGoodness);
			break;
		case 6:
		{
			// num4 and num5 are field 14 of the main actor and the partner. num6 is the threshold
			// loveScore must reach: field 15 plus (10 - |field 20|) * 200, so field 15 = 100 and
			// field 20 = -3 give 100 + 7 * 200 = 1500.
			int num4 = int.Parse(DateFile.instance.GetActorDate(num2, 14, false));
			int num5 = int.Parse(DateFile.instance.GetActorDate(num, 14, false));
			int num6 = int.Parse(DateFile.instance.GetActorDate(num, 15, true)) + (10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num, 20, false)))) * 200;
			// The score starts at 200 when field 14 differs between the two, or when it matches
			// and the partner's field 21 is nonzero; otherwise it stays 0 and only a threshold of
			// 0 or less lets it pass.
			int loveScore = ((int.Parse(DateFile.instance.GetActorDate(num, 21, false)) != 0 && num4 == num5) || num4 != num5) ? 200 : 0;
			if (loveScore > 0)
			{
				loveScore += ((num4 == 2) ? 300 : 0);
				loveScore += ((num4 == num5) ? 300 : 0);
				// Bonuses come first: main actor field 15 and fame, closeness of field 11 (10
				// minus the difference, times 20), and favor / 40. Penalties follow: field 209 /
				// 10 + 300 for each life record 306 or 309 held, 600 for each nonzero field 2, and
				// 300 for each zero field 24.
				loveScore += int.Parse(DateFile.instance.GetActorDate(num2, 15, true));
				loveScore += DateFile.instance.GetActorFame(num2);
				loveScore += (10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num2, 11, false)) - int.Parse(DateFile.instance.GetActorDate(num, 11, false)))) * 20;
				loveScore += DateFile.instance.GetActorFavor(false, num2, num, false, false) / 40;
				int num7 = int.Parse(DateFile.instance.GetActorDate(num2, 209, true)) / 10 + 300;
				int num8 = int.Parse(DateFile.instance.GetActorDate(num, 209, true)) / 10 + 300;
				// If the partner already holds social 312, it subtracts num8 when that list lacks
				// the main actor; when it includes them it subtracts -300, which adds 300.
				if (DateFile.instance.HaveLifeDate(num, 312))
				{
					loveScore -= ((!DateFile.instance.GetActorSocial(num, 312, false, false).Contains(num2)) ? (num8) : -300);
				}
				loveScore -= (DateFile.instance.HaveLifeDate(num2, 306) ? num7 : 0);
				loveScore -= (DateFile.instance.HaveLifeDate(num, 306) ? num8 : 0);
				loveScore -= (DateFile.instance.HaveLifeDate(num2, 309) ? num7 : 0);
				loveScore -= (DateFile.instance.HaveLifeDate(num, 309) ? num8 : 0);
				loveScore -= ((int.Parse(DateFile.instance.GetActorDate(num2, 2, false)) != 0) ? 600 : 0);
				loveScore -= ((int.Parse(DateFile.instance.GetActorDate(num, 2, false)) != 0) ? 600 : 0);
				loveScore -= ((int.Parse(DateFile.instance.GetActorDate(num2, 24, true)) != 0) ? 0 : 300);
				loveScore -= ((int.Parse(DateFile.instance.GetActorDate(num, 24, true)) != 0) ? 0 : 300);
			}
			// Success hands off to SetLoveSocial with window 9201 plus goodness. Failure records
			// social 312 from the main actor to the partner, lowers the main actor's mood by 10
			// and opens 9206 plus goodness.
			if (loveScore >= num6)
			{
				this.SetLoveSocial(num2, num, 9201 + actorGoodness);
				DateFile.instance.ChangeActorLifeFace(num, 0, 2);
			}
			else
			{
				DateFile.instance.AddSocial(num2, num, 312);
				DateFile.instance.SetActorMood(num2, -10, 100, false);
				this.EndEventChangeMassageWindow(9206 + actorGoodness);
			}
			break;
		}
		case 7:
			this.SetSpouseSocial(num2, num, 9211 + actorGoodness);
			DateFile.instance.ChangeActorLifeFace(num, 0, 5);
			break;
		case 8:
		{
			// The main actor's field 14 decides whether they fill the first parent argument (value
			// 1) or the second (value 2) of AddActorChildrenSocial; the unused one is -1, and any
			// other value leaves both -1. Case 9 mirrors this with the roles swapped.
			int num9 = int.Parse(DateFile.instance.GetActorDate(num2, 14, false));
			int male = (num9 != 1) ? -1 : num2;
			int female = (num9 != 2) ? -1 : num2;
			DateFile.instance.AddActorChildrenSocial(male, female, num, 304);
			DateFile.instance.SetActorMood(num2, 10, 100, false);
			DateFile.instance.SetActorMood(num, 10, 100, false);
			DateFile.instance.SetActorFameList(num2, 7, 1, num);
			DateFile.instance.SetActorFameList(num, 9, 1, num2);
			// Message ids are offset by field 14: 42 plus the partner's value for the main actor's
			// message, and 78 plus the main actor's value for the partner's.
			PeopleLifeAI.instance.AISetMassage(42 + int.Parse(DateFile.instance.GetActorDate(num, 14, false)), num2, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				num
			}, -1, true);
			PeopleLifeAI.instance.AISetMassage(78 + num9, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				num2
			}, -1, true);
			DateFile.instance.AddActorScore(6, 100);
			DateFile.instance.ChangeActorLifeFace(num, 0, 5);
			break;
		}
		case 9:
		{
			int num10 = int.Parse(DateFile.instance.GetActorDate(num, 14, false));
			int male2 = (num10 != 1) ? -1 : num;
			int female2 = (num10 != 2) ? -1 : num;
			DateFile.instance.AddActorChildrenSocial(male2, female2, num2, 304);
			DateFile.instance.SetActorMood(num2, 10, 100, false);
			DateFile.instance.SetActorMood(num, 10, 100, false);
			DateFile.instance.SetActorFameList(num2, 9, 1, num);
			DateFile.instance.SetActorFameList(num, 7, 1, num2);
			PeopleLifeAI.instance.AISetMassage(42 + int.Parse(DateFile.instance.GetActorDate(num2, 14, false)), num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				num2
			}, -1, true);
			PeopleLifeAI.instance.AISetMassage(78 + num10, num2, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[]
			{
				num
			}, -1, true);
			DateFile.instance.AddActorScore(7, 100);
			DateFile.instance.ChangeActorLifeFace(num, 0, 5);
			break;
		}
		}
		// When the place actor panel is showing, rebuilds it so changed relations appear at once.
		if (UIMove.instance.movePlaceActorIn)
		{
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		}
	}

	private void EndEvent9002_1()
	{
		// num3 is the partner's field 19, used as a gang id for the GetGangDate lookups in cases 4
		// and 5.
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int num3 = int.Parse(DateFile.instance.GetActorDate(num, 19, false));
		switch (this.eventValue[1])
		{
		case 1:
			this.EndEventChangeMassageWindow(this.mianEventDate[5]);
			return;
		case 2:
			this.EndEventChangeMassageWindow(9115 + actorGoodness);
			return;
		case 3:
		{
			// Counts qualifying items and stops at 3. The item in the main actor's field 312
			// counts if its item field 901 is positive, then each carried item whose field 5 is 19
			// and field 901 is positive. Three or more opens 9123 plus goodness; fewer opens 9100.
			int num4 = 0;
			int num5 = int.Parse(DateFile.instance.GetActorDate(num2, 312, false));
			if (num5 > 0 && int.Parse(DateFile.instance.GetItemDate(num5, 901, true)) > 0)
			{
				num4++;
			}
			List<int> list = new List<int>(DateFile.instance.actorItemsDate[num2].Keys);
			int num6 = 0;
			while (num6 < list.Count)
			{
				int num7 = list[num6];
				if (int.Parse(DateFile.instance.GetItemDate(num7, 5, true)) == 19 && int.Parse(DateFile.instance.GetItemDate(num7, 901, true)) > 0)
				{
					num4++;
				}
				if (num4 >= 3)
				{
					break;
				}
				num6++;
			}
			if (num4 >= 3)
			{
				this.EndEventChangeMassageWindow(9123 + actorGoodness);
				return;
			}
			this.EndEventChangeMassageWindow(9100);
			return;
		}
		case 4:
			// Gang field 2 equal to 1 leads on to the field 10 check: a value of 2 opens 9284 with
			// no favor test. Otherwise, favor under column 17 of the goodness table opens 9285,
			// and favor at or above it opens 9286. Gang field 2 not equal to 1 opens 9287.
			if (int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1)
			{
				if (int.Parse(DateFile.instance.GetGangDate(num3, 10)) != 2)
				{
					if (DateFile.instance.GetActorFavor(false, num2, num, true, false) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num)][17]))
					{
						this.EndEventChangeMassageWindow(9285);
						return;
					}
					this.EndEventChangeMassageWindow(9286);
					return;
				}
				else
				{
					this.EndEventChangeMassageWindow(9284);
				}
				return;
			}
			this.EndEventChangeMassageWindow(9287);
			return;
		case 5:
		{
			// Base percentage is 250 for goodness 0 or any unlisted value, and 200, 225, 275 or
			// 300 for goodness 1 to 4. Favor lowers it by favor * 100 / 60000, so goodness 2 with
			// favor 30000 gives 225 - 50 = 175.
			int num8 = 250;
			switch (actorGoodness)
			{
			case 1:
				num8 = 200;
				break;
			case 2:
				num8 = 225;
				break;
			case 3:
				num8 = 275;
				break;
			case 4:
				num8 = 300;
				break;
			}
			// isGang decides which of the two shop flags is set; exactly one of them is true.
			bool isGang = int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1;
			int percentage = num8 - DateFile.instance.GetActorFavor(false, num2, num, false, false) * 100 / 60000;
			BookShopSystem.instance.OpenShopWindow(num, percentage, !isGang, isGang);
			this.BackToTalkMianPage();
			return;
		}
		case 6:
			this.EndEventChangeMassageWindow(9361 + actorGoodness);
			return;
		default:
			return;
		}
	}

	private void EndEvent9002_4()
	{
		int num = this.mianEventDate[1];
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		// num2 is 10 minus the absolute field 20, so field 20 = -7 gives 3.
		int num2 = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num, 20, false)));
		switch (actorGoodness)
		{
		// Goodness 0 passes num2 cubed times 100 in slot 4, so num2 = 3 gives 2700. Goodness 2, 4
		// and any other value keep mianEventDate unchanged and only open the window.
		case 0:
			this.mianEventDate = new int[]
			{
				0,
				num,
				this.mianEventDate[2],
				num,
				num2 * num2 * num2 * 100
			};
			break;
		case 1:
		{
			// Finds the highest of actor values 501 to 516, starting from 516 as index 15. The
			// comparison is strict, so ties keep the earlier winner, and 516 keeps its place if
			// nothing beats it. The winning offset 0-15 goes into slot 4.
			int num3 = 15;
			int num4 = DateFile.instance.GetActorValue(num, 516, true);
			for (int i = 0; i < 16; i++)
			{
				int actorValue = DateFile.instance.GetActorValue(num, 501 + i, true);
				if (actorValue > num4)
				{
					num4 = actorValue;
					num3 = i;
				}
			}
			this.mianEventDate = new int[]
			{
				0,
				num,
				this.mianEventDate[2],
				num,
				num3
			};
			break;
		}
		// Slot 4 is 4 + num2 / 5 limited to 4..5: num2 of 0-4 gives 4, and 5-10 gives 5.
		case 3:
			this.mianEventDate = new int[]
			{
				0,
				num,
				this.mianEventDate[2],
				num,
				Mathf.Clamp(4 + num2 / 5, 4, 5)
			};
			break;
		}
		this.EndEventChangeMassageWindow(9260 + actorGoodness);
	}

	private void EndEvent9003_1()
	{
		int num = this.mianEventDate[1];
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		switch (this.eventValue[1])
		{
		case 1:
			// Option 1 is refused with 9274 plus goodness when 10 - |field 20| reaches the world
			// level plus 4. Otherwise the partner joins the family, the manpower display is
			// refreshed and 9128 plus goodness opens.
			if (10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num, 20, false))) >= DateFile.instance.GetWorldXXLevel(false) + 4)
			{
				this.EndEventChangeMassageWindow(9274 + actorGoodness);
			}
			else
			{
				DateFile.instance.AddActorToFamily(num, true);
				UIDate.instance.UpdateManpower();
				this.EndEventChangeMassageWindow(9128 + actorGoodness);
			}
			break;
		case 2:
			this.EndEventChangeMassageWindow(9133 + actorGoodness);
			break;
		}
		if (UIMove.instance.movePlaceActorIn)
		{
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		}
	}

	private void EndEvent9004_1()
	{
		// Cleared on every call so EndEvent9143_1 never sees candidates left from an earlier talk;
		// only the gang branch of option 1 refills it.
		this.massageGetGongFas.Clear();
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int num3 = int.Parse(DateFile.instance.GetActorDate(num, 19, false));
		bool flag = int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1;
		// num4 is the highest technique tier that may be taught; by default it is the main actor's
		// field 65 / 25, so 130 gives 5.
		int num4 = int.Parse(DateFile.instance.GetActorDate(num2, 65, true)) / 25;
		if (this.eventValue[1] == 1)
		{
			// Option 1: a gang partner whose gang field 10 isn't 2 and whose favor is below the
			// goodness threshold refuses outright with 9228. Otherwise, for gangs, values of 100
			// or more give a tier limit of gangPartValue / 100 - 1, at least 1 (350 gives 2, 150
			// gives 1, 99 gives 0). Non-gang partners use favor / 6000.
			if (int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1 && int.Parse(DateFile.instance.GetGangDate(num3, 10)) != 2 && DateFile.instance.GetActorFavor(false, num2, num, true, false) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num)][17]))
			{
				this.EndEventChangeMassageWindow(9228);
				return;
			}
			int gangPartValue = DateFile.instance.GetGangPartValue(num3);
			int num5 = (gangPartValue >= 100) ? Mathf.Max(gangPartValue / 100 - 1, 1) : 0;
			num4 = ((!flag) ? (DateFile.instance.GetActorFavor(false, num2, num, false, false) / 6000) : num5);
		}
		// Candidates are the partner's techniques with a tier at or under the limit that the main
		// actor lacks; for gangs they must also belong to that gang through gongFaDate column 3.
		// Keys come from a dictionary, so Add never meets a duplicate.
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		if (DateFile.instance.actorGongFas.ContainsKey(num))
		{
			List<int> list = new List<int>(DateFile.instance.actorGongFas[num].Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int num6 = list[i];
				int num7 = int.Parse(DateFile.instance.gongFaDate[num6][2]);
				if (num7 <= num4 && !DateFile.instance.actorGongFas[num2].ContainsKey(num6))
				{
					if (flag && int.Parse(DateFile.instance.gongFaDate[num6][3]) != num3)
					{
						continue;
					}
					dictionary.Add(num6, num7);
				}
			}
		}
		// val is the candidate with the lowest tier below 10, taking the first found on ties; it
		// stays 0 when there are no candidates.
		int val = 0;
		if (dictionary.Count > 0)
		{
			int num8 = 10;
			List<int> list2 = new List<int>(dictionary.Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				int num9 = list2[j];
				int num10 = int.Parse(DateFile.instance.gongFaDate[num9][2]);
				if (num10 < num8)
				{
					num8 = num10;
					val = num9;
				}
			}
		}
		switch (this.eventValue[1])
		{
		// Gang partners pass the whole candidate set on to a later choice: 9229 when gang field 10
		// isn't 2, or 9142 plus the gang id when it is. Non-gang partners get the single
		// lowest-tier technique in slot 4 and window 9158. No candidates opens 9159.
		case 1:
			if (flag)
			{
				if (dictionary.Count > 0)
				{
					this.massageGetGongFas = new Dictionary<int, int>(dictionary);
					if (int.Parse(DateFile.instance.GetGangDate(num3, 10)) != 2)
					{
						this.EndEventChangeMassageWindow(9229);
						return;
					}
					this.EndEventChangeMassageWindow(9142 + num3);
					return;
				}
				else
				{
					this.EndEventChangeMassageWindow(9159);
				}
				return;
			}
			else
			{
				if (val > 0)
				{
					this.mianEventDate = new int[]
					{
						0,
						num,
						this.mianEventDate[2],
						num,
						val
					};
					this.EndEventChangeMassageWindow(9158);
					return;
				}
				this.EndEventChangeMassageWindow(9159);
				return;
			}
		// Option 2 succeeds when the main actor's value 601 plus the technique's column 1 exceeds
		// tier * 50 plus the partner's wariness, so tier 3 with wariness 40 needs more than 190.
		// Either way, favor drops through talk slot 7 by -1000.
		case 2:
			if (val > 0)
			{
				int num11 = int.Parse(DateFile.instance.gongFaDate[val][2]) * 50 + DateFile.instance.GetActorWariness(num);
				int actorValue2 = DateFile.instance.GetActorValue(num2, 601 + int.Parse(DateFile.instance.gongFaDate[val][1]), true);
				if (actorValue2 > num11)
				{
					this.mianEventDate = new int[]
					{
						0,
						num,
						this.mianEventDate[2],
						num,
						val
					};
					this.EndEventChangeMassageWindow(9160);
				}
				else
				{
					this.EndEventChangeMassageWindow(9161);
				}
			}
			else
			{
				this.EndEventChangeMassageWindow(9161);
			}
			DateFile.instance.SetTalkFavor(num, 7, -1000);
			return;
		default:
			return;
		}
	}

	private void EndEvent9005_1()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		DateFile.instance.SetActorXXChange(num2, 5, false, false);
		// Cases 4 to 6 each clear record 708, lower favor by the partner's field 3 value, add a
		// social entry and an AI message, and shift the main actor's goodness. They differ only in
		// social id (402, 401, 402), message (118, 119, 126) and goodness target (4, 4, 2).
		switch (this.eventValue[1])
		{
		case 4:
			DateFile.instance.actorLife[num].Remove(708);
			DateFile.instance.ChangeFavor(num, -int.Parse(DateFile.instance.GetActorDate(num, 3, false)), true, true);
			DateFile.instance.AddSocial(num, num2, 402);
			PeopleLifeAI.instance.AISetMassage(118, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
			DateFile.instance.SetActorXXChange(num2, 5, false, false);
			this.ChangeGoodnees(4, num2, 25);
			return;
		case 5:
			DateFile.instance.actorLife[num].Remove(708);
			DateFile.instance.ChangeFavor(num, -int.Parse(DateFile.instance.GetActorDate(num, 3, false)), true, true);
			DateFile.instance.AddSocial(num, num2, 401);
			PeopleLifeAI.instance.AISetMassage(119, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
			DateFile.instance.SetActorXXChange(num2, 5, false, false);
			this.ChangeGoodnees(4, num2, 25);
			return;
		case 6:
			DateFile.instance.actorLife[num].Remove(708);
			DateFile.instance.ChangeFavor(num, -int.Parse(DateFile.instance.GetActorDate(num, 3, false)), true, true);
			DateFile.instance.AddSocial(num, num2, 402);
			PeopleLifeAI.instance.AISetMassage(126, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
			DateFile.instance.SetActorXXChange(num2, 5, false, false);
			this.ChangeGoodnees(2, num2, 25);
			return;
		default:
			this.EndEventChangeMassageWindow(this.mianEventDate[5]);
			return;
		}
	}

	private void EndEvent9006_1()
	{
		// eventValue[1] here is the next window id itself, not an option index.
		this.EndEventChangeMassageWindow(this.eventValue[1]);
	}

	private void EndEvent9006_9()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int num3 = int.Parse(DateFile.instance.GetActorDate(num, 19, false));
		// flag starts true and the check depends on the partner's gang id from field 19. Ids 1 to
		// 5 fail at fame -25 or lower, and ids 11 to 15 fail at fame 25 or higher. Ids 1 and 8
		// also fail when the main actor has field 14 equal to 2 or 1 respectively and field 17
		// equal to 0. Other ids always pass.
		bool flag = true;
		switch (num3)
		{
		case 1:
			if (int.Parse(DateFile.instance.GetActorDate(num2, 14, false)) == 2 && int.Parse(DateFile.instance.GetActorDate(num2, 17, false)) == 0)
			{
				flag = false;
			}
			if (DateFile.instance.GetActorFame(num2) <= -25)
			{
				flag = false;
			}
			break;
		case 2:
			if (DateFile.instance.GetActorFame(num2) <= -25)
			{
				flag = false;
			}
			break;
		case 3:
			if (DateFile.instance.GetActorFame(num2) <= -25)
			{
				flag = false;
			}
			break;
		case 4:
			if (DateFile.instance.GetActorFame(num2) <= -25)
			{
				flag = false;
			}
			break;
		case 5:
			if (DateFile.instance.GetActorFame(num2) <= -25)
			{
				flag = false;
			}
			break;
		case 8:
			if (int.Parse(DateFile.instance.GetActorDate(num2, 14, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(num2, 17, false)) == 0)
			{
				flag = false;
			}
			break;
		case 11:
			if (DateFile.instance.GetActorFame(num2) >= 25)
			{
				flag = false;
			}
			break;
		case 12:
			if (DateFile.instance.GetActorFame(num2) >= 25)
			{
				flag = false;
			}
			break;
		case 13:
			if (DateFile.instance.GetActorFame(num2) >= 25)
			{
				flag = false;
			}
			break;
		case 14:
			if (DateFile.instance.GetActorFame(num2) >= 25)
			{
				flag = false;
			}
			break;
		case 15:
			if (DateFile.instance.GetActorFame(num2) >= 25)
			{
				flag = false;
			}
			break;
		}
		if (flag)
		{
			// Passing sets the gang's field 10 to "2" and opens 9229 plus the gang id; failing
			// sets it to "1" and opens 9244 plus the gang id.
			DateFile.instance.gangDate[num3][10] = "2";
			// Gathers members at group levels 4 to 6 of the gang's group entry whose field 47 is
			// 0; a missing group entry leaves the list empty.
			List<int> list = new List<int>();
			int num4 = int.Parse(DateFile.instance.GetGangDate(num3, 3));
			int num5 = int.Parse(DateFile.instance.GetGangDate(num3, 4));
			if (DateFile.instance.gangGroupDate.ContainsKey(num4) && DateFile.instance.gangGroupDate[num4].ContainsKey(num5))
			{
				List<int> list2 = new List<int>(DateFile.instance.gangGroupDate[num4][num5].Keys);
				for (int i = 0; i < list2.Count; i++)
				{
					int num6 = list2[i];
					if (num6 > 3)
					{
						if (num6 < 7)
						{
							List<int> list3 = new List<int>(DateFile.instance.GetGangActor(num3, num6));
							for (int j = 0; j < list3.Count; j++)
							{
								int item = list3[j];
								if (int.Parse(DateFile.instance.GetActorDate(item, 47, false)) == 0)
								{
									list.Add(item);
								}
							}
						}
					}
				}
			}
			if (list.Count > 0)
			{
				// Makes at most 6 random draws with replacement and grants up to 3 of them. Field
				// 47 is re-read before each grant, so a draw is skipped once that field is no
				// longer 0, and repeated picks can use up draws.
				int num7 = 0;
				for (int k = 0; k < 6; k++)
				{
					int num8 = list[UnityEngine.Random.Range(0, list.Count)];
					if (int.Parse(DateFile.instance.GetActorDate(num8, 47, false)) == 0)
					{
						DateFile.instance.OpenActorPartValue(num8, num3);
						DateFile.instance.ChangeFavor(num8, 9000, true, true);
						num7++;
						if (num7 >= 3)
						{
							break;
						}
					}
				}
			}
			this.EndEventChangeMassageWindow(9229 + num3);
			return;
		}
		DateFile.instance.gangDate[num3][10] = "1";
		this.EndEventChangeMassageWindow(9244 + num3);
	}

	private void EndEvent9007_1()
	{
		this.BackToTalkMianPage();
	}

	private void EndEvent9008_1()
	{
		// Default target world id is 16; option 2 uses mianWorldId + 101 and option 3 uses
		// mianWorldId + 1.
		int worldId = 16;
		int num = this.mianEventDate[1];
		// The old 708 record is removed before the Add below, since Dictionary.Add throws when the
		// key already exists. The new record holds the target's gang fields 3 and 4, the main
		// actor id and 3.
		DateFile.instance.actorLife[num].Remove(708);
		switch (this.eventValue[1])
		{
		case 2:
			worldId = DateFile.instance.mianWorldId + 101;
			break;
		case 3:
			worldId = DateFile.instance.mianWorldId + 1;
			break;
		}
		DateFile.instance.actorLife[num].Add(708, new List<int>
		{
			int.Parse(DateFile.instance.GetGangDate(worldId, 3)),
			int.Parse(DateFile.instance.GetGangDate(worldId, 4)),
			DateFile.instance.MianActorID(),
			3
		});
	}

	private void EndEvent9107_1()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int actorGoodness2 = DateFile.instance.GetActorGoodness(num2);
		DateFile.instance.actorLife[num].Remove(708);
		// Same goodness pattern as option 1 of EndEvent9001_1 but with larger multipliers: 12 for
		// equal goodness, 4 for the cross pairings and 8 otherwise, written into talk slot 1.
		int num3 = DateFile.instance.TalkGetFavor();
		if (actorGoodness == actorGoodness2)
		{
			DateFile.instance.SetTalkFavor(num, 1, num3 * 12);
		}
		else if ((actorGoodness == 1 || actorGoodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
		{
			DateFile.instance.SetTalkFavor(num, 1, num3 * 4);
		}
		else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (actorGoodness == 3 || actorGoodness == 4))
		{
			DateFile.instance.SetTalkFavor(num, 1, num3 * 4);
		}
		else
		{
			DateFile.instance.SetTalkFavor(num, 1, num3 * 8);
		}
		DateFile.instance.ChangeActorLifeFace(num, 0, 3);
		this.BackToTalkMianPage();
	}

	private void EndEvent9120_1()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int actorGoodness2 = DateFile.instance.GetActorGoodness(num2);
		// Multiplier is 8 for equal goodness, 2 for the cross pairings and 4 otherwise. Option 1
		// with goodness 4, or option 3 with goodness 2, replaces the result with -1000. The result
		// goes to talk slot 2; EndEvent9279_1 does the same into slot 3.
		int favorValue = DateFile.instance.TalkGetFavor();
		if (actorGoodness == actorGoodness2)
		{
			favorValue *= 8;
		}
		else if ((actorGoodness == 1 || actorGoodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
		{
			favorValue *= 2;
		}
		else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (actorGoodness == 3 || actorGoodness == 4))
		{
			favorValue *= 2;
		}
		else
		{
			favorValue *= 4;
		}
		switch (this.eventValue[1])
		{
		case 1:
			if (actorGoodness == 4)
			{
				favorValue = -1000;
			}
			break;
		case 3:
			if (actorGoodness == 2)
			{
				favorValue = -1000;
			}
			break;
		}
		DateFile.instance.SetTalkFavor(num, 2, favorValue);
		DateFile.instance.ChangeActorLifeFace(num, 0, 1);
		this.BackToTalkMianPage();
	}

	private void EndEvent9279_1()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int actorGoodness2 = DateFile.instance.GetActorGoodness(num2);
		int favorValue = DateFile.instance.TalkGetFavor();
		if (actorGoodness == actorGoodness2)
		{
			favorValue *= 8;
		}
		else if ((actorGoodness == 1 || actorGoodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
		{
			favorValue *= 2;
		}
		else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (actorGoodness == 3 || actorGoodness == 4))
		{
			favorValue *= 2;
		}
		else
		{
			favorValue *= 4;
		}
		switch (this.eventValue[1])
		{
		case 1:
			if (actorGoodness == 4)
			{
				favorValue = -1000;
			}
			break;
		case 3:
			if (actorGoodness == 2)
			{
				favorValue = -1000;
			}
			break;
		}
		DateFile.instance.SetTalkFavor(num, 3, favorValue);
		DateFile.instance.ChangeActorLifeFace(num, 0, 1);
		this.BackToTalkMianPage();
	}

	private void EndEvent9123_1()
	{
		int num = this.mianEventDate[1];
		QuquBattleSystem.instance.ququBattleEnemyId = num;
		// Battle id is |field 20| plus -1, 0 or 1 (Random.Range's integer upper bound is
		// exclusive), clamped to 1..9; a 20% roll then adds 10, giving 11..19. Enemy and id must
		// be set before the window opens.
		QuquBattleSystem.instance.ququBattleId = Mathf.Clamp(Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num, 20, false))) + UnityEngine.Random.Range(-1, 2), 1, 9);
		if (UnityEngine.Random.Range(0, 100) < 20)
		{
			QuquBattleSystem.instance.ququBattleId += 10;
		}
		QuquBattleSystem.instance.ShowQuquBattleWindow();
	}

	private void EndEvent9133_1()
	{
		this.EndEventChangeMassageWindow(9138 + DateFile.instance.GetActorGoodness(this.mianEventDate[1]));
	}

	private void EndEvent9138_1()
	{
		int num = this.mianEventDate[1];
		int num2 = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		DateFile.instance.actorLife[num].Remove(708);
		// Clears record 708 and lowers favor by the partner's field 3; goodness 2 to 4 also adds
		// social 401 with message 115.
		DateFile.instance.ChangeFavor(num, -int.Parse(DateFile.instance.GetActorDate(num, 3, false)), true, true);
		if (actorGoodness == 2 || actorGoodness == 3 || actorGoodness == 4)
		{
			DateFile.instance.AddSocial(num, num2, 401);
			PeopleLifeAI.instance.AISetMassage(115, num, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], num2, true);
		}
		// Moves the partner from gang 16 level 9 into gang 101 plus the birth world id. It then
		// refreshes manpower and the place panel and continues into EndEvent9268_1.
		DateFile.instance.RemoveGangActor(16, 9, num);
		DateFile.instance.AddGangDate(101 + DateFile.instance.birthWorldId, 9, num, true);
		UIDate.instance.UpdateManpower();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		this.EndEvent9268_1();
	}

	private void EndEvent9143_1()
	{
		int num = this.mianEventDate[1];
		// Reads the candidates stored by the gang branch of EndEvent9004_1. eventValue[1] picks
		// the technique type matching gongFaDate column 1, and the lowest tier below 10 of that
		// type wins.
		if (this.massageGetGongFas.Count > 0)
		{
			int num2 = 10;
			int gongFaId = 0;
			List<int> list = new List<int>(this.massageGetGongFas.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int num3 = list[i];
				int num4 = int.Parse(DateFile.instance.gongFaDate[num3][2]);
				if (num4 < num2 && int.Parse(DateFile.instance.gongFaDate[num3][1]) == this.eventValue[1])
				{
					num2 = num4;
					gongFaId = num3;
				}
			}
			// When the chosen tier is above 1 and the main actor's level in the technique whose id
			// is one lower is under 50, slot 4 gets that lower id and window 9333 opens. Otherwise
			// the chosen id goes in slot 4 with window 9158, so tier 1 always takes this second
			// path.
			int num5 = int.Parse(DateFile.instance.gongFaDate[gongFaId][2]);
			if (num5 > 1 && (num5 <= 1 || DateFile.instance.GetGongFaLevel(DateFile.instance.MianActorID(), gongFaId - 1, 0) < 50))
			{
				this.mianEventDate = new int[]
				{
					0,
					num,
					this.mianEventDate[2],
					num,
					gongFaId - 1
				};
				this.EndEventChangeMassageWindow(9333);
				return;
			}
			this.mianEventDate = new int[]
			{
				0,
				num,
				this.mianEventDate[2],
				num,
				gongFaId
			};
			this.EndEventChangeMassageWindow(9158);
			return;
		}
		else
		{
			this.EndEventChangeMassageWindow(9159);
		}
	}
}
