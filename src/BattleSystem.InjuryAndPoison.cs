using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class BattleSystem : MonoBehaviour
{
	private IEnumerator UpdateDamageText(bool isActor, int spriteId, string massage, float size = 1f, bool shake = false)
	{
		return ShowDamageTextTime(damageText, size, spriteId, 0f, isActor, shake, massage);
#if false // copied from another code base (go_actorDamageText, actorPos, actorSprite, battleBottomSprite...); ShowDamageTextTime (BattleSystem.TimingCoroutines.cs) does this work
		battleWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Waits one fixed step after resetting the window position before spawning the text.
		yield return new WaitForFixedUpdate();
		if (isActor)
		{
			GameObject go_damageText = UnityEngine.Object.Instantiate<GameObject>(go_actorDamageText, actorPos);
			// The random delay is one of 0, 0.05 ... 0.95 seconds.
			StartCoroutine(ThrowDamageText(true, go_damageText, (float)UnityEngine.Random.Range(0, 20) * 0.05f));
			Image component = go_damageText.transform.Find("Image").GetComponent<Image>();
			if (spriteId >= 0)
			{
				component.sprite = actorSprite[spriteId];
			}
			else
			{
				component.sprite = battleBottomSprite[-spriteId];
			}
			component.SetNativeSize();
			// Larger text moves its image up 30 units per extra size step, so growth stays above
			// the anchor; the enemy side moves down.
			component.transform.localPosition = new Vector3(0f, (size - 1f) * 30f, 0f);
			component.transform.localScale = new Vector3(size, size, 1f);
			go_damageText.transform.Find("Text").GetComponent<Text>().text = massage;
			yield break;
		}
		GameObject go_damageText2 = UnityEngine.Object.Instantiate<GameObject>(go_enemyDamageText, enemyPos);
		StartCoroutine(ThrowDamageText(false, go_damageText2, (float)UnityEngine.Random.Range(0, 20) * 0.05f));
		Image component2 = go_damageText2.transform.Find("Image").GetComponent<Image>();
		if (spriteId >= 0)
		{
			component2.sprite = enemySprite[spriteId];
		}
		else
		{
			component2.sprite = battleBottomSprite[-spriteId];
		}
		component2.SetNativeSize();
		component2.transform.localPosition = new Vector3(0f, (size - 1f) * -30f, 0f);
		component2.transform.localScale = new Vector3(size, size, 1f);
		go_damageText2.transform.Find("Text").GetComponent<Text>().text = massage;
		yield break;
#endif
	}

	private void RestWindowPosition()
	{
		battleWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	private void AddBattleInjury(bool isActor, int actorId, int injuryId, int injuryPower)
	{
		// An injury already present is strengthened in place instead of being added twice, which
		// Dictionary.Add would reject.
		if (DateFile.instance.battleActorsInjurys[actorId].ContainsKey(injuryId))
		{
			ChangeBattleInjury(actorId, injuryId, injuryPower);
			return;
		}
		// Effect 225 heals the lightest other injury that is weaker than the new one, before the
		// new one is stored.
		if (GetGongFaFEffect(225, isActor, actorId, 0))
		{
			int num = 0;
			int num2 = -1;
			List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[actorId].Keys);
			for (int i = 0; i < list.Count; i++)
			{
				int num3 = list[i];
				if (num3 != injuryId)
				{
					int num4 = DateFile.instance.battleActorsInjurys[actorId][num3][0];
					// The first candidate is taken when num2 is still -1; later ones must be
					// strictly lighter to replace it.
					if ((num4 < num2 || num2 == -1) && num4 < injuryPower)
					{
						num = num3;
						num2 = num4;
					}
				}
			}
			// Injury id 0 doubles as "nothing found", so an injury stored under key 0 is never
			// chosen here.
			if (num != 0)
			{
				GongFaFHeal(isActor, actorId, -1, num, -1);
				ShowBattleState(225, isActor);
			}
		}
		// Both counters start at the same power; ChangeBattleInjury moves them together.
		DateFile.instance.battleActorsInjurys[actorId].Add(injuryId, new int[]
		{
			injuryPower,
			injuryPower
		});
	}

	private void ChangeBattleInjury(int actorId, int injuryId, int value)
	{
		if (!DateFile.instance.battleActorsInjurys[actorId].ContainsKey(injuryId))
		{
			return;
		}
		// The change may not take the second counter below zero, so a large heal only drains what
		// is left.
		value = Mathf.Max(value, -DateFile.instance.battleActorsInjurys[actorId][injuryId][1]);
		int[] array = DateFile.instance.battleActorsInjurys[actorId][injuryId];
		array[0] += value;
		int[] array2 = DateFile.instance.battleActorsInjurys[actorId][injuryId];
		array2[1] += value;
		// An injury whose first counter reaches zero is dropped, so its key no longer counts as
		// present.
		if (DateFile.instance.battleActorsInjurys[actorId][injuryId][0] <= 0)
		{
			DateFile.instance.battleActorsInjurys[actorId].Remove(injuryId);
		}
	}

	private void ChangeDamagePart(bool isActor, int actorId, int typ, int value)
	{
		if (value > 0)
		{
			int maxDamagePart = BattleVaule.instance.GetMaxDamagePart(actorId);
			this.battlerDamagePart[actorId][typ] = Mathf.Min(this.battlerDamagePart[actorId][typ] + value, maxDamagePart);
			if (GetGongFaFEffect(280, isActor, actorId, 0))
			{
				// Effect 280 nudges a random one of four SP slots up or down by one, with even
				// odds.
				ChangeActorSp(isActor, UnityEngine.Random.Range(0, 4), (UnityEngine.Random.Range(0, 100) >= 50) ? -1 : 1);
			}
			int num = this.battlerDamagePart[actorId][typ];
			// A part counts as full at 7 or at the per-fighter maximum, whichever comes first;
			// effect 5297 then resets it to zero.
			if (num >= 7 || num >= maxDamagePart)
			{
				if (GetGongFaFEffect(5297, isActor, actorId, 0))
				{
					this.battlerDamagePart[actorId][typ] = 0;
				}
			}
			this.UpdateDamagePartIcon(actorId);
			return;
		}
		if (value < 0)
		{
			this.battlerDamagePart[actorId][typ] = Mathf.Max(this.battlerDamagePart[actorId][typ] + value, 0);
			this.UpdateDamagePartIcon(actorId);
		}
	}

	private void ChangeQiDamagePart(bool isActor, int attackerId, int deferId, int typ, int value)
	{
		int defEffect = NowDefEffectId(isActor, deferId);
		switch (defEffect)
		{
		case 224:
			if (GetGongFaDefEffect(defEffect, isActor, deferId, 0))
			{
				value = -value;
			}
			break;
		case 5224:
			if (GetGongFaDefEffect(defEffect, isActor, deferId, 0))
			{
				// Reflection swaps attacker and defender and returns, so the original defender
				// takes nothing; this side is not rechecked for 5224.
				ChangeQiDamagePart(!isActor, deferId, attackerId, typ, value);
				return;
			}
			break;
		case 5300:
			if (value > 0 && GetGongFaDefEffect(defEffect, isActor, deferId, 0))
			{
				// Retaliation poisons the attacker in slot 2, scaled by the defender's fourth SP
				// value times six.
				SetPoisonDamage(!isActor, attackerId, 2, UnityEngine.Random.Range(20, 80) + ((!isActor) ? this.enemyGongFaSp[deferId][3] : this.actorGongFaSp[deferId][3]) * 6);
			}
			break;
		}
		if (value > 0)
		{
			int maxQiDamagePart = BattleVaule.instance.GetMaxQiDamagePart(deferId);
			this.battlerQiDamagePart[deferId][typ] = Mathf.Min(this.battlerQiDamagePart[deferId][typ] + value, maxQiDamagePart);
			if (GetGongFaFEffect(5222, !isActor, attackerId, 0))
			{
				List<int> list = new List<int>();
				for (int i = 0; i < 7; i++)
				{
					// Slots 0-2 always qualify; slots 3-6 only when the matching actor data field
					// 31+i is 1, and full slots are skipped.
					if ((i < 3 || i > 6 || int.Parse(DateFile.instance.GetActorDate(deferId, 31 + i, false)) == 1) && this.battlerQiDamagePart[deferId][i] < maxQiDamagePart)
					{
						list.Add(i);
					}
				}
				if (list.Count > 0)
				{
					int index = list[UnityEngine.Random.Range(0, list.Count)];
					this.battlerQiDamagePart[deferId][index] = Mathf.Min(this.battlerQiDamagePart[deferId][index] + 1, maxQiDamagePart);
					ShowBattleState(5222, !isActor);
				}
			}
			if (GetGongFaFEffect(5280, isActor, deferId, 0))
			{
				ChangeActorSp(isActor, UnityEngine.Random.Range(0, 4), (UnityEngine.Random.Range(0, 100) >= 50) ? -1 : 1);
			}
			int num = this.battlerQiDamagePart[deferId][typ];
			// Effect 297 clears a full part the same way 5297 does for outer injury.
			if (num >= 7 || num >= maxQiDamagePart)
			{
				if (GetGongFaFEffect(297, isActor, deferId, 0))
				{
					this.battlerQiDamagePart[deferId][typ] = 0;
				}
			}
			this.UpdateQiDamagePartIcon(deferId);
			return;
		}
		if (value < 0)
		{
			this.battlerQiDamagePart[deferId][typ] = Mathf.Max(this.battlerQiDamagePart[deferId][typ] + value, 0);
			this.UpdateQiDamagePartIcon(deferId);
		}
	}

	private void UpdateDamagePartIcon(int actorId)
	{
		// Any fighter not in the enemy id list is treated as the player's side.
		bool flag = !DateFile.instance.enemyBattlerIdDate.Contains(actorId);
		bool flag2;
		if (flag)
		{
			// Fighters other than the active one share the "other" icon row.
			flag2 = (actorId != this.ActorId(true, false));
			if (flag2)
			{
				for (int i = 0; i < this.otherActorDamagePart.Length; i++)
				{
					if (this.battlerDamagePart[actorId][i] > 0)
					{
						this.otherActorDamagePart[i].SetActive(true);
						// Icon scale grows 0.05 per level from 0.8 and caps at 1.3, reached at
						// level 10; hover size is 0.2 larger.
						float num = 0.8f + Mathf.Min((float)this.battlerDamagePart[actorId][i] * 0.05f, 0.5f);
						this.otherActorDamagePart[i].transform.localScale = new Vector3(num, num, 1f);
						this.otherActorDamagePart[i].GetComponent<PointerEnter>().changeSize = num + 0.2f;
						this.otherActorDamagePart[i].GetComponent<PointerEnter>().restSize = num;
					}
					else
					{
						this.otherActorDamagePart[i].SetActive(false);
					}
				}
				return;
			}
			for (int j = 0; j < this.actorDamagePart.Length; j++)
			{
				if (this.battlerDamagePart[actorId][j] > 0)
				{
					this.actorDamagePart[j].SetActive(true);
					float num2 = 0.8f + Mathf.Min((float)this.battlerDamagePart[actorId][j] * 0.05f, 0.5f);
					this.actorDamagePart[j].transform.localScale = new Vector3(num2, num2, 1f);
					this.actorDamagePart[j].GetComponent<PointerEnter>().changeSize = num2 + 0.2f;
					this.actorDamagePart[j].GetComponent<PointerEnter>().restSize = num2;
				}
				else
				{
					this.actorDamagePart[j].SetActive(false);
				}
			}
			return;
		}
		else
		{
			flag2 = (actorId != this.ActorId(false, false));
			if (flag2)
			{
				for (int k = 0; k < this.otherEnemyDamagePart.Length; k++)
				{
					if (this.battlerDamagePart[actorId][k] > 0)
					{
						this.otherEnemyDamagePart[k].SetActive(true);
						float num3 = 0.8f + Mathf.Min((float)this.battlerDamagePart[actorId][k] * 0.05f, 0.5f);
						this.otherEnemyDamagePart[k].transform.localScale = new Vector3(num3, num3, 1f);
						this.otherEnemyDamagePart[k].GetComponent<PointerEnter>().changeSize = num3 + 0.2f;
						this.otherEnemyDamagePart[k].GetComponent<PointerEnter>().restSize = num3;
					}
					else
					{
						this.otherEnemyDamagePart[k].SetActive(false);
					}
				}
				return;
			}
			for (int l = 0; l < this.enemyDamagePart.Length; l++)
			{
				if (this.battlerDamagePart[actorId][l] > 0)
				{
					this.enemyDamagePart[l].SetActive(true);
					float num4 = 0.8f + Mathf.Min((float)this.battlerDamagePart[actorId][l] * 0.05f, 0.5f);
					this.enemyDamagePart[l].transform.localScale = new Vector3(num4, num4, 1f);
					this.enemyDamagePart[l].GetComponent<PointerEnter>().changeSize = num4 + 0.2f;
					this.enemyDamagePart[l].GetComponent<PointerEnter>().restSize = num4;
				}
				else
				{
					this.enemyDamagePart[l].SetActive(false);
				}
			}
			return;
		}
	}

	private void UpdateQiDamagePartIcon(int actorId)
	{
		bool flag = !DateFile.instance.enemyBattlerIdDate.Contains(actorId);
		bool flag2;
		if (flag)
		{
			flag2 = (actorId != this.ActorId(true, false));
			if (flag2)
			{
				for (int i = 0; i < this.otherActorQiDamagePart.Length; i++)
				{
					if (this.battlerQiDamagePart[actorId][i] > 0)
					{
						this.otherActorQiDamagePart[i].SetActive(true);
						float num = 0.8f + Mathf.Min((float)this.battlerQiDamagePart[actorId][i] * 0.05f, 0.5f);
						this.otherActorQiDamagePart[i].transform.localScale = new Vector3(num, num, 1f);
						this.otherActorQiDamagePart[i].GetComponent<PointerEnter>().changeSize = num + 0.2f;
						this.otherActorQiDamagePart[i].GetComponent<PointerEnter>().restSize = num;
					}
					else
					{
						this.otherActorQiDamagePart[i].SetActive(false);
					}
				}
				return;
			}
			for (int j = 0; j < this.actorQiDamagePart.Length; j++)
			{
				if (this.battlerQiDamagePart[actorId][j] > 0)
				{
					this.actorQiDamagePart[j].SetActive(true);
					float num2 = 0.8f + Mathf.Min((float)this.battlerQiDamagePart[actorId][j] * 0.05f, 0.5f);
					this.actorQiDamagePart[j].transform.localScale = new Vector3(num2, num2, 1f);
					this.actorQiDamagePart[j].GetComponent<PointerEnter>().changeSize = num2 + 0.2f;
					this.actorQiDamagePart[j].GetComponent<PointerEnter>().restSize = num2;
				}
				else
				{
					this.actorQiDamagePart[j].SetActive(false);
				}
			}
			return;
		}
		else
		{
			flag2 = (actorId != this.ActorId(false, false));
			if (flag2)
			{
				for (int k = 0; k < this.otherEnemyQiDamagePart.Length; k++)
				{
					if (this.battlerQiDamagePart[actorId][k] > 0)
					{
						this.otherEnemyQiDamagePart[k].SetActive(true);
						float num3 = 0.8f + Mathf.Min((float)this.battlerQiDamagePart[actorId][k] * 0.05f, 0.5f);
						this.otherEnemyQiDamagePart[k].transform.localScale = new Vector3(num3, num3, 1f);
						this.otherEnemyQiDamagePart[k].GetComponent<PointerEnter>().changeSize = num3 + 0.2f;
						this.otherEnemyQiDamagePart[k].GetComponent<PointerEnter>().restSize = num3;
					}
					else
					{
						this.otherEnemyQiDamagePart[k].SetActive(false);
					}
				}
				return;
			}
			for (int l = 0; l < this.enemyQiDamagePart.Length; l++)
			{
				if (this.battlerQiDamagePart[actorId][l] > 0)
				{
					this.enemyQiDamagePart[l].SetActive(true);
					float num4 = 0.8f + Mathf.Min((float)this.battlerQiDamagePart[actorId][l] * 0.05f, 0.5f);
					this.enemyQiDamagePart[l].transform.localScale = new Vector3(num4, num4, 1f);
					this.enemyQiDamagePart[l].GetComponent<PointerEnter>().changeSize = num4 + 0.2f;
					this.enemyQiDamagePart[l].GetComponent<PointerEnter>().restSize = num4;
				}
				else
				{
					this.enemyQiDamagePart[l].SetActive(false);
				}
			}
			return;
		}
	}

	private void UpdatePoisonIcon(bool isActor, int typ, int value)
	{
		// Slots past the turn table are ignored; -1 passes this check and means refresh every
		// slot.
		if (typ >= this.maxPoisonTrun.Length)
		{
			return;
		}
		int actorId = this.ActorId(isActor, false);
		if (isActor)
		{
			if (typ == -1)
			{
				for (int i = 0; i < this.actorPoisonTrunText.Length; i++)
				{
					int num = ActorMenu.instance.Poison(actorId, i, true);
					int num2 = ActorMenu.instance.MaxPoison(actorId, i);
					this.actorPoisonIcon[i].SetActive(num >= num2);
					// A full refresh resets every countdown regardless of poison level.
					this.actorPoisonTrun[i] = this.maxPoisonTrun[i];
					this.actorPoisonTrunText[i].text = this.actorPoisonTrun[i].ToString();
				}
				return;
			}
			int num3 = ActorMenu.instance.Poison(actorId, typ, true);
			int num4 = ActorMenu.instance.MaxPoison(actorId, typ);
			bool flag = num3 >= num4;
			if (flag)
			{
				if (value > 0)
				{
					int[] array = this.actorPoisonTrun;
					int num5 = typ;
					// While poison is full, each positive tick counts down; at zero the countdown
					// restarts and the poison effect fires.
					array[num5] -= value;
					if (this.actorPoisonTrun[typ] <= 0)
					{
						this.actorPoisonTrun[typ] = this.maxPoisonTrun[typ];
						SetPoisonEffect(isActor, actorId, typ, 0, true);
					}
				}
			}
			else
			{
				// Poison under the cap keeps its countdown at full, so it starts fresh once the
				// cap is reached.
				this.actorPoisonTrun[typ] = this.maxPoisonTrun[typ];
			}
			this.actorPoisonIcon[typ].SetActive(flag);
			this.actorPoisonTrunText[typ].text = this.actorPoisonTrun[typ].ToString();
			return;
		}
		else
		{
			if (typ == -1)
			{
				for (int j = 0; j < this.enemyPoisonTrunText.Length; j++)
				{
					int num6 = ActorMenu.instance.Poison(actorId, j, true);
					int num7 = ActorMenu.instance.MaxPoison(actorId, j);
					this.enemyPoisonIcon[j].SetActive(num6 >= num7);
					this.enemyPoisonTrun[j] = this.maxPoisonTrun[j];
					this.enemyPoisonTrunText[j].text = this.enemyPoisonTrun[j].ToString();
				}
				return;
			}
			int num8 = ActorMenu.instance.Poison(actorId, typ, true);
			int num9 = ActorMenu.instance.MaxPoison(actorId, typ);
			bool flag2 = num8 >= num9;
			if (flag2)
			{
				if (value > 0)
				{
					int[] array2 = this.enemyPoisonTrun;
					int num10 = typ;
					array2[num10] -= value;
					if (this.enemyPoisonTrun[typ] <= 0)
					{
						this.enemyPoisonTrun[typ] = this.maxPoisonTrun[typ];
						SetPoisonEffect(isActor, actorId, typ, 0, true);
					}
				}
			}
			else
			{
				this.enemyPoisonTrun[typ] = this.maxPoisonTrun[typ];
			}
			this.enemyPoisonIcon[typ].SetActive(flag2);
			this.enemyPoisonTrunText[typ].text = this.enemyPoisonTrun[typ].ToString();
			return;
		}
	}

	private int SetPoisonEffect(bool isActor, int actorId, int poisonId, int changeValue = 0, bool inBattle = true)
	{
		int num = ActorMenu.instance.Poison(actorId, poisonId, true);
		int num2 = ActorMenu.instance.MaxPoison(actorId, poisonId);
		// Below the cap the poison has no effect and the change value comes back unchanged; only a
		// full poison bar triggers anything.
		if (num < num2)
		{
			return changeValue;
		}
		int actorId2 = this.ActorId(!isActor, false);
		int num3 = -1;
		int num4 = 0;
		int num5 = 10;
		int num6 = 100;
		// Scale is current poison as a percent of its cap, limited to 500; e.g. 300 of a 200 cap
		// gives 150, and an empty cap counts as 1 to avoid dividing by zero.
		int num7 = Mathf.Min(num * 100 / Mathf.Max(num2, 1), 500);
		if (inBattle)
		{
			if (GetGongFaFEffect(294, !isActor, actorId2, 0))
			{
				num6 += 50;
			}
			if (GetGongFaFEffect(5220, isActor, actorId, 0))
			{
				num6 -= 50;
			}
		}
		// The percentage modifiers apply to the capped scale, so with both effects 294 and 5220
		// active the scale is unchanged.
		num7 = num7 * num6 / 100;
		switch (poisonId)
		{
		case 0:
			num3 = 0;
			// Tier is scale/150 kept within 1..3, so scale 100 still gives tier 1 and 450 or more
			// gives tier 3.
			num4 = 48 + Mathf.Clamp(num7 / 150, 1, 3);
			ShowBattleState(10101, isActor);
			break;
		case 1:
			num3 = 1;
			num4 = 51 + Mathf.Clamp(num7 / 150, 1, 3);
			ShowBattleState(10102, isActor);
			break;
		case 2:
		{
			num5 = 20;
			List<int> list = new List<int>();
			List<int> list2 = new List<int>(DateFile.instance.battleActorsInjurys[actorId].Keys);
			for (int i = 0; i < list2.Count; i++)
			{
				if (int.Parse(DateFile.instance.injuryDate[list2[i]][2]) > 0)
				{
					list.Add(list2[i]);
				}
			}
			if (list.Count > 0)
			{
				int num8 = Mathf.Min(list.Count, 3);
				for (int j = 0; j < num8; j++)
				{
					// Each pick is removed so one injury is raised at most once per trigger, up to
					// three injuries.
					int num9 = list[UnityEngine.Random.Range(0, list.Count)];
					list.Remove(num9);
					// The injury grows by its current level times a tenth of the scale as a
					// percent; e.g. level 40 at scale 200 adds 40*20/100 = 8.
					ChangeBattleInjury(actorId, num9, DateFile.instance.battleActorsInjurys[actorId][num9][0] * (num7 / 10) / 100);
				}
				ShowBattleState(10103, isActor);
				UpdateActorHpSpBar(0, isActor, true, false);
			}
			break;
		}
		case 3:
		{
			num5 = 20;
			List<int> list3 = new List<int>();
			List<int> list4 = new List<int>(DateFile.instance.battleActorsInjurys[actorId].Keys);
			for (int k = 0; k < list4.Count; k++)
			{
				if (int.Parse(DateFile.instance.injuryDate[list4[k]][1]) > 0)
				{
					list3.Add(list4[k]);
				}
			}
			if (list3.Count > 0)
			{
				int num10 = Mathf.Min(list3.Count, 3);
				for (int l = 0; l < num10; l++)
				{
					int num11 = list3[UnityEngine.Random.Range(0, list3.Count)];
					list3.Remove(num11);
					ChangeBattleInjury(actorId, num11, DateFile.instance.battleActorsInjurys[actorId][num11][0] * (num7 / 10) / 100);
				}
				ShowBattleState(10104, isActor);
				UpdateActorHpSpBar(0, isActor, true, false);
			}
			break;
		}
		case 4:
			num5 = 60;
			// The change is scaled down by scale/5 percent but keeps at least 10 percent; e.g.
			// scale 250 keeps 50 percent.
			changeValue = changeValue * Mathf.Max(100 - num7 / 5, 10) / 100;
			if (inBattle)
			{
				ShowBattleState(10105, isActor);
			}
			break;
		case 5:
			num5 = 60;
			changeValue = changeValue * Mathf.Max(100 - num7 / 5, 10) / 100;
			if (inBattle)
			{
				ShowBattleState(10106, isActor);
			}
			break;
		}
		if (inBattle)
		{
			// Residual poison added back is this percent of the current poison, computed from the
			// raw amount, not the capped scale.
			int num12 = num * num5 / 100;
			if (GetGongFaFEffect(5294, !isActor, actorId2, 0))
			{
				num12 = num12 * 150 / 100;
			}
			if (GetGongFaFEffect(277, !isActor, actorId2, 0))
			{
				ChangeActorSp(!isActor, 3, 1);
			}
			if (GetGongFaFEffect(5277, isActor, actorId, 0))
			{
				ChangeActorSp(isActor, 3, 1);
			}
			if (GetGongFaFEffect(288, !isActor, actorId2, 0))
			{
				ChangeBugSize(!isActor, 1);
			}
			if (GetGongFaFEffect(5288, isActor, actorId, 0))
			{
				ChangeBugSize(isActor, 1);
			}
			// The poison table's second column picks which poison slot receives the residual
			// amount.
			SetPoisonDamage(isActor, actorId, int.Parse(DateFile.instance.poisonDate[poisonId][1]), num12);
			if (num3 != -1)
			{
				SetRealDamage(isActor, num3, num4, num7, actorId, mediumSize, true);
			}
		}
		return changeValue;
	}

	private void SetPoisonDamage(bool isActor, int actorId, int typ, int value)
	{
		int num = 100;
		if (value > 0)
		{
			int num2 = NowDefEffectId(isActor, actorId);
			switch (num2)
			{
			case 274:
				if (GetGongFaDefEffect(num2, isActor, actorId, 0))
				{
					num -= 40;
				}
				break;
			case 5226:
				// Effect 5226 blocks a dose no larger than the poison already in that slot.
				if (GetGongFaDefEffect(num2, isActor, actorId, 0) && value <= DateFile.instance.battleActorsPoisons[actorId][typ])
				{
					value = 0;
					ShowBattleState(num2, isActor);
				}
				break;
			}
			if (GetGongFaFEffect(220, isActor, actorId, 0))
			{
				num -= 40;
			}
			// Reductions stack to at most 80 percent, always leaving at least 20 percent of the
			// poison.
			value = value * Mathf.Max(num, 20) / 100;
			string massage = DateFile.instance.SetColoer(20004, value.ToString(), false);
			// Negative sprite ids select the shared bottom sprite table, so slot typ maps to index
			// typ+1.
			StartCoroutine(UpdateDamageText(isActor, -(typ + 1), massage, smallSize, true));
		}
		int[] array = DateFile.instance.battleActorsPoisons[actorId];
		int num3 = typ;
		array[num3] += value;
		// Negative input can lower the stored poison but never below zero.
		DateFile.instance.battleActorsPoisons[actorId][typ] = Mathf.Max(DateFile.instance.battleActorsPoisons[actorId][typ], 0);
		UpdatePoisonIcon(isActor, typ, 0);
	}

	public int NowDefEffectId(bool isActor, int actorId)
	{
		// Only the currently active fighter has a defence effect; others always get 0.
		if (actorId != this.ActorId(isActor, false))
		{
			return 0;
		}
		return isActor ? BattleVaule.instance.actorDefGongFa[2] : BattleVaule.instance.enemyDefGongFa[2];
	}

	public int GetDefEffectId(int defActorId, int defGongFaId)
	{
		int num = DateFile.instance.GetGongFaFTyp(defActorId, defGongFaId);
		// Type 2 and negative types have no defence effect; others read the gong fa table column
		// 103 plus the type.
		if (num >= 0 && num != 2)
		{
			return int.Parse(DateFile.instance.gongFaDate[defGongFaId][103 + num]);
		}
		return 0;
	}
}
