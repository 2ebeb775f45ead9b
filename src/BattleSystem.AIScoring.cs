using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.Events;

public partial class BattleSystem : MonoBehaviour
{
    private void GetGongFaScore(bool isActor)
    {
        int iD = ActorId(isActor);
        Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>();
        List<int> list = new List<int>((!isActor) ? enemyAttackGongFas.Keys : actorAttackGongFas.Keys);
        if (list.Count > 0)
        {
            int num = 500;
            int num2 = num - Mathf.Clamp((int)((!isActor) ? AI_Danger : Player_Danger), 1, num);
            // Skips the lowest-listed techniques as danger falls. Danger is clamped to 1..500, so
            // with 5 techniques and danger 100, (500-100)/(500/5) = 4 and only the last one is
            // scored; at danger 500 all are scored. If the list holds more than 500 entries, 500 /
            // Count is zero and this divides by zero.
            int num3 = num2 / (num / list.Count);
            for (int i = num3; i < list.Count; i++)
            {
                int num4 = list[i];
                dictionary.Add(num4, new int[] { 0, -1, -1 });
                // Only one of these two lines can add anything, depending on which of the
                // opponent's two powers is larger. The first rewards the technique's
                // SetGongFaSpDamage share and the second rewards its complement; when the powers
                // are equal, neither adds.
                dictionary[num4][0] += ((((!isActor) ? (Player_DefPower - Player_MefPower) : (AI_DefPower - AI_MefPower)) > 0) ? (5000 * BattleVaule.instance.SetGongFaSpDamage(iD, num4) / attackMaxPower) : 0);
                dictionary[num4][0] += ((((!isActor) ? (Player_MefPower - Player_DefPower) : (AI_MefPower - AI_DefPower)) > 0) ? (5000 * (attackMaxPower - BattleVaule.instance.SetGongFaSpDamage(iD, num4)) / attackMaxPower) : 0);
                int num5 = BattleVaule.instance.SetGongFaValue(isActor, iD, true, num4, 603, -1);
                // The ratio of this hit value to the opponent's matching defence is scaled by the
                // larger of attackMaxPower and a table-driven term, then clamped to 0..1. Max(1,
                // ...) keeps a zero defence from dividing by zero.
                float value = Mathf.Clamp((float)num5 / (float)Mathf.Max(1, (!isActor) ? Player_EveDef : AI_EveDef) * (float)Mathf.Max(attackMaxPower, 200 - int.Parse(DateFile.instance.gongFaDate[num4][613]) * 2) / 100f, 0f, 1f);
                // A hit value of -1 earns the full 2500 instead of a scaled share.
                dictionary[num4][0] += ((num5 != -1) ? Convert.ToInt32(2500f * value) : 2500);
                int num6 = BattleVaule.instance.SetGongFaValue(isActor, iD, true, num4, 602, -1);
                float value2 = Mathf.Clamp((float)num6 / (float)Mathf.Max(1, (!isActor) ? Player_RelDef : AI_RelDef) * (float)Mathf.Max(attackMaxPower, 200 - int.Parse(DateFile.instance.gongFaDate[num4][612]) * 2) / 100f, 0f, 1f);
                dictionary[num4][0] += ((num6 != -1) ? Convert.ToInt32(2500f * value2) : 2500);
                int num7 = BattleVaule.instance.SetGongFaValue(isActor, iD, true, num4, 601, -1);
                float value3 = Mathf.Clamp((float)num7 / (float)Mathf.Max(1, (!isActor) ? Player_BolDef : AI_BolDef) * (float)Mathf.Max(attackMaxPower, 200 - int.Parse(DateFile.instance.gongFaDate[num4][611]) * 2) / 100f, 0f, 1f);
                dictionary[num4][0] += ((num7 != -1) ? Convert.ToInt32(2500f * value3) : 2500);
                if (isActor)
                {
                    dictionary[num4][0] += actorAttackGongFas[num4][2];
                    int num8 = int.Parse(DateFile.instance.gongFaDate[num4][37]);
                    if (Player_BadGongFa.ContainsKey(num4))
                    {
                        int num9 = Player_BadGongFa[num4];
                        if (num8 > 0 && num9 >= num8)
                        {
                            dictionary[num4][0] += 1000;
                        }
                        // A technique found in the bad-technique table has its whole score so far,
                        // bonus included, scaled by that table's value over attackMaxPower. A
                        // value of 0 therefore zeroes the score, and a value above attackMaxPower
                        // raises it.
                        dictionary[num4][0] = dictionary[num4][0] * num9 / attackMaxPower;
                    }
                    else if (num8 > 0)
                    {
                        dictionary[num4][0] += 1000;
                    }
                }
                else
                {
                    dictionary[num4][0] += enemyAttackGongFas[num4][2];
                    int num10 = int.Parse(DateFile.instance.gongFaDate[num4][37]);
                    if (AI_BadGongFa.ContainsKey(num4))
                    {
                        int num11 = AI_BadGongFa[num4];
                        if (num10 > 0 && num11 >= num10)
                        {
                            dictionary[num4][0] += 1000;
                        }
                        dictionary[num4][0] = dictionary[num4][0] * num11 / attackMaxPower;
                    }
                    else if (num10 > 0)
                    {
                        dictionary[num4][0] += 1000;
                    }
                }
            }
            if (isActor)
            {
                Player_AttackGongFa.Clear();
                List<int> list2 = new List<int>(dictionary.Keys);
                for (int j = 0; j < list2.Count; j++)
                {
                    Player_AttackGongFa.Add(list2[j], (int[])dictionary[list2[j]].Clone());
                }
            }
            else
            {
                AI_AttackGongFa.Clear();
                List<int> list3 = new List<int>(dictionary.Keys);
                for (int k = 0; k < list3.Count; k++)
                {
                    AI_AttackGongFa.Add(list3[k], (int[])dictionary[list3[k]].Clone());
                }
            }
        }
    }

