/*
 * Drives the actor screen: it chooses which actors to list, opens and closes the panel, asks for
 * and carries out changes to the player's family, and turns numbers into coloured labels.
 * ShowActorMenu fills showActors from one of three sources, sets isEnemy and starts the
 * ActorMenuOpend coroutine. That coroutine shows the panel, builds the list and selects its first
 * entry. The isShowActorMenu flag blocks a second open until the coroutine finishes. acotrId names
 * the actor that the prompt and action methods work on. The prompt methods only open a yes/no
 * window, while the action methods change game data and then call CloseActorMenu.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class ActorMenu : MonoBehaviour
{
	public static ActorMenu instance;

	public Text actorMenuToggleNameText;

	public Transform actorMenuToggleName;

	public Transform actorToggleLine;

	private int[] equipBase0;

	private int[] equipBase1;

	private int[] equipBase2;

	private int[] equipBase3;

	private int[] equipBase4;

	public GameObject actorFameName;

	public GameObject samsaraFameName;

	public GameObject peopleFameName;

	public GameObject actorMenu;

	public Toggle actorTeamToggle;

	public Toggle actorAttrToggle;

	public Toggle actorEquipToggle;

	public Toggle actorPeopleToggle;

	public Toggle actorGongFaToggle;

	public Toggle actorMassageToggle;

	public GameObject closeButton;

	public GameObject setNewMianActorButton;

	public GameObject actorBackButton;

	public GameObject releaseActorButton;

	public GameObject actorTalkButton;

	public ActorFace[] teamActorFace;

	public GameObject[] teamManages;

	public Text[] teamActorName;

	public Text[] teamActorFavor;

	public Text[] teamActorSamsara;

	public Text[] teamAttackText;

	public Text[] teamDefText;

	public Text[] teamPlanText;

	public Transform[] actorAttackFeatureStarHolder;

	public Transform[] actorDefFeatureStarHolder;

	public Transform[] actorPlanFeatureStarHolder;

	public Transform[] teamListHolder;

	public GameObject[] teamListGameObject;

	public Transform teamListToggles;

	public Transform list1Toggles;

	public Transform list2Toggles;

	public Transform list3Toggles;

	public Transform list4Toggles;

	public Transform list5Toggles;

	public Text[] teamListToggle1Name;

	public Text[] teamListToggle2Name;

	public Text[] teamListToggle3Name;

	public Image[] teamDragDes;

	public GameObject teamDropEndGameObject;

	public GameObject teamOffGameObject;

	public Text[] teamResourcesText;

	public GameObject[] actorAttackFeatureStarIcons;

	public GameObject[] actorDefFeatureStarIcons;

	public GameObject[] actorPlanFeatureStarIcons;

	public RectTransform[] baseAttrStarHolder;

	public RectTransform listActorsHolder;

	public GameObject listActor;

	public Text familySizeText;

	/// <summary>
	/// Set from ShowActorMenu's final decision and reset to false by CloseActorMenu; in a battle it
	/// can become true even when the caller passed false.
	/// </summary>
	public bool isEnemy = false;

	public ActorFace mianActorFace;

	public Text actorGenerationText;

	public Text actorNameText;

	public Text charmText;

	public Text genderText;

	public Text fameText;

	public Text ageText;

	public Text goodnessText;

	public Text gangText;

	public Text gangLevelText;

	public Text[] baseAttrNames;

	public Text samsaraText;

	public Text favorText;

	public Text moodText;

	public Text strText;

	public Text conText;

	public Text agiText;

	public Text bonText;

	public Text intText;

	public Text patText;

	public Text defText;

	public Text mefText;

	public Text dirText;

	public Text bloText;

	public Text relText;

	public Text eveText;

	public RectTransform actorFeatureHolder;

	public GameObject actorFeature;

	public RectTransform actorFeatureStarHolder;

	public Text actorTalkText;

	public Text otherAttText;

	public GameObject[] gameLevelUpIcon;

	public GameObject[] gameLevelDownIcon;

	public Text[] actorValueText;

	public RectTransform samsaraActorsHolder;

	public GameObject samsaraActor;

	public Toggle samsaraToggle;

	public Toggle actorBaseAttrToggle;

	public ActorFace samsaraActorFace;

	public Text samsaraActorName;

	public Text samsaraActorGender;

	public Text samsaraActorChame;

	public Text samsaraActorGenerationText;

	public Text samsaraActorGangText;

	public Text samsaraActorGangLevelText;

	public Text samsaraActorGoodnessText;

	public Text samsaraActorFameText;

	public Text[] samsaraActorAttText;

	public Text[] samsaraActorAttName;

	public GameObject samsaraActorSkillButton;

	public GameObject samsaraActorGongFaButton;

	public Transform[] actorInjuryHolder;

	public Toggle[] actorInjuryToggles;

	public GameObject injuryBack;

	public Text healthText;

	public Image healthBar;

	public Text actorMianQiText;

	public RectTransform actorMianQiBack;

	public Image actorMianQiBar;

	public GameObject mianQiArrowLeft;

	public GameObject mianQiArrowRight;

	public RectTransform mianQiLeftAddBar;

	public RectTransform mianQiRightAddBar;

	public Text hpText;

	public Image hpBar;

	public Image battleHpBar;

	public Text spText;

	public Image spBar;

	public Image battleSpBar;

	public GameObject[] poisonImage;

	public RectTransform[] poisonDef;

	public Image[] poisonBar;

	public Image[] battlePoisonBar;

	public Text[] poisonText;

	public DOTweenAnimation heartImage;

	public DOTweenAnimation heartAnimations;

	public Transform[] skillIcons;

	public Transform[] skillLevelTexts;

	public Transform[] skillNameTexts;

	public Transform[] baseSkill;

	public Transform[] baseMianActorSkill;

	public GameObject skillNames;

	public RectTransform skillView;

	public GameObject actorSkillsToggle;

	public GameObject familySkillsToggle;

	public Text talentPText;

	public Text actorSkillDevelopText;

	public GameObject maxQiBack;

	public DOTweenAnimation maxQiAnimations;

	public Text[] qi5Text;

	public Text allQiText;

	public Text qiLevelText;

	public Text[] qiVauleText;

	public GameObject[] qiGongFa;

	public GameObject[] attackGongFa;

	public GameObject[] positioningGongFa;

	public GameObject[] defGongFa;

	public GameObject[] otherGongFa;

	public GameObject[] qiGongFaBack;

	public GameObject[] attackGongFaBack;

	public GameObject[] positioningGongFaBack;

	public GameObject[] defGongFaBack;

	public GameObject[] otherGongFaBack;

	public GameObject[] qiEquipGongFa;

	public GameObject[] attackEquipGongFa;

	public GameObject[] positioningEquipGongFa;

	public GameObject[] defEquipGongFa;

	public GameObject[] otherEquipGongFa;

	public Image qiGongFaIcon;

	public Text qiGongFaNameText;

	public Text qiGongFaLevelText;

	public Image qiGongFaLevelBar;

	public RectTransform qiGongFaLevel;

	public GameObject[] qiGongFaLevelUniversal;

	public GameObject[] qiGongFaMaxUniversalIcon;

	public GameObject[] qiGongFaUniversalIcon;

	public Button[] universalCanSet;

	public Button[] universalCantSet;

	public Button[] qiValueCanSet;

	public Button[] qiValueCantSet;

	public GameObject[] gongFaCostIcon;

	public Text[] useUniversalText;

	public RectTransform gongFaView;

	public GameObject closeGongFaViewButton;

	public GameObject equipGongFaViewButton;

	public GameObject removeGongFaViewButton;

	public Transform[] baseGongFa;

	public Transform[] baseMianActorGongFa;

	public Toggle[] equipGongFaTypToggle;

	public GameObject actorGongFasToggle;

	public GameObject equipGongFasToggle;

	public GameObject familyGongFasToggle;

	public Text experiencePText;

	public Text actorGongFaDevelopText;

	public Transform gongFaListHolder;

	public Transform gongFaHolder;

	public GameObject gongFa;

	public GameObject gongFaNoToggle;

	public Image gongFaBackImage;

	public GameObject[] addQivalueIcon;

	public Text actorMassageText;

	public Scrollbar actorMassageScrollbar;

	public Text pagSizeText;

	/// <summary>
	/// Constant limit of 40 for message entries; it is not read by any code here.
	/// </summary>
	private const int maxMassageSize = 40;

	private List<int> newTeamList = new List<int>();

	public Toggle mianActorToggle;

	public ActorFace mianActorPeopleFace;

	public GameObject actorPeopleFace;

	public Transform[] peopleHolder;

	public Transform[] enemyPeopleHolder;

	public Text[] peopleNameText;

	public Text[] enemyPeopleNameText;

	public ToggleGroup peopleGroup;

	public Text PeopleActorPlaceText;

	public Text peopleActorNameText;

	public Text peopleActorGenerationText;

	public Text peopleAgeText;

	public Text peopleGenderText;

	public Text peopleCharmText;

	public Text peopleGoodnessText;

	public Text peopleFameText;

	public Text peopleGangText;

	public Text peopleGangLevelText;

	public Text peopleSamsaraText;

	public Text peopleFavorText;

	public Text peopleMoodText;

	public Text peopleHealthText;

	public Image peopleHealthBar;

	public ActorFace peopleActorFace;

	public Text[] actorResource;

	public Text[] resourceName;

	public Text itemActorAge;

	public Text itemActorHealth;

	public Image itemActorHealthBar;

	public Transform[] itemsHolder;

	public GameObject itemIcon;

	public GameObject itemIconNoToggle;

	public GameObject itemIconNoDrag;

	public List<Image> useItemDes;

	public int choseItemId;

	public Text[] hobbyAndAbhorText;

	public ActorFace itemActorFace;

	public Text actorItemSize;

	public Toggle actorSmallInjuryToggle;

	public RectTransform[] equipHolders;

	public GameObject equip;

	public GameObject equipOff;

	public Toggle[] equipToggles;

	public List<Image> equipDes;

	public Image[] equipIcons;

	public Text[] equipNameText;

	public Text[] equipHpText;

	public Text equipWeightText;

	public Text[] baseAttChangeText;

	public Text[] defAttChangeText;

	public Text[] maxHspChangeText;

	public GameObject actorTeam;

	public GameObject actorEquips;

	public GameObject actorItems;

	public GameObject actorSkills;

	public GameObject skillViewBack;

	public GameObject actorGongFa;

	public GameObject actorPeople;

	public GameObject actorMassage;

	public GameObject gongFaEquipViewBack;

	public DragObject[] equipDropDes;

	public Image equipOffBack;

	public DragObject[] teamDropDes;

	public Image teamOffBack;

	public Text[] titleNameText;

	public bool cantChanageTeam = false;

	public bool teamDropEnd = false;

	public bool teamOffEnd = false;

	public bool sortTeamList1Typ = false;

	public bool sortTeamList2Typ = false;

	public bool sortTeamList3Typ = false;

	public bool sortTeamList4Typ = false;

	public bool sortTeamList5Typ = false;

	/// <summary>
	/// The actor that SetNewMianActor, SetActorBack, SetReleaseActor and their actions use, and the
	/// one ActorTalk(-1) talks to.
	/// </summary>
	public int acotrId = 0;

	public int itemTyp = 0;

	public int equipTyp = 0;

	public int injuryTyp = 0;

	public int actorMenuIndex = 1;

	public int gongFaViewTyp = 0;

	public int equipGongFaTyp = 0;

	public int equipGongFaId = 0;

	public int GongFaBaseTyp = 0;

	private bool canChooseGongFa = false;

	private List<string> showMassage = new List<string>();

	private int showMassageIndex = 0;

	public bool itemDes1End = false;

	public bool itemDes2End = false;

	public bool itemDes3End = false;

	public bool equipOffEnd = false;

	/// <summary>
	/// Set true when ShowActorMenu starts and cleared only at the end of ActorMenuOpend, so calls
	/// made during the opening delay are ignored.
	/// </summary>
	private bool isShowActorMenu = false;

	/// <summary>
	/// Actor ids for the left-hand list, rebuilt on every ShowActorMenu call; ActorMenuOpend
	/// selects an entry only when it is non-empty.
	/// </summary>
	private List<int> showActors = new List<int>();

	/// <summary>
	/// A fixed table of 21 ids kept in this exact order; nothing in this code indexes into it.
	/// </summary>
	private int[] otherAttrIds = new int[21]
	{
		1101, 1102, 1103, 1104, 1105, 71, 72, 73, 92, 93,
		94, 95, 96, 1107, 1108, 1106, 23, 1110, 22, 1109,
		1111
	};

	/// <summary>
	/// Picks the actors to show and opens the menu. In battle it uses the enemy or own battler
	/// list, outside battle the message window's actors for enemies or the family for the player.
	/// Nothing happens while the menu is already opening or while the player is moving.
	/// </summary>
	public void ShowActorMenu(bool enemy)
	{
		if (!isShowActorMenu && !DateFile.instance.playerMoveing)
		{
			// The close button is hidden while a new main actor has to be chosen, so the menu
			// cannot be dismissed without a choice.
			closeButton.SetActive(DateFile.instance.setNewMianActor ? false : true);
			// The enemyTeamId 4 battle case also removes teaching window 0 and hides the close
			// button, which overrides the line above.
			if (DateFile.instance.battleStart && StartBattle.instance.enemyTeamId == 4)
			{
				Teaching.instance.RemoveTeachingWindow(0);
				closeButton.SetActive(false);
			}
			isShowActorMenu = true;
			showActors.Clear();
			if (enemy)
			{
				if (DateFile.instance.battleStart)
				{
					for (int i = 0; i < DateFile.instance.enemyBattlerIdDate.Count; i++)
					{
						showActors.Add(DateFile.instance.enemyBattlerIdDate[i]);
					}
				}
				else
				{
					for (int j = 0; j < MassageWindow.instance.massageActors.Count; j++)
					{
						showActors.Add(MassageWindow.instance.massageActors[j]);
					}
				}
			}
			else if (DateFile.instance.battleStart)
			{
				// Battler slots holding an id of zero or below are skipped, so showActors holds
				// only filled slots in their original order.
				for (int k = 0; k < DateFile.instance.actorBattlerIdDate.Count; k++)
				{
					int num = DateFile.instance.actorBattlerIdDate[k];
					if (num > 0)
					{
						showActors.Add(DateFile.instance.actorBattlerIdDate[k]);
					}
				}
				// If the first own battler is not the main actor, the view is treated as an enemy
				// view, and the team toggle below is disabled. This reads showActors[0] and so
				// expects at least one filled slot.
				if (showActors[0] != DateFile.instance.MianActorID())
				{
					enemy = true;
				}
			}
			else
			{
				// Copies the family before filtering it, and leaves out any family member who is
				// also listed as an enemy battler.
				List<int> family = new List<int>(DateFile.instance.GetFamily(true, true));
				for (int l = 0; l < family.Count; l++)
				{
					int num2 = family[l];
					if (num2 > 0 && !DateFile.instance.enemyBattlerIdDate.Contains(num2))
					{
						showActors.Add(family[l]);
					}
				}
			}
			isEnemy = enemy;
			// Only the player's own, non-enemy view may open the team tab.
			actorTeamToggle.interactable = (!enemy ? true : false);
			TipsWindow.instance.showTipsTime = -100;
			if (StorySystem.instance.itemWindowIsShow)
			{
				StorySystem.instance.CloseItemWindow();
			}
			if (StorySystem.instance.toStoryIsShow)
			{
				StorySystem.instance.ClossToStoryMenu();
			}
			// Outside battle the main GUI is hidden first and the panel opens after 0.2 s. In
			// battle it opens on the next frame with no delay.
			if (!DateFile.instance.battleStart)
			{
				UIMove.instance.CloseGUI();
				StartCoroutine(ActorMenuOpend(0.2f));
			}
			else
			{
				StartCoroutine(ActorMenuOpend(0f));
			}
		}
	}

	/// <summary>
	/// Opens the menu once the delay has passed: the panel and its mask, the list of showActors,
	/// and the first actor of the sorted list selected. Clears the guard set in ShowActorMenu.
	/// </summary>
	private System.Collections.IEnumerator ActorMenuOpend(float waitTime)
	{
		// Realtime waiting is not affected by Time.timeScale, so the menu still opens when game
		// time is slowed or paused.
		yield return new WaitForSecondsRealtime(waitTime);
		actorMenu.SetActive(true);
		YesOrNoWindow.instance.ShwoWindowMask(actorMenu.transform, true, 0.75f, 0.2f, false);
		SetActorList();
		if (showActors.Count > 0)
		{
			Transform firstActor = listActorsHolder.GetChild(0);
			firstActor.GetComponent<Toggle>().isOn = true;
			// The list entry's object name is split on commas and field 1 is parsed as the actor
			// id. For example, a name "x,105" selects actor 105. A name without a comma or with a
			// non-numeric field would throw here.
			SetActorAttr(int.Parse(firstActor.name.Split(',')[1]));
		}
		// Cleared last, so ShowActorMenu stays blocked until the list exists and the first actor
		// is selected.
		isShowActorMenu = false;
	}

	public void CloseActorMenu()
	{
		isEnemy = false;
		TipsWindow.instance.showTipsTime = -100;
		// Matches ShowActorMenu: the main GUI is restored only when it was hidden, which is
		// outside battle.
		if (!DateFile.instance.battleStart)
		{
			UIMove.instance.ShowGUI();
		}
		// When the battle start window is open for enemyTeamId 4, closing the menu raises the
		// event window for key {0, -1, 13423}.
		if (StartBattle.instance.startBattleWindow.activeSelf && StartBattle.instance.enemyTeamId == 4)
		{
			int[] key = new int[3] { 0, -1, 13423 };
			MassageWindow.instance.SetEventWindow(key, true);
		}
		// At teaching step 102, once the main actor's field 311 parses to a positive number, two
		// teaching windows are removed, the step moves to 103 and event 13017 is queued.
		// GetActorDate returns text, so a non-numeric value would throw in int.Parse.
		if (DateFile.instance.teachingOpening == 102 && int.Parse(DateFile.instance.GetActorDate(DateFile.instance.MianActorID(), 311, false)) > 0)
		{
			Teaching.instance.RemoveTeachingWindow(1);
			Teaching.instance.RemoveTeachingWindow(5);
			DateFile.instance.teachingOpening = 103;
			int[] key2 = new int[3] { 0, -1, 13017 };
			DateFile.instance.SetEvent(key2, true, true);
		}
		// The list, injuries, items and equipment are torn down before the panel is hidden, so the
		// next open starts from empty holders.
		RemoveActorList();
		RemoveActorInjury();
		RemoveAllItems();
		RemoveAllEquips();
		actorMenu.SetActive(false);
		YesOrNoWindow.instance.ShwoWindowMask(actorMenu.transform, false, 0.75f, 0.2f, false);
	}

	public void SetNewMianActor()
	{
		// The chosen actor is stored in chooseNewActor before the prompt opens, so the later
		// action can read it even if acotrId changes.
		DateFile.instance.chooseNewActor = acotrId;
		// Message 201/3 is split on '|'. Parts 1 and 2 go before and after the actor's name, and
		// part 0 is passed separately to the window. For example, "T|Make |?" gives the text "Make
		// " + name + "?".
		string text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[201][3].Split('|')[1], DateFile.instance.GetActorName(DateFile.instance.chooseNewActor, false, false), DateFile.instance.massageDate[201][3].Split('|')[2]);
		YesOrNoWindow.instance.SetYesOrNoWindow(701, DateFile.instance.massageDate[201][3].Split('|')[0], text, true, true);
	}

	public void NewMianActor()
	{
		// Commits the main-actor change, queues event {0, -1, 17} and then closes the menu, which
		// also clears isEnemy and the lists.
		DateFile.instance.SetNewMianActor(false);
		int[] key = new int[3] { 0, -1, 17 };
		DateFile.instance.SetEvent(key, true, true);
		CloseActorMenu();
	}

	public void SetActorBack()
	{
		// Same prompt layout as SetNewMianActor, using message 201/4 and window id 702.
		string text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[201][4].Split('|')[1], DateFile.instance.GetActorName(acotrId, false, false), DateFile.instance.massageDate[201][4].Split('|')[2]);
		YesOrNoWindow.instance.SetYesOrNoWindow(702, DateFile.instance.massageDate[201][4].Split('|')[0], text, true, true);
	}

	public void ActorBack()
	{
		// The actor leaves the family with reason 16 and is then placed on a random neighbour of
		// the main actor's current place.
		DateFile.instance.FamilyActorLeave(acotrId, 16);
		List<int> list = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0));
		// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
		// Count-1. The neighbour list must not be empty.
		int num = list[UnityEngine.Random.Range(0, list.Count)];
		DateFile.instance.MoveToPlace(DateFile.instance.mianPartId, num, acotrId, false);
		// The event key names the actor twice, as both its second and its fourth entry.
		int[] key = new int[4] { 0, acotrId, 101, acotrId };
		DateFile.instance.SetEvent(key, true, true);
		// The manpower display is refreshed because the family has shrunk.
		UIDate.instance.UpdateManpower();
		CloseActorMenu();
	}

	public void SetReleaseActor()
	{
		// Same prompt layout again, using message 201/5 and window id 703.
		string text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[201][5].Split('|')[1], DateFile.instance.GetActorName(acotrId, false, false), DateFile.instance.massageDate[201][5].Split('|')[2]);
		YesOrNoWindow.instance.SetYesOrNoWindow(703, DateFile.instance.massageDate[201][5].Split('|')[0], text, true, true);
	}

	public void ReleaseActor()
	{
		int fellowActor = DateFile.instance.MianActorID();
		// Unlike ActorBack, this removes the actor's family entry and field 27 directly, without
		// calling FamilyActorLeave.
		DateFile.instance.actorFamilyDate.Remove(acotrId);
		DateFile.instance.actorsDate[acotrId].Remove(27);
		List<int> list = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0));
		int num = list[UnityEngine.Random.Range(0, list.Count)];
		DateFile.instance.MoveToPlace(DateFile.instance.mianPartId, num, acotrId, false);
		// Adds fame entry 107 to the main actor, not to the released actor.
		DateFile.instance.SetActorFameList(fellowActor, 107, 1, 0);
		// The SetBadSocial result picks the event: 119 when it returns true, 118 otherwise.
		if (MassageWindow.instance.SetBadSocial(acotrId, fellowActor, 401))
		{
			int[] key = new int[4] { 0, acotrId, 119, acotrId };
			DateFile.instance.SetEvent(key, true, true);
		}
		else
		{
			int[] key2 = new int[4] { 0, acotrId, 118, acotrId };
			DateFile.instance.SetEvent(key2, true, true);
		}
		UIDate.instance.UpdateManpower();
		CloseActorMenu();
	}

	public void ActorTalk(int teamId)
	{
		// teamId -1 means the actor shown now. Any other value is an index into acotrTeamDate, and
		// an id of zero or below leaves the message window closed.
		int key = ((teamId == -1) ? acotrId : DateFile.instance.acotrTeamDate[teamId]);
		if (key > 0)
		{
			MassageWindow.instance.SetActorMassage(key);
		}
	}

	/// <summary>
	/// Returns a colour string from massageDate for big compared with half of small, using integer
	/// division. Both zero gives 20002, big at least half gives 20010, and any other positive big
	/// gives 10005. For example, big 3 and small 10 gives 3 &lt; 5, so the result is 10005. A big
	/// of zero or below with a non-zero small keeps the default, 20004.
	/// </summary>
	public string Color1(int big, int small)
	{
		string result = DateFile.instance.massageDate[20004][0];
		if (big == 0 && small == 0)
		{
			result = DateFile.instance.massageDate[20002][0];
		}
		else if (big >= small / 2)
		{
			result = DateFile.instance.massageDate[20010][0];
		}
		else if (big > 0)
		{
			result = DateFile.instance.massageDate[10005][0];
		}
		return result;
	}

	public string Color2(string text)
	{
		// Parses the text as an int, so non-numeric input throws. The lower bands are tested
		// first, then the upper ones from the top down. Values from 41 to 59 keep the default
		// label, which is part 0. For example, 70 fails every test up to ">= 60" and gets colour
		// 20004 with part 6.
		int num = int.Parse(text);
		string result = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[25][3].Split('|')[0], false);
		if (num <= 0)
		{
			result = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[25][3].Split('|')[1], false);
		}
		else if (num <= 20)
		{
			result = DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[25][3].Split('|')[2], false);
		}
		else if (num <= 40)
		{
			result = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[25][3].Split('|')[3], false);
		}
		else if (num >= 100)
		{
			result = DateFile.instance.SetColoer(20009, DateFile.instance.massageDate[25][3].Split('|')[4], false);
		}
		else if (num >= 80)
		{
			result = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[25][3].Split('|')[5], false);
		}
		else if (num >= 60)
		{
			result = DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[25][3].Split('|')[6], false);
		}
		return result;
	}

	/// <summary>
	/// The reverse of Color1. When a is at most half of b the result is 20010, when a is still
	/// below b it is 10005, and otherwise it is the default. For example, a 4 and b 10 gives 4
	/// &lt;= 5, so the result is 20010. Both zero gives 20002.
	/// </summary>
	public string Color3(int a, int b)
	{
		string result = DateFile.instance.massageDate[20004][0];
		if (a == 0 && b == 0)
		{
			result = DateFile.instance.massageDate[20002][0];
		}
		else if (a <= b / 2)
		{
			result = DateFile.instance.massageDate[20010][0];
		}
		else if (a < b)
		{
			result = DateFile.instance.massageDate[10005][0];
		}
		return result;
	}

	/// <summary>
	/// Values of zero or below are greyed with 20002. Everything else uses 20004.
	/// </summary>
	private string Color4(int num)
	{
		string result = DateFile.instance.massageDate[20004][0];
		if (num <= 0)
		{
			result = DateFile.instance.massageDate[20002][0];
		}
		return result;
	}

	public string Color5(int num, bool otherMassage = true, int level = -1)
	{
		// num2 is the 100% reference of 30000, so the band limits work out to 7500, 15000, 22500,
		// 37500 and 52500.
		int num2 = 30000;
		string result = "";
		// A level from 0 to 6 forces its band no matter what num is, and -1 means the band is
		// picked from num. Any other level matches no branch and returns an empty string. If
		// otherMassage is false, the label is num/300 followed by "%", so 30000 shows as "100%".
		if ((level == -1 && num <= 0) || level == 0)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[25][2].Split('|')[0], false) : DateFile.instance.SetColoer(20010, num / 300 + "%", false));
		}
		else if ((level == -1 && num <= num2 * 25 / 100) || level == 1)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[25][2].Split('|')[1], false) : DateFile.instance.SetColoer(20002, num / 300 + "%", false));
		}
		else if ((level == -1 && num <= num2 * 50 / 100) || level == 2)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(20003, DateFile.instance.massageDate[25][2].Split('|')[2], false) : DateFile.instance.SetColoer(20003, num / 300 + "%", false));
		}
		else if ((level == -1 && num <= num2 * 75 / 100) || level == 3)
		{
			// Worked case: num 20000 with level -1 is above 15000 and not above 22500, so it lands
			// here. That gives colour 20004 with label part 3, or "66%" when otherMassage is
			// false.
			result = (otherMassage ? DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[25][2].Split('|')[3], false) : DateFile.instance.SetColoer(20004, num / 300 + "%", false));
		}
		else if ((level == -1 && num <= num2 * 125 / 100) || level == 4)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[25][2].Split('|')[4], false) : DateFile.instance.SetColoer(20005, num / 300 + "%", false));
		}
		else if ((level == -1 && num <= num2 * 175 / 100) || level == 5)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(10006, DateFile.instance.massageDate[25][2].Split('|')[5], false) : DateFile.instance.SetColoer(10006, num / 300 + "%", false));
		}
		else if ((level == -1 && num > num2 * 175 / 100) || level == 6)
		{
			result = (otherMassage ? DateFile.instance.SetColoer(20009, DateFile.instance.massageDate[25][2].Split('|')[6], false) : DateFile.instance.SetColoer(20009, num / 300 + "%", false));
		}
		return result;
	}

	public string Color7(int num)
	{
		// Bands are symmetric around zero in steps of 25. The negative side is tested first, so
		// -60 stops at "<= -50" and gets 20007. Values from -24 to 24 keep the default, part 0
		// with colour 20002.
		string result = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[25][4].Split('|')[0], false);
		if (num <= -75)
		{
			result = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[25][4].Split('|')[1], false);
		}
		else if (num <= -50)
		{
			result = DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[25][4].Split('|')[2], false);
		}
		else if (num <= -25)
		{
			result = DateFile.instance.SetColoer(10005, DateFile.instance.massageDate[25][4].Split('|')[3], false);
		}
		else if (num >= 75)
		{
			result = DateFile.instance.SetColoer(20009, DateFile.instance.massageDate[25][4].Split('|')[4], false);
		}
		else if (num >= 50)
		{
			result = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[25][4].Split('|')[5], false);
		}
		else if (num >= 25)
		{
			result = DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[25][4].Split('|')[6], false);
		}
		return result;
	}

	public string Color8(int a, int b)
	{
		// a at or above b gives 20010, a at least half of b gives 10005, and both zero gives
		// 20002. For example, a 6 and b 10 fails 6 >= 10 but passes 6 >= 5, so the result is
		// 10005. Lower values keep 20003.
		string result = DateFile.instance.massageDate[20003][0];
		if (a == 0 && b == 0)
		{
			result = DateFile.instance.massageDate[20002][0];
		}
		else if (a >= b)
		{
			result = DateFile.instance.massageDate[20010][0];
		}
		else if (a >= b / 2)
		{
			result = DateFile.instance.massageDate[10005][0];
		}
		return result;
	}

	public Color LevelColor(int level)
	{
		// Levels from 1 to 9 map to indexes 0 to 8. Lower levels are clamped to index 0 and higher
		// ones to 8, so level 0 and level 12 still return a colour.
		return DateFile.instance.levelColor[Mathf.Clamp(level - 1, 0, 8)];
	}
}
