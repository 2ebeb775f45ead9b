/*
 * Runs the message window's per-frame event loop and the social, goodness and shop changes that
 * its events trigger. Update checks the blocking flags first, then opens at most one thing per
 * frame: a queued event whose key is in deadEvents, a place show, an enemy arrival, an actor at
 * the player's place, a mission-9 meeting, a story step, the next ready queued event, or a shop
 * visit. DoEvent takes an entry off DateFile.eventId and opens it through SetEventWindow.
 * SetLoveSocial and SetSpouseSocial write relation, mood and fame changes into DateFile and may
 * then close the current event. LateUpdate resizes the window after a frame countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public partial class MassageWindow : MonoBehaviour
{
	/// <summary>
	/// Links two actors with social type 306 and applies the side effects. Fame 401 can be added
	/// several times, once for each condition below that holds, including once per matching type in
	/// the list.
	/// </summary>
	private void SetLoveSocial(int actorId1, int actorId2, int changeEventId)
	{
		// If either actor's life-date 705 entry points at the other, SetMoveToActor clears it to
		// -1 before the link is made.
		if (DateFile.instance.GetLifeDate(actorId1, 705, 0) == actorId2)
		{
			DateFile.instance.SetMoveToActor(actorId1, -1, 705, 0);
		}
		if (DateFile.instance.GetLifeDate(actorId2, 705, 0) == actorId1)
		{
			DateFile.instance.SetMoveToActor(actorId2, -1, 705, 0);
		}
		DateFile.instance.AddSocial(actorId1, actorId2, 306);
		DateFile.instance.SetActorMood(actorId2, 25, 100, false);
		DateFile.instance.SetActorMood(actorId1, 25, 100, false);
		DateFile.instance.SetActorFameList(actorId1, 5, 1, actorId2);
		DateFile.instance.SetActorFameList(actorId2, 5, 1, actorId1);
		PeopleLifeAI.instance.AISetMassage(51, actorId2, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], actorId1, true);
		// Fame 401 is added when either actor has a nonzero actor date 2.
		if (int.Parse(DateFile.instance.GetActorDate(actorId2, 2, false)) != 0 || int.Parse(DateFile.instance.GetActorDate(actorId1, 2, false)) != 0)
		{
			DateFile.instance.SetActorFameList(actorId1, 401, 1, 0);
			DateFile.instance.SetActorFameList(actorId2, 401, 1, 0);
		}
		// It is added again when both actors have the same actor date 14.
		if (int.Parse(DateFile.instance.GetActorDate(actorId2, 14, false)) == int.Parse(DateFile.instance.GetActorDate(actorId1, 14, false)))
		{
			DateFile.instance.SetActorFameList(actorId1, 401, 1, 0);
			DateFile.instance.SetActorFameList(actorId2, 401, 1, 0);
		}
		// Each of these social types that already links the pair, in either direction, adds fame
		// 401 once more.
		int[] forbiddenSocials = new int[] { 305, 311, 302, 303, 304, 310 };
		foreach (int socialTyp in forbiddenSocials)
		{
			if (DateFile.instance.GetActorSocial(actorId2, socialTyp, false, false).Contains(actorId1) || DateFile.instance.GetActorSocial(actorId1, socialTyp, false, false).Contains(actorId2))
			{
				DateFile.instance.SetActorFameList(actorId1, 401, 1, 0);
				DateFile.instance.SetActorFameList(actorId2, 401, 1, 0);
			}
		}
		// Score is added only when actorId1 is the main actor, not when only actorId2 is.
		if (actorId1 == DateFile.instance.MianActorID())
		{
			DateFile.instance.AddActorScore(2, 100);
		}
		// A zero changeEventId leaves the current event window as it is.
		if (changeEventId != 0)
		{
			this.EndEventChangeMassageWindow(changeEventId);
		}
	}
	/// <summary>
	/// Same steps as SetLoveSocial, but with social 309, larger mood and fame amounts (50 and 5),
	/// and feature 4001 changed to 4002 on both actors.
	/// </summary>
	private void SetSpouseSocial(int actorId1, int actorId2, int changeEventId)
	{
		if (DateFile.instance.GetLifeDate(actorId1, 705, 0) == actorId2)
		{
			DateFile.instance.SetMoveToActor(actorId1, -1, 705, 0);
		}
		if (DateFile.instance.GetLifeDate(actorId2, 705, 0) == actorId1)
		{
			DateFile.instance.SetMoveToActor(actorId2, -1, 705, 0);
		}
		DateFile.instance.AddSocial(actorId1, actorId2, 309);
		DateFile.instance.SetActorMood(actorId2, 50, 100, false);
		DateFile.instance.SetActorMood(actorId1, 50, 100, false);
		DateFile.instance.SetActorFameList(actorId1, 5, 5, actorId2);
		DateFile.instance.SetActorFameList(actorId2, 5, 5, actorId1);
		PeopleLifeAI.instance.AISetMassage(50, actorId2, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], actorId1, true);
		DateFile.instance.ChangeActorFeature(actorId1, 4001, 4002);
		DateFile.instance.ChangeActorFeature(actorId2, 4001, 4002);
		// When actor date 14 differs, AISetChildren gets the actor whose value is 1 as its first
		// argument. For example, actorId1 with 0 and actorId2 with 1 passes actorId2 first. Equal
		// values add fame 401 instead.
		int gender1 = int.Parse(DateFile.instance.GetActorDate(actorId1, 14, false));
		if (gender1 != int.Parse(DateFile.instance.GetActorDate(actorId2, 14, false)))
		{
			PeopleLifeAI.instance.AISetChildren((gender1 == 1) ? actorId1 : actorId2, (gender1 == 1) ? actorId2 : actorId1, 1, 1);
		}
		else
		{
			DateFile.instance.SetActorFameList(actorId1, 401, 5, 0);
			DateFile.instance.SetActorFameList(actorId2, 401, 5, 0);
		}
		int[] forbiddenSocials = new int[] { 305, 311, 302, 303, 304, 310 };
		foreach (int socialTyp in forbiddenSocials)
		{
			if (DateFile.instance.GetActorSocial(actorId2, socialTyp, false, false).Contains(actorId1) || DateFile.instance.GetActorSocial(actorId1, socialTyp, false, false).Contains(actorId2))
			{
				DateFile.instance.SetActorFameList(actorId1, 401, 5, 0);
				DateFile.instance.SetActorFameList(actorId2, 401, 5, 0);
			}
		}
		if (actorId1 == DateFile.instance.MianActorID())
		{
			DateFile.instance.AddActorScore(3, 100);
		}
		if (changeEventId != 0)
		{
			this.EndEventChangeMassageWindow(changeEventId);
		}
	}
	private void UpdateActorPartValueIcon(int actorId)
	{
		this.actorGoodIcon.SetActive(true);
		// Part value is in tenths of a percent, so 125 shows as "+12.5%".
		this.actorPartValue.text = "+" + ((float)DateFile.instance.GetActorPartValue(actorId) / 10f).ToString("f1") + "%";
		WorldMapSystem.instance.UpdatePlaceActor(actorId);
	}
	/// <summary>
	/// Moves the actor to a random place in the ring between radius size and size+1. The ring is
	/// the places GetWorldMapNeighbor returns for size+1, minus those it returns for size. With
	/// size 0 or less nothing is removed, so any radius-1 neighbor can be picked.
	/// </summary>
	private void ActorLongRun(int partId, int placeId, int actorId, int size)
	{
		List<int> ringPlaces = new List<int>();
		List<int> outerPlaces = new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, placeId, size + 1));
		List<int> innerPlaces = (size <= 0) ? new List<int>() : new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, placeId, size));
		foreach (int place in outerPlaces)
		{
			if (!innerPlaces.Contains(place))
			{
				ringPlaces.Add(place);
			}
		}
		DateFile.instance.MoveToPlace(partId, ringPlaces[UnityEngine.Random.Range(0, ringPlaces.Count)], actorId, true);
	}
	public int GetSkillValue(int actorId, int typ)
	{
		// Both terms use integer division: 300 and 900 give 10 + 10 = 20, while 29 and 89 give 0.
		return DateFile.instance.GetActorValue(actorId, typ, false) / 30 + DateFile.instance.GetActorValue(actorId, typ, true) / 90;
	}
	private void UpdateTaiWuShop()
	{
		// Shop states 4 and 2 fire only at the place named by gang data 16, slots 3 and 4. Both
		// pick a shop type from 0 to 6, stock it, and open event 122 or 123 with 1001 + type in
		// the second slot, so type 3 gives 1004. Setting taiWuShop to 1 keeps the visit from
		// firing again.
		if (DateFile.instance.taiWuShop == 4 && DateFile.instance.mianPartId == int.Parse(DateFile.instance.GetGangDate(16, 3)) && DateFile.instance.mianPlaceId == int.Parse(DateFile.instance.GetGangDate(16, 4)))
		{
			int shopTyp = UnityEngine.Random.Range(0, 7);
			ShopSystem.instance.SetShopItems(shopTyp, 200, 0, int.Parse(DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun(0)][4]), 0);
			this.SetEventWindow(new int[]
			{
				0,
				1001 + shopTyp,
				122
			}, false);
			DateFile.instance.taiWuShop = 1;
			return;
		}
		if (DateFile.instance.taiWuShop == 2 && DateFile.instance.mianPartId == int.Parse(DateFile.instance.GetGangDate(16, 3)) && DateFile.instance.mianPlaceId == int.Parse(DateFile.instance.GetGangDate(16, 4)))
		{
			int shopTyp = UnityEngine.Random.Range(0, 7);
			ShopSystem.instance.SetShopItems(shopTyp, 200, 0, int.Parse(DateFile.instance.solarTermsDate[DateFile.instance.GetDayTrun(0)][4]), 0);
			this.SetEventWindow(new int[]
			{
				0,
				1001 + shopTyp,
				123
			}, false);
			DateFile.instance.taiWuShop = 1;
		}
	}
	/// <summary>
	/// Coroutine that waits waitTime in scaled time, then fades the black mask out over one second
	/// and deactivates it when the fade completes.
	/// </summary>
	private IEnumerator OpenMassageBack(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// DOKill stops any fade still running on the image, so the two tweens don't fight over its
		// alpha.
		this.allBlackMask.GetComponent<Image>().DOKill(false);
		// SetUpdate(true) runs the fade on unscaled time, so it finishes even when Time.timeScale
		// is 0.
		this.allBlackMask.GetComponent<Image>().DOFade(0f, 1f).SetUpdate(true).OnComplete(delegate()
		{
			this.allBlackMask.SetActive(false);
		});
	}
	/// <summary>
	/// Shows queued event eventIndex. In the entry, slot 1 is an actor, slot 2 is the event key,
	/// and slots 3 and up are the values tested by that event's check types.
	/// </summary>
	private void DoEvent(int eventIndex)
	{
		int[] eventDate = (int[])DateFile.instance.eventId[eventIndex].Clone();
		// The entry leaves the queue before any check, so an event that fails a check below is
		// dropped, not retried. Remove matches the array reference itself.
		DateFile.instance.eventId.Remove(DateFile.instance.eventId[eventIndex]);
		int eventActorId = eventDate[1];
		// An actor with actor date 8 equal to 1 and actor date 26 above 0 cancels the event; check
		// type 1 uses the same test.
		if (int.Parse(DateFile.instance.GetActorDate(eventActorId, 8, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(eventActorId, 26, false)) > 0)
		{
			return;
		}
		int mainActorId = DateFile.instance.MianActorID();
		// Row 4 of eventDate is a '|' list of check types, one per value from slot 3 on. Type 0
		// skips, 1 tests an actor, and 2 needs the main actor to hold the item. For example,
		// "1|0|2" checks slot 3 as an actor and slot 5 as an item.
		string[] checkTyps = DateFile.instance.eventDate[eventDate[2]][4].Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < checkTyps.Length; i++)
		{
			int checkTyp = int.Parse(checkTyps[i]);
			if (checkTyp == 0)
			{
				continue;
			}
			int checkValue = eventDate[i + 3];
			bool actorGone = checkTyp == 1 && int.Parse(DateFile.instance.GetActorDate(checkValue, 8, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(checkValue, 26, false)) > 0;
			bool itemGone = checkTyp == 2 && !DateFile.instance.actorItemsDate[mainActorId].ContainsKey(checkValue);
			if (actorGone || itemGone)
			{
				return;
			}
		}
		this.SetEventWindow(eventDate, false);
	}
	private void Awake()
	{
		MassageWindow.instance = this;
	}
	private void Start()
	{
		this.massageWindowBack.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.massageWindowBack.SetActive(false);
	}
	private void Update()
	{
		// Text input is refreshed before the guards, so it keeps updating while an event is
		// showing.
		if (this.inputTextField != null && this.inputTextField.gameObject.activeInHierarchy)
		{
			this.UpdateInputText();
		}
		if (this.evenIsShowing)
		{
			return;
		}
		if (YesOrNoWindow.instance.MaskShow())
		{
			return;
		}
		if (DateFile.instance.gameOver)
		{
			return;
		}
		if (DateFile.instance.battleStart)
		{
			return;
		}
		if (DateFile.instance.showTrunChange)
		{
			return;
		}
		// Ready entries (slot 0 at or below 0) whose key is in deadEvents run before the
		// setNewMianActor and idle checks. Only the first one runs this frame.
		for (int i = 0; i < DateFile.instance.eventId.Count; i++)
		{
			int key = DateFile.instance.eventId[i][2];
			if (DateFile.instance.eventId[i][0] <= 0 && this.deadEvents.Contains(key))
			{
				this.DoEvent(i);
				return;
			}
		}
		if (DateFile.instance.setNewMianActor)
		{
			return;
		}
		// Place-based events are looked for only when the player and map are not moving and no
		// battle-end event is pending.
		bool idle = !DateFile.instance.playerMoveing && !DateFile.instance.doMapMoveing && !DateFile.instance.battleEndEvent;
		if (idle)
		{
			int showEventId = DateFile.instance.HaveShow(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
			// HaveShow results above 1 open that event; 0 and 1 fall through.
			if (showEventId > 1)
			{
				this.SetEventWindow(new int[]
				{
					0,
					-1,
					showEventId
				}, false);
				return;
			}
			if (DateFile.instance.xxComeTyp > 0 && DateFile.instance.mianPartId == DateFile.instance.xxEnemyAtPlace[0] && DateFile.instance.mianPlaceId == DateFile.instance.xxEnemyAtPlace[1])
			{
				// The event key is xxComeTyp minus 1834; xxComeTyp itself also fills slots 1 and
				// 3.
				this.SetEventWindow(new int[]
				{
					0,
					DateFile.instance.xxComeTyp,
					DateFile.instance.xxComeTyp - 1834,
					DateFile.instance.xxComeTyp
				}, false);
				return;
			}
			List<int> placeActors = new List<int>(DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, false, false, true, true));
			if (placeActors.Count > 0)
			{
				// Only the first actor at the place whose actor date 8 is not 1 opens an event:
				// 112 if it is in runEnemys, otherwise 113. Actors with date 19 equal to 18 are
				// skipped while the main actor's fame is above -50.
				for (int j = 0; j < placeActors.Count; j++)
				{
					int actorId = placeActors[j];
					if (int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1)
					{
						if (int.Parse(DateFile.instance.GetActorDate(actorId, 19, false)) == 18 && DateFile.instance.GetActorFame(DateFile.instance.MianActorID()) > -50)
						{
							continue;
						}
						if (DateFile.instance.runEnemys.Contains(actorId))
						{
							this.SetEventWindow(new int[]
							{
								0,
								actorId,
								112,
								actorId
							}, false);
						}
						else
						{
							this.SetEventWindow(new int[]
							{
								0,
								actorId,
								113,
								actorId
							}, false);
						}
						return;
					}
				}
			}
			if (DateFile.instance.missionDate.ContainsKey(9))
			{
				int missionActorId = DateFile.instance.missionDate[9][1];
				if (DateFile.instance.HaveActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false, true).Contains(missionActorId))
				{
					// The mission is removed before the event opens, so this meeting fires once.
					MissionSystem.instance.RemoveMission(9);
					this.SetEventWindow(new int[]
					{
						0,
						missionActorId,
						1298,
						missionActorId
					}, false);
					return;
				}
			}
			if (DateFile.instance.gameLine == 101 && DateFile.instance.mianPartId == int.Parse(DateFile.instance.GetGangDate(16, 3)) && DateFile.instance.mianPlaceId == int.Parse(DateFile.instance.GetGangDate(16, 4)))
			{
				// Moving gameLine to 102 stops this branch from repeating. The event is queued
				// through SetEvent, not opened directly.
				DateFile.instance.SetGameLine(102);
				MissionSystem.instance.RemoveMission(7);
				DateFile.instance.taiWuShop = 3;
				DateFile.instance.SetEvent(new int[]
				{
					0,
					-1,
					1278
				}, true, true);
				return;
			}
		}
		// Reached only when no place-based event opened this frame.
		DateFile.instance.battleEndEvent = false;
		if (DateFile.instance.eventId.Count <= 0)
		{
			if (idle)
			{
				this.UpdateTaiWuShop();
			}
			return;
		}
		// Otherwise the first ready entry in queue order runs; entries with slot 0 above 0 wait.
		for (int k = 0; k < DateFile.instance.eventId.Count; k++)
		{
			if (DateFile.instance.eventId[k][0] <= 0)
			{
				this.DoEvent(k);
				return;
			}
		}
		if (idle)
		{
			this.UpdateTaiWuShop();
		}
	}
	/// <summary>
	/// Moves goodness 10 toward the target for typ (0:500, 1:250, 2:0, 3:750, 4:1000) and clamps it
	/// to 0..1000. If the actor's goodness type differs from typ, mood drops by the distance from
	/// the target divided by power, measured before the move; if it matches, mood rises by 5. For
	/// example, typ 0, goodness 700, power 50 and a different type give goodness 690 and mood -4.
	/// </summary>
	private void ChangeGoodnees(int typ, int actorId, int power = 50)
	{
		int change = 0;
		int goodnssTyp = DateFile.instance.GetActorGoodness(actorId);
		int goodness = int.Parse(DateFile.instance.GetActorDate(actorId, 16, false));
		switch (typ)
		{
		case 0:
			if (goodness > 500)
			{
				change -= 10;
			}
			else if (goodness < 500)
			{
				change += 10;
			}
			if (goodnssTyp != typ)
			{
				DateFile.instance.SetActorMood(actorId, -Mathf.Abs(500 - goodness) / power, 100, true);
			}
			break;
		case 1:
			if (goodness > 250)
			{
				change -= 10;
			}
			else if (goodness < 250)
			{
				change += 10;
			}
			if (goodnssTyp != typ)
			{
				DateFile.instance.SetActorMood(actorId, -Mathf.Abs(250 - goodness) / power, 100, true);
			}
			break;
		case 2:
			if (goodness > 0)
			{
				change -= 10;
			}
			if (goodnssTyp != typ)
			{
				DateFile.instance.SetActorMood(actorId, -Mathf.Abs(0 - goodness) / power, 100, true);
			}
			break;
		case 3:
			if (goodness > 750)
			{
				change -= 10;
			}
			else if (goodness < 750)
			{
				change += 10;
			}
			if (goodnssTyp != typ)
			{
				DateFile.instance.SetActorMood(actorId, -Mathf.Abs(750 - goodness) / power, 100, true);
			}
			break;
		case 4:
			if (goodness < 1000)
			{
				change += 10;
			}
			if (goodnssTyp != typ)
			{
				DateFile.instance.SetActorMood(actorId, -Mathf.Abs(1000 - goodness) / power, 100, true);
			}
			break;
		}
		if (goodnssTyp == typ)
		{
			DateFile.instance.SetActorMood(actorId, 5, 100, true);
		}
		// With typ outside 0 to 4 no case runs, so goodness is written back unchanged.
		DateFile.instance.SetActorGoodness(actorId, Mathf.Clamp(goodness + change, 0, 1000));
	}
	private void LateUpdate()
	{
		// sizeDeltaChange counts frames down, and the resize runs on the frame it reaches 0, so it
		// reads the text height after that delay. Height is 430 plus the text height plus 50 per
		// choice: text of 120 with 3 choices gives 700.
		if (this.sizeDeltaChange > 0)
		{
			this.sizeDeltaChange--;
			if (this.sizeDeltaChange <= 0)
			{
				this.massageWindow.GetComponent<RectTransform>().DOSizeDelta(new Vector2(960f, 430f + this.mianMassageText.rectTransform.sizeDelta.y + (float)this.chooseHolder.childCount * 50f), 0.05f, false).SetUpdate(true).SetEase(Ease.Linear);
			}
		}
	}
}
