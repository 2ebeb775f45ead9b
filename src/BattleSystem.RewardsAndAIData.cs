using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG;
using Spine;
using Spine.Unity;
using Newtonsoft.Json;

public partial class BattleSystem : MonoBehaviour
{
    public void CloseBattleEndWindow()
    {
        // This guard makes repeated presses start the fade only once. closeButton is never reset
        // in this method.
        if (closeButton)
        {
            return;
        }
        closeButton = true;
        closeBattleEndWindowButton.gameObject.SetActive(false);
        battleEndMask.gameObject.SetActive(true);
        battleEndMask.DOFade(1, 0.5f).SetEase(Ease.Linear);
        StartCoroutine(ShowBattleEndMask(0.5f));
    }
    IEnumerator ShowBattleEndMask(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
#if false // copied from another code base (ActorMenu.showActorBattleValueChange, actor field 10978, team 213)
        // The value-change flags are cleared on a win, or in the special case of actor field 10978
        // with battle type 0 against team 213.
        if (battleEndTyp == 0 || (DateFile.instance.actorsDate[0].ContainsKey(10978) && StartBattle.instance.battleTyp == 0 && StartBattle.instance.enemyTeamId == 213))
        {
            DateFile.instance.battleValueChange = false;
            ActorMenu.instance.showActorBattleValueChange = false;
        }
#endif
        StartCoroutine(BattleEndDone(1.5f));
    }
#if false // duplicate of BattleEndDone in BattleSystem.EffectAndEndCoroutines.cs; copied from another code base (Missonll, EventMenu, VariableSystem, StartBattle.inTTBattle...), and its rewards are already applied by BattleEnd (BattleSystem.BattleEndAndStates.cs)
    IEnumerator BattleEndDone(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The world state is reset before any branch below, including lost battles that stop
        // early.
        DateFile.instance.nowSinceFrame = 370;
        DateFile.instance.scoreSinceChange = false;
        DateFile.instance.inBattle = false;
        DateFile.instance.battleStart = false;
        DateFile.instance.battleWindow = false;
        DateFile.instance.changeLifeDate.Clear();
        DateFile.instance.SetNowTaskId();
        int thisActorId = DateFile.instance.MianActorID();
        if (battleEndTyp == 0 || battleEndTyp == 3)
        {
            if (StartBattle.instance.battleTyp == 0)
            {
                DateFile.instance.actorVisualName.Clear();
                DateFile.instance.combatState = 0;
                // On a field 19 value of 20, a type 0 win sets this actor's HP to 1. The general
                // win path instead restores it to full.
                if (int.Parse(DateFile.instance.GetActorDate(thisActorId, 19, false)) == 20)
                {
                    DateFile.instance.SetActorHp(thisActorId, 1, false);
                }
                DateFile.instance.AddActorExp(thisActorId, getExperienceP, false, true, true);
                // Fame and prestige apply only when the current part's field 101 is non-zero.
                // ShowAllGet checks the same field.
                if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) != 0)
                {
                    DateFile.instance.ChangeWorldMapFame(getFame);
                    DateFile.instance.ChangeWorldMapPrestige(getPrestige);
                }
            }
            else if(StartBattle.instance.battleTyp == 3)
            {
                ActorMenu.instance.showActorBattleValueChange = false;
                DateFile.instance.battleValueChange = false;
                DateFile.instance.particlePoolChange.Clear();
            }
            else if(StartBattle.instance.battleTyp == 8)
            {
            }
        }
        else
        {
            if (StartBattle.instance.battleTyp == 2 || StartBattle.instance.battleTyp == 6 || (StartBattle.instance.battleTyp == 5))
            {
                DateFile.instance.GameOver(false, 0);
            }
            // Losses end here after the optional game over. No join, festival or team move is
            // processed.
            yield break;
        }
        if (StartBattle.instance.battleTyp == 0)
        {
            if (joinEnemy.Count > 0)
            {
                // When several enemies qualified, one is picked at random with Range(0, Count),
                // where the upper bound is exclusive. Only that one is moved into the place's
                // transferred actor data.
                int joinEnemyId = joinEnemy[UnityEngine.Random.Range(0, joinEnemy.Count)];
                // This assigns the stored data dictionary itself, not a copy. The LifeDateChange
                // calls and the field 996 write that follow act on whatever that dictionary is.
                DateFile.instance.transferActorDate[DateFile.instance.mianPartId][0][DateFile.instance.mianPlaceId][joinEnemyId] = DateFile.instance.recActorsDate[joinEnemyId];
                DateFile.instance.deadActorDate.Remove(joinEnemyId);
                DateFile.instance.LifeDateChange(joinEnemyId, 8, "1");
                DateFile.instance.LifeDateChange(joinEnemyId, 9, "0");
                // The sum of the two Random calls can exceed int.MaxValue. If it does, the value
                // wraps to negative before being stored as a string.
                DateFile.instance.transferActorDate[DateFile.instance.mianPartId][0][DateFile.instance.mianPlaceId][joinEnemyId][996] = string.Concat(UnityEngine.Random.Range(0, 10000) + UnityEngine.Random.Range(0, int.MaxValue));
            }
            if (isFestival)
            {
                int endFestivalAlert = 6510;
                DateFile.instance.SetEvent(new int[] { 0, -1, endFestivalAlert }, true, true);
                ActorMenu.instance.showActorBattleValueChange = false;
                DateFile.instance.LifeValueChange(DateFile.instance.MianActorID());
                DateFile.instance.EndFestival();
            }
        }
        else if (int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][1]) == 24 && (battleEndTyp == 0 || (battleEndTyp == 1 && StartBattle.instance.useFirstTyp == 55)))
        {
            DateFile.instance.TeamChangePlace(StartBattle.instance.teamId, -1, -1, 12, 0, false, true);
        }
        else
        {
            if (battleEndTyp == 0 || (battleEndTyp == 1 && StartBattle.instance.useFirstTyp == 55))
            {
                bool winDone = true;
                if (ActorMenu.instance.chooseSpeci >= 0)
                {
                    DateFile.instance.actorsDate[0][11] = ActorMenu.instance.chooseSpeci.ToString();
                }
                ActorMenu.instance.chooseSpeci = -1;
                DateFile.instance.ReadActorsMix(0, false);
                DateFile.instance.TeamChangePlace(StartBattle.instance.teamId, -1, -1, -1, 0, false, true);
                StartBattle.instance.leftPosteritysDate.Clear();
                StartBattle.instance.rightPosteritysDate.Clear();
                StartBattle.instance.deadPosteritysDate.Clear();
                // thisActorId was read before ReadActorsMix and the team move. This detects
                // whether the main actor changed.
                if(thisActorId == DateFile.instance.MianActorID())
                {
                    ActorMenu.instance.showActorBattleValueChange = false;
                }
                if (int.Parse(DateFile.instance.GetActorDate(thisActorId, 19, false)) == 20)
                {
                    DateFile.instance.SetActorHp(thisActorId, DateFile.instance.GetActorMaxValue(thisActorId, 0), false);
                }
                if (StartBattle.instance.battleTyp == 3)
                {
                    Missonll.instance.MislletionState(77);
                    Missonll.instance.superMissons += "1";
                    ArtisticThingMenu.instance.CloseMenu();
                    SetBattleValueChange();
                }
                if (StartBattle.instance.battleTyp == 4)
                {
                    EventMenuClose.instance.UIPush();
                    StartBattle.instance.inArenaBattle = false;
                }
                if (StartBattle.instance.battleTyp == 5)
                {
                    EventMenuClose.instance.UIPush();
                    DateFile.instance.GameOver(true, 0);
                    DateFile.instance.scoreSinceChange = true;
                    StartBattle.instance.inDefScoreBattle = false;
                    yield break;
                }
                if (StartBattle.instance.battleTyp == 6)
                {
                    StartBattle.instance.inDefBattle = false;
                    if (ActorMenu.instance.showActorBattleValueChange || DateFile.instance.battleValueChange)
                    {
                        SetBattleValueChange();
                    }
                    else
                    {
                        DateFile.instance.GameOver(true, 0);
                        DateFile.instance.scoreSinceChange = true;
                        // With no value change pending, the defence battle ends the game and skips
                        // the win event.
                        yield break;
                    }
                }
                if (StartBattle.instance.battleTyp == 7)
                {
                    StartBattle.instance.inDefAoYiBattle = false;
                }
                if (StartBattle.instance.battleTyp == 8)
                {
                    Missonll.instance.MislletionState(8513, false, 0, 1f);
                }
                if (StartBattle.instance.battleTyp == 9)
                {
                    DateFile.instance.PlayMusic(193);
                    StartBattle.instance.inBFBattle = false;
                    ActorMenu.instance.showActorBattleValueChange = false;
                }
                if (StartBattle.instance.battleTyp == 10)
                {
                    DateFile.instance.PlayMusic(4);
                    StartBattle.instance.inPVPBattle0 = false;
                    // PVP battles clear winDone, so BattleWin_BattleEndEvent is not raised.
                    winDone = false;
                }
                if (StartBattle.instance.battleTyp == 11)
                {
                    DateFile.instance.PlayMusic(4);
                    StartBattle.instance.inPVPBattle1 = false;
                    winDone = false;
                }
                if (StartBattle.instance.battleTyp == 13)
                {
                    DateFile.instance.PlayMusic(8);
                }
                if (StartBattle.instance.battleTyp == 14)
                {
                    DateFile.instance.PlayMusic(193);
                    ActorMenu.instance.allActiveMenu.Clear();
                    ActorMenu.instance.WindowSetFalse();
                    ArtisticThingMenu.instance.CloseMenu();
                    StartBattle.instance.inTTBattle = false;
                    bool process = false;
                    for (int i = 0; i < StartBattle.instance.teamEnemyMoveState.Count; i++)
                    {
                        int enemyActorId = DateFile.instance.SetInt(StartBattle.instance.teamEnemyMoveState[i]);
                        if (DateFile.instance.associatedMemberId.ContainsKey(enemyActorId) && DateFile.instance.associatedMemberId[enemyActorId].Count > 0)
                        {
                            int mot = 5034;
                            // The list is copied so members can be removed from the live list
                            // while iterating.
                            List<int> teamActor = new List<int>(DateFile.instance.associatedMemberId[enemyActorId]);
                            for (int j = 0; j < teamActor.Count; j++)
                            {
                                int actorId = teamActor[j];
                                if (DateFile.instance.HaveLifeDate(actorId))
                                {
                                    DateFile.instance.associatedMemberId[enemyActorId].Remove(actorId);
                                    DateFile.instance.associatedMemberId[-1].Add(actorId);
                                    process = true;
                                    // Only the first qualifying member picks the title: spouse
                                    // gives 5011, a basic relation gives 5032, and otherwise 5034
                                    // stays.
                                    if (mot == 5034)
                                    {
                                        if (actorId == DateFile.instance.manWifeID)
                                        {
                                            mot = 5011;
                                        }
                                        else if (DateFile.instance.BasicRelation(actorId, DateFile.instance.GetActorDate(enemyActorId, (int.Parse(DateFile.instance.GetActorDate(actorId, 11, false)) < 16 ? 997 : 17), false)))
                                        {
                                            mot = 5032;
                                        }
                                    }
                                }
                            }
                            // process is never reset between enemies. Once it is set, later
                            // enemies show their title even if nothing moved for them.
                            if (process)
                            {
                                EventMenu.instance.SetWindowTitleText2(mot);
                            }
                        }
                    }
                    if (DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][1] == "16" && DateFile.instance.associatedMemberId.ContainsKey(DateFile.instance.manWifeID))
                    {
                        // Every member linked to the spouse is moved to group -1.
                        while (DateFile.instance.associatedMemberId[DateFile.instance.manWifeID].Count > 0)
                        {

                            int actorId = DateFile.instance.associatedMemberId[DateFile.instance.manWifeID][0];
                            DateFile.instance.associatedMemberId[DateFile.instance.manWifeID].Remove(actorId);
                            DateFile.instance.associatedMemberId[-1].Add(actorId);
                            process = true;
                        }
                        // These are defaults for the six relation slots. Any that the spouse has
                        // in fields 467..472 replace them.
                        string[] releativeList = { "17", "18", "19", "20", "21", "22" };
                        for (int l = 0; l < 6; l++)
                        {
                            if (DateFile.instance.actorsDate[DateFile.instance.manWifeID].ContainsKey(467 + l))
                            {
                                releativeList[l] = DateFile.instance.actorsDate[DateFile.instance.manWifeID][467 + l];
                            }
                        }
                        DateFile.instance.love[-1] = releativeList;
                    }
                }
                VariableSystem.instance.SetNowMan();
                if (winDone)
                {
                    BattleWin_BattleEndEvent();
                }
            }
        }
    }
