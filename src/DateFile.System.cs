using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Session and system state: settings, music and sound effects, text colours, character-creation
/// choices, tutorial progress, and the game-flow entry points (new game, load, heir, back to menu).
/// </summary>
public partial class DateFile
{
    //Engine assets, set in the start-up scene
    public Font font;
    public Font boldFont;
    public GameObject systemGUI;
    public AudioSource audioBGM;
    public AudioSource audioSE;
    //Music by SystemAudioPlay type (0 place, 1 battle, 2 start menu, 3 character creation, 4 special
    //battles) and sound effects (interface, weapon swings, weapon hits, solar-term changes), loaded
    //from Resources/Audio at start-up
    public AudioClip[] placeBGM;
    public AudioClip[] randBattleBGM;
    public AudioClip[] startMenuBGM;
    public AudioClip[] newGameBGM;
    public AudioClip[] specialBattleBGM;
    public AudioClip[] systemSE;
    public AudioClip[] attackSE;
    public AudioClip[] battleHitSE;
    public AudioClip[] SolarTermsSE;

    /// <summary>Yielded by the loading and turn coroutines to wait one frame.</summary>
    public WaitForEndOfFrame waitForFrame = new WaitForEndOfFrame();
    public string gameVersion;
    /// <summary>Raised when the start menu has been shown once; base tables load only before that.</summary>
    public bool openGame = false;
    /// <summary>The music last started: SystemAudioPlay's type and index, -1 for none.</summary>
    public int setBgmTyp = -1;
    public int setBgmIndex = -1;
    private Coroutine bgmFade;

    //System settings (saved in DateFile.SystemSetting)
    public float BGMVolume = 1f;
    public float SEVolume = 1f;
    public bool BGMOff = false;
    public bool SEOff = false;
    public bool fullScreen = true;
    public int screenWidth = 1920;
    public int screenheight = 1080;
    public List<Resolution> gameResolutions = new List<Resolution>();
    public bool showDamage = true;
    public bool showTaiwuName = true;
    /// <summary>Raised while SystemSetting sets the item-sort toggles, so SetItemSort ignores them.</summary>
    public bool dontChangeSort = false;
    public int teachingId = 0;
    public bool teachingOff = false;
    /// <summary>The running tutorial step, (tutorial + 1) * 100 + step; 0 when no tutorial runs.</summary>
    public int teachingOpening = 0;

    /// <summary>Opening colour tags by colour id (TextColor_Date), used by SetColoer.</summary>
    private Dictionary<int, Dictionary<int, string>> textColorDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>Grade colours: index grade - 1, the same colours as SetColoer(20001 + grade).</summary>
    public Color[] levelColor;

    //Character-creation choices (saved in DateFile.NewGameSetting)
    public string newActorSurname = "";
    public string newActorName = "";
    public int newActorGender = 1;
    public int newActorGenderChange = 0;
    public int newActorAge = 16;
    public int newActorBirthday = 1;
    public int newActorGoodnessVaule = 500;
    public int newActorBodyTyp = 0;
    public int newActorClothesIndex = 0;
    public int[] newActorFaceDate = null;
    public int[] newActorFaceColorDate = null;
    public bool newActorHairColorLock = false;
    public bool newActorEyebrowsColorLock = false;
    public bool newActorBeardColorLock = false;
    public int newActorBirthPlaceId = 1;
    public int newActorHomeTypId = 0;
    public int newActorAgeTime = 1;
    public int newActorEnemyBorn = 1;
    public int newActorEnemySize = 1;
    public int newActorXXLevel = 1;
    public int newActorWorldResource = 1;
    public int newActorRandomHeir = 0;

    //Session state of the running game
    public bool gameOver = false;
    /// <summary>Raised when the main actor has died and an heir must be chosen.</summary>
    public bool setNewMianActor = false;
    /// <summary>The actor picked in the actor menu as the new main actor.</summary>
    public int chooseNewActor = -1;
    public int oldMianActorId = -1;
    /// <summary>The rebirth count: 1 for the first main actor, one more for each heir.</summary>
    public int samsara = 1;
    /// <summary>World setting: a non-zero value makes an automatic heir a random family member.</summary>
    public int randomHeir = 0;
    /// <summary>Raised while a turn change with its window runs.</summary>
    public bool showTrunChange = false;
    /// <summary>The number of save threads still writing.</summary>
    public int showSave = 0;
    public string playTime;
    /// <summary>The main actor's location text, shown on the save slot.</summary>
    public string playerSeatName;
    /// <summary>Logged tips: {tipId, year, dayTrun, args...}.</summary>
    public List<string[]> tipsTextList = new List<string[]>();

