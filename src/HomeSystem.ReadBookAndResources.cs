/*
 * Drives the home screen's study panels and building upkeep totals, reading every value from
 * DateFile.instance and other singletons. The level-up panel and the book panel each keep a
 * selected id (levelUPSkillId, readBookId), and their Remove and Set methods follow a change with
 * an Update…Window call that rebuilds labels, icons and button states. studySkillTyp decides for
 * both panels whether gongFa or skill tables are read. GetMaxStudyNeedCost uses
 * GetBuildingNeighbor to price a level-up, while GetAllBuildingNeedResource sums upkeep and can
 * reuse its result between StartAllBuildingNeedResourceCache and StopAllBuildingNeedResourceCache.
 * Awake publishes the singleton, and Start then lays out and hides the windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class HomeSystem : MonoBehaviour
{
    /// <summary>
    /// Returns two numbers: an experience cost and a percentage factor. The factor starts at 100,
    /// moves by a third of the gap between the skill's required value and the main actor's value,
    /// and drops by 5 times the second field of each matching neighbour building, never falling
    /// below 25. Example: required 60, actor 30, one matching neighbour whose field is 2 gives 100
    /// + 10 - 10 = 100.
    /// </summary>
    private int[] GetMaxStudyNeedCost(int skillId, int skillLevel, int partId, int placeId, int buildingIndex, int neighborTyp, int StudyTyp)
    {
        // While teachingOpening / 100 is 4, fixed values come back without any table lookup:
        // {25,100} when neighborTyp is 66, otherwise {2500,100}.
        if (DateFile.instance.teachingOpening / 100 == 4)
        {
            if (neighborTyp == 66)
            {
                return new int[]
                {
                    25,
                    100
                };
            }
            return new int[]
            {
                2500,
                100
            };
        }
        else
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 100;
            int num5 = 0;
            int num6 = DateFile.instance.MianActorID();
            // Column 65 of the building type's row picks the table. A value of 17 reads
            // gongFaDate, actor values at 601 + type and a neighbour offset of 101. Any other
            // value reads skillDate, actor values at 501 + type and an offset of 1.
            if (int.Parse(DateFile.instance.basehomePlaceDate[DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex][0]][65]) == 17)
            {
                num = int.Parse(DateFile.instance.gongFaDate[skillId][1]);
                num3 = int.Parse(DateFile.instance.gongFaDate[skillId][66]);
                num5 = int.Parse(DateFile.instance.gongFaDate[skillId][2]);
                num2 = 101;
                int num7 = int.Parse(DateFile.instance.GetActorDate(num6, 601 + num, true));
                // The required value grows linearly with the level: a base column plus a per-level
                // column times skillLevel. Convert.ToInt32 rounds that product half to even.
                int num8 = int.Parse(DateFile.instance.gongFaDate[skillId][63]) + Convert.ToInt32(float.Parse(DateFile.instance.gongFaDate[skillId][64]) * skillLevel);
                // Integer division truncates toward zero, so a gap of -5 adds -1 and a gap of 2
                // adds nothing.
                num4 += (num8 - num7) / 3;
            }
            else
            {
                num = int.Parse(DateFile.instance.skillDate[skillId][3]);
                num3 = int.Parse(DateFile.instance.skillDate[skillId][8]);
                num5 = int.Parse(DateFile.instance.skillDate[skillId][2]);
                num2 = 1;
                int num9 = int.Parse(DateFile.instance.GetActorDate(num6, 501 + num, true));
                int num10 = int.Parse(DateFile.instance.skillDate[skillId][5]) + Convert.ToInt32(float.Parse(DateFile.instance.skillDate[skillId][6]) * skillLevel);
                num4 += (num10 - num9) / 3;
            }
            int num11 = 0;
            // Only neighbours found in the place's building dictionary count. The -1 markers and
            // indexes off the grid fall out at ContainsKey. A neighbour matches when its type row
            // at column neighborTyp, minus the offset above, equals this skill's type.
            foreach (int num12 in this.GetBuildingNeighbor(partId, placeId, buildingIndex, 1))
            {
                if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(num12))
                {
                    int[] array = DateFile.instance.homeBuildingsDate[partId][placeId][num12];
                    int num13 = array[0];
                    if (num13 > 0 && int.Parse(DateFile.instance.basehomePlaceDate[num13][neighborTyp]) - num2 == num)
                    {
                        num11 += array[1] * 5;
                    }
                }
            }
            int num14 = 0;
            // StudyTyp 0 uses a factor of 10, and any other value uses 350.
            int num15 = (StudyTyp != 0) ? 350 : 10;
            int[] gongFaPowerPart = new int[0];
            // num5 picks one of four threshold lists, for 1–3, 4–5, 6–7 and 8–9. Any other value
            // leaves the list empty, so num14 becomes 0 and the returned cost is 0.
            switch (num5)
            {
                case 1:
                case 2:
                case 3:
                    gongFaPowerPart = DateFile.instance.GongFaPowerPart[0];
                    break;
                case 4:
                case 5:
                    gongFaPowerPart = DateFile.instance.GongFaPowerPart[1];
                    break;
                case 6:
                case 7:
                    gongFaPowerPart = DateFile.instance.GongFaPowerPart[2];
                    break;
                case 8:
                case 9:
                    gongFaPowerPart = DateFile.instance.GongFaPowerPart[3];
                    break;
            }
            // The tier is one plus the index of the first threshold that skillLevel does not
            // exceed. Past every threshold, the tier is the list length. Example: thresholds
            // {30,60,100} at level 45 give tier 2.
            num14 = num3 * num15 * gongFaPowerPart.Length;
            for (int i = 0; i < gongFaPowerPart.Length; i++)
            {
                if (skillLevel <= gongFaPowerPart[i])
                {
                    num14 = num3 * num15 * (i + 1);
                    break;
                }
            }
            // Worked example: num3 2, factor 350 and tier 1 give 700. With a factor of 100,
            // 700*100/1000 = 70, and 70*5 = 350. The division comes before the multiply by 5, so
            // the cost is always a multiple of 5.
            int num16 = Mathf.Max(num4 - num11, 25);
            return new int[]
            {
                Mathf.Max(num14 * num16 / 1000 * 5, 0),
                num16
            };
        }
    }

    /// <summary>
    /// Redraws the level-up panel from levelUPSkillId and the main actor's HP, SP, day time and
    /// experience pool. Both branches price the study through GetMaxStudyNeedCost with neighborTyp
    /// 67 and StudyTyp 1.
    /// </summary>
    public void UpdateLevelUPSkillWindow()
    {
        int num = DateFile.instance.MianActorID();
        int num2 = ActorMenu.instance.Hp(num, true);
        int num3 = ActorMenu.instance.MaxHp(num, 100);
        int num4 = ActorMenu.instance.Sp(num, true);
        int num5 = ActorMenu.instance.MaxSp(num, 100);
        int num6 = 0;
        int gongFaExperienceP = DateFile.instance.gongFaExperienceP;
        this.levelUPNameText[0].text = DateFile.instance.massageDate[7007][1];
        // num7 is the dayTime minimum for starting. It appears in the start condition and in the
        // day-time label at the end.
        int num7 = 20;
        // This default shows the pool against 0. It is replaced below only when the selected skill
        // is under level 100.
        this.levelUPUseExpText.text = DateFile.instance.SetColoer(20002, string.Format("{1} / {0}", 0, gongFaExperienceP), false);
        if (this.levelUPSkillId > 0)
        {
            this.removeLevelUPButton.interactable = true;
            this.LevelUPBaseBack.SetActive(true);
            int num8 = 0;
            int num9 = 0;
            int num10 = 0;
            int num11 = 0;
            int[] array = new int[2];
            // studySkillTyp 17 selects the gongFa tables and the baseSkillDate row offset by 101.
            // That branch renames the icon's parent, while the skill branch renames the icon
            // itself.
            if (this.studySkillTyp == 17)
            {
                num8 = DateFile.instance.GetGongFaLevel(num, this.levelUPSkillId, 0);
                this.levelUPIcon.transform.parent.name = "GongFaIcon," + this.levelUPSkillId;
                this.levelUPIcon.tag = "GongFaIcon";
                this.levelUPIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[this.levelUPSkillId][98])];
                this.levelUPName.text = DateFile.instance.gongFaDate[this.levelUPSkillId][0];
                this.levelUPFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(num, this.levelUPSkillId, false);
                array = this.GetMaxStudyNeedCost(this.levelUPSkillId, num8, this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 67, 1);
                num6 = array[0];
                num9 = int.Parse(DateFile.instance.gongFaDate[this.levelUPSkillId][1]);
                num10 = int.Parse(DateFile.instance.GetActorDate(num, 601 + num9, true));
                num11 = int.Parse(DateFile.instance.gongFaDate[this.levelUPSkillId][63]) + Convert.ToInt32(float.Parse(DateFile.instance.gongFaDate[this.levelUPSkillId][64]) * num8);
                this.levelUPTypText.text = DateFile.instance.baseSkillDate[num9 + 101][0];
            }
            else
            {
                num8 = DateFile.instance.GetSkillLevel(this.levelUPSkillId);
                this.levelUPIcon.name = "GongFaIcon," + this.levelUPSkillId;
                this.levelUPIcon.tag = "StudySkillIcon";
                this.levelUPIcon.GetComponent<Image>().sprite = GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.skillDate[this.levelUPSkillId][3])];
                this.levelUPName.text = DateFile.instance.skillDate[this.levelUPSkillId][0];
                this.levelUPFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(this.levelUPSkillId);
                array = this.GetMaxStudyNeedCost(this.levelUPSkillId, num8, this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 67, 1);
                num6 = array[0];
                num9 = int.Parse(DateFile.instance.skillDate[this.levelUPSkillId][3]);
                num10 = int.Parse(DateFile.instance.GetActorDate(num, 501 + num9, true));
                num11 = int.Parse(DateFile.instance.skillDate[this.levelUPSkillId][5]) + Convert.ToInt32(float.Parse(DateFile.instance.skillDate[this.levelUPSkillId][6]) * num8);
                this.levelUPTypText.text = DateFile.instance.baseSkillDate[num9][0];
            }
            // Start is enabled only when all of these hold: level below 100, dayTime at least 20,
            // a positive cost, a pool at least as large as the cost, and HP and SP both below
            // their maxima from ActorMenu.
            this.StartLevelUPButton.interactable = ((num8 < 100 && DateFile.instance.dayTime >= num7 && num6 > 0 && gongFaExperienceP >= num6 && num2 < num3 && num4 < num5) ? true : false);
            if (num8 < 100)
            {
                // The colour code is 20010 when the pool is short of the cost and 20004 otherwise.
                // The factor from GetMaxStudyNeedCost is appended as a percentage.
                this.levelUPUseExpText.text = DateFile.instance.SetColoer((gongFaExperienceP < num6) ? 20010 : 20004, string.Format("{1} / {0}  {2}", num6, gongFaExperienceP, DateFile.instance.SetColoer(20002, "(" + array[1] + "%)", false)), false);
            }
            // MaxStudyTurn receives the actor's current value and the value this level requires.
            this.levelUPSizeText.text = StudyWindow.instance.MaxStudyTurn(num10, num11).ToString();
            this.levelUPLevelText.text = num8 + "%";
            this.levelUPNeedLevelText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(num10, num11), num10, num11);
            // Tutorial step 402 swaps teaching window 9 for 10 once a skill is chosen. The else
            // branch swaps them back.
            if (DateFile.instance.teachingOpening == 402)
            {
                Teaching.instance.RemoveTeachingWindow(9);
                Teaching.instance.SetTeachingWindow(10);
            }
        }
        else
        {
            this.StartLevelUPButton.interactable = false;
            this.removeLevelUPButton.interactable = false;
            this.LevelUPBaseBack.SetActive(false);
            this.levelUPTypText.text = DateFile.instance.massageDate[7006][0];
            this.levelUPSizeText.text = "0";
            this.levelUPNeedLevelText.text = DateFile.instance.SetColoer(20002, "0 / 0", false);
            if (DateFile.instance.teachingOpening == 402)
            {
                Teaching.instance.RemoveTeachingWindow(10);
                Teaching.instance.SetTeachingWindow(9);
            }
        }
        // useValue holds the cost just computed. It is 0 when nothing is selected, because num6 is
        // only assigned inside the selected branch.
        this.useValue = num6;
        this.levelUPActorLevelText.text = DateFile.instance.SetColoer((DateFile.instance.dayTime < num7) ? 20010 : 20005, DateFile.instance.dayTime + " / " + num7, false);
        this.levelUPHpText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color1(num2, num3), num2, num3);
        // Both bars divide as floats, so each fill is the plain ratio of current to maximum.
        this.levelUPHpBar.fillAmount = (float)num2 / (float)num3;
        this.levelUPSpText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color1(num4, num5), num4, num5);
        this.levelUPSpBar.fillAmount = (float)num4 / (float)num5;
    }

    /// <summary>
    /// Clearing the id and redrawing goes through the else branch, which disables both buttons and
    /// hides the panel background.
    /// </summary>
    public void RemoveLevelUPSkill()
    {
        this.levelUPSkillId = 0;
        this.UpdateLevelUPSkillWindow();
    }

    /// <summary>
    /// During a tutorial the study window opens straight away. Otherwise a confirmation with id 506
    /// opens, using the first two '|'-separated parts of message 7007 column 2 as its texts.
    /// </summary>
    public void StartStudyGongFa()
    {
        if (DateFile.instance.teachingOpening > 0)
        {
            StudyWindow.instance.SetStudyWindow();
            return;
        }
        YesOrNoWindow.instance.SetYesOrNoWindow(506, DateFile.instance.massageDate[7007][2].Split(new char[]
        {
            '|'
        })[0], DateFile.instance.massageDate[7007][2].Split(new char[]
        {
            '|'
        })[1], false, true);
    }

    /// <summary>
    /// Redraws the book panel from readBookId. Item column 32 gives the skill the book teaches.
    /// That skill's page-progress array and the book's own page flags from GetBookPage drive the
    /// ten page slots.
    /// </summary>
    public void UpdateReadBookWindow()
    {
        int num = 0;
        int num2 = 0;
        int num3 = DateFile.instance.MianActorID();
        int num4 = 10;
        if (this.readBookId > 0)
        {
            this.removeReadBookButton.interactable = true;
            this.readBookBaseBack.SetActive(true);
            int num5 = 0;
            int num6 = 0;
            int num7 = 0;
            int num8 = int.Parse(DateFile.instance.GetItemDate(this.readBookId, 32, true));
            int[] bookPage = DateFile.instance.GetBookPage(this.readBookId);
            // The array defaults to ten zeros when the skill has no stored pages, so each slot's
            // label then depends only on the book's page flag.
            int[] array = new int[10];
            if (this.studySkillTyp == 17)
            {
                if (DateFile.instance.gongFaBookPages.ContainsKey(num8))
                {
                    array = DateFile.instance.gongFaBookPages[num8];
                }
                int num9 = int.Parse(DateFile.instance.gongFaDate[num8][1]);
                num5 = DateFile.instance.GetActorValue(num3, 601 + num9, true);
                num6 = DateFile.instance.GetGongFaLevel(num3, num8, 0);
                num7 = DateFile.instance.GetGongFaFLevel(num3, num8, false);
                this.readBookIcon.transform.parent.name = "GongFaIcon," + num8;
                this.readBookIcon.tag = "GongFaIcon";
                this.readBookIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[num8][98])];
                this.readBookFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(num3, num8, false);
                this.bookTypText.text = DateFile.instance.baseSkillDate[num9 + 101][0];
            }
            else
            {
                if (DateFile.instance.skillBookPages.ContainsKey(num8))
                {
                    array = DateFile.instance.skillBookPages[num8];
                }
                int num10 = int.Parse(DateFile.instance.skillDate[num8][3]);
                num5 = DateFile.instance.GetActorValue(num3, 501 + num10, true);
                num6 = DateFile.instance.GetSkillLevel(num8);
                num7 = DateFile.instance.GetSkillFLevel(num8);
                this.readBookIcon.name = "GongFaIcon," + num8;
                this.readBookIcon.tag = "StudySkillIcon";
                this.readBookIcon.GetComponent<Image>().sprite = GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.skillDate[num8][3])];
                this.readBookFLevelText.text = (DateFile.instance.actorSkills.ContainsKey(num8) ? (DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(num8)) : (DateFile.instance.massageDate[2003][0] + "0"));
                this.bookTypText.text = DateFile.instance.baseSkillDate[num10][0];
            }
            this.readBookName.text = DateFile.instance.GetItemDate(this.readBookId, 0, true);
            this.readBookLevelText.text = num6 + "%";
            // This assignment replaces the text set in either branch above with the plain num7
            // value.
            this.readBookFLevelText.text = DateFile.instance.massageDate[2003][0] + num7;
            // GetNeedInt turns the actor's value and the skill's threshold into the displayed
            // percentage.
            this.needIntText.text = this.GetNeedInt(num5, num8) + "%";
            num = int.Parse(DateFile.instance.GetItemDate(this.readBookId, 901, true));
            num2 = int.Parse(DateFile.instance.GetItemDate(this.readBookId, 902, true));
            // Columns 901 and 902 are shown as current over maximum. Reading is enabled only when
            // column 901 is positive and dayTime is at least num4 (10).
            this.startReadBookButton.interactable = (num > 0 && DateFile.instance.dayTime >= num4);
            for (int i = 0; i < this.pageIcon.Length; i++)
            {
                // A stored value of 1, or of -100 or lower, shows the third label at 100%.
                // Otherwise a page flag of 1 shows the first label (colour 20004) and any other
                // flag the second (20010), each followed by the stored value's absolute amount.
                // Example: stored -40 with flag 0 gives the second label and 40%.
                this.readedPageText[i].text = ((array[i] != 1 && array[i] > -100) ? ((bookPage[i] == 1) ? (DateFile.instance.SetColoer(20004, DateFile.instance.massageDate[7009][0].Split(new char[]
                {
                    '|'
                })[0], false) + "\n" + Mathf.Abs(array[i]) + "%") : (DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7009][0].Split(new char[]
                {
                    '|'
                })[1], false) + "\n" + Mathf.Abs(array[i]) + "%")) : (DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7009][0].Split(new char[]
                {
                    '|'
                })[2], false) + "\n100%"));
                // The icon index is 1 plus the page flag, which keeps index 0 for the empty state
                // drawn in the else branch.
                this.pageIcon[i].sprite = GetSprites.instance.bookPageIcon[1 + bookPage[i]];
            }
            this.readTurnText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(num, num2), num, num2);
            // Tutorial step 400 swaps teaching windows 3 and 4 in step with the selection.
            if (DateFile.instance.teachingOpening == 400)
            {
                Teaching.instance.RemoveTeachingWindow(3);
                Teaching.instance.SetTeachingWindow(4);
            }
        }
        else
        {
            this.startReadBookButton.interactable = false;
            this.removeReadBookButton.interactable = false;
            this.readBookBaseBack.SetActive(false);
            this.bookTypText.text = DateFile.instance.massageDate[7006][0];
            this.needIntText.text = DateFile.instance.SetColoer(20002, "100%", false);
            for (int j = 0; j < this.pageIcon.Length; j++)
            {
                this.pageIcon[j].sprite = GetSprites.instance.bookPageIcon[0];
                this.readedPageText[j].text = DateFile.instance.massageDate[7006][0];
            }
            this.readTurnText.text = DateFile.instance.SetColoer(20002, "0 / 0", false);
            if (DateFile.instance.teachingOpening == 400)
            {
                Teaching.instance.RemoveTeachingWindow(4);
                Teaching.instance.SetTeachingWindow(3);
            }
        }
        // The day-time label uses colour 20010 below the 10 minimum and 20005 otherwise.
        this.actorIntText.text = DateFile.instance.SetColoer((DateFile.instance.dayTime < num4) ? 20010 : 20005, DateFile.instance.dayTime + " / " + num4, false);
    }

    /// <summary>
    /// Returns a percentage between 50 and 1000, or a fixed 100 during a tutorial or with no skill,
    /// or 0 when readPower is set. The higher the actor's value relative to the skill's threshold
    /// column, the lower the result.
    /// </summary>
    public int GetNeedInt(int actorValue, int readSkillId)
    {
        if (DateFile.instance.teachingOpening != 0 || readSkillId == 0)
        {
            return 100;
        }
        int num = 100;
        if (this.studySkillTyp == 17)
        {
            // Worked example: actor 50 against a threshold of 100 gives a ratio of 50, so
            // 1000*50/100 = 500 and 100 + 900 - 500 = 500. At or above the threshold the ratio
            // caps at 100, giving 0, which the floor below lifts to 50. The ratio is
            // integer-divided before scaling.
            num += 900 - 1000 * Mathf.Min(actorValue * 100 / int.Parse(DateFile.instance.gongFaDate[readSkillId][73]), 100) / 100;
        }
        else
        {
            num += 900 - 1000 * Mathf.Min(actorValue * 100 / int.Parse(DateFile.instance.skillDate[readSkillId][15]), 100) / 100;
        }
        // readPower overrides the computed value and is checked only after the table lookups.
        if (DateFile.instance.readPower)
        {
            return 0;
        }
        return Mathf.Max(50, num);
    }

    /// <summary>
    /// Slides the book window in to y 0 and fades the mask to 0.6. SetUpdate(true) makes DOTween
    /// run these tweens on unscaled time, so they play even when Time.timeScale is 0. The choose
    /// button stays disabled until UpdateBookInformation picks a book with a positive column 901.
    /// </summary>
    public void SetChooseBookWindow()
    {
        this.bookWindow.SetActive(true);
        this.bookWindow.GetComponent<RectTransform>().DOLocalMoveY(0f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
        this.SetBook();
        this.chooseBookButton.interactable = false;
        this.setBookWindowMask.gameObject.SetActive(true);
        this.setBookWindowMask.DOFade(0.6f, 0.3f).SetUpdate(true);
    }

    /// <summary>
    /// Runs the opening animation in reverse toward y 1200, the same offset Start uses. The window
    /// and mask are deactivated only in OnComplete, so they stay visible while they move and fade.
    /// </summary>
    public void CloseBookWindow()
    {
        this.bookWindow.GetComponent<RectTransform>().DOLocalMoveY(1200f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.bookWindow.SetActive(false);
        });
        this.setBookWindowMask.DOFade(0f, 0.3f).SetUpdate(true).OnComplete(delegate
        {
            this.setBookWindowMask.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Rebuilds the list of book icons for the current studySkillTyp, clearing the old icons first.
    /// </summary>
    private void SetBook()
    {
        this.RemoveBook();
        int num = DateFile.instance.MianActorID();
        // The candidates are the keys of the actor's category-5 items, plus any item in actor
        // fields 308–310 whose column 31 matches studySkillTyp.
        List<int> list = new List<int>(ActorMenu.instance.GetActorItems(num, 5, false).Keys);
        for (int i = 0; i < 3; i++)
        {
            int num2 = int.Parse(DateFile.instance.GetActorDate(num, 308 + i, false));
            if (num2 > 0 && int.Parse(DateFile.instance.GetItemDate(num2, 31, true)) == this.studySkillTyp)
            {
                list.Add(num2);
            }
        }
        // GetItemSort fixes the display order. The column 31 check here also drops bag items that
        // belong to the other study type.
        List<int> itemSort = DateFile.instance.GetItemSort(list);
        for (int j = 0; j < itemSort.Count; j++)
        {
            int num3 = itemSort[j];
            if (int.Parse(DateFile.instance.GetItemDate(num3, 31, true)) == this.studySkillTyp)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.bookIcon, Vector3.zero, Quaternion.identity);
                gameObject.name = "Item," + num3;
                gameObject.transform.SetParent(this.bookHolder, false);
                // Each icon is named "Item,<id>" and joins the holder's ToggleGroup, which lets
                // only one book be toggled on at a time.
                gameObject.GetComponent<Toggle>().group = this.bookHolder.GetComponent<ToggleGroup>();
                Image component = gameObject.transform.Find("ItemBack").GetComponent<Image>();
                component.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(num3, 4, true))];
                component.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(num3, 8, true)));
                GameObject gameObject2 = gameObject.transform.Find("ItemIcon").gameObject;
                gameObject2.name = "ItemIcon," + num3;
                gameObject2.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(num3, 98, true))];
                int num4 = int.Parse(DateFile.instance.GetItemDate(num3, 901, true));
                int num5 = int.Parse(DateFile.instance.GetItemDate(num3, 902, true));
                gameObject.transform.Find("ItemHpText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num4, num5), num4, num5);
                int[] bookPage = DateFile.instance.GetBookPage(num3);
                Transform transform = gameObject.transform.Find("PageBack");
                // Pip k turns green when the book's page flag k is 1. bookPage is indexed by child
                // position, so it needs at least as many entries as PageBack has children.
                for (int k = 0; k < transform.childCount; k++)
                {
                    if (bookPage[k] == 1)
                    {
                        transform.GetChild(k).GetComponent<Image>().color = new Color(0.39215687f, 0.78431374f, 0f, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Object.Destroy is deferred to the end of the frame, so childCount stays fixed during this
    /// loop and every child gets queued. Icons that SetBook adds in the same frame are unaffected.
    /// </summary>
    private void RemoveBook()
    {
        for (int i = 0; i < this.bookHolder.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.bookHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Records the choice without redrawing the panel. The panel is redrawn only when SetReadBookId
    /// confirms the choice.
    /// </summary>
    public void UpdateBookInformation(int id)
    {
        this.readBookId = id;
        this.chooseBookButton.interactable = (int.Parse(DateFile.instance.GetItemDate(this.readBookId, 901, true)) > 0);
    }

    /// <summary>
    /// Redraws the panel from the recorded readBookId before starting the close animation.
    /// </summary>
    public void SetReadBookId()
    {
        this.UpdateReadBookWindow();
        this.CloseBookWindow();
    }

    /// <summary>
    /// Clearing the id sends UpdateReadBookWindow down its else branch, which resets every page
    /// slot to its empty state.
    /// </summary>
    public void RemoveReadBook()
    {
        this.readBookId = 0;
        this.UpdateReadBookWindow();
    }

    /// <summary>
    /// Mirrors StartStudyGongFa. A tutorial opens the ReadBook window directly, and otherwise a
    /// confirmation with id 509 uses the two '|'-separated parts of message 7009 column 1.
    /// </summary>
    public void StartReadBook()
    {
        if (DateFile.instance.teachingOpening > 0)
        {
            ReadBook.instance.SetReadBookWindow();
            return;
        }
        YesOrNoWindow.instance.SetYesOrNoWindow(509, DateFile.instance.massageDate[7009][1].Split(new char[]
        {
            '|'
        })[0], DateFile.instance.massageDate[7009][1].Split(new char[]
        {
            '|'
        })[1], false, true);
    }

    /// <summary>
    /// Treats the place as a row-major grid whose width comes from map column 32. Size 1 returns
    /// left, right, up and down. A larger size adds the four diagonals and the cells two steps away
    /// in each straight direction, twelve in all. Neighbours that would wrap across a row edge
    /// become -1.
    /// </summary>
    public int[] GetBuildingNeighbor(int partId, int placeId, int buildingIndex, int size = 1)
    {
        int num = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32));
        if (size > 1)
        {
            int[] array = new int[]
            {
                buildingIndex - 1,
                buildingIndex + 1,
                buildingIndex - num,
                buildingIndex + num,
                buildingIndex - num - 1,
                buildingIndex - num + 1,
                buildingIndex + num - 1,
                buildingIndex + num + 1,
                buildingIndex - 2,
                buildingIndex + 2,
                buildingIndex - num * 2,
                buildingIndex + num * 2
            };
            // In the first column, every entry that steps left would land on the previous row.
            // Example: width 5 and index 10 would give 9, which ends row 1, so those entries
            // become -1.
            if (buildingIndex % num == 0)
            {
                array[0] = -1;
                array[4] = -1;
                array[6] = -1;
                array[8] = -1;
            }
            // In the last column, entries that step right would wrap onto the next row, so they
            // become -1.
            if ((buildingIndex + 1) % num == 0)
            {
                array[1] = -1;
                array[5] = -1;
                array[7] = -1;
                array[9] = -1;
            }
            // One cell from either edge, only the two-step horizontal entry wraps, so only that
            // entry is cleared.
            if ((buildingIndex - 1) % num == 0)
            {
                array[8] = -1;
            }
            if ((buildingIndex + 2) % num == 0)
            {
                array[9] = -1;
            }
            return array;
        }
        // Vertical entries are never bounds-checked and can be negative or beyond the grid.
        // Callers such as GetMaxStudyNeedCost filter them with ContainsKey.
        int[] array2 = new int[]
        {
            buildingIndex - 1,
            buildingIndex + 1,
            buildingIndex - num,
            buildingIndex + num
        };
        if (buildingIndex % num == 0)
        {
            array2[0] = -1;
        }
        if ((buildingIndex + 1) % num == 0)
        {
            array2[1] = -1;
        }
        return array2;
    }

    /// <summary>
    /// While caching is on, the first GetAllBuildingNeedResource result is kept and returned again.
    /// Building changes made meanwhile are not seen until StopAllBuildingNeedResourceCache clears
    /// it.
    /// </summary>
    public void StartAllBuildingNeedResourceCache()
    {
        this.cacheCalcResourceUPValue = true;
    }

    public void StopAllBuildingNeedResourceCache()
    {
        this.cacheCalcResourceUPValue = false;
        this.cacheCalcBaseNeed = null;
    }

    public int[] GetAllBuildingNeedResource()
    {
        // The cached array itself is returned, so a caller that writes into it changes what later
        // calls return.
        if (this.cacheCalcResourceUPValue && this.cacheCalcBaseNeed != null)
        {
            return this.cacheCalcBaseNeed;
        }
        // There are six upkeep slots, indexed by column 73 minus 1.
        int[] array = new int[6];
        foreach (int num in DateFile.instance.baseHomeDate.Keys)
        {
            Dictionary<int, int> dictionary = DateFile.instance.baseHomeDate[num];
            foreach (int num2 in dictionary.Keys)
            {
                // Places whose value in baseHomeDate is 0 are skipped entirely.
                if (dictionary[num2] != 0)
                {
                    bool flag = this.IsTaiWu(num, num2);
                    Dictionary<int, int[]> dictionary2 = DateFile.instance.homeBuildingsDate[num][num2];
                    foreach (int num3 in dictionary2.Keys)
                    {
                        int[] array2 = dictionary2[num3];
                        int num4 = int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][73]);
                        // A building counts only when its type has a positive column 73 and its
                        // fields 3 and 6 are both at most 0.
                        if (num4 > 0 && array2[3] <= 0 && array2[6] <= 0)
                        {
                            // Column 74 is the per-building amount, doubled outside places where
                            // IsTaiWu holds. Example: an amount of 3 in such a place adds 6.
                            array[num4 - 1] += int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][74]) * (flag ? 1 : 2);
                        }
                    }
                }
            }
        }
        if (this.cacheCalcResourceUPValue)
        {
            this.cacheCalcBaseNeed = array;
        }
        return array;
    }

    /// <summary>
    /// Applies the same per-building amount and doubling to one building, without the field 3 and 6
    /// checks used in the total.
    /// </summary>
    public int GetBuildingNeedResource(int partId, int placeId, int buildingIndex)
    {
        int num = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex][0];
        return int.Parse(DateFile.instance.basehomePlaceDate[num][74]) * (this.IsTaiWu(partId, placeId) ? 1 : 2);
    }

    /// <summary>
    /// True only when map column 96 for the place parses to exactly 1.
    /// </summary>
    private bool IsTaiWu(int partId, int placeId)
    {
        return int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 96)) == 1;
    }

    /// <summary>
    /// Toggles the skill view and swaps its size buttons with the home view's. When opening, it
    /// refreshes the skill texts first. It starts the name-reveal coroutine only while the names
    /// are hidden, so reopening does not stack pollers.
    /// </summary>
    public void ShowSkillView()
    {
        if (this.skillView.activeSelf)
        {
            for (int i = 0; i < this.skillViewSizeButton.Length; i++)
            {
                this.skillViewSizeButton[i].SetActive(false);
                this.homeViewSizeButton[i].SetActive(true);
            }
            this.skillView.SetActive(false);
        }
        else
        {
            this.SetFamilySkill();
            for (int j = 0; j < this.skillViewSizeButton.Length; j++)
            {
                this.skillViewSizeButton[j].SetActive(true);
                this.homeViewSizeButton[j].SetActive(false);
            }
            this.skillView.SetActive(true);
            if (this.skillNames.activeSelf)
            {
                return;
            }
            base.StartCoroutine(this.ShowSkillViewName());
        }
    }

    /// <summary>
    /// Polls every 0.1 s of real time and shows the names once the view's local y reaches 0. It
    /// stops when the names are shown or the view is closed.
    /// </summary>
    private IEnumerator ShowSkillViewName()
    {
        while (this.skillView.activeSelf && !this.skillNames.activeSelf)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            if (this.skillView.transform.localPosition.y >= 0f)
            {
                this.skillNames.SetActive(true);
            }
        }
        yield break;
    }

    private void SetFamilySkill()
    {
        int num = DateFile.instance.MianActorID();
        for (int i = 0; i < this.baseHomeActorSkill.Length; i++)
        {
            Transform transform = this.baseHomeActorSkill[i];
            // Each row's object name carries its base skill id after the comma, as in "x,<id>".
            int num2 = int.Parse(transform.gameObject.name.Split(new char[]
            {
                ','
            })[1]);
            int num3 = int.Parse(DateFile.instance.GetActorDate(num, 501 + num2, true));
            transform.Find("FamilyLevelText").GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilySkillLevel(num2, false);
            // The colour code steps by one for every 10 points above 20, from 20002 to 20010.
            // Example: a value of 55 gives (55-20)/10 = 3, so 20005.
            transform.Find("LevelText").GetComponent<Text>().text = DateFile.instance.SetColoer(20002 + Mathf.Clamp((num3 - 20) / 10, 0, 8), DateFile.instance.massageDate[2002][0] + num3, false);
        }
        for (int k = 0; k < this.skillLevelTexts.Length; k++)
        {
            int num4 = int.Parse(this.skillLevelTexts[k].name.Split(new char[]
            {
                ','
            })[1]);
            // Each base skill row lists nine skills in baseSkillDate columns 1–9.
            for (int l = 0; l < 9; l++)
            {
                int num5 = int.Parse(DateFile.instance.baseSkillDate[num4][1 + l]);
                GameObject gameObject = this.skillLevelTexts[k].Find("SkillLevelText," + l).gameObject;
                // Skills the actor has not learned show empty text instead of a level.
                if (DateFile.instance.actorSkills.ContainsKey(num5))
                {
                    gameObject.GetComponent<Text>().text = string.Format("{0}%  {1}", DateFile.instance.GetSkillLevel(num5), DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(num5), false));
                }
                else
                {
                    gameObject.GetComponent<Text>().text = "";
                }
            }
        }
    }

    /// <summary>
    /// Awake runs before any Start, so other components can use HomeSystem.instance during their
    /// own Start.
    /// </summary>
    private void Awake()
    {
        HomeSystem.instance = this;
    }

    private void Start()
    {
        // These fixed positions are the resting or hidden offsets that the open and close tweens
        // move windows from and back to.
        this.skillView.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.homeSystem.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.SkillStudyWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.newBuildingWindowBack.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.buildingUPWindowBack.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.removeBuildingWindowBack.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.shopWindowBack.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.favorChangeBack.transform.localPosition = new Vector3(25f, -300f, 0f);
        this.noActorBack.transform.localPosition = new Vector3(25f, -25f, 0f);
        this.gongfaBack.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.buildingWindow.anchoredPosition = new Vector3(1800f, 25f, 0f);
        this.setStudyWindow.transform.localPosition = new Vector3(2000f, 0f, 0f);
        this.bookWindow.transform.localPosition = new Vector3(0f, 1200f, 0f);
        this.studyWindow.transform.localPosition = new Vector3(-20f, 1200f, 0f);
        for (int i = 0; i < this.uiTitles.Length; i++)
        {
            // Titles are the '|'-separated parts of message 3005, taken by index. The message
            // needs at least as many parts as there are uiTitles.
            this.uiTitles[i].text = DateFile.instance.massageDate[3005][0].Split(new char[]
            {
                '|'
            })[i];
        }
        for (int j = 0; j < this.pageNameText.Length; j++)
        {
            // Page names start from the second '|' part, because of j + 1.
            this.pageNameText[j].text = DateFile.instance.massageDate[8][0].Split(new char[]
            {
                '|'
            })[j + 1];
        }
        for (int k = 0; k < this.baseHomeActorSkill.Length; k++)
        {
            Transform transform = this.baseHomeActorSkill[k];
            transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.baseSkillDate[int.Parse(transform.gameObject.name.Split(new char[]
            {
                ','
            })[1])][0];
        }
        for (int l = 0; l < this.skillNameTexts.Length; l++)
        {
            int num = int.Parse(this.skillNameTexts[l].name.Split(new char[]
            {
                ','
            })[1]);
            for (int m = 0; m < 9; m++)
            {
                // Fills the nine skill names for each base skill, matching the rows that
                // SetFamilySkill later fills with levels.
                this.skillNameTexts[l].Find("SkillName," + m).Find("Text," + m).GetComponent<Text>().text = DateFile.instance.skillDate[int.Parse(DateFile.instance.baseSkillDate[num][1 + m])][0];
            }
        }
        // All windows start hidden. The home map is redrawn last, after the layout above is in
        // place.
        this.setStudyWindow.gameObject.SetActive(false);
        this.setStudyWindowMask.gameObject.SetActive(false);
        this.setBookWindowMask.gameObject.SetActive(false);
        this.bookWindow.SetActive(false);
        this.homeSystem.SetActive(false);
        this.buildingWindow.gameObject.SetActive(false);
        this.actorListWindow.SetActive(false);
        this.studyWindow.SetActive(false);
        DateFile.instance.UpdateHomeMapShow();
    }
}
