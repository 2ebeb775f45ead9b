/*
 * Shows the details panel for the home building currently selected by homeMapPartId,
 * homeMapPlaceId and homeMapbuildingIndex, and drives that building's shop log and reward pickup.
 * Each method looks up the building's int record in DateFile.instance.homeBuildingsDate and uses
 * its slot 0 as the row key into basehomePlaceDate, whose string columns are parsed as needed.
 * GetBuildingMassage fills the panel and stores studySkillTyp and makeTyp, which OpenStudyWindow
 * reads later, so it must run first. UpdateShopMassage rebuilds the message and reward lists from
 * DateFile data, and GetShopBooty grants one reward, logs it, removes it and rebuilds the lists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class HomeSystem : MonoBehaviour
{
	public void GetBuildingMassage()
	{
		// Every Graphic under the actor list window is faded to alpha 0 with zero duration, so it
		// is hidden at once and regardless of time scale.
		Component[] componentsInChildren = actorListWindow.GetComponentsInChildren<Component>();
		foreach (Component component in componentsInChildren)
		{
			if (component is Graphic)
			{
				((Graphic)(object)component).CrossFadeAlpha(0f, 0f, true);
			}
		}
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
		int[] array2 = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID());
		// Column 2 of the building's row picks the name colour below and also decides later
		// whether the upgrade and move rates are shown.
		int totalColor = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][2]);
		// The checks run in order, so slot 2 equal to 2 wins over everything. Otherwise column 2
		// decides: a value of 3 gives 20007, exactly 2 gives 20004 and 0 gives 20002. Only when
		// column 2 is 1 or negative does slot 2 equal to 1 give 20008; anything else leaves the
		// name uncoloured.
		if (array[2] == 2)
		{
			buildingName.text = DateFile.instance.SetColoer(20009, DateFile.instance.basehomePlaceDate[array[0]][0]);
		}
		else if (totalColor >= 2)
		{
			buildingName.text = DateFile.instance.SetColoer((totalColor != 2) ? 20007 : 20004, DateFile.instance.basehomePlaceDate[array[0]][0]);
		}
		else if (totalColor == 0)
		{
			buildingName.text = DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[array[0]][0]);
		}
		else if (array[2] == 1)
		{
			buildingName.text = DateFile.instance.SetColoer(20008, DateFile.instance.basehomePlaceDate[array[0]][0]);
		}
		else
		{
			buildingName.text = DateFile.instance.basehomePlaceDate[array[0]][0];
		}
		buildingMassage.text = $"\n{DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[array[0]][99])}\n\n{DateFile.instance.basehomePlaceDate[array[0]][100]}";
		buildingImage.sprite = GetSprites.instance.buildingSprites[int.Parse(DateFile.instance.basehomePlaceDate[array[0]][98])];
		((Component)((Component)buildingState).transform.parent).gameObject.SetActive(false);
		// Integer percentage of slot 14 against maxBuildingHp; for example, 30 of 120 shows "25%"
		// in 20010, while 0 or less uses 20004.
		buildingHpText.text = DateFile.instance.SetColoer((array[14] <= 0) ? 20004 : 20010, $"{array[14] * 100 / maxBuildingHp}%");
		// Column 73 holds a resource index plus one, so 0 or less means the building needs no
		// resource and the resourceDate lookup uses num4 - 1.
		int num4 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][73]);
		buildingNeedResourceText.text = ((num4 <= 0) ? (DateFile.instance.massageDate[2][3] + DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[7][0].Split('|')[0])) : $"{DateFile.instance.massageDate[2][3]}{DateFile.instance.resourceDate[num4 - 1][1]} {DateFile.instance.SetColoer(20008, GetBuildingNeedResource(num, num2, num3).ToString())} / {DateFile.instance.massageDate[7006][1]}");
		if (num4 > 0)
		{
			int buildingNeedResource = GetBuildingNeedResource(num, num2, num3);
			// The warning line is added only when the main actor's stock of that resource is below
			// what the building needs.
			if (array2[num4 - 1] < buildingNeedResource)
			{
				Text obj = buildingNeedResourceText;
				obj.text = obj.text + "\n" + DateFile.instance.SetColoer(20010, $"( {DateFile.instance.massageDate[2][4]} )");
			}
		}
		((Component)((Component)buildingLevelText).transform.parent).gameObject.SetActive(false);
		if (array[1] > 0)
		{
			((Component)((Component)buildingLevelText).transform.parent).gameObject.SetActive(true);
			buildingLevelText.text = array[1] + " / " + DateFile.instance.basehomePlaceDate[array[0]][1];
		}
		// For rows whose column 2 is 2 or more, both rates scale by how far slot 14 is below
		// maxBuildingHp. With odds of 60 and slot 14 at 30 of 120, hpToRate is 100 - 25 = 75, and
		// the shown rate is 60 * 75 / 100 = 45%. A value of 0 in slot 14 leaves the full rate.
		if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][2]) >= 2)
		{
			((Component)((Component)buildingLevelUPText).transform.parent).gameObject.SetActive(true);
			((Component)((Component)buildingLevelMoveText).transform.parent).gameObject.SetActive(true);
			int buildingUpObbs = GetBuildingUpObbs(num, num2, num3);
			int hpToRate = 100 - array[14] * 100 / maxBuildingHp;
			buildingLevelUPText.text = buildingUpObbs * hpToRate / 100 + "%";
			buildingLevelMoveText.text = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][42]) * hpToRate / 100 + "%";
		}
		else
		{
			((Component)((Component)buildingLevelUPText).transform.parent).gameObject.SetActive(false);
			((Component)((Component)buildingLevelMoveText).transform.parent).gameObject.SetActive(false);
		}
		if (array[3] > 0)
		{
			((Component)((Component)buildingState).transform.parent).gameObject.SetActive(true);
			// Slots 3, 5 and 6 are checked in this order and each overwrites buildingState and
			// needTimeText, so when several are positive, slot 6 wins over slot 5 and slot 5 wins
			// over slot 3.
			buildingState.text = DateFile.instance.massageDate[3007][0].Split('|')[0] + DateFile.instance.massageDate[3007][1].Split('|')[1] + DateFile.instance.massageDate[3007][0].Split('|')[1];
			needTimeText.text = array[3].ToString();
		}
		if (array[5] > 0)
		{
			((Component)((Component)buildingState).transform.parent).gameObject.SetActive(true);
			buildingState.text = DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[3007][0].Split('|')[0] + DateFile.instance.massageDate[3007][1].Split('|')[2] + DateFile.instance.massageDate[3007][0].Split('|')[1]);
			needTimeText.text = array[5].ToString();
		}
		bool flag = array[6] > 0;
		stopRemoveButton.SetActive(flag);
		if (flag)
		{
			((Component)((Component)buildingState).transform.parent).gameObject.SetActive(true);
			// Slot 7 picks which segment, counting from the fourth, of the '|'-separated text is
			// used for the slot 6 state.
			buildingState.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[3007][0].Split('|')[0] + DateFile.instance.massageDate[3007][1].Split('|')[3 + array[7]] + DateFile.instance.massageDate[3007][0].Split('|')[1]);
			needTimeText.text = array[6].ToString();
		}
		UpdateButtonText();
		// ShowWorkingActor must run before the next line, because the panel offset reads
		// workingActor.activeSelf, which that call has just set.
		ShowWorkingActor(true);
		buildingMassageWindow.anchoredPosition = ((!workingActor.activeSelf) ? new Vector3(0f, 0f, 0f) : new Vector3(40f, 0f, 0f));
		// Both values are kept in fields: OpenStudyWindow branches on studySkillTyp, and makeTyp
		// minus one indexes baseSkillDate.
		studySkillTyp = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][65]);
		makeTyp = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][72]);
		if (makeTyp > 0)
		{
			makButtonText.text = DateFile.instance.baseSkillDate[makeTyp - 1][97];
		}
		// The temple, study and make buttons appear only while slots 3 and 6 are both 0 or less.
		// Slot 5 is not checked here.
		templeWindowButton.SetActive(array[3] <= 0 && array[6] <= 0 && int.Parse(DateFile.instance.basehomePlaceDate[array[0]][64]) > 0);
		openStudyWindowButton.SetActive(array[3] <= 0 && array[6] <= 0 && studySkillTyp > 0);
		openMakeWindowButton.SetActive(array[3] <= 0 && array[6] <= 0 && makeTyp > 0);
		showQuquBoxButton.SetActive(int.Parse(DateFile.instance.basehomePlaceDate[array[0]][44]) > 0 && IsTaiWu(num, num2));
		warehouseButton.SetActive(int.Parse(DateFile.instance.basehomePlaceDate[array[0]][63]) != 0);
		// Study and make stay visible for a building away from the main actor's part and place,
		// but they can be clicked only when the building sits at that exact part and place.
		bool interactable = num == DateFile.instance.mianPartId && num2 == DateFile.instance.mianPlaceId;
		((Selectable)openStudyWindowButton.GetComponent<Button>()).interactable = interactable;
		((Selectable)openMakeWindowButton.GetComponent<Button>()).interactable = interactable;
	}

	/// <summary>
	/// Starts from column 41 of the building's row and adds a bonus for each qualifying neighbour.
	/// GetBuildingNeighbor is called with 1, and each index it returns counts only if it exists in
	/// the same place's dictionary. A neighbour qualifies when its row id is positive, its column 6
	/// is positive and its column 5 names this building's row id. It adds column6 * 3 + column6 *
	/// (its slot 1); for example, column 6 of 2 and slot 1 of 4 adds 6 + 8 = 14.
	/// </summary>
	public int GetBuildingUpObbs(int partId, int placeId, int buildingIndex)
	{
		int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		int num = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][41]);
		foreach (int item in GetBuildingNeighbor(partId, placeId, buildingIndex, 1))
		{
			if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(item))
			{
				int[] array2 = DateFile.instance.homeBuildingsDate[partId][placeId][item];
				int num2 = array2[0];
				// Column 6 is parsed before the num2 > 0 test, so basehomePlaceDate must have a
				// row even for a neighbour whose id is 0.
				int num3 = int.Parse(DateFile.instance.basehomePlaceDate[num2][6]);
				if (num2 > 0 && num3 > 0 && int.Parse(DateFile.instance.basehomePlaceDate[num2][5]) == array[0])
				{
					num += num3 * 3 + num3 * array2[1];
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Passing false hides the panel and returns. Passing true shows it only when column 3 of the
	/// building's row is exactly 1 and slots 3 and 6 are both 0 or less, and only then refreshes it
	/// through UpdateWorkingActor.
	/// </summary>
	public void ShowWorkingActor(bool show)
	{
		if (!show)
		{
			workingActor.SetActive(show);
			return;
		}
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
		if (int.Parse(DateFile.instance.basehomePlaceDate[array[0]][3]) == 1 && array[3] <= 0 && array[6] <= 0)
		{
			workingActor.SetActive(true);
			UpdateWorkingActor(num, num2, num3);
		}
		else
		{
			workingActor.SetActive(false);
		}
	}

	public void UpdateButtonText()
	{
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
		// A positive slot 14 overrides everything and shows the 20010 text. Otherwise slot 4
		// decides: 0 or less shows the 20002 text, exactly 1 shows the 7013 text, and greater than
		// 1 shows segment 6 of the 3007 text.
		makeStateText.text = ((array[14] <= 0) ? ((array[4] <= 0) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[3007][1].Split('|')[0] + DateFile.instance.massageDate[3007][0].Split('|')[1]) : ((array[4] > 1) ? DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[3007][1].Split('|')[6] + DateFile.instance.massageDate[3007][0].Split('|')[1]) : DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7013][4].Split('|')[1]))) : DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[3007][2]));
		int num4 = Warehouse.instance.GetWarehouseMaxSize();
		int useItemSize = ActorMenu.instance.GetUseItemSize(-999);
		// Both sizes are stored in hundredths and shown with one decimal; for example, 1500 used
		// of 2000 shows "15.0 / 20.0". Color8 gets the raw values.
		warehouseSizeText.text = $"{ActorMenu.instance.Color8(useItemSize, num4)}{DateFile.instance.massageDate[807][2].Split('|')[1]}{(float)useItemSize / 100f:f1} / {(float)num4 / 100f:f1}</color>";
	}

	public void OpenStudyWindow()
	{
		// A studySkillTyp of 0 opens the temple variant. Any other value opens the skill variant,
		// so GetBuildingMassage must have set the field for this building first.
		switch (studySkillTyp)
		{
		case 0:
			templeBack.SetActive(true);
			gongfaBack.SetActive(false);
			SetStudyWindow();
			break;
		default:
			templeBack.SetActive(false);
			gongfaBack.SetActive(true);
			SetStudySkillWindow();
			break;
		}
		studyWindow.SetActive(true);
		// Runs on independent update, so the slide plays even while the time scale is changed.
		studyWindow.GetComponent<RectTransform>().DOLocalMoveY(-25f, 0.2f).SetUpdate(isIndependentUpdate: true).SetEase(Ease.OutBack);
		// In these guided-step states, the study window moves to one tab, makes only that tab's
		// button clickable and opens a teaching window: state 400 picks tab 2, 401 picks tab 0 and
		// 402 picks tab 1.
		if (DateFile.instance.teachingOpening == 400)
		{
			MoveStudyImage(2);
			((Selectable)studyWindowImage[0].Find("Image").GetComponent<Button>()).interactable = false;
			((Selectable)studyWindowImage[1].Find("Image").GetComponent<Button>()).interactable = false;
			((Selectable)studyWindowImage[2].Find("Image").GetComponent<Button>()).interactable = true;
			Teaching.instance.SetTeachingWindow(3);
		}
		else if (DateFile.instance.teachingOpening == 401)
		{
			MoveStudyImage(0);
			((Selectable)studyWindowImage[0].Find("Image").GetComponent<Button>()).interactable = true;
			((Selectable)studyWindowImage[1].Find("Image").GetComponent<Button>()).interactable = false;
			((Selectable)studyWindowImage[2].Find("Image").GetComponent<Button>()).interactable = false;
			Teaching.instance.SetTeachingWindow(7);
		}
		else if (DateFile.instance.teachingOpening == 402)
		{
			MoveStudyImage(1);
			((Selectable)studyWindowImage[0].Find("Image").GetComponent<Button>()).interactable = false;
			((Selectable)studyWindowImage[1].Find("Image").GetComponent<Button>()).interactable = true;
			((Selectable)studyWindowImage[2].Find("Image").GetComponent<Button>()).interactable = false;
			Teaching.instance.SetTeachingWindow(9);
		}
	}

	public void CloseStudyWindow()
	{
		// Deactivation waits for OnComplete, so the window stays active until the 0.2 second tween
		// ends.
		studyWindow.GetComponent<RectTransform>().DOLocalMoveY(-25f, 0.2f).SetUpdate(isIndependentUpdate: true)
			.SetEase(Ease.OutBack)
			.OnComplete(delegate
			{
				studyWindow.SetActive(false);
			});
	}

	public void UpdateShopMassage()
	{
		// Old rows are cleared first, so repeated calls do not stack duplicate entries.
		RemoveShopBooty();
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		if (DateFile.instance.homeShopMassagesDate.ContainsKey(num) && DateFile.instance.homeShopMassagesDate[num].ContainsKey(num2) && DateFile.instance.homeShopMassagesDate[num][num2].ContainsKey(num3))
		{
			// Each stored message is read as age, time and text in indices 0 to 2.
			List<string[]> list = new List<string[]>(DateFile.instance.homeShopMassagesDate[num][num2][num3]);
			for (int i = 0; i < list.Count; i++)
			{
				GameObject obj = UnityEngine.Object.Instantiate(shopMassageImage, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(shopMassageHolder, worldPositionStays: false);
				((Component)obj.transform.Find("AgeText")).GetComponent<Text>().text = list[i][0];
				((Component)obj.transform.Find("TimeText")).GetComponent<Text>().text = list[i][1];
				((Component)obj.transform.Find("HomeShopMassageText")).GetComponent<Text>().text = list[i][2];
				((Component)obj.transform.Find("NewMassageIcon")).gameObject.SetActive(i >= list.Count - shopMassageSize);
			}
		}
		if (DateFile.instance.homeShopBootysDate.ContainsKey(num) && DateFile.instance.homeShopBootysDate[num].ContainsKey(num2) && DateFile.instance.homeShopBootysDate[num][num2].ContainsKey(num3))
		{
			// Each reward entry holds a kind, an id and a count. Kind 0 is a resource, kind 1 an
			// item and kind 2 an actor; any other kind gets the default background and no icon
			// setup.
			List<int[]> list2 = new List<int[]>(DateFile.instance.homeShopBootysDate[num][num2][num3]);
			for (int j = 0; j < list2.Count; j++)
			{
				int num4 = list2[j][0];
				int num5 = list2[j][1];
				int num6 = list2[j][2];
				GameObject obj2 = UnityEngine.Object.Instantiate(shopBootyIcon, Vector3.zero, Quaternion.identity);
				// The name carries j, the entry's position in the same list that GetShopBooty
				// indexes with bootyIndex.
				obj2.name = "ShopBooty," + j;
				obj2.transform.SetParent(shopBootyHolder, worldPositionStays: false);
				Image component = ((Component)obj2.transform.Find("ItemBack")).GetComponent<Image>();
				// The background is first set from item 0's data, and only the item branch
				// replaces it with the real item's background and level colour.
				component.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(0, 4, getValue: true))];
				((Graphic)component).color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(0, 8, getValue: true)));
				GameObject gameObject = ((Component)obj2.transform.Find("ItemIcon")).gameObject;
				switch (num4)
				{
				case 0:
					gameObject.tag = "ResourceIcon";
					gameObject.name = "ResourceIcon," + num5;
					gameObject.GetComponent<Image>().sprite = GetSprites.instance.attSprites[int.Parse(DateFile.instance.resourceDate[num5][98])];
					((Component)obj2.transform.Find("ItemNumberText")).GetComponent<Text>().text = DateFile.instance.SetColoer((num5 != 6) ? ((num5 != 5) ? 20003 : 20008) : 20007, "×" + num6);
					break;
				case 1:
				{
					gameObject.tag = "ActorItem";
					gameObject.name = "ItemIcon," + num5;
					gameObject.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(num5, 98, getValue: true))];
					component.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(num5, 4, getValue: true))];
					((Graphic)component).color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(num5, 8, getValue: true)));
					// Items with a positive column 6 show the stack count. Others show columns 901
					// and 902 as "current/max" instead, so the count is not displayed for them.
					if (int.Parse(DateFile.instance.GetItemDate(num5, 6, getValue: true)) > 0)
					{
						((Component)obj2.transform.Find("ItemNumberText")).GetComponent<Text>().text = "×" + num6;
						break;
					}
					int num7 = int.Parse(DateFile.instance.GetItemDate(num5, 901, getValue: true));
					int num8 = int.Parse(DateFile.instance.GetItemDate(num5, 902, getValue: true));
					((Component)obj2.transform.Find("ItemNumberText")).GetComponent<Text>().text = $"{ActorMenu.instance.Color3(num7, num8)}{num7}</color>/{num8}";
					break;
				}
				case 2:
					gameObject.tag = "ShopBootyActor";
					gameObject.name = $"ActorIcon,{num5},{num6}";
					gameObject.GetComponent<Image>().sprite = GetSprites.instance.attSprites[0];
					((Component)obj2.transform.Find("ItemNumberText")).GetComponent<Text>().text = DateFile.instance.SetColoer(20005, num6.ToString());
					break;
				}
			}
		}
		scrollbarChange = 2;
	}

	/// <summary>
	/// Resets slot 12 of the building to 0 and deletes the building's saved-message entry. It then
	/// removes the place map and the part map if they become empty, so no empty nested dictionaries
	/// are left behind.
	/// </summary>
	public void RestMassageSize()
	{
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		DateFile.instance.SetHomeBuildingValue(num, num2, num3, 12, 0);
		if (DateFile.instance.homeShopSaveMassagesDate.ContainsKey(num) && DateFile.instance.homeShopSaveMassagesDate[num].ContainsKey(num2) && DateFile.instance.homeShopSaveMassagesDate[num][num2].ContainsKey(num3))
		{
			DateFile.instance.homeShopSaveMassagesDate[num][num2].Remove(num3);
			if (DateFile.instance.homeShopSaveMassagesDate[num][num2].Count <= 0)
			{
				DateFile.instance.homeShopSaveMassagesDate[num].Remove(num2);
				if (DateFile.instance.homeShopSaveMassagesDate[num].Count <= 0)
				{
					DateFile.instance.homeShopSaveMassagesDate.Remove(num);
				}
			}
		}
	}

	private void RemoveShopBooty()
	{
		// Object.Destroy is deferred until the end of the frame, so childCount does not shrink
		// during these loops and every GetChild index stays valid.
		for (int i = 0; i < shopMassageHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(((Component)shopMassageHolder.GetChild(i)).gameObject);
		}
		for (int j = 0; j < shopBootyHolder.childCount; j++)
		{
			UnityEngine.Object.Destroy(((Component)shopBootyHolder.GetChild(j)).gameObject);
		}
	}

	public void GetShopBooty(int bootyIndex)
	{
		int num = homeMapPartId;
		int num2 = homeMapPlaceId;
		int num3 = homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
		// The copy is used only to read the entry. The removal further down works on the live list
		// in DateFile.
		List<int[]> list = new List<int[]>(DateFile.instance.homeShopBootysDate[num][num2][num3]);
		int num4 = list[bootyIndex][0];
		int num5 = list[bootyIndex][1];
		int num6 = list[bootyIndex][2];
		string item = "";
		switch (num4)
		{
		// A resource is added to the main actor. Resource id 6 picks the second text segment,
		// while every other id picks the first.
		case 0:
			item = $"{DateFile.instance.massageDate[7018][1].Split('|')[0]}{DateFile.instance.basehomePlaceDate[array[0]][0]}{DateFile.instance.massageDate[7018][2].Split('|')[(num5 == 6) ? 1 : 0]}{DateFile.instance.resourceDate[num5][1]}×{num6}</color>";
			UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), num5, num6, false);
			break;
		case 1:
		{
			int value = int.Parse(DateFile.instance.GetItemDate(num5, 8, getValue: true));
			item = $"{DateFile.instance.massageDate[7018][1].Split('|')[0]}{DateFile.instance.basehomePlaceDate[array[0]][0]}{DateFile.instance.massageDate[7018][2].Split('|')[0]}{DateFile.instance.SetColoer(20001 + value, $"{DateFile.instance.GetItemDate(num5, 0, getValue: false)}×{num6}")}</color>";
			// An item goes to the main actor only when the building is at the main part and place;
			// otherwise it goes to holder -999.
			DateFile.instance.GetItem((num != DateFile.instance.mianPartId || num2 != DateFile.instance.mianPlaceId) ? (-999) : DateFile.instance.MianActorID(), num5, num6);
			break;
		}
		case 2:
			// An actor is taken in through GetActor and leaves their family with 16. They are then
			// moved to the place given by columns 3 and 4 of gang 16, and the manpower display is
			// refreshed.
			item = $"{DateFile.instance.massageDate[7018][1].Split('|')[1]}{DateFile.instance.basehomePlaceDate[array[0]][0]}{DateFile.instance.massageDate[7018][2].Split('|')[2]}{DateFile.instance.GetActorName(num5, nick: false, surname: false)}</color>";
			DateFile.instance.GetActor(new List<int> { num5 });
			DateFile.instance.FamilyActorLeave(num5, 16);
			DateFile.instance.MoveToPlace(int.Parse(DateFile.instance.GetGangDate(16, 3)), int.Parse(DateFile.instance.GetGangDate(16, 4)), num5);
			UIDate.instance.UpdateManpower();
			break;
		}
		// Each log entry is year, solar-term name and text, matching the age, time and text fields
		// that UpdateShopMassage reads. An unknown kind still logs an empty text and is removed
		// without any reward.
		string[] massage = new string[3]
		{
			DateFile.instance.year.ToString(),
			DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun(0)][99],
			item
		};
		AddHomeShopMassage(num, num2, num3, massage);
		int[] item2 = DateFile.instance.homeShopBootysDate[num][num2][num3][bootyIndex];
		// Remove on an int[] compares references, so it deletes exactly this entry even if another
		// entry holds the same values.
		DateFile.instance.homeShopBootysDate[num][num2][num3].Remove(item2);
		WindowManage.instance.WindowSwitch(show: false);
		// The rebuild renumbers the remaining rewards, so the bootyIndex values in the old icon
		// names become stale.
		UpdateShopMassage();
	}
}
