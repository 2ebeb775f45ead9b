using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public partial class BattleSystem
{
    //功法攻击
    private void ActionEventGongFaAttack(bool isActor)
    {
        // Only the enemy side consumes a pending defensive-attack count; each use flags danger to
        // the AI and decrements the count by one.
        if (!isActor && battleDefAttack > 0)
        {
            AI_SetDanger(isActor, 200);
            battleDefAttack -= 1;
        }
        int gongFaId = isActor ? actorNowUseingGongFa : enemyNowUseingGongFa;
        int basePower = isActor ? actorUseGongFaPower : enemyUseGongFaPower; //功法强度
        // The power passed to the AI is clamped to 10..100, so a zero or overcharged strike still
        // registers within that band.
        AI_SetBadGongFa(isActor, gongFaId, Mathf.Clamp(basePower, 10, 100));
        ActionGongFaDamage(isActor, basePower);
        UpdateActorHpSpBar(0, true, true);
        UpdateActorHpSpBar(0, false, true);
        UpdateWeaponChangePower(isActor);
    }

    //功法伤害
    private void ActionGongFaDamage(bool isActor, int basePower)
    {
        int gongFaId = isActor ? actorNowUseingGongFa : enemyNowUseingGongFa;
        // Column 1 equal to 5 marks a technique that uses no weapon; weapon id 0 is then used for
        // all item lookups below.
        bool gongFaType = int.Parse(DateFile.instance.gongFaDate[gongFaId][1]) == 5;
        int wuQiId = gongFaType ? 0 : GetWeaponId(isActor);
        //判定距离
        if (battleRange < GetGongFaMinRange(isActor, wuQiId, gongFaId) || battleRange > GetGongFaMaxRange(isActor, wuQiId, gongFaId))
        {
            // Out of range the strike does nothing but show the range message on the defender; no
            // damage, poison or wear is applied.
            StartCoroutine(UpdateDamageText(!isActor, 0, DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5003][4]), 1));
            return;
        }
        // A non-positive power shows a "0" and stops before any armour wear or poison, so
        // zero-power strikes have no side effects.
        if (basePower <= 0)
        {
            StartCoroutine(UpdateDamageText(!isActor, 0, DateFile.instance.SetColoer(20002, "0"), smallSize, true));
            return;
        }
        int actorId = ActorId(isActor);
        int actorId2 = ActorId(!isActor);
        int defEffctId = NowDefEffectId(!isActor, actorId2);
        float num2 = smallSize;
        List<int> list = new List<int>();
        // Builds a weighted pool of body parts 0..9: each part is added as many times as the
        // technique's weight in columns 21..30. Parts 3..6 are only eligible when the defender's
        // matching flag (columns 34..37) is 1.
        for (int i = 0; i < 10; i++)
        {
            if (i >= 3 && i <= 6 && int.Parse(DateFile.instance.GetActorDate(actorId2, 31 + i, false)) != 1)
            {
                continue;
            }
            int num5 = int.Parse(DateFile.instance.gongFaDate[gongFaId][21 + i]);
            for (int j = 0; j < num5; j++)
            {
                list.Add(i);
            }
        }
        // An empty pool falls back to part 0, so every strike still lands somewhere.
        int num7 = (list.Count <= 0) ? 0 : list[Random.Range(0, list.Count)];
        if ((num7 == 0 || num7 == 1) && GetGongFaFEffect(273, isActor, actorId))
        {
            ChangeDamagePart(!isActor, actorId2, num7, 1);
        }
        if (num7 == 2 && GetGongFaFEffect(275, isActor, actorId))
        {
            ChangeActorSp(isActor, Random.Range(0, 4), 1);
        }
        if (num7 == 2 && GetGongFaFEffect(5275, isActor, actorId))
        {
            ChangeActorSp(!isActor, Random.Range(0, 4), -1);
        }
        // num10 is the inner share in percent: the average of weapon and technique inner values.
        // It later splits damage into inner (num10) and outer (100 - num10) parts.
        int num10 = (BattleVaule.instance.SetAttackMagic(isActor, wuQiId) + BattleVaule.instance.SetGongFaSpDamage(ActorId(isActor, false), gongFaId)) / 2;
        // Weapon pierce is scaled by the inner share, e.g. base 100 with num10 = 50 gives 100 *
        // (100 + 100) / 100 = 200.
        int num11 = int.Parse(DateFile.instance.GetItemDate(wuQiId, 601)) * (100 + num10 * 2) / 100;
        int num12 = int.Parse(DateFile.instance.GetItemDate(wuQiId, 603));
        int num13 = num11;
        bool flag = false;
        bool flag2 = false;
        bool flag3 = false;
        bool flag4 = false;
        int num14 = 0;
        // Column 98 is the actor field holding the armour worn on this part; 0 means the part has
        // no armour slot and the whole armour step is skipped.
        int num15 =int.Parse(DateFile.instance.bodyInjuryDate[num7][98]);
        if (num15 != 0)
        {
            int num16 = 0;
            int num17 = 0;
            bool flag5 = false;
            bool doubleDefence = false;
            switch (defEffctId)
            {
                case 245:
                    if (GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                    {
                        num16 += 1000;
                        ShowBattleState(defEffctId, !isActor);
                    }
                    break;
                case 5245:
                    if (GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                    {
                        num17 += 1000;
                        ShowBattleState(defEffctId, !isActor);
                    }
                    break;
                case 268:
                    if (GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                    {
                        // The doubling of num16 is applied once the armour defence has been
                        // added.
                        doubleDefence = true;
                        ShowBattleState(defEffctId, !isActor);
                    }
                    break;
                case 5268:
                    if (GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                    {
                        flag5 = true;
                    }
                    break;
            }
            // num14 stays the armour item id for the rest of the method; it is also used for the
            // defender's counter-poison.
            num14 = int.Parse(DateFile.instance.GetActorDate(actorId2, num15, false));
            if (num14 != 0)
            {
                // Armour defence counts only by the part's percentage in column 96, e.g. 80
                // defence at 50% gives 40.
                num16 += int.Parse(DateFile.instance.GetItemDate(num14, 601)) * int.Parse(DateFile.instance.bodyInjuryDate[num7][96]) / 100;
                int num18 = int.Parse(DateFile.instance.GetItemDate(num14, 504));
                if (num18 > 0)
                {
                    switch (num18)
                    {
                        case 301:
                            num16 += BattleVaule.instance.GetDeferDefuse(isActor, actorId2, true, 0, 0) / 2;
                            break;
                        case 304:
                            num16 += BattleVaule.instance.GetDeferDefuse(isActor, actorId2, true, 1, 0) / 2;
                            break;
                    }
                }
                if (doubleDefence)
                {
                    num16 *= 2;
                }
                // This only zeroes the armour defence when the weapon already beats it.
                if (num16 < num11 && GetGongFaFEffect(266, isActor, actorId))
                {
                    num16 = 0;
                }
                if (GetGongFaFEffect(5266, isActor, actorId))
                {
                    num16 = 0;
                    EquipBreak(actorId, wuQiId, 2, 100);
                }
                // When set, this removes all pierce, not just the defence, and forces the
                // defender's armour to break.
                if (flag5)
                {
                    num13 = 0;
                    EquipBreak(actorId2, num14, 1, 100);
                    ShowBattleState(5268, !isActor);
                }
                // The remaining pierce is floored at 0 so heavy armour cannot push damage below
                // the 60% floor used later.
                num13 = Mathf.Max(0, num13 - num16);
                num17 += int.Parse(DateFile.instance.GetItemDate(num14, 603));
                if (num18 > 0)
                {
                    switch (num18)
                    {
                        case 305:
                            num17 += BattleVaule.instance.GetDeferDefuse(isActor, actorId2, true, 0, 0) / 2;
                            break;
                        case 308:
                            num17 += BattleVaule.instance.GetDeferDefuse(isActor, actorId2, true, 1, 0) / 2;
                            break;
                    }
                }
                // Armour only risks breaking (20% roll) when raw pierce exceeds its defence; the
                // result is routed into one of four per-kind flags that later halve or add damage.
                if (num11 > num16)
                {
                    bool flag7 = EquipBreak(actorId2, num14, 1, 20);
                    if (num18 > 0)
                    {
                        switch (num18)
                        {
                            case 302:
                                flag = flag7;
                                break;
                            case 303:
                                flag2 = flag7;
                                break;
                            case 306:
                                flag3 = flag7;
                                break;
                            case 307:
                                flag4 = flag7;
                                break;
                        }
                    }
                }
            }
            // When the armour's hardness beats the weapon's, the attacker's weapon gets its own
            // 20% break roll.
            if (num17 > num12)
            {
                EquipBreak(actorId, wuQiId, 1, 20);
            }
        }
        // The hit multiplier runs from 60 to 100: 60 plus 40 times the fraction of pierce left,
        // e.g. num13 = 50 of num11 = 200 gives 70. Max(1, ...) prevents division by zero for
        // weapons with 0 pierce.
        int num19 = 60 + num13 * 40 / Mathf.Max(1, num11);
        int num20 = BattleVaule.instance.GetWeaponDamage(isActor, actorId, true, wuQiId) * num19 / 100;
        // Weapon damage is split by the inner share; the clamps keep each part between 0 and the
        // total even if num10 is outside 0..100.
        int num21 = Mathf.Clamp(num20 * num10 / 100, 0, num20);
        int num22 = Mathf.Clamp(num20 * (100 - num10) / 100, 0, num20);
        int num23 = 100;
        if (GetGongFaFEffect(235, isActor, actorId))
        {
            num23 += 30;
        }
        if (gongFaType)
        {
            int num24 = int.Parse(DateFile.instance.GetActorDate(actorId, 307, false));
            if (num24 > 0 && int.Parse(DateFile.instance.GetItemDate(num24, 901)) > 0)
            {
                num23 += DateFile.instance.GetFootDamage(num24);
            }
        }
        bool flag8 = false;
        bool flag9 = false;
        // The defender's qi state row is read once; both matching loops below compare against it.
        int num25 = int.Parse(DateFile.instance.qiValueStateDate[DateFile.instance.GetActorQiTyp(actorId2)][201]);
        // The equipped technique lists are copied before they are read.
        Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
        // Attacker bonus: an equipped technique whose power entry (column 6, "a&b") names this
        // technique's column-4 value and the defender's qi state adds 30%. The bonus repeats for
        // each matching technique; the state is shown once.
        for (int k = 0; k < dictionary[0].Length; k++)
        {
            int num26 = dictionary[0][k];
            if (num26 > 0)
            {
                int num27 = DateFile.instance.GetGongFaFTyp(actorId, num26);
                if (num27 >= 0 && num27 != 2)
                {
                    int num28 = int.Parse(DateFile.instance.gongFaDate[num26][103 + num27]);
                    int num29 = int.Parse(DateFile.instance.gongFaFPowerDate[num28][6].Split(new char[]
                    {
                        '&'
                    })[0]);
                    if (num29 > 0 && int.Parse(DateFile.instance.gongFaDate[gongFaId][4]) == num29)
                    {
                        int num30 = int.Parse(DateFile.instance.gongFaFPowerDate[num28][6].Split(new char[]
                        {
                        '&'
                        })[1]);
                        if (num30 > 0 && num25 == num30)
                        {
                            flag8 = true;
                            num23 += 30;
                        }
                    }
                }
            }
        }
        if (flag8)
        {
            ShowBattleState(10011, isActor);
        }
        Dictionary<int, int[]> dictionary2 = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId2));
        // Defender mirror of the loop above, using column 5 with the fields in the opposite order;
        // each match subtracts 30%.
        for (int l = 0; l < dictionary2[0].Length; l++)
        {
            int num31 = dictionary2[0][l];
            if (num31 > 0)
            {
                int num32 = DateFile.instance.GetGongFaFTyp(actorId2, num31);
                if (num32 >= 0 && num32 != 2)
                {
                    int num33 = int.Parse(DateFile.instance.gongFaDate[num31][103 + num32]);
                    int num34 = int.Parse(DateFile.instance.gongFaFPowerDate[num33][5].Split(new char[]
                    {
                        '&'
                    })[0]);
                    if (num34 > 0 && num25 == num34)
                    {
                        int num35 = int.Parse(DateFile.instance.gongFaFPowerDate[num33][5].Split(new char[]
                        {
                        '&'
                        })[1]);
                        if (num35 > 0 && int.Parse(DateFile.instance.gongFaDate[gongFaId][4]) == num35)
                        {
                            flag9 = true;
                            num23 -= 30;
                        }
                    }
                }
            }
        }
        if (flag9)
        {
            ShowBattleState(10012, !isActor);
        }
        switch (defEffctId)
        {
            case 254:
                if (DateFile.instance.GetGongFaFTyp(actorId, gongFaId) == 1 && GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                {
                    num23 -= 40;
                }
                break;
            case 5254:
                if (DateFile.instance.GetGongFaFTyp(actorId, gongFaId) == 0 && GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                {
                    num23 -= 40;
                }
                break;
            case 282:
                if ((num7 == 0 || num7 == 1) && GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                {
                    num23 -= 30;
                }
                break;
            case 5282:
                switch (num7)
                {
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        if (GetGongFaDefEffect(defEffctId, !isActor, actorId2))
                        {
                            num23 -= 30;
                        }
                        break;
                }
                break;
        }
        if (GetGongFaFEffect(290, isActor, actorId))
        {
            for (int m = 0; m < 6; m++)
            {
                // Each of the six poisons on the defender adds 1% per 50 points, capped at 10
                // each, so at most +60.
                num23 += Mathf.Min((int) DateFile.instance.battleActorsPoisons[actorId2][m] / 50, 10);
            }
        }
        if (GetGongFaFEffect(5290, isActor, actorId))
        {
            for (int n = 0; n < 6; n++)
            {
                num23 += Mathf.Min((int) DateFile.instance.battleActorsPoisons[actorId][n] / 50, 10);
            }
        }
        if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == 303)
        {
            num23 += 1000;
        }
        //威力
        int num36 = BattleVaule.instance.SetGongFaValue(isActor, actorId, true, gongFaId, 604, wuQiId) * num23 / 100 * num19 / 100;
        if (isActor && StartBattle.instance.enemyTeamId == 4)
        {
            num36 = 10000;
        }
        // The technique power is split with the same inner share as the weapon damage, then both
        // shares are scaled by the attacker's stats in columns 96 (inner) and 95 (outer).
        int num37 = Mathf.Clamp(num36 * num10 / 100, 0, num36);
        int num38 = Mathf.Clamp(num36 * (100 - num10) / 100, 0, num36);
        num37 = (num37 + num21) * int.Parse(DateFile.instance.GetActorDate(actorId, 96)) / 100;
        num38 = (num38 + num22) * int.Parse(DateFile.instance.GetActorDate(actorId, 95)) / 100;
        if (flag && num38 > 0)
        {
            num38 = num38 * 50 / 100;
            ShowBattleState(10301, !isActor);
        }
        if (flag3 && num37 > 0)
        {
            num37 = num37 * 50 / 100;
            ShowBattleState(10303, !isActor);
        }
        // With both shares at zero only "0" is shown; poison and qi-part damage are skipped.
        if (num38 <= 0 && num37 <= 0)
        {
            StartCoroutine(UpdateDamageText(!isActor, 0, DateFile.instance.SetColoer(20002, "0"), num2, true));
            return;
        }
        int num39 = int.Parse(DateFile.instance.gongFaDate[gongFaId][37]);
        if (num39 > 0 && basePower >= num39)
        {
            // Qi-part damage needs power at or above the technique's column-37 threshold; parts
            // past 6 are replaced by a random part 0..6.
            ChangeQiDamagePart(!isActor, actorId, actorId2, (num7 <= 6) ? num7 : Random.Range(0, 7), 1);
        }
        Dictionary<int, int> dictionary3 = new Dictionary<int, int>();
        Dictionary<int, int> dictionary4 = new Dictionary<int, int>();
        Dictionary<int, int> dictionary5 = new Dictionary<int, int>();
        // Per poison type, the technique and the weapon (or footwear for unarmed techniques) feed
        // the defender, and the defender's armour poison feeds back on the attacker. All amounts
        // scale by power percent.
        for (int num40 = 0; num40 < 6; num40++)
        {
            int attackPoison = BattleVaule.instance.GetAttackPoison(isActor, 0, num40, gongFaId);
            if (attackPoison > 0)
            {
                dictionary3.Add(num40, attackPoison * basePower / 100);
            }
            int num41 = gongFaType ? int.Parse(DateFile.instance.GetActorDate(actorId, 307, false)) : wuQiId;
            int attackPoison2 = BattleVaule.instance.GetAttackPoison(isActor, num41, num40);
            if (attackPoison2 > 0)
            {
                dictionary4.Add(num40, attackPoison2 * basePower / 100);
            }
            int attackPoison3 = BattleVaule.instance.GetAttackPoison(!isActor, num14, num40);
            if (attackPoison3 > 0)
            {
                dictionary5.Add(num40, attackPoison3 * basePower / 100);
            }
        }
        // Only one poison type is applied per strike: a random technique poison plus any weapon
        // poison of the same type. Weapon poison alone applies only when the technique has none.
        if (dictionary3.Count > 0)
        {
            List<int> list2 = new List<int>();
            foreach (int item in dictionary3.Keys)
            {
                list2.Add(item);
            }
            int num42 = list2[Random.Range(0, list2.Count)];
            int num43 = dictionary3[num42];
            if (dictionary4.ContainsKey(num42))
            {
                num43 += dictionary4[num42];
            }
            SetPoisonDamage(!isActor, actorId2, num42, num43);
        }
        else if (dictionary4.Count > 0)
        {
            List<int> list3 = new List<int>();
            foreach (int item2 in dictionary4.Keys)
            {
                list3.Add(item2);
            }
            int num44 = list3[Random.Range(0, list3.Count)];
            SetPoisonDamage(!isActor, actorId2, num44, dictionary4[num44]);
        }
        if (dictionary5.Count > 0)
        {
            List<int> list4 = new List<int>();
            foreach (int item3 in dictionary5.Keys)
            {
                list4.Add(item3);
            }
            int num45 = list4[Random.Range(0, list4.Count)];
            SetPoisonDamage(isActor, actorId, num45, dictionary5[num45]);
        }
        // With this effect, a hit on parts 0/1 that are already damaged is always treated as a
        // heavy hit.
        bool flag10 = (num7 == 0 || num7 == 1) && BattleVaule.instance.DamagePartValue(actorId2, num7) > 0 && GetGongFaFEffect(5273, isActor, actorId);
        List<string> list5 = new List<string>();
        if (num38 > 0)
        {
            int num46 = BattleVaule.instance.GetAttackDef(isActor, actorId, actorId2, wuQiId, gongFaId, 0);
            // Defence cuts damage by 20..300 percent before the power scaling; the result is at
            // least 1, e.g. 200 with def 30 at power 50 gives 70.
            int num47 = Mathf.Max(num38 * Mathf.Clamp(100 - num46, 20, 300) / 100 * basePower / 100, 1);
            AI_SetDef(!isActor, num46, 0);
            // Thresholds: power of 100 or more is a heavy hit, 50 or more medium, otherwise light.
            // Each picks its own injury list column and hit animation.
            if (basePower >= 100 || flag10)
            {
                num2 = this.largeSize;
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][3].Split('|'));
                PlayAnimation(0, "H_005", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                AI_SetDangerGongFa(!isActor, gongFaId);
            }
            else if (basePower >= 50)
            {
                num2 = this.mediumSize;
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][2].Split('|'));
                PlayAnimation(0, "H_004", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                AI_SetDangerGongFa(!isActor, gongFaId);
            }
            else
            {
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][1].Split('|'));
                PlayAnimation(0, "H_003", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
            }
            // The injury id comes from a "|"-separated list in the data row, so the column must
            // hold at least one integer.
            int num48 = int.Parse(list5[Random.Range(0, list5.Count)]);
            int num49 = num47;
            if (flag2 && num49 > 0)
            {
                // Broken armour of this kind reflects 30% of the hit back onto the attacker as
                // extra damage.
                SetDamage(isActor, 0, num48, num49 * 30 / 100, actorId, actorId2, num2, false);
                ShowBattleState(10302, !isActor);
            }
            // Reflect effects scale with how far num10 is from 50, e.g. num10 = 40 gives 50 + 100
            // = 150%. At exactly 50 there is no reflection.
            if (num10 != 50)
            {
                if (GetGongFaFEffect(30009, !isActor, actorId2))
                {
                    SetDamage(isActor, 0, num48, num49 * Mathf.Abs(50 + (50 - num10) * 10) / 100, actorId, actorId2, num2, false);
                }
                if (GetGongFaFEffect(40009, !isActor, actorId2))
                {
                    SetDamage(isActor, 0, num48, num49 * Mathf.Abs(25 + (50 - num10) * 5) / 100, actorId, actorId2, num2, false);
                }
            }
            // The defender's flee response is triggered before the main damage is applied.
            AttackEndActorDoRun(!isActor);
            SetDamage(!isActor, 0, num48, num49, actorId2, actorId, num2);
        }
        // The inner branch mirrors the outer one above, using damage kind 1 and injury columns
        // 11..13.
        if (num37 > 0)
        {
            int num50 = BattleVaule.instance.GetAttackDef(isActor, actorId, actorId2, wuQiId, gongFaId, 1);
            int num51 = Mathf.Max(num37 * Mathf.Clamp(100 - num50, 20, 300) / 100 * basePower / 100, 1);
            AI_SetDef(!isActor, num50, 1);
            if (basePower >= 100 || flag10)
            {
                num2 = this.largeSize;
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][13].Split('|'));
                PlayAnimation(0, "H_005", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                AI_SetDangerGongFa(!isActor, gongFaId);
            }
            else if (basePower >= 50)
            {
                num2 = this.mediumSize;
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][12].Split('|'));
                PlayAnimation(0, "H_004", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                AI_SetDangerGongFa(!isActor, gongFaId);
            }
            else
            {
                list5 = new List<string>(DateFile.instance.bodyInjuryDate[num7][11].Split('|'));
                PlayAnimation(0, "H_003", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
            }
            int num52 = int.Parse(list5[Random.Range(0, list5.Count)]);
            int num53 = num51;
            if (flag4 && num53 > 0)
            {
                SetDamage(isActor, 1, num52, num53 * 30 / 100, actorId, actorId2, num2, false);
                ShowBattleState(10304, !isActor);
            }
            if (num10 != 50)
            {
                if (GetGongFaFEffect(30009, !isActor, actorId2))
                {
                    SetDamage(isActor, 1, num52, num53 * Mathf.Abs(50 + (50 - num10) * 10) / 100, actorId, actorId2, num2, false);
                }
                if (GetGongFaFEffect(40009, !isActor, actorId2))
                {
                    SetDamage(isActor, 1, num52, num53 * Mathf.Abs(25 + (50 - num10) * 5) / 100, actorId, actorId2, num2, false);
                }
            }
            AttackEndActorDoRun(!isActor);
            SetDamage(!isActor, 1, num52, num53, actorId2, actorId, num2);
        }
        // The hit sound comes from the weapon's column 508; unarmed techniques use item 0.
        DateFile.instance.PlayeBattleHitSE(int.Parse(DateFile.instance.GetItemDate(wuQiId, 508)));
    }

    //释放功法结束
    private void ActionEventUseGongFaEnd(bool isActor)
    {
        // The defender's fade-out coroutine only runs when that side has another fighter waiting
        // to swap in.
        if ((isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1))
        {
            StartCoroutine(OtherBattlerOut(!isActor, isActor ? otherEnemyIndex : otherActorIndex, 0.5f, false));
        }
        StartCoroutine(StopGongFa(isActor));
    }

