/*
 * Runs one study session that raises a skill or martial art (gong fa) on a hex-like board of 98
 * cells, then applies the gain. SetStudyWindow opens it, waits, advances game time, and hands off
 * to ShowStudyWindow, which generates the board into studyDiskId. Each click goes through
 * SetStudyButton, which rolls success, records the cell in studyDiskOk, updates which cells can be
 * picked, charges injury once turn use passes the allowed maximum, and may close the session.
 * GetStudyObbs, GetStudyPower and the turn helpers recompute everything from those two lists on
 * each call, so they all depend on that shared board state. StudyEnd applies the summed power of
 * the successful cells, and CloseStudyWindow plays the closing animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StudyWindow : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake so other scripts can reach this window.
    /// </summary>
    public static StudyWindow instance;
    public RectTransform studyWindow;
    /// <summary>
    /// Cells in the order they were clicked, whether they succeeded or failed; the last entry
    /// drives the rate override in GetStudyObbs and the chain bonus in GetStudyPower.
    /// </summary>
    public List<int> studyDiskOk; // 最终确定的盘
    public List<int[]> studyDiskId; // 盘属性（盘ID,学习率,威力,状态-0=空盘,1=红盘,2=可学盘,3=已确定盘,4=失败）
    public GameObject closeButton;
    public Text studyTypNameText;
    public Text studySkillNameText;
    public Text studyStateText;
    public Text studyTurnText;
    public Image studyStateImage;
    public Image actorHpBar;
    public Image actorSpBar;
    public Text actorHpText;
    public Text actorSpText;
    public Text skillLevelText;
    public Text skillLevelChangeText;
    public Image[] startStudyImage;
    public Image[] endStudyImage;
    public GameObject[] studyGameobject;
    public Button[] chooseButton;
    public Image[] chooseImage;
    public Text[] studyGamgeobjectNameText;
    public Text[] studyObbsText;
    public Text[] studyPowerText;
    public GameObject dangerImage;
    /// <summary>
    /// Set while the closing coroutine runs, so repeated close requests are ignored until
    /// CloseStudy finishes.
    /// </summary>
    private bool closeStudyWindow = false;
    /// <summary>
    /// Makes sure the over-limit warning event appears at most once per session; ShowStudyWindow
    /// clears it.
    /// </summary>
    private bool showDanger = false;
    /// <summary>
    /// Chance in percent that the next generated cell gets a special type; SetStudyDiskId raises it
    /// by 7 after each miss and resets it on a hit.
    /// </summary>
    private int diskIdObbs = 10;
    public Text[] uiTitles;

    private void SetTween()
    {
        // The window starts 1200 units above its rest position, and this tween slides it down to
        // 0.
        studyWindow.transform.localPosition = new Vector3(0, 1200, 0);
        // SetUpdate(true) lets the tween run while time scale is zero; Ease.OutBack overshoots
        // slightly before settling.
        var tweener = studyWindow.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        // The tween is kept alive and paused, so ShowStudyWindow can play it forward and
        // CloseStudy can play it backwards on the same RectTransform.
        tweener.SetAutoKill(false);
        tweener.Pause();
    }

    public void SetStudyWindow()
    {
        // Escape stays disabled for the whole opening sequence and is re-enabled at the end of
        // ShowStudyWindow.
        EscKeyboardHandler.stopEscKey = true;
        studyWindow.gameObject.SetActive(true);
        StartCoroutine(StartStudy(0.3f));
    }

    IEnumerator StartStudy(float waitTime)
    {
        // Image 0 is the container, image 1 fades in and then out, and image 2 fades in once image
        // 1 fades out, giving a two-second intro.
        yield return new WaitForSeconds(waitTime);
        startStudyImage[0].color = new Color(1, 1, 1, 0);
        startStudyImage[1].color = new Color(1, 1, 1, 0);
        startStudyImage[2].color = new Color(1, 1, 1, 0);
        startStudyImage[0].gameObject.SetActive(true);
        startStudyImage[0].DOColor(new Color(1, 1, 1, 1.0f), 1).SetUpdate(true);
        startStudyImage[1].DOColor(new Color(1, 1, 1, 1.0f), 1).SetUpdate(true);
        startStudyImage[1].DOColor(new Color(1, 1, 1, 0f), 1).SetDelay(1).SetUpdate(true);
        startStudyImage[2].DOColor(new Color(1, 1, 1, 1.0f), 1).SetDelay(1).SetUpdate(true);
        // Each study session moves the calendar forward by 20 days.
        int waitDay = 20;
        UIDate.instance.ChangeTime(false, waitDay);
        // In tutorial mode the tutorial step is advanced and the current teaching window is
        // removed.
        if (DateFile.instance.teachingOpening != 0)
        {
            DateFile.instance.teachingOpening = 403;
            Teaching.instance.RemoveTeachingWindow(10);
        }
        yield return new WaitForSeconds(2f);
        StartCoroutine(ShowStudyWindow());
    }

    IEnumerator ShowStudyWindow(){
        // Rebuilds the whole board, so every earlier pick, the disk-type chance and the warning
        // flag are reset here.
        int actorId = DateFile.instance.MianActorID();
        studyDiskOk = new List<int>();
        studyDiskId = new List<int[]>();
        diskIdObbs = 0;
        showDanger = false;
        int obbs = 0;
        int useObbs = 0;
        // Type 17 means a gong fa is being studied, so the gong fa table is read; otherwise the
        // skill table is read.
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            // Base rate is 30 plus 5 for each step the rank in column 2 is below 10; for example
            // rank 9 gives 35 and rank 1 gives 75.
            obbs = 30 + (10 - int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][2])) * 5;
            useObbs = DateFile.instance.addGongFaStudyValue;
            // Actor feature 5002 adds 20 for gong fa, and a sect standing of at least 600 or 800
            // in the sect from column 3 adds 15 or 30.
            if(DateFile.instance.GetActorFeature(actorId).Contains(5002)){
                useObbs += 20;
            }
            int gangId = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][3]);
            if(gangId > 0){
                int gangValue = DateFile.instance.GetGangPartValue(gangId);
                if(gangValue >= 600){
                    useObbs += 15;
                }
                if(gangValue >= 800){
                    useObbs += 15;
                }
            }
        }
        else
        {
            obbs = 30 + (10 - int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][2])) * 5;
            useObbs = DateFile.instance.addSkillStudyValue;
            // For skills, feature 5001 adds the same flat 20.
            if(DateFile.instance.GetActorFeature(actorId).Contains(5001)){
                useObbs += 20;
            }
        }
        // The attribute bonus is capped at 30 and the total at 90; for example 35 + 20 + min(250 /
        // 10, 30) = 80.
        int actorObbs = Mathf.Min(obbs + useObbs + Mathf.Min(DateFile.instance.BaseAttr(actorId, 4) / 10, 30), 90);
        // The board always has 98 cells, which matches the chooseImage, text and studyGameobject
        // arrays that are indexed by cell.
        for (int i = 0; i < 98; i++)
        {
            studyDiskId.Add(new int[4]);
            studyDiskId[i][0] = SetStudyDiskId();
            // Each cell varies by up to 15 either way around the actor rate, and the result is
            // capped at 100.
            studyDiskId[i][1] = Mathf.Min(actorObbs + Random.Range(-15, 16), 100);
            studyDiskId[i][2] = SetStudyDiskPower();
            // Since && binds tighter than ||, a cell starts blocked (state 1) when its power is 3,
            // or when it is a special type with a 50% roll, or on a plain 10% roll; otherwise it
            // stays hidden (state 0).
            studyDiskId[i][3] = (studyDiskId[i][2] >= 3 || studyDiskId[i][0] > 100 && Random.Range(0, 100) < 50 || Random.Range(0, 100) < 10) ? 1 : 0;
        }
        // One coin flip sets both positions: a start cell in 0–23 goes with a goal cell in 84–97,
        // and a start in 32–55 goes with a goal in 56–69.
        bool downTop = Random.Range(0, 100) < 50;
        // The start cell is type 0 and already completed (state 3); rate 150 makes GetStudyObbs
        // return 100 for it.
        int setNullDiskIdI = downTop ? Random.Range(0, 24) : Random.Range(32, 56);
        studyDiskId[setNullDiskIdI][0] = 0;
        studyDiskId[setNullDiskIdI][1] = 150;
        studyDiskId[setNullDiskIdI][2] = 0;
        studyDiskId[setNullDiskIdI][3] = 3;
        // The goal cell is type 1; clicking it asks whether to finish instead of rolling.
        int redStudyI = downTop ? Random.Range(84, 98) : Random.Range(56, 70);
        studyDiskId[redStudyI][0] = 1;
        studyDiskId[redStudyI][1] = 150;
        studyDiskId[redStudyI][2] = 0;
        studyDiskId[redStudyI][3] = 1;
        // Opening the start cell's neighbours overrides their generated state, so the first moves
        // are always available.
        int[] neighbor = GetStudyGameobjectNeighbor(setNullDiskIdI);
        for (int i = 0; i < neighbor.Length; i++)
        {
            if (neighbor[i] >= 0)
            {
                // 设置邻边（状态）
                // 0-空，1-红，2-可学，3-学习完成，4-失败
                studyDiskId[neighbor[i]][3] = 2;
            }
        }
        // The cell panels are drawn before the summary texts, and both read the freshly generated
        // board.
        UpdateStudyGameobject();
        UpdateStudy();
        startStudyImage[0].DOColor(new Color(1, 1, 1, 0.0f), 0.5f).SetDelay(2).SetUpdate(true);
        startStudyImage[2].DOColor(new Color(1, 1, 1, 0.0f), 0.5f).SetDelay(2).SetUpdate(true).OnComplete(CloseStartStudyImage);
        closeButton.SetActive(true);
        // Plays the paused slide-in tween built in SetTween.
        studyWindow.DOPlayForward();
        yield return new WaitForSeconds(2.5f);
        // Escape is re-enabled only after the intro fade, which runs with a 2 s delay, has started
        // to finish.
        EscKeyboardHandler.stopEscKey = false;
    }

    private void CloseStartStudyImage(){
        // Runs when the intro fade ends; in the tutorial it also shows dialog 903, whose title and
        // body come from a '|' split of message 8012.
        startStudyImage[0].gameObject.SetActive(false);
        if (DateFile.instance.teachingOpening != 0)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(903,DateFile.instance.massageDate[8012][1].Split(new char[]{'|'})[0],DateFile.instance.massageDate[8012][1].Split(new char[]{'|'})[1],false);
        }
    }

    public void TeachingSetMassage(){
        if (DateFile.instance.teachingOpening != 0)
        {
            // Shows teaching window 11 only while the tutorial is active.
            Teaching.instance.SetTeachingWindow(11);
        }
    }

    public void StudyEnd(){
        int actorId = DateFile.instance.MianActorID();
        // Spends the study cost taken from HomeSystem before the gain is applied.
        DateFile.instance.gongFaExperienceP -= HomeSystem.instance.useValue;
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            int levelUPSkillRank = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][2]);
            // The stored bonus study rate is used up, so the next session starts without it.
            DateFile.instance.addGongFaStudyValue = 0;
            // The gain is the sum of the power of the successful cells, read from the board before
            // the window closes.
            DateFile.instance.ChangeActorGongFa(actorId, HomeSystem.instance.levelUPSkillId, GetStudyMaxPower(), 0);
            // Score scales with rank; for example rank 3 gives 300 under id 302, and the same
            // again under 304 once the level reaches 100 and the second level reaches 10.
            DateFile.instance.AddActorScore(302,levelUPSkillRank * 100);
            if(DateFile.instance.GetGongFaLevel(actorId, HomeSystem.instance.levelUPSkillId) >= 100 && DateFile.instance.GetGongFaFLevel(actorId, HomeSystem.instance.levelUPSkillId) >= 10){
                DateFile.instance.AddActorScore(304,levelUPSkillRank * 100);
            }
        }
        else
        {
            int levelUPSkillRank = int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][2]);
            DateFile.instance.addSkillStudyValue = 0;
            DateFile.instance.ChangeMianSkill(HomeSystem.instance.levelUPSkillId, GetStudyMaxPower(), 0);
            DateFile.instance.AddActorScore(202,levelUPSkillRank * 100);
            if(DateFile.instance.GetSkillLevel(HomeSystem.instance.levelUPSkillId) >= 100 && DateFile.instance.GetSkillFLevel(HomeSystem.instance.levelUPSkillId) >= 10){
                DateFile.instance.AddActorScore(204,levelUPSkillRank * 100);
            }
        }
        if (DateFile.instance.teachingOpening != 0)
        {
            DateFile.instance.SetEvent( new int[] { 0, -1, 13311 }, true);
        }
        // Only this path applies a gain; CloseStudyWindow by itself only animates and refreshes
        // the home windows.
        CloseStudyWindow();
    }

    public void CloseStudyWindow()
    {
        // Guard against starting a second closing coroutine while one is already running.
        if (closeStudyWindow)
            return;
        closeStudyWindow = true;
        EscKeyboardHandler.stopEscKey = true;
        closeButton.SetActive(false);
        StartCoroutine(CloseStudy(0.3f));
    }

    IEnumerator CloseStudy(float waitTime)
    {
        // Mirrors the opening sequence with the end images, then slides the window up after 2 s.
        yield return new WaitForSeconds(waitTime);
        endStudyImage[0].color = new Color(1, 1, 1, 0);
        endStudyImage[1].color = new Color(1, 1, 1, 0);
        endStudyImage[2].color = new Color(1, 1, 1, 0);
        endStudyImage[0].gameObject.SetActive(true);
        endStudyImage[0].DOColor(new Color(1, 1, 1, 1.0f), 1).SetUpdate(true);
        endStudyImage[1].DOColor(new Color(1, 1, 1, 1.0f), 1).SetUpdate(true);
        endStudyImage[1].DOColor(new Color(1, 1, 1, 0f), 1).SetDelay(1).SetUpdate(true);
        endStudyImage[2].DOColor(new Color(1, 1, 1, 1.0f), 1).SetDelay(1).SetUpdate(true);
        yield return new WaitForSeconds(2f);
        studyWindow.DOPlayBackwards();
        endStudyImage[0].DOColor(new Color(1, 1, 1, 0.0f), 0.5f).SetDelay(1.5f).SetUpdate(true);
        endStudyImage[2].DOColor(new Color(1, 1, 1, 0.0f), 0.5f).SetDelay(1.5f).SetUpdate(true);
        // Home windows are refreshed while the window is sliding out, so they show the new levels
        // and costs.
        HomeSystem.instance.UpdateStudySkillWindow();
        HomeSystem.instance.UpdateLevelUPSkillWindow();
        HomeSystem.instance.UpdateReadBookWindow();
        yield return new WaitForSeconds(2f);
        endStudyImage[0].gameObject.SetActive(false);
        studyWindow.gameObject.SetActive(false);
        // In the tutorial, closing the study also closes the home study and building windows.
        if (DateFile.instance.teachingOpening != 0)
        {
            Teaching.instance.RemoveTeachingWindow(1);
            Teaching.instance.RemoveTeachingWindow(2);
            HomeSystem.instance.CloseStudyWindow();
            HomeSystem.instance.CloseBuildingWindow();
        }
        EscKeyboardHandler.stopEscKey = false;
        // Clearing the flag last allows the window to be opened and closed again.
        closeStudyWindow = false;
    }

    public void CloseStudyWindowButton()
    {
        // Asks for confirmation with dialog 507; its title and body come from a '|' split of
        // message 7008, entry 1.
        YesOrNoWindow.instance.SetYesOrNoWindow(507, DateFile.instance.massageDate[7008][1].Split(new char[] { '|' }) [0], DateFile.instance.massageDate[7008][1].Split(new char[] { '|' }) [1], false);
    }

    // 更新学习盘面板
    private void UpdateStudyGameobject()
    {
        // Redraws every cell from studyDiskId; hidden cells (state 0) keep their images and texts
        // inactive.
        for (int i = 0; i < 98; i++)
        {
            // 初始化
            chooseImage[i].gameObject.SetActive(studyDiskId[i][3] > 0);
            if (studyDiskId[i][0] == 0)
            {
                // The start cell always uses the same faint brown.
                chooseImage[i].color = new Color(0.7254902f, 0.49019608f, 0.29411766f, 0.39215687f);
            }
            else if (studyDiskId[i][0] == 1)
            {
                // The goal cell turns blue only while it can be picked; otherwise it is brown like
                // the start.
                chooseImage[i].color = studyDiskId[i][3] == 2 ? new Color(0.49019608f, 0.7254902f, 1f, 0.39215687f) : new Color(0.7254902f, 0.49019608f, 0.29411766f, 0.39215687f);
            }
            else
            {
                // Other cells are coloured by state: blocked is almost transparent grey, pickable
                // is blue, done is green and failed is red. State 0 leaves the old colour, but the
                // image is hidden.
                switch (studyDiskId[i][3])
                {
                    case 1:
                        chooseImage[i].color = new Color(0.5882353f, 0.5882353f, 0.5882353f, 0.039215688f);
                        break;
                    case 2:
                        chooseImage[i].color = new Color(0.49019608f, 0.7254902f, 1f, 0.19607843f);
                        break;
                    case 3:
                        chooseImage[i].color = new Color(0.39215687f, 0.78431374f, 0, 0.19607843f);
                        break;
                    case 4:
                        chooseImage[i].color = new Color(1f, 0, 0, 0.19607843f);
                        break;
                }
            }
            // 盘名称
            studyGamgeobjectNameText[i].gameObject.SetActive(studyDiskId[i][3] > 0);
            // The cell name and its colour id come from the disk table row for the cell type,
            // columns 0 and 201.
            studyGamgeobjectNameText[i].text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.studyDiskDate[studyDiskId[i][0]][201]), DateFile.instance.studyDiskDate[studyDiskId[i][0]][0]);
            // 盘成功几率
            int obbs = GetStudyObbs(i);
            studyObbsText[i].gameObject.SetActive(studyDiskId[i][3] > 0);
            // The start and goal cells show a label from the skill or gong fa table, columns 12/13
            // or 70/71, picked by type 0 or 1, instead of a percentage.
            if (studyDiskId[i][0] == 0 || studyDiskId[i][0] == 1)
            {
                studyObbsText[i].text = HomeSystem.instance.studySkillTyp != 17 ? DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][12 + studyDiskId[i][0]] : DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][70 + studyDiskId[i][0]];
            }
            else
            {
                // A zero rate is drawn with colour 20002 and a positive rate with 20003.
                studyObbsText[i].text = obbs <= 0 ? DateFile.instance.SetColoer(20002, obbs + "%") : DateFile.instance.SetColoer(20003, obbs + "%");
            }
            // A cell that cannot succeed shows +0; power text appears only on visible ordinary
            // cells (type 2 and up).
            int power = obbs > 0 ? GetStudyPower(i) : 0;
            studyPowerText[i].gameObject.SetActive(studyDiskId[i][3] > 0 && studyDiskId[i][0] >= 2);
            studyPowerText[i].text = power <= 0 ? DateFile.instance.SetColoer(20002,"+" + power) : DateFile.instance.SetColoer(20004, "+" + power);
            // The button name carries the cell index after a comma.
            chooseButton[i].name = "ChooseButton," + i;
        }
    }

    // 按格子
    public void SetStudyButton(int index)
    {
        // Clicks on cells that are not pickable (state 2) or that have a rate of zero do nothing.
        int actorId = DateFile.instance.MianActorID();
        int obbs = GetStudyObbs(index);
        if (studyDiskId[index][3] != 2 || obbs <= 0)
            return;
        // The goal cell does not roll; it opens confirmation dialog 508 with text from message
        // 7008, entry 2.
        if (studyDiskId[index][0] == 1)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(508, DateFile.instance.massageDate[7008][2].Split(new char[] { '|' }) [0], DateFile.instance.massageDate[7008][2].Split(new char[] { '|' }) [1], false);
        }
        else
        {
            // Random.Range(0, 100) gives 0–99, so a rate of 60 succeeds on 60 of the 100 values.
            if (Random.Range(0, 100) < obbs)
            {
                // 设置（状态）
                // 0-空，1-红，2-可学，3-学习完成，4-失败
                studyDiskId[index][3] = 3;
                // 设置邻边（状态）
                int[] neighbor = GetStudyGameobjectNeighbor(index);
                for (int i = 0; i < neighbor.Length; i++)
                {
                    if (neighbor[i] >= 0)
                    {
                        // 设置邻边（状态）
                        // 0-空，1-红，2-可学，3-学习完成，4-失败
                        if(studyDiskId[neighbor[i]][3] != 3 && studyDiskId[neighbor[i]][3] != 4){
                            studyDiskId[neighbor[i]][3] = 2;
                        }
                    }
                }
            }
            else
            {
                // 设置（状态）
                // 0-空，1-红，2-可学，3-学习完成，4-失败
                studyDiskId[index][3] = 4;
            }
            // Failed cells are recorded too; they count toward turn use and can be the last pick.
            studyDiskOk.Add(index);
            // Once there are two or more successes, the pickable set is reduced to the neighbours
            // of the latest success.
            if (GetStudyTurn(true) > 1)
            {
                // 添加新判定点
                int newOkDiskId = 0;
                // Searches backwards for the most recent success; one exists here because the
                // success count is above 1.
                for (int i = studyDiskOk.Count - 1; i >= 0; i--)
                {
                    if (studyDiskId[studyDiskOk[i]][3] == 3)
                    {
                        newOkDiskId = studyDiskOk[i];
                        break;
                    }
                }
                // All currently pickable cells become blocked (state 1), so older frontier cells
                // close.
                for (int i = 0; i < studyDiskId.Count; i++)
                {
                    if (studyDiskId[i][3] == 2)
                    {
                        studyDiskId[i][3] = 1;
                    }
                }
                // Only unfinished neighbours of that success are reopened; done and failed cells
                // keep their state.
                int[] neighbor = GetStudyGameobjectNeighbor(newOkDiskId);
                for (int i = 0; i < neighbor.Length; i++)
                {
                    if (neighbor[i] >= 0)
                    {
                        // 设置邻边（状态）
                        // 0-空，1-红，2-可学，3-学习完成，4-失败
                        if(studyDiskId[neighbor[i]][3] != 3 && studyDiskId[neighbor[i]][3] != 4){
                            studyDiskId[neighbor[i]][3] = 2;
                        }
                    }
                }
            }
            // Column 10 of the clicked cell's type gives how many hidden cells turn into blocked
            // cells.
            if (int.Parse(DateFile.instance.studyDiskDate[studyDiskId[index][0]][10]) > 0){
                // 将空格设为红格：0-空，1-红，2-可学，3-学习完成，4-失败
                List<int> diskIKongI = new List<int>();
                for(int i = 0; i < studyDiskId.Count; i++){
                    if(studyDiskId[i][3] == 0){
                        diskIKongI.Add(i);
                    }
                }
                if(diskIKongI.Count > 0){
                    // The count is capped at the number of hidden cells; for example 3 requested
                    // with 2 hidden turns both.
                    int diskIKongSJUp = Mathf.Min(int.Parse(DateFile.instance.studyDiskDate[studyDiskId[index][0]][10]), diskIKongI.Count);
                    for(int i = 0; i < diskIKongSJUp; i++){
                        // Drawing without replacement: each chosen slot is removed so no cell is
                        // picked twice.
                        int diskIKongSJ = Random.Range(0, diskIKongI.Count);
                        studyDiskId[diskIKongI[diskIKongSJ]][3] = 1;
                        diskIKongI.RemoveAt(diskIKongSJ);
                    }
                }
            }
            // Turn use is checked after the board changes, since each pick adds the turn cost of
            // its type.
            int turn = GetStudyTurn(false);
            int maxTurn = GetMaxStudyTurn();
            // Turns past the maximum cause an injury on every pick while the limit is exceeded,
            // not just once.
            if (turn > maxTurn)
            {
                // 受伤函数
                int useSumTurn = turn - maxTurn;
                // 抗轮次
                int noInjuryTurn = 0;
                // Tolerance (noInjuryTurn), injury rank and the list of body parts come from gong
                // fa columns 68/67/69 or skill columns 10/9/11.
                int injuryRank = 0;
                int needInjuryBodyId = 9;
                if (HomeSystem.instance.studySkillTyp == 17)
                {
                    noInjuryTurn = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][68]);
                    injuryRank = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][67]);
                    string[] gongFaNeedInjuryBodyIds = DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][69].Split(new char[] { '|' });
                    // One body part id is picked at random from the '|' list.
                    if(gongFaNeedInjuryBodyIds.Length > 0)
                        needInjuryBodyId = int.Parse(gongFaNeedInjuryBodyIds[Random.Range(0, gongFaNeedInjuryBodyIds.Length)]);
                }
                else
                {
                    noInjuryTurn = int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][10]);
                    injuryRank = int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][9]);
                    string[] skillNeedInjuryBodyIds = DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][11].Split(new char[] { '|' });
                    if(skillNeedInjuryBodyIds.Length > 0)
                        needInjuryBodyId = int.Parse(skillNeedInjuryBodyIds[Random.Range(0, skillNeedInjuryBodyIds.Length)]);
                }
                // 抗轮次良居
                int mapPartId = HomeSystem.instance.homeMapPartId;
                int mapPlaceId = HomeSystem.instance.homeMapPlaceId;
                int mapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
                // Buildings next to the current home building add column 68 of their type times
                // their level (entry 1) to the tolerance.
                foreach (int i in HomeSystem.instance.GetBuildingNeighbor(mapPartId, mapPlaceId, mapbuildingIndex,1))
                {
                    if (DateFile.instance.homeBuildingsDate[mapPartId][mapPlaceId].ContainsKey(i))
                    {
                        int[] homeBuildingsDate = DateFile.instance.homeBuildingsDate[mapPartId][mapPlaceId][i];
                        int buildingId = homeBuildingsDate[0];
                        int buildingNameLabel = int.Parse(DateFile.instance.basehomePlaceDate[buildingId][68]);
                        if (buildingId > 0 && buildingNameLabel > 0)
                        {
                            noInjuryTurn += buildingNameLabel * homeBuildingsDate[1];
                        }
                    }
                }
                int addInjuryRank = 1;
                List<string> needInjuryBodyIds = new List<string>();
                // The overflow is compared with the tolerance; for example with a tolerance of 6,
                // 1–3 extra turns give tier 1, 4–6 give tier 2 and 7 or more give tier 3.
                if (useSumTurn <= noInjuryTurn / 2)
                {
                    // The injury list is read from column tier + injuryRank × 10 of the body part
                    // row.
                    needInjuryBodyIds = new List<string>(DateFile.instance.bodyInjuryDate[needInjuryBodyId][1 + injuryRank * 10].Split(new char[] { '|' }));
                }
                else if (useSumTurn <= noInjuryTurn)
                {
                    addInjuryRank = 2;
                    needInjuryBodyIds = new List<string>(DateFile.instance.bodyInjuryDate[needInjuryBodyId][2 + injuryRank * 10].Split(new char[] { '|' }));
                }
                else
                {
                    addInjuryRank = 3;
                    needInjuryBodyIds = new List<string>(DateFile.instance.bodyInjuryDate[needInjuryBodyId][3 + injuryRank * 10].Split(new char[] { '|' }));
                }
                int getInjuryBodyId = int.Parse(needInjuryBodyIds[Random.Range(0, needInjuryBodyIds.Count)]);
                // Damage grows with the square of the overflow; 2 extra turns give 4 × 25 = 100.
                int getInjuryHp = useSumTurn * useSumTurn * 25;
                // The tier multiplies the amount passed to ChangeMianQi, so tier 3 with 2 extra
                // turns passes 300, while AddInjury gets 100.
                ActorMenu.instance.ChangeMianQi(actorId, addInjuryRank * getInjuryHp, 5);
                DateFile.instance.AddInjury(actorId,getInjuryBodyId,getInjuryHp,false);
            }
            UpdateStudyGameobject();
            UpdateStudy();
            // The session ends as soon as either the Hp or the Sp reading reaches its maximum.
            if (ActorMenu.instance.Hp(actorId, false) >= ActorMenu.instance.MaxHp(actorId) || ActorMenu.instance.Sp(actorId, false) >= ActorMenu.instance.MaxSp(actorId))
            {
                if (DateFile.instance.teachingOpening != 0)
                {
                    DateFile.instance.SetEvent( new int[] { 0, -1, 13310 }, true);
                }
                CloseStudyWindow();
            }
            else
            {
                // 学习结束
                bool endStudy = true;
                // With no pickable cell left, the board has no further moves and the session
                // closes.
                for (int i = 0; i < studyDiskId.Count; i++)
                {
                    if (studyDiskId[i][3] == 2)
                        endStudy = false;
                }
                if (endStudy)
                {
                    if (DateFile.instance.teachingOpening != 0)
                    {
                        DateFile.instance.SetEvent( new int[] { 0, -1, 13310 }, true);
                    }
                    CloseStudyWindow();
                }
                else if (turn > maxTurn)
                {
                    // Otherwise, when over the limit, warning event 4 is shown once per session.
                    if (!showDanger)
                    {
                        showDanger = true;
                        MassageWindow.instance.SetEventWindow(new int[] { 0, -1, 4 },false);
                    }
                }
            }
        }
    }
    // 更新面板中文字
    private void UpdateStudy()
    {
        // 更新文字
        int allNeedLevel = 0;
        // Rebuilds the header, turn state, Hp/Sp bars and the gain preview from the current board.
        int actorId = DateFile.instance.MianActorID();
        // 功法盘
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            studyTypNameText.text = DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][72];
            studySkillNameText.text = DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][0];
            // Current level of the gong fa or skill; used as the starting value in the
            // level-change text.
            allNeedLevel = DateFile.instance.GetGongFaLevel(actorId, HomeSystem.instance.levelUPSkillId);

        }
        else
        {
            studyTypNameText.text = DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][14];
            studySkillNameText.text = DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][0];
            allNeedLevel = DateFile.instance.GetSkillLevel(HomeSystem.instance.levelUPSkillId);
        }
        // 成功状态
        int tempState = 0;
        // tempState counts thresholds from 0 to 4. With max 20: 0 turns gives 0, 5 gives 1, 10
        // gives 2, 20 gives 3 and 21 gives 4.
        int useTurn = GetStudyTurn(false);
        int maxTurn = GetMaxStudyTurn();
        // The nested checks mean each step requires the one before it; maxTurn / 2 uses integer
        // division.
        if(useTurn > 0){
            tempState += 1;
            if(useTurn >= maxTurn / 2){
                tempState += 1;
                if(useTurn >= maxTurn){
                    tempState += 1;
                    if(useTurn > maxTurn){
                        tempState += 1;
                    }
                }
            }
        }
        // The five colour ids, the '|' entries of message 7008 entry 0, and the state sprites are
        // all indexed by tempState, so each needs at least five entries.
        int[] studyColorId = new int[] { 20002, 20003, 20008, 20009, 20010 };
        studyStateText.text = DateFile.instance.SetColoer(studyColorId[tempState], DateFile.instance.massageDate[7008][0].Split('|')[tempState]);
        studyStateImage.sprite = GetSprites.instance.studyStateImage[tempState];
        studyTurnText.text = $"{DateFile.instance.SetColoer(studyColorId[tempState], useTurn.ToString())} / {maxTurn}";
        // The danger icon appears only once turn use exceeds the maximum.
        dangerImage.SetActive(tempState >= 4);
        // 生命文字信息
        int actorHp = ActorMenu.instance.Hp(actorId, true);
        int actorMaxHp = ActorMenu.instance.MaxHp(actorId);
        int actorSp = ActorMenu.instance.Sp(actorId, true);
        int actorMaxSp = ActorMenu.instance.MaxSp(actorId);
        actorHpText.text = $"{ActorMenu.instance.Color1(actorHp, actorMaxHp)}{actorHp}</color> / {actorMaxHp}";
        actorHpBar.fillAmount = actorHp / (float)actorMaxHp;
        actorSpText.text = $"{ActorMenu.instance.Color1(actorSp, actorMaxSp)}{actorSp}</color> / {actorMaxSp}";
        actorSpBar.fillAmount = actorSp / (float)actorMaxSp;
        // 成功技能等级
        int maxLevel = GetStudyMaxPower();
        // The gain shows colour 20010 when it is below the base sum and 20004 otherwise.
        skillLevelText.text = DateFile.instance.SetColoer((maxLevel < GetStudyBaseMaxPower()) ? 20010 : 20004, $"+{maxLevel}");
        // The preview caps the resulting level at 100; for example level 95 with a gain of 8 shows
        // 100.
        skillLevelChangeText.text = $"{allNeedLevel} {DateFile.instance.massageDate[21][1]} {Mathf.Min(allNeedLevel + maxLevel, 100)}";
    }
    // 获得行动力
    private int GetStudyTurn(bool getOKSize)
    {
        // With true it counts successful picks; with false it sums the turn cost from column 1 of
        // each picked cell's type.
        int allTurn = 0;
        for (int i = 0; i < studyDiskOk.Count; i++)
        {
            if (getOKSize)
            {
                if (studyDiskId[studyDiskOk[i]][3] == 3)
                    allTurn += 1;
            }
            else
            {
                // 学习盘类型不为处罚盘  或 学习盘类型为处罚盘且状态为3
                int studyDiskTurn = int.Parse(DateFile.instance.studyDiskDate[studyDiskId[studyDiskOk[i]][0]][1]);
                // A negative cost, which refunds turns, counts only if that cell succeeded;
                // non-negative costs count whether it succeeded or failed.
                if ((studyDiskTurn < 0 && studyDiskId[studyDiskOk[i]][3] == 3) || studyDiskTurn >= 0)
                    allTurn += int.Parse(DateFile.instance.studyDiskDate[studyDiskId[studyDiskOk[i]][0]][1]);
            }
        }
        // Refunds can make the sum negative, so it is floored at 0.
        return Mathf.Max(0, allTurn);
    }
    // 获得最大学习行动力
    private int GetMaxStudyTurn()
    {
        // The actor's attribute tied to the item's category is compared with a level requirement
        // that grows with the current level.
        int actorId = DateFile.instance.MianActorID();
        // 等级
        int actorLevel = 0;
        // 需求等级
        int needLevel = 0;
        if (HomeSystem.instance.studySkillTyp == 17)
        {
            int skillRank = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][1]);
            actorLevel = int.Parse(DateFile.instance.GetActorDate(actorId, 601 + skillRank));
            // Need is column 63 plus column 64 times the current level, rounded by
            // Convert.ToInt32; for example 50 + 0.5 × 40 = 70. Skills use columns 5 and 6, and
            // attribute 501 + rank instead of 601 + rank.
            needLevel = int.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][63]) + System.Convert.ToInt32(float.Parse(DateFile.instance.gongFaDate[HomeSystem.instance.levelUPSkillId][64]) * DateFile.instance.GetGongFaLevel(actorId, HomeSystem.instance.levelUPSkillId));
        }
        else
        {
            int skillRank = int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][3]);
            actorLevel = int.Parse(DateFile.instance.GetActorDate(actorId, 501 + skillRank));
            needLevel = int.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][5]) + System.Convert.ToInt32(float.Parse(DateFile.instance.skillDate[HomeSystem.instance.levelUPSkillId][6]) * DateFile.instance.GetSkillLevel(HomeSystem.instance.levelUPSkillId));
        }
        return MaxStudyTurn(actorLevel, needLevel);
    }
    // 获得最大学习行动力
    public int MaxStudyTurn(int actorLevel, int needLevel)
    {
        // Maps the actor level against the need into 1–20 turns.
        int allTurn = 0;
        // Meeting the need gives the full 20, so the result jumps from at most 15 to 20 at that
        // point.
        if (actorLevel >= needLevel)
        {
            allTurn = 20;
        }
        else if (actorLevel >= needLevel / 2)
        {
            // Integer math: need 100 and actor 60 give 15 × 60 / 100 = 9. The Max(1, …) protects
            // against a need of 0.
            allTurn += Mathf.Min(15 * actorLevel / Mathf.Max(1, needLevel), 15);
        }
        else
        {
            // Below half the need the cap is 10; actor 40 with need 100 gives 4.
            allTurn += Mathf.Min(10 * actorLevel / Mathf.Max(1, needLevel), 10);
        }
        // The result is never below 1, so an actor level of 0 still gets one turn.
        return Mathf.Max(1, allTurn);
    }
    // 获得格子成功率
    public int GetStudyObbs(int index)
    {
        // Rates above 100 are used only for the start and goal cells, which always report 100.
        if (studyDiskId[index][1] > 100)
            return 100;
        int id = studyDiskId[index][0];
        float obbs = studyDiskId[index][1];
        // Column 101 of the cell type scales the rate by a percentage; 60 with +20 gives 72.
        obbs += obbs * int.Parse(DateFile.instance.studyDiskDate[id][101]) / 100f;
        int aidObbs = 0;
        // Neighbour types add their column 102 percentages, unless a neighbour is the last picked
        // cell with a positive column 9.
        foreach (int i in GetStudyGameobjectNeighbor(index))
            if (i >= 0)
            {
                // 最后获取减数
                if (studyDiskOk.Count > 0 && i == studyDiskOk[studyDiskOk.Count - 1] && int.Parse(DateFile.instance.studyDiskDate[studyDiskId[studyDiskOk[studyDiskOk.Count - 1]][0]][9]) > 0)
                {
                    // That column 9 value replaces the whole result at once, skipping the scaling
                    // and the clamp below.
                    return int.Parse(DateFile.instance.studyDiskDate[studyDiskId[studyDiskOk[studyDiskOk.Count - 1]][0]][9]);
                }
                else
                {
                    aidObbs += int.Parse(DateFile.instance.studyDiskDate[studyDiskId[i][0]][102]);
                }
            }
        // The neighbour sum scales the rate again; 72 with +10 gives 79.2, which rounds to 79.
        obbs += obbs * aidObbs / 100f;
        // The final rate is kept within 0–100.
        return Mathf.Clamp(System.Convert.ToInt32(obbs), 0, 100);
    }
    // 获得格子上成能力
    public int GetStudyPower(int index)
    {
        // Power is 0 for cells with no base power (start and goal) or with no chance of success.
        if (studyDiskId[index][2] <= 0 || GetStudyObbs(index) <= 0)
            return 0;
        int id = studyDiskId[index][0];
        float power = studyDiskId[index][2];
        // Column 2 of the cell type scales base power by a percentage.
        power += power * int.Parse(DateFile.instance.studyDiskDate[id][2]) / 100f;
        int aidPower = 0;
        // Each turn over the limit adds column 6 percent, and each success so far adds column 7
        // percent; both depend on the whole board, so a cell's power changes as play goes on.
        aidPower += Mathf.Max(0, GetStudyTurn(false) - GetMaxStudyTurn()) * int.Parse(DateFile.instance.studyDiskDate[id][6]);
        aidPower += GetStudyTurn(true) * int.Parse(DateFile.instance.studyDiskDate[id][7]);
        // Every neighbour adds its own type's column 3. The cell's own columns 4 and 5 add per
        // succeeded and per failed neighbour.
        foreach (int i in GetStudyGameobjectNeighbor(index))
            if (i >= 0)
            {
                int aidId = studyDiskId[i][0];
                aidPower += int.Parse(DateFile.instance.studyDiskDate[aidId][3]);
                // 学习完成
                if (studyDiskId[i][3] == 3)
                    aidPower += int.Parse(DateFile.instance.studyDiskDate[id][4]);
                // 学习失败
                if (studyDiskId[i][3] == 4)
                    aidPower += int.Parse(DateFile.instance.studyDiskDate[id][5]);
            }
        // For example base 2 with +50% from column 2 gives 3, and a +20% aid sum then gives 3.6.
        power += power * aidPower / 100f;
        // 追加上一步骤成功效果
        if (studyDiskOk.Count > 1 && int.Parse(DateFile.instance.studyDiskDate[id][8]) > 0)
        {
            // If the cell was picked right after another, it inherits column 8 percent of that
            // earlier cell's power.
            for (int i = 1; i < studyDiskOk.Count; i++)
            {
                if (studyDiskOk[i] == index)
                {
                    // This call recurses back through the pick order. The integer division
                    // truncates, so 7 × 50 / 100 adds 3.
                    power += GetStudyPower(studyDiskOk[i - 1]) * int.Parse(DateFile.instance.studyDiskDate[id][8]) / 100;
                    break;
                }
            }
        }
        // The result is rounded by Convert.ToInt32 and never negative.
        return Mathf.Max(0, System.Convert.ToInt32(power));
    }
    // 获得起始能力
    private int GetStudyBaseMaxPower()
    {
        // Only successful picks count toward the gain; each one's power is recomputed against the
        // current board.
        int maxPower = 0;
        for (int i = 0; i < studyDiskOk.Count; i++)
        {
            if (studyDiskId[studyDiskOk[i]][3] == 3)
            {
                maxPower += GetStudyPower(studyDiskOk[i]);
            }
        }
        return maxPower;
    }
    // 获得上能力
    private int GetStudyMaxPower()
    {
        // This is the value shown as the gain and applied by StudyEnd.
        int maxPower = GetStudyBaseMaxPower();
        return Mathf.Max(0, maxPower);
    }
    // 获得学习盘Id
    private int SetStudyDiskId()
    {
        // 0-空盘，1-红盘，2-可抉择点
        int studyDiskId = 2;
        // The chance rises 0, 7, 14 … percent on consecutive misses, so a special type appears
        // about every few cells.
        if (Random.Range(0, 100) < diskIdObbs)
        {
            diskIdObbs = 0;
            // Special types fall in 101 up to studyDiskDate.Count + 97; this assumes the disk
            // table holds those ids.
            studyDiskId = 98 + Random.Range(3, DateFile.instance.studyDiskDate.Count);
        }
        else
        {
            diskIdObbs += 7;
        }
        return studyDiskId;
    }
    // 获得学习盘威力
    private int SetStudyDiskPower()
    {
        // Power is 1 in 80% of cells, 2 in 18% and 3 in 2%. Cells with power 3 always start
        // blocked.
        int studyDiskPower = 1;
        if (Random.Range(0, 100) < 20)
        {
            studyDiskPower++;
            if (Random.Range(0, 100) < 10)
                studyDiskPower++;
        }
        return studyDiskPower;
    }
    // 设置邻边
    private int[] GetStudyGameobjectNeighbor(int index)
    {
        // 下，右下，右上，右，右左上，左上      
        int[] neighbor = new int[6];
        // Slots 0 and 3 are the previous and next index; the other four link the two halves of the
        // board.
        neighbor[0] = index - 1;
        neighbor[3] = index + 1;
        // 初始化
        if (index > 55)
        {
            // Cells 56–97 are grouped in sevens. For example cell 60 gives 12, 13, 5 and 4 in
            // slots 1, 2, 4 and 5.
            neighbor[1] = index - 48 + (index - 56) / 7;
            neighbor[2] = index - 47 + (index - 56) / 7;
            neighbor[4] = index - 55 + (index - 56) / 7;
            neighbor[5] = index - 56 + (index - 56) / 7;
        }
        else
        {
            // Cells 0–55 are grouped in eights. For example cell 10 gives 64, 65, 58 and 57, and
            // cell 57 links back to 9 and 10.
            neighbor[1] = index + 55 - index / 8;
            neighbor[2] = index + 56 - index / 8;
            neighbor[4] = index + 49 - index / 8;
            neighbor[5] = index + 48 - index / 8;
        }
        // The raw formulas also produce indexes past the board edge, so edge slots are cleared
        // from the cell's object name.
        SetNeighborId(index, neighbor);
        return neighbor;
    }
    // 设置邻边Id
    private void SetNeighborId(int index, int[] neighbor)
    {
        // Each cell object name must hold a '|' followed by comma-separated slot numbers 0–5; a
        // negative number means no slot is removed.
        string[] neighborName = studyGameobject[index].name.Split('|')[1].Split(',');
        foreach (string j in neighborName)
        {
            int c = int.Parse(j);
            if (c >= 0)
                neighbor[c] = -1;
        }
    }
    void Start()
    {
        // The slide tween must exist before ShowStudyWindow plays it.
        SetTween();
        startStudyImage[0].transform.localPosition = new Vector3(0, 0, 0);
        endStudyImage[0].transform.localPosition = new Vector3(0, 0, 0);
        startStudyImage[0].gameObject.SetActive(false);
        endStudyImage[0].gameObject.SetActive(false);
        // Section titles come from the '|' parts of message 3013, entry 0, in array order.
        for(int i = 0;i < uiTitles.Length;i++){
            uiTitles[i].text = DateFile.instance.massageDate[3013][0].Split('|')[i];
        }
    }

    void Awake()
    {
        // Set in Awake so other components can use the instance from their Start.
        instance = this;
    }
}
