/*
 * Runs a timed reading mini-game in a Unity UI window. The player reads a book item page by page,
 * and each completed page grants experience and updates DateFile's per-skill page records.
 * SetReadBookWindow reads actor values and starts the animation chain: StartReadBook, then
 * ShowReadBookWindow, which resets all session state, then ClosestartReadImage, which sets
 * startRead. While startRead is set, Update runs a start countdown and then toggles the timer;
 * each timer tick runs ChangeReadTime, UpdateRead, ChangeReadLevel, and at 100% GetReadBooty and
 * ChangePage. Cards bought through UseIntPower fill per-page slots in pageState, which GetReadObbs
 * and GetReadBooty read as readBookDate keys. Reading ends through CloseReadBookWindow when
 * patience reaches 0, the last page is passed, or the window is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ReadBook : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; if more than one ReadBook exists, the last one to wake is
    /// the one held here.
    /// </summary>
    public static ReadBook instance;
    public RectTransform readBookWindow;
    //经验相关
    public Text[] getExpName;
    public Image[] startReadImage;
    public Image[] endReadImage;
    public GameObject closeButton;
    public Text haveSameLevelText;
    public Text bookNameText;
    public GameObject getSkillWindow;
    public Text getSkillNameText;
    public Text PatienceText;
    public Text[] pageNameText;
    public Image[] pageIcon;
    public Text[] readedPageText;
    public Transform[] pageStateHolder;
    public Text bookTypText;
    public Text actorIntText;
    public ActorFace actorFace;
    public Text getExpText;
    public Text getFlevelText;
    public Text readLevelText;
    public Transform readOKBack;
    public Image readOKBar;
    /// <summary>
    /// Actor attribute chosen in SetReadBookWindow (base 501 or 601 plus the skill type). It is
    /// passed to HomeSystem.GetNeedInt to scale every card cost.
    /// </summary>
    private int actorValue = 0;
    /// <summary>
    /// True when the actor already has another technique matching this one in gongFaDate columns 1
    /// and 2 at F-level 10 or more. It raises unread-page progress from 10 to 20 and keeps the full
    /// base chance instead of a fifth.
    /// </summary>
    private bool haveSameLevel = false;
    /// <summary>
    /// Re-entry guard for closing. Set on the first close request and cleared only as the last step
    /// of CloseReadBook, so repeated triggers (patience hitting 0 again, last page) start one
    /// closing coroutine.
    /// </summary>
    private bool closeBookWindow = false;
    public GameObject getIntIcon;
    public Transform getIntIconHolder;
    public Transform getIntIconToHolder;
    /// <summary>
    /// Gates Update and LateUpdate. It becomes true only when the start fade completes in
    /// ClosestartReadImage (outside the tutorial) and false at the start of CloseReadBook.
    /// </summary>
    public bool startRead = false;
    public GameObject timePase;
    public GameObject readEyeTweener;
    /// <summary>
    /// Screen position shared by every tip this window shows.
    /// </summary>
    private readonly int tipsX = -730;
    private readonly int tipsY = -310;
    /// <summary>
    /// Number of ticks a page may take before each further tick costs one patience. GetReadObbs
    /// also uses it as a step of 25 percentage points of bonus chance.
    /// </summary>
    private const int maxReadPageTime = 25;
    /// <summary>
    /// Ticks spent on the current page. ChangePage resets it, and so do cards whose readBookDate
    /// column 7 is positive.
    /// </summary>
    private int readPageTime = 0;
    /// <summary>
    /// Base chance value, reset to 150 per session. GetReadObbs divides or keeps it depending on
    /// page status; UseIntPower raises or lowers it permanently for the rest of the session.
    /// </summary>
    private int baseReadObbs = 150;
    /// <summary>
    /// Progress on the current page, clamped to 0..100 by ChangeReadLevel. It may start above 100
    /// when a stored page value is -100 or lower.
    /// </summary>
    private int readLevel = 0;
    /// <summary>
    /// True while the ChangeReadTime InvokeRepeating is active; ReadTimeSwitch keeps this flag and
    /// the invoke in step.
    /// </summary>
    public bool readTimeGo = false;
    /// <summary>
    /// Countdown in Update frames before the timer starts by itself. It is set to 159 in
    /// ShowReadBookWindow, shown as readTimeStart / 40, and zeroed by any ReadTimeSwitch call.
    /// </summary>
    private int readTimeStart = 0;
    /// <summary>
    /// Current page, 0..9. ChangePage clamps it, and reaching 10 closes the window.
    /// </summary>
    private int readPageIndex = 0;
    /// <summary>
    /// One int[6] per page for this session. Slots 0-2 hold card keys into readBookDate (0 =
    /// empty). Slot 4 accumulates experience gained and slot 5 is set to 1 when the page counted as
    /// new. GetP sums one column.
    /// </summary>
    private List<int[]> pageState;
    public Button[] intPowerButton;
    public Text[] intPowerIntText;
    /// <summary>
    /// Card currency. The maximum comes from BaseAttr; the current value starts at half of it, is
    /// spent by UseIntPower and is refilled by MakeGetIntIcon.
    /// </summary>
    private int canUseMaxInt = 0;
    private int canUseInt = 0;
    /// <summary>
    /// Patience drains one per overtime tick and through some cards; reaching 0 closes the window
    /// through ChangePatience.
    /// </summary>
    private int maxPatience = 0;
    private int patience = 0;

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // While startRead is set, readTimeStart first counts down one per frame and starts the
        // timer when it reaches zero. After that, Space toggles the timer.
        if (startRead)
        {
            if (readTimeStart > 0)
            {
                readTimeStart--;
                // The tip wraps the colored book name between the two '|' parts of
                // readBookDate[101][98] and appends the remaining count divided by 40. For
                // example, 159 shows 3 and 39 shows 0.
                TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[101][98].Split('|')[0] + DateFile.instance.SetColoer(10003, DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 0, false)) + DateFile.instance.readBookDate[101][98].Split('|')[1] + DateFile.instance.SetColoer(20003, string.Format(" ({0})", readTimeStart / 40)) }, 60, tipsX, tipsY, 450, 100);
                if (readTimeStart <= 0)
                {
                    // ShowReadBookWindow always stops the timer before setting the countdown, so
                    // this switch turns it on.
                    ReadTimeSwitch();
                }
            }
            else
            {
                // Space is read only once the countdown is over; pressing it during the countdown
                // has no effect.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    ReadTimeSwitch();
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (startRead)
        {
            if (readTimeGo)
            {
                // Spins the time dial at 100 degrees per second clockwise, scaled by frame time,
                // only while the timer runs.
                timePase.transform.Rotate(new Vector3(0, 0, -100) * Time.deltaTime);
            }
        }
    }

    void Start()
    {
        // SetTween must run first: it creates the paused, reusable tween that ShowReadBookWindow
        // plays forward and CloseReadBook plays backwards.
        SetTween();
        startReadImage[0].transform.localPosition = new Vector3(0, 0, 0);
        endReadImage[0].transform.localPosition = new Vector3(0, 0, 0);
        startReadImage[0].gameObject.SetActive(false);
        endReadImage[0].gameObject.SetActive(false);
        haveSameLevelText.text = DateFile.instance.massageDate[672][2];
        for (int i = 0; i < pageNameText.Length; i++)
        {
            // Page labels come from massageDate[8][0] split on '|', skipping field 0. The entry
            // therefore needs at least pageNameText.Length + 1 fields.
            pageNameText[i].text = DateFile.instance.massageDate[8][0].Split('|')[i + 1];
        }
    }

    //进入阅读状态设置动画
    private void SetTween()
    {
        // Parks the window at y 1200 and builds a 0.5 s OutBack slide to y 0 on unscaled time, so
        // it runs even with timeScale at 0. Auto-kill is off and the tween is paused, so the same
        // tween can be replayed forward and backward in every session.
        readBookWindow.transform.localPosition = new Vector3(0, 1200, 0);
        var tween2 = readBookWindow.GetComponent<RectTransform>().DOLocalMoveY(0, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
        tween2.SetAutoKill(false);
        tween2.Pause();
    }

    public void SetReadBookWindow()
    {
        // Esc stays blocked through the whole opening animation; ShowReadBookWindow releases it
        // 2.5 s after the window slides in (not in the tutorial).
        EscKeyboardHandler.stopEscKey = true;
        int timeBoose = 10;
        int actorId = DateFile.instance.MianActorID();
        // The item's column 32 is the skill id. Every method here re-reads it from
        // HomeSystem.instance.readBookId rather than caching it.
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        // Opening the book advances game time by timeBoose (10) through UIDate.ChangeTime.
        UIDate.instance.ChangeTime(false, timeBoose);
        haveSameLevel = false;
        int skillTyp = 0;
        int actorAttrVlaule = 501;
        // When studySkillTyp is 17, the gongFa tables are used and the attribute base is 601. The
        // loop looks only at techniques that have a page record in gongFaBookPages and stops at
        // the first one that matches both type columns and has F-level 10 or more.
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            actorAttrVlaule = 601;
            skillTyp = int.Parse(DateFile.instance.gongFaDate[skillId][1]);
            int skillType1 = int.Parse(DateFile.instance.gongFaDate[skillId][2]);
            List<int> skillIdList = new List<int>(DateFile.instance.gongFaBookPages.Keys);
            for (int j = 0; j < skillIdList.Count; j++)
            {
                int keySkillId = skillIdList[j];
                if (keySkillId != skillId && int.Parse(DateFile.instance.gongFaDate[keySkillId][1]) == skillTyp && int.Parse(DateFile.instance.gongFaDate[keySkillId][2]) == skillType1)
                {
                    if (DateFile.instance.GetGongFaFLevel(actorId, keySkillId, false) >= 10)
                    {
                        haveSameLevel = true;
                        break;
                    }
                }
            }
        }
        else
        {
            // The other branch takes skillTyp from skillDate column 3, keeps base 501 and never
            // sets haveSameLevel.
            skillTyp = int.Parse(DateFile.instance.skillDate[skillId][3]); 
        }
        // Example: base 601 with skillTyp 3 reads actor value 604.
        actorValue = DateFile.instance.GetActorValue(actorId, actorAttrVlaule + skillTyp, true);
        haveSameLevelText.gameObject.SetActive(haveSameLevel);
        readBookWindow.gameObject.SetActive(true);
        StartCoroutine(StartReadBook(0.3f));
    }

    //开始阅读
    IEnumerator StartReadBook(float waitTime)
    {
        // Crossfade of three start images on unscaled time: 0 and 1 fade in over 1 s; after 1 s,
        // image 1 fades out while image 2 fades in. ShowReadBookWindow starts 2 s later, once both
        // steps are done.
        yield return new WaitForSeconds(waitTime);
        startReadImage[0].color = new Color(1, 1, 1, 0);
        startReadImage[1].color = new Color(1, 1, 1, 0);
        startReadImage[2].color = new Color(1, 1, 1, 0);
        startReadImage[0].gameObject.SetActive(true);
        startReadImage[0].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true);
        startReadImage[1].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true);
        startReadImage[1].DOColor(new Color(1, 1, 1, 0), 1).SetUpdate(true).SetDelay(1f);
        startReadImage[2].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true).SetDelay(1f);
        StartCoroutine(ShowReadBookWindow(2f));
        if (DateFile.instance.teachingOpening != 0)
        {
            Teaching.instance.RemoveTeachingWindow(4);
        }
    }

    public void CloseReadBookWindow(bool endToBattle = false)
    {
        // A second call while the closing coroutine runs is ignored.
        if (closeBookWindow)
        {
            return;
        }
        closeBookWindow = true;
        EscKeyboardHandler.stopEscKey = true;
        closeButton.SetActive(false);
        // The close button is hidden immediately so it cannot be pressed during the 0.3 s wait
        // plus the closing animation.
        StartCoroutine(CloseReadBook(0.3f, endToBattle));
    }

    //结束阅读状态
    IEnumerator CloseReadBook(float waitTime, bool endToBattle)
    {
        yield return new WaitForSeconds(waitTime);
        startRead = false;
        // Stops the timer first so no ChangeReadTime tick runs while the window animates out.
        if (readTimeGo)
        {
            ReadTimeSwitch();
        }
        DateFile.instance.readPower = false;
        TipsWindow.instance.showTipsTime = -100;
        // If item column 901 exceeds 1, the item's hp drops by one. Otherwise, if column 903 is
        // positive, one item is removed and readBookId is reset to 0. In any other case the book
        // is left as it is.
        if (int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 901)) > 1)
        {
            DateFile.instance.ChangeItemHp(DateFile.instance.MianActorID(), HomeSystem.instance.readBookId, -1, 0, true);
        }
        else if (int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 903)) > 0)
        {
            DateFile.instance.LoseItem(DateFile.instance.MianActorID(), HomeSystem.instance.readBookId, 1, true, true);
            HomeSystem.instance.readBookId = 0;
        }
        // The same three-image crossfade as StartReadBook, this time for the end images.
        endReadImage[0].color = new Color(1, 1, 1, 0);
        endReadImage[1].color = new Color(1, 1, 1, 0);
        endReadImage[2].color = new Color(1, 1, 1, 0);
        endReadImage[0].gameObject.SetActive(true);
        endReadImage[0].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true);
        endReadImage[1].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true);
        endReadImage[1].DOColor(new Color(1, 1, 1, 0), 1).SetUpdate(true).SetDelay(1f);
        endReadImage[2].DOColor(new Color(1, 1, 1, 1), 1).SetUpdate(true).SetDelay(1f);
        // After 2 s the window slides back out and images 0 and 2 fade out over 0.5 s after a 1.5
        // s delay. The next 2 s wait covers that fade before cleanup.
        yield return new WaitForSeconds(2f);
        readBookWindow.DOPlayBackwards();
        endReadImage[0].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(1.5f);
        endReadImage[2].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(1.5f);
        yield return new WaitForSeconds(2f);
        // The battle transition is requested only after both waits, so the end animation plays in
        // full first.
        if (endToBattle)
        {
            UIDate.instance.TrunChangeBattle();
        }
        // Both tutorial blocks test the same condition, so both run together. This one runs first,
        // while teachingOpening still has its old value.
        if (DateFile.instance.teachingOpening != 0)
        {
            DateFile.instance.ChangeItemHp(DateFile.instance.MianActorID(), HomeSystem.instance.readBookId, -1, 0, true);
            HomeSystem.instance.readBookId = 0;
            DateFile.instance.SetEvent(new int[] { 0, -1, 13308 }, true, true);
            HomeSystem.instance.CloseStudyWindow();
            HomeSystem.instance.CloseBuildingWindow();
        }
        if (DateFile.instance.teachingOpening != 0)
        {
            DateFile.instance.teachingOpening = 401;
            Teaching.instance.RemoveTeachingWindow(5);
        }
        // HomeSystem's windows refresh before this window hides. Esc and the re-entry guard are
        // released last, so a new close can only start after cleanup is complete.
        HomeSystem.instance.UpdateReadBookWindow();
        HomeSystem.instance.UpdateStudySkillWindow();
        HomeSystem.instance.UpdateLevelUPSkillWindow();
        endReadImage[0].gameObject.SetActive(false);
        readBookWindow.gameObject.SetActive(false);
        EscKeyboardHandler.stopEscKey = false;
        closeBookWindow = false;
    }

    public void CloseReadBookWindowButton()
    {
        // The close button does not close directly; it opens yes/no dialog 510, titled and worded
        // from the two '|' parts of massageDate[7010][2].
        YesOrNoWindow.instance.SetYesOrNoWindow(510, DateFile.instance.massageDate[7010][2].Split('|')[0], DateFile.instance.massageDate[7010][2].Split('|')[1], false, true);
    }

    /// <summary>
    /// One timer tick, called from ChangeReadTime every 0.3 s while the timer runs.
    /// </summary>
    void UpdateRead()
    {
        readPageTime++;
        if (readPageTime > 0)
        {
            // The chance is computed before the overtime penalty so the tutorial override below
            // can replace it.
            int readObbs = GetReadObbs(false);
            // From the 26th tick on the same page, each tick costs one patience and shows tip 104.
            // For example, a page left unfinished for 30 ticks has cost 5 patience.
            if (readPageTime > maxReadPageTime)
            {
                TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[104][98] }, 60, tipsX, tipsY, 450, 100);
                ChangePatience(-1);
                if (DateFile.instance.teachingOpening != 0)
                {
                    // In the tutorial, once patience is 11 or less, any nonzero chance becomes
                    // 100. This guarantees progress; GetReadObbs returns 0 from page 3 on, so
                    // those pages still stall.
                    if (readObbs != 0 && patience <= 11)
                    {
                        readObbs = 100;
                    }
                }
                // At zero patience ChangePatience has already begun closing, so the tick ends
                // without rolling.
                if (patience <= 0)
                {
                    return;
                }
            }
            if (readObbs <= 0)
            {
                TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[103][98] }, 60, tipsX, tipsY, 450, 100);
            }
            // Random.Range(0, 100) yields 0..99, so a chance of 30 succeeds 30% of the time and
            // 100 or more always succeeds. readLevel >= 100 forces success, so a page that starts
            // at full progress completes on its first tick.
            if (UnityEngine.Random.Range(0, 100) < readObbs || readLevel >= 100)
            {
                ChangeReadLevel(GetReadObbs(true));
            }
            else
            {
                // A failed roll only pulses the percentage text.
                readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
            }
        }
    }

    //修改当前经验百分比
    void ChangeReadLevel(int change)
    {
        // A zero change only pulses the text. This happens when GetReadObbs returns 0 in the
        // tutorial.
        if (change == 0)
        {
            readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
            readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
            return;
        }
        // lessReadlevel is the part of the change that actually fits below 100. For example,
        // readLevel 90 with change 20 gives 10 and readLevel becomes 100. At 100 or more it is 0,
        // so no icon spawns.
        int lessReadlevel = readLevel < 100 ? Mathf.Min(change, 100 - readLevel) : 0;
        readLevel = Mathf.Clamp(readLevel + change, 0, 100);
        if (lessReadlevel != 0)
        {
            // The gain is turned into card currency with a delay, through the flying icon.
            StartCoroutine(MakeGetIntIcon(0.1f, lessReadlevel));
        }
        readOKBar.DOFillAmount(readLevel / 100f, 0.3f).SetUpdate(true);
        readLevelText.text = readLevel + "%";
        readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        readLevelText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
        // GetReadBooty must run before ChangePage(1), because it reads pageState and the page
        // records at the current readPageIndex, which ChangePage then advances and resets.
        if (readLevel >= 100)
        {
            GetReadBooty();
            ChangePage(1);
        }
    }

    //通知当前真气量变化
    IEnumerator MakeGetIntIcon(float waitTime, int change)
    {
        // Currency gained is a fifth of the progress gained, at least 1. For example, 10 gives 2
        // and 3 gives 1.
        int getIntValue = Mathf.Max(change / 5, 1);
        yield return new WaitForSeconds(waitTime);
        // The icon starts at getIntIconHolder's local origin (SetParent with false keeps the zero
        // local position). It is then moved under getIntIconToHolder keeping its world position
        // and tweened to the new parent's origin. Unlike most tweens here, these have no
        // SetUpdate(true).
        GameObject getIntShow = Instantiate(getIntIcon, Vector3.zero, Quaternion.identity);
        Text getIntText = getIntShow.transform.Find("GetIntText").GetComponent<Text>();
        getIntText.text = "+" + getIntValue;
        getIntShow.transform.SetParent(getIntIconHolder, false);
        getIntShow.transform.SetParent(getIntIconToHolder, true);
        getIntShow.transform.localScale = new Vector3(0, 0, 1);
        getIntShow.GetComponent<RectTransform>().DOScale(new Vector3(2, 2, 1), 0.1f).SetEase(Ease.OutBack);
        getIntShow.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.5f);
        getIntShow.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);
        // canUseInt rises only after the 1 s fly animation, capped at canUseMaxInt, and the card
        // buttons are re-evaluated at the same time.
        UpdateCanUseInt(getIntValue);
        actorIntText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        actorIntText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
        Component[] ComponentBox = getIntShow.GetComponentsInChildren<Component>();
        // Every Graphic under the icon fades over 0.5 s, matching the delayed Destroy.
        foreach (Component c in ComponentBox) { if (c is Graphic) { (c as Graphic).CrossFadeAlpha(0, 0.5f, false); } }
        Destroy(getIntShow, 0.5f);
    }

    //修改剩余补天气
    void ChangePatience(int change)
    {
        // Patience never goes below 0. Values under 10 are drawn in color 20010.
        if (change == 0) return;
        patience = Mathf.Max(0, patience + change);
        PatienceText.text = patience >= 10 ? patience.ToString() : DateFile.instance.SetColoer(20010, patience.ToString(), false);
        PatienceText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        PatienceText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
        if (patience <= 0)
        {
            // May be reached more than once (overtime ticks, negative cards); closeBookWindow
            // makes the extra calls no-ops.
            CloseReadBookWindow();
        }
    }

    //变更翻页
    void ChangePage(int change)
    {
        // Moving to a page resets its progress and tick count. The index is clamped to 0..10, so
        // ShowReadBookWindow's ChangePage(-99) lands on page 0.
        if (change == 0)
            return;
        readLevel = 0;
        readPageTime = 0;
        readPageIndex = Mathf.Clamp(readPageIndex + change, 0, 10);
        // Index 10 means the last page is done. It is put back to 9 so later pageState and
        // pageStateHolder lookups stay in range, and the window closes.
        if (readPageIndex >= 10)
        {
            readPageIndex = 9;
            CloseReadBookWindow();
        }
        else
        {
            int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
            if (HomeSystem.instance.studySkillTyp == 17)
            {
                if (DateFile.instance.gongFaBookPages.ContainsKey(skillId))
                {
                    int readSkillPage = DateFile.instance.gongFaBookPages[skillId][readPageIndex];
                    // A negative stored page value is saved partial progress and is restored as
                    // the starting level. For example, -40 starts the page at 40%. Read pages are
                    // stored as 1 and are not restored here.
                    if (readSkillPage < 0)
                    {
                        readLevel = Mathf.Abs(readSkillPage);
                    }
                }
            }
            else
            {
                if (DateFile.instance.skillBookPages.ContainsKey(skillId))
                {
                    int readSkillPage = DateFile.instance.skillBookPages[skillId][readPageIndex];
                    if (readSkillPage < 0)
                    {
                        readLevel = Mathf.Abs(readSkillPage);
                    }
                }
            }
            // The marker sits at x = -630 + 140 * page (page 0 at -630, page 9 at 630). The bar
            // and text update only after the 0.2 s move finishes.
            readOKBack.DOLocalMoveX(-630 + readPageIndex * 140, 0.2f).SetUpdate(true).OnComplete(() =>
            {
                readOKBar.DOFillAmount(readLevel / 100f, 0.2f).SetUpdate(true);
                readLevelText.text = readLevel + "%";
            }
            );
        }
    }

    void GetReadBooty()
    {
        int actorId = DateFile.instance.MianActorID();
        // Experience multiplier in percent: 100 plus column 6 of the three slot keys. Empty slots
        // use key 0, so readBookDate needs a row 0. Example: slots adding 20, 0 and 10 give 130,
        // and getP = item column 34 * 130 / 100.
        int extraGetP = 100;
        for (int i = 0; i < 3; i++)
        {
            int booyKey = pageState[readPageIndex][i];
            extraGetP += int.Parse(DateFile.instance.readBookDate[booyKey][6]);
        }
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        int getP = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 34)) * extraGetP / 100;
        // GetBookPage gives one entry per page. An entry of 0 grants the extra 305/205 score here
        // and lowers the odds in GetReadObbs.
        int[] pageContent = DateFile.instance.GetBookPage(HomeSystem.instance.readBookId);
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            if (!DateFile.instance.gongFaBookPages.ContainsKey(skillId))
            {
                // A missing record is created as ten zeros, which every check treats as unread.
                DateFile.instance.gongFaBookPages.Add(skillId, new int[10]);
            }
            int gainPage = DateFile.instance.gongFaBookPages[skillId][readPageIndex];
            // A page counts as new unless its record is 1 or -100 or lower. New pages advance the
            // technique, mark the page and award scores; other pages give a tenth of the
            // experience.
            if (gainPage != 1 && gainPage > -100)
            {
                int startGrade = int.Parse(DateFile.instance.gongFaDate[skillId][2]);
                // Item column 35 is passed to ChangeActorGongFa. When it is nonzero, the actor
                // also gets ChangeMianQi(50 * startGrade, 5) and tip 105 instead of 102.
                int gainIsMoney = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 35));
                // The window shows only when the actor lacks the technique before this page's
                // ChangeActorGongFa learns it.
                if (!DateFile.instance.actorGongFas[actorId].ContainsKey(skillId))
                {
                    getSkillWindow.SetActive(true);
                    getSkillNameText.text = DateFile.instance.massageDate[7010][3] + WindowManage.instance.Mut() + DateFile.instance.gongFaDate[skillId][0];
                    getSkillNameText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                    getSkillNameText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
                }
                DateFile.instance.ChangeActorGongFa(actorId, skillId, 0, 0, gainIsMoney, true);
                if (gainIsMoney != 0)
                {
                    ActorMenu.instance.ChangeMianQi(actorId, 50 * startGrade, 5);
                    TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[105][98] }, 180, tipsX, tipsY, 450, 100);
                }
                else
                {
                    TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[102][98] }, 180, tipsX, tipsY, 450, 100);
                }
                // Slot 5 feeds GetP(5), the F-level gain shown by UpdateGetP. The record value 1
                // makes the page count as read for good.
                pageState[readPageIndex][5] = 1;
                DateFile.instance.gongFaBookPages[skillId][readPageIndex] = 1;
                getFlevelText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                getFlevelText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
                DateFile.instance.AddActorScore(303, startGrade * 100);
                // The extra score is checked after ChangeActorGongFa, so it uses the level and
                // F-level that include this page.
                if (DateFile.instance.GetGongFaLevel(actorId, skillId, 0) >= 100 && DateFile.instance.GetGongFaFLevel(actorId, skillId, false) >= 10)
                {
                    DateFile.instance.AddActorScore(304, startGrade * 100);
                }
                if (pageContent[readPageIndex] == 0)
                {
                    DateFile.instance.AddActorScore(305, startGrade * 100);
                }
            }
            else
            {
                // Already-read pages pay 10%, with integer division. For example, 130 becomes 13
                // and 5 becomes 0.
                getP = getP * 10 / 100;
                TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[102][98] }, 180, tipsX, tipsY, 450, 100);
            }
            // Both branches add to the same gongFaExperienceP pool.
            DateFile.instance.gongFaExperienceP += getP;
        }
        else
        {
            if (!DateFile.instance.skillBookPages.ContainsKey(skillId))
            {
                DateFile.instance.skillBookPages.Add(skillId, new int[10]);
            }
            int gainPage = DateFile.instance.skillBookPages[skillId][readPageIndex];
            if (gainPage != 1 && gainPage > -100)
            {
                int startGrade = int.Parse(DateFile.instance.skillDate[skillId][2]);
                // In this branch only the first page of an unknown skill calls ChangeMianSkill.
                // The gongFa branch calls ChangeActorGongFa for every new page.
                if (!DateFile.instance.actorSkills.ContainsKey(skillId))
                {
                    DateFile.instance.ChangeMianSkill(skillId, 0, 0, true);
                    getSkillWindow.SetActive(true);
                    getSkillNameText.text = DateFile.instance.massageDate[7010][3] + WindowManage.instance.Mut() + DateFile.instance.skillDate[skillId][0];
                    getSkillNameText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                    getSkillNameText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
                }
                pageState[readPageIndex][5] = 1;
                DateFile.instance.skillBookPages[skillId][readPageIndex] = 1;
                getFlevelText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                getFlevelText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
                DateFile.instance.AddActorScore(203, startGrade * 100);
                if (DateFile.instance.GetSkillLevel(skillId) >= 100 && DateFile.instance.GetSkillFLevel(skillId) >= 10)
                {
                    DateFile.instance.AddActorScore(204, startGrade * 100);
                }
                if (pageContent[readPageIndex] == 0)
                {
                    DateFile.instance.AddActorScore(205, startGrade * 100);
                }
            }
            else
            {
                getP = getP * 10 / 100;
            }
            // Tip 102 is shown for both new and already-read skill pages.
            TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[102][98] }, 180, tipsX, tipsY, 450, 100);
            DateFile.instance.gongFaExperienceP += getP;
        }
        // The session's experience per page accumulates in slot 4, and GetP(4) shows the total.
        pageState[readPageIndex][4] += getP;
        getExpText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        getExpText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
        UpdatePageText();
        UpdateGetP();
    }

    //获取阅读速度随机源
    int GetReadObbs(bool getSpeed)
    {
        // Two modes. With getSpeed the method returns the progress added per successful roll;
        // without it, the roll chance in percent. In the tutorial, both return 0 from page 3 on,
        // so progress stops there.
        if (DateFile.instance.teachingOpening != 0 && readPageIndex >= 3)
        {
            return 0;
        }
        bool isGongFa = HomeSystem.instance.studySkillTyp == 17;
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        // Only gongFa has a type here (gongFaDate column 3). Skills get 0, which skips all the
        // type-based bonuses below.
        int skillTyp = !isGongFa ? 0 : int.Parse(DateFile.instance.gongFaDate[skillId][3]);
        // A book with no page record uses a fresh zero array, so every page counts as unread.
        int[] studySkillPage = !isGongFa ? (!DateFile.instance.skillBookPages.ContainsKey(skillId) ? new int[10] : DateFile.instance.skillBookPages[skillId]) : (!DateFile.instance.gongFaBookPages.ContainsKey(skillId) ? new int[10] : DateFile.instance.gongFaBookPages[skillId]);
        int[] pageContent = DateFile.instance.GetBookPage(HomeSystem.instance.readBookId);
        if (getSpeed)
        {
            // Speed: 50 on read pages, 10 on unread (20 with haveSameLevel), and 5 when the page
            // entry is 0. Card column 4 adds a percentage. Example: 20 with +50% gives 30. The
            // result is at least 1.
            int getReadObbs = 50;
            if (studySkillPage[readPageIndex] != 1 && studySkillPage[readPageIndex] > -100)
            {
                getReadObbs = !haveSameLevel ? 10 : 20;
                if (pageContent[readPageIndex] == 0)
                {
                    getReadObbs = 5;
                }
            }
            int extraSpeed = 0;
            for (int i = 0; i < 3; i++)
            {
                int booyKey = pageState[readPageIndex][i];
                extraSpeed += int.Parse(DateFile.instance.readBookDate[booyKey][4]);
            }
            getReadObbs += getReadObbs * extraSpeed / 100;
            return Mathf.Max(1, getReadObbs);
        }
        else
        {
            // Chance from base 150: read pages keep 150. Unread pages get 30, or 150 with
            // haveSameLevel. A page entry of 0 overrides both with 5 for skills or 3 for gongFa,
            // using integer division.
            int obbs = baseReadObbs;
            if (studySkillPage[readPageIndex] != 1 && studySkillPage[readPageIndex] > -100)
            {
                obbs = !haveSameLevel ? baseReadObbs / 5 : baseReadObbs;
                if (pageContent[readPageIndex] == 0)
                {
                    obbs = baseReadObbs / (!isGongFa ? 30 : 50);
                }
            }
            int extraObbs = 0;
            if (skillTyp > 0)
            {
                // GetGangPartValue tiers stack: 400 or more doubles the chance on entry-0 pages,
                // 500 adds 25 points and 700 adds 25 more. From 300 the type switch below also
                // applies.
                int typNeedValue = DateFile.instance.GetGangPartValue(skillTyp);
                if (typNeedValue >= 400)
                {
                    if (pageContent[readPageIndex] == 0)
                    {
                        obbs *= 2;
                    }
                }
                if (typNeedValue >= 500)
                {
                    extraObbs += maxReadPageTime;
                }
                if (typNeedValue >= 700)
                {
                    extraObbs += maxReadPageTime;
                }
                // Each case adds +100 or -50 percentage points depending on item column 35, actor
                // goodness, actor columns 14 and 17, or the page index. Types not listed get
                // nothing.
                if (typNeedValue >= 300)
                {
                    int actorId = DateFile.instance.MianActorID();
                    int actorGood = DateFile.instance.GetActorGoodness(actorId);
                    switch (skillTyp)
                    {
                        case 2:
                            if (int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 35)) == 0)
                            {
                                extraObbs += 100;//功法金钱摊派
                            }
                            else
                            {
                                extraObbs -= 50;
                            }
                            break;
                        case 13:
                            if (int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 35)) == 1)
                            {
                                extraObbs += 100;//功法书页贵金
                            }
                            else
                            {
                                extraObbs -= 50;
                            }
                            break;
                        case 5:
                            if (actorGood == 1 || actorGood == 2)
                            {
                                extraObbs += 100;
                            }
                            else if (actorGood == 3 || actorGood == 4)
                            {
                                extraObbs -= 50;
                            }
                            break;
                        case 15:
                            if (actorGood == 3 || actorGood == 4)
                            {
                                extraObbs += 100;
                            }
                            else if (actorGood == 1 || actorGood == 2)
                            {
                                extraObbs -= 50;
                            }
                            break;
                        case 6:
                            extraObbs -= 50;//功法反派
                            break;
                        case 7:
                            extraObbs += 100;//功法正派
                            break;
                        case 8:
                            if (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(actorId, 17, false)) == 0)
                            {
                                extraObbs -= 50;
                            }
                            else
                            {
                                extraObbs += 100;
                            }
                            break;
                        case 11:
                            if (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) == 2 && int.Parse(DateFile.instance.GetActorDate(actorId, 17, false)) == 0)
                            {
                                extraObbs -= 50;
                            }
                            else
                            {
                                extraObbs += 100;
                            }
                            break;
                        case 10:
                            // Case 10 rises with the page: -50 on page 0 to +85 on page 9. Case 14
                            // falls from +100 to -35.
                            extraObbs += 15 * readPageIndex - 50;//功法阴
                            break;
                        case 14:
                            extraObbs += 100 - 15 * readPageIndex;//功法阳
                            break;
                    }
                }
            }
            for (int i = 0; i < 3; i++)
            {
                int booyKey = pageState[readPageIndex][i];
                int nowReadObbs = int.Parse(DateFile.instance.readBookDate[booyKey][2]);
                // Card column 2 up to 100 is added as is. Above 100 it becomes a random value from
                // 50 to the value inclusive, because Random.Range excludes its int maximum.
                extraObbs += nowReadObbs <= 100 ? nowReadObbs : UnityEngine.Random.Range(50, nowReadObbs + 1);
                // Column 8 is added once per page of the whole book already read. For example, 3
                // read pages with column 8 at 10 add 30.
                if (int.Parse(DateFile.instance.readBookDate[booyKey][8]) > 0)
                {
                    for (int j = 0; j < studySkillPage.Length; j++)
                    {
                        if (studySkillPage[j] == 1 || studySkillPage[j] <= -100)//珍惜了会少加点
                        {
                            extraObbs += int.Parse(DateFile.instance.readBookDate[booyKey][8]);
                        }
                    }
                }
            }
            // extraObbs scales the chance as a percentage with integer math. For example, 30 with
            // +50 gives 45. An extraObbs of -100 or lower makes the chance 0 or negative, which
            // UpdateRead reports with tip 103.
            obbs += obbs * extraObbs / 100;
            return obbs;
        }
    }

    //切换读书模式
    public void ReadTimeSwitch()
    {
        // Any switch clears the countdown, so Update moves on to the Space toggle.
        readTimeStart = 0;
        if (readTimeGo)
        {
            readEyeTweener.GetComponent<DOTweenAnimation>().DOPause();
            timePase.GetComponent<Image>().sprite = GetSprites.instance.timePaseSprite[0];
            // Pausing cancels the repeating tick, stops the eye tween and shows dial sprite 0.
            CancelInvoke("ChangeReadTime");
            readTimeGo = false;
        }
        else
        {
            readEyeTweener.GetComponent<DOTweenAnimation>().DOPlay();
            timePase.GetComponent<Image>().sprite = GetSprites.instance.timePaseSprite[1];
            // The first tick comes 1 s after starting, then one every 0.3 s.
            InvokeRepeating("ChangeReadTime", 1f, 0.3f);
            readTimeGo = true;
            if (DateFile.instance.teachingOpening != 0)
            {
                Teaching.instance.RemoveTeachingWindow(6);
            }
        }
    }

    ///教程中自动暂停用
    public void TeachingTimeSwitch()
    {
        // Pauses without checking readTimeGo, so it is harmless when already paused. Unlike
        // ReadTimeSwitch, it removes no tutorial window.
        readTimeGo = false;
        readTimeStart = 0;
        readEyeTweener.GetComponent<DOTweenAnimation>().DOPause();
        timePase.GetComponent<Image>().sprite = GetSprites.instance.timePaseSprite[0];
        CancelInvoke("ChangeReadTime");
    }

    //自动翻页
    void ChangeReadTime()
    {
        // Ticks are skipped during the countdown, at zero patience, and while any yes/no dialog is
        // open, so the close confirmation freezes reading.
        if (readTimeStart > 0 || patience <= 0 || YesOrNoWindow.instance.yesOrNoIsShow)
        {
            return;
        }
        UpdateRead();
    }

    //开始读书动画
    public IEnumerator ShowReadBookWindow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Per-session reset; the class keeps nothing from a previous book except the flags cleared
        // at close.
        readPageTime = 0;
        baseReadObbs = 150;
        readLevel = 0;
        readPageIndex = 0;
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            if (DateFile.instance.gongFaBookPages.ContainsKey(skillId))
            {
                int readSkillPage = DateFile.instance.gongFaBookPages[skillId][readPageIndex];
                if (readSkillPage < 0)
                {
                    readLevel = Mathf.Abs(readSkillPage);
                }
            }
        }
        else
        {
            if (DateFile.instance.skillBookPages.ContainsKey(skillId))
            {
                int readSkillPage = DateFile.instance.skillBookPages[skillId][readPageIndex];
                if (readSkillPage < 0)
                {
                    readLevel = Mathf.Abs(readSkillPage);
                }
            }
        }
        readOKBar.fillAmount = readLevel / 100f;
        readLevelText.text = readLevel + "%";
        // Makes sure the timer is off before arming the 159-frame countdown, so the countdown's
        // end turns it on.
        if (readTimeGo)
        {
            ReadTimeSwitch();
        }
        readTimeStart = 159;
        // Fresh pageState: 10 pages of six zeros, so cards and gains never carry over between
        // sessions.
        pageState = new List<int[]>();
        for (int i = 0; i < 10; i++)
        {
            pageState.Add(new int[6]);
        }
        // Clamps to page 0, restores any saved progress and moves the marker to its first
        // position.
        ChangePage(-99);
        // Each icon's name and sprite are rebuilt from the now-empty slots (key 0).
        for (int i = 0; i < pageStateHolder.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                pageStateHolder[i].GetChild(j).name = "PageState," + pageState[i][j];
                pageStateHolder[i].GetChild(j).Find("IconBack").GetComponent<Image>().sprite = GetSprites.instance.readStateIcon[pageState[i][j]];
            }
        }
        int actorId = DateFile.instance.MianActorID();
        // GetMaxPatience is recomputed for each book, and patience starts full.
        maxPatience = GetMaxPatience();
        patience = maxPatience;
        PatienceText.text = patience.ToString();
        getExpName[0].text = DateFile.instance.massageDate[7010][0];
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            getExpName[1].text = DateFile.instance.massageDate[7010][1].Split('|')[0];
            bookTypText.text = DateFile.instance.baseSkillDate[int.Parse(DateFile.instance.gongFaDate[skillId][1]) + 101][0];
        }
        else
        {
            getExpName[1].text = DateFile.instance.massageDate[7010][1].Split('|')[1];
            bookTypText.text = DateFile.instance.baseSkillDate[int.Parse(DateFile.instance.skillDate[skillId][3])][0];
        }
        // Currency starts at half the maximum. For example, BaseAttr 80 gives 40 of 80.
        canUseMaxInt = DateFile.instance.BaseAttr(actorId, 4, 0);
        canUseInt = canUseMaxInt / 2;
        UpdateCanUseInt(0);
        int needInt = HomeSystem.instance.GetNeedInt(actorValue, skillId);
        for (int i = 0; i < intPowerIntText.Length; i++)
        {
            // Label i shows the cost of card key i + 1: readBookDate column 1 times needInt / 100.
            // UpdateCanUseInt and UseIntPower use the same formula.
            intPowerIntText[i].text = (int.Parse(DateFile.instance.readBookDate[i + 1][1]) * needInt / 100).ToString();
        }
        // The tutorial hides the close button; the tutorial itself ends the session.
        closeButton.SetActive(DateFile.instance.teachingOpening == 0);
        bookNameText.text = string.Format("{0} {1}", DateFile.instance.massageDate[7009][5], DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 0, false));
        actorFace.SetActorFace(actorId, false);
        UpdatePageText();
        UpdateGetP();
        getSkillWindow.SetActive(false);
        startReadImage[0].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f);
        // When image 2 finishes fading, ClosestartReadImage sets startRead, so the countdown in
        // Update begins only then.
        startReadImage[2].DOColor(new Color(1, 1, 1, 0), 0.5f).SetUpdate(true).SetDelay(2f).OnComplete(ClosestartReadImage);
        readBookWindow.DOPlayForward();
        yield return new WaitForSeconds(2.5f);
        // Esc is released after the slide-in. In the tutorial it stays blocked until CloseReadBook
        // finishes.
        if (DateFile.instance.teachingOpening == 0)
        {
            EscKeyboardHandler.stopEscKey = false;
        }
    }

    void ClosestartReadImage()
    {
        startRead = true;
        startReadImage[0].gameObject.SetActive(false);
        // In the tutorial startRead is cleared again, so no countdown runs, and dialog 902 opens
        // instead.
        if (DateFile.instance.teachingOpening != 0)
        {
            startRead = false;
            YesOrNoWindow.instance.SetYesOrNoWindow(902, DateFile.instance.massageDate[8012][0].Split('|')[0], DateFile.instance.massageDate[8012][0].Split('|')[1], false, false);
        }
    }

    //根据本次阅读计算耐心上限
    public int GetMaxPatience()
    {
        // The tutorial always uses 15.
        if (DateFile.instance.teachingOpening != 0)
        {
            return 15;
        }
        // Otherwise 30 plus actor resource index 4, plus for each place whose baseHomeDate value
        // is nonzero, every building's positive basehomePlaceDate column 70 times buildingData[1].
        // Example: resource 20 and one building with 5 and buildingData[1] = 3 give 30 + 20 + 15 =
        // 65.
        int maxPatience = 30 + ActorMenu.instance.GetActorResources(DateFile.instance.MianActorID())[4];
        List<int> HomeIdList = new List<int>(DateFile.instance.baseHomeDate.Keys);
        for (int i = 0; i < HomeIdList.Count; i++)
        {
            int DarkId = HomeIdList[i];
            List<int> placeIdList = new List<int>(DateFile.instance.baseHomeDate[DarkId].Keys);
            for (int j = 0; j < placeIdList.Count; j++)
            {
                int placeId = placeIdList[j];
                if (DateFile.instance.baseHomeDate[DarkId][placeId] != 0)
                {
                    List<int> BuildingIdList = new List<int>(DateFile.instance.homeBuildingsDate[DarkId][placeId].Keys);
                    for (int k = 0; k < BuildingIdList.Count; k++)
                    {
                        int BuildingId = BuildingIdList[k];
                        int[] buildingData = DateFile.instance.homeBuildingsDate[DarkId][placeId][BuildingId];
                        int nowAddPatience = int.Parse(DateFile.instance.basehomePlaceDate[buildingData[0]][70]);
                        if (nowAddPatience > 0)
                        {
                            maxPatience += nowAddPatience * buildingData[1];
                        }
                    }
                }
            }
        }
        return maxPatience;
    }

    //阅读界面文本更新
    void UpdatePageText()
    {
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        int[] studySkillPage = HomeSystem.instance.studySkillTyp != 17 ? (!DateFile.instance.skillBookPages.ContainsKey(skillId) ? new int[10] : DateFile.instance.skillBookPages[skillId]) : (!DateFile.instance.gongFaBookPages.ContainsKey(skillId) ? new int[10] : DateFile.instance.gongFaBookPages[skillId]);
        int[] pageContent = DateFile.instance.GetBookPage(HomeSystem.instance.readBookId);
        for (int i = 0; i < pageIcon.Length; i++)
        {
            // Read pages (1 or -100 or lower) show field 2 of massageDate[7009][0] in color 20005
            // at 100%. Other pages show the absolute stored progress, with field 0 in 20004 when
            // the page entry is 1 and field 1 in 20010 otherwise.
            readedPageText[i].text = studySkillPage[i] == 1 || studySkillPage[i] <= -100 ? DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7009][0].Split('|')[2]) + "\n100%" : pageContent[i] != 1 ? DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7009][0].Split('|')[1]) + "\n" + Mathf.Abs(studySkillPage[i]) + "%" : DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[7009][0].Split('|')[0]) + "\n" + Mathf.Abs(studySkillPage[i]) + "%";
            // The sprite index is offset by one from the page entry; for example, entry 0 uses
            // sprite 1.
            pageIcon[i].sprite = GetSprites.instance.bookPageIcon[1 + pageContent[i]];
        }
    }

    //更新功法获得P数量
    void UpdateGetP()
    {
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        int getFLevel = 0;
        getFLevel = HomeSystem.instance.studySkillTyp != 17 ? DateFile.instance.GetSkillFLevel(skillId) : DateFile.instance.GetGongFaFLevel(DateFile.instance.MianActorID(), skillId, false);
        // Shows the session's experience total, then the F-level before this session (current
        // minus pages gained) next to the current one. For example, current 7 with 3 new pages
        // shows 4 and 7.
        getExpText.text = "+" + GetP(4);
        getFlevelText.text = string.Format("{0} {1} {2}", getFLevel - GetP(5), DateFile.instance.massageDate[21][1], getFLevel);
    }

    //刷新当前精力值显示
    void UpdateCanUseInt(int value)
    {
        // Only the upper bound is clamped; spending is checked by the caller.
        canUseInt = Mathf.Min(canUseInt + value, canUseMaxInt);
        actorIntText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(canUseInt, canUseMaxInt), canUseInt, canUseMaxInt);
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        int needInt = HomeSystem.instance.GetNeedInt(actorValue, skillId);
        for (int i = 0; i < intPowerButton.Length; i++)
        {
            int needValue = int.Parse(DateFile.instance.readBookDate[i + 1][1]) * needInt / 100;
            // A card button is enabled only when affordable. In the tutorial, buttons 0, 1, 5 and
            // 8 stay disabled regardless.
            bool locked = DateFile.instance.teachingOpening != 0 && (i == 0 || i == 1 || i == 5 || i == 8);
            intPowerButton[i].interactable = !(locked || canUseInt < needValue);
        }
    }

    //使用体能卡片
    public void UseIntPower(int typ)
    {
        // Cards cannot be used on a page that is already full.
        if (readLevel >= 100)
        {
            return;
        }
        int skillId = int.Parse(DateFile.instance.GetItemDate(HomeSystem.instance.readBookId, 32));
        int needInt = HomeSystem.instance.GetNeedInt(actorValue, skillId);
        // typ is the readBookDate key of the card; the cost uses the same formula as the button
        // labels.
        int needValue = int.Parse(DateFile.instance.readBookDate[typ][1]) * needInt / 100;
        if (canUseInt >= needValue)
        {
            // The card takes the first empty slot of the current page. With all three slots full,
            // nothing is spent or applied.
            for (int i = 0; i < 3; i++)
            {
                if (pageState[readPageIndex][i] == 0)
                {
                    canUseInt -= needValue;
                    // The slot is written before ChangePage, so the card stays on the page it was
                    // bought for, even when column 5 moves to another page.
                    pageState[readPageIndex][i] = typ;
                    Transform pageStateIcon = pageStateHolder[readPageIndex].GetChild(i);
                    Transform iconBack = pageStateIcon.Find("IconBack");
                    pageStateIcon.name = "PageState," + pageState[readPageIndex][i];
                    iconBack.GetComponent<Image>().sprite = GetSprites.instance.readStateIcon[pageState[readPageIndex][i]];
                    iconBack.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                    iconBack.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
                    TipsWindow.instance.SetTips(0, new string[] { DateFile.instance.readBookDate[typ][98] }, 300, tipsX, tipsY, 450, 100);
                    // Column 5 is a page change. A nonzero value resets progress and the tick
                    // count, and moving past page 9 closes the window.
                    ChangePage(int.Parse(DateFile.instance.readBookDate[typ][5]));
                    int nowAddSpeed = int.Parse(DateFile.instance.readBookDate[typ][9]);
                    if (nowAddSpeed < 0)
                    {
                        // A negative column 9 removes that percentage of current patience, at
                        // least 1. For example, patience 40 with -25 loses 10. A positive value
                        // adds patience directly.
                        ChangePatience(-Mathf.Max(patience * Mathf.Abs(nowAddSpeed) / 100, 1));
                    }
                    else
                    {
                        ChangePatience(nowAddSpeed);
                    }
                    if (int.Parse(DateFile.instance.readBookDate[typ][7]) > 0)
                    {
                        readPageTime = 0;
                    }

                    ///获取补流速度百分比
                    baseReadObbs += baseReadObbs * int.Parse(DateFile.instance.readBookDate[typ][3]) / 100;
                    break;
                }
            }
        }
        // Refreshes button states and the currency text even when nothing was bought.
        UpdateCanUseInt(0);
    }

    /// <summary>
    /// Sums one pageState column over all ten pages: 4 gives session experience and 5 gives pages
    /// newly gained.
    /// </summary>
    int GetP(int typ)
    {
        int getP = 0;
        for (int i = 0; i < pageState.Count; i++)
        {
            getP += pageState[i][typ];
        }
        return getP;
    }
}
