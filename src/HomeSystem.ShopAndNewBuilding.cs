/*
 * Advances home shop buildings and runs the new-building confirmation window. UpdateShop adds the
 * building's level percentage to a stored progress value; once that value reaches a threshold from
 * the building's base row, it picks an event id, either straight from an event table or after
 * choosing a gang place whose map values pass random checks. AddHomeShopEvent then applies that
 * event: it shifts the shop level value, awards score, may raise a working actor's skill, and
 * stores rewards in homeShopBootysDate. It also builds a message that AddHomeShopMassage appends
 * to two nested message stores. For the window, UpdateNewBuildingWindow sets five ok flags and the
 * manpower fields, then UpdateNeedTime1 sets the manpower flag, recomputes build time and enables
 * the button; the up/down methods change useMenpower1 and call UpdateNeedTime1 again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HomeSystem : MonoBehaviour
{
	public void UpdateShop(int partId, int placeId, int buildingIndex)
	{
		int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		// Column 91 of the building's base row is the progress threshold; a value of zero or less
		// turns this method into a no-op.
		int num = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][91]);
		if (num > 0)
		{
			// Column 11 of the building record holds the accumulated progress; it grows by the
			// level percentage on every call.
			DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 11, array[11] + GetBuildingLevelPct(partId, placeId, buildingIndex));
			if (array[11] >= num)
			{
				// Subtracting only the threshold keeps the excess, so progress 120 against a
				// threshold of 100 leaves 20 toward the next event.
				DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 11, array[11] - num);
				// Column 86 picks which of the two tip templates announces the event.
				if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][86]) == 1)
				{
					TipsWindow.instance.SetTips(23, new string[2]
					{
						BuildingTipsName(partId, placeId),
						DateFile.instance.basehomePlaceDate[array[0]][0]
					}, 300, -755f, -380f, 450, 100);
				}
				else
				{
					TipsWindow.instance.SetTips(7, new string[2]
					{
						BuildingTipsName(partId, placeId),
						DateFile.instance.basehomePlaceDate[array[0]][0]
					}, 300, -755f, -380f, 450, 100);
				}
				// Column 94 set to -1 means the event needs no map place; any other positive value
				// is a map column that is also read at resource index num2 - 1 further down.
				int num2 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][94]);
				if (num2 == -1)
				{
					int num3 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][96]);
					int buildingLevelPct = GetBuildingLevelPct(partId, placeId, buildingIndex);
					// Tier roll: a first roll below pct gives tier 1 or 2, with tier 2 when a
					// second roll falls below pct*25/100; otherwise tier 3 when a second roll is
					// below pct*50/100, else tier 4. With pct 80, 80% of rolls go to the first
					// branch and a fifth of those become tier 2.
					int num4 = ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct) ? ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct * 50 / 100) ? 4 : 3) : ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct * 25 / 100) ? 1 : 2));
					// Each tier column holds '|'-separated event ids, and one of them is chosen
					// uniformly.
					string[] array2 = DateFile.instance.homeShopEventTypDate[num3][num4].Split('|');
					int num5 = int.Parse(array2[UnityEngine.Random.Range(0, array2.Length)]);
					int homeShopLevel = GetHomeShopLevel(partId, placeId, buildingIndex);
					// The override chance is 20% by default; below level 3 it drops to 10% once
					// pct reaches 100, and above level 3 it is 10% until pct reaches 100.
					int num6 = 20;
					if (homeShopLevel < 3)
					{
						num6 = ((buildingLevelPct >= 100) ? 10 : 20);
					}
					else if (homeShopLevel > 3)
					{
						num6 = ((buildingLevelPct >= 100) ? 20 : 10);
					}
					if (UnityEngine.Random.Range(0, 100) < num6)
					{
						// Columns 11 to 17 hold the override lists for shop levels 0 to 6; an
						// entry of 0 keeps the event drawn from the tier.
						string[] array3 = DateFile.instance.homeShopEventTypDate[num3][homeShopLevel + 11].Split('|');
						if (array3.Length > 0)
						{
							int num7 = int.Parse(array3[UnityEngine.Random.Range(0, array3.Length)]);
							if (num7 != 0)
							{
								num5 = num7;
							}
						}
					}
					// Place-free events pass -1 as the place and the level percentage as
					// placeMark.
					AddHomeShopEvent(partId, placeId, buildingIndex, -1, -1, num5, buildingLevelPct);
					return;
				}
				// Columns 92, 93 and 95 are requirement factors: zero means the factor is ignored,
				// and the sign selects the scoring formula below.
				int num8 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][92]);
				int num9 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][93]);
				int num10 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][95]);
				Dictionary<int, Dictionary<int, int>> dictionary = new Dictionary<int, Dictionary<int, int>>();
				List<int> list = new List<int>(DateFile.instance.gangDate.Keys);
				for (int i = 0; i < list.Count; i++)
				{
					int num11 = list[i];
					// A gang's part and place come from its columns 3 and 4; column 11 picks the
					// baseWorldDate row, and gangs whose entry there is 0 are skipped.
					int num12 = int.Parse(DateFile.instance.GetGangDate(num11, 3));
					if (DateFile.instance.baseWorldDate[int.Parse(DateFile.instance.GetGangDate(num11, 11))][num12][0] == 0)
					{
						continue;
					}
					int num13 = int.Parse(DateFile.instance.GetGangDate(num11, 4));
					int num14 = int.Parse(DateFile.instance.GetNewMapDate(num12, num13, 7));
					int num15 = int.Parse(DateFile.instance.GetNewMapDate(num12, num13, 8));
					// The third map value is read only when column 94 names a real map column.
					int num16 = ((num2 <= 0) ? 0 : int.Parse(DateFile.instance.GetNewMapDate(num12, num13, num2)));
					// A place is dropped outright when any active factor's map value (columns 7, 8
					// or num2) is zero.
					if ((num8 != 0 && num14 == 0) || (num9 != 0 && num15 == 0) || (num10 != 0 && num16 == 0))
					{
						continue;
					}
					int[] placeResource = DateFile.instance.GetPlaceResource(num12, num13);
					int num17 = 0;
					int num18 = -1;
					if (num8 != 0)
					{
						num17++;
						// Positive factor: (resource + random 20..30) * 100 / factor, so resource
						// 60, bonus 25 and factor 100 give 85. Negative factor: (resource - 100) *
						// 100 / factor, so resource 60 and factor -50 give 80.
						num18 = ((num8 <= 0) ? ((placeResource[6] - 100) * 100 / num8) : ((placeResource[6] + UnityEngine.Random.Range(20, 31)) * 100 / num8));
					}
					int num19 = -1;
					if (num9 != 0)
					{
						num17++;
						num19 = ((num9 <= 0) ? ((placeResource[7] - 100) * 100 / num9) : ((placeResource[7] + UnityEngine.Random.Range(20, 31)) * 100 / num9));
					}
					int num20 = -1;
					if (num10 != 0)
					{
						num17++;
						// Map column num2 pairs with resource index num2 - 1.
						num20 = ((num10 <= 0) ? ((placeResource[num2 - 1] - 100) * 100 / num10) : ((placeResource[num2 - 1] + UnityEngine.Random.Range(20, 31)) * 100 / num10));
					}
					int value = ((num17 == 0) ? 100 : ((num18 + num19 + num20) / num17));
					// Each active score s passes with a chance of 2s percent, so any score of 50
					// or more always passes. An inactive score stays -1 and is let through by the
					// == -1 / != -1 tests, because a roll is never below -2.
					if (UnityEngine.Random.Range(0, 100) < num18 * 2 || num18 == -1)
					{
						if (UnityEngine.Random.Range(0, 100) >= num19 * 2 && num19 != -1)
						{
							continue;
						}
						if (UnityEngine.Random.Range(0, 100) >= num20 * 2 && num20 != -1)
						{
							continue;
						}
						// Candidates are grouped by part and then by place, storing the score as
						// their mark.
						if (dictionary.ContainsKey(num12))
						{
							dictionary[num12].Add(num13, value);
						}
						else
						{
							Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
							dictionary2.Add(num13, value);
							dictionary.Add(num12, dictionary2);
						}
					}
				}
				// Column 96 is the same event-type row that the place-free branch reads.
				int num21 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][96]);
				if (dictionary.Count > 0)
				{
					// A part is chosen uniformly first and then a place inside it, so places in
					// parts with fewer candidates are more likely to be picked.
					List<int> list2 = new List<int>(dictionary.Keys);
					int num12 = list2[UnityEngine.Random.Range(0, list2.Count)];
					List<int> list3 = new List<int>(dictionary[num12].Keys);
					int num13 = list3[UnityEngine.Random.Range(0, list3.Count)];
					int num22 = dictionary[num12][num13];
					int buildingLevelPct2 = GetBuildingLevelPct(partId, placeId, buildingIndex);
					// This tier roll differs from the place-free one: tier 2 needs a second roll
					// below pct*15/100, and in the lower branch tier 4 is the rarer case, needing
					// a roll below pct*30/100.
					int num23 = ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct2) ? ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct2 * 30 / 100) ? 3 : 4) : ((UnityEngine.Random.Range(0, 100) >= buildingLevelPct2 * 15 / 100) ? 1 : 2));
					string[] array4 = DateFile.instance.homeShopEventTypDate[num21][num23].Split('|');
					int num24 = int.Parse(array4[UnityEngine.Random.Range(0, array4.Length)]);
					int homeShopLevel2 = GetHomeShopLevel(partId, placeId, buildingIndex);
					int num25 = 20;
					if (homeShopLevel2 < 3)
					{
						num25 = ((buildingLevelPct2 >= 100) ? 10 : 20);
					}
					else if (homeShopLevel2 > 3)
					{
						num25 = ((buildingLevelPct2 >= 100) ? 20 : 10);
					}
					if (UnityEngine.Random.Range(0, 100) < num25)
					{
						string[] array5 = DateFile.instance.homeShopEventTypDate[num21][homeShopLevel2 + 11].Split('|');
						if (array5.Length > 0)
						{
							int num26 = int.Parse(array5[UnityEngine.Random.Range(0, array5.Length)]);
							if (num26 != 0)
							{
								num24 = num26;
							}
						}
					}
					AddHomeShopEvent(partId, placeId, buildingIndex, num12, num13, num24, num22);
				}
				else
				{
					// When no place qualifies, column 5 of the event-type row supplies a fallback
					// event with a placeMark of 0.
					AddHomeShopEvent(partId, placeId, buildingIndex, -1, -1, int.Parse(DateFile.instance.homeShopEventTypDate[num21][5]), 0);
				}
			}
		}
	}

	public string BuildingTipsName(int partId, int placeId)
	{
		// Joins the part name, a separator text and the place name.
		return DateFile.instance.partWorldMapDate[partId][0] + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(partId, placeId, 0);
	}

	private void ChangeHomeShopLevel(int partId, int placeId, int buildingIndex, int value)
	{
		int num = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex][13];
		// Column 13 is the raw shop level value, kept within -600..600.
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 13, Mathf.Clamp(num + value, -600, 600));
	}

	private int GetHomeShopLevel(int partId, int placeId, int buildingIndex)
	{
		// Maps -600..600 onto levels 0..6 through (v + 700) / 200: v 0 gives 3, v -500 gives 1,
		// and v 600 gives 6.
		return Mathf.Clamp((DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex][13] + 600 + 100) / 200, 0, 6);
	}

	private void AddHomeShopEvent(int partId, int placeId, int buildingIndex, int eventPartId, int eventPlaceId, int eventId, int placeMark)
	{
		int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		int num = array[0];
		// Column 12 counts the events this building has produced.
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 12, array[12] + 1);
		// Column 1 of the event row is the shop level change; it also selects the result text
		// below.
		int num2 = int.Parse(DateFile.instance.homeShopEventDate[eventId][1]);
		ChangeHomeShopLevel(partId, placeId, buildingIndex, num2);
		string empty = string.Empty;
		// Only changes of ±1 and ±2 add a result phrase; any other value leaves it empty.
		switch (num2)
		{
		case 1:
			empty = DateFile.instance.SetColoer(10002, DateFile.instance.basehomePlaceDate[num][0]) + DateFile.instance.massageDate[7022][0].Split('|')[0];
			break;
		case 2:
			empty = DateFile.instance.SetColoer(10002, DateFile.instance.basehomePlaceDate[num][0]) + DateFile.instance.massageDate[7022][0].Split('|')[1];
			break;
		case -1:
			empty = DateFile.instance.SetColoer(10002, DateFile.instance.basehomePlaceDate[num][0]) + DateFile.instance.massageDate[7022][0].Split('|')[2];
			break;
		case -2:
			empty = DateFile.instance.SetColoer(10002, DateFile.instance.basehomePlaceDate[num][0]) + DateFile.instance.massageDate[7022][0].Split('|')[3];
			break;
		}
		// Integer math runs left to right: a threshold of 100, array[1] of 2 and a change of 1
		// give 100 + 2*2*75/100 = 103.
		DateFile.instance.AddActorScore(403, 100 + int.Parse(DateFile.instance.basehomePlaceDate[num][91]) / 50 * array[1] * (50 + num2 * 25) / 100);
		// Column 14 is the percent chance that the worker gains a skill point in the building's
		// column 33.
		int num3 = int.Parse(DateFile.instance.homeShopEventDate[eventId][14]);
		int num4 = int.Parse(DateFile.instance.basehomePlaceDate[num][33]);
		if (num3 > 0 && UnityEngine.Random.Range(0, 100) < num3)
		{
			int num5 = num4 - 501;
			int skillColumn = num4;
			// Column value 18 means a random one of 14 columns from 601 is raised, and its skill
			// name is read from row 101 onward.
			if (num4 == 18)
			{
				int num6 = UnityEngine.Random.Range(0, 14);
				skillColumn = 601 + num6;
				num5 = 101 + num6;
			}
			int num7 = DateFile.instance.actorsWorkingDate[partId][placeId][buildingIndex];
			// Skill values are stored as strings, so the increment parses and re-formats them.
			DateFile.instance.actorsDate[num7][skillColumn] = (int.Parse(DateFile.instance.actorsDate[num7][skillColumn]) + 1).ToString();
			empty += $"{DateFile.instance.SetColoer(10002, DateFile.instance.GetActorName(num7))}{DateFile.instance.massageDate[7018][3].Split('|')[0]}{DateFile.instance.baseSkillDate[num5][0]}{DateFile.instance.massageDate[7018][3].Split('|')[1]}";
		}
		string empty2 = string.Empty;
		bool flag = false;
		// array[1] scales every reward amount below.
		int num8 = array[1];
		// Columns 11, 12, 13 and 15 are parallel '|' lists read by the same index i: reward kind,
		// value, amount and extra count.
		string[] array2 = DateFile.instance.homeShopEventDate[eventId][11].Split('|');
		string[] array3 = DateFile.instance.homeShopEventDate[eventId][12].Split('|');
		string[] array4 = DateFile.instance.homeShopEventDate[eventId][13].Split('|');
		string[] array5 = DateFile.instance.homeShopEventDate[eventId][15].Split('|');
		for (int i = 0; i < array2.Length; i++)
		{
			int num9 = int.Parse(array2[i]);
			if (num9 <= 0)
			{
				continue;
			}
			// flag records that a reward summary should be wrapped in the framing text.
			flag = true;
			int[] array6 = new int[3];
			switch (num9)
			{
			case 1:
			{
				int num13 = int.Parse(array3[i]) - 1;
				// Resource amount = base * (80 + 8*array[1]) / 100 * min(placeMark, 200) / 100, at
				// least 1; base 50, array[1] 2 and placeMark 100 give 48.
				int num14 = Mathf.Max(1, int.Parse(array4[i]) * (80 + num8 * 8) / 100 * Mathf.Min(placeMark, 200) / 100);
				array6[0] = 0;
				array6[1] = num13;
				array6[2] = num14;
				// The separator text is added only between entries, never before the first one.
				empty2 += $"{(empty2.Length != 0 ? DateFile.instance.massageDate[10][5] : string.Empty)}{DateFile.instance.massageDate[7018][0].Split('|')[num13]}{num14}{DateFile.instance.massageDate[7018][0].Split('|')[7]}";
				break;
			}
			case 2:
			{
				string[] array8 = array3[i].Split('&');
				int num19 = 0;
				int num20 = 60;
				int num21 = int.Parse(array5[i]);
				// Each of n rolls that succeeds bumps the item id by one, with the chance capped
				// at 60%; n 5, array[1] 3 and placeMark 100 give 10 + 5 = 15%.
				int num22 = Mathf.Min(num21 * 2 + num21 * num8 / 3 * Mathf.Min(placeMark, 200) / 100, num20);
				for (int p = 0; p < num21; p++)
				{
					if (UnityEngine.Random.Range(0, 100) < num22)
					{
						num19++;
					}
				}
				array6[0] = 1;
				int num23 = int.Parse(array8[UnityEngine.Random.Range(0, array8.Length)]) + num19;
				// Item column 6 equal to 1 stores the item id with the listed count; otherwise a
				// new item instance is created and counted once.
				if (int.Parse(DateFile.instance.GetItemDate(num23, 6)) == 1)
				{
					array6[1] = num23;
					array6[2] = int.Parse(array4[i]);
				}
				else
				{
					array6[1] = DateFile.instance.MakeNewItem(num23, 0, 0, 50, 20);
					array6[2] = 1;
				}
				empty2 += $"{(empty2.Length != 0 ? DateFile.instance.massageDate[10][5] : string.Empty)}{DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(array6[1], 8)), DateFile.instance.GetItemDate(array6[1], 0, askSet: false))}×{array6[2]}";
				break;
			}
			case 3:
			{
				int num15 = UnityEngine.Random.Range(0, 15) + 1;
				// Range's upper bound is exclusive here, so the gang is 1..15 and the place row is
				// 1..15 from placeWorldDate, plus 0 or 1.
				int index = int.Parse(DateFile.instance.placeWorldDate[UnityEngine.Random.Range(1, 16)][87]) + UnityEngine.Random.Range(0, 2);
				int gangValueId = DateFile.instance.GetGangValueId(num15, Mathf.Clamp(DateFile.instance.MakeRandActorLevel(), 1, 9));
				string[] presetGangTalents = DateFile.instance.presetGangGroupDateValue[gangValueId][741].Split('|');
				string[] presetGangSkillBooks = DateFile.instance.presetGangGroupDateValue[gangValueId][721].Split('|');
				string[] presetGangWeapons = DateFile.instance.presetGangGroupDateValue[gangValueId][731].Split('|');
				// The new actor is aged 15 to 30, is assigned the gang in column 9 and is given
				// 6000 favor below.
				int num16 = DateFile.instance.MakeNewActor(index, sex: true, 0, UnityEngine.Random.Range(15, 31), -1, presetGangTalents, presetGangSkillBooks, presetGangWeapons, null, 20);
				DateFile.instance.actorsDate[num16][9] = num15.ToString();
				DateFile.instance.ChangeFavor(num16, 6000, harmony: false, attraction: false);
				int num17 = int.Parse(array5[i]);
				// The skill value is drawn from [n + array[1], n + 3*array[1]], inclusive at both
				// ends.
				int num18 = num17 + num8;
				int num7 = num17 + num8 * 3;
				if (num4 == 18)
				{
					for (int j = 0; j < 5; j++)
					{
						// Picks from columns 601..614; the same column can be hit more than once.
						int index2 = UnityEngine.Random.Range(601, 615);
						DateFile.instance.actorsDate[num16][index2] = UnityEngine.Random.Range(num18, num7 + 1).ToString();
					}
				}
				else
				{
					DateFile.instance.actorsDate[num16][num4] = UnityEngine.Random.Range(num18, num7 + 1).ToString();
				}
				array6[0] = 2;
				array6[1] = num16;
				array6[2] = 3;
				// An actor reward clears the wrapper flag, unless a later positive entry sets it
				// again.
				flag = false;
				break;
			}
			case 4:
			{
				int num10 = 0;
				int num11 = 90;
				int num12 = int.Parse(array5[i]);
				// Cricket quality steps follow the same rolls as items, with a chance of n/2 +
				// n*array[1]/6 capped at 90%.
				int num7 = Mathf.Min(num12 / 2 + num12 * num8 / 6, num11);
				for (int k = 0; k < num12; k++)
				{
					if (UnityEngine.Random.Range(0, 100) < num7)
					{
						num10++;
					}
				}
				array6[0] = 1;
				array6[1] = DateFile.instance.MakRandQuqu(num10);
				array6[2] = 1;
				empty2 += $"{(empty2.Length != 0 ? DateFile.instance.massageDate[10][5] : string.Empty)}{DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(array6[1], 8)), DateFile.instance.GetItemDate(array6[1], 0, askSet: false))}×{array6[2]}";
				break;
			}
			}
			// Each reward is stored as [kind, id, amount]: kind 0 for a resource, 1 for an item, 2
			// for an actor. Missing dictionary levels are created on first use.
			if (DateFile.instance.homeShopBootysDate.ContainsKey(partId))
			{
				if (DateFile.instance.homeShopBootysDate[partId].ContainsKey(placeId))
				{
					if (DateFile.instance.homeShopBootysDate[partId][placeId].ContainsKey(buildingIndex))
					{
						DateFile.instance.homeShopBootysDate[partId][placeId][buildingIndex].Add(array6);
						continue;
					}
					List<int[]> list = new List<int[]>();
					list.Add(array6);
					DateFile.instance.homeShopBootysDate[partId][placeId].Add(buildingIndex, list);
					continue;
				}
				List<int[]> list2 = new List<int[]>();
				list2.Add(array6);
				Dictionary<int, List<int[]>> dictionary = new Dictionary<int, List<int[]>>();
				dictionary.Add(buildingIndex, list2);
				DateFile.instance.homeShopBootysDate[partId].Add(placeId, dictionary);
				continue;
			}
			List<int[]> list3 = new List<int[]>();
			list3.Add(array6);
			Dictionary<int, List<int[]>> dictionary2 = new Dictionary<int, List<int[]>>();
			dictionary2.Add(buildingIndex, list3);
			Dictionary<int, Dictionary<int, List<int[]>>> dictionary3 = new Dictionary<int, Dictionary<int, List<int[]>>>();
			dictionary3.Add(placeId, dictionary2);
			DateFile.instance.homeShopBootysDate.Add(partId, dictionary3);
		}
		if (flag)
		{
			empty2 = string.Format("{0}{1}{2}", DateFile.instance.massageDate[7022][1].Split('|')[0], empty2, DateFile.instance.massageDate[7022][1].Split('|')[1]);
		}
		// A place label is shown only when both event part and place are real ids.
		string text = ((eventPartId != -1 && eventPlaceId != -1) ? (DateFile.instance.GetNewMapDate(eventPartId, eventPlaceId, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(eventPartId, eventPlaceId, 0)) : string.Empty);
		// Column 16 equal to 1 splits text column 98 at '|' and inserts the coloured place label
		// between the halves.
		string arg = ((int.Parse(DateFile.instance.homeShopEventDate[eventId][16]) != 1) ? (DateFile.instance.homeShopEventDate[eventId][0] + DateFile.instance.homeShopEventDate[eventId][98]) : (DateFile.instance.homeShopEventDate[eventId][0] + DateFile.instance.homeShopEventDate[eventId][98].Split('|')[0] + DateFile.instance.SetColoer(10002, text) + DateFile.instance.homeShopEventDate[eventId][98].Split('|')[1]));
		// A message holds the year, the current solar term name and the composed event text.
		string[] massageDate = new string[3]
		{
			DateFile.instance.year.ToString(),
			DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun()][99],
			$"{arg}{empty}{empty2}"
		};
		AddHomeShopMassage(partId, placeId, buildingIndex, massageDate);
	}

	public void AddHomeShopMassage(int partId, int placeId, int buildingIndex, string[] massageDate)
	{
		// The same array is appended both to homeShopMassagesDate and to homeShopSaveMassagesDate,
		// creating part, place and building levels when they are absent.
		if (DateFile.instance.homeShopMassagesDate.ContainsKey(partId))
		{
			if (DateFile.instance.homeShopMassagesDate[partId].ContainsKey(placeId))
			{
				if (DateFile.instance.homeShopMassagesDate[partId][placeId].ContainsKey(buildingIndex))
				{
					DateFile.instance.homeShopMassagesDate[partId][placeId][buildingIndex].Add(massageDate);
				}
				else
				{
					List<string[]> list = new List<string[]>();
					list.Add(massageDate);
					DateFile.instance.homeShopMassagesDate[partId][placeId].Add(buildingIndex, list);
				}
			}
			else
			{
				List<string[]> list2 = new List<string[]>();
				list2.Add(massageDate);
				Dictionary<int, List<string[]>> dictionary = new Dictionary<int, List<string[]>>();
				dictionary.Add(buildingIndex, list2);
				DateFile.instance.homeShopMassagesDate[partId].Add(placeId, dictionary);
			}
		}
		else
		{
			List<string[]> list3 = new List<string[]>();
			list3.Add(massageDate);
			Dictionary<int, List<string[]>> dictionary2 = new Dictionary<int, List<string[]>>();
			dictionary2.Add(buildingIndex, list3);
			Dictionary<int, Dictionary<int, List<string[]>>> dictionary3 = new Dictionary<int, Dictionary<int, List<string[]>>>();
			dictionary3.Add(placeId, dictionary2);
			DateFile.instance.homeShopMassagesDate.Add(partId, dictionary3);
		}
		if (DateFile.instance.homeShopSaveMassagesDate.ContainsKey(partId))
		{
			if (DateFile.instance.homeShopSaveMassagesDate[partId].ContainsKey(placeId))
			{
				if (DateFile.instance.homeShopSaveMassagesDate[partId][placeId].ContainsKey(buildingIndex))
				{
					DateFile.instance.homeShopSaveMassagesDate[partId][placeId][buildingIndex].Add(massageDate);
				}
				else
				{
					List<string[]> list4 = new List<string[]>();
					list4.Add(massageDate);
					DateFile.instance.homeShopSaveMassagesDate[partId][placeId].Add(buildingIndex, list4);
				}
			}
			else
			{
				List<string[]> list5 = new List<string[]>();
				list5.Add(massageDate);
				Dictionary<int, List<string[]>> dictionary4 = new Dictionary<int, List<string[]>>();
				dictionary4.Add(buildingIndex, list5);
				DateFile.instance.homeShopSaveMassagesDate[partId].Add(placeId, dictionary4);
			}
		}
		else
		{
			List<string[]> list6 = new List<string[]>();
			list6.Add(massageDate);
			Dictionary<int, List<string[]>> dictionary5 = new Dictionary<int, List<string[]>>();
			dictionary5.Add(buildingIndex, list6);
			Dictionary<int, Dictionary<int, List<string[]>>> dictionary6 = new Dictionary<int, Dictionary<int, List<string[]>>>();
			dictionary6.Add(placeId, dictionary5);
			DateFile.instance.homeShopSaveMassagesDate.Add(partId, dictionary6);
		}
	}

	public void UpdateNewBuildingWindow(int id)
	{
		// The target comes from the home map selection fields; the flags start true and each check
		// below can clear one of them.
		useItemId = id;
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		resourceOk1 = true;
		bildingIdOk1 = true;
		buildingSizeOk1 = true;
		onBuildingOk1 = true;
		canBuildingOk1 = true;
		buildingId = int.Parse(DateFile.instance.GetItemDate(id, 301));
		newBuildingNameText.text = $"{DateFile.instance.massageDate[3005][1].Split('|')[0]}   {DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(num, num2, 0))}   {DateFile.instance.massageDate[3005][1].Split('|')[1]}   {DateFile.instance.SetColoer(20009, DateFile.instance.basehomePlaceDate[buildingId][0])}";
		newBuildingMassage.text = $"\n{DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[buildingId][99])}\n\n{DateFile.instance.basehomePlaceDate[buildingId][100]}";
		// Column 21 may be negative; its absolute value is the minimum manpower, and its sign is
		// reused when UpdateNeedTime1 computes the time.
		needManpower1 = Mathf.Abs(int.Parse(DateFile.instance.basehomePlaceDate[buildingId][21]));
		needMenpowerText.text = needManpower1.ToString();
		useMenpower1 = needManpower1;
		_needResource1 = new Dictionary<int, int>();
		int[] array = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID());
		// Resource requirements sit in columns 11 + i, one for each display slot; slots with no
		// need are hidden.
		for (int i = 0; i < needResourceText.Length; i++)
		{
			int num4 = int.Parse(DateFile.instance.basehomePlaceDate[buildingId][11 + i]);
			if (num4 > 0)
			{
				_needResource1.Add(i, num4);
				needResource[i].SetActive(value: true);
				if (num4 > array[i])
				{
					resourceOk1 = false;
					needResourceText[i].text = $"{DateFile.instance.SetColoer(10004, array[i].ToString())} / {num4}";
				}
				else
				{
					needResourceText[i].text = $"{DateFile.instance.SetColoer(20004, array[i].ToString())} / {num4}";
				}
			}
			else
			{
				needResource[i].SetActive(value: false);
			}
		}
		// Column 5 lists prerequisite building ids, and each positive one must sit on a
		// neighbouring slot; checking stops at the first that is missing.
		string[] array2 = DateFile.instance.basehomePlaceDate[buildingId][5].Split('|');
		for (int j = 0; j < array2.Length; j++)
		{
			int num5 = int.Parse(array2[j]);
			if (num5 <= 0)
			{
				continue;
			}
			bildingIdOk1 = false;
			foreach (int buildingNeighbor in GetBuildingNeighbor(num, num2, num3, 1))
			{
				if (DateFile.instance.homeBuildingsDate[num][num2].ContainsKey(buildingNeighbor) && DateFile.instance.homeBuildingsDate[num][num2][buildingNeighbor][0] == num5)
				{
					bildingIdOk1 = true;
				}
			}
			if (!bildingIdOk1)
			{
				break;
			}
		}
		if (GetNowBuilding(num, num2) >= GetMaxBuilding(num, num2))
		{
			buildingSizeOk1 = false;
		}
		// A nonzero column 8 allows only one building of this id per place.
		if (int.Parse(DateFile.instance.basehomePlaceDate[buildingId][8]) != 0)
		{
			List<int> list = new List<int>(DateFile.instance.homeBuildingsDate[num][num2].Keys);
			for (int k = 0; k < list.Count; k++)
			{
				int num6 = DateFile.instance.homeBuildingsDate[num][num2][list[k]][0];
				if (num6 == buildingId)
				{
					onBuildingOk1 = false;
				}
			}
		}
		// Column 44 equal to 1 lets the building go up even where baseHomeDate is 0.
		if (int.Parse(DateFile.instance.basehomePlaceDate[buildingId][44]) != 1 && DateFile.instance.baseHomeDate[num][num2] == 0)
		{
			canBuildingOk1 = false;
		}
		UpdateNeedTime1();
	}

	public void UesMenpowerUp1()
	{
		// Twenty workers is the upper limit and matches the up button's enable test.
		if (useMenpower1 < 20)
		{
			useMenpower1++;
			UpdateNeedTime1();
		}
	}

	public void UesMenpowerDown1()
	{
		// The count cannot drop below the building's minimum manpower.
		if (useMenpower1 > needManpower1)
		{
			useMenpower1--;
			UpdateNeedTime1();
		}
	}

	private void UpdateNeedTime1()
	{
		// Checked against the manpower currently available, not the maximum.
		menpowerOk1 = true;
		int num = UIDate.instance.UpdateManpower();
		if (useMenpower1 > num)
		{
			menpowerOk1 = false;
			haveMenpowerText.text = $"{DateFile.instance.SetColoer(10004, num.ToString())} / {UIDate.instance.GetMaxManpower()}";
			useMenpowerText.text = DateFile.instance.SetColoer(10004, useMenpower1.ToString());
		}
		else
		{
			haveMenpowerText.text = $"{DateFile.instance.SetColoer(20004, num.ToString())} / {UIDate.instance.GetMaxManpower()}";
			useMenpowerText.text = useMenpower1.ToString();
		}
		int num2 = needManpower1;
		if (int.Parse(DateFile.instance.basehomePlaceDate[buildingId][21]) < 0)
		{
			num2 *= 20;
		}
		// Time = base (times 20 when column 21 is negative) minus the extra workers, at least 1: a
		// need of 3 with 5 workers gives 60 - 2 = 58, or 3 - 2 = 1 when the column is positive.
		num2 = Mathf.Max(num2 - (useMenpower1 - needManpower1), 1);
		newNeedTimeText.text = num2.ToString();
		buildingTime1 = num2;
		useMenpowerUpButton.interactable = !(useMenpower1 >= 20);
		useMenpowerDownButton.interactable = useMenpower1 > needManpower1;
		// Shows one icon per assigned worker, by sibling index.
		for (int i = 0; i < useMenpowerIconHolder.childCount; i++)
		{
			int siblingIndex = useMenpowerIconHolder.GetChild(i).transform.GetSiblingIndex();
			useMenpowerIconHolder.GetChild(i).gameObject.SetActive(siblingIndex < useMenpower1);
		}
		// Building is allowed only when all six checks pass.
		canBuildingButton.interactable = resourceOk1 && menpowerOk1 && bildingIdOk1 && buildingSizeOk1 && onBuildingOk1 && canBuildingOk1;
	}

	public string UpdateCanBuildingButtonMassage()
	{
		string text = "";
		// One line is added for each failed check, in the order of text slots 0 to 5.
		if (!resourceOk1)
		{
			text = text + DateFile.instance.massageDate[642][2].Split('|')[0] + "\n";
		}
		if (!menpowerOk1)
		{
			text = text + DateFile.instance.massageDate[642][2].Split('|')[1] + "\n";
		}
		if (!bildingIdOk1)
		{
			text = text + DateFile.instance.massageDate[642][2].Split('|')[2] + "\n";
		}
		if (!buildingSizeOk1)
		{
			text = text + DateFile.instance.massageDate[642][2].Split('|')[3] + "\n";
		}
		if (!onBuildingOk1)
		{
			text = text + DateFile.instance.massageDate[642][2].Split('|')[4] + "\n";
		}
		if (!canBuildingOk1)
		{
			return text + DateFile.instance.massageDate[642][2].Split('|')[5] + "\n";
		}
		return text;
	}
}
