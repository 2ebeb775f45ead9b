/*
 * Handles a battler using a martial technique, from paying its cost to resolving its effect, with
 * every method serving either side through the isActor flag. SetUseGongFa records the chosen
 * technique for that side and pays for it in magic, strength, action-cost icons, move cost and bug
 * size, using the per-type counts from GetGongFaNeedCost. UpdateGongFaUseTime counts a side's
 * windup timer down on each call, and when it reaches zero it moves the pending id into the
 * now-using field before UseGongFa resolves it. UseGongFa branches on column 6 of the technique's
 * gongFaDate row into an attack branch, a movement branch or a defence branch. The name banner and
 * the two timer-bar images are UI state shared by the show, close and timer methods.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour
{
	/// <summary>
	/// 获取武功需要的每个气劲数
	/// </summary>
	private Dictionary<int, int> GetGongFaNeedCost(bool isActor, int gongFaId)
	{
		// Both the 302 and 241 checks are made for this battler on its own side.
		int actorId = ActorId(isActor, false);
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		// Columns 11 to 13 of the technique row each hold a "type|count" pair, so a technique can
		// need up to three cost types. Entries with a count of 0 or less are left out of the
		// result.
		for (int i = 0; i < 3; i++)
		{
			// This line and the next split the same column and parse its two halves. A column with
			// no '|' or a non-numeric half throws.
			int costType = int.Parse(DateFile.instance.gongFaDate[gongFaId][11 + i].Split('|')[0]);
			int costCount = int.Parse(DateFile.instance.gongFaDate[gongFaId][11 + i].Split('|')[1]);
			if (costCount > 0)
			{
				// Each matching effect takes one off the count but never drops it below 1. For
				// example, an entry "3|2" with effect 241 active gives 1, and the floor keeps it
				// at 1 if later reductions also apply.
				if (costType == 0 || costType == 1 || costType == 2)
				{
					if (GetGongFaFEffect(302, isActor, actorId, 0))
					{
						costCount = Mathf.Max(costCount - 1, 1);
					}
				}
				if (costType == 3 || costType == 4 || costType == 5)
				{
					if (GetGongFaFEffect(241, isActor, actorId, 0))
					{
						costCount = Mathf.Max(costCount - 1, 1);
					}
				}
                // For the player side this reduction applies to every cost type, not just one
                // group, and it also stops at 1.
                if (StartBattle.instance.enemyTeamId == 4)
                {
                    if (isActor)
                    {
                        costCount = Mathf.Max(costCount - 2, 1);
                    }
                }
				if (costType == 6 || costType == 7 || costType == 8)
				{
					if (GetGongFaFEffect(308, isActor, actorId, 0))
					{
						costCount = Mathf.Max(costCount - 1, 1);
					}
				}
				// Dictionary.Add throws ArgumentException when two of the three columns name the
				// same cost type, so each cost type may appear at most once per row.
				dictionary.Add(costType, costCount);
			}
		}
		return dictionary;
	}


	/// <summary>
	/// 根据气劲值设置武功图标是否能使用
	/// </summary>
	private void SetGongFaToggleCanUse()
	{
		// Each child's name must contain a comma with the gongFaId after it, and the child must
		// have a "GongFaIcon,<id>" sub-object, or the parse or Find call fails.
		for (int holderIndex = 0; holderIndex < this.actorGongFaHolder.Length; holderIndex++)
		{
			for (int i = 0; i < this.actorGongFaHolder[holderIndex].childCount; i++)
			{
				Transform child = this.actorGongFaHolder[holderIndex].GetChild(i);
				int gongFaId = int.Parse(child.name.Split(',')[1]);
				// Only the player side's icons are updated. Each button's interactable flag
				// follows GongFaCanUse checked against the player's current cost pool.
				child.Find("GongFaIcon," + gongFaId).GetComponent<Button>().interactable = this.GongFaCanUse(true, gongFaId, this.GetActorCost(true));
			}
		}
	}


	/// <summary>
	/// Records the chosen technique for a side and pays all of its costs at once. Resolving the
	/// technique happens later, in UseGongFa.
	/// </summary>
	public void SetUseGongFa(bool isActor, int gongFaId)
	{
		if (isActor)
		{
			this.actorNeedUseGongFa = gongFaId;
			// When enemyTeamId is 2, choosing a technique also resumes time and closes teaching
			// windows 4, 5 and 6.
			if (StartBattle.instance.enemyTeamId == 2)
			{
				this.TimeGo();
				Teaching.instance.RemoveTeachingWindow(4);
				Teaching.instance.RemoveTeachingWindow(5);
				Teaching.instance.RemoveTeachingWindow(6);
			}
		}
		else
		{
			this.enemyNeedUseGongFa = gongFaId;
		}
		// Magic and strength are passed in negated, so the amounts returned by the two
		// SetGongFaNeed helpers are taken off the side's pools.
		this.UpdateMagic(isActor, -this.SetGongFaNeedMagic(isActor, gongFaId));
		this.UpdateStrength(isActor, -this.SetGongFaNeedStrength(isActor, gongFaId));
		int actorId = this.ActorId(isActor, false);
		List<int> removeCostIds = new List<int>();
		// The icon ids are copied into a list so the loops below can index them while
		// RemoveActionCostIcon later changes the dictionary.
		List<int> costIds;
		if (!isActor)
		{
			costIds = new List<int>(this.enemyActionCost.Keys);
		}
		else
		{
			costIds = new List<int>(this.actorActionCost.Keys);
		}
		Dictionary<int, int> gongFaNeedCost = this.GetGongFaNeedCost(isActor, gongFaId);
		List<int> needCostTypes = new List<int>(gongFaNeedCost.Keys);
		// For each needed type, icons are taken in key order until the count is met. With a need
		// of {3:2} and icons {10:3, 11:1, 12:3, 13:3}, ids 10 and 12 are chosen and 13 stays. When
		// fewer matching icons exist than needed, only the ones found are removed, and nothing
		// fails.
		for (int i = 0; i < needCostTypes.Count; i++)
		{
			int costType = needCostTypes[i];
			int needCount = gongFaNeedCost[costType];
			if (isActor)
			{
				for (int j = 0; j < costIds.Count; j++)
				{
					if (needCount <= 0)
					{
						break;
					}
					if (this.actorActionCost[costIds[j]] == costType)
					{
						removeCostIds.Add(costIds[j]);
						needCount--;
					}
				}
			}
			else
			{
				for (int k = 0; k < costIds.Count; k++)
				{
					if (needCount <= 0)
					{
						break;
					}
					if (this.enemyActionCost[costIds[k]] == costType)
					{
						removeCostIds.Add(costIds[k]);
						needCount--;
					}
				}
			}
		}
		if (removeCostIds.Count > 0)
		{
			// With effect 5211, one randomly chosen icon from the removal list is kept. The count
			// is checked again because the list can then be empty.
			if (this.GetGongFaFEffect(5211, isActor, actorId, 0))
			{
				removeCostIds.Remove(removeCostIds[UnityEngine.Random.Range(0, removeCostIds.Count)]);
			}
			if (removeCostIds.Count > 0)
			{
				this.RemoveActionCostIcon(isActor, removeCostIds);
			}
		}
		// Column 40 sets how many times one move cost is removed, and column 39 is taken off the
		// side's bug size.
		int reduceMoveCount = int.Parse(DateFile.instance.gongFaDate[gongFaId][40]);
		if (reduceMoveCount > 0)
		{
			for (int l = 0; l < reduceMoveCount; l++)
			{
				this.RemoveMoveCost(isActor, 0, false);
			}
		}
		this.ChangeBugSize(isActor, -int.Parse(DateFile.instance.gongFaDate[gongFaId][39]));
	}


	/// <summary>
	/// Starts the visible part of a technique by applying opening effects, showing the name banner
	/// and playing the start animation, which is named with the "_0" suffix.
	/// </summary>
	private void UseGongFaStart(bool isActor, int gongFaId)
	{
		int actorId = this.ActorId(isActor, false);
		// The 207 and 5207 effects apply only when column 6 is 1, the same value UseGongFa sends
		// to its attack branch, and they act on the opponent (!isActor). 5207 removes three random
		// cost icons from the opponent.
		if (int.Parse(DateFile.instance.gongFaDate[gongFaId][6]) == 1)
		{
			if (this.GetGongFaFEffect(207, isActor, actorId, 0))
			{
				this.ChangeMoveCost(!isActor, -1, BattleSystem.defBaseDetackScore, false);
			}
			if (this.GetGongFaFEffect(5207, isActor, actorId, 0))
			{
				this.RandRemoveCostIcon(!isActor, 3);
			}
		}
		if (this.GetGongFaFEffect(251, isActor, actorId, 0))
		{
			this.ShowBattleState(251, isActor);
		}
		if (this.GetGongFaFEffect(5251, isActor, actorId, 0))
		{
			this.ShowBattleState(5251, isActor);
		}
		this.ShowGongFaName(isActor, gongFaId);
		this.PlayAnimation(0, this.GetGongFaStartAnimation(isActor, gongFaId, "_0"), false, isActor, false);
	}


	/// <summary>
	/// 武功名动画出
	/// </summary>
	private void ShowGongFaName(bool isActor, int gongFaId)
	{
		// Every Graphic under the banner is collected once and used for both fades. Unity's
		// GetComponentsInChildren also returns the banner's own components.
		if (isActor)
		{
			Component[] componentsInChildren = this.actorGongFaNameBack.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					((Graphic)component).CrossFadeAlpha(0f, 0f, false);
				}
			}
			// Both timer-bar fills and the power text's scale are reset, so a new technique never
			// shows the previous one's progress or power.
			this.actorUseGongFaTimeBar[0].fillAmount = 0f;
			this.actorUseGongFaTimeBar[1].fillAmount = 0f;
			this.actorGongFaPowerText.transform.localScale = new Vector3(0f, 0f, 1f);
			this.actorGongFaName.text = DateFile.instance.gongFaDate[gongFaId][0];
			// The banner grows to full scale with an overshooting ease over moveTime while its
			// graphics fade from alpha 0 to 1 over colseGongFaNameTime. The zero-duration fade
			// above makes them start invisible.
			this.actorGongFaNameBack.DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveTime).SetEase(Ease.OutBack);
			foreach (Component component2 in componentsInChildren)
			{
				if (component2 is Graphic)
				{
					((Graphic)component2).CrossFadeAlpha(1f, BattleSystem.colseGongFaNameTime, false);
				}
			}
		}
		else
		{
			Component[] componentsInChildren = this.enemyGongFaNameBack.GetComponentsInChildren<Component>();
			foreach (Component component3 in componentsInChildren)
			{
				if (component3 is Graphic)
				{
					((Graphic)component3).CrossFadeAlpha(0f, 0f, false);
				}
			}
			this.enemyUseGongFaTimeBar[0].fillAmount = 0f;
			// The second bar copies the first, which has just been set to 0, so both end at 0 as
			// on the player side.
			this.enemyUseGongFaTimeBar[1].fillAmount = this.enemyUseGongFaTimeBar[0].fillAmount;
			this.enemyGongFaPowerText.transform.localScale = new Vector3(0f, 0f, 1f);
			this.enemyGongFaName.text = DateFile.instance.gongFaDate[gongFaId][0];
			this.enemyGongFaNameBack.DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveTime).SetEase(Ease.OutBack);
			foreach (Component component4 in componentsInChildren)
			{
				if (component4 is Graphic)
				{
					((Graphic)component4).CrossFadeAlpha(1f, BattleSystem.colseGongFaNameTime, false);
				}
			}
		}
	}


	/// <summary>
	/// 武功名动画入
	/// </summary>
	private void CloseGongFaName(bool isActor)
	{
		// This mirrors ShowGongFaName with the durations swapped. The scale uses
		// colseGongFaNameTime and the fade uses moveTime, and the power panel shrinks away in 0.1
		// seconds.
		if (isActor)
		{
			this.actorGongFaPowerBack.DOScale(new Vector3(0f, 0f, 1f), 0.1f);
			// Only x is scaled to 0, so the banner collapses sideways while keeping its height.
			this.actorGongFaNameBack.DOScale(new Vector3(0f, 1f, 1f), BattleSystem.colseGongFaNameTime).SetEase(Ease.OutBack);
			Component[] componentsInChildren = this.actorGongFaNameBack.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					((Graphic)component).CrossFadeAlpha(0f, BattleSystem.moveTime, false);
				}
			}
		}
		else
		{
			this.enemyGongFaPowerBack.DOScale(new Vector3(0f, 0f, 1f), 0.1f);
			this.enemyGongFaNameBack.DOScale(new Vector3(0f, 1f, 1f), BattleSystem.colseGongFaNameTime).SetEase(Ease.OutBack);
			Component[] componentsInChildren2 = this.enemyGongFaNameBack.GetComponentsInChildren<Component>();
			foreach (Component component2 in componentsInChildren2)
			{
				if (component2 is Graphic)
				{
					((Graphic)component2).CrossFadeAlpha(0f, BattleSystem.moveTime, false);
				}
			}
		}
	}


	/// <summary>
	/// 修改武功出招时间
	/// </summary>
	private void UpdateGongFaUseTime(bool isActor)
	{
		// Takes this side's using speed off the remaining windup time on each call, so the number
		// of calls to reach zero is about the max time divided by that speed.
		int actorId = this.ActorId(isActor, false);
		if (isActor)
		{
			this.actorUseGongFaTime -= BattleVaule.instance.GetGongFaUseingSpeed(actorId);
			// The fill is the part of the windup that has passed. For example, with a max of 100
			// and 30 remaining, the fill is 0.7.
			this.actorUseGongFaTimeBar[0].fillAmount = (this.actorUseGongFaMaxTime - this.actorUseGongFaTime) / this.actorUseGongFaMaxTime;
			this.actorUseGongFaTimeBar[1].fillAmount = this.actorUseGongFaTimeBar[0].fillAmount;
			// The pending id is cleared before UseGongFa is called, so the next call with time at
			// or below 0 does not fire the technique again. An id of 0 means nothing is pending.
			if (this.actorUseGongFaId > 0 && this.actorUseGongFaTime <= 0f)
			{
				this.actorNowUseingGongFa = this.actorUseGongFaId;
				this.actorUseGongFaId = 0;
				this.UseGongFa(isActor, this.actorNowUseingGongFa);
			}
		}
		else
		{
			this.enemyUseGongFaTime -= BattleVaule.instance.GetGongFaUseingSpeed(actorId);
			this.enemyUseGongFaTimeBar[0].fillAmount = (this.enemyUseGongFaMaxTime - this.enemyUseGongFaTime) / this.enemyUseGongFaMaxTime;
			this.enemyUseGongFaTimeBar[1].fillAmount = this.enemyUseGongFaTimeBar[0].fillAmount;
			if (this.enemyUseGongFaId > 0 && this.enemyUseGongFaTime <= 0f)
			{
				this.enemyNowUseingGongFa = this.enemyUseGongFaId;
				this.enemyUseGongFaId = 0;
				this.UseGongFa(isActor, this.enemyNowUseingGongFa);
			}
		}
	}


	/// <summary>
	/// 设置武功出招时间
	/// </summary>
	private void ChangeGongFaUseTime(bool isActor, float value)
	{
		if (isActor)
		{
			// The clamp keeps the time between 1 and the max, so setting the time alone can never
			// fire the technique, because UpdateGongFaUseTime fires only at 0 or less. For
			// example, a value of 0 becomes 1, and with a max of 100 the fill is 0.99.
			this.actorUseGongFaTime = Mathf.Clamp(value, 1f, (float)this.actorUseGongFaMaxTime);
			this.actorUseGongFaTimeBar[0].fillAmount = (this.actorUseGongFaMaxTime - this.actorUseGongFaTime) / this.actorUseGongFaMaxTime;
			this.actorUseGongFaTimeBar[1].fillAmount = this.actorUseGongFaTimeBar[0].fillAmount;
		}
		else
		{
			this.enemyUseGongFaTime = Mathf.Clamp(value, 1f, (float)this.enemyUseGongFaMaxTime);
			this.enemyUseGongFaTimeBar[0].fillAmount = (this.enemyUseGongFaMaxTime - this.enemyUseGongFaTime) / this.enemyUseGongFaMaxTime;
			this.enemyUseGongFaTimeBar[1].fillAmount = this.enemyUseGongFaTimeBar[0].fillAmount;
		}
	}


	/// <summary>
	/// Resolves a technique once its windup has finished. Shared effects run first (qi backlash,
	/// mianQi, the max-level record and effect 5235), and then column 6 picks the attack, movement
	/// or defence handling. Any other column 6 value ends after the shared part.
	/// </summary>
	private void UseGongFa(bool isActor, int gongFaId)
	{
		// Time is stopped first, so the effects below all resolve within one frozen step.
		this.StopGongFaTime(true);
		int mianQiValue = 0;
		int actorId = this.ActorId(isActor, false);
		int enemyId = this.ActorId(!isActor, true);
		int gongFaLevel = int.Parse(DateFile.instance.gongFaDate[gongFaId][2]);
		int power = int.Parse(DateFile.instance.gongFaDate[gongFaId][7]);
		int actorQiTyp = DateFile.instance.GetActorQiTyp(actorId);
		// The backlash applies when the user's current qi state row (column 5) matches the
		// technique's column 4. It hurts the user, not the opponent.
		if (int.Parse(DateFile.instance.qiValueStateDate[actorQiTyp][5]) == int.Parse(DateFile.instance.gongFaDate[gongFaId][4]))
		{
			string[] injuryParts = DateFile.instance.gongFaDate[gongFaId][69].Split('|');
			// One body part is picked at random from the '|' list in column 69. The injury list
			// for that part is then read at column defBaseDefScore plus the qi state's column 103
			// value.
			int injuryPart = int.Parse(injuryParts[UnityEngine.Random.Range(0, injuryParts.Length)]);
			int qiInjurySize = int.Parse(DateFile.instance.qiValueStateDate[actorQiTyp][103]);
			List<string> injuryTypes = new List<string>(DateFile.instance.bodyInjuryDate[injuryPart][defBaseDefScore + qiInjurySize].Split('|'));
			int randomAddInjuryTyp = int.Parse(injuryTypes[UnityEngine.Random.Range(0, injuryTypes.Count)]);
			// Random.Range with ints leaves out its upper bound, so the multiplier is at most 200.
			// The same amount is added to the mianQi total below.
			int qiDamage = power * UnityEngine.Random.Range(BattleSystem.attackMaxPower, 201);
			mianQiValue += qiDamage;
			// A size value of 2 picks mediumSize, 3 picks largeSize, and anything else picks
			// smallSize.
			this.SetRealDamage(isActor, 1, randomAddInjuryTyp, qiDamage, actorId, (qiInjurySize == 2) ? this.mediumSize : ((qiInjurySize == 3) ? this.largeSize : this.smallSize), false);
			this.ShowBattleState(10009, isActor);
		}
		bool fPowerMatched = false;
		// Only the list at key 0 of the equipped techniques is scanned, and only entries whose
		// FTyp is 1. Their power row id is read from column 103 + 1, which is 104.
		Dictionary<int, int[]> actorEquipGongFa = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
		for (int j = 0; j < actorEquipGongFa[0].Length; j++)
		{
			int equipGongFaId = actorEquipGongFa[0][j];
			if (equipGongFaId > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, equipGongFaId);
				if (gongFaFTyp == 1)
				{
					int fPowerId = int.Parse(DateFile.instance.gongFaDate[equipGongFaId][103 + gongFaFTyp]);
					int id = int.Parse(DateFile.instance.gongFaFPowerDate[fPowerId][301]);
					// Both checks can hit for the same equipped technique, each adding its own
					// roll of power times up to 100. A column 302 value of 6 matches any
					// technique, and a value of -1 turns that check off.
					if (id != 0 && int.Parse(DateFile.instance.gongFaDate[gongFaId][3]) == id)
					{
						fPowerMatched = true;
						mianQiValue += power * UnityEngine.Random.Range(BattleSystem.defBaseDetackScore, 101);
					}
					int fPowerType = int.Parse(DateFile.instance.gongFaFPowerDate[fPowerId][302]);
					if (fPowerType != -1 && (int.Parse(DateFile.instance.gongFaDate[gongFaId][4]) == fPowerType || fPowerType == 6))
					{
						fPowerMatched = true;
						mianQiValue += power * UnityEngine.Random.Range(BattleSystem.defBaseDetackScore, 101);
					}
				}
			}
		}
		if (mianQiValue > 0)
		{
			// State 10010 is shown only when an equipped power matched, not when the total came
			// only from qi backlash.
			if (fPowerMatched)
			{
				this.ShowBattleState(10010, isActor);
			}
			ActorMenu.instance.ChangeMianQi(actorId, mianQiValue, 5);
		}
		// The backlash above may already have ended the battle, so nothing more resolves in that
		// case.
		if (this.battleEnd)
		{
			return;
		}
		if (isActor)
		{
			if (gongFaLevel > this.actorUseGongFaMaxLevel)
			{
				this.actorUseGongFaMaxLevel = gongFaLevel;
			}
		}
		else if (gongFaLevel > this.enemyUseGongFaMaxLevel)
		{
			this.enemyUseGongFaMaxLevel = gongFaLevel;
		}
		if (this.GetGongFaFEffect(5235, isActor, actorId, 0))
		{
			List<int> damagedQiParts = new List<int>();
			// Effect 5235 heals one point on one randomly chosen qi part among parts 0 to 6 that
			// has damage. It does nothing if no part is damaged.
			for (int part = 0; part < 7; part++)
			{
				if (this.battlerQiDamagePart[actorId][part] > 0)
				{
					damagedQiParts.Add(part);
				}
			}
			if (damagedQiParts.Count > 0)
			{
				this.ShowBattleState(5235, isActor);
				this.ChangeQiDamagePart(isActor, actorId, actorId, damagedQiParts[UnityEngine.Random.Range(0, damagedQiParts.Count)], -1);
			}
		}
		switch (int.Parse(DateFile.instance.gongFaDate[gongFaId][6]))
		{
			case 1:
				{
					// The third argument makes the mask fade ignore time scale, so it still runs
					// while battle time is stopped.
					this.useGongFaMask.CrossFadeAlpha(0.6f, 1f, true);
					if (!isActor && this.battleDefAttack > 0)
					{
						this.ShowBattleState(10206 - this.battleDefAttack, false);
					}
					// The defence effect read here belongs to the opponent, and it triggers when
					// that opponent is attacked.
					int enemyDefEffectId = this.NowDefEffectId(!isActor, enemyId);
					switch (enemyDefEffectId)
					{
					case 287:
						if (this.GetGongFaDefEffect(enemyDefEffectId, !isActor, enemyId, 0))
						{
							// The amount is the opponent's value 514 divided by
							// defBaseDetackScore, but never less than 1, and it goes to a random
							// sp type from 0 to 3.
							this.ChangeActorSp(!isActor, UnityEngine.Random.Range(0, 4), Mathf.Max(DateFile.instance.GetActorValue(enemyId, 514, true) / BattleSystem.defBaseDetackScore, 1));
						}
						break;
					case 5287:
						if (this.GetGongFaDefEffect(enemyDefEffectId, !isActor, enemyId, 0))
						{
							this.AddBattleState(enemyId, 1, 505287, DateFile.instance.GetActorValue(enemyId, 514, true));
						}
						break;
					}
					if (this.GetGongFaFEffect(276, isActor, actorId, 0))
					{
						List<int> fullPoisonTypes = new List<int>();
						// Only poison types 0 to 5 whose current amount has reached the opponent's
						// maximum are collected. One of them is picked at random.
						for (int poisonType = 0; poisonType < 6; poisonType++)
						{
							if (ActorMenu.instance.Poison(enemyId, poisonType, true) >= ActorMenu.instance.MaxPoison(enemyId, poisonType))
							{
								fullPoisonTypes.Add(poisonType);
							}
						}
						if (fullPoisonTypes.Count > 0)
						{
							this.ShowBattleState(276, isActor);
							this.SetPoisonEffect(!isActor, enemyId, fullPoisonTypes[UnityEngine.Random.Range(0, fullPoisonTypes.Count)], 0, true);
						}
					}
					// The attacker's value stored at the maxDoOtherTime key must be strictly
					// greater than the opponent's. The injury type is 45 plus column 7, and the
					// same column picks the size.
					if (int.Parse(DateFile.instance.GetActorDate(actorId, BattleSystem.maxDoOtherTime, true)) > int.Parse(DateFile.instance.GetActorDate(enemyId, BattleSystem.maxDoOtherTime, true)) && this.GetGongFaFEffect(261, isActor, actorId, 0))
					{
						int attackSize = int.Parse(DateFile.instance.gongFaDate[gongFaId][7]);
						this.SetRealDamage(!isActor, 1, 45 + attackSize, UnityEngine.Random.Range(BattleSystem.defBaseDetackScore, 301), enemyId, (attackSize == 2) ? this.mediumSize : ((attackSize == 3) ? this.largeSize : this.smallSize), false);
					}
					// This mirrors the check above. The opponent's 5261 effect hits the attacker
					// when the opponent's value is strictly higher.
					if (int.Parse(DateFile.instance.GetActorDate(enemyId, BattleSystem.maxDoOtherTime, true)) > int.Parse(DateFile.instance.GetActorDate(actorId, BattleSystem.maxDoOtherTime, true)) && this.GetGongFaFEffect(5261, !isActor, enemyId, 0))
					{
						int counterSize = int.Parse(DateFile.instance.gongFaDate[gongFaId][7]);
						this.SetRealDamage(isActor, 1, 45 + counterSize, UnityEngine.Random.Range(BattleSystem.defBaseDetackScore, 301), actorId, (counterSize == 2) ? this.mediumSize : ((counterSize == 3) ? this.largeSize : this.smallSize), false);
					}
					if (this.GetGongFaFEffect(30010, isActor, actorId, 0))
					{
						// One hit is dealt for each extra life-801 entry the attacker has over the
						// opponent. For example, 5 against 2 gives 3 hits. Each hit is type 0
						// (injury 57) with chance defBaseDetackScore / attackMaxPower, and type 1
						// (injury 60) otherwise.
						int actorLifeCount = DateFile.instance.GetLifeDateList(actorId, 801, false).Count;
						int enemyLifeCount = DateFile.instance.GetLifeDateList(enemyId, 801, false).Count;
						int lifeDiff = actorLifeCount - enemyLifeCount;
						if (lifeDiff > 0)
						{
							this.ShowBattleState(30010, isActor);
							for (int n = 0; n < lifeDiff; n++)
							{
                                int damageType;
                                if (UnityEngine.Random.Range(0, BattleSystem.attackMaxPower) < BattleSystem.defBaseDetackScore)
                                {
                                    damageType = 0;
                                }
                                else
                                {
                                    damageType = 1;
                                }

								this.SetRealDamage(!isActor, damageType, (damageType == 0) ? 57 : 60, UnityEngine.Random.Range(BattleSystem.maxGongFaPower, BattleSystem.maxHealPower), enemyId, this.largeSize, false);
							}
						}
					}
					if (this.GetGongFaFEffect(40010, isActor, actorId, 0))
					{
						int actorLifeCount = DateFile.instance.GetLifeDateList(actorId, 801, false).Count;
						int enemyLifeCount = DateFile.instance.GetLifeDateList(enemyId, 801, false).Count;
						int lifeDiff = actorLifeCount - enemyLifeCount;
						if (lifeDiff > 0)
						{
							this.ShowBattleState(30010, isActor);
							for (int n = 0; n < lifeDiff; n++)
							{
                                int damageType;
                                if (UnityEngine.Random.Range(0, BattleSystem.attackMaxPower) < BattleSystem.defBaseDetackScore)
                                {
                                    damageType = 0;
                                }
                                else
                                {
                                    damageType = 1;
                                }
								// This effect uses the same hit count and roll as 30010 but a
								// lower damage range, and it shows state 30010.
								this.SetRealDamage(!isActor, damageType, (damageType == 0) ? 57 : 60, UnityEngine.Random.Range(150, BattleSystem.maxGongFaPower), enemyId, this.largeSize, false);
							}
						}
					}
					// The damage effects above may have ended the battle, so the later effects are
					// skipped in that case.
					if (this.battleEnd)
					{
						return;
					}
					if (DateFile.instance.HaveLifeDate(enemyId, 501))
					{
						// The value is clamped to 0..200 before use. For example, 160 gives a base
						// of 25600 / 80 = 320, and the poison roll is 320 to 640 inclusive because
						// of the +1.
						int lifeValue = Mathf.Clamp(DateFile.instance.actorLife[enemyId][501][0], 0, 200);
						if (lifeValue > BattleSystem.attackMaxPower && this.GetGongFaFEffect(20006, isActor, actorId, 0))
						{
							int poisonBase = lifeValue * lifeValue / 80;
							this.SetPoisonDamage(!isActor, enemyId, UnityEngine.Random.Range(0, 6), UnityEngine.Random.Range(poisonBase, poisonBase * 2 + 1));
						}
					}
					if (this.GetGongFaFEffect(5276, isActor, actorId, 0))
					{
						for (int poisonType = 0; poisonType < 6; poisonType++)
						{
							int poisonValue = DateFile.instance.battleActorsPoisons[actorId][poisonType];
							// Each poison type is moved from the user to the opponent in the same
							// amount, scaled by minDamagePower / attackMaxPower with integer
							// division. A type that scales to 0 moves nothing.
							this.SetPoisonDamage(!isActor, enemyId, poisonType, poisonValue * minDamagePower / BattleSystem.attackMaxPower);
							this.SetPoisonDamage(isActor, actorId, poisonType, -(poisonValue * minDamagePower / BattleSystem.attackMaxPower));
						}
					}
					if (this.GetGongFaFEffect(20009, isActor, actorId, 0))
					{
						int spType = UnityEngine.Random.Range(0, 4);
						int enemySp = (!isActor) ? this.actorGongFaSp[enemyId][spType] : this.enemyGongFaSp[enemyId][spType];
						// Up to 3 points of one random sp type are taken from the opponent's pool.
						// The Min keeps the steal no larger than what the opponent has, so an
						// empty pool gives 0.
						int stealSp = Mathf.Min(3, enemySp);
						this.ChangeActorSp(isActor, spType, stealSp);
						this.ChangeActorSp(!isActor, spType, -stealSp);
					}
					if (StartBattle.instance.enemyTeamId == 4)
					{
						if (isActor)
						{
							this.TimePause(0f, true, 0f);
							MassageWindow.instance.SetEventWindow(new int[]
							{
							0,
							-1,
							13428
							}, true);
						}
					}
					// The attack branch ends by handing off to ShowGongFaDef.
					this.ShowGongFaDef(isActor, gongFaId);
					return;
				}
			case 2:
				// Movement techniques add move cost and play the "C_008" animation, then end the
				// action.
				this.SetMoveGongFa(isActor, gongFaId);
				return;
			case 3:
				// The defence is set before its effect id is read. Each case below acts once, when
				// the defence is raised.
				this.SetDefGongFa(isActor, gongFaId);
				int selfDefEffectId = this.NowDefEffectId(isActor, actorId);
				switch (selfDefEffectId)
				{
					case 232:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool spChanged = false;
							for (int spType = 0; spType < 4; spType++)
							{
								// Every sp type from 0 to 3 that is below its maximum gains 1. The
								// state is shown only if at least one type changed.
								int sp = (!isActor) ? this.enemyGongFaSp[actorId][spType] : this.actorGongFaSp[actorId][spType];
								if (sp < DateFile.instance.GetMaxGongFaSp(actorId, spType, false))
								{
									spChanged = true;
									this.ChangeActorSp(isActor, spType, 1);
								}
							}
							if (spChanged)
							{
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 248:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							int dpValue = this.battlerDpValue[actorId][0];
							if (dpValue > 0)
							{
								// The stored dp value is turned into type 0 sp as dp *
								// attackMaxPower / max(dp[1], 1) / defBaseDefScore, and then it is
								// spent. The Max keeps the divisor at least 1.
								this.ChangeActorSp(isActor, 0, dpValue * BattleSystem.attackMaxPower / Mathf.Max(this.battlerDpValue[actorId][1], 1) / BattleSystem.defBaseDefScore);
								this.battlerDpValue[actorId][0] = 0;
								this.UpdateDpBar(isActor, actorId);
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 255:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool partMoved = false;
							// Up to three single points of damage are moved, one at a time, from a
							// random damaged part of the user's body to the same part of the
							// opponent's. The list is rebuilt on each pass, so a part that reaches
							// 0 drops out.
							for (int n = 0; n < 3; n++)
							{
								List<int> damagedParts = new List<int>();
								for (int part = 0; part < this.battlerDamagePart[actorId].Length; part++)
								{
									if (this.battlerDamagePart[actorId][part] > 0)
									{
										damagedParts.Add(part);
									}
								}
								if (damagedParts.Count > 0)
								{
									int movedPart = damagedParts[UnityEngine.Random.Range(0, damagedParts.Count)];
									this.ChangeDamagePart(isActor, actorId, movedPart, -1);
									this.ChangeDamagePart(!isActor, enemyId, movedPart, 1);
									partMoved = true;
								}
							}
							if (partMoved)
							{
								this.ShowBattleState(255, !isActor);
							}
						}
						break;
					case 269:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool equipBroken = false;
							for (int slot = 0; slot < 3; slot++)
							{
								// Slots 0 to 2 are read at keys 308 to 310. Only items whose value
								// 901 is positive are broken. Item type 506 selects the sp type
								// that gains 1: 0 gives 1, 1 gives 0, 2 gives 3, and 3 gives 2.
								// Other types are skipped.
								int equipId = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + slot, false));
								if (equipId > 0 && int.Parse(DateFile.instance.GetItemDate(equipId, 901, true)) > 0)
								{
									int equipType = int.Parse(DateFile.instance.GetItemDate(equipId, 506, true));
									switch (equipType)
									{
										case 0:
											{
												equipBroken = true;
												this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
												int spType = 1;
												this.ChangeActorSp(isActor, spType, 1);
												break;
											}
										case 1:
											equipBroken = true;
											this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
											this.ChangeActorSp(isActor, 0, 1);
											break;
										case 2:
											{
												equipBroken = true;
												this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
												int spType = 3;
												this.ChangeActorSp(isActor, spType, 1);
												break;
											}
										case 3:
											equipBroken = true;
											this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
											this.ChangeActorSp(isActor, 2, 1);
											break;
									}
								}
							}
							if (equipBroken)
							{
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 284:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							this.ChangeActorSp(isActor, 2, 2);
						}
						break;
					case 291:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							// The bug size read here is the opponent's. The reduction of 3 happens
							// only when it is above 0.
							int bugSize = (!isActor) ? this.actorBugSize : this.enemyBugSize;
							if (bugSize > 0)
							{
								this.ChangeBugSize(!isActor, -3);
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 313:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							// The state strength is defBaseDetackScore plus 250 - 5 × the
							// opponent's resource 3, floored at 0. For example, a resource of 20
							// adds 150, and 50 or more adds nothing.
							this.AddBattleState(enemyId, 2, 500313, BattleSystem.defBaseDetackScore + Mathf.Max(250 - ActorMenu.instance.GetActorResources(enemyId)[3] * 5, 0));
						}
						break;
					case 315:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							if (isActor)
							{
								// The opponent's required range is set, and then the opponent's
								// movement is updated.
								this.enemyNeedRange = minDamagePower;
							}
							else
							{
								this.actorNeedRange = minDamagePower;
							}
							this.UpdateBattlerMove(!isActor, BattleSystem.attackMaxPower);
						}
						break;
					case 5232:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool spChanged = false;
							for (int spType = 0; spType < 4; spType++)
							{
								// This is the reverse of 232. Each of the opponent's sp types
								// above its maximum loses 1.
								int enemySp = (!isActor) ? this.actorGongFaSp[enemyId][spType] : this.enemyGongFaSp[enemyId][spType];
								if (enemySp > DateFile.instance.GetMaxGongFaSp(enemyId, spType, false))
								{
									spChanged = true;
									this.ChangeActorSp(!isActor, spType, -1);
								}
							}
							if (spChanged)
							{
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 5248:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							int dpValue = this.battlerDpValue[actorId][0];
							if (dpValue > 0)
							{
								// This works the same as 248, but the result goes to sp type 2.
								this.ChangeActorSp(isActor, 2, dpValue * BattleSystem.attackMaxPower / Mathf.Max(this.battlerDpValue[actorId][1], 1) / BattleSystem.defBaseDefScore);
								this.battlerDpValue[actorId][0] = 0;
								this.UpdateDpBar(isActor, actorId);
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 5255:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool partMoved = false;
							for (int n = 0; n < 3; n++)
							{
								// This works the same as 255 but on qi damage parts.
								List<int> damagedQiParts = new List<int>();
								for (int part = 0; part < this.battlerQiDamagePart[actorId].Length; part++)
								{
									if (this.battlerQiDamagePart[actorId][part] > 0)
									{
										damagedQiParts.Add(part);
									}
								}
								if (damagedQiParts.Count > 0)
								{
									int movedPart = damagedQiParts[UnityEngine.Random.Range(0, damagedQiParts.Count)];
									this.ChangeQiDamagePart(isActor, actorId, actorId, movedPart, -1);
									this.ChangeQiDamagePart(!isActor, actorId, enemyId, movedPart, 1);
									partMoved = true;
								}
							}
							if (partMoved)
							{
								this.ShowBattleState(5255, !isActor);
							}
						}
						break;
					case 5269:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							bool equipBroken = false;
							for (int slot = 0; slot < 3; slot++)
							{
								int equipId = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + slot, false));
								if (equipId > 0 && int.Parse(DateFile.instance.GetItemDate(equipId, 901, true)) > 0)
								{
									int equipType = int.Parse(DateFile.instance.GetItemDate(equipId, 506, true));
									switch (equipType)
									{
										case 0:
											{
												equipBroken = true;
												this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
												int spType = 1;
												// This breaks equipment in the same way as 269, but
												// the opponent loses 1 of the mapped sp type instead
												// of the user gaining it.
												this.ChangeActorSp(!isActor, spType, -1);
												break;
											}
										case 1:
											equipBroken = true;
											this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
											this.ChangeActorSp(!isActor, 0, -1);
											break;
										case 2:
											{
												equipBroken = true;
												this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
												int spType = 3;
												this.ChangeActorSp(!isActor, spType, -1);
												break;
											}
										case 3:
											equipBroken = true;
											this.EquipBreak(actorId, equipId, 1, BattleSystem.attackMaxPower);
											this.ChangeActorSp(!isActor, 2, -1);
											break;
									}
								}
							}
							if (equipBroken)
							{
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 5284:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							this.ChangeActorSp(isActor, 0, 2);
						}
						break;
					case 5291:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							int bugSize = (!isActor) ? this.actorBugSize : this.enemyBugSize;
							if (bugSize > 0)
							{
								// The injury type is 55 + min(bug / 3, 2), so it ranges from 55 to
								// 57. For example, a bug size of 7 gives 57 with amount 7 ×
								// attackMaxPower.
								this.AddBattleInjury(!isActor, enemyId, 55 + Mathf.Min(bugSize / 3, 2), bugSize * BattleSystem.attackMaxPower);
								this.ShowBattleState(selfDefEffectId, isActor);
							}
						}
						break;
					case 5313:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							this.AddBattleState(enemyId, 2, 505313, BattleSystem.defBaseDetackScore + Mathf.Max(250 - ActorMenu.instance.GetActorResources(enemyId)[3] * 5, 0));
						}
						break;
					case 5315:
						if (this.GetGongFaDefEffect(selfDefEffectId, isActor, actorId, 0))
						{
							if (isActor)
							{
								// This works the same as 315 but sets the opponent's required
								// range to a fixed 90.
								this.enemyNeedRange = 90;
							}
							else
							{
								this.actorNeedRange = 90;
							}
							this.UpdateBattlerMove(!isActor, BattleSystem.attackMaxPower);
						}
						break;
				}
				break;
		}
	}


	/// <summary>
	/// 武功准备时移动
	/// </summary>
	private void SetMoveGongFa(bool isActor, int gongFaId)
	{
		// The move cost is added with attackMaxPower. Any running animations on this side are
		// cleared before the move animation plays, and the action then ends.
		this.AddMoveCost(isActor, gongFaId, BattleSystem.attackMaxPower);
		this.ClearAllAnimation(isActor, false, -1);
		this.PlayAnimation(0, "C_008", false, isActor, false);
		this.ActionEventUseGongFaEnd(isActor);
	}


	/// <summary>
	/// 武功准备时防御
	/// </summary>
	private void SetDefGongFa(bool isActor, int gongFaId)
	{
		// The number of rounds for the defence comes from BattleVaule for this technique. The
		// action ends right after it is set.
		this.SetBattlerDefGongFa(gongFaId, BattleVaule.instance.GetDefGongFaRund(gongFaId), isActor);
		this.ActionEventUseGongFaEnd(isActor);
	}


}
