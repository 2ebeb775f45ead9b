/*
 * Keeps the top bar's resources, manpower, place stock and calendar readouts in step with the game
 * data held in DateFile.instance, and runs the change from one turn to the next. Resource rates
 * come from the per-resource work lists, each worked place yielding GetWorkPower, less building
 * upkeep; free manpower is GetMaxManpower minus every work, return and home list. A turn change
 * flows from ChangeTrunButton or ChangeTime into ChangeTrun, then ShowTrunChangeImage,
 * DoChangeTrun and TrunChange, which apply income, tick home buildings, return manpower, update
 * cricket boxes and story timers, and wait on other systems. The coroutines hand off through the
 * doChangeTrun, doAIChange and doAllAgeChange flags, and trunChangeing blocks a second change
 * until the first has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIDate : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several UIDate objects wake, the last one is the one every caller
	/// reaches.
	/// </summary>
	public static UIDate instance;

	public Text foodText;

	public Text woodText;

	public Text stoneText;

	public Text silkText;

	public Text herbalText;

	public Text moneyText;

	public Text prestigeText;

	public Text manpowerText;

	/// <summary>
	/// Labels filled by Start from column 1 of resourceDate, for indexes 0 up to the array length.
	/// </summary>
	public Text[] topResourcesName;

	public Text foodUPText;

	public Text woodUPText;

	public Text stoneUPText;

	public Text silkUPText;

	public Text herbalUPText;

	public Text moneyUPText;

	public Text placeFoodText;

	public Text placeWoodText;

	public Text placeStoneText;

	public Text placeSilkText;

	public Text placeHerbalText;

	public Text placeMoneyText;

	public Text placeCultureText;

	public Text placeStableText;

	public Text maxPlaceFoodText;

	public Text maxPlaceWoodText;

	public Text maxPlaceStoneText;

	public Text maxPlaceSilkText;

	public Text maxPlaceHerbalText;

	public Text maxPlaceMoneyText;

	public Text maxPlaceCultureText;

	public Text maxPlaceStableText;

	/// <summary>
	/// Filled by Start the same way; the culture and stable labels come separately from
	/// resourceDate rows 8 and 9.
	/// </summary>
	public Text[] placeResources;

	public Text cultureText;

	public Text stableText;

	/// <summary>
	/// Bar i shows place resource i over its cap in UpdatePlaceResource; it can hold at most eight
	/// bars, since only eight caps are read.
	/// </summary>
	public Image[] resourceBars;

	public Text moveMapPlaceName;

	public GameObject timePase;

	/// <summary>
	/// When true, LateUpdate spins timePase by -100 degrees per second around z; Start clears it.
	/// </summary>
	public bool timeGo;

	public Text yearText;

	public Text timeText;

	public Text trunText;

	public Image timeDisk;

	public Image trunDisk;

	/// <summary>
	/// One face per team slot, matched index for index with actorTeamDate and
	/// DateFile.instance.acotrTeamDate.
	/// </summary>
	public ActorFace[] teamActorFace;

	/// <summary>
	/// Displayed values of the main actor's resources 0 to 6, created by Start from the stored
	/// values. ChangeResource tweens an entry toward the new stored value over one unscaled second
	/// and Update prints them each frame, so the readout trails the data briefly. It must exist
	/// before any ChangeResource on the main actor.
	/// </summary>
	private int[] resourceShow;

	private const int resourceUPVaule = 25;

	private const int moneyUpValue = 50;

	/// <summary>
	/// Cache for GetUseManPower. While cacheCalcUseManPower is on, the first call stores its result
	/// and sets the flag, and later calls return it unchanged, even if the lists change, until
	/// StopUseManPowerCache. The separate flag is needed because the result can be negative, -1
	/// included, so the value alone cannot mark "not yet computed".
	/// </summary>
	private bool cacheCalcUseManPower = false;

	private bool cacheCalcUseManPowerFlag = false;

	private int cacheCalcUseManPowerValue = -1;

	private const int baseMaxResource = 1000;

	/// <summary>
	/// TrunChange sets this before starting PeopleLifeAI's turn coroutine, then yields one frame at
	/// a time until it is false again.
	/// </summary>
	public bool doAIChange = false;

	/// <summary>
	/// Set by DoChangeTrun before AgeChanage.AllActorAgeChanage starts; DoChangeTrun waits frame by
	/// frame until it turns false.
	/// </summary>
	public bool doAllAgeChange = false;

	/// <summary>
	/// Set by DoChangeTrun when TrunChange starts and cleared as TrunChange's last step, which
	/// releases DoChangeTrun's wait loop.
	/// </summary>
	private bool doChangeTrun = false;

	/// <summary>
	/// Element 0 is the overlay root, whose active state also blocks ChangeTrunButton until
	/// CloseTrunChangeWindow hides it; elements 1 and 2 show the outgoing and incoming season
	/// images.
	/// </summary>
	public Image[] trunChangeImage;

	/// <summary>
	/// Turn events for the summary window, rebuilt each turn by DoChangeTrun. Element 0 of each
	/// array is a key into trunEventDate; the rest are parameters whose count must fit the name
	/// format SetTrunChangeWindow picks for that key.
	/// </summary>
	public List<int[]> changTrunEvents;
	/// <summary>
	/// Emptied at each turn start; DoChangeTrun replays each entry through SetEvent only when no
	/// battle is pending, no new main actor is being set and the game is not over.
	/// </summary>
	public List<int[]> aiEventDate;

	/// <summary>
	/// Last team ids drawn; UpdateActorFace redraws a slot only when the stored id differs or a
	/// full redraw is asked for.
	/// </summary>
	private int[] actorTeamDate = new int[5];

	/// <summary>
	/// Starts at -1 so the first increment in UpdateGameStateIcon lands on 0 and the icons refresh
	/// on the first LateUpdate.
	/// </summary>
	private int updateTime = -1;

	/// <summary>
	/// Set by TrunChange when any building on the open home map changed, so the home size panels
	/// refresh once after the loop instead of per building.
	/// </summary>
	private bool homePlaceNeedUpdateId = false;

	/// <summary>
	/// Reset by DoChangeTrun; TrunChange sets it when building type 1001 is lost, which skips AI
	/// events and the autosave.
	/// </summary>
	private bool gameOver = false;

	/// <summary>
	/// Read by TrunChange as doEquipActors[0] to doEquipActors[Count - 1], so its keys must run
	/// from 0 without gaps.
	/// </summary>
	public Dictionary<int, List<int>> doEquipActors;
	public List<int> allActors;

	public Text trunChangeText;

	/// <summary>
	/// Re-entry guard: ChangeTrun ignores calls while it is set, and DoChangeTrun clears it only as
	/// its final step.
	/// </summary>
	private bool trunChangeing = false;

	/// <summary>
	/// Keys are passed as the first argument of StartBattle.ShowStartBattleWindow, values are actor
	/// id lists. While it is non-empty, DoChangeTrun skips AI events and CloseTrunChangeWindow
	/// starts a battle.
	/// </summary>
	public Dictionary<int, List<int>> trunChangeBattleEnemys = new Dictionary<int, List<int>>();

	public GameObject trunChangeWindow;

	public Text mianTrunText;

	public Text otherTrunText;

	public Text trunSaveText;

	public GameObject trunEventIcon;

	public Transform trunEventHolder;

	public Image trunImageBack;

	public AudioSource trunChangeAudio;

	public GameObject[] gameStateIcon;

	public GameObject[] worldLevelIcon;

	public GameObject worldXXLevelbarBack;

	public Image worldXXLevelBar;

	/// <summary>
	/// Seconds the mask takes to fade in before ShowTrunChangeDone slides the window on screen.
	/// </summary>
	private readonly float trunChangeWindowShowTime = 2f;

	/// <summary>
	/// Guard so repeated close clicks during the 0.3 second slide-out start only one close
	/// coroutine.
	/// </summary>
	private bool closeTrunChange = false;

	/// <summary>
	/// Records manpower returning to a part and place as {amount, turns}. A repeat entry adds the
	/// amount and keeps the longer wait: {3, 2} plus 4 with time 5 gives {7, 5}, plus 4 with time 1
	/// gives {7, 2}. GetUseManPower counts the amount as busy until ManpowerBackChange counts the
	/// turns down to zero. The manpower text is not redrawn here.
	/// </summary>
	public void AddBackManpower(int partId, int placeId, int menpower, int time)
	{
		if (DateFile.instance.backManpowerList.ContainsKey(partId))
		{
			if (DateFile.instance.backManpowerList[partId].ContainsKey(placeId))
			{
				DateFile.instance.backManpowerList[partId][placeId][0] += menpower;
				if (time > DateFile.instance.backManpowerList[partId][placeId][1])
				{
					DateFile.instance.backManpowerList[partId][placeId][1] = time;
				}
			}
			else
			{
				DateFile.instance.backManpowerList[partId].Add(placeId, new int[2] { menpower, time });
			}
		}
		else
		{
			Dictionary<int, int[]> menpower2 = new Dictionary<int, int[]>();
			menpower2.Add(placeId, new int[2] { menpower, time });
			DateFile.instance.backManpowerList.Add(partId, menpower2);
		}
	}

	/// <summary>
	/// Dictionary.Add throws if the part already has an entry for this place, so a place holds one
	/// use record until RemoveUpList clears it. The record keeps {manpower, typ};
	/// UpdateResourceText uses typ to pick the work label.
	/// </summary>
	private void AddManpowerUse(int partId, int placeId, int menpower, int typ)
	{
		if (DateFile.instance.manpowerUseList.ContainsKey(partId))
		{
			DateFile.instance.manpowerUseList[partId].Add(placeId, new int[2] { menpower, typ });
		}
		else
		{
			Dictionary<int, int[]> menpower2 = new Dictionary<int, int[]>();
			menpower2.Add(placeId, new int[2] { menpower, typ });
			DateFile.instance.manpowerUseList.Add(partId, menpower2);
		}
		UpdateManpower();
	}

	/// <summary>
	/// Registers a worked place in one resource's list as {0, manpower}, books the manpower, then
	/// redraws that resource's rate. Rates are recomputed from the lists, so both entries must be
	/// added and removed together, as RemoveUpList does.
	/// </summary>
	private void MakeUpList(int partId, int placeId, int menpower, int typ, Dictionary<int, Dictionary<int, int[]>> upList)
	{
		if (upList.ContainsKey(partId))
		{
			upList[partId].Add(placeId, new int[2] { 0, menpower });
		}
		else
		{
			Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>();
			dictionary.Add(placeId, new int[2] { 0, menpower });
			upList.Add(partId, dictionary);
		}
		AddManpowerUse(partId, placeId, menpower, typ);
		UpdateResourceUPText(typ);
	}

	/// <summary>
	/// Deletes the place from both the resource list and the manpower list and drops any part left
	/// empty, so ContainsKey stays true only for parts that still have places. A missing place is a
	/// silent no-op; text refreshes run only when the part existed.
	/// </summary>
	private void RemoveUpList(int partId, int placeId, int typ, Dictionary<int, Dictionary<int, int[]>> upList)
	{
		if (upList.ContainsKey(partId))
		{
			upList[partId].Remove(placeId);
			if (upList[partId].Count <= 0)
			{
				upList.Remove(partId);
			}
			UpdateResourceUPText(typ);
		}
		if (DateFile.instance.manpowerUseList.ContainsKey(partId))
		{
			DateFile.instance.manpowerUseList[partId].Remove(placeId);
			if (DateFile.instance.manpowerUseList[partId].Count <= 0)
			{
				DateFile.instance.manpowerUseList.Remove(partId);
			}
			UpdateManpower();
		}
	}

	/// <summary>
	/// typ 0 to 5 selects the food, wood, stone, silk, herbal and money lists; any other typ
	/// changes nothing.
	/// </summary>
	public void UPlistAdd(int typ, int partId, int placeId, int menpower)
	{
		switch (typ)
		{
		case 0:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.foodUPList);
			break;
		case 1:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.woodUPList);
			break;
		case 2:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.stoneUPList);
			break;
		case 3:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.silkUPList);
			break;
		case 4:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.herbalUPList);
			break;
		case 5:
			MakeUpList(partId, placeId, menpower, typ, DateFile.instance.moneyUPList);
			break;
		}
	}

	public void UPlistRemove(int typ, int partId, int placeId)
	{
		switch (typ)
		{
		case 0:
			RemoveUpList(partId, placeId, typ, DateFile.instance.foodUPList);
			break;
		case 1:
			RemoveUpList(partId, placeId, typ, DateFile.instance.woodUPList);
			break;
		case 2:
			RemoveUpList(partId, placeId, typ, DateFile.instance.stoneUPList);
			break;
		case 3:
			RemoveUpList(partId, placeId, typ, DateFile.instance.silkUPList);
			break;
		case 4:
			RemoveUpList(partId, placeId, typ, DateFile.instance.herbalUPList);
			break;
		case 5:
			RemoveUpList(partId, placeId, typ, DateFile.instance.moneyUPList);
			break;
		}
	}

	/// <summary>
	/// Brackets a batch of GetUseManPower calls so its nested loops run once; pair it with
	/// StopUseManPowerCache, which also drops the stored value.
	/// </summary>
	public void StartUseManPowerCache()
	{
		cacheCalcUseManPower = true;
	}

	public void StopUseManPowerCache()
	{
		cacheCalcUseManPower = false;
		cacheCalcUseManPowerFlag = false;
		cacheCalcUseManPowerValue = -1;
	}

	/// <summary>
	/// Returns free manpower: the maximum less every amount in the work, returning, home use, home
	/// upgrade and home removal lists. With a maximum of 12, a work use of 3, 2 returning and 1
	/// building, it returns 6. It goes negative when uses exceed the maximum, which ResourceUPValue
	/// turns into a money penalty.
	/// </summary>
	public int GetUseManPower()
	{
		if (cacheCalcUseManPower && cacheCalcUseManPowerFlag)
		{
			return cacheCalcUseManPowerValue;
		}
		int num = GetMaxManpower();
		foreach (int key in DateFile.instance.manpowerUseList.Keys)
		{
			Dictionary<int, int[]> dictionary = DateFile.instance.manpowerUseList[key];
			foreach (int key2 in dictionary.Keys)
			{
				num -= dictionary[key2][0];
			}
		}
		foreach (int key3 in DateFile.instance.backManpowerList.Keys)
		{
			Dictionary<int, int[]> dictionary2 = DateFile.instance.backManpowerList[key3];
			foreach (int key4 in dictionary2.Keys)
			{
				num -= dictionary2[key4][0];
			}
		}
		foreach (int key5 in DateFile.instance.manpowerHomeUseList.Keys)
		{
			Dictionary<int, Dictionary<int, int>> dictionary3 = DateFile.instance.manpowerHomeUseList[key5];
			foreach (int key6 in dictionary3.Keys)
			{
				Dictionary<int, int> dictionary4 = dictionary3[key6];
				foreach (int key7 in dictionary4.Keys)
				{
					num -= dictionary4[key7];
				}
			}
		}
		foreach (int key8 in DateFile.instance.manpowerHomeUpList.Keys)
		{
			Dictionary<int, Dictionary<int, int>> dictionary5 = DateFile.instance.manpowerHomeUpList[key8];
			foreach (int key9 in dictionary5.Keys)
			{
				Dictionary<int, int> dictionary6 = dictionary5[key9];
				foreach (int key10 in dictionary6.Keys)
				{
					num -= dictionary6[key10];
				}
			}
		}
		foreach (int key11 in DateFile.instance.manpowerHomeRemoveList.Keys)
		{
			Dictionary<int, Dictionary<int, int>> dictionary7 = DateFile.instance.manpowerHomeRemoveList[key11];
			foreach (int key12 in dictionary7.Keys)
			{
				Dictionary<int, int> dictionary8 = dictionary7[key12];
				foreach (int key13 in dictionary8.Keys)
				{
					num -= dictionary8[key13];
				}
			}
		}
		if (cacheCalcUseManPower)
		{
			cacheCalcUseManPowerFlag = true;
			cacheCalcUseManPowerValue = num;
		}
		return num;
	}

	/// <summary>
	/// Shows free over maximum, colouring the free number with one code when none is left, another
	/// when some is in use and a third when all is free. Money's rate is redrawn too, since it
	/// depends on free manpower.
	/// </summary>
	public int UpdateManpower()
	{
		int maxManpower = GetMaxManpower();
		int useManPower = GetUseManPower();
		if (useManPower <= 0)
		{
			manpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(20010, useManPower.ToString()), maxManpower);
		}
		else if (useManPower < maxManpower)
		{
			manpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(10005, useManPower.ToString()), maxManpower);
		}
		else
		{
			manpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(20004, useManPower.ToString()), maxManpower);
		}
		UpdateResourceUPText(5);
		return useManPower;
	}

	/// <summary>
	/// Zero before gameLine reaches 10. Otherwise 5, plus one per gang 16 rank 9 actor outside the
	/// family whose field 11 exceeds 14 and fields 26 and 6 are 0, plus one per family member with
	/// field 27 equal to 1, plus resource 7 of the main actor. Two such gang actors and one such
	/// relative with resource 7 at 4 give 5 + 2 + 1 + 4 = 12.
	/// </summary>
	public int GetBaseMaxManpower()
	{
		if (DateFile.instance.gameLine < 10)
		{
			return 0;
		}
		int num = 5;
		List<int> family = DateFile.instance.GetFamily(true, false);
		List<int> gangActor = DateFile.instance.GetGangActor(16, 9);
		for (int i = 0; i < gangActor.Count; i++)
		{
			int num2 = gangActor[i];
			if (!family.Contains(num2) && int.Parse(DateFile.instance.GetActorDate(num2, 11)) > 14 && int.Parse(DateFile.instance.GetActorDate(num2, 26)) == 0 && int.Parse(DateFile.instance.GetActorDate(num2, 6)) == 0)
			{
				num++;
			}
		}
		for (int j = 0; j < family.Count; j++)
		{
			int num3 = family[j];
			if (int.Parse(DateFile.instance.GetActorDate(num3, 27)) == 1)
			{
				num++;
			}
		}
		return ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[7] + num;
	}

	/// <summary>
	/// For each building in an active home with a positive column 61 rate, adds 1 plus rate times
	/// level rounded by Convert.ToInt32, which rounds halves to even: rate 0.5 at level 3 gives 1 +
	/// 2 = 3, and at level 5 also 1 + 2 = 3. The total is clamped to 0..50. homeBuildingsDate must
	/// hold every part and place that baseHomeDate marks active.
	/// </summary>
	public int GetMaxManpower()
	{
		int baseMaxMenpower = GetBaseMaxManpower();
		foreach (int partId in DateFile.instance.baseHomeDate.Keys)
		{
			foreach (int num in DateFile.instance.baseHomeDate[partId].Keys)
			{
				if (DateFile.instance.baseHomeDate[partId][num] == 0)
				{
					continue;
				}
				foreach (int num2 in DateFile.instance.homeBuildingsDate[partId][num].Keys)
				{
					int[] array = DateFile.instance.homeBuildingsDate[partId][num][num2];
					float num3 = float.Parse(DateFile.instance.basehomePlaceDate[array[0]][61]);
					if (num3 > 0f)
					{
						baseMaxMenpower += 1 + Convert.ToInt32(num3 * array[1]);
					}
				}
			}
		}
		return Mathf.Clamp(baseMaxMenpower, 0, 50);
	}

	/// <summary>
	/// removeTyp 0, 1 and 2 clear a building's home use, upgrade and removal entries, pruning each
	/// level when it empties. A missing entry or another removeTyp does nothing, and the manpower
	/// text is not redrawn.
	/// </summary>
	public void RemoveManPowerUse(int partId, int placeId, int buildingIndex, int removeTyp)
	{
		switch (removeTyp)
		{
		case 0:
			if (DateFile.instance.manpowerHomeUseList.ContainsKey(partId) && DateFile.instance.manpowerHomeUseList[partId].ContainsKey(placeId) && DateFile.instance.manpowerHomeUseList[partId][placeId].ContainsKey(buildingIndex))
			{
				DateFile.instance.manpowerHomeUseList[partId][placeId].Remove(buildingIndex);
				if (DateFile.instance.manpowerHomeUseList[partId][placeId].Count <= 0)
				{
					DateFile.instance.manpowerHomeUseList[partId].Remove(placeId);
					if (DateFile.instance.manpowerHomeUseList[partId].Count <= 0)
					{
						DateFile.instance.manpowerHomeUseList.Remove(partId);
					}
				}
			}
			break;
		case 1:
			if (DateFile.instance.manpowerHomeUpList.ContainsKey(partId) && DateFile.instance.manpowerHomeUpList[partId].ContainsKey(placeId) && DateFile.instance.manpowerHomeUpList[partId][placeId].ContainsKey(buildingIndex))
			{
				DateFile.instance.manpowerHomeUpList[partId][placeId].Remove(buildingIndex);
				if (DateFile.instance.manpowerHomeUpList[partId][placeId].Count <= 0)
				{
					DateFile.instance.manpowerHomeUpList[partId].Remove(placeId);
					if (DateFile.instance.manpowerHomeUpList[partId].Count <= 0)
					{
						DateFile.instance.manpowerHomeUpList.Remove(partId);
					}
				}
			}
			break;
		case 2:
			if (DateFile.instance.manpowerHomeRemoveList.ContainsKey(partId) && DateFile.instance.manpowerHomeRemoveList[partId].ContainsKey(placeId) && DateFile.instance.manpowerHomeRemoveList[partId][placeId].ContainsKey(buildingIndex))
			{
				DateFile.instance.manpowerHomeRemoveList[partId][placeId].Remove(buildingIndex);
				if (DateFile.instance.manpowerHomeRemoveList[partId][placeId].Count <= 0)
				{
					DateFile.instance.manpowerHomeRemoveList[partId].Remove(placeId);
					if (DateFile.instance.manpowerHomeRemoveList[partId].Count <= 0)
					{
						DateFile.instance.manpowerHomeRemoveList.Remove(partId);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Per-turn change of one resource: each listed place adds GetWorkPower, then total building
	/// upkeep for that resource is subtracted. Money also loses 100 per missing manpower, so free
	/// manpower of -2 costs 200. ActorResourceChange applies this value each turn.
	/// </summary>
	public int ResourceUPValue(int typ, Dictionary<int, Dictionary<int, int[]>> resourceList)
	{
		int num = 0;
		foreach (int key in resourceList.Keys)
		{
			foreach (int key2 in resourceList[key].Keys)
			{
				num += GetWorkPower(typ, key, key2);
			}
		}
		num -= HomeSystem.instance.GetAllBuildingNeedResource()[typ];
		if (typ == 5)
		{
			int useManPower = GetUseManPower();
			if (useManPower < 0)
			{
				num -= 100 * Mathf.Abs(useManPower);
			}
		}
		return num;
	}

	/// <summary>
	/// resourceid -1 changes the first six resources only, leaving indexes 6 and 7 alone. The place
	/// panel is redrawn only when update is set and the place is the one selected on the world map.
	/// </summary>
	public void ChangePlaceResource(bool random, int size, int partId, int placeId, int resourceid, bool update = true)
	{
		if (resourceid == -1)
		{
			for (int i = 0; i < 6; i++)
			{
				ChangeIt(partId, placeId, i, size, random);
			}
		}
		else
		{
			ChangeIt(partId, placeId, resourceid, size, random);
		}
		if (update && WorldMapSystem.instance.choosePartId == partId && WorldMapSystem.instance.choosePlaceId == placeId)
		{
			UpdatePlaceResource(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		}
	}

	/// <summary>
	/// The cap comes from map column index + 1, and the step is cap × size / 100 with integer
	/// division: cap 200 and size 10 give 20. With random the step is drawn from 0 to 20 inclusive,
	/// since Random.Range's integer maximum is exclusive. A positive size moves by at least 1, a
	/// negative size by at least -1, and the result is clamped to 0..cap.
	/// </summary>
	private void ChangeIt(int partId, int placeId, int index, int size, bool random)
	{
		int num = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, index + 1));
		int num2 = num * size / 100;
		int num3 = DateFile.instance.GetPlaceResource(partId, placeId)[index];
		int num4 = ((!random) ? num2 : UnityEngine.Random.Range(0, num2 + 1));
		if (size > 0)
		{
			num4 = Mathf.Max(num4, 1);
		}
		else if (size < 0)
		{
			num4 = Mathf.Min(num4, -1);
		}
		int num5 = Mathf.Clamp(num3 + num4, 0, num);
		DateFile.instance.ChangePlaceResource(partId, placeId, index, num5);
		UpdateResourceUPText(index);
	}

	public void UpdateResourceUPText(int index)
	{
		switch (index)
		{
		case 0:
			UpdateResourceUP(index, foodUPText, DateFile.instance.foodUPList);
			break;
		case 1:
			UpdateResourceUP(index, woodUPText, DateFile.instance.woodUPList);
			break;
		case 2:
			UpdateResourceUP(index, stoneUPText, DateFile.instance.stoneUPList);
			break;
		case 3:
			UpdateResourceUP(index, silkUPText, DateFile.instance.silkUPList);
			break;
		case 4:
			UpdateResourceUP(index, herbalUPText, DateFile.instance.herbalUPList);
			break;
		case 5:
			UpdateResourceUP(index, moneyUPText, DateFile.instance.moneyUPList);
			break;
		}
	}

	/// <summary>
	/// Zero shows nothing; gains show "+n" and losses "-n" with separate colour codes.
	/// </summary>
	private void UpdateResourceUP(int index, Text upText, Dictionary<int, Dictionary<int, int[]>> resourceList)
	{
		int num = ResourceUPValue(index, resourceList);
		if (num == 0)
		{
			upText.text = "";
		}
		else if (num > 0)
		{
			upText.text = DateFile.instance.SetColoer(20004, "+" + num);
		}
		else
		{
			upText.text = DateFile.instance.SetColoer(20010, "-" + Mathf.Abs(num));
		}
	}

	/// <summary>
	/// Draws current stock and caps of the eight resources of a place. Each cap is a map string
	/// that must parse as a number; bar fill is stock over cap with the cap floored at 1, so a zero
	/// cap divides by 1 instead of zero.
	/// </summary>
	public void UpdatePlaceResource(int partId, int placeId)
	{
		int[] placeResource = DateFile.instance.GetPlaceResource(partId, placeId);
		placeFoodText.text = placeResource[0].ToString();
		placeWoodText.text = placeResource[1].ToString();
		placeStoneText.text = placeResource[2].ToString();
		placeSilkText.text = placeResource[3].ToString();
		placeHerbalText.text = placeResource[4].ToString();
		placeMoneyText.text = placeResource[5].ToString();
		placeCultureText.text = placeResource[6].ToString();
		placeStableText.text = placeResource[7].ToString();
		string[] array = new string[8]
		{
			DateFile.instance.GetNewMapDate(partId, placeId, 1),
			DateFile.instance.GetNewMapDate(partId, placeId, 2),
			DateFile.instance.GetNewMapDate(partId, placeId, 3),
			DateFile.instance.GetNewMapDate(partId, placeId, 4),
			DateFile.instance.GetNewMapDate(partId, placeId, 5),
			DateFile.instance.GetNewMapDate(partId, placeId, 6),
			DateFile.instance.GetNewMapDate(partId, placeId, 7),
			DateFile.instance.GetNewMapDate(partId, placeId, 8)
		};
		maxPlaceFoodText.text = "/ " + array[0];
		maxPlaceWoodText.text = "/ " + array[1];
		maxPlaceStoneText.text = "/ " + array[2];
		maxPlaceSilkText.text = "/ " + array[3];
		maxPlaceHerbalText.text = "/ " + array[4];
		maxPlaceMoneyText.text = "/ " + array[5];
		maxPlaceCultureText.text = "/ " + array[6];
		maxPlaceStableText.text = "/ " + array[7];
		for (int i = 0; i < resourceBars.Length; i++)
		{
			resourceBars[i].fillAmount = (float)placeResource[i] / Mathf.Max(1f, float.Parse(array[i]));
		}
	}

	/// <summary>
	/// Adds val to one resource of an actor and stores it as a string in actorsDate field 401 +
	/// index; val 0 does nothing. Indexes 0 to 4 are capped, higher ones only floored at 0. For the
	/// main actor the cap is 1000 + GetMaxResource(), the display value tweens, and canShow raises
	/// a gain or loss tip naming the resource from a pipe list. Other actors are capped at 1000
	/// plus column 712 of their gang group value.
	/// </summary>
	public void ChangeResource(int actorId, int index, int val, bool canShow = true)
	{
		if (val != 0)
		{
			int num = 0;
			int[] array = ActorMenu.instance.ActorResource(actorId);
			if (actorId == DateFile.instance.MianActorID())
			{
				// Example: stock 900, val 800 and GetMaxResource 480 give 1700 clamped to the cap
				// of 1480, which is stored.
				num = ((index <= 4) ? Mathf.Clamp(array[index] + val, 0, 1000 + GetMaxResource()) : Mathf.Max(0, array[index] + val));
				// SetUpdate(true) runs the tween on unscaled time so it still moves when the time
				// scale is 0; the setter writes into resourceShow, which Update prints.
				DOTween.To(() => resourceShow[index], delegate(int i)
				{
					resourceShow[index] = i;
				}, num, 1f).SetUpdate(true);
				if (canShow)
				{
					if (val > 0)
					{
						TipsWindow.instance.SetTips(5007, new string[2]
						{
							DateFile.instance.massageDate[7018][4].Split('|')[index],
							Mathf.Abs(val).ToString()
						}, 100, -755f, -380f, 450, 100);
					}
					else if (val < 0)
					{
						TipsWindow.instance.SetTips(5008, new string[2]
						{
							DateFile.instance.massageDate[7018][4].Split('|')[index],
							Mathf.Abs(val).ToString()
						}, 100, -755f, -380f, 450, 100);
					}
				}
			}
			else
			{
				int gangValueId = DateFile.instance.GetGangValueId(int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(actorId, 19)), 999)), int.Parse(DateFile.instance.GetActorDate(actorId, 20)));
				int num2 = 1000 + int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][712]);
				num = ((index <= 4) ? Mathf.Clamp(array[index] + val, 0, num2) : Mathf.Max(0, array[index] + val));
			}
			DateFile.instance.actorsDate[actorId][401 + index] = num.ToString();
		}
	}

	/// <summary>
	/// The receiver is credited first, then the loser debited; each side is capped or floored by
	/// ChangeResource on its own, so the two amounts need not balance.
	/// </summary>
	public void ChangeTwoActorResource(int loseResourceActorId, int getResourceActorId, int resourceId, int resourceSize, bool canShow = true)
	{
		ChangeResource(getResourceActorId, resourceId, resourceSize, canShow);
		ChangeResource(loseResourceActorId, resourceId, -resourceSize, canShow);
	}

	/// <summary>
	/// Sums column 63 × level over buildings in active homes with a positive column 63, then adds
	/// 400 if the sum is above zero. Buildings giving 30 at level 2 and 20 at level 1 sum to 80, so
	/// 480 is returned; with no such building it returns 0.
	/// </summary>
	public int GetMaxResource()
	{
		int num = 0;
		List<int> list = new List<int>(DateFile.instance.baseHomeDate.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num2 = list[i];
			List<int> list2 = new List<int>(DateFile.instance.baseHomeDate[num2].Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				int num3 = list2[j];
				if (DateFile.instance.baseHomeDate[num2][num3] == 0)
				{
					continue;
				}
				List<int> list3 = new List<int>(DateFile.instance.homeBuildingsDate[num2][num3].Keys);
				for (int k = 0; k < list3.Count; k++)
				{
					int num4 = list3[k];
					int[] array = DateFile.instance.homeBuildingsDate[num2][num3][num4];
					if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][63]) > 0)
					{
						num += int.Parse(DateFile.instance.basehomePlaceDate[array[0]][63]) * array[1];
					}
				}
			}
		}
		return (num == 0) ? 0 : (400 + num);
	}

	/// <summary>
	/// Fills the information window for a resource icon whose GameObject name carries the resource
	/// id after the first comma. Indexes 0 to 4 show the cap as 1000 plus GetMaxResource; 0 to 5
	/// list each worked place's yield, then building upkeep and, for money, the manpower penalty; 7
	/// lists manpower in detail. The breakdown is appended after a blank line only when non-empty.
	/// </summary>
	public void UpdateResourceText(GameObject resource)
	{
		WindowManage.instance.informationName.text = DateFile.instance.resourceDate[int.Parse(resource.name.Split(',')[1])][0];
		string str = DateFile.instance.resourceDate[int.Parse(resource.name.Split(',')[1])][99] + "\n";
		string text = "";
		int num = int.Parse(resource.name.Split(',')[1]);
		if (num <= 4)
		{
			int maxResource = GetMaxResource();
			str += string.Format("\n{0}\n", DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[21][5] + (1000 + maxResource)));
			str = str + DateFile.instance.SetColoer(10003, string.Format("     ·{0}{1}", DateFile.instance.massageDate[21][2], 1000)) + "\n";
			str = str + DateFile.instance.SetColoer(20004, string.Format("     ·{0}{1}", DateFile.instance.massageDate[21][4], maxResource)) + "\n";
		}
		int[] allBuildingNeedResource = HomeSystem.instance.GetAllBuildingNeedResource();
		switch (num)
		{
		case 0:
			text += ShowResourceFrom(num, DateFile.instance.foodUPList);
			break;
		case 1:
			text += ShowResourceFrom(num, DateFile.instance.woodUPList);
			break;
		case 2:
			text += ShowResourceFrom(num, DateFile.instance.stoneUPList);
			break;
		case 3:
			text += ShowResourceFrom(num, DateFile.instance.silkUPList);
			break;
		case 4:
			text += ShowResourceFrom(num, DateFile.instance.herbalUPList);
			break;
		case 5:
			text += ShowResourceFrom(num, DateFile.instance.moneyUPList);
			break;
		// Manpower breakdown: the base from GetBaseMaxManpower, the bonus as the rest of
		// GetMaxManpower, then one line per work use, return, home use, upgrade and removal entry.
		case 7:
			int baseMaxManpower = GetBaseMaxManpower();
			str += string.Format("\n{0}\n", DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[22][2]));
			str = str + DateFile.instance.SetColoer(10003, string.Format("     ·{0}{1}", DateFile.instance.massageDate[21][2], baseMaxManpower)) + "\n";
			str = str + DateFile.instance.SetColoer(20004, string.Format("     ·{0}{1}", DateFile.instance.massageDate[21][3], GetMaxManpower() - baseMaxManpower)) + "\n";
			List<int> list = new List<int>(DateFile.instance.manpowerUseList.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int num2 = list[i];
				List<int> list2 = new List<int>(DateFile.instance.manpowerUseList[num2].Keys);
				for (int j = 0; j < list2.Count; j++)
				{
					int num3 = list2[j];
					// The stored typ picks the work label from the pipe list in massageDate[151].
					int num4 = DateFile.instance.manpowerUseList[num2][num3][1];
					string text3 = DateFile.instance.GetNewMapDate(num2, num3, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(num2, num3, 0);
					text += string.Format("{0}{1}{2}{3}{4}{5}\n", DateFile.instance.SetColoer(10005, DateFile.instance.manpowerUseList[num2][num3][0].ToString()), DateFile.instance.massageDate[4][0].Split('|')[0], DateFile.instance.SetColoer(10002, text3), DateFile.instance.massageDate[4][0].Split('|')[1], DateFile.instance.massageDate[151][0].Split('|')[num4], DateFile.instance.massageDate[4][0].Split('|')[2]);
				}
			}
			List<int> list3 = new List<int>(DateFile.instance.backManpowerList.Keys);
			for (int k = 0; k < list3.Count; k++)
			{
				int num5 = list3[k];
				List<int> list4 = new List<int>(DateFile.instance.backManpowerList[num5].Keys);
				for (int l = 0; l < list4.Count; l++)
				{
					int num6 = list4[l];
					// Return entries show the amount and the turns left in brackets.
					text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(10005, DateFile.instance.backManpowerList[num5][num6][0].ToString()), DateFile.instance.massageDate[6][0], DateFile.instance.SetColoer(20002, string.Format(" ( {0} ) ", DateFile.instance.backManpowerList[num5][num6][1])));
				}
			}
			List<int> list5 = new List<int>(DateFile.instance.manpowerHomeUseList.Keys);
			for (int m = 0; m < list5.Count; m++)
			{
				int num7 = list5[m];
				List<int> list6 = new List<int>(DateFile.instance.manpowerHomeUseList[num7].Keys);
				for (int n = 0; n < list6.Count; n++)
				{
					int num8 = list6[n];
					List<int> list7 = new List<int>(DateFile.instance.manpowerHomeUseList[num7][num8].Keys);
					for (int num9 = 0; num9 < list7.Count; num9++)
					{
						int num10 = list7[num9];
						text += string.Format("{0}{1}{2}{3}\n", DateFile.instance.SetColoer(10005, DateFile.instance.manpowerHomeUseList[num7][num8][num10].ToString()), DateFile.instance.massageDate[4][1].Split('|')[0], DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(num7, num8, 0)), DateFile.instance.massageDate[4][1].Split('|')[1]);
					}
				}
			}
			List<int> list8 = new List<int>(DateFile.instance.manpowerHomeUpList.Keys);
			for (int num11 = 0; num11 < list8.Count; num11++)
			{
				int num12 = list8[num11];
				List<int> list9 = new List<int>(DateFile.instance.manpowerHomeUpList[num12].Keys);
				for (int num13 = 0; num13 < list9.Count; num13++)
				{
					int num14 = list9[num13];
					List<int> list10 = new List<int>(DateFile.instance.manpowerHomeUpList[num12][num14].Keys);
					for (int num15 = 0; num15 < list10.Count; num15++)
					{
						int num16 = list10[num15];
						text += string.Format("{0}{1}{2}{3}\n", DateFile.instance.SetColoer(10005, DateFile.instance.manpowerHomeUpList[num12][num14][num16].ToString()), DateFile.instance.massageDate[4][2].Split('|')[0], DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(num12, num14, 0)), DateFile.instance.massageDate[4][2].Split('|')[1]);
					}
				}
			}
			List<int> list11 = new List<int>(DateFile.instance.manpowerHomeRemoveList.Keys);
			for (int num17 = 0; num17 < list11.Count; num17++)
			{
				int num18 = list11[num17];
				List<int> list12 = new List<int>(DateFile.instance.manpowerHomeRemoveList[num18].Keys);
				for (int num19 = 0; num19 < list12.Count; num19++)
				{
					int num20 = list12[num19];
					List<int> list13 = new List<int>(DateFile.instance.manpowerHomeRemoveList[num18][num20].Keys);
					for (int num21 = 0; num21 < list13.Count; num21++)
					{
						int num22 = list13[num21];
						// Field 7 of the building selects message 3 + field 7, so every removal
						// kind needs a matching message entry.
						int num23 = DateFile.instance.homeBuildingsDate[num18][num20][num22][7];
						text += string.Format("{0}{1}{2}{3}\n", DateFile.instance.SetColoer(10005, DateFile.instance.manpowerHomeRemoveList[num18][num20][num22].ToString()), DateFile.instance.massageDate[4][3 + num23].Split('|')[0], DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(num18, num20, 0)), DateFile.instance.massageDate[4][3 + num23].Split('|')[1]);
					}
				}
			}
			break;
		}
		if (num <= 5)
		{
			if (allBuildingNeedResource[num] > 0)
			{
				text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(20010, "- " + allBuildingNeedResource[num]), DateFile.instance.massageDate[2][1], DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[2][2]));
			}
			if (num == 5)
			{
				int useManPower = GetUseManPower();
				if (useManPower < 0)
				{
					text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(20010, "- " + 100 * Mathf.Abs(useManPower)), DateFile.instance.massageDate[2][1], DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[2][5]));
				}
			}
		}
		WindowManage.instance.informationMassage.text = ((!(text != "")) ? str : (str + "\n" + text));
	}

	/// <summary>
	/// A place yields 25% of its stock, or 50% for money, doubled when worldResource is 0; integer
	/// division drops fractions. Food stock 130 gives 130 × 25 / 100 = 32, or 65 when doubled.
	/// </summary>
	public int GetWorkPower(int workTyp, int partId, int placeId)
	{
		int num = ((workTyp != 5) ? 25 : 50);
		if (DateFile.instance.worldResource == 0)
		{
			num *= 2;
		}
		return DateFile.instance.GetPlaceResource(partId, placeId)[workTyp] * num / 100;
	}

	/// <summary>
	/// One line per worked place with its GetWorkPower yield per turn, coloured by sign, followed
	/// by the place's label.
	/// </summary>
	private string ShowResourceFrom(int typ, Dictionary<int, Dictionary<int, int[]>> list)
	{
		string text = "";
		List<int> list2 = new List<int>(list.Keys);
		for (int i = 0; i < list2.Count; i++)
		{
			int num = list2[i];
			List<int> list3 = new List<int>(list[num].Keys);
			for (int j = 0; j < list3.Count; j++)
			{
				int num2 = list3[j];
				int workPower = GetWorkPower(typ, num, num2);
				string text2 = DateFile.instance.GetNewMapDate(num, num2, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(num, num2, 0);
				if (workPower > 0)
				{
					text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(20004, string.Format("+ {0} / {1}", workPower, DateFile.instance.massageDate[3][1])), DateFile.instance.massageDate[2][0], DateFile.instance.SetColoer(10002, text2));
				}
				else if (workPower < 0)
				{
					text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(20010, string.Format("- {0} / {1}", workPower, DateFile.instance.massageDate[3][1])), DateFile.instance.massageDate[2][0], DateFile.instance.SetColoer(10002, text2));
				}
				else
				{
					text += string.Format("{0}{1}{2}\n", DateFile.instance.SetColoer(20002, string.Format("+ {0} / {1}", workPower, DateFile.instance.massageDate[3][1])), DateFile.instance.massageDate[2][0], DateFile.instance.SetColoer(10002, text2));
				}
			}
		}
		return text;
	}

	/// <summary>
	/// Spends time, never below zero. Reaching zero starts a turn change only when changeTrun is
	/// set; ChangeTrun just starts coroutines, so the readouts redrawn next still show the old
	/// turn.
	/// </summary>
	public void ChangeTime(bool changeTrun, int time = 1)
	{
		DateFile.instance.dayTime = Mathf.Max(DateFile.instance.dayTime - time, 0);
		if (changeTrun && DateFile.instance.dayTime <= 0)
		{
			ChangeTrun(true);
		}
		UpdateMaxDayTime();
	}

	/// <summary>
	/// Both disks fill up to half: value over maximum times 0.5, capped at 0.5, so 15 of 30 time
	/// fills 0.25. The turn number shown is dayTrun / 2, and the world map move path is redrawn as
	/// well.
	/// </summary>
	public void UpdateMaxDayTime()
	{
		int dayTrun = DateFile.instance.GetDayTrun();
		yearText.text = string.Format("{0}{1}{2}{3}{4} {5}", DateFile.instance.massageDate[16][1], DateFile.instance.SetColoer(10003, DateFile.instance.year.ToString()), DateFile.instance.massageDate[16][3], DateFile.instance.SetColoer(10003, DateFile.instance.solarTermsDate[dayTrun][99]), DateFile.instance.massageDate[16][4], DateFile.instance.SetColoer(10003, DateFile.instance.solarTermsDate[dayTrun][1]));
		trunText.text = (dayTrun / 2).ToString();
		timeText.text = DateFile.instance.dayTime.ToString();
		timeDisk.DOFillAmount(Mathf.Min(0.5f, (float)DateFile.instance.dayTime / (float)DateFile.instance.GetMaxDayTime() * 0.5f), 0.5f).SetUpdate(true);
		trunDisk.DOFillAmount(Mathf.Min(0.5f, (float)dayTrun / (float)DateFile.instance.GetMaxTrun() * 0.5f), 0.5f).SetUpdate(true);
		WorldMapSystem.instance.UpdateMovePath(WorldMapSystem.instance.targetPlaceId);
	}

	/// <summary>
	/// Does nothing during the tutorial or while another window, a story, a battle or the season
	/// overlay is up. Path movement is stopped before those checks, so a blocked click still halts
	/// it. With warnings it opens confirm window 201 listing them; otherwise it changes turn at
	/// once.
	/// </summary>
	public void ChangeTrunButton()
	{
		if (DateFile.instance.teachingOpening > 0)
		{
			return;
		}
		WorldMapSystem.instance.startPathMove = false;
		if (YesOrNoWindow.instance.MaskShow() || WorldMapSystem.instance.partWorldMapWindow.activeInHierarchy || SystemSetting.instance.SystemSettingWindow.activeInHierarchy || StorySystem.instance.storySystem.activeInHierarchy || DateFile.instance.battleStart || trunChangeImage[0].gameObject.activeSelf)
		{
			return;
		}
		List<string> list = new List<string>(ChangeTrunYONMassage(null));
		if (list.Count > 0)
		{
			string text = "";
			for (int i = 0; i < list.Count; i++)
			{
				text += list[i] + "\n";
			}
			YesOrNoWindow.instance.SetYesOrNoWindow(201, DateFile.instance.massageDate[7021][0].Split('|')[0], text + DateFile.instance.massageDate[7021][0].Split('|')[1], false, true);
		}
		else
		{
			ChangeTrun(true);
		}
	}

	/// <summary>
	/// Collects warnings: time left in the turn, the main actor's items over capacity, and the -999
	/// store over warehouse size. baseString, when given, heads the list.
	/// </summary>
	public List<string> ChangeTrunYONMassage(string baseString)
	{
		int num = DateFile.instance.MianActorID();
		List<string> list = new List<string>();
		if (baseString != null)
		{
			list.Add(baseString);
		}
		if (DateFile.instance.dayTime > 0)
		{
			list.Add(DateFile.instance.massageDate[7021][1].Split('|')[0]);
		}
		if (ActorMenu.instance.GetUseItemSize(num) > ActorMenu.instance.GetMaxItemSize(num))
		{
			list.Add(DateFile.instance.massageDate[7021][1].Split('|')[1]);
		}
		if (ActorMenu.instance.GetUseItemSize(-999) > Warehouse.instance.GetWarehouseMaxSize())
		{
			list.Add(DateFile.instance.massageDate[7021][1].Split('|')[2]);
		}
		return list;
	}

	/// <summary>
	/// showChange picks the animated path, whose overlay holds the turn logic back by about 2.3
	/// seconds, or a bare 0.1 second wait.
	/// </summary>
	public void ChangeTrun(bool showChange)
	{
		if (!trunChangeing)
		{
			trunChangeing = true;
			DateFile.instance.showTrunChange = showChange;
			if (showChange)
			{
				StartCoroutine(ShowTrunChangeImage(0.3f));
			}
			else
			{
				StartCoroutine(DoChangeTrun(0.1f));
			}
		}
	}

	/// <summary>
	/// Turn ids drop by 2 each turn, so the outgoing image is GetDayTrun() - 2, floored at 0, and
	/// the incoming one 2 less, wrapping to GetMaxTrun() - 2 at 0: GetDayTrun 10 gives images 8 and
	/// 6. The overlay and old image fade in for a second, then the old fades out as the new fades
	/// in; audio starts at one second and the turn logic at two.
	/// </summary>
	private IEnumerator ShowTrunChangeImage(float waitTime)
	{
		trunChangeText.text = "";
		yield return new WaitForSeconds(waitTime);
		int dayTrun = Mathf.Max(DateFile.instance.GetDayTrun() - 2, 0);
		int num = ((dayTrun <= 0) ? (DateFile.instance.GetMaxTrun() - 2) : (dayTrun - 2));
		trunChangeImage[1].sprite = GetSprites.instance.trunChangeImage[dayTrun];
		trunChangeImage[2].sprite = GetSprites.instance.trunChangeImage[num];
		trunChangeImage[0].color = new Color(1f, 1f, 1f, 0f);
		trunChangeImage[1].color = new Color(1f, 1f, 1f, 0f);
		trunChangeImage[2].color = new Color(1f, 1f, 1f, 0f);
		trunChangeImage[0].gameObject.SetActive(true);
		trunChangeImage[0].DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetUpdate(true);
		trunChangeImage[1].DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetUpdate(true);
		trunChangeImage[1].DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetDelay(1f).SetUpdate(true);
		trunChangeImage[2].DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetDelay(1f).SetUpdate(true);
		StartCoroutine(DoChangeTrunAudio(1f, num));
		StartCoroutine(DoChangeTrun(2f));
	}

	/// <summary>
	/// Waits in real time, like the unscaled fades, so the clip starts as the incoming image fades
	/// in.
	/// </summary>
	private IEnumerator DoChangeTrunAudio(float waitTime, int newTrun)
	{
		yield return new WaitForSecondsRealtime(waitTime);
		trunChangeAudio.clip = DateFile.instance.SolarTermsSE[newTrun];
		trunChangeAudio.Play();
	}

	/// <summary>
	/// Runs the turn. It clears the per-turn lists before waiting, flushes items queued for
	/// deletion, steps dayTrun down by 2 with a new year at 0, and refills time, then waits on
	/// TrunChange and on actor ageing. On turns 22, 16, 10 and 4 it refreshes shops and may open a
	/// gang to an actor; it then replays AI events, saves when nothing else is pending, shows the
	/// summary and redraws the map.
	/// </summary>
	private IEnumerator DoChangeTrun(float waitTime)
	{
		gameOver = false;
		changTrunEvents = new List<int[]>();
		aiEventDate = new List<int[]>();
		allActors = new List<int>();
		yield return new WaitForSecondsRealtime(waitTime);
		// Deletes only the ids FilterExistItems leaves in the copy, then clears the queue; the
		// HashSet also drops duplicate queue entries so no item is deleted twice.
		HashSet<int> hashSet = new HashSet<int>(DateFile.instance.lateDeleteItems);
		DateFile.instance.FilterExistItems(hashSet);
		foreach (int item in hashSet)
		{
			DateFile.instance.DeleteItemDate(item);
		}
		DateFile.instance.lateDeleteItems.Clear();
		hashSet.Clear();
		TipsWindow.instance.showTipsTime = -100;
		// Example: dayTrun 2 becomes 0, so the year goes up and dayTrun restarts at GetMaxTrun().
		DateFile.instance.dayTrun -= 2;
		if (DateFile.instance.dayTrun <= 0)
		{
			DateFile.instance.year++;
			DateFile.instance.dayTrun = DateFile.instance.GetMaxTrun();
		}
		// Column 101 of the new term is a pipe list of event ids; zeros are skipped.
		string[] array = DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun()][101].Split('|');
		for (int i = 0; i < array.Length; i++)
		{
			int num = int.Parse(array[i]);
			if (num != 0)
			{
				changTrunEvents.Add(new int[1] { num });
			}
		}
		DateFile.instance.dayTime = DateFile.instance.GetMaxDayTime();
		doChangeTrun = true;
		StartCoroutine(TrunChange());
		// Yields one frame at a time until TrunChange clears doChangeTrun.
		while (doChangeTrun)
		{
			yield return DateFile.instance.waitForFrame;
		}
		int dayTrun = DateFile.instance.GetDayTrun();
		if (dayTrun == 22 || dayTrun == 16 || dayTrun == 10 || dayTrun == 4)
		{
			// Turn 10 also calls QuquAgeAdd and adds QuquBox's prestige total to resource 6 of the
			// main actor.
			if (dayTrun == 10)
			{
				AgeChanage.instance.QuquAgeAdd();
				ChangeResource(DateFile.instance.MianActorID(), 6, QuquBox.instance.GetAllQuquPrestige());
			}
			DateFile.instance.UpdateShopMoney();
		}
		DateFile.instance.DoEventTrun();
		// taiWuShop steps from 3 to 4 and from 1 to 2 once per turn; other values stay.
		if (DateFile.instance.taiWuShop == 3)
		{
			DateFile.instance.taiWuShop = 4;
		}
		else if (DateFile.instance.taiWuShop == 1)
		{
			DateFile.instance.taiWuShop = 2;
		}
		WorldMapSystem.instance.ShowWorkNeed();
		yield return new WaitForSeconds(0.5f);
		trunChangeText.text = DateFile.instance.massageDate[6][2].Split('|')[1];
		doAllAgeChange = true;
		StartCoroutine(AgeChanage.instance.AllActorAgeChanage(dayTrun));
		while (doAllAgeChange)
		{
			yield return DateFile.instance.waitForFrame;
		}
		// For each of gangs 1 to 15 with part value at least 900, candidates are actors of ranks
		// whose absolute value is 4 to 6 with field 47 equal to 0; one is picked at random, opened
		// to the gang, given favor 9000 and announced in a tip.
		if (dayTrun == 22 || dayTrun == 16 || dayTrun == 10 || dayTrun == 4)
		{
			for (int i = 0; i < 15; i++)
			{
				int num2 = i + 1;
				if (DateFile.instance.GetGangPartValue(num2) < 900)
				{
					continue;
				}
				List<int> list = new List<int>();
				int num3 = int.Parse(DateFile.instance.GetGangDate(num2, 3));
				int num4 = int.Parse(DateFile.instance.GetGangDate(num2, 4));
				if (DateFile.instance.gangGroupDate.ContainsKey(num3) && DateFile.instance.gangGroupDate[num3].ContainsKey(num4))
				{
					List<int> list2 = new List<int>(DateFile.instance.gangGroupDate[num3][num4].Keys);
					for (int j = 0; j < list2.Count; j++)
					{
						int num5 = list2[j];
						if (Mathf.Abs(num5) <= 3 || Mathf.Abs(num5) >= 7)
						{
							continue;
						}
						List<int> gangActor = DateFile.instance.GetGangActor(num2, num5);
						for (int k = 0; k < gangActor.Count; k++)
						{
							int num6 = gangActor[k];
							if (int.Parse(DateFile.instance.GetActorDate(num6, 47)) == 0)
							{
								list.Add(num6);
							}
						}
					}
				}
				if (list.Count <= 0)
				{
					continue;
				}
				int num7 = list[UnityEngine.Random.Range(0, list.Count)];
				if (int.Parse(DateFile.instance.GetActorDate(num7, 47)) == 0)
				{
					DateFile.instance.OpenActorPartValue(num7, num2);
					DateFile.instance.ChangeFavor(num7, 9000, false, false);
					TipsWindow.instance.SetTips(6005, new string[2] { DateFile.instance.GetActorName(num7, false, false), DateFile.instance.GetGangDate(num2, 0) + DateFile.instance.massageDate[13][2] }, 180, -755f, -380f, 450, 100);
				}
			}
		}
		trunChangeText.text = "";
		// AI events wait while a turn battle is pending, a new main actor is being set or the game
		// has ended.
		if (trunChangeBattleEnemys.Count <= 0 && !DateFile.instance.setNewMianActor && !gameOver)
		{
			for (int l = 0; l < aiEventDate.Count; l++)
			{
				DateFile.instance.SetEvent(aiEventDate[l], false, true);
			}
		}
		// Only the animated path shows the window; the save happens only in the plain case, not
		// after game over, a new main actor or mid map move, and each case sets its own notice.
		if (DateFile.instance.showTrunChange)
		{
			UpdateMaxDayTime();
			if (gameOver)
			{
				trunSaveText.text = DateFile.instance.massageDate[668][4];
			}
			else if (DateFile.instance.setNewMianActor)
			{
				trunSaveText.text = DateFile.instance.massageDate[668][5];
			}
			else if (DateFile.instance.doMapMoveing)
			{
				trunSaveText.text = DateFile.instance.massageDate[668][3];
			}
			else
			{
				trunSaveText.text = DateFile.instance.massageDate[668][2];
				SaveDateFile.instance.SaveGameDate();
			}
			ShowTrunChangeWindow();
		}
		// Both map healings become available each turn, but their buttons are enabled only when
		// the selected place is the main actor's place.
		bool flag = WorldMapSystem.instance.choosePartId == DateFile.instance.mianPartId && WorldMapSystem.instance.choosePlaceId == DateFile.instance.mianPlaceId;
		DateFile.instance.mapHealing1 = true;
		DateFile.instance.mapHealing2 = true;
		WorldMapSystem.instance.mapHealingButton[0].interactable = DateFile.instance.mapHealing1 && flag;
		WorldMapSystem.instance.mapHealingButton[1].interactable = DateFile.instance.mapHealing2 && flag;
		DateFile.instance.needUpdateFace = true;
		UpdatePlaceResource(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		WorldMapSystem.instance.UpdateWorldMap();
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		WorldMapSystem.instance.UpdateMiniMapWindow();
		// Released last, so a new ChangeTrun cannot start until the map has been redrawn.
		trunChangeing = false;
	}

	/// <summary>
	/// Applies the turn's effects in order: income, home growth, manpower returns and cricket
	/// boxes, then each building in every home, then moves of the xxComeTyp enemy, story timers,
	/// the AI turn, re-equipping queued actors and a check that may start a story from xxList, and
	/// lastly clears doChangeTrun.
	/// </summary>
	private IEnumerator TrunChange()
	{
		int actorIndex = DateFile.instance.MianActorID();
		int xxPartId = -1;
		int xxPlaceId = -1;
		int dayTrun = DateFile.instance.GetDayTrun();
		// gangId and placeId hold columns 3 and 4 of gang 16 and are compared below with part and
		// place ids.
		int gangId = int.Parse(DateFile.instance.GetGangDate(16, 3));
		int placeId = int.Parse(DateFile.instance.GetGangDate(16, 4));
		if (DateFile.instance.xxComeTyp > 0)
		{
			xxPartId = DateFile.instance.xxEnemyAtPlace[0];
			xxPlaceId = DateFile.instance.xxEnemyAtPlace[1];
		}
		homePlaceNeedUpdateId = false;
		// Income is applied before any building changes, so upkeep shortfalls below are judged on
		// resources after income.
		ActorResourceChange();
		HomePlaceChanage();
		ManpowerBackChange();
		CricketReChange();
		List<int> homeList = new List<int>(DateFile.instance.homeBuildingsDate.Keys);
		int[] mianResource = ActorMenu.instance.ActorResource(actorIndex);
		for (int i = 0; i < homeList.Count; i++)
		{
			int partId = homeList[i];
			List<int> placeList = new List<int>(DateFile.instance.homeBuildingsDate[partId].Keys);
			for (int j = 0; j < placeList.Count; j++)
			{
				int placeId2 = placeList[j];
				// flag marks an active home; flag2 a place whose map column 31 is 2, where
				// buildings only run the field 4 countdown.
				bool flag = DateFile.instance.baseHomeDate[partId][placeId2] != 0;
				bool flag2 = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId2, 31)) == 2;
				if (!flag && !flag2)
				{
					continue;
				}
				List<int> list = new List<int>();
				if (flag)
				{
					// Actors treated as present: those HaveActor returns, plus the main actor's
					// family when the main actor is at this place and not moving.
					list = new List<int>(DateFile.instance.HaveActor(partId, placeId2, true, false, false, true));
					if (!DateFile.instance.doMapMoveing && partId == DateFile.instance.mianPartId && placeId2 == DateFile.instance.mianPlaceId)
					{
						List<int> family = DateFile.instance.GetFamily(false, true);
						for (int m = 0; m < family.Count; m++)
						{
							int num = family[m];
							if (num > 0 && !list.Contains(num))
							{
								list.Add(num);
							}
						}
					}
				}
				// flag3 holds when the xxComeTyp enemy stands on gang 16's place and that place is
				// this one.
				bool flag3 = DateFile.instance.xxComeTyp > 0 && partId == gangId && placeId2 == placeId && partId == xxPartId && placeId2 == xxPlaceId;
				List<int> list2 = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId2].Keys);
				for (int k = 0; k < list2.Count; k++)
				{
					bool flag4 = false;
					int buildingIndex = list2[k];
					int[] array = DateFile.instance.homeBuildingsDate[partId][placeId2][buildingIndex];
					int num2 = array[0];
					// Type 0 marks an empty slot.
					if (num2 == 0)
					{
						continue;
					}
					int num3 = array[1];
					// On turn 22, buildings with a positive column 64 give the main actor prestige
					// from StudyGetPrestige of their level.
					if (dayTrun == 22)
					{
						int num4 = int.Parse(DateFile.instance.basehomePlaceDate[num2][64]);
						if (num4 > 0)
						{
							ChangeResource(actorIndex, 6, HomeSystem.instance.StudyGetPrestige(num3));
						}
					}
					// Field 4 counts down while above 1; reaching 1 records event 56.
					if (array[4] > 1)
					{
						DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 4, array[4] - 1);
						flag4 = true;
						if (array[4] <= 1)
						{
							changTrunEvents.Add(new int[4] { 56, partId, placeId2, num2 });
						}
					}
					if (flag)
					{
						int num5 = int.Parse(DateFile.instance.basehomePlaceDate[num2][73]);
						// Only buildings with fields 3 and 6 at 0 or below move field 14. It rises
						// by 2 when the main actor holds less of the column 73 resource than the
						// building needs, or by 10 under flag3 for buildings with column 2 equal
						// to 1. At maxBuildingHp a level above 1 drops a level with event 53; at
						// level 1 the building becomes type 20003 unless column 8 is 1 (event 54),
						// and losing type 1001 ends the game with event 61. Otherwise field 14
						// falls by 1.
						if (array[3] <= 0 && array[6] <= 0)
						{
							if (num5 > 0 && mianResource[num5 - 1] < HomeSystem.instance.GetBuildingNeedResource(partId, placeId2, buildingIndex) || (flag3 && int.Parse(DateFile.instance.basehomePlaceDate[num2][2]) == 1))
							{
								int num6 = ((!flag3) ? 2 : 10);
								DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 14, array[14] + num6);
								flag4 = true;
								if (array[14] >= HomeSystem.instance.maxBuildingHp)
								{
									if (num3 > 1)
									{
										DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 14, 0);
										DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 1, num3 - 1);
										changTrunEvents.Add(new int[4] { 53, partId, placeId2, num2 });
									}
									else
									{
										if (int.Parse(DateFile.instance.basehomePlaceDate[num2][8]) != 1)
										{
											HomeSystem.instance.RemoveWorkingActor(partId, placeId2, buildingIndex, false);
											RemoveManPowerUse(partId, placeId2, buildingIndex, 0);
											RemoveManPowerUse(partId, placeId2, buildingIndex, 1);
											RemoveManPowerUse(partId, placeId2, buildingIndex, 2);
											DateFile.instance.ResetHomeBuildingDate(partId, placeId2, buildingIndex);
											DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 0, 20003);
											DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 1, 1);
											changTrunEvents.Add(new int[4] { 54, partId, placeId2, num2 });
										}
										if (num2 == 1001)
										{
											gameOver = true;
											changTrunEvents.Add(new int[4] { 61, partId, placeId2, num2 });
											DateFile.instance.SetEvent(new int[3] { 0, -1, 2 }, true, true);
										}
									}
									// num5 - 1 is -1 when the building has no column 73 resource,
									// and UpdateResourceUPText ignores it.
									UpdateResourceUPText(num5 - 1);
								}
							}
							else if (array[14] > 0)
							{
								DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 14, Mathf.Max(0, array[14] - 1));
								flag4 = true;
							}
						}
						// Shop booty entries of kind 2 count down field 2; at 0 the actor in field
						// 1 is deleted, the entry removed, a tip shown and a message logged for
						// the shop.
						if (DateFile.instance.homeShopBootysDate.ContainsKey(partId) && DateFile.instance.homeShopBootysDate[partId].ContainsKey(placeId2) && DateFile.instance.homeShopBootysDate[partId][placeId2].ContainsKey(buildingIndex))
						{
							List<int[]> list3 = DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex];
							for (int l = 0; l < list3.Count; l++)
							{
								if (list3[l][0] == 2 && list3[l][2] > 0)
								{
									DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex][l][2]--;
									if (DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex][l][2] <= 0)
									{
										string text = DateFile.instance.basehomePlaceDate[num2][0];
										DateFile.instance.DeleteActor(DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex][l][1]);
										DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex].Remove(DateFile.instance.homeShopBootysDate[partId][placeId2][buildingIndex][l]);
										TipsWindow.instance.SetTips(24, new string[2]
										{
											HomeSystem.instance.BuildingTipsName(partId, placeId2),
											text
										}, 300, -755f, -380f, 450, 100);
										string[] massage = new string[3]
										{
											DateFile.instance.year.ToString(),
											DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun()][99],
											string.Format("{0}{1}", text, DateFile.instance.massageDate[7018][5])
										};
										HomeSystem.instance.AddHomeShopMassage(partId, placeId2, buildingIndex, massage);
									}
								}
							}
						}
						// Worker, healing, shop and build and upgrade countdown effects run only
						// when field 14 is 0 or below.
						if (array[14] <= 0)
						{
							bool flag5 = DateFile.instance.actorsWorkingDate.ContainsKey(partId) && DateFile.instance.actorsWorkingDate[partId].ContainsKey(placeId2) && DateFile.instance.actorsWorkingDate[partId][placeId2].ContainsKey(buildingIndex);
							// A worker at a building with positive column 62 gets mood from the
							// level and a favor change from GetFavorChange.
							if (flag5 && int.Parse(DateFile.instance.basehomePlaceDate[num2][62]) > 0)
							{
								int num7 = DateFile.instance.actorsWorkingDate[partId][placeId2][buildingIndex];
								DateFile.instance.SetActorMood(num7, num3, 100, false);
								DateFile.instance.ChangeFavor(num7, HomeSystem.instance.GetFavorChange(num7, num2, num3), false, false);
							}
							int num8 = int.Parse(DateFile.instance.basehomePlaceDate[num2][76]);
							int num9 = int.Parse(DateFile.instance.basehomePlaceDate[num2][77]);
							int num10 = int.Parse(DateFile.instance.basehomePlaceDate[num2][78]);
							int num11 = int.Parse(DateFile.instance.basehomePlaceDate[num2][85]);
							// && binds before ||, so injury and poison effects need a worker,
							// while column 78 and 85 effects run with or without one.
							if (flag5 && (num8 != 0 || num9 != 0) || (num10 != 0 || num11 != 0))
							{
								// num12 = (10 + level) × level percent / 100 with a worker, else
								// 0; num13 = 20 + level × 2.5. Level 4 at 100% gives 14 and 30, so
								// each injury drops by 42 to 126, each poison by 28 to 84 and
								// field 39 by 120 to 360, clamped to 0..8000.
								int num12 = ((!flag5) ? 0 : ((10 + num3) * HomeSystem.instance.GetBuildingLevelPct(partId, placeId2, buildingIndex) / 100));
								int num13 = 20 + num3 * 250 / 100;
								for (int l = 0; l < list.Count; l++)
								{
									int num14 = list[l];
									if (flag5)
									{
										if (num8 != 0)
										{
											if (ActorMenu.instance.Hp(num14, true) > 0 || ActorMenu.instance.Sp(num14, true) > 0)
											{
												List<int> list4 = new List<int>(DateFile.instance.actorInjuryDate[num14].Keys);
												for (int m = 0; m < list4.Count; m++)
												{
													DateFile.instance.RemoveInjury(num14, list4[m], -UnityEngine.Random.Range(300, 901) * num12 / 100);
												}
											}
										}
										if (num9 != 0)
										{
											for (int n = 0; n < 6; n++)
											{
												int num15 = ActorMenu.instance.Poison(num14, n, true);
												if (num15 > 0)
												{
													DateFile.instance.actorsDate[num14][51 + n] = Mathf.Max(0, num15 - UnityEngine.Random.Range(200, 601) * num12 / 100).ToString();
												}
											}
										}
									}
									if (num10 != 0)
									{
										int actorMianQi = DateFile.instance.GetActorMianQi(num14);
										if (actorMianQi > 0)
										{
											DateFile.instance.actorsDate[num14][39] = Mathf.Clamp(actorMianQi - UnityEngine.Random.Range(400, 1201) * num13 / 100, 0, 8000).ToString();
										}
									}
									if (num11 != 0)
									{
										int num16 = ActorMenu.instance.Health(num14);
										int num17 = ActorMenu.instance.MaxHealth(num14);
										// Health rises by 1 per turn up to the lower of the
										// building level and max health.
										if (num16 < num17 && num16 < num3)
										{
											DateFile.instance.actorsDate[num14][12] = Mathf.Clamp(num16 + 1, 0, Mathf.Min(num3, num17)).ToString();
										}
									}
								}
							}
							if (flag5)
							{
								HomeSystem.instance.UpdateShop(partId, placeId2, buildingIndex);
								flag4 = true;
							}
							if (array[3] > 0)
							{
								DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 3, array[3] - 1);
								flag4 = true;
								if (array[3] <= 0)
								{
									RemoveManPowerUse(partId, placeId2, buildingIndex, 0);
									changTrunEvents.Add(new int[4] { 55, partId, placeId2, num2 });
									UpdateResourceUPText(num5 - 1);
									switch (num2)
									{
									case 1005:
										DateFile.instance.SetGameLine(101);
										break;
									case 1006:
									{
										int num18 = int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetNewMapDate(partId, placeId2, 94)), 11));
										DateFile.instance.baseWorldDate[num18][partId][1] = placeId2;
										if (DateFile.instance.mianWorldId == num18 && DateFile.instance.mianPartId == partId && DateFile.instance.mianPlaceId == placeId2)
										{
											DateFile.instance.baseWorldDate[num18][partId][0] = 1;
										}
										break;
									}
									}
									DateFile.instance.AddActorScore(401, int.Parse(DateFile.instance.basehomePlaceDate[num2][87]));
								}
							}
							// Field 5 counts down; at 0 the level rises by 1, field 14 resets,
							// upgrade manpower is freed and event 57 recorded, with score 402.
							if (array[5] > 0)
							{
								DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 5, array[5] - 1);
								flag4 = true;
								if (array[5] <= 0)
								{
									DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 1, num3 + 1);
									DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 14, 0);
									RemoveManPowerUse(partId, placeId2, buildingIndex, 1);
									changTrunEvents.Add(new int[4] { 57, partId, placeId2, num2 });
									UpdateResourceUPText(num5 - 1);
									DateFile.instance.AddActorScore(402, int.Parse(DateFile.instance.basehomePlaceDate[num2][87]));
								}
							}
						}
						// Field 6 counts down even when field 14 is above 0; at 0 the removal pays
						// out resources 0 to 6, frees removal manpower and records event 59 +
						// field 7.
						if (array[6] > 0)
						{
							DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 6, array[6] - 1);
							flag4 = true;
							if (array[6] <= 0)
							{
								int num19 = array[7];
								Dictionary<int, int> dictionary = new Dictionary<int, int>();
								for (int num20 = 0; num20 < 7; num20++)
								{
									// Payout per resource: column(11 + i) × level, times a percent
									// of 100 minus field 14's share of maxBuildingHp (at least
									// 10), times column(19 + field 7) / 1000, times 10. Column 50
									// at level 2, field 14 at 0 and column 500 give 100 × 100 /
									// 100 × 500 / 1000 × 10 = 500; the /1000 step truncates, so
									// payouts are multiples of 10.
									int num21 = int.Parse(DateFile.instance.basehomePlaceDate[num2][11 + num20]) * num3;
									int num22 = Mathf.Max(100 - array[14] * 100 / HomeSystem.instance.maxBuildingHp, 10);
									int num23 = num21 * num22 / 100 * int.Parse(DateFile.instance.basehomePlaceDate[num2][19 + num19]) / 1000 * 10;
									if (num23 > 0)
									{
										dictionary.Add(num20, num23);
									}
								}
								List<int> list5 = new List<int>(dictionary.Keys);
								if (list5.Count > 0)
								{
									for (int num24 = 0; num24 < list5.Count; num24++)
									{
										ChangeResource(actorIndex, list5[num24], dictionary[list5[num24]], false);
									}
								}
								RemoveManPowerUse(partId, placeId2, buildingIndex, 2);
								changTrunEvents.Add(new int[4]
								{
									59 + num19,
									partId,
									placeId2,
									num2
								});
								// Field 7 of 0 clears the slot; any other kind keeps the building
								// at level 1 with field 7 reset to 0.
								if (num19 == 0)
								{
									DateFile.instance.ResetHomeBuildingDate(partId, placeId2, buildingIndex);
								}
								else
								{
									DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 1, 1);
									DateFile.instance.SetHomeBuildingValue(partId, placeId2, buildingIndex, 7, 0);
								}
								UpdateResourceUPText(num5 - 1);
							}
						}
					}
					// Only the open home map of this part is redrawn per building; the size panels
					// are redrawn once after the loop.
					if (flag4 && HomeSystem.instance.homeSystem.activeSelf && HomeSystem.instance.homeMapPartId == partId)
					{
						HomeSystem.instance.UpdateHomePlace(partId, placeId2, buildingIndex);
						homePlaceNeedUpdateId = true;
					}
				}
			}
		}
		if (homePlaceNeedUpdateId)
		{
			HomeSystem.instance.UpdateHomeSize(HomeSystem.instance.homeMapPartId, HomeSystem.instance.homeMapPlaceId);
			HomeSystem.instance.UpdatePlaceSize(HomeSystem.instance.homeMapPartId, HomeSystem.instance.homeMapPlaceId);
		}
		// Moves the xxComeTyp enemy. If the main actor is in the enemy's part, in gang 16's
		// distance 8 neighbour list and in the enemy's distance 0 list, the enemy goes to the main
		// actor's place. Otherwise, with 60% chance and while not on gang 16's place, it finds the
		// first distance from 1 to 8 whose list holds it, and steps to gang 16's place at distance
		// 1 or to a place in the distance minus one list that is also in its own distance 0 list.
		if (DateFile.instance.xxComeTyp > 0)
		{
			List<int> worldMapNeighbor = DateFile.instance.GetWorldMapNeighbor(gangId, placeId, 8);
			List<int> worldMapNeighbor2 = DateFile.instance.GetWorldMapNeighbor(xxPartId, xxPlaceId, 0);
			if (DateFile.instance.mianPartId == xxPartId && worldMapNeighbor.Contains(DateFile.instance.mianPlaceId) && worldMapNeighbor2.Contains(DateFile.instance.mianPlaceId))
			{
				DateFile.instance.xxEnemyAtPlace[1] = DateFile.instance.mianPlaceId;
			}
			else if (UnityEngine.Random.Range(0, 100) < 60 && xxPlaceId != placeId)
			{
				for (int distance = 1; distance < 9; distance++)
				{
					List<int> worldMapNeighbor3 = DateFile.instance.GetWorldMapNeighbor(gangId, placeId, distance);
					if (!worldMapNeighbor3.Contains(xxPlaceId))
					{
						continue;
					}
					if (distance == 1)
					{
						DateFile.instance.xxEnemyAtPlace[1] = placeId;
						break;
					}
					bool flag6 = false;
					List<int> worldMapNeighbor4 = DateFile.instance.GetWorldMapNeighbor(gangId, placeId, distance - 1);
					List<int> worldMapNeighbor5 = DateFile.instance.GetWorldMapNeighbor(gangId, xxPlaceId, 0);
					for (int neighborIndex = 0; neighborIndex < worldMapNeighbor4.Count; neighborIndex++)
					{
						int item2 = worldMapNeighbor4[neighborIndex];
						if (worldMapNeighbor5.Contains(item2))
						{
							flag6 = true;
							DateFile.instance.xxEnemyAtPlace[1] = item2;
							break;
						}
					}
					if (flag6)
					{
						break;
					}
				}
			}
		}
		StoryTimeChange();
		UpdateManpower();
		doAIChange = true;
		StartCoroutine(PeopleLifeAI.instance.DoPeopleTrunChange());
		while (doAIChange)
		{
			yield return DateFile.instance.waitForFrame;
		}
		// Re-equips each queued actor inside its own calc cache bracket and yields every 100
		// actors to spread the work across frames.
		int num25 = 0;
		if (doEquipActors.Count > 0)
		{
			for (int num26 = 0; num26 < doEquipActors.Count; num26++)
			{
				for (int num27 = 0; num27 < doEquipActors[num26].Count; num27++)
				{
					DateFile.instance.StartCalcCache();
					DateFile.instance.calcingActorID = doEquipActors[num26][num27];
					DateFile.instance.SetActorEquipGongFa(DateFile.instance.calcingActorID, false, true);
					DateFile.instance.StopCalcCache();
					if ((++num25 % 100) == 0)
					{
						yield return DateFile.instance.waitForFrame;
					}
				}
			}
		}
		yield return DateFile.instance.waitForFrame;
		// A story from xxList can start when xxLevel is above 0, the year reaches 27 - 9 ×
		// xxLevel, PeopleLifeAI.maxXXValue reaches 5 - xxLevel and xxComeTyp is 0. xxLevel 1 needs
		// year 18 and value 4; xxLevel 2 needs year 9 and value 3.
		if (DateFile.instance.xxLevel > 0 && DateFile.instance.year >= 27 - DateFile.instance.xxLevel * 9 && PeopleLifeAI.instance.maxXXValue >= 5 - DateFile.instance.xxLevel && DateFile.instance.xxComeTyp == 0)
		{
			Dictionary<int, int[]> dictionary2 = new Dictionary<int, int[]>();
			List<int> list6 = new List<int>(DateFile.instance.worldMapState.Keys);
			for (int partIndex = 0; partIndex < list6.Count; partIndex++)
			{
				int num33 = list6[partIndex];
				List<int> list7 = new List<int>(DateFile.instance.worldMapState[num33].Keys);
				for (int placeIndex = 0; placeIndex < list7.Count; placeIndex++)
				{
					int num34 = list7[placeIndex];
					int[] array2 = DateFile.instance.worldMapState[num33][num34];
					int num35 = int.Parse(DateFile.instance.baseStoryDate[array2[0]][10]);
					if (DateFile.instance.xxList.Contains(num35))
					{
						// Keyed by the story's column 10, so two places holding the same xxList
						// value make Add throw.
						dictionary2.Add(num35, new int[4] { array2[0], array2[1], num33, num34 });
					}
				}
			}
			// Only the first clamp(maxXXValue - 3, 1, 7) entries of xxList are tried, stopping at
			// the first present on the map; it starts only if that place's timer field is -1,
			// setting xxComeTyp to the negative key and a timer of 84 - 24 × xxLevel, 60 for level
			// 1. xxList must hold that many entries.
			int num36 = Mathf.Clamp(PeopleLifeAI.instance.maxXXValue - 3, 1, 7);
			for (int xxIndex = 0; xxIndex < num36; xxIndex++)
			{
				int key = DateFile.instance.xxList[xxIndex];
				if (dictionary2.ContainsKey(key))
				{
					if (dictionary2[key][1] == -1)
					{
						DateFile.instance.xxComeTyp = -key;
						DateFile.instance.SetStory(true, dictionary2[key][2], dictionary2[key][3], dictionary2[key][0], 84 - DateFile.instance.xxLevel * 24);
						changTrunEvents.Add(new int[1] { 250 });
					}
					break;
				}
			}
		}
		// AI turn events with content are appended to the summary list.
		if (PeopleLifeAI.instance.aiTrunEvents.Count > 0)
		{
			for (int eventIndex = 0; eventIndex < PeopleLifeAI.instance.aiTrunEvents.Count; eventIndex++)
			{
				if (PeopleLifeAI.instance.aiTrunEvents[eventIndex].Length > 0)
				{
					changTrunEvents.Add(PeopleLifeAI.instance.aiTrunEvents[eventIndex]);
				}
			}
		}
		// Releases DoChangeTrun's wait loop.
		doChangeTrun = false;
	}

	/// <summary>
	/// Counts down each story timer above 0. A timer still above 0 is stored back; at 0, a story
	/// whose column 10 is in xxList gets timer -1, becomes xxComeTyp at that place and records
	/// event 251, while any other story is cleared and open story windows close. Timers at 0 or
	/// below, -1 included, are skipped.
	/// </summary>
	private void StoryTimeChange()
	{
		List<int> list = new List<int>(DateFile.instance.worldMapState.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			List<int> list2 = new List<int>(DateFile.instance.worldMapState[num].Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				int num2 = list2[j];
				int[] array = DateFile.instance.worldMapState[num][num2];
				if (array[1] <= 0)
				{
					continue;
				}
				int num3 = array[1] - 1;
				if (num3 > 0)
				{
					DateFile.instance.SetStory(false, num, num2, array[0], num3);
					if (StorySystem.instance.toStoryIsShow)
					{
						StorySystem.instance.UpdateNeed(num, num2, array[0]);
					}
					continue;
				}
				int item = int.Parse(DateFile.instance.baseStoryDate[DateFile.instance.worldMapState[num][num2][0]][10]);
				if (DateFile.instance.xxList.Contains(item))
				{
					DateFile.instance.SetStory(false, num, num2, array[0], -1);
					DateFile.instance.xxComeTyp = item;
					DateFile.instance.xxEnemyAtPlace = new List<int> { num, num2 };
					changTrunEvents.Add(new int[1] { 251 });
					continue;
				}
				DateFile.instance.SetStory(false, num, num2, 0, 0);
				if (StorySystem.instance.itemWindowIsShow)
				{
					StorySystem.instance.CloseItemWindow();
				}
				StorySystem.instance.ClossToStoryMenu();
			}
		}
	}

	/// <summary>
	/// Each box row holds two item ids and a counter. Rows with a negative id, field 901 at 0 or
	/// below, or nothing in 2004 with 901 already at 902 are skipped. Each success of the second
	/// item's 2005 percent adds to the counter; every second success raises 901 by 1 up to 902 and,
	/// on another roll, drops one random nonzero id from 2004. The list is rebuilt as "0|7" style
	/// text, zeros being ignored when read.
	/// </summary>
	private void CricketReChange()
	{
		for (int i = 0; i < DateFile.instance.cricketBoxDate.Count; i++)
		{
			int key = DateFile.instance.cricketBoxDate[i][0];
			int key2 = DateFile.instance.cricketBoxDate[i][1];
			if (key < 0 || key2 < 0 || int.Parse(DateFile.instance.GetItemDate(key, 901, true)) <= 0)
			{
				continue;
			}
			List<int> list = new List<int>();
			string[] array = DateFile.instance.GetItemDate(key, 2004, true).Split('|');
			for (int j = 0; j < array.Length; j++)
			{
				if (int.Parse(array[j]) != 0)
				{
					list.Add(int.Parse(array[j]));
				}
			}
			int num = int.Parse(DateFile.instance.GetItemDate(key, 901, true));
			int num2 = int.Parse(DateFile.instance.GetItemDate(key, 902, true));
			if (list.Count <= 0 && num >= num2)
			{
				continue;
			}
			int num3 = int.Parse(DateFile.instance.GetItemDate(key2, 2005, true));
			if (UnityEngine.Random.Range(0, 100) < num3)
			{
				DateFile.instance.cricketBoxDate[i][2]++;
				if (DateFile.instance.cricketBoxDate[i][2] >= 2)
				{
					DateFile.instance.cricketBoxDate[i][2] = 0;
					DateFile.instance.itemsDate[key][901] = Mathf.Min(num + 1, num2).ToString();
					if (list.Count > 0 && UnityEngine.Random.Range(0, 100) < num3)
					{
						list.Remove(list[UnityEngine.Random.Range(0, list.Count)]);
						DateFile.instance.itemsDate[key][2004] = "0";
						for (int k = 0; k < list.Count; k++)
						{
							Dictionary<int, string> obj = DateFile.instance.itemsDate[key];
							Dictionary<int, string> dictionary = obj;
							dictionary[2004] = dictionary[2004] + "|" + list[k];
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts each return timer down by 1; at 0 it shows a tip and drops the entry, freeing the
	/// manpower in GetUseManPower. Keys are copied to lists first because removing from a
	/// dictionary during foreach over its Keys throws. UpdateManpower runs later in TrunChange.
	/// </summary>
	private void ManpowerBackChange()
	{
		List<int> list = new List<int>(DateFile.instance.backManpowerList.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			List<int> list2 = new List<int>(DateFile.instance.backManpowerList[num].Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				int num2 = list2[j];
				DateFile.instance.backManpowerList[num][num2][1]--;
				if (DateFile.instance.backManpowerList[num][num2][1] <= 0)
				{
					TipsWindow.instance.SetTips(15, new string[1] { DateFile.instance.backManpowerList[num][num2][0].ToString() }, 180, -755f, -380f, 450, 100);
					DateFile.instance.backManpowerList[num].Remove(num2);
					if (DateFile.instance.backManpowerList[num].Count <= 0)
					{
						DateFile.instance.backManpowerList.Remove(num);
					}
				}
			}
		}
	}

	/// <summary>
	/// Credits each resource's per-turn rate to the main actor without tips; a negative rate, such
	/// as a money penalty for missing manpower, is floored at 0 by ChangeResource.
	/// </summary>
	private void ActorResourceChange()
	{
		int num = DateFile.instance.MianActorID();
		ChangeResource(num, 0, ResourceUPValue(0, DateFile.instance.foodUPList), false);
		ChangeResource(num, 1, ResourceUPValue(1, DateFile.instance.woodUPList), false);
		ChangeResource(num, 2, ResourceUPValue(2, DateFile.instance.stoneUPList), false);
		ChangeResource(num, 3, ResourceUPValue(3, DateFile.instance.silkUPList), false);
		ChangeResource(num, 4, ResourceUPValue(4, DateFile.instance.herbalUPList), false);
		ChangeResource(num, 5, ResourceUPValue(5, DateFile.instance.moneyUPList), false);
	}

	/// <summary>
	/// Only buildings whose column 45 equals the current turn act. Each rises a level, up to column
	/// 1, with chance GetBuildingUpObbs × (100 - field 14 × 100 / maxBuildingHp) / 100: odds 40
	/// with field 14 at half gives 20%. A building at its top level with a positive column 42
	/// copies itself to each empty neighbouring slot at level 1, with chance column 42 × the same
	/// percent / 100.
	/// </summary>
	private void HomePlaceChanage()
	{
		List<int> list = new List<int>(DateFile.instance.baseHomeDate.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			List<int> list2 = new List<int>(DateFile.instance.baseHomeDate[num].Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				int num2 = list2[j];
				if (DateFile.instance.baseHomeDate[num][num2] == 0)
				{
					continue;
				}
				List<int> list3 = new List<int>(DateFile.instance.homeBuildingsDate[num][num2].Keys);
				for (int k = 0; k < list3.Count; k++)
				{
					int num3 = list3[k];
					int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
					if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][45]) != DateFile.instance.GetDayTrun())
					{
						continue;
					}
					int buildingUpObbs = HomeSystem.instance.GetBuildingUpObbs(num, num2, num3);
					int num4 = 100 - array[14] * 100 / HomeSystem.instance.maxBuildingHp;
					if (array[1] < int.Parse(DateFile.instance.basehomePlaceDate[array[0]][1]) && UnityEngine.Random.Range(0, 100) < buildingUpObbs * num4 / 100)
					{
						DateFile.instance.SetHomeBuildingValue(num, num2, num3, 1, array[1] + 1);
						changTrunEvents.Add(new int[4] { 51, num, num2, array[0] });
					}
					if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][42]) > 0 && array[1] >= int.Parse(DateFile.instance.basehomePlaceDate[array[0]][1]))
					{
						int[] buildingNeighbor = HomeSystem.instance.GetBuildingNeighbor(num, num2, num3, 1);
						foreach (int num5 in buildingNeighbor)
						{
							if (DateFile.instance.homeBuildingsDate[num][num2].ContainsKey(num5))
							{
								int[] array2 = DateFile.instance.homeBuildingsDate[num][num2][num5];
								int num6 = array2[0];
								if (num6 == 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.basehomePlaceDate[array[0]][42]) * num4 / 100)
								{
									DateFile.instance.ResetHomeBuildingDate(num, num2, num5);
									DateFile.instance.SetHomeBuildingValue(num, num2, num5, 0, array[0]);
									DateFile.instance.SetHomeBuildingValue(num, num2, num5, 1, 1);
									changTrunEvents.Add(new int[4] { 52, num, num2, array[0] });
								}
							}
						}
					}
				}
			}
		}
		// The open home map is redrawn once after all growth.
		if (HomeSystem.instance.homeSystem.activeInHierarchy)
		{
			HomeSystem.instance.UpdateHomeAllPlace(HomeSystem.instance.homeMapPartId, HomeSystem.instance.homeMapPlaceId);
		}
	}

	/// <summary>
	/// Reopens the summary for the current turn without rebuilding its icons. GetDayTrun() - 2
	/// picks the same image and sound as the incoming season in ShowTrunChangeImage, and the window
	/// slides in after 0.3 seconds.
	/// </summary>
	public void ReShowTrunEvent()
	{
		int num = DateFile.instance.GetDayTrun() - 2;
		int dayTrun = DateFile.instance.GetDayTrun();
		trunImageBack.sprite = GetSprites.instance.trunChangeImage[num];
		mianTrunText.text = string.Format("{0}{1} {2}", DateFile.instance.massageDate[8009][1], DateFile.instance.solarTermsDate[dayTrun][0], DateFile.instance.solarTermsDate[dayTrun][1]);
		otherTrunText.text = DateFile.instance.solarTermsDate[dayTrun][2];
		trunChangeText.text = "";
		trunSaveText.text = "";
		trunChangeAudio.clip = DateFile.instance.SolarTermsSE[num];
		trunChangeAudio.Play();
		trunChangeWindow.transform.localPosition = new Vector3(1800f, 80f, 0f);
		YesOrNoWindow.instance.ShwoWindowMask(trunChangeWindow.transform, true, 0.75f, 0.2f, false);
		StartCoroutine(ShowTrunChangeDone(0.3f));
	}

	/// <summary>
	/// Starts off screen at x 1800 so the slide in ShowTrunChangeDone comes in from the right.
	/// </summary>
	private void ShowTrunChangeWindow()
	{
		SetTrunChangeWindow();
		trunChangeWindow.transform.localPosition = new Vector3(1800f, 80f, 0f);
		YesOrNoWindow.instance.ShwoWindowMask(trunChangeWindow.transform, true, 0.9f, trunChangeWindowShowTime, false);
		StartCoroutine(ShowTrunChangeDone(trunChangeWindowShowTime));
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so with a time scale of 0 the window would not appear.
	/// </summary>
	private IEnumerator ShowTrunChangeDone(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		trunChangeWindow.SetActive(true);
		trunChangeWindow.transform.DOLocalMoveX(0f, 0.3f).SetUpdate(true);
	}

	/// <summary>
	/// Slides the window out over 0.3 seconds, then hides it, fades the overlay and after 1.5 more
	/// seconds deactivates it, which lets ChangeTrunButton work again. A pending battle starts only
	/// then, and closeTrunChange and showTrunChange are cleared last.
	/// </summary>
	public void CloseTrunChangeWindow()
	{
		if (!closeTrunChange)
		{
			closeTrunChange = true;
			trunChangeWindow.transform.DOLocalMoveX(-1800f, 0.3f).SetUpdate(true);
			StartCoroutine(CloseTrunChangeWindow(0.3f));
		}
	}

	private IEnumerator CloseTrunChangeWindow(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		YesOrNoWindow.instance.ShwoWindowMask(trunChangeWindow.transform, false, 0.75f, 0.2f, false);
		trunChangeWindow.SetActive(false);
		trunChangeImage[0].DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetUpdate(true);
		trunChangeImage[2].DOColor(new Color(1f, 1f, 1f, 0f), 1f).SetUpdate(true);
		yield return new WaitForSeconds(1.5f);
		trunChangeImage[0].gameObject.SetActive(false);
		if (trunChangeBattleEnemys.Count > 0)
		{
			TrunChangeBattle();
		}
		closeTrunChange = false;
		DateFile.instance.showTrunChange = false;
	}

	/// <summary>
	/// Skipped while a new main actor is set or the map is moving, leaving the enemies stored.
	/// Otherwise one random key is drawn, its actors deduplicated and all entries cleared. More
	/// than 5 actors are trimmed by random removals from index 1 on, so the first stays: 8 actors
	/// lose 3. A lone actor gets a fixed list from column 301 of its gang group value, or of 60 +
	/// rank when field 6 is nonzero. Map column 201 of the main place goes to the battle.
	/// </summary>
	public void TrunChangeBattle()
	{
		if (DateFile.instance.setNewMianActor || DateFile.instance.doMapMoveing)
		{
			return;
		}
		List<int> slectedActors = new List<int>();
		List<int> selectedEnemys = new List<int>();
		List<int> keys = new List<int>(trunChangeBattleEnemys.Keys);
		int num = keys[UnityEngine.Random.Range(0, keys.Count)];
		List<int> list = new List<int>(trunChangeBattleEnemys[num]);
		for (int i = 0; i < list.Count; i++)
		{
			int num2 = list[i];
			if (!slectedActors.Contains(num2))
			{
				slectedActors.Add(num2);
			}
		}
		trunChangeBattleEnemys.Clear();
		if (slectedActors.Count > 5)
		{
			int num3 = slectedActors.Count - 5;
			for (int j = 0; j < num3; j++)
			{
				slectedActors.RemoveAt(UnityEngine.Random.Range(1, slectedActors.Count));
			}
		}
		else if (slectedActors.Count == 1)
		{
			int actorIndex = slectedActors[0];
			int num4 = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorIndex, 20)));
			int gangValueId = DateFile.instance.GetGangValueId(int.Parse(DateFile.instance.GetActorDate(actorIndex, 19)), num4);
			string[] array = ((int.Parse(DateFile.instance.GetActorDate(actorIndex, 6)) != 0) ? DateFile.instance.presetGangGroupDateValue[60 + num4][301].Split('|') : DateFile.instance.presetGangGroupDateValue[gangValueId][301].Split('|'));
			for (int k = 0; k < array.Length; k++)
			{
				int num5 = int.Parse(array[k]);
				if (num5 != 0)
				{
					selectedEnemys.Add(num5);
				}
			}
		}
		int @int = int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 201));
		StartBattle.instance.ShowStartBattleWindow(num, 0, @int, slectedActors, (selectedEnemys.Count <= 0) ? null : selectedEnemys, null);
	}

	/// <summary>
	/// Clears old icons and shows the new season; if the main part's column 101 is 0 the turn's
	/// events are discarded. An empty list gets one {0} entry so at least one icon appears. Each
	/// icon name carries the event id and as many parameters as column 1 of trunEventDate selects,
	/// so each event array must be that long. Column 2 names a follow-up run by SetTrunEvent each
	/// time the window is built.
	/// </summary>
	private void SetTrunChangeWindow()
	{
		RemoveTrunChangeWindow();
		int num = DateFile.instance.GetDayTrun() - 2;
		int dayTrun = DateFile.instance.GetDayTrun();
		trunImageBack.sprite = GetSprites.instance.trunChangeImage[num];
		mianTrunText.text = string.Format("{0}{1} {2}", DateFile.instance.massageDate[8009][1], DateFile.instance.solarTermsDate[dayTrun][0], DateFile.instance.solarTermsDate[dayTrun][1]);
		otherTrunText.text = DateFile.instance.solarTermsDate[dayTrun][2];
		if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) == 0)
		{
			changTrunEvents.Clear();
		}
		if (changTrunEvents.Count <= 0)
		{
			changTrunEvents.Add(new int[1]);
		}
		for (int i = 0; i < changTrunEvents.Count; i++)
		{
			int num2 = changTrunEvents[i][0];
			GameObject gameObject = UnityEngine.Object.Instantiate(trunEventIcon, Vector3.zero, Quaternion.identity);
			gameObject.transform.SetParent(trunEventHolder, false);
			gameObject.GetComponent<Image>().sprite = GetSprites.instance.trunEventImage[int.Parse(DateFile.instance.trunEventDate[num2][98])];
			switch (int.Parse(DateFile.instance.trunEventDate[num2][1]))
			{
			case 1:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3]);
				break;
			case 2:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3},{4}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3], changTrunEvents[i][4]);
				break;
			case 3:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3},{4}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3], changTrunEvents[i][4]);
				break;
			case 4:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3},{4}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3], changTrunEvents[i][4]);
				break;
			case 5:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3]);
				break;
			case 6:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2}", num2, changTrunEvents[i][1], changTrunEvents[i][2]);
				break;
			case 7:
				gameObject.name = string.Format("TrunEventIcon,{0},{1}", num2, changTrunEvents[i][1]);
				break;
			case 8:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2}", num2, changTrunEvents[i][1], changTrunEvents[i][2]);
				break;
			case 9:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2}", num2, changTrunEvents[i][1], changTrunEvents[i][2]);
				break;
			case 10:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2}", num2, changTrunEvents[i][1], changTrunEvents[i][2]);
				break;
			case 12:
				gameObject.name = string.Format("TrunEventIcon,{0},{1},{2},{3}", num2, changTrunEvents[i][1], changTrunEvents[i][2], changTrunEvents[i][3]);
				break;
			default:
				gameObject.name = "TrunEventIcon," + num2;
				break;
			}
			int num3 = int.Parse(DateFile.instance.trunEventDate[num2][2]);
			if (num3 != 0)
			{
				SetTrunEvent(num3);
			}
		}
	}

	private void RemoveTrunChangeWindow()
	{
		// Destroy takes effect at frame end, so childCount stays fixed and every child is reached
		// by index.
		for (int i = 0; i < trunEventHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(trunEventHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Only 101 and 102 have effects; other ids do nothing.
	/// </summary>
	private void SetTrunEvent(int _eventId)
	{
		switch (_eventId)
		{
		case 101:
			TrunEvent101();
			break;
		case 102:
			TrunEvent102();
			break;
		}
	}

	/// <summary>
	/// Always scatters story 10001 and, on independent 60% and 40% rolls, stories 10005 and 10006.
	/// </summary>
	private void TrunEvent101()
	{
		DateFile.instance.AllMapRandSetStory(10001, 6, false, 1, 5);
		if (UnityEngine.Random.Range(0, 100) < 60)
		{
			DateFile.instance.AllMapRandSetStory(10005, 4, false, 1, 5);
		}
		if (UnityEngine.Random.Range(0, 100) < 40)
		{
			DateFile.instance.AllMapRandSetStory(10006, 2, false, 1, 5);
		}
	}

	/// <summary>
	/// Always scatters story 10002 and, on independent 60% and 40% rolls, stories 10003 and 10004.
	/// </summary>
	private void TrunEvent102()
	{
		DateFile.instance.AllMapRandSetStory(10002, 3, false, 1, 5);
		if (UnityEngine.Random.Range(0, 100) < 60)
		{
			DateFile.instance.AllMapRandSetStory(10003, 2, false, 1, 5);
		}
		if (UnityEngine.Random.Range(0, 100) < 40)
		{
			DateFile.instance.AllMapRandSetStory(10004, 1, false, 1, 5);
		}
	}

	/// <summary>
	/// Does nothing while a new main actor is set or the team list is empty. acotrTeamDate must
	/// hold at least as many entries as actorTeamDate's five; positive ids show a face, others hide
	/// the slot. needUpdateFace is cleared after each pass.
	/// </summary>
	private void UpdateActorFace(bool mustUpdate)
	{
		if (DateFile.instance.setNewMianActor || DateFile.instance.acotrTeamDate.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < actorTeamDate.Length; i++)
		{
			int num = DateFile.instance.acotrTeamDate[i];
			if (mustUpdate || actorTeamDate[i] != num)
			{
				actorTeamDate[i] = num;
				if (num > 0)
				{
					teamActorFace[i].SetActorFace(num, false);
					teamActorFace[i].gameObject.SetActive(true);
				}
				else
				{
					teamActorFace[i].gameObject.SetActive(false);
				}
			}
		}
		DateFile.instance.needUpdateFace = false;
	}

	/// <summary>
	/// Runs on every tenth LateUpdate, resetting updateTime to 0 to keep it small. It stops early,
	/// leaving icons as they are, when the main actor id is 0 or its field 26 is above 0. Each icon
	/// is switched only when its state differs, avoiding redundant SetActive calls.
	/// </summary>
	private void UpdateGameStateIcon()
	{
		if (++updateTime % 10 != 0)
		{
			return;
		}
		updateTime = 0;
		int num = DateFile.instance.MianActorID();
		if (int.Parse(DateFile.instance.GetActorDate(num, 26)) > 0 || num == 0)
		{
			return;
		}
		for (int i = 0; i < worldLevelIcon.Length; i++)
		{
			if (worldLevelIcon[i].activeSelf)
			{
				worldLevelIcon[i].SetActive(false);
			}
		}
		if (worldXXLevelbarBack.activeSelf)
		{
			worldXXLevelbarBack.SetActive(false);
		}
		// From gameLine 10 the world level is capped at 24 and drives a bar of level / 24 and one
		// of seven icons at level / 4, capped at 6: level 13 lights icon 3 with a bar of about
		// 0.54.
		if (DateFile.instance.gameLine >= 10)
		{
			int num2 = Mathf.Min(DateFile.instance.GetWorldXXLevel(true), 24);
			int num3 = Mathf.Min(num2 / 4, 6);
			if (!worldLevelIcon[num3].activeSelf)
			{
				worldLevelIcon[num3].SetActive(true);
			}
			worldXXLevelBar.fillAmount = (float)num2 / 24f;
			if (!worldXXLevelbarBack.activeSelf)
			{
				worldXXLevelbarBack.SetActive(true);
			}
		}
		// Icons 0 and 1 show while HP and SP are at least half their max; icon 2 shows if any of
		// the six poisons reaches its max.
		if (ActorMenu.instance.Hp(num, false) >= ActorMenu.instance.MaxHp(num, 100) / 2)
		{
			if (!gameStateIcon[0].activeSelf)
			{
				gameStateIcon[0].SetActive(true);
			}
		}
		else if (gameStateIcon[0].activeSelf)
		{
			gameStateIcon[0].SetActive(false);
		}
		if (ActorMenu.instance.Sp(num, false) >= ActorMenu.instance.MaxSp(num, 100) / 2)
		{
			if (!gameStateIcon[1].activeSelf)
			{
				gameStateIcon[1].SetActive(true);
			}
		}
		else if (gameStateIcon[1].activeSelf)
		{
			gameStateIcon[1].SetActive(false);
		}
		bool flag = false;
		for (int j = 0; j < 6; j++)
		{
			if (ActorMenu.instance.Poison(num, j, true) >= ActorMenu.instance.MaxPoison(num, j))
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			if (!gameStateIcon[2].activeSelf)
			{
				gameStateIcon[2].SetActive(true);
			}
		}
		else if (gameStateIcon[2].activeSelf)
		{
			gameStateIcon[2].SetActive(false);
		}
		if (DateFile.instance.GetActorMianQi(num) >= 2000)
		{
			if (!gameStateIcon[3].activeSelf)
			{
				gameStateIcon[3].SetActive(true);
			}
		}
		else if (gameStateIcon[3].activeSelf)
		{
			gameStateIcon[3].SetActive(false);
		}
		if (ActorMenu.instance.GetUseItemSize(num) > ActorMenu.instance.GetMaxItemSize(num))
		{
			if (!gameStateIcon[4].activeSelf)
			{
				gameStateIcon[4].SetActive(true);
			}
		}
		else if (gameStateIcon[4].activeSelf)
		{
			gameStateIcon[4].SetActive(false);
		}
		if (ActorMenu.instance.GetUseItemSize(-999) > Warehouse.instance.GetWarehouseMaxSize())
		{
			if (!gameStateIcon[5].activeSelf)
			{
				gameStateIcon[5].SetActive(true);
			}
		}
		else if (gameStateIcon[5].activeSelf)
		{
			gameStateIcon[5].SetActive(false);
		}
		List<int> actorFeature = DateFile.instance.GetActorFeature(num);
		if (actorFeature.Contains(9998))
		{
			if (!gameStateIcon[6].activeSelf)
			{
				gameStateIcon[6].SetActive(true);
			}
		}
		else if (gameStateIcon[6].activeSelf)
		{
			gameStateIcon[6].SetActive(false);
		}
		if (actorFeature.Contains(9999))
		{
			if (!gameStateIcon[7].activeSelf)
			{
				gameStateIcon[7].SetActive(true);
			}
		}
		else if (gameStateIcon[7].activeSelf)
		{
			gameStateIcon[7].SetActive(false);
		}
		if (DateFile.instance.addSkillStudyValue > 0)
		{
			if (!gameStateIcon[8].activeSelf)
			{
				gameStateIcon[8].SetActive(true);
			}
		}
		else if (gameStateIcon[8].activeSelf)
		{
			gameStateIcon[8].SetActive(false);
		}
		if (DateFile.instance.addGongFaStudyValue > 0)
		{
			if (!gameStateIcon[9].activeSelf)
			{
				gameStateIcon[9].SetActive(true);
			}
		}
		else if (gameStateIcon[9].activeSelf)
		{
			gameStateIcon[9].SetActive(false);
		}
		if (DateFile.instance.xxComeTyp < 0)
		{
			if (!gameStateIcon[10].activeSelf)
			{
				gameStateIcon[10].SetActive(true);
			}
		}
		else if (gameStateIcon[10].activeSelf)
		{
			gameStateIcon[10].SetActive(false);
		}
		if (DateFile.instance.xxComeTyp > 0)
		{
			if (!gameStateIcon[11].activeSelf)
			{
				gameStateIcon[11].SetActive(true);
			}
		}
		else if (gameStateIcon[11].activeSelf)
		{
			gameStateIcon[11].SetActive(false);
		}
		if (DateFile.instance.makePower)
		{
			if (!gameStateIcon[12].activeSelf)
			{
				gameStateIcon[12].SetActive(true);
			}
		}
		else if (gameStateIcon[12].activeSelf)
		{
			gameStateIcon[12].SetActive(false);
		}
		if (DateFile.instance.readPower)
		{
			if (!gameStateIcon[13].activeSelf)
			{
				gameStateIcon[13].SetActive(true);
			}
		}
		else if (gameStateIcon[13].activeSelf)
		{
			gameStateIcon[13].SetActive(false);
		}
	}

	/// <summary>
	/// Sets instance as soon as the object wakes, so other components can use it from their Start.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Hides the summary and overlay, fills labels and copies the main actor's resources 0 to 6
	/// into resourceShow so display tweens start from real values, then draws manpower, rates,
	/// calendar and team faces.
	/// </summary>
	private void Start()
	{
		trunChangeWindow.SetActive(false);
		trunChangeImage[0].gameObject.SetActive(false);
		trunChangeImage[0].transform.localPosition = new Vector3(0f, 0f, 0f);
		for (int i = 0; i < topResourcesName.Length; i++)
		{
			topResourcesName[i].text = DateFile.instance.resourceDate[i][1];
		}
		int[] array = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID());
		resourceShow = new int[7];
		resourceShow[0] = array[0];
		resourceShow[1] = array[1];
		resourceShow[2] = array[2];
		resourceShow[3] = array[3];
		resourceShow[4] = array[4];
		resourceShow[5] = array[5];
		resourceShow[6] = array[6];
		UpdateManpower();
		for (int j = 0; j < 6; j++)
		{
			UpdateResourceUPText(j);
		}
		changTrunEvents = new List<int[]>();
		timeGo = false;
		for (int k = 0; k < placeResources.Length; k++)
		{
			placeResources[k].text = DateFile.instance.resourceDate[k][1];
		}
		cultureText.text = DateFile.instance.resourceDate[8][1];
		stableText.text = DateFile.instance.resourceDate[9][1];
		UpdateMaxDayTime();
		UpdateActorFace(true);
	}

	/// <summary>
	/// Pushes resourceShow to the texts every frame, so values tweened by ChangeResource animate on
	/// screen.
	/// </summary>
	private void Update()
	{
		foodText.text = resourceShow[0].ToString();
		woodText.text = resourceShow[1].ToString();
		stoneText.text = resourceShow[2].ToString();
		silkText.text = resourceShow[3].ToString();
		herbalText.text = resourceShow[4].ToString();
		moneyText.text = resourceShow[5].ToString();
		prestigeText.text = resourceShow[6].ToString();
		UpdateActorFace(DateFile.instance.needUpdateFace);
	}

	/// <summary>
	/// Runs after Update: spins the clock while timeGo is set and refreshes state icons on their
	/// own ten-frame cycle.
	/// </summary>
	private void LateUpdate()
	{
		if (timeGo)
		{
			timePase.transform.Rotate(new Vector3(0f, 0f, -100f) * Time.deltaTime);
		}
		UpdateGameStateIcon();
	}
}