#if false // copied from another code base (bodyRate, actor/enemyBodyRender, FindChildByName, battleBodyImageSprites, actor/enemyGongFaNameGo, actor/enemyGongFaButton); OtherBattlerOut and StopGongFa (BattleSystem.TimingCoroutines.cs) do this work

    //防守者消失
    IEnumerator DefGongFaBattlerOut(float waitTime, bool isActor)
    {
        yield return new WaitForSeconds(waitTime);
        PlayAnimation(0, "E", false, isActor);
        yield return new WaitForSeconds(bodyRate * 0.5f);
        if (isActor)
        {
            foreach (var item in GetSprites.instance.battleBodyImageSprites)
            {
                // Each body layer fades over a time scaled by its own alpha, so layers that are
                // already partly transparent finish sooner.
                actorBodyRender.DOColor(item.Value * new Color(1, 1, 1, 0), bodyRate * 0.5f * item.Value.a);
                Transform parent = FindChildByName(actorBodyRender.transform, string.Format("body{0}", item.Key));
                for (int i = 0; i < parent.childCount; i++)
                {
                    if(parent.GetChild(i).GetComponent<SkeletonGraphic>())
                        parent.GetChild(i).GetComponent<SkeletonGraphic>().DOFade(0, bodyRate * 0.5f).SetId("IsWeaponImage" + i);
                }
            }
        }
        else
        {
            foreach (var item in GetSprites.instance.battleBodyImageSprites)
            {
                enemyBodyRender.DOColor(item.Value * new Color(1, 1, 1, 0), bodyRate * 0.5f * item.Value.a);
                Transform parent = FindChildByName(enemyBodyRender.transform, string.Format("body{0}", item.Key));
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).GetComponent<SkeletonGraphic>())
                        parent.GetChild(i).GetComponent<SkeletonGraphic>().DOFade(0, bodyRate * 0.5f).SetId("IsWeaponImage" + i);
                }
            }
        }
    }

    //关闭功法名字
    IEnumerator CloseGongFaNameWindow(bool isActor)
    {
        // The name window is closed one frame later.
        yield return null;
        if(isActor)
        {
            actorGongFaNameGo.SetActive(false);
            actorGongFaButton.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(actorGongFaButton.transform.GetComponent<RectTransform>().sizeDelta.x, 0);
        }
        else
        {
            enemyGongFaNameGo.SetActive(false);
            enemyGongFaButton.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(enemyGongFaButton.transform.GetComponent<RectTransform>().sizeDelta.x, 0);
        }
    }
#endif
}