#endif
    //设置战斗结束后的事件
    private void SetupBattleEndEvent()
    {
        // If the main enemy's field 8 is not 1, the event actor is the one named in its field 997
        // instead.
        int eat = int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 8, false)) == 1 ? mianEnemyId : int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 997, false));
        // The outcome column is 101 + battleEndTyp. The value is "event" or "event&mode", and an
        // event of 0 means no follow-up.
        string[] end = DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][101 + battleEndTyp].Split('&');
        int end0 = int.Parse(end[0]);
        if (end0 != 0)
        {
            // An event of -1 removes the actor from the current place instead of raising an event.
            // If field 19 is 18, the actor is also re-placed randomly on the map.
            if (end0 == -1)
            {
                if (int.Parse(DateFile.instance.GetActorDate(eat, 8, false)) != 1)
                {
                    DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, eat);
                    if (int.Parse(DateFile.instance.GetActorDate(eat, 19, false)) == 18)
                    {
                        DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, eat, 0, false, false, false, -1);
                    }
                }
                WorldMapSystem.instance.UpdatePlaceActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
                return;
            }
            if (end0 == 156)
            {
                // Event 156 is replaced by an id derived from the actor id, offset by 1845.
                end0 = eat - 1845;
            }
            else if (end0 == 9517)
            {
                DateFile.instance.SetActorXXChange(eat, 0, true, false);
            }
            DateFile.instance.battleEndEvent = true;
            if (end.Length > 1)
            {
                // An actor who just joined the party gets no follow-up event, and the end-event
                // flag is reset.
                if (joinEnemy.Contains(eat))
                {
                    DateFile.instance.battleEndEvent = false;
                    return;
                }
                int end1 = int.Parse(end[1]);
                if (end1 == 1)
                {
                    DateFile.instance.SetEvent(new int[] { 0, eat, end0, eat }, true, true);
                }
                else if (end1 == 2)
                {
                    int xx = DateFile.instance.MianActorID();
                    bool hasRobItem = ActorMenu.instance.GetActorItems(xx, 0, true).ContainsKey(MassageWindow.instance.robItemId);
                    // Without the robbed item in the main actor's inventory, event 9173 is used
                    // instead of the configured one.
                    DateFile.instance.SetEvent(new int[] { 0, eat, hasRobItem ? end0 : 9173, eat, MassageWindow.instance.robItemId }, true, true);
                }
                else if (end1 == 3)
                {
                    DateFile.instance.SetActorXXChange(eat, 0, false, false);
                    DateFile.instance.SetEvent(new int[] { 0, eat, end0, eat }, true, true);
                }
            }
            else
            {
                DateFile.instance.SetEvent(new int[] { 0, -1, end0 }, true, true);
            }
        }
    }

    //判定战败的敌人是否加入队伍
    private void EnemyJoin()
    {
        int actorId = DateFile.instance.MianActorID();
        int enemyGetPoint = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][4]);
        if (enemyGetPoint <= 0)
        {
            return;
        }
        int mixPower = int.Parse(DateFile.instance.GetActorDate(actorId, 311, false));
        // totalPower starts at 100. Without a mix item at field 311 the equipped items at fields
        // 308..310 can still add their item field 93 bonuses.
        int totalPower = (mixPower <= 0) ? 100 : (100 + int.Parse(DateFile.instance.GetItemDate(mixPower, 93, true)));
        for (int i = 0; i < 3; i++)
        {
            int goodsId = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + i, false));
            if (goodsId > 0)
            {
                totalPower += int.Parse(DateFile.instance.GetItemDate(goodsId, 93, true));
            }
        }
        for (int j = 0; j < DateFile.instance.enemyBattlerIdDate.Count; j++)
        {
            int saveId = DateFile.instance.enemyBattlerIdDate[j];
            // Only enemies whose fields 8 and 6 both equal 1 may roll to join. Every other enemy
            // is skipped without a roll.
            if (int.Parse(DateFile.instance.GetActorDate(saveId, 8, false)) != 1)
            {
                continue;
            }
            if (int.Parse(DateFile.instance.GetActorDate(saveId, 6, false)) != 1)
            {
                continue;
            }
            // Join points are 10 minus the absolute value of field 20, so a smaller magnitude
            // gives more points. Field 20 = 2 gives 8 points, then 65 - 40 = 25 base percent.
            int actorJoinPoint = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(saveId, 20, false)));
            int actorJoinPercentage = 65 - actorJoinPoint * 5;
            // The base chance is then scaled by the team's enemyGetPoint percentage and by
            // totalPower percent, truncating at each step. For example 25 * 80 / 100 = 20, then 20
            // * 130 / 100 = 26.
            actorJoinPercentage = actorJoinPercentage * enemyGetPoint / 100;
            actorJoinPercentage = actorJoinPercentage * totalPower / 100;
            if (UnityEngine.Random.Range(0, 100) < actorJoinPercentage)
            {
                // The score reward is quadratic in join points. 8 points gives 90 + 640 = 730, and
                // 0 points gives 90.
                DateFile.instance.AddActorScore(103, 90 + actorJoinPoint * actorJoinPoint * 10);
                AddBattleRated(601);
                PeopleLifeAI.instance.AISetMassage(114, saveId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[] { actorId }, -1, true);
                DateFile.instance.SetEvent(new int[] { 0, saveId, 252, saveId }, false, false);
                joinEnemy.Add(saveId);
            }
        }
    }
