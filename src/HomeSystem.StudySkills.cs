/*
 * Runs the home building's study screen, where the player chooses a skill or GongFa entry, sees
 * its progress and spends experience and day time to raise it. SetStudySkill opens the chooser,
 * and SetChooseStudyWindow and SetSkill fill it. UpdateSkillInformation or UpdateGongFaInformation
 * records a pick in studyTyp, chooseStudyId and chooseStudyValue. StartStudy and Study then commit
 * that pick, either into a study slot of studyActorId (studySkillTyp 0) or into the panel selected
 * through MoveStudyImage (studyChooseTyp). UpdateStudySkillWindow redraws the selected entry from
 * studySkillId, and StudySkillUp spends the costs and redraws all three panels.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class HomeSystem : MonoBehaviour
{
	/// <summary>
	/// Fills skillHolder with one toggle per known skill in category typ, using the same toggle
	/// group so only one can be picked at a time.
	/// </summary>
	public void SetSkill(int typ)
	{
		// Clears the previous category's entries before adding new ones.
		this.RemoveSkill();
		this.skillBackImage.sprite = GetSprites.instance.bigSkillImage[typ];
		// baseSkillDate[typ] holds up to nine skill ids in fields 1 to 9; field 98 of the same row
		// picks the icon used for every entry.
		for (int i = 0; i < 9; i++)
		{
			// Skills the main actor does not know are skipped. So are those SkillCanSet rejects.
			int num2 = int.Parse(DateFile.instance.baseSkillDate[typ][i + 1]);
			if (DateFile.instance.actorSkills.ContainsKey(num2))
			{
				// The "Skill,<id>" and "SkillIcon,<id>" names carry the skill id in the object
				// name, after the comma.
				if (this.SkillCanSet(num2))
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.studySkill, Vector3.zero, Quaternion.identity);
					gameObject.name = "Skill," + num2;
					gameObject.transform.SetParent(this.skillHolder, false);
					gameObject.GetComponent<Toggle>().group = this.skillHolder.GetComponent<ToggleGroup>();
					GameObject gameObject2 = gameObject.transform.Find("SkillIcon").gameObject;
					gameObject2.name = "SkillIcon," + num2;
					gameObject2.GetComponent<Image>().sprite = GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.baseSkillDate[typ][98])];
					gameObject.transform.Find("SkillNameText").GetComponent<Text>().text = DateFile.instance.skillDate[num2][0];
					// Mode 0 shows what the skill would give as a study slot; other modes show the
					// actor's own level and grade instead.
					if (this.studySkillTyp == 0)
					{
						// The gain is three times field 4, and the color has three bands. For
						// example, a field 4 of 2 gives 6 (below 9, code 20003), 3 gives 9 (code
						// 20005), and 4 gives 12 (code 20009).
						int num3 = int.Parse(DateFile.instance.skillDate[num2][4]) * 3;
						Text component = gameObject.transform.Find("SkillStudyText").GetComponent<Text>();
						component.gameObject.SetActive(true);
						component.text = DateFile.instance.SetColoer((num3 < 12) ? ((num3 < 9) ? 20003 : 20005) : 20009, string.Format("{0}+{1}", DateFile.instance.baseSkillDate[int.Parse(DateFile.instance.skillDate[num2][3])][0], num3), false);
						// At level 100 an extra "+3" is shown, matching the +3 that
						// UpdateSkillInformation adds to chooseStudyValue.
						if (DateFile.instance.GetSkillLevel(num2) >= 100)
						{
							component.text += "+3";
						}
					}
					else
					{
						Text component2 = gameObject.transform.Find("SkillLevelText").GetComponent<Text>();
						Text component3 = gameObject.transform.Find("SkillFLevelText").GetComponent<Text>();
						component2.gameObject.SetActive(true);
						component3.gameObject.SetActive(true);
						component2.text = DateFile.instance.GetSkillLevel(num2) + "%";
						component3.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(num2);
					}
				}
			}
		}
	}
	/// <summary>
	/// Object.Destroy is deferred to the end of the frame, so childCount does not shrink while this
	/// loop runs and each index stays valid.
	/// </summary>
	private void RemoveSkill()
	{
		for (int i = 0; i < this.skillHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.skillHolder.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// Records a GongFa pick as study type 3. The value is three times field 62 plus 3 at level
	/// 100, so a field 62 of 4 gives 12, or 15 when mastered.
	/// </summary>
	public void UpdateGongFaInformation(int id)
	{
		this.studyTyp = 3;
		this.chooseStudyId = id;
		this.chooseStudyValue = int.Parse(DateFile.instance.gongFaDate[this.chooseStudyId][62]) * 3;
		if (DateFile.instance.GetGongFaLevel(DateFile.instance.MianActorID(), id, 0) >= 100)
		{
			this.chooseStudyValue += 3;
		}
		// The confirm button follows GongFaCanSet, so an entry that is already used or mastered
		// can be highlighted but not committed.
		this.setGongFaButton.interactable = this.GongFaCanSet(id);
	}
	/// <summary>
	/// Decides whether a GongFa may be chosen in the current mode.
	/// </summary>
	private bool GongFaCanSet(int chooseId)
	{
		bool result = true;
		// Outside slot mode the only rule is that the main actor's level is still below 100.
		if (this.studySkillTyp != 0)
		{
			return DateFile.instance.GetGongFaLevel(DateFile.instance.MianActorID(), chooseId, 0) < 100;
		}
		// In slot mode the scan starts at index 2. It rejects the id if any slot of studyActorId
		// already holds type 3 with this id, so the same GongFa can't fill two slots.
		for (int i = 2; i < DateFile.instance.actorStudyDate[this.studyActorId].Count; i++)
		{
			if (DateFile.instance.actorStudyDate[this.studyActorId][i][0] == 3 && DateFile.instance.actorStudyDate[this.studyActorId][i][1] == chooseId)
			{
				result = false;
			}
		}
		return result;
	}
	/// <summary>
	/// Same as UpdateGongFaInformation but for skills: study type 2, a value of three times
	/// skillDate field 4, and +3 at level 100.
	/// </summary>
	public void UpdateSkillInformation(int id)
	{
		this.studyTyp = 2;
		this.chooseStudyId = id;
		this.chooseStudyValue = int.Parse(DateFile.instance.skillDate[this.chooseStudyId][4]) * 3;
		if (DateFile.instance.GetSkillLevel(id) >= 100)
		{
			this.chooseStudyValue += 3;
		}
		this.setGongFaButton.interactable = this.SkillCanSet(id);
	}
	/// <summary>
	/// Skill counterpart of GongFaCanSet, matching slots of type 2 instead of type 3.
	/// </summary>
	private bool SkillCanSet(int chooseId)
	{
		bool result = true;
		if (this.studySkillTyp != 0)
		{
			return DateFile.instance.GetSkillLevel(chooseId) < 100;
		}
		for (int i = 2; i < DateFile.instance.actorStudyDate[this.studyActorId].Count; i++)
		{
			if (DateFile.instance.actorStudyDate[this.studyActorId][i][0] == 2 && DateFile.instance.actorStudyDate[this.studyActorId][i][1] == chooseId)
			{
				result = false;
			}
		}
		return result;
	}
	/// <summary>
	/// Slot mode asks for confirmation first, through a yes/no window with code 504 whose title and
	/// text are the two '|'-separated halves of message 7004 field 5. The other modes commit at
	/// once.
	/// </summary>
	public void StartStudy()
	{
		if (this.studySkillTyp == 0)
		{
			YesOrNoWindow.instance.SetYesOrNoWindow(504, DateFile.instance.massageDate[7004][5].Split(new char[]
			{
				'|'
			})[0], DateFile.instance.massageDate[7004][5].Split(new char[]
			{
				'|'
			})[1], true, true);
			return;
		}
		this.Study();
	}
	public void Study()
	{
		// Slot mode writes the pending pick into slot studyIndex as type, id and value, in that
		// order, and then lets SetActorStudy apply it.
		if (this.studySkillTyp == 0)
		{
			DateFile.instance.actorStudyDate[this.studyActorId][this.studyIndex][0] = this.studyTyp;
			DateFile.instance.actorStudyDate[this.studyActorId][this.studyIndex][1] = this.chooseStudyId;
			DateFile.instance.actorStudyDate[this.studyActorId][this.studyIndex][2] = this.chooseStudyValue;
			DateFile.instance.SetActorStudy(this.studyActorId, this.studyIndex);
			DateFile.instance.buyStudyValue++;
			// The slot is paid with resource 6 of the main actor, at the price StudyNeedPrestige
			// gives for this slot index.
			UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 6, -this.StudyNeedPrestige(this.studyIndex), false);
			this.UpdateActorStudy(this.studyActorId, null);
			this.UpdateStudyValue();
		}
		else if (this.studyChooseTyp == 1)
		{
			// studyChooseTyp 1 means the level-up panel is showing, so the pick goes to
			// levelUPSkillId instead of studySkillId.
			this.levelUPSkillId = this.chooseStudyId;
			this.UpdateLevelUPSkillWindow();
			this.CloseSetStudyWindow();
			return;
		}
		else
		{
			// Any other value puts the pick in the study panel. The home place and button text are
			// refreshed because the building's shown state depends on the studied entry.
			this.studySkillId = this.chooseStudyId;
			this.UpdateStudySkillWindow();
			this.UpdateHomePlace(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex);
			this.UpdateButtonText();
		}
		this.CloseSetStudyWindow();
	}
	/// <summary>
	/// Puts the panels back in their tab 0 layout at once, with the same positions MoveStudyImage
	/// tweens to for index 0. It clears all three picks and redraws every panel.
	/// </summary>
	private void SetStudySkillWindow()
	{
		this.studyWindowBack[0].localPosition = new Vector3(0f, 0f, 0f);
		this.studyWindowBack[1].localPosition = new Vector3(-600f, 0f, 0f);
		this.studyWindowBack[2].localPosition = new Vector3(-600f, 0f, 0f);
		this.studyWindowImage[1].localPosition = new Vector3(305f, 0f, 0f);
		this.studyWindowImage[2].localPosition = new Vector3(560f, 0f, 0f);
		this.studySkillId = 0;
		this.studyChooseTyp = 0;
		this.levelUPSkillId = 0;
		this.readBookId = 0;
		this.UpdateStudySkillWindow();
		this.UpdateLevelUPSkillWindow();
		this.UpdateReadBookWindow();
	}
	/// <summary>
	/// Switches between the three panels by sliding the chosen one to x 0 and the others to -600,
	/// while the tab images 1 and 2 shift to match.
	/// </summary>
	public void MoveStudyImage(int index)
	{
		// studyChooseTyp is stored even when index is outside 0 to 2, although then nothing moves.
		this.studyChooseTyp = index;
		switch (index)
		{
		case 0:
			// SetUpdate(true) makes each 0.2 second tween ignore Time.timeScale, so the panels
			// still slide while the game is paused.
			this.studyWindowBack[0].DOLocalMoveX(0f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[1].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[2].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[1].DOLocalMoveX(305f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[2].DOLocalMoveX(560f, 0.2f, false).SetUpdate(true);
			return;
		case 1:
			this.studyWindowBack[0].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[1].DOLocalMoveX(0f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[2].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[1].DOLocalMoveX(-295f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[2].DOLocalMoveX(560f, 0.2f, false).SetUpdate(true);
			return;
		case 2:
			this.studyWindowBack[0].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[1].DOLocalMoveX(-600f, 0.2f, false).SetUpdate(true);
			this.studyWindowBack[2].DOLocalMoveX(0f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[1].DOLocalMoveX(-295f, 0.2f, false).SetUpdate(true);
			this.studyWindowImage[2].DOLocalMoveX(-40f, 0.2f, false).SetUpdate(true);
			return;
		default:
			return;
		}
	}
	/// <summary>
	/// Redraws the study panel for studySkillId, reading studySkillTyp 17 as GongFa and any other
	/// value as skill.
	/// </summary>
	public void UpdateStudySkillWindow()
	{
		int num = DateFile.instance.MianActorID();
		int num2 = this.homeMapPartId;
		int num3 = this.homeMapPlaceId;
		int num4 = this.homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num2][num3][num4];
		int num5 = 0;
		int num6 = 100;
		int gongFaExperienceP = DateFile.instance.gongFaExperienceP;
		this.levelUPNameText[1].text = DateFile.instance.massageDate[7007][1];
		// All level part markers are hidden first; only those of the current grade bracket are
		// shown again below.
		for (int i = 0; i < this.gongFaLevelParts.Length; i++)
		{
			this.gongFaLevelParts[i].SetActive(false);
		}
		int num7 = this.studySkillId;
		// An id of 0 means nothing is selected, which the else branch draws as an empty panel.
		if (num7 > 0)
		{
			this.removeGongFaButton.interactable = true;
			this.gongFaLevelUpButton.interactable = true;
			this.gongFaBaseBack.SetActive(true);
			int num8 = 0;
			int num9 = 0;
			int num10 = 0;
			int num11;
			int num12 = 0;
			int[] array2 = new int[2];
			if (this.studySkillTyp == 17)
			{
				num11 = DateFile.instance.GetGongFaLevel(num, num7, 0);
				// In the GongFa branch the id goes on the icon's parent name, while the skill
				// branch below renames the icon itself.
				this.gongFaIcon.transform.parent.name = "GongFaIcon," + num7;
				this.gongFaIcon.tag = "GongFaIcon";
				this.gongFaIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[num7][98])];
				this.gongFaNameText.text = DateFile.instance.gongFaDate[num7][0];
				this.gongFaFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(num, num7, false);
				num8 = int.Parse(DateFile.instance.gongFaDate[num7][1]);
				num9 = int.Parse(DateFile.instance.GetActorDate(num, 601 + num8, true));
				// The required attribute is a base plus a per-level slope, rounded with
				// Convert.ToInt32 (ties go to even). For example, base 50, slope 0.5 and level 25
				// gives 50 plus 12, which is 62.
				num10 = int.Parse(DateFile.instance.gongFaDate[num7][63]) + Convert.ToInt32(float.Parse(DateFile.instance.gongFaDate[num7][64]) * (float)num11);
				this.gongFaTypText.text = DateFile.instance.baseSkillDate[num8 + 101][0];
				num12 = int.Parse(DateFile.instance.gongFaDate[num7][2]);
				// GetMaxStudyNeedCost returns the experience cost in element 0 and a percentage in
				// element 1, and both are shown in the cost line.
				array2 = this.GetMaxStudyNeedCost(num7, num11, num2, num3, num4, 66, 0);
				num5 = array2[0];
				num6 = array2[1];
			}
			else
			{
				// The skill branch reads the same data from skillDate: type in field 3, grade in
				// 2, and the requirement in fields 5 and 6, checked against actor attribute 501
				// plus the type.
				num11 = DateFile.instance.GetSkillLevel(num7);
				this.gongFaIcon.name = "GongFaIcon," + num7;
				this.gongFaIcon.tag = "StudySkillIcon";
				this.gongFaIcon.GetComponent<Image>().sprite = GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.skillDate[num7][3])];
				this.gongFaNameText.text = DateFile.instance.skillDate[num7][0];
				this.gongFaFLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(num7);
				num8 = int.Parse(DateFile.instance.skillDate[num7][3]);
				num9 = int.Parse(DateFile.instance.GetActorDate(num, 501 + num8, true));
				num10 = int.Parse(DateFile.instance.skillDate[num7][5]) + Convert.ToInt32(float.Parse(DateFile.instance.skillDate[num7][6]) * (float)num11);
				this.gongFaTypText.text = DateFile.instance.baseSkillDate[num8][0];
				num12 = int.Parse(DateFile.instance.skillDate[num7][2]);
				array2 = this.GetMaxStudyNeedCost(num7, num11, num2, num3, num4, 66, 0);
				num5 = array2[0];
				num6 = array2[1];
			}
			this.gongFaLevelBar.fillAmount = (float)num11 / 100f;
			bool flag = false;
			int[] array3 = new int[0];
			int[] array4 = new int[0];
			// Grades 1 to 3, 4 and 5, 6 and 7, and 8 and 9 map to threshold sets 0 to 3. Any other
			// grade leaves both arrays empty, so no markers show and the bar stays green.
			switch (num12)
			{
			case 1:
			case 2:
			case 3:
				array3 = DateFile.instance.GongFaPowerPart[0];
				array4 = DateFile.instance.GongFaPowerPartIcon[0];
				break;
			case 4:
			case 5:
				array3 = DateFile.instance.GongFaPowerPart[1];
				array4 = DateFile.instance.GongFaPowerPartIcon[1];
				break;
			case 6:
			case 7:
				array3 = DateFile.instance.GongFaPowerPart[2];
				array4 = DateFile.instance.GongFaPowerPartIcon[2];
				break;
			case 8:
			case 9:
				array3 = DateFile.instance.GongFaPowerPart[3];
				array4 = DateFile.instance.GongFaPowerPartIcon[3];
				break;
			}
			// array4[j] is the marker index for threshold array3[j]. The flag turns on if the
			// level is at or below any threshold.
			for (int j = 0; j < array3.Length; j++)
			{
				this.gongFaLevelParts[array4[j]].SetActive(true);
				if (num11 <= array3[j])
				{
					flag = true;
				}
			}
			// The bar is dark red while a threshold is still ahead and green once all are passed.
			// With thresholds 25, 50 and 75, level 60 is red and level 80 is green.
			this.gongFaLevelBar.GetComponent<Image>().color = ((!flag) ? new Color(0.39215687f, 0.78431374f, 0f) : new Color(0.29411766f, 0.09803922f, 0.09803922f));
			this.gongFaLevelText.text = num11 + "%";
			// The requirement is shown as current against required, with the color chosen by
			// ActorMenu.Color3 from the two values.
			this.needLevelText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(num9, num10), num9, num10);
			// The format puts owned experience first and the cost second. At level 100 the cost is
			// shown as 0 and never colored as unaffordable.
			this.gongFaNeedCostText.text = ((num11 < 100) ? DateFile.instance.SetColoer((gongFaExperienceP < num5) ? 20010 : 20004, string.Format("{1} / {0}  {2}", num5, gongFaExperienceP, DateFile.instance.SetColoer(20002, "(" + num6 + "%)", false)), false) : DateFile.instance.SetColoer(20002, string.Format("{1} / {0}", 0, gongFaExperienceP), false));
			// During tutorial stage 401, and only if no book is being read, step 7 gives way to
			// step 8 while the level is below 25.
			if (this.readBookId == 0 && DateFile.instance.teachingOpening == 401)
			{
				Teaching.instance.RemoveTeachingWindow(7);
				if (DateFile.instance.GetGongFaLevel(num, num7, 0) < 25)
				{
					Teaching.instance.SetTeachingWindow(8);
				}
			}
		}
		else
		{
			// With nothing selected, both action buttons are disabled and the texts are reset to
			// zero.
			this.removeGongFaButton.interactable = false;
			this.gongFaLevelUpButton.interactable = false;
			this.gongFaBaseBack.SetActive(false);
			this.gongFaTypText.text = DateFile.instance.massageDate[7006][0];
			this.gongFaLevelBar.fillAmount = 0f;
			this.gongFaLevelText.text = "0%";
			this.needLevelText.text = "0";
			this.gongFaNeedCostText.text = DateFile.instance.SetColoer(20002, string.Format("{1} / {0}", 0, gongFaExperienceP), false);
			if (this.readBookId == 0 && DateFile.instance.teachingOpening == 401)
			{
				Teaching.instance.RemoveTeachingWindow(8);
				Teaching.instance.SetTeachingWindow(7);
			}
		}
		// The day time needed per level-up is shown against what remains, colored 20010 when the
		// remainder is short.
		int num13 = this.skillUpUseTime;
		this.actorLevelText.text = DateFile.instance.SetColoer((DateFile.instance.dayTime < num13) ? 20010 : 20005, DateFile.instance.dayTime + " / " + num13, false);
		this.gongFaLevelBarText.text = this.gongFaLevelText.text;
		// The marker moves over a 320 unit bar centered on 0, so at level 25 it sits at x -80.
		this.gongFaLevel.localPosition = new Vector3(320f * this.gongFaLevelBar.fillAmount - 160f, 25f, 0f);
	}
	/// <summary>
	/// Opens the chooser window with a bouncing slide, dims the screen behind it, and preselects
	/// the GongFa or skill tab to match studySkillTyp.
	/// </summary>
	public void SetStudySkill()
	{
		this.setStudyWindow.gameObject.SetActive(true);
		this.setStudyWindow.DOLocalMoveX(0f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
		this.SetChooseStudyWindow();
		this.setStudyWindowMask.gameObject.SetActive(true);
		this.setStudyWindowMask.DOFade(0.9f, 0.3f).SetUpdate(true);
		// The tab toggles are switched on only while isOn is set, and are hidden again right
		// after.
		this.gongFaStudyToggle.gameObject.SetActive(true);
		this.skillStudyToggle.gameObject.SetActive(true);
		if (this.studySkillTyp == 17)
		{
			this.gongFaStudyToggle.isOn = true;
		}
		else
		{
			this.skillStudyToggle.isOn = true;
		}
		this.gongFaStudyToggle.gameObject.SetActive(false);
		this.skillStudyToggle.gameObject.SetActive(false);
	}
	private void SetChooseStudyWindow()
	{
		int num = DateFile.instance.MianActorID();
		// The confirm button stays off until a list entry is picked and an Update*Information call
		// enables it.
		this.setGongFaButton.interactable = false;
		if (this.studySkillTyp == 17)
		{
			for (int i = 0; i < this.baseMianActorGongFa.Length; i++)
			{
				Transform transform = this.baseMianActorGongFa[i];
				// Each category object is named "<text>,<id>", and the part after the comma is the
				// category id.
				int num2 = int.Parse(transform.gameObject.name.Split(new char[]
				{
					','
				})[1]);
				int num3 = int.Parse(DateFile.instance.GetActorDate(num, 601 + num2, true));
				// The color code rises by one for every 10 points above 20 and is held between
				// 20002 and 20010. For example, 55 gives 20005, 15 gives 20002, and 110 gives
				// 20010.
				int num4 = 20002 + Mathf.Clamp((num3 - 20) / 10, 0, 8);
				GameObject gameObject = transform.Find("LevelText").gameObject;
				GameObject gameObject2 = transform.Find("FamilyLevelText").gameObject;
				GameObject gameObject3 = transform.Find("GongFaNumberText").gameObject;
				gameObject.GetComponent<Text>().text = DateFile.instance.SetColoer(num4, DateFile.instance.massageDate[2002][0] + num3, false);
				gameObject2.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilyGongFaLevel(num, num2, false);
				int familyGongFaLevel = DateFile.instance.GetFamilyGongFaLevel(num, num2, true);
				// A GongFa category is shown only if the family count from GetFamilyGongFaLevel
				// with true is above 0.
				transform.gameObject.SetActive(familyGongFaLevel > 0);
				transform.gameObject.GetComponent<Toggle>().isOn = false;
				gameObject3.GetComponent<Text>().text = familyGongFaLevel.ToString();
			}
			// All list toggles are cleared first, and then the first active entry is switched on
			// and the method returns.
			for (int j = 0; j < this.gongFaListHolder.childCount; j++)
			{
				this.gongFaListHolder.GetChild(j).GetComponent<Toggle>().isOn = false;
			}
			for (int k = 0; k < this.gongFaListHolder.childCount; k++)
			{
				GameObject gameObject4 = this.gongFaListHolder.GetChild(k).gameObject;
				if (gameObject4.activeSelf)
				{
					gameObject4.GetComponent<Toggle>().isOn = true;
					return;
				}
			}
		}
		else
		{
			// The skill branch fills the same texts from attribute 501 plus the id and the family
			// skill level.
			for (int l = 0; l < this.baseMianActorSkill.Length; l++)
			{
				Transform transform2 = this.baseMianActorSkill[l];
				int num5 = int.Parse(transform2.gameObject.name.Split(new char[]
				{
					','
				})[1]);
				int num6 = int.Parse(DateFile.instance.GetActorDate(num, 501 + num5, true));
				int num7 = 20002 + Mathf.Clamp((num6 - 20) / 10, 0, 8);
				GameObject gameObject5 = transform2.Find("LevelText").gameObject;
				GameObject gameObject6 = transform2.Find("FamilyLevelText").gameObject;
				GameObject gameObject7 = transform2.Find("GongFaNumberText").gameObject;
				gameObject5.GetComponent<Text>().text = DateFile.instance.SetColoer(num7, DateFile.instance.massageDate[2002][0] + num6, false);
				gameObject6.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilySkillLevel(num5, false);
				int familySkillLevel = DateFile.instance.GetFamilySkillLevel(num5, true);
				// Only the category at index studySkillTyp minus 1 stays visible, so in skill mode
				// studySkillTyp acts as a 1-based category number.
				transform2.gameObject.SetActive(this.studySkillTyp - 1 == l);
				transform2.gameObject.GetComponent<Toggle>().isOn = false;
				gameObject7.GetComponent<Text>().text = familySkillLevel.ToString();
			}
			// Selects the first active skill entry, without first clearing the others as the
			// GongFa branch does.
			for (int m = 0; m < this.skillListHolder.childCount; m++)
			{
				if (this.skillListHolder.GetChild(m).gameObject.activeSelf)
				{
					this.skillListHolder.GetChild(m).gameObject.GetComponent<Toggle>().isOn = true;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Clearing the id makes UpdateStudySkillWindow draw the empty panel and disable both buttons.
	/// </summary>
	public void RemoveStudySkill()
	{
		this.studySkillId = 0;
		this.UpdateStudySkillWindow();
	}
	/// <summary>
	/// Raises the studied entry by one step if it is not at a threshold and both the experience and
	/// the day time suffice. Each failure shows a message and returns without redrawing.
	/// </summary>
	public void StudySkillUp()
	{
		int num = DateFile.instance.MianActorID();
		int[] array = DateFile.instance.homeBuildingsDate[this.homeMapPartId][this.homeMapPlaceId][this.homeMapbuildingIndex];
		int num2 = this.skillUpUseTime;
		int num3 = this.studySkillId;
		if (num3 > 0)
		{
			int gongFaExperienceP = DateFile.instance.gongFaExperienceP;
			if (this.studySkillTyp == 17)
			{
				int gongFaLevel = DateFile.instance.GetGongFaLevel(num, num3, 0);
				// A mastered entry returns silently, with no message.
				if (gongFaLevel >= 100)
				{
					return;
				}
				// The cost is computed for the current level, the same way UpdateStudySkillWindow
				// shows it.
				int num4 = this.GetMaxStudyNeedCost(num3, gongFaLevel, this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 66, 0)[0];
				bool flag = false;
				int[] array2 = new int[0];
				switch (int.Parse(DateFile.instance.gongFaDate[num3][2]))
				{
				case 1:
				case 2:
				case 3:
					array2 = DateFile.instance.GongFaPowerPart[0];
					break;
				case 4:
				case 5:
					array2 = DateFile.instance.GongFaPowerPart[1];
					break;
				case 6:
				case 7:
					array2 = DateFile.instance.GongFaPowerPart[2];
					break;
				case 8:
				case 9:
					array2 = DateFile.instance.GongFaPowerPart[3];
					break;
				}
				// Here an exact match blocks the level-up. A level sitting on a threshold, such as
				// 25, can't be raised by this method.
				for (int i = 0; i < array2.Length; i++)
				{
					if (gongFaLevel == array2[i])
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					if (gongFaExperienceP >= num4)
					{
						// Experience is checked before day time, so a player short of both sees
						// the experience message 7006 field 2.
						if (DateFile.instance.dayTime >= num2)
						{
							UIDate.instance.ChangeTime(false, num2);
							DateFile.instance.gongFaExperienceP -= num4;
							// Random.Range(0, 100) returns 0 to 99, so a roll of 20 or more (80
							// percent) gives 1 level and 0 to 19 (20 percent) gives 2.
							DateFile.instance.ChangeActorGongFa(num, num3, UnityEngine.Random.Range(0, 100) >= 20 ? 1 : 2, 0, 0, true);
							// When the entry reaches level 100 and grade 10 on this step, score
							// 304 grows by the entry's grade times 100.
							if (DateFile.instance.GetGongFaLevel(num, num3, 0) >= 100 && DateFile.instance.GetGongFaFLevel(num, num3, false) >= 10)
							{
								DateFile.instance.AddActorScore(304, int.Parse(DateFile.instance.gongFaDate[num3][2]) * 100);
							}
						}
						else
						{
							YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7006][4].Split(new char[]
							{
								'|'
							})[0], DateFile.instance.massageDate[7006][4].Split(new char[]
							{
								'|'
							})[1], false, true);
							return;
						}
					}
					else
					{
						YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7006][2].Split(new char[]
						{
							'|'
						})[0], DateFile.instance.massageDate[7006][2].Split(new char[]
						{
							'|'
						})[1], false, true);
						return;
					}
				}
				else if (DateFile.instance.teachingOpening == 401)
				{
					// In the tutorial the threshold message uses window code 901, with the last
					// argument false instead of true.
					Teaching.instance.RemoveTeachingWindow(8);
					YesOrNoWindow.instance.SetYesOrNoWindow(901, DateFile.instance.massageDate[7008][3].Split(new char[]
					{
						'|'
					})[0], DateFile.instance.massageDate[7008][4].Split(new char[]
					{
						'|'
					})[0], false, false);
					return;
				}
				else
				{
					YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7008][3].Split(new char[]
					{
						'|'
					})[0], DateFile.instance.massageDate[7008][4].Split(new char[]
					{
						'|'
					})[0], false, true);
					return;
				}
			}
			else
			{
				// The skill path follows the GongFa path, but it checks the threshold before the
				// cost. It also reads the second halves of messages 7008 and 7006 field 3 for lack
				// of experience, and adds score 204.
				int skillLevel = DateFile.instance.GetSkillLevel(num3);
				if (skillLevel >= 100)
				{
					return;
				}
				int num5 = this.GetMaxStudyNeedCost(num3, skillLevel, this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, 66, 0)[0];
				bool flag2 = false;
				int[] array3 = new int[0];
				switch (int.Parse(DateFile.instance.skillDate[num3][2]))
				{
				case 1:
				case 2:
				case 3:
					array3 = DateFile.instance.GongFaPowerPart[0];
					break;
				case 4:
				case 5:
					array3 = DateFile.instance.GongFaPowerPart[1];
					break;
				case 6:
				case 7:
					array3 = DateFile.instance.GongFaPowerPart[2];
					break;
				case 8:
				case 9:
					array3 = DateFile.instance.GongFaPowerPart[3];
					break;
				}
				for (int j = 0; j < array3.Length; j++)
				{
					if (skillLevel == array3[j])
					{
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7008][3].Split(new char[]
					{
						'|'
					})[1], DateFile.instance.massageDate[7008][4].Split(new char[]
					{
						'|'
					})[1], false, true);
					return;
				}
				else if (gongFaExperienceP >= num5)
				{
					if (DateFile.instance.dayTime >= num2)
					{
						UIDate.instance.ChangeTime(false, num2);
						DateFile.instance.gongFaExperienceP -= num5;
						// Same 80/20 split of 1 or 2 levels as for GongFa.
						DateFile.instance.ChangeMianSkill(num3, UnityEngine.Random.Range(0, 100) >= 20 ? 1 : 2, 0, true);
						if (DateFile.instance.GetSkillLevel(num3) >= 100 && DateFile.instance.GetSkillFLevel(num3) >= 10)
						{
							DateFile.instance.AddActorScore(204, int.Parse(DateFile.instance.skillDate[num3][2]) * 100);
						}
					}
					else
					{
						YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7006][4].Split(new char[]
						{
							'|'
						})[0], DateFile.instance.massageDate[7006][4].Split(new char[]
						{
							'|'
						})[1], false, true);
						return;
					}
				}
				else
				{
					YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[7006][3].Split(new char[]
					{
						'|'
					})[0], DateFile.instance.massageDate[7006][3].Split(new char[]
					{
						'|'
					})[1], false, true);
					return;
				}
			}
			// Reached only after a successful level-up; all three panels are redrawn because
			// experience and time are shared between them.
			this.UpdateStudySkillWindow();
			this.UpdateLevelUPSkillWindow();
			this.UpdateReadBookWindow();
		}
	}
}
