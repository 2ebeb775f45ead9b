/*
 * BattleVaule turns table data from DateFile and live fight state from BattleSystem into the
 * numbers a fight needs: speeds, ranges, defences, hit and damage values, poison, cooldowns and
 * weapon ranges. Most methods follow one pattern. They read a base value, build a percentage
 * multiplier that starts at 100 and is moved by equipped-technique and opponent effects, and
 * multiply with integer division. Then they add flat bonuses and, for the non-player side, rescale
 * through SetGameLevelValue. QiPower supplies multipliers and QiAddValue supplies flat additions
 * to defence, movement and weapon-destroy figures. Other code fills the shared move-cost lists and
 * defensive-technique arrays before the battle methods read them, and Awake must have run before
 * anything uses the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class BattleVaule : MonoBehaviour
{
	/// <summary>
	/// Publishes this component through the static instance that other classes use; if several
	/// objects wake, the last one assigned is the one used.
	/// </summary>
	private void Awake()
	{
		BattleVaule.instance = this;
	}

	/// <summary>
	/// Treats gameLevelDate[enemyBorn][typ] as a percentage of baseValue, multiplying before
	/// dividing so less is lost to truncation: base 200 with table value 150 gives 300, and base 33
	/// with 150 gives 4950 / 100 = 49.
	/// </summary>
	public int SetGameLevelValue(int typ, int baseValue)
	{
		return baseValue * int.Parse(DateFile.instance.gameLevelDate[DateFile.instance.enemyBorn][typ]) / 100;
	}

	/// <summary>
	/// Returns a percentage multiplier of 100 plus a bonus. The bonus is ageDate row clamp(qiLevel,
	/// 0, 100), column 201 + qiTyp, scaled by a modifier built from equipped techniques. Example:
	/// qiLevel 57, qiTyp 2, one matching technique with strength 50 gives 125 + ... wait, see the
	/// steps: 100 + 57/10 * 10 * 50 / 100 = 125, so a base of 40 becomes 50 and the method returns
	/// 150.
	/// </summary>
	public int QiPower(int actorId, int qiLevel, int qiTyp)
	{
		int num = int.Parse(DateFile.instance.ageDate[Mathf.Clamp(qiLevel, 0, 100)][201 + qiTyp]);
		int num2 = 100;
		// Only group 0 of the equipped techniques is scanned; empty slots are zero or negative and
		// are skipped.
		int[] array = DateFile.instance.GetActorEquipGongFa(actorId)[0];
		for (int i = 0; i < array.Length; i++)
		{
			int num3 = array[i];
			if (num3 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num3);
				// Techniques whose GetGongFaFTyp is negative or exactly 2 contribute nothing to
				// the modifier.
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					// Column 103 + FTyp of the technique row gives the key into the power tables.
					// In the 101 entry, element 0 names the qi type it boosts and element 1 its
					// strength as a percentage.
					int fTyp = int.Parse(DateFile.instance.gongFaDate[num3][103 + gongFaFTyp]);
					int[] gongFaFPowerDateArr = DateFile.instance.GetGongFaFPowerDateArr(fTyp, 101);
					int num4 = gongFaFPowerDateArr[1];
					if (num4 > 0)
					{
						int num5 = gongFaFPowerDateArr[0];
						if (qiTyp == num5)
						{
							// qiLevel is divided by 10 first, so levels 0 to 9 add nothing and
							// only each full ten of level counts.
							num2 += qiLevel / 10 * this.qiPowerChangeValue[qiTyp] * num4 / 100;
						}
					}
					// The 102 entry lowers every qi type except the one named in its element 0,
					// again by level tens times the per-type step times its strength.
					int[] gongFaFPowerDateArr2 = DateFile.instance.GetGongFaFPowerDateArr(fTyp, 102);
					int num6 = gongFaFPowerDateArr2[1];
					if (num6 > 0)
					{
						int num7 = gongFaFPowerDateArr2[0];
						if (qiTyp != num7)
						{
							num2 -= qiLevel / 10 * this.qiPowerChangeValue[qiTyp] * num6 / 100;
						}
					}
				}
			}
		}
		// Clamping the modifier at 0 means enough penalties can wipe out the table bonus but never
		// turn it against the sign of the base.
		num = num * Mathf.Max(num2, 0) / 100;
		return 100 + num;
	}

	/// <summary>
	/// Same technique scan as QiPower, but it reads column 205 + qiTyp and the qiChangeValue steps,
	/// and it returns a flat amount rather than 100 plus a bonus; callers add it after applying the
	/// QiPower multiplier.
	/// </summary>
	public int QiAddValue(int actorId, int qiLevel, int qiTyp)
	{
		int num = int.Parse(DateFile.instance.ageDate[Mathf.Clamp(qiLevel, 0, 100)][205 + qiTyp]);
		int num2 = 100;
		int[] array = DateFile.instance.GetActorEquipGongFa(actorId)[0];
		for (int i = 0; i < array.Length; i++)
		{
			int num3 = array[i];
			if (num3 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num3);
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					int fTyp = int.Parse(DateFile.instance.gongFaDate[num3][103 + gongFaFTyp]);
					int[] gongFaFPowerDateArr = DateFile.instance.GetGongFaFPowerDateArr(fTyp, 101);
					int num4 = gongFaFPowerDateArr[1];
					if (num4 > 0)
					{
						int num5 = gongFaFPowerDateArr[0];
						if (qiTyp == num5)
						{
							num2 += qiLevel / 10 * this.qiChangeValue[qiTyp] * num4 / 100;
						}
					}
					int[] gongFaFPowerDateArr2 = DateFile.instance.GetGongFaFPowerDateArr(fTyp, 102);
					int num6 = gongFaFPowerDateArr2[1];
					if (num6 > 0)
					{
						int num7 = gongFaFPowerDateArr2[0];
						if (qiTyp != num7)
						{
							num2 -= qiLevel / 10 * this.qiChangeValue[qiTyp] * num6 / 100;
						}
					}
				}
			}
		}
		num = num * Mathf.Max(num2, 0) / 100;
		return num;
	}

	/// <summary>
	/// Starts from 30 plus the average of defence types 0 and 1 (battle effects on), then takes
	/// actor field 22 as a percentage, with negatives treated as 0. Example: defences 70 and 90
	/// give 110, and field 22 of 150 gives 165; the clamp caps the result at 5000.
	/// </summary>
	public int GetMaxDp(bool isActor, int key)
	{
		int num = 30 + (this.GetDeferDefuse(isActor, key, true, 0, 0) + this.GetDeferDefuse(isActor, key, true, 1, 0)) / 2;
		return Mathf.Clamp(num * Mathf.Max(0, int.Parse(DateFile.instance.GetActorDate(key, 22, true))) / 100, 0, 5000);
	}

	/// <summary>
	/// A base of zero in actor field 1101 + typ returns 0 at once and skips the final floor of 10,
	/// so only a non-zero base is raised to at least 10.
	/// </summary>
	public int GetMagicSpeed(bool isActor, int actorId, bool inBattle, int typ)
	{
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 1101 + typ, true));
		if (num == 0)
		{
			return 0;
		}
		if (inBattle)
		{
			Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
			// Each cost count under key 2, 5 or 8 adds 5 per unit, but only while the matching
			// technique effect is active for this side.
			if (actorCost.ContainsKey(2) && BattleSystem.instance.GetGongFaFEffect(5302, isActor, actorId, 0))
			{
				num += 5 * actorCost[2];
			}
			if (actorCost.ContainsKey(5) && BattleSystem.instance.GetGongFaFEffect(5241, isActor, actorId, 0))
			{
				num += 5 * actorCost[5];
			}
			if (actorCost.ContainsKey(8) && BattleSystem.instance.GetGongFaFEffect(5308, isActor, actorId, 0))
			{
				num += 5 * actorCost[8];
			}
			// These two effects belong to the opposing fighter and only bite while battleRange
			// lies within the opponent weapon's min and max range; if both are active the speed
			// drops to 40% then 60% of that, 24% overall.
			if (BattleSystem.instance.GetGongFaFEffect(30003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 40 / 100;
				}
			}
			if (BattleSystem.instance.GetGongFaFEffect(40003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 60 / 100;
				}
			}
			num = num * (100 - this.QiDamagePartValue(actorId, typ)) / 100;
			// The player side uses Player_Danger and the other side AI_Danger, adding danger × 12
			// / 100 percent: danger 500 raises speed by 60%.
			num = num * (100 + ((!isActor) ? BattleSystem.instance.AI_Danger : BattleSystem.instance.Player_Danger) * 120 / 1000) / 100;
		}
		return Mathf.Max(10, num);
	}

	/// <summary>
	/// Computes defence value typ from DefAttr, in the order: build multiplier, apply it, add the
	/// qi flat amount, rescale for the non-player side, then apply the current defensive technique.
	/// Types 0 and 1 draw on qi type 2 from max-SP group 2, type 2 on qi type 3 from group 3, and
	/// types 3 to 5 get the battle-only bonuses below.
	/// </summary>
	public int GetDeferDefuse(bool isActor, int actorId, bool inBattle, int typ, int addValue)
	{
		int num = DateFile.instance.DefAttr(actorId, typ, addValue);
		int maxGongFaSp = DateFile.instance.GetMaxGongFaSp(actorId, 2, true);
		int maxGongFaSp2 = DateFile.instance.GetMaxGongFaSp(actorId, 3, true);
		int num2 = 100;
		switch (typ)
		{
		case 0:
			num2 += this.QiPower(actorId, maxGongFaSp, 2) - 100;
			break;
		case 1:
			num2 += this.QiPower(actorId, maxGongFaSp, 2) - 100;
			break;
		case 2:
			num2 += this.QiPower(actorId, maxGongFaSp2, 3) - 100;
			break;
		}
		if (inBattle)
		{
			switch (typ)
			{
			case 3:
			case 4:
			case 5:
			{
				// With effect 212, the bonus applies as soon as any single cost key holds a count
				// of 3 or more.
				bool flag = false;
				if (BattleSystem.instance.GetGongFaFEffect(212, isActor, actorId, 0))
				{
					Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
					List<int> list = new List<int>(actorCost.Keys);
					for (int i = 0; i < list.Count; i++)
					{
						if (actorCost[list[i]] >= 3)
						{
							flag = true;
							break;
						}
					}
				}
				if (flag)
				{
					num2 += 20;
				}
				// Counts this side's move-cost entries whose second field is at least 100; each
				// adds 100 percentage points under effect 30007, so two such entries give +200.
				if (BattleSystem.instance.GetGongFaFEffect(30007, isActor, actorId, 0))
				{
					int num3 = 0;
					int j;
					if (isActor)
					{
						for (j = 0; j < this.actorMoveCosts.Count; j++)
						{
							if (this.actorMoveCosts[j][1] >= 100)
							{
								num3++;
							}
						}
					}
					else
					{
						for (j = 0; j < this.enemyMoveCosts.Count; j++)
						{
							if (this.enemyMoveCosts[j][1] >= 100)
							{
								num3++;
							}
						}
					}
					if (num3 > 0)
					{
						num2 += num3 * 100;
					}
				}
				// Same count as above, worth 20 points per entry under effect 40007; both effects
				// can apply together.
				if (BattleSystem.instance.GetGongFaFEffect(40007, isActor, actorId, 0))
				{
					int num4 = 0;
					int j;
					if (isActor)
					{
						for (j = 0; j < this.actorMoveCosts.Count; j++)
						{
							if (this.actorMoveCosts[j][1] >= 100)
							{
								num4++;
							}
						}
					}
					else
					{
						for (j = 0; j < this.enemyMoveCosts.Count; j++)
						{
							if (this.enemyMoveCosts[j][1] >= 100)
							{
								num4++;
							}
						}
					}
					if (num4 > 0)
					{
						num2 += num4 * 20;
					}
				}
				// Field 504 of this side's weapon picks an opponent weapon group. Values 101 to
				// 109 compare the opponent weapon's field 5, and 110 to 112 compare its field 506.
				// A match adds 30; any other positive value adds nothing here.
				int weaponId = BattleSystem.instance.GetWeaponId(isActor, -1, false);
				int num5 = int.Parse(DateFile.instance.GetItemDate(weaponId, 504, true));
				if (num5 > 0)
				{
					int weaponId2 = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
					int num6 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 5, true));
					int num7 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 506, true));
					switch (num5)
					{
					case 101:
						if (num6 == 5)
						{
							num2 += 30;
						}
						break;
					case 102:
						if (num6 == 9)
						{
							num2 += 30;
						}
						break;
					case 103:
						if (num6 == 10)
						{
							num2 += 30;
						}
						break;
					case 104:
						if (num6 == 39)
						{
							num2 += 30;
						}
						break;
					case 105:
						if (num6 == 11)
						{
							num2 += 30;
						}
						break;
					case 106:
						if (num6 == 7 || num6 == 8)
						{
							num2 += 30;
						}
						break;
					case 107:
						if (num6 == 1 || num6 == 3 || num6 == 38)
						{
							num2 += 30;
						}
						break;
					case 108:
						if (num6 == 2 || num6 == 6 || num6 == 40)
						{
							num2 += 30;
						}
						break;
					case 109:
						if (num6 == 4 || num6 == 12)
						{
							num2 += 30;
						}
						break;
					case 110:
						if (num7 == 1)
						{
							num2 += 30;
						}
						break;
					case 111:
						if (num7 == 2)
						{
							num2 += 30;
						}
						break;
					case 112:
						if (num7 == 3)
						{
							num2 += 30;
						}
						break;
					}
				}
				break;
			}
			}
			// The life record 501 value is clamped to 0..200. Above 100, while the opponent has
			// effect 20008, the multiplier is scaled by 80 − value/5 percent: 150 gives 50%, and
			// 200 gives 40%. Type 2 is exempt.
			if (typ != 2 && DateFile.instance.HaveLifeDate(actorId, 501))
			{
				int a = Mathf.Clamp(DateFile.instance.actorLife[actorId][501][0], 0, 200);
				if (a > 100 && BattleSystem.instance.GetGongFaFEffect(20008, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
				{
					num2 = num2 * (80 - a / 5) / 100;
				}
			}
			switch (typ)
			{
			case 0:
			case 1:
			case 2:
				// When this fighter's first dp value is at or below zero, defence types 0 to 2 are
				// halved.
				if (BattleSystem.instance.battlerDpValue[actorId][0] <= 0)
				{
					num2 = num2 * 50 / 100;
				}
				break;
			}
		}
		// The multiplier is applied before the qi flat addition, so that addition is never scaled
		// by effects.
		num = num * num2 / 100;
		switch (typ)
		{
		case 0:
			num += this.QiAddValue(actorId, maxGongFaSp, 2);
			break;
		case 1:
			num += this.QiAddValue(actorId, maxGongFaSp, 2);
			break;
		case 2:
			num += this.QiAddValue(actorId, maxGongFaSp2, 3);
			break;
		}
		// For the non-player side, types 0 and 1 are scaled by level column 6 and types 3 to 5 by
		// column 4; type 2 is left unscaled.
		if (!isActor)
		{
			if (typ == 0 || typ == 1)
			{
				num = this.SetGameLevelValue(6, num);
			}
			switch (typ)
			{
			case 3:
			case 4:
			case 5:
				num = this.SetGameLevelValue(4, num);
				break;
			}
		}
		if (inBattle)
		{
			int num8 = 100;
			int num9 = 0;
			int actorId2 = BattleSystem.instance.ActorId(true, false);
			int actorId3 = BattleSystem.instance.ActorId(false, false);
			// The defensive technique only counts when actorId is the fighter currently active on
			// that side, and only while element 0 of the side's array holds an id and element 1 is
			// positive.
			if ((isActor && actorId == actorId2) || (!isActor && actorId == actorId3))
			{
				if (isActor)
				{
					if (this.actorDefGongFa[0] != 0 && this.actorDefGongFa[1] > 0)
					{
						if (typ == 0 || typ == 1)
						{
							// For types 0 and 1 the multiplier comes from technique columns 43 or
							// 44 and the flat addition from 41 or 42.
							num8 += this.SetGongFaValue(isActor, actorId, inBattle, this.actorDefGongFa[0], typ + 43, -1);
							num9 += this.SetGongFaValue(isActor, actorId, inBattle, this.actorDefGongFa[0], typ + 41, -1);
						}
						else
						{
							switch (typ)
							{
							case 3:
							case 4:
							case 5:
								// For types 3 to 5 the multiplier columns are 48 to 50 and the
								// flat columns 45 to 47.
								num8 += this.SetGongFaValue(isActor, actorId, inBattle, this.actorDefGongFa[0], typ + 45, -1);
								num9 += this.SetGongFaValue(isActor, actorId, inBattle, this.actorDefGongFa[0], typ + 42, -1);
								break;
							}
						}
					}
				}
				else if (this.enemyDefGongFa[0] != 0 && this.enemyDefGongFa[1] > 0)
				{
					if (typ == 0 || typ == 1)
					{
						num8 += this.SetGongFaValue(isActor, actorId, inBattle, this.enemyDefGongFa[0], typ + 43, -1);
						num9 += this.SetGongFaValue(isActor, actorId, inBattle, this.enemyDefGongFa[0], typ + 41, -1);
					}
					else
					{
						switch (typ)
						{
						case 3:
						case 4:
						case 5:
							num8 += this.SetGongFaValue(isActor, actorId, inBattle, this.enemyDefGongFa[0], typ + 45, -1);
							num9 += this.SetGongFaValue(isActor, actorId, inBattle, this.enemyDefGongFa[0], typ + 42, -1);
							break;
						}
					}
				}
			}
			// Example: value 200, technique multiplier 130 and flat 15 give 200 × 130 / 100 + 15 =
			// 275, and the result is floored at 0.
			num = num * num8 / 100 + num9;
		}
		return Mathf.Max(0, num);
	}

	/// <summary>
	/// Compares the defender's defence type defTyp (100 plus GetDeferDefuse for the other side)
	/// against the attack strength (100 plus weapon destroy plus technique column 614 + defTyp).
	/// The return is their difference as a percentage of the defence, scaled by num12. A positive
	/// result means defence wins and a negative one means the attack breaks through.
	/// </summary>
	public int GetAttackDef(bool isActor, int attackActorId, int defActorId, int weaponId, int gongFaId, int defTyp)
	{
		int num = 100 + this.GetDeferDefuse(!isActor, defActorId, true, defTyp, 0);
		bool flag = gongFaId > 0;
		int num2 = 100 + ((weaponId == -1) ? 0 : this.GetWeaponDestroy(isActor, attackActorId, weaponId, defTyp)) + (flag ? this.SetGongFaValue(isActor, attackActorId, true, gongFaId, 614 + defTyp, -1) : 0);
		int num3 = 100;
		// Under attacker effect 20004, the defender's field 4 adds its distance from 50 when at 40
		// or below or 60 or above: 30 and 70 both add 20, while 41 to 59 add nothing.
		if (BattleSystem.instance.GetGongFaFEffect(20004, isActor, attackActorId, 0))
		{
			int num4 = int.Parse(DateFile.instance.GetActorDate(defActorId, 4, false));
			if (num4 <= 40)
			{
				num3 += 50 - num4;
			}
			else if (num4 >= 60)
			{
				num3 += num4 - 50;
			}
		}
		num2 = num2 * num3 / 100;
		int num5 = int.Parse(DateFile.instance.GetActorDate(attackActorId, 901, false));
		int num6 = int.Parse(DateFile.instance.GetActorDate(defActorId, 901, false));
		// Each step of field 901 in the attacker's favour adds 50% to the attack, and each step in
		// the defender's favour adds 20% to the defence; equal values change nothing.
		if (num5 > num6)
		{
			num2 = Mathf.Max(num2 * (100 + (num5 - num6) * 50) / 100, 0);
		}
		else if (num6 > num5)
		{
			num = Mathf.Max(num * (100 + (num6 - num5) * 20) / 100, 0);
		}
		// The defender's active defence effect can zero the attack for one type (227 for type 0,
		// 5227 for type 1). It can also average defence (228) or attack (5228) with the opposite
		// of types 0 and 1, since any defTyp other than 0 maps to 0.
		int num7 = BattleSystem.instance.NowDefEffectId(!isActor, defActorId);
		switch (num7)
		{
		case 227:
			if (defTyp == 0 && BattleSystem.instance.GetGongFaDefEffect(num7, !isActor, defActorId, 0))
			{
				num2 = 0;
			}
			break;
		case 5227:
			if (defTyp == 1 && BattleSystem.instance.GetGongFaDefEffect(num7, !isActor, defActorId, 0))
			{
				num2 = 0;
			}
			break;
		case 228:
			if (BattleSystem.instance.GetGongFaDefEffect(num7, !isActor, defActorId, 0))
			{
				num = (num + 100 + this.GetDeferDefuse(!isActor, defActorId, true, (defTyp != 0) ? 0 : 1, 0)) / 2;
			}
			break;
		case 5228:
			if (BattleSystem.instance.GetGongFaDefEffect(num7, !isActor, defActorId, 0))
			{
				int num8 = (defTyp != 0) ? 0 : 1;
				int num9 = 100 + ((weaponId == -1) ? 0 : this.GetWeaponDestroy(isActor, attackActorId, weaponId, num8)) + (flag ? this.SetGongFaValue(isActor, attackActorId, true, gongFaId, 614 + num8, -1) : 0);
				num2 = (num2 + num9) / 2;
			}
			break;
		}
		int num10 = num - num2;
		int num11 = 0;
		int num12 = 120;
		// When the attack wins, the loss ratio is scaled by 40% plus a bonus for magic near 50.
		// Otherwise the default 120% applies.
		if (num10 < 0)
		{
			num12 = 40;
			int num13 = 0;
			if (flag)
			{
				num13++;
				num11 += this.SetGongFaSpDamage(attackActorId, gongFaId);
			}
			if (weaponId != -1)
			{
				num13++;
				num11 += this.SetAttackMagic(isActor, weaponId);
			}
			// Averages the magic values of the technique and weapon that were actually used, over
			// however many of the two were present.
			num11 /= num13;
			if (num11 >= 20 && num11 <= 80)
			{
				// Magic between 20 and 80 adds up to 60, falling 1.2 per point from 50. For
				// example, 30 gives 60 − 24 = 36, so num12 becomes 76.
				num12 += 60 - Mathf.Abs(num11 - 50) * 120 / 100;
			}
			if (!flag)
			{
				// Without a technique the scale is halved. Example: defence 300 vs attack 450 with
				// weapon magic 50 gives −150 × 100 / 300 = −50, scale (40 + 60) / 2 = 50, result
				// −25.
				num12 /= 2;
			}
		}
		// Example on the defence side: 400 vs 300 gives 100 × 100 / 400 = 25, then × 120 / 100 =
		// 30.
		return num10 * 100 / Mathf.Max(num, 1) * num12 / 100;
	}

	public int GetAttackPoison(bool isActor, int equipId, int poisonTyp, int gongFaId = 0)
	{
		int num = 0;
		if (equipId > 0)
		{
			int num2 = int.Parse(DateFile.instance.GetItemDate(equipId, 71 + poisonTyp, true));
			// Random.Range with int bounds excludes the upper bound, so the +1 makes the roll span
			// 25% to 100% of item field 71 + poisonTyp inclusive: a value of 40 rolls 10 to 40.
			num += UnityEngine.Random.Range(num2 * 25 / 100, num2 + 1);
		}
		if (gongFaId > 0)
		{
			// The technique part is read for the side's current fighter, column 81 + poisonTyp;
			// the non-player side's total is then rescaled by level column 7.
			num += this.SetGongFaValue(isActor, BattleSystem.instance.ActorId(isActor, false), true, gongFaId, 81 + poisonTyp, -1);
		}
		if (!isActor)
		{
			num = this.SetGameLevelValue(7, num);
		}
		return num;
	}

	public int GetActionCdSpeed(bool isActor, int key)
	{
		// Reads favor between key and the opposite side's current fighter, with the perspective
		// flag inverted for each side, and keeps only whole thousands: 2500 gives 2, and anything
		// under 1000 is floored to 1.
		int num = (!isActor) ? (DateFile.instance.GetActorFavor(true, BattleSystem.instance.ActorId(false, false), key, false, false) / 1000) : (DateFile.instance.GetActorFavor(false, BattleSystem.instance.ActorId(true, false), key, false, false) / 1000);
		return Mathf.Max(1, num);
	}

	/// <summary>
	/// Defaults to 10. Each qualifying equipped technique with a positive power column 122
	/// overwrites it, so the last one in slot order wins rather than the largest.
	/// </summary>
	public int GetMaxQiDamagePart(int actorId)
	{
		int num = 10;
		Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(actorId);
		for (int i = 0; i < actorEquipGongFa[0].Length; i++)
		{
			int num2 = actorEquipGongFa[0][i];
			if (num2 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num2);
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					int num3 = int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num2][103 + gongFaFTyp])][122]);
					if (num3 > 0)
					{
						num = num3;
					}
				}
			}
		}
		return num;
	}

	public int QiDamagePartValue(int actorId, int typ)
	{
		// The count for body part min(typ, 7) is capped at 9 and multiplied by bodyInjuryDate
		// column 102. Actor field 6 equal to 2 halves it, and each qualifying technique subtracts
		// its column 121 percentage: count 4, table 5 and field 6 of 2 give 20 × 50 / 100 = 10.
		int num = Mathf.Min(BattleSystem.instance.battlerQiDamagePart[actorId][Mathf.Min(typ, 7)], 9) * int.Parse(DateFile.instance.bodyInjuryDate[Mathf.Min(typ, 7)][102]);
		int num2 = 100;
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 2)
		{
			num2 = 50;
		}
		Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(actorId);
		for (int i = 0; i < actorEquipGongFa[0].Length; i++)
		{
			int num3 = actorEquipGongFa[0][i];
			if (num3 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num3);
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					num2 -= int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num3][103 + gongFaFTyp])][121]);
				}
			}
		}
		return num * num2 / 100;
	}

	/// <summary>
	/// Same scan as GetMaxQiDamagePart, but with default 10 and power column 132; the last positive
	/// value in slot order wins.
	/// </summary>
	public int GetMaxDamagePart(int actorId)
	{
		int num = 10;
		Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(actorId);
		for (int i = 0; i < actorEquipGongFa[0].Length; i++)
		{
			int num2 = actorEquipGongFa[0][i];
			if (num2 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num2);
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					int num3 = int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num2][103 + gongFaFTyp])][132]);
					if (num3 > 0)
					{
						num = num3;
					}
				}
			}
		}
		return num;
	}

	public int DamagePartValue(int actorId, int typ)
	{
		// Works like QiDamagePartValue on battlerDamagePart, with a cap of 10, bodyInjuryDate
		// column 103 and technique reductions from column 131.
		int num = Mathf.Min(BattleSystem.instance.battlerDamagePart[actorId][Mathf.Min(typ, 7)], 10) * int.Parse(DateFile.instance.bodyInjuryDate[Mathf.Min(typ, 7)][103]);
		int num2 = 100;
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 2)
		{
			num2 = 50;
		}
		Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(actorId);
		for (int i = 0; i < actorEquipGongFa[0].Length; i++)
		{
			int num3 = actorEquipGongFa[0][i];
			if (num3 > 0)
			{
				int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num3);
				if (gongFaFTyp >= 0 && gongFaFTyp != 2)
				{
					num2 -= int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num3][103 + gongFaFTyp])][131]);
				}
			}
		}
		return num * num2 / 100;
	}

	/// <summary>
	/// Counts move-cost entries; outside battle it always returns 1.
	/// </summary>
	public int HaveMoveCost(bool isActor, bool inBattle, bool noBadCost = false, bool isMoveGongFa = false)
	{
		if (!inBattle)
		{
			return 1;
		}
		int num = 0;
		if (isActor)
		{
			if (this.actorMoveCosts.Count > 0)
			{
				for (int i = 0; i < this.actorMoveCosts.Count; i++)
				{
					// With isMoveGongFa, entries with no move technique id (first field ≤ 0) are
					// skipped; with noBadCost, entries whose second field is below 100 are
					// skipped. An empty list counts 0.
					if (isMoveGongFa && this.actorMoveCosts[i][0] <= 0)
					{
						continue;
					}
					if (noBadCost && this.actorMoveCosts[i][1] < 100)
					{
						continue;
					}
					num++;
				}
			}
		}
		else if (this.enemyMoveCosts.Count > 0)
		{
			for (int j = 0; j < this.enemyMoveCosts.Count; j++)
			{
				if (isMoveGongFa && this.enemyMoveCosts[j][0] <= 0)
				{
					continue;
				}
				if (noBadCost && this.enemyMoveCosts[j][1] < 100)
				{
					continue;
				}
				num++;
			}
		}
		return num;
	}

	public int GetMoveSpeed(bool isActor, int actorId, bool inBattle, int moveGongFaId = 0)
	{
		// A base in actor field 1109 of zero or below returns 0 immediately. Otherwise qi type 1
		// from max-SP group 1 supplies the multiplier that is applied after the additive battle
		// bonuses.
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 1109, true));
		if (num <= 0)
		{
			return 0;
		}
		int maxGongFaSp = DateFile.instance.GetMaxGongFaSp(actorId, 1, true);
		int num2 = this.QiPower(actorId, maxGongFaSp, 1);
		if (inBattle)
		{
			Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
			// Cost keys 1, 4 and 7 add 20 per unit under their matching effects, the speed-side
			// counterpart of the magic-speed keys 2, 5 and 8.
			if (actorCost.ContainsKey(1) && BattleSystem.instance.GetGongFaFEffect(5302, isActor, actorId, 0))
			{
				num += 20 * actorCost[1];
			}
			if (actorCost.ContainsKey(4) && BattleSystem.instance.GetGongFaFEffect(5241, isActor, actorId, 0))
			{
				num += 20 * actorCost[4];
			}
			if (actorCost.ContainsKey(7) && BattleSystem.instance.GetGongFaFEffect(5308, isActor, actorId, 0))
			{
				num += 20 * actorCost[7];
			}
			if (BattleSystem.instance.GetGongFaFEffect(5247, isActor, actorId, 0) && BattleSystem.instance.battlerDpValue[actorId][0] <= 0)
			{
				num += 90;
			}
			if (BattleSystem.instance.GetGongFaFEffect(5264, isActor, actorId, 0))
			{
				int num3 = int.Parse(DateFile.instance.GetActorDate(actorId, 301, false));
				int num4 = int.Parse(DateFile.instance.GetActorDate(actorId, 302, false));
				int num5 = int.Parse(DateFile.instance.GetActorDate(actorId, 303, false));
				if (num3 > 0 && num4 > 0 && num5 > 0)
				{
					int num6 = int.Parse(DateFile.instance.GetItemDate(num3, 5, true));
					int num7 = int.Parse(DateFile.instance.GetItemDate(num4, 5, true));
					int num8 = int.Parse(DateFile.instance.GetItemDate(num5, 5, true));
					if (num6 != num7 && num6 != num8 && num7 != num8)
					{
						num += 40;
					}
				}
			}
			int num9 = BattleSystem.instance.ActorId(!isActor, false);
			// For the player side this checks enemyUseGongFaId, and for the other side
			// actorUseGongFaId, so the −60 applies while the opponent is using a technique and has
			// effect 251.
			if (((!isActor) ? BattleSystem.instance.actorUseGongFaId : BattleSystem.instance.enemyUseGongFaId) > 0 && BattleSystem.instance.GetGongFaFEffect(251, !isActor, num9, 0))
			{
				num -= 60;
			}
			if (BattleSystem.instance.GetGongFaFEffect(5257, !isActor, num9, 0))
			{
				// Opponent field 15 above 500 slows this side by a tenth of the excess: 800
				// subtracts 30, and values below 500 add speed instead.
				num -= (int.Parse(DateFile.instance.GetActorDate(num9, 15, true)) - 500) / 10;
			}
			// With opponent effect 20007 and equal goodness on both fighters, the qi multiplier is
			// cut to a fifth rather than the speed itself.
			if (BattleSystem.instance.GetGongFaFEffect(20007, !isActor, num9, 0) && DateFile.instance.GetActorGoodness(actorId) == DateFile.instance.GetActorGoodness(num9))
			{
				num2 = num2 * 20 / 100;
			}
		}
		num = num * num2 / 100 + this.QiAddValue(actorId, maxGongFaSp, 1);
		int equipWeight = DateFile.instance.GetEquipWeight(actorId);
		int actorMaxWeight = DateFile.instance.GetActorMaxWeight(actorId);
		// Weight penalty percentage = weight × rate / max weight, with rate 40 for the player when
		// overloaded and 20 otherwise; the non-player side always uses 20. Player weight 50 of 100
		// keeps 90%, and 150 of 100 keeps 100 − 60 = 40%. The clamp keeps at least 10%.
		int num10 = (!isActor) ? 20 : ((equipWeight > actorMaxWeight) ? 40 : 20);
		num = num * Mathf.Clamp(100 - equipWeight * num10 / actorMaxWeight, 10, 100) / 100;
		if (!isActor)
		{
			num = this.SetGameLevelValue(2, num);
		}
		if (inBattle)
		{
			if (isActor)
			{
				int count = this.actorMoveCosts.Count;
				if (count > 0)
				{
					// Uses the active move technique, the first cost entry unless an id is passed,
					// and averages the second fields as a percentage. Without move costs speed is halved.
					int num11 = (moveGongFaId == 0) ? this.actorMoveCosts[0][0] : moveGongFaId;
					if (num11 != 0)
					{
						int num12 = 100 + this.SetGongFaValue(isActor, actorId, inBattle, num11, 33, -1);
						int num13 = this.SetGongFaValue(isActor, actorId, inBattle, num11, 32, -1);
						num = num * num12 / 100 + num13;
					}
					int num14 = 0;
					for (int i = 0; i < count; i++)
					{
						num14 += this.actorMoveCosts[i][1];
					}
					// Averaging the second fields as a percentage: entries 100 and 60 give 80,
					// keeping 80% of the speed.
					num = num * (num14 / count) / 100;
				}
				else
				{
					num /= 2;
				}
			}
			else
			{
				int count2 = this.enemyMoveCosts.Count;
				if (count2 > 0)
				{
					int num15 = (moveGongFaId == 0) ? this.enemyMoveCosts[0][0] : moveGongFaId;
					if (num15 != 0)
					{
						int num16 = 100 + this.SetGongFaValue(isActor, actorId, inBattle, num15, 33, -1);
						int num17 = this.SetGongFaValue(isActor, actorId, inBattle, num15, 32, -1);
						num = num * num16 / 100 + num17;
					}
					int num18 = 0;
					for (int i = 0; i < count2; i++)
					{
						num18 += this.enemyMoveCosts[i][1];
					}
					num = num * (num18 / count2) / 100;
				}
				else
				{
					num /= 2;
				}
			}
			// Qi damage on body parts 5 and 6 reduces speed by their summed percentage.
			num = num * (100 - (this.QiDamagePartValue(actorId, 5) + this.QiDamagePartValue(actorId, 6))) / 100;
			if (BattleSystem.instance.GetGongFaFEffect(30003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 40 / 100;
				}
			}
			if (BattleSystem.instance.GetGongFaFEffect(40003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 60 / 100;
				}
			}
			// When enemyTeamId is 2, speed is 0 unless battleRange is above 40 and teachingOpening
			// equals 300; in that case it is raised to 150%.
			if (StartBattle.instance.enemyTeamId == 2)
			{
				if (BattleSystem.instance.battleRange <= 40 || DateFile.instance.teachingOpening != 300)
				{
					num = 0;
				}
				else
				{
					num = num * 150 / 100;
				}
			}
		}
		return Mathf.Max(0, num);
	}

	public int GetMoveRange(bool isActor, int actorId, bool inBattle, int moveGongFaId = 0)
	{
		// Same move-technique and cost-average steps as GetMoveSpeed, but with technique columns
		// 35 (multiplier) and 34 (flat), no qi or weight terms, and a final divide by 10. A base
		// of 400 with no move costs in battle gives 200 / 10 = 20.
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 1111, true));
		if (inBattle)
		{
			if (isActor)
			{
				int count = this.actorMoveCosts.Count;
				if (count > 0)
				{
					int num2 = (moveGongFaId == 0) ? this.actorMoveCosts[0][0] : moveGongFaId;
					if (num2 != 0)
					{
						int num3 = 100 + this.SetGongFaValue(isActor, actorId, inBattle, num2, 35, -1);
						int num4 = this.SetGongFaValue(isActor, actorId, inBattle, num2, 34, -1);
						num = num * num3 / 100 + num4;
					}
					int num5 = 0;
					for (int i = 0; i < count; i++)
					{
						num5 += this.actorMoveCosts[i][1];
					}
					num = num * (num5 / count) / 100;
				}
				else
				{
					num /= 2;
				}
			}
			else
			{
				int count2 = this.enemyMoveCosts.Count;
				if (count2 > 0)
				{
					int num6 = (moveGongFaId == 0) ? this.enemyMoveCosts[0][0] : moveGongFaId;
					if (num6 != 0)
					{
						int num7 = 100 + this.SetGongFaValue(isActor, actorId, inBattle, num6, 35, -1);
						int num8 = this.SetGongFaValue(isActor, actorId, inBattle, num6, 34, -1);
						num = num * num7 / 100 + num8;
					}
					int num9 = 0;
					for (int i = 0; i < count2; i++)
					{
						num9 += this.enemyMoveCosts[i][1];
					}
					num = num * (num9 / count2) / 100;
				}
				else
				{
					num /= 2;
				}
			}
		}
		return Mathf.Max(0, num / 10);
	}

	public int SetGongFaValue(bool isActor, int actorId, bool inBattle, int gongFaId, int index, int weaponId)
	{
		int num = 0;
		// The technique's column index is read as a float coefficient and multiplied by a power
		// value derived from the technique's level band, base power and use power. The index then
		// picks the attribute, weapon and qi adjustments applied below.
		float num2 = float.Parse(DateFile.instance.gongFaDate[gongFaId][index]);
		int gongFaLevel = DateFile.instance.GetGongFaLevel(actorId, gongFaId, 0);
		int[] array = new int[0];
		int[] array2 = new int[0];
		// Column 2 of the technique row selects the band tables: 1 to 3 use set 0, 4 and 5 set 1,
		// 6 and 7 set 2, and 8 and 9 set 3.
		switch (int.Parse(DateFile.instance.gongFaDate[gongFaId][2]))
		{
		case 1:
		case 2:
		case 3:
			array = DateFile.instance.GongFaPowerPart[0];
			array2 = DateFile.instance.GongFaPowerValue[0];
			break;
		case 4:
		case 5:
			array = DateFile.instance.GongFaPowerPart[1];
			array2 = DateFile.instance.GongFaPowerValue[1];
			break;
		case 6:
		case 7:
			array = DateFile.instance.GongFaPowerPart[2];
			array2 = DateFile.instance.GongFaPowerValue[2];
			break;
		case 8:
		case 9:
			array = DateFile.instance.GongFaPowerPart[3];
			array2 = DateFile.instance.GongFaPowerValue[3];
			break;
		}
		int num3 = array2[0];
		// Starts at the first band value and moves to value i + 1 for every threshold the level
		// exceeds. With thresholds {10, 20, 30}, level 25 ends on value 2 and level 5 stays on
		// value 0.
		for (int i = 0; i < array.Length; i++)
		{
			if (gongFaLevel > array[i])
			{
				num3 = array2[i + 1];
			}
		}
		num3 = Mathf.Max(num3 * DateFile.instance.GetGongFaBasePower(actorId, gongFaId) / 100, 20);
		// Convert.ToInt32 rounds to nearest with ties to even: coefficient 0.5 times power 45 is
		// 22.5, which becomes 22.
		num = Convert.ToInt32(num2 * (float)num3);
		// For indices 601 to 603, a negative product returns −1 right away, before any actor
		// scaling.
		if (index == 601 || index == 602 || index == 603)
		{
			if (num < 0)
			{
				return -1;
			}
		}
		num = num * DateFile.instance.GetGongFaUsePower(actorId, gongFaId, -1) / 100;
		// Actor id 0 returns the value with only table and use-power scaling, skipping attributes,
		// effects and level rescaling.
		if (actorId == 0)
		{
			return num;
		}
		if (index == 601 || index == 602 || index == 603)
		{
			num += DateFile.instance.AttAttr(actorId, index - 601, 0);
		}
		int num4 = 100;
		int maxGongFaSp = DateFile.instance.GetMaxGongFaSp(actorId, 0, true);
		switch (index)
		{
		case 601:
			num4 += int.Parse(DateFile.instance.GetActorDate(actorId, 92, true)) - 100;
			break;
		case 602:
			num4 += int.Parse(DateFile.instance.GetActorDate(actorId, 93, true)) - 100;
			break;
		case 603:
			num4 += int.Parse(DateFile.instance.GetActorDate(actorId, 94, true)) - 100;
			break;
		case 614:
			num4 += int.Parse(DateFile.instance.GetActorDate(actorId, 97, true)) - 100;
			num4 += this.QiPower(actorId, maxGongFaSp, 0) - 100;
			break;
		case 615:
			num4 += int.Parse(DateFile.instance.GetActorDate(actorId, 98, true)) - 100;
			num4 += this.QiPower(actorId, maxGongFaSp, 0) - 100;
			break;
		}
		// In battle, for indices 601 to 604, the weapon's field index + 200 adjusts the multiplier
		// when a weapon id is given; callers pass −1 to skip it.
		if ((index == 601 || index == 602 || index == 603 || index == 604) && inBattle)
		{
			if (weaponId >= 0)
			{
				num4 += int.Parse(DateFile.instance.GetItemDate(weaponId, index + 200, true)) - 100;
			}
			if (index == 601 || index == 602 || index == 603)
			{
				bool flag = false;
				if (BattleSystem.instance.GetGongFaFEffect(5212, isActor, actorId, 0))
				{
					flag = true;
					Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
					List<int> list = new List<int>(actorCost.Keys);
					// Effect 5212 grants +20 only when no cost key has a count above 1; with no
					// costs at all the bonus still applies.
					for (int j = 0; j < list.Count; j++)
					{
						if (actorCost[list[j]] > 1)
						{
							flag = false;
						}
					}
				}
				if (flag)
				{
					num4 += 20;
				}
				if (weaponId >= 0)
				{
					// Here field 504 values 2 to 10 match the opponent weapon's field 5, and 11 to
					// 13 match its field 506, each match adding 30.
					int num5 = int.Parse(DateFile.instance.GetItemDate(weaponId, 504, true));
					if (num5 > 0)
					{
						int weaponId2 = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
						int num6 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 5, true));
						int num7 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 506, true));
						switch (num5)
						{
						case 2:
							if (num6 == 5)
							{
								num4 += 30;
							}
							break;
						case 3:
							if (num6 == 9)
							{
								num4 += 30;
							}
							break;
						case 4:
							if (num6 == 10)
							{
								num4 += 30;
							}
							break;
						case 5:
							if (num6 == 39)
							{
								num4 += 30;
							}
							break;
						case 6:
							if (num6 == 11)
							{
								num4 += 30;
							}
							break;
						case 7:
							if (num6 == 7 || num6 == 8)
							{
								num4 += 30;
							}
							break;
						case 8:
							if (num6 == 1 || num6 == 3 || num6 == 38)
							{
								num4 += 30;
							}
							break;
						case 9:
							if (num6 == 2 || num6 == 6 || num6 == 40)
							{
								num4 += 30;
							}
							break;
						case 10:
							if (num6 == 4 || num6 == 12)
							{
								num4 += 30;
							}
							break;
						case 11:
							if (num7 == 1)
							{
								num4 += 30;
							}
							break;
						case 12:
							if (num7 == 2)
							{
								num4 += 30;
							}
							break;
						case 13:
							if (num7 == 3)
							{
								num4 += 30;
							}
							break;
						}
					}
				}
			}
		}
		num = num * num4 / 100;
		// Indices 614 and 615 also take the qi type 0 flat addition after the multiplier, matching
		// the order used in GetWeaponDestroy.
		if (index == 614 || index == 615)
		{
			num += this.QiAddValue(actorId, maxGongFaSp, 0);
		}
		if (!isActor)
		{
			if (index == 601 || index == 602 || index == 603)
			{
				num = this.SetGameLevelValue(3, num);
			}
			if (index == 614 || index == 615)
			{
				num = this.SetGameLevelValue(5, num);
			}
		}
		// A negative result survives only when the table coefficient is zero or negative;
		// otherwise it is floored at 0.
		return (num2 <= 0f) ? num : Mathf.Max(num, 0);
	}

	public int SetGongFaSpDamage(int actorId, int gongFaId)
	{
		// Technique column 8 plus actor field 1105, clamped to 0..100; GetAttackDef averages it
		// with weapon magic.
		int num = int.Parse(DateFile.instance.gongFaDate[gongFaId][8]);
		int num2 = int.Parse(DateFile.instance.GetActorDate(actorId, 1105, true));
		int value = 100 * (num + num2) / 100;
		return Mathf.Clamp(value, 0, 100);
	}

	public int GetGongFaMaxUseTime(int gongFaId)
	{
		// Column 6 equal to 1 gives 40 as the base and anything else 20, plus a quarter of column
		// 10 but at least 1: column 10 of 10 gives 22 or 42.
		int num = (int.Parse(DateFile.instance.gongFaDate[gongFaId][6]) != 1) ? 20 : 40;
		return num + Mathf.Max(int.Parse(DateFile.instance.gongFaDate[gongFaId][10]) * 25 / 100, 1);
	}

	public float GetGongFaUseingSpeed(int actorId)
	{
		// Actor field 1106 minus the qi damage on part 2, as a fraction of 100, times
		// Time.timeScale: 120 − 20 at scale 1 gives 1.0. The result is negative if the damage
		// exceeds the field.
		return Time.timeScale * (float)(int.Parse(DateFile.instance.GetActorDate(actorId, 1106, true)) - this.QiDamagePartValue(actorId, 2)) / 100f;
	}

	public int GetDefGongFaRund(int gongFaId)
	{
		// 80% of column 54, at least 1, times 10000: column 54 of 25 gives 200000.
		return Mathf.Max(int.Parse(DateFile.instance.gongFaDate[gongFaId][54]) * 80 / 100, 1) * 10000;
	}

	public int GetMoveGongFaRund(int gongFaId)
	{
		return int.Parse(DateFile.instance.gongFaDate[gongFaId][36]);
	}

	/// <summary>
	/// Starts from 250 and adds the additive bonuses. It then scales by GetAttackSpeedPower as a
	/// percentage and halves for enemyTeamId 2; the result is floored at 0.
	/// </summary>
	public int GetAttackSpeed(bool isActor)
	{
		int i = 250;
		int actorId = BattleSystem.instance.ActorId(isActor, false);
		int actorId2 = BattleSystem.instance.ActorId(!isActor, false);
		Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
		if (actorCost.ContainsKey(0) && BattleSystem.instance.GetGongFaFEffect(5302, isActor, actorId, 0))
		{
			i += 20 * actorCost[0];
		}
		if (actorCost.ContainsKey(3) && BattleSystem.instance.GetGongFaFEffect(5241, isActor, actorId, 0))
		{
			i += 20 * actorCost[3];
		}
		if (actorCost.ContainsKey(6) && BattleSystem.instance.GetGongFaFEffect(5308, isActor, actorId, 0))
		{
			i += 20 * actorCost[6];
		}
		if (BattleSystem.instance.GetGongFaFEffect(247, isActor, actorId, 0) && BattleSystem.instance.battlerDpValue[actorId][0] <= 0)
		{
			i += 90;
		}
		// Effect 20001 rewards a low opponent fame: at −25 or less it adds 15 plus the magnitude,
		// so −40 adds 55.
		if (BattleSystem.instance.GetGongFaFEffect(20001, isActor, actorId, 0))
		{
			int actorFame = DateFile.instance.GetActorFame(actorId2);
			if (actorFame <= -25)
			{
				i += 15 + Mathf.Abs(actorFame);
			}
		}
		// Carried weapons in actor fields 301 to 303 must all be present and have three different
		// field 5 values for the +40.
		if (BattleSystem.instance.GetGongFaFEffect(264, isActor, actorId, 0))
		{
			int num = int.Parse(DateFile.instance.GetActorDate(actorId, 301, false));
			int num2 = int.Parse(DateFile.instance.GetActorDate(actorId, 302, false));
			int num3 = int.Parse(DateFile.instance.GetActorDate(actorId, 303, false));
			if (num > 0 && num2 > 0 && num3 > 0)
			{
				int num4 = int.Parse(DateFile.instance.GetItemDate(num, 5, true));
				int num5 = int.Parse(DateFile.instance.GetItemDate(num2, 5, true));
				int num6 = int.Parse(DateFile.instance.GetItemDate(num3, 5, true));
				if (num4 != num5 && num4 != num6 && num5 != num6)
				{
					i += 40;
				}
			}
		}
		// As in GetMoveSpeed, this checks whether the opponent is using a technique, here with the
		// opponent's effect 5251.
		if (((!isActor) ? BattleSystem.instance.actorUseGongFaId : BattleSystem.instance.enemyUseGongFaId) > 0 && BattleSystem.instance.GetGongFaFEffect(5251, !isActor, actorId2, 0))
		{
			i -= 60;
		}
		if (BattleSystem.instance.GetGongFaFEffect(257, !isActor, actorId2, 0))
		{
			i -= (int.Parse(DateFile.instance.GetActorDate(actorId2, 15, true)) - 500) / 10;
		}
		i = i * this.GetAttackSpeedPower(isActor, actorId, true) / 100;
		if (StartBattle.instance.enemyTeamId == 2)
		{
			i /= 2;
		}
		return Mathf.Max(i, 0);
	}

	public int GetAttackSpeedPower(bool isActor, int actorId, bool inBattle)
	{
		// The non-player side adds the level-table deviation from 100 for column 1: a table value
		// of 120 adds 20.
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 1107, true));
		if (!isActor)
		{
			num += this.SetGameLevelValue(1, 100) - 100;
		}
		if (inBattle)
		{
			if (BattleSystem.instance.GetGongFaFEffect(30003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 40 / 100;
				}
			}
			if (BattleSystem.instance.GetGongFaFEffect(40003, !isActor, BattleSystem.instance.ActorId(!isActor, false), 0))
			{
				int weaponId = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				if (BattleSystem.instance.battleRange >= this.GetWeaponMinRange(!isActor, weaponId) && BattleSystem.instance.battleRange <= this.GetWeaponMaxRange(!isActor, weaponId))
				{
					num = num * 60 / 100;
				}
			}
			// Qi damage on body parts 3 and 4 lowers the power, and the floor keeps it at 10 or
			// more.
			num = num * (100 - (this.QiDamagePartValue(actorId, 3) + this.QiDamagePartValue(actorId, 4))) / 100;
		}
		return Mathf.Max(num, 10);
	}

	public int GetAttackNeedTime(int weaponId)
	{
		// 50 plus 15% of item field 507, clamped to 50..500: a field of 300 gives 95.
		int num = 50 + int.Parse(DateFile.instance.GetItemDate(weaponId, 507, true)) * 15 / 100;
		return Mathf.Clamp(num, 50, 500);
	}

	public int SetAttackMagic(bool isActor, int weaponId)
	{
		// Unlike the other lookups, this asks ActorId with its second argument true.
		int actorId = BattleSystem.instance.ActorId(isActor, true);
		int num = int.Parse(DateFile.instance.GetItemDate(weaponId, 10, true));
		// Item field 10 plus actor field 1105 scaled by item field 17 as a percentage, clamped to
		// 0..100: 30 + 80 × 50 / 100 = 70.
		int num2 = int.Parse(DateFile.instance.GetActorDate(actorId, 1105, true)) * int.Parse(DateFile.instance.GetItemDate(weaponId, 17, true)) / 100;
		int value = 100 * (num + num2) / 100;
		return Mathf.Clamp(value, 0, 100);
	}

	public int GetWeaponHit(bool isActor, int actorId, bool inBattle, int weaponId, int typ)
	{
		// Item field 700 + typ is scaled by weapon use power; types 1 to 3 also add attack
		// attribute 0 to 2 and take actor field 92 to 94 as the multiplier.
		int num = int.Parse(DateFile.instance.GetItemDate(weaponId, 700 + typ, true)) * DateFile.instance.GetWeaponUsePower(actorId, weaponId) / 100;
		int num2 = 100;
		switch (typ)
		{
		case 1:
			num += DateFile.instance.AttAttr(actorId, 0, 0);
			num2 += int.Parse(DateFile.instance.GetActorDate(actorId, 92, true)) - 100;
			break;
		case 2:
			num += DateFile.instance.AttAttr(actorId, 1, 0);
			num2 += int.Parse(DateFile.instance.GetActorDate(actorId, 93, true)) - 100;
			break;
		case 3:
			num += DateFile.instance.AttAttr(actorId, 2, 0);
			num2 += int.Parse(DateFile.instance.GetActorDate(actorId, 94, true)) - 100;
			break;
		}
		if (inBattle)
		{
			// Effect 270 raises the value to the average of the carried weapons' field 700 + typ
			// when that average is higher, ignoring empty slots.
			if (BattleSystem.instance.GetGongFaFEffect(270, isActor, actorId, 0))
			{
				int num3 = 0;
				int num4 = 0;
				for (int i = 0; i < 3; i++)
				{
					int num5 = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + i, false));
					if (num5 > 0)
					{
						num4++;
						num3 += int.Parse(DateFile.instance.GetItemDate(num5, 700 + typ, true));
					}
				}
				if (num4 > 0)
				{
					num3 /= num4;
					if (num < num3)
					{
						num = num3;
					}
				}
			}
			if (isActor)
			{
				// A weapon-change power of zero or more shifts the multiplier by its distance from
				// 100; a negative value means no adjustment.
				if (BattleSystem.instance.actorChangeWeaponAddPower >= 0)
				{
					num2 += BattleSystem.instance.actorChangeWeaponAddPower - 100;
				}
			}
			else if (BattleSystem.instance.enemyChangeWeaponAddPower >= 0)
			{
				num2 += BattleSystem.instance.enemyChangeWeaponAddPower - 100;
			}
			bool flag = false;
			if (BattleSystem.instance.GetGongFaFEffect(5212, isActor, actorId, 0))
			{
				flag = true;
				Dictionary<int, int> actorCost = BattleSystem.instance.GetActorCost(isActor);
				List<int> list = new List<int>(actorCost.Keys);
				for (int j = 0; j < list.Count; j++)
				{
					if (actorCost[list[j]] > 1)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				num2 += 20;
			}
			int num6 = int.Parse(DateFile.instance.GetItemDate(weaponId, 504, true));
			if (num6 > 0)
			{
				int weaponId2 = BattleSystem.instance.GetWeaponId(!isActor, -1, false);
				int num7 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 5, true));
				int num8 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 506, true));
				switch (num6)
				{
				case 2:
					if (num7 == 5)
					{
						num2 += 30;
					}
					break;
				case 3:
					if (num7 == 9)
					{
						num2 += 30;
					}
					break;
				case 4:
					if (num7 == 10)
					{
						num2 += 30;
					}
					break;
				case 5:
					if (num7 == 39)
					{
						num2 += 30;
					}
					break;
				case 6:
					if (num7 == 11)
					{
						num2 += 30;
					}
					break;
				case 7:
					if (num7 == 7 || num7 == 8)
					{
						num2 += 30;
					}
					break;
				case 8:
					if (num7 == 1 || num7 == 3 || num7 == 38)
					{
						num2 += 30;
					}
					break;
				case 9:
					if (num7 == 2 || num7 == 6 || num7 == 40)
					{
						num2 += 30;
					}
					break;
				case 10:
					if (num7 == 4 || num7 == 12)
					{
						num2 += 30;
					}
					break;
				case 11:
					if (num8 == 1)
					{
						num2 += 30;
					}
					break;
				case 12:
					if (num8 == 2)
					{
						num2 += 30;
					}
					break;
				case 13:
					if (num8 == 3)
					{
						num2 += 30;
					}
					break;
				}
			}
			int actorId2 = BattleSystem.instance.ActorId(!isActor, false);
			int num9 = BattleSystem.instance.NowDefEffectId(!isActor, actorId2);
			// The opponent's active defence effect 239 removes 50 points from the multiplier.
			if (num9 == 239)
			{
				if (BattleSystem.instance.GetGongFaDefEffect(num9, !isActor, actorId2, 0))
				{
					num2 -= 50;
				}
			}
		}
		num = num * num2 / 100;
		if (!isActor)
		{
			num = this.SetGameLevelValue(3, num);
		}
		return Mathf.Max(0, num);
	}

	public int GetWeaponDamage(bool isActor, int actorId, bool inBattle, int weaponId)
	{
		// The unscaled item field 602 value is lifted to the carried-weapon average under effect
		// 5270. The result is then kept at 75%, or 25% while the opponent's defence effect 5239 is
		// active.
		int num = int.Parse(DateFile.instance.GetItemDate(weaponId, 602, true)) * DateFile.instance.GetWeaponUsePower(actorId, weaponId) / 100;
		int num2 = 75;
		if (inBattle)
		{
			if (BattleSystem.instance.GetGongFaFEffect(5270, isActor, actorId, 0))
			{
				int num3 = 0;
				int num4 = 0;
				for (int i = 0; i < 3; i++)
				{
					int num5 = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + i, false));
					if (num5 > 0)
					{
						num4++;
						num3 += int.Parse(DateFile.instance.GetItemDate(num5, 602, true));
					}
				}
				if (num4 > 0)
				{
					num3 /= num4;
					if (num < num3)
					{
						num = num3;
					}
				}
			}
			int actorId2 = BattleSystem.instance.ActorId(!isActor, false);
			int num6 = BattleSystem.instance.NowDefEffectId(!isActor, actorId2);
			if (num6 == 5239 && BattleSystem.instance.GetGongFaDefEffect(num6, !isActor, actorId2, 0))
			{
				num2 -= 50;
			}
		}
		return Mathf.Max(0, num * num2 / 100);
	}

	public int GetWeaponDestroy(bool isActor, int actorId, int weaponId, int typ)
	{
		// Item field 604 + typ is scaled by use power, then by actor field 97 + typ shifted by the
		// qi type 0 multiplier; the qi type 0 flat amount is added after. This feeds the attack
		// side of GetAttackDef.
		int num = int.Parse(DateFile.instance.GetItemDate(weaponId, 604 + typ, true)) * DateFile.instance.GetWeaponUsePower(actorId, weaponId) / 100;
		int num2 = int.Parse(DateFile.instance.GetActorDate(actorId, 97 + typ, true));
		int maxGongFaSp = DateFile.instance.GetMaxGongFaSp(actorId, 0, true);
		num2 += this.QiPower(actorId, maxGongFaSp, 0) - 100;
		num = num * num2 / 100;
		num += this.QiAddValue(actorId, maxGongFaSp, 0);
		if (!isActor)
		{
			num = this.SetGameLevelValue(5, num);
		}
		return Mathf.Max(0, num);
	}

	public int GetWeaponCd(bool isActor, int weaponId)
	{
		int actorId = BattleSystem.instance.ActorId(isActor, false);
		// 40 plus 400 minus 40% of item field 501 (never below 0), then actor field 1108 as a
		// percentage: field 501 of 500 gives 240, and 1108 of 90 gives 216.
		int num = 40 + Mathf.Max(400 - int.Parse(DateFile.instance.GetItemDate(weaponId, 501, true)) * 40 / 100, 0);
		num = num * int.Parse(DateFile.instance.GetActorDate(actorId, 1108, true)) / 100;
		return Mathf.Max(1, num);
	}

	public List<int> GetWeaponCost(int weaponId)
	{
		// Item field 7 holds '|'-separated integers; empty segments are skipped, so an empty field
		// yields an empty list, and a non-numeric segment makes int.Parse throw.
		string[] array = DateFile.instance.GetItemDate(weaponId, 7, true).Split(new char[]
		{
			'|'
		});
		List<int> list = new List<int>();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] + "" != "")
			{
				list.Add(int.Parse(array[i]));
			}
		}
		return list;
	}

	public int GetWeaponMinRange(bool isActor, int weaponId)
	{
		// Item field 502 divided by 10, minus this side's extra attack range, never below 20: 400
		// with an extra 5 gives 35.
		int num = (!isActor) ? BattleSystem.instance.enemyAddAttackRange : BattleSystem.instance.actorAddAttackRange;
		int num2 = int.Parse(DateFile.instance.GetItemDate(weaponId, 502, true)) / 10 - num;
		return Mathf.Max(num2, 20);
	}

	public int GetWeaponMaxRange(bool isActor, int weaponId)
	{
		// Item field 503 divided by 10, plus this side's extra attack range, never above 90.
		int num = (!isActor) ? BattleSystem.instance.enemyAddAttackRange : BattleSystem.instance.actorAddAttackRange;
		int num2 = int.Parse(DateFile.instance.GetItemDate(weaponId, 503, true)) / 10 + num;
		return Mathf.Min(num2, 90);
	}

	public int GetWeaponAttackAnim(int weaponId)
	{
		return int.Parse(DateFile.instance.GetItemDate(weaponId, 9, true));
	}

	/// <summary>
	/// Assigned in Awake.
	/// </summary>
	public static BattleVaule instance;

	private const int speedSize = 50;

	/// <summary>
	/// Same value GetAttackSpeed starts from.
	/// </summary>
	private const int attackSpeed = 250;

	/// <summary>
	/// Same value GetMaxDp clamps to.
	/// </summary>
	private const int maxDp = 5000;

	/// <summary>
	/// GetDeferDefuse reads element 0 as the active defensive technique id and applies it only
	/// while element 1 is positive.
	/// </summary>
	public int[] actorDefGongFa = new int[3];

	public int[] enemyDefGongFa = new int[3];

	/// <summary>
	/// Each entry holds a move technique id in element 0 (entry 0's id is the default technique)
	/// and a percentage in element 1. Entries are averaged for speed and range, and counted when
	/// element 1 is 100 or more.
	/// </summary>
	public List<int[]> actorMoveCosts = new List<int[]>();

	public List<int[]> enemyMoveCosts = new List<int[]>();

	/// <summary>
	/// Percentage step per full ten qi levels, indexed by qi type 0 to 3, used by QiPower.
	/// </summary>
	private readonly int[] qiPowerChangeValue = new int[]
	{
		15,
		5,
		10,
		10
	};

	/// <summary>
	/// Matching per-type steps for QiAddValue.
	/// </summary>
	private readonly int[] qiChangeValue = new int[]
	{
		10,
		5,
		15,
		10
	};
}
