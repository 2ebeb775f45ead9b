/*
 * Runs an end-of-run score window in which the player reviews the score earned and spends it on
 * rewards. Opening it copies five world-setting indices from DateFile into staged fields and
 * toggles. It also sums per-category points from DateFile.instance.actorGetScore, capping each
 * achievement by a difficulty-scaled limit. Each reward is a scoreBootyDate row: GetScoreBooty
 * records the choice in chooseBootyTyp, and DoGetScoreBooty or DoRemoveChooseGongFa apply it and
 * add it to useScore, whose costs are taken off the displayed total. Closing with a real actor
 * writes the staged settings back to DateFile and pays out a quarter of the remaining score.
 * Tweens use SetUpdate(true), so they run on unscaled time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Other scripts reach this component through the static instance field, which Awake assigns.
/// </summary>
public class ActorScore : MonoBehaviour
{
    public static ActorScore instance;
    public GameObject actorScoreWindow;

    public Text getScoreMassageText;
    public Text[]
        //UI文本
        uiText,
        //增益名字
        scoreBootyName,
        //增益数值
        scoreBootyValue;
    //基础值
    public Text scoreBaseMassage;
    public Button[] scoreBootyButton;
    public Text actorName;
    public ActorFace actorFace;
    /// <summary>
    /// Staged toggle indices. SetActorScoreWindow fills them from DateFile, the Set* methods change
    /// them, and only CloseScoreWindow with a real actor writes them back.
    /// </summary>
    private int setAgeTime = 0, setEnemyBorn = 0, setEnemySize = 0, setXXLevel = 0, setWorldResource = 0;
    public Toggle[] setAgeTimeToggles, setEnemyBornToggles, setEnemySizeToggles, setXXSpeedToggles, setWorldResourceToggles;

    public Text allGetScoreText;

    public RectTransform setStudyWindow;
    public Image setStudyWindowMask;
    public Image gongFaBackImage;
    public GameObject studygongFa;
    public Transform gongFaHolder;
    public Button setGongFaButton;
    public Transform[] baseMianActorGongFa;
    public Transform gongFaListHolder;
    private int chooseStudyId;
    public GameObject[] getImage;
    public Transform getImageHolder;
    public Text[] getImageName;
    public Text[] getImageMassage;

    /// <summary>
    /// Busy flag, set while the window slides in or out, so that ShowActorScoreWindow ignores calls
    /// during the 0.3 second animations.
    /// </summary>
    private bool isShowActorScoreWindow = false;
    /// <summary>
    /// A value of -1 means view-only: settings toggles are locked to the current values, reward
    /// buttons stay disabled, and closing skips both the confirmation and the commit.
    /// </summary>
    private int showActorId = 0;
    /// <summary>
    /// True while the reward banner is fading out. ShowEndMassage ignores clicks during that time.
    /// </summary>
    private bool getImgaeEnd = false;
    /// <summary>
    /// 1-based reward id into scoreBootyDate. GetScoreBooty sets it; DoGetScoreBooty and
    /// ShowEndMassage read it.
    /// </summary>
    private int chooseBootyTyp = 0;

    /// <summary>
    /// Ids of rewards bought since the window last opened. ShowActorScoreMassage subtracts each
    /// one's cost and disables that reward's button.
    /// </summary>
    private List<int> useScore = new List<int>();



    /// <summary>
    /// Only the staged field changes here; DateFile receives the value when CloseScoreWindow
    /// commits it.
    /// </summary>
    public void SetAgetTime(int vaule)
    {
        setAgeTime = vaule;
    }

    public void SetEnemyBorn(int vaule)
    {
        setEnemyBorn = vaule;
    }

    public void SetEnemySize(int vaule)
    {
        setEnemySize = vaule;
    }

    public void SetXXLevel(int vaule)
    {
        setXXLevel = vaule;
    }

    public void SetWorldResource(int vaule)
    {
        setWorldResource = vaule;
    }

    /// <summary>
    /// Returns early while an open or close animation is still running.
    /// </summary>
    public void ShowActorScoreWindow(int actorId)
    {
        if (isShowActorScoreWindow)
        {
            return;
        }
        isShowActorScoreWindow = true;
        useScore.Clear(); //记录本次使用过的功能 避免反复兑换
        SetActorScoreWindow(actorId);
        DateFile.instance.oldMianActorId = -1;
        actorScoreWindow.SetActive(true);
        // Starts 1200 units above centre and slides to 0 in 0.3s. SetUpdate(true) keeps the tween
        // moving even when Time.timeScale is 0.
        actorScoreWindow.transform.localPosition = new Vector3(0, 1200, 0);
        actorScoreWindow.transform.DOLocalMoveY(0, 0.3f, false).SetUpdate(true).SetEase(Ease.OutBack);
        TipsWindow.instance.showTipsTime = -100;
        YesOrNoWindow.instance.ShwoWindowMask(actorScoreWindow.transform, true, 0.75f, 0.2f, false);
        // The wait matches the tween length; the busy flag is cleared only after the slide ends.
        StartCoroutine(ScoreWindowOpened(0.3f));
    }

    IEnumerator ScoreWindowOpened(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        isShowActorScoreWindow = false;
    }

    /// <summary>
    /// In view-only mode the window closes at once. Otherwise confirmation window 805 is shown,
    /// with title and text taken from the two '|' parts of massageDate[23][5].
    /// </summary>
    public void CloseActorScoreWindow()
    {
        if (showActorId == -1)
        {
            CloseScoreWindow();
        }
        else
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(805, DateFile.instance.massageDate[23][5].Split('|')[0], DateFile.instance.massageDate[23][5].Split('|')[1], true, true);
        }
    }


    /// <summary>
    /// Raising the busy flag here blocks reopening until ScoreWindowCloseed clears it.
    /// </summary>
    public void CloseScoreWindow() 
    {
        isShowActorScoreWindow = true;
        if (showActorId != -1)
        {
            int mianActorId = DateFile.instance.MianActorID();
            // Pays resource 6 a quarter of the remaining score using integer division: 1000
            // remaining gives 250, and 3 gives 0. The call also refreshes the score UI.
            UIDate.instance.ChangeResource(mianActorId, 6, ShowActorScoreMassage() * 25 / 100, true);
            DateFile.instance.ageTime = setAgeTime;
            DateFile.instance.enemyBorn = setEnemyBorn;
            DateFile.instance.enemySize = setEnemySize;
            DateFile.instance.xxLevel = setXXLevel;
            DateFile.instance.worldResource = setWorldResource;
            // Refreshes resource texts 0 through 5 after the settings change.
            for (int i = 0; i < 6; i++)
            {
                UIDate.instance.UpdateResourceUPText(i);
            }
        }
        actorScoreWindow.transform.DOLocalMoveY(1200, 0.3f, false).SetUpdate(true).SetEase(Ease.OutBack);
        StartCoroutine(ScoreWindowCloseed(0.3f));
    }

    /// <summary>
    /// Real-time wait, so closing still finishes when the game is paused.
    /// </summary>
    IEnumerator ScoreWindowCloseed(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        isShowActorScoreWindow = false;
        actorScoreWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(actorScoreWindow.transform, false, 0.75f, 0.2f, false);
    }


    /// <summary>
    /// Each DateFile setting must be a valid index into its toggle array; otherwise the isOn
    /// assignment throws.
    /// </summary>
    private void SetActorScoreWindow(int actorId)
    {
        showActorId = actorId;
        setAgeTime = DateFile.instance.ageTime;
        setEnemyBorn = DateFile.instance.enemyBorn;
        setEnemySize = DateFile.instance.enemySize;
        setXXLevel = DateFile.instance.xxLevel;
        setWorldResource = DateFile.instance.worldResource;
        setAgeTimeToggles[DateFile.instance.ageTime].isOn = true;
        setEnemyBornToggles[DateFile.instance.enemyBorn].isOn = true;
        setEnemySizeToggles[DateFile.instance.enemySize].isOn = true;
        setXXSpeedToggles[DateFile.instance.xxLevel].isOn = true;
        setWorldResourceToggles[DateFile.instance.worldResource].isOn = true;
        // With a real actor every option can be clicked. With -1 only the current option stays
        // interactable, so settings cannot change.
        for (int i = 0; i < setAgeTimeToggles.Length; i++)
        {
            setAgeTimeToggles[i].interactable = actorId != -1 || i == DateFile.instance.ageTime;
        }
        for (int i = 0; i < setEnemyBornToggles.Length; i++)
        {
            setEnemyBornToggles[i].interactable = actorId != -1 || i == DateFile.instance.enemyBorn;
        }
        for (int i = 0; i < setEnemySizeToggles.Length; i++)
        {
            setEnemySizeToggles[i].interactable = actorId != -1 || i == DateFile.instance.enemySize;
        }
        for (int i = 0; i < setXXSpeedToggles.Length; i++)
        {
            setXXSpeedToggles[i].interactable = actorId != -1 || i == DateFile.instance.xxLevel;
        }
        for (int i = 0; i < setWorldResourceToggles.Length; i++)
        {
            setWorldResourceToggles[i].interactable = actorId != -1 || i == DateFile.instance.worldResource;
        }
        // Header text. The samsara count is shown as-is for view-only mode and one lower
        // otherwise.
        uiText[0].text = string.Format("{0}{1}{2}{3}", DateFile.instance.massageDate[15][3].Split('|')[0], DateFile.instance.massageDate[16][1], actorId == -1 ? DateFile.instance.samsara : (DateFile.instance.samsara - 1), DateFile.instance.massageDate[16][2]);
        // With a real actor the first '|' part of massageDate[15][4] is shown. Otherwise actor 0's
        // coloured name is prefixed to the second part.
        scoreBaseMassage.text = actorId != -1 ? DateFile.instance.massageDate[15][4].Split('|')[0] : DateFile.instance.SetColoer(20008, DateFile.instance.GetActorName(0,false,false),false) + DateFile.instance.massageDate[15][4].Split('|')[1];
        ShowActorScoreMassage();
    }

    //计算并显示此局分数
    private int ShowActorScoreMassage()
    {
        // Despite its name, this variable holds an actor id: showActorId, or the main actor when
        // showActorId is -1.
        int score = showActorId;
        if (score == -1)
        {
            score = DateFile.instance.MianActorID();
        }
        actorFace.SetActorFace(score, true);
        actorName.text = DateFile.instance.GetActorName(score, false, false);
        uiText[1].text = string.Format("{0}{1}", actorName.text, DateFile.instance.massageDate[15][3].Split('|')[1]);
        // Seven category totals. Category id n fills slot n-1, so ids must lie between 1 and 7; id
        // 0 is skipped below.
        int[] scoreValue = new int[7];
        string[] getScoreName = DateFile.instance.massageDate[15][2].Split('|');

        #region 获取分数计算
        // actorGetScore[actor][category] is a list of [achievementId, points] pairs.
        if (DateFile.instance.actorGetScore.ContainsKey(score))
        {
            List<int> scoreId = new List<int>(DateFile.instance.actorGetScore[score].Keys);
            for (int i = 0; i < scoreId.Count; i++)
            {
                int nowScoreId = scoreId[i];
                if (nowScoreId == 0)
                {
                    continue;
                }
                //每个总类计算单独的基础值 避免重复
                Dictionary<int, int> nowScoreValue = new Dictionary<int, int>();
                // Pairs with the same achievement id are summed; for example [5,30] and [5,20]
                // give 50 for achievement 5.
                for (int j = 0; j < DateFile.instance.actorGetScore[score][nowScoreId].Count; j++)
                {
                    int key = DateFile.instance.actorGetScore[score][nowScoreId][j][0];
                    int value = DateFile.instance.actorGetScore[score][nowScoreId][j][1];
                    if (nowScoreValue.ContainsKey(key))
                    {
                        nowScoreValue[key] += value;
                    }
                    else
                    {
                        nowScoreValue.Add(key, value);
                    }
                }

                //逐个计算
                List<int> getnowScoreKey = new List<int>(nowScoreValue.Keys);
                for (int j = 0; j < getnowScoreKey.Count; j++)
                {

                    int getScoreId = getnowScoreKey[j];
                    // Column 3 of scoreValueDate holds the achievement's base cap, and column 4
                    // holds '|'-separated difficulty types that raise it.
                    int getScoreBaseScore = int.Parse(DateFile.instance.scoreValueDate[getScoreId][3]);
                    // Percentage multiplier that starts at 100%.
                    int allScore = 100;
                    string[] getscoretyp = DateFile.instance.scoreValueDate[getScoreId][4].Split('|');
                    foreach (string str in getscoretyp)
                    {
                        // Each listed type adds a quadratic bonus. With enemyBorn 2, type 1 adds
                        // 2*2*40 = 160, giving 260. Unknown types add nothing, and a repeated type
                        // is added twice.
                        switch (int.Parse(str))
                        {
                            case 1:
                                allScore += DateFile.instance.enemyBorn * DateFile.instance.enemyBorn * 40;
                                break;
                            case 2:
                                allScore += DateFile.instance.enemySize * DateFile.instance.enemySize * 10;
                                break;
                            case 3:
                                allScore += DateFile.instance.xxLevel * DateFile.instance.xxLevel * 30;
                                break;
                            case 4:
                                allScore += DateFile.instance.worldResource * DateFile.instance.worldResource * 10;
                                break;
                        }
                    }
                    // Continuing that example, a cap of 50 becomes 50*260/100 = 130. The
                    // achievement then adds the smaller of its summed points and this cap to its
                    // category, so 200 points add 130.
                    getScoreBaseScore = getScoreBaseScore * allScore / 100; //最终结算的基础分
                    //以上是每个成就 下面是每个种类
                    scoreValue[nowScoreId - 1] += Mathf.Min(nowScoreValue[getScoreId], getScoreBaseScore);
                }
            }
        }
        #endregion
        // One line per category, as name followed by value.
        getScoreMassageText.text = string.Format("{0}{1}\n{2}{3}\n{4}{5}\n{6}{7}\n{8}{9}\n{10}{11}\n{12}{13}\n", getScoreName[0], scoreValue[0], getScoreName[1], scoreValue[1], getScoreName[2], scoreValue[2], getScoreName[3], scoreValue[3], getScoreName[4], scoreValue[4], getScoreName[5], scoreValue[5], getScoreName[6], scoreValue[6]);
        // Grand total before any reward costs are deducted.
        int allScoreValue = scoreValue[0] + scoreValue[1] + scoreValue[2] + scoreValue[3] + scoreValue[4] + scoreValue[5] + scoreValue[6];
        getScoreMassageText.text += DateFile.instance.massageDate[15][5] + allScoreValue + "\n\n";
        // Recomputes the same bonus formulas used in the switch above, for display only. A setting
        // of 0 gives 0 and its line is omitted.
        int enemyBornTyp = DateFile.instance.enemyBorn * DateFile.instance.enemyBorn * 40;
        int enemySizeTyp = DateFile.instance.enemySize * DateFile.instance.enemySize * 10;
        int xxTyp = DateFile.instance.xxLevel * DateFile.instance.xxLevel * 30;
        int resourceTyp = DateFile.instance.worldResource * DateFile.instance.worldResource * 10;
        if (enemyBornTyp > 0)
        {
            getScoreMassageText.text += DateFile.instance.massageDate[23][2].Split('|')[0] + DateFile.instance.SetColoer(20005, "+" + enemyBornTyp + "%\n");
        }
        if (enemySizeTyp > 0)
        {
            getScoreMassageText.text += DateFile.instance.massageDate[23][2].Split('|')[1] + DateFile.instance.SetColoer(20005, "+" + enemySizeTyp + "%\n");
        }
        if (xxTyp > 0)
        {
            getScoreMassageText.text += DateFile.instance.massageDate[23][2].Split('|')[2] + DateFile.instance.SetColoer(20005, "+" + xxTyp + "%\n");
        }
        if (resourceTyp > 0)
        {
            getScoreMassageText.text += DateFile.instance.massageDate[23][2].Split('|')[3] + DateFile.instance.SetColoer(20005, "+" + resourceTyp + "%\n");
        }
        // Remaining score is the total minus the scoreBootyDate column 1 cost of each bought
        // reward.
        int nowScore = allScoreValue;
        if (useScore.Count > 0)
        {
            for (int i = 0; i < useScore.Count; i++)
            {
                nowScore -= int.Parse(DateFile.instance.scoreBootyDate[useScore[i]][1]);
            }
        }

        // 增加的增益花费的分数
        for (int i = 0; i < scoreBootyValue.Length; i++)
        {
            // Button i stands for reward id i+1. Its cost is coloured by affordability, or
            // replaced with massageDate[23][4] once bought.
            int scoreValueCost = int.Parse(DateFile.instance.scoreBootyDate[i + 1][1]);
            bool haveused = useScore.Contains(i + 1);
            scoreBootyValue[i].text = !haveused ? DateFile.instance.SetColoer((scoreValueCost <= nowScore) ? 20008 : 20010, scoreValueCost.ToString()) : DateFile.instance.SetColoer(20003, DateFile.instance.massageDate[23][4]);
            // The button is enabled only with a real actor, enough remaining score, and the reward
            // not yet bought.
            scoreBootyButton[i].interactable = showActorId != -1 && nowScore >= scoreValueCost && !haveused;
        }
        allGetScoreText.text = DateFile.instance.massageDate[23][3] + DateFile.instance.SetColoer(20005, nowScore.ToString());
        // GetScoreBooty uses this return value for its affordability check, and CloseScoreWindow
        // uses it for the payout.
        return nowScore;
    }

    /// <summary>
    /// Prepares the technique picker for reward 1. The text after the comma in each header object's
    /// name gives the class index, and actor field 601+class gives the level.
    /// </summary>
    public void SetSetStudyWindow()
    {
        int mianActorId = DateFile.instance.MianActorID();
        chooseStudyId = 0;
        setGongFaButton.interactable = false;
        for (int i = 0; i < baseMianActorGongFa.Length; i++)
        {
            Transform titleImage = baseMianActorGongFa[i];
            int gongFaClass = int.Parse(titleImage.gameObject.name.Split(',')[1]);
            int level = int.Parse(DateFile.instance.GetActorDate(mianActorId, 601 + gongFaClass, true));
            // Grade colour id: level 45 gives (25/10)=2, so 20004. Any level below 30 gives 20002
            // (for example, -5/10 truncates to 0), and level 100 or above clamps to 20010.
            int gradeId = 20002 + Mathf.Clamp((level - 20) / 10, 0, 8);
            GameObject levelText = titleImage.Find("LevelText").gameObject;
            GameObject flevelText = titleImage.Find("FamilyLevelText").gameObject;
            GameObject numText = titleImage.Find("GongFaNumberText").gameObject;
            levelText.GetComponent<Text>().text = DateFile.instance.SetColoer(gradeId, DateFile.instance.massageDate[2002][0] + level);
            flevelText.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilyGongFaLevel(mianActorId, gongFaClass);
            int gongFaNum = DateFile.instance.GetFamilyGongFaLevel(mianActorId, gongFaClass, true);
            numText.GetComponent<Text>().text = gongFaNum.ToString();
            // Headers for classes in which the main actor has no techniques are hidden.
            titleImage.gameObject.SetActive(gongFaNum > 0);
            titleImage.gameObject.GetComponent<Toggle>().isOn = false;
        }
        // Every list toggle is switched off first, then the first active child is switched on. The
        // loop breaks there, so this code turns on no other toggle.
        for (int i = 0; i < gongFaListHolder.childCount; i++)
        {
            gongFaListHolder.GetChild(i).GetComponent<Toggle>().isOn = false;
        }
        for (int i = 0; i < gongFaListHolder.childCount; i++)
        {
            GameObject toggle = gongFaListHolder.GetChild(i).gameObject;
            if (toggle.activeSelf)
            {
                toggle.GetComponent<Toggle>().isOn = true;
                break;
            }
        }
    }

    /// <summary>
    /// Slides the panel back to x 2000 and fades the mask. Each object is deactivated only when its
    /// own tween completes.
    /// </summary>
    public void CloseSetStudyWindow()
    {
        setStudyWindow.DOLocalMoveX(2000, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
        {
            setStudyWindow.gameObject.SetActive(false);
        });

        setStudyWindowMask.DOFade((float)0, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            setStudyWindowMask.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Rebuilds the list with the main actor's techniques whose gongFaDate column 1 equals typ. The
    /// "GongFa,ID" and "GongFaIcon,ID" object names carry the technique id after the comma.
    /// </summary>
    public void SetGongFa(int typ)
    {
        RemoveGongFa();
        gongFaBackImage.sprite = GetSprites.instance.bigGongFaImage[typ];
        int mianActorId = DateFile.instance.MianActorID();
        List<int> gongFa = new List<int>(DateFile.instance.actorGongFas[mianActorId].Keys);
        for (int j = 0; j < gongFa.Count; j++)
        {
            int ID = gongFa[j];
            if (int.Parse(DateFile.instance.gongFaDate[ID][1]) == typ)
            {
                GameObject tempGongFa = Instantiate(studygongFa, Vector3.zero, Quaternion.identity);
                tempGongFa.name = "GongFa," + ID;
                tempGongFa.transform.SetParent(gongFaHolder, false);
                tempGongFa.GetComponent<Toggle>().group = gongFaHolder.GetComponent<ToggleGroup>();
                GameObject gongFaIcon = tempGongFa.transform.Find("GongFaIcon").gameObject;
                gongFaIcon.name = "GongFaIcon," + ID;
                gongFaIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[ID][98])];
                tempGongFa.transform.Find("GongFaNameText").GetComponent<Text>().text = DateFile.instance.gongFaDate[ID][0];
                Text gongFaLevelText = tempGongFa.transform.Find("GongFaLevelText").GetComponent<Text>();
                Text gongFaFLevelText = tempGongFa.transform.Find("GongFaFLevelText").GetComponent<Text>();
                gongFaLevelText.gameObject.SetActive(true);
                gongFaFLevelText.gameObject.SetActive(true);
                gongFaLevelText.text = DateFile.instance.GetGongFaLevel(mianActorId, ID, 0) + "%";
                gongFaFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(mianActorId, ID);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same during this loop
    /// and every child is reached.
    /// </summary>
    private void RemoveGongFa()
    {
        for (int i = 0; i < gongFaHolder.childCount; i++)
        {
            Destroy(gongFaHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// chooseStudyId stays 0 until an entry is picked. The confirm button unlocks only if the
    /// technique has a nonzero level or F level.
    /// </summary>
    public void UpdateGongFaInformation(int gongFaId)
    {
        chooseStudyId = gongFaId;
        int mianActorId = DateFile.instance.MianActorID();
        int nowLevel = DateFile.instance.GetGongFaLevel(mianActorId, gongFaId, 0);
        int flevel = DateFile.instance.GetGongFaFLevel(mianActorId, gongFaId);
        setGongFaButton.interactable = nowLevel > 0 || flevel > 0;
    }


    /// <summary>
    /// Confirmation window 803, using reward 1's name and its column 97 text.
    /// </summary>
    public void RemoveChooseGongFa()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(803, DateFile.instance.scoreBootyDate[1][0], DateFile.instance.scoreBootyDate[1][97], true, true);
    }

    /// <summary>
    /// Zeroes the three values of the chosen technique but keeps its key, drops its book pages, and
    /// unequips it. It then marks reward 1 as bought, refreshes the score, closes the panel, and
    /// shows banner 1.
    /// </summary>
    public void DoRemoveChooseGongFa()
    {
        int mianActorId = DateFile.instance.MianActorID();

        DateFile.instance.actorGongFas[mianActorId][chooseStudyId][0] = 0;
        DateFile.instance.actorGongFas[mianActorId][chooseStudyId][1] = 0;
        DateFile.instance.actorGongFas[mianActorId][chooseStudyId][2] = 0;
        DateFile.instance.gongFaBookPages.Remove(chooseStudyId);
        DateFile.instance.RemoveMainActorEquipGongFa(chooseStudyId); //卸掉武技
        useScore.Add(1);
        ShowActorScoreMassage();
        CloseSetStudyWindow();
        StartCoroutine(WaitShowMassage(1));
    }

    /// <summary>
    /// typ is the 1-based reward id. Only banner typ-1 is shown, and each Graphic under the holder
    /// is set to alpha 0 at once and faded to 1 over 0.3s.
    /// </summary>
    IEnumerator WaitShowMassage(int typ)
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < getImage.Length; i++)
        {
            getImage[i].SetActive(false);
        }
        getImage[typ - 1].SetActive(true);
        getImageHolder.gameObject.SetActive(true);
        Component[] components = getImageHolder.GetComponentsInChildren(typeof(Component));
        foreach (Component component in components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0, true);
                (component as Graphic).CrossFadeAlpha(1, 0.3f, true);
            }
        }
    }

    /// <summary>
    /// Fades the banner out, and the coroutine hides the holder 0.3s later. The flag stops
    /// ShowEndMassage from reopening details during the fade.
    /// </summary>
    public void GetImageShowOver()
    {
        getImgaeEnd = true;
        Component[] components = getImageHolder.GetComponentsInChildren(typeof(Component));
        foreach (Component component in components) //文字透明度应该递减
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0.3f, true);
            }
        }
        StartCoroutine(GetImageShowDone());
    }

    /// <summary>
    /// Detail window 804 for the chosen reward. Its title joins columns 96 and 0, and its text is
    /// column 98.
    /// </summary>
    public void ShowEndMassage()
    {
        if (getImgaeEnd)
        {
            return;
        }
        YesOrNoWindow.instance.SetYesOrNoWindow(804, DateFile.instance.scoreBootyDate[chooseBootyTyp][96] + DateFile.instance.scoreBootyDate[chooseBootyTyp][0], DateFile.instance.scoreBootyDate[chooseBootyTyp][98], true, false);
    }

    IEnumerator GetImageShowDone()
    {
        yield return new WaitForSeconds(0.3f);
        getImageHolder.gameObject.SetActive(false);
        getImgaeEnd = false;
    }

    /// <summary>
    /// Recomputing the score here also refreshes the display. Reward 1 opens the technique picker
    /// panel, and every other reward shows confirmation window 802.
    /// </summary>
    public void GetScoreBooty(int typ)
    {
        int costValue = int.Parse(DateFile.instance.scoreBootyDate[typ][1]);
        int nowValue = ShowActorScoreMassage();
        if (nowValue < costValue) //分数不够直接返回
        {
            return;
        }

        chooseBootyTyp = typ;
        if (chooseBootyTyp == 1)  //需要处理的项目
        {
            setStudyWindow.gameObject.SetActive(true);
            setStudyWindow.DOLocalMoveX(0, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
            SetSetStudyWindow();
            setStudyWindowMask.gameObject.SetActive(true);
            setStudyWindowMask.DOFade(0.9f, 0.3f).SetUpdate(true);
        }
        else
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(802, DateFile.instance.scoreBootyDate[typ][0], DateFile.instance.scoreBootyDate[typ][97], true, true);
        }
    }

    /// <summary>
    /// Reward 1 is applied in DoRemoveChooseGongFa. An id outside 2 through 6 is only marked as
    /// bought here and gets its banner shown.
    /// </summary>
    public void DoGetScoreBooty()
    {
        int mianActorId = DateFile.instance.MianActorID();
        switch (chooseBootyTyp)
        {
            case 2://修复两个家建筑
                List<int> badBuildings = new List<int>();
                // Columns 3 and 4 of gang 16 give the home scene id and level.
                int homeSceneId = int.Parse(DateFile.instance.GetGangDate(16, 3));
                int homeSceneLevel = int.Parse(DateFile.instance.GetGangDate(16, 4));
                List<int> keys = new List<int>(DateFile.instance.homeBuildingsDate[homeSceneId][homeSceneLevel].Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    int nowBuildingId = keys[i];
                    // Buildings whose field 0 is 0 become repair candidates.
                    if (DateFile.instance.homeBuildingsDate[homeSceneId][homeSceneLevel][nowBuildingId][0] == 0)
                    {
                        badBuildings.Add(nowBuildingId);
                    }
                }
                // Resets one random candidate and sets field 0 to a value from 101 to 110 and
                // field 1 to a value from 10 to 20, since the integer Random.Range excludes its
                // max. A second pick below uses 1 to 10 instead. With a single candidate, only
                // this first branch runs.
                if (badBuildings.Count > 0)
                {
                    int goodId = badBuildings[Random.Range(0, badBuildings.Count)];
                    int buildingGangId = 101 + Random.Range(0, 10);
                    DateFile.instance.ResetHomeBuildingDate(homeSceneId, homeSceneLevel, goodId);
                    DateFile.instance.SetHomeBuildingValue(homeSceneId, homeSceneLevel, goodId, 0, buildingGangId);
                    DateFile.instance.SetHomeBuildingValue(homeSceneId, homeSceneLevel, goodId, 1, Random.Range(10, 21));
                    // Removing the repaired building prevents the second pick from choosing it
                    // again.
                    badBuildings.Remove(goodId);
                }
                if (badBuildings.Count > 0)
                {
                    int goodId = badBuildings[Random.Range(0, badBuildings.Count)];
                    int buildingGangId = 1 + Random.Range(0, 10);
                    DateFile.instance.ResetHomeBuildingDate(homeSceneId, homeSceneLevel, goodId);
                    DateFile.instance.SetHomeBuildingValue(homeSceneId, homeSceneLevel, goodId, 0, buildingGangId);
                    DateFile.instance.SetHomeBuildingValue(homeSceneId, homeSceneLevel, goodId, 1, Random.Range(10, 21));
                }
                break;

            case 3:
                DateFile.instance.makePower = true;
                break;
            case 4:
                DateFile.instance.readPower = true;
                break;
            case 5:
                // Calls SetGangValue with 300 for every key pair in baseWorldDate.
                List<int> gangBaseDateKey = new List<int>(DateFile.instance.baseWorldDate.Keys);
                for (int i = 0; i < gangBaseDateKey.Count; i++)
                {
                    int typ = gangBaseDateKey[i];
                    List<int> worldDateKey = new List<int>(DateFile.instance.baseWorldDate[typ].Keys);
                    for (int j = 0; j < worldDateKey.Count; j++)
                    {
                        int buildingId = worldDateKey[j];
                        DateFile.instance.SetGangValue(typ, buildingId, 300);
                    }
                }
                List<int> gangDateKey = new List<int>(DateFile.instance.gangDate.Keys);
                for (int i = 0; i < gangDateKey.Count; i++)
                {
                    int gangID = gangDateKey[i];
                    if (int.Parse(DateFile.instance.GetGangDate(gangID, 2)) == 1) //是宗
                    {
                        List<int> gangActorList = new List<int>();
                        int gangSceneId = int.Parse(DateFile.instance.GetGangDate(gangID, 3));
                        int gangSceneLevel = int.Parse(DateFile.instance.GetGangDate(gangID, 4));
                        if (DateFile.instance.gangGroupDate.ContainsKey(gangSceneId) && DateFile.instance.gangGroupDate[gangSceneId].ContainsKey(gangSceneLevel))
                        {
                            List<int> groupIdList = new List<int>(DateFile.instance.gangGroupDate[gangSceneId][gangSceneLevel].Keys);
                            for (int j = 0; j < groupIdList.Count; j++)
                            {
                                int gangGroupId = groupIdList[j];
                                // Skips groups whose absolute id is 3 or less or 7 or more, so
                                // only groups ±4, ±5 and ±6 contribute actors.
                                if (Mathf.Abs(gangGroupId) <= 3 || Mathf.Abs(gangGroupId) >= 7)
                                {
                                    continue;
                                }
                                List<int> actorList = new List<int>(DateFile.instance.GetGangActor(gangID, gangGroupId));
                                for (int k = 0; k < actorList.Count; k++)
                                {
                                    int actorId = actorList[k];
                                    // Only actors whose field 47 reads 0 are collected.
                                    if (int.Parse(DateFile.instance.GetActorDate(actorId, 47, false)) == 0)
                                    {
                                        gangActorList.Add(actorId);
                                    }
                                }
                            }
                        }
                        if (gangActorList.Count > 0)
                        {
                            int getid = 0;
                            // Makes six random draws with replacement and re-reads field 47 on
                            // each one. It stops after three successes, so the same actor can be
                            // picked more than once and fewer than three distinct actors may be
                            // affected.
                            for (int j = 0; j < 6; j++)
                            {
                                int actorId = gangActorList[Random.Range(0, gangActorList.Count)];
                                if (int.Parse(DateFile.instance.GetActorDate(actorId, 47, false)) == 0)
                                {
                                    DateFile.instance.OpenActorPartValue(actorId, gangID);
                                    DateFile.instance.ChangeFavor(actorId, 9000, false, false);
                                    getid ++;
                                    if (getid >= 3)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case 6:// 主角修炼点数+(300+150*游戏内难度)
                // Reward 6 adds training points based on GetWorldXXLevel: a return of 2 adds
                // 300+150*3 = 750.
                int addPower = 300 + 150 * (DateFile.instance.GetWorldXXLevel(false) + 1);
                // Field 706 is stored as a string, so it is parsed, increased, and stored back.
                DateFile.instance.actorsDate[mianActorId][706] = (int.Parse(DateFile.instance.GetActorDate(mianActorId, 706, false)) + addPower).ToString();
                break;
        }
        // Marks the reward as bought, queues its banner, and recomputes the totals so its cost is
        // deducted and its button disabled.
        useScore.Add(chooseBootyTyp);
        StartCoroutine(WaitShowMassage(chooseBootyTyp));
        ShowActorScoreMassage();
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The scoreBootyName array decides how many rewards are labelled, and getImageName and
        // getImageMassage must be at least as long. Banners use column 0 for the name and column
        // 99 for the text.
        actorScoreWindow.SetActive(false);
        for (int i = 0; i < scoreBootyName.Length; i++)
        {
            getImageName[i].text = DateFile.instance.scoreBootyDate[i + 1][0];
            getImageMassage[i].text = DateFile.instance.scoreBootyDate[i + 1][99];
            scoreBootyName[i].text = DateFile.instance.scoreBootyDate[i + 1][0];
        }
        // '|' parts 0 and 1 of massageDate[15][3] are used elsewhere, so static labels start from
        // part 2.
        for (int i = 2; i < uiText.Length; i++)
        {
            uiText[i].text = DateFile.instance.massageDate[15][3].Split('|')[i];
        }
        getImageHolder.gameObject.SetActive(false);
        // Parks the panel at x 2000, the position it slides in from and returns to.
        setStudyWindow.transform.localPosition = new Vector3(2000f, 0, 0);
        setStudyWindow.gameObject.SetActive(false);
        setStudyWindowMask.gameObject.SetActive(false);
    }
}
