/*
 * Opens and closes the settlement screen over the world map, builds its list of places, and draws
 * the grid of building slots for one place. ShowHomeSystem checks its guards and slides the world
 * panels away, then the HomeSystemOpend coroutine shows the screen and fills the list through
 * SetHomeList or SetMapChooseList; CloseHomeSystem reverses this and clears the open flag. Every
 * building is an int array in DateFile.instance.homeBuildingsDate[part][place][key], and summing
 * their levels gives a place's favor and, from that, its slot cap. homeMapPartId and
 * homeMapPlaceId record which place MakeHomeMap drew, and the per-slot updates ignore any other
 * place. List entries are named "ListHome,part,place" so UpdateHomeSize can find them later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public partial class HomeSystem : MonoBehaviour
{
	public static HomeSystem instance;
	public int maxBuildingHp = 10;
	/// <summary>
	/// Together with homeMapPlaceId, names the place whose grid MakeHomeMap last drew;
	/// ShowHomeSystem resets both to -1, and UpdateHomePlace and UpdatePlaceSize return early for
	/// any other place.
	/// </summary>
	public int homeMapPartId = 0;
	public int homeMapPlaceId = 0;
	/// <summary>
	/// Key of the slot whose building window was last opened; set by ShowBuildingWindow and reset
	/// to -1 when the screen opens.
	/// </summary>
	public int homeMapbuildingIndex = 0;
	public Button homeSystemButton;
	public GameObject homeSystem;
	/// <summary>
	/// Guards ShowHomeSystem against a second open; only CloseHomeSystem sets it back to false.
	/// </summary>
	private bool isShowHomeSystem = false;
	/// <summary>
	/// Becomes true as soon as the building window starts sliding in, and false only once the close
	/// slide has finished.
	/// </summary>
	public bool buildingWindowOpend = false;
	public RectTransform buildingWindow;
	public Text[] uiTitles;
	public ToggleGroup buildingTypHolder;
	public GameObject[] buildingTyp;
	public RectTransform homeListHolder;
	public GameObject listHome;
	public RectTransform homeMapHolder;
	/// <summary>
	/// Slot views of the home grid, indexed by building key in UpdateHomePlace and UpdatePlaceSize,
	/// not only by position.
	/// </summary>
	public HomeBuilding[] allHomeBulding;
	private int buildingId = 0;
	public RectTransform buildingMassageWindow;
	public Text buildingName;
	public Text buildingMassage;
	public Image buildingImage;
	public Text buildingState;
	public Text needTimeText;
	public Text buildingLevelText;
	public Text buildingLevelUPText;
	public Text buildingLevelMoveText;
	public Text buildingNeedResourceText;
	public Text warehouseSizeText;
	public Text buildingHpText;
	public GameObject templeWindowButton;
	public GameObject openStudyWindowButton;
	public GameObject openMakeWindowButton;
	public GameObject showQuquBoxButton;
	public GameObject warehouseButton;
	public GameObject stopRemoveButton;
	public Text makButtonText;
	private readonly int skillUpUseTime = 1;
	public int makeTyp = 0;
	public Text makeStateText;
	public GameObject studyWindow;
	public GameObject templeBack;
	public GameObject gongfaBack;
	public GameObject shopMassageImage;
	public GameObject shopBootyIcon;
	public Transform shopMassageHolder;
	public Transform shopBootyHolder;
	public Scrollbar shopMassageScrollbar;
	/// <summary>
	/// Copied from element 12 of the shown building's data; a value above zero makes the building
	/// window start on toggle 4 instead of toggle 0.
	/// </summary>
	private int shopMassageSize = 0;
	private int scrollbarChange = 0;
	private const int maxShopLevel = 600;
	public GameObject[] needResource;
	public Text[] needResourceText;
	public Transform itemHolder;
	private int useItemId = 0;
	public Text newBuildingNameText;
	public Text newBuildingMassage;
	public Text newNeedTimeText;
	public Text haveMenpowerText;
	public Text needMenpowerText;
	public Text useMenpowerText;
	public Button useMenpowerUpButton;
	public Button useMenpowerDownButton;
	public Transform useMenpowerIconHolder;
	public Button canBuildingButton;
	private int needManpower1 = 0;
	private int useMenpower1 = 0;
	private bool bildingIdOk1 = false;
	private bool resourceOk1 = false;
	private bool menpowerOk1 = false;
	private bool buildingSizeOk1 = false;
	private bool onBuildingOk1 = false;
	private bool canBuildingOk1 = false;
	private int buildingTime1 = 0;
	private Dictionary<int, int> _needResource1;
	public GameObject[] buildingUpNeedResource;
	public Text[] buildingUpNeedResourceText;
	public Text buildingUpNameText;
	public Text buildingUpMassage;
	public Text buildingUpNeedTimeText;
	public Text buildingUpHaveMenpowerText;
	public Text buildingUpNeedMenpowerText;
	public Text buildingUpUseMenpowerText;
	public Button buildingUpUseMenpowerUpButton;
	public Button buildingUpUseMenpowerDownButton;
	public Transform buildingUpUseMenpowerIconHolder;
	public Button buildingUpCanBuildingButton;
	public Text levelChanageText;
	private int needManpower2 = 0;
	private int useMenpower2 = 0;
	private bool bildingIdOk2 = false;
	private bool bildingLevelOk2 = false;
	private bool resourceOk2 = false;
	private bool menpowerOk2 = false;
	private int buildingTime2 = 0;
	private Dictionary<int, int> _needResource2;
	public GameObject[] buildingRemoveGetResource;
	public Text[] buildingRemoveGetResourceText;
	public Text buildingRemoveNameText;
	public Text buildingRemoveMassage;
	public Text buildingRemoveNeedTimeText;
	public Text buildingRemoveHaveMenpowerText;
	public Text buildingRemoveNeedMenpowerText;
	public Text buildingRemoveUseMenpowerText;
	public Button buildingRemoveUseMenpowerUpButton;
	public Button buildingRemoveUseMenpowerDownButton;
	public Transform buildingRemoveUseMenpowerIconHolder;
	public Button buildingRemoveCanBuildingButton;
	public Text levelRemoveText;
	private int needManpower3 = 0;
	private int useMenpower3 = 0;
	private bool menpowerOk3 = false;
	private int buildingTime3 = 0;
	private Dictionary<int, int> _needResource3;
	public Toggle[] removeToggle;
	public int removeTyp = 0;
	public ActorFace homeActorFace;
	public GameObject workingActor;
	public GameObject buildingSkillIcon;
	public GameObject noActorBack;
	public GameObject actorFaceBack;
	public Text actorName;
	public Text actorGoodness;
	public Text actorMood;
	public Text actorFavor;
	public Text actorSamsara;
	public Text actorAge;
	public Text actorHealth;
	public Image actorHealthBar;
	public Text skillLevelText;
	public GameObject actorListWindow;
	public Transform listActorsHolder;
	public GameObject listActor;
	public Button canChanageActorButton;
	public Button removeActorButton;
	public GameObject skillTypBack;
	public GameObject favorChangeBack;
	public Text buildingPctNameText;
	public Text favorChangeText;
	public Image favorBar1;
	public Image favorBar2;
	public GameObject favorBack;
	public GameObject samsaraBack;
	public Image buildingPctBar;
	private List<int> newActorList;
	private int workingActorId = 0;
	public Text buildingMassageText;
	private int studyTyp = 0;
	private int studyIndex = 0;
	private int chooseStudyId = 0;
	private int chooseStudyValue = 0;
	private int studyActorId = 0;
	private int studyChooseTyp = 0;
	private int studySkillId = 0;
	public Text[] studyWindowName;
	public Text studyVauleText;
	public Text[] mianActorAgeText;
	public Image ageLevelBar;
	public RectTransform ageLevelBack;
	public ActorFace mianActorFace;
	public Text actorGenerationText;
	public Text actorNameText;
	public Text genderText;
	public Text charmText;
	public Text healthText;
	public Image healthBar;
	public Transform studyActorHolder;
	public GameObject studyActor;
	public RectTransform setStudyWindow;
	public Image setStudyWindowMask;
	public Transform gongFaHolder;
	public GameObject studygongFa;
	public Transform gongFaListHolder;
	public Button setGongFaButton;
	public Transform[] baseMianActorGongFa;
	public RectTransform SkillStudyWindow;
	public Toggle gongFaStudyToggle;
	public Toggle skillStudyToggle;
	public Transform[] baseMianActorSkill;
	public Transform skillListHolder;
	public Transform skillHolder;
	public GameObject studySkill;
	public int studySkillTyp = 0;
	public Image gongFaBackImage;
	public Image skillBackImage;
	public RectTransform[] studyWindowImage;
	public RectTransform[] studyWindowBack;
	public GameObject gongFaBaseBack;
	public Button gongFaLevelUpButton;
	public RectTransform gongFaLevel;
	public Text gongFaLevelBarText;
	public Image gongFaLevelBar;
	public Text gongFaNeedCostText;
	public Text gongFaTypText;
	public Text actorLevelText;
	public Text needLevelText;
	public Text gongFaNameText;
	public Text gongFaLevelText;
	public Text gongFaFLevelText;
	public GameObject gongFaIcon;
	public GameObject[] gongFaLevelParts;
	public Button removeGongFaButton;
	public Text[] levelUPNameText;
	public Button removeLevelUPButton;
	public Button StartLevelUPButton;
	public GameObject LevelUPBaseBack;
	public Text levelUPHpText;
	public Text levelUPSpText;
	public Image levelUPHpBar;
	public Image levelUPSpBar;
	public Text levelUPTypText;
	public Text levelUPSizeText;
	public Text levelUPUseExpText;
	public Text levelUPActorLevelText;
	public Text levelUPNeedLevelText;
	public GameObject levelUPIcon;
	public Text levelUPName;
	public Text levelUPLevelText;
	public Text levelUPFLevelText;
	public int levelUPSkillId = 0;

	public GameObject readBookBaseBack;
	public GameObject readBookIcon;
	public Text readBookName;
	public Text readBookLevelText;
	public Text readBookFLevelText;
	public Text[] pageNameText;
	public Image[] pageIcon;
	public Text[] readedPageText;
	public Text readTurnText;
	public Text bookTypText;
	public Text actorIntText;
	public Text needIntText;
	public Button startReadBookButton;
	public Button removeReadBookButton;
	public GameObject bookWindow;
	public Transform bookHolder;
	public GameObject bookIcon;
	public Button chooseBookButton;
	public Image setBookWindowMask;
	private int[] cacheCalcBaseNeed;
	public GameObject skillView;
	public GameObject skillNames;
	public int useValue = 0;
	public Transform[] baseHomeActorSkill;
	public GameObject[] skillViewSizeButton;
	public GameObject[] homeViewSizeButton;
	public Transform[] skillLevelTexts;
	public Transform[] skillNameTexts;
	public int readBookId = 0;
	public GameObject newBuildingWindowBack;
	public GameObject buildingUPWindowBack;
	public GameObject removeBuildingWindowBack;
	public GameObject shopWindowBack;
	private bool cacheCalcResourceUPValue = false;
	/// <summary>
	/// baseHome selects which list HomeSystemOpend builds. The world panels slide away at once, but
	/// the screen only becomes active after the coroutine's 0.25 s wait.
	/// </summary>
	public void ShowHomeSystem(bool baseHome)
	{
		// Opening is refused while the player is moving on the world map, and a second open is
		// ignored until CloseHomeSystem resets the flag.
		if (DateFile.instance.playerMoveing)
		{
			return;
		}
		if (isShowHomeSystem)
		{
			return;
		}
		isShowHomeSystem = true;
		// No place counts as drawn until MakeHomeMap runs again, so updates aimed at the
		// previously shown place are ignored.
		homeMapPartId = -1;
		homeMapPlaceId = -1;
		homeMapbuildingIndex = -1;
		if (skillView.activeSelf)
		{
			ShowSkillView();
		}
		TipsWindow.instance.showTipsTime = -100;
		if (StorySystem.instance.itemWindowIsShow)
		{
			StorySystem.instance.CloseItemWindow();
		}
		if (StorySystem.instance.toStoryIsShow)
		{
			StorySystem.instance.ClossToStoryMenu();
		}
		UIMove.instance.StoryUimove(false);
		UIMove.instance.MiniMapUimove(false);
		UIMove.instance.ChoosePlaceUimove(false);
		UIMove.instance.PlaceActorUimove(false);
		StartCoroutine(HomeSystemOpend(baseHome, 0.25f));
		// Tutorial step 203 swaps tutorial window 5 for 6 and then adds window 8 when the main
		// actor holds both item 5003 and item 1000002, or window 7 otherwise; step 400 swaps
		// window 0 for windows 1 and 2.
		if (DateFile.instance.teachingOpening > 0)
		{
			switch (DateFile.instance.teachingOpening)
			{
				case 203:
					Teaching.instance.RemoveTeachingWindow(5);
					Teaching.instance.SetTeachingWindow(6);
					// Only the keys of the returned item dictionary are kept, for the two Contains
					// checks.
					List<int> items = new List<int>(ActorMenu.instance.GetActorItems(DateFile.instance.MianActorID(), 0, false).Keys);
					if (items.Contains(5003) && items.Contains(1000002))
					{
						Teaching.instance.SetTeachingWindow(8);
					}
					else
					{
						Teaching.instance.SetTeachingWindow(7);
					}
					break;
				case 400:
					Teaching.instance.RemoveTeachingWindow(0);
					Teaching.instance.SetTeachingWindow(1);
					Teaching.instance.SetTeachingWindow(2);
					break;
			}
		}
	}
	IEnumerator HomeSystemOpend(bool baseHome, float waitTime)
	{
		// Real-time wait, so a zero Time.timeScale does not hold the screen back.
		yield return new WaitForSecondsRealtime(waitTime);
		UIMove.instance.StoryUimove(false);
		UIMove.instance.MiniMapUimove(false);
		UIMove.instance.ChoosePlaceUimove(false);
		YesOrNoWindow.instance.ShwoWindowMask(homeSystem.GetComponent<RectTransform>(), true, 0.75f, 0.2f, false);
		homeSystem.SetActive(true);
		EasyCursor.instance.SetPreviousCursor(false);
		// A base-home open shows the settlement list; otherwise the list holds only the current
		// world place (its entry draws the map and keeps the size text a build updates), hidden.
		if (!baseHome)
		{
			SetMapChooseList();
			UIMove.instance.HomeListUimove(false);
		}
		else
		{
			SetHomeList();
			UIMove.instance.HomeListUimove(true);
		}
	}
	/// <summary>
	/// Undoes ShowHomeSystem: removes the list, hides the screen and its mask, refreshes the world
	/// map and brings back the mini map, the place chooser and the actors of the chosen place.
	/// </summary>
	public void CloseHomeSystem()
	{
		TipsWindow.instance.showTipsTime = -100;
		UIMove.instance.HomeListUimove(false);
		RemoveHomeList();
		if (skillView.activeSelf)
		{
			ShowSkillView();
		}
		homeSystem.SetActive(false);
		isShowHomeSystem = false;
		YesOrNoWindow.instance.ShwoWindowMask(homeSystem.GetComponent<RectTransform>(), false, 0.75f, 0.2f, false);
		DateFile.instance.UpdateHomeMapShow();
		WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(true);
		UIMove.instance.MiniMapUimove(true);
		UIMove.instance.ChoosePlaceUimove(true);
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		if (DateFile.instance.teachingOpening > 0)
		{
			switch (DateFile.instance.teachingOpening)
			{
				// Both tutorial steps act on close only when the chosen world place id is 12.
				case 203:
					if (WorldMapSystem.instance.choosePlaceId == 12)
					{
						Teaching.instance.SetTeachingWindow(5);
						Teaching.instance.RemoveTeachingWindow(7);
						Teaching.instance.RemoveTeachingWindow(8);
					}
					break;
				case 400:
					if (WorldMapSystem.instance.choosePlaceId == 12)
					{
						Teaching.instance.SetTeachingWindow(0);
					}
					break;
			}
		}
	}
	/// <summary>
	/// The mask is shown before the window slides to x = 20. SetUpdate(true) runs the 0.2 s tween
	/// on unscaled time, so it still moves while the game is paused.
	/// </summary>
	private void OpenBuildingWindow()
	{
		TipsWindow.instance.showTipsTime = -100;
		YesOrNoWindow.instance.ShwoWindowMask(buildingWindow, true, 0.75f, 0.2f, false);
		buildingWindow.gameObject.SetActive(true);
		buildingWindow.DOAnchorPosX(20, 0.2f, false).SetEase(Ease.Linear).SetUpdate(true);
		buildingWindowOpend = true;
	}
	/// <summary>
	/// The open flag is cleared only in OnComplete, so ShowBuildingWindow refuses to reopen during
	/// the 0.2 s slide back to x = 1800.
	/// </summary>
	public void CloseBuildingWindow()
	{
		TipsWindow.instance.showTipsTime = -100;
		buildingWindow.DOAnchorPosX(1800, 0.2f, false).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate()
		{
			buildingWindow.gameObject.SetActive(false);
			buildingWindowOpend = false;
			YesOrNoWindow.instance.ShwoWindowMask(buildingWindow, false, 0.75f, 0.2f, false);
		});
	}
	/// <summary>
	/// Reads one building array: element 0 is the type row in basehomePlaceDate, element 1 is
	/// compared with that row's field 1, elements 3 to 6 block toggles 2 and 3, and element 12
	/// picks the starting toggle. partId and placeId are used only for this lookup.
	/// </summary>
	public void ShowBuildingWindow(int partId, int placeId, int buildingIndex)
	{
		if (buildingWindowOpend)
		{
			return;
		}
		OpenBuildingWindow();
		homeMapbuildingIndex = buildingIndex;
		int[] buildingData = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		// Field 31 of the type row is a '|'-separated list of toggle indices to show for this
		// building.
		string[] useTypList = DateFile.instance.basehomePlaceDate[buildingData[0]][31].Split('|');
		this.shopMassageSize = buildingData[12];
		this.buildingTypHolder.SetAllTogglesOff();
		// All toggles are turned off first so the group keeps no selection from the last building
		// before toggle 0 or toggle 4 is switched on.
		this.buildingTyp[((this.shopMassageSize <= 0) ? 0 : 4)].GetComponent<Toggle>().isOn = true;
		// The loop starts at 1, so toggle 0 always stays visible; the others come back only if
		// field 31 lists them.
		for (var j = 1; j < this.buildingTyp.Length; j++)
		{
			this.buildingTyp[j].SetActive(false);
		}
		for (var i = 0; i < useTypList.Length; i++)
		{
			this.buildingTyp[int.Parse(useTypList[i])].SetActive(true);
			if (int.Parse(useTypList[i]) == 2)
			{
				// Toggle 2 is disabled when the level reaches field 1 of the type row or any of
				// elements 3 to 6 is above zero; for example, a field 1 of "20" and a level of 20
				// disable it.
				if (buildingData[1] >= int.Parse(DateFile.instance.basehomePlaceDate[buildingData[0]][1]) || buildingData[3] > 0 || buildingData[4] > 0 || buildingData[5] > 0 || buildingData[6] > 0)
				{
					this.buildingTyp[int.Parse(useTypList[i])].GetComponent<Toggle>().interactable = false;
				}
				else
				{
					this.buildingTyp[int.Parse(useTypList[i])].GetComponent<Toggle>().interactable = true;
				}
			}
			if (int.Parse(useTypList[i]) == 3)
			{
				// Toggle 3 checks only elements 3 to 6, not the level.
				if (buildingData[3] > 0 || buildingData[4] > 0 || buildingData[5] > 0 || buildingData[6] > 0)
				{
					this.buildingTyp[int.Parse(useTypList[i])].GetComponent<Toggle>().interactable = false;
				}
				else
				{
					this.buildingTyp[int.Parse(useTypList[i])].GetComponent<Toggle>().interactable = true;
				}
			}
		}
		// Runs after the toggles are set and after buildingData[12] has been copied into
		// shopMassageSize.
		GetBuildingMassage();
		GetItem();
	}
	/// <summary>
	/// Returns early when the map is already at the origin, so no tween starts. This tween has no
	/// SetUpdate(true), so it follows Time.timeScale.
	/// </summary>
	public void RestMapView()
	{
		if (Mathf.Abs(homeMapHolder.localPosition.x) <= 0f && Mathf.Abs(homeMapHolder.localPosition.y) <= 0f)
		{
			return;
		}
		homeMapHolder.DOLocalMove(new Vector3(0, 0, 0), 0.3f, false);
	}
	/// <summary>
	/// Adds one toggle entry for each part/place whose baseHomeDate value is non-zero, all in the
	/// holder's ToggleGroup, showing name, favor and built/max count.
	/// </summary>
	private void SetHomeList()
	{
		RemoveHomeList();
		GameObject mainHome = null;
		List<int> partListKeys = new List<int>(DateFile.instance.baseHomeDate.Keys);
		for (int i = 0; i < partListKeys.Count; i++)
		{
			int partKey = partListKeys[i];
			List<int> placeListKeys = new List<int>(DateFile.instance.baseHomeDate[partKey].Keys);
			for (int j = 0; j < placeListKeys.Count; j++)
			{
				int placeKey = placeListKeys[j];
				if (DateFile.instance.baseHomeDate[partKey][placeKey] != 0)
				{
					GameObject _gameObject = UnityEngine.Object.Instantiate(this.listHome, Vector3.zero, Quaternion.identity);
					_gameObject.transform.SetParent(this.homeListHolder, false);
					// UpdateHomeSize finds the entry again by this exact name format.
					_gameObject.name = string.Format("ListHome,{0},{1}", partKey, placeKey);
					_gameObject.transform.Find("ListHomeNameText").GetComponent<Text>().text = DateFile.instance.GetNewMapDate(partKey, placeKey, 0);
					_gameObject.transform.Find("ListHomeFavorText").GetComponent<Text>().text = this.GetListHomeFavor(partKey, placeKey).ToString();
					_gameObject.transform.Find("ListHomeSizeText").GetComponent<Text>().text = string.Format("{0}/{1}", this.GetNowBuilding(partKey, placeKey), this.GetMaxBuilding(partKey, placeKey));
					_gameObject.GetComponent<Toggle>().group = this.homeListHolder.GetComponent<ToggleGroup>();
					// Field 96 non-zero marks the main home; if several places have it, the last
					// one visited wins.
					if (int.Parse(DateFile.instance.GetNewMapDate(partKey, placeKey, 96)) != 0)
					{
						mainHome = _gameObject;
					}
				}
			}
		}
		if (mainHome != null)
		{
			// The main home is moved to the top of the list and selected.
			mainHome.transform.SetSiblingIndex(0);
			mainHome.GetComponent<Toggle>().isOn = true;
		}
		else if (this.homeListHolder.childCount > 0)
		{
			// Before any village is owned the list stays empty.
			this.homeListHolder.GetChild(0).GetComponent<Toggle>().isOn = true;
		}
	}
	/// <summary>
	/// Builds a single selected entry for the place chosen on the world map, whether or not
	/// baseHomeDate marks it.
	/// </summary>
	private void SetMapChooseList()
	{
		RemoveHomeList();
		int partId = WorldMapSystem.instance.choosePartId;
		int placeId = WorldMapSystem.instance.choosePlaceId;
		int homeFavor = this.GetListHomeFavor(partId, placeId);
		GameObject _gameObject = UnityEngine.Object.Instantiate<GameObject>(this.listHome, Vector3.zero, Quaternion.identity);
		_gameObject.transform.SetParent(this.homeListHolder, false);
		_gameObject.name = string.Format("ListHome,{0},{1}", partId, placeId);
		_gameObject.transform.Find("ListHomeNameText").GetComponent<Text>().text = DateFile.instance.GetNewMapDate(partId, placeId, 0);
		_gameObject.transform.Find("ListHomeFavorText").GetComponent<Text>().text = homeFavor.ToString();
		_gameObject.transform.Find("ListHomeSizeText").GetComponent<Text>().text = string.Format("{0}/{1}", this.GetNowBuilding(partId, placeId), this.GetMaxBuilding(partId, placeId));
		_gameObject.GetComponent<Toggle>().group = this.homeListHolder.GetComponent<ToggleGroup>();
		_gameObject.GetComponent<Toggle>().isOn = true;
	}
	/// <summary>
	/// Indexing forward while destroying works because Object.Destroy takes effect after the
	/// current frame's update, so childCount and the child indices stay the same during the loop.
	/// </summary>
	private void RemoveHomeList()
	{
		for (int i = 0; i < this.homeListHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.homeListHolder.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// An entry for this place must exist in the list: Find returns null otherwise, and the chained
	/// Find then throws.
	/// </summary>
	public void UpdateHomeSize(int partId, int PlaceId)
	{
		this.homeListHolder.Find(string.Format("ListHome,{0},{1}", partId, PlaceId)).Find("ListHomeSizeText").GetComponent<Text>().text = string.Format("{0}/{1}", this.GetNowBuilding(partId, PlaceId), this.GetMaxBuilding(partId, PlaceId));
	}
	/// <summary>
	/// Counts only buildings whose element 2 is 1; empty slots and buildings in other states are
	/// not counted.
	/// </summary>
	private int GetNowBuilding(int partId, int placeId)
	{
		int count = 0;
		List<int> list = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId].Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int key = list[i];
			int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][key];
			if (array[2] == 1)
			{
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// Integer division by 5, plus 8 once favor is above zero: favor 0 gives 0, favor 37 gives 7 +
	/// 8 = 15.
	/// </summary>
	private int GetMaxBuilding(int partId, int placeId)
	{
		int favor = GetListHomeFavor(partId, placeId);
		return Mathf.Max(0, favor / 5 + ((favor <= 0) ? 0 : 8));
	}
	/// <summary>
	/// Starts from DateFile.instance.homeFavorAdd and, for each slot with a building type above
	/// zero, adds field 7 of the type row times the level (element 1). Convert.ToInt32 rounds
	/// halves to the nearest even number, so a factor of 0.5 at level 5 adds 2. A negative total
	/// returns 0.
	/// </summary>
	public int GetListHomeFavor(int partId, int placeId)
	{
		int favor = DateFile.instance.homeFavorAdd;
		List<int> list = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId].Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int key = list[i];
			int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][key];
			if (array[0] > 0)
			{
				favor += Convert.ToInt32(float.Parse(DateFile.instance.basehomePlaceDate[array[0]][7]) * array[1]);
			}
		}
		return Mathf.Max(0, favor);
	}
	/// <summary>
	/// Field 32 is the grid width and field 34 the background sprite index. Slot i takes the i-th
	/// key of the building dictionary in enumeration order, and UpdateHomePlace then indexes slots
	/// by that key. The dictionary therefore needs at least as many entries as visible slots.
	/// </summary>
	public void MakeHomeMap(int partId, int placeId)
	{
		// Set before the loop so the place checks in UpdateHomePlace and UpdatePlaceSize pass for
		// this place.
		homeMapPartId = partId;
		homeMapPlaceId = placeId;
		int gridExtent = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32));
		// Number of visible slots: a width of 5 gives 25, and slots 25 and up are hidden.
		int plane = gridExtent * gridExtent;
		int picture = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 34));
		this.homeSystem.GetComponent<Image>().sprite = GetSprites.instance.homeMapBack[picture];
		this.homeMapHolder.GetComponent<GridLayoutGroup>().constraintCount = gridExtent;
		List<int> buildingKeyList = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId].Keys);
		for (int i = 0; i < this.allHomeBulding.Length; i++)
		{
			if (i > plane - 1)
			{
				this.allHomeBulding[i].gameObject.SetActive(false);
			}
			else
			{
				int key = buildingKeyList[i];
				this.allHomeBulding[i].gameObject.SetActive(true);
				// The slot is named "HomeMapPlace,part,place,key".
				this.allHomeBulding[i].name = string.Format("HomeMapPlace,{0},{1},{2}", partId, placeId, key);
				this.allHomeBulding[i].UpdateBack();
				this.UpdateHomePlace(partId, placeId, key);
			}
		}
		this.UpdatePlaceSize(partId, placeId);
	}
	/// <summary>
	/// buildingIndex is a building key and is used directly as the index into allHomeBulding.
	/// </summary>
	public void UpdateHomePlace(int partId, int placeId, int buildingIndex)
	{
		if (partId != this.homeMapPartId)
		{
			return;
		}
		if (placeId != this.homeMapPlaceId)
		{
			return;
		}
		this.allHomeBulding[buildingIndex].UpdateBuilding();
	}
	/// <summary>
	/// Walks the same keys as MakeHomeMap and stops at the first index past the visible slots. It
	/// runs no place check of its own, but the calls it makes return early for a place that is not
	/// drawn.
	/// </summary>
	public void UpdateHomeAllPlace(int partId, int placeId)
	{
		int gridExtent = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32));
		int plane = gridExtent * gridExtent;
		List<int> list = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId].Keys);
		for (int i = 0; i < this.allHomeBulding.Length; i++)
		{
			if (i <= plane - 1)
			{
				int key = list[i];
				this.UpdateHomePlace(partId, placeId, key);
			}
			else
			{
				break;
			}
		}
		this.UpdatePlaceSize(partId, placeId);
	}
	/// <summary>
	/// A slot holding a building always shows its plot; its button shows when the place is a home
	/// (baseHomeDate non-zero) or the building's state is 3. An empty slot shows both only when the
	/// place is a home and a neighbouring key holds a building with a type and a state above zero.
	/// On a place that is not a home, every empty slot stays hidden.
	/// </summary>
	public void UpdatePlaceSize(int partId, int placeId)
	{
		if (partId != this.homeMapPartId)
		{
			return;
		}
		if (placeId != this.homeMapPlaceId)
		{
			return;
		}
		bool isNext = DateFile.instance.baseHomeDate[partId][placeId] != 0;
		Dictionary<int, int[]> buildingList = DateFile.instance.homeBuildingsDate[partId][placeId];
		List<int> list = new List<int>(buildingList.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int key = list[i];
			int[] building = buildingList[key];
			bool buttonShow = false;
			bool backShow = false;
			if (building[0] > 0)
			{
				backShow = true;
				if (isNext || building[2] == 3)
				{
					buttonShow = true;
				}
			}
			else
			{
				// Neighbour keys missing from this place's dictionary are skipped by the
				// ContainsKey check.
				foreach (int nearKey in GetBuildingNeighbor(partId, placeId, key, 2))
				{
					if (buildingList.ContainsKey(nearKey))
					{
						int[] nearBuilding = buildingList[nearKey];
						if (isNext && nearBuilding[0] > 0 && nearBuilding[2] > 0)
						{
							backShow = true;
							buttonShow = true;
						}
					}
				}
			}
			// Slots are indexed by building key here as well.
			this.allHomeBulding[key].buildingButton.SetActive(buttonShow);
			this.allHomeBulding[key].placeImage.gameObject.SetActive(backShow);
		}
	}
}