    private int GetDefGongFaScore(bool isActor, int magic, int useGongFaId, float useGongFaTime, int weaponId, bool canUse = false)
    {
        // Returns 0 without scoring while the side's current defence slot 1 is above zero.
        if (((!isActor) ? BattleVaule.instance.enemyDefGongFa[1] : BattleVaule.instance.actorDefGongFa[1]) > 0)
        {
            return 0;
        }
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        int num = ActorId(isActor);
        int num2 = ActorId(!isActor);
        int deferDefuse = BattleVaule.instance.GetDeferDefuse(isActor, num, true, 0, 0);
        int deferDefuse2 = BattleVaule.instance.GetDeferDefuse(isActor, num, true, 1, 0);
        int deferDefuse3 = BattleVaule.instance.GetDeferDefuse(isActor, num, true, 3, 0);
        int deferDefuse4 = BattleVaule.instance.GetDeferDefuse(isActor, num, true, 4, 0);
        int deferDefuse5 = BattleVaule.instance.GetDeferDefuse(isActor, num, true, 5, 0);
        List<int> list = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId));
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        if (useGongFaId != 0)
        {
            num3 = BattleVaule.instance.SetGongFaValue(!isActor, num2, true, useGongFaId, 601, weaponId);
            num4 = BattleVaule.instance.SetGongFaValue(!isActor, num2, true, useGongFaId, 602, weaponId);
            num5 = BattleVaule.instance.SetGongFaValue(!isActor, num2, true, useGongFaId, 603, weaponId);
        }
        bool flag = false;
        if (useGongFaId != 0)
        {
            flag = num3 > 0;
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (int.Parse(DateFile.instance.attackTypDate[list[i]][1]) == 1)
                {
                    flag = true;
                    break;
                }
            }
        }
        bool flag2 = false;
        if (useGongFaId != 0)
        {
            flag2 = num4 > 0;
        }
        else
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (int.Parse(DateFile.instance.attackTypDate[list[j]][1]) == 2)
                {
                    flag2 = true;
                    break;
                }
            }
        }
        bool flag3 = false;
        if (useGongFaId != 0)
        {
            flag3 = num5 > 0;
        }
        else
        {
            for (int k = 0; k < list.Count; k++)
            {
                if (int.Parse(DateFile.instance.attackTypDate[list[k]][1]) == 3)
                {
                    flag3 = true;
                    break;
                }
            }
        }
        // With no incoming technique, the attacker's base hit stats stand in. Otherwise the
        // technique's value is rescaled to 120 per attackMaxPower.
        int num6 = (useGongFaId == 0) ? ((!isActor) ? Player_BolHit : AI_BolHit) : (num3 * 120 / attackMaxPower);
        int num7 = (useGongFaId == 0) ? ((!isActor) ? Player_RelHit : AI_RelHit) : (num4 * 120 / attackMaxPower);
        int num8 = (useGongFaId == 0) ? ((!isActor) ? Player_EveHit : AI_EveHit) : (num5 * 120 / attackMaxPower);
        int num9 = (!isActor) ? AI_HpDamage : Player_HpDamage;
        int num10 = (!isActor) ? AI_SpDamage : Player_SpDamage;
        List<int> list2 = new List<int>((!isActor) ? enemyDefGongFas.Keys : actorDefGongFas.Keys);
        for (int l = 0; l < list2.Count; l++)
        {
            int num11 = list2[l];
            if (!canUse && !GongFaCanUse(isActor, num11, GetActorCost(isActor)))
            {
                continue;
            }
            if (useGongFaId != 0)
            {
                float num12 = BattleVaule.instance.GetGongFaMaxUseTime(num11) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(num), 0.01f);
                // Skips a defence that cannot be ready in time, or whose duration cannot last
                // through the remaining window. Both times are measured against useGongFaTime.
                if (num12 >= useGongFaTime || BattleVaule.instance.GetDefGongFaRund(num11) / defDefScore < useGongFaTime - num12)
                {
                    continue;
                }
            }
            dictionary.Add(num11, 0);
            dictionary[num11] += ((!isActor) ? enemyDefGongFas : actorDefGongFas)[num11][2];
            if (magic < attackMaxPower && ((float.Parse(DateFile.instance.gongFaDate[num11][41]) > 0f) || (float.Parse(DateFile.instance.gongFaDate[num11][43]) > 0f && deferDefuse > 0)))
            {
                int num13 = deferDefuse * (attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 43, -1)) / attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 41, -1);
                dictionary[num11] += (num13 - deferDefuse) * defBaseDefScore;
                // This bonus applies only when the attacker's HP damage exceeds its SP damage. It
                // is larger the more lopsided the two are, and the guard also keeps num9 from
                // being zero in the divisor.
                if (num9 > num10)
                {
                    dictionary[num11] += defDefScore * (attackMaxPower - num10 * attackMaxPower / num9) / attackMaxPower;
                }
            }
            if (magic > 0 && ((float.Parse(DateFile.instance.gongFaDate[num11][42]) > 0f) || (float.Parse(DateFile.instance.gongFaDate[num11][44]) > 0f && deferDefuse2 > 0)))
            {
                int num14 = deferDefuse2 * (attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 44, -1)) / attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 42, -1);
                dictionary[num11] += (num14 - deferDefuse2) * defBaseDefScore;
                if (num10 > num9)
                {
                    // Mirror of the HP case above, used when SP damage dominates.
                    dictionary[num11] += defDefScore * (attackMaxPower - num9 * attackMaxPower / num10) / attackMaxPower;
                }
            }
            // True when the current range lies within the technique's reach. The table value is
            // divided by defBaseDefScore to bring it to range units.
            bool flag4 = battleRange <= int.Parse(DateFile.instance.gongFaDate[num11][55]) / defBaseDefScore;
            int magicTransfigure = BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 51, -1);
            if (flag)
            {
                int num15 = deferDefuse3 * (attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 48, -1)) / attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 45, -1);
                // A 5000 bonus is given only if the technique lifts this defence above its base
                // value and also beats the incoming hit.
                if (num15 > deferDefuse3 && num15 > num6)
                {
                    dictionary[num11] += 5000;
                    if (flag4 && float.Parse(DateFile.instance.gongFaDate[num11][51]) > 0f)
                    {
                        dictionary[num11] += 2000 * magicTransfigure / attackMaxPower;
                    }
                }
            }
            if (flag2)
            {
                int num16 = deferDefuse4 * (attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 49, -1)) / attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 46, -1);
                if (num16 > deferDefuse4 && num16 > num7)
                {
                    dictionary[num11] += 5000;
                    if (flag4 && float.Parse(DateFile.instance.gongFaDate[num11][51]) > 0f)
                    {
                        dictionary[num11] += 2000 * magicTransfigure / attackMaxPower;
                    }
                }
            }
            if (flag3)
            {
                int num17 = deferDefuse5 * (attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, defBaseDetackScore, -1)) / attackMaxPower + BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 47, -1);
                if (num17 > deferDefuse5 && num17 > num8)
                {
                    dictionary[num11] += 5000;
                    if (flag4 && float.Parse(DateFile.instance.gongFaDate[num11][51]) > 0f)
                    {
                        dictionary[num11] += 2000 * magicTransfigure / attackMaxPower;
                    }
                }
            }
            // A defence out of range keeps the scores gathered so far but gets no range-dependent
            // bonuses.
            if (!flag4)
            {
                continue;
            }
            if (float.Parse(DateFile.instance.gongFaDate[num11][52]) > 0f && magic < attackMaxPower)
            {
                int num18 = BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 52, -1);
                dictionary[num11] += defBaseDetackScore * num18 / attackMaxPower;
                dictionary[num11] += 2000 * (attackMaxPower - magic) / attackMaxPower;
            }
            if (float.Parse(DateFile.instance.gongFaDate[num11][53]) > 0f && magic > 0)
            {
                int num19 = BattleVaule.instance.SetGongFaValue(isActor, num, true, num11, 53, -1);
                dictionary[num11] += defBaseDetackScore * num19 / attackMaxPower;
                dictionary[num11] += 2000 * magic / attackMaxPower;
            }
        }
        // Picks the highest score. Ties go to the earlier key, and if no score is positive the
        // result is 0, meaning no technique is chosen.
        int result = 0;
        int num20 = 0;
        List<int> list3 = new List<int>(dictionary.Keys);
        for (int m = 0; m < list3.Count; m++)
        {
            int num21 = list3[m];
            if (dictionary[num21] > num20)
            {
                num20 = dictionary[num21];
                result = num21;
            }
        }
        return result;
    }

    private int GetMoveGongFa(bool isActor, int moveToRange, int legGongFa = 0, float useGongFaTime = 0f, bool canUse = false)
    {
        // With no time limit, no technique is chosen while a move cost is pending.
        if (Math.Abs(useGongFaTime) <= 0f && BattleVaule.instance.HaveMoveCost(isActor, true, false, true) > 0)
        {
            return 0;
        }
        int num = ActorId(isActor);
        int moveSpeed = BattleVaule.instance.GetMoveSpeed(isActor, num, true);
        int moveRange = BattleVaule.instance.GetMoveRange(isActor, num, true);
        // A side that cannot run at all gets no movement technique.
        if (moveSpeed <= 0 || moveRange <= 0)
        {
            return 0;
        }
        int num2 = Mathf.Abs(battleRange - moveToRange);
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        List<int> list = new List<int>((!isActor) ? enemyMoveGongFas.Keys : actorMoveGongFas.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            int num3 = list[i];
            if (!canUse && !GongFaCanUse(isActor, num3, GetActorCost(isActor)))
            {
                continue;
            }
            int moveSpeed2 = BattleVaule.instance.GetMoveSpeed(isActor, num, true, num3);
            int moveRange2 = BattleVaule.instance.GetMoveRange(isActor, num, true, num3);
            if (moveSpeed2 <= 0 || moveRange2 <= 0)
            {
                continue;
            }
            int moveGongFaRund = BattleVaule.instance.GetMoveGongFaRund(num3);
            // When a minimum is given, techniques whose duration is shorter are skipped.
            if (moveGongFaRund < legGongFa)
            {
                continue;
            }
            if (useGongFaTime > 0f)
            {
                float num4 = BattleVaule.instance.GetGongFaMaxUseTime(num3) / Mathf.Max(BattleVaule.instance.GetGongFaUseingSpeed(num), 0.01f);
                if (num4 >= useGongFaTime)
                {
                    continue;
                }
                float num5 = useGongFaTime - num4;
                int num6 = 90 * moveGongFaRund;
                // Feasibility check. Steps needed is the distance divided by range per step,
                // rounded up. Time per step is 18000 / speed, at least 1. The steps affordable are
                // limited by both the technique's duration (90 per unit) and the remaining time.
                // Example: distance 30 with range 10 needs 3 steps; speed 100 gives 180 per step,
                // so a duration of 6 (540) allows exactly 3.
                int num7 = Mathf.CeilToInt((float)num2 / (float)Mathf.Max(moveRange2, 1));
                float num8 = Mathf.Max(18000 / Mathf.Max(moveSpeed2, 1), 1);
                int num9 = Mathf.FloorToInt((float)num6 / num8);
                int num10 = Mathf.FloorToInt(num5 / num8);
                if (Mathf.Min(num9, num10) < num7)
                {
                    continue;
                }
            }
            dictionary.Add(num3, 0);
            dictionary[num3] += 500 * moveGongFaRund;
            // When a minimum duration is asked for, only duration counts toward the score.
            if (legGongFa > 0)
            {
                continue;
            }
            dictionary[num3] += ((!isActor) ? enemyMoveGongFas : actorMoveGongFas)[num3][2];
            // Speed and range gains are rewarded only when they improve on the base run. moveSpeed
            // and moveRange are known to be positive here.
            if (moveSpeed2 > moveSpeed)
            {
                dictionary[num3] += 5000 * (moveSpeed2 * defBaseDetackScore / moveSpeed) / attackMaxPower;
            }
            if (moveRange2 > moveRange)
            {
                dictionary[num3] += 2500 * (moveRange2 * defBaseDetackScore / moveRange) / attackMaxPower;
            }
            if (num2 > moveRange)
            {
                dictionary[num3] += 2500 * (num2 * defBaseDetackScore / Mathf.Max(moveRange, 1)) / attackMaxPower;
            }
        }
        // Highest score wins. The result is 0 when nothing scored above zero.
        int result = 0;
        int num11 = 0;
        List<int> list2 = new List<int>(dictionary.Keys);
        for (int j = 0; j < list2.Count; j++)
        {
            int num12 = list2[j];
            if (dictionary[num12] > num11)
            {
                num11 = dictionary[num12];
                result = num12;
            }
        }
        return result;
    }

    private void SetAIUseGongFa(bool isActor, int gongFaId, int needRange, bool restGongFaWait = false)
    {
        // Optionally restarts the technique cooldown at its maximum before the range and technique
        // are set.
        if (restGongFaWait)
        {
            if (isActor)
            {
                Player_WaitGongFa = Player_MaxGongFaWait;
            }
            else
            {
                AI_WaitGongFa = AI_MaxGongFaWait;
            }
        }
        SetNeedRange(isActor, needRange);
        SetUseGongFa(isActor, gongFaId);
    }

    bool IsDanger(bool isActor)
    {
        int id = ActorId(isActor);
        // HP and SP are scaled to attackMaxPower-based fractions. Max(1, ...) guards against a
        // zero maximum.
        int num = ActorMenu.instance.Hp(id) * attackMaxPower / Mathf.Max(1, ActorMenu.instance.MaxHp(id, attackMaxPower));
        int num2 = ActorMenu.instance.Sp(id) * attackMaxPower / Mathf.Max(1, ActorMenu.instance.MaxSp(id, attackMaxPower));
        int num3 = defBaseDetackScore * StartBattle.instance.battleLoseTyp / attackMaxPower;
        // Returns false only when both HP and SP fall below the threshold.
        if (num < num3)
        {
            return num2 >= num3;
        }
        return true;
    }

    bool BattlerIsDanger(int actorId)
    {
        int num = ActorMenu.instance.Hp(actorId) * attackMaxPower / Mathf.Max(1, ActorMenu.instance.MaxHp(actorId, attackMaxPower));
        int num2 = ActorMenu.instance.Sp(actorId) * attackMaxPower / Mathf.Max(1, ActorMenu.instance.MaxSp(actorId, attackMaxPower));
        // The threshold is raised by resource slot 4, clamped to the range defBaseDetackScore..80,
        // then scaled by the lose type.
        int num3 = Mathf.Clamp(defBaseDetackScore + ActorMenu.instance.GetActorResources(actorId)[4], defBaseDetackScore, 80) * StartBattle.instance.battleLoseTyp / attackMaxPower;
        // Certain flags on the main enemy's data make it always count as in danger. Those checks
        // run before HP and SP are looked at.
        if (actorId == mianEnemyId)
        {
            if (int.Parse(DateFile.instance.GetActorDate(actorId, 6)) == 1)
            {
                return true;
            }
            if (int.Parse(DateFile.instance.GetActorDate(actorId, 11)) <= 14)
            {
                return true;
            }
            int num4 = int.Parse(DateFile.instance.GetActorDate(actorId, 19));
            if (num4 != 0 && int.Parse(DateFile.instance.GetGangDate(num4, 12)) == 1)
            {
                return true;
            }
        }
        if (num < num3)
        {
            return num2 >= num3;
        }
        return true;
    }

    bool IsDangerRange(bool isActor, int minRange, int maxRange)
    {
        int id = ActorId(isActor);
        // Works on a copy of the danger table. Only ranges strictly between min and max are
        // summed.
        Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>((!isActor) ? AI_DangerRange : Player_DangerRange);
        int num = 0;
        int num2 = 0;
        List<int> list = new List<int>(dictionary.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            int num3 = list[i];
            if (num3 > minRange && num3 < maxRange)
            {
                num += dictionary[num3][0];
                num2 += dictionary[num3][1];
            }
        }
        int num4 = maxDoOtherTime * StartBattle.instance.battleLoseTyp / attackMaxPower;
        // True if the summed HP threat or the summed SP threat, as a percentage of the maximum,
        // reaches the lose-type threshold.
        if (num <= 0 || (float)num * 100f / (float)Mathf.Max(1, ActorMenu.instance.MaxHp(id, attackMaxPower)) < (float)num4)
        {
            if (num2 > 0)
            {
                return (float)num2 * 100f / (float)Mathf.Max(1, ActorMenu.instance.MaxSp(id, attackMaxPower)) >= (float)num4;
            }
            return false;
        }
        return true;
    }

    private void ShowAIDate(bool isActor)
    {
        if (isActor)
        {
            int weaponId = GetWeaponId(isActor, Player_NeedUseWeaponIndex);
            // This is a debug readout. Weapon ranges are stored in tenths, so they are divided by
            // 10 for display.
            testPlayerDateText.text = string.Format("危险:{0}\n等待功法:{1}\n等待攻击:{2}\n等待治疗：{3}/{4}\n要使用的功法:{5}\n要使用的武器:{6}\n{7}~{8}\n要前往的防御距离:{9}\n要前往的疗伤距离:{10}\n要前往的回避距离:{11}\n逃跑计时：{12}", Player_Danger, Player_WaitGongFa, Player_WaitAttack, Player_WaitHeal, Player_MaxWaitHeal, DateFile.instance.gongFaDate[Player_ReadyGongFaId][0], DateFile.instance.GetItemDate(weaponId, 0), (float)BattleVaule.instance.GetWeaponMinRange(isActor, weaponId) / 10f, (float)BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId) / 10f, Player_MoveToDefRange, Player_MoveToHealRange, Player_MoveToUnAttackRange, Player_RunTime);
        }
        else
        {
            int weaponId2 = GetWeaponId(isActor, AI_NeedUseWeaponIndex);
            testAiDateText.text = string.Format("危险:{0}\n等待功法:{1}\n等待攻击:{2}\n等待治疗：{3}/{4}\n要使用的功法:{5}\n要使用的武器:{6}\n{7}~{8}\n要前往的防御距离:{9}\n要前往的疗伤距离:{10}\n要前往的回避距离:{11}\n逃跑计时：{12}", AI_Danger, AI_WaitGongFa, AI_WaitAttack, AI_WaitHeal, AI_MaxWaitHeal, DateFile.instance.gongFaDate[AI_ReadyGongFaId][0], DateFile.instance.GetItemDate(weaponId2, 0), (float)BattleVaule.instance.GetWeaponMinRange(isActor, weaponId2) / 10f, (float)BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId2) / 10f, AI_MoveToDefRange, AI_MoveToHealRange, AI_MoveToUnAttackRange, AI_RunTime);
        }
    }

    private void ChangeEnemy(int index)
    {
        changeEnemyIndex = 0;
        // Pauses the fight while the swap animation plays. The pause includes whatever duration
        // ShowBaseGongFaState returns.
        TimePause(1f, true, 5f + ShowBaseGongFaState(isActor: false, false));
        CloseGongFaName(isActor: false);
        ClearAllAnimation(false);
        PlayAnimation(0, "C_005", false, false);
        enemyChangeWeaponAddPower = -1;
        enemyChangeWeaponPowerText.text = "";
        enemyWeaponUp.SetActive(value: false);
        // The outgoing portrait and body slide off first; ChangeEnemyBattler waits 2.4 seconds,
        // until these tweens finish, before it swaps the battlers and brings them back.
        enemyActorFace[0].transform.DOLocalMoveX(300f, 0.6f).SetDelay(1.2f).SetEase(Ease.InOutBack);
        enemyActorFace[index].transform.DOLocalMoveX(150f, 0.6f).SetDelay(1.8f).SetEase(Ease.InOutBack);
        enemy.transform.DOLocalMoveX(1800f, 0.6f).SetDelay(1.2f);
        StartCoroutine(ChangeEnemyBattler(index));
    }

