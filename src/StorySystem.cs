/*
 * Runs the story expedition in three stages: a pre-entry menu that checks costs and gates entry, a
 * randomly generated map that the team crosses node by node, and the events rolled at each node.
 * ShowToStoryMenu fills the menu and UpdateNeed enables the open button. OpenStory pays the costs
 * recorded by the latest NeedResource call, and after a short delay MakeNewStory builds the map
 * into _placeDate, _storyDate and _eventDate and into named UI objects; later code parses those
 * names back into column, row and terrain. Each move spins two disks in StartSotryMove, then
 * DiskRotationDone picks a neighbouring node from the shared grid tables, SetMove places the
 * token, and EventSetup either ends the story or hands the node to DoStoryEvent. Buffs and debuffs
 * live in DateFile dictionaries that ResetStoryBuff clears on entry and exit, and plan points
 * (planCost, planIndex) bias one move at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StorySystem : MonoBehaviour {
	public static StorySystem instance;
	public GameObject storySystem;
	public Transform storyMapHolder;
	public GameObject stroyMapBack;
	public GameObject stroyMapImage;
	public Transform storyPlayer;
	public GameObject toStoryMenu;
	/// <summary>
	/// Need rows, one per resource requirement. They are indexed in step with needIcon,
	/// needNameText and needText, and NeedResource walks needNameText.Length rows, so all four
	/// arrays must be at least that long.
	/// </summary>
	public GameObject[] need;
	public Text storyName;
	public Text informationText;
	public Text storyTimeText;
	public Image[] needIcon;
	public Text[] needNameText;
	public Text[] needText;
	public Button openStoryButton;
	public Transform storyImageHolder;
	public Transform storyLevelHolder;
	public Transform storyTerrainHolder;
	public GameObject enemyLevelIcon;
	public GameObject SkillLevelIcon;
	public GameObject storyTerrainIcon;
	public Text[] uiNameText;
	public GameObject[] needItem;
	public GameObject useFood;
	public GameObject itemWindow;
	public Transform itemHolder;
	public GameObject itemMask;
	public Button useItemButton;
	public Button removeItemButton;
	public Image[] useItems;
	/// <summary>
	/// Item chosen for each of the three required-item slots, 0 when the slot is empty.
	/// ShowToStoryMenu replaces it with a fresh three-element array, so useItems must not have more
	/// entries than that. OpenStory consumes every non-zero id here except 5001.
	/// </summary>
	public int[] useItemId;
	/// <summary>
	/// Slot being edited in the item window: 0-2 for a required-item slot, -1 for the food slot.
	/// SetItem and RemoveItem write useItemId at this index.
	/// </summary>
	public int choseItemTyp;
	public Text[] teamResourcesText;
	/// <summary>
	/// Map controls that StartSotryMove locks for the length of each move. Buttons[0] doubles as
	/// the "no move in progress" test in SotryDiskRotation.
	/// </summary>
	public Button[] Buttons;
	/// <summary>
	/// Skill disk, turned to sector runNumber. storyDisk2 is the weather disk, turned to sector
	/// weatherNumber. Both disks have ten sectors of 36 degrees.
	/// </summary>
	public RectTransform storyDisk1;
	public RectTransform storyDisk2;
	public Text[] useSkillText;
	public Text[] weatherText;
	public Text useTimeText;
	/// <summary>
	/// Maps resource id to {required amount, need-row index}. It is rebuilt on every NeedResource
	/// call, and OpenStory reads it to deduct the cost.
	/// </summary>
	private Dictionary<int, List<int>> _needResource;
	/// <summary>
	/// Indexed by column, then row, then one of two six-slot arrays. [0] holds node states: 1 open,
	/// 2 the exit, -99 closed. [1] holds path types: a terrain-weighted 0-6, or -99 closed. Every
	/// row gets entries, including empty cells, whose values stay -1.
	/// </summary>
	private Dictionary<int, Dictionary<int, List<int[]>>> _storyDate;
	/// <summary>
	/// Maps a column to five row values: the terrain id of each occupied cell, or -1 where the cell
	/// is empty. Branch cells hold a terrain id plus 100, 200 or 300.
	/// </summary>
	private Dictionary<int, int[]> _placeDate;
	/// <summary>
	/// For the current move, maps direction 0-2 to the path type found toward that direction. Each
	/// entry stays -99 until GetPath finds a path.
	/// </summary>
	private Dictionary<int, int> _pathId;
	/// <summary>
	/// Indexed by column, then by the row of each occupied cell, giving six visit stamps, one per
	/// node slot. 0 means unvisited; any other value is the maxEventTime at which the token
	/// arrived.
	/// </summary>
	private Dictionary<int, Dictionary<int, int[]>> _eventDate;
	/// <summary>
	/// Skill id for each of the ten disk sectors. Each entry m from story column 8 is written to
	/// sector m and mirrored to sector m + 5.
	/// </summary>
	private int[] useSkills;
	/// <summary>
	/// Difficulty threshold for each of the ten weather sectors, built in MakeNewStory from the
	/// story's skill level. DiskRotationDone and DoStoryEvent compare it with the team's skill
	/// total.
	/// </summary>
	private int[] useWeather;
	public Image useFoodIcon;
	public Image storyFoodIcon;
	public Image storyBackImage;
	public Text storyBuffSize;
	public Text storyDebuffSize;
	public Image diskSkillImage;
	public Text diskSkillLevel;
	private const int tipsShowTime = 500;
	public Text planText;
	public bool toStoryIsShow = false;
	public bool itemWindowIsShow = false;
	/// <summary>
	/// Part, place and story of the current menu or expedition. ShowToStoryMenu sets them, and
	/// every later step reads them, including map generation and event rewards.
	/// </summary>
	public int storySystemPartId = 0;
	public int storySystemPlaceId = 0;
	public int storySystemStoryId = 0;
	/// <summary>
	/// True while OpenStory waits for StorySystemOpend, so repeated clicks during that quarter
	/// second are ignored.
	/// </summary>
	private bool isShowStorySystem = false;
	/// <summary>
	/// Sector 0-9 picked on the skill disk for the current move; it indexes useSkills.
	/// </summary>
	private int runNumber = 0;
	/// <summary>
	/// Sector 0-9 picked on the weather disk, rolled independently of runNumber; it indexes
	/// useWeather and weatherText.
	/// </summary>
	private int weatherNumber = 0;
	/// <summary>
	/// Path type of the latest move. It picks the revealed icon, the terrain's event column and the
	/// shop category.
	/// </summary>
	private int storyEventTyp = 0;
	/// <summary>
	/// Last visit stamp handed out. The start node gets 1, and each SetPlayer call increments it.
	/// </summary>
	private int maxEventTime = 0;
	/// <summary>
	/// Map-holder offset that centres the token, written by UpdatePlayerTransform.
	/// </summary>
	private float playerX = 0;
	private float playerY = 0;
	public int useFoodId = 0;
	/// <summary>
	/// Copies of the menu's place and story that UpdateToStoryButtonMassage reads.
	/// </summary>
	private int showPlaceId = 0;
	private int showStoryId = 0;
	/// <summary>
	/// -1 when the item window lists food, otherwise the slot index. It decides whether SetItem and
	/// RemoveItem act on the food or on a slot.
	/// </summary>
	private int useItemTyp = 0;
	/// <summary>
	/// Plan points left. The count starts at 1 in each new story, rises through event category 7,
	/// and AddPlanCost keeps it at 0 or above.
	/// </summary>
	private int planCost = 0;
	/// <summary>
	/// Path type favoured for the next move, or -1 for none. choosePlanIndex holds a choice still
	/// waiting for its confirmation.
	/// </summary>
	private int planIndex = -1;
	private int choosePlanIndex = -1;

	/// <summary>
	/// Zeroes attribute keys 61-66 and 81-86, plus one negative key per storyBuffDate entry (-1
	/// down to -Count), in both the buff and debuff dictionaries, then refreshes the counters. Keys
	/// outside those ranges are left untouched.
	/// </summary>
	private void ResetStoryBuff() {
		for (int i = 0; i < 6; i++) {
			DateFile.instance.storyBuffs[61 + i] = 0;
			DateFile.instance.storyBuffs[81 + i] = 0;
			DateFile.instance.storyDebuffs[61 + i] = 0;
			DateFile.instance.storyDebuffs[81 + i] = 0;
		}
		int storyBuffDateCount = DateFile.instance.storyBuffDate.Count;
		for (int j = 0; j < storyBuffDateCount; j++) {
			DateFile.instance.storyBuffs[-(j + 1)] = 0;
			DateFile.instance.storyDebuffs[-(j + 1)] = 0;
		}
		UpdateBuffSize();
	}

	/// <summary>
	/// Counts how many of those keys hold a positive value and shows the two totals. A zero total
	/// uses colour 20002. Example: storyBuffs[61] = 3 and storyBuffs[-2] = 1 give a buff count of
	/// 2.
	/// </summary>
	private void UpdateBuffSize() {
		int buffSize = 0;
		int debuffSize = 0;
		for (int i = 0; i < 6; i++) {
			if (DateFile.instance.storyBuffs[61 + i] > 0) {
				buffSize++;
			}
			if (DateFile.instance.storyBuffs[81 + i] > 0) {
				buffSize++;
			}
			if (DateFile.instance.storyDebuffs[61 + i] > 0) {
				debuffSize++;
			}
			if (DateFile.instance.storyDebuffs[81 + i] > 0) {
				debuffSize++;
			}
		}
		int storyBuffDateCount = DateFile.instance.storyBuffDate.Count;
		for (int j = 0; j < storyBuffDateCount; j++) {
			if (DateFile.instance.storyBuffs[-(j + 1)] > 0) {
				buffSize++;
			}
			if (DateFile.instance.storyDebuffs[-(j + 1)] > 0) {
				debuffSize++;
			}
		}
		storyBuffSize.text = DateFile.instance.SetColoer((buffSize <= 0 ? 20002 : 20005), buffSize.ToString());
		storyDebuffSize.text = DateFile.instance.SetColoer((debuffSize <= 0 ? 20002 : 20010), debuffSize.ToString());
	}

	/// <summary>
	/// Records the chosen food; 0 or less clears it. The icon comes from item field 98, or sprite 0
	/// when cleared, and is shown both in the menu and in the story screen.
	/// </summary>
	public void SetStoryFoodId(int foodId) {
		useFoodId = foodId;
		useFoodIcon.sprite = ((foodId <= 0) ? GetSprites.instance.itemSprites[0] : GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(foodId, 98))]);
		storyFoodIcon.sprite = useFoodIcon.sprite;
	}

	/// <summary>
	/// Reads an integer column of the current story. A negative entry is replaced by min(world
	/// level + 3, 9). Example: world level 4 gives 7, and level 6 or more gives 9.
	/// </summary>
	private int GetStoryValue(int typ) {
		int num = int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][typ]);
		if (num < 0) {
			num = Mathf.Min(DateFile.instance.GetWorldXXLevel() + 3, 9);
		}
		return num;
	}

	/// <summary>
	/// Fills and opens the pre-entry menu. It must run before OpenStory, because it sets the story
	/// ids and, through UpdateNeed and NeedResource, the _needResource cost table that OpenStory
	/// pays.
	/// </summary>
	public void ShowToStoryMenu(int partId, int placeId, int storyId) {
		showPlaceId = placeId;
		showStoryId = storyId;
		storySystemPartId = partId;
		storySystemPlaceId = placeId;
		storySystemStoryId = storyId;
		toStoryIsShow = true;
		YesOrNoWindow.instance.ShwoWindowMask(toStoryMenu.transform, true, 0.75f, 0.2f);
		toStoryMenu.SetActive(true);
		toStoryMenu.transform.DOLocalMoveY(40f, 0.3f).SetEase(Ease.OutBack);
		// Item-window graphics are made transparent at once, so the fade in UpdateItems starts
		// from zero alpha.
		var componentsInChildren = itemWindow.GetComponentsInChildren<Component>();
		foreach (var component in componentsInChildren) {
			if (component is Graphic) {
				(component as Graphic).CrossFadeAlpha(0f, 0f, true);
			}
		}
		storyName.text = DateFile.instance.baseStoryDate[storySystemStoryId][0];
		informationText.text = "\n" + DateFile.instance.baseStoryDate[storySystemStoryId][99];
		RemoveLevelIcon();
		// Adds one enemy-level icon per point of story column 2 and one skill-level icon per point
		// of column 3. Both counts follow the negative-entry rule of GetStoryValue.
		int storyValue = GetStoryValue(2);
		for (int j = 0; j < storyValue; j++) {
			GameObject gameObject = Instantiate(enemyLevelIcon, Vector3.zero, Quaternion.identity);
			gameObject.transform.SetParent(storyLevelHolder, false);
		}
		int storyValue2 = GetStoryValue(3);
		for (int k = 0; k < storyValue2; k++) {
			GameObject gameObject2 = Instantiate(SkillLevelIcon, Vector3.zero, Quaternion.identity);
			gameObject2.transform.SetParent(storyLevelHolder, false);
		}
		RemoveTerrainIcon();
		// Column 1 lists terrain requirements as "terrainId&count" entries separated by "|". Each
		// entry with a positive count gets an icon named with its terrain id and labelled with the
		// count.
		string[] storyNeedTerrain = DateFile.instance.baseStoryDate[storySystemStoryId][1].Split('|');
		foreach (string text in storyNeedTerrain) {
			string[] array3 = text.Split('&');
			int num = Int32.Parse(array3[0]);
			string text2 = array3[1];
			if (Int32.Parse(text2) > 0) {
				GameObject gameObject3 = Instantiate(storyTerrainIcon, Vector3.zero, Quaternion.identity);
				gameObject3.name = "StoryTerrainIcon," + num;
				gameObject3.transform.SetParent(storyTerrainHolder, false);
				gameObject3.GetComponent<Image>().sprite = GetSprites.instance.storyPlaceIcon[Int32.Parse(DateFile.instance.storyTerrain[num][98])];
				gameObject3.transform.Find("NumberText").GetComponent<Text>().text = text2;
			}
		}
		// Clears the food and item choices for the new menu. UpdateUseItemId already refreshes the
		// need display; UpdateNeed runs again at the end, once slot visibility is set.
		SetStoryFoodId(0);
		useItemId = new int[3];
		UpdateUseItemId();
		// The food slot is shown only when column 6 is positive, and each required-item slot only
		// when its column 201 + m is positive.
		useFood.SetActive((Int32.Parse(DateFile.instance.baseStoryDate[storyId][6]) > 0));
		for (int m = 0; m < needItem.Length; m++) {
			needItem[m].SetActive(false);
			if (Int32.Parse(DateFile.instance.baseStoryDate[storyId][201 + m]) > 0) {
				needItem[m].SetActive(true);
			}
		}
		UpdateNeed(partId, placeId, storyId);
	}

	/// <summary>
	/// Builds the cost table from columns 101 + i, each written "resourceId|amount", where a
	/// negative id hides the row. Returns whether the main actor holds every amount, and recolours
	/// short rows with 10004. If a resource id appeared in two rows, Dictionary.Add would throw.
	/// </summary>
	private bool NeedResource(int storyId) {
		_needResource = new Dictionary<int, List<int>>();
		for (int i = 0; i < needNameText.Length; i++) {
			string[] array = DateFile.instance.baseStoryDate[storyId][101 + i].Split('|');
			need[i].SetActive(false);
			if (Int32.Parse(array[0]) >= 0) {
				int num = Int32.Parse(array[0]);
				List<int> _va = new List<int> { Int32.Parse(array[1]), i };
				_needResource.Add(num, _va);
				// Resource 6 uses icon 8; every other id uses its own index.
				needIcon[i].sprite = GetSprites.instance.makeResourceIcon[num != 6 ? num : 8];
				needNameText[i].text = DateFile.instance.resourceDate[Int32.Parse(array[0])][1];
				needText[i].text = array[1];
				need[i].SetActive(true);
			}
		}
		bool flag = true;
		int[] currActorRes = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID());
		List<int> list = new List<int>(_needResource.Keys);
		if (list.Count > 0) {
			for (int j = 0; j < list.Count; j++) {
				// Example: a row "2|300" against 250 of resource 2 makes the method return false
				// and colours that row's amount.
				if (currActorRes[list[j]] < _needResource[list[j]][0]) {
					flag = false;
					needText[_needResource[list[j]][1]].text = DateFile.instance.SetColoer(10004, needText[_needResource[list[j]][1]].text);
				}
			}
		}
		return flag;
	}

	/// <summary>
	/// Returns true unless some slot required by column 201 + i has no chosen item. The loop covers
	/// exactly the three slots of useItemId.
	/// </summary>
	private bool NeedItems(int storyId) {
		bool result = true;
		for (int i = 0; i < 3; i++) {
			if (Int32.Parse(DateFile.instance.baseStoryDate[storyId][201 + i]) > 0 && useItemId[i] == 0) {
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Decides whether the open button is enabled. All of these must hold: resources and items are
	/// met, the menu's part and place are the main actor's current ones, there is enough day time
	/// for column 11, and a food is chosen whenever column 6 demands one.
	/// </summary>
	public void UpdateNeed(int partId, int placeId, int storyId) {
		// Field 1 of the world map state is shown as the remaining time; -1 shows a fixed message
		// instead.
		int num = DateFile.instance.worldMapState[partId][placeId][1];
		if (num != -1) {
			storyTimeText.text = DateFile.instance.worldMapState[partId][placeId][1].ToString();
		}
		else {
			storyTimeText.text = DateFile.instance.massageDate[303][2];
		}
		// NeedResource always runs first, so the need rows are always redrawn. Because of &&,
		// NeedItems is skipped when resources fall short, which changes only the return value.
		bool flag = NeedResource(storyId) && NeedItems(storyId);
		bool flag2 = Int32.Parse(DateFile.instance.baseStoryDate[storyId][6]) > 0;
		if (partId != DateFile.instance.mianPartId || placeId != DateFile.instance.mianPlaceId) {
			flag = false;
		}
		int num2 = Int32.Parse(DateFile.instance.baseStoryDate[storyId][11]);
		// The time cost is shown as a negative number, coloured 20005 when affordable. Example: a
		// cost of 3 with dayTime 2 shows -3 in colour 20010 and disables the button.
		useTimeText.text = DateFile.instance.SetColoer((DateFile.instance.dayTime >= num2 ? 20005 : 20010), (-num2).ToString());
		if (DateFile.instance.dayTime < num2) {
			flag = false;
		}
		openStoryButton.interactable = (!flag2 || (flag2 && useFoodId > 0)) && flag;
	}

	/// <summary>
	/// Builds the reason text for a disabled open button from the "|" parts of message 3002 field
	/// 3, one reason per line. Part 3 is used when the actor is not at the place; otherwise part 0
	/// means no food, 1 items, 2 resources and 4 time. Returns an empty string when nothing is
	/// missing.
	/// </summary>
	public string UpdateToStoryButtonMassage() {
		string text = "";
		bool flag = Int32.Parse(DateFile.instance.baseStoryDate[showStoryId][6]) > 0;
		if (showPlaceId != DateFile.instance.mianPlaceId) {
			text += DateFile.instance.massageDate[3002][3].Split('|')[3] + "\n";
		}
		else {
			if (flag && useFoodId <= 0) {
				text += DateFile.instance.massageDate[3002][3].Split('|')[0] + "\n";
			}
			if (!NeedItems(showStoryId)) {
				text += DateFile.instance.massageDate[3002][3].Split('|')[1] + "\n";
			}
			// Calling NeedResource here also rebuilds _needResource and recolours the need rows.
			if (!NeedResource(showStoryId)) {
				text += DateFile.instance.massageDate[3002][3].Split('|')[2] + "\n";
			}
			if (DateFile.instance.dayTime < Int32.Parse(DateFile.instance.baseStoryDate[showStoryId][11])) {
				text += DateFile.instance.massageDate[3002][3].Split('|')[4] + "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount does not shrink during the loop
	/// and every child is visited.
	/// </summary>
	private void RemoveLevelIcon() {
		for (int i = 0; i < storyLevelHolder.childCount; i++) {
			Destroy(storyLevelHolder.GetChild(i).gameObject);
		}
	}

	private void RemoveTerrainIcon() {
		for (int i = 0; i < storyTerrainHolder.childCount; i++) {
			Destroy(storyTerrainHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Slides the menu off-screen. The shown flag, the active state and the mask change only when
	/// the tween completes, so toStoryIsShow stays true for those 0.3 seconds.
	/// </summary>
	public void ClossToStoryMenu() {
		toStoryMenu.transform.DOLocalMoveY(1000f, 0.3f).SetEase(Ease.OutBack).OnComplete(delegate
		{
			toStoryIsShow = false;
			toStoryMenu.SetActive(false);
			YesOrNoWindow.instance.ShwoWindowMask(toStoryMenu.transform, false, 0.75f, 0.2f);
		});
	}

	/// <summary>
	/// Opens the item picker for a slot: typ -1 lists food, and 0-2 list candidates for that
	/// required-item slot. Use starts disabled, and Remove is enabled only when the slot already
	/// holds something.
	/// </summary>
	public void UpdateItems(int typ) {
		choseItemTyp = typ;
		GetItem(typ);
		// The menu shifts left while the window slides in from x 800 to 450, and the window's
		// graphics fade in from the zero alpha set when the menu opened.
		toStoryMenu.transform.DOLocalMoveX(-200f, 0.2f).SetEase(Ease.OutBack);
		itemWindow.SetActive(true);
		itemWindow.GetComponent<RectTransform>().DOLocalMoveX(450f, 0.2f).SetEase(Ease.OutBack);
		var componentsInChildren = itemWindow.GetComponentsInChildren<Component>();
		foreach (var component in componentsInChildren) {
			if (component is Graphic) {
				(component as Graphic).CrossFadeAlpha(1f, 0.2f, true);
			}
		}
		useItemButton.interactable = false;
		removeItemButton.interactable = ((typ != -1) ? (useItemId[typ] > 0) : (useFoodId > 0));
		useItemButton.gameObject.SetActive(true);
		removeItemButton.gameObject.SetActive(true);
		itemMask.SetActive(true);
		itemWindowIsShow = true;
	}

	/// <summary>
	/// Reverses UpdateItems. The window and mask deactivate, and itemWindowIsShow clears, only
	/// after the slide-out finishes.
	/// </summary>
	public void CloseItemWindow() {
		useItemButton.gameObject.SetActive(false);
		removeItemButton.gameObject.SetActive(false);
		toStoryMenu.transform.DOLocalMoveX(0f, 0.2f).SetEase(Ease.OutBack);
		var componentsInChildren = itemWindow.GetComponentsInChildren<Component>();
		foreach (var component in componentsInChildren) {
			if (component is Graphic) {
				(component as Graphic).CrossFadeAlpha(0f, 0.2f, true);
			}
		}
		itemWindow.GetComponent<RectTransform>().DOLocalMoveX(800f, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate
		{
			itemWindow.SetActive(false);
			itemMask.SetActive(false);
			itemWindowIsShow = false;
		});
	}

	/// <summary>
	/// Lists the main actor's items in the order GetItemSort returns. Each entry is a toggle in the
	/// holder's ToggleGroup, so only one item can be chosen at a time.
	/// </summary>
	private void GetItem(int typ) {
		RemoveItems();
		useItemTyp = typ;
		int num = DateFile.instance.MianActorID();
		var itemSort = DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(num).Keys));
		List<int> list = new List<int>(itemSort);
		for (int i = 0; i < list.Count; i++) {
			int num2 = list[i];
			int num3 = Int32.Parse(DateFile.instance.GetItemDate(num2, 5));
			// In food mode, items whose field 5 is neither 34 nor 35 are skipped. In slot mode,
			// items whose field 999 differs from story column 201 + typ are skipped.
			if (typ == -1 && num3 != 34 && num3 != 35 || typ != -1 && Int32.Parse(DateFile.instance.GetItemDate(num2, 999)) != Int32.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][201 + typ])) continue;
			GameObject gameObject = Instantiate(ActorMenu.instance.itemIconNoDrag, Vector3.zero, Quaternion.identity);
			gameObject.name = "Item," + num2;
			gameObject.transform.SetParent(itemHolder, false);
			gameObject.GetComponent<Toggle>().group = itemHolder.GetComponent<ToggleGroup>();
			Image component = gameObject.transform.Find("ItemBack").GetComponent<Image>();
			component.sprite = GetSprites.instance.itemBackSprites[Int32.Parse(DateFile.instance.GetItemDate(num2, 4))];
			component.color = ActorMenu.instance.LevelColor(Int32.Parse(DateFile.instance.GetItemDate(num2, 8)));
			// Stackable items (field 6 positive) show a count. Other items show durability as
			// current/max from fields 901 and 902, coloured by Color3.
			if (Int32.Parse(DateFile.instance.GetItemDate(num2, 6)) > 0) {
				gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + DateFile.instance.GetItemNumber(num, num2);
			}
			else {
				var num4 = Int32.Parse(DateFile.instance.GetItemDate(num2, 901));
				var num5 = Int32.Parse(DateFile.instance.GetItemDate(num2, 902));
				gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num4, num5), num4, num5);
			}
			GameObject gameObject2 = gameObject.transform.Find("ItemIcon").gameObject;
			// The icon child is renamed with the item id, matching its parent's "Item,id" name.
			gameObject2.name = "ItemIcon," + num2;
			gameObject2.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[Int32.Parse(DateFile.instance.GetItemDate(num2, 98))];
		}
	}

	private void RemoveItems() {
		for (int i = 0; i < itemHolder.childCount; i++) {
			Destroy(itemHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Applies ActorMenu's current choice to the food or to slot choseItemTyp, then refreshes the
	/// icons and button state and closes the window. UpdateItems sets useItemTyp and choseItemTyp
	/// from the same typ.
	/// </summary>
	public void SetItem() {
		if (useItemTyp == -1) {
			SetStoryFoodId(ActorMenu.instance.choseItemId);
		}
		else {
			useItemId[choseItemTyp] = ActorMenu.instance.choseItemId;
		}
		UpdateUseItemId();
		CloseItemWindow();
	}

	/// <summary>
	/// Empties the food or the slot being edited, then does the same refresh and close as SetItem.
	/// </summary>
	public void RemoveItem() {
		if (useItemTyp == -1) {
			SetStoryFoodId(0);
		}
		else {
			useItemId[choseItemTyp] = 0;
		}
		UpdateUseItemId();
		CloseItemWindow();
	}

	/// <summary>
	/// Shows each slot's icon and re-runs UpdateNeed for the stored part, place and story, so any
	/// slot change also updates the open button.
	/// </summary>
	public void UpdateUseItemId() {
		for (int i = 0; i < useItems.Length; i++) {
			useItems[i].sprite = GetItemIcon(useItemId[i]);
		}
		UpdateNeed(storySystemPartId, storySystemPlaceId, storySystemStoryId);
	}

	/// <summary>
	/// Id 0 means an empty slot and maps to sprite 0; any other id uses its item field 98 as the
	/// sprite index.
	/// </summary>
	private Sprite GetItemIcon(int id) {
		if (id == 0) {
			return GetSprites.instance.itemSprites[0];
		}
		Sprite result = GetSprites.instance.itemSprites[Int32.Parse(DateFile.instance.GetItemDate(id, 98))];
		return result;
	}

	/// <summary>
	/// Shows each team resource total, except the planned index, which shows message 3007 field 3
	/// instead of its number.
	/// </summary>
	private void UpdateTeamLevel() {
		int[] teamResources = ActorMenu.instance.GetTeamResources();
		for (int i = 0; i < teamResourcesText.Length; i++) {
			teamResourcesText[i].text = ((planIndex != i) ? (" " + teamResources[i]) : DateFile.instance.massageDate[3007][3]);
		}
	}

	/// <summary>
	/// Enters the story. It refuses while the player is moving or while an earlier call is still
	/// waiting, pays the costs, then shows the story screen 0.25 seconds later through
	/// StorySystemOpend. Costs come from _needResource, so ShowToStoryMenu and its NeedResource
	/// call must have run for this story.
	/// </summary>
	public void OpenStory() {
		if (DateFile.instance.playerMoveing) {
			return;
		}
		if (isShowStorySystem) {
			return;
		}
		isShowStorySystem = true;
		HomeSystem.instance.homeSystemButton.interactable = false;
		ClossToStoryMenu();
		UIMove.instance.MiniMapUimove(false);
		UIMove.instance.ChoosePlaceUimove(false);
		UIMove.instance.PlaceActorUimove(false);
		int num = DateFile.instance.MianActorID();
		// Each required resource is deducted by its full amount.
		List<int> list = new List<int>(_needResource.Keys);
		if (list.Count > 0) {
			for (int i = 0; i < list.Count; i++) {
				int num2 = -_needResource[list[i]][0];
				UIDate.instance.ChangeResource(num, list[i], num2, false);
			}
		}
		// One of each chosen slot item is lost; item 5001 is kept.
		for (int j = 0; j < useItemId.Length; j++) {
			if (useItemId[j] > 0 && useItemId[j] != 5001) {
				DateFile.instance.LoseItem(num, useItemId[j], 1, true, true);
			}
		}
		// The food is not consumed here. SetItemPoison is applied with it to every team slot
		// holding an id above 0, and StoryEnd uses the food up.
		if (useFoodId > 0) {
			for (int k = 0; k < 5; k++) {
				int num3 = DateFile.instance.acotrTeamDate[k];
				if (num3 > 0) {
					DateFile.instance.SetItemPoison(num3, useFoodId);
				}
			}
		}
		// Spends the day time in story column 11, the same cost UpdateNeed checked.
		UIDate.instance.ChangeTime(false, int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][11]));
		TipsWindow.instance.SetTips(14, new[] { DateFile.instance.baseStoryDate[storySystemStoryId][0] }, 300, -755f, -380f, 450, 100);
		// Invoke looks the method up by name, so renaming StorySystemOpend would make entry fail
		// without a compile error.
		Invoke("StorySystemOpend", 0.25f);
	}

	/// <summary>
	/// Builds the map and shows the story screen with a 0.25 second fade-in of all its graphics. It
	/// then hides the world map and schedules the story's start event (column 301, where 0 means
	/// none) half a second later.
	/// </summary>
	private void StorySystemOpend() {
		isShowStorySystem = false;
		MakeNewStory();
		storySystem.SetActive(true);
		// Each cell image object carries its own Canvas. overrideSorting lets the StoryMap sorting
		// layer and the per-row order set in MakeNewStory take effect.
		for (int i = 0; i < storyImageHolder.childCount; i++) {
			storyImageHolder.GetChild(i).GetComponent<Canvas>().overrideSorting = true;
		}
		var componentsInChildren = storySystem.GetComponentsInChildren<Component>();
		// Alpha is forced to 0 instantly and then faded to 1, so the screen fades in even if its
		// graphics were already visible.
		foreach (var component in componentsInChildren) {
			if (component is Graphic) {
				(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				(component as Graphic).CrossFadeAlpha(1f, 0.25f, true);
			}
		}
		UIMove.instance.StoryUimove();
		WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(false);
		int storyStartEvent = int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][301]);
		if (storyStartEvent != 0) {
			StartCoroutine(StoryStartEvent(0.5f, storyStartEvent));
		}
	}

	/// <summary>
	/// Waits, then raises the start event through SetEvent with the array {0, -1, eventId}.
	/// </summary>
	IEnumerator StoryStartEvent(float waitTime, int startEventId) {
		yield return new WaitForSeconds(waitTime);
		DateFile.instance.SetEvent(new[] { 0, -1, startEventId }, true);
	}

	/// <summary>
	/// Asks for confirmation before leaving; story column 9 picks the dialog. A value of 1 uses id
	/// 401 with message 17 field 1, 2 uses id 407 with field 3, and anything else uses id -1 with
	/// field 2.
	/// </summary>
	public void CloseStory() {
		switch (int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][9])) {
			case 1:
				YesOrNoWindow.instance.SetYesOrNoWindow(401, DateFile.instance.massageDate[17][0], DateFile.instance.massageDate[17][1], false);
				break;
			case 2:
				YesOrNoWindow.instance.SetYesOrNoWindow(407, DateFile.instance.massageDate[17][0], DateFile.instance.massageDate[17][3], false);
				break;
			default:
				YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[17][0], DateFile.instance.massageDate[17][2], false);
				break;
		}
	}

	/// <summary>
	/// Leaves the story. It uses up the food, clears the food and buffs, hides the disk skill
	/// image, restores the world-map UI, and unlocks the buttons, the home button and team changes.
	/// </summary>
	public void StoryEnd() {
		if (useFoodId > 0) {
			// Food whose item field 6 equals 1 is removed outright; any other food loses one point
			// of durability.
			if (Int32.Parse(DateFile.instance.GetItemDate(useFoodId, 6)) == 1) {
				DateFile.instance.LoseItem(DateFile.instance.MianActorID(), useFoodId, 1, true, true);
			}
			else {
				DateFile.instance.ChangeItemHp(DateFile.instance.MianActorID(), useFoodId, -1);
			}
		}
		SetStoryFoodId(0);
		ResetStoryBuff();
		diskSkillImage.rectTransform.localPosition = new Vector3(0f, -300f, 0f);
		WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(true);
		UIMove.instance.StoryUimove(false);
		UIMove.instance.MiniMapUimove();
		if (WorldMapSystem.instance.showChoosePlaceButton) {
			UIMove.instance.ChoosePlaceUimove();
		}
		// The place-actor panel returns only when the chosen place has actors and the panel is not
		// already shown.
		if (DateFile.instance.HaveActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId, true).Count > 0) {
			if (!UIMove.instance.movePlaceActorIn) {
				UIMove.instance.PlaceActorUimove();
			}
		}
		for (int i = 0; i < Buttons.Length; i++) {
			Buttons[i].interactable = true;
		}
		storySystem.SetActive(false);
		DateFile.instance.UpdateHomeMapShow();
		HomeSystem.instance.homeSystemButton.interactable = true;
		ActorMenu.instance.cantChanageTeam = false;
	}

	/// <summary>
	/// Generates a new map and its UI. It resets the plan and buffs and applies the story's
	/// starting buffs. It then builds the column order of terrains, assigns disk skills and
	/// thresholds, and lays out a zigzag grid. Neighbouring cells are linked so each shared node
	/// and path keeps one open copy. Finally, node and path values are filled in, the objects are
	/// instantiated, and the token is put on the start node.
	/// </summary>
	private void MakeNewStory() {
		// planCost is set before SetPlanCost so the reset shows one plan point.
		planCost = 1;
		SetPlanCost();
		ResetStoryBuff();
		// Column 995 lists starting buffs as "key&amount" entries separated by "|", and column 996
		// lists starting debuffs. Amounts are added only to keys already present in the
		// dictionaries; other keys are skipped.
		string[] array = DateFile.instance.baseStoryDate[storySystemStoryId][995].Split('|');
		for (int i = 0; i < array.Length; i++) {
			int key = Int32.Parse(array[i].Split('&')[0]);
			int num = Int32.Parse(array[i].Split('&')[1]);
			if (DateFile.instance.storyBuffs.ContainsKey(key)) {
				Dictionary<int, int> storyBuffs;
				// These steps amount to storyBuffs[key] += num.
				Dictionary<int, int> dictionary = storyBuffs = DateFile.instance.storyBuffs;
				int index;
				int index2 = index = key;
				index = storyBuffs[index];
				dictionary[index2] = index + num;
			}
		}
		string[] array2 = DateFile.instance.baseStoryDate[storySystemStoryId][996].Split('|');
		for (int j = 0; j < array2.Length; j++) {
			int key2 = Int32.Parse(array2[j].Split('&')[0]);
			int num2 = Int32.Parse(array2[j].Split('&')[1]);
			if (DateFile.instance.storyDebuffs.ContainsKey(key2)) {
				Dictionary<int, int> storyBuffs;
				Dictionary<int, int> dictionary2 = storyBuffs = DateFile.instance.storyDebuffs;
				int index;
				int index3 = index = key2;
				index = storyBuffs[index];
				dictionary2[index3] = index + num2;
			}
		}
		UpdateBuffSize();
		RestStoryMap();
		int storyActorID = DateFile.instance.MianActorID();
		// The player marker sprite comes from actor field 14 minus 1, never below 0.
		int num3 = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(storyActorID, 14, false)) - 1, 0);
		storyPlayer.GetChild(0).GetComponent<Image>().sprite = GetSprites.instance.worldMapPlayerIcon[num3];
		// The background is picked from six sprites. Integer Random.Range excludes its upper
		// bound.
		storyBackImage.sprite = GetSprites.instance.homeMapBack[Random.Range(0, 6)];
		List<int> list = new List<int>();
		// Builds the terrain pool from column 1. Each "terrainId&count" entry adds count copies,
		// and non-positive counts add nothing. A terrain of -1 is drawn once from 0-20 for the
		// whole entry, so all its copies match.
		string[] array3 = DateFile.instance.baseStoryDate[storySystemStoryId][1].Split('|');
		foreach (string text in array3) {
			string[] array4 = text.Split('&');
			int num4 = Int32.Parse(array4[1]);
			if (num4 <= 0) {
				continue;
			}
			int num5 = Int32.Parse(array4[0]);
			if (num5 == -1) {
				num5 = Random.Range(0, 21);
			}
			for (int k = 0; k < num4; k++) {
				list.Add(num5);
			}
		}
		// Column order is the world place's terrain (map field 101) first, then the shuffled pool,
		// then the exit terrain from column 12, where -1 draws from 0-20. Example: column 1
		// "3&2|5&1" gives five columns, such as start, 3, 5, 3, exit.
		List<int> list2 = new List<int> { Int32.Parse(DateFile.instance.GetNewMapDate(storySystemPartId, storySystemPlaceId, 101)) };
		while (list.Count > 0) {
			int index4 = Random.Range(0, list.Count);
			int item = list[index4];
			// Remove drops the first equal value rather than the one at index4, which leaves the
			// same multiset of terrains.
			list.Remove(item);
			list2.Add(item);
		}
		int num6 = Int32.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][12]);
		list2.Add((num6 != -1) ? num6 : Random.Range(0, 21));
		useSkills = new int[10];
		// Column 8 lists skill ids separated by "|". A 0 shows the placeholder name from message
		// 7; other names come from baseSkillDate[id - 501].
		string[] array5 = DateFile.instance.baseStoryDate[storySystemStoryId][8].Split('|');
		for (int m = 0; m < array5.Length; m++) {
			int num7 = Int32.Parse(array5[m]);
			useSkills[m] = num7;
			useSkills[m + 5] = num7;
			useSkillText[m].text = ((num7 != 0) ? DateFile.instance.baseSkillDate[num7 - 501][0] : DateFile.instance.massageDate[7][0].Split('|')[0]);
			useSkillText[m + 5].text = ((num7 != 0) ? DateFile.instance.baseSkillDate[num7 - 501][0] : DateFile.instance.massageDate[7][0].Split('|')[0]);
		}
		useWeather = new int[10];
		// Thresholds grow by sector as storyValue * 10 * (n + 1), or 0 for a sector without a
		// skill. Example: skill level 3 gives 30, 60, 90, 120, 150 for sectors 0-4, repeated for
		// sectors 5-9.
		int storyValue = GetStoryValue(3);
		for (int n = 0; n < 5; n++) {
			int num8 = useSkills[n];
			int num9 = ((num8 <= 0) ? 0 : (storyValue * 10 + storyValue * 10 * n));
			useWeather[n] = num9;
			useWeather[n + 5] = num9;
			weatherText[n].text = num9.ToString();
			weatherText[n + 5].text = num9.ToString();
		}
		// Row of the main path in the first column, from 1 to 3.
		int num10 = Random.Range(0, 3) + 1;
		_placeDate = new Dictionary<int, int[]>();
		_storyDate = new Dictionary<int, Dictionary<int, List<int[]>>>();
		_eventDate = new Dictionary<int, Dictionary<int, int[]>>();
		// Every column gets five empty rows with the main path's terrain in row num10. Every row,
		// empty or not, gets six-slot node and path arrays, all -1.
		for (int num11 = 0; num11 < list2.Count; num11++) {
			int[] value = {
				-1,
				-1,
				-1,
				-1,
				-1
			};
			_placeDate.Add(num11, value);
			_placeDate[num11][num10] = list2[num11];
			var dictionary3 = new Dictionary<int, List<int[]>>();
			for (int num12 = 0; num12 < value.Length; num12++) {
				var list3 = new List<int[]>();
				int[] item2 = {
					-1,
					-1,
					-1,
					-1,
					-1,
					-1
				};
				int[] item3 = {
					-1,
					-1,
					-1,
					-1,
					-1,
					-1
				};
				list3.Add(item2);
				list3.Add(item3);
				dictionary3.Add(num12, list3);
			}
			_storyDate.Add(num11, dictionary3);
			// Middle columns may gain a branch cell two rows above and another two rows below the
			// main row, each with a 35% chance. A branch holds the terrain of a random column plus
			// 100, 200 or 300. Because num10 stays within 1-3, row ± 2 stays within 0-4.
			if (num11 > 0 && num11 < list2.Count - 1) {
				if (num10 >= 2 && Random.Range(0, 100) < 35) {
					_placeDate[num11][num10 - 2] = list2[Random.Range(0, list2.Count)] + (Random.Range(0, 3) + 1) * 100;
				}
				if (num10 <= 2 && Random.Range(0, 100) < 35) {
					_placeDate[num11][num10 + 2] = list2[Random.Range(0, list2.Count)] + (Random.Range(0, 3) + 1) * 100;
				}
			}
			// From row 2 the next column goes to row 1 or 3 at even odds; from row 1 or 3 it
			// returns to row 2. Example: 1, 2, 3, 2, 1.
			num10 = ((num10 != 2) ? 2 : ((Random.Range(0, 100) >= 50) ? 3 : 1));
		}
		// Neighbouring cells share nodes and paths: the cell two rows below in the same column,
		// and the cells one row either side in the next column. For each shared pair, one copy is
		// closed with -99 at random. For node pairs, if this cell's copy was already closed by an
		// earlier link, the neighbour's copy stays open.
		for (int num13 = 0; num13 < _placeDate.Count; num13++) {
			for (int num14 = 0; num14 < _placeDate[num13].Length; num14++) {
				if (_placeDate[num13][num14] >= 0 && num13 < _placeDate.Count - 1) {
					// Same column, row + 2: this cell's nodes 3 and 4 pair with its nodes 1 and 0,
					// and this cell's path 4 pairs with its path 1.
					if (num14 <= 2 && _placeDate[num13][num14 + 2] >= 0) {
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][3] != -99) {
							_storyDate[num13][num14 + 2][0][1] = -99;
						}
						else {
							_storyDate[num13][num14][0][3] = -99;
						}
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][4] != -99) {
							_storyDate[num13][num14 + 2][0][0] = -99;
						}
						else {
							_storyDate[num13][num14][0][4] = -99;
						}
						if (Random.Range(0, 100) < 50) {
							_storyDate[num13][num14 + 2][1][1] = -99;
						}
						else {
							_storyDate[num13][num14][1][4] = -99;
						}
					}
					// Next column, row - 1: this cell's nodes 1 and 2 pair with its nodes 5 and 4,
					// and this cell's path 2 pairs with its path 5.
					if (num14 >= 1 && _placeDate[num13 + 1][num14 - 1] >= 0) {
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][1] != -99) {
							_storyDate[num13 + 1][num14 - 1][0][5] = -99;
						}
						else {
							_storyDate[num13][num14][0][1] = -99;
						}
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][2] != -99) {
							_storyDate[num13 + 1][num14 - 1][0][4] = -99;
						}
						else {
							_storyDate[num13][num14][0][2] = -99;
						}
						if (Random.Range(0, 100) < 50) {
							_storyDate[num13][num14][1][2] = -99;
						}
						else {
							_storyDate[num13 + 1][num14 - 1][1][5] = -99;
						}
					}
					// Next column, row + 1: this cell's nodes 2 and 3 pair with its nodes 0 and 5,
					// and this cell's path 3 pairs with its path 0.
					if (num14 <= 3 && _placeDate[num13 + 1][num14 + 1] >= 0) {
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][2] != -99) {
							_storyDate[num13 + 1][num14 + 1][0][0] = -99;
						}
						else {
							_storyDate[num13][num14][0][2] = -99;
						}
						if (Random.Range(0, 100) < 50 && _storyDate[num13][num14][0][3] != -99) {
							_storyDate[num13 + 1][num14 + 1][0][5] = -99;
						}
						else {
							_storyDate[num13][num14][0][3] = -99;
						}
						if (Random.Range(0, 100) < 50) {
							_storyDate[num13][num14][1][3] = -99;
						}
						else {
							_storyDate[num13 + 1][num14 + 1][1][0] = -99;
						}
					}
				}
			}
		}
		// Fills values for occupied cells. Each open path gets a type drawn from the terrain's
		// fields 1-7, where field k + 1 is the weight of type k. Each open node becomes 1, except
		// node 2 of the last column, which becomes 2, the exit. Example: weights 2, 0, 1, 0, 0, 0,
		// 0 give type 0 two times in three.
		for (int num15 = 0; num15 < _placeDate.Count; num15++) {
			var dictionary4 = new Dictionary<int, int[]>();
			for (int num16 = 0; num16 < _placeDate[num15].Length; num16++) {
				if (_placeDate[num15][num16] >= 0) {
					for (int num17 = 0; num17 < _storyDate[num15][num16][1].Length; num17++) {
						var list4 = new List<int>();
						for (int num18 = 0; num18 < 7; num18++) {
							int num19 = Int32.Parse(DateFile.instance.storyTerrain[_placeDate[num15][num16]][num18 + 1]);
							for (int num20 = 0; num20 < num19; num20++) {
								list4.Add(num18);
							}
						}
						if (_storyDate[num15][num16][1][num17] != -99) {
							_storyDate[num15][num16][1][num17] = list4[Random.Range(0, list4.Count)];
						}
					}
					for (int num21 = 0; num21 < _storyDate[num15][num16][0].Length; num21++) {
						if (_storyDate[num15][num16][0][num21] != -99) {
							_storyDate[num15][num16][0][num21] = 1;
							if (num15 == _placeDate.Count - 1 && num21 == 2) {
								_storyDate[num15][num16][0][num21] = 2;
							}
						}
					}
					// Visit stamps start at 0. In the first column, node 5 is the start and is
					// stamped 1.
					dictionary4.Add(num16, new int[6]);
					if (num15 == 0) {
						dictionary4[num16][5] = 1;
						maxEventTime = 1;
					}
				}
			}
			if (dictionary4.Count > 0) {
				_eventDate.Add(num15, dictionary4);
			}
		}
		// num22 counts occupied cells in column-major order and is written into object names. The
		// first occupied cell, which is in column 0, receives the token.
		int num22 = 0;
		for (int num23 = 0; num23 < _placeDate.Count; num23++) {
			for (int num24 = 0; num24 < _placeDate[num23].Length; num24++) {
				// Every cell, empty or not, gets an image object and a map object, so the grid
				// layout keeps positions aligned. The names "BasePointImage,col,row,terrain" and
				// "BasePoint,col,row,terrain" are how later code finds cells and reads them back.
				var gameObject = new GameObject(string.Format("BasePointImage,{0},{1},{2}", num23, num24, _placeDate[num23][num24]));
				gameObject.AddComponent<RectTransform>();
				gameObject.transform.SetParent(storyImageHolder, false);
				gameObject.AddComponent<Canvas>();
				gameObject.GetComponent<Canvas>().sortingLayerName = "StoryMap";
				// Sorting order equals the row, so terrain in lower rows draws over the rows
				// above.
				gameObject.GetComponent<Canvas>().sortingOrder = num24;
				var gameObject2 = new GameObject(string.Format("BasePoint,{0},{1},{2}", num23, num24, _placeDate[num23][num24]));
				gameObject2.AddComponent<RectTransform>();
				gameObject2.transform.SetParent(storyMapHolder, false);
				if (_placeDate[num23][num24] >= 0) {
					GameObject gameObject3 = Instantiate(stroyMapImage, Vector3.zero, Quaternion.identity);
					gameObject3.name = string.Format("StoryMapImage,{0},{1},{2}", num23, num24, num22);
					gameObject3.transform.SetParent(gameObject.transform, false);
					Image component = gameObject3.transform.Find("TerrainImage").GetComponent<Image>();
					component.sprite = GetSprites.instance.storyMapTerrain[Int32.Parse(DateFile.instance.storyTerrain[_placeDate[num23][num24]][98])];
					// Terrain is drawn grey (100/255) until the token's cell lights it white.
					// Scale is 1 - (4 - row) * 0.1, so row 0 gets 0.6 and row 4 gets 1.0, and the
					// image is flipped horizontally at random.
					component.color = new Color(0.39215687f, 0.39215687f, 0.39215687f, 1f);
					float num25 = 1f - (4 - num24) * 0.1f;
					component.transform.localScale = new Vector3((Random.Range(0, 100) >= 50) ? (-num25) : num25, num25, 1f);
					GameObject gameObject4 = Instantiate(stroyMapBack, Vector3.zero, Quaternion.identity);
					gameObject4.name = string.Format("StoryMap,{0},{1},{2}", num23, num24, num22);
					gameObject4.transform.SetParent(gameObject2.transform, false);
					Transform transform = gameObject4.transform.Find("StoryMapBack");
					Transform transform2 = gameObject4.transform.Find("StoryMapArrow");
					// Edge sprites: nodes 0 and 5 face the previous column, and nodes 2 and 3 face
					// the next. Variant 1 goes on edges beyond the grid (the first column's near
					// side, the last column's far side, past row 0 or row 4) and on middle-row
					// edges with an empty neighbour. On row 0 or row 4, an empty neighbour that is
					// inside the grid gets variant 2 instead.
					if (num23 <= 0) {
						transform2.Find("StoryMapArrow,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
						transform.Find("StoryMapBack,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
						transform2.Find("StoryMapArrow,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
						transform.Find("StoryMapBack,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
					}
					else if (num23 >= _placeDate.Count - 1) {
						transform2.Find("StoryMapArrow,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
						transform.Find("StoryMapBack,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
						transform2.Find("StoryMapArrow,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
						transform.Find("StoryMapBack,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
					}
					if (num23 > 0) {
						if (num24 <= 0) {
							transform2.Find("StoryMapArrow,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
							transform.Find("StoryMapBack,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							if (_placeDate[num23 - 1][num24 + 1] < 0) {
								transform2.Find("StoryMapArrow,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[2];
								transform.Find("StoryMapBack,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[2];
							}
						}
						else if (num24 >= 4) {
							transform2.Find("StoryMapArrow,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
							transform.Find("StoryMapBack,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							if (_placeDate[num23 - 1][num24 - 1] < 0) {
								transform2.Find("StoryMapArrow,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[2];
								transform.Find("StoryMapBack,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[2];
							}
						}
						else {
							if (_placeDate[num23 - 1][num24 - 1] < 0) {
								transform2.Find("StoryMapArrow,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
								transform.Find("StoryMapBack,0").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							}
							if (_placeDate[num23 - 1][num24 + 1] < 0) {
								transform2.Find("StoryMapArrow,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
								transform.Find("StoryMapBack,5").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							}
						}
					}
					if (num23 < _placeDate.Count - 1) {
						if (num24 <= 0) {
							transform2.Find("StoryMapArrow,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
							transform.Find("StoryMapBack,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							if (_placeDate[num23 + 1][num24 + 1] < 0) {
								transform2.Find("StoryMapArrow,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[2];
								transform.Find("StoryMapBack,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[2];
							}
						}
						else if (num24 >= 4) {
							transform2.Find("StoryMapArrow,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
							transform.Find("StoryMapBack,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							if (_placeDate[num23 + 1][num24 - 1] < 0) {
								transform2.Find("StoryMapArrow,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[2];
								transform.Find("StoryMapBack,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[2];
							}
						}
						else {
							if (_placeDate[num23 + 1][num24 - 1] < 0) {
								transform2.Find("StoryMapArrow,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
								transform.Find("StoryMapBack,2").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							}
							if (_placeDate[num23 + 1][num24 + 1] < 0) {
								transform2.Find("StoryMapArrow,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapArrow[1];
								transform.Find("StoryMapBack,3").GetComponent<Image>().sprite = GetSprites.instance.storyMapBase[1];
							}
						}
					}
					// Closed nodes and paths are hidden. Open nodes get the covered sprite
					// eventSprites[2], and each open path shows eventSprites[type + 3].
					for (int num26 = 0; num26 < _storyDate[num23][num24][0].Length; num26++) {
						GameObject gameObject5 = gameObject4.transform.Find("StoryEventMask," + num26).gameObject;
						GameObject gameObject6 = gameObject4.transform.Find("EventPath," + num26).gameObject;
						if (_storyDate[num23][num24][0][num26] == -99) {
							gameObject5.SetActive(false);
						}
						else {
							gameObject5.GetComponent<Image>().sprite = GetSprites.instance.eventSprites[2];
							// The start and exit nodes are uncovered from the outset: a
							// transparent mask with the event icon shown at full size,
							// eventSprites[0] for the start and eventSprites[1] for the exit.
							// StoryMoveDone treats a transparent mask as already revealed.
							if (num23 == 0 && num26 == 5) {
								gameObject5.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
								GameObject gameObject7 = gameObject5.transform.Find("StoryEvent").gameObject;
								gameObject7.transform.localScale = new Vector3(1f, 1f, 1f);
								Image component2 = gameObject7.GetComponent<Image>();
								component2.sprite = GetSprites.instance.eventSprites[0];
								component2.color = new Color(1f, 1f, 1f, 1f);
							}
							if (num23 == _placeDate.Count - 1 && num26 == 2) {
								gameObject5.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
								GameObject gameObject8 = gameObject5.transform.Find("StoryEvent").gameObject;
								gameObject8.transform.localScale = new Vector3(1f, 1f, 1f);
								Image component3 = gameObject8.GetComponent<Image>();
								component3.sprite = GetSprites.instance.eventSprites[1];
								component3.color = new Color(1f, 1f, 1f, 1f);
							}
						}
						if (_storyDate[num23][num24][1][num26] == -99) {
							gameObject6.SetActive(false);
						}
						else {
							gameObject6.GetComponent<Image>().sprite = GetSprites.instance.eventSprites[_storyDate[num23][num24][1][num26] + 3];
						}
					}
					// The token goes under node 5 of the start cell as its first sibling, named
					// "StoryPlayer,<node value>". The map holder jumps to the centring offset
					// without a tween.
					if (num22 == 0) {
						component.color = new Color(1f, 1f, 1f, 1f);
						storyPlayer.SetParent(gameObject4.transform.Find("StoryEventMask," + 5), false);
						storyPlayer.transform.SetSiblingIndex(0);
						storyPlayer.name = string.Format("{0},{1}", "StoryPlayer", _storyDate[num23][num24][0][5]);
						storyPlayer.transform.localPosition = new Vector3(0f, 0f, 0f);
						UpdatePlayerTransform();
						storyMapHolder.localPosition = new Vector3(playerX, playerY, 0f);
					}
					num22++;
				}
			}
		}
	}

	/// <summary>
	/// Destroys all previous cell objects under both holders; the removal completes at the end of
	/// the frame.
	/// </summary>
	private void RestStoryMap() {
		for (int i = 0; i < storyImageHolder.childCount; i++) {
			Destroy(storyImageHolder.GetChild(i).gameObject);
		}
		for (int j = 0; j < storyMapHolder.childCount; j++) {
			Destroy(storyMapHolder.GetChild(j).gameObject);
		}
	}

	/// <summary>
	/// Computes the map-holder offset that centres the token, using the grid layout. The token's
	/// parent is "StoryEventMask,slot", and three levels up is "BasePoint,col,row,terrain". X is
	/// -(padding.left + col * spacing.x) and Y is padding.top + row * spacing.y, then both are
	/// nudged toward the slot. Example: padding.left 100, spacing.x 300, column 2 and slot 2 give
	/// -700 - 200 = -900.
	/// </summary>
	private void UpdatePlayerTransform() {
		var parent = storyPlayer.parent;
		string[] array = parent.parent.parent.name.Split(',');
		int num = int.Parse(parent.name.Split(',')[1]);
		GridLayoutGroup component = storyMapHolder.GetComponent<GridLayoutGroup>();
		float left = component.padding.left;
		float top = component.padding.top;
		float x = component.spacing.x;
		float y = component.spacing.y;
		playerX = -1 * (left + int.Parse(array[1]) * x);
		playerY = top + int.Parse(array[2]) * y;
		// Slots 0 and 1 subtract one spacing.y, and slots 3 and 4 add one. Slots 2 and 5 shift X
		// by two thirds of spacing.x; the other slots shift it by one third.
		switch (num) {
			case 0:
				playerX += (component.spacing.x / 3);
				playerY -= y;
				break;
			case 1:
				playerX -= (component.spacing.x / 3);
				playerY -= y;
				break;
			case 2:
				playerX -= (component.spacing.x / 1.5f);
				break;
			case 3:
				playerX -= (component.spacing.x / 3);
				playerY += y;
				break;
			case 4:
				playerX += (component.spacing.x / 3);
				playerY += y;
				break;
			case 5:
				playerX += (component.spacing.x / 1.5f);
				break;
		}
	}

	/// <summary>
	/// Starts a move, from the button or from Space. It is ignored while a move is running, while a
	/// dialog mask or the settings window is open, or during a battle. While team changes are still
	/// allowed (before this story's first move) and the current part's field 101 is non-zero,
	/// dialog 402 asks first; otherwise the move starts at once.
	/// </summary>
	public void SotryDiskRotation() {
		if (!Buttons[0].interactable || YesOrNoWindow.instance.MaskShow() || SystemSetting.instance.SystemSettingWindow.activeInHierarchy || DateFile.instance.battleStart) {
			return;
		}
		if (!ActorMenu.instance.cantChanageTeam && int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) != 0) {
			YesOrNoWindow.instance.SetYesOrNoWindow(402, DateFile.instance.massageDate[18][0], DateFile.instance.massageDate[18][1], false);
		}
		else {
			StartSotryMove();
		}
	}

	/// <summary>
	/// Locks the controls and the team, rolls both disks, recentres the map, restores plain
	/// threshold texts, and spins the disks. DiskRotationDone resolves the move when the longer
	/// spin ends.
	/// </summary>
	public void StartSotryMove() {
		for (int i = 0; i < Buttons.Length; i++) {
			Buttons[i].interactable = false;
		}
		ActorMenu.instance.cantChanageTeam = true;
		diskSkillImage.rectTransform.DOLocalMoveY(-300f, 0.3f).SetUpdate(true).SetEase(Ease.InBack);
		runNumber = Random.Range(0, 10);
		weatherNumber = Random.Range(0, 10);
		UpdatePlayerTransform();
		var v = storyMapHolder.GetComponent<RectTransform>().anchoredPosition;
		if (Math.Abs(playerX - v.x) != 0 || Math.Abs(playerY - v.y) != 0) {
			storyMapHolder.DOLocalMove(new Vector3(playerX, playerY, 0f), 0.3f);
		}
		for (int i = 0; i < weatherText.Length; i++) {
			weatherText[i].text = useWeather[i].ToString();
		}
		// Disk 1 turns 20 full circles plus runNumber sectors over 1.2 s, and disk 2 turns 10
		// circles plus weatherNumber sectors over 0.6 s. Example: runNumber 3 targets -7308
		// degrees.
		storyDisk1.DOLocalRotate(new Vector3(0f, 0f, -(7200 + runNumber * 36)), 1.2f);
		storyDisk2.DOLocalRotate(new Vector3(0f, 0f, -(3600 + weatherNumber * 36)), 0.6f);
		StartCoroutine(DiskRotationDone(1.2f));
	}

	/// <summary>
	/// Tests whether the node reached in one direction can be entered. A node shared by
	/// neighbouring cells has up to three copies, given as (column offset, row offset) in _x, _y
	/// and _z, with their slots in _place. The first copy that is on the grid, in an occupied cell
	/// and still active decides: the result is true when that node is unvisited. Closed copies are
	/// inactive and skipped; with no qualifying copy the result is false.
	/// </summary>
	private bool GetEvent(int _placeId, int _PointId, int[] _place, int[] _x, int[] _y, int[] _z) {
		if (_placeId + _x[0] >= 0 && _placeId + _x[0] <= _placeDate.Count - 1 && _PointId + _x[1] >= 0 && _PointId + _x[1] <= 4 && _placeDate[_placeId + _x[0]][_PointId + _x[1]] >= 0) {
			var transform = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _x[0], _PointId + _x[1], _placeDate[_placeId + _x[0]][_PointId + _x[1]])).GetChild(0).Find("StoryEventMask," + _place[0]);
			if (transform.gameObject.activeSelf) {
				return _eventDate[_placeId + _x[0]][_PointId + _x[1]][_place[0]] == 0;
			}
		}
		if (_placeId + _y[0] >= 0 && _placeId + _y[0] <= _placeDate.Count - 1 && _PointId + _y[1] >= 0 && _PointId + _y[1] <= 4 && _placeDate[_placeId + _y[0]][_PointId + _y[1]] >= 0) {
			var transform2 = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _y[0], _PointId + _y[1], _placeDate[_placeId + _y[0]][_PointId + _y[1]])).GetChild(0).Find("StoryEventMask," + _place[1]);
			if (transform2.gameObject.activeSelf) {
				return _eventDate[_placeId + _y[0]][_PointId + _y[1]][_place[1]] == 0;
			}
		}
		if (_placeId + _z[0] >= 0 && _placeId + _z[0] <= _placeDate.Count - 1 && _PointId + _z[1] >= 0 && _PointId + _z[1] <= 4 && _placeDate[_placeId + _z[0]][_PointId + _z[1]] >= 0) {
			var transform3 = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _z[0], _PointId + _z[1], _placeDate[_placeId + _z[0]][_PointId + _z[1]])).GetChild(0).Find("StoryEventMask," + _place[2]);
			if (transform3.gameObject.activeSelf) {
				return _eventDate[_placeId + _z[0]][_PointId + _z[1]][_place[2]] == 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Table from the token's current slot (_eventId) and a direction (_moveTyp 0-2) to the copies
	/// of the target node. SetMove holds the same table, so the two must stay identical or a
	/// checked move would land on a different node.
	/// </summary>
	private bool GetMove(int _placeId, int _PointId, int _eventId, int _moveTyp) {
		bool result = false;
		switch (_eventId) {
			case 0:
				switch (_moveTyp) {
					case 0:
						// Example: from slot 0, direction 0 tries slot 5 of this cell, then slot 3
						// of the cell at column - 1, row - 1, then slot 1 of the cell at column -
						// 1, row + 1.
						result = GetEvent(_placeId, _PointId, new[] { 5, 3, 1 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 1, 3, 5 }, new[] { 0, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { -1, -3 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
				}
				break;
			case 1:
				switch (_moveTyp) {
					case 0:
						result = GetEvent(_placeId, _PointId, new[] { 0, 2, 4 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 0 }, new[] { 1, -1 }, new[] { 1, 1 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, -2 }, new[] { 1, -3 }, new[] { 1, -1 });
						break;
				}
				break;
			case 2:
				switch (_moveTyp) {
					case 0:
						result = GetEvent(_placeId, _PointId, new[] { 1, 3, 5 }, new[] { 0, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 0, 0 }, new[] { 0, 2 }, new[] { 1, 1 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 1, -1 }, new[] { 1, 1 }, new[] { 2, 0 });
						break;
				}
				break;
			case 3:
				switch (_moveTyp) {
					case 0:
						result = GetEvent(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 0 }, new[] { 1, -1 }, new[] { 1, 1 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 4, 2, 0 }, new[] { 0, 0 }, new[] { -1, 1 }, new[] { 0, 2 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 2 }, new[] { 1, 1 }, new[] { 1, 3 });
						break;
				}
				break;
			case 4:
				switch (_moveTyp) {
					case 0:
						result = GetEvent(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 0, 0 }, new[] { 0, 2 }, new[] { 1, 1 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 5, 3, 1 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { -1, 1 }, new[] { -1, 3 }, new[] { 0, 2 });
						break;
				}
				break;
			case 5:
				switch (_moveTyp) {
					case 0:
						result = GetEvent(_placeId, _PointId, new[] { 4, 2, 0 }, new[] { 0, 0 }, new[] { -1, 1 }, new[] { 0, 2 });
						break;
					case 1:
						result = GetEvent(_placeId, _PointId, new[] { 0, 2, 4 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
					case 2:
						result = GetEvent(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { -2, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// Moves the token to the first active copy, searched as in GetEvent, renames it after that
	/// node's value, and stamps the visit with the next maxEventTime. SetParent keeps the world
	/// position, so the token stays put until DiskRotationDone tweens it to its new local origin.
	/// </summary>
	private void SetPlayer(int _placeId, int _PointId, int[] _place, int[] _x, int[] _y, int[] _z) {
		if (_placeId + _x[0] >= 0 && _placeId + _x[0] <= _placeDate.Count - 1 && _PointId + _x[1] >= 0 && _PointId + _x[1] <= 4 && _placeDate[_placeId + _x[0]][_PointId + _x[1]] >= 0) {
			var transform = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _x[0], _PointId + _x[1], _placeDate[_placeId + _x[0]][_PointId + _x[1]])).GetChild(0).Find("StoryEventMask," + _place[0]);
			if (transform.gameObject.activeSelf) {
				storyPlayer.SetParent(transform);
				storyPlayer.transform.SetSiblingIndex(0);
				storyPlayer.name = "StoryPlayer," + _storyDate[_placeId + _x[0]][_PointId + _x[1]][0][_place[0]];
				maxEventTime++;
				_eventDate[_placeId + _x[0]][_PointId + _x[1]][_place[0]] = maxEventTime;
				return;
			}
		}
		if (_placeId + _y[0] >= 0 && _placeId + _y[0] <= _placeDate.Count - 1 && _PointId + _y[1] >= 0 && _PointId + _y[1] <= 4 && _placeDate[_placeId + _y[0]][_PointId + _y[1]] >= 0) {
			var transform2 = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _y[0], _PointId + _y[1], _placeDate[_placeId + _y[0]][_PointId + _y[1]])).GetChild(0).Find("StoryEventMask," + _place[1]);
			if (transform2.gameObject.activeSelf) {
				storyPlayer.SetParent(transform2);
				storyPlayer.transform.SetSiblingIndex(0);
				storyPlayer.name = "StoryPlayer," + _storyDate[_placeId + _y[0]][_PointId + _y[1]][0][_place[1]];
				maxEventTime++;
				_eventDate[_placeId + _y[0]][_PointId + _y[1]][_place[1]] = maxEventTime;
				return;
			}
		}
		if (_placeId + _z[0] >= 0 && _placeId + _z[0] <= _placeDate.Count - 1 && _PointId + _z[1] >= 0 && _PointId + _z[1] <= 4 && _placeDate[_placeId + _z[0]][_PointId + _z[1]] >= 0) {
			var transform3 = storyMapHolder.Find(string.Format("BasePoint,{0},{1},{2}", _placeId + _z[0], _PointId + _z[1], _placeDate[_placeId + _z[0]][_PointId + _z[1]])).GetChild(0).Find("StoryEventMask," + _place[2]);
			if (transform3.gameObject.activeSelf) {
				storyPlayer.SetParent(transform3);
				storyPlayer.transform.SetSiblingIndex(0);
				storyPlayer.name = "StoryPlayer," + _storyDate[_placeId + _z[0]][_PointId + _z[1]][0][_place[2]];
				maxEventTime++;
				_eventDate[_placeId + _z[0]][_PointId + _z[1]][_place[2]] = maxEventTime;
			}
		}
	}

	/// <summary>
	/// Uses the same table as GetMove, but moves the token instead of testing the node.
	/// </summary>
	private void SetMove(int _placeId, int _PointId, int _eventId, int _moveTyp) {
		switch (_eventId) {
			case 0:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 5, 3, 1 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 1, 3, 5 }, new[] { 0, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { -1, -3 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
				}
				break;
			case 1:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 0, 2, 4 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 0 }, new[] { 1, -1 }, new[] { 1, 1 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, -2 }, new[] { 1, -3 }, new[] { 1, -1 });
						break;
				}
				break;
			case 2:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 1, 3, 5 }, new[] { 0, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 0, 0 }, new[] { 0, 2 }, new[] { 1, 1 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 1, -1 }, new[] { 1, 1 }, new[] { 2, 0 });
						break;
				}
				break;
			case 3:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 0 }, new[] { 1, -1 }, new[] { 1, 1 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 4, 2, 0 }, new[] { 0, 0 }, new[] { -1, 1 }, new[] { 0, 2 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { 0, 2 }, new[] { 1, 1 }, new[] { 1, 3 });
						break;
				}
				break;
			case 4:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { 0, 0 }, new[] { 0, 2 }, new[] { 1, 1 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 5, 3, 1 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 3, 1, 5 }, new[] { -1, 1 }, new[] { -1, 3 }, new[] { 0, 2 });
						break;
				}
				break;
			case 5:
				switch (_moveTyp) {
					case 0:
						SetPlayer(_placeId, _PointId, new[] { 4, 2, 0 }, new[] { 0, 0 }, new[] { -1, 1 }, new[] { 0, 2 });
						break;
					case 1:
						SetPlayer(_placeId, _PointId, new[] { 0, 2, 4 }, new[] { 0, 0 }, new[] { -1, -1 }, new[] { 0, -2 });
						break;
					case 2:
						SetPlayer(_placeId, _PointId, new[] { 2, 4, 0 }, new[] { -2, 0 }, new[] { -1, -1 }, new[] { -1, 1 });
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Reads the path type toward direction _moveTyp from up to two copies of the shared path
	/// (slots in _place, offsets in _x and _y). The first copy on the grid with a value of 0 or
	/// more wins. Empty cells keep -1 paths, so the same test skips them. If neither copy
	/// qualifies, _pathId keeps -99 for that direction.
	/// </summary>
	private void GetPath(int _moveTyp, int _placeId, int _PointId, int[] _place, int[] _x, int[] _y) {
		if (_placeId + _x[0] >= 0 && _placeId + _x[0] <= _placeDate.Count - 1 && _PointId + _x[1] >= 0 && _PointId + _x[1] <= 4 && _storyDate[_placeId + _x[0]][_PointId + _x[1]][1][_place[0]] >= 0) {
			_pathId[_moveTyp] = _storyDate[_placeId + _x[0]][_PointId + _x[1]][1][_place[0]];
			return;
		}
		if (_placeId + _y[0] >= 0 && _placeId + _y[0] <= _placeDate.Count - 1 && _PointId + _y[1] >= 0 && _PointId + _y[1] <= 4 && _storyDate[_placeId + _y[0]][_PointId + _y[1]][1][_place[1]] >= 0) {
			_pathId[_moveTyp] = _storyDate[_placeId + _y[0]][_PointId + _y[1]][1][_place[1]];
		}
	}

	/// <summary>
	/// Resolves a move once the spin ends. It shows the chosen skill and colours the chosen
	/// threshold, then finds a path type in each of up to three directions from the token's slot.
	/// Directions whose target node is closed or visited are dropped, and among the rest only those
	/// with the highest team score for their path type are kept. The token moves to a random one of
	/// these before the tweens run and StoryMoveDone is started.
	/// </summary>
	IEnumerator DiskRotationDone(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		int num = useSkills[runNumber];
		int actorTeamSkillLevel = GetActorTeamSkillLevel(num);
		if (num != 0) {
			diskSkillLevel.text = actorTeamSkillLevel.ToString();
			diskSkillImage.sprite = GetSprites.instance.skillImage[num - 501];
			diskSkillImage.rectTransform.DOLocalMoveY(-20f, 0.3f).SetUpdate(true).SetEase(Ease.OutCirc);
		}
		// Colour 20010 marks a team total below the threshold, the same failure test that
		// DoStoryEvent applies.
		weatherText[weatherNumber].text = DateFile.instance.SetColoer(actorTeamSkillLevel < useWeather[weatherNumber] ? 20010 : 20004, useWeather[weatherNumber].ToString());
		// The token's slot comes from its parent's name; the column and row come from the
		// "StoryMap,col,row,n" object above it.
		int moveTyp = int.Parse(storyPlayer.parent.name.Split(',')[1]);
		string[] array = storyPlayer.parent.parent.name.Split(',');
		int num2 = int.Parse(array[1]);
		int num3 = int.Parse(array[2]);
		_pathId = new Dictionary<int, int> {
			{ 0, -99 },
			{ 1, -99 },
			{ 2, -99 }
		};
		// Each slot reads its own pair of path slots per direction. Some directions are read only
		// when a guard on the neighbouring cell passes.
		switch (moveTyp) {
			case 0:
				if (num3 >= 2 && _placeDate[num2][num3 - 2] >= 0) {
					GetPath(2, num2, num3, new[] { 2, 5 }, new[] { -1, -1 }, new[] { 0, -2 });
				}
				GetPath(0, num2, num3, new[] { 0, 3 }, new[] { 0, 0 }, new[] { -1, -1 });
				GetPath(1, num2, num3, new[] { 1, 4 }, new[] { 0, 0 }, new[] { 0, -2 });
				break;
			case 1:
				if (num3 >= 4) {
					if (_placeDate[num2 + 1][num3 - 1] >= 0) {
						GetPath(1, num2, num3, new[] { 2, 5 }, new[] { 0, 0 }, new[] { 1, -1 });
					}
					GetPath(2, num2, num3, new[] { 3, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
				}
				else {
					if (num2 < _placeDate.Count - 1 && num3 > 0 && _placeDate[num2 + 1][num3 - 1] >= 0) {
						GetPath(2, num2, num3, new[] { 3, 0 }, new[] { 0, -2 }, new[] { 1, -1 });
					}
					GetPath(1, num2, num3, new[] { 2, 5 }, new[] { 0, 0 }, new[] { 1, -1 });
				}
				break;
			case 2:
				if (num3 >= 4 || (num3 > 0 && _placeDate[num2 + 1][num3 - 1] >= 0)) {
					GetPath(0, num2, num3, new[] { 2, 5 }, new[] { 0, 0 }, new[] { 1, -1 });
				}
				if (num3 <= 0 || (num3 < 4 && _placeDate[num2 + 1][num3 + 1] >= 0)) {
					GetPath(1, num2, num3, new[] { 3, 0 }, new[] { 0, 0 }, new[] { 1, 1 });
				}
				GetPath(2, num2, num3, new[] { 4, 1 }, new[] { 1, -1 }, new[] { 1, 1 });
				break;
			case 3:
				if (num3 <= 0) {
					if (_placeDate[num2 + 1][num3 + 1] >= 0) {
						GetPath(0, num2, num3, new[] { 3, 0 }, new[] { 0, 0 }, new[] { 1, 1 });
					}
					GetPath(2, num2, num3, new[] { 2, 5 }, new[] { 0, 2 }, new[] { 1, 1 });
				}
				else {
					if (num2 < _placeDate.Count - 1 && num3 < 4 && _placeDate[num2 + 1][num3 + 1] >= 0) {
						GetPath(2, num2, num3, new[] { 2, 5 }, new[] { 0, 2 }, new[] { 1, 1 });
					}
					GetPath(0, num2, num3, new[] { 3, 0 }, new[] { 0, 0 }, new[] { 1, 1 });
				}
				break;
			case 4:
				if (num3 <= 2 && _placeDate[num2][num3 + 2] >= 0) {
					GetPath(2, num2, num3, new[] { 3, 0 }, new[] { -1, 1 }, new[] { 0, 2 });
				}
				GetPath(0, num2, num3, new[] { 4, 1 }, new[] { 0, 0 }, new[] { 0, 2 });
				GetPath(1, num2, num3, new[] { 5, 2 }, new[] { 0, 0 }, new[] { -1, 1 });
				break;
			case 5:
				GetPath(0, num2, num3, new[] { 5, 2 }, new[] { 0, 0 }, new[] { -1, 1 });
				GetPath(1, num2, num3, new[] { 0, 3 }, new[] { 0, 0 }, new[] { -1, -1 });
				break;
		}
		int[] teamResources = ActorMenu.instance.GetTeamResources();
		// A planned path type is raised to the sum of all seven totals plus one, so it beats every
		// other type. Example: totals 3, 1, 4, 0, 2, 5, 1 with plan 1 make type 1 worth 17.
		if (planIndex != -1) {
			teamResources[planIndex] = teamResources[0] + teamResources[1] + teamResources[2] + teamResources[3] + teamResources[4] + teamResources[5] + teamResources[6] + 1;
		}
		int num4 = 0;
		int num5 = 0;
		string str = "_pathId: ";
		if (_pathId.ContainsKey(0)) {
			str = str + _pathId[0] + " ";
		}
		if (_pathId.ContainsKey(1)) {
			str = str + _pathId[1] + " ";
		}
		if (_pathId.ContainsKey(2)) {
			str += _pathId[2] + " ";
		}
		Debug.Log(str);
		// Directions with no path are removed first, then those for which GetMove fails.
		var list = new List<int>(_pathId.Keys);
		for (int i = 0; i < list.Count; i++) {
			if (_pathId[list[i]] == -99) {
				_pathId.Remove(list[i]);
			}
		}
		var list2 = new List<int>(_pathId.Keys);
		var list3 = new List<int>();
		for (int j = 0; j < list2.Count; j++) {
			if (!GetMove(num2, num3, moveTyp, list2[j])) {
				list3.Add(list2[j]);
			}
		}
		if (list3.Count > 0) {
			for (int k = 0; k < list3.Count; k++) {
				list2.Remove(list3[k]);
			}
		}
		// num5 starts at 0, so when every remaining path type scores 0, all remaining directions
		// are kept.
		for (int l = 0; l < list2.Count; l++) {
			int num6 = _pathId[list2[l]];
			if (teamResources[num6] > num5) {
				num5 = teamResources[num6];
			}
		}
		for (int num7 = list2.Count - 1; num7 >= 0; num7--) {
			int num8 = _pathId[list2[num7]];
			if (teamResources[num8] < num5) {
				list2.Remove(list2[num7]);
			}
		}
		// Picks at random among the tied directions. storyEventTyp keeps the chosen path type for
		// the reveal and the event.
		num4 = list2[Random.Range(0, list2.Count)];
		storyEventTyp = _pathId[num4];
		// The terrain images before and after the move are found by their BasePointImage names,
		// using the terrain stored in the BasePoint name.
		var oldPlayerTransform = storyPlayer.parent.parent.parent.name.Split(',');
		var oldImage = storyImageHolder.Find(string.Format("BasePointImage,{0},{1},{2}", oldPlayerTransform[1], oldPlayerTransform[2], oldPlayerTransform[3])).GetChild(0).Find("TerrainImage").GetComponent<Image>();
		SetMove(num2, num3, moveTyp, num4);
		var newPlayerTransform = storyPlayer.parent.parent.parent.name.Split(',');
		var newImage = storyImageHolder.Find(string.Format("BasePointImage,{0},{1},{2}", newPlayerTransform[1], newPlayerTransform[2], newPlayerTransform[3])).GetChild(0).Find("TerrainImage").GetComponent<Image>();
		// After 0.2 s the token slides for 0.4 s to its new node. When the column or row changed,
		// the old terrain greys as the slide starts and the new one lights as it ends; a move
		// within the same cell changes neither.
		storyPlayer.DOLocalMove(new Vector3(0f, 0f, 0f), 0.4f).SetDelay(0.2f).OnStart(delegate {
			if (oldImage != null) {
				if (int.Parse(newPlayerTransform[1]) != int.Parse(oldPlayerTransform[1]) || int.Parse(newPlayerTransform[2]) != int.Parse(oldPlayerTransform[2])) {
					oldImage.DOColor(new Color(0.39215687f, 0.39215687f, 0.39215687f, 1f), 0.2f);
				}
			}
		}).OnComplete(delegate {
			if (newImage != null) {
				if (int.Parse(newPlayerTransform[1]) != int.Parse(oldPlayerTransform[1]) || int.Parse(newPlayerTransform[2]) != int.Parse(oldPlayerTransform[2])) {
					newImage.DOColor(new Color(1f, 1f, 1f, 1f), 0.2f);
				}
			}
		});
		// StoryMoveDone waits 0.6 s, matching the delay plus the slide.
		StartCoroutine(StoryMoveDone(0.6f));
		UpdatePlayerTransform();
		Vector3 v = storyMapHolder.GetComponent<RectTransform>().anchoredPosition;
		if (Math.Abs(playerX - v.x) != 0 || Math.Abs(playerY - v.y) != 0) {
			storyMapHolder.DOLocalMove(new Vector3(playerX, playerY, 0f), 0.4f).SetDelay(0.2f);
		}
	}

	/// <summary>
	/// Reveals the reached node if its mask is still opaque: the mask fades out, the event icon for
	/// the path type appears and pops, and EventSetup runs after 0.6 s. Nodes built transparent,
	/// the start and the exit, go straight to EventSetup after 0.1 s. The plan is cleared after
	/// every move, and the controls return after 0.8 s.
	/// </summary>
	IEnumerator StoryMoveDone(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if (storyPlayer.parent.GetComponent<Image>().color.a > 0f) {
			storyPlayer.parent.GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0f), 0.3f);
			GameObject gameObject = storyPlayer.parent.Find("StoryEvent").gameObject;
			Image component = gameObject.GetComponent<Image>();
			component.sprite = GetSprites.instance.eventSprites[storyEventTyp + 3];
			component.DOColor(new Color(1f, 1f, 1f, 1f), 0.2f);
			if (Random.Range(0, 100) < 50) {
				gameObject.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.1f).SetDelay(0.2f);
				gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetDelay(0.3f);
			}
			else {
				gameObject.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.1f).SetDelay(0.2f);
				gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetDelay(0.3f);
			}
			StartCoroutine(EventSetup(0.6f));
		}
		else {
			StartCoroutine(EventSetup(0.1f));
		}
		SetPlanCost();
		StartCoroutine(RestButtons(0.8f));
	}

	/// <summary>
	/// Unlocks the map controls after the reveal.
	/// </summary>
	IEnumerator RestButtons(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		for (int i = 0; i < Buttons.Length; i++) {
			Buttons[i].interactable = true;
		}
	}

	/// <summary>
	/// The node value is read from the token's name. A value of 2 is the exit: it raises the
	/// story's end event (column 302), or, when that is 0, calls SetStory for the place and then
	/// StoryEnd. Any other node runs the terrain's event for the path type, storyTerrain field
	/// storyEventTyp + 101, at the story's column 7 level clamped to 1-9.
	/// </summary>
	IEnumerator EventSetup(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if (int.Parse(storyPlayer.name.Split(',')[1]) == 2) {
			int storyEndEvent = int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][302]);
			if (storyEndEvent != 0) {
				DateFile.instance.SetEvent(new[] { 0, -1, storyEndEvent }, true);
			}
			else {
				DateFile.instance.SetStory(true, storySystemPartId, storySystemPlaceId);
				StoryEnd();
			}
		}
		else {
			int num = int.Parse(storyPlayer.parent.parent.parent.name.Split(',')[3]);
			int num2 = int.Parse(DateFile.instance.storyTerrain[num][storyEventTyp + 101]);
			int eventLevel = Mathf.Clamp(GetStoryValue(7), 1, 9);
			DoStoryEvent(num, num2, eventLevel);
		}
	}

	/// <summary>
	/// Sums a skill over the five team slots. The first slot counts in full and the others at half,
	/// with integer division. Negative ids are skipped, and skill 0 gives 0. Example: 60, 40 and 25
	/// give 60 + 20 + 12 = 92.
	/// </summary>
	private int GetActorTeamSkillLevel(int skillId) {
		if (skillId == 0) {
			return 0;
		}
		int num = 0;
		for (int i = 0; i < 5; i++) {
			int num2 = DateFile.instance.acotrTeamDate[i];
			if (num2 >= 0) {
				num += ((i != 0) ? (DateFile.instance.GetActorValue(num2, skillId, false) * 50 / 100) : DateFile.instance.GetActorValue(num2, skillId, true));
			}
		}
		return num;
	}

	/// <summary>
	/// Resolves the event at a node. num2 is 0 when the team's total in the disk skill reaches the
	/// disk threshold and 1 when it falls short. Most outcomes add num2 to a tip id, and most
	/// failures end after a tip. A shop roll comes first; otherwise an outcome category is drawn
	/// from the event's non-zero fields and handled by its tip id.
	/// </summary>
	private void DoStoryEvent(int placeId, int eventId, int eventLevel) {
		int actorId = DateFile.instance.MianActorID();
		int num = useSkills[runNumber];
		int num2 = GetActorTeamSkillLevel(num) >= useWeather[weatherNumber] ? 0 : 1;
		int storyEventRata = Int32.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][997]);
		// Shop chance, in percent, is terrain field 8 times story column 997; example: 3 and 4
		// give 12%. Success uses tip 1021 and 250 as the second argument, failure uses tip 1022
		// and 350. Each point of buff minus debuff on key -1 moves the third argument by 250.
		if (Random.Range(0, 100) < Int32.Parse(DateFile.instance.storyTerrain[placeId][8]) * storyEventRata) {
			TipsWindow.instance.InRead(1021 + num2, new[] { DateFile.instance.storyTerrain[placeId][0], DateFile.instance.storyShopDate[storyEventTyp][0] });
			ShopSystem.instance.SetShopItems(storyEventTyp, 250 + num2 * 100, (DateFile.instance.storyBuffs[-1] - DateFile.instance.storyDebuffs[-1]) * 250);
			DateFile.instance.SetEvent(new[] { 0, 1001 + storyEventTyp, 102 }, true);
		}
		else {
			List<int> list = new List<int>();
			List<int> list2 = new List<int>();
			List<int[]> list3 = new List<int[]>();
			List<int> list4 = new List<int>();
			// Gathers team members with injuries, every (member, poison type 0-5) pair with
			// poison, and every debuff key with a positive value. Categories 13, 14 and 16 are
			// offered only when their list is non-empty.
			for (int i = 0; i < 5; i++) {
				int num3 = DateFile.instance.acotrTeamDate[i];
				if (num3 >= 0) {
					if (DateFile.instance.actorInjuryDate[num3].Count > 0) {
						list2.Add(num3);
					}
					for (int j = 0; j < 6; j++) {
						if (ActorMenu.instance.Poison(num3, j, true) > 0) {
							list3.Add(new[] {
								num3,
								j
							});
						}
					}
				}
			}
			List<int> list5 = new List<int>(DateFile.instance.storyDebuffs.Keys);
			for (int k = 0; k < list5.Count; k++) {
				int num4 = list5[k];
				if (DateFile.instance.storyDebuffs[num4] > 0) {
					list4.Add(num4);
				}
			}
			// Category l + 1 is offered when event field l + 1 is non-zero. If no category is
			// offered, nothing happens.
			for (int l = 0; l < 16; l++) {
				if (Int32.Parse(DateFile.instance.storyEventDate[eventId][l + 1]) != 0) {
					if (l == 12 && list2.Count <= 0) {
						continue;
					}
					if (l == 13 && list3.Count <= 0) {
						continue;
					}
					if (l == 15 && list4.Count <= 0) {
						continue;
					}
					list.Add(l + 1);
				}
			}
			if (list.Count <= 0) {
				return;
			}
			int num5 = list[Random.Range(0, list.Count)];
			// Story column 900 + category lists tip ids separated by "|". One is drawn and num2 is
			// added, so a failure uses the next id.
			string[] array = DateFile.instance.baseStoryDate[storySystemStoryId][900 + num5].Split('|');
			int num6 = Int32.Parse(array[Random.Range(0, array.Length)]) + num2;
			switch (num6) {
				// Odd ids 1029-1039 grow resource 5 by field * 15 * level * multiplier(-8) / 100
				// and experience by 100 * level * multiplier(-9) / 100, each jittered by ±15%, and
				// the main actor takes a random injury. multiplier(k) is max(100 + buff[k] -
				// debuff[k], 0). Example: field 2, level 3 and multiplier 120 give 108, then ±16.
				case 1029:
				case 1031:
				case 1033:
				case 1035:
				case 1037:
				case 1039:
				{
					int num7 = (Int32.Parse(DateFile.instance.storyEventDate[eventId][num5]) * 15 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-8] - DateFile.instance.storyDebuffs[-8], 0)) / 100;
					num7 += num7 * Random.Range(-15, 16) / 100;
					UIDate.instance.ChangeResource(actorId, 5, num7, false);
					int b = 100 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-9] - DateFile.instance.storyDebuffs[-9], 0) / 100;
					b += b * Random.Range(-15, 16) / 100;
					DateFile.instance.gongFaExperienceP += b;
					DateFile.instance.MakeRandInjury(actorId, (Random.Range(0, 100) >= 75) ? 10 : 0, 50);
					TipsWindow.instance.SetTips(num6, new[] {
						DateFile.instance.storyTerrain[placeId][0],
						num7.ToString(),
						DateFile.instance.massageDate[7018][4].Split('|')[5],
						b.ToString()
					}, 500, -755f, -380f, 450, 100);
					break;
				}
				// Even ids 1030-1040 give experience only, with a heavier injury argument of 250.
				case 1030:
				case 1032:
				case 1034:
				case 1036:
				case 1038:
				case 1040:
				{
					int num7 = 100 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-9] - DateFile.instance.storyDebuffs[-9], 0) / 100;
					num7 += num7 * Random.Range(-15, 16) / 100;
					DateFile.instance.gongFaExperienceP += num7;
					DateFile.instance.MakeRandInjury(actorId, (Random.Range(0, 100) >= 75) ? 10 : 0, 250);
					TipsWindow.instance.SetTips(num6, new[] {
						DateFile.instance.storyTerrain[placeId][0],
						num7.ToString()
					}, 500, -755f, -380f, 450, 100);
					break;
				}
				// A random actor at the story's place who passes the filters gains 2000 *
				// multiplier(-10) / 100 favour on success, or loses 2000 on failure. Story column
				// 7 filters on the absolute value of actor field 20: 1 drops values up to 5, 3
				// drops values up to 2 or from 8, and 5 drops values from 5. Fields 11 and 2, the
				// gang's field 15, and a mianqi of 6000 or more also exclude. Fame 407 or 408 is
				// recorded even when nobody qualifies.
				case 1041:
				case 1042:
				{
					int num3 = 0;
					int num8 = int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][7]);
					List<int> list6 = new List<int>();
					var list7 = new List<int>(DateFile.instance.HaveActor(storySystemPartId, storySystemPlaceId, true, false, false, false));
					if (list7.Count > 0) {
						for (int m = 0; m < list7.Count; m++) {
							int num9 = list7[m];
							int num10 = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num9, 20, false)));
							if ((num8 == 1 && num10 <= 5) || (num8 == 3 && (num10 <= 2 || num10 >= 8)) || num8 == 5 && num10 >= 5 || (int.Parse(DateFile.instance.GetActorDate(num9, 11, false)) <= 14 || int.Parse(DateFile.instance.GetActorDate(num9, 2, false)) != 0 || int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(num9, 19, false)), 15)) != 0 || DateFile.instance.GetActorMianQi(num9) >= 6000)) {
								continue;
							}
							list6.Add(num9);
						}
						if (list6.Count > 0) {
							num3 = list6[Random.Range(0, list6.Count)];
						}
					}
					if (num3 > 0) {
						int num7 = 2000 * Mathf.Max(100 + DateFile.instance.storyBuffs[-10] - DateFile.instance.storyDebuffs[-10], 0) / 100;
						DateFile.instance.ChangeFavor(num3, num2 != 1 ? num7 : -2000, true, true);
						// Event 9527 fires when the actor's gang has field 2 equal to 1 and actor
						// field 47 is not 1; otherwise event 9532 fires.
						if (int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(num3, 19, false)), 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(num3, 47, false)) != 1) {
							DateFile.instance.SetEvent(new[] {
								0,
								num3,
								9527,
								num3
							}, true, true);
						}
						else {
							DateFile.instance.SetEvent(new[] {
								0,
								num3,
								9532,
								num3
							}, true, true);
						}
					}
					DateFile.instance.SetActorFameList(actorId, (num2 != 1) ? 407 : 408);
					TipsWindow.instance.SetTips(num6, new string[0], 500, -755f, -380f, 450, 100);
					break;
				}
				// Works like the case above, but filters only on field 20 and mianqi, uses 1000
				// favour, and raises event 9565 or 9570.
				case 1043:
				case 1044:
				{
					int num3 = 0;
					int num8 = int.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][7]);
					List<int> list6 = new List<int>();
					var list8 = new List<int>(DateFile.instance.HaveActor(storySystemPartId, storySystemPlaceId, true, false, false, false));
					if (list8.Count > 0) {
						for (int m = 0; m < list8.Count; m++) {
							int num9 = list8[m];
							int num10 = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num9, 20, false)));
							if ((num8 == 1 && num10 <= 5) || (num8 == 3 && (num10 <= 2 || num10 >= 8)) || num8 == 5 && num10 >= 5 || (DateFile.instance.GetActorMianQi(num9) >= 6000)) {
								continue;
							}
							list6.Add(num9);
						}
						if (list6.Count > 0) {
							num3 = list6[Random.Range(0, list6.Count)];
						}
					}
					if (num3 > 0) {
						int num7 = 1000 * Mathf.Max(100 + DateFile.instance.storyBuffs[-10] - DateFile.instance.storyDebuffs[-10], 0) / 100;
						DateFile.instance.ChangeFavor(num3, num2 != 1 ? num7 : -1000, true, true);
						if (int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(num3, 19, false)), 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(num3, 47, false)) != 1) {
							DateFile.instance.SetEvent(new[] {
								0,
								num3,
								9565,
								num3
							}, true, true);
						}
						else {
							DateFile.instance.SetEvent(new[] {
								0,
								num3,
								9570,
								num3
							}, true, true);
						}
					}
					DateFile.instance.SetActorFameList(actorId, (num2 != 1) ? 407 : 408);
					TipsWindow.instance.SetTips(num6, new string[0], 500, -755f, -380f, 450, 100);
					break;
				}
				default:
				{
					// On failure, category 9 continues to the normal handling below. Categories 13
					// and 14 show a tip naming a random injured or poisoned member, 15 adds a
					// debuff from story column 998, and any other category shows the plain failure
					// tip. All of these then return, after the story 9 bonus.
					if (num2 == 1) {
						var flag = true;
						var flag2 = true;
						switch (num5) {
							case 9:
								flag = false;
								flag2 = false;
								break;
							case 13:
							{
								flag = true;
								flag2 = false;
								int index = list2[Random.Range(0, list2.Count)];
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.GetActorName(index)
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 14:
							{
								flag = true;
								flag2 = false;
								int num11 = Random.Range(0, list3.Count);
								int num12 = list3[num11][0];
								int num13 = list3[num11][1];
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.GetActorName(num12),
									DateFile.instance.poisonDate[num13][0]
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 15:
							{
								flag = true;
								flag2 = false;
								string[] array2 = DateFile.instance.baseStoryDate[storySystemStoryId][998].Split('|');
								int num14 = Int32.Parse(array2[Random.Range(0, array2.Length)]);
								// Adds storyBuffDate field 1 to debuff key -id; the tip id comes
								// from the entry's field 4.
								DateFile.instance.storyDebuffs[-num14] += Int32.Parse(DateFile.instance.storyBuffDate[num14][1]);
								TipsWindow.instance.SetTips(Int32.Parse(DateFile.instance.storyBuffDate[num14][4]), new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.storyBuffDate[num14][2]
								}, 500, -755f, -380f, 450, 100);
								break;
							}
						}
						UpdateBuffSize();
						if (flag2) {
							TipsWindow.instance.SetTips(num6, new[] { DateFile.instance.storyTerrain[placeId][0] }, 500, -755f, -380f, 450, 100);
						}
						if (flag) {
							if (storySystemStoryId == 9) {
								int num15 = Random.Range(100, 200);
								DateFile.instance.gongFaExperienceP += num15;
								TipsWindow.instance.SetTips(9001, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									num15.ToString()
								}, 500, -755f, -380f, 450, 100);
							}
							return;
						}
					}
					// Categories 1-6 add to resource category - 1, but only for tip 1013: field *
					// 5 * level * multiplier(-2) / 100, ±15%, tripled for category 6. Example:
					// field 4, level 2 and multiplier 100 give 40, or about 120 for category 6.
					if (num5 <= 6) {
						if (num6 == 1013) {
							int num16 = (Int32.Parse(DateFile.instance.storyEventDate[eventId][num5]) * 5 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-2] - DateFile.instance.storyDebuffs[-2], 0)) / 100;
							num16 += num16 * Random.Range(-15, 16) / 100;
							if (num5 == 6) {
								num16 *= 3;
							}
							UIDate.instance.ChangeResource(actorId, num5 - 1, num16, false);
							TipsWindow.instance.SetTips(num6, new[] {
								DateFile.instance.storyTerrain[placeId][0],
								num16.ToString(),
								DateFile.instance.massageDate[7018][4].Split('|')[num5 - 1]
							}, 500, -755f, -380f, 450, 100);
						}
					}
					else {
						// Categories 7-16 act only on their own expected tip id; any other id does
						// nothing here.
						switch (num5) {
							case 7:
							{
								if (num6 != 1001) {
									break;
								}
								int num17 = Int32.Parse(DateFile.instance.storyEventDate[eventId][num5]);
								// Category 7 adds the event field's value to the plan points.
								AddPlanCost(num17);
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									num17.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 8:
							{
								if (num6 != 1015) {
									break;
								}
								var list9 = new List<int>();
								// Event field 999 lists "itemType&steps&chance" entries. chance is
								// scaled by multiplier(-3), and entries at 0 or less are dropped.
								// Each of min(level * steps / 10, steps) rolls at chance percent
								// raises the type id by one. Example: "100&10&30" at level 5 makes
								// five 30% rolls, giving 100 to 105.
								string[] array3 = DateFile.instance.storyEventDate[eventId][999].Split('|');
								foreach (string str in array3) {
									string[] array4 = str.Split('&');
									int type = int.Parse(array4[0]);
									int num18 = int.Parse(array4[1]);
									int num19 = int.Parse(array4[2]) * Mathf.Max(100 + DateFile.instance.storyBuffs[-3] - DateFile.instance.storyDebuffs[-3], 0) / 100;
									if (num19 > 0) {
										int num20 = Mathf.Clamp((int)(eventLevel * (num18 / 10f)), 0, num18);
										for (int n = 0; n < num20; n++) {
											if (Random.Range(0, 100) < num19) {
												type++;
											}
										}
										list9.Add(type);
									}
								}
								if (list9.Count > 0) {
									int type2 = list9[Random.Range(0, list9.Count)];
									int item = DateFile.instance.GetItem(actorId, type2, 1, true);
									TipsWindow.instance.SetTips(num6, new[] {
										DateFile.instance.storyTerrain[placeId][0],
										DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(item, 8)), DateFile.instance.GetItemDate(item, 0, false))
									}, 500, -755f, -380f, 450, 100);
								}
								break;
							}
							case 9:
							{
								// For battle outcomes, the map type is terrain field 201 and the
								// enemy team is drawn from story column 999. A negative entry
								// becomes 20001 + min(world level, 6).
								int num21 = Int32.Parse(DateFile.instance.storyTerrain[placeId][201]);
								string[] array5 = DateFile.instance.baseStoryDate[storySystemStoryId][999].Split('|');
								int num14 = Int32.Parse(array5[Random.Range(0, array5.Length)]);
								if (num14 < 0) {
									num14 = 20001 + Mathf.Min(DateFile.instance.GetWorldXXLevel(), 6);
								}
								int storyBattleDropItem = Int32.Parse(DateFile.instance.baseStoryDate[storySystemStoryId][994]);
								switch (num6) {
									// Tip 1019 adds a buff to one of attributes 61-66, worth level
									// * (100-250) / 100, or 81-86, worth level * (200-500) / 100,
									// then starts the fight. Example: level 4 with a roll of 175
									// adds 7.
									case 1019:
									{
										int num22 = 0;
										int num23 = 0;
										string text;
										if (Random.Range(0, 100) < 50) {
											num22 = Random.Range(61, 67);
											text = DateFile.instance.actorAttrDate[num22 - 61][0];
											num23 = eventLevel * Random.Range(100, 251) / 100;
										}
										else {
											num22 = Random.Range(81, 87);
											text = DateFile.instance.actorAttrDate[num22 - 75][0];
											num23 = eventLevel * Random.Range(200, 501) / 100;
										}
										DateFile.instance.storyBuffs[num22] += num23;
										TipsWindow.instance.SetTips(num6, new[] {
											DateFile.instance.storyTerrain[placeId][0],
											text,
											num23.ToString()
										}, 500, -755f, -380f, 450, 100);
										// The lead enemy is the first id in the team's field 1
										// list, or a random one for team 2004. With a drop item
										// set (column 994), there is a 20% chance of event 128
										// instead of the battle.
										string[] array6 = DateFile.instance.enemyTeamDate[num14][1].Split('|');
										int num24 = Int32.Parse(array6[0]);
										if (num14 == 2004) {
											num24 = Int32.Parse(array6[Random.Range(0, array6.Length)]);
										}
										if (storyBattleDropItem > 0 && Random.Range(0, 100) < 20) {
											DateFile.instance.SetEvent(new[] {
												0,
												num24,
												128,
												num24,
												storyBattleDropItem,
												num14,
												num21
											}, true, true);
										}
										else {
											StoryBattle(num14, num21, num24);
										}
										break;
									}
									// Tip 1020 works like 1019, but the attribute change goes to
									// the debuffs.
									case 1020:
									{
										int num25 = 0;
										int num26 = 0;
										string text2;
										if (Random.Range(0, 100) < 50) {
											num25 = Random.Range(61, 67);
											text2 = DateFile.instance.actorAttrDate[num25 - 61][0];
											num26 = eventLevel * Random.Range(100, 251) / 100;
										}
										else {
											num25 = Random.Range(81, 87);
											text2 = DateFile.instance.actorAttrDate[num25 - 75][0];
											num26 = eventLevel * Random.Range(200, 501) / 100;
										}
										DateFile.instance.storyDebuffs[num25] += num26;
										TipsWindow.instance.SetTips(num6, new[] {
											DateFile.instance.storyTerrain[placeId][0],
											text2,
											num26.ToString()
										}, 500, -755f, -380f, 450, 100);
										string[] array7 = DateFile.instance.enemyTeamDate[num14][1].Split('|');
										int num27 = Int32.Parse(array7[0]);
										if (num14 == 2004) {
											num27 = Int32.Parse(array7[Random.Range(0, array7.Length)]);
										}
										if (storyBattleDropItem > 0 && Random.Range(0, 100) < 20) {
											DateFile.instance.SetEvent(new[] {
												0,
												num27,
												128,
												num27,
												storyBattleDropItem,
												num14,
												num21
											}, true, true);
										}
										else {
											StoryBattle(num14, num21, num27);
										}
										break;
									}
									case 1023:
										TipsWindow.instance.SetTips(num6, new[] { DateFile.instance.storyTerrain[placeId][0] }, 500, -755f, -380f, 450, 100);
										break;
									case 1024:
									{
										// Tip 1024 injures a random team member whose id is above
										// 0.
										var list10 = new List<int>();
										for (int num28 = 0; num28 < 5; num28++) {
											int num29 = DateFile.instance.acotrTeamDate[num28];
											if (num29 > 0) {
												list10.Add(num29);
											}
										}
										int num30 = list10[Random.Range(0, list10.Count)];
										DateFile.instance.MakeRandInjury(num30, (Random.Range(0, 100) >= 75) ? 10 : 0, 100);
										TipsWindow.instance.SetTips(num6, new[] {
											DateFile.instance.storyTerrain[placeId][0],
											DateFile.instance.GetActorName(num30)
										}, 500, -755f, -380f, 450, 100);
										break;
									}
									case 1025:
									{
										// Tips 1025 and 1026 raise events 1206 and 1207 on actor
										// 7006 + (birthWorldId + 1) * 100; for example,
										// birthWorldId 2 gives 7306.
										int num31 = 7006 + (DateFile.instance.birthWorldId + 1) * 100;
										DateFile.instance.SetEvent(new[] {
											0,
											num31,
											1206,
											num31
										}, true, true);
										break;
									}
									case 1026:
									{
										int num32 = 7006 + (DateFile.instance.birthWorldId + 1) * 100;
										DateFile.instance.SetEvent(new[] {
											0,
											num32,
											1207,
											num32
										}, true, true);
										break;
									}
								}
								break;
							}
							case 10:
							{
								if (num6 != 1005) {
									break;
								}
								// Categories 10 and 11 give experience of field * 50 * level *
								// multiplier(-4) / 100, ±15%.
								int num33 = Int32.Parse(DateFile.instance.storyEventDate[eventId][num5]) * 50 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-4] - DateFile.instance.storyDebuffs[-4], 0) / 100;
								num33 += num33 * Random.Range(-15, 16) / 100;
								DateFile.instance.gongFaExperienceP += num33;
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									num33.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 11:
							{
								if (num6 != 1007) {
									break;
								}
								int num34 = Int32.Parse(DateFile.instance.storyEventDate[eventId][num5]) * 50 * eventLevel * Mathf.Max(100 + DateFile.instance.storyBuffs[-4] - DateFile.instance.storyDebuffs[-4], 0) / 100;
								num34 += num34 * Random.Range(-15, 16) / 100;
								DateFile.instance.gongFaExperienceP += num34;
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									num34.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 12:
							{
								if (num6 != 1003) {
									break;
								}
								// Category 12 adds max(level + buff[-6] - debuff[-6], 0) to the
								// main actor's field 706, stored back as a string.
								int num35 = Mathf.Max(eventLevel + DateFile.instance.storyBuffs[-6] - DateFile.instance.storyDebuffs[-6], 0);
								DateFile.instance.actorsDate[actorId][706] = (int.Parse(DateFile.instance.GetActorDate(actorId, 706, false)) + num35).ToString();
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									num35.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 13:
							{
								if (num6 != 1009) {
									break;
								}
								// Category 13 heals a random injury of a random injured member by
								// (10 + level * 5) * multiplier(-5) / 100, ±15%. It removes ten
								// times that amount from the injury and drops the injury at 0 or
								// below. Example: level 4 gives 30, so 300 is removed.
								int num36 = list2[Random.Range(0, list2.Count)];
								var list11 = new List<int>(DateFile.instance.actorInjuryDate[num36].Keys);
								int num37 = list11[Random.Range(0, list11.Count)];
								int num38 = (10 + eventLevel * 5) * Mathf.Max(100 + DateFile.instance.storyBuffs[-5] - DateFile.instance.storyDebuffs[-5], 0) / 100;
								num38 += num38 * Random.Range(-15, 16) / 100;
								DateFile.instance.actorInjuryDate[num36][num37] -= num38 * 10;
								if (DateFile.instance.actorInjuryDate[num36][num37] <= 0) {
									DateFile.instance.actorInjuryDate[num36].Remove(num37);
								}
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.GetActorName(num36),
									DateFile.instance.injuryDate[num37][0],
									num38.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 14:
							{
								if (num6 != 1011) {
									break;
								}
								int num39 = Random.Range(0, list3.Count);
								int num40 = list3[num39][0];
								int num41 = list3[num39][1];
								// Category 14 lowers poison field 51 + type by (20 + level * 10) *
								// multiplier(-5) / 100, ±15%, never below 0.
								int num42 = (20 + eventLevel * 10) * Mathf.Max(100 + DateFile.instance.storyBuffs[-5] - DateFile.instance.storyDebuffs[-5], 0) / 100;
								num42 += num42 * Random.Range(-15, 16) / 100;
								DateFile.instance.actorsDate[num40][51 + num41] = Mathf.Max(int.Parse(DateFile.instance.actorsDate[num40][51 + num41]) - num42, 0).ToString();
								TipsWindow.instance.SetTips(num6, new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.GetActorName(num40),
									DateFile.instance.poisonDate[num41][0],
									num42.ToString()
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 15:
							{
								if (num6 != 1017) {
									break;
								}
								// Category 15 adds a buff from story column 998, as in the failure
								// case, with the tip id from the entry's field 3.
								string[] array8 = DateFile.instance.baseStoryDate[storySystemStoryId][998].Split('|');
								int num14 = Int32.Parse(array8[Random.Range(0, array8.Length)]);
								DateFile.instance.storyBuffs[-num14] += Int32.Parse(DateFile.instance.storyBuffDate[num14][1]);
								TipsWindow.instance.SetTips(Int32.Parse(DateFile.instance.storyBuffDate[num14][3]), new[] {
									DateFile.instance.storyTerrain[placeId][0],
									DateFile.instance.storyBuffDate[num14][2]
								}, 500, -755f, -380f, 450, 100);
								break;
							}
							case 16:
							{
								if (num6 != 1027) {
									break;
								}
								// Category 16 clears a random active debuff. A negative key takes
								// its name from storyBuffDate field 999; an attribute key takes it
								// from actorAttrDate at key - 61 or key - 75.
								int num43 = list4[Random.Range(0, list4.Count)];
								DateFile.instance.storyDebuffs[num43] = 0;
								if (num43 < 0) {
									TipsWindow.instance.SetTips(num6, new[] {
										DateFile.instance.storyTerrain[placeId][0],
										DateFile.instance.storyBuffDate[Mathf.Abs(num43)][999]
									}, 500, -755f, -380f, 450, 100);
								}
								else {
									TipsWindow.instance.SetTips(num6, new[] {
										DateFile.instance.storyTerrain[placeId][0],
										DateFile.instance.actorAttrDate[num43 - ((num43 >= 80) ? 75 : 61)][0]
									}, 500, -755f, -380f, 450, 100);
								}
								break;
							}
						}
						UpdateBuffSize();
					}
					// Story 9 grants 100-199 extra experience after every outcome that reaches
					// this point.
					if (storySystemStoryId == 9) {
						int num44 = Random.Range(100, 200);
						DateFile.instance.gongFaExperienceP += num44;
						TipsWindow.instance.SetTips(9001, new[] {
							DateFile.instance.storyTerrain[placeId][0],
							num44.ToString()
						}, 500, -755f, -380f, 450, 100);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Opens the battle window. Only team 2004 builds an enemy list: the lead enemy first, then as
	/// many as field 12's second "|" part allows, drawn without repeats from the rest of field 1's
	/// list. Other teams pass null.
	/// </summary>
	private void StoryBattle(int battleId, int battleMapTyp, int mianEnemyId) {
		YesOrNoWindow.instance.ShwoWindowMask(StartBattle.instance.startBattleWindow.transform, true, 0.75f, 0.2f);
		List<int> list = null;
		switch (battleId) {
			case 2004:
				list = new List<int> { mianEnemyId };
				List<string> list2 = new List<string>(DateFile.instance.enemyTeamDate[battleId][1].Split('|'));
				int num = -1;
				// If the lead enemy appears more than once in the list, the last match is the one
				// removed.
				for (int i = 0; i < list2.Count; i++) {
					if (list.Contains(Int32.Parse(list2[i]))) {
						num = i;
					}
				}
				if (num != -1) {
					list2.Remove(list2[num]);
				}
				int num2 = Mathf.Min(list2.Count, Int32.Parse(DateFile.instance.enemyTeamDate[battleId][12].Split('|')[1]));
				for (int j = 0; j < num2; j++) {
					int index = Random.Range(0, list2.Count);
					list.Add(Int32.Parse(list2[index]));
					list2.Remove(list2[index]);
				}
				break;
		}
		StartBattle.instance.ShowStartBattleWindow(battleId, 0, battleMapTyp, list);
	}

	/// <summary>
	/// Adds plan points, keeping the total at 0 or above, and pops the label. SetUpdate(true) lets
	/// the pop run independently of Time.timeScale.
	/// </summary>
	private void AddPlanCost(int value) {
		planCost = Mathf.Max(planCost + value, 0);
		planText.text = DateFile.instance.SetColoer((planCost > 0) ? 20003 : 20002, string.Format("{0}×{1}", DateFile.instance.massageDate[757][0], planCost));
		planText.GetComponent<RectTransform>().DOScale(new Vector3(2.4f, 2.4f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
		planText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetUpdate(true).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Requests a plan for path type setIndex. It is ignored during a battle, the get-item window
	/// or a message. Choosing the active plan, or having no points, shows an info dialog; otherwise
	/// the choice is held in choosePlanIndex and confirmed through dialog 403.
	/// </summary>
	public void UsePlanCost(int setIndex) {
		if (DateFile.instance.battleStart || GetItemWindow.instance.getItemWindow.activeSelf || MassageWindow.instance.evenIsShowing) {
			return;
		}
		if (planIndex == setIndex) {
			YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[757][0], string.Format("{0}{1}{2}", DateFile.instance.massageDate[757][4].Split('|')[0], DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[1002][2].Split('|')[setIndex + 1], false), DateFile.instance.massageDate[757][4].Split('|')[1]), false, true);
		}
		else if (planCost <= 0) {
			YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[757][0], DateFile.instance.massageDate[757][3], false, true);
		}
		else {
			choosePlanIndex = setIndex;
			YesOrNoWindow.instance.SetYesOrNoWindow(403, DateFile.instance.massageDate[757][0], string.Format("{0}{1}{2}", DateFile.instance.massageDate[757][2].Split('|')[0], DateFile.instance.SetColoer(10002, string.Format("{0}{1}{2}", DateFile.instance.massageDate[10][0].Split('|')[0], DateFile.instance.massageDate[1002][2].Split('|')[setIndex + 1], DateFile.instance.massageDate[10][0].Split('|')[1]), false), DateFile.instance.massageDate[757][2].Split('|')[1]), false, true);
		}
	}

	/// <summary>
	/// reset=true clears the active plan (this is called after each move). reset=false spends one
	/// point and activates the plan chosen in UsePlanCost, on the Yes of its confirm (OnClick, id
	/// 403).
	/// </summary>
	public void SetPlanCost(bool reset = true) {
		if (reset) {
			planIndex = -1;
		}
		else {
			planCost--;
			planIndex = choosePlanIndex;
		}
		// The pending choice is cleared either way, and the team totals are redrawn so the planned
		// row shows its label.
		choosePlanIndex = -1;
		planText.text = DateFile.instance.SetColoer((planCost > 0) ? 20003 : 20002, string.Format("{0}×{1}", DateFile.instance.massageDate[757][0], planCost));
		UpdateTeamLevel();
	}

	/// <summary>
	/// Sets the singleton that other classes reach as StorySystem.instance.
	/// </summary>
	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Parks the menu at y 1000 and the item window at x 800, the off-screen ends of their tweens,
	/// and hides all three panels. The UI labels come from message 3001 field 0.
	/// </summary>
	private void Start() {
		storySystem.transform.localPosition = new Vector3(0f, 0f, 0f);
		toStoryMenu.transform.localPosition = new Vector3(0f, 1000f, 0f);
		itemWindow.transform.localPosition = new Vector3(800f, 0f, 0f);
		toStoryMenu.SetActive(false);
		storySystem.SetActive(false);
		itemWindow.SetActive(false);
		for (int i = 0; i < uiNameText.Length; i++) {
			uiNameText[i].text = DateFile.instance.massageDate[3001][0].Split('|')[i];
		}
		useItemButton.gameObject.SetActive(false);
		removeItemButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Terrain canvases live under a separate holder, so its position is copied from the map holder
	/// every frame to keep terrain under the nodes. Space starts a move through the same checks as
	/// the button.
	/// </summary>
	private void Update() {
		storyImageHolder.localPosition = storyMapHolder.localPosition;
		if (Input.GetKeyDown(KeyCode.Space)) {
			SotryDiskRotation();
		}
	}
}
