using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour {
    private void UpdateDoOtherButton()
    {
        int num = ActorId(true, false);
        this.doHealSizeText.text = DateFile.instance.SetColoer((this.actorDoHealSize[num] > 0) ? 20003 : 20010, this.actorDoHealSize[num].ToString(), false);
        this.doRemovePoisonSizeText.text = DateFile.instance.SetColoer((this.actorDoRemovePoisonSize[num] > 0) ? 20003 : 20010, this.actorDoRemovePoisonSize[num].ToString(), false);
        // Side actions are offered only during battle while no technique is queued or in use and
        // no other action is pending or running.
        bool flag = this.battleGo && this.actorNeedUseGongFa == 0 && this.actorUseGongFaId == 0 && this.actorDoOtherTyp == 0 && this.actorDoingOtherTyp == 0;
        this.doHealButton.interactable = (flag && this.actorDoHealSize[num] > 0);
        this.doRemovePoisonButton.interactable = (flag && this.actorDoRemovePoisonSize[num] > 0);
        // Fleeing also needs the battle to allow it and a range of at least 90.
        this.battlerRunButton.interactable = (flag && this.actorBattleCanRun && this.battleRange >= 90);
        this.actorOtherDoBar.gameObject.SetActive(this.actorDoingOtherTyp > 0);
        this.enemyOtherDoBar.gameObject.SetActive(this.enemyDoingOtherTyp > 0);
    }

    private void UpdateActorDo(bool isActor)
    {
        if (isActor)
        {
            if (this.actorDoingOtherTyp > 0)
            {
                // A flee (type 4) is cancelled as soon as the range closes to minDamagePower or
                // less. The timer and power are cleared so it cannot complete later.
                if (this.actorDoingOtherTyp == 4 && this.battleRange <= minDamagePower)
                {
                    this.ShowBattleState(10004, isActor);
                    this.actorDoingOtherTyp = 0;
                    this.actorDoOtherPower = 0;
                    this.actorDoOtherTime = 0f;
                    this.actorDoOtherMaxTime = 0;
                    this.ClearAllAnimation(isActor, false, -1);
                    this.PlayAnimation(0, "C_008", false, isActor, false);
                    return;
                }
                // Progress is counted in ticks scaled by the time scale, so the max time is
                // measured in ticks and not in seconds.
                this.actorDoOtherTime += 1f * Time.timeScale;
                // A max time of 0 would give a NaN or infinite fill, so a side action is expected
                // to start with a positive max time.
                this.actorOtherDoBar.fillAmount = this.actorDoOtherTime / (float)this.actorDoOtherMaxTime;
                if (this.actorDoOtherTime >= (float)this.actorDoOtherMaxTime)
                {
                    switch (this.actorDoingOtherTyp)
                    {
                        case 1:
                            this.DoHeal(isActor, this.actorDoOtherPower, true, true);
                            break;
                        case 2:
                            this.DoRemovePoison(isActor, this.actorDoOtherPower, true);
                            break;
                        case 3:
                            this.DoRage(isActor, this.actorDoOtherPower);
                            break;
                        // A finished flee ends the battle at once. The early return skips the
                        // reset below because the battle is already over.
                        case 4:
                            // The arguments to BattleEnd differ by side: the player fleeing passes
                            // (false, 1) and the enemy fleeing passes (true, 2).
                            this.BattleEnd(false, 1);
                            return;
                    }
                    this.actorDoingOtherTyp = 0;
                    this.actorDoOtherPower = 0;
                    this.actorDoOtherTime = 0f;
                    this.actorDoOtherMaxTime = 0;
                    this.ClearAllAnimation(isActor, false, -1);
                    this.PlayAnimation(0, "C_008", false, isActor, false);
                    return;
                }
            }
        }
        else if (this.enemyDoingOtherTyp > 0)
        {
            if (this.enemyDoingOtherTyp == 4 && this.battleRange <= minDamagePower)
            {
                this.ShowBattleState(10004, isActor);
                this.enemyDoingOtherTyp = 0;
                this.enemyDoOtherPower = 0;
                this.enemyDoOtherTime = 0f;
                this.enemyDoOtherMaxTime = 0;
                this.ClearAllAnimation(isActor, false, -1);
                this.PlayAnimation(0, "C_008", false, isActor, false);
                return;
            }
            this.enemyDoOtherTime += 1f * Time.timeScale;
            this.enemyOtherDoBar.fillAmount = this.enemyDoOtherTime / (float)this.enemyDoOtherMaxTime;
            if (this.enemyDoOtherTime >= (float)this.enemyDoOtherMaxTime)
            {
                switch (this.enemyDoingOtherTyp)
                {
                    case 1:
                        this.DoHeal(isActor, this.enemyDoOtherPower, true, true);
                        break;
                    case 2:
                        this.DoRemovePoison(isActor, this.enemyDoOtherPower, true);
                        break;
                    case 3:
                        this.DoRage(isActor, this.enemyDoOtherPower);
                        break;
                    case 4:
                        this.BattleEnd(true, 2);
                        return;
                }
                this.enemyDoingOtherTyp = 0;
                this.enemyDoOtherPower = 0;
                this.enemyDoOtherTime = 0f;
                this.enemyDoOtherMaxTime = 0;
                this.ClearAllAnimation(isActor, false, -1);
                this.PlayAnimation(0, "C_008", false, isActor, false);
            }
        }
    }

    private void AttackEndActorDoRun(bool isActor)
    {
        // When an attack ends, an enemy flee is interrupted only if StartBattle's useFirstTyp is
        // 4. This runs separately from the range check in UpdateActorDo.
        if (!isActor && StartBattle.instance.useFirstTyp == 4 && this.enemyDoingOtherTyp == 4)
        {
            this.ShowBattleState(10004, false);
            this.enemyDoingOtherTyp = 0;
            this.enemyDoOtherPower = 0;
            this.enemyDoOtherTime = 0f;
            this.enemyDoOtherMaxTime = 0;
            this.ClearAllAnimation(false, false, -1);
            this.PlayAnimation(0, "C_008", false, false, false);
        }
    }

    private void DoHeal(bool isActor, int power, bool showState = true, bool poison = true)
    {
        if (showState)
        {
            this.ShowBattleState(10006, isActor);
        }
        int num = this.ActorId(isActor, false);
        bool flag = false;
        bool flag2 = false;
        // The keys are copied into a list first because ChangeBattleInjury may change the
        // dictionary while the loop runs.
        List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[num].Keys);
        if (power > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                int index = list[i];
                // Column 1 of the injury data marks one injury kind and column 2 the other. An
                // injury with both set counts only as the first kind.
                if (int.Parse(DateFile.instance.injuryDate[index][1]) > 0)
                {
                    flag = true;
                }
                else if (int.Parse(DateFile.instance.injuryDate[index][2]) > 0)
                {
                    flag2 = true;
                }
            }
        }
        // Poison effect type 4 changes healing of the first kind and type 5 the second kind. Each
        // is looked up only if such an injury exists and power is positive; otherwise the raw
        // power is used.
        int power2 = flag ? this.SetPoisonEffect(isActor, num, 4, power, poison) : power;
        int power3 = flag2 ? this.SetPoisonEffect(isActor, num, 5, power, poison) : power;
        for (int j = 0; j < list.Count; j++)
        {
            int num2 = list[j];
            // Injuries are reduced by the adjusted power of their kind. The sign is negated
            // because ChangeBattleInjury adds to the value.
            this.ChangeBattleInjury(num, num2, -((int.Parse(DateFile.instance.injuryDate[num2][1]) > 0) ? power2 : power3));
        }
        this.UpdateActorHpSpBar(0, isActor, true, false);
    }

    private void DoRemovePoison(bool isActor, int power, bool showState = true)
    {
        if (showState)
        {
            this.ShowBattleState(10007, isActor);
        }
        int num = this.ActorId(isActor, false);
        for (int i = 0; i < 6; i++)
        {
            // Each of the 6 poison kinds is cleared in proportion to power out of attackMaxPower
            // times that kind's maximum. Example: a max of 600 with power at half of
            // attackMaxPower removes 300. Values never go below 0.
            int num2 = ActorMenu.instance.MaxPoison(num, i) * power / BattleSystem.attackMaxPower;
            DateFile.instance.battleActorsPoisons[num][i] = Mathf.Max(DateFile.instance.battleActorsPoisons[num][i] - num2, 0);
        }
        this.UpdatePoisonIcon(isActor, -1, 0);
    }

    private void DoRage(bool isActor, int power)
    {
        this.ShowBattleState(10008, isActor);
        // Rage restores magic and strength alike by power / attackMaxPower of 18000. Example: half
        // power gives 9000 of each.
        this.UpdateMagic(isActor, 18000 * power / BattleSystem.attackMaxPower);
        this.UpdateStrength(isActor, 18000 * power / BattleSystem.attackMaxPower);
    }

    private void DefGongFaAttack(bool isActor, int defTyp)
    {
        int num = this.ActorId(!isActor, false);
        if (isActor)
        {
            int num2 = BattleVaule.instance.enemyDefGongFa[0];
            if (num2 == 0)
            {
                return;
            }
            // Column 51 gives the counter-attack strength of the enemy's active defensive
            // technique, computed for the enemy side.
            int num3 = BattleVaule.instance.SetGongFaValue(!isActor, num, true, num2, 51, -1);
            // The counter fires only if the technique yields a positive value, its duration is
            // still running, the current range is within its reach (column 55 divided by
            // defBaseDefScore), and it has a positive entry in one of the two columns picked by
            // defTyp. Failing any of these leaves the attack uncountered.
            if (num3 <= 0 || BattleVaule.instance.enemyDefGongFa[1] <= 0 || this.battleRange > int.Parse(DateFile.instance.gongFaDate[num2][55]) / BattleSystem.defBaseDefScore || (float.Parse(DateFile.instance.gongFaDate[num2][44 + defTyp]) <= 0f && float.Parse(DateFile.instance.gongFaDate[num2][47 + defTyp]) <= 0f))
            {
                return;
            }
            // The re-attack flag is set before StartAttack so the attack that follows is handled
            // as a counter rather than a normal turn.
            this.enemyReAttack = true;
            this.StartAttack(!isActor, num3, true);
            this.DefGongfaEffect(isActor, num, this.ActorId(isActor, true), 0, true, false);
        }
        else
        {
            int num4 = BattleVaule.instance.actorDefGongFa[0];
            if (num4 == 0)
            {
                return;
            }
            int num5 = BattleVaule.instance.SetGongFaValue(!isActor, num, true, num4, 51, -1);
            if (num5 <= 0 || BattleVaule.instance.actorDefGongFa[1] <= 0 || this.battleRange > int.Parse(DateFile.instance.gongFaDate[num4][55]) / BattleSystem.defBaseDefScore || (float.Parse(DateFile.instance.gongFaDate[num4][44 + defTyp]) <= 0f && float.Parse(DateFile.instance.gongFaDate[num4][47 + defTyp]) <= 0f))
            {
                return;
            }
            this.actorReAttack = true;
            this.StartAttack(!isActor, num5, true);
            this.DefGongfaEffect(isActor, num, this.ActorId(isActor, true), 0, true, false);
        }
    }

    private int DefGongFaDetack(bool isActor, int typ)
    {
        int result = 0;
        int[] array = isActor ? BattleVaule.instance.actorDefGongFa : BattleVaule.instance.enemyDefGongFa;
        // Returns 0 when no technique is set (id 0) or its duration has run out.
        if (array[0] == 0 || array[1] <= 0)
        {
            return result;
        }
        // Column 52 + typ picks the reduction value for this attack type. The value only counts
        // when the range is inside the technique's reach; otherwise the result stays 0.
        int num = BattleVaule.instance.SetGongFaValue(isActor, this.ActorId(isActor, false), true, array[0], 52 + typ, -1);
        if (num > 0 && this.battleRange <= int.Parse(DateFile.instance.gongFaDate[array[0]][55]) / BattleSystem.defBaseDefScore)
        {
            result = num;
        }
        return result;
    }

    private void SetBattlerDefGongFa(int gongFaId, int rund, bool isActor)
    {
        if (isActor)
        {
            this.actorDefRangeText.text = "";
            // Slot layout is {technique id, remaining duration, effect id}. UpdateDefGongFaRund
            // counts slot 1 down and clears the whole array once it reaches zero.
            BattleVaule.instance.actorDefGongFa = new int[]
            {
                gongFaId,
                rund,
                this.GetDefEffectId(this.ActorId(isActor, false), gongFaId)
            };
            // A duration of zero or less means the defence is being removed. The array is then
            // reset to three zeros, the panel shrinks away and the idle animation plays again.
            if (BattleVaule.instance.actorDefGongFa[1] > 0)
            {
                // Reach is stored in column 55 in defBaseDefScore units. Dividing gives range
                // units, and the label shows it divided by 10, so a reach of 35 reads "2.0~3.5".
                int num = int.Parse(DateFile.instance.gongFaDate[gongFaId][55]) / BattleSystem.defBaseDefScore;
                if (num > 0)
                {
                    // The label is highlighted only while the current range lies between
                    // minDamagePower and the reach; otherwise it gets the muted colour.
                    this.actorDefRangeText.text = DateFile.instance.SetColoer((this.battleRange >= minDamagePower && this.battleRange <= num) ? 20008 : 20010, string.Format("{0}~{1}", "2.0", ((float)num / 10f).ToString("f1")), false);
                }
                this.actorDefGongFaIcon.sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[gongFaId][98])];
                for (int i = 0; i < this.actorDefGongFaBar.Length; i++)
                {
                    this.actorDefGongFaBar[i].fillAmount = 0.5f;
                }
                // SetUpdate(true) makes the tween ignore the time scale, so the panel still
                // animates while the battle is paused or slowed.
                this.actorDefGongFa.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                return;
            }
            BattleVaule.instance.actorDefGongFa = new int[3];
            this.actorDefGongFa.transform.DOScale(new Vector3(0f, 0f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
            this.ClearAllAnimation(isActor, false, -1);
            this.PlayAnimation(0, "C_008", false, isActor, false);
            return;
        }
        else
        {
            this.enemyDefRangeText.text = "";
            BattleVaule.instance.enemyDefGongFa = new int[]
            {
                gongFaId,
                rund,
                this.GetDefEffectId(this.ActorId(isActor, false), gongFaId)
            };
            if (BattleVaule.instance.enemyDefGongFa[1] > 0)
            {
                int num2 = int.Parse(DateFile.instance.gongFaDate[gongFaId][55]) / BattleSystem.defBaseDefScore;
                if (num2 > 0)
                {
                    this.enemyDefRangeText.text = DateFile.instance.SetColoer((this.battleRange >= minDamagePower && this.battleRange <= num2) ? 20008 : 20010, string.Format("{0}~{1}", "2.0", ((float)num2 / 10f).ToString("f1")), false);
                }
                this.enemyDefGongFaIcon.sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[gongFaId][98])];
                for (int j = 0; j < this.enemyDefGongFaBar.Length; j++)
                {
                    this.enemyDefGongFaBar[j].fillAmount = 0.5f;
                }
                this.enemyDefGongFa.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
                return;
            }
            BattleVaule.instance.enemyDefGongFa = new int[3];
            this.enemyDefGongFa.transform.DOScale(new Vector3(0f, 0f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
            this.ClearAllAnimation(isActor, false, -1);
            this.PlayAnimation(0, "C_008", false, isActor, false);
            return;
        }
    }

    private void UpdateDefGongFaRund(bool isActor)
    {
        if (isActor)
        {
            if (BattleVaule.instance.actorDefGongFa[0] != 0 && BattleVaule.instance.actorDefGongFa[1] > 0)
            {
                this.actorIsDefing = true;
                float defGongFaRund = BattleVaule.instance.GetDefGongFaRund(BattleVaule.instance.actorDefGongFa[0]);
                // Each tick takes 10000 times the time scale off the remaining duration, so a
                // faster game speed ends the defence sooner and a paused game (scale 0) freezes
                // it.
                BattleVaule.instance.actorDefGongFa[1] -= Convert.ToInt32(Time.timeScale * 10000f);
                for (int i = 0; i < this.actorDefGongFaBar.Length; i++)
                {
                    // The fill runs from 0.25 when no time is left up to 0.5 at full duration, so
                    // both bars sit in the middle band of their images. Example: 5000 left of a
                    // 10000 round gives 0.25 + 0.25 * 0.5 = 0.375.
                    this.actorDefGongFaBar[i].fillAmount = 0.25f + 0.25f * (float)(BattleVaule.instance.actorDefGongFa[1] / defGongFaRund);
                }
                if (BattleVaule.instance.actorDefGongFa[1] <= 0)
                {
                    // The defence has expired. Passing 0, 0 clears the slots and hides the panel,
                    // and the return skips the flag reset, so the defending flag stays true until
                    // the next tick.
                    this.SetBattlerDefGongFa(0, 0, true);
                    return;
                }
            }
            else
            {
                this.actorIsDefing = false;
            }
        }
        else if (BattleVaule.instance.enemyDefGongFa[0] != 0 && BattleVaule.instance.enemyDefGongFa[1] > 0)
        {
            this.enemyIsDefing = true;
            float defGongFaRund2 = BattleVaule.instance.GetDefGongFaRund(BattleVaule.instance.enemyDefGongFa[0]);
            BattleVaule.instance.enemyDefGongFa[1] -= Convert.ToInt32(Time.timeScale * 10000f);
            for (int j = 0; j < this.enemyDefGongFaBar.Length; j++)
            {
                this.enemyDefGongFaBar[j].fillAmount = 0.25f + 0.25f * (float)(BattleVaule.instance.enemyDefGongFa[1] / defGongFaRund2);
            }
            if (BattleVaule.instance.enemyDefGongFa[1] <= 0)
            {
                this.SetBattlerDefGongFa(0, 0, false);
                return;
            }
        }
        else
        {
            this.enemyIsDefing = false;
        }
    }

    private void ShowGongFaDef(bool isActor, int gongFaId)
    {
        // A random helper from the other side within defBaseDetackScore may be chosen to step in.
        // An empty list leaves the previous index unchanged.
        List<int> list = new List<int>(this.HelpBattlers(!isActor, BattleSystem.defBaseDetackScore));
        if (isActor)
        {
            for (int i = 0; i < 3; i++)
            {
                // Message 5002 holds six '|'-separated labels. The attacker's column uses entries
                // 0-2 and the defender's 3-5, so the columns swap depending on who attacks, and
                // the arrows are flipped to match.
                this.actorValueName[i].text = DateFile.instance.massageDate[5002][0].Split(new char[]
                {
                    '|'
                })[i];
                this.enemyValueName[i].text = DateFile.instance.massageDate[5002][0].Split(new char[]
                {
                    '|'
                })[i + 3];
                this.valueArorr[i].rectTransform.localScale = new Vector3(-1f, 1f, 1f);
            }
            this.actorUseGongFaPower = 0;
            if (list.Count > 0)
            {
                this.otherEnemyIndex = list[UnityEngine.Random.Range(0, list.Count)];
            }
        }
        else
        {
            for (int j = 0; j < 3; j++)
            {
                this.actorValueName[j].text = DateFile.instance.massageDate[5002][0].Split(new char[]
                {
                    '|'
                })[j + 3];
                this.enemyValueName[j].text = DateFile.instance.massageDate[5002][0].Split(new char[]
                {
                    '|'
                })[j];
                this.valueArorr[j].rectTransform.localScale = new Vector3(1f, 1f, 1f);
            }
            this.enemyUseGongFaPower = 0;
            if (list.Count > 0)
            {
                this.otherActorIndex = list[UnityEngine.Random.Range(0, list.Count)];
            }
        }
        this.actorEve = 0;
        this.actorRel = 0;
        this.actorBol = 0;
        this.enemyEve = 0;
        this.enemyRel = 0;
        this.enemyBol = 0;
        this.actorTeamEve = 0;
        this.actorTeamRel = 0;
        this.actorTeamBol = 0;
        this.enemyTeamEve = 0;
        this.enemyTeamRel = 0;
        this.enemyTeamBol = 0;
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        int num6 = 0;
        // Techniques of type 5 in column 1 use no weapon, so weapon id 0 is passed.
        int weaponId = (int.Parse(DateFile.instance.gongFaDate[gongFaId][1]) != 5) ? this.GetWeaponId(isActor, -1, false) : 0;
        int num7 = this.ActorId(!isActor, true);
        int num8 = this.ActorId(isActor, false);
        // The base wait before the values update. It grows by moveRunTime if a helper has to walk
        // in.
        this.teamActionWaitTime = 0.6f;
        int startTeam = isActor ? 1 : 2;
        int endTeam = isActor ? 2 : 1;
        if (isActor)
        {
            this.SetActorTeamAction(startTeam, endTeam, isActor, true);
        }
        else
        {
            this.SetEnemyTeamAction(startTeam, endTeam, isActor, true);
        }
        // The last argument picks the defence kind: 5 pairs with attack kind 603, 4 with 602 and 3
        // with 601. Each defence is read from the defender's side.
        int deferDefuse = BattleVaule.instance.GetDeferDefuse(!isActor, num7, true, 5, 0);
        int num9 = BattleVaule.instance.SetGongFaValue(isActor, num8, true, gongFaId, 603, weaponId);
        // Team bonuses scale the team value by action stars, converted from attackMaxPower units
        // into defBaseDefScore units. Example: a team value of 100 with 2 stars, defBaseDefScore
        // 100 and attackMaxPower 10000 gives 100 * 2 * 100 / 10000 = 2.
        int num10 = this.actorTeamEve * this.GetActionStar(true, startTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        int num11 = this.enemyTeamEve * this.GetActionStar(false, endTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        if (isActor)
        {
            num6 = deferDefuse + this.enemyLuck;
            // An attack value of -1 means the technique has no value of this kind. The panel then
            // shows the placeholder text, and the stored value is set to defence plus
            // defBaseDefScore so the attacker's side still exceeds the defence by a fixed amount.
            num = ((num9 != -1) ? (num9 + this.actorLuck) : -1);
            this.enemyEve = deferDefuse + num11 + this.enemyLuck;
            this.actorEve = ((num9 != -1) ? (num9 + num10 + this.actorLuck) : (this.enemyEve + BattleSystem.defBaseDefScore));
        }
        else
        {
            num = deferDefuse + this.actorLuck;
            num6 = ((num9 != -1) ? (num9 + this.enemyLuck) : -1);
            this.actorEve = deferDefuse + num10 + this.actorLuck;
            this.enemyEve = ((num9 != -1) ? (num9 + num11 + this.enemyLuck) : (this.actorEve + BattleSystem.defBaseDefScore));
        }
        int deferDefuse2 = BattleVaule.instance.GetDeferDefuse(!isActor, num7, true, 4, 0);
        int num12 = BattleVaule.instance.SetGongFaValue(isActor, num8, true, gongFaId, 602, weaponId);
        int num13 = this.actorTeamRel * this.GetActionStar(true, startTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        int num14 = this.enemyTeamRel * this.GetActionStar(false, endTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        if (isActor)
        {
            num5 = deferDefuse2 + this.enemyLuck;
            num2 = ((num12 != -1) ? (num12 + this.actorLuck) : -1);
            this.enemyRel = deferDefuse2 + num14 + this.enemyLuck;
            this.actorRel = ((num12 != -1) ? (num12 + num13 + this.actorLuck) : (this.enemyRel + BattleSystem.defBaseDefScore));
        }
        else
        {
            num2 = deferDefuse2 + this.actorLuck;
            num5 = ((num12 != -1) ? (num12 + this.enemyLuck) : -1);
            this.actorRel = deferDefuse2 + num13 + this.actorLuck;
            this.enemyRel = ((num12 != -1) ? (num12 + num14 + this.enemyLuck) : (this.actorRel + BattleSystem.defBaseDefScore));
        }
        int deferDefuse3 = BattleVaule.instance.GetDeferDefuse(!isActor, num7, true, 3, 0);
        int num15 = BattleVaule.instance.SetGongFaValue(isActor, num8, true, gongFaId, 601, weaponId);
        int num16 = this.actorTeamBol * this.GetActionStar(true, startTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        int num17 = this.enemyTeamBol * this.GetActionStar(false, endTeam) * BattleSystem.defBaseDefScore / BattleSystem.attackMaxPower;
        if (isActor)
        {
            num4 = deferDefuse3 + this.enemyLuck;
            num3 = ((num15 != -1) ? (num15 + this.actorLuck) : -1);
            this.enemyBol = deferDefuse3 + num17 + this.enemyLuck;
            this.actorBol = ((num15 != -1) ? (num15 + num16 + this.actorLuck) : (this.enemyBol + BattleSystem.defBaseDefScore));
        }
        else
        {
            num3 = deferDefuse3 + this.actorLuck;
            num4 = ((num15 != -1) ? (num15 + this.enemyLuck) : -1);
            this.actorBol = deferDefuse3 + num16 + this.actorLuck;
            this.enemyBol = ((num15 != -1) ? (num15 + num17 + this.enemyLuck) : (this.actorBol + BattleSystem.defBaseDefScore));
        }
        // The panel pops from 5x scale down to 1x while every Graphic fades in from alpha 0 over
        // 0.1 s.
        this.attAndDefValueWindow.transform.localScale = new Vector3(5f, 5f, 1f);
        this.attAndDefValueWindow.SetActive(true);
        this.attAndDefValueWindow.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutQuad);
        Component[] componentsInChildren = this.attAndDefValueWindow.GetComponentsInChildren<Component>();
        for (int k = 0; k < componentsInChildren.Length; k++)
        {
            Component component = componentsInChildren[k];
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0f, 0f, false);
                (component as Graphic).CrossFadeAlpha(1f, 0.1f, false);
            }
        }
        this.actorStrValueText.text = ((num3 != -1) ? num3.ToString() : DateFile.instance.massageDate[303][2]);
        this.actorRelValueText.text = ((num2 != -1) ? num2.ToString() : DateFile.instance.massageDate[303][2]);
        this.actorEveValueText.text = ((num != -1) ? num.ToString() : DateFile.instance.massageDate[303][2]);
        this.enemyStrValueText.text = ((num4 != -1) ? num4.ToString() : DateFile.instance.massageDate[303][2]);
        this.enemyRelValueText.text = ((num5 != -1) ? num5.ToString() : DateFile.instance.massageDate[303][2]);
        this.enemyEveValueText.text = ((num6 != -1) ? num6.ToString() : DateFile.instance.massageDate[303][2]);
        // The raw, unboosted defence and hit values are passed to the AI setters before team
        // bonuses are applied.
        this.AI_SetBolDef(!isActor, deferDefuse3);
        this.AI_SetBolHit(isActor, num15);
        this.AI_SetRelDef(!isActor, deferDefuse2);
        this.AI_SetRelHit(isActor, num12);
        this.AI_SetEveDef(!isActor, deferDefuse);
        this.AI_SetEveHit(isActor, num9);
        if (isActor)
        {
            if (this.otherEnemyIndex != -1)
            {
                this.teamActionWaitTime += BattleSystem.moveRunTime;
                this.BattlerIn(true, !isActor, this.otherEnemyIndex, -1);
            }
        }
        else if (this.otherActorIndex != -1)
        {
            this.teamActionWaitTime += BattleSystem.moveRunTime;
            this.BattlerIn(true, !isActor, this.otherActorIndex, -1);
        }
        // The panel first shows base values. Team-boosted totals appear only after the wait, once
        // any helper has arrived.
        base.StartCoroutine(this.AttAndDefValueChange(isActor, this.teamActionWaitTime, num3, num2, num, num4, num5, num6, num16, num13, num10, num17, num14, num11));
        // The technique starts 0.6 s after the values update. A wind-up face animation comes first
        // unless column 95 holds C_006, which delays the attack by another 0.1 s.
        float num18 = this.teamActionWaitTime + 0.6f;
        if (DateFile.instance.gongFaDate[gongFaId][95] != "C_006")
        {
            base.StartCoroutine(this.UseGongFaStartTime(num18, isActor, gongFaId));
            num18 += 0.1f;
        }
        base.StartCoroutine(this.UseGongFaTime(num18, isActor, gongFaId));
    }

    private IEnumerator AttAndDefValueChange(bool isActor, float waitTime, int aBaseStr, int aBaseRel, int aBaseEve, int eBaseStr, int eBaseRel, int eBaseEve, int aStr, int aRel, int aEve, int eStr, int eRel, int eEve)
    {
        yield return new WaitForSeconds(waitTime);
        int num = aBaseStr;
        int num2 = aBaseRel;
        int num3 = aBaseEve;
        int num4 = eBaseStr;
        int num5 = eBaseRel;
        int num6 = eBaseEve;
        int num7 = aStr;
        int num8 = aRel;
        int num9 = aEve;
        int num10 = eStr;
        int num11 = eRel;
        int num12 = eEve;
        if (isActor)
        {
            this.ShowActorAttAndDefValue(num, num2, num3, num7, num8, num9);
        }
        else
        {
            this.ShowEnemyAttAndDefValue(num4, num5, num6, num10, num11, num12);
        }
        yield break;
    }

    private void ShowActorAttAndDefValue(int aBaseStr, int aBaseRel, int aBaseEve, int aStr, int aRel, int aEve)
    {
        // Bonuses are shown only for kinds the attacker has (not -1) and only when positive. The
        // text pops to 1.8x and settles back over moveRunTime.
        if (aBaseStr != -1 && aStr > 0)
        {
            this.actorStrValueText.text = DateFile.instance.SetColoer(20005, (aBaseStr + aStr).ToString(), false);
            this.actorStrValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.actorStrValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        if (aBaseRel != -1 && aRel > 0)
        {
            this.actorRelValueText.text = DateFile.instance.SetColoer(20005, (aBaseRel + aRel).ToString(), false);
            this.actorRelValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.actorRelValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        if (aBaseEve != -1 && aEve > 0)
        {
            this.actorEveValueText.text = DateFile.instance.SetColoer(20005, (aBaseEve + aEve).ToString(), false);
            this.actorEveValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.actorEveValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
    }

    private void ShowEnemyAttAndDefValue(int eBaseStr, int eBaseRel, int eBaseEve, int eStr, int eRel, int eEve)
    {
        if (eBaseStr != -1 && eStr > 0)
        {
            this.enemyStrValueText.text = DateFile.instance.SetColoer(20005, (eBaseStr + eStr).ToString(), false);
            this.enemyStrValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.enemyStrValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        if (eBaseRel != -1 && eRel > 0)
        {
            this.enemyRelValueText.text = DateFile.instance.SetColoer(20005, (eBaseRel + eRel).ToString(), false);
            this.enemyRelValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.enemyRelValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        if (eBaseEve != -1 && eEve > 0)
        {
            this.enemyEveValueText.text = DateFile.instance.SetColoer(20005, (eBaseEve + eEve).ToString(), false);
            this.enemyEveValueText.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.enemyEveValueText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), BattleSystem.moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
    }

#if false // copied from another code base (AI_StartChangeRange, SetBattleFaceAnimation, maxRange/minRange/failRange, ShowGongFaDmRune, BuildData, NAudioType...); UseGongFaStartTime/UseGongFaTime (BattleSystem.TimingCoroutines.cs) do this work
    private IEnumerator GongFaGoReady(bool isActor, int gongFaId, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.SetBattleFaceAnimation((!isActor) ? this.actorAnimation : this.enemyAnimation, "AI_006");
        yield break;
    }

    private IEnumerator GongFaGo(bool isActor, int gongFaId, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.AI_StartChangeRange(isActor, gongFaId, 0, 0, true, 0);
        if (isActor)
        {
            // On the player's turn, each kind where the player's value beats the enemy's, or falls
            // short by no more than failRange, triggers a range shift by the AI. The target depends
            // on the distance left to minRange and maxRange, using steps of 20 or 2.
            if (this.GongFaInRange(this.actorBol, this.enemyBol))
            {
                if (BattleSystem.attackMaxPower - this.actorUseGongFaPower >= 500)
                {
                    if (BattleSystem.maxRange - this.battleRange >= 20)
                    {
                        if (BattleSystem.minRange - 2 >= this.battleRange)
                        {
                            this.AI_StartChangeRange(isActor, gongFaId, 0, BattleSystem.minRange, false, 0);
                        }
                        else
                        {
                            this.AI_StartChangeRange(isActor, gongFaId, 0, 2, false, 0);
                        }
                    }
                    else
                    {
                        this.AI_StartChangeRange(isActor, gongFaId, 0, -20, false, 0);
                    }
                }
                else
                {
                    this.AI_StartChangeRange(isActor, gongFaId, 0, -500, false, 0);
                }
            }
            if (this.GongFaInRange(this.actorEve, this.enemyEve))
            {
                if (this.battleRange - BattleSystem.minRange >= 20)
                {
                    if (BattleSystem.maxRange - this.battleRange >= 20)
                    {
                        if (BattleSystem.minRange - 2 >= this.battleRange)
                        {
                            this.AI_StartChangeRange(isActor, gongFaId, 0, BattleSystem.minRange, false, 1);
                        }
                        else
                        {
                            this.AI_StartChangeRange(isActor, gongFaId, 0, -20, false, 1);
                        }
                    }
                    else
                    {
                        this.AI_StartChangeRange(isActor, gongFaId, 0, 20, false, 1);
                    }
                }
                else
                {
                    this.AI_StartChangeRange(isActor, gongFaId, 0, -20, false, 1);
                }
            }
            if (this.GongFaInRange(this.actorRel, this.enemyRel))
            {
                if (this.battleRange - BattleSystem.minRange >= 20)
                {
                    if (BattleSystem.maxRange - this.battleRange >= 20)
                    {
                        this.AI_StartChangeRange(isActor, gongFaId, 0, BattleSystem.maxRange, false, 2);
                    }
                    else
                    {
                        this.AI_StartChangeRange(isActor, gongFaId, 0, -20, false, 2);
                    }
                }
                else
                {
                    this.AI_StartChangeRange(isActor, gongFaId, 0, 20, false, 2);
                }
            }
        }
        base.StartCoroutine(this.ChangGongFaRange(isActor, gongFaId, 0.8f));
        yield break;
    }

    private IEnumerator ChangGongFaRange(bool isActor, int gongFaId, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.ShowGongFaDmRune(isActor, gongFaId, 0, 0f, false, true);
        // After the exchange the fighters are pushed back inside minRange..maxRange, with 20 of
        // margin when they were outside it, or otherwise placed at whichever bound lies on their
        // side of minDamagePower.
        if (this.battleRange > minDamagePower && this.battleRange > BattleSystem.maxRange)
        {
            this.BattlerIn(false, isActor, -1, this.battleRange - BattleSystem.maxRange - 20);
        }
        else if (this.battleRange < minDamagePower && this.battleRange < BattleSystem.minRange)
        {
            this.BattlerIn(false, isActor, -1, this.battleRange - BattleSystem.minRange + 20);
        }
        else if (this.battleRange < minDamagePower)
        {
            this.BattlerIn(false, isActor, -1, BattleSystem.minRange);
        }
        else
        {
            this.BattlerIn(false, isActor, -1, BattleSystem.maxRange);
        }
        yield return new WaitForSeconds(BattleSystem.moveRunTime + 0.1f);
        this.ShowAttAndDefValueOver();
        // This is captured before range recovery because recovery moves battleRange and the later
        // close-in step needs the earlier position.
        bool flag = this.battleRange > minDamagePower;
        this.BattleRangeRecover(false, 0);
        yield return new WaitForSeconds(0.2f);
        // Result 1 applies the full hit: the attacker closes to minDamagePower when it was farther
        // away, then force, side effects and the first hurt level follow in 0.1 s steps.
        if (BattleVaule.instance.GetAttAndDefValueInRange(1, this.actorBol, this.actorRel, this.actorEve, this.enemyBol, this.enemyRel, this.enemyEve))
        {
            this.ShowGongFaDmRune(isActor, gongFaId, 0, 0.1f, false, false);
            float num;
            if (flag)
            {
                this.BattlerIn(false, isActor, -1, minDamagePower);
                num = BattleSystem.moveRunTime + 0.2f;
            }
            else
            {
                num = 0.1f;
            }
            yield return new WaitForSeconds(num);
            this.UpdateAttForce(isActor, 0, 0);
            yield return new WaitForSeconds(0.1f);
            this.UpdateAttackOtherEffect(this.gongFaDetackAttackOtherEffect, isActor, 1);
            yield return new WaitForSeconds(0.1f);
            this.UpdateAttackOtherEffect(this.gongFaAttackGetHarm, isActor, 1);
            yield return new WaitForSeconds(0.1f);
            this.UpdateAttackOtherEffect(this.actorGongFaHurt[1], isActor, 1);
        }
        else
        {
            // Otherwise the attack is partly or fully blocked. Level 2 is tested before 3, and 1
            // is used when neither holds. The defender plays the block animation and the matching
            // hurt effect.
            int num2 = 1;
            if (BattleVaule.instance.GetAttAndDefValueInRange(2, this.actorBol, this.actorRel, this.actorEve, this.enemyBol, this.enemyRel, this.enemyEve))
            {
                num2 = 2;
            }
            else if (BattleVaule.instance.GetAttAndDefValueInRange(3, this.actorBol, this.actorRel, this.actorEve, this.enemyBol, this.enemyRel, this.enemyEve))
            {
                num2 = 3;
            }
            this.ShowGongFaDmRune(isActor, gongFaId, num2, 0.1f, false, false);
            this.UpdateAttForce(isActor, 0, 0);
            this.AudioPlay(BuildData._instance.petPlayer, NAudioType.PetBODef, this.battleGameObject.transform.Find("GongFaNum_0/GongFaDmContent/GongFaDmContent_" + num2).transform.position);
            this.PlayAnimation(1, "C_007", false, !isActor, false);
            this.effectList.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(isActor ? 1 : 5, "AI_001", false);
            this.PlayEffectLayer(null, isActor, false);
            yield return new WaitForSeconds(0.2f);
            this.UpdateAttackOtherEffect(this.actorGongFaHurt[num2], isActor, 1);
        }
        yield return new WaitForSeconds(0.3f);
        // All three attack sound types are stopped before the turn passes, so none carry over into
        // the next exchange.
        this.AudioStop(BuildData._instance.petPlayer, NAudioType.PetBOAtt);
        this.AudioStop(BuildData._instance.petPlayer, NAudioType.PetBOBlend);
        this.AudioStop(BuildData._instance.petPlayer, NAudioType.PetBODef);
        this.TurnEnemyAttack(isActor);
        yield break;
    }

    private bool GongFaInRange(int value1, int value2)
    {
        // Returns true when value1 is greater than value2, or short of it by no more than
        // failRange.
        return value1 > value2 || value2 - BattleSystem.failRange <= value1;
    }
#endif
}
