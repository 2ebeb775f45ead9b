/*
 * Coroutines that carry out timed battle effects and visuals. Each one first waits its delay with
 * WaitForSeconds, then acts once. One shrinks away a battle-state badge, and one applies
 * GetGongFaFEffect-gated changes to damage parts, battler states, move costs and injuries. The
 * end-of-battle screens form a chain: ShowBattleEnd starts ShowBattleRated, which staggers
 * ShowRatedIcon calls and then invokes ShowAllGet; BattleEndDone starts SetBattleEndDone, which
 * returns to the map and resets the battle data. The rest spawn a flying loot icon, swap the front
 * enemy with a reserve one, and pause time to open numbered event windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour
{
	/// <summary>
	/// After waitTime, grows the badge to double size with an InBack ease. At the same time it
	/// fades every Graphic on it to zero alpha over the same 0.6 s. PointerEnter's changeSize and
	/// restSize are zeroed in OnStart, when the scale tween actually begins.
	/// </summary>
	private IEnumerator PissBattle(float waitTime, GameObject go_battleState)
	{
		yield return new WaitForSeconds(waitTime);
		go_battleState.GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f, 1f), 0.6f).SetEase(Ease.InBack).OnStart(delegate()
		{
			go_battleState.GetComponent<PointerEnter>().changeSize = 0f;
			go_battleState.GetComponent<PointerEnter>().restSize = 0f;
		});
		// GetComponentsInChildren includes the badge itself. With ignoreTimeScale false, the fade
		// follows Time.timeScale.
		Component[] componentsInChildren = go_battleState.GetComponentsInChildren<Component>();
		Component[] array = componentsInChildren;
		int num = 0;
		while (num < array.Length)
		{
			Component component = array[num];
			if (component is Graphic)
			{
				(component as Graphic).CrossFadeAlpha(0f, 0.6f, false);
			}
			num++;
		}
		// The destroy delay equals the 0.6 s used by the scale and the fade.
		UnityEngine.Object.Destroy(go_battleState, 0.6f);
		yield break;
	}

	/// <summary>
	/// id is the side given by isActor and id2 is the other side. Every effect check passes id as
	/// owner, so effects 5215 and 5253 belong to the acting side but change the opponent. The
	/// blocks are independent, so several can fire in one call.
	/// </summary>
	private IEnumerator GetBattleEffect(bool isActor, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		int id = this.ActorId(isActor, false);
		int id2 = this.ActorId(!isActor, false);
		// Lowers by one a random damage part of the owner whose value is above 0. For parts
		// {0,2,0,1} the candidates are indexes 1 and 3. When all parts are 0, nothing changes and
		// no badge is shown.
		if (this.GetGongFaFEffect(215, isActor, id, 0))
		{
			List<int> list = new List<int>();
			for (int i = 0; i < this.battlerDamagePart[id].Length; i++)
			{
				if (this.battlerDamagePart[id][i] > 0)
				{
					list.Add(i);
				}
			}
			if (list.Count > 0)
			{
				this.ChangeDamagePart(isActor, id, list[UnityEngine.Random.Range(0, list.Count)], -1);
				this.ShowBattleState(215, isActor);
			}
		}
		// Raises by one a random opponent part still below GetMaxDamagePart(id2), and skips this
		// when every part is at the cap. The badge is still shown with isActor.
		if (this.GetGongFaFEffect(5215, isActor, id, 0))
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < this.battlerDamagePart[id2].Length; j++)
			{
				if (this.battlerDamagePart[id2][j] < BattleVaule.instance.GetMaxDamagePart(id2))
				{
					list2.Add(j);
				}
			}
			if (list2.Count > 0)
			{
				this.ChangeDamagePart(!isActor, id2, list2[UnityEngine.Random.Range(0, list2.Count)], 1);
				this.ShowBattleState(5215, isActor);
			}
		}
		// The && tests the state list first, so the effect is only checked when the owner's list 2
		// has an entry to remove.
		if (DateFile.instance.battlerStates[id][2].Count > 0 && this.GetGongFaFEffect(253, isActor, id, 0))
		{
			this.RandRemoveBattleState(id, 2, 1);
		}
		if (DateFile.instance.battlerStates[id2][1].Count > 0 && this.GetGongFaFEffect(5253, isActor, id, 0))
		{
			this.RandRemoveBattleState(id2, 1, 1);
		}
		// Adds a cost of attackMaxPower in slot 0 only while the side's own move-cost list holds
		// fewer than 3 entries. The two branches differ only in which list is counted.
		if (this.GetGongFaFEffect(260, isActor, id, 0))
		{
			if (isActor)
			{
				if (BattleVaule.instance.actorMoveCosts.Count < 3)
				{
					this.AddMoveCost(isActor, 0, BattleSystem.attackMaxPower);
					this.ShowBattleState(260, isActor);
				}
			}
			else if (BattleVaule.instance.enemyMoveCosts.Count < 3)
			{
				this.AddMoveCost(isActor, 0, BattleSystem.attackMaxPower);
				this.ShowBattleState(260, isActor);
			}
		}
		// The keys are copied so they can be indexed. Only injuries whose element [1] is above 0
		// qualify.
		if (this.GetGongFaFEffect(317, isActor, id, 0))
		{
			List<int> list3 = new List<int>();
			List<int> list4 = new List<int>(DateFile.instance.battleActorsInjurys[id].Keys);
			for (int k = 0; k < list4.Count; k++)
			{
				int num = list4[k];
				if (DateFile.instance.battleActorsInjurys[id][num][1] > 0)
				{
					list3.Add(num);
				}
			}
			if (list3.Count > 0)
			{
				int injuryId = list3[UnityEngine.Random.Range(0, list3.Count)];
				// The amount is read before GongFaFHeal runs on id. The injury is added to
				// ActorId(isActor, true) with that same value.
				this.AddBattleInjury(isActor, this.ActorId(isActor, true), injuryId, DateFile.instance.battleActorsInjurys[id][injuryId][1]);
				this.GongFaFHeal(isActor, id, -1, injuryId, -1);
				this.ShowBattleState(317, isActor);
			}
		}
		yield break;
	}

	/// <summary>
	/// battleEndTyp indexes the result sprite. The fade ignores time scale, so the window shows
	/// even while time is paused. Ratings start 0.25 s later, when the 0.25 s scale tween ends.
	/// </summary>
	private IEnumerator ShowBattleEnd(float waitTime, int enemyLevel)
	{
		yield return new WaitForSeconds(waitTime);
		this.battleEndTypImage.sprite = GetSprites.instance.battleEndTypImage[this.battleEndTyp];
		this.battleEndWindow.SetActive(true);
		this.battleEndWindow.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f).SetEase(Ease.OutQuad);
		Component[] componentsInChildren = this.battleEndWindow.GetComponentsInChildren<Component>();
		Component[] array = componentsInChildren;
		int num = 0;
		while (num < array.Length)
		{
			Component component = array[num];
			if (component is Graphic)
			{
				(component as Graphic).CrossFadeAlpha(1f, 0.25f, true);
			}
			num++;
		}
		base.StartCoroutine(this.ShowBattleRated(0.25f, enemyLevel));
		yield break;
	}

	private IEnumerator BattleEndDone(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Clears closeButton and hides both windows before the mask fade. The fade waits 1 s, and
		// SetBattleEndDone is also scheduled 1 s out.
		this.closeButton = false;
		this.battleEndWindow.SetActive(false);
		this.battleWindow.SetActive(false);
		TipsWindow.instance.showTipsTime = -100;
		this.battleEndMask.DOFade(0f, 0.25f).SetDelay(1f).SetEase(Ease.Linear);
		base.StartCoroutine(this.SetBattleEndDone(1f));
		yield break;
	}

	/// <summary>
	/// SetupBattleEndEvent is called before ResetBattleDate, so the battle data has not been reset
	/// yet. Music and place actors are refreshed last.
	/// </summary>
	private IEnumerator SetBattleEndDone(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.battleEndMask.gameObject.SetActive(false);
		UIMove.instance.ShowGUI();
		this.SetupBattleEndEvent();
		DateFile.instance.ResetBattleDate();
		DateFile.instance.UpdatePlaceBgm(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
		WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
		yield break;
	}

	/// <summary>
	/// The first icon appears at 0.25 s, and each further entry equal to 1 adds 0.1 s. Three such
	/// entries appear at 0.25, 0.35 and 0.45 s, and ShowAllGet is invoked at 0.55 + 0.5 = 1.05 s.
	/// Other values are skipped and add no time.
	/// </summary>
	private IEnumerator ShowBattleRated(float waitTime, int enemyLevel)
	{
		yield return new WaitForSeconds(waitTime);
		float num = 0.25f;
		List<int> list = new List<int>(this.battleRated.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num2 = list[i];
			if (this.battleRated[num2] == 1)
			{
				base.StartCoroutine(this.ShowRatedIcon(num2, num, enemyLevel));
				num += 0.1f;
			}
		}
		num += 0.5f;
		base.Invoke("ShowAllGet", num);
		yield break;
	}

	private IEnumerator ShowRatedIcon(int ratedId, float waitTime, int enemyLevel)
	{
		yield return new WaitForSeconds(waitTime);
		// When field 101 of the current part parses to 0, fame and prestige both show 0.
		bool flag = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) == 0;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.battleRatedBack, Vector3.zero, Quaternion.identity);
		gameObject.transform.SetParent(this.battleRatedHolder, false);
		gameObject.name = "RatedIcon," + ratedId;
		gameObject.transform.Find("RatedNameText").GetComponent<Text>().text = DateFile.instance.battleRatedDate[ratedId][0];
		int num = int.Parse(DateFile.instance.battleRatedDate[ratedId][1]);
		// Shows the sign, then the absolute value: 15 gives "+15%", -5 gives "-5%", and 0 gives
		// "0%".
		gameObject.transform.Find("GongFaExperiencePText").GetComponent<Text>().text = ((num <= 0) ? ((num >= 0) ? "" : "-") : "+") + Mathf.Abs(num) + "%";
		// The fame term grows with the square of enemyLevel. The shown value is (defBaseDefScore +
		// term) / defBaseDefScore in integer division, so any remainder is dropped.
		int num2 = (!flag) ? (enemyLevel * enemyLevel * int.Parse(DateFile.instance.battleRatedDate[ratedId][6])) : 0;
		gameObject.transform.Find("FameText").GetComponent<Text>().text = ((num2 <= 0) ? 0 : ((BattleSystem.defBaseDefScore + num2) / BattleSystem.defBaseDefScore)).ToString() + "%";
		int num3 = int.Parse(DateFile.instance.battleRatedDate[ratedId][3]);
		if (num3 >= 0)
		{
			gameObject.transform.Find("PrestigeText").GetComponent<Text>().text = ((!flag) ? int.Parse(DateFile.instance.battleRatedDate[ratedId][3]) : 0).ToString();
		}
		else
		{
			int num4 = Mathf.Abs(num3);
			// Evaluated left to right in ints: the division by maxDoOtherTime truncates before the
			// * 5.
			gameObject.transform.Find("PrestigeText").GetComponent<Text>().text = ((!flag) ? (num4 * 2 + enemyLevel * enemyLevel * num4 / BattleSystem.maxDoOtherTime * 5) : 0).ToString();
		}
		// Starts at zero scale, overshoots to 1.4 in 0.1 s, then settles to 1 after a 0.1 s delay.
		gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
		gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
		gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
		yield break;
	}

	private IEnumerator ShowBooty(float waitTime, int itemId, float destroyTime)
	{
		yield return new WaitForSeconds(waitTime);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.bootyIcon, Vector3.zero, Quaternion.identity);
		gameObject.transform.SetParent(this.battlerEnemy, false);
		GameObject gameObject2 = gameObject.transform.Find("ItemIcon").gameObject;
		gameObject2.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		Image component = gameObject.transform.Find("ItemBack").GetComponent<Image>();
		component.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		component.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		int num = 1;
		// Random.Range with ints excludes attackMaxPower. A roll below defBaseDetackScore sends
		// the icon left.
		if (UnityEngine.Random.Range(0, BattleSystem.attackMaxPower) < BattleSystem.defBaseDetackScore)
		{
			num = -1;
		}
		// The horizontal push is 240–340 and the upward push is 440–540.
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(240f, 340f) * (float)num, UnityEngine.Random.Range(440f, 540f)));
		UnityEngine.Object.Destroy(gameObject, destroyTime);
		yield break;
	}

	/// <summary>
	/// After 2.4 s, swaps slot 0 of enemyBattlerIdDate with slot index so the reserve enemy comes
	/// to the front. With index 0 the swap changes nothing. GetEnemy, the poison icons and AI_Value
	/// run after the swap.
	/// </summary>
	private IEnumerator ChangeEnemyBattler(int index)
	{
		yield return new WaitForSeconds(2.4f);
		int num = DateFile.instance.enemyBattlerIdDate[0];
		int num2 = DateFile.instance.enemyBattlerIdDate[index];
		DateFile.instance.enemyBattlerIdDate[0] = num2;
		DateFile.instance.enemyBattlerIdDate[index] = num;
		this.GetEnemy(false);
		this.UpdatePoisonIcon(false, -1, 0);
		this.AI_Value();
		// The reserve face moves at once, and the slot-0 face follows after 0.6 s.
		this.enemyActorFace[0].transform.DOLocalMoveX(0f, 0.6f, false).SetDelay(0.6f).SetEase(Ease.InOutBack);
		this.enemyActorFace[index].transform.DOLocalMoveX(0f, 0.6f, false).SetEase(Ease.InOutBack);
		this.enemy.transform.DOLocalMoveX(0f, 0.6f, false);
		this.ClearAllAnimation(false, false, -1);
		this.PlayAnimation(0, "C_003", false, false, false);
		// actorCanGetMoreTurn is set only after 2 s plus the time returned by ShowBaseGongFaState.
		float waitTime2 = 2f + this.ShowBaseGongFaState(false, true);
		yield return new WaitForSeconds(waitTime2);
		this.actorCanGetMoreTurn = true;
		yield break;
	}

	/// <summary>
	/// Pauses time before opening event 13209.
	/// </summary>
	private IEnumerator ShowFirstBattleEvent(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.TimePause(0f, true, 0f);
		MassageWindow.instance.SetEventWindow(new int[]
		{
			0,
			-1,
			13209
		}, true);
		yield break;
	}

	private IEnumerator ShowSecondBattleEvent(float waitTime)
	{
		// Adds 0.5 s to the given delay before pausing and opening event 13210.
		yield return new WaitForSeconds(waitTime + 0.5f);
		this.TimePause(0f, true, 0f);
		MassageWindow.instance.SetEventWindow(new int[]
		{
			0,
			-1,
			13210
		}, true);
		yield break;
	}

	private IEnumerator ShowThirdBattleEvent(float waitTime)
	{
		// Uses the same extra 0.5 s before opening event 13214.
		yield return new WaitForSeconds(waitTime + 0.5f);
		this.TimePause(0f, true, 0f);
		MassageWindow.instance.SetEventWindow(new int[]
		{
			0,
			-1,
			13214
		}, true);
		yield break;
	}
}
