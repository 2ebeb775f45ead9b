/*
 * Coroutines that put the battle's visual steps in order: ending a technique, staggered value
 * panels, technique animations, damage numbers, action icons and resetting positions. Each one
 * waits with WaitForSeconds and then calls other BattleSystem members. Several coroutines start
 * others, such as UseGongFaTime starting ChangGongFaTime and ShowDamageTextTime starting
 * ThrowDamageText and HideDamageText. ShowDamageTextTime and HideDamageText share Time.timeScale:
 * the first can drop it to 0.001 for slow motion and the second puts back baseTimeScale. That is
 * why tweens that must keep running during slow motion use SetUpdate(true).
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;

public partial class BattleSystem : MonoBehaviour
{
    private IEnumerator StopGongFa(bool isActor)
    {
        // The mask fade ignores time scale. The wait after it is 1.2s, longer than the 1s fade, so
        // the fade has finished before the name is closed.
        useGongFaMask.CrossFadeAlpha(0f, 1f, true);
        yield return new WaitForSeconds(1.2f);
        CloseGongFaName(isActor);
        // The battle range is restored only when the technique changed it, that is when
        // changeAttackRange is nonzero.
        if (changeAttackRange != 0)
        {
            ChangeAttackRange(battleRange, isActor, moveRunTime, true, false);
        }
        yield return new WaitForSeconds(0.5f);
        RestTeamAction();
        // The value window grows to 5x while its graphics fade out over 0.1s. The window is then
        // deactivated after the same 0.1s.
        attAndDefValueWindow.transform.DOScale(new Vector3(5f, 5f, 1f), moveTime).SetEase(Ease.Linear);
        Component[] componentsInChildren = attAndDefValueWindow.GetComponentsInChildren<Component>();
        foreach (Component component in componentsInChildren)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0f, 0.1f, false);
            }
        }
        yield return new WaitForSeconds(0.1f);
        attAndDefValueWindow.SetActive(false);
        int id = ActorId(isActor, false);
        if (isActor)
        {
            if (StartBattle.instance.battleTyp == 0)
            {
                int gongFaLevel = DateFile.instance.GetGongFaLevel(id, actorNowUseingGongFa, 0);
                int num = attackMaxPower - int.Parse(DateFile.instance.gongFaDate[actorNowUseingGongFa][2]) * 5;
                // Random.Range on ints excludes its maximum. Example: attackMaxPower 100, column 2
                // value 4 gives num 80, and level 50 gives 80*100/100 = 80, so a roll of 0..99
                // passes 80% of the time. Higher levels lower the chance.
                if (UnityEngine.Random.Range(0, attackMaxPower) < num * (150 - gongFaLevel) / attackMaxPower)
                {
                    DateFile.instance.ChangeActorGongFa(id, actorNowUseingGongFa, 1, 0, 0, true);
                    ShowBattleState(10305, isActor);
                }
            }
            // A positive column 38 value is passed to EquipBreak against the weapon in use. The
            // enemy branch below follows the same rule.
            int num2 = int.Parse(DateFile.instance.gongFaDate[actorNowUseingGongFa][38]);
            if (num2 > 0)
            {
                EquipBreak(id, GetWeaponId(isActor, -1, false), num2, attackMaxPower);
            }
            // Resetting the current technique to 0 marks the side as no longer using a technique
            // before StopGongFaTime runs.
            actorNowUseingGongFa = 0;
        }
        else
        {
            int num3 = int.Parse(DateFile.instance.gongFaDate[enemyNowUseingGongFa][38]);
            if (num3 > 0)
            {
                EquipBreak(id, GetWeaponId(isActor, -1, false), num3, attackMaxPower);
            }
            enemyNowUseingGongFa = 0;
        }
        StopGongFaTime(false);
        yield break;
    }

    private IEnumerator ShowAttAndDefValue(float waitTime, bool isActor, int aBaseStr, int aBaseRel, int aBaseEve, int aStr, int aRel, int aEve, int eBaseStr, int eBaseRel, int eBaseEve, int eStr, int eRel, int eEve)
    {
        // 等待一段时间
        yield return new WaitForSeconds(waitTime);

        // 根据isActor的值执行不同的操作
        if (isActor)
        {
            // The side whose turn it is shows its panel first, and the other side's panel follows
            // colseGongFaNameTime seconds later.
            ShowActorAttAndDefValue(aBaseStr, aBaseRel, aBaseEve, aStr, aRel, aEve);
            yield return new WaitForSeconds(colseGongFaNameTime);
            ShowEnemyAttAndDefValue(eBaseStr, eBaseRel, eBaseEve, eStr, eRel, eEve);
        }
        else
        {
            ShowEnemyAttAndDefValue(eBaseStr, eBaseRel, eBaseEve, eStr, eRel, eEve);
            yield return new WaitForSeconds(colseGongFaNameTime);
            ShowActorAttAndDefValue(aBaseStr, aBaseRel, aBaseEve, aStr, aRel, aEve);
        }
        
        yield break;
    }

    private IEnumerator UseGongFaStartTime(float waitTime, bool isActor, int gongFaId)
    {
        yield return new WaitForSeconds(waitTime);
        // The start animation plays on track 0 without clearing. The use animation below plays on
        // track 2 after ClearAllAnimation.
        PlayAnimation(0, GetGongFaStartAnimation(isActor, gongFaId, "_1_1"), false, isActor, false);
        yield break;
    }

    private IEnumerator UseGongFaTime(float waitTime, bool isActor, int gongFaId)
    {
        yield return new WaitForSeconds(waitTime);
        int num = GetWeaponId(isActor, -1, false);
        // If the current range is outside the technique's min/max for this weapon, the move in
        // column 501 is skipped and the animation plays at once.
        bool flag = battleRange < GetGongFaMinRange(isActor, num, gongFaId) || battleRange > GetGongFaMaxRange(isActor, num, gongFaId);
        if (!flag)
        {
            // When field 501 is nonzero and differs from the current range, the battler first
            // moves to that range, and ChangGongFaTime plays the animation 0.5s later.
            int num2 = int.Parse(DateFile.instance.gongFaDate[gongFaId][501]);
            if (num2 != 0 && num2 != battleRange)
            {
                ChangeAttackRange(num2, isActor, moveRunTime, false, false);
                StartCoroutine(ChangGongFaTime(0.5f, isActor, gongFaId));
            }
            else
            {
                ClearAllAnimation(isActor, false, -1);
                PlayAnimation(2, GetGongFaUseAnimation(isActor, gongFaId), false, isActor, false);
            }
        }
        else
        {
            ClearAllAnimation(isActor, false, -1);
            PlayAnimation(2, GetGongFaUseAnimation(isActor, gongFaId), false, isActor, false);
        }
        yield break;
    }

    private IEnumerator ChangGongFaTime(float waitTime, bool isActor, int gongFaId)
    {
        yield return new WaitForSeconds(waitTime);
        ClearAllAnimation(isActor, false, -1);
        PlayAnimation(2, GetGongFaUseAnimation(isActor, gongFaId), false, isActor, false);
        yield break;
    }

    private IEnumerator ThrowDamageText(bool isActor, GameObject go_damageText, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Actor numbers are thrown left (x sign -1) and enemy numbers right. Horizontal force is
        // 230–340 and upward force is 440–540.
        go_damageText.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(230f, 340f) * ((!isActor) ? 1 : -1), UnityEngine.Random.Range(440f, 540f)));
        yield break;
    }

    private IEnumerator HideDamageText(GameObject go_damageText)
    {
        // This wait runs on scaled time, so under the 0.001 slow motion it lasts about 0.1 real
        // seconds before normal speed is restored.
        yield return new WaitForSeconds(0.0001f);
        // The second part of the object's name is the time scale recorded when the object was
        // created. A value that differs from baseTimeScale means this number started slow motion,
        // so this number must end it.
        if (Math.Abs(float.Parse(go_damageText.name.Split(new char[]
        {
            ','
        })[1]) - baseTimeScale) > 0f)
        {
            Time.timeScale = baseTimeScale;
        }
        // The number stays fully visible for damageTextDestroyTime, then fades over the same
        // length of time. Destroy is delayed by that length again, so the object is removed just
        // as the fade ends.
        yield return new WaitForSeconds(damageTextDestroyTime);

        Component[] components = go_damageText.GetComponentsInChildren<Component>();
        for (int i = 0; i < components.Length; i++)
        {
            Component component = components[i];
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0f, damageTextDestroyTime, false);
            }
        }

        Destroy(go_damageText, damageTextDestroyTime);
        yield break;
    }

    private IEnumerator ShowBattleStateTime(float waitTime, int stateId, bool isActor)
    {
        yield return new WaitForSeconds(waitTime);
        ShowBattleState(stateId, isActor);
        yield break;
    }

    private IEnumerator RestBattleTime(float waitTime, GameObject go_battleState = null)
    {
        yield return new WaitForSeconds(waitTime);
        if (go_battleState != null)
        {
            go_battleState.GetComponent<PointerEnter>().changeSize = 1.1f;
            go_battleState.GetComponent<PointerEnter>().restSize = 1f;
        }
        // A flag is cleared if its "Appear/0" child no longer exists under the battler. This stops
        // the position reset below from going to a helper that has left.
        if (otherActorInBattle && battlerActor.transform.Find("OtherActorAppear/0") == null)
            otherActorInBattle = false;
        if (otherEnemyInBattle && battlerEnemy.transform.Find("OtherEnemyAppear/0") == null)
            otherEnemyInBattle = false;
        if (otherActorInBattle)
        {
            // SetUpdate(true) lets the reset run on unscaled time, so it still happens while the
            // slow motion is on. The 0.01s delay puts it after any shake started in the same step.
            DOTween.Sequence().SetUpdate(true).SetDelay(0.01f).OnComplete(delegate {
                otherActor.transform.localPosition = new Vector3(0f, 0f, 0f);
            });
        }
        else
        {
            DOTween.Sequence().SetUpdate(true).SetDelay(0.01f).OnComplete(delegate {
                actor.transform.localPosition = new Vector3(0f, 0f, 0f);
            });
        }
        if (otherEnemyInBattle)
        {
            DOTween.Sequence().SetUpdate(true).SetDelay(0.01f).OnComplete(delegate {
                otherEnemy.transform.localPosition = new Vector3(0f, 0f, 0f);
            });
        }
        else
        {
            DOTween.Sequence().SetUpdate(true).SetDelay(0.01f).OnComplete(delegate {
                enemy.transform.localPosition = new Vector3(0f, 0f, 0f);
            });
        }
        yield break;
    }

    private IEnumerator ShowDamageTextTime(GameObject damageText, float size, int spriteId, float time, bool isActor, bool shake, string massage)
    {
        // Waiting one frame before spawning the number lets the caller finish its own work first.
        yield return DateFile.instance.waitForFrame;
        GameObject go_damageText = UnityEngine.Object.Instantiate<GameObject>(this.damageText, new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(80f, 100f), 0f), Quaternion.identity);
        // A number larger than smallSize nearly freezes the game. The shake tweens below use
        // unscaled time, so they still play during the freeze.
        if (size > smallSize)
        {
            Time.timeScale = 0.001f;
        }
        // The name stores the current time scale, and HideDamageText reads it back to decide
        // whether to restore normal speed.
        go_damageText.name = "Damage," + Time.timeScale.ToString();
        if (spriteId == 0)
        {
            go_damageText.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            // A positive spriteId picks injuryIcon[spriteId-1] and a negative one picks
            // poisonSprites[|spriteId|-1]. For example, -2 gives poisonSprites[1]. Zero hides the
            // icon.
            go_damageText.transform.GetChild(0).GetComponent<Image>().sprite = ((spriteId >= 0) ? GetSprites.instance.injuryIcon[spriteId - 1] : GetSprites.instance.poisonSprites[Mathf.Abs(spriteId) - 1]);
        }
        // Range(0, 91) gives 0..90, so num lies between 0.01 and 0.10 seconds. It serves as both
        // the throw delay and the grow-in duration.
        float num = 0.01f + (float)UnityEngine.Random.Range(0, 91) / 1000f;
        if (isActor)
        {
            go_damageText.transform.SetParent(battlerActor, false);
            if (shake)
            {
                // When a helper battler is set (index not -1), the helper shakes instead of the
                // main battler. Each shake snaps back to the origin when it completes.
                if (otherActorIndex != -1)
                {
                    otherActor.transform.DOShakePosition(baseLoopTime, size * 10f, defBaseDefScore, 0f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(
                delegate {
                    otherActor.transform.localPosition = new Vector3(0f, 0f, 0f);
                });
                }
                else
                {
                    actor.transform.DOShakePosition(baseLoopTime, size * 10f, defBaseDefScore, 0f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(
                delegate {
                    actor.transform.localPosition = new Vector3(0f, 0f, 0f);
                });
                }
                // The window shake lasts moveTime + size/10 with strength (size-1)*20. For
                // example, size 2 gives strength 20.
                battleWindow.transform.DOShakePosition(moveTime + size / 10f, (size - 1f) * 20f, 40, 45f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(delegate {
                RestWindowPosition();
                });
            }
            StartCoroutine(ThrowDamageText(isActor, go_damageText, num));
        }
        else
        {
            go_damageText.transform.SetParent(battlerEnemy, false);
            if (shake)
            {
                if (otherEnemyIndex != -1)
                {
                    otherEnemy.transform.DOShakePosition(baseLoopTime, size * 10f, defBaseDefScore, 0f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(
                delegate {
                    otherEnemy.transform.localPosition = new Vector3(0f, 0f, 0f);
                });
                }
                else
                {
                    enemy.transform.DOShakePosition(baseLoopTime, size * 10f, defBaseDefScore, 0f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(
                delegate {
                    enemy.transform.localPosition = new Vector3(0f, 0f, 0f);
                });
                }
                battleWindow.transform.DOShakePosition(moveTime + size / 10f, (size - 1f) * 20f, 40, 45f, false, true).SetDelay(0.01f).SetUpdate(true).OnComplete<Tweener>(delegate {
                RestWindowPosition();
                });
            }
            StartCoroutine(ThrowDamageText(isActor, go_damageText, num));
        }
        go_damageText.GetComponent<Text>().text = massage;
        go_damageText.transform.localScale = new Vector3(0f, 0f, 1f);
        // The final scale is lowered by the distance from 90. For example, size 1.5, battleRange
        // 60 and rangeSize 100 give 1.5 - 0.3 = 1.2.
        float num2 = size - (float)(90 - battleRange) / rangeSize;
        go_damageText.transform.DOScale(new Vector3(num2, num2, 1f), num).SetEase(Ease.OutBack);
        StartCoroutine(HideDamageText(go_damageText));
        yield break;
    }

    private IEnumerator ActionTime(float waitTime, GameObject actionIcon, string power, Transform holder, Transform battler)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(actionIcon, Vector3.zero, Quaternion.identity);
        Text component = gameObject.transform.Find("PowerUpText").GetComponent<Text>();
        component.text = power;
        component.gameObject.SetActive(true);
        // The first parent call sets the icon up at the holder's local origin. The second keeps
        // that world position but moves the icon under the battler, so the local move below uses
        // the battler's space.
        gameObject.transform.SetParent(holder, false);
        gameObject.transform.SetParent(battler, true);
        float num = 1f - (float)(90 - battleRange) / rangeSize;
        gameObject.transform.localScale = new Vector3(num, num, 1f);
        // The icon moves to a random point ±50 around half the battler's height.
        gameObject.transform.DOLocalMove(new Vector3(UnityEngine.Random.Range(-50f, 50f), battler.GetComponent<RectTransform>().sizeDelta.y / 2f + UnityEngine.Random.Range(-50f, 50f), 0f), 0.5f, false).SetEase(Ease.InBack);
        // The icon stays for baseFarSize seconds, then fades over 1s and is destroyed when the
        // fade ends.
        yield return new WaitForSeconds(baseFarSize);
        Component[] componentsInChildren = gameObject.GetComponentsInChildren<Component>();
        foreach (Component component2 in componentsInChildren)
        {
            if (component2 is Graphic)
            {
                (component2 as Graphic).CrossFadeAlpha(0f, 1f, false);
            }
        }
        UnityEngine.Object.Destroy(gameObject, 1f);
        yield break;
    }

    private IEnumerator OtherBattlerAttackTime(float waitTime, bool isActor, int weaponId)
    {
        yield return new WaitForSeconds(waitTime);
        // OtherBattlerAttack is called only after waitTime, so the helper's attack follows the
        // delay the caller sets.
        OtherBattlerAttack(isActor, weaponId);
        yield break;
    }
}
