/*
 * Builds the item and equipment panels of the actor menu from DateFile data, and previews how
 * swapping one item for another changes the actor's stats. GetActorItems filters an actor's item
 * ids by type. UpdateItems and UpdateEquips sort that result with GetItemSort and write it into
 * holder transforms, reusing existing children, creating new ones only when short, and hiding the
 * surplus. ShowAttChange fills the change texts for acotrId, ShowAttChangeEnd hides them again,
 * and Start calls ShowAttChangeEnd after filling the static labels. Update pauses or resumes
 * tweens according to visibility, and LateUpdate hides objects whose end flags are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class ActorMenu : MonoBehaviour
{
	/// <summary>
	/// Returns item id mapped to count. Ids or counts of zero or below are skipped. When typ is 0,
	/// every item is kept; otherwise item field 4 must equal typ. The one extra case is typ 4,
	/// which also keeps items whose field 4 is 5 and whose field 1 is above 0. Example: with typ 4,
	/// an item with field 4 = 5 and field 1 = 2 is kept, but with field 1 = 0 it is dropped.
	/// </summary>
	public Dictionary<int, int> GetActorItems(int key, int typ = 0, bool getEquip = false)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		List<int> list = new List<int>(DateFile.instance.actorItemsDate[key].Keys);

		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			int itemNumber = DateFile.instance.GetItemNumber(key, num);

			if (num > 0 && (itemNumber > 0))
			{
				int num2 = int.Parse(DateFile.instance.GetItemDate(num, 4));
				if (typ == 0 || num2 == typ || (typ == 4 && num2 == 5 && int.Parse(DateFile.instance.GetItemDate(num, 1)) > 0))
				{
					dictionary.Add(num, itemNumber);
				}
			}
		}
		// Adds the items in actor fields 301 to 312 with count 1; Dictionary.Add throws
		// ArgumentException if one of these ids is already in the result.
		if (getEquip)
		{
			for (int i = 0; i < 12; i++)
			{
				int num = int.Parse(DateFile.instance.GetActorDate(key, 301 + i, true));
				if (num > 0)
				{
					int num2 = int.Parse(DateFile.instance.GetItemDate(num, 4));
					if (typ == 0 || num2 == typ || (typ == 4 && num2 == 5 && int.Parse(DateFile.instance.GetItemDate(num, 1)) > 0))
					{
						dictionary.Add(num, 1);
					}
				}
			}
		}

		return dictionary;
	}

	/// <summary>
	/// Favor is computed once and passed to every icon. Items are fetched with typ 0 and filtered
	/// here on field 4 only, so GetActorItems' extra rule for typ 4 does not apply in this panel.
	/// </summary>
	public void UpdateItems(int key, int typ)
	{
		itemTyp = typ;
		itemActorFace.SetActorFace(key);
		itemActorAge.text = DateFile.instance.ShowActorAge(key);
		int actorFavor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), key, false, true);
		Transform holder = itemsHolder[typ];
		List<int> lsit = DateFile.instance.GetItemSort(new List<int>(GetActorItems(key, 0).Keys));

		int count = 0;
		int childCount = holder.childCount;

		for (int i = 0; i < lsit.Count; i++)
		{
			int key2 = lsit[i];
			// The item held in useFoodId is left out and does not advance count.
			if (key2 == StorySystem.instance.useFoodId)
			{
				continue;
			}

			if (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(key2, 4)))
			{
				count++;
				GameObject itemsObject = null;
				// Pool reuse: count is 1-based, so child count-1 is reused while children remain,
				// after which new icons are instantiated. Example: 3 children and 5 matches reuse
				// children 0 to 2 and create two more; the hide loop below then does nothing.
				if (childCount >= count)
				{
					itemsObject = holder.GetChild(count - 1).gameObject;
					itemsObject.SetActive(true);
				}
				else
				{
					itemsObject = Instantiate(itemIconNoToggle, Vector3.zero, Quaternion.identity);
					itemsObject.transform.SetParent(holder, worldPositionStays: false);
				}

				// The id after the comma is parsed back out of this name by the SetItemAdd loop.
				itemsObject.name = "Item," + key2;
				itemsObject.GetComponent<SetItem>().SetActorMenuItemIcon(key, key2, actorFavor, injuryTyp);
			}
		}
		// This runs after every active icon is named, so SetItemAdd sees the final set of shown
		// items. Children past count, which are hidden just below, are skipped here.
		for (int i = 0; i < count; i++)
		{
			GameObject itemsObject = holder.GetChild(i).gameObject;
			if (itemsObject != null && itemsObject.activeSelf)
			{
				itemsObject.GetComponent<SetItem>().SetItemAdd(key, int.Parse(itemsObject.name.Split(new char[] { ',' })[1]), holder);
			}
		}
		// Extra children are hidden, not destroyed, so later calls can reuse them. Example: 5
		// children and 2 matches hide children 2 to 4.
		if (childCount > count)
		{
			for (int i = count; i < childCount; i++)
			{
				holder.GetChild(i).gameObject.SetActive(false);
			}
		}

		if (isEnemy)
		{
			actorItemSize.text = DateFile.instance.SetColoer(20003, "- / -");
		}
		else
		{
			// Sizes are stored in hundredths: 1234 shows as "12.3". Color8 gives the opening
			// colour tag, {3} is a prefix taken from message data, and </color> closes the tag.
			int maxItemSize = GetMaxItemSize(key);
			int equipItemSize = GetUseItemSize(key);
			actorItemSize.text = string.Format("{0}{3}{1} / {2}</color>", Color8(equipItemSize, maxItemSize), (equipItemSize / 100f).ToString("f1"), (maxItemSize / 100f).ToString("f1"), DateFile.instance.massageDate[807][2].Split(new char[] { '|' })[0]);
		}
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so childCount stays the same during
	/// the loop and every child is visited.
	/// </summary>
	private void RemoveAllItems()
	{
		for (int i = 0; i < itemsHolder.Length; i++)
		{
			for (int j = 0; j < itemsHolder[i].childCount; j++)
			{
				Destroy(itemsHolder[i].GetChild(j).gameObject);
			}
		}
	}

	/// <summary>
	/// Enables the use button on each window whose flag shows it open. The battle window is the
	/// exception: its button is enabled only if item field 402 is at most firstLevel.
	/// </summary>
	public void UpdateItemInformation(int id)
	{
		choseItemId = id;
		if (MassageWindow.instance.itemWindowIsShow)
		{
			MassageWindow.instance.useItemButton.interactable = true;
		}
		if (HomeSystem.instance.buildingWindowOpend)
		{
			HomeSystem.instance.UpdateNewBuildingWindow(id);
		}
		if (StorySystem.instance.itemWindowIsShow)
		{
			StorySystem.instance.useItemButton.interactable = true;
		}
		if (StartBattle.instance.itemWindowIsShow)
		{
			StartBattle.instance.useItemButton.interactable = int.Parse(DateFile.instance.GetItemDate(id, 402)) <= StartBattle.instance.firstLevel;
		}
		if (QuquBattleSystem.instance.itemWindowIsShow)
		{
			QuquBattleSystem.instance.useItemButton.interactable = true;
		}
		if (QuquBox.instance.itemWindowIsShow)
		{
			QuquBox.instance.useItemButton.interactable = true;
		}
	}

	/// <summary>
	/// Reads eight values from actor fields 401 to 408; any value that is not numeric makes
	/// int.Parse throw.
	/// </summary>
	public int[] ActorResource(int key)
	{
		int[] array = new int[8];

		for (int i = 0; i < array.Length; i++)
		{
			array[i] = int.Parse(DateFile.instance.GetActorDate(key, 401 + i, false));
		}
		return array;
	}

	/// <summary>
	/// Indexes the eight values by label, so actorResource must have no more than eight entries.
	/// </summary>
	public void UpdateActorResource(int key)
	{
		int[] array = ActorResource(key);

		for (int i = 0; i < actorResource.Length; i++)
		{
			actorResource[i].text = array[i].ToString();
		}
	}

	/// <summary>
	/// Asks GetActorItems for typ 4, so items with field 4 = 5 and field 1 above 0 are included. A
	/// nonzero typ then keeps only items whose field 1 equals typ. Holders are pooled the same way
	/// as in UpdateItems.
	/// </summary>
	public void UpdateEquips(int key, int typ)
	{
		equipTyp = typ;
		int count = 0;
		int childCount = equipHolders[typ].childCount;
		List<int> list = DateFile.instance.GetItemSort(new List<int>(GetActorItems(key, 4).Keys));

		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			if (typ != 0 && typ != int.Parse(DateFile.instance.GetItemDate(num, 1)))
			{
				continue;
			}

			count++;
			GameObject obj = null;
			if (childCount >= count)
			{
				obj = equipHolders[typ].GetChild(count - 1).gameObject;
				obj.SetActive(true);
			}
			else
			{
				obj = Instantiate(equip, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(equipHolders[typ], worldPositionStays: false);
			}
			obj.name = "Equip," + num;
			obj.GetComponent<SetItem>().SetActorEquipIcon(num);
		}
		if (childCount > count)
		{
			for (int i = count; i < childCount; i++)
			{
				equipHolders[typ].GetChild(i).gameObject.SetActive(value: false);
			}
		}
		// During teaching step 101, points the tutorial at the first equip icon, but only if that
		// icon is active.
		if (DateFile.instance.teachingOpening == 101 && equipHolders[typ].childCount > 0)
		{
			Transform child = equipHolders[typ].GetChild(0);
			if (child.gameObject.activeSelf)
			{
				Teaching.instance.teaching1Holder[3] = child;
				Teaching.instance.SetTeachingWindow(3);
			}
		}
		// Slot i shows actor field 301+i. A value of 0 clears the texts and GetEquipIcon returns
		// sprite 0. Otherwise the slot shows item fields 901/902 as current/max, the name, and a
		// colour from field 8.
		for (int i = 0; i < equipIcons.Length; i++)
		{
			equipIcons[i].sprite = GetEquipIcon(key, 301 + i);
			int num2 = int.Parse(DateFile.instance.GetActorDate(key, 301 + i, false));
			if (num2 == 0)
			{
				equipHpText[i].text = "";
				equipNameText[i].text = "";
			}
			else
			{
				int num3 = int.Parse(DateFile.instance.GetItemDate(num2, 901));
				int value = int.Parse(DateFile.instance.GetItemDate(num2, 902));
				equipHpText[i].text = $"{Color3(num3, value)}{num3}</color>/{value}";
				equipNameText[i].text = DateFile.instance.GetItemDate(num2, 0, false);
				equipNameText[i].color = LevelColor(int.Parse(DateFile.instance.GetItemDate(num2, 8)));
			}
		}
		if (isEnemy)
		{
			equipWeightText.text = DateFile.instance.SetColoer(20003, "- / -");
		}
		else
		{
			int equipWeight = DateFile.instance.GetEquipWeight(key);
			int actorMaxWeight = DateFile.instance.GetActorMaxWeight(key);
			// Weight is stored in hundredths, as in UpdateItems: 2550 shows as "25.5".
			equipWeightText.text = $"{Color8(equipWeight, actorMaxWeight)}{DateFile.instance.massageDate[1001][3]}{(equipWeight / 100f):f1} / {(actorMaxWeight / 100f):f1}</color>";
		}
		UpdateBaseAttr(key);
	}

	private void RemoveAllEquips()
	{
		for (int i = 0; i < equipHolders.Length; i++)
		{
			for (int j = 0; j < equipHolders[i].childCount; j++)
			{
				Destroy(equipHolders[i].GetChild(j).gameObject);
			}
		}
	}

	/// <summary>
	/// Item field 98 is used directly as the index into itemSprites.
	/// </summary>
	private Sprite GetEquipIcon(int key, int id)
	{
		int num = int.Parse(DateFile.instance.GetActorDate(key, id, false));
		if (num == 0)
		{
			return GetSprites.instance.itemSprites[0];
		}
		return GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(num, 98))];
	}

	/// <summary>
	/// For each of six base attributes, compares BaseAttr with no extra against BaseAttr with the
	/// new item's field 50061+i minus the old item's. Example: old 3 and new 5 pass 2; if the
	/// result rises from 40 to 42, the text is "+2" in colour 20004. Fields 51361+i add a percent
	/// difference.
	/// </summary>
	public void ShowAttChange(int oldEquipId, int newEquipId)
	{
		for (int i = 0; i < 6; i++)
		{
			int num = DateFile.instance.BaseAttr(acotrId, i, 0);
			int num2 = DateFile.instance.BaseAttr(acotrId, i, int.Parse(DateFile.instance.GetItemDate(newEquipId, 50061 + i, true)) - int.Parse(DateFile.instance.GetItemDate(oldEquipId, 50061 + i, true)));
			int num3 = int.Parse(DateFile.instance.GetItemDate(oldEquipId, 51361 + i, true));
			int num4 = int.Parse(DateFile.instance.GetItemDate(newEquipId, 51361 + i, true)) - num3;

			baseAttChangeText[i].text = "";
			// The flat change comes first and the percent change second, joined by " / " only when
			// both are present.
			if (num2 != num)
			{
				baseAttChangeText[i].text += (num2 <= num) ? DateFile.instance.SetColoer(20010, "-" + (num - num2)) : DateFile.instance.SetColoer(20004, "+" + (num2 - num));
			}
			if (num4 != 0)
			{
				if (baseAttChangeText[i].text != "")
				{
					baseAttChangeText[i].text += " / ";
				}
				Text text = baseAttChangeText[i];
				text.text += ((num4 <= 0) ? DateFile.instance.SetColoer(20010, $"-{Mathf.Abs(num4)}%") : DateFile.instance.SetColoer(20004, $"+{num4}%"));
			}
			// A row is shown only if at least one of its two differences is nonzero.
			baseAttChangeText[i].transform.parent.gameObject.SetActive(num2 != num || num4 != 0);
		}

		// Defence rows follow the same pattern through GetDeferDefuse. Both calls use the same
		// inBattle flag, so the difference reflects only the item fields 50081+i.
		bool inBattle = DateFile.instance.ActorIsInBattle(acotrId) != 0;
		for (int i = 0; i < 6; i++)
		{
			int num5 = BattleVaule.instance.GetDeferDefuse(true, acotrId, inBattle, i, 0);
			int num6 = BattleVaule.instance.GetDeferDefuse(true, acotrId, inBattle, i, int.Parse(DateFile.instance.GetItemDate(newEquipId, 50081 + i, true)) - int.Parse(DateFile.instance.GetItemDate(oldEquipId, 50081 + i, true)));
			int num7 = int.Parse(DateFile.instance.GetItemDate(oldEquipId, 51367 + i, true));
			int num8 = int.Parse(DateFile.instance.GetItemDate(newEquipId, 51367 + i, true)) - num7;

			defAttChangeText[i].text = "";
			if (num6 != num5)
			{
				defAttChangeText[i].text += ((num6 <= num5) ? DateFile.instance.SetColoer(20010, "-" + (num5 - num6)) : DateFile.instance.SetColoer(20004, "+" + (num6 - num5)));
			}
			if (num8 != 0)
			{
				if (defAttChangeText[i].text != "")
				{
					defAttChangeText[i].text += " / ";
				}
				Text text2 = defAttChangeText[i];
				text2.text += ((num8 <= 0) ? DateFile.instance.SetColoer(20010, $"-{Mathf.Abs(num8)}%") : DateFile.instance.SetColoer(20004, $"+{num8}%"));
			}
			defAttChangeText[i].transform.parent.gameObject.SetActive(num6 != num5 || num8 != 0);
		}

		// These two rows show the raw difference of fields 50032 and 50033, with no attribute
		// formula applied.
		for (int i = 0; i < 2; i++)
		{
			int num8 = int.Parse(DateFile.instance.GetItemDate(oldEquipId, 50032 + i, true));
			int num9 = int.Parse(DateFile.instance.GetItemDate(newEquipId, 50032 + i, true)) - num8;
			maxHspChangeText[i].text = "";
			if (num9 != 0)
			{
				maxHspChangeText[i].text += ((num9 <= 0) ? DateFile.instance.SetColoer(20010, $"-{Mathf.Abs(num9)}") : DateFile.instance.SetColoer(20004, $"+{num9}"));
			}
			maxHspChangeText[i].transform.parent.gameObject.SetActive(num9 != 0);
		}

		// Keys are the otherAttrIds entries, so a duplicate entry would make Add throw. id[0]
		// colours an increase and id[1] a decrease. 1103 and 1104 swap the usual pair, and 1105
		// uses 20008 for both.
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		for (int i = 0; i < otherAttrIds.Length; i++)
		{
			int num9 = int.Parse(DateFile.instance.GetItemDate(oldEquipId, 50000 + otherAttrIds[i], true));
			int num10 = int.Parse(DateFile.instance.GetItemDate(newEquipId, 50000 + otherAttrIds[i], true)) - num9;

			if (num10 == 0)
			{
				continue;
			}

			int[] id = new int[2];
			if (otherAttrIds[i] == 1103 || otherAttrIds[i] == 1104)
			{
				id[0] = 20010;
				id[1] = 20004;
			}
			else if (otherAttrIds[i] == 1105)
			{
				id[0] = 20008;
				id[1] = 20008;
			}
			else
			{
				id[0] = 20004;
				id[1] = 20010;
			}
			// Formatting by id: 71 to 73 show whole numbers; 1101, 1102 and 1109 divide by 100
			// with two decimals (250 becomes "+2.50"); 1111 divides by 10 (25 becomes "+2.50");
			// every other id shows a percent. Each text starts with two spaces.
			dictionary.Add(otherAttrIds[i], (otherAttrIds[i] == 71 || otherAttrIds[i] == 72 || otherAttrIds[i] == 73) ? DateFile.instance.SetColoer(num10 <= 0 ? id[1] : id[0], (num10 <= 0) ? ("  -" + Mathf.Abs(num10)) : ("  +" + num10)) : ((otherAttrIds[i] == 1101 || otherAttrIds[i] == 1102 || otherAttrIds[i] == 1109) ? DateFile.instance.SetColoer(num10 <= 0 ? id[1] : id[0], (num10 <= 0) ? ("  -" + Mathf.Abs(num10 / 100f).ToString("f2")) : ("  +" + (num10 / 100f).ToString("f2"))) : ((otherAttrIds[i] != 1111) ? DateFile.instance.SetColoer(num10 <= 0 ? id[1] : id[0], (num10 <= 0) ? ($"  -{Mathf.Abs(num10)}%") : ($"  +{num10}%")) : DateFile.instance.SetColoer(num10 <= 0 ? id[1] : id[0], (num10 <= 0) ? ("  -" + Mathf.Abs(num10 / 10f).ToString("f2")) : ("  +" + (num10 / 10f).ToString("f2"))))));
		}
		// UpdateOtherAttText is called only when some difference exists; ShowAttChangeEnd passes
		// null to clear it.
		if (dictionary.Count > 0)
		{
			UpdateOtherAttText(acotrId, dictionary);
		}
	}

	/// <summary>
	/// Hides the parent row of every change text and clears the other-attribute text, undoing
	/// ShowAttChange.
	/// </summary>
	public void ShowAttChangeEnd()
	{
		for (int i = 0; i < baseAttChangeText.Length; i++)
		{
			baseAttChangeText[i].transform.parent.gameObject.SetActive(value: false);
		}
		for (int i = 0; i < defAttChangeText.Length; i++)
		{
			defAttChangeText[i].transform.parent.gameObject.SetActive(value: false);
		}
		for (int i = 0; i < maxHspChangeText.Length; i++)
		{
			maxHspChangeText[i].transform.parent.gameObject.SetActive(value: false);
		}
		UpdateOtherAttText(acotrId, null);
	}

	/// <summary>
	/// Sets instance in Awake, so it exists before any Start reads it.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Hides the menu, selects the main actor, places the panels, and fills labels from data tables
	/// split on '|'. Each label array must not be longer than its split list.
	/// </summary>
	private void Start()
	{
		actorMenu.SetActive(value: false);
		acotrId = DateFile.instance.MianActorID();
		actorMenuToggleNameText.text = DateFile.instance.massageDate[1003][0].Split(new char[] { '|' })[1];
		actorMenu.transform.localPosition = new Vector3(0f, 0f, 0f);
		actorTeam.transform.localPosition = new Vector3(20f, -20f, 0f);
		actorEquips.transform.localPosition = new Vector3(270f, -20f, 0f);
		actorItems.transform.localPosition = new Vector3(270f, -20f, 0f);
		actorSkills.transform.localPosition = new Vector3(270f, -20f, 0f);
		actorPeople.transform.localPosition = new Vector3(270f, -20f, 0f);
		actorGongFa.transform.localPosition = new Vector3(270f, -20f, 0f);
		actorMassage.transform.localPosition = new Vector3(270f, -20f, 0f);
		skillViewBack.transform.localPosition = new Vector3(50f, -50f, 0f);
		gongFaEquipViewBack.transform.localPosition = new Vector3(50f, -50f, 0f);
		for (int i = 0; i < titleNameText.Length; i++)
		{
			titleNameText[i].text = DateFile.instance.massageDate[1003][1].Split(new char[] { '|' })[i];
		}
		for (int i = 0; i < baseAttrNames.Length; i++)
		{
			baseAttrNames[i].text = DateFile.instance.actorAttrDate[i][0];
		}
		for (int i = 0; i < samsaraActorAttName.Length; i++)
		{
			samsaraActorAttName[i].text = DateFile.instance.actorAttrDate[i][0];
		}
		for (int i = 0; i < resourceName.Length; i++)
		{
			resourceName[i].text = DateFile.instance.resourceDate[i][1];
		}
		for (int i = 0; i < 5; i++)
		{
			teamAttackText[i].text = DateFile.instance.actorAttrDate[23][0];
			teamDefText[i].text = DateFile.instance.actorAttrDate[24][0];
			teamPlanText[i].text = DateFile.instance.actorAttrDate[25][0];
		}
		for (int i = 0; i < teamListToggle1Name.Length; i++)
		{
			teamListToggle1Name[i].text = DateFile.instance.massageDate[1002][0].Split(new char[] { '|' })[i];
		}
		for (int i = 0; i < teamListToggle2Name.Length; i++)
		{
			teamListToggle2Name[i].text = DateFile.instance.massageDate[1002][1].Split(new char[] { '|' })[i];
		}
		for (int i = 0; i < teamListToggle3Name.Length; i++)
		{
			teamListToggle3Name[i].text = DateFile.instance.massageDate[1002][2].Split(new char[] { '|' })[i];
		}
		for (int i = 0; i < skillNameTexts.Length; i++)
		{
			// The id after the comma in each object name picks a baseSkillDate row. Its fields 1
			// to 9 give skill ids, whose names go into the children "SkillName,j"/"Text,j".
			int num = int.Parse(skillNameTexts[i].name.Split(new char[] { ',' })[1]);
			for (int j = 0; j < 9; j++)
			{
				skillNameTexts[i].Find("SkillName," + j).Find("Text," + j).GetComponent<Text>()
					.text = DateFile.instance.skillDate[int.Parse(DateFile.instance.baseSkillDate[num][1 + j])][0];
			}
		}
		for (int i = 0; i < baseSkill.Length; i++)
		{
			Transform transform = baseSkill[i];
			transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.baseSkillDate[int.Parse(transform.gameObject.name.Split(new char[] { ',' })[1])][0];
		}
		for (int i = 0; i < baseMianActorSkill.Length; i++)
		{
			Transform transform2 = baseMianActorSkill[i];
			transform2.Find("NameText").GetComponent<Text>().text = DateFile.instance.baseSkillDate[int.Parse(transform2.gameObject.name.Split(new char[] { ',' })[1])][0];
		}
		// injuryTyp is set before the first UpdateItems, which passes it to each icon. The tweens
		// are set up before ShowAttChangeEnd hides the preview rows.
		injuryTyp = 7;
		SetTweener();
		ShowAttChangeEnd();
	}

	/// <summary>
	/// Runs every frame: tweens play forward while their object is active in the hierarchy and
	/// pause while it is hidden.
	/// </summary>
	private void Update()
	{
		if (heartImage.gameObject.activeInHierarchy)
		{
			heartImage.DOPlayForward();
			heartAnimations.DOPlayForward();
		}
		else
		{
			heartImage.DOPause();
			heartAnimations.DOPause();
		}
		if (maxQiBack.activeInHierarchy)
		{
			maxQiAnimations.DOPlayForward();
		}
		else
		{
			maxQiAnimations.DOPause();
		}
	}

	/// <summary>
	/// Each flag is cleared before its object is hidden, so one setting of a flag hides the object
	/// once.
	/// </summary>
	private void LateUpdate()
	{
		if (itemDes1End)
		{
			itemDes1End = false;
			useItemDes[1].gameObject.SetActive(value: false);
		}
		if (itemDes2End)
		{
			itemDes2End = false;
			useItemDes[2].gameObject.SetActive(value: false);
		}
		if (itemDes3End)
		{
			itemDes3End = false;
			useItemDes[3].gameObject.SetActive(value: false);
		}
		if (equipOffEnd)
		{
			equipOffEnd = false;
			equipOff.SetActive(value: false);
		}
		if (teamDropEnd)
		{
			teamDropEnd = false;
			teamDropEndGameObject.SetActive(value: false);
		}
		if (teamOffEnd)
		{
			teamOffEnd = false;
			teamOffGameObject.SetActive(value: false);
		}
	}
}
