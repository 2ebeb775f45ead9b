/*
 * Brings a teammate to the front of the battle, sends it back, and applies the damage a battler
 * takes. BattlerIn records the teammate's index as the side's other battler, slides the portrait
 * and battler objects with DOTween, and picks a weapon if none is given. BattlerOut sets the index
 * back to -1 and reverses the slides. HelpBattlers rolls which teammates come to help when the
 * main battler is in danger. SetRealDamage adds the injury, shows it, passes it to the AI, and
 * runs gongfa effects when the main battler's Hp or Sp ratio passes a threshold; it finds the
 * front battler from the index the two swap methods keep.
 */
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using DG.Tweening.Core;
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
public partial class BattleSystem : MonoBehaviour
{
    // Functions for entering and exiting battle
    private void BattlerIn(bool def, bool isActor, int index, int weaponId = -1)
    {
        // The actor and enemy branches mirror each other, with negative X offsets on the actor
        // side and positive ones on the enemy side.
        if (isActor)
        {
            // While this flag is set, HelpBattlers returns an empty list for this side.
            otherActorInBattle = true;
            otherActorIndex = index;
            if (def)
            {
                // Entering to defend resets this teammate's defend time, which HelpBattlers checks
                // against its threshold before the teammate can help again.
                actorBattlerDefTime[index] = 0f;
                if (BattlerIsDead(isActor, index) || BattlerIsDanger(ActorId(isActor, true)))
                    ShowBattleState(5317, isActor);
            }
            else
            {
                AttackEffect(isActor);
            }
            // 修改UI显示
            actorActorFace[index].transform.DOLocalMoveX(-300f, colseGongFaNameTime, false).SetEase(Ease.InOutBack);
            actor.transform.DOLocalMoveX(-150f, moveTime, false).SetDelay<Tweener>(baseFarSize);
            ClearAllAnimation(isActor, true, -1);
            otherActor.transform.DOLocalMoveX(0, colseGongFaNameTime, false).SetDelay<Tweener>(0.6f);
            if (def)
                StartCoroutine(DefEffect(0.9f, isActor));
            // A value of -1 means pick a weapon: each of fields 301 to 303 that parses to a
            // positive number is a candidate, one is taken at random, and 0 is used if there are
            // none; e.g. 0, 12, 7 gives the candidates 12 and 7. int.Parse throws if a field is
            // not an integer.
            if (weaponId == -1)
            {
                int actorId = DateFile.instance.actorBattlerIdDate[index];
                List<int> list=new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    int num = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + i, false));
                    if (num > 0)
                        list.Add(num);
                }
                weaponId = list.Count <= 0 ? 0 : list[UnityEngine.Random.Range(0, list.Count)];
            }
            otherActorUseWeaponId = weaponId;
        }
        else
        {
            otherEnemyInBattle = true;
            otherEnemyIndex = index;
            if (def)
            {
                enemyBattlerDefTime[index] = 0f;
                if (BattlerIsDead(isActor, index) || BattlerIsDanger(ActorId(isActor, true)))
                    ShowBattleState(5317, isActor);
            }
            else
            {
                AttackEffect(isActor);
            }
            // 修改UI显示
            enemyActorFace[index].transform.DOLocalMoveX(300f, colseGongFaNameTime, false).SetEase(Ease.InOutBack);
            enemy.transform.DOLocalMoveX(150f, moveTime, false).SetDelay<Tweener>(baseFarSize);
            ClearAllAnimation(isActor, true, -1);
            otherEnemy.transform.DOLocalMoveX(0, colseGongFaNameTime, false).SetDelay<Tweener>(0.6f);
            if (def)
                StartCoroutine(DefEffect(0.9f, isActor));
            // Enemy weapon selection follows the same rule, reading enemyBattlerIdDate instead.
            if (weaponId == -1)
            {
                int enemyId = DateFile.instance.enemyBattlerIdDate[index];
                List<int> list = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    int num = int.Parse(DateFile.instance.GetActorDate(enemyId, 301 + i, false));
                    if (num > 0)
                        list.Add(num);
                }
                weaponId = list.Count <= 0 ? 0 : list[UnityEngine.Random.Range(0, list.Count)];
            }
            otherEnemyUseWeaponId = weaponId;
        }
        int num2 = ActorId(isActor, true);
        // 更新受损部位图标
        UpdateDamagePartIcon(num2);
        UpdateQiDamagePartIcon(num2);
        // The resolved weaponId is passed on, so a random pick made above is the one shown.
        UpdateWeaponImage(isActor, true, weaponId, false);
    }

    private void BattlerOut(bool isActor, int index)
    {
        if (isActor)
        {
            otherActorIndex = -1;
            otherActor.transform.DOLocalMoveX(-1800, colseGongFaNameTime);
            actor.transform.DOLocalMoveX(0, colseGongFaNameTime).SetDelay<Tweener>(moveTime);
            actorActorFace[index].transform.DOLocalMoveX(0, colseGongFaNameTime).SetDelay<Tweener>(colseGongFaNameTime).SetEase(Ease.InOutBack).OnComplete(delegate ()
            {
                UpdateWeaponImage(true, false, 0, false);
            });
        }
        else
        {
            otherEnemyIndex = -1;
            otherEnemy.transform.DOLocalMoveX(1800, colseGongFaNameTime);
            enemy.transform.DOLocalMoveX(0, colseGongFaNameTime).SetDelay<Tweener>(moveTime);
            enemyActorFace[index].transform.DOLocalMoveX(0, colseGongFaNameTime).SetDelay<Tweener>(colseGongFaNameTime).SetEase(Ease.InOutBack).OnComplete(delegate ()
            {
                UpdateWeaponImage(false, false, 0, false);
            });
        }
    }
    // 己方处于危险时，其他队友根据战斗情况决定是否协助
    private List<int> HelpBattlers(bool isActor, int level)
    {
        // num2 is the defend time a healthy teammate needs before it can help; effect 5267 scales
        // it by defBaseDetackScore/attackMaxPower, e.g. 100 × 50 / 100 = 50, multiplied before the
        // integer division.
        int num = ActorId(isActor, false);
        int num2 = !isActor ? maxEnemyHelpTime : maxActorHelpTime;
        if (GetGongFaFEffect(5267, isActor, num, 0))
            num2 = num2 * defBaseDetackScore / attackMaxPower;
        // Only with this flag (effect 5317) can a dead or endangered teammate be chosen.
        bool flag = GetGongFaFEffect(5317, isActor, num, 0);
        List<int> list = new List<int>();
        if (isActor)
        {
            if (actorIsDefing || otherActorInBattle || !BattlerIsDanger(ActorId(isActor, false)))
                return list;
            // Index 0 is the main battler, so the scan starts at 1 and skips inactive slots.
            for (int i = 1; i < teamActors.Length; i++)
            {
                if (teamActors[i].activeSelf)
                {
                    int num3 = DateFile.instance.actorBattlerIdDate[i];
                    // Teammates whose field 11 is 3 or less are never chosen.
                    if (int.Parse(DateFile.instance.GetActorDate(num3, 11, false)) <= 3)
                        continue;
                    int[] array = ActorMenu.instance.SetTeamActorStar(num3, 2);
                    if (BattlerIsDead(isActor, i) || BattlerIsDanger(num3))
                    {
                        // The chance for a dead or endangered teammate is min(base, 35) out of
                        // attackMaxPower, where base is minDamagePower, plus 2 × array[1] when
                        // array[0] is positive; e.g. 10 + 2 × 5 = 15, so a roll of 0 to 14 adds
                        // the teammate.
                        if (flag && UnityEngine.Random.Range(0, attackMaxPower) < Mathf.Min((array[0] <= 0) ? minDamagePower : (minDamagePower + 2 * array[1]), 35))
                            list.Add(i);
                    }
                    else if (actorBattlerDefTime[i] >= num2)
                    {
                        // A healthy teammate needs two separate rolls to pass: one under level
                        // plus resource 3, and one under the action speed scaled by
                        // num5/attackMaxPower. Take speed 200, array[1] 2 and attackMaxPower 100:
                        // num5 is 85 and num6 is 170, so the second roll cannot fail.
                        int num4 = level + ActorMenu.instance.GetActorResources(num3)[3];
                        int num5 = (array[0] <= 0) ? 35 : (35 + 25 * array[1]);
                        int num6 = BattleVaule.instance.GetActionCdSpeed(isActor, num3) * num5 / attackMaxPower;
                        if (UnityEngine.Random.Range(0, attackMaxPower) < num4 && UnityEngine.Random.Range(0, attackMaxPower) < num6)
                            list.Add(i);
                    }
                }
            }
        }
        else
        {
            if (enemyIsDefing || otherEnemyInBattle || !BattlerIsDanger(ActorId(isActor, false)))
                return list;
            // The enemy side applies the same rules using teamEnemys, enemyBattlerIdDate and
            // enemyBattlerDefTime.
            for (int i = 1; i < teamEnemys.Length; i++)
            {
                if (teamEnemys[i].activeSelf)
                {
                    int num3 = DateFile.instance.enemyBattlerIdDate[i];
                    if (int.Parse(DateFile.instance.GetActorDate(num3, 11, false)) <= 3)
                        continue;
                    int[] array = ActorMenu.instance.SetTeamActorStar(num3, 2);
                    if (BattlerIsDead(isActor, i) || BattlerIsDanger(num3))
                    {
                        if (flag && UnityEngine.Random.Range(0, attackMaxPower) < Mathf.Min((array[0] <= 0) ? minDamagePower : (minDamagePower + 2 * array[1]), 35))
                            list.Add(i);
                    }
                    else if (enemyBattlerDefTime[i] >= num2)
                    {
                        int num4 = level + ActorMenu.instance.GetActorResources(num3)[3];
                        int num5 = (array[0] <= 0) ? 35 : (35 + 25 * array[1]);
                        int num6 = BattleVaule.instance.GetActionCdSpeed(isActor, num3) * num5 / attackMaxPower;
                        if (UnityEngine.Random.Range(0, attackMaxPower) < num4 && UnityEngine.Random.Range(0, attackMaxPower) < num6)
                            list.Add(i);
                    }
                }
            }
        }
        // The list holds team indexes, may contain several teammates, and is empty when none
        // qualify.
        return list;
    }
    // 设置真实伤害
    private void SetRealDamage(bool isActor, int damageTyp, int injuryId, int injuryPower, int actorId, float damageMassageSize, bool getWin)
    {
        // 增加伤害
        AddBattleInjury(isActor, actorId, injuryId, injuryPower);
        // The shown damage is the injury table's value at column damageTyp + 1, scaled by
        // injuryPower/attackMaxPower and never less than 1; e.g. 30 × 250 / 100 = 75.
        int num = Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][damageTyp + 1]) * injuryPower / attackMaxPower);
        // With showDamage on, that number is shown; otherwise injuryPower divided by ten, rounded
        // up, with a percent sign (235 gives 24%). Colour 20007 marks a nonzero damageTyp and
        // 20010 marks zero.
        if (DateFile.instance.showDamage)
        {
            StartCoroutine(UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer((damageTyp != 0) ? 20007 : 20010, num.ToString(), false), damageMassageSize, true));
        }
        else
        {
            StartCoroutine(UpdateDamageText(isActor, int.Parse(DateFile.instance.injuryDate[injuryId][98]) + 1, DateFile.instance.SetColoer((damageTyp != 0) ? 20007 : 20010, Mathf.CeilToInt((float)injuryPower / 10f).ToString() + "%", false), damageMassageSize, true));
        }
        // AI设置伤害
        AI_SetDamage(isActor, damageTyp, injuryPower, num * attackMaxPower / ((damageTyp != 0) ? ActorMenu.instance.MaxSp(actorId, attackMaxPower) : ActorMenu.instance.MaxHp(actorId, attackMaxPower)));
        int num2 = (!isActor) ? ((otherEnemyIndex == -1) ? 0 : otherEnemyIndex) : ((otherActorIndex == -1) ? 0 : otherActorIndex);
        if (num2 == 0)
        {
            // num3 and num4 scale Hp and Sp against their maxima to attackMaxPower. Reaching
            // attackMaxPower takes the first branch and reaching defBaseDetackScore takes the
            // second; they are else-linked, so at most one runs per hit.
            int num3 = ActorMenu.instance.Hp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxHp(actorId, StartBattle.instance.battleLoseTyp);
            int num4 = ActorMenu.instance.Sp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxSp(actorId, StartBattle.instance.battleLoseTyp);
            if (num3 >= attackMaxPower || num4 >= attackMaxPower)
            {
                // 气绝后生灵断绝特技
                int num5 = (!isActor) ? enemyGongFaSp[actorId][3] : actorGongFaSp[actorId][3];
                // This needs at least 9 in slot 3; it spends 9 and calls GongFaFHeal nine times.
                if (num5 >= 9 && GetGongFaFEffect(279, isActor, actorId, 0))
                {
                    ChangeActorSp(isActor, 3, -9);
                    for (int j = 0; j < 9; j++)
                    {
                        GongFaFHeal(isActor, actorId, -1, -1, -1);
                    }
                }
                // 气绝后天魔官虏我意志
                if (GetGongFaFEffect(319, isActor, actorId, 0))
                {
                    // 获取所有未归西队友列表
                    List<int> list = new List<int>();
                    // Candidates are active, living teammates other than the main battler; if
                    // there are none, nothing is swapped or spent.
                    if (isActor)
                    {
                        for (int k = 1; k < teamActors.Length; k++)
                        {
                            if (teamActors[k].activeSelf && !BattlerIsDead(isActor, k))
                                list.Add(k);
                        }
                    }
                    else
                    {
                        for (int k = 1; k < teamEnemys.Length; k++)
                        {
                            if (teamEnemys[k].activeSelf && !BattlerIsDead(isActor, k))
                                list.Add(k);
                        }
                    }
                    if (list.Count > 0)
                    {
                        // 交换伤势
                        int index = list[UnityEngine.Random.Range(0, list.Count)];
                        int targetActor = isActor ? DateFile.instance.actorBattlerIdDate[index] : DateFile.instance.enemyBattlerIdDate[index];
                        Dictionary<int, int> dictionary = new Dictionary<int, int>();
                        // Every injury whose second value is positive is recorded with that value
                        // and then cleared from the main battler.
                        List<int> list2 = DateFile.instance.battleActorsInjurys[actorId].Keys.ToList();
                        for (int k = 0; k < list2.Count; k++)
                        {
                            int num6 = list2[k];
                            if (DateFile.instance.battleActorsInjurys[actorId][num6][1] > 0)
                            {
                                dictionary.Add(num6, DateFile.instance.battleActorsInjurys[actorId][num6][1]);
                                // Clear injury
                                GongFaFHeal(isActor, actorId, -1, num6, -1);
                            }
                        }
                        // Both battlers are recorded and cleared before anything is added back, so
                        // each ends up with only the other's former injuries.
                        Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
                        List<int> list3 = DateFile.instance.battleActorsInjurys[targetActor].Keys.ToList();
                        for (int k = 0; k < list3.Count; k++)
                        {
                            int num7 = list3[k];
                            if (DateFile.instance.battleActorsInjurys[targetActor][num7][1] > 0)
                            {
                                dictionary2.Add(num7, DateFile.instance.battleActorsInjurys[targetActor][num7][1]);
                                GongFaFHeal(isActor, targetActor, -1, num7, -1);
                            }
                        }
                        List<int> list4 = dictionary.Keys.ToList();
                        for (int k = 0; k < list4.Count; k++)
                        {
                            int num8 = list4[k];
                            AddBattleInjury(isActor, targetActor, num8, dictionary[num8]);
                        }
                        // Only the teammate's bar refreshes here; the main battler's refreshes at
                        // the end of the method.
                        UpdateActorHpSpBar(index, isActor, false, false);
                        List<int> list5 = dictionary2.Keys.ToList();
                        for (int k = 0; k < list5.Count; k++)
                        {
                            int num9 = list5[k];
                            AddBattleInjury(isActor, actorId, num9, dictionary2[num9]);
                        }
                        // 清除特技内息
                        int max = 0;
                        // The totals of slots 1 to 3 are moved into slot 0; e.g. 2, 3 and 4 empty
                        // those slots and add 9 to slot 0.
                        if (isActor)
                        {
                            max += actorGongFaSp[actorId][1];
                            max += actorGongFaSp[actorId][2];
                            max += actorGongFaSp[actorId][3];
                            ChangeActorSp(isActor, 1, -actorGongFaSp[actorId][1]);
                            ChangeActorSp(isActor, 2, -actorGongFaSp[actorId][2]);
                            ChangeActorSp(isActor, 3, -actorGongFaSp[actorId][3]);
                        }
                        else
                        {
                            max += enemyGongFaSp[actorId][1];
                            max += enemyGongFaSp[actorId][2];
                            max += enemyGongFaSp[actorId][3];
                            ChangeActorSp(isActor, 1, -enemyGongFaSp[actorId][1]);
                            ChangeActorSp(isActor, 2, -enemyGongFaSp[actorId][2]);
                            ChangeActorSp(isActor, 3, -enemyGongFaSp[actorId][3]);
                        }
                        ChangeActorSp(isActor, 0, max);
                        ShowBattleState(319, isActor);
                    }
                }
                // 气绝后亡者归西
                if (GetGongFaFEffect(5319, isActor, actorId, 0))
                {
                    // 清除特技内息
                    int num10 = 0;
                    // One point is taken from each of slots 1 to 3 that is positive, and the count
                    // goes to slot 0; e.g. 0, 2, 5 moves 2.
                    if (isActor)
                    {
                        if (actorGongFaSp[actorId][1] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 1, -1);
                        }
                        if (actorGongFaSp[actorId][2] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 2, -1);
                        }
                        if (actorGongFaSp[actorId][3] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 3, -1);
                        }
                    }
                    else
                    {
                        if (enemyGongFaSp[actorId][1] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 1, -1);
                        }
                        if (enemyGongFaSp[actorId][2] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 2, -1);
                        }
                        if (enemyGongFaSp[actorId][3] > 0)
                        {
                            num10++;
                            ChangeActorSp(isActor, 3, -1);
                        }
                    }
                    ChangeActorSp(isActor, 0, num10);
                }
            }
            else if (num3 >= defBaseDetackScore || num4 >= defBaseDetackScore)
            {
                // 气息内虚时运化特技
                int num5 = (!isActor) ? enemyGongFaSp[actorId][3] : actorGongFaSp[actorId][3];
                // At the lower threshold, one point of slot 3 buys a single GongFaFHeal.
                if (num5 >= 1 && GetGongFaFEffect(5279, isActor, actorId, 0))
                {
                    ChangeActorSp(isActor, 3, -1);
                    GongFaFHeal(isActor, actorId, -1, -1, -1);
                }
            }
        }
        // 更新值显示
        UpdateActorHpSpBar(num2, isActor, getWin, false);
    }
}
