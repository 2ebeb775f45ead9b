/*
 * Scores a staffed home building, assigns and removes its worker, and fills the study screens of
 * this partial HomeSystem. Assigning a worker runs in order: ShowWorkingAcotrWindow fills a sorted
 * candidate list, SetWorkingActor records the pick, and ChanageWorkingAcotr stores it; all three
 * use the homeMapPartId, homeMapPlaceId and homeMapbuildingIndex fields, which must already point
 * at the selected building. Assignments live in DateFile.instance.actorsWorkingDate, a
 * part→place→building→actor dictionary that these methods create and prune one level at a time.
 * The study side builds a row per family member from actorStudyDate, and SetStudy opens a picker
 * that SetSetStudyWindow and SetGongFa fill for the main actor. Every window tween uses
 * SetUpdate(true), so it runs on unscaled time and still animates when Time.timeScale is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public partial class HomeSystem : MonoBehaviour
{
	/// <summary>
	/// Returns a percentage clamped to 50..200, found by comparing the worker's weighted value with
	/// a requirement that grows with building level. The building and its worker must both exist,
	/// because the indexers throw on a missing key. Example: favor 3 gives a weight of 70; with
	/// field 4 at 50 there is no adjustment. An own value of 120 plus 80 from neighbours gives
	/// 200*70/100 = 140. With base field 51 at 100 and level 1 the divisor is 100, so the result is
	/// 140.
	/// </summary>
	public int GetBuildingLevelPct(int partId, int placeId, int buildingIndex)
	{
		int[] buildingAry = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
		// Base field 33 names the actor field that is read as the worker's value; 0 or less means
		// the building reads none.
		int num = int.Parse(DateFile.instance.basehomePlaceDate[buildingAry[0]][33]);
		int num2 = DateFile.instance.actorsWorkingDate[partId][placeId][buildingIndex];
		int num3 = int.Parse(DateFile.instance.GetActorDate(num2, 4, false));
		// The weight starts at 40 plus ten per point of GetActorFavor, then shifts by up to ±30
		// according to the worker's actor field 4.
		int num4 = 40 + DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), num2, true, false) * 10;
		// The bands: ≤0 gives -30, 1–20 gives -20, 21–40 gives -10, 41–59 gives no change, 60–79
		// gives +10, 80–99 gives +20 and ≥100 gives +30. The else-if order makes these bands
		// exclusive.
		if (num3 <= 0)
		{
			num4 -= 30;
		}
		else if (num3 <= 20)
		{
			num4 -= 20;
		}
		else if (num3 <= 40)
		{
			num4 -= 10;
		}
		else if (num3 >= 100)
		{
			num4 += 30;
		}
		else if (num3 >= 80)
		{
			num4 += 20;
		}
		else if (num3 >= 60)
		{
			num4 += 10;
		}
		int num5 = (num <= 0) ? 0 : int.Parse(DateFile.instance.GetActorDate(num2, num, true));
		// When the read field is 18, each worker's value gets a flat +100 on top of the field.
		if (num == 18)
		{
			num5 += 100;
		}
		int num6 = 0;
		// Only neighbours that hold a building, have a worker, and whose own base field 62 is
		// non-zero add their value, read from the same field (num) as this building.
		foreach (int neighbor in this.GetBuildingNeighbor(partId, placeId, buildingIndex, 1))
		{
			if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(neighbor) && DateFile.instance.actorsWorkingDate[partId][placeId].ContainsKey(neighbor) && int.Parse(DateFile.instance.basehomePlaceDate[DateFile.instance.homeBuildingsDate[partId][placeId][neighbor][0]][62]) != 0)
			{
				int neighborValue = (num <= 0) ? 0 : int.Parse(DateFile.instance.GetActorDate(DateFile.instance.actorsWorkingDate[partId][placeId][neighbor], num, true));
				if (num == 18)
				{
					neighborValue += 100;
				}
				num6 += neighborValue;
			}
		}
		// A negative weight is floored at 0, so the value can drop to 0 but never below it;
		// integer division truncates.
		num5 = (num5 + num6) * Mathf.Max(num4, 0) / 100;
		// The requirement is base field 51 plus (level - 1), floored at 1 so the division below
		// can never be by zero.
		int num7 = Mathf.Max(int.Parse(DateFile.instance.basehomePlaceDate[buildingAry[0]][51]) + (buildingAry[1] - 1), 1);
		return Mathf.Clamp(num5 * 100 / num7, 50, 200);
	}

	/// <summary>
	/// Opens the candidate list for the selected building. The list is sorted by base field 33's
	/// actor field, or, when that is unset and base field 62 is positive, by actor field 3 in
	/// favour-change mode.
	/// </summary>
	public void ShowWorkingAcotrWindow()
	{
		int num = this.homeMapPartId;
		int num2 = this.homeMapPlaceId;
		int num3 = this.homeMapbuildingIndex;
		int[] array = DateFile.instance.homeBuildingsDate[num][num2][num3];
		int num4 = int.Parse(DateFile.instance.basehomePlaceDate[array[0]][33]);
		if (num4 > 0)
		{
			this.GetActor(num4, false);
		}
		else if (float.Parse(DateFile.instance.basehomePlaceDate[array[0]][62]) > 0f)
		{
			this.GetActor(3, true);
		}
		this.actorListWindow.SetActive(true);
		this.actorListWindow.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true);
		// Each Graphic is snapped to transparent and then faded in over 0.2 s, so the contents
		// appear together with the slide.
		Component[] componentsInChildren = this.actorListWindow.GetComponentsInChildren<Component>();
		foreach (Component component in componentsInChildren)
		{
			if (component is Graphic)
			{
				(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				(component as Graphic).CrossFadeAlpha(1f, 0.2f, true);
			}
		}
		bool flag = false;
		if (DateFile.instance.actorsWorkingDate.ContainsKey(num) && DateFile.instance.actorsWorkingDate[num].ContainsKey(num2) && DateFile.instance.actorsWorkingDate[num][num2].ContainsKey(num3))
		{
			flag = true;
		}
		// Change stays disabled until SetWorkingActor picks someone free; Remove is enabled only
		// if the slot already has a worker.
		this.canChanageActorButton.interactable = false;
		this.removeActorButton.interactable = flag;
	}

	/// <summary>
	/// Does nothing when the window is already inactive. Otherwise it slides the window to x =
	/// 1800, fades every Graphic out, and deactivates the window only after the tween completes.
	/// </summary>
	public void CloseActorWindow()
	{
		if (this.actorListWindow.activeInHierarchy)
		{
			this.actorListWindow.GetComponent<RectTransform>().DOLocalMoveX(1800f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate
			{
				this.actorListWindow.SetActive(false);
			});
			Component[] componentsInChildren = this.actorListWindow.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(0f, 0.2f, true);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the candidate rows: it reads _skillTyp for every actor from GetGangActor(16, 9),
	/// sorts them highest first, and instantiates a row for each one. Family members are skipped,
	/// and so is any actor whose field 11 is 14 or less. Dictionary.Add throws if GetGangActor
	/// returns the same id twice.
	/// </summary>
	private void GetActor(int _skillTyp, bool favorChange = false)
	{
		HomeSystem.ActorSort actorSort = new HomeSystem.ActorSort();
		actorSort.favorChange = favorChange;
		// The old rows are only queued for destruction, so they stay under the holder until the
		// end of the frame while the new rows are added.
		this.RemoveActor();
		this.newActorList = new List<int>();
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		List<int> gangActor = new List<int>(DateFile.instance.GetGangActor(16, 9));
		foreach (int actorId in gangActor)
		{
			dictionary.Add(actorId, int.Parse(DateFile.instance.GetActorDate(actorId, _skillTyp, true)));
		}
		List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>(dictionary);
		list.Sort(new Comparison<KeyValuePair<int, int>>(actorSort.Compare));
		foreach (KeyValuePair<int, int> keyValuePair in list)
		{
			this.newActorList.Add(keyValuePair.Key);
		}
		for (int i = 0; i < this.newActorList.Count; i++)
		{
			int num = this.newActorList[i];
			if (!DateFile.instance.GetFamily(true, true).Contains(num))
			{
				if (int.Parse(DateFile.instance.GetActorDate(num, 11, false)) > 14)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.listActor, Vector3.zero, Quaternion.identity);
					// The row name carries the actor id after a comma, e.g. "Actor,1024".
					gameObject.name = "Actor," + num;
					gameObject.transform.SetParent(this.listActorsHolder, false);
					gameObject.GetComponent<Toggle>().group = this.listActorsHolder.GetComponent<ToggleGroup>();
					gameObject.GetComponent<SetWorkActorIcon>().SetActor(num, _skillTyp, actorSort.favorChange);
				}
			}
		}
	}

	/// <summary>
	/// Unity's Destroy is deferred to the end of the frame, so childCount does not shrink while
	/// this loop runs and every child is reached.
	/// </summary>
	private void RemoveActor()
	{
		for (int i = 0; i < this.listActorsHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.listActorsHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Records the clicked candidate and enables Change only if ActorIsWorking(key) returns null
	/// for them.
	/// </summary>
	public void SetWorkingActor(int key)
	{
		this.workingActorId = key;
		bool flag = true;
		if (DateFile.instance.ActorIsWorking(key) != null)
		{
			flag = false;
		}
		this.canChanageActorButton.interactable = flag;
	}

	/// <summary>
	/// Writes workingActorId into the selected slot, creating the part and place dictionaries when
	/// they are missing and overwriting any worker already there. SetWorkingActor must run first,
	/// or whatever id was left from before gets stored.
	/// </summary>
	public void ChanageWorkingAcotr()
	{
		int num = this.homeMapPartId;
		int num2 = this.homeMapPlaceId;
		int num3 = this.homeMapbuildingIndex;
		if (DateFile.instance.actorsWorkingDate.ContainsKey(num))
		{
			if (DateFile.instance.actorsWorkingDate[num].ContainsKey(num2))
			{
				if (DateFile.instance.actorsWorkingDate[num][num2].ContainsKey(num3))
				{
					DateFile.instance.actorsWorkingDate[num][num2][num3] = this.workingActorId;
				}
				else
				{
					DateFile.instance.actorsWorkingDate[num][num2].Add(num3, this.workingActorId);
				}
			}
			else
			{
				Dictionary<int, int> dictionary = new Dictionary<int, int>();
				dictionary.Add(num3, this.workingActorId);
				DateFile.instance.actorsWorkingDate[num].Add(num2, dictionary);
			}
		}
		else
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			dictionary.Add(num3, this.workingActorId);
			Dictionary<int, Dictionary<int, int>> dictionary2 = new Dictionary<int, Dictionary<int, int>>();
			dictionary2.Add(num2, dictionary);
			DateFile.instance.actorsWorkingDate.Add(num, dictionary2);
		}
		// The display is refreshed before the window closes, so it already shows the new worker
		// during the slide-out.
		this.UpdateWorkingActor(num, num2, num3);
		this.CloseActorWindow();
	}

	public void RemoveWorkingActor(bool updateWindow = true)
	{
		this.RemoveWorkingActor(this.homeMapPartId, this.homeMapPlaceId, this.homeMapbuildingIndex, updateWindow);
	}

	/// <summary>
	/// Removes the worker at the given slot and then drops the place and part dictionaries once
	/// they are empty, so no empty inner dictionary is left behind. If the slot has no worker,
	/// nothing happens, not even a refresh.
	/// </summary>
	public void RemoveWorkingActor(int partId, int placeId, int buildingIndex, bool updateWindow = true)
	{
		if (DateFile.instance.actorsWorkingDate.ContainsKey(partId) && DateFile.instance.actorsWorkingDate[partId].ContainsKey(placeId) && DateFile.instance.actorsWorkingDate[partId][placeId].ContainsKey(buildingIndex))
		{
			DateFile.instance.actorsWorkingDate[partId][placeId].Remove(buildingIndex);
			if (DateFile.instance.actorsWorkingDate[partId][placeId].Count <= 0)
			{
				DateFile.instance.actorsWorkingDate[partId].Remove(placeId);
				if (DateFile.instance.actorsWorkingDate[partId].Count <= 0)
				{
					DateFile.instance.actorsWorkingDate.Remove(partId);
				}
			}
			if (updateWindow)
			{
				this.UpdateWorkingActor(partId, placeId, buildingIndex);
				this.CloseActorWindow();
			}
		}
	}

	/// <summary>
	/// Returns the favour gained by putting actorId to work: 200 plus base field 62 × level × (40 +
	/// affinity) / 100, cut to 20% once favour reaches 30000. Example: same goodness and field 4 at
	/// 70 give an affinity of 30 + 10 = 40; with field 62 at 10 and level 2 that is 200 +
	/// 10*2*80/100 = 216, or 43 after the cut.
	/// </summary>
	public int GetFavorChange(int actorId, int buildingId, int buildingLevel)
	{
		int num = DateFile.instance.MianActorID();
		int actorGoodness = DateFile.instance.GetActorGoodness(num);
		int actorGoodness2 = DateFile.instance.GetActorGoodness(actorId);
		int num2 = 20;
		// Affinity is 30 for equal goodness, 10 when one actor's goodness is 1 or 2 and the
		// other's is 3 or 4, and 20 otherwise. After the field 4 bands it ranges from -20 to 60,
		// so (40 + affinity) stays positive.
		if (actorGoodness == actorGoodness2)
		{
			num2 = 30;
		}
		else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (actorGoodness == 3 || actorGoodness == 4))
		{
			num2 = 10;
		}
		else if ((actorGoodness == 1 || actorGoodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
		{
			num2 = 10;
		}
		int num3 = int.Parse(DateFile.instance.GetActorDate(actorId, 4, false));
		if (num3 <= 0)
		{
			num2 -= 30;
		}
		else if (num3 <= 20)
		{
			num2 -= 20;
		}
		else if (num3 <= 40)
		{
			num2 -= 10;
		}
		else if (num3 >= 100)
		{
			num2 += 30;
		}
		else if (num3 >= 80)
		{
			num2 += 20;
		}
		else if (num3 >= 60)
		{
			num2 += 10;
		}
		// Evaluated left to right in integer arithmetic, so the division by 100 comes last and
		// truncates.
		int num4 = 200 + int.Parse(DateFile.instance.basehomePlaceDate[buildingId][62]) * buildingLevel * (40 + num2) / 100;
		if (DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorId, false, true) >= 30000)
		{
			num4 = num4 * 20 / 100;
		}
		return num4;
	}

	/// <summary>
	/// Fills the study screen: the main actor's header, the health bar, the age bar and the
	/// prestige line, then one row per family member other than the main actor, each built through
	/// UpdateActorStudy.
	/// </summary>
	private void SetStudyWindow()
	{
		int num = DateFile.instance.MianActorID();
		int num2 = DateFile.instance.MianAge();
		this.mianActorFace.SetActorFace(num, false);
		this.actorGenerationText.text = DateFile.instance.generationDate[int.Parse(DateFile.instance.GetActorDate(num, 1, false))][0];
		this.actorNameText.text = DateFile.instance.GetActorName(0, false, false);
		this.genderText.text = DateFile.instance.massageDate[7][0].Split(new char[]
		{
			'|'
		})[int.Parse(DateFile.instance.GetActorDate(num, 14, false))];
		// Actors at or below 14 in field 11 get the first '|' part of massageDate[25][5]. Others
		// with field 8 equal to 1 and field 305 equal to 0 get its second part. Everyone else gets
		// a part of massageDate[25][gender - 1], chosen by field 15 / 100 clamped to 0..9; e.g.
		// field 15 at 450 picks part 4.
		this.charmText.text = ((int.Parse(DateFile.instance.GetActorDate(num, 11, false)) > 14) ? ((int.Parse(DateFile.instance.GetActorDate(num, 8, false)) != 1 || int.Parse(DateFile.instance.GetActorDate(num, 305, false)) != 0) ? DateFile.instance.massageDate[25][int.Parse(DateFile.instance.GetActorDate(num, 14, false)) - 1].Split(new char[]
		{
			'|'
		})[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(num, 15, true)) / 100, 0, 9)] : DateFile.instance.massageDate[25][5].Split(new char[]
		{
			'|'
		})[1]) : DateFile.instance.massageDate[25][5].Split(new char[]
		{
			'|'
		})[0]);
		int num3 = ActorMenu.instance.MaxHealth(num);
		int num4 = ActorMenu.instance.Health(num);
		this.healthText.text = string.Format("{0}{1}</color> / {2}", ActorMenu.instance.Color3(num4, num3), num4, num3);
		// The fill is clamped to 0..1 in case current health is above the maximum or negative.
		this.healthBar.fillAmount = Mathf.Clamp((float)num4 / (float)num3, 0f, 1f);
		for (int i = 0; i < this.studyWindowName.Length; i++)
		{
			this.studyWindowName[i].text = DateFile.instance.massageDate[7003][2].Split(new char[]
			{
				'|'
			})[i];
		}
		this.UpdateStudyValue();
		this.mianActorAgeText[0].text = num2.ToString();
		this.mianActorAgeText[1].text = num2.ToString() + DateFile.instance.massageDate[7004][2];
		this.ageLevelBar.fillAmount = (float)num2 / 100f;
		// The marker follows the bar's fill across 1328 units; e.g. age 25 gives fill 0.25 and x =
		// 332.
		this.ageLevelBack.localPosition = new Vector3(1328f * this.ageLevelBar.fillAmount, 25f, 0f);
		this.RemoveStudyActor();
		List<int> family = DateFile.instance.GetFamily(false, true);
		for (int j = 0; j < family.Count; j++)
		{
			int num5 = family[j];
			if (num5 != num)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.studyActor, Vector3.zero, Quaternion.identity);
				// UpdateActorStudy finds the row later by this exact "StudyActor,<id>" name when
				// it is given no GameObject.
				gameObject.name = "StudyActor," + num5;
				gameObject.transform.SetParent(this.studyActorHolder, false);
				gameObject.transform.Find("ActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(num5, false, false);
				gameObject.transform.Find("GenderText").GetComponent<Text>().text = DateFile.instance.massageDate[7][0].Split(new char[]
				{
					'|'
				})[int.Parse(DateFile.instance.GetActorDate(num5, 14, false))];
				gameObject.transform.Find("AgeText").GetComponent<Text>().text = DateFile.instance.ShowActorAge(num5);
				// The actor id is appended to the two button names, e.g.
				// "SkillMassageButton,0,1024", so each row's buttons have their own names.
				gameObject.transform.Find("SkillMassageButton,0").name = "SkillMassageButton,0," + num5;
				gameObject.transform.Find("GongFaMassageButton,1").name = "GongFaMassageButton,1," + num5;
				this.UpdateActorStudy(num5, gameObject);
			}
		}
	}

	/// <summary>
	/// Shows the prestige yield of the selected building's level, set between the two '|' parts of
	/// massageDate[7004][0].
	/// </summary>
	private void UpdateStudyValue()
	{
		int[] array = DateFile.instance.homeBuildingsDate[this.homeMapPartId][this.homeMapPlaceId][this.homeMapbuildingIndex];
		this.studyVauleText.text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[7004][0].Split(new char[]
		{
			'|'
		})[0], this.StudyGetPrestige(array[1]), DateFile.instance.massageDate[7004][0].Split(new char[]
		{
			'|'
		})[1]);
	}

	public int StudyGetPrestige(int buildinLevel)
	{
		// Example: with base field 64 of record 1005 at 50, level 2 and fame 20, the result is
		// 50*2*120/100 = 120; negative fame below -100 makes the result negative.
		return int.Parse(DateFile.instance.basehomePlaceDate[1005][64]) * buildinLevel * (100 + DateFile.instance.GetActorFame(DateFile.instance.MianActorID())) / 100;
	}

	public int StudyNeedPrestige(int index)
	{
		// Example: a buyStudyValue of 3 costs 600, compared in SetStudy against the main actor's
		// resource 6.
		return DateFile.instance.buyStudyValue * 200;
	}

	/// <summary>
	/// Redraws one family row's face and study slots from actorStudyDate[key]. Each entry is read
	/// as [kind, id, amount], and there must be a "StudySkill,i" child for every entry.
	/// </summary>
	private void UpdateActorStudy(int key, GameObject go_listActor = null)
	{
		GameObject gameObject = go_listActor ?? this.studyActorHolder.Find("StudyActor," + key).gameObject;
		gameObject.transform.Find("ActorFaceHolder").Find("FaceMask").Find("MianActorFace").GetComponent<ActorFace>().SetActorFace(key, false);
		List<List<int>> list = DateFile.instance.actorStudyDate[key];
		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i][0];
			int num2 = list[i][1];
			int num3 = list[i][2];
			int num4 = 0;
			// The id resolves to a baseSkillDate key: kind 1 uses it directly, kind 2 reads
			// skillDate field 3, and kind 3 reads gongFaDate field 61; any other kind leaves 0.
			switch (num)
			{
			case 1:
				num4 = num2;
				break;
			case 2:
				num4 = int.Parse(DateFile.instance.skillDate[num2][3]);
				break;
			case 3:
				num4 = int.Parse(DateFile.instance.gongFaDate[num2][61]);
				break;
			}
			Transform transform = gameObject.transform.Find("StudySkill," + i);
			Image image = transform.Find("StudySkillIcon," + i).GetComponent<Image>();
			if (num == 1)
			{
				// Keys above 100 take their icon from gongFaSprites and lower ones from
				// baseSkillIcon; an empty slot shows gongFaSprites[3].
				if (num4 > 100)
				{
					image.sprite = ((num3 <= 0) ? GetSprites.instance.gongFaSprites[3] : GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.baseSkillDate[num4][98])]);
				}
				else
				{
					image.sprite = ((num3 <= 0) ? GetSprites.instance.gongFaSprites[3] : GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.baseSkillDate[num4][98])]);
				}
			}
			else
			{
				if (num4 > 100)
				{
					image.sprite = ((DateFile.instance.actorStudyDate[key][i][1] <= 0) ? GetSprites.instance.gongFaSprites[3] : GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.baseSkillDate[num4][98])]);
				}
				else
				{
					image.sprite = ((DateFile.instance.actorStudyDate[key][i][1] <= 0) ? GetSprites.instance.gongFaSprites[3] : GetSprites.instance.baseSkillIcon[int.Parse(DateFile.instance.baseSkillDate[num4][98])]);
				}
				// For kinds other than 1, an empty slot's icon appears only once the main actor's
				// age reaches i × 10; e.g. slot 3 shows from age 30.
				image.gameObject.SetActive(DateFile.instance.MianAge() >= i * 10 || DateFile.instance.actorStudyDate[key][i][1] > 0);
			}
			int num5;
			// Colour bands: amount below 9 uses 20003, 9 to 11 uses 20005, and 12 or more uses
			// 20009. A non-positive amount is shown as "0" in 10001 instead.
			if (num3 < 12)
			{
				if (num3 >= 9)
				{
					num5 = 20005;
				}
				else
				{
					num5 = 20003;
				}
			}
			else
			{
				num5 = 20009;
			}
			transform.Find("StudyEffectText").GetComponent<Text>().text = ((num3 <= 0) ? DateFile.instance.SetColoer(10001, "0", false) : DateFile.instance.SetColoer(num5, string.Format("{0}+{1}", DateFile.instance.baseSkillDate[num4][0], num3), false));
		}
	}

	private void RemoveStudyActor()
	{
		for (int i = 0; i < this.studyActorHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.studyActorHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Opens the picker for study slot index of actor key. It returns silently if that slot already
	/// holds a value, or if the main actor's resource 6 is below StudyNeedPrestige. The picker
	/// tweens in while its mask fades to 0.9, and the skill tab is selected.
	/// </summary>
	public void SetStudy(int key, int index)
	{
		this.studyActorId = key;
		this.studyIndex = index;
		if (DateFile.instance.actorStudyDate[key][index][1] > 0 || ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[6] < this.StudyNeedPrestige(index))
		{
			return;
		}
		this.setStudyWindow.gameObject.SetActive(true);
		this.setStudyWindow.DOLocalMoveX(0f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true);
		this.SetSetStudyWindow();
		this.setStudyWindowMask.gameObject.SetActive(true);
		this.setStudyWindowMask.DOFade(0.9f, 0.3f).SetUpdate(true);
		this.gongFaStudyToggle.gameObject.SetActive(true);
		this.skillStudyToggle.gameObject.SetActive(true);
		this.skillStudyToggle.isOn = true;
	}

	/// <summary>
	/// Slides the picker to x = 2000 and fades the mask to 0; each one is deactivated only after
	/// its own tween finishes.
	/// </summary>
	public void CloseSetStudyWindow()
	{
		this.setStudyWindow.DOLocalMoveX(2000f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate
		{
			this.setStudyWindow.gameObject.SetActive(false);
		});
		this.setStudyWindowMask.DOFade(0f, 0.3f).SetUpdate(true).OnComplete(delegate
		{
			this.setStudyWindowMask.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Resets the picker for the main actor. Each base entry's id comes from the text after the
	/// first comma in its name. An entry is hidden when its family level is 0, every toggle is
	/// cleared, and then the first active child in each list holder is switched on.
	/// </summary>
	public void SetSetStudyWindow()
	{
		int num = DateFile.instance.MianActorID();
		this.setGongFaButton.interactable = false;
		for (int i = 0; i < this.baseMianActorGongFa.Length; i++)
		{
			Transform transform = this.baseMianActorGongFa[i];
			int gongFaId = int.Parse(transform.gameObject.name.Split(new char[]
			{
				','
			})[1]);
			int num2 = int.Parse(DateFile.instance.GetActorDate(num, 601 + gongFaId, true));
			// Level colour: 20002 + (level - 20) / 10 clamped to 0..8. E.g. 55 gives 20005, and
			// anything under 30 gives 20002.
			int num3 = 20002 + Mathf.Clamp((num2 - 20) / 10, 0, 8);
			GameObject gameObject = transform.Find("LevelText").gameObject;
			GameObject gameObject2 = transform.Find("FamilyLevelText").gameObject;
			GameObject gameObject3 = transform.Find("GongFaNumberText").gameObject;
			gameObject.GetComponent<Text>().text = DateFile.instance.SetColoer(num3, DateFile.instance.massageDate[2002][0] + num2, false);
			gameObject2.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilyGongFaLevel(num, gongFaId, false);
			int familyGongFaLevel = DateFile.instance.GetFamilyGongFaLevel(num, gongFaId, true);
			gameObject3.GetComponent<Text>().text = familyGongFaLevel.ToString();
			transform.gameObject.SetActive(familyGongFaLevel > 0);
			transform.gameObject.GetComponent<Toggle>().isOn = false;
		}
		for (int j = 0; j < this.gongFaListHolder.childCount; j++)
		{
			this.gongFaListHolder.GetChild(j).GetComponent<Toggle>().isOn = false;
		}
		// The clear pass above runs first, so only one toggle is on after this pass.
		for (int k = 0; k < this.gongFaListHolder.childCount; k++)
		{
			GameObject gameObject4 = this.gongFaListHolder.GetChild(k).gameObject;
			if (gameObject4.activeSelf)
			{
				gameObject4.GetComponent<Toggle>().isOn = true;
				break;
			}
		}
		for (int l = 0; l < this.baseMianActorSkill.Length; l++)
		{
			Transform transform2 = this.baseMianActorSkill[l];
			int skillId = int.Parse(transform2.gameObject.name.Split(new char[]
			{
				','
			})[1]);
			int num4 = int.Parse(DateFile.instance.GetActorDate(num, 501 + skillId, true));
			int num5 = 20002 + Mathf.Clamp((num4 - 20) / 10, 0, 8);
			GameObject gameObject5 = transform2.Find("LevelText").gameObject;
			GameObject gameObject6 = transform2.Find("FamilyLevelText").gameObject;
			GameObject gameObject7 = transform2.Find("GongFaNumberText").gameObject;
			gameObject5.GetComponent<Text>().text = DateFile.instance.SetColoer(num5, DateFile.instance.massageDate[2002][0] + num4, false);
			gameObject6.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilySkillLevel(skillId, false);
			int familySkillLevel = DateFile.instance.GetFamilySkillLevel(skillId, true);
			gameObject7.GetComponent<Text>().text = familySkillLevel.ToString();
			transform2.gameObject.SetActive(familySkillLevel > 0);
			transform2.gameObject.GetComponent<Toggle>().isOn = false;
		}
		for (int m = 0; m < this.skillListHolder.childCount; m++)
		{
			if (this.skillListHolder.GetChild(m).gameObject.activeSelf)
			{
				this.skillListHolder.GetChild(m).gameObject.GetComponent<Toggle>().isOn = true;
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds the list of the main actor's gongFa whose type field 1 equals typ and which
	/// GongFaCanSet allows. When studySkillTyp is 0, each row shows a study bonus; otherwise it
	/// shows the level percentage and the F-level.
	/// </summary>
	public void SetGongFa(int typ)
	{
		this.RemoveGongFa();
		this.gongFaBackImage.sprite = GetSprites.instance.bigGongFaImage[typ];
		int num = DateFile.instance.MianActorID();
		List<int> list = new List<int>(DateFile.instance.actorGongFas[num].Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num2 = list[i];
			if (int.Parse(DateFile.instance.gongFaDate[num2][1]) == typ && this.GongFaCanSet(num2))
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.studygongFa, Vector3.zero, Quaternion.identity);
				gameObject.name = "GongFa," + num2;
				gameObject.transform.SetParent(this.gongFaHolder, false);
				gameObject.GetComponent<Toggle>().group = this.gongFaHolder.GetComponent<ToggleGroup>();
				GameObject gameObject2 = gameObject.transform.Find("GongFaIcon").gameObject;
				gameObject2.name = "GongFaIcon," + num2;
				gameObject2.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[num2][98])];
				gameObject.transform.Find("GongFaNameText").GetComponent<Text>().text = DateFile.instance.gongFaDate[num2][0];
				if (this.studySkillTyp == 0)
				{
					// The bonus is field 62 times 3, coloured with the same bands as
					// UpdateActorStudy; e.g. a field 62 of 3 gives 9, which uses 20005. "+3" is
					// appended once the gongFa level reaches 100.
					int num3 = int.Parse(DateFile.instance.gongFaDate[num2][62]) * 3;
					Text component = gameObject.transform.Find("GongFaStudyText").GetComponent<Text>();
					component.gameObject.SetActive(true);
					int num4;
					if (num3 < 12)
					{
						if (num3 >= 9)
						{
							num4 = 20005;
						}
						else
						{
							num4 = 20003;
						}
					}
					else
					{
						num4 = 20009;
					}
					component.text = DateFile.instance.SetColoer(num4, string.Format("{0}+{1}", DateFile.instance.baseSkillDate[int.Parse(DateFile.instance.gongFaDate[num2][61])][0], num3), false);
					if (DateFile.instance.GetGongFaLevel(num, num2, 0) >= 100)
					{
						component.text += "+3";
					}
				}
				else
				{
					Text component2 = gameObject.transform.Find("GongFaLevelText").GetComponent<Text>();
					Text component3 = gameObject.transform.Find("GongFaFLevelText").GetComponent<Text>();
					component2.gameObject.SetActive(true);
					component3.gameObject.SetActive(true);
					component2.text = DateFile.instance.GetGongFaLevel(num, num2, 0) + "%";
					component3.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(num, num2, false);
				}
			}
		}
	}

	/// <summary>
	/// Destruction is deferred to the end of the frame, so the rows destroyed here are still
	/// present while SetGongFa adds the new ones.
	/// </summary>
	private void RemoveGongFa()
	{
		for (int i = 0; i < this.gongFaHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.gongFaHolder.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Orders worker candidates by the sorted actor field, highest first. favorChange is handed on
	/// to each list entry, which then shows the favour change instead of the skill.
	/// </summary>
	public class ActorSort
	{
		public bool favorChange;

		/// <summary>
		/// Gives a descending order by comparing y to x, e.g. values 30 and 50 sort as 50, 30;
		/// List.Sort does not keep the order of equal values.
		/// </summary>
		public int Compare(KeyValuePair<int, int> x, KeyValuePair<int, int> y)
		{
			return y.Value.CompareTo(x.Value);
		}
	}
}
