/*
 * Handlers that run when a message-window event ends, one per event id and option, each changing
 * shared game state kept on DateFile.instance, MissionSystem, UIDate and the map systems. Several
 * branch on eventValue[1], the option that was picked, and some read ids carried in mianEventDate
 * by an earlier handler. A handler either finishes on its own or rebuilds mianEventDate and then
 * calls EndEventChangeMassageWindow with the next event id, so events chain through this class.
 * Several handlers also advance the mission list by removing one mission id and adding the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MassageWindow : MonoBehaviour
{
	private void EndEvent1031_1()
	{
		// The choice of window depends only on whether field 101 of the current part's map data
		// parses to zero.
		if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) == 0)
		{
			GetQuquWindow.instance.ShowGetQuquWindow(1032);
		}
		else
		{
			GetQuquWindow.instance.ShowGetQuquWindow(120);
		}
	}

	private void EndEvent1032_1()
	{
		DateFile.instance.SetStory(false, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, -1);
		// The story at the current place is cleared before MakeStartQuquEvent runs, so the place
		// is free when the new event is set up.
		MakeStartQuquEvent();
	}

	private void EndEvent1033_1()
	{
		int num = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		// (side*side - 1)/2 is the middle cell of a side-by-side grid indexed row by row when the
		// side is odd: a side of 7 gives 49 cells and index 24, row 3, column 3.
		DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, (num * num - 1) / 2, false);
		// Home size and place size are only refreshed while the home system's object is active, so
		// nothing is redrawn when that view is closed.
		if (HomeSystem.instance.homeSystem.activeSelf)
		{
			HomeSystem.instance.UpdateHomeSize(HomeSystem.instance.homeMapPartId, HomeSystem.instance.homeMapPlaceId);
			HomeSystem.instance.UpdatePlaceSize(HomeSystem.instance.homeMapPartId, HomeSystem.instance.homeMapPlaceId);
		}
		// Stories of type 1 are removed from the whole part before story 2 is placed on the middle
		// cell, so the two are never both set.
		DateFile.instance.AllMapRemoveStory(DateFile.instance.mianPartId, 1);
		int num2 = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		DateFile.instance.SetStory(true, DateFile.instance.mianPartId, (num2 * num2 - 1) / 2, 2, -1);
		// Mission 1 is replaced by mission 2.
		MissionSystem.instance.RemoveMission(1);
		MissionSystem.instance.AddMission(2, null);
	}

	private void EndEvent1041_1()
	{
		int num = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		// Same middle-cell formula as EndEvent1033_1, here with story 0, then mission 2 is
		// replaced by mission 3.
		DateFile.instance.SetStory(true, DateFile.instance.mianPartId, (num * num - 1) / 2, 0, -1);
		DateFile.instance.GetItem(DateFile.instance.MianActorID(), 5001, 1, true, 0, 0);
		MissionSystem.instance.RemoveMission(2);
		MissionSystem.instance.AddMission(3, null);
	}

	private void EndEvent1045_1()
	{
		// The part used is the third key in the birth world's dictionary in enumeration order, so
		// that world needs at least three parts.
		List<int> list = new List<int>(DateFile.instance.baseWorldDate[DateFile.instance.birthWorldId].Keys);
		int partId = list[2];
		int num = 1;
		int num2 = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
		int num3 = num2 * num2;
		List<int> list2 = new List<int>();
		for (int i = 0; i < num3; i++)
		{
			// With a border width of 1 this keeps every edge cell of the grid. For side 5 (25
			// cells) it keeps 0-4 and 21-24, column 0 (5, 10, 15, 20) and column 4 (9, 14, 19),
			// which is 16 cells. Cell 20 fails the bottom-row test but is caught by the column
			// test.
			if (i < num2 * num || i > num3 - num2 * num || i % num2 < num || i % num2 >= num2 - num)
			{
				list2.Add(i);
			}
		}
		int num4 = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, (num4 * num4 - 1) / 2, false);
		// The places listed around the gang 16 place (field 4) are cleared of every actor whose
		// field 8 is not 1, then marked with 1100. EndEvent1100_1 later removes 1100 across the
		// part.
		List<int> list3 = new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, int.Parse(DateFile.instance.GetGangDate(16, 4)), 0));
		for (int j = 0; j < list3.Count; j++)
		{
			int num5 = list3[j];
			List<int> list4 = new List<int>(DateFile.instance.HaveActor(partId, num5, false, false, true, true));
			for (int k = 0; k < list4.Count; k++)
			{
				int num6 = list4[k];
				if (int.Parse(DateFile.instance.GetActorDate(num6, 8, false)) != 1)
				{
					DateFile.instance.MoveOutPlace(partId, num5, num6);
				}
			}
			DateFile.instance.SetMapPlaceShow(partId, num5, false, 1100, false);
		}
		// The player is moved to a random edge cell of that part, and 1046 is passed along with
		// the move.
		WorldMapSystem.instance.MoveToMap(DateFile.instance.birthWorldId, partId, list2[UnityEngine.Random.Range(0, list2.Count)], true, true, false, 1046);
		MissionSystem.instance.RemoveMission(3);
		MissionSystem.instance.RemoveMission(10001);
		MissionSystem.instance.AddMission(4, null);
	}

	private void EndEvent1048_1()
	{
		int num = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
		DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, (num * num - 1) / 2, true);
		// Story 3 goes on the cell returned by MakeCouCountEvent for this part, and the game line
		// is then set to 1.
		DateFile.instance.SetStory(true, DateFile.instance.mianPartId, MakeCouCountEvent(DateFile.instance.mianPartId, 2), 3, -1);
		DateFile.instance.SetGameLine(1);
	}

	private void EndEvent1085_1()
	{
		DateFile.instance.SetGameLine(1 + eventValue[1]);
		DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, int.Parse(DateFile.instance.GetGangDate(16, 4)), true, 1228, false);
	}

	private void EndEvent1100_1()
	{
		DateFile.instance.AllMapRemoveEvent(DateFile.instance.mianPartId, 1100);
		// The next event depends on the birth world: world 3 leads to event 1088.
		EndEventChangeMassageWindow(1085 + DateFile.instance.birthWorldId);
	}

	private void EndEvent1228_1()
	{
		// Dictionary.Add throws if key 105 is already there, so this expects the temporary actor
		// 105 to be absent. EndEvent1254_1 removes it again.
		DateFile.instance.actorsDate.Add(105, new Dictionary<int, string>());
		DateFile.instance.RandActorFace(105, 900, -1);
		// The temporary actor 105 goes at index 1 and index 2 is carried over from the previous
		// array for the next event.
		mianEventDate = new int[]
		{
			0,
			105,
			mianEventDate[2],
			1008 + DateFile.instance.birthWorldId
		};
		EndEventChangeMassageWindow(1229);
	}

	private void EndEvent1254_1()
	{
		DateFile.instance.actorsDate.Remove(105);
		// Replaces the temporary actor 105 with a real gang 16 actor made at the current place;
		// its id takes index 1 of the new array.
		int num = DateFile.instance.MakeGangActor(int.Parse(DateFile.instance.placeWorldDate[DateFile.instance.mianWorldId + 1][87]) + 1, 16, 9, 12, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, 1404, "", -1, null, null, -1, 0, 0);
		mianEventDate = new int[]
		{
			0,
			num,
			mianEventDate[2],
			1008 + DateFile.instance.birthWorldId
		};
		EndEventChangeMassageWindow(1255);
	}

	private void EndEvent1262_1()
	{
		MissionSystem.instance.AddMission(6, null);
		// Mission 6 is added, and DateFile is handed an event array whose last element is 1265.
		DateFile.instance.SetEvent(new int[]
		{
			3,
			-1,
			1265
		}, false, true);
	}

	private void EndEvent1263_1()
	{
		// The player actor id is cached because the resource grant, the item grant and the story
		// placement below all use it.
		int num = DateFile.instance.MianActorID();
		DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, 0, false);
		MissionSystem.instance.RemoveMission(4);
		MissionSystem.instance.AddMission(5, null);
		MissionSystem.instance.AddMission(7, null);
		UIDate.instance.ChangeResource(num, 6, 1000, true);
		DateFile.instance.GetItem(num, 305, 1, true, 0, 0);
		DateFile.instance.SetHomeMapShow(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true);
		List<int> list = new List<int>();
		// Candidates are places that appear in the range-3 neighbour list but not in the range-2
		// list, excluding the current place and any place that already has a story.
		List<int> list2 = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 2));
		List<int> list3 = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 3));
		for (int i = 0; i < list3.Count; i++)
		{
			int num2 = list3[i];
			if (!list2.Contains(num2) && num2 != DateFile.instance.mianPlaceId)
			{
				if (!DateFile.instance.HaveStory(DateFile.instance.mianPartId, num2))
				{
					list.Add(num2);
				}
			}
		}
		// If no candidate exists, no story is placed, but the game line below is still set.
		if (list.Count > 0)
		{
			int num3 = list[UnityEngine.Random.Range(0, list.Count)];
			List<int> list4 = new List<int>(DateFile.instance.HaveActor(DateFile.instance.mianPartId, num3, false, false, true, true));
			for (int j = 0; j < list4.Count; j++)
			{
				int num4 = list4[j];
				if (int.Parse(DateFile.instance.GetActorDate(num4, 8, false)) != 1)
				{
					DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, num3, num4);
				}
			}
			// The story id is computed from gameLine before SetGameLine(10) runs. Swapping the two
			// lines would always give 15.
			DateFile.instance.SetStory(true, DateFile.instance.mianPartId, num3, 5 + DateFile.instance.gameLine, -1);
		}
		DateFile.instance.SetGameLine(10);
		// Field 9 of gang 16's preset group table names the preset row that supplies fields 101,
		// 401, 802, 803 and 804 below.
		int index = int.Parse(DateFile.instance.presetGangGroupDate[16][9]);
		Dictionary<int, string> dictionary = DateFile.instance.presetGangGroupDateValue[index];
		// Five gang actors are generated, each possibly with one linked actor and one partner.
		int num5 = 5;
		for (int k = 0; k < num5; k++)
		{
			int num6 = int.Parse(dictionary[101]);
			int num7 = int.Parse(dictionary[401]);
			// A positive field 401 is jittered by up to 25 percent: 40 gives a range of -10 to 9,
			// so 30-49. Zero or less becomes -1, and MakeRandAge then replaces it.
			num7 = ((num7 <= 0) ? -1 : (num7 + UnityEngine.Random.Range(-num7 * 25 / 100, num7 * 25 / 100)));
			num7 = ((num7 == -1) ? DateFile.instance.MakeRandAge() : num7);
			int num8 = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 87));
			// A positive field 101 is used as it is; otherwise the value is 1 or 2 with even odds.
			int num9 = (num6 <= 0) ? ((UnityEngine.Random.Range(0, 100) >= 50) ? 2 : 1) : num6;
			// The first argument is num8 when num9 is 1 and num8+1 when it is 2. The same offset
			// pattern is used for every actor made below.
			int num10 = DateFile.instance.MakeGangActor(num8 + num9 - 1, 16, 9, num7, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
			// Field 29 of the new actor is read so it can be passed into the 75 percent
			// linked-actor creation below.
			int num11 = int.Parse(DateFile.instance.GetActorDate(num10, 29, false));
			// A 10 percent roll, only for values above 14 and only when the actor lacks feature
			// 1001 or 1002 (chosen by num9), swaps feature 4001 for 4002.
			if (num7 > 14 && UnityEngine.Random.Range(0, 100) < 10 && !DateFile.instance.GetActorFeature(num10).Contains((num9 == 1) ? 1001 : 1002))
			{
				DateFile.instance.ChangeActorFeature(num10, 4001, 4002);
			}
			// With a 25 percent chance, a second actor is made from the group named in field 804,
			// with a value 1 or 2 above num7 (Range(1, 3) excludes 3).
			if (UnityEngine.Random.Range(0, 100) < 25)
			{
				int num12 = num7 + UnityEngine.Random.Range(1, 3);
				int num13 = int.Parse(dictionary[804]);
				int num14 = int.Parse(DateFile.instance.presetGangGroupDateValue[int.Parse(DateFile.instance.presetGangGroupDate[16][num13])][101]);
				int num15 = (num14 <= 0) ? ((UnityEngine.Random.Range(0, 100) >= 50) ? 2 : 1) : num14;
				int num16 = 0;
				// In 75 percent of cases the second actor is created with num11 and the first
				// actor's id and is linked with social 302. Otherwise it is created plainly and
				// linked with 308.
				if (UnityEngine.Random.Range(0, 100) < 75)
				{
					num16 = DateFile.instance.MakeGangActor(num8 + num15 - 1, 16, num13, num12, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, num11, "", -1, null, null, -1, num10, num10);
					DateFile.instance.AddSocial(num10, num16, 302);
				}
				else
				{
					num16 = DateFile.instance.MakeGangActor(num8 + num15 - 1, 16, num13, num12, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
					DateFile.instance.AddSocial(num10, num16, 308);
				}
				if (num7 > 14 && UnityEngine.Random.Range(0, 100) < 10 && !DateFile.instance.GetActorFeature(num16).Contains((num15 == 1) ? 1001 : 1002))
				{
					DateFile.instance.ChangeActorFeature(num16, 4001, 4002);
				}
			}
			// A partner is only considered when field 803 is non-zero and the actor's field 2 is
			// 0.
			if (int.Parse(dictionary[803]) != 0 && int.Parse(DateFile.instance.GetActorDate(num10, 2, false)) == 0)
			{
				// The chance is (num7 - 20) * 2 percent: 35 gives 30 percent. At 20 or below the
				// roll can never succeed, so only the 25 percent MakeLover branch remains.
				if (UnityEngine.Random.Range(0, 100) < (num7 - 20) * 2)
				{
					// Field 802 decides whether group 9 or -9 is passed for the partner.
					int gangGroup = (int.Parse(dictionary[802]) == 0) ? 9 : -9;
					// When num9 is 1 the partner's value is num7 minus 0-20 plus 0-5, otherwise
					// plus 0-20 minus 0-5, and never below 15. With num7 at 30 and num9 at 1, a
					// low roll of 10 is raised to 15 and the highest result is 35.
					int num17 = Mathf.Max((num9 == 1) ? (num7 - UnityEngine.Random.Range(0, 21) + UnityEngine.Random.Range(0, 6)) : (num7 + UnityEngine.Random.Range(0, 21) - UnityEngine.Random.Range(0, 6)), 15);
					// The partner always gets the other of the two num9 values.
					int num18 = (num9 == 1) ? 2 : 1;
					int num19 = DateFile.instance.MakeGangActor(num8 + num18 - 1, 16, gangGroup, num17, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
					if (UnityEngine.Random.Range(0, 100) < 75 && !DateFile.instance.GetActorFeature(num10).Contains((num9 == 1) ? 1001 : 1002) && !DateFile.instance.GetActorFeature(num19).Contains((num18 == 1) ? 1001 : 1002))
					{
						DateFile.instance.ChangeActorFeature(num10, 4001, 4002);
						DateFile.instance.ChangeActorFeature(num19, 4001, 4002);
					}
					DateFile.instance.AddSocial(num10, num19, 309);
					// The roll succeeds when a number from 0 to 19999 is below the product of both
					// actors' field 24 values. Two values of 100 give 10000, which is a 50 percent
					// chance.
					if (UnityEngine.Random.Range(0, 20000) < int.Parse(DateFile.instance.GetActorDate(num10, 24, true)) * int.Parse(DateFile.instance.GetActorDate(num19, 24, true)))
					{
						DateFile.instance.ChangeActorFeature(num19, 4001, 4002);
						DateFile.instance.ChangeActorFeature(num10, 4001, 4002);
						// The smaller of the two values is passed, and the parent order depends on
						// num9.
						DateFile.instance.MakeChildren(16, int.Parse(dictionary[803]), (num7 >= num17) ? num17 : num7, num8, 16, (num9 == 1) ? num10 : num19, (num9 == 1) ? num19 : num10, 303, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
					}
				}
				else if (UnityEngine.Random.Range(0, 100) < 25)
				{
					DateFile.instance.MakeLover(int.Parse(dictionary[804]), num7, num8, 16, num10, num9, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
				}
			}
		}
		DateFile.instance.AddGangDate(16, 1, DateFile.instance.MianActorID(), false);
		// Place actors are only redrawn when the UIMove flag says that list is showing.
		if (UIMove.instance.movePlaceActorIn)
		{
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		}
		List<int> list5 = new List<int>(DateFile.instance.GetGangActor(16, 9));
		for (int l = 0; l < list5.Count; l++)
		{
			// Every actor returned for gang 16 group 9 gets a favour change from 7500 to 22500
			// inclusive.
			DateFile.instance.ChangeFavor(list5[l], UnityEngine.Random.Range(7500, 22501), true, true);
		}
	}

	private void EndEvent1265_1()
	{
		List<int> list = new List<int>();
		int num = int.Parse(DateFile.instance.GetGangDate(16, 3));
		int num2 = int.Parse(DateFile.instance.GetGangDate(16, 4));
		// The candidate rule is the same as in EndEvent1263_1: in the range-3 list, not in the
		// range-2 list, and with no story. Here the centre is the gang 16 place and no explicit
		// exclusion of the centre is made.
		List<int> list2 = new List<int>(DateFile.instance.GetWorldMapNeighbor(num, num2, 2));
		List<int> list3 = new List<int>(DateFile.instance.GetWorldMapNeighbor(num, num2, 3));
		for (int i = 0; i < list3.Count; i++)
		{
			int num3 = list3[i];
			if (!list2.Contains(num3) && !DateFile.instance.HaveStory(num, num3))
			{
				list.Add(num3);
			}
		}
		if (list.Count > 0)
		{
			int num4 = list[UnityEngine.Random.Range(0, list.Count)];
			List<int> list4 = new List<int>(DateFile.instance.HaveActor(num, num4, false, false, true, true));
			for (int j = 0; j < list4.Count; j++)
			{
				int num5 = list4[j];
				if (int.Parse(DateFile.instance.GetActorDate(num5, 8, false)) != 1)
				{
					DateFile.instance.MoveOutPlace(num, num4, num5);
				}
			}
			// Unlike EndEvent1263_1, the story id is fixed at 5 rather than offset by gameLine.
			DateFile.instance.SetStory(true, num, num4, 5, -1);
		}
	}

	private void EndEvent1074_1()
	{
		DateFile.instance.SetGameLine(100);
		// The game line is set to 100, and the gang 16 place is marked with 1276, which
		// EndEvent1276_1 handles.
		DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, int.Parse(DateFile.instance.GetGangDate(16, 4)), true, 1276, false);
		MissionSystem.instance.RemoveMission(6);
		DateFile.instance.SetEvent(new int[]
		{
			3,
			-1,
			103
		}, false, true);
	}

	private void EndEvent1276_1()
	{
		// This array has only three elements; the birth-world value goes at index 1.
		mianEventDate = new int[]
		{
			0,
			1008 + DateFile.instance.birthWorldId,
			mianEventDate[2]
		};
		EndEventChangeMassageWindow(1277);
	}

	private void EndEvent1277_1()
	{
		// The keys for the two birth-world entries whose first slot is set to 1 come from fields
		// 101 and 102 of the birth world's allWorldDate row.
		DateFile.instance.baseWorldDate[DateFile.instance.birthWorldId][int.Parse(DateFile.instance.allWorldDate[DateFile.instance.birthWorldId][101])][0] = 1;
		DateFile.instance.baseWorldDate[DateFile.instance.birthWorldId][int.Parse(DateFile.instance.allWorldDate[DateFile.instance.birthWorldId][102])][0] = 1;
		// Mission 8 takes two parameters: the birth-world value and a gang value id from
		// GetGangValueId.
		MissionSystem.instance.AddMission(8, new int[]
		{
			1008 + DateFile.instance.birthWorldId,
			DateFile.instance.GetGangValueId(DateFile.instance.birthWorldId + 1, 1)
		});
		DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, 0, false);
	}

	private void EndEvent1280_1()
	{
		List<int> list = new List<int>();
		int partId = int.Parse(DateFile.instance.GetGangDate(16, 3));
		List<int> list2 = new List<int>(DateFile.instance.homeBuildingsDate[partId].Keys);
		for (int i = 0; i < list2.Count; i++)
		{
			int key = list2[i];
			List<int> list3 = new List<int>(DateFile.instance.homeBuildingsDate[partId][key].Keys);
			for (int j = 0; j < list3.Count; j++)
			{
				int key2 = list3[j];
				int[] array = DateFile.instance.homeBuildingsDate[partId][key][key2];
				// Distinct non-zero values below 100 are collected from slot 0 of every building
				// record in gang 16's part.
				if (array[0] != 0 && array[0] < 100 && !list.Contains(array[0]))
				{
					list.Add(array[0]);
				}
			}
		}
		List<int> list4 = new List<int>();
		if (list.Count > 0)
		{
			// Up to three values are drawn without repeats. Remove deletes the first equal entry,
			// and because the list has no duplicates that is the drawn one. Each value plus 100
			// becomes an item id: values {3, 7} give items 103 and 107.
			int num = Mathf.Min(3, list.Count);
			for (int k = 0; k < num; k++)
			{
				int index = UnityEngine.Random.Range(0, list.Count);
				list4.Add(100 + list[index]);
				list.Remove(list[index]);
			}
		}
		else
		{
			// When no building qualifies, items 901 and 902 are given instead.
			list4.Add(901);
			list4.Add(902);
		}
		if (list4.Count > 0)
		{
			List<int[]> list5 = new List<int[]>();
			for (int l = 0; l < list4.Count; l++)
			{
				list5.Add(new int[]
				{
					list4[l],
					1
				});
			}
			DateFile.instance.GetItem(DateFile.instance.MianActorID(), list5, true, 0, 0);
		}
	}

	private void EndEvent1283_1()
	{
		// Option 2 costs 1000 of resource 5 before anything else is checked.
		if (eventValue[1] == 2)
		{
			UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 5, -1000, true);
		}
		// Index 3 of mianEventDate holds a gang id. It selects both the group-1 actors and the
		// reward scale below.
		int num = mianEventDate[3];
		List<int> list = new List<int>(DateFile.instance.GetGangActor(num, 1));
		if (list.Count > 0)
		{
			int num2 = 0;
			bool flag = false;
			for (int i = 0; i < list.Count; i++)
			{
				int num3 = list[i];
				// Actors with a negative field 20 are skipped. The first qualifying actor found at
				// the current place ends the search, and qualifying actors checked before it get
				// SetMoveToActor with 709.
				if (int.Parse(DateFile.instance.GetActorDate(num3, 20, false)) >= 0)
				{
					if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, true).Contains(num3))
					{
						num2 = num3;
						flag = true;
						break;
					}
					DateFile.instance.SetMoveToActor(num3, 0, 709, 0);
				}
			}
			if (flag)
			{
				int num4 = 1301;
				int num5 = 100;
				// The default favour is 100 percent with event 1301. Option 1 gives 200 percent
				// (1302) to gangs up to 5 and 50 percent (1300) to gangs 11 and above; option 2
				// reverses this. Gangs 6-10 keep the default.
				if (eventValue[1] == 1)
				{
					if (num <= 5)
					{
						num5 = 200;
						num4 = 1302;
					}
					else if (num >= 11)
					{
						num5 = 50;
						num4 = 1300;
					}
				}
				else if (eventValue[1] == 2)
				{
					if (num <= 5)
					{
						num5 = 50;
						num4 = 1300;
					}
					else if (num >= 11)
					{
						num5 = 200;
						num4 = 1302;
					}
				}
				DateFile.instance.gangDate[num][10] = "1";
				// 7500 * percent / 100 gives 15000, 7500 or 3750.
				DateFile.instance.ChangeFavor(num2, 7500 * num5 / 100, true, true);
				// The found actor is stored at both index 1 and index 3, and 1007 plus the gang id
				// at index 4.
				mianEventDate = new int[]
				{
					0,
					num2,
					mianEventDate[2],
					num2,
					1007 + num
				};
				EndEventChangeMassageWindow(num4);
				MissionSystem.instance.RemoveMission(8);
				DateFile.instance.AddActorScore(602, 100);
				// The return skips the fallback below, which runs when the gang has no members or
				// none is present here.
				return;
			}
		}
		mianEventDate = new int[]
		{
			0,
			1007 + num,
			mianEventDate[2]
		};
		EndEventChangeMassageWindow(1299);
	}

	private void EndEvent1066_1()
	{
		DateFile.instance.AllMapRemoveEvent(DateFile.instance.mianPartId, 1064);
		// Item 4301 is given 3 to 5 times, because Range(3, 6) excludes 6.
		DateFile.instance.GetItem(DateFile.instance.MianActorID(), 4301, UnityEngine.Random.Range(3, 6), true, 0, 0);
		List<int> list = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0));
		for (int i = 0; i < list.Count; i++)
		{
			// Every place in the range-0 neighbour list is marked with 1310, which EndEvent1310_1
			// removes across the part.
			DateFile.instance.SetMapPlaceShow(DateFile.instance.mianPartId, list[i], true, 1310, false);
		}
		DateFile.instance.SetStory(true, DateFile.instance.mianPartId, MakeCouCountEvent(DateFile.instance.mianPartId, 1), 4, -1);
		DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, 3004, 35, false, false, false, -1);
	}

	private void EndEvent1208_1()
	{
		int num = 0;
		int num2 = 0;
		int birthWorldId = DateFile.instance.birthWorldId;
		// The birth world selects a gang id and an offset of 0 or 1 for the first argument of
		// MakeGangActor. A world id outside 0-14 leaves both at 0. For example, world 5 gives gang
		// 7 with offset 1.
		switch (birthWorldId)
		{
		case 0:
			num = 12;
			num2 = 1;
			break;
		case 1:
			num = 15;
			break;
		case 2:
			num = 14;
			break;
		case 3:
			num = 11;
			break;
		case 4:
			num = 13;
			num2 = 1;
			break;
		case 5:
			num = 7;
			num2 = 1;
			break;
		case 6:
			num = 10;
			break;
		case 7:
			num = 9;
			break;
		case 8:
			num = 6;
			break;
		case 9:
			num = 8;
			num2 = 1;
			break;
		case 10:
			num = 2;
			num2 = 1;
			break;
		case 11:
			num = 5;
			break;
		case 12:
			num = 4;
			break;
		case 13:
			num = 1;
			break;
		case 14:
			num = 3;
			num2 = 1;
			break;
		}
		int num3 = eventValue[1];
		int num4 = int.Parse(DateFile.instance.GetGangDate(num, 3));
		int num5 = int.Parse(DateFile.instance.GetGangDate(num, 4));
		// The actor is made at the gang's place from fields 3 and 4, with a random value from 20
		// to 30.
		int num6 = DateFile.instance.MakeGangActor(int.Parse(DateFile.instance.placeWorldDate[num + 100][87]) + num2, num, 7, UnityEngine.Random.Range(20, 31), num4, num5, 0, 0, 0, "", 700, null, null, -1, 0, 0);
		DateFile.instance.AddInjury(num6, 2, 5000, false);
		// The new actor is stored at index 1 and index 3, and the picked option at index 4; the
		// next event is 1221 plus that option.
		mianEventDate = new int[]
		{
			0,
			num6,
			mianEventDate[2],
			num6,
			num3
		};
		EndEventChangeMassageWindow(1221 + num3);
	}

	private void EndEvent1224_1()
	{
		// Index 3 holds the actor id; EndEvent1208_1 stores its new actor there.
		int actorId = mianEventDate[3];
		int num = DateFile.instance.MianActorID();
		switch (eventValue[1])
		{
		case 0:
			// Subtracting the current amount at injury key 2 brings that injury to zero.
			DateFile.instance.RemoveInjury(actorId, 2, -DateFile.instance.actorInjuryDate[actorId][2]);
			DateFile.instance.SetActorGoodness(actorId, 0);
			// The favour is doubled to 15000 when index 4 is 1. In EndEvent1208_1 that index holds
			// the picked option.
			DateFile.instance.ChangeFavor(actorId, (mianEventDate[4] != 1) ? 7500 : 15000, true, true);
			// Field 19 of the actor, minus 1, is used as the world index whose key-102 entry gets
			// 1 in its first slot.
			DateFile.instance.baseWorldDate[int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)) - 1][int.Parse(DateFile.instance.allWorldDate[int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)) - 1][102])][0] = 1;
			MissionSystem.instance.AddMission(9, new int[]
			{
				1007 + int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)),
				actorId
			});
			break;
		case 1:
			// The actor is moved to the story system's place before being removed, in both this
			// option and the next.
			DateFile.instance.MoveToPlace(StorySystem.instance.storySystemPartId, StorySystem.instance.storySystemPlaceId, actorId, false);
			DateFile.instance.RemoveActor(new List<int>
			{
				actorId
			}, true, false, true);
			break;
		case 2:
		{
			DateFile.instance.MoveToPlace(StorySystem.instance.storySystemPartId, StorySystem.instance.storySystemPlaceId, actorId, false);
			DateFile.instance.RemoveActor(new List<int>
			{
				actorId
			}, true, false, true);
			List<int[]> list = new List<int[]>();
			List<int> list2 = new List<int>(DateFile.instance.actorItemsDate[actorId].Keys);
			for (int i = 0; i < list2.Count; i++)
			{
				int num2 = list2[i];
				// Only positive item ids whose item field 3 is non-zero are collected, each with
				// the actor's count.
				if (num2 > 0 && int.Parse(DateFile.instance.GetItemDate(num2, 3, true)) != 0)
				{
					list.Add(new int[]
					{
						num2,
						DateFile.instance.GetItemNumber(actorId, num2)
					});
				}
			}
			// More than five entries are trimmed at random down to five: eight qualifying items
			// means three removals.
			if (list.Count > 5)
			{
				int num3 = list.Count - 5;
				for (int j = 0; j < num3; j++)
				{
					list.Remove(list[UnityEngine.Random.Range(0, list.Count)]);
				}
			}
			DateFile.instance.GetItem(num, list, false, 0, 0);
			// The actor's item table is emptied after the copy, so the items are not kept in both
			// places.
			DateFile.instance.actorItemsDate[actorId].Clear();
			break;
		}
		}
	}

	private void EndEvent1304_1()
	{
		int actorId = mianEventDate[1];
		int num = DateFile.instance.MianActorID();
		// Social 307 is added between the event actor and the player, then one item id is picked
		// uniformly from the 24 below.
		DateFile.instance.AddSocial(actorId, num, 307);
		int[] array = new int[]
		{
			50805, 50905, 80805, 80814, 80823, 80905, 80914, 80923, 70205, 70305,
			60805, 60905, 61005, 61105, 61205, 61305, 61405, 61505, 61605, 61705,
			61805, 61905, 62005, 62105
		};
		DateFile.instance.GetItem(num, array[UnityEngine.Random.Range(0, array.Length)], 1, true, 0, 0);
		BackToTalkMianPage();
	}

	private void EndEvent1310_1()
	{
		// Removes the 1310 markers placed by EndEvent1066_1.
		DateFile.instance.AllMapRemoveEvent(DateFile.instance.mianPartId, 1310);
	}

	private void EndEvent1313_1()
	{
		BattleSystem.instance.TeachingEvent13213_1();
	}

	private void EndEvent2201_1()
	{
		// The defeated actor's id is read from index 3; its fields set the gang value, danger and
		// escaped-enemy range for the current part.
		int num = mianEventDate[3];
		int num2 = DateFile.instance.MianActorID();
		int num3 = int.Parse(DateFile.instance.GetActorDate(num, 47, false));
		// Field 47 both sets the part's gang value and, times 4, becomes the player's resource 6
		// gain below.
		DateFile.instance.SetGangValue(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, num3);
		int num4 = int.Parse(DateFile.instance.GetActorDate(num, 48, false));
		int num5 = DateFile.instance.baseWorldDate[DateFile.instance.mianWorldId][DateFile.instance.mianPartId][2];
		// Danger only rises, by the amount field 48 exceeds the part's stored value; a lower field
		// 48 changes nothing.
		if (num4 > num5)
		{
			DateFile.instance.SetPartDangerValue(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, num4 - num5);
		}
		string[] array = DateFile.instance.GetActorDate(num, 21, false).Split(new char[]
		{
			'|'
		});
		// Field 21 in the form "a|b" adds every id from a to b inclusive to runEnemys, skipping
		// ones already there: "3|5" adds 3, 4 and 5. Any other number of parts is ignored.
		if (array.Length == 2)
		{
			int num6 = int.Parse(array[0]);
			int num7 = int.Parse(array[1]) + 1;
			for (int i = num6; i < num7; i++)
			{
				if (!DateFile.instance.runEnemys.Contains(i))
				{
					DateFile.instance.runEnemys.Add(i);
				}
			}
		}
		UIDate.instance.ChangeResource(num2, 6, num3 * 4, true);
		switch (eventValue[1])
		{
		case 0:
		{
			DateFile.instance.SetActorFameList(num2, 303, 1, 0);
			int key = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
			int num8 = key * key;
			for (int j = 0; j < num8; j++)
			{
				// Each cell's slot 7 rises by 1 and never above the cell's map field 8: from 2
				// with a cap of 3 it becomes 3, and from 3 it stays 3.
				int val = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, j, 8));
				if (val > 0)
				{
					int num9 = DateFile.instance.placeResource[DateFile.instance.mianPartId][j][7] + 1;
					DateFile.instance.placeResource[DateFile.instance.mianPartId][j][7] = Mathf.Min(num9, val);
				}
			}
			break;
		}
		case 1:
		{
			DateFile.instance.SetActorFameList(num2, 301, 1, 0);
			int key2 = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
			int num10 = key2 * key2;
			for (int k = 0; k < num10; k++)
			{
				// The same capped step, applied to slot 6 against map field 7.
				int val2 = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, k, 7));
				if (val2 > 0)
				{
					int num11 = DateFile.instance.placeResource[DateFile.instance.mianPartId][k][6] + 1;
					DateFile.instance.placeResource[DateFile.instance.mianPartId][k][6] = Mathf.Min(num11, val2);
				}
			}
			break;
		}
		case 2:
		{
			// Option 2 does both steps with no fame entry.
			int key3 = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
			int num12 = key3 * key3;
			for (int l = 0; l < num12; l++)
			{
				int val3 = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, l, 7));
				if (val3 > 0)
				{
					int num13 = DateFile.instance.placeResource[DateFile.instance.mianPartId][l][6] + 1;
					DateFile.instance.placeResource[DateFile.instance.mianPartId][l][6] = Mathf.Min(num13, val3);
				}
				int val4 = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, l, 8));
				if (val4 > 0)
				{
					int num14 = DateFile.instance.placeResource[DateFile.instance.mianPartId][l][7] + 1;
					DateFile.instance.placeResource[DateFile.instance.mianPartId][l][7] = Mathf.Min(num14, val4);
				}
			}
			break;
		}
		case 3:
			DateFile.instance.SetActorFameList(num2, 305, 1, 0);
			DateFile.instance.SetActorMood(num2, 3, 100, false);
			// Resource 5 gains a random amount from field 406 times 5 to times 10 inclusive; 4
			// gives 20-40.
			UIDate.instance.ChangeResource(num2, 5, UnityEngine.Random.Range(int.Parse(DateFile.instance.GetActorDate(mianEventDate[3], 406, false)) * 5, int.Parse(DateFile.instance.GetActorDate(mianEventDate[3], 406, false)) * 10 + 1), true);
			break;
		case 4:
		{
			DateFile.instance.SetActorFameList(num2, 307, 1, 0);
			// The part id is 1 to 15. Field 14 equal to 2 adds 1 to the first MakeNewActor
			// argument, and the gang level is clamped to 1-9.
			int partId = UnityEngine.Random.Range(0, 15) + 1;
			int actorLevel = int.Parse(DateFile.instance.GetActorDate(num, 15, false));
			int num15 = int.Parse(DateFile.instance.placeWorldDate[DateFile.instance.mianWorldId + 1][87]) + ((int.Parse(DateFile.instance.GetActorDate(num, 14, false)) == 2) ? 1 : 0);
			int gangValueId = DateFile.instance.GetGangValueId(partId, Mathf.Clamp(DateFile.instance.MakeRandActorLevel() + 3, 1, 9));
			string[] array2 = DateFile.instance.presetGangGroupDateValue[gangValueId][741].Split(new char[]
			{
				'|'
			});
			string[] array3 = DateFile.instance.presetGangGroupDateValue[gangValueId][721].Split(new char[]
			{
				'|'
			});
			string[] array4 = DateFile.instance.presetGangGroupDateValue[gangValueId][731].Split(new char[]
			{
				'|'
			});
			// The value passed is 14-24, and the level is from half of field 15 up to field 15
			// inclusive; the three split preset fields are passed as arrays.
			int num16 = DateFile.instance.MakeNewActor(num15, true, 0, UnityEngine.Random.Range(14, 25), UnityEngine.Random.Range(actorLevel / 2, actorLevel + 1), array2, array3, array4, null, 20);
			// The new actor gets feature 4004, the random part id in field 9 and a favour of
			// -10000 before GetActor is called for it.
			DateFile.instance.AddActorFeature(num16, 4004);
			DateFile.instance.actorsDate[num16][9] = partId.ToString();
			DateFile.instance.ChangeFavor(num16, -10000, true, true);
			DateFile.instance.GetActor(new List<int>
			{
				num16
			}, 0);
			break;
		}
		}
	}
}
