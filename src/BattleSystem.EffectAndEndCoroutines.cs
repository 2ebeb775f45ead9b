/*
 * Battle coroutines that each wait a delay and then carry out one timed step. That step may remove
 * a state badge, apply several GetGongFaFEffect-gated effects, run the end-of-battle screens,
 * spawn loot, swap the lead enemy, or show event windows. The end screens are chained:
 * ShowBattleEnd leads to ShowBattleRated, then staggered ShowRatedIcon calls, then an invoked
 * ShowAllGet. BattleEndDone leads to SetBattleEndDone, which resets battle data and refreshes the
 * map. The effect coroutine treats isActor as the owning side, and ActorId(!isActor) as the
 * opponent.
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
	/// Scales the badge up to 2 while all its Graphics fade to zero, both over 0.6 s. It is
	/// destroyed after the same 0.6 s. The PointerEnter sizes are zeroed when the scale tween
	/// begins.
	/// </summary>
	private IEnumerator PissBattle(float waitTime, GameObject go_battleState)
	{
		yield return new WaitForSeconds(waitTime);
		go_battleState.GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f, 1f), 0.6f).SetEase(Ease.InBack).OnStart(delegate()
		{
			go_battleState.GetComponent<PointerEnter>().changeSize = 0f;
			go_battleState.GetComponent<PointerEnter>().restSize = 0f;
		});
		// The fade follows Time.timeScale, because ignoreTimeScale is false.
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
		UnityEngine.Object.Destroy(go_battleState, 0.6f);
		yield break;
	}

	/// <summary>
	/// Each block checks its effect with owner id. Blocks 5215 and 5253 act on id2, the opponent.
	/// </summary>
	private IEnumerator GetBattleEffect(bool isActor, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		int id = this.ActorId(isActor, false);
		int id2 = this.ActorId(!isActor, false);
		// A part qualifies only if it is above 0. For {3,0,1} the pick is index 0 or 2, lowered by
		// one.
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
		// Picks only parts below the opponent's GetMaxDamagePart. When all are capped, no change
		// is made and no badge appears.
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
		// The empty-list test runs first, so the effect is not checked without a state to remove.
		if (DateFile.instance.battlerStates[id][2].Count > 0 && this.GetGongFaFEffect(253, isActor, id, 0))
		{
			this.RandRemoveBattleState(id, 2, 1);
		}
		// Removes one random entry from the opponent's list 1.
		if (DateFile.instance.battlerStates[id2][1].Count > 0 && this.GetGongFaFEffect(5253, isActor, id, 0))
		{
			this.RandRemoveBattleState(id2, 1, 1);
		}
		// Move cost is only added while the side's list has under 3 entries.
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
		if (this.GetGongFaFEffect(317, isActor, id, 0))
		{
			List<int> list3 = new List<int>();
			// Only injuries with a positive element [1] are candidates. With none, the block does
			// nothing.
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
				// Re-adds the picked injury with its current amount to ActorId(isActor, true),
				// then heals it on id.
				this.AddBattleInjury(isActor, this.ActorId(isActor, true), injuryId, DateFile.instance.battleActorsInjurys[id][injuryId][1]);
				this.GongFaFHeal(isActor, id, -1, injuryId, -1);
				this.ShowBattleState(317, isActor);
			}
		}
		yield break;
	}

	/// <summary>
	/// The fade ignores time scale. ShowBattleRated waits 0.25 s, the length of the scale tween.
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
		// The mask fade starts after 1 s and lasts 0.25 s.
		this.closeButton = false;
		this.battleEndWindow.SetActive(false);
		this.battleWindow.SetActive(false);
		TipsWindow.instance.showTipsTime = -100;
		this.battleEndMask.DOFade(0f, 0.25f).SetDelay(1f).SetEase(Ease.Linear);
		base.StartCoroutine(this.SetBattleEndDone(1f));
		yield break;
	}

	/// <summary>
	/// ResetBattleDate runs after SetupBattleEndEvent.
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
	/// Delays start at 0.25 s and step by 0.1 s per entry equal to 1. With two such entries,
	/// ShowAllGet runs at 0.35 + 0.1 + 0.5 = 0.95 s.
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
		// Field 101 equal to 0 zeroes the fame and prestige texts.
		bool flag = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) == 0;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.battleRatedBack, Vector3.zero, Quaternion.identity);
		gameObject.transform.SetParent(this.battleRatedHolder, false);
		gameObject.name = "RatedIcon," + ratedId;
		gameObject.transform.Find("RatedNameText").GetComponent<Text>().text = DateFile.instance.battleRatedDate[ratedId][0];
		int num = int.Parse(DateFile.instance.battleRatedDate[ratedId][1]);
		gameObject.transform.Find("GongFaExperiencePText").GetComponent<Text>().text = ((num <= 0) ? ((num >= 0) ? "" : "-") : "+") + Mathf.Abs(num) + "%";
		// Fame is enemyLevel squared times field 6. It shows 0 unless positive, and otherwise an
		// integer quotient.
		int num2 = (!flag) ? (enemyLevel * enemyLevel * int.Parse(DateFile.instance.battleRatedDate[ratedId][6])) : 0;
		gameObject.transform.Find("FameText").GetComponent<Text>().text = ((num2 <= 0) ? 0 : ((BattleSystem.defBaseDefScore + num2) / BattleSystem.defBaseDefScore)).ToString() + "%";
		int num3 = int.Parse(DateFile.instance.battleRatedDate[ratedId][3]);
		// A non-negative field 3 is shown as is. A negative value is scaled by its absolute value
		// and by enemyLevel squared.
		if (num3 >= 0)
		{
			gameObject.transform.Find("PrestigeText").GetComponent<Text>().text = ((!flag) ? int.Parse(DateFile.instance.battleRatedDate[ratedId][3]) : 0).ToString();
		}
		else
		{
			int num4 = Mathf.Abs(num3);
			gameObject.transform.Find("PrestigeText").GetComponent<Text>().text = ((!flag) ? (num4 * 2 + enemyLevel * enemyLevel * num4 / BattleSystem.maxDoOtherTime * 5) : 0).ToString();
		}
		// Pops from zero to 1.4, then eases back to 1 over moveRunTime.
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
		// The roll picks the sideways direction of the push.
		if (UnityEngine.Random.Range(0, BattleSystem.attackMaxPower) < BattleSystem.defBaseDetackScore)
		{
			num = -1;
		}
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(240f, 340f) * (float)num, UnityEngine.Random.Range(440f, 540f)));
		// The icon is destroyed after destroyTime, whatever its flight.
		UnityEngine.Object.Destroy(gameObject, destroyTime);
		yield break;
	}

	/// <summary>
	/// Exchanges the ids in slots 0 and index, then reloads the enemy and AI values before the
	/// faces animate.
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
		this.enemyActorFace[0].transform.DOLocalMoveX(0f, 0.6f, false).SetDelay(0.6f).SetEase(Ease.InOutBack);
		this.enemyActorFace[index].transform.DOLocalMoveX(0f, 0.6f, false).SetEase(Ease.InOutBack);
		this.enemy.transform.DOLocalMoveX(0f, 0.6f, false);
		this.ClearAllAnimation(false, false, -1);
		this.PlayAnimation(0, "C_003", false, false, false);
		// The extra turn is allowed only after 2 s plus what ShowBaseGongFaState returns.
		float waitTime2 = 2f + this.ShowBaseGongFaState(false, true);
		yield return new WaitForSeconds(waitTime2);
		this.actorCanGetMoreTurn = true;
		yield break;
	}

	/// <summary>
	/// TimePause runs before SetEventWindow opens event 13209.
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

	/// <summary>
	/// Waits 0.5 s longer than waitTime.
	/// </summary>
	private IEnumerator ShowSecondBattleEvent(float waitTime)
	{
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

	/// <summary>
	/// Like the second event, this waits an extra 0.5 s.
	/// </summary>
	private IEnumerator ShowThirdBattleEvent(float waitTime)
	{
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