#if false // copied from another code base (Config, SetEnemyActorEquipment, StartBattle.battleEnemyIdsByPower...); ChangeEnemyBattler (BattleSystem.EffectAndEndCoroutines.cs) does this work
    IEnumerator SetNewEnemy(int index)
    {
        yield return new WaitForSeconds(2f);
        // The index selects from lists that StartBattle ordered by power.
        mianEnemyId = StartBattle.instance.battleEnemyIdsByPower[index];
        mianEnemyPower = StartBattle.instance.battleEnemyPowerByPower[index];
        currentEnemyIndex = index;
        // Enemy battle values must be reset before the UI below reads them.
        BattleVaule.instance.SetActor(isActor: false, reset: true);
        enemyWeaponUp.SetActive(value: false);
        enemyChangeWeaponAddPower = -1;
        enemyChangeWeaponPowerText.text = "";
        enemyWeaponUp.SetActive(value: true);
        enemy.transform.localPosition = new Vector3(-2240f, 0f, 0f);
        enemy.transform.DOLocalMoveX(11f, 0.6f).SetDelay(0.2f).SetEase(Ease.OutQuint);
        enemyActorFace[0].transform.localPosition = new Vector3(510f, 700f, 0f);
        // Resets every portrait except the first and the last in the list. The chosen one is
        // positioned separately right after.
        for (int i = 1; i < enemyActorFace.Count - 1; i++)
        {
            enemyActorFace[i].transform.localPosition = new Vector3(510f, 0f, 0f);
        }
        enemyActorFace[index].transform.localPosition = new Vector3(510f, 0f, 0f);
        enemyActorFace[index].transform.DOLocalMoveX(300f, 0.6f).SetDelay(0.8f).SetEase(Ease.OutQuint);
        SetCanReduceGongFas(isActor: false);
        for (int j = 0; j < 3; j++)
        {
            SetEnemyFace(j, -1);
        }
        Config.SimpleBattleEnemy = mianEnemyId > 0 && DateFile.instance.GetActorDate(mianEnemyId, 999) == "1";
        actorNeedRangeSlider.minValue = 20f;
        // Range is stored in tenths, which already matches the slider units.
        actorNeedRangeSlider.maxValue = battleRange;
        enemyNeedRangeSlider.minValue = 20f;
        enemyNeedRangeSlider.maxValue = battleRange;
        actorNeedRangeSlider.gameObject.SetActive(!Config.SimpleBattleActors.Contains(actorId));
        enemyNeedRangeSlider.gameObject.SetActive(!Config.SimpleBattleEnemy);
        SetAttackButton(isAll: true);
        SetAutoState(isAll: true);
        ShowBattleLog(isActor: true, isState: false, actorId, mianEnemyId, 2002, (mianEnemyId == expActorId) ? 1 : 0);
        foreach (int key in actorAttackGongFas.Keys)
        {
            int gongFaBut = int.Parse(DateFile.instance.gongFaDate[key][37]);
            SetGongFaBut(key, gongFaBut, isActor: true);
        }
        SetBattleEnd();
        SetGongFaState(isActor: false);
        SetGongFaState();
        SetMianEnemy();
        SetEnemyActorEquipment.instance.SetEvent(mianEnemyId, isCloth: true, isSetHpSp: true);
        SetWeaponUp();
        SetReduceState();
        ReduceBut(0);
        StartCoroutine(ChangeEnemyWait());
    }
