/*
 * Runs the cricket-catching minigame. ShowGetQuquWindow fades in an intro, then SetGetQuquWindow
 * rolls a place, color, part and timing for every cage slot into cricketDate and slides the window
 * in. LateUpdate drives three frame-counted phases in priority order (the end screen, the start
 * countdown and the catching timer), switched by the getQuquEnd, startFirstTime and startGetQuqu
 * flags. A slot click in GetQuquButton rolls the catch, builds the item through GetQuqu and
 * MakeQuqu, and sets getQuquEnd. The close chain then fades the window out and fires the stored
 * end event, while GetQuquDate derives cricket stats from the color and part table rows, lowered
 * by recorded injuries.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GetQuquWindow : MonoBehaviour
{

    public static GetQuquWindow instance;
	public GameObject getQuquWindow;
    public Image getQuquTimeBar;
    public Text getQuquTimeText;
    public GameObject startTimeBack;
    public Text startTimeText;
    public UnityEngine.UI.Image[] placeImage;
    public UnityEngine.UI.Image[] startGetQuquImage;
    public UnityEngine.UI.Image[] endGetQuquImage;
    /// <summary>
    /// Playing phase flag: while true and no end is pending, LateUpdate counts getQuquTime down one
    /// per frame and refreshes every cage.
    /// </summary>
    bool startGetQuqu = false;
    /// <summary>
    /// Countdown phase flag, set when the intro images finish; while true LateUpdate counts
    /// startTime down one per frame.
    /// </summary>
    bool startFirstTime = false;
    /// <summary>
    /// Event passed to ShowGetQuquWindow, fired through SetEvent after the window has closed and
    /// then reset; 0 means no event.
    /// </summary>
    int endEventId = 0;
    int startTime = 0;
    public int getQuquTime = 0;
    /// <summary>
    /// Both limits count LateUpdate frames: 1859 frames shows as 30 on the timer text, 119 as 3 on
    /// the countdown.
    /// </summary>
    const int maxGetQuquTime = 1859;
    const int maxStartTime = 119;
    /// <summary>
    /// Per-slot roll keyed by cage index: [0] place id, [1] color id, [2] part id, [3] stat from
    /// column 1 of the chosen rows, [4] a frame value, [5] a value from 0 to 3; [6] is read by
    /// GetQuquButton but not written in this class.
    /// </summary>
    public Dictionary<int, int[]> cricketDate = new Dictionary<int, int[]>();
    /// <summary>
    /// Set when the timer runs out or a pick is made; LateUpdate then runs the end screen, and
    /// CloseGetQuquWindow clears it so the close starts once.
    /// </summary>
    bool getQuquEnd = false;
    /// <summary>
    /// Threshold on slot value [6]: below it the catch chance is halved and a failed roll only
    /// shows a tip; at or above it a failed roll still gives an item.
    /// </summary>
    public int highLevel = 80;

    /// <summary>
    /// Reads the color id (item field 2002) and part id (2003) and combines column index of both
    /// cricketDate rows; a part id of 0 or less contributes 0. Index 1 takes the larger, 94 and 95
    /// scale the larger by prestige and round down to a multiple of 5 (larger 300, prestige 40,
    /// index 94: 300*120/500 = 72, times 5 = 360), and any other index adds the two.
    /// </summary>
    public int GetQuquDate(int itemId, int index, bool injurys = true)
    {
        int date = 0;
        int colorId = int.Parse(DateFile.instance.GetItemDate(itemId, 2002));
        int partId = int.Parse(DateFile.instance.GetItemDate(itemId, 2003));
        int colorDate = int.Parse(DateFile.instance.cricketDate[colorId][index]);
        int partDate = partId <= 0 ? 0: int.Parse(DateFile.instance.cricketDate[partId][index]);
        switch (index)
        {
            case 1:
                date = colorDate < partDate ? partDate : colorDate;
                break;
            case 94:
                date = (colorDate < partDate ? partDate : colorDate) * (100 + DateFile.instance.GetQuquPrestige(itemId) / 2) / 500 * 5;
                break;
            case 95:
                date = (colorDate < partDate ? partDate : colorDate) * (100 + DateFile.instance.GetQuquPrestige(itemId) ) / 500 * 5;
                break;
            default:
                date = colorDate + partDate;
                break;
        }
        if (injurys)
        {
            string[] injuryValue = DateFile.instance.GetItemDate(itemId, 2004).Split('|');
            for (int i = 0; i < injuryValue.Length; i++)
            {
                int injury = int.Parse(injuryValue[i]);
                if (injury != 0 && injury == index)
                {
                    // Each injury entry equal to index takes 5 off stats 11 and 12 and 1 off
                    // others, never below 30% of the current value: 50 at index 11 becomes max(15,
                    // 45) = 45, while 4 becomes max(1, -1) = 1.
                    date = Mathf.Max(date * 30 / 100, date - (index == 11 || index == 12 ? 5 : 1));
                }
            }
        }
        return date;
    }
    /// <summary>
    /// Appends one '|'-separated injury code to field 2004: 35% of the time 21, 22 or 23, otherwise
    /// 11 or 12, the stat indices GetQuquDate lowers by 5 per matching entry.
    /// </summary>
    public void QuquAddInjurys(int itemId)
    {
        string baseInjuryValue = DateFile.instance.GetItemDate(itemId, 2004);
        if (Random.Range(0, 100) < 35)
        {
            baseInjuryValue = baseInjuryValue + "|" + (21 + Random.Range(0, 3));
            DateFile.instance.itemsDate[itemId][2004] = baseInjuryValue;
        }
        else
        {
            baseInjuryValue = baseInjuryValue + "|" + (11 + Random.Range(0, 2));
            DateFile.instance.itemsDate[itemId][2004] = baseInjuryValue;
            
        }
    }
    /// <summary>
    /// Parks the window 1200 units up and builds a paused, non-auto-killed 0.5 s slide to y 0 that
    /// ignores time scale, so SetGetQuquWindow can replay it with DOPlayForward and
    /// CloseEndGetQuquImage with DOPlayBackwards.
    /// </summary>
    void SetTween()
    {
        getQuquWindow.transform.localPosition = new Vector3(0,1200,0);
        Tweener tween = getQuquWindow.GetComponent<RectTransform>().DOLocalMoveY(0, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
        tween.SetAutoKill(false);
        tween.Pause();
    }
    /// <summary>
    /// Intro: images 0 and 1 fade in over 1 s, then 1 fades out while 2 fades in, and
    /// SetGetQuquWindow runs when image 2 completes; SetUpdate(true) keeps the fades running
    /// regardless of time scale.
    /// </summary>
    public void ShowGetQuquWindow(int eventId = 0)
    {
        endEventId = eventId;
        TipsWindow.instance.showTipsTime = -100;
        YesOrNoWindow.instance.ShwoWindowMask(getQuquWindow.transform, true, 0.75f, 0.2f);
        //得到资源介绍
        startGetQuquImage[0].color = new Color(1, 1, 1, 0);
        startGetQuquImage[1].color = new Color(1, 1, 1, 0);
        startGetQuquImage[2].color = new Color(1, 1, 1, 0);
        startGetQuquImage[0].gameObject.SetActive(true);
        startGetQuquImage[0].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true);
        startGetQuquImage[1].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true);
        startGetQuquImage[1].DOColor(new Color(1, 1, 1, 0), 1f).SetUpdate(true).SetDelay(1f);
        startGetQuquImage[2].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true).SetDelay(1f).OnComplete(new TweenCallback(SetGetQuquWindow));
    }
    /// <summary>
    /// Clearing getQuquEnd and startGetQuqu first stops LateUpdate from calling this again on the
    /// next frame; the end images then repeat the intro's fade pattern and hand on to
    /// CloseEndGetQuquImage.
    /// </summary>
    void CloseGetQuquWindow()
    {
        getQuquEnd = false;
        startGetQuqu = false;
        //打开总结
        endGetQuquImage[0].color = new Color(1, 1, 1, 0);
        endGetQuquImage[1].color = new Color(1, 1, 1, 0);
        endGetQuquImage[2].color = new Color(1, 1, 1, 0);
        endGetQuquImage[0].gameObject.SetActive(true);
        endGetQuquImage[0].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true);
        endGetQuquImage[1].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true);
        endGetQuquImage[1].DOColor(new Color(1, 1, 1, 0), 1f).SetUpdate(true).SetDelay(1f);
        endGetQuquImage[2].DOColor(new Color(1, 1, 1, 1), 1f).SetUpdate(true).SetDelay(1f).OnComplete(new TweenCallback(CloseEndGetQuquImage));
    }
    /// <summary>
    /// Slides the window back out and, after 2 s, fades the end images over 0.5 s before
    /// CloseGetQuquWindowDone.
    /// </summary>
    void CloseEndGetQuquImage()
    {
        getQuquWindow.transform.DOPlayBackwards();
        endGetQuquImage[0].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f);
        endGetQuquImage[2].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f).OnComplete(new TweenCallback(CloseGetQuquWindowDone));
    }
    /// <summary>
    /// Last step of the close chain: hides the window and end images, fires any stored end event,
    /// then removes the mask shown in ShowGetQuquWindow.
    /// </summary>
    void CloseGetQuquWindowDone()
    {
        TipsWindow.instance.showTipsTime = -100;
        getQuquWindow.SetActive(false);
        endGetQuquImage[0].gameObject.SetActive(false);
        if (endEventId != 0) {
            DateFile.instance.SetEvent(new int[]{0,-1, endEventId});
            endEventId = 0;
        }
        YesOrNoWindow.instance.ShwoWindowMask(getQuquWindow.transform, false, 0.75f, 0.2f);
    }
    /// <summary>
    /// Resets both counters, builds weighted pools in which each id appears as many times as its
    /// weight column, rolls every cage slot, then starts the countdown once the intro images have
    /// faded.
    /// </summary>
    void SetGetQuquWindow()
    {
        //初始化
        getQuquTime = maxGetQuquTime;
        UpdateGetQuquTime();

        startTime = maxStartTime;
        UpdateStartTime();
        //显示蛐蛐笼
        //扩充唯一，方便概率
        List<int> getAllPlace = new List<int>(DateFile.instance.cricketPlaceDate.Keys);
        List<int> getPlace = new List<int>();
        for (int i = 0; i < getAllPlace.Count; i++)
        {
            int id = getAllPlace[i];
            for (int o = 0; o < int.Parse(DateFile.instance.cricketPlaceDate[id][11]); o++)
            {
                getPlace.Add(id);
            }
        }
        // Colors (column 4 = 1) and parts (column 5 = 1) are both weighted by column 6; an id with
        // weight 0 never enters a pool.
        List<int> getColorAllId = new List<int>(DateFile.instance.cricketDate.Keys);
        List<int> getColor = new List<int>();
        for (int i = 0; i < getColorAllId.Count; i++)
        {
            int id = getColorAllId[i];
            if (int.Parse(DateFile.instance.cricketDate[id][4]) == 1)
            {
                for (int o = 0; o < int.Parse(DateFile.instance.cricketDate[id][6]); o++)
                {
                    getColor.Add(id);
                }
            }
        }
        List<int> getPart = new List<int>();
        for (int i = 0; i < getColorAllId.Count; i++)
        {
            int id = getColorAllId[i];
            if (int.Parse(DateFile.instance.cricketDate[id][5]) == 1)
            {
                for (int o = 0; o < int.Parse(DateFile.instance.cricketDate[id][6]); o++)
                {
                    getPart.Add(id);
                }
            }
        }
        //随机生成笼
        int getSpecial = Random.Range(0, placeImage.Length);
        cricketDate = new Dictionary<int, int[]>();
        for (int i = 0; i < placeImage.Length; i++)
        {
            placeImage[i].rectTransform.localRotation = new Quaternion(0,0,0,0);
            cricketDate.Add(i,new int[9]);
            int getCricketPlace = getPlace[Random.Range(0, getPlace.Count)];
            placeImage[i].sprite = GetSprites.instance.cricketPlaceImage[getCricketPlace];
            cricketDate[i][0] = getCricketPlace;
            // Random.Range excludes the upper bound, so [4] lies in 557..1858.
            cricketDate[i][4] = Random.Range(maxGetQuquTime - 1302, maxGetQuquTime);
            // Range(0, 3) yields 0 to 2, so [5] starts at 1, 2 or 3.
            cricketDate[i][5] = 1+ Random.Range(0,3);
            //获得颜色和翅膀
            int getLevel = 0;
            List<int> getCricketLevel = new List<int>();
            // Levels 1 to 7 are weighted by place columns 1 to 7; weights 3,1,0,0,0,0,0 give level
            // 1 three times in four.
            for (int level = 0; level < 7; level++)
            {
                for (int l = 0; l < int.Parse(DateFile.instance.cricketPlaceDate[getCricketPlace][level+1]); l++)
                {
                    getCricketLevel.Add(level+1);
                }
            }
            // Level 7 yields an empty slot: color and part 0, with [3] taken from row 0's column
            // 1.
            getLevel = getCricketLevel[Random.Range(0, getCricketLevel.Count)];
            //根据获得的品级，获得颜色和翅膀
            if (getLevel == 7)
            {
                //毒品链出来的必定是空蛐蛐
                cricketDate[i][1] = 0;
                cricketDate[i][2] = 0;
                cricketDate[i][3] = int.Parse(DateFile.instance.cricketDate[0][1]);
            }
            else
            {
                // Pool of colors whose column 3 equals the rolled level, weighted by column 6; the
                // draw below needs at least one such color for every level 1 to 6 a place can
                // roll.
                List<int> getColorLevel = new List<int>();
                for (int l = 0; l < getColorAllId.Count; l++)
                {
                    int cricketId = getColorAllId[l];
                    if (int.Parse(DateFile.instance.cricketDate[cricketId][3]) == getLevel)
                    {
                        for (int o = 0; o < int.Parse(DateFile.instance.cricketDate[cricketId][6]); o++)
                        {
                            getColorLevel.Add(cricketId);
                        }
                    }
                }
                int getColorId = getColorLevel[Random.Range(0, getColorLevel.Count)];
                cricketDate[i][1] = getColorId;
                int getPartId = getColor[Random.Range(0, getColor.Count)];
                cricketDate[i][2] = getPartId;
                // Integer mean of column 1 of the color and part rows, e.g. 5 and 8 give 6.
                cricketDate[i][3] = (int.Parse(DateFile.instance.cricketDate[getColorId][1]) + int.Parse(DateFile.instance.cricketDate[getPartId][1])) / 2;
                if (i == getSpecial)
                {
                    // getTrun grows with the running total GetQuqu adds to getQuquTrun and with
                    // story buff -7, less 50. With getTrun 60 and column 8 at 0.5, getPer is 30, a
                    // 30% chance; inside that, getTrun/10 percent (6% here) draws from the part
                    // pool, otherwise the first color whose column 7 equals the level is used, or
                    // 0 if none does.
                    int getTrun = DateFile.instance.getQuquTrun - 50 + DateFile.instance.storyBuffs[-7] - DateFile.instance.storyDebuffs[-7];
                    float getPer = float.Parse(DateFile.instance.cricketDate[getColorId][8]) * getTrun;
                    Debug.Log(getPer);
                    if (Random.Range(0, 100f) < getPer)
                    {
                        int specialValue = 0;
                        if (Random.Range(0, 100) < getTrun / 10)
                        {
                            specialValue = getPart[Random.Range(0, getPart.Count)];
                        }
                        else
                        {
                            for (int l = 0; l < getColorAllId.Count; l++)
                            {
                                int cricketId = getColorAllId[l];
                                if (int.Parse(DateFile.instance.cricketDate[cricketId][7]) == getLevel)
                                {
                                    specialValue = cricketId;
                                    break;
                                }
                            }
                        }
                        // The special roll replaces the color, drops the part and takes [3] from
                        // the special row alone.
                        cricketDate[i][1] = specialValue;
                        cricketDate[i][2] = 0;
                        cricketDate[i][3] = int.Parse(DateFile.instance.cricketDate[specialValue][1]);
                    }
                }
            }
        }

        // 2 to 6 draws, which may repeat a slot, move [4] into the later range 1301..1858.
        int addQuqu = 2 + Random.Range(0, 5);
        for (int i = 0; i < addQuqu; i++)
        {
            cricketDate[Random.Range(0, cricketDate.Count)][4] = Random.Range(maxGetQuquTime - 558, maxGetQuquTime);
        }
        //让无色蛐蛐容易出现
        int rePlace = 6 + Random.Range(0, 9);
        for (int i = 0; i < rePlace; i++)
        {
            int getRan = Random.Range(0, cricketDate.Count);
            if (getRan != getSpecial)
            {
                cricketDate[getRan][5] = 0;
            }
        }
        //打开游戏
        startGetQuquImage[0].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f);
        startGetQuquImage[2].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f).OnComplete(new TweenCallback(CloseStartGetQuquImage));
        getQuquWindow.SetActive(true);
        startTimeBack.SetActive(true);

        getQuquWindow.transform.DOPlayForward();
    }
    /// <summary>
    /// Runs on every playing frame, passing each cage's QuquPlace its slot index.
    /// </summary>
    void UpdateCricketCall()
    {
        for (int i = 0; i < placeImage.Length; i++)
        {
            placeImage[i].GetComponent<QuquPlace>().UpdateCricketCall(i);
        }
    }
    /// <summary>
    /// Setting startFirstTime here is what lets LateUpdate begin the countdown.
    /// </summary>
    void CloseStartGetQuquImage()
    {
        startFirstTime = true;
        startGetQuquImage[0].gameObject.SetActive(false);
    }
    /// <summary>
    /// With startTime at 0, UpdateStartTime switches straight to the playing phase.
    /// </summary>
    public void FastStart()
    {
        startTime = 0;
        UpdateStartTime();
    }
    void UpdateStartTime()
    {
        // Whole seconds at 30 frames each, so 119 shows as 3.
        startTimeText.text = (startTime / 30).ToString();
        if(startTime <= 0)
        {
            startFirstTime = false;
            startTimeBack.SetActive(false);
            startGetQuqu = true;
        }
    }
    void UpdateGetQuquTime()
    {
        // At 600 frames or fewer (10 shown) the number goes through SetColoer with color 20010; at
        // the start 1859 frames shows 30.
        if (getQuquTime <= 600)
            getQuquTimeText.text = DateFile.instance.SetColoer(20010, (getQuquTime / 60).ToString(),false);
        else
            getQuquTimeText.text = (getQuquTime / 60).ToString();
        // Fill runs from 1 at the start to 0 when time runs out.
        getQuquTimeBar.fillAmount = getQuquTime / (float)maxGetQuquTime;
        if (getQuquTime <= 0)
        {
            getQuquEnd = true;
        }
    }
    /// <summary>
    /// Only one pick is allowed per round. The flags are cleared before the roll so a second click
    /// returns.
    /// </summary>
    public void GetQuquButton(int index)
    {
        // Clicks count in the countdown as well as in the playing phase.
        if (!startGetQuqu && !startFirstTime)
            return;
        startGetQuqu = false;
        startFirstTime = false;
        // 10 plus [6], minus 5 per point of [3] capped at 40: [6] 70 and [3] 4 give 10 + 70 - 20 =
        // 60, halved to 30 because 70 is under highLevel.
        int getPer = 10 + cricketDate[index][6] - Mathf.Min(cricketDate[index][3] * 5, 40);
        Debug.Log(index + ":" + cricketDate[index][6] + "|" + getPer);
        if (Random.Range(0, 100) < (cricketDate[index][6] < highLevel ? getPer / 2 : getPer))
        {
            GetQuqu(index);
        }
        else
        {
            if (cricketDate[index][6] >= highLevel)
            {
                // A failed high-value roll gives the main actor a random item id from the place's
                // '|'-separated column 101.
                string[] getCrickets = DateFile.instance.cricketPlaceDate[cricketDate[index][0]][101].Split('|');
                int getQuquId = int.Parse(getCrickets[Random.Range(0, getCrickets.Length)]);
                DateFile.instance.GetItem(DateFile.instance.MianActorID(), getQuquId, 1, true,0,0);
            }
            else
            {
                TipsWindow.instance.SetTips(22, new string[] { "" }, 300, -755, -380, 450, 100);
            }
        }
        // Whatever the outcome, the round ends here and LateUpdate opens the end screen.
        getQuquEnd = true;
    }
    /// <summary>
    /// Builds the caught cricket from the place's column 102 item and the slot's color and part,
    /// adds its stat 93 to getQuquTrun (raising later special chances) and scores 100 + 5 per point
    /// of its size, so -4 gives 120. Field 8 gives a maxLevel*2 percent injury chance; otherwise
    /// 10% adds a second random cricket, and both lose half of field 901.
    /// </summary>
    void GetQuqu(int index)
    {
        int getId = DateFile.instance.MianActorID();
        int makeQuquId = DateFile.instance.MakeNewItem(int.Parse(DateFile.instance.cricketPlaceDate[cricketDate[index][0]][102]),0,0,50,20);
        int getColorId = cricketDate[index][1];
        int getPartId = cricketDate[index][2];
        MakeQuqu(makeQuquId, getColorId, getPartId);
        int getTrun = GetQuquDate(makeQuquId, 93);
        DateFile.instance.getQuquTrun += getTrun;
        DateFile.instance.AddActorScore(501, 100 + Mathf.Abs(getTrun)*5);

        int maxLevel = int.Parse(DateFile.instance.GetItemDate(makeQuquId, 8));
        if (Random.Range(0, 100) < maxLevel * 2)
        {
            //蛐蛐受伤了
            DateFile.instance.ChangeItemHp(getId, makeQuquId, -1);
            QuquAddInjurys(makeQuquId);

            // The item 96 count is 1 to maxLevel - 1, since the upper bound is excluded.
            DateFile.instance.GetItem(getId, new List<int[]>() { new int[2] { makeQuquId, 1 }, new int[2] { 96, Random.Range(1, maxLevel) } }, false, 0, 0);
        }
        else if (Random.Range(0,100) < 10)
        {
            //获得复眼
            int getQuqu = DateFile.instance.MakRandQuqu((maxLevel - 1) * 3);

            DateFile.instance.ChangeItemHp(getId, makeQuquId, -(int.Parse(DateFile.instance.GetItemDate(makeQuquId, 901)) / 2));
            DateFile.instance.ChangeItemHp(getId, getQuqu, -(int.Parse(DateFile.instance.GetItemDate(getQuqu, 901)) / 2));

            DateFile.instance.GetItem(getId, new List<int[]>() { new int[2] { makeQuquId, 1 }, new int[2] { getQuqu, 1 } }, false, 0, 0);
        }
        else
        {
            DateFile.instance.GetItem(getId, makeQuquId, 1, false, 0, 0);
        }
    }
    /// <summary>
    /// Color and part are written first because every GetQuquDate call below reads them back from
    /// fields 2002 and 2003.
    /// </summary>
    public void MakeQuqu(int itemId,int colorId,int partId)
    {
        DateFile.instance.itemsDate[itemId][2002] = colorId.ToString();
        DateFile.instance.itemsDate[itemId][2003] = partId.ToString();
        //蛐蛐的体力
        int value = int.Parse(DateFile.instance.GetItemDate(itemId, 8)) + GetQuquDate(itemId, 11) / 20;
        value = value + Random.Range(-(value * 35 / 100), value * 35 / 100 + 1);
        DateFile.instance.itemsDate[itemId][902] = value.ToString();
        DateFile.instance.itemsDate[itemId][901] = value.ToString();
        //获得复眼出现率
        DateFile.instance.itemsDate[itemId][2007] = (GetQuquDate(itemId, 98) * Random.Range(0,21)/100).ToString();
        //一个有一定概率受伤
        for (int i = 0; i < Mathf.Min(3, value - 1); i++)
        {
            // Up to min(3, value - 1) rolls at 10% each, none when value is 1 or less; each hit
            // costs 1 hp and adds an injury code.
            if (Random.Range(0, 100) < 10)
            {
                DateFile.instance.ChangeItemHp(DateFile.instance.MianActorID(),itemId,-1);
                QuquAddInjurys(itemId);
            }
        }
    }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The tween is built first; it moves the window to y 1200 and waits paused until the intro
        // ends.
        SetTween();
        getQuquWindow.SetActive(false);
        startGetQuquImage[0].gameObject.SetActive(false);
        endGetQuquImage[0].gameObject.SetActive(false);
        startGetQuquImage[0].transform.localPosition = new Vector3(0, 0, 0);
        endGetQuquImage[0].transform.localPosition = new Vector3(0, 0, 0);
        startTimeBack.SetActive(false);
    }
    /// <summary>
    /// Phases are checked in priority order, so a pending end stops both counters on the frame it
    /// is set.
    /// </summary>
    void LateUpdate()
    {
        //结算画面
        if (getQuquEnd == true)
        {
            for (int i = 0; i < placeImage.Length; i++)
            {
                // Every cage gets CallvolumeRest(0, 1) on each frame until the close begins.
                placeImage[i].GetComponent<QuquPlace>().CallvolumeRest(0, 1);
            }
            // The close waits until GetItemWindow's window is no longer active.
            if (GetItemWindow.instance.getItemWindow.activeInHierarchy == false)
            {
                CloseGetQuquWindow();
            }
        }  
        else if (startFirstTime == true)
        {
            startTime -= 1;
            UpdateStartTime();
        }
        else if(startGetQuqu == true)
        {
            getQuquTime -= 1;
            UpdateGetQuquTime(); 
            UpdateCricketCall();
        }
    }

}
