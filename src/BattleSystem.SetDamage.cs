/*
 * Resolves one hit on a defender: defensive effects may cancel it, a defence pool absorbs part of
 * it, and the rest is scaled by a rate built from attacker and defender effects. It then records
 * the injury, updates the damage text, AI data and bars, runs post-hit effects and may raise the
 * defender's damage-part level. `isActor` names the side being hit and `!isActor` the attacking
 * side. Both sides' state is read and changed on the way: sp arrays, action-cost dictionaries, dp
 * values, damage parts and the `DateFile.instance` tables. A counter-attack re-enters `SetDamage`
 * with the two sides swapped and `canDefttack` false, so a counter can never trigger a counter.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class BattleSystem : MonoBehaviour
{
	/// <summary>
	/// `deferKey` is the defender and `attackerKey` the attacker. `damageTyp` 0 or 1 picks column
	/// `damageTyp + 1` of the injury row and, later, whether max HP (0) or max SP (1) scales the AI
	/// report. `canDefttack` allows a counter-attack. `getWin` is only passed on to
	/// `UpdateActorHpSpBar`.
	/// </summary>
	private void SetDamage(bool isActor, int damageTyp, int injuryId, int injuryPower, int deferKey, int attackerKey, float damageMassageSize, bool canDefttack = true, bool getWin = true)
	{
		// Cleared only by effects 30005/40005. When false, the whole post-hit block for the
		// defender (279, 319, 5319, 5279) is skipped.
		bool canTriggerDefEffects = true;
		// Holds an effect id in slot 0 and an extra counter percentage in slot 1. Effects 5208,
		// 5209, 5243 and 5252 fill it. It is used only if a counter-attack actually fires.
		int[] counterBonus = new int[2];
		// The defender's current defence effect. Each switch below matches it to a case, but each
		// case still needs `GetGongFaDefEffect` to pass before anything happens.
		int defEffectId = this.NowDefEffectId(isActor, deferKey);
		// Column 3 of the injury row is the body part index. The same column is used again for the
		// effects that depend on the part and for the damage-part update at the end. `partDamage`
		// later adds to `damageRate` and also decides whether the dp pool is used at all.
		int partDamage = BattleVaule.instance.DamagePartValue(deferKey, int.Parse(DateFile.instance.injuryDate[injuryId][3]));
		// Effect 222 belongs to the attacker. It adds a qi-based part value and announces itself
		// only when that value is positive.
		if (this.GetGongFaFEffect(222, !isActor, attackerKey, 0))
		{
			int qiPartDamage = BattleVaule.instance.QiDamagePartValue(deferKey, int.Parse(DateFile.instance.injuryDate[injuryId][3]));
			if (qiPartDamage > 0)
			{
				partDamage += qiPartDamage;
				this.ShowBattleState(222, isActor);
			}
		}
		// Slot 0 of this array being positive is a precondition for effects 5204 here and 204 at
		// the end.
		int[] defGongFa = (!isActor) ? BattleVaule.instance.enemyDefGongFa : BattleVaule.instance.actorDefGongFa;
		// The three defender effects below can each reset a positive part bonus to zero. Their
		// extra arguments come from `battleRange`. A zeroed bonus also lets the dp pool absorb
		// damage further down.
		if (partDamage > 0)
		{
			if (defGongFa[0] > 0 && this.GetGongFaFEffect(5204, isActor, deferKey, 0))
			{
				partDamage = 0;
			}
			if (this.GetGongFaFEffect(5250, isActor, deferKey, this.battleRange - minDamagePower))
			{
				partDamage = 0;
			}
			if (this.GetGongFaFEffect(5272, isActor, deferKey, 90 - this.battleRange))
			{
				partDamage = 0;
			}
		}
		// Cancels the injury when each of the defender's four sp counts is at least double the
		// attacker's. For example, defender {4,2,6,0} against attacker {2,1,3,0} passes, because 0
		// >= 0 holds. A single count short of double fails the check.
		if (this.GetGongFaFEffect(30004, isActor, deferKey, 0))
		{
			if (isActor)
			{
				// The actor is the defender here, so the attacker's values come from
				// `enemyGongFaSp`.
				if (this.actorGongFaSp[deferKey][0] >= this.enemyGongFaSp[attackerKey][0] * 2 && this.actorGongFaSp[deferKey][1] >= this.enemyGongFaSp[attackerKey][1] * 2 && this.actorGongFaSp[deferKey][2] >= this.enemyGongFaSp[attackerKey][2] * 2 && this.actorGongFaSp[deferKey][3] >= this.enemyGongFaSp[attackerKey][3] * 2)
				{
					this.ShowBattleState(30004, isActor);
					injuryPower = 0;
				}
			}
			else if (this.enemyGongFaSp[deferKey][0] >= this.actorGongFaSp[attackerKey][0] * 2 && this.enemyGongFaSp[deferKey][1] >= this.actorGongFaSp[attackerKey][1] * 2 && this.enemyGongFaSp[deferKey][2] >= this.actorGongFaSp[attackerKey][2] * 2 && this.enemyGongFaSp[deferKey][3] >= this.actorGongFaSp[attackerKey][3] * 2)
			{
				this.ShowBattleState(30004, isActor);
				injuryPower = 0;
			}
		}
		// These defence effects cancel the hit outright by setting `injuryPower` to 0. Then only
		// the "0" text at the end is shown.
		switch (defEffectId)
		{
		case 226:
			if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
			{
				// Cancels only when the defender already carries this same injury with a stored
				// value at least as large as the incoming power.
				if (DateFile.instance.battleActorsInjurys[deferKey].ContainsKey(injuryId) && injuryPower <= DateFile.instance.battleActorsInjurys[deferKey][injuryId][0])
				{
					injuryPower = 0;
					this.ShowBattleState(defEffectId, isActor);
				}
			}
			break;
		case 262:
			if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
			{
				// Each opposing action-cost entry that has reached `maxDoOtherTime` adds
				// `defBaseDefScore`. The total is capped at `defBaseDetackScore`.
				int fullCostScore = 0;
				if (isActor)
				{
					List<int> enemyCostKeys = new List<int>(this.enemyActionCost.Keys);
					for (int i = 0; i < enemyCostKeys.Count; i++)
					{
						if (this.enemyActionCost[enemyCostKeys[i]] == maxDoOtherTime)
						{
							fullCostScore += defBaseDefScore;
						}
					}
				}
				else
				{
					List<int> actorCostKeys = new List<int>(this.actorActionCost.Keys);
					for (int j = 0; j < actorCostKeys.Count; j++)
					{
						if (this.actorActionCost[actorCostKeys[j]] == maxDoOtherTime)
						{
							fullCostScore += defBaseDefScore;
						}
					}
				}
				// `Random.Range` with int bounds excludes the upper bound. So the cancel chance is
				// the capped score divided by `attackMaxPower`, and a score of 0 never cancels.
				if (Random.Range(0, attackMaxPower) < Mathf.Min(fullCostScore, defBaseDetackScore))
				{
					injuryPower = 0;
					this.ShowBattleState(defEffectId, isActor);
				}
			}
			break;
		case 5262:
			if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
			{
				int poisonInjury = 0;
				// Adds up the stored value [0] of each attacker injury whose part column is 7.
				List<int> attackerInjuryKeys = new List<int>(DateFile.instance.battleActorsInjurys[attackerKey].Keys);
				for (int k = 0; k < attackerInjuryKeys.Count; k++)
				{
					int attackerInjuryId = attackerInjuryKeys[k];
					if (int.Parse(DateFile.instance.injuryDate[attackerInjuryId][3]) == 7)
					{
						poisonInjury += DateFile.instance.battleActorsInjurys[attackerKey][attackerInjuryId][0];
					}
				}
				// Any such injury gives a base of `defBaseDefScore`, plus the sum divided by
				// `attackMaxPower` (integer division). The result is capped at
				// `defBaseDetackScore` and used as the cancel chance.
				if (Random.Range(0, attackMaxPower) < Mathf.Min(((poisonInjury <= 0) ? 0 : defBaseDefScore) + poisonInjury / attackMaxPower, defBaseDetackScore))
				{
					injuryPower = 0;
					this.ShowBattleState(defEffectId, isActor);
				}
			}
			break;
		case 265:
			// Only small messages (size at most `smallSize`) of the matching damage type are
			// cancelled, and no battle state is shown for it.
			if (damageTyp == 1 && damageMassageSize <= this.smallSize && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
			{
				injuryPower = 0;
			}
			break;
		case 5265:
			if (damageTyp == 0 && damageMassageSize <= this.smallSize && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
			{
				injuryPower = 0;
			}
			break;
		}
		// Enemy team 3 takes no injury when the enemy is the defender. Team 4 does the same for
		// the actor.
		if (StartBattle.instance.enemyTeamId > 0)
		{
			if (StartBattle.instance.enemyTeamId == 3 && !isActor)
			{
				injuryPower = 0;
			}
			else if (StartBattle.instance.enemyTeamId == 4)
			{
				if (isActor)
				{
					injuryPower = 0;
				}
			}
		}
		if (injuryPower > 0)
		{
			// The dp pool absorbs damage only when there is no part bonus and the defender's
			// current dp (slot 0) is positive.
			if (partDamage <= 0)
			{
				int defenderDp = this.battlerDpValue[deferKey][0];
				if (defenderDp > 0)
				{
					switch (defEffectId)
					{
					case 208:
						// Cancels type-1 damage when the power is no more than the defender's
						// sp[2] count times `defBaseDefScore`. Case 209 below is the same check
						// for type 0.
						if (damageTyp == 1 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0) && injuryPower <= ((!isActor) ? this.enemyGongFaSp[deferKey][2] : this.actorGongFaSp[deferKey][2]) * defBaseDefScore)
						{
							injuryPower = 0;
							this.ShowBattleState(defEffectId, isActor);
						}
						break;
					case 5208:
						if (damageTyp == 1 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							// Cancels nothing. It only records a bonus that a later counter-attack
							// will use.
							counterBonus[0] = defEffectId;
							counterBonus[1] = defBaseDetackScore;
						}
						break;
					case 209:
						if (damageTyp == 0 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0) && injuryPower <= ((!isActor) ? this.enemyGongFaSp[deferKey][2] : this.actorGongFaSp[deferKey][2]) * defBaseDefScore)
						{
							injuryPower = 0;
							this.ShowBattleState(defEffectId, isActor);
						}
						break;
					case 5209:
						if (damageTyp == 0 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							counterBonus[0] = defEffectId;
							counterBonus[1] = defBaseDetackScore;
						}
						break;
					}
					// The converted power is split. At most the current dp goes into the pool and
					// the rest passes on. For example, 300 against 120 dp gives 120 to the pool
					// and leaves 180.
					injuryPower = this.GetDpDamage(injuryPower);
					int dpDamage = Mathf.Min(injuryPower, defenderDp);
					injuryPower = Mathf.Max(injuryPower - dpDamage, 0);
					this.UpdateDpDamage(isActor, dpDamage, deferKey);
					if (DateFile.instance.showDamage)
					{
						// Column 98 of the injury row, plus 1, is passed as the text index. With
						// `showDamage` off the pool loss is shown as a percentage rounded up, so
						// 125 shows as "13%".
						base.StartCoroutine(this.UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer(20002, dpDamage.ToString(), false), damageMassageSize, true));
					}
					else
					{
						base.StartCoroutine(this.UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer(20002, Mathf.CeilToInt(dpDamage / 10f).ToString() + "%", false), damageMassageSize, true));
					}
					// The AI gets the pool loss scaled against the pool maximum in slot 1. `Max(…,
					// 1)` keeps the divisor at least 1.
					this.AI_SetDamage(isActor, damageTyp, dpDamage, dpDamage * attackMaxPower / Mathf.Max(this.battlerDpValue[deferKey][1], 1));
					// At least 1. It is placed in slot 0 for type 0 and in slot 1 for type 1 of
					// the danger array.
					int id = Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][damageTyp + 1]) * dpDamage / attackMaxPower);
					this.AI_SetDangerRanage(isActor, this.battleRange, (damageTyp != 0) ? new int[]
					{
						0,
						id
					} : new int[]
					{
						id,
						0
					});
				}
			}
			// Everything below runs only if some damage is left after the dp pool.
			if (injuryPower > 0)
			{
				// Counts, for each side, how many of its action-cost values appear in its own
				// weapon's cost list. If the attacking side has strictly more matches, the power
				// is multiplied by `attackMaxPower` and both the counter and the post-hit effects
				// are turned off.
				if (this.GetGongFaFEffect(30005, !isActor, attackerKey, 0))
				{
					List<int> actorWeaponCosts = new List<int>(BattleVaule.instance.GetWeaponCost(this.GetWeaponId(true, -1, false)));
					List<int> enemyWeaponCosts = new List<int>(BattleVaule.instance.GetWeaponCost(this.GetWeaponId(false, -1, false)));
					List<int> actorCostKeys = new List<int>(this.actorActionCost.Keys);
					List<int> enemyCostKeys = new List<int>(this.enemyActionCost.Keys);
					int actorMatchCount = 0;
					int enemyMatchCount = 0;
					for (int l = 0; l < actorCostKeys.Count; l++)
					{
						if (actorWeaponCosts.Contains(this.actorActionCost[actorCostKeys[l]]))
						{
							actorMatchCount++;
						}
					}
					for (int m = 0; m < enemyCostKeys.Count; m++)
					{
						if (enemyWeaponCosts.Contains(this.enemyActionCost[enemyCostKeys[m]]))
						{
							enemyMatchCount++;
						}
					}
					// With `isActor` true the enemy is the attacker, so the enemy count must be
					// the larger one.
					if (isActor)
					{
						if (enemyMatchCount > actorMatchCount)
						{
							this.ShowBattleState(30005, !isActor);
							canDefttack = false;
							canTriggerDefEffects = false;
							injuryPower *= attackMaxPower;
						}
					}
					else if (actorMatchCount > enemyMatchCount)
					{
						this.ShowBattleState(30005, !isActor);
						canDefttack = false;
						canTriggerDefEffects = false;
						injuryPower *= attackMaxPower;
					}
				}
				// Same comparison as 30005, but the power is only doubled.
				if (this.GetGongFaFEffect(40005, !isActor, attackerKey, 0))
				{
					List<int> actorWeaponCostList = new List<int>(BattleVaule.instance.GetWeaponCost(this.GetWeaponId(true, -1, false)));
					List<int> enemyWeaponCostList = new List<int>(BattleVaule.instance.GetWeaponCost(this.GetWeaponId(false, -1, false)));
					List<int> actorCostKeyList = new List<int>(this.actorActionCost.Keys);
					List<int> enemyCostKeyList = new List<int>(this.enemyActionCost.Keys);
					int actorMatches = 0;
					int enemyMatches = 0;
					for (int n = 0; n < actorCostKeyList.Count; n++)
					{
						if (actorWeaponCostList.Contains(this.actorActionCost[actorCostKeyList[n]]))
						{
							actorMatches++;
						}
					}
					for (int o = 0; o < enemyCostKeyList.Count; o++)
					{
						if (enemyWeaponCostList.Contains(this.enemyActionCost[enemyCostKeyList[o]]))
						{
							enemyMatches++;
						}
					}
					if (isActor)
					{
						if (enemyMatches > actorMatches)
						{
							this.ShowBattleState(40005, !isActor);
							canDefttack = false;
							canTriggerDefEffects = false;
							injuryPower *= 2;
						}
					}
					else if (actorMatches > enemyMatches)
					{
						this.ShowBattleState(40005, !isActor);
						canDefttack = false;
						canTriggerDefEffects = false;
						injuryPower *= 2;
					}
				}
				// A rate read against `attackMaxPower` (as in "per attackMaxPower"). It starts at
				// that value plus any part bonus, and the effects below add to it or subtract from
				// it before it is applied at the final scaling.
				int damageRate = attackMaxPower + partDamage;
				int weaponId = this.GetWeaponId(isActor, -1, false);
				int otherWeaponId = this.GetWeaponId(!isActor, -1, false);
				int weaponEffect = int.Parse(DateFile.instance.GetItemDate(weaponId, 504, true));
				int otherWeaponEffect = int.Parse(DateFile.instance.GetItemDate(otherWeaponId, 504, true));
				// Effects 210, 211 and 212 need both weapons to have the same type, 1, 2 or 3.
				// Both weapons are checked, so two matching effects add `doStateTime` twice.
				if (weaponEffect > 0 || otherWeaponEffect > 0)
				{
					int weaponType = int.Parse(DateFile.instance.GetItemDate(weaponId, 506, true));
					int otherWeaponType = int.Parse(DateFile.instance.GetItemDate(otherWeaponId, 506, true));
					switch (weaponEffect)
					{
					case 210:
						if (weaponType == 1 && otherWeaponType == 1)
						{
							damageRate += doStateTime;
						}
						break;
					case 211:
						if (weaponType == 2 && otherWeaponType == 2)
						{
							damageRate += doStateTime;
						}
						break;
					case 212:
						if (weaponType == 3 && otherWeaponType == 3)
						{
							damageRate += doStateTime;
						}
						break;
					}
					switch (otherWeaponEffect)
					{
					case 210:
						if (weaponType == 1 && otherWeaponType == 1)
						{
							damageRate += doStateTime;
						}
						break;
					case 211:
						if (weaponType == 2 && otherWeaponType == 2)
						{
							damageRate += doStateTime;
						}
						break;
					case 212:
						if (weaponType == 3 && otherWeaponType == 3)
						{
							damageRate += doStateTime;
						}
						break;
					}
				}
				// Attacker effects that each add `minDamagePower` when `GetGongFaFEffect` passes
				// with the extra argument given. That argument comes from speed, equipment weight,
				// an actor value or qi.
				if (this.GetGongFaFEffect(5210, !isActor, attackerKey, BattleVaule.instance.GetMoveSpeed(!isActor, this.ActorId(!isActor, false), true, 0) / defBaseDefScore))
				{
					damageRate += minDamagePower;
				}
				if (this.GetGongFaFEffect(246, !isActor, attackerKey, DateFile.instance.GetEquipWeight(attackerKey) / defBaseDetackScore))
				{
					damageRate += minDamagePower;
				}
				if (this.GetGongFaFEffect(303, !isActor, attackerKey, (900 - int.Parse(DateFile.instance.GetActorDate(attackerKey, maxDoOtherTime, true))) / 18))
				{
					damageRate += minDamagePower;
				}
				if (this.GetGongFaFEffect(312, !isActor, attackerKey, (DateFile.instance.GetActorMianQi(deferKey) - weaponCostScore) / attackMaxPower))
				{
					damageRate += minDamagePower;
				}
				if (this.GetGongFaFEffect(5312, !isActor, attackerKey, (DateFile.instance.GetActorMianQi(attackerKey) - weaponCostScore) / attackMaxPower))
				{
					damageRate += minDamagePower;
				}
				// The nested ternary takes the larger of the defender's HP and SP ratios. The
				// bonus chance is that ratio minus `doStateTime`, divided by `attackMaxPower`, so
				// a defender below `doStateTime` on both ratios never triggers it.
				if (this.GetGongFaFEffect(314, !isActor, attackerKey, 0))
				{
					int hpRate = ActorMenu.instance.Hp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxHp(deferKey, StartBattle.instance.battleLoseTyp);
					int spRate = ActorMenu.instance.Sp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxSp(deferKey, StartBattle.instance.battleLoseTyp);
					int maxRate = (hpRate <= spRate) ? ((spRate <= hpRate) ? hpRate : spRate) : hpRate;
					if (Random.Range(0, attackMaxPower) < maxRate - doStateTime)
					{
						damageRate += minDamagePower;
						this.ShowBattleState(314, !isActor);
					}
				}
				if (this.GetGongFaFEffect(5314, !isActor, attackerKey, 0))
				{
					int hpRate = ActorMenu.instance.Hp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxHp(deferKey, StartBattle.instance.battleLoseTyp);
					int spRate = ActorMenu.instance.Sp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxSp(deferKey, StartBattle.instance.battleLoseTyp);
					int maxRate = (hpRate <= spRate) ? ((spRate <= hpRate) ? hpRate : spRate) : hpRate;
					if (Random.Range(0, attackMaxPower) < maxRate - doStateTime)
					{
						damageRate += minDamagePower;
						this.ShowBattleState(5314, !isActor);
					}
				}
				if (this.GetGongFaFEffect(316, !isActor, attackerKey, 0))
				{
					// Each attacker cost id that the defender lacks adds its count times
					// `defBaseDefScore` to the roll threshold. Effect 5316 below counts the shared
					// ids instead.
					int costScore = 0;
					Dictionary<int, int> attackerCost = this.GetActorCost(!isActor);
					Dictionary<int, int> defenderCost = this.GetActorCost(isActor);
					List<int> attackerCostKeys = new List<int>(attackerCost.Keys);
					List<int> defenderCostKeys = new List<int>(defenderCost.Keys);
					for (int p = 0; p < attackerCostKeys.Count; p++)
					{
						int costId = attackerCostKeys[p];
						if (!defenderCostKeys.Contains(costId))
						{
							costScore += attackerCost[costId] * defBaseDefScore;
						}
					}
					if (Random.Range(0, attackMaxPower) < costScore)
					{
						damageRate += minDamagePower;
						this.ShowBattleState(316, !isActor);
					}
				}
				if (this.GetGongFaFEffect(5316, !isActor, attackerKey, 0))
				{
					int sharedCostScore = 0;
					Dictionary<int, int> attackerCosts = this.GetActorCost(!isActor);
					Dictionary<int, int> defenderCosts = this.GetActorCost(isActor);
					List<int> attackerCostIds = new List<int>(attackerCosts.Keys);
					List<int> defenderCostIds = new List<int>(defenderCosts.Keys);
					for (int q = 0; q < attackerCostIds.Count; q++)
					{
						int sharedCostId = attackerCostIds[q];
						if (defenderCostIds.Contains(sharedCostId))
						{
							sharedCostScore += attackerCosts[sharedCostId] * defBaseDefScore;
						}
					}
					if (Random.Range(0, attackMaxPower) < sharedCostScore)
					{
						damageRate += minDamagePower;
						this.ShowBattleState(5316, !isActor);
					}
				}
				// Adds value 16 of the defender's actor data, divided by `minDamagePower`, only
				// once that value reaches 375.
				if (this.GetGongFaFEffect(20002, !isActor, attackerKey, 0))
				{
					int defenderValue = int.Parse(DateFile.instance.GetActorDate(deferKey, 16, true));
					if (defenderValue >= 375)
					{
						damageRate += defenderValue / minDamagePower;
					}
				}
				if (this.GetGongFaFEffect(30008, !isActor, attackerKey, 0))
				{
					damageRate += attackMaxPower;
				}
				if (this.GetGongFaFEffect(40008, !isActor, attackerKey, 0))
				{
					damageRate += doStateTime;
				}
				// Effects 30008 and 40008 also belong to defenders, and there they lower the rate
				// instead.
				if (this.GetGongFaFEffect(30008, isActor, deferKey, 0))
				{
					damageRate -= defBaseDetackScore;
				}
				if (this.GetGongFaFEffect(40008, isActor, deferKey, 0))
				{
					damageRate -= doStateTime;
				}
				if (this.GetGongFaFEffect(210, isActor, deferKey, BattleVaule.instance.GetMoveSpeed(isActor, this.ActorId(isActor, false), true, 0) / defBaseDefScore))
				{
					damageRate -= minDamagePower;
				}
				if (this.GetGongFaFEffect(5246, isActor, deferKey, DateFile.instance.GetEquipWeight(deferKey) / defBaseDetackScore))
				{
					damageRate -= minDamagePower;
				}
				if (this.GetGongFaFEffect(5303, isActor, deferKey, (900 - int.Parse(DateFile.instance.GetActorDate(deferKey, maxDoOtherTime, true))) / 18))
				{
					damageRate -= minDamagePower;
				}
				// These reductions apply only while the defending side has a gong fa in use.
				// Effect 244 also cuts that use time to 80%.
				if (((!isActor) ? this.enemyUseGongFaId : this.actorUseGongFaId) > 0)
				{
					if (damageTyp == 1 && this.GetGongFaFEffect(201, isActor, deferKey, 0))
					{
						damageRate -= minDamagePower;
					}
					if (damageTyp == 0 && this.GetGongFaFEffect(5201, isActor, deferKey, 0))
					{
						damageRate -= minDamagePower;
					}
					if (this.GetGongFaFEffect(244, isActor, deferKey, 0))
					{
						if (isActor)
						{
							this.ChangeGongFaUseTime(isActor, this.actorUseGongFaTime * 80f / 100f);
						}
						else
						{
							this.ChangeGongFaUseTime(isActor, this.enemyUseGongFaTime * 80f / 100f);
						}
					}
				}
				switch (defEffectId)
				{
				case 216:
					if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						// Effect 216 subtracts 5 per entry in the defender's own action-cost list,
						// while 5216 subtracts 5 per entry short of 9. With 3 entries, 216 takes
						// off 15 and 5216 takes off 30.
						damageRate -= ((!isActor) ? this.enemyActionCost.Count : this.actorActionCost.Count) * 5;
					}
					break;
				case 5216:
					if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= (9 - ((!isActor) ? this.enemyActionCost.Count : this.actorActionCost.Count)) * 5;
					}
					break;
				case 243:
					// These cases depend on the body part (column 3). The 5xxx versions here store
					// a counter bonus instead of lowering the rate.
					if (int.Parse(DateFile.instance.injuryDate[injuryId][3]) == 2 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= defBaseDetackScore;
					}
					break;
				case 5243:
					if (int.Parse(DateFile.instance.injuryDate[injuryId][3]) == 2 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						counterBonus[0] = defEffectId;
						counterBonus[1] = defBaseDetackScore;
					}
					break;
				case 252:
					if (int.Parse(DateFile.instance.injuryDate[injuryId][3]) == 7 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= defBaseDetackScore;
					}
					break;
				case 5252:
					if (int.Parse(DateFile.instance.injuryDate[injuryId][3]) == 7 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						counterBonus[0] = defEffectId;
						counterBonus[1] = defBaseDetackScore;
					}
					break;
				case 5274:
					if (int.Parse(DateFile.instance.injuryDate[injuryId][3]) == 8 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= defBaseDetackScore;
					}
					break;
				case 300:
					// Case 300 needs type-1 damage and case 310 type-0, and both need no part
					// bonus.
					if (damageTyp == 1 && partDamage <= 0 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= defBaseDetackScore;
					}
					break;
				case 310:
					if (damageTyp == 0 && partDamage <= 0 && this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
					{
						damageRate -= defBaseDetackScore;
					}
					break;
				}
				// The rate never drops below `minDamagePower`, and the result never drops below
				// `defBaseDefScore`. Multiplying before dividing keeps the precision. For example,
				// if `attackMaxPower` were 100, power 400 at rate 130 would give 520.
				injuryPower = Mathf.Max(injuryPower * Mathf.Max(minDamagePower, damageRate) / attackMaxPower, defBaseDefScore);
				// 296 runs first, so 5296 sees its already reduced value. 5296 applies only to
				// parts 3 to 6.
				if (injuryPower > 1000 && this.GetGongFaFEffect(296, isActor, deferKey, 0))
				{
					injuryPower = Mathf.Max(injuryPower * defBaseDefScore / attackMaxPower, defBaseDefScore);
				}
				if (injuryPower > 500 && this.GetGongFaFEffect(5296, isActor, deferKey, 0))
				{
					int injuryPart = int.Parse(DateFile.instance.injuryDate[injuryId][3]);
					switch (injuryPart)
					{
					case 3:
					case 4:
					case 5:
					case 6:
						injuryPower = Mathf.Max(injuryPower * defBaseDefScore / attackMaxPower, defBaseDefScore);
						this.ShowBattleState(5296, isActor);
						break;
					}
				}
				// Halves the defender's attack time on each qualifying hit.
				if (this.GetGongFaFEffect(5244, isActor, deferKey, 0))
				{
					if (isActor)
					{
						this.ChangeAttackTime(isActor, this.actorAttackTime * 50f / 100f);
					}
					else
					{
						this.ChangeAttackTime(isActor, this.enemyAttackTime * 50f / 100f);
					}
				}
				// Effects for large messages only. 259 removes one random state from the
				// defender's list 2, and 5259 removes one from the attacker's list 1.
				if (damageMassageSize >= this.largeSize)
				{
					if (DateFile.instance.battlerStates[deferKey][2].Count > 0 && this.GetGongFaFEffect(259, isActor, deferKey, 0))
					{
						this.RandRemoveBattleState(deferKey, 2, 1);
					}
					if (DateFile.instance.battlerStates[attackerKey][1].Count > 0 && this.GetGongFaFEffect(5259, isActor, deferKey, 0))
					{
						this.RandRemoveBattleState(attackerKey, 1, 1);
					}
					switch (defEffectId)
					{
					case 263:
						if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							this.ChangeActorSp(isActor, 1, 1);
							this.ChangeActorSp(isActor, 3, 1);
						}
						break;
					case 5263:
						if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							this.ChangeActorSp(isActor, 0, 1);
							this.ChangeActorSp(isActor, 2, 1);
						}
						break;
					case 307:
						if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							// The int `Random.Range(0, 4)` picks one of the sp indices 0 to 3, and
							// that one gets +3.
							this.ChangeActorSp(isActor, UnityEngine.Random.Range(0, 4), 3);
						}
						break;
					case 5307:
						if (this.GetGongFaDefEffect(defEffectId, isActor, deferKey, 0))
						{
							this.ReChangeBattleState(deferKey, 2, 1);
						}
						break;
					}
				}
				if (this.GetGongFaFEffect(5225, isActor, deferKey, 0))
				{
					// Reads the defender's stored record of this injury before the current hit is
					// added at `AddBattleInjury` below.
					if (DateFile.instance.battleActorsInjurys[deferKey].ContainsKey(injuryId) && DateFile.instance.battleActorsInjurys[deferKey][injuryId][0] > 500)
					{
						this.ChangeActorSp(isActor, UnityEngine.Random.Range(0, 4), 1);
						this.ShowBattleState(5225, isActor);
					}
				}
				// A counter fires only when the defending side's other index is -1. Counter power
				// is the final `injuryPower` scaled by `DefGongFaDetack` and then by any bonus.
				// The attacker's defence then reduces it, clamped to a factor between
				// `minDamagePower` and 200 per `attackMaxPower`. The counter is resolved before
				// the defender's own injury is recorded.
				if (canDefttack && ((isActor && this.otherActorIndex == -1) || (!isActor && this.otherEnemyIndex == -1)))
				{
					int counterPower = injuryPower * this.DefGongFaDetack(isActor, damageTyp) / attackMaxPower;
					if (counterPower > 0)
					{
						if (counterBonus[0] > 0)
						{
							counterPower = counterPower * (attackMaxPower + counterBonus[1]) / attackMaxPower;
							this.ShowBattleState(counterBonus[0], isActor);
						}
						int attackDef = BattleVaule.instance.GetAttackDef(isActor, deferKey, attackerKey, -1, defGongFa[0], damageTyp);
						counterPower = counterPower * Mathf.Clamp(attackMaxPower - attackDef, minDamagePower, 200) / attackMaxPower;
						// Swaps sides and keys, and passes `canDefttack` false so the counter
						// cannot set off another counter.
						this.SetDamage(!isActor, damageTyp, injuryId, counterPower, attackerKey, deferKey, damageMassageSize, false, true);
						this.DefGongfaEffect(!isActor, deferKey, attackerKey, 0, false, true);
					}
				}
				this.AddBattleInjury(isActor, deferKey, injuryId, injuryPower);
				// The shown value is the injury row's column for this damage type, scaled by the
				// final power and never below 1. The AI report divides it by the matching max SP
				// or max HP.
				int shownDamage = Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][damageTyp + 1]) * injuryPower / attackMaxPower);
				if (DateFile.instance.showDamage)
				{
					base.StartCoroutine(this.UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer((damageTyp != 0) ? 20007 : 20010, shownDamage.ToString(), false), damageMassageSize, true));
				}
				else
				{
					base.StartCoroutine(this.UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer((damageTyp != 0) ? 20007 : 20010, Mathf.CeilToInt(injuryPower / 10f).ToString() + "%", false), damageMassageSize, true));
				}
				this.AI_SetDamage(isActor, damageTyp, injuryPower, shownDamage * attackMaxPower / ((damageTyp != 0) ? ActorMenu.instance.MaxSp(deferKey, attackMaxPower) : ActorMenu.instance.MaxHp(deferKey, attackMaxPower)));
				this.AI_SetDangerRanage(isActor, this.battleRange, (damageTyp != 0) ? new int[]
				{
					0,
					shownDamage
				} : new int[]
				{
					shownDamage,
					0
				});
				// The side's other index when it is set, otherwise 0. Post-hit effects run only
				// for index 0.
				int battlerIndex = (!isActor) ? ((this.otherEnemyIndex == -1) ? 0 : this.otherEnemyIndex) : ((this.otherActorIndex == -1) ? 0 : this.otherActorIndex);
				if (canTriggerDefEffects && battlerIndex == 0)
				{
					int defenderHpRate = ActorMenu.instance.Hp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxHp(deferKey, StartBattle.instance.battleLoseTyp);
					int defenderSpRate = ActorMenu.instance.Sp(deferKey, true) * attackMaxPower / ActorMenu.instance.MaxSp(deferKey, StartBattle.instance.battleLoseTyp);
					// The first branch needs either ratio to be full, that is at least
					// `attackMaxPower`. The `else` branch needs at least `defBaseDetackScore`.
					if (defenderHpRate >= attackMaxPower || defenderSpRate >= attackMaxPower)
					{
						int defenderSp = (!isActor) ? this.enemyGongFaSp[deferKey][3] : this.actorGongFaSp[deferKey][3];
						// Spends exactly 9 of sp[3] for nine heal calls, and only if at least 9
						// are held.
						if (defenderSp >= 9 && this.GetGongFaFEffect(279, isActor, deferKey, 0))
						{
							this.ChangeActorSp(isActor, 3, -9);
							for (int healTime = 0; healTime < 9; healTime++)
							{
								this.GongFaFHeal(isActor, deferKey, -1, -1, -1);
							}
						}
						if (this.GetGongFaFEffect(319, isActor, deferKey, 0))
						{
							// Candidates are the active, living teammates from index 1 up, so slot
							// 0 is excluded. With none found, the effect does nothing.
							List<int> aliveIndexes = new List<int>();
							if (isActor)
							{
								for (int actorIndex = 1; actorIndex < this.teamActors.Length; actorIndex++)
								{
									if (this.teamActors[actorIndex].activeSelf && !this.BattlerIsDead(isActor, actorIndex))
									{
										aliveIndexes.Add(actorIndex);
									}
								}
							}
							else
							{
								for (int enemyIndex = 1; enemyIndex < this.teamEnemys.Length; enemyIndex++)
								{
									if (this.teamEnemys[enemyIndex].activeSelf && !this.BattlerIsDead(isActor, enemyIndex))
									{
										aliveIndexes.Add(enemyIndex);
									}
								}
							}
							if (aliveIndexes.Count > 0)
							{
								int targetIndex = aliveIndexes[Random.Range(0, aliveIndexes.Count)];
								int targetKey = (!isActor) ? DateFile.instance.enemyBattlerIdDate[targetIndex] : DateFile.instance.actorBattlerIdDate[targetIndex];
								// Both sets of injury values (slot [1] > 0) are copied and healed
								// before either side is re-injured. This way each side receives
								// the other's original values and not the results of the swap.
								Dictionary<int, int> defenderInjurys = new Dictionary<int, int>();
								List<int> defenderInjuryKeys = new List<int>(DateFile.instance.battleActorsInjurys[deferKey].Keys);
								for (int r = 0; r < defenderInjuryKeys.Count; r++)
								{
									int defenderInjuryId = defenderInjuryKeys[r];
									if (DateFile.instance.battleActorsInjurys[deferKey][defenderInjuryId][1] > 0)
									{
										defenderInjurys.Add(defenderInjuryId, DateFile.instance.battleActorsInjurys[deferKey][defenderInjuryId][1]);
										this.GongFaFHeal(isActor, deferKey, -1, defenderInjuryId, -1);
									}
								}
								Dictionary<int, int> targetInjurys = new Dictionary<int, int>();
								List<int> targetInjuryKeys = new List<int>(DateFile.instance.battleActorsInjurys[targetKey].Keys);
								for (int s = 0; s < targetInjuryKeys.Count; s++)
								{
									int targetInjuryId = targetInjuryKeys[s];
									if (DateFile.instance.battleActorsInjurys[targetKey][targetInjuryId][1] > 0)
									{
										targetInjurys.Add(targetInjuryId, DateFile.instance.battleActorsInjurys[targetKey][targetInjuryId][1]);
										this.GongFaFHeal(isActor, targetKey, -1, targetInjuryId, -1);
									}
								}
								List<int> movedToTargetKeys = new List<int>(defenderInjurys.Keys);
								for (int t = 0; t < movedToTargetKeys.Count; t++)
								{
									int movedInjuryId = movedToTargetKeys[t];
									this.AddBattleInjury(isActor, targetKey, movedInjuryId, defenderInjurys[movedInjuryId]);
								}
								this.UpdateActorHpSpBar(targetIndex, isActor, false, false);
								List<int> movedToDefenderKeys = new List<int>(targetInjurys.Keys);
								for (int u = 0; u < movedToDefenderKeys.Count; u++)
								{
									int returnedInjuryId = movedToDefenderKeys[u];
									this.AddBattleInjury(isActor, deferKey, returnedInjuryId, targetInjurys[returnedInjuryId]);
								}
								// Each count is read before `ChangeActorSp` drains it, and sp
								// indices 1 to 3 are then folded into index 0.
								int totalSp = 0;
								if (isActor)
								{
									totalSp += this.actorGongFaSp[deferKey][1];
									totalSp += this.actorGongFaSp[deferKey][2];
									totalSp += this.actorGongFaSp[deferKey][3];
									this.ChangeActorSp(isActor, 1, -this.actorGongFaSp[deferKey][1]);
									this.ChangeActorSp(isActor, 2, -this.actorGongFaSp[deferKey][2]);
									this.ChangeActorSp(isActor, 3, -this.actorGongFaSp[deferKey][3]);
								}
								else
								{
									totalSp += this.enemyGongFaSp[deferKey][1];
									totalSp += this.enemyGongFaSp[deferKey][2];
									totalSp += this.enemyGongFaSp[deferKey][3];
									this.ChangeActorSp(isActor, 1, -this.enemyGongFaSp[deferKey][1]);
									this.ChangeActorSp(isActor, 2, -this.enemyGongFaSp[deferKey][2]);
									this.ChangeActorSp(isActor, 3, -this.enemyGongFaSp[deferKey][3]);
								}
								this.ChangeActorSp(isActor, 0, totalSp);
								this.ShowBattleState(319, isActor);
							}
						}
						if (this.GetGongFaFEffect(5319, isActor, deferKey, 0))
						{
							// Moves one point from each of sp 1 to 3 that is non-empty into sp 0.
							// At most 3 points move.
							int movedSp = 0;
							if (isActor)
							{
								if (this.actorGongFaSp[deferKey][1] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 1, -1);
								}
								if (this.actorGongFaSp[deferKey][2] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 2, -1);
								}
								if (this.actorGongFaSp[deferKey][3] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 3, -1);
								}
							}
							else
							{
								if (this.enemyGongFaSp[deferKey][1] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 1, -1);
								}
								if (this.enemyGongFaSp[deferKey][2] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 2, -1);
								}
								if (this.enemyGongFaSp[deferKey][3] > 0)
								{
									movedSp++;
									this.ChangeActorSp(isActor, 3, -1);
								}
							}
							this.ChangeActorSp(isActor, 0, movedSp);
						}
					}
					else if (defenderHpRate >= defBaseDetackScore || defenderSpRate >= defBaseDetackScore)
					{
						int defenderLastSp = (!isActor) ? this.enemyGongFaSp[deferKey][3] : this.actorGongFaSp[deferKey][3];
						if (defenderLastSp >= 1 && this.GetGongFaFEffect(5279, isActor, deferKey, 0))
						{
							this.ChangeActorSp(isActor, 3, -1);
							this.GongFaFHeal(isActor, deferKey, -1, -1, -1);
						}
					}
				}
				this.UpdateActorHpSpBar(battlerIndex, isActor, getWin, false);
				// Parts above 7 are treated as 7. The level rises only to the amount by which
				// `injuryPower / 200` exceeds the current level. With 900 power and level 2 it
				// rises by 2.
				int damagePart = Mathf.Min(int.Parse(DateFile.instance.injuryDate[injuryId][3]), 7);
				int partDamageAdd = injuryPower / 200 - this.battlerDamagePart[deferKey][damagePart];
				if (partDamageAdd > 0)
				{
					// When the defender's effect 204 passes, the method returns at once and the
					// part level stays the same.
					if (defGongFa[0] > 0 && this.GetGongFaFEffect(204, isActor, deferKey, 0))
					{
						return;
					}
					this.ChangeDamagePart(isActor, deferKey, damagePart, partDamageAdd);
				}
				else
				{
					// Attacker effects 250 and 5272 lower the divisor, so smaller hits can still
					// raise the level. If the divisor were lowered by 60 to 140, 420 power would
					// give 3 levels instead of 2.
					int partDivisor = 200;
					if (this.GetGongFaFEffect(250, !isActor, attackerKey, 0))
					{
						partDivisor -= Mathf.Max(this.battleRange - minDamagePower, 0);
					}
					if (this.GetGongFaFEffect(5272, !isActor, attackerKey, 0))
					{
						partDivisor -= Mathf.Max(90 - this.battleRange, 0);
					}
					partDamageAdd = injuryPower / partDivisor - this.battlerDamagePart[deferKey][damagePart];
					if (partDamageAdd > 0)
					{
						if (defGongFa[0] > 0 && this.GetGongFaFEffect(204, isActor, deferKey, 0))
						{
							return;
						}
						this.ChangeDamagePart(isActor, deferKey, damagePart, partDamageAdd);
						if (this.GetGongFaFEffect(250, !isActor, attackerKey, 0))
						{
							this.ShowBattleState(250, !isActor);
						}
						if (this.GetGongFaFEffect(5272, !isActor, attackerKey, 0))
						{
							this.ShowBattleState(5272, !isActor);
						}
					}
				}
			}
		}
		else
		{
			// A cancelled hit shows a "0" with text index 0 at small size and changes nothing
			// else.
			string text = DateFile.instance.SetColoer(20002, "0", false);
			base.StartCoroutine(this.UpdateDamageText(isActor, 0, text, this.smallSize, true));
		}
	}
}
