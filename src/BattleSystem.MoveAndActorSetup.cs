/*
 * Manages one side's battle movement and sets up the player side when a battle starts. Each method
 * takes an isActor flag that picks between the player ("actor") and the enemy copies of the same
 * fields, such as the move-cost lists held on BattleVaule.instance, the needed-range sliders and
 * the move-time bars. The move-cost methods edit a list of [type, power] pairs and always finish
 * by redrawing its icons through UpdateMoveCostIcon. UpdateBattlerMove steps the shared
 * battleRange toward a side's needed range, and SetNeedRange sets that target. GetActor resets all
 * player-side state, then calls SetActorDate, GetActorGongFa and GetActorWeapon in turn to build
 * the team slots, the gongFa lists and the weapons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour {
    /// <summary>
    /// Keeps the move time within 1 to 18000 and draws the bar as the share already used up. For
    /// example, a time of 4500 gives a fill of (18000 - 4500) / 18000 = 0.75, and a full 18000
    /// gives an empty bar.
    /// </summary>
    void ChangeMoveTime(bool isActor, int addValue) {
        if (isActor) {
            actorMoveTime = Mathf.Clamp(actorMoveTime + addValue, 1, 18000f);
            actorMoveTimeBar.fillAmount = (18000 - actorMoveTime) / 18000f;
        }
        else {
            enemyMoveTime = Mathf.Clamp(enemyMoveTime + addValue, 1, 18000f);
            enemyMoveTimeBar.fillAmount = (18000 - enemyMoveTime) / 18000f;
        }
    }
    /// <summary>
    /// A non-zero moveTyp rebuilds the whole list as GetMoveGongFaRund(moveTyp) entries of that
    /// type. Each slot that existed before keeps its old power, and each new slot gets
    /// attackMaxPower. For example, old powers [80, 120] with a round count of 3 become [typ,80],
    /// [typ,120], [typ,attackMaxPower]. If the old list was longer than the round count, its extra
    /// entries are dropped. A zero moveTyp adds at most one entry, and only under the size cap and
    /// when HaveMoveCost returns 0 or less.
    /// </summary>
    void AddMoveCost(bool isActor, int moveTyp, int power = 100) {
        if (isActor) {
            if (moveTyp != 0) {
                actorMoveBattleTrun = 0;
                // The old list is copied before Clear, so its powers can still be read while the
                // list is rebuilt.
                List<int[]> oldGongFas = new(BattleVaule.instance.actorMoveCosts);
                BattleVaule.instance.actorMoveCosts.Clear();
                int needPower = attackMaxPower;
                int maxRund = BattleVaule.instance.GetMoveGongFaRund(moveTyp);
                for (int i = 0; i < maxRund; i++) {
                    if (oldGongFas.Count > i) {
                        BattleVaule.instance.actorMoveCosts.Add(new int[] { moveTyp, oldGongFas[i][1] });
                    }
                    else {
                        BattleVaule.instance.actorMoveCosts.Add(new int[] { moveTyp, needPower });
                    }
                }
                ShowAddMoveCostFEffect(isActor);
            }
            else if (BattleVaule.instance.actorMoveCosts.Count < actorMaxMoveCost && BattleVaule.instance.HaveMoveCost(isActor, true, false, true) <= 0) {
                BattleVaule.instance.actorMoveCosts.Add(new int[] { moveTyp, power });
                ShowAddMoveCostFEffect(isActor);
            }
        }
        else {
            if (moveTyp != 0) {
                enemyMoveBattleTrun = 0;
                List<int[]> oldGongFas = new(BattleVaule.instance.enemyMoveCosts);
                BattleVaule.instance.enemyMoveCosts.Clear();
                int needPower = attackMaxPower;
                int maxRund = BattleVaule.instance.GetMoveGongFaRund(moveTyp);
                for (int i = 0; i < maxRund; i++) {
                    if (oldGongFas.Count > i) {
                        BattleVaule.instance.enemyMoveCosts.Add(new int[] { moveTyp, oldGongFas[i][1] });
                    }
                    else {
                        BattleVaule.instance.enemyMoveCosts.Add(new int[] { moveTyp, needPower });
                    }
                }
                ShowAddMoveCostFEffect(isActor);
            }
            else if (BattleVaule.instance.enemyMoveCosts.Count < enemyMaxMoveCost && BattleVaule.instance.HaveMoveCost(isActor, true, false, true) <= 0) {
                BattleVaule.instance.enemyMoveCosts.Add(new int[] { moveTyp, power });
                ShowAddMoveCostFEffect(isActor);
            }
        }
        UpdateMoveCostIcon(isActor);
    }
    /// <summary>
    /// Checks two fixed gongFa effect ids for this side and shows the battle state of each one
    /// present. Both can show in the same call.
    /// </summary>
    void ShowAddMoveCostFEffect(bool isActor) {
        if (GetGongFaFEffect(30007, isActor, ActorId(isActor)))
            ShowBattleState(30007, isActor);
        if (GetGongFaFEffect(40007, isActor, ActorId(isActor)))
            ShowBattleState(40007, isActor);
    }
    /// <summary>
    /// Removes a chosen entry by reference, or a random one when rand is set. An empty list is left
    /// alone. A non-random index must be below the list count.
    /// </summary>
    void RemoveMoveCost(bool isActor, int index = 0, bool rand = false) {
        if (isActor) {
            if (BattleVaule.instance.actorMoveCosts.Count > 0) {
                if (rand) {
                    BattleVaule.instance.actorMoveCosts.Remove(BattleVaule.instance.actorMoveCosts[UnityEngine.Random.Range(0, BattleVaule.instance.actorMoveCosts.Count)]);
                }
                else {
                    BattleVaule.instance.actorMoveCosts.Remove(BattleVaule.instance.actorMoveCosts[index]);
                }
            }
        }
        else {
            if (BattleVaule.instance.enemyMoveCosts.Count > 0) {
                if (rand) {
                    BattleVaule.instance.enemyMoveCosts.Remove(BattleVaule.instance.enemyMoveCosts[UnityEngine.Random.Range(0, BattleVaule.instance.enemyMoveCosts.Count)]);
                }
                else {
                    BattleVaule.instance.enemyMoveCosts.Remove(BattleVaule.instance.enemyMoveCosts[index]);
                }
            }
        }
        UpdateMoveCostIcon(isActor);
    }
    /// <summary>
    /// An index of -1 sets the power of every entry. With rand set, index is used as a count of
    /// random picks instead, so the same entry may be picked more than once. Otherwise it names one
    /// entry and must be in range. An empty list returns early without refreshing the icons.
    /// </summary>
    void ChangeMoveCost(bool isActor, int index, int value, bool rand = false) {
        if (isActor) {
            if (BattleVaule.instance.actorMoveCosts.Count <= 0)
                return;
            if (index == -1) {
                for (int i = 0; i < BattleVaule.instance.actorMoveCosts.Count; i++) {
                    BattleVaule.instance.actorMoveCosts[i][1] = value;
                }
            }
            else if (rand) {
                for (int i = 0; i < index; i++) {
                    BattleVaule.instance.actorMoveCosts[UnityEngine.Random.Range(0, BattleVaule.instance.actorMoveCosts.Count)][1] = value;
                }
            }
            else {
                BattleVaule.instance.actorMoveCosts[index][1] = value;
            }
        }
        else {
            if (BattleVaule.instance.enemyMoveCosts.Count <= 0)
                return;
            if (index == -1) {
                for (int i = 0; i < BattleVaule.instance.enemyMoveCosts.Count; i++) {
                    BattleVaule.instance.enemyMoveCosts[i][1] = value;
                }
            }
            else if (rand) {
                for (int i = 0; i < index; i++) {
                    BattleVaule.instance.enemyMoveCosts[UnityEngine.Random.Range(0, BattleVaule.instance.enemyMoveCosts.Count)][1] = value;
                }
            }
            else {
                BattleVaule.instance.enemyMoveCosts[index][1] = value;
            }
        }
        UpdateMoveCostIcon(isActor);
    }
    /// <summary>
    /// Shows one icon per list entry and hides the rest, so entries beyond the number of icons are
    /// not drawn.
    /// </summary>
    void UpdateMoveCostIcon(bool isActor) {
        if (isActor) {
            for (int i = 0; i < actorMoveCostIcon.Length; i++) {
                if (i < BattleVaule.instance.actorMoveCosts.Count) {
                    actorMoveCostIcon[i].gameObject.SetActive(true);
                    // Type 0 (or negative) entries are white when their power equals
                    // attackMaxPower, red below it and blue above it.
                    Color color = BattleVaule.instance.actorMoveCosts[i][1] <= attackMaxPower ? BattleVaule.instance.actorMoveCosts[i][1] >= attackMaxPower ? Color.white : Color.red : Color.blue;
                    // Entries with a positive type use their own colours instead: green when
                    // equal, cyan above and yellow below attackMaxPower.
                    if (BattleVaule.instance.actorMoveCosts[i][0] > 0) {
                        color = Color.green;
                        if (BattleVaule.instance.actorMoveCosts[i][1] > attackMaxPower) {
                            color = Color.cyan;
                        }
                        else if (BattleVaule.instance.actorMoveCosts[i][1] < attackMaxPower) {
                            color = Color.yellow;
                        }
                    }
                    actorMoveCostIcon[i].color = color;
                }
                else {
                    actorMoveCostIcon[i].gameObject.SetActive(false);
                }
            }
        }
        else {
            for (int i = 0; i < enemyMoveCostIcon.Length; i++) {
                if (i < BattleVaule.instance.enemyMoveCosts.Count) {
                    enemyMoveCostIcon[i].gameObject.SetActive(true);
                    Color color = BattleVaule.instance.enemyMoveCosts[i][1] <= attackMaxPower ? BattleVaule.instance.enemyMoveCosts[i][1] >= attackMaxPower ? Color.white : Color.red : Color.blue;
                    if (BattleVaule.instance.enemyMoveCosts[i][0] > 0) {
                        color = Color.green;
                        if (BattleVaule.instance.enemyMoveCosts[i][1] > attackMaxPower) {
                            color = Color.cyan;
                        }
                        else if (BattleVaule.instance.enemyMoveCosts[i][1] < attackMaxPower) {
                            color = Color.yellow;
                        }
                    }
                    enemyMoveCostIcon[i].color = color;
                }
                else {
                    enemyMoveCostIcon[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Moves battleRange one step toward this side's needed range, then hands the result to
    /// UpdateBattleRange. The moving side is isActor, and the opponent's effects and weapon can
    /// narrow the allowed bounds.
    /// </summary>
    void UpdateBattlerMove(bool isActor, int power = 100) {
        int actorId = ActorId(isActor);
        int enemyId = ActorId(!isActor);
        bool useMoveCost = BattleVaule.instance.HaveMoveCost(isActor, true, false, false) > 0;
        // The default bounds are minDamagePower to 90. If the opponent has effect 30002 or 40002,
        // they become the opponent's current weapon range.
        int minRange = minDamagePower;
        int maxRange = 90;
        if (GetGongFaFEffect(30002, !isActor, enemyId) || GetGongFaFEffect(40002, !isActor, enemyId)) {
            int weaponId = GetWeaponId(!isActor, -1, false);
            minRange = BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId);
            maxRange = BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId);
        }
        if (isActor) {
            // The step is the remaining distance, capped by the side's move range, and it is
            // scaled by power / attackMaxPower. For example, battleRange 60, need 30, move range
            // 10 and power equal to attackMaxPower give a step of 10 downward, so the new range is
            // 50 before clamping.
            int needRange = Mathf.Min(Mathf.Abs(actorNeedRange - battleRange), BattleVaule.instance.GetMoveRange(isActor, ActorId(isActor), true, 0));
            // When the need equals battleRange, the direction is -1 but the step is 0, so the
            // range stays the same. The multiplication runs before the integer division, so
            // fractions of the step are cut toward zero.
            int battleRange1 = Mathf.Clamp(battleRange + (actorNeedRange > battleRange ? 1 : -1) * needRange * power / attackMaxPower, minRange, maxRange);
            // If the new range falls inside the opponent's weapon reach, effects 30003 and 40003
            // only show the opponent's battle state here. They do not change the range.
            if (GetGongFaFEffect(30003, !isActor, enemyId)) {
                int weaponId = GetWeaponId(!isActor, -1, false);
                if (battleRange1 >= BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId) && battleRange1 <= BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId)) {
                    ShowBattleState(30003, !isActor);
                }
            }
            if (GetGongFaFEffect(40003, !isActor, enemyId)) {
                int weaponId = GetWeaponId(!isActor, -1, false);
                if (battleRange1 >= BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId) && battleRange1 <= BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId)) {
                    ShowBattleState(40003, !isActor);
                }
            }
            // When HaveMoveCost is positive, the step uses moveRunTime and passes 1 instead of
            // moveTime and 0.
            UpdateBattleRange(battleRange1, true, useMoveCost ? moveRunTime : moveTime, useMoveCost ? 1 : 0);
        }
        else {
            int needRange = Mathf.Min(Mathf.Abs(enemyNeedRange - battleRange), BattleVaule.instance.GetMoveRange(isActor, ActorId(isActor), true, 0));
            int battleRange1 = Mathf.Clamp(battleRange + (enemyNeedRange > battleRange ? 1 : -1) * needRange * power / attackMaxPower, minRange, maxRange);
            if (GetGongFaFEffect(30003, !isActor, enemyId)) {
                int weaponId = GetWeaponId(!isActor, -1, false);
                if (battleRange1 >= BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId) && battleRange1 <= BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId)) {
                    ShowBattleState(30003, !isActor);
                }
            }
            if (GetGongFaFEffect(40003, !isActor, enemyId)) {
                int weaponId = GetWeaponId(!isActor, -1, false);
                if (battleRange1 >= BattleVaule.instance.GetWeaponMinRange(!isActor, weaponId) && battleRange1 <= BattleVaule.instance.GetWeaponMaxRange(!isActor, weaponId)) {
                    ShowBattleState(40003, !isActor);
                }
            }
            UpdateBattleRange(battleRange1, false, useMoveCost ? moveRunTime : moveTime, useMoveCost ? 1 : 0);
        }
        UpdatePoisonIcon(isActor, 0, 1);
        // With effect 20007, the actor's goodness is set to a random entry of
        // GongFaEffect20007Goodness on every move.
        if (GetGongFaFEffect(20007, isActor, actorId)) {
            DateFile.instance.SetActorGoodness(actorId, GongFaFEffect20007Goodness[UnityEngine.Random.Range(0, GongFaFEffect20007Goodness.Length)]);
            ShowBattleState(20007, isActor);
        }
    }
    /// <summary>
    /// Each side shows its back icon while battleRange is below its needed range, and its go-in
    /// icon while battleRange is above it. Both icons are hidden when the two are equal.
    /// </summary>
    void UpdateMoveIcon() {
        actorMoveBackIcon.SetActive(battleRange < actorNeedRange);
        actorMoveGoinIcon.SetActive(battleRange > actorNeedRange);
        enemyMoveBackIcon.SetActive(battleRange < enemyNeedRange);
        enemyMoveGoinIcon.SetActive(battleRange > enemyNeedRange);
    }
    /// <summary>
    /// The slider value is stored as an integer, and the label shows it divided by 10 with one
    /// decimal, so 45 reads "4.5".
    /// </summary>
    public void SetActorMoveTyp() {
        actorNeedRange = Convert.ToInt32(actorNeedRangeSlider.value);
        actorNeedRangeText.text = (actorNeedRange / 10f).ToString("f1");
        // Only when enemyTeamId is 2 and the slider reaches exactly 40, the slider is locked, two
        // teaching windows are removed and event window 13222 opens.
        if (StartBattle.instance.enemyTeamId == 2) {
            if (actorNeedRange == 40) {
                actorNeedRangeSlider.interactable = false;
                Teaching.instance.RemoveTeachingWindow(0);
                Teaching.instance.RemoveTeachingWindow(1);
                MassageWindow.instance.SetEventWindow(new int[] { 0, -1, 13222 }, true);
            }
        }
    }
    /// <summary>
    /// Returns false when a forced range overrides the requested value. The forced ranges are
    /// checked in the order Def, Heal, UnAttack, and -1 means a range is not set. When the value is
    /// unchanged and this is not an initialize call, the method returns before writing to the
    /// slider and label.
    /// </summary>
    bool SetNeedRange(bool isActor, int value, bool initialize = false) {
        bool canChange = true;
        if (isActor) {
            if (Player_MoveToDefRange != -1) {
                value = Player_MoveToDefRange;
                canChange = false;
            }
            else if (Player_MoveToHealRange != -1) {
                value = Player_MoveToHealRange;
                canChange = false;
            }
            else if (Player_MoveToUnAttackRange != -1) {
                value = Player_MoveToUnAttackRange;
                canChange = false;
            }
            if (!initialize && actorNeedRange == value)
                return canChange;
            // A value of -1 (nothing forced and nothing requested) sets the target to the current
            // battleRange, which holds the side in place.
            actorNeedRange = value != -1 ? value : battleRange;
            actorNeedRangeSlider.value = actorNeedRange;
            actorNeedRangeText.text = (actorNeedRange / 10f).ToString("f1");
        }
        else {
            if (AI_MoveToDefRange != -1) {
                value = AI_MoveToDefRange;
                canChange = false;
            }
            else if (AI_MoveToHealRange != -1) {
                value = AI_MoveToHealRange;
                canChange = false;
            }
            else if (AI_MoveToUnAttackRange != -1) {
                value = AI_MoveToUnAttackRange;
                canChange = false;
            }
            if (!initialize && enemyNeedRange == value)
                return canChange;
            enemyNeedRange = value != -1 ? value : battleRange;
            enemyNeedRangeSlider.value = enemyNeedRange;
            enemyNeedRangeText.text = (enemyNeedRange / 10f).ToString("f1");
        }
        return canChange;
    }
    //取消移动
    public void StopMove() {
        // Stopping sets the player's target to the current range, so UpdateBattlerMove then finds
        // a step of 0. This is skipped when enemyTeamId is 2 or auto battle is on.
        if (StartBattle.instance.enemyTeamId != 2 && !autoBattle.isOn) {
            SetNeedRange(true, battleRange);
        }
    }
    /// <summary>
    /// Resets all player-side battle state and fills the per-battler dictionaries. It uses
    /// Dictionary.Add, so none of the battler ids may already be keys in actorGongFaSp,
    /// battlerStates, battlerDpValue or the heal, poison and rage size maps. A repeated id in
    /// actorBattlerIdDate would throw.
    /// </summary>
    void GetActor() {
        ClearAllAnimation(true, false, -1);
        PlayAnimation(0, "C_000", true, true, false);
        teamActorActionTyp = new int[5];
        teamActorActionCd = new float[5] { 20000, 20000, 20000, 20000, 20000 };
        actorUseWeaponIndex = 0;
        actorWeaponCd = new float[6];
        actorWeaponCost = new int[6];
        for (int i = 0; i < chanageWeaponCdMask.Length; i++) {
            chanageWeaponCdMask[i].fillAmount = 0;
        }
        actorMagic = 0;
        actorStrength = 0;
        actorMagicBar.fillAmount = 0;
        actorStrengthBar.fillAmount = 0;
        // The starting bonus is doStateTime (only when battleFirst is set) plus column 3 of the
        // chosen battle type's data. Magic and strength each gain 18000 * bonus / attackMaxPower.
        int newAdd = (battleFirst ? doStateTime : 0) + int.Parse(DateFile.instance.battleTypDate[StartBattle.instance.useFirstTyp][3]);
        UpdateMagic(true, 18000 * newAdd / attackMaxPower);
        UpdateStrength(true, 18000 * newAdd / attackMaxPower);
        actorAttackTimeBar.fillAmount = 0f;
        actorMoreTurn = 0;
        actorUseGongFaId = 0;
        actorUseGongFaTime = 0f;
        actorNeedUseGongFa = 0;
        actorNowUseingGongFa = 0;
        // A move time of 18000 goes with an empty bar, matching the formula in ChangeMoveTime.
        actorMoveTime = 18000f;
        actorMoveTimeBar.fillAmount = 0f;
        BattleVaule.instance.actorMoveCosts.Clear();
        // Asks for 3 starting move costs when battleFirst is set and 1 otherwise. AddMoveCost
        // still applies its cap and HaveMoveCost check, so fewer may be added.
        int costCount = battleFirst ? 3 : 1;
        for (int i = 0; i < costCount; i++) {
            AddMoveCost(true, 0, attackMaxPower);
        }
        actorAttackRangeText.rectTransform.localScale = new Vector3(1, 1, 1);
        actorIsDefing = false;
        BattleVaule.instance.actorDefGongFa[0] = 0;
        BattleVaule.instance.actorDefGongFa[1] = 0;
        BattleVaule.instance.actorDefGongFa[2] = 0;
        for (int i = 0; i < actorDefGongFaBar.Length; i++) {
            actorDefGongFaBar[i].fillAmount = 0.5f;
        }
        actorDefGongFa.transform.localScale = new Vector3(0, 0, 1);
        actorCostIndex = 0;
        actorCostDiskIndex = 0;
        actorCostDisk.eulerAngles = new Vector3(0, 0, 30f);
        for (int i = 0; i < actorCostIconBack.Length; i++) {
            actorCostIconBack[i].eulerAngles = new Vector3(0, 0, 0);
        }
        actorActionCost.Clear();
        RestActionCostIcon(true);
        for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++) {
            int actorId = DateFile.instance.actorBattlerIdDate[i];
            if (actorId >= 0) {
                // The first four slots hold the max SP of kinds 0 to 3, and the fifth starts at 0.
                actorGongFaSp.Add(actorId, new int[5] { DateFile.instance.GetMaxGongFaSp(actorId, 0, true), DateFile.instance.GetMaxGongFaSp(actorId, 1, true), DateFile.instance.GetMaxGongFaSp(actorId, 2, true), DateFile.instance.GetMaxGongFaSp(actorId, 3, true), 0 });

                DateFile.instance.battlerStates.Add(actorId, new Dictionary<int, Dictionary<int, int>>());
                Dictionary<int, int> stateRound = new Dictionary<int, int>();
                Dictionary<int, int> stateAddId = new Dictionary<int, int>();
                Dictionary<int, int> stateAddPower = new Dictionary<int, int>();
                // Each battler's state table uses key 0 for rounds, key 1 for added ids and key 2
                // for added power. Each of these maps is itself keyed by state id.
                DateFile.instance.battlerStates[actorId].Add(0, stateRound);
                DateFile.instance.battlerStates[actorId].Add(1, stateAddId);
                DateFile.instance.battlerStates[actorId].Add(2, stateAddPower);

                // Only the first battler (i == 0) gets the state named by the item's field 999,
                // and only when an item id is set.
                if (i == 0 && StartBattle.instance.actorUseItemId > 0) {
                    AddBattleState(actorId, 0, int.Parse(DateFile.instance.GetItemDate(StartBattle.instance.actorUseItemId, 999, true)), attackMaxPower);
                }
                battlerDpValue.Add(actorId, new int[2]);
                int attackScore = BattleVaule.instance.GetMaxDp(true, actorId);
                // Slot 1 holds the full max DP. Slot 0 starts at the same value when useFirstTyp
                // is 3, and at attackScore * defBaseDetackScore / attackMaxPower otherwise.
                battlerDpValue[actorId][0] = StartBattle.instance.useFirstTyp != 3 ? attackScore * defBaseDetackScore / attackMaxPower : attackScore;
                battlerDpValue[actorId][1] = attackScore;

                // Actor values 509 and 510 are divided by 60 and clamped to 1 to 9. For example,
                // 300 gives 5, 30 gives 1 and 600 gives 9. Enemy team ids 2, 3 and 4 set all three
                // sizes to 0.
                int healSize = Mathf.Clamp(DateFile.instance.GetActorValue(actorId, 509, true) / 60, 1, 9);
                int removePoisonSize = Mathf.Clamp(DateFile.instance.GetActorValue(actorId, 510, true) / 60, 1, 9);
                int rageSize = 1;
                if (StartBattle.instance.enemyTeamId == 2 || StartBattle.instance.enemyTeamId == 3 || StartBattle.instance.enemyTeamId == 4) {
                    healSize = 0;
                    removePoisonSize = 0;
                    rageSize = 0;
                }
                actorDoHealSize.Add(actorId, healSize);
                actorDoRemovePoisonSize.Add(actorId, removePoisonSize);
                actorDoRageSize.Add(actorId, rageSize);
                List<int> injuryIdKeys = new List<int>(DateFile.instance.battleActorsInjurys[actorId].Keys);
                for (int j = 0; j < injuryIdKeys.Count; j++) {
                    int injuryId = injuryIdKeys[j];
                    // Each injury's first value is divided by 200, so 650 becomes 3. Its body part
                    // comes from column 3 of the injury data, capped at 7. A part only goes up, to
                    // this size limited by GetMaxDamagePart.
                    int injurySize = DateFile.instance.battleActorsInjurys[actorId][injuryId][0] / 200;
                    int partId = Mathf.Min(int.Parse(DateFile.instance.injuryDate[injuryId][3]), 7);
                    if (injurySize > 0 && injurySize > battlerDamagePart[actorId][partId]) {
                        battlerDamagePart[actorId][partId] = Mathf.Min(injurySize, BattleVaule.instance.GetMaxDamagePart(actorId));
                    }
                }
            }
        }
        int player = ActorId(true);
        actorQiLevelText.text = DateFile.instance.GetActorDate(player, 901, false);
        for (int i = 0; i < actorMaxSpText.Length; i++) {
            // The SP labels always show the first battler slot, so that slot must hold a valid id.
            actorMaxSpText[i].text = actorGongFaSp[DateFile.instance.actorBattlerIdDate[0]][i].ToString();
        }
        SetActorDate();
        GetActorGongFa();
        GetActorWeapon();
        // The weapon cooldowns, masks and buttons are reset again after GetActorWeapon has run.
        // This loop uses actorWeaponCd.Length (6), so chanageWeaponCdMask and actorWeapons need at
        // least 6 entries.
        for (int i = 0; i < actorWeaponCd.Length; i++) {
            actorWeaponCd[i] = 0;
            chanageWeaponCdMask[i].fillAmount = 0f;
            actorWeapons[i].interactable = true;
        }
        actorDoOtherTyp = 0;
        actorDoingOtherTyp = 0;
        actorDoOtherTime = 0f;
        actorDoOtherMaxTime = 0;
        actorDoOtherPower = 0;
        UpdateDamagePartIcon(player);
        UpdateQiDamagePartIcon(player);
        UpdateDpBar(true, player);
        UpdateActorGongFaSp(true);
        UpdateBattleStateIcon();
        UpdateMove(true, attackMaxPower);
    }
    /// <summary>
    /// Fills each team slot from actorBattlerIdDate. Slots with a negative id are hidden. Slot 0 is
    /// never switched on here and gets no action-cooldown update, only its HP/SP bar.
    /// </summary>
    void SetActorDate() {
        RemoveActorStar();
        for (int i = 0; i < teamActors.Length; i++) {
            if (DateFile.instance.actorBattlerIdDate[i] >= 0) {
                int actorId = DateFile.instance.actorBattlerIdDate[i];
                actorActorFace[i].SetActorFace(actorId, false);
                teamActorName[i].text = DateFile.instance.GetActorName(actorId, false, false);
                // In the star data, element 0 is a 1-based index into the star icon prefabs, with
                // 0 meaning none, and element 1 is how many copies to create.
                int[] starDate = ActorMenu.instance.SetTeamActorStar(actorId, 1);
                if (starDate[0] > 0) {
                    for (int j = 0; j < starDate[1]; j++) {
                        GameObject obj = Instantiate(ActorMenu.instance.actorAttackFeatureStarIcons[starDate[0] - 1], Vector3.zero, Quaternion.identity);
                        obj.transform.SetParent(teamActorAttackStarHolder[i], false);
                    }
                }
                starDate = ActorMenu.instance.SetTeamActorStar(actorId, 2);
                if (starDate[0] > 0) {
                    for (int j = 0; j < starDate[1]; j++) {
                        GameObject obj = Instantiate(ActorMenu.instance.actorDefFeatureStarIcons[starDate[0] - 1], Vector3.zero, Quaternion.identity);
                        obj.transform.SetParent(teamActorDefStarHolder[i], false);
                    }
                }
                if (i > 0) {
                    teamActors[i].SetActive(true);
                    UpdateTeamActorActionCd(i, true);
                }
                UpdateActorHpSpBar(i, true, true, false);
            }
            else {
                teamActors[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Unity delays Destroy until the end of the frame, so childCount stays the same while looping
    /// by index and every child is reached. Stars created in the same frame sit beside the old ones
    /// until then.
    /// </summary>
    void RemoveActorStar() {
        for (int i = 0; i < teamActorAttackStarHolder.Length; i++) {
            for (int j = 0; j < teamActorAttackStarHolder[i].childCount; j++) {
                Destroy(teamActorAttackStarHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < teamActorDefStarHolder.Length; i++) {
            for (int j = 0; j < teamActorDefStarHolder[i].childCount; j++) {
                Destroy(teamActorDefStarHolder[i].GetChild(j).gameObject);
            }
        }
    }
    /// <summary>
    /// Rebuilds the player's four gongFa groups from the equip table. Keys 1 to 4 each have 9
    /// slots, and an id of 0 or less means an empty slot. Groups 1 to 3 store [level, F level, base
    /// score * defBaseDefScore + column 14]. Because Dictionary.Add is used, the same id twice in
    /// one group would throw.
    /// </summary>
    void GetActorGongFa() {
        RemoveActorGongFa();
        actorBugSize = 0;
        actorAttackGongFas = new Dictionary<int, int[]>();
        actorMoveGongFas = new Dictionary<int, int[]>();
        actorDefGongFas = new Dictionary<int, int[]>();
        actorOtherEffect = new List<int>();
        int actorId = ActorId(true);
        Dictionary<int, int[]> gongFas = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
        for (int i = 0; i < 9; i++) {
            int gongFaId = gongFas[1][i];
            if (gongFaId > 0) {
                int[] gongFaDate = new int[3] {
                    DateFile.instance.GetGongFaLevel(actorId, gongFaId, 0),
                    DateFile.instance.GetGongFaFLevel(actorId, gongFaId, false),
                    DateFile.instance.GetGongFaBaseScore(actorId, gongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[gongFaId][14])
                    };
                actorAttackGongFas.Add(gongFaId, gongFaDate);
                SetAttackGongFa(gongFaId);
                // actorBugSize counts the attack gongFa whose column 39 is positive. It then
                // drives the bug icon and ChangeBugSize.
                if (int.Parse(DateFile.instance.gongFaDate[gongFaId][39]) > 0) {
                    actorBugSize++;
                }
            }
        }
        for (int i = 0; i < 9; i++) {
            int gongFaId = gongFas[2][i];
            if (gongFaId > 0) {
                int[] gongFaDate = new int[3] { DateFile.instance.GetGongFaLevel(actorId, gongFaId, 0), DateFile.instance.GetGongFaFLevel(actorId, gongFaId, false), DateFile.instance.GetGongFaBaseScore(actorId, gongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[gongFaId][14]) };
                actorMoveGongFas.Add(gongFaId, gongFaDate);
                SetGongFa(1, gongFaId);
            }
        }
        for (int i = 0; i < 9; i++) {
            int gongFaId = gongFas[3][i];
            if (gongFaId > 0) {
                int[] gongFaDate = new int[3] { DateFile.instance.GetGongFaLevel(actorId, gongFaId, 0), DateFile.instance.GetGongFaFLevel(actorId, gongFaId, false), DateFile.instance.GetGongFaBaseScore(actorId, gongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[gongFaId][14]) };
                actorDefGongFas.Add(gongFaId, gongFaDate);
                SetGongFa(2, gongFaId);
            }
        }
        for (int i = 0; i < 9; i++) {
            int gongFaId = gongFas[4][i];
            if (gongFaId > 0) {
                int fTyp = DateFile.instance.GetGongFaFTyp(actorId, gongFaId);
                // For group 4, an F type of 0 or more other than 2 adds the effect id read from
                // column 103 + fTyp. For example, fTyp 1 reads column 104.
                if (fTyp >= 0 && fTyp != 2) {
                    actorOtherEffect.Add(int.Parse(DateFile.instance.gongFaDate[gongFaId][103 + fTyp]));
                }
            }
        }
        // The item's field 504 is added as an extra effect only when gongFaFPowerDate has it as a
        // key.
        if (StartBattle.instance.actorUseItemId > 0) {
            int effectId = int.Parse(DateFile.instance.GetItemDate(StartBattle.instance.actorUseItemId, 504, true));
            if (DateFile.instance.gongFaFPowerDate.ContainsKey(effectId)) {
                actorOtherEffect.Add(effectId);
            }
        }
        // The panel widths grow with the number of gongFa, with a floor. Three attack gongFa give
        // 125 + 3 * 95 = 410. Move and defence panels use 95 + 85 per entry, but never less than
        // doMoveTime.
        otherGongFaRange.sizeDelta = new Vector2(Mathf.Max(125 + actorAttackGongFas.Count * 95, 220), 160);
        moveGongFaRange.sizeDelta = new Vector2(Mathf.Max(95 + actorMoveGongFas.Count * 85, (int)doMoveTime), 160);
        defGongFaRange.sizeDelta = new Vector2(Mathf.Max(95 + actorDefGongFas.Count * 85, (int)doMoveTime), 160);
        actorBugIcon.SetActive(actorBugSize > 0);
        ChangeBugSize(true, actorBugSize);
    }
    /// <summary>
    /// Builds one attack gongFa button under the first holder, with up to three cost icons. Fixed
    /// costs take the first slots, in the order other (column 40), raise (column 39) and strength
    /// (column 38). Every slot left over is filled from the attack-type costs.
    /// </summary>
    void SetAttackGongFa(int id) {
        GameObject obj = Instantiate(battleGongFa[0], Vector3.zero, Quaternion.identity);
        obj.name = "BattleGongFa," + id;
        obj.transform.SetParent(actorGongFaHolder[0], false);
        obj.transform.Find("GongFaName").GetComponent<Text>().text = DateFile.instance.gongFaDate[id][0];
        GameObject iconObj = obj.transform.Find("GongFaIcon").gameObject;
        iconObj.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[id][98])];
        iconObj.name = "GongFaIcon,"+id;
        GameObject sizeBackObj = obj.transform.Find("GongFaSizeBack").gameObject;
        sizeBackObj.SetActive(true);
        int sizeIndex = 0;
        int otherTypCost = int.Parse(DateFile.instance.gongFaDate[id][40]);
        if (otherTypCost > 0) {
            GameObject costObj = sizeBackObj.transform.Find($"Cost{sizeIndex + 1}Icon").gameObject;
            costObj.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[maxDoOtherTime];
            costObj.transform.Find("CostText").GetComponent<Text>().text = otherTypCost.ToString();
            costObj.SetActive(true);
            sizeIndex++;
        }
        int raiseCost = int.Parse(DateFile.instance.gongFaDate[id][39]);
        if (raiseCost > 0) {
            GameObject costObj = sizeBackObj.transform.Find($"Cost{sizeIndex + 1}Icon").gameObject;
            costObj.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[16];
            costObj.transform.Find("CostText").GetComponent<Text>().text = raiseCost.ToString();
            costObj.SetActive(true);
            sizeIndex++;
        }
        int strengthCost = int.Parse(DateFile.instance.gongFaDate[id][38]);
        if (strengthCost > 0) {
            GameObject costObj = sizeBackObj.transform.Find($"Cost{sizeIndex + 1}Icon").gameObject;
            costObj.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[17];
            costObj.transform.Find("CostText").GetComponent<Text>().text = strengthCost.ToString();
            costObj.SetActive(true);
            sizeIndex++;
        }
        int actorId = ActorId(true);
        // The leftover slot i reads column 11 + i - sizeIndex. With one fixed cost, slots 2 and 3
        // read columns 11 and 12. Each column holds "typ|len".
        for (int i = sizeIndex; i < 3; i++) {
            GameObject costObj = sizeBackObj.transform.Find($"Cost{i + 1}Icon").gameObject;
            string[] estrings = DateFile.instance.gongFaDate[id][11 + i - sizeIndex].Split('|');
            int typ = int.Parse(estrings[0]);
            int len = int.Parse(estrings[1]);
            if (len != 0) {
                // Every reduction keeps a non-zero len at 1 or more, and enemyTeamId 4 takes 2
                // off. For example, typ 0 with len 2, effect 302 and team 4 goes 2 → 1 → 1.
                if ((typ == 0 || typ == 1 || typ == 2) && GetGongFaFEffect(302, true, actorId)) {
                    len = Mathf.Max(len - 1, 1);
                }
                if ((typ == 3 || typ == 4 || typ == 5) && GetGongFaFEffect(241, true, actorId)) {
                    len = Mathf.Max(len - 1, 1);
                }
                if (StartBattle.instance.enemyTeamId == 4) {
                    len = Mathf.Max(len - 2, 1);
                }
                if ((typ == 6 || typ == 7 || typ == 8) && GetGongFaFEffect(308, true, actorId)) {
                    len = Mathf.Max(len - 1, 1);
                }
                costObj.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[typ][98])];
                costObj.transform.Find("CostText").GetComponent<Text>().text = len.ToString();
            }
            // A slot whose len is 0 is hidden, and its sprite and text stay as they were.
            costObj.SetActive(len != 0);
        }
    }
}
