/*
 * Runs the per-frame battle loop and the timing of the tutorial battles. Update does nothing while
 * the battle window is hidden or the actor menu is open. Otherwise it spins the indicators, reads
 * the keys for the wanted range and for pause, and, while time runs, advances frame counters for
 * the actor and then the enemy. These counters drive move cost, timed technique effects and each
 * side's main loop. LateUpdate then refreshes the range readout and the widgets, and the
 * coroutines and TeachingEvent methods pause or resume time at scripted steps picked by
 * StartBattle.instance.enemyTeamId.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public partial class BattleSystem : MonoBehaviour
{
    private void Update()
    {
        if (!battleWindow.activeInHierarchy || ActorMenu.instance.actorMenu.activeInHierarchy)
        {
            return;
        }
        if (showGet)
        {
            UpdateGet();
        }
        // The rotations come before the battleEnd return, so the indicators keep turning after the
        // battle ends.
        timePauseButton.transform.Rotate(new Vector3(0f, 0f, -100f) * Time.deltaTime);
        // Danger speeds up the dial: with Player_Danger at 40 the factor is 1 + 40 / 20 = 3, so
        // the dial turns 45 degrees per second instead of 15.
        actorDangerLevel.Rotate(new Vector3(0f, 0f, -15f) * (float)(1 + Player_Danger / 20) * Time.deltaTime);
        enemyDangerLevel.Rotate(new Vector3(0f, 0f, -15f) * (float)(1 + AI_Danger / 20) * Time.deltaTime);
        if (battleEnd)
        {
            return;
        }
        // The bar grows by a fixed 0.005 per frame rather than per second, so it fills after 200
        // frames whatever the frame rate; once full, SetChooseAttackPart is called with -1 because
        // no part was picked in time.
        if (!chooseAttack && attackPartChooseWindow.activeInHierarchy)
        {
            Part7Bar.fillAmount += 0.005f;
            if (Part7Bar.fillAmount >= 1f)
            {
                SetChooseAttackPart(-1);
            }
        }
        
        // The range keys act only while the slider is interactable. A and Q raise actorNeedRange
        // by 1 and 5, D and E lower it by 1 and 5, and every result is clamped to 20..90.
        if (((Selectable)actorNeedRangeSlider).interactable)
        {
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E))
            {
                // keyDownTime counts the frames in a row that any of the four keys is held, and
                // releasing all of them resets it to zero.
                keyDownTime++;
            }
            else
            {
                keyDownTime = 0;
            }
            // From the 20th held frame on, the held key repeats every frame; before that a key
            // acts only on the frame it is pressed. Only one key acts per frame, tried in the
            // order A, D, Q, E. For example, 88 with Q gives 93, which is clamped to 90.
            if (keyDownTime >= 20)
            {
                if (Input.GetKey(KeyCode.A))
                {
                    int myScore = Mathf.Clamp(actorNeedRange + 1, 20, 90);
                    SetNeedRange(true, myScore);
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    int myScore2 = Mathf.Clamp(actorNeedRange - 1, 20, 90);
                    SetNeedRange(true, myScore2);
                }
                else if (Input.GetKey(KeyCode.Q))
                {
                    int myScore3 = Mathf.Clamp(actorNeedRange + 5, 20, 90);
                    SetNeedRange(true, myScore3);
                }
                else if (Input.GetKey(KeyCode.E))
                {
                    int myScore4 = Mathf.Clamp(actorNeedRange - 5, 20, 90);
                    SetNeedRange(true, myScore4);
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.A))
                {
                    int myScore5 = Mathf.Clamp(actorNeedRange + 1, 20, 90);
                    SetNeedRange(true, myScore5);
                }
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    int myScore6 = Mathf.Clamp(actorNeedRange - 1, 20, 90);
                    SetNeedRange(true, myScore6);
                }
                else if (Input.GetKeyDown(KeyCode.Q))
                {
                    int myScore7 = Mathf.Clamp(actorNeedRange + 5, 20, 90);
                    SetNeedRange(true, myScore7);
                }
                else if (Input.GetKeyDown(KeyCode.E))
                {
                    int myScore8 = Mathf.Clamp(actorNeedRange - 5, 20, 90);
                    SetNeedRange(true, myScore8);
                }
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                StopMove();
            }
        }
        // Space works whether or not the slider is interactable, but not after the battle ends,
        // since that case already returned.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            TimePauseButton();
        }
        // battleEnd has already returned above, so this branch is taken whenever time is not
        // paused. It hides the two actor-menu buttons, which the paused branch shows again.
        if (battleEnd || !timePause)
        {
            if (showActorMenuButton[0].activeSelf)
            {
                showActorMenuButton[0].SetActive(value: false);
            }
            if (showActorMenuButton[1].activeSelf)
            {
                showActorMenuButton[1].SetActive(value: false);
            }
            // Until TeachingMove sets battleGo, time can run but neither side acts.
            if (!battleGo)
            {
                return;
            }
            // The actor steps only when all five pause and interrupt flags are clear.
            if (!movePause && !attackPause && !gongFaPause && !otherActorInBattle && !otherEnemyInBattle)
            {
                // Move cost cycle: with no cost left, AddMoveCost(actor, 0, 100) fires every 180
                // frames; otherwise RemoveMoveCost fires every 90. The counter carries over when
                // the branch changes, so a counter at 100 when a cost appears next fires at 180,
                // not 90 frames later.
                if (BattleVaule.instance.HaveMoveCost(isActor: true, true, false) <= 0)
                {
                    actorMoveBattleTrun++;
                    if (actorMoveBattleTrun % 180 == 0)
                    {
                        actorMoveBattleTrun = 0;
                        AddMoveCost(isActor: true, 0, 100);
                    }
                }
                else
                {
                    actorMoveBattleTrun++;
                    if (actorMoveBattleTrun % 90 == 0)
                    {
                        actorMoveBattleTrun = 0;
                        RemoveMoveCost(isActor: true, 0);
                    }
                }
                // Every 30 frames the timed effects run. The 30004 check looks at the enemy and
                // the 40004 check at the actor, and each calls ChangeActorSp on a random index
                // from 0 to 3, since Range excludes its integer maximum.
                actorBattleTrun++;
                if (actorBattleTrun % 30 == 0)
                {
                    actorBattleTrun = 0;
                    if (GetGongFaFEffect(30004, isActor: false, ActorId(isActor: false)))
                    {
                        ShowBattleState(30004, isActor: false);
                        ChangeActorSp(isActor: false, UnityEngine.Random.Range(0, 4), 1);
                    }
                    if (GetGongFaFEffect(40004, isActor: true, ActorId(isActor: true)))
                    {
                        ShowBattleState(40004, isActor: true);
                        ChangeActorSp(isActor: true, UnityEngine.Random.Range(0, 4), 1);
                    }
                    // The switch takes the actor's current defence effect id, and each case
                    // confirms it again with GetGongFaDefEffect before acting. 278 heals the actor
                    // by 50, and 5278 passes -50 to the enemy's heal. 318 and 5318 poison the
                    // enemy with 3 or 1 as the third argument. The amount is a roll of 10..39 plus
                    // three times actorGongFaSp[num][0], so a roll of 20 with a value of 5 gives
                    // 35.
                    int num = ActorId(isActor: true);
                    switch (NowDefEffectId(isActor: true, num))
                    {
                    case 278:
                        if (GetGongFaDefEffect(278, isActor: true, num))
                        {
                            DoHeal(isActor: true, 50);
                        }
                        break;
                    case 5278:
                        if (GetGongFaDefEffect(5278, isActor: true, num))
                        {
                            DoHeal(isActor: false, -50);
                        }
                        break;
                    case 318:
                        if (GetGongFaDefEffect(318, isActor: true, num))
                        {
                            SetPoisonDamage(isActor: false, ActorId(isActor: false), 3, UnityEngine.Random.Range(10, 40) + actorGongFaSp[num][0] * 3);
                        }
                        break;
                    case 5318:
                        if (GetGongFaDefEffect(5318, isActor: true, num))
                        {
                            SetPoisonDamage(isActor: false, ActorId(isActor: false), 1, UnityEngine.Random.Range(10, 40) + actorGongFaSp[num][0] * 3);
                        }
                        break;
                    }
                }
                // The actor's main loop runs every frame the flags are clear, after the counters
                // have been updated.
                MianActorBattleLoop();
            }
            // The flags are checked again after the actor's step, so a pause raised during it also
            // skips the enemy's step in the same frame.
            if (movePause || attackPause || gongFaPause || otherActorInBattle || otherEnemyInBattle)
            {
                return;
            }
            // The enemy mirrors the actor with its own counters, enemyMoveBattleTrun and
            // enemyBattleTrun, and the same 180 and 90 frame periods.
            if (BattleVaule.instance.HaveMoveCost(isActor: false, true, false) <= 0)
            {
                enemyMoveBattleTrun++;
                if (enemyMoveBattleTrun % 180 == 0)
                {
                    enemyMoveBattleTrun = 0;
                    AddMoveCost(isActor: false, 0, 100);
                }
            }
            else
            {
                enemyMoveBattleTrun++;
                if (enemyMoveBattleTrun % 90 == 0)
                {
                    enemyMoveBattleTrun = 0;
                    RemoveMoveCost(isActor: false, 0);
                }
            }
            enemyBattleTrun++;
            if (enemyBattleTrun % 30 == 0)
            {
                enemyBattleTrun = 0;
                // These are the same two checks as in the actor's tick, run again on the enemy's
                // 30-frame counter.
                if (GetGongFaFEffect(30004, isActor: false, ActorId(isActor: false)))
                {
                    ShowBattleState(30004, isActor: false);
                    ChangeActorSp(isActor: false, UnityEngine.Random.Range(0, 4), 1);
                }
                if (GetGongFaFEffect(40004, isActor: true, ActorId(isActor: true)))
                {
                    ShowBattleState(40004, isActor: true);
                    ChangeActorSp(isActor: true, UnityEngine.Random.Range(0, 4), 1);
                }
                int num2 = ActorId(isActor: false);
                // The sides are swapped here: heals and poison aim the other way, and the poison
                // amount uses enemyGongFaSp[num2][0].
                switch (NowDefEffectId(isActor: false, num2))
                {
                case 278:
                    if (GetGongFaDefEffect(278, isActor: false, num2))
                    {
                        DoHeal(isActor: false, 50);
                    }
                    break;
                case 5278:
                    if (GetGongFaDefEffect(5278, isActor: false, num2))
                    {
                        DoHeal(isActor: true, -50);
                    }
                    break;
                case 318:
                    if (GetGongFaDefEffect(318, isActor: false, num2))
                    {
                        SetPoisonDamage(isActor: true, ActorId(isActor: true), 3, UnityEngine.Random.Range(10, 40) + enemyGongFaSp[num2][0] * 3);
                    }
                    break;
                case 5318:
                    if (GetGongFaDefEffect(5318, isActor: false, num2))
                    {
                        SetPoisonDamage(isActor: true, ActorId(isActor: true), 1, UnityEngine.Random.Range(10, 40) + enemyGongFaSp[num2][0] * 3);
                    }
                    break;
                }
            }
            MianEnemyBattleLoop();
        }
        else if (!aotoPause)
        {
            // While time is paused and aotoPause is clear, the tutorial teams 2, 3 and 4 keep the
            // actor-menu buttons hidden, and every other battle shows them.
            if (StartBattle.instance.enemyTeamId == 2 || StartBattle.instance.enemyTeamId == 3 || StartBattle.instance.enemyTeamId == 4)
            {
                return;
            }
            if (!showActorMenuButton[0].activeSelf)
            {
                showActorMenuButton[0].SetActive(value: true);
            }
            if (!showActorMenuButton[1].activeSelf)
            {
                showActorMenuButton[1].SetActive(value: true);
            }
        }
    }

    /// <summary>
    /// Runs after every Update and skips the same cases, plus the end of the battle. The action
    /// cost icon is only refreshed while time is not paused.
    /// </summary>
    private void LateUpdate()
    {
        if (battleEnd || !battleWindow.activeInHierarchy || ActorMenu.instance.actorMenu.activeInHierarchy)
        {
            return;
        }
        if (!timePause)
        {
            UpdateActionCostIcon();
        }
        // showBattlerRange is kept in tenths, so 57 shows as "5.7".
        battleRangeText.text = ((float)showBattlerRange / 10f).ToString("f1");
        UpdateActorRangeShow();
        UpdateEnemyRangeShow();
        UpdateMoveIcon();
        UpdateDoOtherButton();
        UpdateWeaponToggle();
        SetGongFaToggleCanUse();
    }

    /// <summary>
    /// Waits in real time, so a time scale of 0 set by TimePause does not stall it. Only before the
    /// first start (battleGo false), teams 2 and 3 pause, hide the menu buttons and open their
    /// event window, and team 1005 pauses and opens its window without hiding them. Every other
    /// case resumes time. battleGo is then set in all cases, and both sides' HP and SP bars are
    /// redrawn.
    /// </summary>
    private IEnumerator TeachingMove(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        if (!battleGo)
        {
            switch (StartBattle.instance.enemyTeamId)
            {
            case 2:
                TimePause(0f, true, 0f);
                showActorMenuButton[0].SetActive(value: false);
                showActorMenuButton[1].SetActive(value: false);
                MassageWindow.instance.SetEventWindow(new int[3] { 0, -1, 13207 });
                break;
            case 3:
                TimePause(0f, true, 0f);
                showActorMenuButton[0].SetActive(value: false);
                showActorMenuButton[1].SetActive(value: false);
                MassageWindow.instance.SetEventWindow(new int[3] { 0, -1, 13411 });
                break;
            case 1005:
                {
                    TimePause(0f, true, 0f);
                    MassageWindow.instance.SetEventWindow(new int[3] { 0, -1, 1313 });
                    break;
                }
            default:
                TimeGo();
                break;
            }
        }
        else
        {
            TimeGo();
        }
        battleGo = true;
        UpdateActorHpSpBar(0, true, false);
        UpdateActorHpSpBar(0, isActor: false, false);
    }

    /// <summary>
    /// Resets baseTimeScale to 1 but applies it only when time is not paused, so an active pause
    /// keeps its scale; clearing movePause then lets both sides step again.
    /// </summary>
    private IEnumerator TeachingAttackDef(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        baseTimeScale = 1f;
        if (!timePause)
        {
            Time.timeScale = baseTimeScale;
        }
        movePause = false;
    }

    /// <summary>
    /// Waits in real time, then does the same as TeachingEvent13207_1.
    /// </summary>
    private IEnumerator TeachingStartGongFa(float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        GetActorGongFa();
    }

    public void TeachingEvent13207_1()
    {
        GetActorGongFa();
    }

    /// <summary>
    /// Resumes time and then goes through TimePauseButton, the same call the Space key makes.
    /// </summary>
    public void TeachingEvent13209_1()
    {
        TimeGo();
        TimePauseButton();
    }

    public void TeachingEvent13213_1()
    {
        TimeGo();
    }

    /// <summary>
    /// Besides fetching the actor's techniques, sets the enemy's danger to 1000 and passes 10 to
    /// ChangeDamagePart for parts 5 and 6 of mianEnemyId.
    /// </summary>
    public void TeachingEvent13214_1()
    {
        GetActorGongFa();
        AI_SetDanger(isActor: false, 1000);
        ChangeDamagePart(isActor: false, mianEnemyId, 5, 10);
        ChangeDamagePart(isActor: false, mianEnemyId, 6, 10);
    }

    /// <summary>
    /// Resumes time and sets AI_WaitGongFa to 0.
    /// </summary>
    public void TeachingEvent13414_1()
    {
        TimeGo();
        AI_WaitGongFa = 0;
    }

    public void TeachingEvent13424_1()
    {
        GetActorGongFa();
        TimeGo();
    }

    public void TeachingEvent13428_1()
    {
        TimeGo();
    }

    /// <summary>
    /// Plain accessors with no checks; the range value is in tenths, as shown in LateUpdate.
    /// </summary>
    private int GetShowBattlerRange()
    {
        return showBattlerRange;
    }

    private void SetShowBattlerRange(int value)
    {
        showBattlerRange = value;
    }

    private int GetNewGetExperienceP()
    {
        return newGetExperienceP;
    }

    private void SetNewGetExperienceP(int value)
    {
        newGetExperienceP = value;
    }

    private int GetNewGetFame()
    {
        return newGetFame;
    }

    private void SetNewGetFame(int value)
    {
        newGetFame = value;
    }

    private int GetNewGetPrestige()
    {
        return newGetPrestige;
    }

    private void SetNewGetPrestige(int value)
    {
        newGetPrestige = value;
    }
}
