/*
 * Drives the automatic combat choices for one side of a battle. Work happens on only one call in
 * six, and only while the auto-battle toggle is on. Each working pass makes its decisions in a
 * fixed order: flee toward range 90; heal or cure poison behind a dodge or defence skill; pick an
 * attack skill and the weapon slot that best fits it; react to the enemy's skill with a defence or
 * movement skill; then attack or move toward a target range. The Player_* fields carry plans and
 * wait counters between passes, so a choice made on one pass, such as a planned defence skill, is
 * acted on by later ones. ChooseWeapon ranks weapon slots by a score and returns the best slot
 * index or -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleSystem : MonoBehaviour
{
	/// <summary>
	/// Runs one AI step for the side given by isActor; calls that read the opponent pass !isActor.
	/// A branch either acts (run, heal, cure, SetAIUseGongFa) and returns early, or falls through
	/// so a later stage can act.
	/// </summary>
	private void UpdatePlayerAI(bool isActor)
	{
		// The counter resets to 0 on the sixth call, so the logic below runs once in six calls and
		// the other five return here.
		this.actorUpdateAi++;
		if (this.actorUpdateAi % 6 != 0)
		{
			return;
		}
		this.actorUpdateAi = 0;
		// IsDanger is evaluated before the auto-battle check, so it still runs every sixth call
		// while auto-battle is off.
		bool flag = this.IsDanger(isActor);
		if (!this.autoBattle.isOn)
		{
			return;
		}
		// flag2 gates every attempt below to use a movement skill; it is true when HaveMoveCost
		// returns zero or less.
		bool flag2 = BattleVaule.instance.HaveMoveCost(true, true, false, true) <= 0;
		// num is the range this pass aims for: the current range by default, 90 while fleeing, or
		// the middle of the chosen weapon's range.
		int num = this.battleRange;
		bool flag3 = false;
		// Fleeing needs all five conditions, and Player_RunTime limits how many passes may spend
		// on it. At range 90 the actor runs outright; closer in, target 90 and flag3 force a
		// movement attempt at the end even within the usual five-point tolerance.
		if (this.actorBattleCanRun && this.Player_CanRun && DateFile.instance.enemyBorn >= 1 && flag && this.Player_Danger >= 500)
		{
			if (this.Player_RunTime > 0)
			{
				this.Player_RunTime--;
				if (this.battleRange >= 90)
				{
					this.ActorDoRun(isActor);
					return;
				}
				flag3 = true;
				num = 90;
			}
		}
		// Stale movement targets are dropped once their cause is gone: no enemy skill, the enemy
		// no longer defending, or no pending heal.
		if (this.enemyUseGongFaId == 0)
		{
			this.Player_MoveToDefRange = -1;
		}
		if (!this.enemyIsDefing)
		{
			this.Player_MoveToUnAttackRange = -1;
		}
		if (this.Player_WaitHeal <= 0)
		{
			this.Player_MoveToHealRange = -1;
		}
		// num2 is Player_Danger divided by ten, e.g. 500 gives 50. It shrinks the wait thresholds
		// below: Max*(40 - 20*num2/100)/100 is 40% of the maximum at danger 0 and 30% at danger
		// 500.
		int num2 = this.Player_Danger * 100 / 1000;
		int weaponId = this.GetWeaponId(!isActor, -1, false);
		int num3 = this.ActorId(isActor, false);
		bool flag4 = this.actorMoveGongFas.Count > 0;
		bool flag5 = this.actorDefGongFas.Count > 0;
		Dictionary<int, int> actorCost = this.GetActorCost(isActor);
		// Healing is considered only while no defence reply is planned. flag6 means a heal is
		// available, flag7 that any of the six poison kinds has reached its maximum, flag8 that
		// kind 4 or 5 has.
		if (DateFile.instance.enemyBorn >= 1 && this.Player_UseDefGongFaId <= 0)
		{
			bool flag6 = false;
			bool flag7 = false;
			bool flag8 = false;
			if (flag && this.DoOtherCanUse(isActor))
			{
				flag6 = (this.actorDoHealSize[num3] > 0);
				if (this.actorDoRemovePoisonSize[num3] > 0)
				{
					for (int i = 0; i < 6; i++)
					{
						if (ActorMenu.instance.Poison(num3, i, true) >= ActorMenu.instance.MaxPoison(num3, i))
						{
							flag7 = true;
							if (i == 4 || i == 5)
							{
								flag8 = true;
							}
						}
					}
				}
			}
			// Player_WaitHeal counts passes spent wanting a heal; its thresholds decide when to
			// dodge, defend or just heal.
			if (flag6 || flag7)
			{
				this.Player_WaitHeal++;
				int num4 = 0;
				int num5 = 0;
				int num6 = 0;
				int num7 = 0;
				// num6..num7 is the reach of the enemy's current skill, or of the enemy weapon
				// when no skill is in use.
				if (this.enemyUseGongFaId != 0)
				{
					num6 = this.GetGongFaMinRange(!isActor, weaponId, this.enemyUseGongFaId);
					num7 = this.GetGongFaMaxRange(!isActor, weaponId, this.enemyUseGongFaId);
				}
				else
				{
					num6 = BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId);
					num7 = BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId);
				}
				int num8 = -1;
				// A dodge range is sought 10 outside the enemy reach on each side, clamped to
				// 20..90, with 0 marking a side that has no room. Example: reach 30..60 at range
				// 50 gives 20 and 70; 70 is closer, so num8 is 70. On equal distance the upper
				// range wins.
				int num9 = (num6 <= 20) ? 0 : Mathf.Max(num6 - 10, 20);
				int num10 = (num7 >= 90) ? 0 : Mathf.Min(num7 + 10, 90);
				if (num9 != 0)
				{
					num8 = ((num10 == 0 || Mathf.Abs(this.battleRange - num10) > Mathf.Abs(this.battleRange - num9)) ? num9 : num10);
				}
				else if (num10 != 0)
				{
					num8 = ((num9 == 0 || Mathf.Abs(this.battleRange - num10) < Mathf.Abs(this.battleRange - num9)) ? num10 : num9);
				}
				// After about 40% of Player_MaxWaitHeal passes (less in danger) a defence skill is
				// tried. Between about 20% and that point, a movement skill toward the dodge range
				// is tried instead.
				if (this.Player_WaitHeal >= this.Player_MaxWaitHeal * (40 - 20 * num2 / 100) / 100)
				{
					// While already defending, the pass ends here. It heals only once
					// actorDefGongFa[1] reaches half the round value of the defence skill in
					// actorDefGongFa[0]. Poison kinds 4 or 5 are cured first, then healing, then
					// other poison.
					if (this.actorIsDefing)
					{
						if (BattleVaule.instance.actorDefGongFa[1] >= BattleVaule.instance.GetDefGongFaRund(BattleVaule.instance.actorDefGongFa[0]) * 50 / 100)
						{
							if (flag8)
							{
								this.ActorDoRemovePoison(isActor);
								return;
							}
							if (flag6)
							{
								this.ActorDoHeal(isActor);
								return;
							}
							if (flag7)
							{
								this.ActorDoRemovePoison(isActor);
								return;
							}
						}
						return;
					}
					// A defence skill is scored only while the actor stands inside the enemy
					// reach; the returned value is used as a skill id, and 0 falls back to the
					// movement choice.
					if (flag5 && this.battleRange <= num7 && this.battleRange >= num6)
					{
						num4 = this.GetDefGongFaScore(isActor, BattleVaule.instance.SetAttackMagic(!isActor, weaponId), 0, 0f, weaponId, false);
					}
				}
				else if (flag2 && flag4 && num8 != -1 && this.Player_WaitHeal >= this.Player_MaxWaitHeal * (20 - 20 * num2 / 100) / 100)
				{
					num5 = this.GetMoveGongFa(isActor, num8, 0, 0f, false);
				}
				// The heal range is stored even when no skill is cast, so the check below can
				// compare the current range with it.
				int num11 = (num4 != 0) ? num4 : num5;
				if (num8 != -1)
				{
					this.Player_MoveToHealRange = num8;
				}
				if (num11 > 0 && this.GongFaCanUse(isActor, num11, actorCost))
				{
					this.SetAIUseGongFa(isActor, num11, this.Player_MoveToHealRange, false);
					return;
				}
				// Otherwise the heal happens outright once the wait is used up, the dodge range is
				// reached, or the actor is at least 10 outside the enemy reach.
				if (this.Player_WaitHeal >= this.Player_MaxWaitHeal || this.battleRange == this.Player_MoveToHealRange || this.battleRange >= num7 + 10 || this.battleRange <= num6 - 10)
				{
					if (flag8)
					{
						this.ActorDoRemovePoison(isActor);
						return;
					}
					if (flag6)
					{
						this.ActorDoHeal(isActor);
						return;
					}
					if (flag7)
					{
						this.ActorDoRemovePoison(isActor);
						return;
					}
				}
			}
			else
			{
				// No heal is needed, so the heal wait and its target range are reset.
				this.Player_WaitHeal = 0;
				this.Player_MoveToHealRange = -1;
			}
		}
		// The attack plan is rebuilt from scratch on every working pass.
		this.Player_NeedCost.Clear();
		this.Player_ReadyGongFaId = 0;
		this.Player_NeedUseWeaponIndex = -1;
		int num12 = 0;
		int num13 = 0;
		int num14 = 0;
		this.canUseGongFa1.Clear();
		this.canUseGongFa2.Clear();
		this.canUseGongFa3.Clear();
		this.canUseGongFa4.Clear();
		// The dictionary is a new map, but its int[] values are the same arrays held in
		// Player_AttackGongFa, so writing slots 1 and 2 below updates them there too. Slot 0 is a
		// weight for comparing skills, slot 1 the best weapon slot, slot 2 the best slot reaching
		// the current range; -1 means none.
		Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>(this.Player_AttackGongFa);
		List<int> list = new List<int>(dictionary.Keys);
		if (list.Count > 0)
		{
			for (int j = 0; j < list.Count; j++)
			{
				int num15 = list[j];
				// Columns 11..13 each hold a value|count pair; a positive count means the value
				// must appear in the weapon's cost list. Column 40 enables the range-fit bonus
				// below.
				int num16 = int.Parse(DateFile.instance.gongFaDate[num15][40]);
				dictionary[num15][1] = -1;
				dictionary[num15][2] = -1;
				int num17 = int.Parse(DateFile.instance.gongFaDate[num15][11].Split(new char[]
				{
					'|'
				})[0]);
				int num18 = int.Parse(DateFile.instance.gongFaDate[num15][12].Split(new char[]
				{
					'|'
				})[0]);
				int num19 = int.Parse(DateFile.instance.gongFaDate[num15][13].Split(new char[]
				{
					'|'
				})[0]);
				int num20 = int.Parse(DateFile.instance.gongFaDate[num15][11].Split(new char[]
				{
					'|'
				})[1]);
				int num21 = int.Parse(DateFile.instance.gongFaDate[num15][12].Split(new char[]
				{
					'|'
				})[1]);
				int num22 = int.Parse(DateFile.instance.gongFaDate[num15][13].Split(new char[]
				{
					'|'
				})[1]);
				int[] array = new int[6];
				int[] array2 = new int[6];
				// Only skills whose column 39 does not exceed actorBugSize are scored. Slots 3..5
				// are tried first and need item field 901 of at least column 38 (minimum 1).
				if (this.actorBugSize >= int.Parse(DateFile.instance.gongFaDate[num15][39]))
				{
					int num23 = Mathf.Max(int.Parse(DateFile.instance.gongFaDate[num15][38]), 1);
					bool flag9 = false;
					for (int k = 3; k < 6; k++)
					{
						int weaponId2 = this.GetWeaponId(isActor, k, false);
						if (weaponId2 != 0 && int.Parse(DateFile.instance.GetItemDate(weaponId2, 901, true)) >= num23)
						{
							List<int> list2 = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId2));
							// A weapon qualifies only if its cost list contains every required
							// value whose count is positive.
							if ((num20 <= 0 || list2.Contains(num17)) && (num21 <= 0 || list2.Contains(num18)) && (num22 <= 0 || list2.Contains(num19)))
							{
								flag9 = true;
								int weaponMinRange = BattleVaule.instance.GetWeaponMinRange(isActor, weaponId2);
								int weaponMaxRange = BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId2);
								// The base score is field 8 times 1000, plus 3000 per required
								// entry matched. list3 repeats each value count times and matches
								// are removed, so each weapon cost entry matches at most one: two
								// 5s required and one 5 held adds 3000.
								int num24 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 8, true)) * 1000;
								List<int> list3 = new List<int>();
								if (num20 > 0)
								{
									for (int l = 0; l < num20; l++)
									{
										list3.Add(num17);
									}
								}
								if (num21 > 0)
								{
									for (int m = 0; m < num21; m++)
									{
										list3.Add(num18);
									}
								}
								if (num22 > 0)
								{
									for (int n = 0; n < num22; n++)
									{
										list3.Add(num19);
									}
								}
								for (int num25 = 0; num25 < list2.Count; num25++)
								{
									for (int num26 = 0; num26 < list3.Count; num26++)
									{
										if (list3[num26] == list2[num25])
										{
											num24 += 3000;
											list3.Remove(list3[num26]);
											break;
										}
									}
								}
								// Another 3000 when column 40 is positive and the weapon's range
								// lies inside the skill's range.
								if (num16 > 0 && weaponMinRange >= this.GetGongFaMinRange(isActor, 0, num15) && weaponMaxRange <= this.GetGongFaMaxRange(isActor, 0, num15))
								{
									num24 += 3000;
								}
								// The bonus adds 50 per point of use power and of field 804. It
								// also adds 500 per full 10 points above 100 in fields 803, 802
								// and 801 when skill columns 613, 612 and 611 exceed 40; e.g. 135
								// adds 1500.
								int num27 = 5000 * DateFile.instance.GetWeaponUsePower(num3, weaponId2) / 100;
								num27 += 500 * int.Parse(DateFile.instance.GetItemDate(weaponId2, 804, true)) / 10;
								int num28 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 803, true));
								if (int.Parse(DateFile.instance.gongFaDate[num15][613]) > 40 && num28 > 100)
								{
									num27 += 500 * ((num28 - 100) / 10);
								}
								int num29 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 802, true));
								if (int.Parse(DateFile.instance.gongFaDate[num15][612]) > 40 && num29 > 100)
								{
									num27 += 500 * ((num29 - 100) / 10);
								}
								int num30 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 801, true));
								if (int.Parse(DateFile.instance.gongFaDate[num15][611]) > 40 && num30 > 100)
								{
									num27 += 500 * ((num30 - 100) / 10);
								}
								// Max keeps a negative bonus from lowering the score; array2 gets
								// the score only when the weapon reaches the current range.
								array[k] = Mathf.Max(num24, num24 + num27);
								if (this.battleRange >= weaponMinRange && this.battleRange <= weaponMaxRange)
								{
									array2[k] = Mathf.Max(num24, num24 + num27);
								}
							}
						}
					}
					// If no slot 3..5 weapon qualifies, slots 0..2 are tried on cost alone with a
					// flat score of 1.
					if (!flag9)
					{
						for (int num31 = 0; num31 < 3; num31++)
						{
							int weaponId3 = this.GetWeaponId(isActor, num31, false);
							List<int> list4 = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId3));
							if ((num20 <= 0 || list4.Contains(num17)) && (num21 <= 0 || list4.Contains(num18)) && (num22 <= 0 || list4.Contains(num19)))
							{
								flag9 = true;
								array[num31] = 1;
								if (this.battleRange >= BattleVaule.instance.GetWeaponMinRange(isActor, weaponId3) && this.battleRange <= BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId3))
								{
									array2[num31] = 1;
								}
							}
						}
					}
					if (flag9)
					{
						// The highest score wins, and ties keep the lower slot; slot 2 stays -1
						// when no qualifying weapon reaches the current range.
						int num32 = 0;
						for (int num33 = 0; num33 < array.Length; num33++)
						{
							if (array[num33] > num32)
							{
								num32 = array[num33];
								dictionary[num15][1] = num33;
							}
						}
						int num34 = 0;
						for (int num35 = 0; num35 < array2.Length; num35++)
						{
							if (array2[num35] > num34)
							{
								num34 = array2[num35];
								dictionary[num15][2] = num35;
							}
						}
						// canUseGongFa1 takes the skill when the id GetWeaponId returns for its
						// best slot is above 3, else canUseGongFa2. canUseGongFa3 takes it when
						// that weapon reaches the current range, canUseGongFa4 when IsDangerRange
						// holds for that range.
						int weaponId4 = this.GetWeaponId(isActor, dictionary[num15][1], false);
						int weaponMinRange2 = BattleVaule.instance.GetWeaponMinRange(isActor, weaponId4);
						int weaponMaxRange2 = BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId4);
						if (weaponId4 > 3)
						{
							this.canUseGongFa1.Add(num15);
						}
						else
						{
							this.canUseGongFa2.Add(num15);
						}
						if (this.battleRange >= weaponMinRange2 && this.battleRange <= weaponMaxRange2)
						{
							this.canUseGongFa3.Add(num15);
						}
						if (this.IsDangerRange(isActor, weaponMinRange2, weaponMaxRange2))
						{
							this.canUseGongFa4.Add(num15);
						}
					}
				}
			}
			// Candidates come from canUseGongFa1 when it has any, otherwise from canUseGongFa2.
			List<int> list5 = new List<int>();
			if (this.canUseGongFa1.Count > 0)
			{
				for (int num36 = 0; num36 < this.canUseGongFa1.Count; num36++)
				{
					list5.Add(this.canUseGongFa1[num36]);
				}
			}
			else if (this.canUseGongFa2.Count > 0)
			{
				for (int num37 = 0; num37 < this.canUseGongFa2.Count; num37++)
				{
					list5.Add(this.canUseGongFa2[num37]);
				}
			}
			// Each candidate's weight is halved (minimum 1) if its weapon range is dangerous, then
			// doubled if some weapon reaches the current range, e.g. 40 becomes 20, then 40. The
			// highest, first on ties, becomes Player_ReadyGongFaId.
			int num38 = 0;
			if (list5.Count > 0)
			{
				for (int num39 = 0; num39 < list5.Count; num39++)
				{
					int num40 = list5[num39];
					int num41 = dictionary[num40][0];
					if (this.canUseGongFa4.Contains(num40))
					{
						num41 = Mathf.Max(num41 / 2, 1);
					}
					if (dictionary[num40][2] >= 0)
					{
						num41 *= 2;
					}
					if (num41 > num38)
					{
						num38 = num41;
						this.Player_ReadyGongFaId = num40;
					}
				}
			}
			if (this.Player_ReadyGongFaId != 0)
			{
				// Player_NeedCost lists each required cost key the actor lacks or holds too little
				// of.
				Dictionary<int, int> gongFaNeedCost = this.GetGongFaNeedCost(isActor, this.Player_ReadyGongFaId);
				List<int> list6 = new List<int>(gongFaNeedCost.Keys);
				for (int num42 = 0; num42 < list6.Count; num42++)
				{
					int num43 = list6[num42];
					if (!actorCost.ContainsKey(num43) || actorCost[num43] < gongFaNeedCost[num43])
					{
						this.Player_NeedCost.Add(num43);
					}
				}
				// The best weapon is used when in range. Otherwise, once Player_WaitAttack has
				// counted down below about 40% of its maximum, the in-range slot from slot 2 is
				// used.
				int num44 = dictionary[this.Player_ReadyGongFaId][1];
				num12 = this.GetWeaponId(isActor, num44, false);
				num13 = BattleVaule.instance.GetWeaponMinRange(isActor, num12);
				num14 = BattleVaule.instance.GetWeaponMaxRange(isActor, num12);
				if (this.battleRange >= num13 && this.battleRange <= num14)
				{
					this.Player_NeedUseWeaponIndex = num44;
				}
				else if (this.Player_WaitAttack < this.Player_MaxAttackWait * (40 - 20 * num2 / 100) / 100)
				{
					int num45 = dictionary[this.Player_ReadyGongFaId][2];
					if (num45 != -1)
					{
						int weaponId5 = this.GetWeaponId(isActor, dictionary[this.Player_ReadyGongFaId][2], false);
						if (this.battleRange >= BattleVaule.instance.GetWeaponMinRange(isActor, weaponId5) && this.battleRange <= BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId5))
						{
							this.Player_NeedUseWeaponIndex = num45;
						}
					}
				}
				// If still no weapon is usable, the canUseGongFa3 skill with the highest raw
				// weight takes over; its best weapon already reaches the current range.
				if (this.Player_NeedUseWeaponIndex == -1 && this.canUseGongFa3.Count > 0)
				{
					int num46 = 0;
					int num47 = 0;
					for (int num48 = 0; num48 < this.canUseGongFa3.Count; num48++)
					{
						int num49 = this.canUseGongFa3[num48];
						if (dictionary[num49][0] > num47)
						{
							num47 = dictionary[num49][0];
							num46 = num49;
						}
					}
					if (num46 != 0)
					{
						this.Player_ReadyGongFaId = num46;
						this.Player_NeedUseWeaponIndex = dictionary[this.Player_ReadyGongFaId][1];
					}
				}
				// As a last resort, once the attack wait is used up, any slot 3..5 weapon in range
				// is picked.
				if (this.Player_NeedUseWeaponIndex == -1 && this.Player_WaitAttack <= 0)
				{
					this.Player_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true, false);
				}
			}
			else if (list.Count > 0)
			{
				// Attack skills exist but none qualified, so AI_SetDanger is called with 1.
				this.AI_SetDanger(isActor, 1);
			}
		}
		int num50;
		// Without an attack skill, the target range follows the best weapon at any range, and its
		// cost list becomes the needed costs. Once the attack wait drops below about 60%, the
		// chosen slot switches to one in range, slots 0..2 included, which can be -1.
		if (this.Player_ReadyGongFaId == 0)
		{
			num50 = this.ChooseWeapon(isActor, false, false);
			if (num50 >= 0)
			{
				this.Player_NeedUseWeaponIndex = num50;
				num12 = this.GetWeaponId(isActor, this.Player_NeedUseWeaponIndex, false);
				num13 = BattleVaule.instance.GetWeaponMinRange(isActor, num12);
				num14 = BattleVaule.instance.GetWeaponMaxRange(isActor, num12);
				this.Player_NeedCost = new List<int>(BattleVaule.instance.GetWeaponCost(num12));
				if (this.Player_WaitAttack < this.Player_MaxAttackWait * (60 - 20 * num2 / 100) / 100)
				{
					this.Player_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true, true);
				}
			}
			else
			{
				// No slot 3..5 weapon qualifies at all, so the choice falls to in-range weapons,
				// slots 0..2 included.
				this.Player_NeedUseWeaponIndex = this.ChooseWeapon(isActor, true, true);
				num12 = this.GetWeaponId(isActor, this.Player_NeedUseWeaponIndex, false);
				num13 = BattleVaule.instance.GetWeaponMinRange(isActor, num12);
				num14 = BattleVaule.instance.GetWeaponMaxRange(isActor, num12);
				this.Player_NeedCost = new List<int>(BattleVaule.instance.GetWeaponCost(num12));
			}
		}
		// The -1 check guards the actorWeaponCd index; the weapon changes only once its cooldown
		// has run out.
		if (this.Player_NeedUseWeaponIndex != -1 && this.actorWeaponCd[this.Player_NeedUseWeaponIndex] <= 0f)
		{
			this.ChangeWeapon(isActor, this.Player_NeedUseWeaponIndex, true);
		}
		// When no flee target was set, the goal becomes the middle of the weapon's range, e.g.
		// 20..60 gives 40.
		if (num13 != 0 && num14 != 0 && num == this.battleRange)
		{
			num = num13 + (num14 - num13) / 2;
		}
		// While defending, nothing more is done this pass.
		if (this.actorIsDefing)
		{
			return;
		}
		// Against a defending enemy whose skill has any of columns 51..53 positive, an actor with
		// Calm and Int both above Brave aims just outside the enemy defence range. The margin is
		// max(10 - Calm/3, 1), e.g. Calm 15 gives 5. This branch casts nothing and goes on to the
		// range step at the end.
		if (DateFile.instance.enemyBorn >= 2 && this.enemyIsDefing && (flag || this.Player_Danger >= 500 || this.Player_Calm > this.Player_Brave))
		{
			int num51 = BattleVaule.instance.enemyDefGongFa[0];
			if (float.Parse(DateFile.instance.gongFaDate[num51][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[num51][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[num51][53]) > 0f)
			{
				if (this.Player_Calm > this.Player_Brave && this.Player_Int > this.Player_Brave)
				{
					int actorDefRange = this.GetActorDefRange(!isActor);
					if (actorDefRange < 90)
					{
						this.Player_MoveToUnAttackRange = actorDefRange + Mathf.Max(10 - this.Player_Calm / 3, 1);
					}
				}
			}
		}
		else
		{
			// Player_WaitGongFa counts down by one on each pass where StrengthMax holds for the
			// planned defence skill or, if none, the ready attack skill.
			if (this.StrengthMax(isActor, (this.Player_UseDefGongFaId > 0) ? this.Player_UseDefGongFaId : this.Player_ReadyGongFaId))
			{
				this.Player_WaitGongFa = Mathf.Max(0, this.Player_WaitGongFa - 1);
			}
			// Reacting to the enemy skill needs its column 6 to equal 1. It also needs danger,
			// Player_Danger of 500 or more, or the skill being in Player_DangerGongFa.
			if (DateFile.instance.enemyBorn >= 1 && this.enemyUseGongFaId != 0 && int.Parse(DateFile.instance.gongFaDate[this.enemyUseGongFaId][6]) == 1 && (flag || this.Player_Danger >= 500 || this.Player_DangerGongFa.Contains(this.enemyUseGongFaId)))
			{
				int num52 = -1;
				int num53 = this.GetGongFaMinRange(!isActor, weaponId, this.enemyUseGongFaId);
				int num54 = this.GetGongFaMaxRange(!isActor, weaponId, this.enemyUseGongFaId);
				// At enemyBorn 2 or more, the dodge range num52 is computed as for healing, but
				// with margin max(10 - Calm/3, 1). Otherwise it stays -1 and no dodge move is
				// planned.
				if (DateFile.instance.enemyBorn >= 2)
				{
					int num55 = (num53 <= 20) ? 0 : Mathf.Max(num53 - Mathf.Max(10 - this.Player_Calm / 3, 1), 20);
					int num56 = (num54 >= 90) ? 0 : Mathf.Min(num54 + Mathf.Max(10 - this.Player_Calm / 3, 1), 90);
					if (num55 != 0)
					{
						num52 = ((num56 == 0 || Mathf.Abs(this.battleRange - num56) > Mathf.Abs(this.battleRange - num55)) ? num55 : num56);
					}
					else if (num56 != 0)
					{
						num52 = ((num55 == 0 || Mathf.Abs(this.battleRange - num56) < Mathf.Abs(this.battleRange - num55)) ? num56 : num55);
					}
				}
				// num57 is the enemy's skill time, capped at 85..95% of its maximum by Int (Int 30
				// gives 95%), then divided by the enemy's casting speed. It is the time the reply
				// is measured against.
				float num57 = Mathf.Min(this.enemyUseGongFaTime, (float)(this.enemyUseGongFaMaxTime * Mathf.Min(85 + this.Player_Int / 3, 95) / 100)) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(this.ActorId(!isActor, false)), 0.01f);
				// A reply is planned only while Player_UseDefGongFaId is 0; later passes either
				// fire it or drop it.
				if (num57 > 0f && this.Player_UseDefGongFaId == 0)
				{
					int num58 = 0;
					float num59 = 0f;
					int num60 = -1;
					int num61 = 0;
					float num62 = 0f;
					if (flag5)
					{
						int num63 = BattleVaule.instance.GetMagicSpeed(isActor, num3, true, 1);
						int magicSpeed = BattleVaule.instance.GetMagicSpeed(isActor, num3, true, 0);
						// A defence skill is tried only if time remains after strength and magic
						// fill up to 18000 at their speeds; its id is kept with its casting time
						// num59. If columns 51..53 are set, num60 = 20 + (column 55 / 10 - 20) / 2
						// is the range to move to, e.g. 600 gives 40.
						float num64 = (18000f - this.actorStrength) / (float)Mathf.Max(num63, 1);
						float num65 = (18000f - this.actorMagic) / (float)Mathf.Max(magicSpeed, 1);
						float num66 = num57 - num64 - num65;
						if (num66 > 0f)
						{
							int defGongFaScore = this.GetDefGongFaScore(isActor, BattleVaule.instance.SetGongFaSpDamage(this.ActorId(!isActor, false), this.enemyUseGongFaId), this.enemyUseGongFaId, num66, 0, true);
							if (defGongFaScore > 0)
							{
								num58 = defGongFaScore;
								num59 = BattleVaule.instance.GetGongFaMaxUseTime(defGongFaScore) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(num3), 0.01f);
								if (float.Parse(DateFile.instance.gongFaDate[defGongFaScore][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[defGongFaScore][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[defGongFaScore][53]) > 0f)
								{
									num60 = 20 + (int.Parse(DateFile.instance.gongFaDate[defGongFaScore][55]) / 10 - 20) / 2;
								}
							}
						}
					}
					// The loop starts at the count HaveMoveCost returns and subtracts 180 from the
					// time for each count below 3. The first skill found stores casting time plus
					// steps times step time; e.g. distance 25 with move range 10 takes 3 steps.
					if (flag2 && flag4 && num52 != -1)
					{
						for (int num68 = BattleVaule.instance.HaveMoveCost(false, true, false, false); num68 < 4; num68++)
						{
							float num69 = num57 - 180 * (3 - num68);
							if (num69 > 0f)
							{
								int moveGongFa = this.GetMoveGongFa(isActor, num52, 0, num69, true);
								if (moveGongFa > 0)
								{
									int moveSpeed = BattleVaule.instance.GetMoveSpeed(isActor, num3, true, moveGongFa);
									int moveRange = BattleVaule.instance.GetMoveRange(isActor, num3, true, moveGongFa);
									int num70 = Mathf.CeilToInt((float)Mathf.Abs(this.battleRange - num52) / (float)Mathf.Max(moveRange, 1));
									float num71 = Mathf.Max(18000 / Mathf.Max(moveSpeed, 1), 1);
									float num72 = BattleVaule.instance.GetGongFaMaxUseTime(moveGongFa) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(num3), 0.01f);
									num57 = num69;
									num61 = moveGongFa;
									num62 = num72 + num70 * num71;
									break;
								}
							}
						}
					}
					// If both replies exist, Int+Calm above Will+Brave keeps the movement,
					// otherwise the defence.
					if (num58 != 0 && num61 != 0)
					{
						if (this.Player_Int + this.Player_Calm > this.Player_Will + this.Player_Brave)
						{
							num58 = 0;
						}
						else
						{
							num61 = 0;
						}
					}
					// Id -1 with time 0 records that no reply exists, which stops replanning until
					// the reaction conditions stop holding. The move target is the defence range
					// num60 or the dodge range num52.
					int num73 = num52;
					if (num58 != 0)
					{
						this.Player_UseDefGongFaId = num58;
						this.Player_UseDefGongFaTime = num59;
						num73 = num60;
					}
					else if (num61 != 0)
					{
						this.Player_UseDefGongFaId = num61;
						this.Player_UseDefGongFaTime = num62;
					}
					else
					{
						this.Player_UseDefGongFaId = -1;
						this.Player_UseDefGongFaTime = 0f;
					}
					if (num73 != -1)
					{
						this.Player_MoveToDefRange = num73;
					}
				}
				else if (this.battleRange > num54 || this.battleRange < num53)
				{
					this.Player_UseDefGongFaId = -1;
					this.Player_UseDefGongFaTime = 0f;
				}
				else if (this.Player_UseDefGongFaId > 0)
				{
					if (num57 <= this.Player_UseDefGongFaTime * 120f / 100f && num57 > this.Player_UseDefGongFaTime && this.GongFaCanUse(isActor, this.Player_UseDefGongFaId, actorCost))
					{
						this.SetAIUseGongFa(isActor, this.Player_UseDefGongFaId, this.Player_MoveToDefRange, false);
						return;
					}
				}
				else if (num52 != -1 && this.Player_MoveToDefRange == -1)
				{
					this.Player_MoveToDefRange = num52;
				}
			}
			else
			{
				// The enemy skill is no threat, so any planned reply is cleared.
				this.Player_UseDefGongFaId = 0;
				this.Player_UseDefGongFaTime = 0f;
			}
			// With no reply in progress, a movement skill toward num is tried first. That happens
			// once Player_WaitGongFa is below about 60% and fewer move costs are held than column
			// 40 of the ready skill asks for. Next comes the ready attack skill, below about 80%,
			// which rises with danger.
			if (this.Player_UseDefGongFaId <= 0)
			{
				if (flag2)
				{
					int num74 = int.Parse(DateFile.instance.gongFaDate[this.Player_ReadyGongFaId][40]);
					if (this.Player_WaitGongFa < this.Player_MaxGongFaWait * (60 - 20 * num2 / 100) / 100 && BattleVaule.instance.actorMoveCosts.Count < num74)
					{
						int moveGongFa2 = this.GetMoveGongFa(isActor, num, num74, 0f, false);
						if (moveGongFa2 != 0)
						{
							this.SetAIUseGongFa(isActor, moveGongFa2, num, false);
							return;
						}
					}
				}
				if (this.Player_ReadyGongFaId != 0 && this.Player_WaitGongFa < this.Player_MaxGongFaWait * (80 + 20 * num2 / 100) / 100 && this.GongFaCanUse(isActor, this.Player_ReadyGongFaId, actorCost))
				{
					this.SetAIUseGongFa(isActor, this.Player_ReadyGongFaId, num, true);
					return;
				}
				// Once the skill wait is used up, any usable attack skill with the highest weight
				// is cast.
				if (this.Player_WaitGongFa <= 0)
				{
					List<int> list7 = new List<int>();
					for (int num75 = 0; num75 < list.Count; num75++)
					{
						int num76 = list[num75];
						if (this.GongFaCanUse(isActor, num76, actorCost))
						{
							list7.Add(num76);
						}
					}
					if (list7.Count > 0)
					{
						int num77 = 0;
						int num78 = 0;
						for (int num79 = 0; num79 < list7.Count; num79++)
						{
							int num80 = list7[num79];
							if (dictionary[num80][0] > num78)
							{
								num78 = dictionary[num80][0];
								num77 = num80;
							}
						}
						if (num77 > 0)
						{
							this.SetAIUseGongFa(isActor, num77, num, true);
							return;
						}
					}
				}
			}
		}
		// After SetNeedRange, actorNeedRange is compared with the current range. A movement skill
		// is used when fleeing, or when more than 5 away once the attack wait is below about 80%.
		bool flag10 = this.SetNeedRange(isActor, num, false);
		bool flag11 = false;
		if (flag10 && this.actorNeedRange != this.battleRange)
		{
			if (flag2 && (flag3 || ((this.battleRange > this.actorNeedRange + 5 || this.battleRange < this.actorNeedRange - 5) && this.Player_WaitAttack < this.Player_MaxAttackWait * (80 - 20 * num2 / 100) / 100)))
			{
				int moveGongFa3 = this.GetMoveGongFa(isActor, this.actorNeedRange, 0, 0f, false);
				if (moveGongFa3 != 0)
				{
					this.SetAIUseGongFa(isActor, moveGongFa3, this.actorNeedRange, false);
					return;
				}
			}
			if (this.battleRange > this.actorNeedRange + 5 || this.battleRange < this.actorNeedRange - 5)
			{
				flag11 = true;
			}
		}
		// Player_WaitAttack counts down only while more than 5 out of range or short of costs.
		if (flag11 || this.Player_NeedCost.Count > 0)
		{
			this.Player_WaitAttack = Mathf.Max(0, this.Player_WaitAttack - 1);
		}
		// Reaching here means the ready skill was not cast. Once both waits have run out, both
		// restart at their maximum, and AI_SetDanger gets 50 if Player_Danger is below 500.
		// AI_SetBadGongFa is then called for the skill with 10.
		if (this.Player_ReadyGongFaId != 0 && this.Player_WaitAttack <= 0 && this.Player_WaitGongFa <= 0)
		{
			this.Player_WaitAttack = this.Player_MaxAttackWait;
			this.Player_WaitGongFa = this.Player_MaxGongFaWait;
			if (this.Player_Danger < 500)
			{
				this.AI_SetDanger(isActor, 50);
			}
			this.AI_SetBadGongFa(isActor, this.Player_ReadyGongFaId, 10);
		}
	}
	/// <summary>
	/// Returns the best-scoring weapon slot, or -1 when none scores above 0. Slots 3..5 need a
	/// nonzero id and field 901 above 0; with inBattleRange they must also reach the current range.
	/// </summary>
	private int ChooseWeapon(bool isActor, bool inBattleRange, bool getOtherWeapon = false)
	{
		bool flag = false;
		int[] array = new int[6];
		for (int i = 3; i < 6; i++)
		{
			int weaponId = this.GetWeaponId(isActor, i, false);
			if (weaponId != 0 && int.Parse(DateFile.instance.GetItemDate(weaponId, 901, true)) > 0)
			{
				if (inBattleRange)
				{
					int weaponMinRange = BattleVaule.instance.GetWeaponMinRange(isActor, weaponId);
					int weaponMaxRange = BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId);
					if (this.battleRange >= weaponMinRange && this.battleRange <= weaponMaxRange)
					{
						flag = true;
						// The score is 50 per point of use power plus 1000 per point of field 8,
						// e.g. power 80 and field 8 of 2 give 6000.
						array[i] = 5000 * DateFile.instance.GetWeaponUsePower(this.ActorId(isActor, false), weaponId) / 100 + int.Parse(DateFile.instance.GetItemDate(weaponId, 8, true)) * 1000;
					}
				}
				else
				{
					flag = true;
					array[i] = 5000 * DateFile.instance.GetWeaponUsePower(this.ActorId(isActor, false), weaponId) / 100 + int.Parse(DateFile.instance.GetItemDate(weaponId, 8, true)) * 1000;
				}
			}
		}
		// Slots 0..2 are scored only when getOtherWeapon is set and no slot 3..5 qualified, and
		// then only if they reach the current range.
		if (getOtherWeapon && !flag)
		{
			for (int j = 0; j < 3; j++)
			{
				int weaponId2 = this.GetWeaponId(isActor, j, false);
				if (this.battleRange >= BattleVaule.instance.GetWeaponMinRange(isActor, weaponId2) && this.battleRange <= BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId2))
				{
					array[j] = 5000 * DateFile.instance.GetWeaponUsePower(this.ActorId(isActor, false), weaponId2) / 100 + int.Parse(DateFile.instance.GetItemDate(weaponId2, 8, true)) * 1000;
				}
			}
		}
		int result = -1;
		int num = 0;
		// Ties keep the lowest slot, since only a strictly higher score replaces the best.
		for (int k = 0; k < array.Length; k++)
		{
			if (array[k] > num)
			{
				num = array[k];
				result = k;
			}
		}
		return result;
	}
}
