/*
 * Applies the side effects of gongfa techniques during a battle and shows a floating label for
 * each one that fires. DefGongfaEffect handles the defending side, AttackEffect the attacking
 * side, and the DefEffect coroutine a delayed defensive check. Each goes through
 * GetGongFaDefEffect or GetGongFaFEffect, which roll the chance stored in
 * DateFile.instance.gongFaFPowerDate and may call ShowBattleState. ShowBattleState places and
 * animates the label, optionally shakes the battler and the window, and queues HideBattleState to
 * remove it. All of these read and change shared battle state: BattleVaule.instance move-cost
 * lists, battlerDamagePart, action-cost maps and the injury tables that GongFaFHeal and
 * GongFaFWorsen edit.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// Here isActor is the attacking side, so the defender is always !isActor and attackerId is on
    /// side isActor. Three separate blocks run in a fixed order: the defTyp block, then reAttack,
    /// then deAttack. The same effect id is tested in each one, so one call can fire up to three
    /// effects. Each case tests defTyp before calling GetGongFaDefEffect. That order matters
    /// because the call uses up a random roll and may show a label, which must only happen when the
    /// type matches.
    /// </summary>
    private void DefGongfaEffect(bool isActor, int defActorId, int attackerId, int defTyp, bool reAttack, bool deAttack)
    {
        // A result of 0 means the defender has no defensive effect, so nothing in any of the three
        // blocks can apply.
        int nowFEffectId = NowDefEffectId(!isActor, defActorId);
        if (nowFEffectId == 0)
        {
            return;
        }
        // A defTyp of 0 skips this block, but the reAttack and deAttack blocks below still run.
        if (defTyp != 0)
        {
            switch (nowFEffectId)
            {
                case 203:
                    // Runs only when defTyp is 1 and the roll passes. Any label comes from
                    // GetGongFaDefEffect's own display flag, since this case does not call
                    // ShowBattleState.
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RemoveMoveCost(isActor, 0, true);
                    }
                    break;
                case 5203:
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ChangeMoveCost(isActor, 1, defBaseDetackScore, true);
                    }
                    break;
                case 213:
                    // Adds one random cost icon to the defending side (!isActor). The paired 5213
                    // case below removes one from the attacking side instead.
                    if (defTyp == 3 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RandAddCostIcon(!isActor, 1);
                    }
                    break;
                case 5213:
                    if (defTyp == 3 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RandRemoveCostIcon(isActor, 1);
                    }
                    break;
                case 218:
                    // This case does not test defTyp, so it fires for any non-zero defTyp once the
                    // roll passes.
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RandRemoveBattleState(defActorId, 2, 1);
                    }
                    break;
                case 5218:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RandRemoveBattleState(attackerId, 1, 1);
                    }
                    break;
                case 230:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Collects the defender's damage-part indices with a value above 0, so the
                        // -1 change below never targets a part that is already at zero. For
                        // example, parts {0, 2, 1} give candidates [1, 2], and one is picked at
                        // random.
                        List<int> canSubHplist = new List<int>();
                        for (int i = 0; i < battlerDamagePart[defActorId].Length; i++)
                        {
                            if (battlerDamagePart[defActorId][i] > 0)
                            {
                                canSubHplist.Add(i);
                            }
                        }
                        // With no damaged part, the effect is used up without any change and
                        // without a label, even though the roll passed.
                        if (canSubHplist.Count > 0)
                        {
                            ChangeDamagePart(!isActor, defActorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -1);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 5230:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Collects the attacker's parts that are below GetMaxDamagePart, so the +1
                        // change cannot push a part past its maximum.
                        List<int> canAddHplist = new List<int>();
                        for (int j = 0; j < battlerDamagePart[attackerId].Length; j++)
                        {
                            if (battlerDamagePart[attackerId][j] < BattleVaule.instance.GetMaxDamagePart(attackerId))
                            {
                                canAddHplist.Add(j);
                            }
                        }
                        if (canAddHplist.Count > 0)
                        {
                            ChangeDamagePart(isActor, attackerId, canAddHplist[UnityEngine.Random.Range(0, canAddHplist.Count)], 1);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 236:
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // !isActor picks the defender's own list: when the attacker is the enemy,
                        // the defender is the actor side. A cost is only added while that list
                        // holds fewer than 3 entries, so the list is capped at three by this
                        // effect.
                        int movelistCount = !isActor ? BattleVaule.instance.actorMoveCosts.Count : BattleVaule.instance.enemyMoveCosts.Count;
                        if (movelistCount < 3)
                        {
                            AddMoveCost(!isActor, 0, attackMaxPower);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 5236:
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // hasState turns true only if the defender's list has at least one entry.
                        // So the label shows only when something was actually changed.
                        bool hasState = false;
                        if (isActor)
                        {
                            for (int k = 0; k < BattleVaule.instance.enemyMoveCosts.Count; k++)
                            {
                                hasState = true;
                                // Adds defBaseDefScore to element [1] of every enemy move cost.
                                // Element [1] of each entry must exist, so each entry needs at
                                // least two values.
                                BattleVaule.instance.enemyMoveCosts[k][1] += defBaseDefScore;
                            }
                        }
                        else
                        {
                            for (int l = 0; l < BattleVaule.instance.actorMoveCosts.Count; l++)
                            {
                                hasState = true;
                                BattleVaule.instance.actorMoveCosts[l][1] += defBaseDefScore;
                            }
                        }
                        if (hasState)
                        {
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 249:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // This copies the attacker's action costs so that picking a key does not
                        // read a map that the add and remove calls below change.
                        SortedDictionary<int, int> actionCost = !isActor ? new SortedDictionary<int, int>(this.enemyActionCost) : new SortedDictionary<int, int>(this.actorActionCost);
                        // If the attacker holds no action costs, nothing is moved and no label is
                        // shown.
                        if (actionCost.Count > 0)
                        {
                            List<int> numlist = new List<int>(actionCost.Keys);
                            // Picks a random key from the copy. Its value is given to the
                            // defender's side, and then that key is removed from the attacker's
                            // side.
                            int index = numlist[UnityEngine.Random.Range(0, numlist.Count)];
                            AddActionCostIcon(!isActor, actionCost[index]);
                            RemoveActionCostIcon(isActor, new List<int> { index });
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 5249:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Tests the attacker's move-cost list (enemy when isActor is false) before
                        // the first entry is moved from the attacker to the defender. An empty
                        // list would leave nothing to take.
                        if (!isActor ? BattleVaule.instance.enemyMoveCosts.Count > 0 : BattleVaule.instance.actorMoveCosts.Count > 0)
                        {
                            AddMoveCost(!isActor, 0, attackMaxPower);
                            RemoveMoveCost(isActor, 0, true);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 258:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddActionCostIcon(isActor, maxDoOtherTime);
                    }
                    break;
                case 5258:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddMoveCost(isActor, 0, defBaseDetackScore);
                    }
                    break;
                case 292:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // bugsize is the defender side's value. At 0 or below, the effect does
                        // nothing. Otherwise one random damaged part drops by the full bugsize,
                        // for example a part at 5 with bugsize 3 becomes 2.
                        int bugsize = !isActor ? actorBugSize : enemyBugSize;
                        if (bugsize > 0)
                        {
                            List<int> canSubHplist = new List<int>();
                            for (int i = 0; i < battlerDamagePart[defActorId].Length; i++)
                            {
                                if (battlerDamagePart[defActorId][i] > 0)
                                {
                                    canSubHplist.Add(i);
                                }
                            }
                            if (canSubHplist.Count > 0)
                            {
                                ChangeDamagePart(!isActor, defActorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -bugsize);
                                ShowBattleState(nowFEffectId, !isActor);
                            }
                        }
                    }
                    break;
                case 5292:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        int bugsize = !isActor ? actorBugSize : enemyBugSize;
                        if (bugsize > 0)
                        {
                            List<int> canSubHplist = new List<int>();
                            // Same selection as case 292, but it reads the inner damage array
                            // battlerQiDamagePart and changes it through ChangeQiDamagePart.
                            for (int i = 0; i < battlerQiDamagePart[defActorId].Length; i++)
                            {
                                if (battlerQiDamagePart[defActorId][i] > 0)
                                {
                                    canSubHplist.Add(i);
                                }
                            }
                            if (canSubHplist.Count > 0)
                            {
                                ChangeQiDamagePart(!isActor, defActorId, defActorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -bugsize);
                                ShowBattleState(nowFEffectId, !isActor);
                            }
                        }
                    }
                    break;
                case 293:
                    if (defTyp == 3 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Poisons the attacker. Random.Range with ints excludes its upper bound,
                        // so the base is from minDamagePower to 79, plus six times the defender's
                        // actorGongFaSp or enemyGongFaSp entry [3]. For example, base 50 and entry
                        // 4 give 74.
                        SetPoisonDamage(isActor, attackerId, 5, UnityEngine.Random.Range(minDamagePower, 80) + (!isActor ? actorGongFaSp[defActorId][3] * 6 : enemyGongFaSp[defActorId][3] * 6));
                    }
                    break;
                case 5293:
                    if (defTyp == 3 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        SetPoisonDamage(isActor, attackerId, 4, UnityEngine.Random.Range(minDamagePower, 80) + (!isActor ? actorGongFaSp[defActorId][3] * 6 : enemyGongFaSp[defActorId][3] * 6));
                    }
                    break;
                case 299:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ChangeActorSp(isActor, 2, -1);
                    }
                    break;
                case 5299:
                    if (defTyp == 2 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ChangeActorSp(isActor, 0, -1);
                    }
                    break;
                case 304:
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Reads the defender side's attack time and sets it to half. For example,
                        // 3.0 becomes 1.5.
                        float attackTime = !isActor ? actorAttackTime : enemyAttackTime;
                        ChangeAttackTime(!isActor, attackTime * 50 / 100);
                    }
                    break;
                case 5304:
                    if (defTyp == 1 && GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddMoveCost(!isActor, 0, attackMaxPower);
                    }
                    break;
                default:
                    break;
            }
        }
        // Effects used when the defender answers with a counterattack. None of these cases test
        // defTyp.
        if (reAttack)
        {
            switch (nowFEffectId)
            {
                case 202:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Element [1] of battlerDpValue is the maximum and [0] the current value.
                        // It is raised by max * defBaseDefScore / attackMaxPower, with the
                        // multiply done first so integer division does not round small ratios to
                        // 0, then clamped to 0..max. For example, max 400, score 25 and power 100
                        // add 100.
                        int max = battlerDpValue[defActorId][1];
                        battlerDpValue[defActorId][0] = Mathf.Clamp(battlerDpValue[defActorId][0] + max * defBaseDefScore / attackMaxPower, 0, max);
                        UpdateDpBar(!isActor, defActorId);
                    }
                    break;
                case 5202:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        int max2 = battlerDpValue[attackerId][1];
                        // Same formula applied to the attacker with a minus sign. The clamp stops
                        // the value from going below 0.
                        battlerDpValue[attackerId][0] = Mathf.Clamp(battlerDpValue[attackerId][0] - max2 * defBaseDefScore / attackMaxPower, 0, max2);
                        UpdateDpBar(isActor, attackerId);
                    }
                    break;
                case 223:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ReChangeBattleState(defActorId, 2, 1);
                    }
                    break;
                case 5223:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ReChangeBattleState(attackerId, 1, 1);
                    }
                    break;
                case 234:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Takes 18000 from the attacking side through UpdateStrength. The paired
                        // 5234 case does the same through UpdateMagic.
                        UpdateStrength(isActor, -18000);
                    }
                    break;
                case 5234:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        UpdateMagic(isActor, -18000);
                    }
                    break;

                case 256:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Puts battle-state id 500256 on the attacker with strength
                        // attackMaxPower. The other AddBattleState cases follow the same pattern
                        // with their own ids.
                        AddBattleState(attackerId, 2, 500256, attackMaxPower);
                    }
                    break;
                case 5256:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddBattleState(attackerId, 2, 505256, attackMaxPower);
                    }
                    break;
                case 281:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddBattleState(attackerId, 2, 500281, attackMaxPower);
                    }
                    break;
                case 5281:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddBattleState(attackerId, 2, 505281, attackMaxPower);
                    }
                    break;
                case 295:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // First calls ChangeMianQi on the attacker with a random 300–599 (upper
                        // bound excluded). Then it adds a state whose strength is attackMaxPower
                        // plus one tenth of the attacker's MaxHp.
                        ActorMenu.instance.ChangeMianQi(attackerId, UnityEngine.Random.Range(300, 600), 5);
                        AddBattleState(attackerId, 2, 500295, attackMaxPower + ActorMenu.instance.MaxHp(attackerId, attackMaxPower) / 10);
                    }
                    break;
                case 5295:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        ActorMenu.instance.ChangeMianQi(attackerId, UnityEngine.Random.Range(300, 600), 5);
                        AddBattleState(attackerId, 2, 505295, attackMaxPower + ActorMenu.instance.MaxSp(attackerId, attackMaxPower) / 10);
                    }
                    break;
                case 298:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Moves 1800 magic: the attacking side loses it and the defending side
                        // gains the same amount, so the total between the two is kept.
                        int magicChange = 1800;
                        UpdateMagic(isActor, -magicChange);
                        UpdateMagic(!isActor, magicChange);
                    }
                    break;
                case 5298:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        int strengthChange = 1800;
                        UpdateStrength(isActor, -strengthChange);
                        UpdateStrength(!isActor, strengthChange);
                    }
                    break;
                default:
                    break;
            }
        }
        // Effects used when the defender's counter is itself answered. These also do not test
        // defTyp.
        if (deAttack)
        {
            switch (nowFEffectId)
            {
                case 205:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        List<int> canSubHplist = new List<int>();
                        for (int i = 0; i < battlerDamagePart[defActorId].Length; i++)
                        {
                            if (battlerDamagePart[defActorId][i] > 0)
                            {
                                canSubHplist.Add(i);
                            }
                        }
                        if (canSubHplist.Count > 0)
                        {
                            ChangeDamagePart(!isActor, defActorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -1);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 5205:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        List<int> canAddHplist = new List<int>();
                        for (int j = 0; j < battlerDamagePart[attackerId].Length; j++)
                        {
                            if (battlerDamagePart[attackerId][j] < BattleVaule.instance.GetMaxDamagePart(attackerId))
                            {
                                canAddHplist.Add(j);
                            }
                        }
                        if (canAddHplist.Count > 0)
                        {
                            ChangeDamagePart(isActor, attackerId, canAddHplist[UnityEngine.Random.Range(0, canAddHplist.Count)], 1);
                            ShowBattleState(nowFEffectId, !isActor);
                        }
                    }
                    break;
                case 285:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddBattleState(attackerId, 2, 500285, attackMaxPower);
                    }
                    break;
                case 5285:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // The same poison formula as case 293, but with poison type 0.
                        SetPoisonDamage(isActor, attackerId, 0, UnityEngine.Random.Range(minDamagePower, 80) + (!isActor ? actorGongFaSp[defActorId][3] * 6 : enemyGongFaSp[defActorId][3] * 6));
                    }
                    break;
                case 289:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RandRemoveCostIcon(isActor, 1);
                    }
                    break;
                case 5289:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        RemoveMoveCost(isActor, 0, true);
                    }
                    break;
                case 305:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        // Unlike the states above, which go on the attacker, this puts a state of
                        // kind 1 on the defender.
                        AddBattleState(defActorId, 1, 500305, attackMaxPower);
                    }
                    break;
                case 5305:
                    if (GetGongFaDefEffect(nowFEffectId, !isActor, defActorId))
                    {
                        AddBattleState(defActorId, 1, 505305, attackMaxPower);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Decides whether a defensive effect fires. Unlike GetGongFaFEffect, it does not check that
    /// actorId is the current battler or that the effect is equipped. The caller passes the
    /// defending side as isActor. Row fields are read by index from gongFaFPowerDate: [4] the
    /// chance, [7] the HP/SP threshold, [6] the show flag and [5] the side to show on.
    /// </summary>
    public bool GetGongFaDefEffect(int effectId, bool isActor, int actorId, int addObbs = 0)
    {
        int prob = int.Parse(DateFile.instance.gongFaFPowerDate[effectId][4]);
        // A chance at or above attackMaxPower always passes and, through short-circuit evaluation,
        // uses no random roll. Otherwise a roll in 0..attackMaxPower-1 must fall below prob +
        // addObbs. For example, power 100, prob 30 and addObbs 10 pass on 40 of 100 values.
        if (prob >= attackMaxPower || UnityEngine.Random.Range(0, attackMaxPower) < prob + addObbs)
        {
            int needHp2 = int.Parse(DateFile.instance.gongFaFPowerDate[effectId][7]);
            if (needHp2 > 0)
            {
                // HP and SP are scaled to the attackMaxPower range. For example, 250 of 1000 HP
                // with power 100 gives 25. The effect fails only when both rates are below the
                // threshold, so either stat alone is enough to pass.
                int hpRate = ActorMenu.instance.Hp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxHp(actorId, StartBattle.instance.battleLoseTyp);
                int spRate = ActorMenu.instance.Sp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxSp(actorId, StartBattle.instance.battleLoseTyp);
                if (hpRate < needHp2 && spRate < needHp2)
                {
                    return false;
                }
            }
            if (DateFile.instance.gongFaFPowerDate.ContainsKey(effectId) && int.Parse(DateFile.instance.gongFaFPowerDate[effectId][6]) == 1)
            {
                // A value of 0 in field [5] shows the label on the caller's side, and any other
                // value shows it on the opposite side.
                ShowBattleState(effectId, int.Parse(DateFile.instance.gongFaFPowerDate[effectId][5]) == 0 ? isActor : !isActor);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether an offensive or self effect fires for a battler. It returns false at once
    /// unless actorId is the battler currently fighting on that side. The chance is rolled first,
    /// and then field [3] picks how ownership is checked.
    /// </summary>
    public bool GetGongFaFEffect(int effectId, bool isActor, int actorId, int addObbs = 0)
    {
        if (actorId != ActorId(isActor))
        {
            return false;
        }
        int prob = int.Parse(DateFile.instance.gongFaFPowerDate[effectId][4]);
        if (prob >= attackMaxPower || UnityEngine.Random.Range(0, attackMaxPower) < prob + addObbs)
        {
            int gongFaFType = int.Parse(DateFile.instance.gongFaFPowerDate[effectId][3]);
            // Type 4 effects are checked against the side's actorOtherEffect or enemyOtherEffect
            // list, after the same HP/SP test as GetGongFaDefEffect. The HP/SP test is not applied
            // to the other types.
            if (gongFaFType == 4)
            {
                int needHp = int.Parse(DateFile.instance.gongFaFPowerDate[effectId][7]);
                if (needHp > 0)
                {
                    int hpRate = ActorMenu.instance.Hp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxHp(actorId, StartBattle.instance.battleLoseTyp);
                    int spRate = ActorMenu.instance.Sp(actorId, true) * attackMaxPower / ActorMenu.instance.MaxSp(actorId, StartBattle.instance.battleLoseTyp);
                    if (hpRate < needHp && spRate < needHp)
                    {
                        return false;
                    }
                }
                // If the roll passes but the effect is not in the side's list, control falls
                // through to the final return false.
                if (isActor)
                {
                    if (actorOtherEffect.Contains(effectId))
                    {
                        if (DateFile.instance.gongFaFPowerDate.ContainsKey(effectId) && int.Parse(DateFile.instance.gongFaFPowerDate[effectId][6]) == 1)
                        {
                            ShowBattleState(effectId, int.Parse(DateFile.instance.gongFaFPowerDate[effectId][5]) == 0 ? isActor : !isActor);
                        }
                        return true;
                    }
                }
                else
                {
                    if (enemyOtherEffect.Contains(effectId))
                    {
                        if (DateFile.instance.gongFaFPowerDate.ContainsKey(effectId) && int.Parse(DateFile.instance.gongFaFPowerDate[effectId][6]) == 1)
                        {
                            ShowBattleState(effectId, int.Parse(DateFile.instance.gongFaFPowerDate[effectId][5]) == 0 ? isActor : !isActor);
                        }
                        return true;
                    }
                }
            }
            else
            {
                // For other types, field [3] is used as the key into the battler's equipped gongfa
                // map. A missing key would throw, so every type used here must have an entry in
                // that map.
                Dictionary<int, int[]> equipGongFa = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
                for (int i = 0; i < equipGongFa[gongFaFType].Length; i++)
                {
                    int gongFaId = equipGongFa[gongFaFType][i];
                    // Entries of 0 or less are empty slots and are skipped.
                    if (gongFaId > 0)
                    {
                        int gongFaPaur = DateFile.instance.GetGongFaFTyp(actorId, gongFaId);
                        // Only a GetGongFaFTyp result of 0 or above, and not 2, selects an effect
                        // column. The column is 103 plus that value, so 0 reads column 103 and 1
                        // reads column 104.
                        if (gongFaPaur >= 0 && gongFaPaur != 2)
                        {
                            int fEffectId = int.Parse(DateFile.instance.gongFaDate[gongFaId][103 + gongFaPaur]);
                            // The first equipped gongfa whose selected column equals effectId
                            // gives a result of true. Later slots are not checked.
                            if (fEffectId == effectId)
                            {
                                if (DateFile.instance.gongFaFPowerDate.ContainsKey(effectId) && int.Parse(DateFile.instance.gongFaFPowerDate[effectId][6]) == 1)
                                {
                                    ShowBattleState(fEffectId, int.Parse(DateFile.instance.gongFaFPowerDate[effectId][5]) == 0 ? isActor : !isActor);
                                }
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Creates one floating label for a state or effect id on the given side. It places the label
    /// in a free holder, fills in its text from gongFaFPowerDate fields [0], [1] and [97], animates
    /// it in, and schedules its removal. When field [2] is above 1, it also shakes the battler and
    /// the battle window.
    /// </summary>
    private void ShowBattleState(int stateId, bool isActor)
    {

        int i_x = 30;
        int i_y = minDamagePower;

        // The +1 makes the upper bound inclusive: x falls in -30..30 and y in
        // -minDamagePower..minDamagePower.
        int randomX = UnityEngine.Random.Range(-i_x, i_x + 1);
        int randomY = UnityEngine.Random.Range(-i_y, i_y + 1);
        GameObject go_battleState = Instantiate(battleState[isActor ? 0 : 1], new Vector3(randomX, randomY, 0f), Quaternion.identity);
        
        go_battleState.name = "BattleState," + stateId;
        // First tries a random holder from 0–2. If that one already has a child, it picks at
        // random among the empty holders 0–2, then among 3–5. If all six are occupied, it keeps
        // the first random pick and two labels share a holder. The holder arrays must therefore
        // hold at least six entries.
        int hierarchyNum = UnityEngine.Random.Range(0, 3);
        if (isActor)
        {
            if (actorBattleStateHolder[hierarchyNum].childCount > 0)
            {
                List<int> nullHolders = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    if (actorBattleStateHolder[i].childCount <= 0)
                    {
                        nullHolders.Add(i);
                    }
                }
                if (nullHolders.Count > 0)
                {
                    hierarchyNum = nullHolders[UnityEngine.Random.Range(0, nullHolders.Count)];
                }
                else
                {
                    for (int j = 3; j < 6; j++)
                    {
                        if (actorBattleStateHolder[j].childCount <= 0)
                        {
                            nullHolders.Add(j);
                        }
                    }
                    if (nullHolders.Count > 0)
                    {
                        hierarchyNum = nullHolders[UnityEngine.Random.Range(0, nullHolders.Count)];
                    }
                }
            }
            // Passing false keeps the local values, so the random position set at Instantiate is
            // used as the offset inside the holder.
            go_battleState.transform.SetParent(actorBattleStateHolder[hierarchyNum], false);
        }
        else
        {
            if (enemyBattleStateHolder[hierarchyNum].childCount > 0)
            {
                List<int> nullHolders = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    if (enemyBattleStateHolder[i].childCount <= 0)
                    {
                        nullHolders.Add(i);
                    }
                }
                if (nullHolders.Count > 0)
                {
                    hierarchyNum = nullHolders[UnityEngine.Random.Range(0, nullHolders.Count)];
                }
                else
                {
                    for (int j = 3; j < 6; j++)
                    {
                        if (enemyBattleStateHolder[j].childCount <= 0)
                        {
                            nullHolders.Add(j);
                        }
                    }
                    if (nullHolders.Count > 0)
                    {
                        hierarchyNum = nullHolders[UnityEngine.Random.Range(0, nullHolders.Count)];
                    }
                }
            }
            go_battleState.transform.SetParent(enemyBattleStateHolder[hierarchyNum], false);
        }
        go_battleState.transform.Find("StateName").GetComponent<Text>().text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.gongFaFPowerDate[stateId][1]), DateFile.instance.gongFaFPowerDate[stateId][0], false);
        go_battleState.transform.Find("StateMassage").GetComponent<Text>().text = DateFile.instance.gongFaFPowerDate[stateId][97];
        // The label starts at zero scale. It grows to 2 in 0.1 s and then, after a 0.1 s delay,
        // settles to 1 over moveRunTime. The delay keeps the two scale tweens from overlapping.
        go_battleState.transform.localScale = new Vector3(0f, 0f, 1f);
        go_battleState.GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f, 1f), 0.1f).SetEase(Ease.OutBack);
        go_battleState.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            // The three-second hide only starts when the settle tween completes, so the label
            // stays for about 0.2 + moveRunTime + 3 s plus the shrink time.
            this.StartCoroutine(HideBattleState(go_battleState, 3f));
        });
        // Field [2] sets the shake strength. Values of 1 or less produce no shake. For example,
        // 1.5 shakes the battler with strength 150 and the window with strength 10 for
        // baseLoopTime + 0.15 s.
        float shake_power = float.Parse(DateFile.instance.gongFaFPowerDate[stateId][2]);
        if (shake_power > 1f)
        {
            if (isActor)
            {
                // An index other than -1 means the side's second battler object is on screen, so
                // that object is shaken instead of the main one.
                if (otherActorIndex != -1)
                {
                    // SetUpdate(true) runs the shake regardless of Time.timeScale. The completion
                    // callback puts the battler back at local zero so the shake leaves no offset.
                    otherActor.transform.DOShakePosition(0.1f, shake_power * 100, 10, 90, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete(delegate
                    {
                        otherActor.transform.localPosition = new Vector3(0f, 0f, 0f);
                    });
                }
                else
                {
                    actor.transform.DOShakePosition(0.1f, shake_power * 100, 10, 90, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete(delegate
                    {
                        actor.transform.localPosition = new Vector3(0f, 0f, 0f);
                    });
                }
            }
            else
            {
                if (otherEnemyIndex != -1)
                {
                    otherEnemy.transform.DOShakePosition(0.1f, shake_power * 100, 10, 90, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete(delegate
                    {
                        otherEnemy.transform.localPosition = new Vector3(0f, 0f, 0f);
                    });
                }
                else
                {
                    enemy.transform.DOShakePosition(0.1f, shake_power * 100, 10, 90, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete(delegate
                    {
                        enemy.transform.localPosition = new Vector3(0f, 0f, 0f);
                    });
                }
            }

            // After its shake, the window goes back to its place through RestWindowPosition.
            battleWindow.transform.DOShakePosition(baseLoopTime + shake_power / 10, (shake_power - 1) * 20, 20, 90, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete(delegate
            {
                RestWindowPosition();
            });
        }
    }

    /// <summary>
    /// Shows a label after waitTime seconds. WaitForSeconds uses scaled time, so a timeScale of 0
    /// holds the label back.
    /// </summary>
    private IEnumerator WaitShowBattleState(int stateId, bool isActor, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ShowBattleState(stateId, isActor);
        yield break;
    }

    /// <summary>
    /// After waitTime, shrinks the label to zero over moveRunTime and then destroys it. Destroying
    /// it only after the shrink keeps the tween from running on a destroyed object.
    /// </summary>
    private IEnumerator HideBattleState(GameObject go_battleState, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        go_battleState.GetComponent<RectTransform>().DOScale(new Vector3(0f, 0f, 1f), moveRunTime).SetEase(Ease.InBack).OnComplete(delegate
        {
            Destroy(go_battleState);
        });
        yield break;
    }

    /// <summary>
    /// Checks the attacking side's own effects when it attacks, each as a separate roll through
    /// GetGongFaFEffect, so several can fire in one call.
    /// </summary>
    private void AttackEffect(bool isActor)
    {
        int actorId = ActorId(isActor);
        if (GetGongFaFEffect(238, isActor, actorId))
        {
            // The new time is half of actorAttackTime, whichever side is attacking.
            ChangeAttackTime(isActor, actorAttackTime * 50 / 100);
        }
        if (GetGongFaFEffect(5238, isActor, actorId))
        {
            // Sets the other side's attack time to 150% of enemyAttackTime.
            ChangeAttackTime(!isActor, enemyAttackTime * 150 / 100);
        }
        // The test compares the needed range with battleRange first, so the roll for 306 only
        // happens when they differ.
        if (actorNeedRange != battleRange && GetGongFaFEffect(306, isActor, actorId))
        {
            ChangeMoveTime(isActor, -3600);
        }
        if (enemyNeedRange != battleRange && GetGongFaFEffect(5306, isActor, actorId))
        {
            ChangeMoveTime(!isActor, 3600);
        }
        if (GetGongFaFEffect(5260, isActor, actorId))
        {
            if (isActor)
            {
                if (BattleVaule.instance.enemyMoveCosts.Count > 0)
                {
                    // Removes a random entry from the other side's move costs, with false as the
                    // last argument. The count test first keeps Random.Range from being called
                    // with an empty range.
                    RemoveMoveCost(!isActor, UnityEngine.Random.Range(0, BattleVaule.instance.enemyMoveCosts.Count), false);
                    ShowBattleState(5260, isActor);
                }
            }
            else
            {
                if (BattleVaule.instance.actorMoveCosts.Count > 0)
                {
                    RemoveMoveCost(!isActor, UnityEngine.Random.Range(0, BattleVaule.instance.actorMoveCosts.Count), false);
                    ShowBattleState(5260, isActor);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine for the defending side's self-triggered effects. After waitTime, it checks about
    /// thirty effect ids for the battler on side isActor, each with its own roll, so any number of
    /// them can fire together. The sides are the mirror of DefGongfaEffect: here isActor is the
    /// owner, and !isActor is the opponent.
    /// </summary>
    private IEnumerator DefEffect(float waitTime, bool isActor)
    {
        yield return new WaitForSeconds(waitTime);
        // The battler id is read after the wait, so it is the battler active on that side at that
        // moment.
        int actorId = ActorId(isActor);
        {
            if (GetGongFaFEffect(200, isActor, actorId))
            {
                RemoveMoveCost(!isActor, 0, true);
            }
            if (GetGongFaFEffect(5200, isActor, actorId))
            {
                ChangeMoveCost(!isActor, 1, defBaseDefScore, true);
            }
            if (GetGongFaFEffect(210, isActor, actorId))
            {
                RandAddCostIcon(isActor, 1);
            }
            if (GetGongFaFEffect(5210, isActor, actorId))
            {
                RandRemoveCostIcon(!isActor, 1);
            }
            if (GetGongFaFEffect(217, isActor, actorId))
            {
                RandRemoveBattleState(actorId, 2, 1);
            }
            if (GetGongFaFEffect(5217, isActor, actorId))
            {
                RandRemoveBattleState(ActorId(!isActor), 1, 1);
            }
            if (GetGongFaFEffect(220, isActor, actorId))
            {
                // Same damage-part choice as in DefGongfaEffect: one random part above 0 on this
                // battler is lowered by 1.
                List<int> canSubHplist = new List<int>();
                for (int i = 0; i < battlerDamagePart[actorId].Length; i++)
                {
                    if (battlerDamagePart[actorId][i] > 0)
                    {
                        canSubHplist.Add(i);
                    }
                }
                if (canSubHplist.Count > 0)
                {
                    ChangeDamagePart(isActor, actorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -1);
                    ShowBattleState(220, isActor);
                }
            }
            if (GetGongFaFEffect(5220, isActor, actorId))
            {
                List<int> canAddHplist = new List<int>();
                // Only parts below GetMaxDamagePart are candidates. The change is made through
                // ChangeDamagePart with !isActor as the side flag, even though the part belongs to
                // this battler.
                for (int j = 0; j < battlerDamagePart[actorId].Length; j++)
                {
                    if (battlerDamagePart[actorId][j] < BattleVaule.instance.GetMaxDamagePart(actorId))
                    {
                        canAddHplist.Add(j);
                    }
                }
                if (canAddHplist.Count > 0)
                {
                    ChangeDamagePart(!isActor, actorId, canAddHplist[UnityEngine.Random.Range(0, canAddHplist.Count)], 1);
                    ShowBattleState(5220, isActor);
                }
            }
            if (GetGongFaFEffect(230, isActor, actorId))
            {
                // Adds a move cost only while this side holds fewer than three.
                int movelistCount = isActor ? BattleVaule.instance.actorMoveCosts.Count : BattleVaule.instance.enemyMoveCosts.Count;
                if (movelistCount < 3)
                {
                    AddMoveCost(isActor, 0, attackMaxPower);
                    ShowBattleState(230, isActor);
                }
            }
            if (GetGongFaFEffect(5230, isActor, actorId))
            {
                bool hasState = false;
                if (isActor)
                {
                    for (int k = 0; k < BattleVaule.instance.actorMoveCosts.Count; k++)
                    {
                        hasState = true;
                        BattleVaule.instance.actorMoveCosts[k][1] += defBaseDefScore;
                    }
                }
                else
                {
                    for (int l = 0; l < BattleVaule.instance.enemyMoveCosts.Count; l++)
                    {
                        hasState = true;
                        BattleVaule.instance.enemyMoveCosts[l][1] += defBaseDefScore;
                    }
                }
                if (hasState)
                {
                    ShowBattleState(5230, isActor);
                }
            }
            if (GetGongFaFEffect(249, isActor, actorId))
            {
                // Copies the opponent's action costs before picking, because RemoveActionCostIcon
                // below changes the live map. It then moves one random entry's value to this side.
                SortedDictionary<int, int> actionCost = isActor ? new SortedDictionary<int, int>(this.enemyActionCost) : new SortedDictionary<int, int>(this.actorActionCost);
                if (actionCost.Count > 0)
                {
                    List<int> numlist = new List<int>(actionCost.Keys);
                    int index = numlist[UnityEngine.Random.Range(0, numlist.Count)];
                    AddActionCostIcon(isActor, actionCost[index]);
                    RemoveActionCostIcon(!isActor, new List<int> { index });
                    ShowBattleState(249, isActor);
                }
            }
            if (GetGongFaFEffect(5249, isActor, actorId))
            {
                if (isActor ? BattleVaule.instance.enemyMoveCosts.Count > 0 : BattleVaule.instance.actorMoveCosts.Count > 0)
                {
                    AddMoveCost(isActor, 0, attackMaxPower);
                    RemoveMoveCost(!isActor, 0, true);
                    ShowBattleState(5249, isActor);
                }
            }
            if (GetGongFaFEffect(258, isActor, actorId))
            {
                // Adds 15 to the opponent, where the matching defensive case in DefGongfaEffect
                // uses maxDoOtherTime.
                AddActionCostIcon(!isActor, 15);
            }
            if (GetGongFaFEffect(5258, isActor, actorId))
            {
                AddMoveCost(!isActor, 0, defBaseDetackScore);
            }
            if (GetGongFaFEffect(292, isActor, actorId))
            {
                // Uses this side's bugsize. A value of 0 or below skips the effect without a
                // label.
                int bugsize = isActor ? actorBugSize : enemyBugSize;
                if (bugsize > 0)
                {
                    List<int> canSubHplist = new List<int>();
                    for (int i = 0; i < battlerDamagePart[actorId].Length; i++)
                    {
                        if (battlerDamagePart[actorId][i] > 0)
                        {
                            canSubHplist.Add(i);
                        }
                    }
                    if (canSubHplist.Count > 0)
                    {
                        ChangeDamagePart(isActor, actorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -bugsize);
                        ShowBattleState(292, isActor);
                    }
                }
            }
            if (GetGongFaFEffect(5292, isActor, actorId))
            {
                int bugsize = isActor ? actorBugSize : enemyBugSize;
                if (bugsize > 0)
                {
                    List<int> canSubHplist = new List<int>();
                    for (int i = 0; i < battlerQiDamagePart[actorId].Length; i++)
                    {
                        if (battlerQiDamagePart[actorId][i] > 0)
                        {
                            canSubHplist.Add(i);
                        }
                    }
                    if (canSubHplist.Count > 0)
                    {
                        ChangeQiDamagePart(isActor, actorId, actorId, canSubHplist[UnityEngine.Random.Range(0, canSubHplist.Count)], -bugsize);
                        ShowBattleState(5292, isActor);
                    }
                }
            }
            if (GetGongFaFEffect(293, isActor, actorId))
            {
                // Poisons the opponent with poison type 5 (type 4 for 5293). The amount is rolled
                // from minDamagePower to 79, plus six times this battler's entry [3].
                SetPoisonDamage(!isActor, actorId, 5, UnityEngine.Random.Range(minDamagePower, 80) + (isActor ? actorGongFaSp[actorId][3] * 6 : enemyGongFaSp[actorId][3] * 6));
            }
            if (GetGongFaFEffect(5293, isActor, actorId))
            {
                SetPoisonDamage(!isActor, actorId, 4, UnityEngine.Random.Range(minDamagePower, 80) + (isActor ? actorGongFaSp[actorId][3] * 6 : enemyGongFaSp[actorId][3] * 6));
            }
            if (GetGongFaFEffect(298, isActor, actorId))
            {
                // Moves 1800 magic from the opponent to this side (strength for 5298).
                int magicChange = 1800;
                UpdateMagic(!isActor, -magicChange);
                UpdateMagic(isActor, magicChange);
            }
            if (GetGongFaFEffect(5298, isActor, actorId))
            {
                int strengthChange = 1800;
                UpdateStrength(!isActor, -strengthChange);
                UpdateStrength(isActor, strengthChange);
            }
            if (GetGongFaFEffect(299, isActor, actorId))
            {
                ChangeActorSp(!isActor, 2, -1);
            }
            if (GetGongFaFEffect(5299, isActor, actorId))
            {
                ChangeActorSp(!isActor, 0, -1);
            }
            if (GetGongFaFEffect(304, isActor, actorId))
            {
                // Halves this side's own attack time.
                float attackTime = isActor ? actorAttackTime : enemyAttackTime;
                ChangeAttackTime(isActor, attackTime * 50 / 100);
            }
            if (GetGongFaFEffect(5304, isActor, actorId))
            {
                AddMoveCost(isActor, 0, attackMaxPower);
            }
        }
    }

    /// <summary>
    /// Lowers one of the battler's battle injuries. A given healId must be present in the battler's
    /// injuries, or the method returns false. With no healId, it picks at random among injuries
    /// whose [1] value is above 0 and whose injuryDate field [3] matches healPart, or any part when
    /// healPart is -1. It returns true once ChangeBattleInjury is called.
    /// </summary>
    private bool GongFaFHeal(bool isActor,int actorId, int healPower, int healId = -1, int healPart = -1)
    {
        int injuryId = 0;
        List<int> injurylist = new List<int>();
        foreach (int key in DateFile.instance.battleActorsInjurys[actorId].Keys)
        {
            injurylist.Add(key);
        }
        if (injurylist.Count > 0)
        {
            // A healId passed in is not tested for [1] above 0, so it can be chosen even when that
            // value is 0.
            if (healId != -1)
            {
                if (injurylist.Contains(healId))
                {
                    injuryId = healId;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                List<int> canHealIdlist = new List<int>();
                for (int i = 0; i < injurylist.Count; i++)
                {
                    int id = injurylist[i];
                    if (DateFile.instance.battleActorsInjurys[actorId][id][1] > 0 && (healPart == -1 || int.Parse(DateFile.instance.injuryDate[id][3]) == healPart))
                    {
                        canHealIdlist.Add(id);
                    }
                }
                if (canHealIdlist.Count > 0)
                {
                    injuryId = canHealIdlist[UnityEngine.Random.Range(0, canHealIdlist.Count)];
                }
                else
                {
                    return false;
                }
            }
            // A healPower of -1 heals the whole [1] value of the chosen injury. Any other value
            // goes through SetPoisonEffect with type 4 when injuryDate field [1] is positive, or
            // type 5 when field [2] is, and the returned value is used.
            if (healPower == -1)
            {
                healPower = DateFile.instance.battleActorsInjurys[actorId][injuryId][1];
            }
            else
            {
                if (int.Parse(DateFile.instance.injuryDate[injuryId][1]) > 0)
                {
                    healPower = SetPoisonEffect(isActor, actorId, 4, healPower, true);
                }
                else if (int.Parse(DateFile.instance.injuryDate[injuryId][2]) > 0)
                {
                    healPower = SetPoisonEffect(isActor, actorId, 5, healPower, true);
                }
            }
            this.ChangeBattleInjury(actorId, injuryId, -healPower);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Makes one random injury worse, chosen among those whose [0] value is above 0 and whose part
    /// matches worsenPart, or any part when it is -1. It returns false if the battler has no
    /// injuries or none qualify.
    /// </summary>
    private bool GongFaFWorsen(int actorId, int worsenPower, int worsenPart = -1)
    {
        int injuryId = 0;
        List<int> injurylist = new List<int>();
        foreach (int key in DateFile.instance.battleActorsInjurys[actorId].Keys)
        {
            injurylist.Add(key);
        }
        if (injurylist.Count > 0)
        {
            List<int> canWorsenIdlist = new List<int>();
            for (int i = 0; i < injurylist.Count; i++)
            {
                int id = injurylist[i];
                if (DateFile.instance.battleActorsInjurys[actorId][id][0] > 0 && (worsenPart == -1 || int.Parse(DateFile.instance.injuryDate[id][3]) == worsenPart))
                {
                    canWorsenIdlist.Add(id);
                }
            }
            if (canWorsenIdlist.Count > 0)
            {
                injuryId = canWorsenIdlist[UnityEngine.Random.Range(0, canWorsenIdlist.Count)];
            }
            else
            {
                return false;
            }
            // The increase is [0] * worsenPower / attackMaxPower with integer division. For
            // example, 40 * 50 / 100 adds 20, while a result below 1 adds 0 but still returns
            // true.
            this.ChangeBattleInjury(actorId, injuryId, DateFile.instance.battleActorsInjurys[actorId][injuryId][0] * worsenPower / attackMaxPower);
            return true;
        }
        return false;
    }
}
