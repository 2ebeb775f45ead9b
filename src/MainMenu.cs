/*
 * Runs the title screen. Start resets the windows and the title to a hidden baseline and fills the
 * three save-slot panels and the tutorial list from DateFile and SaveDateFile. It then plays a
 * chain of DOTween fades that ends with a clickable start mask; the logo fade plays only while
 * DateFile.instance.openGame is still false. Clicking the mask (HidStartMask) shrinks the title,
 * fades the mask away, starts a random BGM track and, after the logo path, shows a one-time
 * message. Update moves one strip of each of three pairs and LateUpdate snaps its partner behind
 * it and wraps strips past a bound, so each pair scrolls endlessly. OpenTeaching marks
 * DateFile.instance.teachingOpening and loads a scene, and MakeTeachingMap builds the world part,
 * actors and first event for a chosen tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by other classes as the single access point; if two MainMenu
    /// components exist, the one whose Awake runs last is kept.
    /// </summary>
    public static MainMenu instance;
    public GameObject mainMenu, startGameWindow, teachingWindow;
    public Text gameVersionText;
    public GameObject deleteButton1, deleteButton2, deleteButton3;
    public Text nameText1, nameText2, nameText3, timeText1, timeText2, timeText3;
    public Text samsaraText1, samsaraText2, samsaraText3, playerSeatText1, playerSeatText2, playerSeatText3;
    public GameObject actor1Face, actor2Face, actor3Face;
    public CanvasGroup logo;
    public Transform gameTitle;
    public GameObject startText, startMask;
    /// <summary>
    /// Each of these arrays is used as a pair: only indices 0 and 1 are read. SetScrollAnimation
    /// moves one member of each pair and UpdateScrollAnimation places the other at a fixed spacing
    /// from it.
    /// </summary>
    public RectTransform[] scrollMid, scrollEdge1, scrollEdge2;
    public Text[] buttonText;
    /// <summary>
    /// The two scrollMid strips, put in a random order in Awake (about a 50% chance of swapping).
    /// Start places element 0 at a random x and element 1 4320 units to its left, so which strip
    /// starts in view varies per load.
    /// </summary>
    private RectTransform[] newScrollMid;
    public Image[] startGameImage;
    /// <summary>
    /// Six entries per slot are written by index when a save exists (indices 0 to 5); the
    /// empty-slot branch loops over the whole array instead.
    /// </summary>
    public Text[] loadSetText1, loadSetText2, loadSetText3;
    public GameObject[] teachingBack, teachingEnd;
    /// <summary>
    /// Indexed by tutorial number from 0 to teachingDate.Count - 1, so each array needs at least
    /// that many elements.
    /// </summary>
    public Text[] teachingNameText, teachingMassageText, teachingTypText, teachingEndText;
    public Button startGameButton;
    public Toggle offTeaching;
    /// <summary>
    /// showStartMask blocks a second HidStartMask while the mask is fading out; CloseStartMask
    /// clears it. showStartMassage is set only on the logo path and makes CloseStartMask show its
    /// message once.
    /// </summary>
    private bool showStartMask = false, showStartMassage = false;

    void Awake()
    {
        instance = this;
        //newScrollMid随机顺序
        this.newScrollMid = UnityEngine.Random.Range(0, 100) >= 50 ? new RectTransform[2] { this.scrollMid[1], this.scrollMid[0] } : new RectTransform[2] { this.scrollMid[0], this.scrollMid[1] };
    }

    void Start()
    {
        
        // Time.deltaTime scales with timeScale, and these DOTween tweens are not set to ignore it,
        // so with a time scale of 0 both the scrolling and the fade chain would stand still.
        Time.timeScale = 1;
        // Both windows are centred and hidden, the prompt is inactive and transparent, and the
        // mask is active but not clickable. The title starts opaque white in colour but with its
        // CanvasGroup at alpha 0 at y 150; ShowMianMenu fades it in and HidStartMask later moves,
        // shrinks and tints it.
        startGameWindow.transform.localPosition = new Vector3(0, 0, 0);
        startGameWindow.SetActive(false);
        teachingWindow.transform.localPosition = new Vector3(0, 0, 0);
        teachingWindow.SetActive(false);
        startText.SetActive(false);
        startText.GetComponent<CanvasGroup>().alpha = 0;
        startText.GetComponent<Text>().text = DateFile.instance.massageDate[0][0];
        startMask.SetActive(true);
        startMask.GetComponent<Button>().interactable = false;
        gameTitle.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        this.gameTitle.localPosition = new Vector3(0, 150, 0);
        this.gameTitle.GetComponent<CanvasGroup>().alpha = 0;
        logo.transform.localPosition = new Vector3(0, 0, 0);
        logo.alpha = 0;
        // Slot panels are filled before any fade starts, so the save data is in place when the
        // start window is first opened.
        UpdateSaveDate();
        offTeaching.isOn = DateFile.instance.teachingOff;
        UpdateStartGameButton();
        // Setting openGame here means a later load of this scene takes the else branch and skips
        // the logo, going straight to the title fade.
        if (!DateFile.instance.openGame)
        {
            // Consumed by CloseStartMask, which shows the message and clears the flag again.
            this.showStartMassage = true;
            DateFile.instance.openGame = true;
            this.ShowLogo();
        }
        else
        {
			// On the return path the system settings are applied first, then only the title fade
			// and the prompt run (about 2 seconds before the mask is clickable).
			DateFile.instance.SetGameSystemSetting ();
            this.ShowMianMenu();
        }
        // The int overload of Random.Range is used, so randomX is a whole number from -1160 to
        // 1159. For example, 500 puts strip 0 at 500 and strip 1 at -3820, exactly one 4320
        // spacing to the left, which is the spacing UpdateScrollAnimation keeps.
        float randomX = UnityEngine.Random.Range(-1160, 1160);
        this.newScrollMid[0].localPosition = new Vector3(randomX, 0, 0);
        this.newScrollMid[1].localPosition = new Vector3(randomX - 4320, 0, 0);
        for (int i = 0; i < this.buttonText.Length; i++)
        {
            // Button i gets the i-th '|'-separated segment of massageDate[14][0]; the string needs
            // at least buttonText.Length segments or Split(...)[i] throws
            // IndexOutOfRangeException. CloseGame reuses segment 1 of the same string as its
            // window title.
            this.buttonText[i].text = DateFile.instance.massageDate[14][0].Split('|')[i];
        }
        this.gameVersionText.text = DateFile.instance.gameVersion;
        // Fills every tutorial row once, highlighting only the current one; ShowTeachingWindow
        // later changes the highlights through UpdateTeaching.
        this.UpdateTeachingText();
    }

    /// <summary>
    /// First link of the fade chain: wait 1 s, fade the logo in over 1.5 s, then HidLogo. Added up,
    /// the first-open path takes 1 + 1.5 + 1.5 + 0.5 + 1.5 + 0.5 = 6.5 seconds before
    /// ShowStartMaskButton makes the mask clickable.
    /// </summary>
    void ShowLogo()
    {
        logo.DOFade(1, 1.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(new TweenCallback(HidLogo));
    }

    /// <summary>
    /// Keeps the logo visible for 1.5 s, fades it out over 0.5 s, then hands over to ShowMianMenu.
    /// </summary>
    void HidLogo()
    {
        logo.DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(1.5f).OnComplete(new TweenCallback(ShowMianMenu));
    }

    /// <summary>
    /// Fades the title's CanvasGroup from the alpha 0 set in Start to 1 over 1.5 s; it is the first
    /// step on both the logo path and the return path.
    /// </summary>
    void ShowMianMenu()
    {
        gameTitle.GetComponent<CanvasGroup>().DOFade(1, 1.5f).SetEase(Ease.Linear).OnComplete(new TweenCallback(ShowStartText));
    }

    /// <summary>
    /// The prompt is activated before its fade because Start left it inactive; it fades to full
    /// over 0.5 s.
    /// </summary>
    void ShowStartText()
    {
        this.startText.SetActive(true);
        this.startText.GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(new TweenCallback(this.ShowStartMaskButton));
    }

    /// <summary>
    /// A loop count of -1 with Yoyo repeats the fade without end, going from full to 0 over 0.8 s
    /// and back, so the prompt blinks. The mask only becomes clickable at this point, so a click
    /// cannot start HidStartMask halfway through the intro fades.
    /// </summary>
    void ShowStartMaskButton()
    {
        this.startText.GetComponent<CanvasGroup>().DOFade(0, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        this.startMask.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Called when the mask is clicked. The guard turns away repeat clicks during the roughly 1.15
    /// s fade that follows, which would otherwise restart the title tweens and queue a second
    /// CloseStartMask.
    /// </summary>
    public void HidStartMask()
    {
        if (this.showStartMask)
        {
            return;
        }
        this.showStartMask = true;
		this.startText.SetActive(false);
		// These three 0.25 s tweens run at the same time: the title moves up to y 360, shrinks to
		// a quarter scale and changes from white to the given colour.
		this.gameTitle.DOLocalMoveY(360, 0.25f).SetEase(Ease.Linear);
		this.gameTitle.DOScale(new Vector3(0.25f, 0.25f, 1), 0.25f).SetEase(Ease.Linear);
        this.gameTitle.GetComponent<Image>().DOColor(new Color(1, 0.8352941f, 0.59607846f), 0.25f).SetEase(Ease.Linear);
        // The mask fade starts 0.15 s after the click and lasts 1 s, so CloseStartMask runs about
        // 1.15 s after the click.
        this.startMask.GetComponent<CanvasGroup>().DOFade(0, 1).SetDelay(0.15f).SetEase(Ease.Linear).OnComplete(new TweenCallback(this.CloseStartMask));
    }

    void CloseStartMask()
    {
		// The mask is made inactive and non-interactable, so it takes no more clicks once it has
		// faded.
		this.startMask.SetActive(false);
		this.startMask.GetComponent<Button>().interactable = false;
		// Random.Range(0, 7) gives an index from 0 to 6 into this table, so one of these seven ids
		// is picked with equal chance; 5 is not in the table and is never picked here.
		int[] bgmId = new int[7] { 0, 1, 2, 3, 4, 6, 7};
        // The BGM volume is set to 0 just before the new track is requested through
        // SystemAudioPlay.
        DateFile.instance.audioBGM.volume = 0;
		DateFile.instance.SystemAudioPlay(2, bgmId[UnityEngine.Random.Range(0, bgmId.Length)], 3);
        // Runs only after the logo path, and only once, because the flag is cleared at once. The
        // window is resized to 720 x 540 before its title and body are set from the two '|'
        // segments of massageDate[8013][0].
        if (this.showStartMassage)
        {
            this.showStartMassage = false;
            YesOrNoWindow.instance.yesOrNoWindow.sizeDelta = new Vector2(720, 540);
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[8013][0].Split('|')[0], DateFile.instance.massageDate[8013][0].Split('|')[1], false, true);
        }
        this.showStartMask = false;
    }

    /// <summary>
    /// Called from Update. Within each pair only the leading strip (the one further along the
    /// direction of travel) is moved; LateUpdate then places the other at a fixed offset behind it,
    /// so the pair moves as one. Speeds are 1.2, 0.6 and 0.3 world units per second, so the speed
    /// in canvas units depends on the canvas scale.
    /// </summary>
    void SetScrollAnimation()
    {
        // Middle strips move right, so the strip with the larger x leads.
        if (this.newScrollMid[0].localPosition.x > this.newScrollMid[1].localPosition.x)
        {
            this.newScrollMid[0].Translate(Vector3.right * Time.deltaTime * 1.2f);
        }
        else
        {
            this.newScrollMid[1].Translate(Vector3.right * Time.deltaTime * 1.2f);
        }

        // scrollEdge1 moves left, so the strip with the smaller x leads and this test is reversed.
        if (this.scrollEdge1[0].localPosition.x < this.scrollEdge1[1].localPosition.x)
        {
            this.scrollEdge1[0].Translate(Vector3.left * Time.deltaTime * 0.6f);
        }
        else
        {
            this.scrollEdge1[1].Translate(Vector3.left * Time.deltaTime * 0.6f);
        }

        // scrollEdge2 moves right like the middle strips, so the larger x leads.
        if (this.scrollEdge2[0].localPosition.x > this.scrollEdge2[1].localPosition.x)
        {
            this.scrollEdge2[0].Translate(Vector3.right * Time.deltaTime * 0.3f);
        }
        else
        {
            this.scrollEdge2[1].Translate(Vector3.right * Time.deltaTime * 0.3f);
        }
    }

    /// <summary>
    /// Runs in LateUpdate, after every Update in the frame. It first snaps each follower to its
    /// leader (4320 units for the middle pair, 3840 for each edge pair) and then wraps any strip
    /// that passed its bound. Every snap writes y and z as 0.
    /// </summary>
    void UpdateScrollAnimation()
    {
        if (this.newScrollMid[0].localPosition.x > this.newScrollMid[1].localPosition.x)
        {
            this.newScrollMid[1].localPosition = new Vector3(this.newScrollMid[0].localPosition.x - 4320, 0, 0);
        }
        else
        {
            this.newScrollMid[0].localPosition = new Vector3(this.newScrollMid[1].localPosition.x - 4320, 0, 0);
        }

        if (this.scrollEdge1[0].localPosition.x < this.scrollEdge1[1].localPosition.x)
        {
            this.scrollEdge1[1].localPosition = new Vector3(this.scrollEdge1[0].localPosition.x + 3840, 0, 0);
        }
        else
        {
            this.scrollEdge1[0].localPosition = new Vector3(this.scrollEdge1[1].localPosition.x + 3840, 0, 0);
        }

        if (this.scrollEdge2[0].localPosition.x > this.scrollEdge2[1].localPosition.x)
        {
            this.scrollEdge2[1].localPosition = new Vector3(this.scrollEdge2[0].localPosition.x - 3840, 0, 0);
        }
        else
        {
            this.scrollEdge2[0].localPosition = new Vector3(this.scrollEdge2[1].localPosition.x - 3840, 0, 0);
        }

        // Each wrap jumps by exactly two spacings, so the wrapped strip lands one spacing behind
        // its partner. Example: the leader reaches 3160 with its follower at -1160; the leader
        // jumps to -5480, which is -1160 - 4320. On the next frame -1160 is the larger x, so the
        // roles swap and the pair stays evenly spaced.
        if(this.newScrollMid[0].localPosition.x >= 3160)
        {
            this.newScrollMid[0].localPosition = new Vector3(-5480, 0, 0);
        }
        if (this.newScrollMid[1].localPosition.x >= 3160)
        {
            this.newScrollMid[1].localPosition = new Vector3(-5480, 0, 0);
        }
        // Mirror case for the left-moving pair. A leader at -2920 has its partner at 920, and
        // jumping to 4760 (920 + 3840) puts it one spacing behind.
        if (this.scrollEdge1[0].localPosition.x <= -2920)
        {
            this.scrollEdge1[0].localPosition = new Vector3(4760, 0, 0);
        }
        if (this.scrollEdge1[1].localPosition.x <= -2920)
        {
            this.scrollEdge1[1].localPosition = new Vector3(4760, 0, 0);
        }
        // A leader at 2920 has its partner at -920, and -4760 is -920 - 3840.
        if (this.scrollEdge2[0].localPosition.x >= 2920)
        {
            this.scrollEdge2[0].localPosition = new Vector3(-4760, 0, 0);
        }
        if (this.scrollEdge2[1].localPosition.x >= 2920)
        {
            this.scrollEdge2[1].localPosition = new Vector3(-4760, 0, 0);
        }
    }
   
    public void ShowSystemSetting()
    {
        SystemSetting.instance.ShowSystemSettingWindow(false);
    }

    public void ShowStartGameWindow()
    {
        // The new-game settings file is looked for where SaveNewGameSetting writes it. If it is
        // missing, a notice is shown but the window still opens.
        string fileChildPath = string.Format("{0}/SaveFiles{1}{2}{3}", new object[] {SaveDateFile.instance.datePath, SaveDateFile.instance.GetSaveFilesSuffix(), SaveDateFile.instance.NewGameSettingName, SaveDateFile.instance.saveVersionName});
        // If this check fails, only a notice is shown; its title and body come from the two '|'
        // segments of massageDate[8012][3].
        if (!System.IO.File.Exists(fileChildPath))
        {
			YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[8012][3].Split('|')[0], DateFile.instance.massageDate[8012][3].Split('|')[1], false, true);
        }
        startGameWindow.SetActive(true);
    }

    public void ShowTeachingWindow()
    {
        // A tutorial progress of exactly 6 is moved to 7 here and saved at once. The start button
        // is then updated, because a value of 7 or more enables it.
        if (DateFile.instance.teachingId == 6)
        {
            DateFile.instance.teachingId = 7;
            SaveDateFile.instance.SaveSystemSetting();
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[8012][4].Split('|')[0], DateFile.instance.massageDate[8012][4].Split('|')[1], false, true);
            this.UpdateStartGameButton();
        }
        // Runs after the possible move from 6 to 7, so the rows and the toggle show the new value.
        UpdateTeaching();
        teachingWindow.SetActive(true);
        // A second notice is shown when no tutorial step has been reached yet (teachingId 0).
        if(DateFile.instance.teachingId == 0)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[8012][2].Split('|')[0], DateFile.instance.massageDate[8012][2].Split('|')[1], false, true);
        }
    }

    /// <summary>
    /// Passes the chosen slot number to DateFile.Initialize without checks.
    /// </summary>
    public void SetLoadIndex(int index)
    {
        DateFile.instance.Initialize(index);
    }

    public void BackToMainWindow()
    {
        startGameWindow.SetActive(false);
        teachingWindow.SetActive(false);
    }

    /// <summary>
    /// Asks for confirmation with window id 301. The title is segment 1 of the same
    /// massageDate[14][0] string that labels the buttons, and the body is massageDate[14][1].
    /// </summary>
    public void CloseGame()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(301, DateFile.instance.massageDate[14][0].Split('|')[1], DateFile.instance.massageDate[14][1], false, true);
    }

    /// <summary>
    /// Only opens a confirmation; the window id carries the slot, for example slot 2 gives id 304.
    /// Nothing is deleted in this method.
    /// </summary>
    public void DeleteSaveFile(int id)
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(302 + id, DateFile.instance.massageDate[15][0], DateFile.instance.massageDate[15][1], false, true);
    }
    
    /// <summary>
    /// Three blocks in a row fill slots 1, 2 and 3 from the loaded save and game setting. Apart
    /// from the slot number and the fields written, the blocks are the same, so a change to one
    /// must be copied to the other two.
    /// </summary>
    public void UpdateSaveDate()
    {
        {
            DateFile.SaveDate saveDate = SaveDateFile.instance.LoadSaveDate(1);
            DateFile.GameSetting gameSetting = SaveDateFile.instance.LoadGameSetting(1);
            // A save counts as empty when it is null or when any of _mainActorName, _playTime or
            // _playerSeatName is null; each check turns it to null so that the single test below
            // picks the empty-slot branch.
            if (saveDate != null && saveDate._mainActorName == null)
            {
                saveDate = null;
            }
            if (saveDate != null && saveDate._playTime == null)
            {
                saveDate = null;
            }
            if (saveDate != null && saveDate._playerSeatName == null)
            {
                saveDate = null;
            }
            if (saveDate != null)
            {
                // Each setting value indexes a '|'-separated option list in massageDate[5006]; for
                // example, _ageTime 2 shows the third segment of massageDate[5006][0]. A value
                // beyond the list throws IndexOutOfRangeException.
                this.loadSetText1[0].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][0].Split('|')[gameSetting._ageTime], false);
                this.loadSetText1[1].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][1].Split('|')[gameSetting._enemyBorn], false);
                this.loadSetText1[2].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][2].Split('|')[gameSetting._enemySize], false);
                this.loadSetText1[3].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][3].Split('|')[gameSetting._xxLevel], false);
                this.loadSetText1[4].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][4].Split('|')[gameSetting._worldResource], false);
                this.loadSetText1[5].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][5].Split('|')[gameSetting._randomHeir], false);
                this.actor1Face.SetActive(true);
                // Actor fields are read from _actorsDate[actorId] by int key. Key 997 gives the
                // preset id, and for keys 17, 995, 996 and 305 a value in the save is used before
                // the preset's value.
                int actorId = saveDate._mianActorId;
                int presetId = int.Parse(saveDate._actorsDate[actorId][997]);
                int faceId = !saveDate._actorsDate[actorId].ContainsKey(17) ? int.Parse(DateFile.instance.presetActorDate[presetId][17]) : int.Parse(saveDate._actorsDate[actorId][17]);
                string[] array = !saveDate._actorsDate[actorId].ContainsKey(995) ? DateFile.instance.presetActorDate[presetId][995].Split('|') : saveDate._actorsDate[actorId][995].Split('|');
                string[] array2 = !saveDate._actorsDate[actorId].ContainsKey(996) ? DateFile.instance.presetActorDate[presetId][996].Split('|') : saveDate._actorsDate[actorId][996].Split('|');
                // A value above 0 is looked up in _itemsDate: its field 999 gives a preset item
                // id, whose field 15 becomes the value passed to UpdateFace; otherwise 0 is
                // passed.
                int num = int.Parse(!saveDate._actorsDate[actorId].ContainsKey(305) ? DateFile.instance.presetActorDate[presetId][305] : saveDate._actorsDate[actorId][305]);
                // The two '|' lists are parsed into int arrays for UpdateFace; a segment that is
                // not a number makes int.Parse throw FormatException.
                int[] array3 = new int[array.Length];
                for (int i = 0; i < array3.Length; i++)
                {
                    array3[i] = int.Parse(array[i]);
                }
                int[] array4 = new int[array2.Length];
                for (int j = 0; j < array4.Length; j++)
                {
                    array4[j] = int.Parse(array2[j]);
                }
                int num2 = 0;
                if (num > 0)
                {
                    num2 = int.Parse(DateFile.instance.presetitemDate[int.Parse(saveDate._itemsDate[num][999])][15]);
                }
                this.actor1Face.GetComponent<ActorFace>().UpdateFace(actorId, int.Parse(saveDate._actorsDate[actorId][11]), int.Parse(DateFile.instance.presetActorDate[presetId][14]), faceId, array3, array4, num2, false);
                // A filled slot gets the coloured start-button sprite, and an empty slot gets the
                // StartGameButton_NoColor sprite.
                this.startGameImage[0].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton");
                this.deleteButton1.SetActive(true);
                this.nameText1.text = saveDate._mainActorName;
                this.timeText1.text = saveDate._playTime;
                // The first line is massageDate[16][1], then _year in colour 10002, then
                // massageDate[16][3], all wrapped in colour 20003. The second line is
                // massageDate[16][1], then _samsara, then massageDate[16][2].
                this.samsaraText1.text = string.Format("{0}\n{1}{2}{3}", new object[]
                {
                    DateFile.instance.SetColoer(20003, DateFile.instance.massageDate[16][1] + DateFile.instance.SetColoer(10002, saveDate._year.ToString(), false) + DateFile.instance.massageDate[16][3], false),
                    DateFile.instance.massageDate[16][1],
                    saveDate._samsara,
                    DateFile.instance.massageDate[16][2]
                });
                // The seat name is prefixed with massageDate[0][2].
                this.playerSeatText1.text = DateFile.instance.massageDate[0][2] + saveDate._playerSeatName;
            }
            else
            {
                // The empty slot shows massageDate[303][2] in every setting field, hides the face
                // and delete button, shows massageDate[16][0] as the name and clears the other
                // texts.
                for (int k = 0; k < this.loadSetText1.Length; k++)
                {
                    this.loadSetText1[k].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false);
                }
                this.actor1Face.SetActive(false);
                this.startGameImage[0].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton_NoColor");
                this.deleteButton1.SetActive(false);
                this.nameText1.text = DateFile.instance.massageDate[16][0];
                this.timeText1.text = "";
                this.samsaraText1.text = "";
                this.playerSeatText1.text = "";
            }
        }
        {
            // Slot 2 follows the same steps as slot 1, writing to loadSetText2, actor2Face,
            // startGameImage[1] and the slot-2 texts.
            DateFile.SaveDate saveDate2 = SaveDateFile.instance.LoadSaveDate(2);
            DateFile.GameSetting gameSetting2 = SaveDateFile.instance.LoadGameSetting(2);
            if (saveDate2 != null && saveDate2._mainActorName == null)
            {
                saveDate2 = null;
            }
            if (saveDate2 != null && saveDate2._playTime == null)
            {
                saveDate2 = null;
            }
            if (saveDate2 != null && saveDate2._playerSeatName == null)
            {
                saveDate2 = null;
            }
            if (saveDate2 != null)
            {
                loadSetText2[0].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][0].Split('|')[gameSetting2._ageTime], false);
                loadSetText2[1].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][1].Split('|')[gameSetting2._enemyBorn], false);
                loadSetText2[2].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][2].Split('|')[gameSetting2._enemySize], false);
                loadSetText2[3].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][3].Split('|')[gameSetting2._xxLevel], false);
                loadSetText2[4].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][4].Split('|')[gameSetting2._worldResource], false);
                loadSetText2[5].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][5].Split('|')[gameSetting2._randomHeir], false);
                actor2Face.SetActive(true);
                int actorId2 = saveDate2._mianActorId;
                int presetId2 = int.Parse(saveDate2._actorsDate[actorId2][997]);
                int faceId2 = !saveDate2._actorsDate[actorId2].ContainsKey(17) ? int.Parse(DateFile.instance.presetActorDate[presetId2][17]) : int.Parse(saveDate2._actorsDate[actorId2][17]);
                string[] array5 = !saveDate2._actorsDate[actorId2].ContainsKey(995) ? DateFile.instance.presetActorDate[presetId2][995].Split('|') : saveDate2._actorsDate[actorId2][995].Split('|');
                string[] array6 = !saveDate2._actorsDate[actorId2].ContainsKey(996) ? DateFile.instance.presetActorDate[presetId2][996].Split('|') : saveDate2._actorsDate[actorId2][996].Split('|');
                int num3 = int.Parse(!saveDate2._actorsDate[actorId2].ContainsKey(305) ? DateFile.instance.presetActorDate[presetId2][305] : saveDate2._actorsDate[actorId2][305]);
                int[] array7 = new int[array5.Length];
                for (int l = 0; l < array7.Length; l++)
                {
                    array7[l] = int.Parse(array5[l]);
                }
                int[] array8 = new int[array6.Length];
                for (int m = 0; m < array8.Length; m++)
                {
                    array8[m] = int.Parse(array6[m]);
                }
                int num4 = 0;
                if (num3 > 0)
                {
                    num4 = int.Parse(DateFile.instance.presetitemDate[int.Parse(saveDate2._itemsDate[num3][999])][15]);
                }
                this.actor2Face.GetComponent<ActorFace>().UpdateFace(actorId2, int.Parse(saveDate2._actorsDate[actorId2][11]), int.Parse(DateFile.instance.presetActorDate[presetId2][14]), faceId2, array7, array8, num4, false);
                this.startGameImage[1].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton");
                this.deleteButton2.SetActive(true);
                this.nameText2.text = saveDate2._mainActorName;
                this.timeText2.text = saveDate2._playTime;
                this.samsaraText2.text = string.Format("{0}\n{1}{2}{3}", new object[]
                {
                    DateFile.instance.SetColoer(20003, DateFile.instance.massageDate[16][1] + DateFile.instance.SetColoer(10002, saveDate2._year.ToString(), false) + DateFile.instance.massageDate[16][3], false),
                    DateFile.instance.massageDate[16][1],
                    saveDate2._samsara,
                    DateFile.instance.massageDate[16][2]
                });
                this.playerSeatText2.text = DateFile.instance.massageDate[0][2] + saveDate2._playerSeatName;
            }
            else
            {
                for (int n = 0; n < this.loadSetText2.Length; n++)
                {
                    this.loadSetText2[n].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false);
                }
                this.actor2Face.SetActive(false);
                this.startGameImage[1].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton_NoColor");
                this.deleteButton2.SetActive(false);
                this.nameText2.text = DateFile.instance.massageDate[16][0];
                this.timeText2.text = "";
                this.samsaraText2.text = "";
                this.playerSeatText2.text = "";
            }
        }
        {
            // Slot 3 follows the same steps, writing to loadSetText3, actor3Face,
            // startGameImage[2] and the slot-3 texts.
            DateFile.SaveDate saveDate3 = SaveDateFile.instance.LoadSaveDate(3);
            DateFile.GameSetting gameSetting3 = SaveDateFile.instance.LoadGameSetting(3);
            if (saveDate3 != null && saveDate3._mainActorName == null)
            {
                saveDate3 = null;
            }
            if (saveDate3 != null && saveDate3._playTime == null)
            {
                saveDate3 = null;
            }
            if (saveDate3 != null && saveDate3._playerSeatName == null)
            {
                saveDate3 = null;
            }
            if (saveDate3 != null)
            {
                this.loadSetText3[0].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][0].Split('|')[gameSetting3._ageTime], false);
                this.loadSetText3[1].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][1].Split('|')[gameSetting3._enemyBorn], false);
                this.loadSetText3[2].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][2].Split('|')[gameSetting3._enemySize], false);
                this.loadSetText3[3].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][3].Split('|')[gameSetting3._xxLevel], false);
                this.loadSetText3[4].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][4].Split('|')[gameSetting3._worldResource], false);
                this.loadSetText3[5].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5006][5].Split('|')[gameSetting3._randomHeir], false);
                this.actor3Face.SetActive(true);
                int actorId3 = saveDate3._mianActorId;
                int presetId3 = int.Parse(saveDate3._actorsDate[actorId3][997]);
                int faceId3 = !saveDate3._actorsDate[actorId3].ContainsKey(17) ? int.Parse(DateFile.instance.presetActorDate[presetId3][17]) : int.Parse(saveDate3._actorsDate[actorId3][17]);
                string[] array9 = !saveDate3._actorsDate[actorId3].ContainsKey(995) ? DateFile.instance.presetActorDate[presetId3][995].Split('|') : saveDate3._actorsDate[actorId3][995].Split('|');
                string[] array10 = !saveDate3._actorsDate[actorId3].ContainsKey(996) ? DateFile.instance.presetActorDate[presetId3][996].Split('|') : saveDate3._actorsDate[actorId3][996].Split('|');
                int num5 = int.Parse(!saveDate3._actorsDate[actorId3].ContainsKey(305) ? DateFile.instance.presetActorDate[presetId3][305] : saveDate3._actorsDate[actorId3][305]);
                int[] array11 = new int[array9.Length];
                for (int num6 = 0; num6 < array11.Length; num6++)
                {
                    array11[num6] = int.Parse(array9[num6]);
                }
                int[] array12 = new int[array10.Length];
                for (int num7 = 0; num7 < array12.Length; num7++)
                {
                    array12[num7] = int.Parse(array10[num7]);
                }
                int num8 = 0;
                if (num5 > 0)
                {
                    num8 = int.Parse(DateFile.instance.presetitemDate[int.Parse(saveDate3._itemsDate[num5][999])][15]);
                }
                this.actor3Face.GetComponent<ActorFace>().UpdateFace(actorId3, int.Parse(saveDate3._actorsDate[actorId3][11]), int.Parse(DateFile.instance.presetActorDate[presetId3][14]), faceId3, array11, array12, num8, false);
                this.startGameImage[2].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton");
                this.deleteButton3.SetActive(true);
                this.nameText3.text = saveDate3._mainActorName;
                this.timeText3.text = saveDate3._playTime;
                this.samsaraText3.text = string.Format("{0}\n{1}{2}{3}", new object[]
                {
                    DateFile.instance.SetColoer(20003, DateFile.instance.massageDate[16][1] + DateFile.instance.SetColoer(10002, saveDate3._year.ToString(), false) + DateFile.instance.massageDate[16][3], false),
                    DateFile.instance.massageDate[16][1],
                    saveDate3._samsara,
                    DateFile.instance.massageDate[16][2]
                });
                this.playerSeatText3.text = DateFile.instance.massageDate[0][2] + saveDate3._playerSeatName;
            }
            else
            {
                for (int num9 = 0; num9 < this.loadSetText3.Length; num9++)
                {
                    this.loadSetText3[num9].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false);
                }
                this.actor3Face.SetActive(false);
                this.startGameImage[2].sprite = Resources.Load<Sprite>("Graphics/Buttons/StartGameButton_NoColor");
                this.deleteButton3.SetActive(false);
                this.nameText3.text = DateFile.instance.massageDate[16][0];
                this.timeText3.text = "";
                this.samsaraText3.text = "";
                this.playerSeatText3.text = "";
            }
        }
    }

    /// <summary>
    /// Saves the toggle state into DateFile and then updates the start button, which depends on
    /// that state.
    /// </summary>
    public void SetTeachingOff()
    {
        DateFile.instance.SetTeachingOff(offTeaching.isOn);
        UpdateStartGameButton();
    }

    public void UpdateStartGameButton()
    {
        // The button is enabled when tutorials are switched off or the tutorial progress is 7 or
        // more. For example, progress 3 with the toggle off leaves it disabled.
        startGameButton.interactable = DateFile.instance.teachingOff || DateFile.instance.teachingId >= 7;
    }

    private void UpdateTeachingText()
    {
        // Indexes teachingDate with 0 to Count - 1. For each row, field 0 is the name, 99 the
        // message, 97 the type text and 98 the end text; only the row equal to teachingId is
        // highlighted.
        for(int i = 0; i < DateFile.instance.teachingDate.Count; i++)
        {
            this.teachingBack[i].SetActive(DateFile.instance.teachingId == i);
            this.teachingNameText[i].text = DateFile.instance.teachingDate[i][0];
            this.teachingMassageText[i].text = DateFile.instance.teachingDate[i][99];
            this.teachingTypText[i].text = DateFile.instance.teachingDate[i][97];
            this.teachingEndText[i].text = DateFile.instance.teachingDate[i][98];
        }
    }

    private void UpdateTeaching()
    {
        // The switch-off toggle is shown only while the tutorials are unfinished (teachingId below
        // 7).
        this.offTeaching.gameObject.SetActive(DateFile.instance.teachingId < 7);
        for (int i = 0; i < DateFile.instance.teachingDate.Count; i++)
        {
            // Unlike UpdateTeachingText, this shows every row up to the current one and marks the
            // rows before it as done. For example, teachingId 2 shows rows 0, 1 and 2 and marks
            // rows 0 and 1 as ended.
            this.teachingBack[i].SetActive(DateFile.instance.teachingId >= i);
            this.teachingEnd[i].SetActive(DateFile.instance.teachingId > i);
        }
    }

    public void OpenTeaching(int teachingId)
    {
        // teachingOpening is 0 only when no tutorial is starting, so a second call returns here.
        // The value written is (teachingId + 1) * 100, so tutorial 0 gives 100 and tutorial 2
        // gives 300; it is never 0, so the guard holds even for the first tutorial.
        if (DateFile.instance.teachingOpening != 0)
        {
            return;
        }
        DateFile.instance.teachingOpening = (teachingId + 1) * 100;
        // New-game data is set up before the loading call, which receives teachingId among its
        // arguments.
        DateFile.instance.NewGameDate();
        Loading.instance.LoadingScene(3, 0, false, true, teachingId, false);
    }

    /// <summary>
    /// Builds one world part for the tutorial. It sets the world and part ids, the starting turn,
    /// the main actor and one social link, then creates a square grid of tiles, marks fixed tiles
    /// and the main place, and has MakePlaceDate fill the rest. Next it fills the show, home,
    /// building and resource tables for each tile, and finally applies the tutorial's own settings
    /// and starting event. The Add calls throw if worldId or the part id is already a key, so the
    /// world tables must not hold them yet.
    /// </summary>
    public void MakeTeachingMap(int worldId, int teachingId)
    {
        // The part id comes from the world's field 101 + teachingId; tutorial 2, for example,
        // reads field 103.
        int num = int.Parse(DateFile.instance.allWorldDate[worldId][101 + teachingId]);
        DateFile.instance.birthWorldId = 13;
        DateFile.instance.mianWorldId = worldId;
        DateFile.instance.mianPartId = num;
        // The starting turn is field 1 of the tutorial's row, and field 2 is the preset used for
        // the new main actor.
        DateFile.instance.dayTrun = int.Parse(DateFile.instance.teachingDate[teachingId][1]);
        int num2 = DateFile.instance.MakeNewActor(int.Parse(DateFile.instance.teachingDate[teachingId][2]),false, 0, -1, -1, null, null, null, null, 20);
        // The new actor becomes the only family member, the main actor and team slot 0.
        DateFile.instance.actorFamilyDate.Clear();
        DateFile.instance.actorFamilyDate.Add(num2);
        DateFile.instance.mianActorId = num2;
        // Starts the day at GetMaxDayTime; tutorial 0 sets it to 3 later.
        DateFile.instance.dayTime = DateFile.instance.GetMaxDayTime();
        DateFile.instance.acotrTeamDate[0] = num2;
        // A second actor is made from preset 101 and linked to the main actor with AddSocial type
        // 304.
        DateFile.instance.AddSocial(num2, DateFile.instance.MakeNewActor(101, false, 0, -1, -1, null, null, null, null, 20), 304);
        // The village names are loaded into a new dictionary because MakePlaceDate uses it further
        // down.
        DateFile.instance.villageNameDate = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, string>>();
        GetSprites.instance.GetDate("VillageName_Date", DateFile.instance.villageNameDate, -1);
        System.Collections.Generic.Dictionary<int, int[]> dictionary = new System.Collections.Generic.Dictionary<int, int[]>();
        dictionary.Add(num, new int[10]);
        // The part gets an int[10] entry under the world; its element 0 is set to 1 further down.
        DateFile.instance.baseWorldDate.Add(worldId, dictionary);
        // A copy of the part's template, so the template in partWorldMapDate is not changed
        // through it.
        System.Collections.Generic.Dictionary<int, string> dictionary2 = new System.Collections.Generic.Dictionary<int, string>(DateFile.instance.partWorldMapDate[num]);
        // Field 96 is a border width and field 98 the grid side, so num5 = side * side tiles; a
        // side of 5 gives 25 tiles numbered 0 to 24, row by row.
        int num3 = int.Parse(dictionary2[96]);
        int num4 = int.Parse(dictionary2[98]);
        int num5 = num4 * num4;
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, string>> dictionary3 = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, string>>();
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>();
        for (int i = 0; i < num5; i++)
        {
            dictionary3.Add(i, new System.Collections.Generic.Dictionary<int, string>());
            // Every tile starts with field 999 from template field 97, field 98 from template
            // field 0 and a random field 84 from 0 to 4.
            dictionary3[i][999] = dictionary2[97];
            dictionary3[i][98] = DateFile.instance.partWorldMapDate[num][0];
            dictionary3[i][84] = UnityEngine.Random.Range(0, 5).ToString();
            // Tiles within num3 of any edge go to list and the rest to list2. With side 5 and
            // width 1, list2 holds 6, 7, 8, 11, 12, 13, 16, 17 and 18. Tile 20 fails the i > 20
            // test but is caught by the column test, since 20 % 5 is 0.
            if (i < num4 * num3 || i > num5 - num4 * num3 || i % num4 < num3 || i % num4 >= num4 - num3)
            {
                list.Add(i);
            }
            else
            {
                list2.Add(i);
            }
        }
        int num6 = int.Parse(DateFile.instance.partWorldMapDate[num][6]);
        if (num6 > 0)
        {
            // With an odd side length this is the centre tile, e.g. side 5 gives 25 tiles and
            // index 12. The entry is written into dictionary3, which is added to newWorldDate
            // below.
            int num7 = (num5 - 1) / 2;
            dictionary3[num7] = new System.Collections.Generic.Dictionary<int, string>();
            dictionary3[num7][999] = num6.ToString();
            // The centre tile is taken out of list2, so it is not among the inner tiles passed to
            // MakePlaceDate.
            list2.Remove(num7);
        }
        DateFile.instance.baseWorldDate[worldId][num][0] = 1;
        // The same dictionary3 object is stored, so the writes below through newWorldDate[num]
        // change the tiles built above.
        DateFile.instance.newWorldDate.Add(num, dictionary3);
        // Ten fixed tiles (7, 8, 9, 11, 12, 13, 14, 17, 18, 19) are replaced by new dictionaries
        // holding only field 999, which drops their fields 98 and 84. Each index is removed from
        // the list it belongs to for side 5 and width 1; List.Remove returns false and changes
        // nothing if the tile is not in that list.
        list2.Remove(8);
        DateFile.instance.newWorldDate[num][8] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][8][999] = "20002";
        list2.Remove(18);
        DateFile.instance.newWorldDate[num][18] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][18][999] = "12002";
        list.Remove(19);
        DateFile.instance.newWorldDate[num][19] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][19][999] = "20002";
        list.Remove(9);
        DateFile.instance.newWorldDate[num][9] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][9][999] = "10001";
        list2.Remove(13);
        DateFile.instance.newWorldDate[num][13] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][13][999] = "10004";
        list2.Remove(11);
        DateFile.instance.newWorldDate[num][11] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][11][999] = "10005";
        list2.Remove(12);
        DateFile.instance.newWorldDate[num][12] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][12][999] = "10004";
        list.Remove(14);
        DateFile.instance.newWorldDate[num][14] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][14][999] = "10002";
        list2.Remove(7);
        DateFile.instance.newWorldDate[num][7] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][7][999] = "12005";
        list2.Remove(17);
        DateFile.instance.newWorldDate[num][17] = new System.Collections.Generic.Dictionary<int, string>();
        DateFile.instance.newWorldDate[num][17][999] = "12003";
        // The centre tile is the default main place. Tutorials 0 and 4 use tile 14 instead and
        // leave the centre in list2; every other id turns the centre into a fixed tile, replacing
        // any tile set there from template field 6.
        int num8 = (num5 - 1) / 2;
        DateFile.instance.mianPlaceId = num8;
        switch (teachingId)
        {
            case 0:
                DateFile.instance.mianPlaceId = 14; break;
            case 1:
                list2.Remove(num8);
                DateFile.instance.newWorldDate[num][num8] = new System.Collections.Generic.Dictionary<int, string>();
                DateFile.instance.newWorldDate[num][num8][999] = "30002";
                break;
            case 4:
                DateFile.instance.mianPlaceId = 14; break;
            default:
                list2.Remove(num8);
                DateFile.instance.newWorldDate[num][num8] = new System.Collections.Generic.Dictionary<int, string>();
                DateFile.instance.newWorldDate[num][num8][999] = "30003";
                break;
        }
        // MakePlaceDate receives only the tiles still left in list2 and list.
        DateFile.instance.MakePlaceDate(worldId, num, dictionary2, list2, list, DateFile.instance.villageNameDate, false);
        // Four per-tile tables are filled for mapPlaceShowDate, baseHomeDate, homeBuildingsDate
        // and placeResource, which are added under the part id after the loop.
        System.Collections.Generic.Dictionary<int, int> dictionary4 = new System.Collections.Generic.Dictionary<int, int>();
        System.Collections.Generic.Dictionary<int, int> dictionary5 = new System.Collections.Generic.Dictionary<int, int>();
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, int[]>> dictionary6 = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, int[]>>();
        System.Collections.Generic.Dictionary<int, int[]> dictionary7 = new System.Collections.Generic.Dictionary<int, int[]>();
        for (int j = 0; j < num5; j++)
        {
            // A tile keeps its field 93 in the show table when that field is positive.
            if (int.Parse(DateFile.instance.GetNewMapDate(num, j, 93)) > 0)
            {
                dictionary4.Add(j, int.Parse(DateFile.instance.GetNewMapDate(num, j, 93)));
            }
            // The outermost ring (a width of 1, whatever num3 is) is set to 1 in the show table,
            // replacing any field 93 value.
            if (j < num4 || j > num5 - num4 || j % num4 < 1 || j % num4 >= num4 - 1)
            {
                dictionary4[j] = 1;
            }
            // Tiles whose field 89 is 6 get no home, building or resource entry.
            if (int.Parse(DateFile.instance.GetNewMapDate(num, j, 89)) != 6)
            {
                if (int.Parse(DateFile.instance.GetNewMapDate(num, j, 31)) != 0)
                {
                    dictionary5.Add(j, 0);
                    System.Collections.Generic.Dictionary<int, int[]> dictionary8 = new System.Collections.Generic.Dictionary<int, int[]>();
                    // A home tile gets size * size building slots of int[20] each, the size coming
                    // from field 32; a size of 3 gives 9 slots.
                    int num9 = int.Parse(DateFile.instance.GetNewMapDate(num, j, 32)) * int.Parse(DateFile.instance.GetNewMapDate(num, j, 32));
                    for (int k = 0; k < num9; k++)
                    {
                        dictionary8.Add(k, new int[20]);
                    }
                    dictionary6.Add(j, dictionary8);
                }
                // Nine resource values are made for each tile from its fields 1 to 9; element l of
                // the array belongs to field l + 1.
                int[] array = new int[9];
                for (int l = 0; l < array.Length; l++)
                {
                    int num10 = l + 1;
                    int num11 = int.Parse(DateFile.instance.GetNewMapDate(num, j, num10));
                    int num12 = 0;
                    // A value is rolled only if template field 101 is not 0, or for fields 1 to 5;
                    // otherwise it stays 0.
                    if (int.Parse(DateFile.instance.partWorldMapDate[num][101]) != 0 || num10 < 6)
                    {
                        // A negative field n gives a random whole number from |n| / 2 to |n|,
                        // times 5; for example, -10 gives 25 to 50.
                        if (num11 < 0)
                        {
                            num12 = UnityEngine.Random.Range(UnityEngine.Mathf.Abs(num11) / 2, UnityEngine.Mathf.Abs(num11) + 1) * 5;
                        }
                        else if (num11 != 0)
                        {
                            // A positive field has a 35% chance of gaining (1 to 5) * 5 and
                            // otherwise loses (1 to 5) * 5, but never goes below 0; for example,
                            // 40 gives 45 to 65 or 15 to 35.
                            num12 = UnityEngine.Mathf.Max((UnityEngine.Random.Range(0, 100) >= 35) ? (num11 - (1 + UnityEngine.Random.Range(0, 5)) * 5) : (num11 + (1 + UnityEngine.Random.Range(0, 5)) * 5), 0);
                        }
                    }
                    int num13 = num12;
                    // Fields 1 to 8 store the rolled value back on the tile if it changed, and the
                    // array gets a lower current amount. Field 9 is put in the array as rolled and
                    // is not written back.
                    if (num10 < 9)
                    {
                        if (num12 != num11)
                        {
                            DateFile.instance.newWorldDate[num][j][num10] = num12.ToString();
                        }
                        // Fields 7 and 8 start from 25% and fields 1 to 6 from 75%, less a random
                        // amount of up to 75% of that. For example, a roll of 40 on field 3 gives
                        // 30, then 30 minus Random.Range(0, 22), so 9 to 30. Field 2 on a part
                        // whose template field 101 is 0 uses 50 to 75% of the roll instead.
                        num13 = ((num10 > 6) ? (num12 * 25 / 100) : (num12 * 75 / 100));
                        num13 = ((num10 == 2 && int.Parse(DateFile.instance.partWorldMapDate[num][101]) == 0) ? (num12 * UnityEngine.Random.Range(50, 76) / 100) : (num13 - UnityEngine.Random.Range(0, num13 * 75 / 100)));
                    }
                    array[l] = num13;
                }
                dictionary7.Add(j, array);
            }
        }
        // The tables are added under the part id before MakeHomeMapDate runs; each Add throws if
        // the part id is already present.
        DateFile.instance.mapPlaceShowDate.Add(num, dictionary4);
        DateFile.instance.placeResource.Add(num, dictionary7);
        DateFile.instance.baseHomeDate.Add(num, dictionary5);
        DateFile.instance.homeBuildingsDate.Add(num, dictionary6);
        DateFile.instance.MakeHomeMapDate();
        // Each case from 0 to 5 ends by calling SetEvent with {0, main actor, 13000 + teachingId *
        // 100}; tutorial ids above 5 get no event.
        switch (teachingId)
        {
            case 0:
                {
                    // Tutorial 0 also sets the day time to 3 and calls SetMapPlaceShow for tiles
                    // 13 and 12.
                    DateFile.instance.dayTime = 3;
                    DateFile.instance.SetMapPlaceShow(num, 13, false, 13004, false);
                    DateFile.instance.SetMapPlaceShow(num, 12, false, 13009, false);
                    int[] array2 = new int[3];
                    array2[0] = 0;
                    array2[1] = num2;
                    array2[2] = 13000;
                    DateFile.instance.SetEvent(array2, true, true);
                    return;
                }
            case 1:
                {
                    // Sets the current amount of field 2 on tile 11 to the full stored value. This
                    // needs tile 11 to have a resource entry, so its field 89 must not be 6.
                    DateFile.instance.placeResource[num][11][1] = int.Parse(DateFile.instance.GetNewMapDate(num, 11, 2));
                    int[] array3 = new int[3];
                    array3[0] = 0;
                    array3[1] = num2;
                    array3[2] = 13100;
                    DateFile.instance.SetEvent(array3, true, true);
                    return;
                }
            case 2:
                {
                    int[] array4 = new int[3];
                    array4[0] = 0;
                    array4[1] = num2;
                    array4[2] = 13200;
                    DateFile.instance.SetEvent(array4, true, true);
                    return;
                }
            case 3:
                {
                    // Tutorials 3 and 4 call ChangeMianSkill for skills 64 to 70 with the same
                    // arguments.
                    for (int m = 0; m < 7; m++)
                    {
                        DateFile.instance.ChangeMianSkill(64 + m, 100, 10, false);
                    }
                    // Tutorial 3 writes actor field 4 as "50" and sets gongFaExperienceP to 2125;
                    // tutorial 4 writes field 4 as "25" and field 995 as "2013".
                    DateFile.instance.actorsDate[num2][4] = "50";
                    DateFile.instance.gongFaExperienceP = 2125;
                    int[] array5 = new int[3];
                    array5[0] = 0;
                    array5[1] = num2;
                    array5[2] = 13300;
                    DateFile.instance.SetEvent(array5, true, true);
                    return;
                }
            case 4:
                {
                    for (int n = 0; n < 7; n++)
                    {
                        DateFile.instance.ChangeMianSkill(64 + n, 100, 10, false);
                    }
                    DateFile.instance.actorsDate[num2][4] = "25";
                    DateFile.instance.actorsDate[num2][995] = "2013";
                    int[] array6 = new int[3];
                    array6[0] = 0;
                    array6[1] = num2;
                    array6[2] = 13400;
                    DateFile.instance.SetEvent(array6, true, true);
                    return;
                }
            case 5:
                {
                    int[] array7 = new int[3];
                    array7[0] = 0;
                    array7[1] = num2;
                    array7[2] = 13500;
                    DateFile.instance.SetEvent(array7, true, true);
                    return;
                }
            default:
                return;
        }
    }
    
    /// <summary>
    /// Moves the leading strip of each pair every frame; the follow-up snap and wrap run in
    /// LateUpdate.
    /// </summary>
    void Update()
    {
        this.SetScrollAnimation();
    }

    /// <summary>
    /// Runs after every Update, so the snap and wrap use the strip positions after this frame's
    /// move.
    /// </summary>
    void LateUpdate()
    {
        this.UpdateScrollAnimation();
    }
}
