/*
 * Shows a loading window with a random tip or illustrated entry and a progress bar, then either
 * loads a scene or, when sceneId is -1, plays a timed fill without changing scene. LoadingScene
 * picks the content, fades the window in and starts the LoadScene or PasseScene coroutine. Both
 * coroutines raise loadingTime, which LoadingTimeUpdate draws, and end in LoadEnd or PasseEnd,
 * which clear isLoading and set loadingEnd so that Update hides the window. During a scene load,
 * save data is read on two background threads and static tables on a third, while teaching or
 * new-game setup runs as a coroutine and sprites load on the main thread. The flags loadingDate
 * and loadingBaseDate and the counter loadSaveDate tell LoadScene when that work has finished, and
 * only then does it start the asynchronous scene load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The static instance is assigned in Awake, so it stays null until this component has woken.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading instance;//实例化
    public GameObject LoadingWindow;
    public GameObject loadingImageBack;
    public Text loadingText;
    public Image loadingBar;
    public Text loadingNameText;
    public Text loadingTipsText;
    public Image loadingImage;
    public Text loadingMassageText;
    /// <summary>
    /// Cached once in Awake from the children of LoadingWindow. Every fade-in and the final
    /// fade-out go through this array, so graphics added to the window later are not faded.
    /// </summary>
    private Component[] loadingCompons;

    /// <summary>
    /// Position in the '|'-separated rotating message list. It is a field, so the next load shows
    /// the next message, wrapping to 0 after the last one.
    /// </summary>
    private int loadingTextIndex = 0;

    /// <summary>
    /// Set by LoadEnd or PasseEnd when a load is complete. Update consumes it on the following
    /// frame and closes the window.
    /// </summary>
    private bool loadingEnd = false;
    /// <summary>
    /// Percentage shown on the bar. It rises in whole steps from a fractional start, so it can end
    /// slightly above 100 (for example 100.35). The text clamps this, and fillAmount is clamped to
    /// 0..1 by Unity.
    /// </summary>
    private float loadingTime = 0f;
    /// <summary>
    /// Target percentage that the stepping loops climb toward, one point per frame.
    /// </summary>
    private float toLoadingTime = 0f;
    /// <summary>
    /// Re-entry guard: while it is true, further LoadingScene calls do nothing. It is cleared only
    /// at the end of LoadEnd or PasseEnd.
    /// </summary>
    private bool isLoading = false;

    /// <summary>
    /// Save slot read by both save-loading threads. It is assigned before either thread starts, so
    /// both threads see the same slot.
    /// </summary>
    private int loadingId = 0;

    /// <summary>
    /// Simulated progress fraction for PasseScene. It is never reset here, so once it has reached
    /// 0.9, later PasseScene runs go straight to the 100 target.
    /// </summary>
    private float passTime = 0f;

    /// <summary>
    /// Number of save-loading threads still running. It is set to 2 before both threads start, and
    /// each thread decrements it once with Interlocked, so it reaches 0 only when both have
    /// finished.
    /// </summary>
    private int loadSaveDate = 0;
    /// <summary>
    /// True while the teaching or new-game coroutine runs. Each coroutine sets it back to false as
    /// its last step.
    /// </summary>
    private bool loadingDate = false;
    /// <summary>
    /// True while the static-table thread runs. LoadBaseDate clears it as its final statement.
    /// </summary>
    private bool loadingBaseDate = false;

    /// <summary>
    /// Public handshake flag. LoadNewGame sets it to true and then waits each frame until other
    /// code sets it back to false.
    /// </summary>
    public bool newGameDate = false;

    /// <summary>
    /// Static lock objects, one per loader, so runs of the same loader started by overlapping loads
    /// take turns. Different loaders do not block each other.
    /// </summary>
    private static readonly System.Object lockDate1 = new System.Object();//线程锁
    private static readonly System.Object lockDate2 = new System.Object();
    private static readonly System.Object lockBaseDate = new System.Object();

    /// <summary>
    /// 加载场景，sceneId=-1的时候不加载场景
    /// </summary>
    public void LoadingScene(int sceneId, int loadingDateId, bool newGame = false, bool stopBGM = true, int teachingId = -1, bool teachingEnd = false)
    {
        // A second call made while a load is in progress is ignored entirely, including its
        // sceneId and flags.
        if (!isLoading)
        {
            isLoading = true;
            // Both counters restart at 0 and the bar is redrawn at once, so the window never opens
            // showing the last load's 100%.
            loadingTime = 0f;
            toLoadingTime = 0f;
            LoadingTimeUpdate();

            // Three-way random choice. There is a 20% chance of a tip. Otherwise a second draw
            // gives 10% of the remaining 80%, so 8% overall, for a rotating message. The other 72%
            // show an illustrated entry.
            if (Random.Range(0, 100) < 20)
            {
                // Text-only layouts hide the picture and centre the message. The image layout
                // moves the message down to -95 instead.
                loadingImage.gameObject.SetActive(false);
                loadingMassageText.rectTransform.localPosition = new Vector3(0, 0, 0);

                // Tables are read on first use and cached on DateFile. LoadBaseDate later skips
                // them when they are already non-null.
                if (DateFile.instance.baseTipsDate == null)
                {
                    DateFile.instance.baseTipsDate = new Dictionary<int, Dictionary<int, string>>();
                    GetSprites.instance.GetDate("BaseTips_Date", DateFile.instance.baseTipsDate);
                }
                // A random key is taken from a copied key list, because the dictionary cannot be
                // indexed by position. An empty table makes Random.Range(0, 0) return 0 and the
                // list index then throws.
                List<int> allKeys = new List<int>(DateFile.instance.baseTipsDate.Keys);
                int _key = allKeys[Random.Range(0, allKeys.Count)];
                // Column 0 is the title, coloured through SetColoer with 10002. Column 99 is the
                // body, placed below the title after a blank line.
                loadingMassageText.text = string.Format("{0}\n\n{1}",
                    DateFile.instance.SetColoer(10002, DateFile.instance.baseTipsDate[_key][0]),
                    DateFile.instance.baseTipsDate[_key][99]);
            }
            else if (Random.Range(0, 100) < 10)
            {
                // Same centred text-only layout as the tip branch.
                loadingImage.gameObject.SetActive(false);
                loadingMassageText.rectTransform.localPosition = new Vector3(0, 0, 0);
                // Splits the stored message on '|'. Split always returns at least one element, so
                // a string without separators yields a single message.
                string[] _massages = DateFile.instance.massageDate[14][3].Split(new char[1] { '|' });
                loadingMassageText.text = _massages[loadingTextIndex];
                // Advances and wraps the index. With three pieces, successive loads show 0, 1, 2,
                // 0 and so on.
                loadingTextIndex++;
                if (loadingTextIndex >= _massages.Length)
                    loadingTextIndex = 0;
            }
            else
            {
                // Image layout: the picture is shown and the message is lowered beneath it.
                loadingImage.gameObject.SetActive(true);
                loadingMassageText.rectTransform.localPosition = new Vector3(0, -95, 0);
                if (DateFile.instance.loadingImageDate == null)
                {
                    DateFile.instance.loadingImageDate = new Dictionary<int, Dictionary<int, string>>();
                    GetSprites.instance.GetDate("LoadingImage_Date", DateFile.instance.loadingImageDate);
                }
                // The random integer is used directly as a key, so this relies on the table's keys
                // being 0 to Count-1. Each key maps to one of the switch cases below.
                int _randomKey = Random.Range(0, DateFile.instance.loadingImageDate.Count);
                // Column 1 of the chosen row holds '|'-separated entry ids. One id is picked at
                // random and parsed, and it indexes the table for that case.
                string[] _dates = DateFile.instance.loadingImageDate[_randomKey][1].Split(new char[1] { '|' });
                int _loadingId = int.Parse(_dates[Random.Range(0, _dates.Length)]);

                // The row key selects the picture source: 0 uses cricket sprites, 1 home
                // buildings, 2 skill images and 3 gongFa images, each with its own data table and
                // image size.
                switch (_randomKey)
                {
                    case 0:
                        // Cricket sprites are loaded lazily as 37 sheets, keyed 0 to 36. LoadScene
                        // uses the same null check, so the sheets are loaded only once.
                        if (GetSprites.instance.cricketImage == null)
                        {
                            GetSprites.instance.cricketImage = new Dictionary<int, Sprite[]>();
                            for (int i = 0; i < 37; i++)
                                GetSprites.instance.cricketImage.Add(i, Resources.LoadAll<Sprite>("Graphics/Cricket/Cricket_" + i));
                        }
                        loadingImage.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 220);
                        if (DateFile.instance.cricketDate == null)
                        {
                            DateFile.instance.cricketDate = new Dictionary<int, Dictionary<int, string>>();
                            GetSprites.instance.GetDate("Cricket_Date", DateFile.instance.cricketDate);
                        }
                        // The sprite comes from sheet 36, at the index stored in column 96 of the
                        // cricket row.
                        loadingImage.sprite = GetSprites.instance.cricketImage[36][int.Parse(DateFile.instance.cricketDate[_loadingId][96])];
                        // Name in colour, then the shared separator text from massageDate[11][2],
                        // then the column 99 description after a blank line. Cases 1 to 3 use the
                        // same layout.
                        loadingMassageText.text = string.Format("{0}{1}\n\n{2}",
                            DateFile.instance.SetColoer(10002, DateFile.instance.cricketDate[_loadingId][0]),
                            DateFile.instance.massageDate[11][2],
                            DateFile.instance.cricketDate[_loadingId][99]);
                        break;
                    case 1:
                        // If the building list is still empty, only the first building sheet is
                        // loaded here. LoadScene later rebuilds the full list from all nine
                        // sheets.
                        if (GetSprites.instance.buildingSprites.Count <= 0)
                            GetSprites.instance.buildingSprites = new List<Sprite>(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon"));
                        loadingImage.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 220);
                        if (DateFile.instance.basehomePlaceDate == null)
                        {
                            DateFile.instance.basehomePlaceDate = new Dictionary<int, Dictionary<int, string>>();
                            GetSprites.instance.GetDate("HomePlace_Date", DateFile.instance.basehomePlaceDate);
                        }
                        // Column 98 of the home-place row gives the sprite index within the
                        // building list.
                        loadingImage.sprite = GetSprites.instance.buildingSprites[int.Parse(DateFile.instance.basehomePlaceDate[_loadingId][98])];
                        loadingMassageText.text = string.Format("{0}{1}\n\n{2}",
                            DateFile.instance.SetColoer(10002, DateFile.instance.basehomePlaceDate[_loadingId][0]),
                            DateFile.instance.massageDate[11][2],
                            DateFile.instance.basehomePlaceDate[_loadingId][99]);
                        break;
                    case 2:
                        if (DateFile.instance.baseSkillDate == null)
                        {
                            DateFile.instance.baseSkillDate = new Dictionary<int, Dictionary<int, string>>();
                            GetSprites.instance.GetDate("BaseSkill_Date", DateFile.instance.baseSkillDate);
                        }
                        loadingImage.GetComponent<RectTransform>().sizeDelta = new Vector2(375, 250);
                        // Skill images are indexed directly by the picked id, with no lazy load,
                        // so skillImage must already hold that id.
                        loadingImage.sprite = GetSprites.instance.skillImage[_loadingId];
                        loadingMassageText.text = string.Format("{0}{1}\n\n{2}",
                            DateFile.instance.SetColoer(10002, DateFile.instance.baseSkillDate[_loadingId][0]),
                            DateFile.instance.massageDate[11][2],
                            DateFile.instance.baseSkillDate[_loadingId][99]);
                        break;
                    case 3:
                        if (DateFile.instance.baseSkillDate == null)
                        {
                            DateFile.instance.baseSkillDate = new Dictionary<int, Dictionary<int, string>>();
                            GetSprites.instance.GetDate("BaseSkill_Date", DateFile.instance.baseSkillDate);
                        }
                        loadingImage.GetComponent<RectTransform>().sizeDelta = new Vector2(375, 250);
                        // The gongFa picture uses the picked id as is, but its text row is offset
                        // by 101. For example, id 5 reads baseSkillDate[106].
                        loadingImage.sprite = GetSprites.instance.gongFaImage[_loadingId];
                        loadingMassageText.text = string.Format("{0}{1}\n\n{2}",
                            DateFile.instance.SetColoer(10002, DateFile.instance.baseSkillDate[_loadingId + 101][0]),
                            DateFile.instance.massageDate[11][2],
                            DateFile.instance.baseSkillDate[_loadingId + 101][99]);
                        break;
                }
            }

            // The window is activated before the fade, so the CrossFadeAlpha calls act on enabled
            // graphics.
            LoadingWindow.SetActive(true);
            
            // Each cached graphic is set to alpha 0 at once and then faded to 1 over one second,
            // whatever alpha an earlier fade-out left it at.
            foreach (Component item in loadingCompons)
            {
                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(0f, 0f, false);
                    (item as Graphic).CrossFadeAlpha(1f, 1f, false);
                }
            }
            // -1 means no scene change: PasseScene only animates the bar after a 1-second wait,
            // then fades out.
            if (sceneId == -1)
            {
                StartCoroutine(PasseScene(1, stopBGM));
            }
            else
            {
                // For scene 1, NewDate runs on the main thread before the loading coroutine
                // starts.
                if (sceneId == 1)
                {
                    DateFile.instance.NewDate();
                }
                StartCoroutine(LoadScene(sceneId, loadingDateId, newGame, stopBGM, teachingId, teachingEnd));
            }
        }
    }
    /// <summary>
    /// Maps the 0-100 percentage to the bar fill and the label. For example, 42.3 gives a fill of
    /// 0.423 and "42%". Values above 100 still read "100%".
    /// </summary>
    private void LoadingTimeUpdate()
    {
        loadingBar.fillAmount = loadingTime / 100f;
        loadingText.text = Mathf.Min(100, loadingTime).ToString("f0") + "%";
    }
    /// <summary>
    /// Runs LoadingDate1 on its own thread so that save reading does not stall the frame loop.
    /// LoadScene polls loadSaveDate to learn when it is done.
    /// </summary>
    private void LoadGameDateStart1()
    {
        //线程调用
        Thread thread = new Thread(LoadingDate1);
        // IsBackground is set before Start: a thread that has already ended refuses it. A
        // background thread does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Start();
    }
    private void LoadGameDateStart2()
    {
        //线程调用
        Thread thread = new Thread(LoadingDate2);
        thread.IsBackground = true;
        thread.Start();
    }
    private void LoadGameBaseDateStart()
    {
        //线程调用
        Thread thread = new Thread(LoadingBaseDate);
        thread.IsBackground = true;
        thread.Start();
    }
    /// <summary>
    /// Wraps LoadDate1 in its lock, so a second thread for the same loader waits until the first
    /// has returned.
    /// </summary>
    private void LoadingDate1()
    {
        lock (lockDate1)
        {
            LoadDate1();
        }
    }
    private void LoadingDate2()
    {
        lock (lockDate2)
        {
            LoadDate2();
        }
    }
    private void LoadingBaseDate()
    {
        lock (lockBaseDate)
        {
            LoadBaseDate();
        }
    }
    /// <summary>
    /// Reads the first half of the save for slot loadingId and hands each part to DateFile, then
    /// runs FixGongLevelActors on the loaded data.
    /// </summary>
    private void LoadDate1()
    {
        DateFile.instance.LoadDate(SaveDateFile.instance.LoadSaveDate(loadingId));
        DateFile.instance.LoadGameSetting(SaveDateFile.instance.LoadGameSetting(loadingId));
        DateFile.instance.LoadPlaceShowDate(SaveDateFile.instance.LoadPlaceShowDate(loadingId));
        DateFile.instance.LoadPlaceResource(SaveDateFile.instance.LoadResource(loadingId));
        DateFile.instance.LoadHomeBuildingDate(SaveDateFile.instance.LoadHomeBuildingDate(loadingId));
        DateFile.instance.FixGongLevelActors();
        // Decremented after all loads in this method, so LoadScene's wait ends only once this half
        // is fully applied.
        Interlocked.Decrement(ref loadSaveDate);
    }
    /// <summary>
    /// Second half of the save, run in parallel with LoadDate1. It touches a different set of
    /// DateFile loaders and ends with its own decrement.
    /// </summary>
    private void LoadDate2()
    {
        DateFile.instance.LoadActorLife(SaveDateFile.instance.LoadActorLife(loadingId));
        DateFile.instance.LoadWorldDate(SaveDateFile.instance.LoadWorldDate(loadingId));
        DateFile.instance.LoadWorldMapState(SaveDateFile.instance.LoadWorldMapState(loadingId));
        DateFile.instance.LoadWorldMapWorkState(SaveDateFile.instance.LoadWorldMapWorkState(loadingId));
        Interlocked.Decrement(ref loadSaveDate);
    }
    /// <summary>
    /// Runs on a background thread. It rebuilds every static lookup table on DateFile from its
    /// named data file, merges extra gongFa power rows, and builds the derived name, face-colour
    /// and key lists. Clearing loadingBaseDate at the end releases LoadScene's wait loop.
    /// </summary>
    private void LoadBaseDate()
    {
        // Each table is replaced with a new dictionary before filling, so data from an earlier run
        // is dropped rather than merged.
        DateFile.instance.timeWorkBootyDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("TimeWorkBooty_Date", DateFile.instance.timeWorkBootyDate);
        DateFile.instance.ageDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Age_Date", DateFile.instance.ageDate);
        DateFile.instance.solarTermsDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("SolarTerms_Date", DateFile.instance.solarTermsDate);
        DateFile.instance.trunEventDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("TrunEvent_Date", DateFile.instance.trunEventDate);
        DateFile.instance.actorMassageDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorMassage_Date", DateFile.instance.actorMassageDate);
        DateFile.instance.placeWorldDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("PalceWorld_Date", DateFile.instance.placeWorldDate);
        DateFile.instance.partWorldMapDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("PartWorldMap_Date", DateFile.instance.partWorldMapDate);
        DateFile.instance.allWorldDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("AllWorldMap_Date", DateFile.instance.allWorldDate);
        DateFile.instance.resourceDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Resource_Date", DateFile.instance.resourceDate);
        DateFile.instance.poisonDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Poison_Date", DateFile.instance.poisonDate);
        DateFile.instance.actorAttrDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorAttr_Date", DateFile.instance.actorAttrDate);
        DateFile.instance.presetGangDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("PresetGang_Date", DateFile.instance.presetGangDate);
        DateFile.instance.presetGangGroupDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GangGroup_Date", DateFile.instance.presetGangGroupDate);
        DateFile.instance.presetGangGroupDateValue = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GangGroupValue_Date", DateFile.instance.presetGangGroupDateValue);
        DateFile.instance.presetActorDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("PresetActor_Date", DateFile.instance.presetActorDate);
        DateFile.instance.actorFeaturesDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorFeature_Date", DateFile.instance.actorFeaturesDate);
        DateFile.instance.talkDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Talk_Date", DateFile.instance.talkDate);
        DateFile.instance.generationDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Generation_Date", DateFile.instance.generationDate);
        DateFile.instance.skillDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Skill_Date", DateFile.instance.skillDate);
        DateFile.instance.baseStoryDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Story_Date", DateFile.instance.baseStoryDate);
        DateFile.instance.storyTerrain = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("StoryTerrain_Date", DateFile.instance.storyTerrain);
        DateFile.instance.storyEventDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("StoryEvent_Date", DateFile.instance.storyEventDate);
        DateFile.instance.storyShopDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("StoryShop_Date", DateFile.instance.storyShopDate);
        DateFile.instance.enemyTeamDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("EnemyTeam_Date", DateFile.instance.enemyTeamDate);
        DateFile.instance.battleTypDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BattleTyp_Date", DateFile.instance.battleTypDate);
        DateFile.instance.attackTypDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("AttackTyp_Date", DateFile.instance.attackTypDate);
        DateFile.instance.bodyInjuryDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Body_Date", DateFile.instance.bodyInjuryDate);
        DateFile.instance.injuryDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Injury_Date", DateFile.instance.injuryDate);
        DateFile.instance.battleRatedDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BattleRated_Date", DateFile.instance.battleRatedDate);
        DateFile.instance.abilityDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Ability_Date", DateFile.instance.abilityDate);
        DateFile.instance.homeTypDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("HomeTyp_Date", DateFile.instance.homeTypDate);
        DateFile.instance.eventDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Event_Date", DateFile.instance.eventDate, 0);
        DateFile.instance.moodTypDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("MoodTyp_Date", DateFile.instance.moodTypDate);
        DateFile.instance.studyDiskDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("StudyDisk_Date", DateFile.instance.studyDiskDate);
        DateFile.instance.readBookDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ReadBook_Date", DateFile.instance.readBookDate);
        DateFile.instance.makeItemDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("MakeItem_Date", DateFile.instance.makeItemDate);
        DateFile.instance.changeEquipDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ChangeEquip_Date", DateFile.instance.changeEquipDate);
        DateFile.instance.homeShopEventTypDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("HomeShopEventTyp_Date", DateFile.instance.homeShopEventTypDate);
        DateFile.instance.homeShopEventDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("HomeShopEvent_Date", DateFile.instance.homeShopEventDate);
        DateFile.instance.cricketPlaceDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("CricketPlace_Date", DateFile.instance.cricketPlaceDate);
        DateFile.instance.cricketBattleDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("CricketBattle_Date", DateFile.instance.cricketBattleDate);
        DateFile.instance.goodnessDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Goodness_Date", DateFile.instance.goodnessDate);
        DateFile.instance.identityDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Identity_Date", DateFile.instance.identityDate);
        DateFile.instance.battleStateDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BattleState_Date", DateFile.instance.battleStateDate);
        DateFile.instance.buffAttrDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BuffAttr_Date", DateFile.instance.buffAttrDate);
        DateFile.instance.aiShopingDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("AIShoping_Date", DateFile.instance.aiShopingDate);
        DateFile.instance.gangEquipDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GangEquip_Date", DateFile.instance.gangEquipDate);
        DateFile.instance.actorSurnameDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorSurname_Date", DateFile.instance.actorSurnameDate);
        DateFile.instance.actorNameDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorName_Date", DateFile.instance.actorNameDate);
        DateFile.instance.tipsMassageDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("TipsMassage_Date", DateFile.instance.tipsMassageDate);
        DateFile.instance.qiValueStateDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("QiValueState_Date", DateFile.instance.qiValueStateDate);
        DateFile.instance.battleMapDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BattleMap_Date", DateFile.instance.battleMapDate);
        DateFile.instance.gongFaFPowerDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GongFaFPower_Date", DateFile.instance.gongFaFPowerDate);
        DateFile.instance.baseMissionDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("BaseMission_Date", DateFile.instance.baseMissionDate);
        DateFile.instance.enemyRandDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("EnemyRand_Date", DateFile.instance.enemyRandDate);
        DateFile.instance.itemPowerDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ItemPower_Date", DateFile.instance.itemPowerDate);
        DateFile.instance.gameLevelDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GameLevel_Date", DateFile.instance.gameLevelDate);
        DateFile.instance.teachingDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Teaching_Date", DateFile.instance.teachingDate);
        DateFile.instance.scoreBootyDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ScoreBooty_Date", DateFile.instance.scoreBootyDate);
        DateFile.instance.scoreValueDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ScoreValue_Date", DateFile.instance.scoreValueDate);
        DateFile.instance.actorFameDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Fame_Date", DateFile.instance.actorFameDate);

        // These five tables may already be filled by LoadingScene for the loading screen itself,
        // so they are loaded only when still null.
        if (DateFile.instance.baseSkillDate == null)
        {
            DateFile.instance.baseSkillDate = new Dictionary<int, Dictionary<int, string>>();
            GetSprites.instance.GetDate("BaseSkill_Date", DateFile.instance.baseSkillDate);
        }
        if (DateFile.instance.baseTipsDate == null)
        {
            DateFile.instance.baseTipsDate = new Dictionary<int, Dictionary<int, string>>();
            GetSprites.instance.GetDate("BaseTips_Date", DateFile.instance.baseTipsDate);
        }
        if (DateFile.instance.loadingImageDate == null)
        {
            DateFile.instance.loadingImageDate = new Dictionary<int, Dictionary<int, string>>();
            GetSprites.instance.GetDate("LoadingImage_Date", DateFile.instance.loadingImageDate);
        }
        if (DateFile.instance.basehomePlaceDate == null)
        {
            DateFile.instance.basehomePlaceDate = new Dictionary<int, Dictionary<int, string>>();
            GetSprites.instance.GetDate("HomePlace_Date", DateFile.instance.basehomePlaceDate);
        }
        if (DateFile.instance.cricketDate == null)
        {
            DateFile.instance.cricketDate = new Dictionary<int, Dictionary<int, string>>();
            GetSprites.instance.GetDate("Cricket_Date", DateFile.instance.cricketDate);
        }

        // Rows from GongFaOtherFPower_Date are appended to gongFaFPowerDate. That table must be
        // filled first, above, and a key present in both tables makes Dictionary.Add throw.
        Dictionary<int, Dictionary<int, string>> _gongFaOtherDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GongFaOtherFPower_Date", _gongFaOtherDate);
        List<int> _allKey = new List<int>(_gongFaOtherDate.Keys);
        int _index, _key;
        for (_index = 0; _index < _allKey.Count; _index++)
        {
            _key = _allKey[_index];
            DateFile.instance.gongFaFPowerDate.Add(_key, _gongFaOtherDate[_key]);
        }
        // Runs after the name tables above are loaded.
        DateFile.instance.SetActorNameDate();
        DateFile.instance.GetFaceColor();

        
        // Fixed table of two flags for each of the listed keys, rebuilt on every call.
        DateFile.instance.socialOnly = new Dictionary<int, bool[]>()
        {
            { 301,new bool[2] {false,true} },
            { 302,new bool[2] {true,true} },
            { 303,new bool[2] {true,false} },
            { 304,new bool[2] {false,false} },
            { 305,new bool[2] {true,false} },
            { 306,new bool[2] {false,true} },
            { 307,new bool[2] {true,false} },
            { 308,new bool[2] {false,true} },
            { 309,new bool[2] {false,true} },
            { 310,new bool[2] {true,false} },
            { 311,new bool[2] {true,false} },
            { 312,new bool[2] {true,false} },
            { 401,new bool[2] {true,false} },
            { 402,new bool[2] {true,false} }
        };


        DateFile.instance.gongFaDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("GongFa_Date", DateFile.instance.gongFaDate);
        DateFile.instance.presetitemDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Item_Date", DateFile.instance.presetitemDate);
        // Snapshot of the gongFa keys, taken after GongFa_Date is loaded so that it lists every
        // loaded entry.
        DateFile.instance.allGongFaKey = new List<int>(DateFile.instance.gongFaDate.Keys);
        // Last statement, so LoadScene only leaves its wait loop after every table above is in
        // place.
        loadingBaseDate = false;
    }
    /// <summary>
    /// Builds a new game as a chain of steps on the main thread, each followed by a short wait:
    /// base data, main actor, world data, home map, and finally saving the new world and settings.
    /// Clearing loadingDate at the end lets LoadScene continue.
    /// </summary>
    private IEnumerator LoadNewGame()
    {
        yield return new WaitForSeconds(1f);
        DateFile.instance.NewGameDate();
        yield return new WaitForSeconds(0.2f);
        // Handshake: the flag is raised before the NewGame coroutine starts, and the loop below
        // waits each frame until it drops back to false.
        newGameDate = true;
        StartCoroutine(NewGame.instance.MakeNewGameMianActor());
        while (newGameDate)
        {
            yield return DateFile.instance.waitForFrame;
        }
        yield return new WaitForSeconds(0.2f);
        // The flag is raised again for the second NewGame step, with the same wait.
        newGameDate = true;
        StartCoroutine(NewGame.instance.SetNewGameDate());
        while (newGameDate)
        {
            yield return DateFile.instance.waitForFrame;
        }
        yield return new WaitForSeconds(0.2f);
        DateFile.instance.MakeHomeMapDate();
        yield return new WaitForSeconds(0.2f);
        // Saving happens only after the home map is built, so the saved world includes it.
        SaveDateFile.instance.SaveNewWorldDate();
        SaveDateFile.instance.SaveNewGameSetting();
        loadingDate = false;
    }
    /// <summary>
    /// Builds the teaching map after a 1-second wait, then clears loadingDate so that LoadScene can
    /// proceed.
    /// </summary>
    private IEnumerator LoadGameTeaching(int teachingId)
    {
        yield return new WaitForSeconds(1f);
        MainMenu.instance.MakeTeachingMap(16, teachingId);
        loadingDate = false;
    }
    /// <summary>
    /// Waits one second, starts whichever data loading the arguments ask for, loads all shared
    /// sprites on the main thread while nudging the bar, then waits for the data work to finish.
    /// Only after that does it start the async scene load, fill the bar to 100, activate the scene,
    /// fade out and hand over to LoadEnd.
    /// </summary>
    private IEnumerator LoadScene(int sceneId, int loadingDateId, bool newGame, bool stopBGM, int teachingId, bool teachingEnd)
    {
        yield return new WaitForSeconds(1f);
        // Precedence: a teaching id wins over newGame, which wins over a save slot. When
        // teachingId is -1, newGame is false and loadingDateId is 0, no game data is loaded.
        if (teachingId != -1)
        {
            loadingDate = true;
            StartCoroutine(LoadGameTeaching(teachingId));
        }
        else if (newGame)
        {
            loadingDate = true;
            StartCoroutine(LoadNewGame());
        }
        else if (loadingDateId != 0)
        {
            // The counter is set before either thread starts, so the wait loop cannot see 0 while
            // a thread is still pending.
            loadSaveDate = 2;
            loadingId = loadingDateId;
            LoadGameDateStart1();
            LoadGameDateStart2();
        }
        // Static tables are loaded only for scene 1, and only while openGame is false.
        if (!DateFile.instance.openGame && sceneId == 1)
        {
            loadingBaseDate = true;
            LoadGameBaseDateStart();
            // Each loading stage adds one point, capped at 99, so the bar moves without reaching
            // 100 before the scene load itself.
            loadingTime = Mathf.Min(99f, loadingTime + 1);
            LoadingTimeUpdate();
            yield return DateFile.instance.waitForFrame;
        }
        // Resources.LoadAll is a Unity API and is called here on the main thread, between frame
        // yields, rather than on the loader threads.
        GetSprites.instance.trunEventImage = Resources.LoadAll<Sprite>("Graphics/TrunEventImage");
        GetSprites.instance.readStateIcon = Resources.LoadAll<Sprite>("Graphics/HomeMap/ReadBookIcon");
        GetSprites.instance.studyStateImage = Resources.LoadAll<Sprite>("Graphics/HomeMap/StudyStateImage");
        GetSprites.instance.bookPageIcon = Resources.LoadAll<Sprite>("Graphics/HomeMap/StudyBookPage");
        GetSprites.instance.storyPlaceIcon = Resources.LoadAll<Sprite>("Graphics/StoryMap/StoryPlaceIcon");
        GetSprites.instance.itemSprites = Resources.LoadAll<Sprite>("Graphics/ItemIcon/ItemIcon");
        GetSprites.instance.itemBackSprites = Resources.LoadAll<Sprite>("Graphics/ItemIcon/ItemIconBack");
        GetSprites.instance.gongFaSprites = Resources.LoadAll<Sprite>("Graphics/GongFaImage/GongFaIcon");
        GetSprites.instance.gongFaCostSprites = Resources.LoadAll<Sprite>("Graphics/GongFaImage/GongFaCostIcon");
        GetSprites.instance.homeMapSprites = Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeMapBack");
        GetSprites.instance.storyMapTerrain = Resources.LoadAll<Sprite>("Graphics/StoryMap/StoryTerrain");
        GetSprites.instance.storyMapBase = Resources.LoadAll<Sprite>("Graphics/StoryMap/StoryMapBase");
        GetSprites.instance.storyMapArrow = Resources.LoadAll<Sprite>("Graphics/StoryMap/StoryMapArrow");
        GetSprites.instance.mapPlaceIcon = Resources.LoadAll<Sprite>("Graphics/NewGame/CityIcon");
        GetSprites.instance.baseSkillIcon = Resources.LoadAll<Sprite>("Graphics/SkillImage/AllSkillIcon");
        GetSprites.instance.homeTypIcon = Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeMapTypIcon");
        GetSprites.instance.cricketPlaceImage = Resources.LoadAll<Sprite>("Graphics/Cricket/CricketPlaceImage");
        GetSprites.instance.cricketBox = Resources.LoadAll<Sprite>("Graphics/Cricket/CricketBox");
        GetSprites.instance.attSprites = Resources.LoadAll<Sprite>("Graphics/AttIcons");
        GetSprites.instance.injuryIcon = Resources.LoadAll<Sprite>("Graphics/InjuryIcons");
        GetSprites.instance.featureStarIcon = Resources.LoadAll<Sprite>("Graphics/FeatureStarIcon");
        GetSprites.instance.battleTypSprite = Resources.LoadAll<Sprite>("Graphics/BattleTypText");
        GetSprites.instance.battleEndTypImage = Resources.LoadAll<Sprite>("Graphics/BattleEndTyp");
        GetSprites.instance.battleTeamActionIcon = Resources.LoadAll<Sprite>("Graphics/BattleTeamActionIcon");
        GetSprites.instance.battleFristSprite = Resources.LoadAll<Sprite>("Graphics/BattleFirstText");
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        // The list is cleared and rebuilt from the base sheet plus sheets _1 to _8, so sprite
        // indices continue across sheets. For example, sheet _1's first sprite follows the last
        // sprite of the base sheet.
        GetSprites.instance.buildingSprites.Clear();
        GetSprites.instance.buildingSprites = new List<Sprite>(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_1"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_2"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_3"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_4"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_5"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_6"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_7"));
        GetSprites.instance.buildingSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/HomeMap/HomeBuildingIcon_8"));
        // Skipped when LoadingScene's cricket case has already loaded the 37 sheets.
        if (GetSprites.instance.cricketImage == null)
        {
            loadingTime = Mathf.Min(99f, loadingTime + 1);
            LoadingTimeUpdate();
            yield return DateFile.instance.waitForFrame;

            GetSprites.instance.cricketImage = new Dictionary<int, Sprite[]>();
            for (int i = 0; i < 37; i++)
                GetSprites.instance.cricketImage.Add(i,Resources.LoadAll<Sprite>("Graphics/Cricket/Cricket_" + i));
        }
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        // Loads the 55 world-map backgrounds, keyed 0 to 54, replacing any earlier dictionary.
        GetSprites.instance.placeBack = new Dictionary<int, Sprite[]>();
        for (int i = 0; i < 55; i++)
            GetSprites.instance.placeBack.Add(i, Resources.LoadAll<Sprite>("Graphics/WorldMap/MianMapBack_" + i));
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        GetSprites.instance.actorFaceDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("ActorFace_Date", GetSprites.instance.actorFaceDate);
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        Dictionary<int, List<Sprite[]>> _actorFace;
        Dictionary<int, List<Sprite[]>> _actorFaceSmall;
        List<Sprite> _sprites, _smallSprites;
        Sprite[] _sprites1, _sprites2;
        int _faceBasePart, _typ, _part, _size, _index1;
        // For each face-data row, column 99 gives the number of face types and columns 0 to 13
        // give the number of sprite sheets for each of the 14 parts. The sheets for a part are
        // concatenated into one array.
        GetSprites.instance.actorFace = new Dictionary<int, Dictionary<int, List<Sprite[]>>>();
        GetSprites.instance.actorFaceSmall = new Dictionary<int, Dictionary<int, List<Sprite[]>>>();
        List<int> _dateKeys = new List<int>(GetSprites.instance.actorFaceDate.Keys);
            // The loop index i1, not the row key, forms both the resource path and the dictionary
            // key, so faces are addressed by their position in the key list.
            for (int i1 = 0; i1 < _dateKeys.Count; i1++)
            {
                _actorFace = new Dictionary<int, List<Sprite[]>>();
                _actorFaceSmall = new Dictionary<int, List<Sprite[]>>();
                _faceBasePart = int.Parse(GetSprites.instance.actorFaceDate[_dateKeys[i1]][99]);
                for (_typ = 0; _typ < _faceBasePart; _typ++)
                {
                    _actorFace.Add(_typ, new List<Sprite[]>());
                    _actorFaceSmall.Add(_typ, new List<Sprite[]>());
                    for (_part = 0; _part < 14; _part++)
                    {
                        _sprites = new List<Sprite>();
                        _smallSprites = new List<Sprite>();
                        // Example: if column 3 of a row is 4, part 3 of each type combines sheets
                        // _0 to _3 into one array, in that order.
                        _size = int.Parse(GetSprites.instance.actorFaceDate[_dateKeys[i1]][_part]);
                        for (_index1 = 0; _index1 < _size; _index1++)
                        {
                            // Large and small sheets share the same name under two folders. They
                            // are read in pairs so that index n in one array matches index n in
                            // the other.
                            _sprites1 = Resources.LoadAll<Sprite>("Graphics/ActorFace/ActorFace_" + i1 + "_" + _typ + "_" + _part + "_" + _index1);
                            _sprites2 = Resources.LoadAll<Sprite>("Graphics/ActorFaceSmall/ActorFace_" + i1 + "_" + _typ + "_" + _part + "_" + _index1);
                            for (int i2 = 0; i2 < _sprites1.Length; i2++)
                            {
                                _sprites.Add(_sprites1[i2]);
                                // Indexed by the large sheet's length, so each small sheet must
                                // hold at least as many sprites as its large counterpart.
                                _smallSprites.Add(_sprites2[i2]);
                            }
                        }
                        // One array per part is added in part order, so list index equals part
                        // number 0 to 13.
                        _actorFace[_typ].Add(_sprites.ToArray());
                        _actorFaceSmall[_typ].Add(_smallSprites.ToArray());
                    }
                }
                GetSprites.instance.actorFace.Add(i1, _actorFace);
                GetSprites.instance.actorFaceSmall.Add(i1, _actorFaceSmall);
            }
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        GetSprites.instance.childFace = new Dictionary<int, Dictionary<int, Sprite[]>>();
        GetSprites.instance.childFaceSmall = new Dictionary<int, Dictionary<int, Sprite[]>>();
        for (int i1 = 0; i1 < _dateKeys.Count; i1++)
        {
            Dictionary<int, Sprite[]> _childFace = new Dictionary<int, Sprite[]>();
            Dictionary<int, Sprite[]> _childFaceSmall = new Dictionary<int, Sprite[]>();
            // Column 98 gives how many child-face sheets this row has. Each sheet becomes its own
            // entry, keyed 0 to count-1, again with a parallel small set.
            int _childFaceSize = int.Parse(GetSprites.instance.actorFaceDate[_dateKeys[i1]][98]);
            for (int i3 = 0; i3 < _childFaceSize; i3++)
            {
                _childFace.Add(i3, Resources.LoadAll<Sprite>("Graphics/ActorFace/ChildFace_" + i1 + "_" + i3));
                _childFaceSmall.Add(i3, Resources.LoadAll<Sprite>("Graphics/ActorFaceSmall/ChildFace_" + i1 + "_" + i3));
            }
            GetSprites.instance.childFace.Add(i1, _childFace);
            GetSprites.instance.childFaceSmall.Add(i1, _childFaceSmall);
        }
        loadingTime = Mathf.Min(99f, loadingTime + 1);
        LoadingTimeUpdate();
        yield return DateFile.instance.waitForFrame;
        // Waits for the teaching or new-game coroutine, both save threads and the static-table
        // thread. Meanwhile the bar creeps up by 0.05 per frame, capped at 99, so 20 frames add
        // one point.
        while (loadingDate || loadSaveDate > 0 || loadingBaseDate)
        {
            loadingTime = Mathf.Min(99f, loadingTime + 0.05f);
            LoadingTimeUpdate();
            yield return DateFile.instance.waitForFrame;
        }
        // allowSceneActivation is false, so the new scene loads in the background but does not
        // replace the current one until it is set to true below.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneId);
        asyncOperation.allowSceneActivation = false;
        // Called once the scene load has started and all data work is complete.
        DateFile.instance.SetRandSeed(newGame);
        while (true)
        {
            // With activation held back, Unity reports progress up to 0.9 and stops there, so 0.9
            // is treated as finished and the target becomes 100.
            if (asyncOperation.progress < 0.9f)
            {
                toLoadingTime = asyncOperation.progress * 100;
            }
            else
            {
                toLoadingTime = 100f;
            }
            // The bar climbs one point per frame toward the target. For example, from 8 toward 45
            // it takes 37 frames, so the bar never jumps.
            while (loadingTime < toLoadingTime)
            {
                loadingTime += 1f;
                LoadingTimeUpdate();
                yield return DateFile.instance.waitForFrame;
            }
            yield return DateFile.instance.waitForFrame;
            // The outer loop ends only after the displayed value itself has reached 100, not
            // merely when loading is done.
            if (loadingTime >= 100f)
                break;
        }
        // Starts a 2-second audio stop and waits one second of it before switching scenes.
        if (stopBGM)
        {
            DateFile.instance.SystemAudioStop(2f);
            yield return new WaitForSeconds(1f);
        }
        // Releases the held-back scene so that it activates.
        asyncOperation.allowSceneActivation = true;
        // Fades out only the picture area first. The rest of the window fades three seconds later,
        // so the message stays readable for longer.
        Component[] _cs = loadingImageBack.GetComponentsInChildren<Component>();
        foreach (Component item in _cs)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 1f, false);
            }
        }
        yield return new WaitForSeconds(3f);
        foreach (Component item in loadingCompons)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 1f, false);
            }
        }
        // For the teaching run's last load, the start mask is hidden and the teaching window is
        // shown before cleanup.
        if (teachingEnd)
        {
            MainMenu.instance.HidStartMask();
            MainMenu.instance.ShowTeachingWindow();
            yield return new WaitForSeconds(1f);
        }
        StartCoroutine(LoadEnd(sceneId, newGame));
    }
    /// <summary>
    /// Final cleanup after one second. It resets the BGM selectors to -1, refreshes the place BGM
    /// for scene 3 and fires the opening event for a new game. Half a second later it clears
    /// isLoading and flags the window for closing.
    /// </summary>
    private IEnumerator LoadEnd(int sceneId, bool newGame)
    {
        yield return new WaitForSeconds(1f);
        DateFile.instance.setBgmTyp = -1;
        DateFile.instance.setBgmIndex = -1;
        // Only scene 3 refreshes the place BGM, using the current part and place ids.
        if (sceneId == 3)
        {
            DateFile.instance.UpdatePlaceBgm(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
        }
        if (newGame)
        {
            DateFile.instance.SetEvent(new int[] { 0, -1, 1001 }, true, true);
        }
        yield return new WaitForSeconds(0.5f);
        // isLoading is cleared only here, so a new LoadingScene call is accepted only after the
        // whole sequence, fades included, has run.
        isLoading = false;
        loadingEnd = true;
    }
    /// <summary>
    /// Progress animation without a scene change. After the initial wait, passTime rises by 0.02
    /// for each outer step, and the bar climbs one point per frame to passTime*100. After about 45
    /// steps, when passTime reaches 0.9, the target becomes 100.
    /// </summary>
    private IEnumerator PasseScene(float passeWaitTime, bool stopBGM)
    {
        yield return new WaitForSeconds(passeWaitTime);
        // toLoadingTime was reset to 0 by LoadingScene, so this first loop normally has nothing to
        // do.
        while (loadingTime < toLoadingTime)
        {
            loadingTime += 1f;
            LoadingTimeUpdate();
            yield return DateFile.instance.waitForFrame;
        }
        yield return DateFile.instance.waitForFrame;
        while (true)
        {
            if (passTime < 0.9f)
            {
                // Each step raises the target by 2 points. For example, 0.02 gives 2, then 4 and
                // 6, so each step costs about two frames of climbing plus one extra frame.
                passTime += 0.02f;
                toLoadingTime = passTime * 100;
                while (loadingTime < toLoadingTime)
                {
                    loadingTime += 1f;
                    LoadingTimeUpdate();
                    yield return DateFile.instance.waitForFrame;
                }
            }
            else
            {
                // Past 0.9 the target jumps to 100 and the bar climbs there one point per frame.
                toLoadingTime = 100f;
                while (loadingTime < toLoadingTime)
                {
                    loadingTime += 1f;
                    LoadingTimeUpdate();
                    yield return DateFile.instance.waitForFrame;
                }
            }
            yield return DateFile.instance.waitForFrame;
            if (loadingTime >= 100f)
                break;
        }
        // Same audio stop and one-second wait as LoadScene, but no scene is activated afterwards.
        if (stopBGM)
        {
            DateFile.instance.SystemAudioStop(2f);
            yield return new WaitForSeconds(1f);
        }
        // Same staged fade as LoadScene: the picture area first, then the whole window three
        // seconds later.
        Component[] _cs = loadingImageBack.GetComponentsInChildren<Component>();
        foreach (Component item in _cs)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 1f, false);
            }
        }
        yield return new WaitForSeconds(3f);
        Component[] _cs2 = loadingCompons;
        foreach (Component item in _cs2)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 1f, false);
            }
        }
        // Hands over to PasseEnd, which finishes the sequence.
        StartCoroutine(PasseEnd());
    }
    /// <summary>
    /// Cleanup for the no-scene path. It always refreshes the place BGM and calls ChangeMoveNeed
    /// with the world map's current values, then clears isLoading and flags the window for closing.
    /// </summary>
    private IEnumerator PasseEnd()
    {
        yield return new WaitForSeconds(1f);
        DateFile.instance.setBgmTyp = -1;
        DateFile.instance.setBgmIndex = -1;
        DateFile.instance.UpdatePlaceBgm(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
        WorldMapSystem.instance.ChangeMoveNeed(WorldMapSystem.instance.moveNoNeed, WorldMapSystem.instance.moveNeed, false);
        yield return new WaitForSeconds(0.5f);
        isLoading = false;
        loadingEnd = true;
    }
    /// <summary>
    /// Only hides the window. The graphics' alpha stays at the faded-out 0 until the next
    /// LoadingScene fades them in.
    /// </summary>
    private void CloseWindow()
    {
        LoadingWindow.SetActive(false);
    }
    // Use this for initialization.
    private void Awake()
    {
        // Sets the static instance before any Start runs, so Start methods elsewhere can read it.
        instance = this;
        // Collected while LoadingWindow is still active, just before it is hidden. Every graphic
        // is then set to alpha 0 at once, so the first fade-in starts from transparent.
        loadingCompons = LoadingWindow.GetComponentsInChildren<Component>();
        foreach (Component item in loadingCompons)
        {
            if (item is Graphic)
            {
                (item as Graphic).CrossFadeAlpha(0f, 0f, false);
            }
        }
        LoadingWindow.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        // Resets the time scale to normal speed when this component starts.
        Time.timeScale = 1f;
        // massageDate[14][4] must contain at least two '|'-separated parts: part 0 is the window
        // name and part 1 is the tips caption.
        loadingNameText.text = DateFile.instance.massageDate[14][4].Split(new char[1] { '|' })[0];
        loadingTipsText.text = DateFile.instance.massageDate[14][4].Split(new char[1] { '|' })[1];
    }
    // Update is called once per frame
    void Update()
    {
        // Checked once per frame. The flag is cleared before closing, so the window is closed only
        // once for each completed load.
        if (loadingEnd)
        {
            loadingEnd = false;
            CloseWindow();
        }
    }
}