#if false // duplicates of ShowBattleRated/ShowRatedIcon in BattleSystem.EffectAndEndCoroutines.cs; this ShowRatedIcon uses SystemObject, BattleIcon, battleRatedPosition/Template, which this game defines nowhere
    //显示战斗胜利评价界面的战斗资质评定
    IEnumerator ShowBattleRated(float waitTime, int enemyLevel)
    {
        yield return new WaitForSeconds(waitTime);
        // Each earned rating pops 0.1 seconds after the previous one, plus 0.05 seconds per key
        // whether earned or not.
        foreach (int key in battleRated.Keys)
        {
            if (battleRated[key] > 0)
            {
                StartCoroutine(ShowRatedIcon(key, 0.1f, enemyLevel));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
    //显示战斗胜利评价界面中某个具体的资质评定节点
    IEnumerator ShowRatedIcon(int ratedId, float waitTime, int enemyLevel)
    {
        yield return new WaitForSeconds(waitTime);
        SystemObject.instance.isPlayMusic = true;
        DateFile.instance.PlayMusic(10);
        GameObject position = new GameObject();
        position.name = "enemyLevel," + enemyLevel;
        position.transform.SetParent(this.battleRatedPosition, false);
        // The icon is cloned from the template for this rating id, so every shown rating needs its
        // own template.
        GameObject svg = Instantiate(this.battleRatedTemplate[ratedId], this.battleRatedPosition);
        svg.GetComponent<BattleIcon>().enabled = true;
        GameObject text = svg.transform.GetChild(0).gameObject;
        svg.SetActive(true);
        text.SetActive(true);
        svg.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
        svg.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutBack);
        text.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        text.GetComponent<RectTransform>().DOScale(new Vector3(0.65f, 0.65f, 1f), 0.1f).SetEase(Ease.OutBack);
        // The Animator starts only after the pop-in scale tween begins.
        yield return new WaitForSeconds(0.05f);
        svg.GetComponent<Animator>().enabled = true;
        yield break;
    }
#endif
    //显示战斗胜利评价界面的已取得的奖励值
    private void ShowAllGet()
    {
        float getTime = 0f;
        if (this.getExperienceP != 0)
        {
            this.showGet = true;
            DOTween.To(new DOGetter<int>(this.GetNewGetExperienceP), new DOSetter<int>(this.SetNewGetExperienceP), this.getExperienceP, 0.35f);
            getTime += 0.5f;
        }
        if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) != 0)
        {
            if (this.getFame != 0)
            {
                this.showGet = true;
                DOTween.To(new DOGetter<int>(GetNewGetFame), new DOSetter<int>(this.SetNewGetFame), this.getFame, 0.35f).SetDelay(getTime);
                getTime += 0.5f;
            }
            if (this.getPrestige != 0)
            {
                this.showGet = true;
                DOTween.To(new DOGetter<int>(GetNewGetPrestige), new DOSetter<int>(this.SetNewGetPrestige), this.getPrestige, 0.35f).SetDelay(getTime);
                // This sets getTime to 0.5 rather than adding to it, unlike the two branches
                // above.
                getTime = 0.5f;
            }
        }
        // Whenever any reward changed, the next step starts 0.5 seconds after this call.
        if (this.getExperienceP != 0 || this.getFame != 0 || this.getPrestige != 0)
        {
            getTime = 0.5f;
        }
        if (battleEndTyp == 0)
        {
            // The booty, and after it the joined actors, are shown only for battleEndTyp 0. Every
            // other outcome goes straight to re-enabling the close button.
            base.Invoke("ShowBattleBooty", getTime);
        }
        else
        {
            base.Invoke("BattleEndShowOver", getTime);
        }
    }
    //更新战斗胜利评价界面的奖励文本组
    private void UpdateGet()
    {
        this.getExperiencePText.text = ((this.newGetExperienceP >= 0) ? ("+" + this.newGetExperienceP) : ("-" + Mathf.Abs(this.newGetExperienceP)));
        this.getFameText.text = ((this.newGetFame >= 0) ? ("+" + this.newGetFame + "%") : ("-" + Mathf.Abs(this.newGetFame) + "%"));
        this.getPrestigeText.text = ((this.newGetPrestige >= 0) ? ("+" + this.newGetPrestige) : ("-" + Mathf.Abs(this.newGetPrestige)));
    }
    //获得对应的战斗评定
    private void AddBattleRated(int ratedId)
    {
        // Every id passed in is marked as earned. Only id 2 then derives the comparison ratings,
        // which recurse with other ids.
        this.battleRated[ratedId] = 1;
        bool enemyUnExAlive = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][7]) == 0;
        if (ratedId == 2)
        {
            int actorId = DateFile.instance.MianActorID();
            //角色装备的品级总和
            int num = 0;
            //敌人队伍中的最大值
            int num2 = 0;
            //角色四项最大值的和
            int num3 = 0;
            //敌人队伍中的最大值
            int num4 = 0;
            int num5 = int.Parse(DateFile.instance.GetActorDate(actorId, 901, false));
            int num6 = 0;
            int[] array = new int[]
            {
                301,
                302,
                303,
                304,
                306,
                307,
                308,
                309,
                310
            };
            num3 = DateFile.instance.GetMaxGongFaSp(actorId, 0, false) + DateFile.instance.GetMaxGongFaSp(actorId, 1, false) + DateFile.instance.GetMaxGongFaSp(actorId, 2, false) + DateFile.instance.GetMaxGongFaSp(actorId, 3, false);
            for (int j = 0; j < array.Length; j++)
            {
                int num7 = int.Parse(DateFile.instance.GetActorDate(actorId, array[j], false));
                if (num7 > 0)
                {
                    num += int.Parse(DateFile.instance.GetItemDate(num7, 8, true));
                }
            }
            if (this.enemyValue.Count > 0)
            {
                List<int> list = new List<int>(this.enemyValue.Keys);
                for (int k = 0; k < list.Count; k++)
                {
                    int key = list[k];
                    if (this.enemyValue[key][0] > num4)
                    {
                        num4 = this.enemyValue[key][0];
                    }
                    if (this.enemyValue[key][1] > num2)
                    {
                        num2 = this.enemyValue[key][1];
                    }
                    if (this.enemyValue[key][2] > num6)
                    {
                        num6 = this.enemyValue[key][2];
                    }
                }
            }
            //评定门槛
            int borthShowLimit = 10 + DateFile.instance.enemyBorn * 5;
            //我方总值-敌方总值
            int borthGap = num3 - num4;
            //我方总值/敌方单值*100
            int singleGap = num3 * 100 / Mathf.Max(num4, 1);
            // Favourable ratings require enemyUnExAlive, meaning enemy team field 7 is 0.
            // Unfavourable ratings ignore that flag.
            if (enemyUnExAlive && borthGap >= borthShowLimit && singleGap >= 150)
            {
                this.AddBattleRated(303);
            }
            else
            {
                if (borthGap <= -borthShowLimit && singleGap <= 66)
                {
                    this.AddBattleRated(304);
                }
            }
            // The equipment grade margin is 9 + enemyBorn. enemyBorn 2 means the player's grade
            // sum must lead the enemy maximum by 11.
            int borthShowLimit2 = 9 + DateFile.instance.enemyBorn;
            if (enemyUnExAlive && num >= num2 + borthShowLimit2)
            {
                this.AddBattleRated(301);
            }
            else
            {
                if (num2 >= num + borthShowLimit2)
                {
                    this.AddBattleRated(302);
                }
            }
            if (enemyUnExAlive && actorUseGongFaMaxLevel > enemyUseGongFaMaxLevel)
            {
                this.AddBattleRated(305);
            }
            else
            {
                if (actorUseGongFaMaxLevel < enemyUseGongFaMaxLevel)
                {
                    this.AddBattleRated(306);
                }
            }
            // num6 is the highest enemyValue[2] across the enemy team. A gap of 3 either way is
            // needed for a rating.
            if (enemyUnExAlive && num5 - num6 >= 3)
            {
                this.AddBattleRated(307);
            }
            else
            {
                if (num6 - num5 >= 3)
                {
                    this.AddBattleRated(308);
                }
            }
        }
    }
    private void AddWinBattleRated(int actorSize, int enemySize)
    {
        int actorId = DateFile.instance.MianActorID();
        // battleEndTyp is forced to 0 here, which later selects the win column and the booty
        // display.
        battleEndTyp = 0;
        AddBattleRated(2);
        bool enemyAlive = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][7]) == 0;
        if (enemyAlive && actorSize > enemySize)
        {
            AddBattleRated(103);
        }
        else
        {
            if (enemySize > actorSize)
            {
                AddBattleRated(104);
            }
        }
        int num6 = int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 11, false));
        int num7 = DateFile.instance.MianAge();
        // When the player's age is 14 or under and the enemy is older, rating 203 wins out over
        // 201.
        if (num7 <= 14 && num6 > num7)
        {
            AddBattleRated(203);
        }
        else
        {
            if (enemyAlive && num6 <= 14 && num7 > num6)
            {
                AddBattleRated(201);
            }
        }
        if (DateFile.instance.HaveLifeDate(actorId, 901))
        {
            AddBattleRated(204);
        }
        if (enemyAlive && DateFile.instance.HaveLifeDate(mianEnemyId, 901))
        {
            AddBattleRated(202);
        }
        if (StartBattle.instance.battleTyp == 0 && int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 19, false)) == 17)
        {
            AddBattleRated(603);
        }
        if (StartBattle.instance.enemyTeamId == 114)
        {
            AddBattleRated(604);
        }
    }
    //取消对应的战斗评定
    private void RemoveBattleRated(int ratedId)
    {
        this.battleRated[ratedId] = 0;
    }
    //显示战利品
    private void ShowBattleBooty()
    {
        float showTime = 0f;
        for (int i = 0; i < this.battleBooty.Count; i++)
        {
            int[] booty = this.battleBooty[i];
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(battleBootyIcon, Vector3.zero, Quaternion.identity);
            gameObject.name = "Item," + booty[0];
            gameObject.transform.SetParent(this.battleBootyHolder, false);
            //战利品物件的图片部分
            GameObject gameObject2 = gameObject.transform.Find("ItemIcon").gameObject;
            gameObject2.name = "Item," + booty[0];
            gameObject2.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(booty[0], 98, true))];
            Image component2 = gameObject.transform.Find("ItemBack").GetComponent<Image>();
            //战利品物件的背景部分
            component2.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(booty[0], 4, true))];
            component2.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(booty[0], 8, true)));
            // Stackable items show a count. Other items show field 901 over 902, coloured by their
            // ratio.
            if (int.Parse(DateFile.instance.GetItemDate(booty[0], 6, true)) > 0)
            {
                //战利品物件的数量文本
                gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + booty[1];
            }
            else
            {
                int itemBreak901 = int.Parse(DateFile.instance.GetItemDate(booty[0], 901, true));
                int itemBreak902 = int.Parse(DateFile.instance.GetItemDate(booty[0], 902, true));
                gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(itemBreak901, itemBreak902), itemBreak901, itemBreak902);
            }
            gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
            // The grow tween and the settle tween are chained by delay. Each icon starts 0.1
            // seconds after the one before.
            gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetDelay(showTime).SetEase(Ease.OutBack);
            gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(showTime + 0.1f).SetEase(Ease.OutBack);
            showTime += 0.1f;
        }
        base.Invoke("ShowBootyActor", showTime);
    }
    //生成一个道具图标
    IEnumerator ShowBootyIcon(int itemId, float waitTime, float destroyTime)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject gameObject = Instantiate(battleBootyIcon, Vector3.zero, Quaternion.identity);
        gameObject.name = "Item," + itemId;
        gameObject.transform.SetParent(this.battleBootyHolder, false);
        //战利品物件的图片部分
        GameObject item = gameObject.transform.Find("ItemIcon").gameObject;
        item.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
        item.name = "Item," + itemId;
        Image component2 = gameObject.transform.Find("ItemBack").GetComponent<Image>();
        //战利品物件的背景部分
        component2.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
        component2.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
        if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
        {
            //战利品物件的数量文本
            gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + 1;
        }
        else
        {
            int itemBreak901 = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
            int itemBreak902 = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
            gameObject.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(itemBreak901, itemBreak902), itemBreak901, itemBreak902);
        }
        gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
        gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
        gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), destroyTime).SetEase(Ease.OutCubic);
        yield break;
    }
    //显示加入队伍的角色
    private void ShowBootyActor()
    {
        float showTime = 0f;
        // Indexes into bootyActors and bootyActorFace, so joinEnemy must not exceed their length.
        for (int i = 0; i < this.joinEnemy.Count; i++)
        {
            int actorId = this.joinEnemy[i];
            this.bootyActorFace[i].SetActorFace(actorId, false);
            this.bootyActors[i].SetActive(true);
            this.bootyActors[i].transform.Find("ActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(actorId, false, false);
            this.bootyActors[i].transform.localScale = new Vector3(0f, 0f, 1f);
            this.bootyActors[i].GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetDelay(showTime).SetEase(Ease.OutBack);
            this.bootyActors[i].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(showTime + 0.1f).SetEase(Ease.OutBack);
            showTime += 0.25f;
        }
        base.Invoke("BattleEndShowOver", showTime);
    }
    //战斗结算界面处理完毕
    private void BattleEndShowOver()
    {
        this.closeBattleEndWindowButton.gameObject.SetActive(true);
    }
    private void EnemyBaseAIDate()
    {
        // Each collection is replaced with a new instance rather than cleared. Any reference held
        // from the previous battle keeps its old contents.
        this.AI_NeedCost = new List<int>();
        this.AI_EveDef = 0;
        this.AI_RelDef = 0;
        this.AI_BolDef = 0;
        this.AI_EveHit = 0;
        this.AI_RelHit = 0;
        this.AI_BolHit = 0;
        this.AI_DefPower = 0;
        this.AI_MefPower = 0;
        this.AI_HpDamage = 0;
        this.AI_SpDamage = 0;
        this.AI_DangerRange = new Dictionary<int, int[]>();
        this.AI_DangerGongFa = new List<int>();
        this.AI_BadGongFa = new Dictionary<int, int>();
        this.AI_UseDefGongFaId = 0;
        this.AI_UseDefGongFaTime = 0f;
        this.Player_NeedCost = new List<int>();
        this.Player_EveDef = 0;
        this.Player_RelDef = 0;
        this.Player_BolDef = 0;
        this.Player_EveHit = 0;
        this.Player_RelHit = 0;
        this.Player_BolHit = 0;
        this.Player_DefPower = 0;
        this.Player_MefPower = 0;
        this.Player_HpDamage = 0;
        this.Player_SpDamage = 0;
        this.Player_DangerRange = new Dictionary<int, int[]>();
        this.Player_DangerGongFa = new List<int>();
        this.Player_BadGongFa = new Dictionary<int, int>();
        this.Player_UseDefGongFaId = 0;
        this.Player_UseDefGongFaTime = 0f;
        this.canUseGongFa1 = new List<int>();
        this.canUseGongFa2 = new List<int>();
        this.canUseGongFa3 = new List<int>();
        this.canUseGongFa4 = new List<int>();
        this.AI_Danger = 0;
        this.Player_Danger = 0;
        // Player_Value runs before AI_Value, and each ends by rescoring its own side's gong fa.
        // Both therefore see freshly reset danger, defence and hit fields.
        this.Player_Value();
        this.AI_Value();
    }
    private void AI_Value()
    {
        int id = this.ActorId(false, false);
        int[] resourceint = ActorMenu.instance.GetActorResources(id);
        this.AI_Will = resourceint[4];
        this.AI_Brave = resourceint[3];
        this.AI_Int = resourceint[1];
        this.AI_Calm = resourceint[5];
        this.AI_AttackGongFa = new Dictionary<int, int[]>();
        // Run time grows 100 per point of Will over Brave before the divide by 6. With Will 8 and
        // Brave 3: (6000 + 500) / 6 = 1083.
        this.AI_RunTime = (6000 + (this.AI_Will - this.AI_Brave) * 100) / 6;
        // The gong fa wait is capped at 400 before dividing by 6. With Calm 10: min(300, 400) / 6
        // = 50. A Calm of 20 or more always gives 66.
        this.AI_MaxGongFaWait = Mathf.Min(200 + this.AI_Calm * 10, 400) / 6;
        // The attack wait falls 10 per point of Int but never below 200. Int 5 gives 350 / 6 = 58,
        // and Int 20 or more gives 200 / 6 = 33.
        this.AI_MaxAttackWait = Mathf.Max(400 - this.AI_Int * 10, 200) / 6;
        // The heal wait floors at 0, so any Int of 20 or more removes the heal delay. Int 5 gives
        // 150 / 6 = 25.
        this.AI_MaxWaitHeal = Mathf.Max(200 - this.AI_Int * 10, 0) / 6;
        this.AI_WaitGongFa = this.AI_MaxGongFaWait;
        this.AI_WaitAttack = this.AI_MaxAttackWait;
        this.AI_WaitHeal = 0;
        this.AI_MoveToDefRange = -1;
        this.AI_MoveToUnAttackRange = -1;
        this.AI_MoveToHealRange = -1;
        this.AI_ReadyGongFaId = 0;
        this.AI_NeedUseWeaponIndex = -1;
        // Only the main enemy can ever flee. The roll compares 0..99 against the percentage in
        // column 1 of that enemy's goodness entry.
        this.AI_CanRun = (id == this.mianEnemyId && int.Parse(DateFile.instance.GetActorDate(id, 6, false)) != 2 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(id)][1]));
        this.GetGongFaScore(false);
    }
    private void Player_Value()
    {
        int id = this.ActorId(true, false);
        int[] resourceint = ActorMenu.instance.GetActorResources(id);
        this.Player_Will = resourceint[4];
        this.Player_Brave = resourceint[3];
        this.Player_Int = resourceint[1];
        this.Player_Calm = resourceint[5];
        this.Player_AttackGongFa = new Dictionary<int, int[]>();
        this.Player_RunTime = (6000 + (this.Player_Will - this.Player_Brave) * 100) / 6;
        this.Player_MaxGongFaWait = Mathf.Min(200 + this.Player_Calm * 10, 400) / 6;
        this.Player_MaxAttackWait = Mathf.Max(400 - this.Player_Int * 10, 200) / 6;
        this.Player_MaxWaitHeal = Mathf.Max(200 - this.Player_Int * 10, 0) / 6;
        this.Player_WaitGongFa = this.Player_MaxGongFaWait;
        this.Player_WaitAttack = this.Player_MaxAttackWait;
        this.Player_WaitHeal = 0;
        this.Player_MoveToDefRange = -1;
        this.Player_MoveToUnAttackRange = -1;
        this.Player_MoveToHealRange = -1;
        this.Player_ReadyGongFaId = 0;
        this.Player_NeedUseWeaponIndex = -1;
        this.Player_CanRun = (int.Parse(DateFile.instance.GetActorDate(id, 6, false)) != 2 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(id)][1]));
        this.GetGongFaScore(true);
    }
    private void AI_SetDamage(bool isActor, int damageTyp, int injuryPower, int danger)
    {
        this.AI_SetMaxDamage(isActor, damageTyp, injuryPower);
        // The danger contribution is 5x the danger percentage, integer-divided. With danger 3 that
        // gives 1500 / 100 = 15. Any positive injuryPower raises a zero result to at least 1, so a
        // real hit always registers some danger.
        this.AI_SetDanger(isActor, Mathf.Max(500 * danger / 100, (injuryPower <= 0) ? 0 : 1));
    }
    private void AI_SetDanger(bool isActor, int value)
    {
        // Scales the danger value by (200 - battleLoseTyp)%, so the result is value * (300 -
        // battleLoseTyp) / 100. With value 50 and battleLoseTyp 100 that gives 50 + 50 = 100; with
        // battleLoseTyp 200 the value is left unchanged.
        value += value * (200 - StartBattle.instance.battleLoseTyp) / 100;
        if (isActor)
        {
            if (StartBattle.instance.useFirstTyp == 5)
            {
                value *= 2;
            }
            // Player danger is clamped to 0..1000 after the optional doubling. Negative values can
            // lower it, but it never drops below zero.
            this.Player_Danger = Mathf.Clamp(this.Player_Danger + value, 0, 1000);
            // Raising danger also caps the pending attack wait at its maximum. This keeps a longer
            // wait set elsewhere from outliving the new danger.
            if (this.Player_WaitAttack > this.Player_MaxAttackWait)
            {
                this.Player_WaitAttack = this.Player_MaxAttackWait;
            }
        }
        else
        {
            if (StartBattle.instance.useFirstTyp == 105)
            {
                value /= 2;
            }
            this.AI_Danger = Mathf.Clamp(this.AI_Danger + value, 0, 1000);
            if (this.AI_WaitAttack > this.AI_MaxAttackWait)
            {
                this.AI_WaitAttack = this.AI_MaxAttackWait;
            }
        }
        this.GetGongFaScore(isActor);
    }
    private void AI_SetDangerRanage(bool isActor, int range, int[] value)
    {
        if (isActor)
        {
            // Repeated ranges add both components to the existing entry instead of replacing it.
            List<int> list = new List<int>(this.Player_DangerRange.Keys);
            if (list.Contains(range))
            {
                this.Player_DangerRange[range][0] += value[0];
                this.Player_DangerRange[range][1] += value[1];
                return;
            }
            this.Player_DangerRange.Add(range, new int[]
            {
                value[0],
                value[1]
            });
        }
        else
        {
            List<int> list2 = new List<int>(this.AI_DangerRange.Keys);
            if (list2.Contains(range))
            {
                this.AI_DangerRange[range][0] += value[0];
                this.AI_DangerRange[range][1] += value[1];
                return;
            }
            this.AI_DangerRange.Add(range, new int[]
            {
                value[0],
                value[1]
            });
        }
    }
    private void AI_SetDangerGongFa(bool isActor, int gongFaId)
    {
        if (isActor)
        {
            if (!this.Player_DangerGongFa.Contains(gongFaId))
            {
                // Duplicate ids are ignored, so the list stays unique.
                this.Player_DangerGongFa.Add(gongFaId);
                return;
            }
        }
        else if (!this.AI_DangerGongFa.Contains(gongFaId))
        {
            this.AI_DangerGongFa.Add(gongFaId);
        }
    }
    private void AI_SetBadGongFa(bool isActor, int gongFaId, int power)
    {
        if (isActor)
        {
            if (!this.Player_BadGongFa.ContainsKey(gongFaId))
            {
                this.Player_BadGongFa.Add(gongFaId, power);
            }
            else
            {
                // A repeated id overwrites the stored power rather than adding to it.
                this.Player_BadGongFa[gongFaId] = power;
            }
        }
        else if (!this.AI_BadGongFa.ContainsKey(gongFaId))
        {
            this.AI_BadGongFa.Add(gongFaId, power);
        }
        else
        {
            this.AI_BadGongFa[gongFaId] = power;
        }
        this.GetGongFaScore(isActor);
    }
    private void AI_SetDef(bool isActor, int power, int typ)
    {
        if (isActor)
        {
            if (typ == 0)
            {
                this.Player_DefPower = Mathf.Max(power, this.Player_DefPower);
            }
            else
            {
                this.Player_MefPower = Mathf.Max(power, this.Player_MefPower);
            }
        }
        else if (typ == 0)
        {
            this.AI_DefPower = Mathf.Max(power, this.AI_DefPower);
        }
        else
        {
            this.AI_MefPower = Mathf.Max(power, this.AI_MefPower);
        }
        // Defence values recorded for one side rescore the opposite side's gong fa. That is why
        // the argument is negated here, unlike in AI_SetDanger and AI_SetBadGongFa.
        this.GetGongFaScore(!isActor);
    }
    private void AI_SetEveDef(bool isActor, int power)
    {
        if (isActor)
        {
            this.Player_EveDef = Mathf.Max(power, this.Player_EveDef);
        }
        else
        {
            this.AI_EveDef = Mathf.Max(power, this.AI_EveDef);
        }
        this.GetGongFaScore(!isActor);
    }
    private void AI_SetRelDef(bool isActor, int power)
    {
        if (isActor)
        {
            this.Player_RelDef = Mathf.Max(power, this.Player_RelDef);
        }
        else
        {
            this.AI_RelDef = Mathf.Max(power, this.AI_RelDef);
        }
        this.GetGongFaScore(!isActor);
    }
    private void AI_SetBolDef(bool isActor, int power)
    {
        if (isActor)
        {
            this.Player_BolDef = Mathf.Max(power, this.Player_BolDef);
        }
        else
        {
            this.AI_BolDef = Mathf.Max(power, this.AI_BolDef);
        }
        this.GetGongFaScore(!isActor);
    }
    private void AI_SetEveHit(bool isActor, int power)
    {
        if (isActor)
        {
            // Hit values keep only the maximum seen and do not trigger a rescore.
            this.Player_EveHit = Mathf.Max(power, this.Player_EveHit);
            return;
        }
        this.AI_EveHit = Mathf.Max(power, this.AI_EveHit);
    }
    private void AI_SetRelHit(bool isActor, int power)
    {
        if (isActor)
        {
            this.Player_RelHit = Mathf.Max(power, this.Player_RelHit);
            return;
        }
        this.AI_RelHit = Mathf.Max(power, this.AI_RelHit);
    }
    private void AI_SetBolHit(bool isActor, int power)
    {
        if (isActor)
        {
            this.Player_BolHit = Mathf.Max(power, this.Player_BolHit);
            return;
        }
        this.AI_BolHit = Mathf.Max(power, this.AI_BolHit);
    }
    private void AI_SetMaxDamage(bool isActor, int typ, int damage)
    {
        if (isActor)
        {
            if (typ == 0)
            {
                this.Player_HpDamage = Mathf.Max(this.Player_HpDamage, damage);
                return;
            }
            this.Player_SpDamage = Mathf.Max(this.Player_SpDamage, damage);
            return;
        }
        else
        {
            if (typ == 0)
            {
                this.AI_HpDamage = Mathf.Max(this.AI_HpDamage, damage);
                return;
            }
            this.AI_SpDamage = Mathf.Max(this.AI_SpDamage, damage);
            return;
        }
    }
}