#endif

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The end window starts scaled up with all its graphics fully transparent, ready to be
        // faded in later.
        battleWindow.transform.localPosition = new Vector3(0, 0, 0);
        battleWindow.SetActive(false);
        autoBattleText.text = DateFile.instance.battleTypDate[2001][0];
        timePauseText.text = DateFile.instance.massageDate[5][2];
        battleEndWindow.transform.localPosition = new Vector3(0, 0, 0);
        battleEndWindow.transform.localScale = new Vector3(5, 5, 1);
        Component[] componentsInChildren = battleEndWindow.GetComponentsInChildren<Component>();
        foreach (Component component in componentsInChildren)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0, true);
            }
        }
        battleEndWindow.SetActive(false);
        for (int i = 0; i < battleEndName.Length; i++)
        {
            // Each name label takes the i-th '|'-separated piece of the message text, so the text
            // needs at least as many pieces as there are labels.
            battleEndName[i].text = DateFile.instance.massageDate[5005][0].Split('|')[i];
        }
        battleEndMask.transform.localPosition = new Vector3(0, 0, 0);
        battleEndMask.alpha = 0f;
        battleEndMask.gameObject.SetActive(false);
        actorNeedRangeSlider.minValue = 20f;
        actorNeedRangeSlider.maxValue = 90f;
        enemyNeedRangeSlider.minValue = 20f;
        enemyNeedRangeSlider.maxValue = 90f;
        // Animation event and completion callbacks for all four skeletons are attached once, here.
        actor.AnimationState.Event += ActorActionEvent;
        enemy.AnimationState.Event += EnemyActionEvent;
        otherActor.AnimationState.Event += OtherActorActionEvent;
        otherEnemy.AnimationState.Event += OtherEnemyActionEvent;
        actor.AnimationState.Complete += ActorActionEnd;
        enemy.AnimationState.Complete += EnemyActionEnd;
        otherActor.AnimationState.Complete += OtherActorActionEnd;
        otherEnemy.AnimationState.Complete += OtherEnemyActionEnd;
        actor.AnimationState.TimeScale = 1.2f;
        enemy.AnimationState.TimeScale = 1.2f;
        otherActor.AnimationState.TimeScale = 1.2f;
        otherEnemy.AnimationState.TimeScale = 1.2f;
    }
}
