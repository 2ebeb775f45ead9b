using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// Sends a helper fighter back to its slot after waitOutTime. changeRange marks the exit that
    /// ends the exchange: the range then goes back to battleRange and the attack timers restart, as
    /// at the end of ActionEventEndAttack, which returns early while a helper is in.
    /// </summary>
    IEnumerator OtherBattlerOut(bool isActor, int index, float waitOutTime, bool changeRange)
    {
        yield return new WaitForSeconds(waitOutTime);
        BattlerOut(isActor, index);
        // BattlerOut's tweens end after two colseGongFaNameTime; the side's in-battle flag, which
        // holds the battle ticks, is cleared once the helper is out.
        yield return new WaitForSeconds(colseGongFaNameTime * 2f);
        if (isActor)
        {
            otherActorInBattle = false;
        }
        else
        {
            otherEnemyInBattle = false;
        }
        if (changeRange)
        {
            float waitAttackTime = 0.1f;
            if (changeAttackRange != 0)
            {
                waitAttackTime += 0.35f;
                ChangeAttackRange(battleRange, isActor, moveTime, true, true);
            }
            StartCoroutine(GoAttackTime(waitAttackTime));
        }
    }

#if false // copied from another code base (StartBattle.allBattler/allMonst/startRange/..., bodySize, exChange, range_out, 3-D sorting); the OtherBattlerOut above does this work
    IEnumerator OtherBattlerOut(bool isActor, int index, float waitOutTime, bool changeRange)
    {
        //打断前摇
        if (isActor)
        {
            if (StartBattle.instance.enemyBreakTime[index] != null)
            {
                StopCoroutine(StartBattle.instance.enemyBreakTime[index]);
            }
        }
        else
        {
            if (StartBattle.instance.actorBreakTime[index] != null)
            {
                StopCoroutine(StartBattle.instance.actorBreakTime[index]);
            }

        }
        //击飞
        yield return new WaitForSeconds(waitOutTime);
        // Works out which way the fighter flies, from which side of the current range its start
        // position lies, flipped for the enemy side. The actor branch inverts it again below.
        bool direction = (StartBattle.instance.startRange[index] > battleRange ? -1 : 1) == (isActor ? -1 : 1);
        // This is the distance between the battler's start range and the current range. It is used
        // both for the new range and for every knockback slide.
        int range = UnityEngine.Mathf.Abs(StartBattle.instance.startRange[index] - battleRange);
        // Swaps the active and the reserve object in slot index. After this, allBattler[index] is
        // the one leaving and allMonst[index] is the one entering the line, and all the sorting
        // changes below depend on that.
        exChange(ref StartBattle.instance.allMonst[index], ref StartBattle.instance.allBattler[index]);
        if (isActor)
        {
            StartBattle.instance.allBattler[index].transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = 30240;
            StartBattle.instance.allBattler[index].transform.Find("DamageText").GetComponent<MeshRenderer>().sortingOrder = 30257;
            StartBattle.instance.allBattler[index].transform.Find("AttackEffect").GetComponent<SkeletonAnimation>().sortingOrder = 30257;
            StartBattle.instance.allBattler[index].transform.Find("AttackEffect2").GetComponent<SkeletonAnimation>().sortingOrder = 30257;
            StartBattle.instance.allBattler[index].transform.Find("BattleState").GetComponent<MeshRenderer>().sortingOrder = 30258;
            // Enemy-side slots can be 6 or higher. They are mapped back to 0..5 to index the six
            // positions, for example index 8 uses enemyPoss[2].
            int battlerIndex = index;
            if (battlerIndex >= 6)
            {
                battlerIndex = index - 6;
            }
            // Height rises 0.03 per slot: slot 0 is at 2.17 and slot 5 at 2.32. The derived
            // sortingOrder drops as height grows, so lower slots draw in front.
            float height = 2.17f + 0.03f * battlerIndex;
            StartBattle.instance.allBattler[index].transform.position = new Vector3(StartBattle.instance.enemyPoss[battlerIndex].x, height, StartBattle.instance.enemyPoss[battlerIndex].y);
            // The scale is bodySize blended toward 1 by moveSpeedPart: at moveSpeedPart 0.5 it is
            // exactly bodySize, and at 0 it is 1. The negative x mirrors the figure to face the
            // other side.
            StartBattle.instance.allBattler[index].transform.localScale = new Vector3(-(bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50), bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50, bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50);
            // The sorting bands differ per side, roughly 30120..30138 for one side and
            // 30240..30258 for the other. The outgoing and incoming objects trade bands so the
            // newcomer draws on the correct layer.
            StartBattle.instance.allMonst[index].transform.GetChild(1).GetChild(0).GetComponent<SkeletonAnimation>().sortingOrder = (int)(30129 - (height * 100) / 5);
            StartBattle.instance.allMonst[index].transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = 30120;
            StartBattle.instance.allMonst[index].transform.Find("DamageText").GetComponent<MeshRenderer>().sortingOrder = 30137;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(1).GetComponent<SkeletonAnimation>().sortingOrder = 30137;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(2).GetComponent<SkeletonAnimation>().sortingOrder = 30137;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 30138;
            direction = !direction;
        }
        else
        {
            StartBattle.instance.allBattler[index].transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = 30120;
            StartBattle.instance.allBattler[index].transform.Find("DamageText").GetComponent<MeshRenderer>().sortingOrder = 30137;
            StartBattle.instance.allBattler[index].transform.Find("AttackEffect").GetComponent<SkeletonAnimation>().sortingOrder = 30137;
            StartBattle.instance.allBattler[index].transform.Find("AttackEffect2").GetComponent<SkeletonAnimation>().sortingOrder = 30137;
            StartBattle.instance.allBattler[index].transform.Find("BattleState").GetComponent<MeshRenderer>().sortingOrder = 30138;
            float height = 2.17f + 0.03f * index;
            StartBattle.instance.allBattler[index].transform.position = new Vector3(StartBattle.instance.actorPoss[index].x, 2.17f + 0.03f * index, StartBattle.instance.actorPoss[index].y);
            StartBattle.instance.allBattler[index].transform.localScale = new Vector3(bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50, bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50, bodySize - ((bodySize - 1) * (0.5f - moveSpeedPart) * 100) / 50);
            StartBattle.instance.allMonst[index].transform.GetChild(1).GetChild(0).GetComponent<SkeletonAnimation>().sortingOrder = (int)(30240 - (height * 100) / 5);
            StartBattle.instance.allMonst[index].transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = 30257;
            StartBattle.instance.allMonst[index].transform.Find("DamageText").GetComponent<MeshRenderer>().sortingOrder = 30257;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(1).GetComponent<SkeletonAnimation>().sortingOrder = 30257;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(2).GetComponent<SkeletonAnimation>().sortingOrder = 30257;
            StartBattle.instance.allMonst[index].transform.GetChild(3).GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 30258;
        }
        if (changeRange)
        {
            // The new range keeps its sign from direction, and its size is the base battle range
            // plus the knockback distance.
            battleRange = (direction ? 1 : -1) * (StartBattle.instance.battleRange + range);
            if (isActor)
            {
                for (int i = 0; i < 6; i++)
                {
                    // Slides every active slot that was ready to move, and always the knocked-out
                    // slot itself.
                    if ((StartBattle.instance.allMonst[i].activeSelf && StartBattle.instance.enemyMoveReadys[i] > 0f) || index == i)
                    {
                        StartCoroutine(range_out(StartBattle.instance.allMonst[i], (battleRange > StartBattle.instance.startRange[i]) ? -range : range, StartBattle.instance.battleRange));
                        // Outside watch mode and before looting, the slid fighters lose their move
                        // readiness. The actor-side branch does not check looted.
                        if (!StartBattle.instance.isWatch && StartBattle.instance.looted == 0)
                        {
                            StartBattle.instance.enemyMoveReadys[i] = 0f;
                        }
                    }
                    // Every slot's HUD goes to the "Trespassing" layer, while the side's main HUD
                    // returns to "Default". This keeps the bars of the newly fronted fighter
                    // visible.
                    StartBattle.instance.enemyMoveScales[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.enemySps[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.enemystates[i].GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                    StartBattle.instance.enemyStrengthStates[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.enemyStrengthStates[i].transform.GetChild(1).GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                    StartBattle.instance.enemyStrengthStates[i].transform.GetChild(2).GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                }
                StartBattle.instance.actorMoveScale.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.actorSp.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.actorState.GetComponent<MeshRenderer>().sortingLayerName = "Default";
                StartBattle.instance.actorStrengthState.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.actorStrengthState.transform.GetChild(1).GetComponent<MeshRenderer>().sortingLayerName = "Default";
                StartBattle.instance.actorStrengthState.transform.GetChild(2).GetComponent<MeshRenderer>().sortingLayerName = "Default";
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    if ((StartBattle.instance.allBattler[i].activeSelf && StartBattle.instance.actorMoveReadys[i] > 0f) || index == i)
                    {
                        // Actor slots compare against startRange[i + 6], because start ranges for
                        // this side are stored six entries further on.
                        StartCoroutine(range_out(StartBattle.instance.allBattler[i], (battleRange > StartBattle.instance.startRange[i + 6]) ? -range : range, StartBattle.instance.battleRange));
                        if (!StartBattle.instance.isWatch)
                        {
                            StartBattle.instance.actorMoveReadys[i] = 0f;
                        }
                    }
                    StartBattle.instance.actorMoveScales[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.actorSps[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.actorStates[i].GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                    StartBattle.instance.actorStrengthStates[i].GetComponent<Canvas>().sortingLayerName = "Trespassing";
                    StartBattle.instance.actorStrengthStates[i].transform.GetChild(1).GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                    StartBattle.instance.actorStrengthStates[i].transform.GetChild(2).GetComponent<MeshRenderer>().sortingLayerName = "Trespassing";
                }
                StartBattle.instance.enemyMoveScale.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.enemySp.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.enemystate.GetComponent<MeshRenderer>().sortingLayerName = "Default";
                StartBattle.instance.enemyStrengthState.GetComponent<Canvas>().sortingLayerName = "Default";
                StartBattle.instance.enemyStrengthState.transform.GetChild(1).GetComponent<MeshRenderer>().sortingLayerName = "Default";
                StartBattle.instance.enemyStrengthState.transform.GetChild(2).GetComponent<MeshRenderer>().sortingLayerName = "Default";
            }
        }
        // The wait scales with game speed, so at speed 2 it lasts 0.5 s.
        yield return new WaitForSeconds(1f / DateFile.instance.gameSpeed);
        if (isActor)
        {
            // A small ready value arms the next target-ready countdown for this slot.
            StartBattle.instance.enemyTargetReady[index] = 0.05f;
        }
        else
        {
            StartBattle.instance.actorTargetReady[index] = 0.05f;
        }
        yield break;
    }
#endif

    private bool MoreAttackTurn(bool isActor)
    {
        //额外攻击
        int ActorId = this.ActorId(isActor, true);
        int num = isActor ? this.actorMoreTurn : this.enemyMoreTurn;
        // The base is 250 instead of 150 only when the attacker has state key 1 and gongfa effect
        // 5309 is active.
        int num2 = (DateFile.instance.battlerStates[ActorId][0].ContainsKey(1) && this.GetGongFaFEffect(5309, isActor, ActorId, 0)) ? 250 : 150;
        // Extra-turn chance scales with the weapon's item value 14 and falls with each extra turn
        // already taken: base minus num*minDamagePower minus 5*num*num. Once the base is used up
        // the chance goes negative, and the roll below can never pass.
        int num3 = int.Parse(DateFile.instance.GetItemDate(this.GetWeaponId(isActor, -1, false), 14, true)) * (num2 - (num * minDamagePower) - (num * num * 5)) / attackMaxPower;
        int ActorId2 = this.ActorId(!isActor, false);
        int effectId = this.NowDefEffectId(!isActor, ActorId2);
        // The defender's active defence effect 311 cancels extra turns, as does a pending
        // re-attack below. Both set the chance to zero before the scripted overrides run, so a
        // teaching override can still force a turn.
        if (effectId == 311 && this.GetGongFaDefEffect(effectId, !isActor, ActorId2, 0))
        {
            num3 = 0;
        }
        if (isActor)
        {
            if (this.actorReAttack)
            {
                num3 = 0;
            }
            // In the scripted teaching fight (team 2, opening 302), the actor always gets extra
            // turns until two have been taken. Then the chance drops to zero and the next teaching
            // step starts.
            if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == 302)
            {
                if (this.actorMoreTurn >= 2)
                {
                    num3 = 0;
                    base.StartCoroutine(this.TeachingStartGongFa(0.9f));
                    base.StartCoroutine(this.ShowThirdBattleEvent(0.9f));
                }
                else
                {
                    num3 = attackMaxPower;
                }
            }
        }
        else
        {
            if (this.enemyReAttack)
            {
                num3 = 0;
            }
            // In teaching opening 303 the enemy is forced to take exactly three extra turns. Team
            // 3 is forced to take two.
            if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == 303)
            {
                if (this.enemyMoreTurn >= 3)
                {
                    num3 = 0;
                }
                else
                {
                    num3 = attackMaxPower;
                }
            }
            else if (StartBattle.instance.enemyTeamId == 3)
            {
                if (this.enemyMoreTurn >= 2)
                {
                    num3 = 0;
                }
                else
                {
                    num3 = attackMaxPower;
                }
            }
        }
        // An extra turn is granted when a roll in [0, attackMaxPower) lands under num3. The
        // counter goes up only on success, so each granted turn lowers the next chance.
        if (UnityEngine.Random.Range(0, attackMaxPower) < num3)
        {
            if (isActor)
            {
                this.actorMoreTurn++;
            }
            else
            {
                this.enemyMoreTurn++;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies the side effects of landing a hit on a chosen body part, read from bodyInjuryDate
    /// columns 201..205. Zero or negative values do nothing, and an unknown partId returns without
    /// any effect.
    /// </summary>
    private void ChooseAttackPartPower(bool isActor, int deferKey, int partId)
    {
        //出招部位特效
        List<int> keys = new List<int>(DateFile.instance.bodyInjuryDate.Keys);
        if (!keys.Contains(partId))
        {
            return;
        }
        int num = int.Parse(DateFile.instance.bodyInjuryDate[partId][201]);
        if (num > 0)
        {
            // Values are per-mille of a 18000-point gauge, so at 10 with attackMaxPower 100 this
            // gives 1800.
            this.ChangeMoveTime(isActor, 18000 * num / attackMaxPower);
        }
        int num2 = int.Parse(DateFile.instance.bodyInjuryDate[partId][202]);
        if (num2 > 0)
        {
            if (isActor)
            {
                // Column 202 is a percentage of the target's current attack time.
                this.ChangeAttackTime(isActor, this.actorAttackTime * num2 / 100f);
            }
            else
            {
                this.ChangeAttackTime(isActor, this.enemyAttackTime * num2 / 100f);
            }
        }
        int num3 = int.Parse(DateFile.instance.bodyInjuryDate[partId][203]);
        if (num3 > 0)
        {
            this.RandRemoveCostIcon(isActor, num3);
        }
        int num4 = int.Parse(DateFile.instance.bodyInjuryDate[partId][204]);
        if (num4 > 0)
        {
            this.UpdateMagic(isActor, (float)(-18000 * num4 / attackMaxPower));
        }
        int num5 = int.Parse(DateFile.instance.bodyInjuryDate[partId][205]);
        if (num5 > 0)
        {
            this.UpdateStrength(isActor, (float)(-18000 * num5 / attackMaxPower));
        }
    }

    /// <summary>
    /// Settles one attack: the hit roll, the chosen-part roll, the struck part, defence effects,
    /// armour and weapon wear, the physical and internal damage split, poison, and the damage
    /// numbers.
    /// </summary>
    private void ActionEventAttack(bool isActor)
    {
        //攻击结算
        bool flag = false;
        bool flag2 = false;
        float num = this.smallSize;
        int num2 = 0;
        int weaponId = -1;
        int num3 = !isActor ? this.enemyAttackTyp : this.actorAttackTyp;
        int num4 = !isActor ? this.enemyAttackWeaponId : this.actorAttackWeaponId;
        int num5 = !isActor ? this.enemyAttackPower : this.actorAttackPower;
        int num6 = int.Parse(DateFile.instance.attackTypDate[num3][1]);
        int ActorId = this.ActorId(isActor, true);
        int ActorId2 = this.ActorId(!isActor, true);
        int num7 = this.NowDefEffectId(!isActor, ActorId2);
        // When the defender has state 1 and effect 309 active, it gains an action cost icon of the
        // same kind as the incoming attack, if its weapon uses that cost.
        if (DateFile.instance.battlerStates[ActorId2][0].ContainsKey(1) && BattleVaule.instance.GetWeaponCost(this.GetWeaponId(!isActor, -1, false)).Contains(num3) && this.GetGongFaFEffect(309, !isActor, ActorId2, 0))
        {
            this.AddActionCostIcon(!isActor, num3);
        }
        // An attack type whose column 1 is 0 always hits at full power and skips the hit and
        // defence roll.
        if (num6 == 0)
        {
            flag = true;
            num2 = attackMaxPower;
        }
        else
        {
            // Luck is added to both sides. The attacker's luck goes to the hit value and the
            // defender's luck to the defence value.
            int num8 = BattleVaule.instance.GetWeaponHit(isActor, ActorId, true, num4, num6) + (isActor ? this.actorLuck : this.enemyLuck);
            int num9 = BattleVaule.instance.GetDeferDefuse(!isActor, ActorId2, true, num6 + 2, 0) + (isActor ? this.enemyLuck : this.actorLuck);
            switch (num6)
            {
                case 1:
                    {
                        this.AI_SetBolDef(!isActor, num9);
                        this.AI_SetBolHit(isActor, num8);
                        break;
                    }
                case 2:
                    {
                        this.AI_SetRelDef(!isActor, num9);
                        this.AI_SetRelHit(isActor, num8);
                        break;
                    }
                case 3:
                    {
                        this.AI_SetEveDef(!isActor, num9);
                        this.AI_SetEveHit(isActor, num8);
                        break;
                    }
            }
            // Hit quality is hit*defBaseDetackScore/def, clamped to [0, attackMaxPower]. Max(1, …)
            // guards against zero defence. Since the roll uses max(num2, defBaseDefScore), there
            // is always at least a defBaseDefScore chance to hit.
            num2 = Mathf.Clamp(num8 * defBaseDetackScore / Mathf.Max(1, num9), 0, attackMaxPower);
            flag = (UnityEngine.Random.Range(0, attackMaxPower) < Mathf.Max(num2, defBaseDefScore));
        }
        if (isActor)
        {
            // In the teaching fight, only attack type 1 can land for the actor.
            if (StartBattle.instance.enemyTeamId == 2 && num6 != 1)
            {
                flag = false;
            }
            this.actorGetCost = false;
        }
        else
        {
            this.enemyGetCost = false;
        }
        // Against team 4 every attack lands, but the later chosen-part roll and defence effects
        // can still overturn that.
        if (StartBattle.instance.enemyTeamId == 4)
        {
            flag = true;
        }
        if (isActor)
        {
            if (this.actorChooseAttackPart >= 0)
            {
                // When a body part is chosen, hitting depends on that part's odds (column 97 plus
                // the accumulated bonus), not on the earlier roll. A failed part roll always turns
                // the attack into a miss.
                int num10 = int.Parse(DateFile.instance.bodyInjuryDate[this.actorChooseAttackPart][97]) + this.attackPartChooseObbs[this.actorChooseAttackPart];
                if (num7 == 5311 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                {
                    num10 = 0;
                }
                // Effect 219 grants a second part roll, because the second condition is only
                // reached after the first one fails.
                if (UnityEngine.Random.Range(0, attackMaxPower) < num10 || (UnityEngine.Random.Range(0, attackMaxPower) < num10 && this.GetGongFaFEffect(219, isActor, ActorId, 0)))
                {
                    flag2 = true;
                    // The weaponId local holds the struck body part index from here on, not a
                    // weapon.
                    weaponId = actorChooseAttackPart;
                    this.ShowBattleState(10003, isActor);
                    this.ChooseAttackPartPower(!isActor, ActorId2, weaponId);
                    if (this.GetGongFaFEffect(221, isActor, ActorId, 0))
                    {
                        if (this.GongFaFHeal(isActor, ActorId, defBaseDetackScore, -1, -1))
                        {
                            this.ShowBattleState(221, isActor);
                        }
                    }
                    if (this.GetGongFaFEffect(5221, isActor, ActorId, 0))
                    {
                        if (this.GongFaFWorsen(ActorId2, minDamagePower, weaponId))
                        {
                            this.ShowBattleState(5221, isActor);
                        }
                    }
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
        }
        else
        {
            if (this.enemyChooseAttackPart >= 0)
            {
                // The enemy picks a part that is already damaged, falling back to parts with qi
                // damage. If neither exists it draws from -1..6, where -1 means no chosen part.
                List<int> list = new List<int>();
                for (int j = 0; j < 7; j++)
                {
                    if (this.battlerDamagePart[ActorId2][j] > 0)
                    {
                        list.Add(j);
                    }
                }
                if (list.Count <= 0)
                {
                    for (int k = 0; k < 7; k++)
                    {
                        if (this.battlerQiDamagePart[ActorId2][k] > 0)
                        {
                            list.Add(k);
                        }
                    }
                }
                if (list.Count <= 0)
                {
                    this.enemyChooseAttackPart = UnityEngine.Random.Range(-1, 7);
                }
                else
                {
                    this.enemyChooseAttackPart = list[UnityEngine.Random.Range(0, list.Count)];
                }
                if (this.enemyChooseAttackPart >= 0)
                {
                    int num11 = int.Parse(DateFile.instance.bodyInjuryDate[this.enemyChooseAttackPart][97]);
                    if (num7 == 5311 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                    {
                        num11 = 0;
                    }
                    if (UnityEngine.Random.Range(0, attackMaxPower) < num11 || (UnityEngine.Random.Range(0, attackMaxPower) < num11 && this.GetGongFaFEffect(219, isActor, ActorId, 0)))
                    {
                        flag2 = true;
                        weaponId = enemyChooseAttackPart;
                        this.ShowBattleState(10003, isActor);
                        this.ChooseAttackPartPower(!isActor, ActorId2, weaponId);
                        if (this.GetGongFaFEffect(221, isActor, ActorId, 0))
                        {
                            if (this.GongFaFHeal(isActor, ActorId, defBaseDetackScore, -1, -1))
                            {
                                this.ShowBattleState(221, isActor);
                            }
                        }
                        if (this.GetGongFaFEffect(5221, isActor, ActorId, 0))
                        {
                            if (this.GongFaFWorsen(ActorId2, minDamagePower, weaponId))
                            {
                                this.ShowBattleState(5221, isActor);
                            }
                        }
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
        }
        // Without a chosen part, the struck part is drawn with weights from attackTypDate columns
        // 11+l. Parts 3..6 are skipped unless actor field 31+l equals 1. If everything is skipped,
        // the result stays 0.
        if (weaponId == -1)
        {
            weaponId = 0;
            List<int> list2 = new List<int>();
            for (int l = 0; l < defBaseDefScore; l++)
            {
                if (l >= 3 && l <= 6 && int.Parse(DateFile.instance.GetActorDate(ActorId2, 31 + l, false)) != 1)
                {
                    continue;
                }
                int num12 = int.Parse(DateFile.instance.attackTypDate[num3][11 + l]);
                for (int m = 0; m < num12; m++)
                {
                    list2.Add(l);
                }
            }
            if (list2.Count > 0)
            {
                weaponId = list2[UnityEngine.Random.Range(0, list2.Count)];
            }
        }
        if (flag)
        {
            // Defence effect 282 blocks hits on parts 0-1, and 5282 blocks hits on parts 3-6, when
            // the effect triggers.
            if (num7 != 282)
            {
                if (num7 == 5282)
                {
                    bool flag3;
                    switch (weaponId)
                    {
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            flag3 = true;
                            break;
                        default:
                            flag3 = false;
                            break;
                    }
                    if (flag3 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                    {
                        flag = false;
                    }
                }
            }
            else if ((weaponId == 0 || weaponId == 1) && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
            {
                flag = false;
            }
        }
        // After a miss, effect 286 converts it into a hit if the attacker holds at least 3 of this
        // cost, and 5286 does so if the attacker holds fewer than 3 action costs.
        if (!flag)
        {
            if (this.GetGongFaFEffect(286, isActor, ActorId, 0))
            {
                Dictionary<int, int> actorCost = this.GetActorCost(isActor);
                if (actorCost.ContainsKey(num3) && actorCost[num3] >= 3)
                {
                    flag = true;
                    this.ShowBattleState(286, isActor);
                }
            }
            int num13 = isActor ? this.actorActionCost.Count : this.enemyActionCost.Count;
            if (num13 < 3 && this.GetGongFaFEffect(5286, isActor, ActorId, 0))
            {
                flag = true;
            }
        }
        if (flag)
        {
            //攻防有效
            if (isActor)
            {
                if (StartBattle.instance.enemyTeamId == 2)
                {
                    // In the teaching fight the struck part is forced: the actor hits part 5 or 6,
                    // and the enemy hits part 3 or 4.
                    weaponId = ((UnityEngine.Random.Range(0, attackMaxPower) >= defBaseDetackScore) ? 6 : 5);
                }
                this.actorGetCost = true;
                if (num7 == 5310 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                {
                    this.actorGetCost = false;
                }
            }
            else
            {
                if (StartBattle.instance.enemyTeamId == 2)
                {
                    weaponId = ((UnityEngine.Random.Range(0, attackMaxPower) >= defBaseDetackScore) ? 4 : 3);
                }
                this.enemyGetCost = true;
                if (num7 == 5310 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                {
                    this.enemyGetCost = false;
                }
            }
            if ((weaponId == 0 || weaponId == 1) && this.GetGongFaFEffect(273, isActor, ActorId, 0))
            {
                this.ChangeDamagePart(!isActor, ActorId2, weaponId, 1);
            }
            if (weaponId == 2 && this.GetGongFaFEffect(275, isActor, ActorId, 0))
            {
                this.ChangeActorSp(isActor, UnityEngine.Random.Range(0, 4), 1);
            }
            if (weaponId == 2 && this.GetGongFaFEffect(5275, isActor, ActorId, 0))
            {
                this.ChangeActorSp(!isActor, UnityEngine.Random.Range(0, 4), -1);
            }
            int num14 = BattleVaule.instance.SetAttackMagic(isActor, num4);
            // Attack magic shifts weapon item value 601, for example magic 10 at max 100 gives
            // 601*120/100. It also splits the damage below into an internal share (magic) and a
            // physical share (the rest).
            int num15 = int.Parse(DateFile.instance.GetItemDate(num4, 601, true)) * (attackMaxPower + num14 * 2) / attackMaxPower;
            int num16 = int.Parse(DateFile.instance.GetItemDate(num4, 603, true));
            int num17 = num15;
            bool flag4 = false;
            bool flag5 = false;
            bool flag6 = false;
            bool flag7 = false;
            int equipPlaceId = 0;
            // A chosen-part hit skips armour entirely, because num18 is 0. Otherwise column 98
            // names the actor field that holds the equipped armour for this part.
            int num18 = (!flag2) ? int.Parse(DateFile.instance.bodyInjuryDate[weaponId][98]) : 0;
            if (num18 != 0)
            {
                int num19 = 0;
                int num20 = 0;
                if (num7 != 245)
                {
                    if (num7 == 5245 && this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                    {
                        num20 += 1000;
                        this.ShowBattleState(num7, !isActor);
                    }
                }
                else if (this.GetGongFaDefEffect(num7, !isActor, ActorId2, 0))
                {
                    num19 += 1000;
                    this.ShowBattleState(num7, !isActor);
                }
                equipPlaceId = int.Parse(DateFile.instance.GetActorDate(ActorId2, num18, false));
                if (equipPlaceId != 0)
                {
                    // Armour value 601 is scaled by the part coverage in column 96 and subtracted
                    // from the weapon's penetration. The remainder, num17, later sets the damage
                    // factor.
                    num19 += int.Parse(DateFile.instance.GetItemDate(equipPlaceId, 601, true)) * int.Parse(DateFile.instance.bodyInjuryDate[weaponId][96]) / attackMaxPower;
                    int num21 = int.Parse(DateFile.instance.GetItemDate(equipPlaceId, 504, true));
                    if (num21 > 0)
                    {
                        switch (num21)
                        {
                            case 301:
                                num19 += BattleVaule.instance.GetDeferDefuse(isActor, ActorId2, true, 0, 0) / 2;
                                break;
                            case 304:
                                num19 += BattleVaule.instance.GetDeferDefuse(isActor, ActorId2, true, 1, 0) / 2;
                                break;
                        }
                    }
                    if (num19 < num15 && this.GetGongFaFEffect(266, isActor, ActorId, 0))
                    {
                        num19 = 0;
                    }
                    if (this.GetGongFaFEffect(5266, isActor, ActorId, 0))
                    {
                        num19 = 0;
                    }
                    num17 = Mathf.Max(0, num17 - num19);
                    num20 += int.Parse(DateFile.instance.GetItemDate(equipPlaceId, 603, true));
                    if (num21 > 0)
                    {
                        switch (num21)
                        {
                            case 305:
                                num20 += BattleVaule.instance.GetDeferDefuse(isActor, ActorId2, true, 0, 0) / 2;
                                break;
                            case 308:
                                num20 += BattleVaule.instance.GetDeferDefuse(isActor, ActorId2, true, 1, 0) / 2;
                                break;
                        }
                    }
                    // The defender's armour takes wear only when penetration exceeds the armour
                    // value. Armour types 302, 303, 306 and 307 record whether it broke, and this
                    // changes damage below.
                    if (num15 > num19)
                    {
                        bool flag8 = this.EquipBreak(this.ActorId(!isActor, true), equipPlaceId, 1, minDamagePower);
                        switch (num21)
                        {
                            case 302:
                                flag4 = flag8;
                                break;
                            case 303:
                                flag5 = flag8;
                                break;
                            case 306:
                                flag6 = flag8;
                                break;
                            case 307:
                                flag7 = flag8;
                                break;
                        }
                    }
                }
                // The attacker's weapon wears when the armour's durability value beats the
                // weapon's value 603.
                if (num20 > num16)
                {
                    this.EquipBreak(ActorId, num4, 1, minDamagePower);
                }
            }
            // The damage factor ranges from 60 to 100%. Full penetration (num17 == num15) gives
            // 100, and fully absorbed gives 60.
            int num22 = 60 + num17 * 40 / Mathf.Max(1, num15);
            // The integer division happens step by step, so small weapon damage can round down to
            // 0 before the armour factor is applied.
            int num23 = BattleVaule.instance.GetWeaponDamage(isActor, ActorId, true, num4) * num5 / attackMaxPower * num22 / attackMaxPower;
            int num24 = Mathf.Clamp(num23 * num14 / attackMaxPower, 0, num23);
            int num25 = Mathf.Clamp(num23 * (attackMaxPower - num14) / attackMaxPower, 0, num23);
            num24 = num24 * int.Parse(DateFile.instance.GetActorDate(ActorId, 96, true)) / attackMaxPower;
            num25 = num25 * int.Parse(DateFile.instance.GetActorDate(ActorId, 95, true)) / attackMaxPower;
            // Broken armour of type 302 nullifies the physical share, and 306 nullifies the
            // internal share.
            if (flag4 && num25 > 0)
            {
                num25 = 0;
                this.ShowBattleState(10301, !isActor);
            }
            if (flag6 && num24 > 0)
            {
                num24 = 0;
                this.ShowBattleState(10303, !isActor);
            }
            // When both shares are 0, a grey "0" is shown and the method returns early, so weapon
            // change power is not updated for this attack.
            if (num25 <= 0 && num24 <= 0)
            {
                string text = DateFile.instance.SetColoer(20002, "0", false);
                base.StartCoroutine(this.UpdateDamageText(!isActor, 0, text, num, true));
                return;
            }
            else
            {
                Dictionary<int, int> dictionary = new Dictionary<int, int>();
                Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
                for (int n = 0; n < 6; n++)
                {
                    // Attacker poisons scale with attack power. Poisons on the defender's armour
                    // hit back at the attacker at full value. Only one random poison type from
                    // each side is applied.
                    int attackPoison = BattleVaule.instance.GetAttackPoison(isActor, num4, n, 0);
                    if (attackPoison > 0)
                    {
                        dictionary.Add(n, attackPoison * num5 / attackMaxPower);
                    }
                    int attackPoison2 = BattleVaule.instance.GetAttackPoison(!isActor, equipPlaceId, n, 0);
                    if (attackPoison2 > 0)
                    {
                        dictionary2.Add(n, attackPoison2);
                    }
                }
                if (dictionary.Count > 0)
                {
                    List<int> list3 = new List<int>(dictionary.Keys);
                    int num26 = list3[UnityEngine.Random.Range(0, list3.Count)];
                    this.SetPoisonDamage(!isActor, ActorId2, num26, dictionary[num26]);
                }
                if (dictionary2.Count > 0)
                {
                    List<int> list4 = new List<int>(dictionary2.Keys);
                    int num27 = list4[UnityEngine.Random.Range(0, list4.Count)];
                    this.SetPoisonDamage(isActor, ActorId, num27, dictionary2[num27]);
                }
                List<string> list5 = new List<string>();
                if (num25 > 0)
                {
                    int attackDef = BattleVaule.instance.GetAttackDef(isActor, ActorId, ActorId2, num4, 0, 0);
                    // Defence reduces damage, with the remaining percentage clamped to
                    // [minDamagePower, 200], and the result is scaled by hit quality. A landed hit
                    // always deals at least 1.
                    int num28 = Mathf.Max(num25 * Mathf.Clamp(attackMaxPower - attackDef, minDamagePower, 200) / attackMaxPower * num2 / attackMaxPower, 1);
                    this.AI_SetDef(!isActor, attackDef, 0);
                    // A full-quality hit uses the heavy hit animation and the larger text.
                    // Otherwise column 1 or 11 supplies the pool of hit animations.
                    if (num2 >= attackMaxPower)
                    {
                        num = this.mediumSize;
                        list5 = new List<string>(DateFile.instance.bodyInjuryDate[weaponId][2].Split(new char[]
                        {
                            '|'
                        }));
                        this.PlayAnimation(0, "H_004", false, !isActor, isActor && this.otherEnemyIndex != -1 || (!isActor && this.otherActorIndex != -1));
                    }
                    else
                    {
                        list5 = new List<string>(DateFile.instance.bodyInjuryDate[weaponId][1].Split(new char[]
                        {
                            '|'
                        }));
                        this.PlayAnimation(0, "H_003", false, !isActor, isActor && this.otherEnemyIndex != -1 || (!isActor && this.otherActorIndex != -1));
                    }
                    int bpAnime = int.Parse(list5[UnityEngine.Random.Range(0, list5.Count)]);
                    int num29 = num28;
                    // Broken armour of type 303 or 307 reflects 60% of the damage back to the
                    // attacker.
                    if (flag5 && num29 > 0)
                    {
                        this.SetDamage(isActor, 0, bpAnime, num29 * 60 / attackMaxPower, ActorId, ActorId2, num, false, true);
                        this.ShowBattleState(10302, !isActor);
                    }
                    // Defence effects 30009 and 40009 reflect damage based on how far the attack
                    // magic is from defBaseDetackScore. Both are skipped when the two are equal.
                    if (num14 != defBaseDetackScore)
                    {
                        if (this.GetGongFaFEffect(30009, !isActor, ActorId2, 0))
                        {
                            this.SetDamage(isActor, 0, bpAnime, num29 * Mathf.Abs(defBaseDetackScore + (defBaseDetackScore - num14) * defBaseDefScore) / attackMaxPower, ActorId, ActorId2, num, false, true);
                        }
                        if (this.GetGongFaFEffect(40009, !isActor, ActorId2, 0))
                        {
                            this.SetDamage(isActor, 0, bpAnime, num29 * Mathf.Abs(25 + (defBaseDetackScore - num14) * 5) / attackMaxPower, ActorId, ActorId2, num, false, true);
                        }
                    }
                    this.AttackEndActorDoRun(!isActor);
                    this.SetDamage(!isActor, 0, bpAnime, num29, ActorId2, ActorId, num, true, true);
                }
                if (num24 > 0)
                {
                    int attackDef2 = BattleVaule.instance.GetAttackDef(isActor, ActorId, ActorId2, num4, 0, 1);
                    int num30 = Mathf.Max(num24 * Mathf.Clamp(attackMaxPower - attackDef2, minDamagePower, 200) / attackMaxPower * num2 / attackMaxPower, 1);
                    this.AI_SetDef(!isActor, attackDef2, 1);
                    if (num2 >= attackMaxPower)
                    {
                        num = this.mediumSize;
                        list5 = new List<string>(DateFile.instance.bodyInjuryDate[weaponId][12].Split(new char[]
                        {
                            '|'
                        }));
                        this.PlayAnimation(0, "H_004", false, !isActor, isActor && this.otherEnemyIndex != -1 || (!isActor && this.otherActorIndex != -1));
                    }
                    else
                    {
                        list5 = new List<string>(DateFile.instance.bodyInjuryDate[weaponId][11].Split(new char[]
                        {
                            '|'
                        }));
                        this.PlayAnimation(0, "H_003", false, !isActor, isActor && this.otherEnemyIndex != -1 || (!isActor && this.otherActorIndex != -1));
                    }
                    int bpAnime2 = int.Parse(list5[UnityEngine.Random.Range(0, list5.Count)]);
                    int num31 = num30;
                    if (flag7 && num31 > 0)
                    {
                        this.SetDamage(isActor, 1, bpAnime2, num31 * 60 / attackMaxPower, ActorId, ActorId2, num, false, true);
                        this.ShowBattleState(10304, !isActor);
                    }
                    if (num14 != defBaseDetackScore)
                    {
                        if (this.GetGongFaFEffect(30009, !isActor, ActorId2, 0))
                        {
                            this.SetDamage(isActor, 1, bpAnime2, num31 * Mathf.Abs(defBaseDetackScore + (defBaseDetackScore - num14) * defBaseDefScore) / attackMaxPower, ActorId, ActorId2, num, false, true);
                        }
                        if (this.GetGongFaFEffect(40009, !isActor, ActorId2, 0))
                        {
                            this.SetDamage(isActor, 1, bpAnime2, num31 * Mathf.Abs(25 + (defBaseDetackScore - num14) * 5) / attackMaxPower, ActorId, ActorId2, num, false, true);
                        }
                    }
                    this.AttackEndActorDoRun(!isActor);
                    this.SetDamage(!isActor, 1, bpAnime2, num31, ActorId2, ActorId, num, true, true);
                }
                DateFile.instance.PlayeBattleHitSE(int.Parse(DateFile.instance.GetItemDate(num4, 508, true)));
            }
        }
        else
        {
            //攻防无效
            if (num6 > 0)
            {
                base.StartCoroutine(this.UpdateDamageText(!isActor, 0, DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5003][2].Split(new char[]
                {
                    '|'
                })[num6 - 1], false), 1f, false));
            }
            // On a miss, the attack type picks the dodge animation: type 1 plays H_002, 2 plays
            // H_001, and 3 plays H_000. The message index num6-1 assumes num6 is 1..3.
            switch (num6)
            {
                case 1:
                    {
                        this.PlayAnimation(0, "H_002", false, !isActor, (isActor && this.otherEnemyIndex != -1) || (!isActor && this.otherActorIndex != -1));
                        break;
                    }
                case 2:
                    {
                        this.PlayAnimation(0, "H_001", false, !isActor, (isActor && this.otherEnemyIndex != -1) || (!isActor && this.otherActorIndex != -1));
                        break;
                    }
                case 3:
                    {
                        this.PlayAnimation(0, "H_000", false, !isActor, (isActor && this.otherEnemyIndex != -1) || (!isActor && this.otherActorIndex != -1));
                        if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == 301)
                        {
                            base.StartCoroutine(this.TeachingAttackDef(1.5f));
                            base.StartCoroutine(this.ShowSecondBattleEvent(1.5f));
                        }
                        break;
                    }
            }
            this.DefGongfaEffect(isActor, ActorId2, ActorId, num6, false, false);
            // A counter-attack and the effects 214 and 5214 apply only when the defender has no
            // switched-in other fighter.
            if ((isActor && this.otherEnemyIndex == -1) || (!isActor && this.otherActorIndex == -1))
            {
                this.DefGongFaAttack(isActor, num6);
                if (this.GetGongFaFEffect(214, !isActor, ActorId2, 0))
                {
                    this.UpdateMagic(isActor, -1800f);
                    this.UpdateStrength(isActor, -1800f);
                }
                if (this.GetGongFaFEffect(5214, !isActor, ActorId2, 0))
                {
                    this.UpdateMagic(!isActor, 1800f);
                    this.UpdateStrength(!isActor, 1800f);
                }
            }
        }
        if ((isActor && this.otherActorIndex == -1) || (!isActor && this.otherEnemyIndex == -1))
        {
            this.UpdateWeaponChangePower(isActor);
        }
    }

    private int SetGongFaNeedMagic(bool isActor, int gongFaId)
    {
        int num = this.ActorId(isActor, false);
        // Magic cost is a share of the 18000 gauge, reduced afterwards by the actor's field 1103
        // minus the discounts from equipped gongfa whose type matches. The result is clamped to
        // 0..18000.
        int num2 = 18000 * (DateFile.instance.GetGongFaUseNeed(num, gongFaId) * BattleVaule.instance.SetGongFaSpDamage(num, gongFaId) / attackMaxPower) / attackMaxPower;
        int num3 = int.Parse(DateFile.instance.GetActorDate(num, 1103, true));
        Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(num);
        for (int i = 0; i < actorEquipGongFa[0].Length; i++)
        {
            int num4 = actorEquipGongFa[0][i];
            if (num4 > 0)
            {
                int gongFaFTyp = DateFile.instance.GetGongFaFTyp(num, num4);
                if (gongFaFTyp >= 0 && gongFaFTyp != 2)
                {
                    int num5 = int.Parse(DateFile.instance.gongFaDate[num4][103 + gongFaFTyp]);
                    int num6 = int.Parse(DateFile.instance.gongFaFPowerDate[num5][4].Split(new char[]
                    {
                        '&'
                    })[1]);
                    if (num6 > 0)
                    {
                        int num7 = int.Parse(DateFile.instance.gongFaFPowerDate[num5][4].Split(new char[]
                        {
                            '&'
                        })[0]);
                        // A discount applies only when column 4 of the equipped gongfa's power
                        // entry, before the '&', equals this gongfa's column 4.
                        if (num7 == int.Parse(DateFile.instance.gongFaDate[gongFaId][4]))
                        {
                            num3 -= num6;
                        }
                    }
                }
            }
        }
        num2 = num2 * num3 / attackMaxPower;
        return Mathf.Clamp(num2, 0, 18000);
    }

    private int SetGongFaNeedStrength(bool isActor, int gongFaId)
    {
        int num = this.ActorId(isActor, false);
        int num2 = DateFile.instance.GetGongFaUseNeed(num, gongFaId);
        // Strength cost uses the part of the need that SetGongFaSpDamage does not assign to magic,
        // so magic and strength split one total.
        int num3 = 18000 * (num2 - num2 * BattleVaule.instance.SetGongFaSpDamage(num, gongFaId) / attackMaxPower) / attackMaxPower;
        int num4 = int.Parse(DateFile.instance.GetActorDate(num, 1104, true));
        Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(num);
        for (int i = 0; i < actorEquipGongFa[0].Length; i++)
        {
            int num5 = actorEquipGongFa[0][i];
            if (num5 > 0)
            {
                int gongFaFTyp = DateFile.instance.GetGongFaFTyp(num, num5);
                if (gongFaFTyp >= 0 && gongFaFTyp != 2)
                {
                    int num6 = int.Parse(DateFile.instance.gongFaDate[num5][103 + gongFaFTyp]);
                    int num7 = int.Parse(DateFile.instance.gongFaFPowerDate[num6][4].Split(new char[]
                    {
                        '&'
                    })[1]);
                    if (num7 > 0)
                    {
                        int num8 = int.Parse(DateFile.instance.gongFaFPowerDate[num6][4].Split(new char[]
                        {
                            '&'
                        })[0]);
                        if (num8 == int.Parse(DateFile.instance.gongFaDate[gongFaId][4]))
                        {
                            num4 -= num7;
                        }
                    }
                }
            }
        }
        num3 = num3 * num4 / attackMaxPower;
        return Mathf.Clamp(num3, 0, 18000);
    }

    private int GetGongFaMinRange(bool isActor, int weaponId, int gongFaId)
    {
        // Gongfa of kind 5 take their range from weapon 0 instead of the equipped weapon.
        int num = (int.Parse(DateFile.instance.gongFaDate[gongFaId][1]) != 5) ? BattleVaule.instance.GetWeaponMinRange(isActor, weaponId) : BattleVaule.instance.GetWeaponMinRange(isActor, 0);
        // Column 31 widens the range on both sides, minimum down and maximum up, in
        // defBaseDefScore steps. The result is clamped to [minDamagePower, 90].
        return Mathf.Clamp(num - int.Parse(DateFile.instance.gongFaDate[gongFaId][31]) / defBaseDefScore, minDamagePower, 90);
    }

    private int GetGongFaMaxRange(bool isActor, int weaponId, int gongFaId)
    {
        int num = (int.Parse(DateFile.instance.gongFaDate[gongFaId][1]) != 5) ? BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId) : BattleVaule.instance.GetWeaponMaxRange(isActor, 0);
        return Mathf.Clamp(num + int.Parse(DateFile.instance.gongFaDate[gongFaId][31]) / defBaseDefScore, minDamagePower, 90);
    }

    /// <summary>
    /// A gongfa can be used only when the fighter is idle: not defending, not doing another action,
    /// and with no gongfa queued or running. It also needs full strength, a range inside the
    /// window, the move costs, bug size and weapon grade the gongfa asks for, and every required
    /// cost in _costs that the weapon can also produce.
    /// </summary>
    private bool GongFaCanUse(bool isActor, int _gongFaId, Dictionary<int, int> _costs)
    {
        if (_gongFaId == 0 || this.gongFaPause)
        {
            return false;
        }
        int num = 0;
        int num2 = 0;
        bool flag = false;
        bool flag2 = false;
        if (isActor)
        {
            num = this.actorUseGongFaId;
            num2 = this.actorNeedUseGongFa;
            flag = this.actorIsDefing;
            flag2 = (this.actorDoingOtherTyp > 0 || this.actorDoOtherTyp > 0);
        }
        else
        {
            num = this.enemyUseGongFaId;
            num2 = this.enemyNeedUseGongFa;
            flag = this.enemyIsDefing;
            flag2 = (this.enemyDoingOtherTyp > 0 || this.enemyDoOtherTyp > 0);
        }
        if (flag2 || flag || num > 0 || num2 > 0)
        {
            return false;
        }
        if (!this.StrengthMax(isActor, _gongFaId))
        {
            return false;
        }
        int weaponId = this.GetWeaponId(isActor, -1, false);
        if (this.battleRange < this.GetGongFaMinRange(isActor, weaponId, _gongFaId) || this.battleRange > this.GetGongFaMaxRange(isActor, weaponId, _gongFaId))
        {
            return false;
        }
        // Gongfa of kind 1 are blocked while any move cost is pending.
        if (int.Parse(DateFile.instance.gongFaDate[_gongFaId][1]) == 1 && BattleVaule.instance.HaveMoveCost(isActor, true, false, true) > 0)
        {
            return false;
        }
        if ((isActor ? BattleVaule.instance.actorMoveCosts.Count : BattleVaule.instance.enemyMoveCosts.Count) < int.Parse(DateFile.instance.gongFaDate[_gongFaId][40]))
        {
            return false;
        }
        if ((isActor ? this.actorBugSize : this.enemyBugSize) < int.Parse(DateFile.instance.gongFaDate[_gongFaId][39]))
        {
            return false;
        }
        // The weapon-grade check applies only to weapons whose value 902 is not zero.
        if (int.Parse(DateFile.instance.GetItemDate(weaponId, 902, true)) != 0 && int.Parse(DateFile.instance.GetItemDate(weaponId, 901, true)) < int.Parse(DateFile.instance.gongFaDate[_gongFaId][38]))
        {
            return false;
        }
        List<int> list = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId));
        Dictionary<int, int> gongFaNeedCost = this.GetGongFaNeedCost(isActor, _gongFaId);
        List<int> list2 = new List<int>(gongFaNeedCost.Keys);
        for (int i = 0; i < list2.Count; i++)
        {
            int num3 = list2[i];
            int num4 = gongFaNeedCost[num3];
            if (!_costs.ContainsKey(num3) || _costs[num3] < num4 || !list.Contains(num3))
            {
                return false;
            }
        }
        return true;
    }
}
