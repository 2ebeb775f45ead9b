/*
 * Builds and runs a pre-battle screen. ShowStartBattleWindow stores the enemy team id and optional
 * rosters, then calls UpdateStartBattle. That method reads the team's row in
 * DateFile.instance.enemyTeamDate to pick or create up to five enemies, fills the player side,
 * sets up per-battler tables and works out an experience reward and two "first level" scores from
 * each side's star counts. UpdateBattlePlan then compares the player's score, lowered by the
 * chosen item and toggle costs, against the enemy's to pick the sprites shown on each side.
 * DOTween tweens are built paused in Start and played forward on open and backwards on close.
 * OpenBattleWindow spends the chosen items and hands control to BattleSystem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartBattle : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other systems reach this component through it, so only one instance should
	/// exist in the scene.
	/// </summary>
	public static StartBattle instance;
	public GameObject startBattleWindow;

	public RectTransform startActor;
	public RectTransform startEnemy;
	public RectTransform startTitle;
	public RectTransform startTypButton;

	public Image battleTitle;
	public Text actorName;
	public Text enemyName;

	public Text actorFirstLevel;
	public Text enemyFirstLevel;
	public Image actorFirst;
	public Image enemyFirst;

	public GameObject[] enemyTeamBattler;
	public GameObject[] actorTeamBattler;

	public Transform[] actorPlanHolder;
	public Transform[] enemyPlanHolder;

	public Text actorPlanSize;
	public Text enemyPlanSize;

	public Text itemUseFirstLevelText;
	public Text[] firstLevelUse1;
	public Toggle[] firstBattleTyp1;
	public Text[] firstLevelUse2;
	public Toggle[] firstBattleTyp2;

	/// <summary>
	/// True while the item picker is open; UpdateItems sets it and CloseItemWindow clears it.
	/// </summary>
	public bool itemWindowIsShow = false;
	public Image useItemIcon;
	public GameObject itemWindow;
	public Transform itemHolder;
	public Button useItemButton;
	public Button removeItemButton;
	public GameObject itemMask;
	public GameObject itemIcon;

	public Image enemyUseItemIcon;
	public Text enemyUseItemCost;

	public GameObject mianBack;
	public GameObject battleTypButton1;
	public GameObject battleTypButton2;
	public Button startBattleButton;
	public Button showActorButton;
	public Button showEnemyButton;
	public GameObject showActorButtonText;
	public GameObject showEnemyButtonText;
	/// <summary>
	/// Index of the background sprite folder, chosen in ShowStartBattleWindow from the team row or
	/// the caller's map type.
	/// </summary>
	public int battleMapTyp = 0;

	public Image battleMianBack;
	public Image battleBaseBack;
	public Image battleMiddleBack;
	public Image battleLeftBack;
	public Image battleBottomBack;
	public Image startBattleMianBack;
	public Image startBattleBaseBack;
	public Image startBattleMiddleBack;
	public Image startBattleLeftBack;
	public Image startBattleBottomBack;

	/// <summary>
	/// Result of the last UpdateBattlePlan comparison: 0 when the player's level is higher, 1 when
	/// lower, 2 when equal.
	/// </summary>
	public int actorFirstTyp = 0;
	/// <summary>
	/// Read from column 8 of the team row; when positive, enemies after the leader add a quarter of
	/// their experience to battleGetExp.
	/// </summary>
	public int changeEnemyObbs = 0;
	/// <summary>
	/// Cost (item field 402) of the item the player picked, or 0; UpdateBattlePlan subtracts it
	/// from firstLevel.
	/// </summary>
	public int itemUseFirstLevel = 0;
	public int useFirstTyp = 0;
	/// <summary>
	/// Player's level after the item and selected-toggle costs are removed; GetItem uses it to
	/// colour each item's cost.
	/// </summary>
	public int firstLevel = 0;
	public int actorUseItemId = 0;
	public int enemyUseItemId = 0;

	public GameObject[] loseIcon;
	public GameObject[] deadIcon;

	public ActorFace[] actorActorFace;
	public ActorFace[] enemyActorFace;

	/// <summary>
	/// Guards ShowStartBattleWindow against re-entry; it is cleared 0.25 s later in
	/// StartBattleWindowOpend, so calls in that gap are ignored.
	/// </summary>
	private bool startBattleIsShow = false;
	/// <summary>
	/// Enemy side's score from star counts, lowered by the cost of any item the enemy picks; toggle
	/// costs are percentages of it.
	/// </summary>
	private int enemyplanLevel = 0;
	public int enemyTeamId = 0;
	public int battleTyp = 0;
	/// <summary>
	/// Read from column 23 of the team row; 100 or more switches the screen to the dead icons and
	/// title sprite 3.
	/// </summary>
	public int battleLoseTyp = 100;
	/// <summary>
	/// Set only in UpdateStartBattle: starts at 100, adds enemy experience, then scales by column
	/// 16 of the team row.
	/// </summary>
	public int battleGetExp = 0;

	/// <summary>
	/// Optional caller-supplied rosters; when null, UpdateStartBattle draws the enemies from the
	/// team row and the player side from acotrTeamDate.
	/// </summary>
	private List<int> mianEnemyIds = new List<int>();
	private List<int> otherEnemyIds = new List<int>();
	private int[] mianActorIds = new int[5];

	/// <summary>
	/// Builds a paused tween that slides the player panel to x -480. Auto-kill is off so the same
	/// tween can be replayed forward and backwards each time the window opens and closes.
	/// SetUpdate(true) makes it run on unscaled time.
	/// </summary>
	private void SetStartActor()
	{
		Tweener t = startActor.DOLocalMoveX(-480f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
		t.SetAutoKill(false);
		t.Pause();
		return;
	}

	/// <summary>
	/// Same as SetStartActor, but slides the enemy panel to x 480.
	/// </summary>
	private void SetStartEnemy()
	{
		Tweener t = startEnemy.DOLocalMoveX(480f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
		t.SetAutoKill(false);
		t.Pause();
		return;
	}

	/// <summary>
	/// Builds a paused, reusable tween that moves the item window to x 0. It has no
	/// SetUpdate(true), so it follows Time.timeScale, unlike the other four.
	/// </summary>
	private void SetItemWindow()
	{
		Tweener t = itemWindow.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.2f).SetEase(Ease.OutBack);
		t.SetAutoKill(false);
		t.Pause();
		return;
	}

	/// <summary>
	/// Builds a paused, reusable tween that moves the title to y 300 on unscaled time.
	/// </summary>
	private void SetStartTitle()
	{
		Tweener t = startTitle.DOLocalMoveY(300f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
		t.SetAutoKill(false);
		t.Pause();
		return;
	}

	/// <summary>
	/// Builds a paused, reusable tween that moves the battle type buttons to y 0 on unscaled time.
	/// </summary>
	private void SetStartTypButton()
	{
		Tweener t = startTypButton.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
		t.SetAutoKill(false);
		t.Pause();
		return;
	}

    /// <summary>
    /// Entry point for a battle. The team id indexes enemyTeamData; typ picks the title sprite. The
    /// optional lists replace the rosters that would otherwise come from the team row and the
    /// player team. The window itself appears 0.25 s later through Invoke, after other menus are
    /// closed.
    /// </summary>
    public void ShowStartBattleWindow(int teamId, int typ, int mapTyp, List<int> mianEIds = null, List<int> otherEIds = null, int[] mianAIds = null)
	{
		if (!this.startBattleIsShow)
		{
			// Resets the shared battle data and flags before anything reads them. inToBattle is
			// cleared here so OpenBattleWindow can run once for this battle.
			DateFile.instance.ResetBattleDate();
			this.startBattleIsShow = true;
			DateFile.instance.battleStart = true;
			DateFile.instance.inToBattle = false;
			this.enemyTeamId = teamId;
			this.battleTyp = typ;
			this.mianEnemyIds = mianEIds;
			this.otherEnemyIds = otherEIds;
			this.mianActorIds = mianAIds;
			// Column 14 of the team row can fix the map; -1 means use the caller's mapTyp. For
			// example, "-1" with mapTyp 3 gives 3, and "5" gives 5 whatever mapTyp is.
			int tempMapInt = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][14]);
			this.battleMapTyp = (tempMapInt == -1) ? mapTyp : tempMapInt;
			// Teams 2, 3 and 4 get disabled show-actor and show-enemy buttons. UpdateBattlePlan
			// also locks their battle type toggles, and team 4 re-enables the actor button later
			// in ShowTeachingEvent.
			if (this.enemyTeamId == 2 || this.enemyTeamId == 3 || this.enemyTeamId == 4)
			{
				this.showActorButton.interactable = false;
				this.showEnemyButton.interactable = false;
				this.showActorButtonText.SetActive(false);
				this.showEnemyButtonText.SetActive(false);
			}
			else
			{
				this.showActorButton.interactable = true;
				this.showEnemyButton.interactable = true;
				this.showActorButtonText.SetActive(true);
				this.showEnemyButtonText.SetActive(true);
			}
			// Builds all roster and score data while the window is still hidden, so it is complete
			// before the fade-in starts.
			this.UpdateStartBattle();
			if (StorySystem.instance.itemWindowIsShow)
			{
				StorySystem.instance.CloseItemWindow();
			}
			if (StorySystem.instance.toStoryIsShow)
			{
				StorySystem.instance.ClossToStoryMenu();
			}
			UIMove.instance.CloseGUI();
			// Invoke looks the method up by its string name, so renaming StartBattleWindowOpend
			// breaks this call silently.
			base.Invoke("StartBattleWindowOpend", 0.25f);
		}
	}

	/// <summary>
	/// Second half of opening. It releases the re-entry guard, shows the mask and fades every
	/// Graphic under mianBack in from alpha 0. It plays the four panel tweens built in Start, then
	/// hides the home and world map views.
	/// </summary>
	private void StartBattleWindowOpend()
	{
		this.startBattleIsShow = false;
		YesOrNoWindow.instance.ShwoWindowMask(this.startBattleWindow.transform, true, 0.75f, 0.2f, false);
		Component[] tempComponents = this.mianBack.GetComponentsInChildren<Component>();
		foreach (Component tempComponent in tempComponents)
		{
			if (tempComponent is Graphic)
			{
				(tempComponent as Graphic).CrossFadeAlpha(0f, 0f, true);
				(tempComponent as Graphic).CrossFadeAlpha(1f, 0.2f, true);
			}
		}
		this.startBattleWindow.SetActive(true);
		this.startActor.DOPlayForward();
		this.startEnemy.DOPlayForward();
		this.startTitle.DOPlayForward();
		this.startTypButton.DOPlayForward();
		DateFile.instance.SystemAudioPlay(4, 0, 1f);
		if (HomeSystem.instance.homeSystem.activeSelf)
		{
			HomeSystem.instance.CloseHomeSystem();
		}
		// The world map is hidden only if neither the home system nor the story system is still
		// active after the check above.
		if (!HomeSystem.instance.homeSystem.activeSelf && !StorySystem.instance.storySystem.activeSelf)
		{
			WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(false);
		}
		return;
	}

	/// <summary>
	/// Fades and plays the panel tweens backwards. Deactivation waits 0.5 s, longer than the 0.2 s
	/// tweens and fade, so they can finish while the window is still active.
	/// </summary>
	public void CloseStartBattleWindow()
	{
		YesOrNoWindow.instance.ShwoWindowMask(this.startBattleWindow.transform, false, 0.75f, 0.2f, false);
		Component[] tempComponents = this.mianBack.GetComponentsInChildren<Component>();
		foreach (Component tempComponent in tempComponents)
		{
			if (tempComponent is Graphic)
			{
				(tempComponent as Graphic).CrossFadeAlpha(0f, 0.2f, true);
			}
		}
		this.startActor.DOPlayBackwards();
		this.startEnemy.DOPlayBackwards();
		this.startTitle.DOPlayBackwards();
		this.startTypButton.DOPlayBackwards();
		base.Invoke("StartBattleWindowClosed", 0.5f);
		return;
	}

	private void StartBattleWindowClosed()
	{
		this.startBattleWindow.SetActive(false);
		return;
	}

	/// <summary>
	/// Rebuilds the whole pre-battle state for enemyTeamId in a fixed order. It clears old icons
	/// and rosters, sets the lose mode and background, then picks the enemies and the player side.
	/// After that it seeds favor, builds battler tables, works out experience, sets the enemy score
	/// and item, and finally runs UpdateBattlePlan. Later steps read enemyBattlerIdDate and
	/// actorBattlerIdDate, so they must be filled first.
	/// </summary>
	private void UpdateStartBattle()
	{
		this.RemoveStarIcon();
		DateFile.instance.enemyBattlerIdDate.Clear();
		DateFile.instance.actorBattlerIdDate.Clear();
		BattleSystem.instance.BaseInitialize();
		// Removes the temporary actors -11 to -15; enemies created below get ids -11 - q from
		// their roster position.
		DateFile.instance.RemoveActor(new List<int>
		{
			-11,
			-12,
			-13,
			-14,
			-15
		}, true, false, true);
		this.battleLoseTyp = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][23]);
		// loseIcon and deadIcon must each hold at least two entries, one per side.
		if (this.battleLoseTyp >= 100)
		{
			this.battleTitle.sprite = GetSprites.instance.battleTypSprite[3];
			for (int i = 0; i < 2; i++)
			{
				this.loseIcon[i].SetActive(false);
				this.deadIcon[i].SetActive(true);
			}
		}
		else
		{
			this.battleTitle.sprite = GetSprites.instance.battleTypSprite[this.battleTyp];
			for (int j = 0; j < 2; j++)
			{
				this.loseIcon[j].SetActive(true);
				this.deadIcon[j].SetActive(false);
			}
			// Only 50 and 75 move the lose icons; any other value under 100 leaves them where they
			// were.
			if (this.battleLoseTyp == 50)
			{
				this.loseIcon[0].transform.localPosition = new Vector3(0f, 0f);
				this.loseIcon[1].transform.localPosition = new Vector3(0f, 0f);
			}
			else if (this.battleLoseTyp == 75)
			{
				this.loseIcon[0].transform.localPosition = new Vector3(143.5f, 0f);
				this.loseIcon[1].transform.localPosition = new Vector3(143.5f, 0f);
			}
		}
		// Loads every sprite under BattleBack_ plus the map number; the folder must hold at least
		// five sprites, used in the order below for both the battle and the start screen.
		Sprite[] backSprites = (Sprite[])Resources.LoadAll<Sprite>("Graphics/BattleSystem/BattleBack_" + this.battleMapTyp).Clone();
		this.battleMianBack.sprite = backSprites[0];
		this.battleLeftBack.sprite = backSprites[1];
		this.battleBottomBack.sprite = backSprites[2];
		this.battleBaseBack.sprite = backSprites[3];
		this.battleMiddleBack.sprite = backSprites[4];
		this.startBattleMianBack.sprite = backSprites[0];
		this.startBattleLeftBack.sprite = backSprites[1];
		this.startBattleBottomBack.sprite = backSprites[2];
		this.startBattleBaseBack.sprite = backSprites[3];
		this.startBattleMiddleBack.sprite = backSprites[4];
		List<int> tempActorIds = new List<int>();
		if (this.mianEnemyIds == null)
		{
			// Column 1 holds '|'-separated enemy ids. Column 12 holds "min|max", and both are
			// capped at the number of candidates.
			List<string> tempMianEnemyIdSp = new List<string>(DateFile.instance.enemyTeamDate[this.enemyTeamId][1].Split(new char[]
			{
				'|'
			}));
			int tempMinInt = Mathf.Min(tempMianEnemyIdSp.Count, int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][12].Split(new char[]
			{
				'|'
			})[0]));
			int tempMaxInt = Mathf.Min(tempMianEnemyIdSp.Count, int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][12].Split(new char[]
			{
				'|'
			})[1]));
			// Example: 4 candidates and "2|3" gives min 2 and max 3. Two distinct ids are drawn,
			// then one more with a 35% chance. Capping max at the candidate count ensures there
			// are always ids left to draw. Removal goes by value, so a duplicated id string loses
			// its first copy.
			if (tempMinInt != 0)
			{
				for (int k = 0; k < tempMinInt; k++)
				{
					int tempRint = UnityEngine.Random.Range(0, tempMianEnemyIdSp.Count);
					tempActorIds.Add(int.Parse(tempMianEnemyIdSp[tempRint]));
					tempMianEnemyIdSp.Remove(tempMianEnemyIdSp[tempRint]);
				}
				if (tempMaxInt > tempMinInt)
				{
					int tempInt = tempMaxInt - tempMinInt;
					for (int l = 0; l < tempInt; l++)
					{
						if (UnityEngine.Random.Range(0, 100) < 35)
						{
							int tempRint2 = UnityEngine.Random.Range(0, tempMianEnemyIdSp.Count);
							tempActorIds.Add(int.Parse(tempMianEnemyIdSp[tempRint2]));
							tempMianEnemyIdSp.Remove(tempMianEnemyIdSp[tempRint2]);
						}
					}
				}
			}
			else
			{
				// A min of 0 takes every candidate in listed order, with no random draw.
				for (int m = 0; m < tempMianEnemyIdSp.Count; m++)
				{
					tempActorIds.Add(int.Parse(tempMianEnemyIdSp[m]));
				}
			}
		}
		else
		{
			for (int n = 0; n < this.mianEnemyIds.Count; n++)
			{
				tempActorIds.Add(this.mianEnemyIds[n]);
			}
		}
		// Column 10 is the percent chance for each positive id in the other-enemy list.
		int tempIProbability = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][10]);
		if (this.otherEnemyIds == null)
		{
			string[] tempOtherEnemyIdSp = DateFile.instance.enemyTeamDate[this.enemyTeamId][2].Split(new char[]
			{
				'|'
			});
			for (int o = 0; o < tempOtherEnemyIdSp.Length; o++)
			{
				string tempString = tempOtherEnemyIdSp[o];
				int tempInt2 = int.Parse(tempString);
				// A negative id is added every time, as the entry of xxList at |id| - 1 (for
				// example -2 takes xxList[1]). Zero is skipped, and a positive id passes only when
				// Random.Range(0, 100) is below the percent.
				if (tempInt2 < 0)
				{
					tempActorIds.Add(DateFile.instance.xxList[Mathf.Abs(tempInt2) - 1]);
				}
				else if (tempInt2 != 0 && UnityEngine.Random.Range(0, 100) < tempIProbability)
				{
					tempActorIds.Add(tempInt2);
				}
			}
		}
		else
		{
			// Same rules as the branch above, applied to the caller's list instead of column 2.
			for (int p = 0; p < this.otherEnemyIds.Count; p++)
			{
				int tempInt3 = this.otherEnemyIds[p];
				if (tempInt3 < 0)
				{
					tempActorIds.Add(DateFile.instance.xxList[Mathf.Abs(tempInt3) - 1]);
				}
				else if (tempInt3 != 0 && UnityEngine.Random.Range(0, 100) < tempIProbability)
				{
					tempActorIds.Add(tempInt3);
				}
			}
		}
		int tempRapeTyp = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][7]);
		// Column 7 is shifted down by one unless it is zero: 3 becomes 2 and 0 stays 0. The result
		// is passed to MakeXXEnemy.
		tempRapeTyp = ((tempRapeTyp == 0) ? 0 : (tempRapeTyp - 1));
		// Each candidate becomes one enemy instance by one of three routes. Actor field 6 equal to
		// 2 uses MakeXXEnemy. Field 8 equal to 1 uses the existing actor as-is. Any other nonzero
		// id is made from its preset data under the temporary id -11 - q. A zero id adds nothing
		// but still advances q.
		for (int q = 0; q < tempActorIds.Count; q++)
		{
			int tempInt4 = tempActorIds[q];
			if (int.Parse(DateFile.instance.GetActorDate(tempInt4, 6, false)) == 2)
			{
				DateFile.instance.enemyBattlerIdDate.Add(DateFile.instance.MakeXXEnemy(tempInt4, tempRapeTyp, int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][15]) == 0));
			}
			else if (int.Parse(DateFile.instance.GetActorDate(tempInt4, 8, false)) == 1)
			{
				// An existing actor taken as an enemy is removed from any of the five player team
				// slots by setting them to -1, so it cannot be on both sides.
				for (int r = 0; r < 5; r++)
				{
					if (DateFile.instance.acotrTeamDate[r] == tempInt4)
					{
						DateFile.instance.acotrTeamDate[r] = -1;
					}
				}
				DateFile.instance.enemyBattlerIdDate.Add(tempInt4);
			}
			else if (tempInt4 != 0)
			{
				// Preset field 8 decides the path: if it is a key of enemyRandDate the enemy comes
				// from MakeRandEnemy, otherwise from MakeNewActor.
				if (DateFile.instance.enemyRandDate.ContainsKey(int.Parse(DateFile.instance.presetActorDate[tempInt4][8])))
				{
					DateFile.instance.enemyBattlerIdDate.Add(DateFile.instance.MakeRandEnemy(tempInt4, -11 - q));
				}
				else
				{
					DateFile.instance.enemyBattlerIdDate.Add(DateFile.instance.MakeNewActor(tempInt4, int.Parse(DateFile.instance.presetActorDate[tempInt4][7]) == 1, -11 - q, -1, -1, null, null, null, null, 20));
				}
			}
			// At most five enemies are kept; candidates after the fifth are ignored.
			if (DateFile.instance.enemyBattlerIdDate.Count >= 5)
			{
				break;
			}
		}
		// The player side is the five team slots, where -1 or any negative id marks an empty slot
		// that later loops skip.
		if (this.mianActorIds == null)
		{
			for (int s = 0; s < 5; s++)
			{
				DateFile.instance.actorBattlerIdDate.Add(DateFile.instance.acotrTeamDate[s]);
			}
		}
		else
		{
			for (int t = 0; t < this.mianActorIds.Length; t++)
			{
				DateFile.instance.actorBattlerIdDate.Add(this.mianActorIds[t]);
			}
		}
		DateFile.instance.enemyFavor.Clear();
		// Column 9 is a percent of 30000. Each enemy gets that value ±20%, since Random.Range(-20,
		// 21) on ints excludes 21. Example: column 9 = 50 gives favor 15000, and a roll of 10
		// gives 16500.
		int favor = 30000 * int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][9]) / 100;
		for (int u = 0; u < DateFile.instance.enemyBattlerIdDate.Count; u++)
		{
			int instanceId = DateFile.instance.enemyBattlerIdDate[u];
			int tempInt5 = favor + favor * UnityEngine.Random.Range(-20, 21) / 100;
			DateFile.instance.enemyFavor.Add(instanceId, tempInt5);
		}
		// UpdateBattler needs both rosters filled; it also refills the injury, poison and qi
		// tables through UpdateActorHSQP.
		this.UpdateBattler();
		this.battleGetExp = 100;
		this.changeEnemyObbs = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][8]);
		// Example: leader 200, two others 80 each, changeEnemyObbs > 0 gives 100 + 200 + 20 + 20 =
		// 340. Column 16 = 150 then makes battleGetExp 510. With changeEnemyObbs at 0, only the
		// base 100 and the leader count.
		for (int v = 0; v < DateFile.instance.enemyBattlerIdDate.Count; v++)
		{
			int tempInt6 = this.GetActorExp(DateFile.instance.enemyBattlerIdDate[v]);
			if (v == 0)
			{
				this.battleGetExp += tempInt6;
			}
			else if (this.changeEnemyObbs > 0)
			{
				this.battleGetExp += tempInt6 * 25 / 100;
			}
		}
		this.battleGetExp = this.battleGetExp * int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][16]) / 100;
		int tempInt7 = 0;
		int tempInt8 = 0;
		int[] tempInts = new int[2];
		// Fewer enemies raise the multiplier on the leader's stars: 3 enemies give 6 - 3 = 3.
		int tempInt9 = 6 - DateFile.instance.enemyBattlerIdDate.Count;
		this.enemyPlanSize.text = "×" + tempInt9;
		// SetTeamActorStar returns {kind, count}. Counts of kind 1 and kind 2 are summed apart,
		// the leader's count times the multiplier. Example with multiplier 3: leader kind 1 count
		// 2 gives 6, a second enemy kind 2 count 3 gives 3, so enemyplanLevel = |6 - 3| = 3.
		for (int w = 0; w < this.enemyTeamBattler.Length; w++)
		{
			if (w < DateFile.instance.enemyBattlerIdDate.Count)
			{
				tempInts = ActorMenu.instance.SetTeamActorStar(DateFile.instance.enemyBattlerIdDate[w], 3);
				if (tempInts[1] > 0)
				{
					if (tempInts[0] == 1)
					{
						tempInt7 += ((w != 0) ? tempInts[1] : (tempInts[1] * tempInt9));
					}
					else if (tempInts[0] == 2)
					{
						tempInt8 += ((w != 0) ? tempInts[1] : (tempInts[1] * tempInt9));
					}
				}
			}
		}
		this.enemyplanLevel = Mathf.Abs(tempInt7 - tempInt8);
		// Toggle 0 always costs 0. Toggle x costs battleTypeData[x][1] percent of enemyplanLevel,
		// at least 1. The second set uses rows 100 + x. All toggles are reset and index 0 is
		// switched on in each set.
		for (int x = 0; x < this.firstLevelUse1.Length; x++)
		{
			this.firstLevelUse1[x].text = ((x != 0) ? ("-" + Mathf.Max(1, this.enemyplanLevel * int.Parse(DateFile.instance.battleTypDate[x][1]) / 100)) : "-0");
			this.firstBattleTyp1[x].isOn = false;
			this.firstLevelUse2[x].text = ((x != 0) ? ("-" + Mathf.Max(1, this.enemyplanLevel * int.Parse(DateFile.instance.battleTypDate[100 + x][1]) / 100)) : "-0");
			this.firstBattleTyp2[x].isOn = false;
		}
		this.firstBattleTyp1[0].isOn = true;
		this.firstBattleTyp2[0].isOn = true;
		this.enemyUseItemId = 0;
		this.enemyUseItemIcon.sprite = GetSprites.instance.itemSprites[0];
		this.enemyUseItemCost.text = "-0";
		// When column 11 is nonzero, the enemy leader may bring one item. Candidates are its
		// positive item keys with item field 401 equal to 1 and cost (field 402) no higher than
		// enemyplanLevel. One is picked at random and its cost is taken from enemyplanLevel.
		if (int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][11]) != 0)
		{
			List<int> tempItemsId = new List<int>();
			List<int> tempKeys = new List<int>(DateFile.instance.actorItemsDate[DateFile.instance.enemyBattlerIdDate[0]].Keys);
			for (int y = 0; y < tempKeys.Count; y++)
			{
				int tempKey = tempKeys[y];
				if (tempKey > 0)
				{
					int tempInt10 = int.Parse(DateFile.instance.GetItemDate(tempKey, 401, true));
					if (tempInt10 == 1 && this.enemyplanLevel >= int.Parse(DateFile.instance.GetItemDate(tempKey, 402, true)))
					{
						tempItemsId.Add(tempKey);
					}
				}
			}
			if (tempItemsId.Count > 0)
			{
				this.enemyUseItemId = tempItemsId[UnityEngine.Random.Range(0, tempItemsId.Count)];
				this.enemyUseItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(this.enemyUseItemId, 98, true))];
				int tempInt11 = int.Parse(DateFile.instance.GetItemDate(this.enemyUseItemId, 402, true));
				this.enemyplanLevel -= tempInt11;
				this.enemyUseItemCost.text = "-" + tempInt11;
			}
		}
		this.enemyFirstLevel.text = "×" + this.enemyplanLevel;
		this.UpdateBattlePlan();
		// Hides the item window's graphics at once so it stays invisible until UpdateItems fades
		// it in.
		Component[] tempComponents = this.itemWindow.GetComponentsInChildren<Component>();
		foreach (Component tempComponent in tempComponents)
		{
			if (tempComponent is Graphic)
			{
				(tempComponent as Graphic).CrossFadeAlpha(0f, 0f, true);
			}
		}
		// Clears the player's item choice; UpdateUseItemId sets the cost to 0 and recomputes the
		// plan.
		this.actorUseItemId = 0;
		this.UpdateUseItemId();
		// Team 4 cannot start the battle from here; one second later ShowTeachingEvent re-enables
		// only the show-actor button and opens an event window.
		if (this.enemyTeamId == 4)
		{
			this.startBattleButton.interactable = false;
			base.Invoke("ShowTeachingEvent", 1f);
		}
	}

	private void ShowTeachingEvent()
	{
		this.showActorButton.interactable = true;
		this.showActorButtonText.SetActive(true);
		MassageWindow.instance.SetEventWindow(new int[]
		{
			0,
			-1,
			13421
		}, true);
		return;
	}

	/// <summary>
	/// Works out the experience one enemy is worth. It adds 40 per max GongFaSp in each of four
	/// categories, 100 times item field 8 for each filled slot 301 to 310, and 500 times actor
	/// field 901. That total is cut by the poison percentage and by the percentage Hp plus Sp make
	/// of MaxHp plus MaxSp, then divided by 40. Example: total 4000, no poison, Hp+Sp at 50% gives
	/// 4000 * 50 / 100 = 2000, so 50.
	/// </summary>
	private int GetActorExp(int actorId)
	{
		int tempInt = 0;
		tempInt += DateFile.instance.GetMaxGongFaSp(actorId, 0, true) * 40;
		tempInt += DateFile.instance.GetMaxGongFaSp(actorId, 1, true) * 40;
		tempInt += DateFile.instance.GetMaxGongFaSp(actorId, 2, true) * 40;
		tempInt += DateFile.instance.GetMaxGongFaSp(actorId, 3, true) * 40;
		for (int t = 0; t < 10; t++)
		{
			int ins = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + t, false));
			if (ins > 0)
			{
				tempInt += int.Parse(DateFile.instance.GetItemDate(ins, 8, true)) * 100;
			}
		}
		tempInt += int.Parse(DateFile.instance.GetActorDate(actorId, 901, false)) * 500;
		int t2 = 0;
		int t2ma = 0;
		for (int i2 = 0; i2 < 6; i2++)
		{
			t2 += ActorMenu.instance.Poison(actorId, i2, true);
			t2ma += ActorMenu.instance.MaxPoison(actorId, i2);
		}
		int tempFloat = 100;
		// Mathf.Max(..., 1) keeps the divisions safe when the max poison or max Hp+Sp sum is 0.
		tempFloat -= t2 * 100 / Mathf.Max(t2ma, 1);
		tempFloat -= (ActorMenu.instance.Hp(actorId, true) + ActorMenu.instance.Sp(actorId, true)) * 100 / Mathf.Max(ActorMenu.instance.MaxHp(actorId, 100) + ActorMenu.instance.MaxSp(actorId, 100), 1);
		// A negative percentage is clamped to 0, so the result can be 0 but never negative.
		tempInt = tempInt * Mathf.Max(tempFloat, 0) / 100;
		return Mathf.Max(tempInt / 40, 0);
	}

	/// <summary>
	/// Recomputes the player's first level and the toggle states. It is called after the roster is
	/// built, on every item change and on every toggle change. The player side is scored like the
	/// enemy side, but empty (negative) slots are skipped and the multiplier counts only filled
	/// slots. The chosen item cost and the cost of the toggle that is on are then subtracted, and
	/// the result is compared with enemyplanLevel.
	/// </summary>
	private void UpdateBattlePlan()
	{
		int tempInt = 0;
		int tempInt2 = 0;
		int[] tempInts = new int[2];
		int tempInt3 = 0;
		for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++)
		{
			if (DateFile.instance.actorBattlerIdDate[i] >= 0)
			{
				tempInt3++;
			}
		}
		int tempInt4 = 6 - tempInt3;
		this.actorPlanSize.text = "×" + tempInt4;
		for (int j = 0; j < DateFile.instance.actorBattlerIdDate.Count; j++)
		{
			if (DateFile.instance.actorBattlerIdDate[j] >= 0)
			{
				tempInts = ActorMenu.instance.SetTeamActorStar(DateFile.instance.actorBattlerIdDate[j], 3);
				if (tempInts[1] > 0)
				{
					if (tempInts[0] == 1)
					{
						tempInt += ((j != 0) ? tempInts[1] : (tempInts[1] * tempInt4));
					}
					else if (tempInts[0] == 2)
					{
						tempInt2 += ((j != 0) ? tempInts[1] : (tempInts[1] * tempInt4));
					}
				}
			}
		}
		this.firstLevel = Mathf.Abs(tempInt - tempInt2);
		this.firstLevel -= this.itemUseFirstLevel;
		int tempSingleInt = 0;
		// Column 97 nonzero locks toggle 1 in whichever set is shown.
		bool noUseFirst = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][97]) != 0;
		bool canNotChange = this.enemyTeamId == 2 || this.enemyTeamId == 3 || this.enemyTeamId == 4;
		// The first set is shown when kind 1 stars are at least kind 2, otherwise the second set.
		// Both sets cost against enemyplanLevel, not against the player's score.
		if (tempInt >= tempInt2)
		{
			this.battleTypButton1.SetActive(true);
			this.battleTypButton2.SetActive(false);
			for (int k = 0; k < this.firstBattleTyp1.Length; k++)
			{
				int tempSingleInt2 = (k != 0) ? Mathf.Max(1, this.enemyplanLevel * int.Parse(DateFile.instance.battleTypDate[k][1]) / 100) : 0;
				// Checks run in order. Locked teams (2, 3, 4) disable every toggle but 0. The
				// toggle that is on is disabled, and its cost is recorded. A toggle costing more
				// than the remaining firstLevel is disabled. Then the column 97 rule applies.
				// Affordability is checked before the selected toggle's cost is subtracted.
				if (k != 0 && canNotChange)
				{
					this.firstBattleTyp1[k].interactable = false;
				}
				else if (this.firstBattleTyp1[k].isOn)
				{
					tempSingleInt = tempSingleInt2;
					this.firstBattleTyp1[k].interactable = false;
				}
				else if (this.firstLevel < tempSingleInt2)
				{
					this.firstBattleTyp1[k].interactable = false;
				}
				else if (noUseFirst && k == 1)
				{
					this.firstBattleTyp1[k].interactable = false;
				}
				else
				{
					this.firstBattleTyp1[k].interactable = true;
				}
			}
		}
		else
		{
			this.battleTypButton1.SetActive(false);
			this.battleTypButton2.SetActive(true);
			for (int l = 0; l < this.firstBattleTyp2.Length; l++)
			{
				int tempSingleInt3 = (l != 0) ? Mathf.Max(1, this.enemyplanLevel * int.Parse(DateFile.instance.battleTypDate[100 + l][1]) / 100) : 0;
				if (l != 0 && canNotChange)
				{
					this.firstBattleTyp2[l].interactable = false;
				}
				else if (this.firstBattleTyp2[l].isOn)
				{
					tempSingleInt = tempSingleInt3;
					this.firstBattleTyp2[l].interactable = false;
				}
				else if (this.firstLevel < tempSingleInt3)
				{
					this.firstBattleTyp2[l].interactable = false;
				}
				else if (noUseFirst && l == 1)
				{
					this.firstBattleTyp2[l].interactable = false;
				}
				else
				{
					this.firstBattleTyp2[l].interactable = true;
				}
			}
		}
		// Example: firstLevel 10 with toggle cost 4 gives 6. An enemyplanLevel of 6 gives
		// actorFirstTyp 2 and sprite 2 on both sides, 5 gives type 0, and 7 gives type 1.
		this.firstLevel -= tempSingleInt;
		this.actorFirstLevel.text = "×" + this.firstLevel;
		if (this.firstLevel == this.enemyplanLevel)
		{
			this.actorFirstTyp = 2;
			this.actorFirst.sprite = GetSprites.instance.battleFristSprite[2];
			this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[2];
		}
		else if (this.firstLevel > this.enemyplanLevel)
		{
			this.actorFirstTyp = 0;
			this.actorFirst.sprite = GetSprites.instance.battleFristSprite[0];
			this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[1];
		}
		else
		{
			this.actorFirstTyp = 1;
			this.actorFirst.sprite = GetSprites.instance.battleFristSprite[1];
			this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[0];
		}
		return;
	}

	/// <summary>
	/// Stores the chosen type and rebuilds the plan so costs, interactability and sprites follow
	/// the new selection.
	/// </summary>
	public void UpdateBattlerTyp(int _typ)
	{
		this.useFirstTyp = _typ;
		this.UpdateBattlePlan();
		return;
	}

	/// <summary>
	/// Redraws the player faces. Index i of actorActorFace must match slot i of actorBattlerIdDate,
	/// and empty slots keep their old face.
	/// </summary>
	public void UpdateBattlerFace()
	{
		for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++)
		{
			int actorId = DateFile.instance.actorBattlerIdDate[i];
			if (actorId >= 0)
			{
				this.actorActorFace[i].SetActorFace(actorId, false);
			}
		}
		return;
	}

	/// <summary>
	/// Fills both panels from the rosters. For each battler it equips its GongFa, adds fresh
	/// eight-entry damage arrays to BattleSystem with entry 7 set to 100, sets face and name, and
	/// adds one star icon per count. Dictionary.Add throws if an id is already present, so each id
	/// may appear once per battle. Enemy slot 0 shows the boss icon.
	/// </summary>
	private void UpdateBattler()
	{
		for (int i = 0; i < this.enemyTeamBattler.Length; i++)
		{
			if (i < DateFile.instance.enemyBattlerIdDate.Count)
			{
				int tempInt = DateFile.instance.enemyBattlerIdDate[i];
				DateFile.instance.SetActorEquipGongFa(tempInt, false, false);
				BattleSystem.instance.battlerDamagePart.Add(tempInt, new int[8]);
				BattleSystem.instance.battlerDamagePart[tempInt][7] = 100;
				BattleSystem.instance.battlerQiDamagePart.Add(tempInt, new int[8]);
				BattleSystem.instance.battlerQiDamagePart[tempInt][7] = 100;
				this.enemyActorFace[i].SetActorFace(tempInt, false);
				this.enemyTeamBattler[i].transform.Find("StartBattleEnemyNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(tempInt, false, false);
				this.enemyTeamBattler[i].transform.Find("BossIcon").gameObject.SetActive(i == 0);
				this.enemyTeamBattler[i].SetActive(true);
				int[] tempInts = ActorMenu.instance.SetTeamActorStar(DateFile.instance.enemyBattlerIdDate[i], 3);
				if (tempInts[0] > 0)
				{
					for (int j = 0; j < tempInts[1]; j++)
					{
						// The star prefab is chosen by kind - 1, so kind 1 and kind 2 use the
						// first two entries of actorPlanFeatureStarIcons.
						GameObject tempGameObject = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.actorPlanFeatureStarIcons[tempInts[0] - 1], Vector3.zero, Quaternion.identity);
						tempGameObject.transform.SetParent(this.enemyPlanHolder[i], false);
					}
				}
			}
			else
			{
				this.enemyTeamBattler[i].SetActive(false);
			}
		}
		// Slot 0 of the player side must hold a real actor id; its name goes to actorName rather
		// than to a panel's name text.
		this.actorName.text = DateFile.instance.GetActorName(DateFile.instance.actorBattlerIdDate[0], false, false);
		for (int k = 0; k < DateFile.instance.actorBattlerIdDate.Count; k++)
		{
			int tempInt2 = DateFile.instance.actorBattlerIdDate[k];
			if (tempInt2 >= 0)
			{
				DateFile.instance.SetActorEquipGongFa(tempInt2, false, false);
				BattleSystem.instance.battlerDamagePart.Add(tempInt2, new int[8]);
				BattleSystem.instance.battlerDamagePart[tempInt2][7] = 100;
				BattleSystem.instance.battlerQiDamagePart.Add(tempInt2, new int[8]);
				BattleSystem.instance.battlerQiDamagePart[tempInt2][7] = 100;
				this.actorActorFace[k].SetActorFace(tempInt2, false);
				if (k != 0)
				{
					this.actorTeamBattler[k].transform.Find("StartBattleActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(tempInt2, false, false);
				}
				this.actorTeamBattler[k].SetActive(true);
				int[] tempInts2 = ActorMenu.instance.SetTeamActorStar(tempInt2, 3);
				if (tempInts2[0] > 0)
				{
					for (int l = 0; l < tempInts2[1]; l++)
					{
						GameObject tempGameObject2 = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.actorPlanFeatureStarIcons[tempInts2[0] - 1], Vector3.zero, Quaternion.identity);
						tempGameObject2.transform.SetParent(this.actorPlanHolder[k], false);
					}
				}
			}
			else
			{
				this.actorTeamBattler[k].SetActive(false);
			}
		}
		this.UpdateActorHSQP();
		return;
	}

	/// <summary>
	/// Clears the star icons of both sides. Destroy takes effect at the end of the frame, so
	/// childCount stays the same during the loop and indexing by j reaches every child.
	/// </summary>
	private void RemoveStarIcon()
	{
		for (int i = 0; i < this.enemyPlanHolder.Length; i++)
		{
			for (int j = 0; j < this.enemyPlanHolder[i].childCount; j++)
			{
				UnityEngine.Object.Destroy(this.enemyPlanHolder[i].GetChild(j).gameObject);
			}
		}
		for (int k = 0; k < this.actorPlanHolder.Length; k++)
		{
			for (int l = 0; l < this.actorPlanHolder[k].childCount; l++)
			{
				UnityEngine.Object.Destroy(this.actorPlanHolder[k].GetChild(l).gameObject);
			}
		}
		return;
	}

	/// <summary>
	/// Rebuilds the battle copies of injuries, poisons and qi for every battler, and sets HP and SP
	/// bar fills. Each injury becomes {current value, 0}. Poisons start as six zeros and qi as 0.
	/// Bars use Max(1, max) so a zero maximum cannot divide by zero.
	/// </summary>
	public void UpdateActorHSQP()
	{
		DateFile.instance.battleActorsInjurys.Clear();
		DateFile.instance.battleActorsPoisons.Clear();
		DateFile.instance.battleActorsMianQi.Clear();
		for (int i = 0; i < this.enemyTeamBattler.Length; i++)
		{
			if (i < DateFile.instance.enemyBattlerIdDate.Count)
			{
				int tempInt = DateFile.instance.enemyBattlerIdDate[i];
				DateFile.instance.battleActorsInjurys.Add(tempInt, new Dictionary<int, int[]>());
				List<int> tempKeys = new List<int>(DateFile.instance.actorInjuryDate[tempInt].Keys);
				for (int j = 0; j < tempKeys.Count; j++)
				{
					int tempKey = tempKeys[j];
					DateFile.instance.battleActorsInjurys[tempInt].Add(tempKey, new int[]
					{
						DateFile.instance.actorInjuryDate[tempInt][tempKey],
						0
					});
				}
				DateFile.instance.battleActorsPoisons.Add(tempInt, new int[6]);
				DateFile.instance.battleActorsMianQi.Add(tempInt, 0);
				this.enemyTeamBattler[i].transform.Find("HpBarBack").Find("HpBar").GetComponent<Image>().fillAmount = (float)ActorMenu.instance.Hp(tempInt, true) / Mathf.Max(1, ActorMenu.instance.MaxHp(tempInt, 100));
				this.enemyTeamBattler[i].transform.Find("SpBarBack").Find("SpBar").GetComponent<Image>().fillAmount = (float)ActorMenu.instance.Sp(tempInt, true) / Mathf.Max(1, ActorMenu.instance.MaxSp(tempInt, 100));
			}
		}
		for (int k = 0; k < DateFile.instance.actorBattlerIdDate.Count; k++)
		{
			int tempInt2 = DateFile.instance.actorBattlerIdDate[k];
			if (tempInt2 >= 0)
			{
				DateFile.instance.battleActorsInjurys.Add(tempInt2, new Dictionary<int, int[]>());
				List<int> tempKeys2 = new List<int>(DateFile.instance.actorInjuryDate[tempInt2].Keys);
				for (int l = 0; l < tempKeys2.Count; l++)
				{
					int tempKey2 = tempKeys2[l];
					DateFile.instance.battleActorsInjurys[tempInt2].Add(tempKey2, new int[]
					{
						DateFile.instance.actorInjuryDate[tempInt2][tempKey2],
						0
					});
				}
				DateFile.instance.battleActorsPoisons.Add(tempInt2, new int[6]);
				DateFile.instance.battleActorsMianQi.Add(tempInt2, 0);
				this.actorTeamBattler[k].transform.Find("HpBarBack").Find("HpBar").GetComponent<Image>().fillAmount = (float)ActorMenu.instance.Hp(tempInt2, true) / Mathf.Max(1, ActorMenu.instance.MaxHp(tempInt2, 100));
				this.actorTeamBattler[k].transform.Find("SpBarBack").Find("SpBar").GetComponent<Image>().fillAmount = (float)ActorMenu.instance.Sp(tempInt2, true) / Mathf.Max(1, ActorMenu.instance.MaxSp(tempInt2, 100));
			}
		}
		return;
	}

	/// <summary>
	/// Opens the item picker. It rebuilds the list, plays the tween forward and fades graphics in.
	/// The use button starts disabled; the remove button is enabled only if an item is already
	/// chosen.
	/// </summary>
	public void UpdateItems()
	{
		this.GetItem();
		this.itemWindow.transform.DOPlayForward();
		Component[] tempComponents = this.itemWindow.GetComponentsInChildren<Component>();
		foreach (Component tempComponent in tempComponents)
		{
			if (tempComponent is Graphic)
			{
				(tempComponent as Graphic).CrossFadeAlpha(1f, 0.2f, true);
			}
		}
		this.useItemButton.interactable = false;
		this.removeItemButton.interactable = (this.actorUseItemId > 0);
		this.useItemButton.gameObject.SetActive(true);
		this.removeItemButton.gameObject.SetActive(true);
		this.itemMask.SetActive(true);
		this.itemWindowIsShow = true;
		return;
	}

	public void CloseItemWindow()
	{
		this.itemWindow.transform.DOPlayBackwards();
		Component[] tempComponents = this.itemWindow.GetComponentsInChildren<Component>();
		foreach (Component tempComponent in tempComponents)
		{
			if (tempComponent is Graphic)
			{
				(tempComponent as Graphic).CrossFadeAlpha(0f, 0.2f, true);
			}
		}
		this.useItemButton.gameObject.SetActive(false);
		this.removeItemButton.gameObject.SetActive(false);
		this.itemMask.SetActive(false);
		this.itemWindowIsShow = false;
		return;
	}

	/// <summary>
	/// Fills the picker with the main actor's sorted items. An item is listed if its field 902 is 0
	/// or less or its field 901 is above 0, and its field 401 is nonzero. Each icon's name carries
	/// the item id after a comma.
	/// </summary>
	private void GetItem()
	{
		this.RemoveItems();
		int tempInt = DateFile.instance.MianActorID();
		List<int> tempInts = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(tempInt, 0, false).Keys)));
		for (int i = 0; i < tempInts.Count; i++)
		{
			int tempInt2 = tempInts[i];
			int tempInt3 = int.Parse(DateFile.instance.GetItemDate(tempInt2, 901, true));
			int tempInt4 = int.Parse(DateFile.instance.GetItemDate(tempInt2, 902, true));
			if (tempInt4 <= 0 || tempInt3 > 0)
			{
				int tempInt5 = int.Parse(DateFile.instance.GetItemDate(tempInt2, 401, true));
				if (tempInt5 != 0)
				{
					GameObject tempGameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemIcon, Vector3.zero, Quaternion.identity);
					tempGameObject.name = "Item," + tempInt2;
					tempGameObject.transform.SetParent(this.itemHolder, false);
					tempGameObject.GetComponent<Toggle>().group = this.itemHolder.GetComponent<ToggleGroup>();
					Image tempImage = tempGameObject.transform.Find("ItemBack").GetComponent<Image>();
					tempImage.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(tempInt2, 4, true))];
					tempImage.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(tempInt2, 8, true)));
					// Item field 6 above 0 shows a count; otherwise 901/902 is shown as
					// "current/max", coloured by Color3.
					if (int.Parse(DateFile.instance.GetItemDate(tempInt2, 6, true)) > 0)
					{
						tempGameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + DateFile.instance.GetItemNumber(tempInt, tempInt2);
					}
					else
					{
						tempGameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(tempInt3, tempInt4), tempInt3, tempInt4);
					}
					GameObject tempGameObject2 = tempGameObject.transform.Find("ItemIcon").gameObject;
					tempGameObject2.name = "ItemIcon," + tempInt2;
					tempGameObject2.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(tempInt2, 98, true))];
					int tempInt6 = int.Parse(DateFile.instance.GetItemDate(tempInt2, 402, true));
					// Costs up to the current firstLevel use colour 20004, higher ones 20010.
					// firstLevel already has the current item and toggle costs subtracted.
					tempGameObject.transform.Find("FirstLevelText").GetComponent<Text>().text = ((tempInt6 <= this.firstLevel) ? DateFile.instance.SetColoer(20004, "-" + tempInt6, false) : DateFile.instance.SetColoer(20010, "-" + tempInt6, false));
				}
			}
		}
		return;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the index loop visits every old child while
	/// it still exists.
	/// </summary>
	private void RemoveItems()
	{
		for (int i = 0; i < this.itemHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.itemHolder.GetChild(i).gameObject);
		}
		return;
	}

	/// <summary>
	/// Takes the item last chosen in ActorMenu, recomputes costs and closes the picker.
	/// </summary>
	public void SetItem()
	{
		this.actorUseItemId = ActorMenu.instance.choseItemId;
		this.UpdateUseItemId();
		this.CloseItemWindow();
		return;
	}

	public void RemoveItem()
	{
		this.actorUseItemId = 0;
		this.UpdateUseItemId();
		this.CloseItemWindow();
		return;
	}

	/// <summary>
	/// Sets the icon and cost text for the player's item, then calls UpdateBattlePlan so the cost
	/// is taken from firstLevel. Id 0 means no item and costs 0.
	/// </summary>
	public void UpdateUseItemId()
	{
		this.useItemIcon.sprite = this.GetItemIcon(this.actorUseItemId);
		this.itemUseFirstLevel = ((this.actorUseItemId != 0) ? int.Parse(DateFile.instance.GetItemDate(this.actorUseItemId, 402, true)) : 0);
		this.itemUseFirstLevelText.text = "-" + this.itemUseFirstLevel;
		this.UpdateBattlePlan();
		return;
	}

	/// <summary>
	/// Id 0 gives the first item sprite, used as the empty slot; any other id uses item field 98 as
	/// the sprite index.
	/// </summary>
	private Sprite GetItemIcon(int id)
	{
		if (id == 0)
		{
			return GetSprites.instance.itemSprites[0];
		}
		Sprite tempSprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(id, 98, true))];
		return tempSprite;
	}

	/// <summary>
	/// Starts the battle once: inToBattle blocks repeat clicks until the next ShowStartBattleWindow
	/// resets it. Each side's chosen item is applied through SetItemPoison, and ChangeItemHp is
	/// called with -1 before BattleSystem takes over. The player item goes on the main actor, the
	/// enemy item on enemy leader slot 0.
	/// </summary>
	public void OpenBattleWindow()
	{
		if (!DateFile.instance.inToBattle)
		{
			DateFile.instance.inToBattle = true;
			TipsWindow.instance.showTipsTime = -100;
			this.CloseStartBattleWindow();
			if (this.actorUseItemId > 0)
			{
				int tempInt = DateFile.instance.MianActorID();
				DateFile.instance.SetItemPoison(tempInt, this.actorUseItemId);
				DateFile.instance.ChangeItemHp(tempInt, this.actorUseItemId, -1, 0, true);
			}
			if (this.enemyUseItemId > 0)
			{
				int tempInt2 = DateFile.instance.enemyBattlerIdDate[0];
				DateFile.instance.SetItemPoison(tempInt2, this.enemyUseItemId);
				DateFile.instance.ChangeItemHp(tempInt2, this.enemyUseItemId, -1, 0, true);
			}
			BattleSystem.instance.ShowBattleWindow();
		}
		return;
	}

	private void Awake()
	{
		instance = this;
		return;
	}

	/// <summary>
	/// Runs once after Awake. It builds the reusable tweens and parks the item window at x 1500,
	/// where its backward tween returns it. It then hides the window and the item buttons until a
	/// battle opens.
	/// </summary>
	private void Start()
	{
		this.SetStartActor();
		this.SetStartEnemy();
		this.SetStartTitle();
		this.SetStartTypButton();
		this.itemWindow.transform.localPosition = new Vector3(1500f, 20f, 0f);
		this.SetItemWindow();
		this.startBattleWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.startBattleWindow.SetActive(false);
		this.useItemButton.gameObject.SetActive(false);
		this.removeItemButton.gameObject.SetActive(false);
		return;
	}
}
