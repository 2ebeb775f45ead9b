/*
 * Runs the home-building windows for placing a new building, upgrading one, and removing or
 * downgrading one, plus the panel that shows a building's worker. Each window works on the slot
 * held in homeMapPartId, homeMapPlaceId and homeMapbuildingIndex. An Update method computes costs,
 * manpower and time into fields and enables the confirm button, a Start method opens a yes/no
 * dialog, and a Make method spends resources, records manpower in a part→place→index dictionary on
 * DateFile, writes building slot values and refreshes the map. Fields ending in 2 and 3 must be
 * filled by the matching Update method before its Make method reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public partial class HomeSystem : MonoBehaviour
{
	/// <summary>
	/// Fills itemHolder with the hero's items followed by the warehouse's (owner -999), keeping
	/// only items whose field 301 is positive, and selects the first one shown.
	/// </summary>
	private void GetItem()
	{
		// Destroy is deferred to the end of the frame, so old icons may still sit under itemHolder
		// next to the new ones until then.
		this.RemoveItems();
		bool firstItemSelected = false;
		bool hasUsableItem = false;
		int mainActorId = DateFile.instance.MianActorID();
		List<int> itemIds = DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(mainActorId, 0, false).Keys));
		// Items with an index below this count came from the hero's list, so the count label reads
		// the hero's stock for them and the warehouse stock for the rest.
		int heroItemCount = itemIds.Count;
		List<int> warehouseItemIds = DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(-999, 0, false).Keys));
		for (int i = 0; i < warehouseItemIds.Count; i++)
		{
			itemIds.Add(warehouseItemIds[i]);
		}
		for (int j = 0; j < itemIds.Count; j++)
		{
			int itemId = itemIds[j];
			if (int.Parse(DateFile.instance.GetItemDate(itemId, 301, true)) > 0)
			{
				hasUsableItem = true;
				GameObject itemObject = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.itemIconNoDrag, Vector3.zero, Quaternion.identity);
				// The item id is carried in the object name after a comma, e.g. "Item,1234".
				itemObject.name = "Item," + itemId;
				itemObject.transform.SetParent(this.itemHolder, false);
				Image itemBack = itemObject.transform.Find("ItemBack").GetComponent<Image>();
				itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
				itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
				itemObject.GetComponent<Toggle>().group = this.itemHolder.GetComponent<ToggleGroup>();
				itemObject.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + DateFile.instance.GetItemNumber(j < heroItemCount ? mainActorId : -999, itemId);
				GameObject iconObject = itemObject.transform.Find("ItemIcon").gameObject;
				iconObject.name = "ItemIcon," + itemId;
				iconObject.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
				// Only the first qualifying item is switched on and shown in the new-building
				// window; later items stay off in the same toggle group.
				if (!firstItemSelected)
				{
					firstItemSelected = true;
					itemObject.GetComponent<Toggle>().isOn = true;
					this.UpdateNewBuildingWindow(itemId);
				}
			}
		}
		// The buildingTyp[1] toggle stays usable only when at least one item passed the field 301
		// filter.
		this.buildingTyp[1].GetComponent<Toggle>().interactable = hasUsableItem;
	}

	/// <summary>
	/// Iterating forward is fine because Destroy does not detach children immediately, so
	/// childCount and the indexes stay fixed during the loop.
	/// </summary>
	private void RemoveItems()
	{
		for (int i = 0; i < this.itemHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.itemHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Only opens a confirmation dialog with code 501 and message 22; no game state changes here.
	/// </summary>
	public void StartNewBuilding()
	{
		YesOrNoWindow.instance.SetYesOrNoWindow(501, DateFile.instance.massageDate[22][0], DateFile.instance.massageDate[22][1], false, true);
	}

	/// <summary>
	/// Applies a new building at the selected slot, using _needResource1, useMenpower1,
	/// buildingTime1, buildingId and useItemId as they stand when called.
	/// </summary>
	public void MakeNewBuilding()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		int mainActorId = DateFile.instance.MianActorID();
		// Marks the place as shown on the home map before any costs are taken.
		DateFile.instance.SetHomeMapShow(partId, placeId, true);
		List<int> resourceIds = new List<int>(this._needResource1.Keys);
		if (resourceIds.Count > 0)
		{
			for (int i = 0; i < resourceIds.Count; i++)
			{
				// Costs are stored as positive amounts, so they are negated to subtract them from
				// the hero's resources.
				int cost = -this._needResource1[resourceIds[i]];
				UIDate.instance.ChangeResource(mainActorId, resourceIds[i], cost, false);
			}
		}
		// One unit of the chosen item is consumed, taken from the hero first and from the
		// warehouse only when the hero lacks it.
		if (this.useItemId > 0)
		{
			if (ActorMenu.instance.GetActorItems(mainActorId, 0, false).ContainsKey(this.useItemId))
			{
				DateFile.instance.LoseItem(mainActorId, this.useItemId, 1, true, true);
			}
			else if (ActorMenu.instance.GetActorItems(-999, 0, false).ContainsKey(this.useItemId))
			{
				DateFile.instance.LoseItem(-999, this.useItemId, 1, true, true);
			}
		}
		// Creates the part and place levels of manpowerHomeUseList as needed. Dictionary.Add
		// throws if this building index already has an entry.
		if (DateFile.instance.manpowerHomeUseList.ContainsKey(partId))
		{
			if (DateFile.instance.manpowerHomeUseList[partId].ContainsKey(placeId))
			{
				DateFile.instance.manpowerHomeUseList[partId][placeId].Add(buildingIndex, this.useMenpower1);
			}
			else
			{
				Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
				buildingManpower.Add(buildingIndex, this.useMenpower1);
				Dictionary<int, int> placeManpower = buildingManpower;
				DateFile.instance.manpowerHomeUseList[partId].Add(placeId, placeManpower);
			}
		}
		else
		{
			Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
			buildingManpower.Add(buildingIndex, this.useMenpower1);
			Dictionary<int, int> placeManpower = buildingManpower;
			Dictionary<int, Dictionary<int, int>> newPart = new Dictionary<int, Dictionary<int, int>>();
			newPart.Add(placeId, placeManpower);
			Dictionary<int, Dictionary<int, int>> partManpower = newPart;
			DateFile.instance.manpowerHomeUseList.Add(partId, partManpower);
		}
		// Slot 0 gets the building id, slots 1 and 2 start at 1 (slot 1 is the level the upgrade
		// window reads), and slot 3 holds the build time.
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 0, this.buildingId);
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 1, 1);
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 2, 1);
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 3, this.buildingTime1);
		TipsWindow.instance.SetTips(10, new string[]
		{
			this.BuildingTipsName(partId, placeId),
			DateFile.instance.basehomePlaceDate[this.buildingId][0]
		}, 180, -755f, -380f, 450, 100);
		UIDate.instance.UpdateManpower();
		this.UpdateHomePlace(partId, placeId, buildingIndex);
		this.UpdatePlaceSize(partId, placeId);
		this.UpdateHomeSize(partId, placeId);
		// With a building now in the slot, the buildingTyp[1] toggle is disabled and the view
		// returns to toggle 0.
		this.buildingTyp[1].GetComponent<Toggle>().interactable = false;
		this.buildingTyp[0].GetComponent<Toggle>().isOn = true;
		this.GetBuildingMassage();
	}

	/// <summary>
	/// Fills the upgrade window for the selected building and sets resourceOk2, bildingIdOk2 and
	/// bildingLevelOk2, which UpdateNeedTime2 combines with menpowerOk2 to enable the confirm
	/// button.
	/// </summary>
	public void UpdateBuildingUpWindow()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		int[] resources = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID());
		// buildingId is refreshed from slot 0 here, and every later lookup in this method and in
		// UpdateNeedTime2 relies on it.
		this.buildingId = building[0];
		this.buildingUpNameText.text = string.Format("{0}   {1}   {2}   {3}", new object[]
		{
			DateFile.instance.massageDate[3005][1].Split(new char[]
			{
				'|'
			})[0],
			DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(partId, placeId, 0), false),
			DateFile.instance.massageDate[3005][1].Split(new char[]
			{
				'|'
			})[2],
			DateFile.instance.SetColoer(20009, DateFile.instance.basehomePlaceDate[this.buildingId][0], false)
		});
		this.levelChanageText.text = string.Format("{0}  {1}", DateFile.instance.SetColoer(20002, building[1].ToString(), false), DateFile.instance.SetColoer(20004, string.Format("{0}  {1}", DateFile.instance.massageDate[21][1], building[1] + 1), false));
		this.buildingUpMassage.text = string.Format("\n{1}\n\n{0}", DateFile.instance.basehomePlaceDate[this.buildingId][100], DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[this.buildingId][99], false));
		// The sign of field 21 only picks the time multiplier in UpdateNeedTime2; the crew size
		// uses its absolute value.
		this.needManpower2 = Mathf.Abs(int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][21]));
		this.buildingUpNeedMenpowerText.text = this.needManpower2.ToString();
		// The manpower picker starts at the minimum crew and can be raised to 20 by
		// UesMenpowerUp2.
		this.useMenpower2 = this.needManpower2;
		this.resourceOk2 = true;
		this._needResource2 = new Dictionary<int, int>();
		for (int i = 0; i < this.buildingUpNeedResourceText.Length; i++)
		{
			// Cost is base × (100 + field18 × level) / 1000 × 10 in integer math, rounding down to
			// tens. Example: base 500, field18 20, level 2 gives 140 and then 500×140/1000×10 =
			// 700, while base 123 at level 1 gives 123×120/1000×10 = 140.
			int baseCost = int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][11 + i]);
			int levelRate = 100 + int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][18]) * building[1];
			int cost = baseCost * levelRate / 1000 * 10;
			// Resource kinds with a zero or negative cost are hidden and not added to
			// _needResource2, so MakeBuildingUp only charges the kinds shown.
			if (cost > 0)
			{
				this._needResource2.Add(i, cost);
				this.buildingUpNeedResource[i].SetActive(true);
				// Any single shortfall clears resourceOk2, and the owned amount is drawn in colour
				// 10004 in place of 20004.
				if (cost > resources[i])
				{
					this.resourceOk2 = false;
					this.buildingUpNeedResourceText[i].text = string.Format("{0} / {1}", DateFile.instance.SetColoer(10004, resources[i].ToString(), false), cost);
				}
				else
				{
					this.buildingUpNeedResourceText[i].text = string.Format("{0} / {1}", DateFile.instance.SetColoer(20004, resources[i].ToString(), false), cost);
				}
			}
			else
			{
				this.buildingUpNeedResource[i].SetActive(false);
			}
		}
		// Field 5 lists required building ids separated by '|'. Non-positive ids impose no
		// requirement.
		string[] neededBuildings = DateFile.instance.basehomePlaceDate[this.buildingId][5].Split(new char[]
		{
			'|'
		});
		this.bildingIdOk2 = true;
		for (int j = 0; j < neededBuildings.Length; j++)
		{
			int neededId = int.Parse(neededBuildings[j]);
			// Each positive id needs a neighbour (GetBuildingNeighbor, mode 1) holding that
			// building. Once one id fails, the && guard skips the rest, so the flag ends true only
			// if every required id is found.
			if (neededId > 0 && this.bildingIdOk2)
			{
				int[] buildingNeighbor = this.GetBuildingNeighbor(partId, placeId, buildingIndex, 1);
				this.bildingIdOk2 = false;
				for (int k = 0; k < buildingNeighbor.Length; k++)
				{
					int neighborIndex = buildingNeighbor[k];
					if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(neighborIndex) && DateFile.instance.homeBuildingsDate[partId][placeId][neighborIndex][0] == neededId)
					{
						this.bildingIdOk2 = true;
					}
				}
			}
		}
		this.bildingLevelOk2 = true;
		// Same scan, but the matching neighbour must also have a strictly higher level than this
		// building; e.g. upgrading from level 2 needs a required neighbour at level 3 or more.
		for (int l = 0; l < neededBuildings.Length; l++)
		{
			int neededId = int.Parse(neededBuildings[l]);
			if (neededId > 0 && this.bildingLevelOk2)
			{
				int[] buildingNeighbor = this.GetBuildingNeighbor(partId, placeId, buildingIndex, 1);
				this.bildingLevelOk2 = false;
				for (int m = 0; m < buildingNeighbor.Length; m++)
				{
					int neighborIndex = buildingNeighbor[m];
					if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(neighborIndex) && DateFile.instance.homeBuildingsDate[partId][placeId][neighborIndex][0] == neededId && DateFile.instance.homeBuildingsDate[partId][placeId][neighborIndex][1] > building[1])
					{
						this.bildingLevelOk2 = true;
					}
				}
			}
		}
		this.UpdateNeedTime2();
	}

	/// <summary>
	/// Raises the crew by one up to a hard cap of 20 and recomputes time and button state.
	/// </summary>
	public void UesMenpowerUp2()
	{
		if (this.useMenpower2 < 20)
		{
			this.useMenpower2++;
			this.UpdateNeedTime2();
		}
	}

	/// <summary>
	/// Lowers the crew by one, never below the minimum crew needManpower2.
	/// </summary>
	public void UesMenpowerDown2()
	{
		if (this.useMenpower2 > this.needManpower2)
		{
			this.useMenpower2--;
			this.UpdateNeedTime2();
		}
	}

	/// <summary>
	/// Recomputes the manpower display, upgrade time and confirm button from useMenpower2, and
	/// stores the time in buildingTime2 for MakeBuildingUp.
	/// </summary>
	private void UpdateNeedTime2()
	{
		this.menpowerOk2 = true;
		// The available manpower comes from UIDate.UpdateManpower; asking for more than that
		// clears menpowerOk2 and draws both numbers in colour 10004.
		int manpower = UIDate.instance.UpdateManpower();
		if (this.useMenpower2 > manpower)
		{
			this.menpowerOk2 = false;
			this.buildingUpHaveMenpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(10004, manpower.ToString(), false), UIDate.instance.GetMaxManpower());
			this.buildingUpUseMenpowerText.text = DateFile.instance.SetColoer(10004, this.useMenpower2.ToString(), false);
		}
		else
		{
			this.buildingUpHaveMenpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(20004, manpower.ToString(), false), UIDate.instance.GetMaxManpower());
			this.buildingUpUseMenpowerText.text = this.useMenpower2.ToString();
		}
		// Time starts at the minimum crew, is multiplied by 20 when field 21 is negative, then
		// drops by one per extra worker, with a floor of 1. Example: field 21 = -3 gives 60 and 5
		// workers give 58, while field 21 = 4 with 8 workers gives 0, raised to 1.
		int needTime = this.needManpower2;
		if (int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][21]) < 0)
		{
			needTime *= 20;
		}
		needTime = Mathf.Max(needTime - (this.useMenpower2 - this.needManpower2), 1);
		this.buildingUpNeedTimeText.text = needTime.ToString();
		this.buildingTime2 = needTime;
		this.buildingUpUseMenpowerUpButton.interactable = (this.useMenpower2 < 20);
		this.buildingUpUseMenpowerDownButton.interactable = (this.useMenpower2 > this.needManpower2);
		// Shows one icon per assigned worker by comparing each child's sibling index with
		// useMenpower2.
		for (int i = 0; i < this.buildingUpUseMenpowerIconHolder.childCount; i++)
		{
			int siblingIndex = this.buildingUpUseMenpowerIconHolder.GetChild(i).transform.GetSiblingIndex();
			this.buildingUpUseMenpowerIconHolder.GetChild(i).gameObject.SetActive(siblingIndex < this.useMenpower2);
		}
		this.buildingUpCanBuildingButton.interactable = (this.resourceOk2 && this.menpowerOk2 && this.bildingIdOk2 && this.bildingLevelOk2);
	}

	/// <summary>
	/// Returns one line per failed upgrade check, taken from segments 0, 1, 2 and 6 of message 642
	/// field 2, or an empty string when all checks pass.
	/// </summary>
	public string UpdateCanUpButtonMassage()
	{
		string text = "";
		if (!this.resourceOk2)
		{
			text = text + DateFile.instance.massageDate[642][2].Split(new char[]
			{
				'|'
			})[0] + "\n";
		}
		if (!this.menpowerOk2)
		{
			text = text + DateFile.instance.massageDate[642][2].Split(new char[]
			{
				'|'
			})[1] + "\n";
		}
		if (!this.bildingIdOk2)
		{
			text = text + DateFile.instance.massageDate[642][2].Split(new char[]
			{
				'|'
			})[2] + "\n";
		}
		if (!this.bildingLevelOk2)
		{
			text = text + DateFile.instance.massageDate[642][2].Split(new char[]
			{
				'|'
			})[6] + "\n";
		}
		return text;
	}

	/// <summary>
	/// Only opens the confirmation dialog with code 502 and message 23.
	/// </summary>
	public void StartBuildingUp()
	{
		YesOrNoWindow.instance.SetYesOrNoWindow(502, DateFile.instance.massageDate[23][0], DateFile.instance.massageDate[23][1], false, true);
	}

	/// <summary>
	/// Charges _needResource2 and records useMenpower2 in manpowerHomeUpList for the selected slot.
	/// Both were set by UpdateBuildingUpWindow and UpdateNeedTime2.
	/// </summary>
	public void MakeBuildingUp()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		List<int> resourceIds = new List<int>(this._needResource2.Keys);
		if (resourceIds.Count > 0)
		{
			for (int i = 0; i < resourceIds.Count; i++)
			{
				int cost = -this._needResource2[resourceIds[i]];
				UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), resourceIds[i], cost, false);
			}
		}
		// Same nested creation as the new-building path. Dictionary.Add throws if the index
		// already has an upgrade entry.
		if (DateFile.instance.manpowerHomeUpList.ContainsKey(partId))
		{
			if (DateFile.instance.manpowerHomeUpList[partId].ContainsKey(placeId))
			{
				DateFile.instance.manpowerHomeUpList[partId][placeId].Add(buildingIndex, this.useMenpower2);
			}
			else
			{
				Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
				buildingManpower.Add(buildingIndex, this.useMenpower2);
				Dictionary<int, int> placeManpower = buildingManpower;
				DateFile.instance.manpowerHomeUpList[partId].Add(placeId, placeManpower);
			}
		}
		else
		{
			Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
			buildingManpower.Add(buildingIndex, this.useMenpower2);
			Dictionary<int, int> placeManpower = buildingManpower;
			Dictionary<int, Dictionary<int, int>> newPart = new Dictionary<int, Dictionary<int, int>>();
			newPart.Add(placeId, placeManpower);
			Dictionary<int, Dictionary<int, int>> partManpower = newPart;
			DateFile.instance.manpowerHomeUpList.Add(partId, partManpower);
		}
		UIDate.instance.UpdateManpower();
		TipsWindow.instance.SetTips(11, new string[]
		{
			this.BuildingTipsName(partId, placeId),
			DateFile.instance.basehomePlaceDate[this.buildingId][0]
		}, 180, -755f, -380f, 450, 100);
		// Slot 5 receives the upgrade time; the level in slot 1 is not changed here.
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 5, this.buildingTime2);
		this.UpdateHomePlace(partId, placeId, buildingIndex);
		this.UpdatePlaceSize(partId, placeId);
		// The buildingTyp[2] and buildingTyp[3] toggles are disabled while the upgrade is pending,
		// and the view returns to toggle 0.
		this.buildingTyp[2].GetComponent<Toggle>().interactable = false;
		this.buildingTyp[3].GetComponent<Toggle>().interactable = false;
		this.buildingTyp[0].GetComponent<Toggle>().isOn = true;
		this.GetBuildingMassage();
	}

	/// <summary>
	/// Called with the chosen removal mode; 0 and 1 are the values the remove toggles use, with 1
	/// enabled only when downgrading is allowed.
	/// </summary>
	public void SetRemoveTyp(int typ)
	{
		this.removeTyp = typ;
		this.UpdateRemoveTyp();
	}

	/// <summary>
	/// Refreshes the removal title and the resources returned for the current removeTyp, storing
	/// the amounts in _needResource3.
	/// </summary>
	private void UpdateRemoveTyp()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		int level = building[1];
		this.buildingRemoveNameText.text = string.Format("{0}   {1}   {2}   {3}", new object[]
		{
			DateFile.instance.massageDate[3005][1].Split(new char[]
			{
				'|'
			})[0],
			DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(partId, placeId, 0), false),
			DateFile.instance.massageDate[3005][1].Split(new char[]
			{
				'|'
			})[3 + this.removeTyp],
			DateFile.instance.SetColoer(20009, DateFile.instance.basehomePlaceDate[this.buildingId][0], false)
		});
		// The second part appends the numeric removeTyp to message 21 field 1.
		this.levelRemoveText.text = string.Format("{0}  {1}", DateFile.instance.SetColoer(20002, level.ToString(), false), DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[21][1] + this.removeTyp, false));
		this._needResource3 = new Dictionary<int, int>();
		for (int i = 0; i < this.buildingRemoveGetResourceText.Length; i++)
		{
			// Return is base × level × hpRate / 100 × field(19 + removeTyp) / 1000 × 10. hpRate
			// falls as building[14] nears maxBuildingHp but never below 10. Example: base 500,
			// level 2, building[14] 30 of 100 gives hpRate 70 and 700, then field 19 = 500 gives
			// 700×500/1000×10 = 3500.
			int baseResource = int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][11 + i]) * building[1];
			int hpRate = Mathf.Max(100 - building[14] * 100 / this.maxBuildingHp, 10);
			int amount = baseResource * hpRate / 100 * int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][19 + this.removeTyp]) / 1000 * 10;
			// Kinds that return nothing are hidden and left out of _needResource3.
			if (amount > 0)
			{
				this._needResource3.Add(i, amount);
				this.buildingRemoveGetResource[i].SetActive(true);
				this.buildingRemoveGetResourceText[i].text = amount.ToString();
			}
			else
			{
				this.buildingRemoveGetResource[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Opens the removal window in mode 0 for the selected building. buildingId is set first
	/// because UpdateRemoveTyp and UpdateNeedTime3 read it.
	/// </summary>
	public void UpdateBuildingRemoveWindow()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		this.buildingId = building[0];
		// Downgrading needs a positive field 20 and a current level above 1, so a level 1 building
		// can only be removed outright.
		bool canDowngrade = float.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][20]) > 0f && building[1] > 1;
		this.removeTyp = 0;
		this.removeToggle[this.removeTyp].isOn = true;
		this.removeToggle[1].interactable = canDowngrade;
		this.UpdateRemoveTyp();
		this.buildingRemoveMassage.text = string.Format("\n{1}\n\n{0}", DateFile.instance.basehomePlaceDate[this.buildingId][100], DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[this.buildingId][99], false));
		this.needManpower3 = Mathf.Abs(int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][21]));
		this.buildingRemoveNeedMenpowerText.text = this.needManpower3.ToString();
		this.useMenpower3 = this.needManpower3;
		this.UpdateNeedTime3();
	}

	/// <summary>
	/// Same 20-worker cap as the upgrade picker, applied to the removal crew.
	/// </summary>
	public void UesMenpowerUp3()
	{
		if (this.useMenpower3 < 20)
		{
			this.useMenpower3++;
			this.UpdateNeedTime3();
		}
	}

	/// <summary>
	/// The removal crew cannot go below needManpower3.
	/// </summary>
	public void UesMenpowerDown3()
	{
		if (this.useMenpower3 > this.needManpower3)
		{
			this.useMenpower3--;
			this.UpdateNeedTime3();
		}
	}

	/// <summary>
	/// Mirrors UpdateNeedTime2 for removal and stores the time in buildingTime3.
	/// </summary>
	private void UpdateNeedTime3()
	{
		this.menpowerOk3 = true;
		int manpower = UIDate.instance.UpdateManpower();
		if (this.useMenpower3 > manpower)
		{
			this.menpowerOk3 = false;
			this.buildingRemoveHaveMenpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(10004, manpower.ToString(), false), UIDate.instance.GetMaxManpower());
			this.buildingRemoveUseMenpowerText.text = DateFile.instance.SetColoer(10004, this.useMenpower3.ToString(), false);
		}
		else
		{
			this.buildingRemoveHaveMenpowerText.text = string.Format("{0} / {1}", DateFile.instance.SetColoer(20004, manpower.ToString(), false), UIDate.instance.GetMaxManpower());
			this.buildingRemoveUseMenpowerText.text = this.useMenpower3.ToString();
		}
		int needTime = this.needManpower3;
		// Removal uses a ×3 multiplier for negative field 21, in place of the ×20 used for
		// upgrades. Example: field 21 = -4 gives 12, and 6 workers give 10.
		if (int.Parse(DateFile.instance.basehomePlaceDate[this.buildingId][21]) < 0)
		{
			needTime *= 3;
		}
		needTime = Mathf.Max(needTime - (this.useMenpower3 - this.needManpower3), 1);
		this.buildingRemoveNeedTimeText.text = needTime.ToString();
		this.buildingTime3 = needTime;
		this.buildingRemoveUseMenpowerUpButton.interactable = (this.useMenpower3 < 20);
		this.buildingRemoveUseMenpowerDownButton.interactable = (this.useMenpower3 > this.needManpower3);
		for (int i = 0; i < this.buildingRemoveUseMenpowerIconHolder.childCount; i++)
		{
			int siblingIndex = this.buildingRemoveUseMenpowerIconHolder.GetChild(i).transform.GetSiblingIndex();
			this.buildingRemoveUseMenpowerIconHolder.GetChild(i).gameObject.SetActive(siblingIndex < this.useMenpower3);
		}
		// Removal is gated only by manpower; resources are returned, not spent.
		this.buildingRemoveCanBuildingButton.interactable = this.menpowerOk3;
	}

	/// <summary>
	/// The dialog title and text are the removeTyp-th '|' segments of message 24, so they match the
	/// mode currently chosen.
	/// </summary>
	public void StartBuildingRemove()
	{
		YesOrNoWindow.instance.SetYesOrNoWindow(503, DateFile.instance.massageDate[24][0].Split(new char[]
		{
			'|'
		})[this.removeTyp], DateFile.instance.massageDate[24][1].Split(new char[]
		{
			'|'
		})[this.removeTyp], false, true);
	}

	/// <summary>
	/// Starts removal or downgrade of the selected slot. The worker is taken off first and, when
	/// slot 4 is positive, slots 4, 9 and 10 are cleared.
	/// </summary>
	public void MakeBuildingRemove()
	{
		int partId = this.homeMapPartId;
		int placeId = this.homeMapPlaceId;
		int buildingIndex = this.homeMapbuildingIndex;
		int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		this.RemoveWorkingActor(true);
		if (building[4] > 0)
		{
			DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 4, 0);
			DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 9, 0);
			DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 10, 0);
		}
		// Records the crew in manpowerHomeRemoveList; a second entry for the same index makes
		// Dictionary.Add throw.
		if (DateFile.instance.manpowerHomeRemoveList.ContainsKey(partId))
		{
			if (DateFile.instance.manpowerHomeRemoveList[partId].ContainsKey(placeId))
			{
				DateFile.instance.manpowerHomeRemoveList[partId][placeId].Add(buildingIndex, this.useMenpower3);
			}
			else
			{
				Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
				buildingManpower.Add(buildingIndex, this.useMenpower3);
				Dictionary<int, int> placeManpower = buildingManpower;
				DateFile.instance.manpowerHomeRemoveList[partId].Add(placeId, placeManpower);
			}
		}
		else
		{
			Dictionary<int, int> buildingManpower = new Dictionary<int, int>();
			buildingManpower.Add(buildingIndex, this.useMenpower3);
			Dictionary<int, int> placeManpower = buildingManpower;
			Dictionary<int, Dictionary<int, int>> newPart = new Dictionary<int, Dictionary<int, int>>();
			newPart.Add(placeId, placeManpower);
			Dictionary<int, Dictionary<int, int>> partManpower = newPart;
			DateFile.instance.manpowerHomeRemoveList.Add(partId, partManpower);
		}
		UIDate.instance.UpdateManpower();
		// The tip id is offset by the mode, 12 for removal and 13 for downgrade.
		TipsWindow.instance.SetTips(12 + this.removeTyp, new string[]
		{
			this.BuildingTipsName(partId, placeId),
			DateFile.instance.basehomePlaceDate[this.buildingId][0]
		}, 180, -755f, -380f, 450, 100);
		// Slot 6 holds the removal time and slot 7 the mode; DoStopRemoveBuilding clears both.
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 6, this.buildingTime3);
		DateFile.instance.SetHomeBuildingValue(partId, placeId, buildingIndex, 7, this.removeTyp);
		this.UpdateHomePlace(partId, placeId, buildingIndex);
		this.UpdatePlaceSize(partId, placeId);
		this.buildingTyp[2].GetComponent<Toggle>().interactable = false;
		this.buildingTyp[3].GetComponent<Toggle>().interactable = false;
		this.buildingTyp[0].GetComponent<Toggle>().isOn = true;
		this.GetBuildingMassage();
		this.CloseBuildingWindow();
	}

	/// <summary>
	/// Opens the cancel dialog with code 517, with text picked by the current removeTyp from
	/// message 773.
	/// </summary>
	public void StopRemoveBuilding()
	{
		YesOrNoWindow.instance.SetYesOrNoWindow(517, DateFile.instance.massageDate[773][2].Split(new char[]
		{
			'|'
		})[this.removeTyp], DateFile.instance.massageDate[773][3].Split(new char[]
		{
			'|'
		})[this.removeTyp], false, true);
	}

	/// <summary>
	/// Cancels a pending removal by zeroing slots 6 and 7 and releasing the crew through
	/// RemoveManPowerUse with category 2.
	/// </summary>
	public void DoStopRemoveBuilding()
	{
		DateFile.instance.SetHomeBuildingValue(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 6, 0);
		DateFile.instance.SetHomeBuildingValue(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 7, 0);
		UIDate.instance.RemoveManPowerUse(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 2);
		UIDate.instance.UpdateManpower();
		// The tip uses removeTyp as last set in this window, so it matches the mode only if the
		// window was not reopened in between. The name comes straight from slot 0 instead of
		// buildingId.
		TipsWindow.instance.SetTips(25 + this.removeTyp, new string[]
		{
			this.BuildingTipsName(this.homeMapPartId, this.homeMapPlaceId),
			DateFile.instance.basehomePlaceDate[DateFile.instance.homeBuildingsDate[this.homeMapPartId][this.homeMapPlaceId][this.homeMapbuildingIndex][0]][0]
		}, 180, -755f, -380f, 450, 100);
		// Only the buildingTyp[3] toggle is re-enabled here.
		this.buildingTyp[3].GetComponent<Toggle>().interactable = true;
		this.UpdateHomePlace(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex);
		this.GetBuildingMassage();
	}

	/// <summary>
	/// Fills the building info panel. It shows the worker's details when actorsWorkingDate has an
	/// entry for this slot, and a favor view or a skill-progress view depending on field 62 of the
	/// building's base data.
	/// </summary>
	private void UpdateWorkingActor(int partId, int placeId, int buildingIndex)
	{
		int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		this.noActorBack.SetActive(true);
		this.actorFaceBack.SetActive(false);
		if (DateFile.instance.actorsWorkingDate.ContainsKey(partId) && DateFile.instance.actorsWorkingDate[partId].ContainsKey(placeId) && DateFile.instance.actorsWorkingDate[partId][placeId].ContainsKey(buildingIndex))
		{
			this.noActorBack.SetActive(false);
			this.actorFaceBack.SetActive(true);
		}
		int favor = 0;
		int favorChange = 0;
		int favorBuilding = int.Parse(DateFile.instance.basehomePlaceDate[building[0]][62]);
		// This default text stays in place only for a favor building with no worker; the other
		// paths overwrite it.
		this.buildingMassageText.text = DateFile.instance.massageDate[7019][4];
		if (this.actorFaceBack.activeSelf)
		{
			int actorId = DateFile.instance.actorsWorkingDate[partId][placeId][buildingIndex];
			this.homeActorFace.SetActorFace(actorId, false);
			string actorName = DateFile.instance.GetActorName(actorId, false, false);
			// The last argument asks for favor in the favor-building form when field 62 is
			// positive. A result of -1 is shown as message 303 instead of a favor value.
			favor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorId, false, favorBuilding > 0);
			this.actorName.text = actorName;
			this.actorGoodness.text = DateFile.instance.massageDate[9][0].Split(new char[]
			{
				'|'
			})[DateFile.instance.GetActorGoodness(actorId)];
			this.actorMood.text = ActorMenu.instance.Color2(DateFile.instance.GetActorDate(actorId, 4, false));
			this.actorFavor.text = ((favor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false) : ActorMenu.instance.Color5(favor, true, -1));
			this.actorSamsara.text = DateFile.instance.GetLifeDateList(actorId, 801, false).Count.ToString();
			this.actorAge.text = DateFile.instance.ShowActorAge(actorId);
			int health = ActorMenu.instance.Health(actorId);
			int maxHealth = ActorMenu.instance.MaxHealth(actorId);
			this.actorHealth.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(health, maxHealth), health, maxHealth);
			this.actorHealthBar.fillAmount = Mathf.Clamp((float)health / (float)maxHealth, 0f, 1f);
			if (favorBuilding > 0)
			{
				this.favorBack.SetActive(false);
				this.samsaraBack.SetActive(true);
				favorChange = this.GetFavorChange(actorId, building[0], building[1]);
				int mainActorGoodness = DateFile.instance.GetActorGoodness(DateFile.instance.MianActorID());
				int workerGoodness = DateFile.instance.GetActorGoodness(actorId);
				// Message index 0 means the hero and worker share a goodness value. Index 2 means
				// one is in {1, 2} and the other in {3, 4}, and index 1 covers every other pair.
				// Example: hero 1 and worker 3 give 2, hero 0 and worker 2 give 1.
				int massageIndex = 1;
				if (mainActorGoodness == workerGoodness)
				{
					massageIndex = 0;
				}
				else if ((workerGoodness == 1 || workerGoodness == 2) && (mainActorGoodness == 3 || mainActorGoodness == 4))
				{
					massageIndex = 2;
				}
				else if ((mainActorGoodness == 1 || mainActorGoodness == 2) && (workerGoodness == 3 || workerGoodness == 4))
				{
					massageIndex = 2;
				}
				this.buildingMassageText.text = string.Format("{0}{1}\n{2}{3}", new object[]
				{
					DateFile.instance.SetColoer(10002, actorName, false),
					DateFile.instance.massageDate[7019][1].Split(new char[]
					{
						'|'
					})[massageIndex],
					DateFile.instance.SetColoer(10002, actorName, false),
					DateFile.instance.massageDate[7019][0].Split(new char[]
					{
						'|'
					})[DateFile.instance.GetActorMoodLevel(actorId)]
				});
			}
			else
			{
				this.favorBack.SetActive(true);
				this.samsaraBack.SetActive(false);
			}
		}
		if (favorBuilding > 0)
		{
			this.skillTypBack.SetActive(false);
			this.favorChangeBack.SetActive(true);
			this.buildingPctNameText.text = DateFile.instance.massageDate[7017][2].Split(new char[]
			{
				'|'
			})[1];
			// Favor is split over two bars of 30000 each, and fillAmount clamps to the 0–1 range.
			// Example: favor 45000 fills bar 1 and half of bar 2, while no worker leaves favor at
			// 0 and both bars empty.
			this.favorBar1.fillAmount = (float)favor / 30000f;
			this.favorBar2.fillAmount = (float)(favor - 30000) / 30000f;
			// favorChange / 300 is shown as a percent with two decimals; e.g. 150 shows +0.50%.
			this.favorChangeText.text = string.Format("{0} (+{1:f2}% / {2})", ActorMenu.instance.Color5(favor, false, -1), (float)favorChange / 300f, DateFile.instance.massageDate[7006][1]);
		}
		else
		{
			this.favorChangeBack.SetActive(false);
			this.buildingPctNameText.text = DateFile.instance.massageDate[7017][2].Split(new char[]
			{
				'|'
			})[0];
			this.buildingMassageText.text = DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(partId, placeId, 0), false) + DateFile.instance.massageDate[11][2] + DateFile.instance.SetColoer(10003, DateFile.instance.basehomePlaceDate[building[0]][0], false) + "\n" + DateFile.instance.massageDate[3005][1].Split(new char[]
			{
				'|'
			})[0] + DateFile.instance.SetColoer(10002, DateFile.instance.GetNewMapDate(partId, placeId, 98), false) + DateFile.instance.massageDate[7019][3].Split(new char[]
			{
				'|'
			})[this.GetHomeShopLevel(partId, placeId, buildingIndex)];
			// Field 33 names the skill attribute the icon shows, and field 91 is the progress
			// maximum; both must be positive for the bar to appear.
			int skillTyp = int.Parse(DateFile.instance.basehomePlaceDate[building[0]][33]);
			if (skillTyp > 0)
			{
				this.skillTypBack.SetActive(true);
				this.buildingSkillIcon.name = "ActorAttr," + skillTyp;
				int maxPct = int.Parse(DateFile.instance.basehomePlaceDate[building[0]][91]);
				if (maxPct > 0)
				{
					this.buildingPctBar.fillAmount = (float)building[11] / (float)maxPct;
					int levelPct = 0;
					if (this.actorFaceBack.activeSelf)
					{
						// The worker line uses segment 1 of message 7019 field 2 while levelPct is
						// below 100, and segment 0 from 100 up.
						levelPct = this.GetBuildingLevelPct(partId, placeId, buildingIndex);
						string workerName = DateFile.instance.GetActorName(DateFile.instance.actorsWorkingDate[partId][placeId][buildingIndex], false, false);
						Text text = this.buildingMassageText;
						text.text += string.Format("\n{0}{1}", DateFile.instance.SetColoer(10002, workerName, false), DateFile.instance.massageDate[7019][2].Split(new char[]
						{
							'|'
						})[(levelPct < 100) ? 1 : 0]);
					}
					// Both numbers are scaled by maxPct in integer math. Example: building[11]
					// 250, levelPct 50 and maxPct 1000 show "25% (+5% / ...)".
					this.skillLevelText.text = string.Format("{0}% (+{1}% / {2})", building[11] * 100 / maxPct, levelPct * 100 / maxPct, DateFile.instance.massageDate[7006][1]);
				}
			}
			else
			{
				this.skillTypBack.SetActive(false);
			}
		}
		// The map tile for this slot is redrawn after the panel, so both show the same state.
		this.UpdateHomePlace(partId, placeId, buildingIndex);
	}
}