    /// <summary>
    /// Loads the start-up data before any Start runs: the UI texts, the text colours, the music and
    /// sound effects, and the saved settings. GetSprites.Awake has run before, in the same start-up
    /// scene.
    /// </summary>
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(GetSprites.instance.gameObject);
        DontDestroyOnLoad(SaveDateFile.instance.gameObject);
        gameVersion = Application.version;
        LoadMassageDate();
        GetSprites.instance.GetDate("TextColor_Date", textColorDate);
        levelColor = new Color[9];
        for (int i = 0; i < levelColor.Length; i++)
        {
            levelColor[i] = TagColor(textColorDate[20002 + i][0]);
        }
        placeBGM = Resources.LoadAll<AudioClip>("Audio/BGM/PlaceBGM");
        randBattleBGM = Resources.LoadAll<AudioClip>("Audio/BGM/BattleBGM");
        startMenuBGM = Resources.LoadAll<AudioClip>("Audio/BGM/StartMenuBGM");
        newGameBGM = Resources.LoadAll<AudioClip>("Audio/BGM/NewGameBGM");
        specialBattleBGM = Resources.LoadAll<AudioClip>("Audio/BGM/SpecialBattleBGM");
        systemSE = Resources.LoadAll<AudioClip>("Audio/SE/SystemSE");
        attackSE = Resources.LoadAll<AudioClip>("Audio/SE/AttackSE");
        battleHitSE = Resources.LoadAll<AudioClip>("Audio/SE/BattleHitSE");
        SolarTermsSE = Resources.LoadAll<AudioClip>("Audio/SE/SolarTermsSE");
        LoadSystemSetting(SaveDateFile.instance.LoadSystemSetting());
        LoadNewGameSetting(SaveDateFile.instance.LoadNewGameSetting());
        SetGameSystemSetting();
    }

    /// <summary>Runs once every start-up object is awake: keeps the loader and opens the start menu.</summary>
    private void Start()
    {
        DontDestroyOnLoad(Loading.instance.gameObject);
        Loading.instance.LoadingScene(1, 0);
    }

    /// <summary>The colour of an opening tag "&lt;color=#RRGGBB&gt;" or "&lt;color=#RRGGBBAA&gt;".</summary>
    private static Color TagColor(string tag)
    {
        int start = tag.IndexOf('#') + 1;
        string hex = tag.Substring(start, tag.IndexOf('>', start) - start);
        float[] rgba = new float[4] { 1f, 1f, 1f, 1f };
        for (int i = 0; i < rgba.Length && i * 2 + 1 < hex.Length; i++)
        {
            rgba[i] = System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
        }
        return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
    }

    /// <summary>Wraps text in the colour tag of colorId (TextColor_Date). noChange has no effect.</summary>
    public string SetColoer(int colorId, string text, bool noChange = false)
    {
        return textColorDate[colorId][0] + text + "</color>";
    }

    //----------------------------------------------------------------------------------------------//
    //Settings

    /// <summary>Applies the stored settings: resolution, full screen and the music volume.</summary>
    public void SetGameSystemSetting()
    {
        Screen.SetResolution(screenWidth, screenheight, fullScreen);
        audioBGM.volume = BGMOff ? 0f : BGMVolume;
    }

    /// <summary>Takes the slider value, 0 to 10; the volume is 0 to 1.</summary>
    public void SetBGMVolume(float value)
    {
        BGMVolume = value / 10f;
        audioBGM.volume = BGMOff ? 0f : BGMVolume;
    }

    /// <summary>Takes the slider value, 0 to 10; the volume is 0 to 1.</summary>
    public void SetSEVolume(float value)
    {
        SEVolume = value / 10f;
    }

    public void SetBGMOff(bool off)
    {
        BGMOff = off;
        audioBGM.volume = BGMOff ? 0f : BGMVolume;
    }

    public void SetSEOff(bool off)
    {
        SEOff = off;
    }

    /// <summary>Takes an index of the resolution dropdown, which lists gameResolutions in order.</summary>
    public void SetScreenResolution(int index)
    {
        screenWidth = gameResolutions[index].width;
        screenheight = gameResolutions[index].height;
        Screen.SetResolution(screenWidth, screenheight, fullScreen);
    }

    public void SetFullScreen(bool on)
    {
        fullScreen = on;
        Screen.SetResolution(screenWidth, screenheight, fullScreen);
    }

    /// <summary>The battle damage toggles: true shows damage values, false shows percentages.</summary>
    public void SetShowDamage(bool on)
    {
        showDamage = on;
    }

    public void SetShowTaiwuName(bool on)
    {
        showTaiwuName = on;
    }

    /// <summary>An item-sort toggle changed: its index joins or leaves itemSortLists.</summary>
    public void SetItemSort(int index)
    {
        if (dontChangeSort)
        {
            return;
        }
        if (itemSortLists.Contains(index))
        {
            itemSortLists.Remove(index);
        }
        else
        {
            itemSortLists.Add(index);
        }
        UpdateItemSort();
    }

    /// <summary>The skip-tutorial toggle of the start menu; saved at once.</summary>
    public void SetTeachingOff(bool off)
    {
        teachingOff = off;
        SaveDateFile.instance.SaveSystemSetting();
    }

    //----------------------------------------------------------------------------------------------//
    //Music and sound effects

    private AudioClip[] BGMList(int typ)
    {
        switch (typ)
        {
            case 0:
                return placeBGM;
            case 1:
                return randBattleBGM;
            case 2:
                return startMenuBGM;
            case 3:
                return newGameBGM;
            default:
                return specialBattleBGM;
        }
    }

    /// <summary>
    /// Plays track index of music type typ (0 place, 1 battle, 2 start menu, 3 character creation,
    /// 4 special battles: 0 battle, 1 cricket fight, 2 skill duel), fading in over fadeTime seconds.
    /// </summary>
    public void SystemAudioPlay(int typ, int index, float fadeTime)
    {
        setBgmTyp = typ;
        setBgmIndex = index;
        if (bgmFade != null)
        {
            StopCoroutine(bgmFade);
        }
        audioBGM.clip = BGMList(typ)[index];
        audioBGM.loop = true;
        audioBGM.volume = 0f;
        audioBGM.Play();
        bgmFade = StartCoroutine(FadeBGM(fadeTime, true));
    }

    /// <summary>Fades the music out over fadeTime seconds, then stops it.</summary>
    public void SystemAudioStop(float fadeTime)
    {
        if (bgmFade != null)
        {
            StopCoroutine(bgmFade);
        }
        bgmFade = StartCoroutine(FadeBGM(fadeTime, false));
    }

    /// <summary>Fades on unscaled time, so paused battles do not hold the music.</summary>
    private IEnumerator FadeBGM(float fadeTime, bool fadeIn)
    {
        float startVolume = audioBGM.volume;
        float time = 0f;
        while (time < fadeTime)
        {
            time += Time.unscaledDeltaTime;
            float endVolume = fadeIn ? (BGMOff ? 0f : BGMVolume) : 0f;
            audioBGM.volume = Mathf.Lerp(startVolume, endVolume, time / fadeTime);
            yield return null;
        }
        if (fadeIn)
        {
            audioBGM.volume = BGMOff ? 0f : BGMVolume;
        }
        else
        {
            audioBGM.volume = 0f;
            audioBGM.Stop();
        }
        bgmFade = null;
    }

    private void PlaySE(AudioClip clip)
    {
        if (!SEOff)
        {
            audioSE.PlayOneShot(clip, SEVolume);
        }
    }

    /// <summary>Interface sounds: 1 slider and drag, 2 button, 4 toggle, 6 repair, 8 item drop.</summary>
    public void PlayeSE(int seId)
    {
        PlaySE(systemSE[seId]);
    }

    /// <summary>A weapon swing; the id comes from AttackTyp_Date and the weapon's sound column.</summary>
    public void PlayeAttackSE(int seId)
    {
        PlaySE(attackSE[seId]);
    }

    /// <summary>A weapon hit; the id is the weapon's item column 508.</summary>
    public void PlayeBattleHitSE(int seId)
    {
        PlaySE(battleHitSE[seId]);
    }

    //----------------------------------------------------------------------------------------------//
    //Game flow

    /// <summary>
    /// A save slot (1 to 3) of the start menu: loads the game in it, or opens character creation
    /// for an empty slot. Every later save of the session goes to this slot.
    /// </summary>
    public void Initialize(int index)
    {
        SaveDateFile.instance.dateId = index;
        SaveDate saveDate = SaveDateFile.instance.LoadSaveDate(index);
        if (saveDate == null || saveDate._mainActorName == null || saveDate._playTime == null || saveDate._playerSeatName == null)
        {
            Loading.instance.LoadingScene(2, 0);
        }
        else
        {
            Loading.instance.LoadingScene(3, index);
        }
    }

    /// <summary>Returns to the start menu; teachingEnd opens the tutorial window there.</summary>
    public void BackToStartMenu(bool teachingEnd)
    {
        Loading.instance.LoadingScene(1, 0, false, true, -1, teachingEnd);
    }

    /// <summary>
    /// Clears the running game when the start menu loads. Keeps the tables, the settings, the
    /// character-creation choices and openGame.
    /// </summary>
    public void NewDate()
    {
        ResetGameDate();
        teachingOpening = 0;
    }

    /// <summary>
    /// The empty state that a new game or a tutorial builds on, with the rows of the cricket box
    /// that the new game fills. Keeps teachingOpening and the character-creation choices.
    /// </summary>
    public void NewGameDate()
    {
        ResetGameDate();
        for (int i = 0; i < 3; i++)
        {
            cricketBoxDate.Add(i, new int[3] { -1, -1, 0 });
        }
        // The warehouse (actor -999) and the shops' cash exist from the first day.
        actorItemsDate.Add(-999, new Dictionary<int, int>());
        UpdateShopMoney();
    }

    private static void Renew<T>(ref T date) where T : new()
    {
        date = new T();
    }

    /// <summary>Replaces every per-game store with an empty one and resets the game's flags.</summary>
    private void ResetGameDate()
    {
        //actors
        Renew(ref actorsDate);
        Renew(ref actorLife);
        Renew(ref actorLifeMassage);
        Renew(ref actorsFeatureCache);
        Renew(ref actorFamilyDate);
        acotrTeamDate = new List<int> { -1, -1, -1, -1, -1 };
        Renew(ref actorGetScore);
        Renew(ref actorTalkFavor);
        Renew(ref actorFame);
        //items
        Renew(ref itemsDate);
        Renew(ref itemsChangeDate);
        Renew(ref actorItemsDate);
        Renew(ref actorShopDate);
        Renew(ref actorBookDate);
        Renew(ref giveItemsDate);
        Renew(ref lateDeleteItems);
        Renew(ref storyShopLevel);
        Renew(ref storyShopMoney);
        //gong-fa, skills, injuries, crickets, the rival
        Renew(ref actorGongFas);
        Renew(ref actorEquipGongFas);
        Renew(ref actorEquipGongFaPlans);
        Renew(ref actorInjuryDate);
        Renew(ref actorSkills);
        Renew(ref actorStudyDate);
        Renew(ref gongFaBookPages);
        Renew(ref skillBookPages);
        Renew(ref cricketBoxDate);
        Renew(ref xxList);
        Renew(ref xxPointValue);
        Renew(ref xxEnemyAtPlace);
        Renew(ref xxPartIds);
        Renew(ref runEnemys);
        gongFaUniversa = new int[4];
        //world, home villages
        Renew(ref newWorldDate);
        Renew(ref baseWorldDate);
        Renew(ref placeResource);
        Renew(ref mapPlaceShowDate);
        Renew(ref worldMapState);
        Renew(ref worldMapWorkState);
        Renew(ref badPlaceIds);
        Renew(ref eventId);
        Renew(ref gangDate);
        Renew(ref gangGroupDate);
        Renew(ref missionDate);
        Renew(ref villageNameDate);
        Renew(ref baseHomeDate);
        Renew(ref homeBuildingsDate);
        Renew(ref actorsWorkingDate);
        Renew(ref homeShopBootysDate);
        Renew(ref homeShopMassagesDate);
        Renew(ref homeShopSaveMassagesDate);
        Renew(ref manpowerUseList);
        Renew(ref manpowerHomeUseList);
        Renew(ref manpowerHomeUpList);
        Renew(ref manpowerHomeRemoveList);
        Renew(ref backManpowerList);
        Renew(ref foodUPList);
        Renew(ref woodUPList);
        Renew(ref stoneUPList);
        Renew(ref silkUPList);
        Renew(ref herbalUPList);
        Renew(ref moneyUPList);
        Renew(ref tipsTextList);
        //counters and flags
        mianActorId = 0;
        nextItemId = 1000000;
        year = 1;
        dayTrun = 12;
        dayTime = 0;
        samsara = 1;
        gameLine = 0;
        homeFavorAdd = 0;
        xxComeTyp = 0;
        getQuquTrun = 0;
        gongFaExperienceP = 0;
        addGongFaStudyValue = 0;
        addSkillStudyValue = 0;
        buyStudyValue = 0;
        mianActorEquipGongFaIndex = 0;
        taiWuShop = 0;
        readPower = false;
        makePower = false;
        chooseNewActor = -1;
        oldMianActorId = -1;
        playTime = null;
        playerSeatName = null;
        gameOver = false;
        setNewMianActor = false;
        showTrunChange = false;
        doMapMoveing = false;
        playerMoveing = false;
        killActorName = "";
        ResetBattleDate();
    }

    /// <summary>
    /// Hands the game to an heir: the actor chosen in the actor menu, or with auto a family member
    /// picked here (at random when randomHeir is set, otherwise the longest-standing one). The
    /// heir leads the team, the rebirth count rises and heir-bound missions are dropped.
    /// </summary>
    public void SetNewMianActor(bool auto)
    {
        int heirId = chooseNewActor;
        if (auto)
        {
            List<int> family = new List<int>();
            foreach (int actorId in GetFamily(false, false))
            {
                if (int.Parse(GetActorDate(actorId, 26, false)) <= 0)
                {
                    family.Add(actorId);
                }
            }
            if (family.Count == 0)
            {
                return;
            }
            heirId = randomHeir != 0 ? family[Random.Range(0, family.Count)] : family[0];
        }
        int oldId = mianActorId;
        oldMianActorId = oldId;
        if (int.Parse(GetActorDate(oldId, 26, false)) > 0)
        {
            actorFamilyDate.Remove(oldId);
        }
        if (!actorFamilyDate.Contains(heirId))
        {
            actorFamilyDate.Add(heirId);
        }
        for (int i = 1; i < acotrTeamDate.Count; i++)
        {
            if (acotrTeamDate[i] == heirId)
            {
                acotrTeamDate[i] = -1;
            }
        }
        acotrTeamDate[0] = heirId;
        mianActorId = heirId;
        samsara++;
        setNewMianActor = false;
        needUpdateFace = true;
        MissionSystem.instance.NewActorRemoveMission();
    }

    /// <summary>The main actor's location text for the save slot: world name and region name.</summary>
    public void SetPlayerSeatName(int worldId, int partId)
    {
        playerSeatName = allWorldDate[worldId][0] + massageDate[10][2] + partWorldMapDate[partId][0];
    }

    /// <summary>
    /// Reseeds the random stream before a game scene activates, from a seed drawn from the current
    /// stream, for a new game and a loaded one alike.
    /// </summary>
    public void SetRandSeed(bool newGame)
    {
        Random.InitState(Random.Range(int.MinValue, int.MaxValue));
    }

    /// <summary>
    /// Bracket the recalculation of one actor's gong-fa equipment during a turn change. Nothing
    /// is cached across the bracket: every value is recomputed on request.
    /// </summary>
    public void StartCalcCache()
    {
    }

    public void StopCalcCache()
    {
    }

    /// <summary>
    /// A rival-type enemy (actor field 6 == 2) joins a battle: a battler is made from its preset
    /// under a temporary id of its own (-16 to -20, after the -11 to -15 slots of the other
    /// enemies). What typ (enemy team column 7) and noRun (column 15 == 0) change is not known.
    /// </summary>
    public int MakeXXEnemy(int actorId, int typ, bool noRun)
    {
        return MakeNewActor(actorId, false, -16 - enemyBattlerIdDate.Count, -1, -1, null, null, null, null, 20);
    }
}
