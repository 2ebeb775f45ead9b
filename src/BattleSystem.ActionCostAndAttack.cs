/*
 * Runs each side's attack cycle in the battle: an attack timer that fills only while the range
 * suits the weapon, the attack itself, and the wrap-up that grants action-cost icons, extra turns,
 * counterattacks and helper exits. Every method takes isActor and runs the same logic on either
 * the actor's or the enemy's fields. Cost icons live in a keyed collection per side, and each key
 * is also written into the icon object's name, so Find lookups line up with the collection;
 * GetActorCost and UpdateActionCostIcon read that same state. StartAttack, CommonAttack and
 * ActionEventEndAttack form one chain, opened by StopAttackTime(true) and closed by
 * StopAttackTime(false) from GoAttackTime. Tweens use SetUpdate(true) and waits use
 * WaitForSecondsRealtime, so UI motion and delays run on real time whatever Time.timeScale is.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// Takes one use off the weapon-change bonus per call and refreshes the counter text; at zero
    /// or below it sets the add power to -1 and hides the badge, which ends the effect.
    /// </summary>
    private void UpdateWeaponChangePower(bool isActor)
    {
        if (isActor)
        {
            actorChangeWeaponSize--;
            actorChangeWeaponSizeText.text = actorChangeWeaponSize.ToString();
            if (actorChangeWeaponSize <= 0)
            {
                actorChangeWeaponAddPower = -1;
                actorChangeWeaponPowerText.text = "";
                actorWeaponUp.SetActive(false);
            }
        }
        else
        {
            enemyChangeWeaponSize--;
            enemyChangeWeaponSizeText.text = enemyChangeWeaponSize.ToString();
            if (enemyChangeWeaponSize <= 0)
            {
                enemyChangeWeaponAddPower = -1;
                enemyChangeWeaponPowerText.text = "";
                enemyWeaponUp.SetActive(false);
            }
        }
    }

    private void SetWeaponChangePower(bool isActor, int value)
    {
        // The difference from the base power decides both whether a badge shows and its label: if
        // attackMaxPower were 100, a value of 120 shows "+20%" and 85 shows "-15%"; the zero case
        // never reaches the sign choice because of the branch below.
        int num = value - attackMaxPower;
        if (isActor)
        {
            actorChangeWeaponAddPower = value;
            if (num != 0)
            {
                // A non-base power lasts three counts, each one taken off by
                // UpdateWeaponChangePower.
                actorChangeWeaponSize = 3;
                actorChangeWeaponSizeText.text = actorChangeWeaponSize.ToString();
                actorChangeWeaponPowerText.text = (num <= 0 ? "-" : "+") + Mathf.Abs(num) + "%";
                actorWeaponUp.SetActive(true);
            }
            else
            {
                actorChangeWeaponSize = 0;
                actorChangeWeaponPowerText.text = "";
                actorWeaponUp.SetActive(false);
            }
        }
        else
        {
            enemyChangeWeaponAddPower = value;
            if (num != 0)
            {
                enemyChangeWeaponSize = 3;
                enemyChangeWeaponSizeText.text = enemyChangeWeaponSize.ToString();
                enemyChangeWeaponPowerText.text = (num <= 0 ? "-" : "+") + Mathf.Abs(num) + "%";
                enemyWeaponUp.SetActive(true);
            }
            else
            {
                enemyChangeWeaponSize = 0;
                enemyChangeWeaponPowerText.text = "";
                enemyWeaponUp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances the side's cost disk by one of six 60-degree slots, wrapping 5 back to 0, and
    /// clears the attack bar for the next cycle. CommonAttack reads the weapon cost at this index,
    /// so each rotation decides the type of the next attack.
    /// </summary>
    private void CostDiskRotate(bool isActor)
    {
        if (isActor)
        {
            actorAttackTimeBar.fillAmount = 0f;
            actorCostDiskIndex++;
            if (actorCostDiskIndex >= 6)
            {
                actorCostDiskIndex = 0;
            }
            // The target angle is doStateTime minus 60 per slot, e.g. slot 2 gives doStateTime -
            // 120; the enemy disk adds instead, so it turns the other way.
            float num = doStateTime - actorCostDiskIndex * 60;
            actorCostDisk.DOLocalRotate(new Vector3(0f, 0f, num), rotateTime).SetUpdate(true).SetEase(Ease.OutBack);
            for (int i = 0; i < actorCostIconBack.Length; i++)
            {
                // The icon backs turn by the opposite angle in half the time, against the disk's
                // turn.
                actorCostIconBack[i].DOLocalRotate(new Vector3(0f, 0f, -num), rotateTime / 2f).SetUpdate(true);
            }
        }
        else
        {
            enemyAttackTimeBar.fillAmount = 0f;
            enemyCostDiskIndex++;
            if (enemyCostDiskIndex >= 6)
            {
                enemyCostDiskIndex = 0;
            }
            float num2 = doStateTime + enemyCostDiskIndex * 60;
            enemyCostDisk.DOLocalRotate(new Vector3(0f, 0f, num2), rotateTime).SetUpdate(true).SetEase(Ease.OutBack);
            for (int j = 0; j < enemyCostIconBack.Length; j++)
            {
                enemyCostIconBack[j].DOLocalRotate(new Vector3(0f, 0f, -num2), rotateTime / 2f).SetUpdate(true);
            }
        }
    }

    /// <summary>
    /// Clears every cost icon object under the side's holder without touching the cost collection.
    /// Unity's Destroy is deferred to the end of the frame, so childCount and the GetChild indices
    /// stay stable while the loop runs.
    /// </summary>
    private void RestActionCostIcon(bool isActor)
    {
        if (isActor)
        {
            for (int i = 0; i < actorActionCostHolder.childCount; i++)
            {
                Destroy(actorActionCostHolder.GetChild(i).gameObject);
            }
        }
        else
        {
            for (int j = 0; j < enemyActionCostHolder.childCount; j++)
            {
                Destroy(enemyActionCostHolder.GetChild(j).gameObject);
            }
        }
    }

    private void AddActionCostIcon(bool isActor, int typ)
    {
        if (isActor)
        {
            // The icon name carries the running key, the same key used in actorActionCost, so
            // RemoveActionCostIcon and UpdateActionCostIcon can find the icon by name.
            GameObject obj = Instantiate(costIcon, new Vector3(0f, 40f, 0f), Quaternion.identity);
            obj.name = "ActionCostIcon," + actorCostIndex;
            // The sprite index comes from column 98 of the attack type's data row, parsed as an
            // int.
            obj.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[typ][98])];
            obj.transform.SetParent(actorActionCostHolder, false);
            actorActionCost.Add(actorCostIndex, typ);
            int num = ActorId(isActor, false);
            // Effect 217 is shown only on the step where the count reaches exactly seven, while
            // effect 5217 grants 1800 magic and 1800 strength on every add made while the count is
            // at most seven.
            if (actorActionCost.Count == 7 && GetGongFaFEffect(217, isActor, num, 0))
            {
                ShowBattleState(217, isActor);
            }
            if (actorActionCost.Count <= 7 && GetGongFaFEffect(5217, isActor, num, 0))
            {
                UpdateMagic(isActor, 1800f);
                UpdateStrength(isActor, 1800f);
            }
            // Refills the player's attack wait when the new type is one still needed, or when
            // nothing is needed.
            if (Player_NeedCost.Contains(typ) || Player_NeedCost.Count <= 0)
            {
                Player_WaitAttack = Player_MaxAttackWait;
            }
            UpdatePoisonIcon(isActor, 1, 1);
            // The key counter grows on every add and is never reused here, which keeps icon names
            // unique.
            actorCostIndex++;
            // At most nine icons are kept: a tenth drops the key the collection enumerates first,
            // together with its icon.
            if (actorActionCost.Count > 9)
            {
                List<int> list = new List<int>(actorActionCost.Keys);
                RemoveActionCostIcon(true, new List<int>
                {
                    list[0]
                });
            }
            // Tutorial step: teachingOpening moves from 500 to 501 so this fires once, then time
            // pauses and an event window opens.
            if (StartBattle.instance.enemyTeamId == 4 && DateFile.instance.teachingOpening == 500 && actorActionCost.Count >= 9)
            {
                DateFile.instance.teachingOpening = 501;
                TimePause(0f, true, 0f);
                MassageWindow.instance.SetEventWindow(new int[]
                {
                    0,
                    -1,
                    13424
                }, true);
            }
        }
        else
        {
            // Same steps as the actor branch, but for the enemy, with AI_WaitAttack and no
            // tutorial step.
            GameObject obj2 = Instantiate(costIcon, new Vector3(0f, 40f, 0f), Quaternion.identity);
            obj2.name = "ActionCostIcon," + enemyCostIndex;
            obj2.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[typ][98])];
            obj2.transform.SetParent(enemyActionCostHolder, false);
            enemyActionCost.Add(enemyCostIndex, typ);
            int num2 = ActorId(isActor, false);
            if (enemyActionCost.Count == 7 && GetGongFaFEffect(217, isActor, num2, 0))
            {
                ShowBattleState(217, isActor);
            }
            if (enemyActionCost.Count <= 7 && GetGongFaFEffect(5217, isActor, num2, 0))
            {
                UpdateMagic(isActor, 1800f);
                UpdateStrength(isActor, 1800f);
            }
            if (AI_NeedCost.Contains(typ) || AI_NeedCost.Count <= 0)
            {
                AI_WaitAttack = AI_MaxAttackWait;
            }
            UpdatePoisonIcon(isActor, 1, 1);
            enemyCostIndex++;
            if (enemyActionCost.Count > 9)
            {
                List<int> list2 = new List<int>(enemyActionCost.Keys);
                RemoveActionCostIcon(false, new List<int>
                {
                    list2[0]
                });
            }
        }
    }

    /// <summary>
    /// Removes each key from the side's collection and destroys the icon named with it. Each key
    /// needs a matching child, since Find returns null for a missing name and .gameObject then
    /// throws.
    /// </summary>
    private void RemoveActionCostIcon(bool isActor, List<int> keys)
    {
        if (isActor)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                actorActionCost.Remove(keys[i]);
                Destroy(actorActionCostHolder.Find("ActionCostIcon," + keys[i]).gameObject);
            }
        }
        else
        {
            for (int j = 0; j < keys.Count; j++)
            {
                enemyActionCost.Remove(keys[j]);
                Destroy(enemyActionCostHolder.Find("ActionCostIcon," + keys[j]).gameObject);
            }
        }
    }

    /// <summary>
    /// Adds addSize icons, each of a type drawn uniformly from the side's weapon cost array; a type
    /// can come up more than once, and each add runs the full AddActionCostIcon checks, including
    /// the nine-icon cap.
    /// </summary>
    private void RandAddCostIcon(bool isActor, int addSize)
    {
        if (isActor)
        {
            for (int i = 0; i < addSize; i++)
            {
                AddActionCostIcon(isActor, actorWeaponCost[UnityEngine.Random.Range(0, actorWeaponCost.Length)]);
            }
        }
        else
        {
            for (int j = 0; j < addSize; j++)
            {
                AddActionCostIcon(isActor, enemyWeaponCost[UnityEngine.Random.Range(0, enemyWeaponCost.Length)]);
            }
        }
    }

    /// <summary>
    /// Removes up to removeSize random icons, clamped to how many exist, so asking for 5 with 3
    /// held removes 3.
    /// </summary>
    private void RandRemoveCostIcon(bool isActor, int removeSize)
    {
        if (isActor)
        {
            int num = Mathf.Min(removeSize, actorActionCost.Count);
            for (int i = 0; i < num; i++)
            {
                // The key list is rebuilt on every pass because the previous removal changed the
                // collection, which also keeps a key from being picked twice.
                List<int> list = new List<int>(actorActionCost.Keys);
                RemoveActionCostIcon(isActor, new List<int>
                {
                    list[UnityEngine.Random.Range(0, list.Count)]
                });
            }
        }
        else
        {
            int num2 = Mathf.Min(removeSize, enemyActionCost.Count);
            for (int j = 0; j < num2; j++)
            {
                List<int> list2 = new List<int>(enemyActionCost.Keys);
                RemoveActionCostIcon(isActor, new List<int>
                {
                    list2[UnityEngine.Random.Range(0, list2.Count)]
                });
            }
        }
    }

    /// <summary>
    /// Tallies the held icons by type into a new dictionary of type to count; e.g. icons {0:3, 1:5,
    /// 2:3} give {3:2, 5:1}, and an empty side gives an empty dictionary.
    /// </summary>
    public Dictionary<int, int> GetActorCost(bool isActor)
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        if (isActor)
        {
            List<int> list = new List<int>(actorActionCost.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                if (dictionary.ContainsKey(actorActionCost[list[i]]))
                {
                    dictionary[actorActionCost[list[i]]]++;
                }
                else
                {
                    dictionary.Add(actorActionCost[list[i]], 1);
                }
            }
        }
        else
        {
            List<int> list2 = new List<int>(enemyActionCost.Keys);
            for (int j = 0; j < list2.Count; j++)
            {
                if (dictionary.ContainsKey(enemyActionCost[list2[j]]))
                {
                    dictionary[enemyActionCost[list2[j]]]++;
                }
                else
                {
                    dictionary.Add(enemyActionCost[list2[j]], 1);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Lays out both sides' icons as vertical columns and tints them against the current weapon's
    /// cost list: types the weapon uses stay white, and others take a grey whose RGB parts each
    /// equal moveRunTime.
    /// </summary>
    private void UpdateActionCostIcon()
    {
        int num = -285;
        List<int> list = new List<int>(BattleVaule.instance.GetWeaponCost(GetWeaponId(true, -1, false)));
        List<int> list2 = new List<int>(actorActionCost.Keys);
        for (int i = 0; i < list2.Count; i++)
        {
            GameObject gameObject = actorActionCostHolder.Find("ActionCostIcon," + list2[i]).gameObject;
            gameObject.GetComponent<Image>().color = ((!list.Contains(actorActionCost[list2[i]])) ? new Color(moveRunTime, moveRunTime, moveRunTime) : new Color(1f, 1f, 1f));
            // Icon i targets y = -285 + i * doStateTime, so the third icon (i = 2) sits two steps
            // above the first; icons already in place get no new tween.
            if (Math.Abs(gameObject.transform.localPosition.y - (num + i * doStateTime)) > 0f)
            {
                // Killing the running tween first stops an older move from fighting the new
                // target.
                gameObject.transform.DOKill();
                gameObject.transform.DOLocalMoveY(num + i * doStateTime, moveTime).SetEase(Ease.Linear);
            }
        }
        List<int> list3 = new List<int>(BattleVaule.instance.GetWeaponCost(GetWeaponId(false, -1, false)));
        List<int> list4 = new List<int>(enemyActionCost.Keys);
        for (int j = 0; j < list4.Count; j++)
        {
            GameObject gameObject2 = enemyActionCostHolder.Find("ActionCostIcon," + list4[j]).gameObject;
            gameObject2.GetComponent<Image>().color = ((!list3.Contains(enemyActionCost[list4[j]])) ? new Color(moveRunTime, moveRunTime, moveRunTime) : new Color(1f, 1f, 1f));
            if (Math.Abs(gameObject2.transform.localPosition.y - (num + j * doStateTime)) > 0f)
            {
                gameObject2.transform.DOKill(false);
                gameObject2.transform.DOLocalMoveY(num + j * doStateTime, moveTime).SetEase(Ease.Linear);
            }
        }
    }

    /// <summary>
    /// Adds value (a negative value reduces) to the side's bug count, floored at zero, then
    /// refreshes its display.
    /// </summary>
    private void ChangeBugSize(bool isActor, int value)
    {
        if (isActor)
        {
            actorBugSize = Mathf.Max(actorBugSize + value, 0);
        }
        else
        {
            enemyBugSize = Mathf.Max(enemyBugSize + value, 0);
        }
        UpdateGugSize(isActor);
    }

    /// <summary>
    /// Shows the bug icon once the count is positive but never hides it here; the count text uses
    /// colour code 20003, or 20010 at zero.
    /// </summary>
    private void UpdateGugSize(bool isActor)
    {
        if (isActor)
        {
            if (actorBugSize > 0)
            {
                if (!actorBugIcon.activeSelf)
                {
                    actorBugIcon.SetActive(true);
                }
            }
            actorBugSizeText.text = DateFile.instance.SetColoer(20003 + ((actorBugSize <= 0) ? 7 : 0), actorBugSize.ToString(), false);
        }
        else
        {
            if (enemyBugSize > 0)
            {
                if (!enemyBugIcon.activeSelf)
                {
                    enemyBugIcon.SetActive(true);
                }
            }
            enemyBugSizeText.text = DateFile.instance.SetColoer(20003 + ((enemyBugSize <= 0) ? 7 : 0), enemyBugSize.ToString(), false);
        }
    }

    /// <summary>
    /// Takes a body-part pick for the actor's attack; the chooseAttack flag makes later calls do
    /// nothing until something else clears it.
    /// </summary>
    public void SetChooseAttackPart(int typ)
    {
        if (chooseAttack)
        {
            return;
        }
        chooseAttack = true;
        actorChooseAttackPart = typ;
        // Pops the window to 1.2 and then shrinks it to zero after 0.1 s, both on real time.
        attackPartChooseWindow.GetComponent<RectTransform>().DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        attackPartChooseWindow.GetComponent<RectTransform>().DOScale(new Vector3(0f, 0f, 1f), 0.1f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.Linear);
        // Restores the normal time scale, then ends the actor's attack after moveTime real
        // seconds.
        Time.timeScale = baseTimeScale;
        StartCoroutine(AttackPartChooseEnd(moveTime));
    }

    /// <summary>
    /// The delay runs on real time, so it passes even while Time.timeScale is low.
    /// </summary>
    private IEnumerator AttackPartChooseEnd(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        ActionEventEndAttack(true);
        yield break;
    }

    /// <summary>
    /// Shuffles the weapon's cost types by drawing random entries until none remain, then assigns
    /// them to part slots 0, 1 and 3 to 6; slot 2 gets -1, so picking it grants the attack's own
    /// type in ActionEventEndAttack. The cost list needs at least six entries for these reads.
    /// </summary>
    private void SetAttPartChooseButton(int weaponId)
    {
        List<int> list = new List<int>(BattleVaule.instance.GetWeaponCost(weaponId));
        List<int> list2 = new List<int>();
        while (list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            list2.Add(list[index]);
            list.Remove(list[index]);
        }
        choosePartGetCost[0] = list2[0];
        choosePartGetCost[1] = list2[1];
        choosePartGetCost[2] = -1;
        choosePartGetCost[3] = list2[2];
        choosePartGetCost[4] = list2[3];
        choosePartGetCost[5] = list2[4];
        choosePartGetCost[6] = list2[5];
        for (int i = 0; i < list2.Count; i++)
        {
            // Icons are filled in shuffled order, one per cost type.
            chooseCostIcons[i].sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[list2[i]][98])];
        }
        for (int j = 0; j < attackPartChooseObbs.Length; j++)
        {
            // Random.Range with ints excludes the upper bound, so each part's odds shift lies in
            // -20 to 20; the label adds it to column 97 of that part's injury row.
            attackPartChooseObbs[j] = UnityEngine.Random.Range(-20, 21);
            attackPartChooseText[j].text = int.Parse(DateFile.instance.bodyInjuryDate[j][97]) + attackPartChooseObbs[j] + "%";
        }
        Part7Bar.fillAmount = 0f;
        attackPartChooseMask.SetActive(true);
        attackPartChooseWindow.SetActive(true);
        // Parts 3 to 6 can be picked only if the enemy's actor data field 31 + k reads 1; e.g.
        // part 4 checks field 35.
        for (int k = 3; k < 7; k++)
        {
            attackPartChooseButton[k].interactable = (int.Parse(DateFile.instance.GetActorDate(ActorId(false, true), 31 + k, false)) == 1);
        }
        // Grows the window to 1.8, then settles it to full size after 0.1 s.
        attackPartChooseWindow.GetComponent<RectTransform>().DOScale(new Vector3(1.8f, 1.8f, 1f), 0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        attackPartChooseWindow.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), moveTime).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Ticks a side's attack timer once per call. The timer runs down only while battleRange lies
    /// within the weapon's min and max range; at zero it resets to full and starts an attack at
    /// base power.
    /// </summary>
    private void UpdateAttack(bool isActor)
    {
        int weaponId = GetWeaponId(isActor, -1, false);
        if (isActor)
        {
            // While this tutorial condition holds, the actor's timer and bar stay frozen.
            if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == maxGongFaPower)
            {
                return;
            }
            if (BattleVaule.instance.GetWeaponMinRange(isActor, weaponId) <= battleRange && BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId) >= battleRange)
            {
                // The step is attack speed / 100 scaled by Time.timeScale, capped at
                // actorMaxAttackTime * defBaseDetackScore / attackMaxPower, so a high speed cannot
                // take off more than that per tick.
                actorAttackTime -= Mathf.Min(BattleVaule.instance.GetAttackSpeed(isActor) / 100f * Time.timeScale, actorMaxAttackTime * defBaseDetackScore / attackMaxPower);
                if (actorAttackTime <= 0f)
                {
                    actorAttackTime = actorMaxAttackTime;
                    StartAttack(isActor, attackMaxPower, false);
                }
            }
            // The bar shows the elapsed fraction: with a max of 10 and 2.5 left, it fills to 0.75.
            actorAttackTimeBar.fillAmount = (actorMaxAttackTime - actorAttackTime) / actorMaxAttackTime;
        }
        else
        {
            if (BattleVaule.instance.GetWeaponMinRange(isActor, weaponId) <= battleRange && BattleVaule.instance.GetWeaponMaxRange(isActor, weaponId) >= battleRange)
            {
                enemyAttackTime -= Mathf.Min(BattleVaule.instance.GetAttackSpeed(isActor) / 100f * Time.timeScale, enemyMaxAttackTime * defBaseDetackScore / attackMaxPower);
                if (enemyAttackTime <= 0f)
                {
                    enemyAttackTime = enemyMaxAttackTime;
                    StartAttack(isActor, attackMaxPower, false);
                }
            }
            enemyAttackTimeBar.fillAmount = (enemyMaxAttackTime - enemyAttackTime) / enemyMaxAttackTime;
        }
    }

    /// <summary>
    /// Sets the remaining time directly, clamped between 1 and the side's max, so this method never
    /// fires an attack itself; UpdateAttack does that once the timer reaches zero.
    /// </summary>
    private void ChangeAttackTime(bool isActor, float value)
    {
        if (isActor)
        {
            actorAttackTime = Mathf.Clamp(value, 1f, actorMaxAttackTime);
            actorAttackTimeBar.fillAmount = (actorMaxAttackTime - actorAttackTime) / actorMaxAttackTime;
        }
        else
        {
            enemyAttackTime = Mathf.Clamp(value, 1f, enemyMaxAttackTime);
            enemyAttackTimeBar.fillAmount = (enemyMaxAttackTime - enemyAttackTime) / enemyMaxAttackTime;
        }
    }

    /// <summary>
    /// Opens an attack: the timers stop and the power is stored. Unless this is a reattack, the
    /// pending range change is cleared and the defending side may call in a helper from
    /// HelpBattlers(!isActor, 25). If one is found, a random one enters and, after moveRunTime real
    /// seconds, the defending side attacks instead through OtherDefAttack; otherwise the attacker
    /// goes straight to CommonAttack.
    /// </summary>
    private void StartAttack(bool isActor, int attackPower = 100, bool isReAttack = false)
    {
        StopAttackTime(true);
        if (isActor)
        {
            actorAttackPower = attackPower;
        }
        else
        {
            enemyAttackPower = attackPower;
        }
        if (!isReAttack)
        {
            changeAttackRange = 0;
            List<int> list = new List<int>(HelpBattlers(!isActor, 25));
            if (list.Count > 0)
            {
                BattlerIn(true, !isActor, list[UnityEngine.Random.Range(0, list.Count)], -1);
                StartCoroutine(OtherDefAttack(moveRunTime, isActor));
                return;
            }
        }
        CommonAttack(isActor);
    }

    /// <summary>
    /// After the wait, the side opposite isActor attacks; that is the defending side whose helper
    /// just came in.
    /// </summary>
    private IEnumerator OtherDefAttack(float waitTime, bool isActor)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        CommonAttack(!isActor);
        yield break;
    }

    /// <summary>
    /// Picks the attack type from the weapon cost slot the cost disk points at, and plays the
    /// attack.
    /// </summary>
    private void CommonAttack(bool isActor)
    {
        if (isActor)
        {
            actorAttackTyp = actorWeaponCost[actorCostDiskIndex];
            actorAttackWeaponId = GetWeaponId(isActor, -1, false);
            int num = int.Parse(DateFile.instance.attackTypDate[actorAttackTyp][6]);
            // If the type needs a nonzero range that differs from both the current and any pending
            // range, the side first moves there and runs CommonAttack again 0.55 real seconds
            // later; reattacks skip the move.
            if (!actorReAttack && num != 0 && num != battleRange && num != changeAttackRange)
            {
                ChangeAttackRange(num, isActor, moveRunTime, true, false);
                StartCoroutine(PlayAttackAnimation(0.55f, isActor, false));
                return;
            }
            // The animation name comes from the attack type row at column 3 plus the weapon's item
            // field 9.
            PlayAnimation(1, DateFile.instance.attackTypDate[actorAttackTyp][3 + int.Parse(DateFile.instance.GetItemDate(actorAttackWeaponId, 9, true))], false, isActor, false);
        }
        else
        {
            enemyAttackTyp = enemyWeaponCost[enemyCostDiskIndex];
            enemyAttackWeaponId = GetWeaponId(isActor, -1, false);
            int num2 = int.Parse(DateFile.instance.attackTypDate[enemyAttackTyp][6]);
            if (!enemyReAttack && num2 != 0 && num2 != battleRange && num2 != changeAttackRange)
            {
                ChangeAttackRange(num2, isActor, moveRunTime, true, false);
                StartCoroutine(PlayAttackAnimation(0.55f, isActor, false));
                return;
            }
            PlayAnimation(1, DateFile.instance.attackTypDate[enemyAttackTyp][3 + int.Parse(DateFile.instance.GetItemDate(enemyAttackWeaponId, 9, true))], false, isActor, false);
        }
    }

    /// <summary>
    /// A side's battler is still there while the battle runs and its fighter in front is not down.
    /// </summary>
    private bool CheckBattler(bool isActor)
    {
        return !battleEnd && !BattlerIsDead(isActor, 0);
    }

    /// <summary>
    /// Re-enters CommonAttack after a delay, and gives up if the battle has ended or the side's
    /// front battler is down; other switches to the opposite side.
    /// </summary>
    private IEnumerator PlayAttackAnimation(float waitTime, bool isActor, bool other = false)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        if (!CheckBattler(isActor))
        {
            yield break;
        }
        if (other)
        {
            CommonAttack(!isActor);
        }
        else
        {
            CommonAttack(isActor);
        }
        yield break;
    }

    /// <summary>
    /// Ends a side's attack and decides what follows. In order, it grants the cost icon, checks for
    /// an extra turn and sends helpers out; then it either attacks again, lets the other side
    /// counter, or restores the range and restarts the timers.
    /// </summary>
    private void ActionEventEndAttack(bool isActor)
    {
        bool flag = false;
        bool flag2 = false;
        int actorId = ActorId(isActor, false);
        if (isActor)
        {
            int index = actorAttackTyp;
            if (actorGetCost)
            {
                // A picked body part overrides the granted type, unless its slot holds -1, as part
                // 2's does.
                if (actorChooseAttackPart >= 0 && choosePartGetCost[actorChooseAttackPart] >= 0)
                {
                    index = choosePartGetCost[actorChooseAttackPart];
                }
                AddActionCostIcon(isActor, index);
                // Effect 211's second icon and extra turns apply only when no helper is fighting
                // for the actor.
                if (otherActorIndex == -1)
                {
                    if (GetGongFaFEffect(211, isActor, actorId, 0))
                    {
                        AddActionCostIcon(isActor, index);
                    }
                    if (actorCanGetMoreTurn)
                    {
                        flag = MoreAttackTurn(isActor);
                    }
                }
            }
            // Clears the part pick so the next attack starts with none.
            actorChooseAttackPart = -1;
            if (otherActorIndex != -1)
            {
                flag2 = true;
                if (!enemyReAttack)
                {
                    // The actor's helper leaves, then the enemy's, and the wrap-up ends here;
                    // while the enemy is in a counter this step is skipped and the flow goes on
                    // below.
                    StartCoroutine(OtherBattlerOut(isActor, otherActorIndex, 0.1f, true));
                    if (otherEnemyIndex != -1)
                    {
                        StartCoroutine(OtherBattlerOut(!isActor, otherEnemyIndex, moveRunTime, false));
                    }
                    return;
                }
            }
            else if (!flag)
            {
                // The disk turns only when no extra turn was granted, so an extra turn repeats the
                // same attack type.
                CostDiskRotate(isActor);
            }
        }
        else
        {
            int index2 = enemyAttackTyp;
            if (enemyGetCost)
            {
                // An AI with a ready technique takes a type it still lacks for that technique's
                // cost and that its weapon can give, chosen at random; if none qualify, it keeps
                // the attack's own type.
                if (enemyChooseAttackPart >= 0 && AI_ReadyGongFaId != 0)
                {
                    List<int> list = new List<int>();
                    Dictionary<int, int> actorCost = GetActorCost(isActor);
                    List<int> list2 = new List<int>(BattleVaule.instance.GetWeaponCost(GetWeaponId(isActor, -1, false)));
                    Dictionary<int, int> gongFaNeedCost = GetGongFaNeedCost(isActor, AI_ReadyGongFaId);
                    List<int> list3 = new List<int>(gongFaNeedCost.Keys);
                    for (int i = 0; i < list3.Count; i++)
                    {
                        int key = list3[i];
                        int value = gongFaNeedCost[key];
                        if (actorCost.ContainsKey(key) && actorCost[key] >= value)
                        {
                            continue;
                        }
                        if (list2.Contains(key))
                        {
                            list.Add(key);
                        }
                    }
                    if (list.Count > 0)
                    {
                        index2 = list[UnityEngine.Random.Range(0, list.Count)];
                    }
                }
                AddActionCostIcon(isActor, index2);
                if (otherEnemyIndex == -1)
                {
                    if (GetGongFaFEffect(211, isActor, actorId, 0))
                    {
                        AddActionCostIcon(isActor, index2);
                    }
                    if (enemyCanGetMoreTurn)
                    {
                        flag = MoreAttackTurn(isActor);
                    }
                }
            }
            enemyChooseAttackPart = -1;
            if (otherEnemyIndex != -1)
            {
                flag2 = true;
                if (!actorReAttack)
                {
                    StartCoroutine(OtherBattlerOut(isActor, otherEnemyIndex, 0.1f, true));
                    if (otherActorIndex != -1)
                    {
                        StartCoroutine(OtherBattlerOut(!isActor, otherActorIndex, moveRunTime, false));
                    }
                    return;
                }
            }
            else if (!flag)
            {
                CostDiskRotate(isActor);
            }
        }
        // Extra turn: power is scaled by the largest of three values (the weapon-based one, 75 and
        // 125), then the side attacks again at once. If attackMaxPower were 100, minDamagePower 10
        // and item field 507 were 300, the first value is 100 + 400 / 10 = 140, and a power of 100
        // becomes 100 * 140 / 100 = 140.
        if (flag)
        {
            int weaponId = GetWeaponId(isActor, -1, false);
            int num = Mathf.Max(new int[]
            {
                attackMaxPower + (1000 - int.Parse(DateFile.instance.GetItemDate(weaponId, 507, true))*2) / minDamagePower,
                75,
                125
            });
            if (isActor)
            {
                actorAttackPower = actorAttackPower * num / attackMaxPower;
            }
            else
            {
                enemyAttackPower = enemyAttackPower * num / attackMaxPower;
            }
            CommonAttack(isActor);
            return;
        }
        if (isActor)
        {
            // Counters apply only when this side took no extra turns; the turn count and this
            // side's reattack flag reset first, so the reattack tests below read only the other
            // side's flag.
            bool flag3 = actorMoreTurn == 0;
            actorMoreTurn = 0;
            actorReAttack = false;
            if (otherEnemyIndex != -1)
            {
                StartCoroutine(OtherBattlerOut(!isActor, otherEnemyIndex, colseGongFaNameTime, true));
                return;
            }
            // Enemy effects 30001 and 40001 let the enemy counter at power 1000 or 500, and
            // setting enemyReAttack stops the counter from chaining.
            if (flag3 && !actorReAttack && !enemyReAttack && GetGongFaFEffect(30001, !isActor, ActorId(!isActor, false), 0))
            {
                enemyReAttack = true;
                StartAttack(!isActor, 1000, true);
                return;
            }
            if (flag3 && !actorReAttack && !enemyReAttack && GetGongFaFEffect(40001, !isActor, ActorId(!isActor, false), 0))
            {
                enemyReAttack = true;
                StartAttack(!isActor, 500, true);
                return;
            }
            // While the enemy is in a counter, the actor's wrap-up stops here and restarts
            // nothing.
            if (enemyReAttack)
            {
                return;
            }
        }
        else
        {
            bool flag4;
            flag4 = (enemyMoreTurn == 0);
            enemyMoreTurn = 0;
            enemyReAttack = false;
            if (otherActorIndex != -1)
            {
                StartCoroutine(OtherBattlerOut(!isActor, otherActorIndex, colseGongFaNameTime, true));
                return;
            }
            // Actor counters use power 500 for effect 30001 and maxGongFaPower for effect 40001.
            if (flag4 && !actorReAttack && !enemyReAttack && GetGongFaFEffect(30001, !isActor, ActorId(!isActor, false), 0))
            {
                actorReAttack = true;
                StartAttack(!isActor, 500, true);
                return;
            }
            if (flag4 && !actorReAttack && !enemyReAttack && GetGongFaFEffect(40001, !isActor, ActorId(!isActor, false), 0))
            {
                actorReAttack = true;
                StartAttack(!isActor, maxGongFaPower, true);
                return;
            }
            if (actorReAttack)
            {
                return;
            }
        }
        // If the range was moved for this attack, it returns to battleRange and the restart waits
        // an extra 0.35 s; flag2 tells ChangeAttackRange whether a helper was involved.
        float waitAttackTime = 0.1f;
        if (changeAttackRange != 0)
        {
            waitAttackTime += 0.35f;
            ChangeAttackRange(battleRange, isActor, moveTime, true, flag2);
        }
        StartCoroutine(GoAttackTime(waitAttackTime));
    }

    /// <summary>
    /// Waits in real time, then restarts the attack timers that StartAttack stopped.
    /// </summary>
    private IEnumerator GoAttackTime(float waitAttackTime)
    {
        yield return new WaitForSecondsRealtime(waitAttackTime);
        StopAttackTime(false);
        yield break;
    }
}
