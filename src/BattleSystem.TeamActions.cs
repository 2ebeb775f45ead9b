/*
 * Runs the side battlers of a fight: it picks weapon-dependent skill animations, resolves a
 * defence-type check for the skill in use, ticks team action cooldowns, assigns team actions to
 * ready members and lets a team member step in to attack. Cooldowns live in teamActorActionCd and
 * teamEnemyActionCd, where 20000 means just used and 0 means ready. UpdateBattlerTeamActionCd
 * lowers them, SetActorTeamAction and SetEnemyTeamAction give an action to members at 0, and
 * RestTeamAction clears spent actions and sets them back to 20000. UpdateBattlerIn builds random
 * attack time per member; when it crosses a threshold, BattlerInAttack brings that member in, and
 * OtherAttack calls OtherBattlerAttack 0.6s later. Most team loops start at index 1 and leave slot
 * 0 alone.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Image = UnityEngine.UI.Image;
using RectTransform = UnityEngine.RectTransform;
using Text = UnityEngine.UI.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// Reads column 96 of the skill row, drops the "S_" prefix and parses the rest as a number, so
    /// that column must be numeric after the prefix or int.Parse throws. Two codes swap with each
    /// other depending on field 5 of the side's current weapon. The second test checks the original
    /// number, not the rewritten string, so a swap made by the first test is never undone. For
    /// example, "S_130801" with a weapon whose field 5 is 4 returns "S_130301".
    /// </summary>
    private string GetGongFaUseAnimation(bool isActor, int gongFaId)
    {
        string str = DateFile.instance.gongFaDate[gongFaId][96];
        int weaponId = GetWeaponId(isActor, -1, false);
        int num = int.Parse(str.Replace("S_", ""));
        if (num == 130801 && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 4)
        {
            str = "S_130301";
        }
        if (num == 130301 && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 12)
        {
            str = "S_130801";
        }
        return str;
    }

    /// <summary>
    /// Appends the add suffix to column 95 of the skill row, unless that column is exactly "C_006",
    /// which comes back bare. The two weapon swaps test the current text, but they need different
    /// field 5 values (4 and 12), so a result swapped by the first test cannot match the second.
    /// For example, with add "_1", "C_1308_1" and weapon field 5 equal to 4 gives "C_1303_1".
    /// </summary>
    private string GetGongFaStartAnimation(bool isActor, int gongFaId, string add)
    {
        int weaponId = GetWeaponId(isActor, -1, false);
        string text = (!(DateFile.instance.gongFaDate[gongFaId][95] == "C_006")) ? (DateFile.instance.gongFaDate[gongFaId][95] + add) : "C_006";
        if (text == "C_1308" + add && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 4)
        {
            text = "C_1303" + add;
        }
        if (text == "C_1303" + add && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 12)
        {
            text = "C_1308" + add;
        }
        return text;
    }
    private void ActionEventDefWindow(bool isActor, int defTyp)
    {
        // The skill in use on the acting side gives the power bonus from column 610 + defTyp,
        // which is 611, 612 or 613 for defTyp 1 to 3.
        int id = (!isActor) ? enemyNowUseingGongFa : actorNowUseingGongFa;
        int weaponId = GetWeaponId(isActor, -1, false);
        int num = int.Parse(DateFile.instance.gongFaDate[id][610 + defTyp]);
        bool flag = false;
        // The check passes only when the acting side's stat for this defTyp is strictly greater
        // than the opponent's, so a tie fails. defTyp 1 compares Bol, 2 compares Rel and 3
        // compares Eve. Any other defTyp leaves flag false.
        switch (defTyp)
        {
            case 1:
                flag = ((!isActor) ? (enemyBol > actorBol) : (actorBol > enemyBol));
                break;
            case 2:
                flag = ((!isActor) ? (enemyRel > actorRel) : (actorRel > enemyRel));
                break;
            case 3:
                flag = ((!isActor) ? (enemyEve > actorEve) : (actorEve > enemyEve));
                break;
        }
        // Distance bounds are inclusive. If battleRange is outside them, the check fails whatever
        // the stats say, and a separate message is shown.
        bool flag2 = battleRange < GetGongFaMinRange(isActor, weaponId, id) || battleRange > GetGongFaMaxRange(isActor, weaponId, id);
        if (flag2)
        {
            flag = false;
        }
        // On success the column value is added to this side's skill power and passed to
        // ActionGongFaDamage.
        if (flag)
        {
            if (isActor)
            {
                actorUseGongFaPower += num;
            }
            else
            {
                enemyUseGongFaPower += num;
            }
            ActionGongFaDamage(isActor, num);
        }
        else
        {
            if (flag2)
            {
                // The out-of-range message appears over the opposing side, with damage 0.
                string text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5003][4], false);
                StartCoroutine(this.UpdateDamageText(!isActor, 0, text, 1f, false));
            }
            else
            {
                // The failure text is the defTyp-th '|'-separated entry of the message, so that
                // entry needs at least three parts.
                string text2 = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5003][2].Split(new char[]
                {
                    '|'
                })[defTyp - 1], false);
                StartCoroutine(this.UpdateDamageText(!isActor, 0, text2, 1f, false));
                switch (defTyp)
                {
                    case 1:
                        // Plays the hit animation on the opposing side. The last argument is true
                        // when that side has a helper index set.
                        PlayAnimation(0, "H_002", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                        break;
                    case 2:
                        PlayAnimation(0, "H_001", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                        break;
                    case 3:
                        PlayAnimation(0, "H_000", false, !isActor, (isActor && otherEnemyIndex != -1) || (!isActor && otherActorIndex != -1));
                        break;
                }
                // Applies the failed defence effect, with the opposing battler as the first actor
                // and this side's second actor id.
                DefGongfaEffect(isActor, ActorId(!isActor, false), ActorId(isActor, true), defTyp, false, false);
            }
        }
        // This block runs whether the check passed or failed, so the power display always updates
        // after a check.
        Text text3 = (!isActor) ? this.enemyGongFaPowerText : this.actorGongFaPowerText;
        int num2 = (!isActor) ? this.enemyUseGongFaPower : this.actorUseGongFaPower;
        if (isActor)
        {
            // Pops the power backdrop to 1.8x over 0.1s, then eases it back to 1x over moveRunTime
            // once that 0.1s has passed.
            this.actorGongFaPowerBack.DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.actorGongFaPowerBack.DOScale(new Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        else
        {
            this.enemyGongFaPowerBack.DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.enemyGongFaPowerBack.DOScale(new Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(Ease.OutBack);
        }
        // The colour follows the current power: 20002 at zero or below, 20009 at attackMaxPower or
        // above, 20003 otherwise. The label is the entry at power / defBaseDefScore (integer
        // division) in the '|' list, so the list needs an entry for every reachable quotient. For
        // example, with power 250 and defBaseDefScore 100, entry 2 is shown.
        text3.text = DateFile.instance.SetColoer((num2 <= 0) ? 20002 : ((num2 >= attackMaxPower) ? 20009 : 20003), DateFile.instance.massageDate[8][4].Split(new char[]
        {
            '|'
        })[num2 / defBaseDefScore], false);
        // The text grows to 3x after a 0.1s delay and shrinks back after moveTime, so the two
        // tweens overlap only if moveTime is short.
        text3.GetComponent<RectTransform>().DOScale(new Vector3(3f, 3f, 1f), 0.1f).SetDelay(0.1f).SetEase(Ease.OutBack);
        text3.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), moveRunTime).SetDelay(moveTime).SetEase(Ease.OutBack);
        if (!flag)
        {
            // Shown only when the check failed. defTyp 1 to 3 map to states defDefScore through
            // defDefScore + 2.
            ShowBattleState(defDefScore + defTyp - 1, !isActor);
        }
    }


    /// <summary>
    /// Adds up the star values of ready team members (cooldown at or below 0) for action type typ,
    /// keeping kind-1 and kind-2 stars in separate totals. It returns the absolute difference, so
    /// the result is never negative. For example, members with stars (1,3) and (2,2) give |3 - 2| =
    /// 1. Entries whose value is 0 or less, or whose kind is not 1 or 2, count for nothing.
    /// </summary>
    private int GetActionStar(bool isActor, int typ)
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        if (isActor)
        {
            // Player slots with a negative battler id count as empty and are skipped.
            for (int i = 1; i < DateFile.instance.actorBattlerIdDate.Count; i++)
            {
                if (DateFile.instance.actorBattlerIdDate[i] >= 0 && this.teamActorActionCd[i] <= 0f)
                {
                    int[] array = ActorMenu.instance.SetTeamActorStar(DateFile.instance.actorBattlerIdDate[i], typ);
                    if (array[1] > 0)
                    {
                        if (array[0] == 1)
                        {
                            num2 += array[1];
                        }
                        else if (array[0] == 2)
                        {
                            num3 += array[1];
                        }
                    }
                }
            }
            num = Mathf.Abs(num2 - num3);
        }
        else
        {
            // The enemy loop is capped by both the enemy team object count and the enemy id list
            // count, and it has no negative-id check.
            for (int j = 1; j < StartBattle.instance.enemyTeamBattler.Length; j++)
            {
                if (j < DateFile.instance.enemyBattlerIdDate.Count && this.teamEnemyActionCd[j] <= 0f)
                {
                    int[] array2 = ActorMenu.instance.SetTeamActorStar(DateFile.instance.enemyBattlerIdDate[j], typ);
                    if (array2[1] > 0)
                    {
                        if (array2[0] == 1)
                        {
                            num2 += array2[1];
                        }
                        else if (array2[0] == 2)
                        {
                            num3 += array2[1];
                        }
                    }
                }
            }
            num = Mathf.Abs(num2 - num3);
        }
        return num;
    }

    /// <summary>
    /// Lowers each active team member's action cooldown by its speed, scaled by skill effects. Dead
    /// members are pinned at 20000, so their mask stays full.
    /// </summary>
    private void UpdateBattlerTeamActionCd(bool isActor)
    {
        // The scale starts at attackMaxPower. This side's effect 229 raises it by
        // defBaseDetackScore and the opponent's effect 5229 lowers it by the same amount, so both
        // together cancel.
        int num = attackMaxPower;
        if (GetGongFaFEffect(229, isActor, ActorId(isActor, false), 0))
        {
            num += defBaseDetackScore;
        }
        if (GetGongFaFEffect(5229, !isActor, ActorId(!isActor, false), 0))
        {
            num -= defBaseDetackScore;
        }
        if (isActor)
        {
            for (int i = 1; i < this.teamActors.Length; i++)
            {
                if (this.teamActors[i].activeSelf)
                {
                    // Multiplying before dividing keeps integer precision. For example, a speed of
                    // 30 with a scale of 1.5 × attackMaxPower gives 45 per call, and fractions are
                    // truncated.
                    int num2 = BattleVaule.instance.GetActionCdSpeed(isActor, DateFile.instance.actorBattlerIdDate[i]) * num / attackMaxPower;
                    // The amount removed is multiplied by Time.timeScale, and the result is
                    // floored at 0, where the member counts as ready.
                    this.teamActorActionCd[i] = ((!BattlerIsDead(isActor, i)) ? Mathf.Max(0f, this.teamActorActionCd[i] - num2 * Time.timeScale) : 20000f);
                    UpdateTeamActorActionCd(i, true);
                }
            }
        }
        else
        {
            for (int j = 1; j < this.teamEnemys.Length; j++)
            {
                if (this.teamEnemys[j].activeSelf)
                {
                    int num3 = BattleVaule.instance.GetActionCdSpeed(isActor, DateFile.instance.enemyBattlerIdDate[j]) * num / attackMaxPower;
                    this.teamEnemyActionCd[j] = ((!BattlerIsDead(isActor, j)) ? Mathf.Max(0f, this.teamEnemyActionCd[j] - num3 * Time.timeScale) : 20000f);
                    UpdateTeamEnemyActionCd(j, true);
                }
            }
        }
    }

    /// <summary>
    /// Picks the icon sprite from the member's action type, which is used as an index into
    /// battleTeamActionIcon. The mask fill is cooldown / 20000, clamped to 0..1, so a cooldown of
    /// 5000 shows 0.25. Passing false sets the fill at once instead of tweening it over
    /// baseLoopTime. That matters because SetActorTeamAction checks fillAmount directly.
    /// </summary>
    private void UpdateTeamActorActionCd(int index, bool doFillamoutn = true)
    {
        this.teamActorActionIcon[index].sprite = GetSprites.instance.battleTeamActionIcon[this.teamActorActionTyp[index]];
        if (doFillamoutn)
        {
            this.teamActorActionCdMask[index].DOFillAmount(Mathf.Clamp(this.teamActorActionCd[index] / 20000f, 0f, 1f), baseLoopTime).SetEase(Ease.Linear);
            return;
        }
        this.teamActorActionCdMask[index].fillAmount = Mathf.Clamp(this.teamActorActionCd[index] / 20000f, 0f, 1f);
    }

    /// <summary>
    /// Enemy mirror of UpdateTeamActorActionCd, using the enemy icon, type and mask arrays.
    /// </summary>
    private void UpdateTeamEnemyActionCd(int index, bool doFillamoutn = true)
    {
        this.teamEnemyActionIcon[index].sprite = GetSprites.instance.battleTeamActionIcon[this.teamEnemyActionTyp[index]];
        if (doFillamoutn)
        {
            this.teamEnemyActionCDMask[index].DOFillAmount(Mathf.Clamp(this.teamEnemyActionCd[index] / 20000f, 0f, 1f), baseLoopTime).SetEase(Ease.Linear);
            return;
        }
        this.teamEnemyActionCDMask[index].fillAmount = Mathf.Clamp(this.teamEnemyActionCd[index] / 20000f, 0f, 1f);
    }

    /// <summary>
    /// Clears every team member whose cooldown reached 0 while holding a non-zero action. Its
    /// action goes back to 0, its cooldown restarts at 20000 and its mask is filled at once.
    /// Members with action 0 stay ready, and inactive objects are left alone.
    /// </summary>
    private void RestTeamAction()
    {
        // The loop is bounded by the cooldown array but indexes teamActors and the icon arrays, so
        // those must be at least as long.
        for (int i = 1; i < this.teamActorActionCd.Length; i++)
        {
            if (this.teamActors[i].activeInHierarchy && this.teamActorActionCd[i] <= 0f && this.teamActorActionTyp[i] != 0)
            {
                this.teamActorActionTyp[i] = 0;
                this.teamActorActionCd[i] = 20000f;
                UpdateTeamActorActionCd(i, false);
                // Shrinks the cleared icon to half size.
                this.teamActorActionIcon[i].GetComponent<RectTransform>().DOScale(new Vector3(0.5f, 0.5f, 1f), 0.1f).SetEase(Ease.OutBack);
            }
        }
        for (int j = 1; j < this.teamEnemyActionCd.Length; j++)
        {
            if (this.teamEnemys[j].activeInHierarchy && this.teamEnemyActionCd[j] <= 0f && this.teamEnemyActionTyp[j] != 0)
            {
                this.teamEnemyActionTyp[j] = 0;
                this.teamEnemyActionCd[j] = 20000f;
                UpdateTeamEnemyActionCd(j, false);
                this.teamEnemyActionIcon[j].GetComponent<RectTransform>().DOScale(new Vector3(0.5f, 0.5f, 1f), 0.1f).SetEase(Ease.InOutBack);
            }
        }
    }

    /// <summary>
    /// Gives actorTyp to each ready player team member: a valid id, no current action, a fully
    /// drained mask and a cooldown at or below 0. The member keeps the action only if it has a star
    /// for type 1 (when isActor) or type 2 (otherwise). Those members add up their values into
    /// three totals, which are turned into actorTeamEve, actorTeamRel and actorTeamBol.
    /// </summary>
    private void SetActorTeamAction(int actorTyp, int enemyTyp, bool isActor, bool newAction = false)
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        for (int i = 1; i < this.teamActorActionCd.Length; i++)
        {
            // The mask must also read 0. Because the mask is tweened, a member whose cooldown just
            // hit 0 waits until the fill animation finishes.
            if (DateFile.instance.actorBattlerIdDate[i] >= 0 && this.teamActorActionTyp[i] == 0 && this.teamActorActionCdMask[i].fillAmount <= 0f && this.teamActorActionCd[i] <= 0f)
            {
                // Set first, then reset to 0 below if the star test fails.
                this.teamActorActionTyp[i] = actorTyp;
                int id = DateFile.instance.actorBattlerIdDate[i];
                if (isActor)
                {
                    // When isActor, base attributes 2, 5 and 0 feed the Eve, Rel and Bol totals in
                    // that order.
                    int[] array = ActorMenu.instance.SetTeamActorStar(id, 1);
                    if (array[1] > 0)
                    {
                        num += DateFile.instance.BaseAttr(id, 2, 0);
                        num2 += DateFile.instance.BaseAttr(id, 5, 0);
                        num3 += DateFile.instance.BaseAttr(id, 0, 0);
                    }
                    else
                    {
                        this.teamActorActionTyp[i] = 0;
                    }
                }
                else
                {
                    int[] array2 = ActorMenu.instance.SetTeamActorStar(id, 2);
                    if (array2[1] > 0)
                    {
                        // When not isActor, GetDeferDefuse values 5, 4 and 3 feed the same three
                        // totals instead.
                        num += BattleVaule.instance.GetDeferDefuse(true, id, true, 5, 0);
                        num2 += BattleVaule.instance.GetDeferDefuse(true, id, true, 4, 0);
                        num3 += BattleVaule.instance.GetDeferDefuse(true, id, true, 3, 0);
                    }
                    else
                    {
                        this.teamActorActionTyp[i] = 0;
                    }
                }
                if (this.teamActorActionTyp[i] != 0)
                {
                    UpdateTeamActorActionCd(i, false);
                    // teamActionWaitTime delays the pop, so each newly assigned icon animates 0.5s
                    // after the previous one. The field is not reset here and is shared with
                    // SetEnemyTeamAction, so enemy icons queue after the player's.
                    this.teamActorActionIcon[i].GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetDelay(this.teamActionWaitTime).SetEase(Ease.OutBack);
                    this.teamActorActionIcon[i].GetComponent<RectTransform>().DOScale(new Vector3(baseBackSize, baseBackSize, 1f), moveRunTime).SetDelay(this.teamActionWaitTime + 0.1f).SetEase(Ease.OutBack);
                    // The label stays "×0" when the member has no star for actorTyp. Otherwise it
                    // shows the star count, coloured by its kind.
                    string power = "×0";
                    int[] array3 = ActorMenu.instance.SetTeamActorStar(id, actorTyp);
                    if (array3[1] > 0)
                    {
                        power = DateFile.instance.SetColoer((array3[0] == 1) ? 20005 : 20010, "×" + array3[1], false);
                    }
                    StartCoroutine(this.MakeActionIcon(this.teamActionWaitTime, this.teamActorActionIcon[i].gameObject, this.teamActorActionIcon[i].transform, this.battlerActor, power));
                    this.teamActionWaitTime += 0.5f;
                }
            }
        }
        // If no member added anything, the previous team totals are left as they were.
        if (num > 0 || num2 > 0 || num3 > 0)
        {
            // On the attribute path, this side's effect 233 raises the scale and the opponent's
            // 5233 lowers it. On the defence path the pair is 206 and 5206. For example, an Eve
            // total of 100 at the base scale stays 100.
            int num4 = attackMaxPower;
            if (isActor)
            {
                if (GetGongFaFEffect(233, true, ActorId(true, false), 0))
                {
                    num4 += defBaseDetackScore;
                }
                if (GetGongFaFEffect(5233, false, ActorId(false, false), 0))
                {
                    num4 -= defBaseDetackScore;
                }
            }
            else
            {
                if (GetGongFaFEffect(206, true, ActorId(true, false), 0))
                {
                    num4 += defBaseDetackScore;
                }
                if (GetGongFaFEffect(5206, false, ActorId(false, false), 0))
                {
                    num4 -= defBaseDetackScore;
                }
            }
            this.actorTeamEve = num * num4 / attackMaxPower;
            this.actorTeamRel = num2 * num4 / attackMaxPower;
            this.actorTeamBol = num3 * num4 / attackMaxPower;
        }
        // Chains to the enemy side with newAction false, so the two methods call each other at
        // most once.
        if (newAction)
        {
            SetEnemyTeamAction(actorTyp, enemyTyp, isActor, false);
        }
    }

    /// <summary>
    /// Enemy mirror of SetActorTeamAction, with the roles reversed. When isActor, enemy members
    /// need a type-2 star and add defence values. Otherwise they need a type-1 star and add base
    /// attributes. Results go to enemyTeamEve, enemyTeamRel and enemyTeamBol.
    /// </summary>
    private void SetEnemyTeamAction(int actorTyp, int enemyTyp, bool isActor, bool newAction = false)
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        for (int i = 1; i < this.teamEnemyActionCd.Length; i++)
        {
            // The bound on the id list count stands in for the player side's negative-id test.
            if (i < DateFile.instance.enemyBattlerIdDate.Count && this.teamEnemyActionTyp[i] == 0 && this.teamEnemyActionCDMask[i].fillAmount <= 0f && this.teamEnemyActionCd[i] <= 0f)
            {
                this.teamEnemyActionTyp[i] = enemyTyp;
                int id = DateFile.instance.enemyBattlerIdDate[i];
                if (isActor)
                {
                    int[] array = ActorMenu.instance.SetTeamActorStar(id, 2);
                    if (array[1] > 0)
                    {
                        num += BattleVaule.instance.GetDeferDefuse(false, id, true, 5, 0);
                        num2 += BattleVaule.instance.GetDeferDefuse(false, id, true, 4, 0);
                        num3 += BattleVaule.instance.GetDeferDefuse(false, id, true, 3, 0);
                    }
                    else
                    {
                        this.teamEnemyActionTyp[i] = 0;
                    }
                }
                else
                {
                    int[] array2 = ActorMenu.instance.SetTeamActorStar(id, 1);
                    if (array2[1] > 0)
                    {
                        num += DateFile.instance.BaseAttr(id, 2, 0);
                        num2 += DateFile.instance.BaseAttr(id, 5, 0);
                        num3 += DateFile.instance.BaseAttr(id, 0, 0);
                    }
                    else
                    {
                        this.teamEnemyActionTyp[i] = 0;
                    }
                }
                if (this.teamEnemyActionTyp[i] != 0)
                {
                    UpdateTeamEnemyActionCd(i, false);
                    this.teamEnemyActionIcon[i].GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetDelay(this.teamActionWaitTime).SetEase(Ease.InOutBack);
                    this.teamEnemyActionIcon[i].GetComponent<RectTransform>().DOScale(new Vector3(baseBackSize, baseBackSize, 1f), moveRunTime).SetDelay(this.teamActionWaitTime + 0.1f).SetEase(Ease.OutBack);
                    string power = "×0";
                    int[] array3 = ActorMenu.instance.SetTeamActorStar(id, enemyTyp);
                    if (array3[1] > 0)
                    {
                        power = DateFile.instance.SetColoer((array3[0] == 1) ? 20005 : 20010, "×" + array3[1], false);
                    }
                    StartCoroutine(this.MakeActionIcon(this.teamActionWaitTime, this.teamEnemyActionIcon[i].gameObject, this.teamEnemyActionIcon[i].transform, this.battlerEnemy, power));
                    this.teamActionWaitTime += 0.5f;
                }
            }
        }
        if (num > 0 || num2 > 0 || num3 > 0)
        {
            int num4 = attackMaxPower;
            // Effects are read from the opposite side compared with the player method. Whichever
            // side is on the defence path gains from its own 206 and loses from the opponent's
            // 5206. The attribute path uses 233 and 5233 the same way.
            if (isActor)
            {
                if (GetGongFaFEffect(206, false, ActorId(false, false), 0))
                {
                    num4 += defBaseDetackScore;
                }
                if (GetGongFaFEffect(5206, true, ActorId(true, false), 0))
                {
                    num4 -= defBaseDetackScore;
                }
            }
            else
            {
                if (GetGongFaFEffect(233, false, ActorId(false, false), 0))
                {
                    num4 += defBaseDetackScore;
                }
                if (GetGongFaFEffect(5233, true, ActorId(true, false), 0))
                {
                    num4 -= defBaseDetackScore;
                }
            }
            this.enemyTeamEve = num * num4 / attackMaxPower;
            this.enemyTeamRel = num2 * num4 / attackMaxPower;
            this.enemyTeamBol = num3 * num4 / attackMaxPower;
        }
        // Chains back to the player side with newAction false, which stops further recursion.
        if (newAction)
        {
            SetActorTeamAction(actorTyp, enemyTyp, isActor, false);
        }
    }

    /// <summary>
    /// Spawns a copy of the action icon at the battler, fades it in, and slides it left until x
    /// reaches -100. It then waits 0.5s and destroys the copy.
    /// </summary>
    private IEnumerator MakeActionIcon(float waitTime, GameObject actionIcon, Transform holder, Transform battler, string power)
    {
        // waitTime is the stagger handed over from teamActionWaitTime.
        yield return new WaitForSeconds(waitTime);
        GameObject icon = Instantiate(actionIcon);
        icon.transform.SetParent(holder);
        icon.transform.position = battler.position;
        icon.transform.localScale = new Vector3(1f, 1f, 1f);
        icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        icon.GetComponent<Image>().DOFade(1f, 0.5f).SetEase(Ease.InOutQuad);
        icon.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        Text component = icon.transform.Find("Text").GetComponent<Text>();
        component.DOFade(1f, 0.5f).SetEase(Ease.InOutQuad);
        component.color = new Color(0f, 0f, 0f, 0f);
        component.text = power;
        icon.transform.DOScale(new Vector3(2f, 2f, 1f), 0.1f).SetDelay(0.1f).SetEase(Ease.InOutQuad);
        icon.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetDelay(0.5f).SetEase(Ease.InOutQuad);
        while (icon.GetComponent<RectTransform>().anchoredPosition.x > -100f)
        {
            // Each fixed step moves the icon 600 × fixedDeltaTime units left. At a 0.02s step that
            // is 12 units, so it passes -100 on the ninth step (-96 after eight, -108 after nine).
            icon.GetComponent<RectTransform>().anchoredPosition = icon.GetComponent<RectTransform>().anchoredPosition + Vector2.left * 100f * 300f * Time.fixedDeltaTime * 0.02f;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(icon);
        yield break;
    }


    /// <summary>
    /// Decides whether a team member steps into the fight. Each living, eligible member builds
    /// attack and defence time by chance. The first one whose attack time reaches the threshold
    /// while the main attack gauge is in a middle band attacks with a weapon that fits the current
    /// range.
    /// </summary>
    private void UpdateBattlerIn(bool isActor)
    {
        int id = ActorId(isActor, false);
        // The threshold is the side's maximum help time. Effect 267 on this side scales it by
        // defBaseDetackScore / attackMaxPower.
        int num = (!isActor) ? maxEnemyHelpTime : maxActorHelpTime;
        if (GetGongFaFEffect(267, isActor, id, 0))
        {
            num = num * defBaseDetackScore / attackMaxPower;
        }
        if (isActor)
        {
            // Only one helper can be in at a time.
            if (otherActorInBattle)
            {
                return;
            }
            for (int i = 1; i < this.teamActors.Length; i++)
            {
                if (!this.BattlerIsDead(isActor, i))
                {
                    int num2 = DateFile.instance.actorBattlerIdDate[i];
                    // Members whose actor field 11 is 3 or lower never step in, and neither do
                    // members for whom BattlerIsDanger is true.
                    if (int.Parse(DateFile.instance.GetActorDate(num2, 11, false)) <= 3)
                    {
                        continue;
                    }
                    if (this.BattlerIsDanger(num2))
                    {
                        continue;
                    }
                    int[] array = ActorMenu.instance.SetTeamActorStar(num2, 1);
                    int[] array2 = ActorMenu.instance.SetTeamActorStar(num2, 2);
                    // The chance of gaining attack time is (minDamagePower + resource 3) out of
                    // attackMaxPower. Effect 5301 on this side scales it by 150 / attackMaxPower.
                    // For example, with attackMaxPower 100 and a value of 30, Random.Range(0, 100)
                    // is below 30 for 30 of its 100 outcomes.
                    int num3 = minDamagePower + ActorMenu.instance.GetActorResources(num2)[3];
                    if (GetGongFaFEffect(5301, isActor, id, 0))
                    {
                        num3 = num3 * 150 / attackMaxPower;
                    }
                    int num4 = minDamagePower + ActorMenu.instance.GetActorResources(num2)[4];
                    if (GetGongFaFEffect(301, isActor, id, 0))
                    {
                        num4 = num4 * 150 / attackMaxPower;
                    }
                    int actionCdSpeed = BattleVaule.instance.GetActionCdSpeed(isActor, num2);
                    // The gain factor is minDamagePower × (1 + star count) when the star kind is
                    // positive, and plain minDamagePower otherwise.
                    int num5 = (array[0] <= 0) ? minDamagePower : (minDamagePower + minDamagePower * array[1]);
                    int num6 = (array2[0] <= 0) ? minDamagePower : (minDamagePower + minDamagePower * array2[1]);
                    // actionCdSpeed * num5 / attackMaxPower is integer division, done before the
                    // float multiply by timeScale, so small products truncate to 0.
                    this.actorBattlerAttackTime[i] += ((Random.Range(0, attackMaxPower) >= num3) ? 0f : (actionCdSpeed * num5 / attackMaxPower * Time.timeScale));
                    // Defence time accumulates here but is not read anywhere in this method.
                    this.actorBattlerDefTime[i] += ((Random.Range(0, attackMaxPower) >= num4) ? 0f : (actionCdSpeed * num6 / attackMaxPower * Time.timeScale));
                    // The main attack gauge as a value out of attackMaxPower, with the divisor
                    // floored at 1 to avoid division by zero.
                    int num7 = (int)this.actorAttackTime * attackMaxPower / Mathf.Max(this.actorMaxAttackTime, 1);
                    // The player side accepts a gauge up to and including 80. The enemy side needs
                    // it strictly below 80.
                    if (this.actorBattlerAttackTime[i] >= (float)num && num7 >= minDamagePower && num7 <= 80)
                    {
                        List<int> list = new List<int>();
                        List<int> list2 = new List<int>();
                        for (int j = 0; j < 3; j++)
                        {
                            // Equipment slots 301 to 303 give the weapon ids. Ids of 0 or less
                            // count as empty, and each weapon is kept only if battleRange is
                            // within its inclusive range.
                            int num8 = int.Parse(DateFile.instance.GetActorDate(num2, 301 + j, false));
                            if (num8 > 0)
                            {
                                int weaponMinRange = BattleVaule.instance.GetWeaponMinRange(isActor, num8);
                                int weaponMaxRange = BattleVaule.instance.GetWeaponMaxRange(isActor, num8);
                                if (this.battleRange >= weaponMinRange && this.battleRange <= weaponMaxRange)
                                {
                                    list.Add(num8);
                                }
                            }
                            // The slot indices 0 to 2 themselves are also tested as weapon ids.
                            // They fill a fallback list that is used only when no equipped weapon
                            // fits.
                            int weaponMinRange2 = BattleVaule.instance.GetWeaponMinRange(isActor, j);
                            int weaponMaxRange2 = BattleVaule.instance.GetWeaponMaxRange(isActor, j);
                            if (this.battleRange >= weaponMinRange2 && this.battleRange <= weaponMaxRange2)
                            {
                                list2.Add(j);
                            }
                        }
                        if (list.Count > 0)
                        {
                            for (int k = 0; k < this.teamActors.Length; k++)
                            {
                                // Every member loses 20 attack time, clamped between 0 and the
                                // threshold minus minDamagePower, so no one else is left at the
                                // threshold. The chosen member is then zeroed.
                                this.actorBattlerAttackTime[k] = Mathf.Clamp(this.actorBattlerAttackTime[k] - 20f, 0f, (float)(num - minDamagePower));
                            }
                            this.actorBattlerAttackTime[i] = 0f;
                            BattlerInAttack(isActor, i, list[Random.Range(0, list.Count)]);
                            // Returning here lets at most one helper enter per call.
                            return;
                        }
                        if (list2.Count > 0)
                        {
                            for (int l = 0; l < this.teamActors.Length; l++)
                            {
                                this.actorBattlerAttackTime[l] = Mathf.Clamp(this.actorBattlerAttackTime[l] - 20f, 0f, (float)(num - minDamagePower));
                            }
                            this.actorBattlerAttackTime[i] = 0f;
                            BattlerInAttack(isActor, i, list2[Random.Range(0, list2.Count)]);
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            if (otherEnemyInBattle)
            {
                return;
            }
            // Enemy mirror of the player branch.
            for (int m = 1; m < this.teamEnemys.Length; m++)
            {
                if (!this.BattlerIsDead(isActor, m))
                {
                    int num9 = DateFile.instance.enemyBattlerIdDate[m];
                    if (int.Parse(DateFile.instance.GetActorDate(num9, 11, false)) <= 3)
                    {
                        continue;
                    }
                    if (this.BattlerIsDanger(num9))
                    {
                        continue;
                    }
                    int[] array3 = ActorMenu.instance.SetTeamActorStar(num9, 1);
                    int[] array4 = ActorMenu.instance.SetTeamActorStar(num9, 2);
                    int num10 = minDamagePower + ActorMenu.instance.GetActorResources(num9)[3];
                    if (GetGongFaFEffect(5301, isActor, id, 0))
                    {
                        num10 = num10 * 150 / attackMaxPower;
                    }
                    int num11 = minDamagePower + ActorMenu.instance.GetActorResources(num9)[4];
                    if (GetGongFaFEffect(301, isActor, id, 0))
                    {
                        num11 = num11 * 150 / attackMaxPower;
                    }
                    int actionCdSpeed2 = BattleVaule.instance.GetActionCdSpeed(isActor, num9);
                    int num12 = (array3[0] <= 0) ? minDamagePower : (minDamagePower + minDamagePower * array3[1]);
                    int num13 = (array4[0] <= 0) ? minDamagePower : (minDamagePower + minDamagePower * array4[1]);
                    this.enemyBattlerAttackTime[m] += ((Random.Range(0, attackMaxPower) >= num10) ? 0f : (actionCdSpeed2 * num12 / attackMaxPower * Time.timeScale));
                    this.enemyBattlerDefTime[m] += ((Random.Range(0, attackMaxPower) >= num11) ? 0f : (actionCdSpeed2 * num13 / attackMaxPower * Time.timeScale));
                    int num14 = (int)this.enemyAttackTime * attackMaxPower / Mathf.Max(this.enemyMaxAttackTime, 1);
                    if (this.enemyBattlerAttackTime[m] >= (float)num && num14 >= minDamagePower && num14 < 80)
                    {
                        List<int> list3 = new List<int>();

                        List<int> list4 = new List<int>();
                        for (int n = 0; n < 3; n++)
                        {
                            int num15 = int.Parse(DateFile.instance.GetActorDate(num9, 301 + n, false));
                            if (num15 > 0)
                            {
                                int weaponMinRange3 = BattleVaule.instance.GetWeaponMinRange(isActor, num15);
                                int weaponMaxRange3 = BattleVaule.instance.GetWeaponMaxRange(isActor, num15);
                                if (this.battleRange >= weaponMinRange3 && this.battleRange <= weaponMaxRange3)
                                {
                                    list3.Add(num15);
                                }
                            }
                            int weaponMinRange4 = BattleVaule.instance.GetWeaponMinRange(isActor, n);
                            int weaponMaxRange4 = BattleVaule.instance.GetWeaponMaxRange(isActor, n);
                            if (this.battleRange >= weaponMinRange4 && this.battleRange <= weaponMaxRange4)
                            {
                                list4.Add(n);
                            }
                        }
                        if (list3.Count > 0)
                        {
                            for (int num16 = 0; num16 < this.teamEnemys.Length; num16++)
                            {
                                this.enemyBattlerAttackTime[num16] = Mathf.Clamp(this.enemyBattlerAttackTime[num16] - 20f, 0f, (float)(num - minDamagePower));
                            }
                            this.enemyBattlerAttackTime[m] = 0f;
                            BattlerInAttack(isActor, m, list3[Random.Range(0, list3.Count)]);
                            break;
                        }
                        if (list4.Count > 0)
                        {
                            for (int num17 = 0; num17 < this.teamEnemys.Length; num17++)
                            {
                                this.enemyBattlerAttackTime[num17] = Mathf.Clamp(this.enemyBattlerAttackTime[num17] - 20f, 0f, (float)(num - minDamagePower));
                            }
                            this.enemyBattlerAttackTime[m] = 0f;
                            BattlerInAttack(isActor, m, list4[Random.Range(0, list4.Count)]);
                            break;
                        }
                        // Unlike the player branch, the scan stops at the first enemy that meets
                        // the threshold even when it has no usable weapon. Its attack time is
                        // kept, so it tries again on a later call.
                        break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Stops the main attack timer and brings the chosen member in. It may also bring in a random
    /// helper for the other side from HelpBattlers, then starts the helper's attack 0.6s later.
    /// </summary>
    private void BattlerInAttack(bool isActor, int index, int weaponId)
    {
        StopAttackTime(true);
        BattlerIn(false, isActor, index, weaponId);

        // Copied into a new list so the random pick works on a separate list.
        List<int> list = new List<int>(HelpBattlers(!isActor, 35));
        if (list.Count > 0)
        {
            BattlerIn(true, !isActor, list[Random.Range(0, list.Count)], -1);
        }
        StartCoroutine(this.OtherAttack(0.6f, isActor, weaponId));
    }


    private IEnumerator OtherAttack(float waitTime, bool isActor, int weaponId)
    {
        yield return new WaitForSeconds(waitTime);
        OtherBattlerAttack(isActor, weaponId);
        yield break;
    }

    /// <summary>
    /// Sets the entering side's attack to full power with the given weapon and a random attack type
    /// from that weapon's cost list. The cost list must not be empty, or the index throws.
    /// </summary>
    private void OtherBattlerAttack(bool isActor, int weaponId)
    {
        if (isActor)
        {
            this.actorAttackPower = attackMaxPower;
            this.actorAttackWeaponId = weaponId;
            List<int> list = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId));
            this.actorAttackTyp = list[Random.Range(0, list.Count)];
            // Column 6 of the attack type is a required distance, and 0 means none. A distance
            // that differs from both battleRange and changeAttackRange triggers a move first, and
            // the attack animation runs after 0.5s.
            int num = int.Parse(DateFile.instance.attackTypDate[this.actorAttackTyp][6]);
            if (num != 0 && num != this.battleRange && num != this.changeAttackRange)
            {
                ChangeAttackRange(num, isActor, moveRunTime, true, true);
                StartCoroutine(this.PlayAttackAnimation(0.5f, isActor, true));
                return;
            }
            // Otherwise the animation name comes from column 3 plus the weapon's field 9, so field
            // 9 offsets the column within the attack type row.
            PlayAnimation(1, DateFile.instance.attackTypDate[this.actorAttackTyp][3 + int.Parse(DateFile.instance.GetItemDate(this.actorAttackWeaponId, 9, true))], false, isActor, true);
            return;
        }
        else
        {
            this.enemyAttackPower = attackMaxPower;
            this.enemyAttackWeaponId = weaponId;
            List<int> list2 = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId));
            this.enemyAttackTyp = list2[Random.Range(0, list2.Count)];
            int num2 = int.Parse(DateFile.instance.attackTypDate[this.enemyAttackTyp][6]);
            if (num2 != 0 && num2 != this.battleRange && num2 != this.changeAttackRange)
            {
                ChangeAttackRange(num2, isActor, moveRunTime, true, true);
                StartCoroutine(this.PlayAttackAnimation(0.5f, isActor, true));
                return;
            }
            PlayAnimation(1, DateFile.instance.attackTypDate[this.enemyAttackTyp][3 + int.Parse(DateFile.instance.GetItemDate(this.enemyAttackWeaponId, 9, true))], false, isActor, true);
            return;
        }
    }
}
