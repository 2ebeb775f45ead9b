/*
 * Runs one decision step of battle AI for one combatant, doing the full work only on every sixth
 * call. It first checks whether to retreat or flee, then whether to stall its attack to heal or
 * cure poison. Next it scores each entry of AI_AttackGongFa against weapon slots 0–5 to pick
 * AI_ReadyGongFaId and a weapon slot, and changes weapon once that slot's cooldown has ended. If
 * the opponent is using a technique, it may plan a defensive or movement reply. Otherwise it moves
 * toward a target range and counts down the AI_Wait counters, which carry state between calls and
 * refill when the ready attack's waits run out.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleSystem : MonoBehaviour {
	/// <summary>
	/// Own-side helper calls pass isActor and opponent lookups pass !isActor, while the enemy- and
	/// actor-prefixed fields are read directly whatever isActor is.
	/// </summary>
	private void UpdateEnemyAI(bool isActor) {
		// The counter throttles the AI: calls one to five return at once, and the sixth resets it
		// to zero and carries on.
		this.enemyUpdateAi++;
		if (this.enemyUpdateAi % 6 != 0) {
			return;
		}

		this.enemyUpdateAi = 0;
		bool flag = this.IsDanger(isActor);
		// flag2 is true when HaveMoveCost returns zero or less; every movement-technique choice
		// below is gated on it.
		bool flag2 = BattleVaule.instance.HaveMoveCost(false, true, false, true) <= 0;
		// num is the target range handed to movement and SetNeedRange; it starts as the current
		// range so later code can tell whether anything overrode it.
		int num = this.battleRange;
		bool flag3 = false;
		// Retreat only when running is allowed and danger is high; with runs left it spends one
		// and heads for range 90, and at 90 or beyond it flees and ends the step. With AI_RunTime
		// at zero nothing happens here.
		if (this.enemyBattleCanRun && this.AI_CanRun && DateFile.instance.enemyBorn >= 1 && flag && this.AI_Danger >= 500) {
			if (this.AI_RunTime > 0) {
				if (this.battleRange < 90) {
					this.AI_RunTime--;
					flag3 = true;
					num = 90;
				} else {
					this.ActorDoRun(isActor);
					return;
				}
			}
		}

		// Drop stale move targets whose trigger is gone: the opponent has no technique running, is
		// not defending, or no heal wait is pending.
		if (this.actorUseGongFaId == 0) {
			this.AI_MoveToDefRange = -1;
		}

		if (!this.actorIsDefing) {
			this.AI_MoveToUnAttackRange = -1;
		}

		if (this.AI_WaitHeal <= 0) {
			this.AI_MoveToHealRange = -1;
		}

		// Scales AI_Danger from 0–1000 to 0–100, e.g. 750 gives 75. Wait thresholds below use it,
		// as in 40 - 20 * 75 / 100 = 25 percent of a max wait.
		int num2 = this.AI_Danger * 100 / 1000;
		// The opponent's current weapon, used for the opponent's attack range.
		int weaponId = this.GetWeaponId(!isActor, -1, false);
		int id = this.ActorId(isActor, false);
		bool flag4 = this.enemyMoveGongFas.Count > 0;
		bool flag5 = this.enemyDefGongFas.Count > 0;
		Dictionary<int, int> actorCost = this.GetActorCost(isActor);
		// The heal branch runs only while no defensive plan is pending.
		if (DateFile.instance.enemyBorn >= 1 && this.AI_UseDefGongFaId <= 0) {
			bool flag6 = false;
			bool flag7 = false;
			bool flag8 = false;
			// flag6 is set by a positive heal amount and flag7 by any of the six poison kinds at
			// or above its maximum; flag8 marks kinds 4 or 5, which are cured first.
			if (flag && this.DoOtherCanUse(isActor)) {
				flag6 = this.enemyDoHealSize[id] > 0;
				if (this.enemyDoRemovePoisonSize[id] > 0) {
					for (int i = 0; i < 6; i++) {
						if (ActorMenu.instance.Poison(id, i, true) >= ActorMenu.instance.MaxPoison(id, i)) {
							flag7 = true;
							if (i == 4 || i == 5) {
								flag8 = true;
							}
						}
					}
				}
			}

			if (flag6 || flag7) {
				// AI_WaitHeal counts the steps spent wanting to heal; the actions below only fire
				// once it passes danger-scaled shares of AI_MaxWaitHeal.
				this.AI_WaitHeal++;
				int num3 = 0;
				int num4 = 0;
				int num5 = 0;
				int num6 = 0;
				// Opponent's attack range: the running technique's range, or the bare weapon range
				// when none is running.
				if (this.actorUseGongFaId != 0) {
					num5 = this.GetGongFaMinRange(!isActor, weaponId, this.actorUseGongFaId);
					num6 = this.GetGongFaMaxRange(!isActor, weaponId, this.actorUseGongFaId);
				} else {
					num5 = BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId);
					num6 = BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId);
				}

				int num7 = -1;
				// num8 sits 10 below the opponent's minimum range but not under 20, and num9 10
				// above the maximum but not over 90; 0 means no spot on that side.
				int num8 = ((num5 <= 20) ? 0 : Mathf.Max(num5 - 10, 20));
				int num9 = ((num6 >= 90) ? 0 : Mathf.Min(num6 + 10, 90));
				// Picks the closer of the two spots, ties going to num9, or -1 when neither
				// exists. Example: range 30–60 at battleRange 50 gives 20 and 70, distances 30 and
				// 20, so 70.
				if (num8 != 0) {
					num7 = ((num9 != 0 && Mathf.Abs(this.battleRange - num9) <= Mathf.Abs(this.battleRange - num8)) ? num9 : num8);
				} else if (num9 != 0) {
					num7 = ((num8 != 0 && Mathf.Abs(this.battleRange - num9) >= Mathf.Abs(this.battleRange - num8)) ? num8 : num9);
				}

				// The share is 40 percent of AI_MaxWaitHeal at danger 0 and 20 percent at 1000.
				if (this.AI_WaitHeal >= this.AI_MaxWaitHeal * (40 - 20 * num2 / 100) / 100) {
					// While defending, heal or cure only once enemyDefGongFa[1] reaches half the
					// value GetDefGongFaRund gives for the defence technique; otherwise end the
					// step without acting.
					if (this.enemyIsDefing) {
						if (BattleVaule.instance.enemyDefGongFa[1] >= BattleVaule.instance.GetDefGongFaRund(BattleVaule.instance.enemyDefGongFa[0]) * 50 / 100) {
							if (flag8) {
								this.ActorDoRemovePoison(isActor);
								return;
							}

							if (flag6) {
								this.ActorDoHeal(isActor);
								return;
							}

							if (flag7) {
								this.ActorDoRemovePoison(isActor);
								return;
							}
						}

						return;
					}

					// Inside the opponent's range, take the result of GetDefGongFaScore as a
					// defence technique id.
					if (flag5 && this.battleRange <= num6 && this.battleRange >= num5) {
						num3 = this.GetDefGongFaScore(isActor, BattleVaule.instance.SetAttackMagic(!isActor, weaponId), 0, 0f, weaponId, false);
					}
				} else if (flag2 && flag4 && num7 != -1 && this.AI_WaitHeal >= this.AI_MaxWaitHeal * (20 - 20 * num2 / 100) / 100) {
					num4 = this.GetMoveGongFa(isActor, num7);
				}

				// A defence choice outranks a movement choice.
				int goFaId = 0;
				if (num3 != 0) {
					goFaId = num3;
				} else if (num4 != 0) {
					goFaId = num4;
				}

				if (num7 != -1) {
					this.AI_MoveToHealRange = num7;
				}

				// The chosen technique starts only if GongFaCanUse accepts it with the current
				// costs.
				if (goFaId > 0 && this.GongFaCanUse(isActor, goFaId, actorCost)) {
					this.SetAIUseGongFa(isActor, goFaId, this.AI_MoveToHealRange);
					return;
				}

				// Heal anyway once the full wait is spent, the heal spot is reached, or the
				// combatant is at least 10 outside the opponent's range.
				if (this.AI_WaitHeal >= this.AI_MaxWaitHeal || this.battleRange == this.AI_MoveToHealRange || this.battleRange >= num6 + 10 || this.battleRange <= num5 - 10) {
					if (flag8) {
						this.ActorDoRemovePoison(isActor);
						return;
					}

					if (flag6) {
						this.ActorDoHeal(isActor);
						return;
					}

					if (flag7) {
						this.ActorDoRemovePoison(isActor);
						return;
					}
				}
			} else {
				// Nothing to heal, so the heal wait starts over.
				this.AI_WaitHeal = 0;
				this.AI_MoveToHealRange = -1;
			}
		}

		// Reset the attack plan that the scoring below rebuilds each step.
		this.AI_NeedCost.Clear();
		this.AI_ReadyGongFaId = 0;
		this.AI_NeedUseWeaponIndex = -1;
		int num10 = 0;
		int num11 = 0;
		int num12 = 0;
		this.canUseGongFa1.Clear();
		this.canUseGongFa2.Clear();
		this.canUseGongFa3.Clear();
		this.canUseGongFa4.Clear();
		// Only the dictionary is new; its int[] values are shared, so writing elements 1 and 2
		// also changes AI_AttackGongFa. Element 0 is read as the base score, 1 as the best weapon
		// slot and 2 as the best slot in range, -1 meaning none.
		Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>(this.AI_AttackGongFa);
		List<int> list = new List<int>(dictionary.Keys);
		if (list.Count > 0) {
			for (int j = 0; j < list.Count; j++) {
				int num13 = list[j];
				int num14 = int.Parse(DateFile.instance.gongFaDate[num13][40]);
				dictionary[num13][1] = -1;
				dictionary[num13][2] = -1;
				// Each of columns 11–13 holds two parts split on '|': the first is matched against
				// a weapon's cost list, the second is how many of it are required.
				int num15 = int.Parse(DateFile.instance.gongFaDate[num13][11].Split('|')[0]);
				int num16 = int.Parse(DateFile.instance.gongFaDate[num13][12].Split('|')[0]);
				int num17 = int.Parse(DateFile.instance.gongFaDate[num13][13].Split('|')[0]);
				int num18 = int.Parse(DateFile.instance.gongFaDate[num13][11].Split('|')[1]);
				int num19 = int.Parse(DateFile.instance.gongFaDate[num13][12].Split('|')[1]);
				int num20 = int.Parse(DateFile.instance.gongFaDate[num13][13].Split('|')[1]);
				int[] array = new int[6];
				int[] array2 = new int[6];
				// Entries whose column 39 exceeds enemyBugSize are skipped and stay at -1 for both
				// slots.
				if (this.enemyBugSize < int.Parse(DateFile.instance.gongFaDate[num13][39])) {
					continue;
				}

				int num21 = Mathf.Max(int.Parse(DateFile.instance.gongFaDate[num13][38]), 1);
				bool flag9 = false;
				// Slots 3–5 qualify when non-empty, when item field 901 is at least num21, and
				// when their cost list holds every required kind with a positive count.
				for (int k = 3; k < 6; k++) {
					int num22 = this.GetWeaponId(isActor, k);
					if (num22 == 0 || int.Parse(DateFile.instance.GetItemDate(num22, 901)) < num21) {
						continue;
					}

					List<int> list2 = new List<int>(BattleVaule.instance.GetWeaponCost(num22));
					if ((num18 > 0 && !list2.Contains(num15)) || (num19 > 0 && !list2.Contains(num16)) || (num20 > 0 && !list2.Contains(num17))) {
						continue;
					}

					flag9 = true;
					int weaponMinRange = BattleVaule.instance.GetWeaponMinRange(isActor, num22);
					int weaponMaxRange = BattleVaule.instance.GetWeaponMaxRange(isActor, num22);
					// The slot score starts at item field 8 times 1000.
					int num23 = int.Parse(DateFile.instance.GetItemDate(num22, 8)) * 1000;
					List<int> list3 = new List<int>();
					if (num18 > 0) {
						for (int l = 0; l < num18; l++) {
							list3.Add(num15);
						}
					}

					if (num19 > 0) {
						for (int m = 0; m < num19; m++) {
							list3.Add(num16);
						}
					}

					if (num20 > 0) {
						for (int n = 0; n < num20; n++) {
							list3.Add(num17);
						}
					}

					// Each weapon cost that matches a still-unmatched required unit adds 3000 and
					// uses that unit up; required [a, a, b] against costs [a, b, c] adds 6000.
					for (int num24 = 0; num24 < list2.Count; num24++) {
						for (int num25 = 0; num25 < list3.Count; num25++) {
							if (list3[num25] == list2[num24]) {
								num23 += 3000;
								list3.Remove(list3[num25]);
								break;
							}
						}
					}

					// A further 3000 when column 40 is positive and the weapon's range lies within
					// the technique's range.
					if (num14 > 0 && weaponMinRange >= this.GetGongFaMinRange(isActor, 0, num13) && weaponMaxRange <= this.GetGongFaMaxRange(isActor, 0, num13)) {
						num23 += 3000;
					}

					// Bonus from use power and field 804; each of fields 801–803 adds 500 per full
					// 10 above 100 when the paired column exceeds 40, e.g. 135 adds 1500.
					int num26 = 5000 * DateFile.instance.GetWeaponUsePower(id, num22) / 100;
					num26 += 500 * int.Parse(DateFile.instance.GetItemDate(num22, 804)) / 10;
					int num27 = int.Parse(DateFile.instance.GetItemDate(num22, 803));
					if (int.Parse(DateFile.instance.gongFaDate[num13][613]) > 40 && num27 > 100) {
						num26 += 500 * ((num27 - 100) / 10);
					}

					int num28 = int.Parse(DateFile.instance.GetItemDate(num22, 802));
					if (int.Parse(DateFile.instance.gongFaDate[num13][612]) > 40 && num28 > 100) {
						num26 += 500 * ((num28 - 100) / 10);
					}

					int num29 = int.Parse(DateFile.instance.GetItemDate(num22, 801));
					if (int.Parse(DateFile.instance.gongFaDate[num13][611]) > 40 && num29 > 100) {
						num26 += 500 * ((num29 - 100) / 10);
					}

					// Max keeps a negative bonus from lowering the score; array2 only records
					// slots whose range covers battleRange.
					array[k] = Mathf.Max(num23, num23 + num26);
					if (this.battleRange >= weaponMinRange && this.battleRange <= weaponMaxRange) {
						array2[k] = Mathf.Max(num23, num23 + num26);
					}
				}

				// With no slot from 3–5 qualifying, slots 0–2 are tried without the field-901
				// check and get a flat score of 1.
				if (!flag9) {
					for (int num30 = 0; num30 < 3; num30++) {
						int weaponId2 = this.GetWeaponId(isActor, num30);
						List<int> list4 = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId2));
						if ((num18 > 0 && !list4.Contains(num15)) || (num19 > 0 && !list4.Contains(num16)) || (num20 > 0 && !list4.Contains(num17))) {
							continue;
						}

						flag9 = true;
						array[num30] = 1;
						if (this.battleRange >= BattleVaule.instance.GetWeaponMinRange(isActor, weaponId2) && this.battleRange <= BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId2)) {
							array2[num30] = 1;
						}
					}
				}

				if (flag9) {
					int num31 = 0;
					// Strict comparison sends ties to the lowest slot; all-zero scores leave the
					// slot at -1.
					for (int num32 = 0; num32 < array.Length; num32++) {
						if (array[num32] > num31) {
							num31 = array[num32];
							dictionary[num13][1] = num32;
						}
					}

					int num33 = 0;
					for (int num34 = 0; num34 < array2.Length; num34++) {
						if (array2[num34] > num33) {
							num33 = array2[num34];
							dictionary[num13][2] = num34;
						}
					}

					int weaponId3 = this.GetWeaponId(isActor, dictionary[num13][1]);
					int weaponMinRange2 = BattleVaule.instance.GetWeaponMinRange(isActor, weaponId3);
					int weaponMaxRange2 = BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId3);
					// This compares the weapon id itself, not the slot index, to decide between
					// the two candidate lists.
					if (weaponId3 > 3) {
						this.canUseGongFa1.Add(num13);
					} else {
						this.canUseGongFa2.Add(num13);
					}

					if (this.battleRange >= weaponMinRange2 && this.battleRange <= weaponMaxRange2) {
						this.canUseGongFa3.Add(num13);
					}

					// canUseGongFa3 holds entries whose best weapon covers the current range,
					// canUseGongFa4 those whose range IsDangerRange flags.
					if (this.IsDangerRange(isActor, weaponMinRange2, weaponMaxRange2)) {
						this.canUseGongFa4.Add(num13);
					}
				}
			}

			// Candidates come from canUseGongFa1 if it has any, else from canUseGongFa2.
			List<int> list5 = new List<int>();
			if (this.canUseGongFa1.Count > 0) {
				for (int num35 = 0; num35 < this.canUseGongFa1.Count; num35++) {
					list5.Add(this.canUseGongFa1[num35]);
				}
			} else if (this.canUseGongFa2.Count > 0) {
				for (int num36 = 0; num36 < this.canUseGongFa2.Count; num36++) {
					list5.Add(this.canUseGongFa2[num36]);
				}
			}

			// Score is the base value, halved (at least 1) for danger-range entries and doubled
			// when an in-range slot exists; base 10 with both gives 10. Ties keep the earlier
			// entry.
			int num37 = 0;
			if (list5.Count > 0) {
				for (int num38 = 0; num38 < list5.Count; num38++) {
					int num39 = list5[num38];
					int num40 = dictionary[num39][0];
					if (this.canUseGongFa4.Contains(num39)) {
						num40 = Mathf.Max(num40 / 2, 1);
					}

					if (dictionary[num39][2] >= 0) {
						num40 *= 2;
					}

					if (num40 > num37) {
						num37 = num40;
						this.AI_ReadyGongFaId = num39;
					}
				}
			}

			// AI_NeedCost gathers cost kinds that are absent from, or short in, the combatant's
			// current costs.
			if (this.AI_ReadyGongFaId != 0) {
				Dictionary<int, int> gongFaNeedCost = this.GetGongFaNeedCost(isActor, this.AI_ReadyGongFaId);
				List<int> list6 = new List<int>(gongFaNeedCost.Keys);
				for (int num41 = 0; num41 < list6.Count; num41++) {
					int num42 = list6[num41];
					if (!actorCost.ContainsKey(num42) || actorCost[num42] < gongFaNeedCost[num42]) {
						this.AI_NeedCost.Add(num42);
					}
				}

				// Use the best slot if it covers the range; otherwise, while the attack wait is
				// below its scaled share, fall back to the best in-range slot.
				int num43 = dictionary[this.AI_ReadyGongFaId][1];
				num10 = this.GetWeaponId(isActor, num43);
				num11 = BattleVaule.instance.GetWeaponMinRange(isActor, num10);
				num12 = BattleVaule.instance.GetWeaponMaxRange(isActor, num10);
				if (this.battleRange >= num11 && this.battleRange <= num12) {
					this.AI_NeedUseWeaponIndex = num43;
				} else if (this.AI_WaitAttack < this.AI_MaxAttackWait * (40 - 20 * num2 / 100) / 100) {
					int num44 = dictionary[this.AI_ReadyGongFaId][2];
					if (num44 != -1) {
						int weaponId4 = this.GetWeaponId(isActor, dictionary[this.AI_ReadyGongFaId][2]);
						if (this.battleRange >= BattleVaule.instance.GetWeaponMinRange(isActor, weaponId4) && this.battleRange <= BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId4)) {
							this.AI_NeedUseWeaponIndex = num44;
						}
					}
				}

				// Still no slot: switch to the highest-base entry that has an in-range weapon.
				if (this.AI_NeedUseWeaponIndex == -1 && this.canUseGongFa3.Count > 0) {
					int num45 = 0;
					int num46 = 0;
					for (int num47 = 0; num47 < this.canUseGongFa3.Count; num47++) {
						int num48 = this.canUseGongFa3[num47];
						if (dictionary[num48][0] > num46) {
							num46 = dictionary[num48][0];
							num45 = num48;
						}
					}

					if (num45 != 0) {
						this.AI_ReadyGongFaId = num45;
						this.AI_NeedUseWeaponIndex = dictionary[this.AI_ReadyGongFaId][1];
					}
				}

				// Last resort once the attack wait has run out.
				if (this.AI_NeedUseWeaponIndex == -1 && this.AI_WaitAttack <= 0) {
					this.AI_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true);
				}
			} else if (list.Count > 0) {
				this.AI_SetDanger(isActor, 1);
			}
		}

		// No technique is ready, so plan a plain weapon attack; the range and costs come from the
		// first choice even when the wait replaces the slot.
		if (this.AI_ReadyGongFaId == 0) {
			int num49 = this.ChooseWeapon(isActor, false);
			if (num49 >= 0) {
				this.AI_NeedUseWeaponIndex = num49;
				num10 = this.GetWeaponId(isActor, this.AI_NeedUseWeaponIndex);
				num11 = BattleVaule.instance.GetWeaponMinRange(isActor, num10);
				num12 = BattleVaule.instance.GetWeaponMaxRange(isActor, num10);
				this.AI_NeedCost = new List<int>(BattleVaule.instance.GetWeaponCost(num10));
				if (this.AI_WaitAttack < this.AI_MaxAttackWait * (60 - 20 * num2 / 100) / 100) {
					this.AI_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true, true);
				}
			} else {
				this.AI_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true, true);
				num10 = this.GetWeaponId(isActor, this.AI_NeedUseWeaponIndex);
				num11 = BattleVaule.instance.GetWeaponMinRange(isActor, num10);
				num12 = BattleVaule.instance.GetWeaponMaxRange(isActor, num10);
				this.AI_NeedCost = new List<int>(BattleVaule.instance.GetWeaponCost(num10));
			}
		}

		// Weapons only change once the chosen slot's cooldown is spent.
		if (this.AI_NeedUseWeaponIndex != -1 && this.enemyWeaponCd[this.AI_NeedUseWeaponIndex] <= 0f) {
			this.ChangeWeapon(isActor, this.AI_NeedUseWeaponIndex, true);
		}

		// With no retreat target set, aim for the middle of the chosen weapon's range, e.g. 20–60
		// gives 40.
		if (num11 != 0 && num12 != 0 && num == this.battleRange) {
			num = num11 + (num12 - num11) / 2;
		}

		// While this side is defending, nothing below runs.
		if (this.enemyIsDefing) {
			return;
		}

		bool flag12 = DateFile.instance.enemyBorn >= 2 && this.actorIsDefing && (flag || this.AI_Danger >= 500 || this.AI_Calm > this.AI_Brave);
		if (flag12) {
			int num50 = BattleVaule.instance.actorDefGongFa[0];
			// If the opponent's defence technique has a positive value in any of columns 51–53 and
			// calm and wit both exceed bravery, sit just past its defence range by max(10 -
			// AI_Calm / 3, 1), e.g. calm 12 gives 6.
			if (float.Parse(DateFile.instance.gongFaDate[num50][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[num50][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[num50][53]) > 0f) {
				if (this.AI_Calm > this.AI_Brave && this.AI_Int > this.AI_Brave) {
					int actorDefRange = this.GetActorDefRange(!isActor);
					if (actorDefRange < 90) {
						this.AI_MoveToUnAttackRange = actorDefRange + Mathf.Max(10 - this.AI_Calm / 3, 1);
					}
				}
			}
		} else if (this.StrengthMax(isActor, ((this.AI_UseDefGongFaId > 0) ? this.AI_UseDefGongFaId : this.AI_ReadyGongFaId))) {
			this.AI_WaitGongFa = Mathf.Max(0, this.AI_WaitGongFa - 1);
		}

		if (!flag12) {
			// Plan a counter only when the opponent's running technique has column 6 equal to 1
			// and there is danger or it is flagged in AI_DangerGongFa.
			if (DateFile.instance.enemyBorn >= 1 && this.actorUseGongFaId != 0 && int.Parse(DateFile.instance.gongFaDate[this.actorUseGongFaId][6]) == 1 && (flag || this.AI_Danger >= 500 || this.AI_DangerGongFa.Contains(this.actorUseGongFaId))) {
				int num51 = -1;
				int gongFaMinRange = this.GetGongFaMinRange(!isActor, weaponId, this.actorUseGongFaId);
				int gongFaMaxRange = this.GetGongFaMaxRange(!isActor, weaponId, this.actorUseGongFaId);
				if (DateFile.instance.enemyBorn >= 2) {
					// Same spot choice as in the heal branch, but the margin shrinks with calm
					// instead of being a fixed 10.
					int num52 = ((gongFaMinRange <= 20) ? 0 : Mathf.Max(gongFaMinRange - Mathf.Max(10 - this.AI_Calm / 3, 1), 20));
					int num53 = ((gongFaMaxRange >= 90) ? 0 : Mathf.Min(gongFaMaxRange + Mathf.Max(10 - this.AI_Calm / 3, 1), 90));
					if (num52 != 0) {
						num51 = ((num53 != 0 && Mathf.Abs(this.battleRange - num53) <= Mathf.Abs(this.battleRange - num52)) ? num53 : num52);
					} else if (num53 != 0) {
						num51 = ((num52 != 0 && Mathf.Abs(this.battleRange - num53) >= Mathf.Abs(this.battleRange - num52)) ? num52 : num53);
					}
				}

				// Time budget: the smaller of actorUseGongFaTime and 85 + AI_Int / 3 percent
				// (capped at 95) of the max time, divided by the opponent's use speed, floored at
				// 0.01.
				float num54 = Mathf.Min(this.actorUseGongFaTime, (float)(this.actorUseGongFaMaxTime * Mathf.Min(85 + this.AI_Int / 3, 95) / 100)) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(this.ActorId(!isActor)), 0.01f);
				// Plan only once; a failed search stores -1 so it does not rerun until the plan is
				// cleared.
				if (num54 > 0f && this.AI_UseDefGongFaId == 0) {
					int num55 = 0;
					float num56 = 0f;
					int num57 = -1;
					int num58 = 0;
					float num59 = 0f;
					if (flag5) {
						int moveSpeed = BattleVaule.instance.GetMagicSpeed(isActor, id, true, 1);
						int moveSpeed2 = BattleVaule.instance.GetMagicSpeed(isActor, id, true, 0);
						// Time for strength and magic to climb from their current values to 18000
						// at their speeds is taken off the budget, and only the remainder goes to
						// defence selection.
						float num60 = (18000f - this.enemyStrength) / (float)Mathf.Max(moveSpeed, 1);
						float num61 = (18000f - this.enemyMagic) / (float)Mathf.Max(moveSpeed2, 1);
						float num62 = num54 - num60 - num61;
						if (num62 > 0f) {
							int defGongFaScore = this.GetDefGongFaScore(isActor, BattleVaule.instance.SetGongFaSpDamage(this.ActorId(!isActor), this.actorUseGongFaId), this.actorUseGongFaId, num62, 0, true);
							if (defGongFaScore > 0) {
								num55 = defGongFaScore;
								num56 = BattleVaule.instance.GetGongFaMaxUseTime(defGongFaScore) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(id), 0.01f);
								if (float.Parse(DateFile.instance.gongFaDate[defGongFaScore][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[defGongFaScore][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[defGongFaScore][53]) > 0f) {
									// Defences with columns 51–53 move to 20 + (col55 / 10 - 20) /
									// 2, e.g. 600 gives 40.
									num57 = 20 + (int.Parse(DateFile.instance.gongFaDate[defGongFaScore][55]) / 10 - 20) / 2;
								}
							}
						}
					}

					if (flag2 && flag4 && num51 != -1) {
						// From the HaveMoveCost result up to 3, each step shortens the budget by
						// 180 times (3 - step); the first positive budget that yields a movement
						// technique wins.
						for (int num63 = BattleVaule.instance.HaveMoveCost(false, true, false, false); num63 < 4; num63++) {
							float num64 = num54 - (float)(180 * (3 - num63));
							if (!(num64 > 0f)) {
								continue;
							}

							int moveGongFa = this.GetMoveGongFa(isActor, num51, 0, num64, true);
							if (moveGongFa > 0) {
								int moveSpeed3 = BattleVaule.instance.GetMoveSpeed(isActor, id, true, moveGongFa);
								int moveRange = BattleVaule.instance.GetMoveRange(isActor, id, true, moveGongFa);
								// Estimate equals cast time plus steps times time per step;
								// distance 25 with move range 10 needs 3 steps.
								int num65 = Mathf.CeilToInt((float)Mathf.Abs(this.battleRange - num51) / (float)Mathf.Max(moveRange, 1));
								float num66 = Mathf.Max(18000 / Mathf.Max(moveSpeed3, 1), 1);
								float gongFaMaxUseTime = BattleVaule.instance.GetGongFaMaxUseTime(moveGongFa);
								float num67 = gongFaMaxUseTime / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(id), 0.01f);
								num54 = num64;
								num58 = moveGongFa;
								num59 = num67 + (float)num65 * num66;
								break;
							}
						}
					}

					// With both options found, higher wit plus calm than will plus bravery keeps
					// the move, otherwise the defence.
					if (num55 != 0 && num58 != 0) {
						if (this.AI_Int + this.AI_Calm > this.AI_Will + this.AI_Brave) {
							num55 = 0;
						} else {
							num58 = 0;
						}
					}

					// A defence swaps in its own target, which may be -1 and then leaves
					// AI_MoveToDefRange unchanged.
					int num68 = num51;
					if (num55 != 0) {
						this.AI_UseDefGongFaId = num55;
						this.AI_UseDefGongFaTime = num56;
						num68 = num57;
					} else if (num58 != 0) {
						this.AI_UseDefGongFaId = num58;
						this.AI_UseDefGongFaTime = num59;
					} else {
						this.AI_UseDefGongFaId = -1;
						this.AI_UseDefGongFaTime = 0f;
					}

					if (num68 != -1) {
						this.AI_MoveToDefRange = num68;
					}
				} else if (this.battleRange > gongFaMaxRange || this.battleRange < gongFaMinRange) {
					this.AI_UseDefGongFaId = -1;
					this.AI_UseDefGongFaTime = 0f;
				} else if (this.AI_UseDefGongFaId > 0) {
					// Fire the planned technique only when the budget lies in (time, 1.2 × time];
					// with time 10 that is above 10 and at most 12.
					if (num54 <= this.AI_UseDefGongFaTime * 120f / 100f && num54 > this.AI_UseDefGongFaTime && this.GongFaCanUse(isActor, this.AI_UseDefGongFaId, actorCost)) {
						this.SetAIUseGongFa(isActor, this.AI_UseDefGongFaId, this.AI_MoveToDefRange);
						return;
					}
				} else if (num51 != -1 && this.AI_MoveToDefRange == -1) {
					this.AI_MoveToDefRange = num51;
				}
			} else {
				this.AI_UseDefGongFaId = 0;
				this.AI_UseDefGongFaTime = 0f;
			}

			// No counter plan: try movement, the ready attack, then any affordable attack, in that
			// order.
			if (this.AI_UseDefGongFaId <= 0) {
				if (flag2) {
					int num69 = int.Parse(DateFile.instance.gongFaDate[this.AI_ReadyGongFaId][40]);
					// Movement is allowed while enemyMoveCosts holds fewer items than column 40 of
					// the ready technique.
					if (this.AI_WaitGongFa < this.AI_MaxGongFaWait * (60 - 20 * num2 / 100) / 100 && BattleVaule.instance.enemyMoveCosts.Count < num69) {
						int moveGongFa2 = this.GetMoveGongFa(isActor, num, num69, 0f, false);
						if (moveGongFa2 != 0) {
							this.SetAIUseGongFa(isActor, moveGongFa2, num);
							return;
						}
					}
				}

				// This share rises with danger, reaching the full AI_MaxGongFaWait at danger 1000.
				if (this.AI_ReadyGongFaId != 0 && this.AI_WaitGongFa < this.AI_MaxGongFaWait * (80 + 20 * num2 / 100) / 100 && this.GongFaCanUse(isActor, this.AI_ReadyGongFaId, actorCost)) {
					this.SetAIUseGongFa(isActor, this.AI_ReadyGongFaId, num, true);
					return;
				}

				// Once the technique wait is spent, any affordable entry with the highest base
				// score is used.
				if (this.AI_WaitGongFa <= 0) {
					List<int> list7 = new List<int>();
					for (int num70 = 0; num70 < list.Count; num70++) {
						int num71 = list[num70];
						if (this.GongFaCanUse(isActor, num71, actorCost)) {
							list7.Add(num71);
						}
					}

					if (list7.Count > 0) {
						int num72 = 0;
						int num73 = 0;
						for (int num74 = 0; num74 < list7.Count; num74++) {
							int num75 = list7[num74];
							if (dictionary[num75][0] > num73) {
								num73 = dictionary[num75][0];
								num72 = num75;
							}
						}

						if (num72 > 0) {
							this.SetAIUseGongFa(isActor, num72, num, true);
							return;
						}
					}
				}
			}
		}

		bool flag10 = this.SetNeedRange(isActor, num);
		bool flag11 = false;
		// The ±5 band keeps small gaps from triggering movement, e.g. need 50 at range 53 stays
		// put; retreat skips the band and the wait check.
		if (flag10 && this.enemyNeedRange != this.battleRange) {
			if (flag2 && (flag3 || ((this.battleRange > this.enemyNeedRange + 5 || this.battleRange < this.enemyNeedRange - 5) && this.AI_WaitAttack < this.AI_MaxAttackWait * (80 - 20 * num2 / 100) / 100))) {
				int moveGongFa3 = this.GetMoveGongFa(isActor, this.enemyNeedRange);
				if (moveGongFa3 != 0) {
					this.SetAIUseGongFa(isActor, moveGongFa3, this.enemyNeedRange);
					return;
				}
			}

			if (this.battleRange > this.enemyNeedRange + 5 || this.battleRange < this.enemyNeedRange - 5) {
				flag11 = true;
			}
		}

		// The attack wait only ticks down while out of position or short of costs.
		if (flag11 || this.AI_NeedCost.Count > 0) {
			this.AI_WaitAttack = Mathf.Max(0, this.AI_WaitAttack - 1);
		}

		// When both waits expire with a ready technique, they refill, danger rises by 50 below
		// 500, and the technique is passed to AI_SetBadGongFa with 10.
		if (this.AI_ReadyGongFaId != 0 && this.AI_WaitAttack <= 0 && this.AI_WaitGongFa <= 0) {
			this.AI_WaitAttack = this.AI_MaxAttackWait;
			this.AI_WaitGongFa = this.AI_MaxGongFaWait;
			if (this.AI_Danger < 500) {
				this.AI_SetDanger(isActor, 50);
			}

			this.AI_SetBadGongFa(isActor, this.AI_ReadyGongFaId, 10);
		}
	}
}
