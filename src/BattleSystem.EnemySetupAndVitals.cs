/*
 * Sets up the enemy side of a battle and keeps both sides' vitals current. GetEnemy resets the
 * current enemy's timers, costs, defence and UI; on a new battle it first builds per-battler
 * tables for every enemy battler: GongFa points, state dictionaries, defence-point pairs, heal and
 * poison-removal sizes, and damage parts. It then calls SetEnemyDate, GetEnemyGongFa and
 * GetEnemyWeapon in turn. UpdateActorHpSpBar animates the HP/SP bars, awards world points, picks a
 * replacement when the lead enemy is in danger, and ends the battle when a lead battler falls. The
 * two main loops run each side's tick with a fixed priority, and the defence-point and
 * GongFa-point helpers apply effect overrides before refreshing their bars.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public partial class BattleSystem : MonoBehaviour
{
    /// <summary>
    /// 生成一个战斗功法图标并放入对应的功法栏
    /// </summary>
    /// <param name="typ">功法栏类型</param>
    /// <param name="id">功法ID</param>
    private void SetGongFa(int typ, int id) {
        // Instantiates the prefab for column typ and parents it with worldPositionStays false, so
        // it takes the holder's layout instead of keeping a world position.
        GameObject gongFa = Object.Instantiate(battleGongFa[typ], Vector3.zero, Quaternion.identity);
        // The id follows a comma in both the entry's name and the icon's name, so it can be
        // recovered by splitting either name on the comma.
        gongFa.name = "BattleGongFa," + id;
        gongFa.transform.SetParent(actorGongFaHolder[typ], false);
        GameObject gongFaIcon = gongFa.transform.Find("GongFaIcon").gameObject;
        // The sprite index is column 98 of the GongFa's data row, parsed as an integer.
        gongFaIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[id][98])];
        gongFaIcon.name = "GongFaIcon," + id;
        gongFa.transform.Find("GongFaName").GetComponent<Text>().text = DateFile.instance.gongFaDate[id][0];
    }

    /// <summary>
    /// 清除我方所有功法栏中的功法图标
    /// </summary>
    private void RemoveActorGongFa() {
        // Object.Destroy is deferred to the end of the frame, so childCount stays stable during
        // the inner loop and every existing child is removed.
        for (int i = 0; i < actorGongFaHolder.Length; i++) {
            for (int j = 0; j < actorGongFaHolder[i].childCount; j++) {
                Object.Destroy(actorGongFaHolder[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// Shows the broken-weapon overlay for a slot when the item's maxHp (item field 902) is
    /// positive and its hp (field 901) is at or below zero; an item with no positive maxHp never
    /// shows it. weaponBreakImage is offset by 3, matching the slots 3 to 5 that GetActorWeapon
    /// passes.
    /// </summary>
    private void UpdateWeaponHp(int index) {
        int itemId = index < 3 ? index : int.Parse(DateFile.instance.GetActorDate(ActorId(true, false), 298 + index, false));
        int hp = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
        int maxHp = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
        if (maxHp > 0) {
            weaponBreakImage[index - 3].gameObject.SetActive(hp <= 0);
        } else {
            weaponBreakImage[index - 3].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches off all six weapon toggles, refreshes slots 3 to 5 and selects the first slot
    /// holding an item, or slot 0 when all three are empty. Example: slot 3 empty and slots 4 and 5
    /// filled gives weaponIndex 4.
    /// </summary>
    private void GetActorWeapon() {
        int weaponIndex = 0;
        bool noWeapon = true;
        for (int i = 0; i < 3; i++) {
            actorWeapons[i].isOn = false;
        }
        for (int i = 3; i < 6; i++) {
            actorWeapons[i].isOn = false;
            // Actor field 298 + i maps slots 3, 4 and 5 to fields 301, 302 and 303.
            int itemId = int.Parse(DateFile.instance.GetActorDate(ActorId(true, false), 298 + i, false));
            UpdateWeaponHp(i);
            // An empty slot (item id 0 or below) uses sprite 0; otherwise the sprite index is item
            // field 98.
            actorWeaponIcon[i].sprite = GetSprites.instance.itemSprites[itemId <= 0 ? 0 : int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
            // noWeapon becomes false on the first filled slot, so later filled slots cannot
            // replace the choice.
            if (noWeapon && itemId > 0) {
                noWeapon = false;
                weaponIndex = i;
            }
        }
        if (noWeapon) {
            weaponIndex = 0;
        }
        // The chosen toggle is switched on before ChangeWeapon applies that slot for the player
        // side.
        actorWeapons[weaponIndex].isOn = true;
        ChangeWeapon(true, weaponIndex, false);
    }

    /// <summary>
    /// newBattle true also creates the per-battler tables for every enemy battler. It can succeed
    /// only once per battle, because the Dictionary.Add calls throw when a battler is already
    /// present. The part after that block runs on every call for whichever enemy ActorId(false,
    /// false) returns.
    /// </summary>
    private void GetEnemy(bool newBattle) {
        ClearAllAnimation(false, false, -1);
        PlayAnimation(0, "C_000", true, false, false);
        enemyUseWeaponIndex = 0;
        // Six entries each, one per weapon slot index 0 to 5.
        enemyWeaponCd = new float[6];
        enemyWeaponCost = new int[6];
        if (newBattle) {
            teamEnemyActionTyp = new int[5];
            // All five team action cooldowns start at 20000.
            teamEnemyActionCd = new float[] { 20000f, 20000f, 20000f, 20000f, 20000f };
            enemyMagic = 0f;
            enemyStrength = 0f;
            enemyMagicBar.fillAmount = 0f;
            enemyStrengthBar.fillAmount = 0f;
            // Starting power is doStateTime when battleFirst is false, or 0 when it is true, plus
            // column 3 of the chosen battle type's row. It is then scaled onto 18000. Example: if
            // attackMaxPower were 100 and startPower 50, magic and strength would each get 18000 *
            // 50 / 100 = 9000.
            int startPower = (battleFirst ? 0 : doStateTime) + int.Parse(DateFile.instance.battleTypDate[StartBattle.instance.useFirstTyp][3]);
            UpdateMagic(false, 18000 * startPower / attackMaxPower);
            UpdateStrength(false, 18000 * startPower / attackMaxPower);
            // The first listed enemy battler becomes the main enemy, which SetEnemyDate marks with
            // the boss icon and the swap logic in UpdateActorHpSpBar checks.
            mianEnemyId = DateFile.instance.enemyBattlerIdDate[0];
            for (int i = 0; i < DateFile.instance.enemyBattlerIdDate.Count; i++) {
                int battlerId = DateFile.instance.enemyBattlerIdDate[i];
                // Each battler's point array holds the four maxima from GetMaxGongFaSp for indexes
                // 0 to 3, plus a fifth entry starting at 0. ChangeActorSp and RandChangeSp modify
                // this array.
                enemyGongFaSp.Add(battlerId, new int[] {
                    DateFile.instance.GetMaxGongFaSp(battlerId, 0, true),
                    DateFile.instance.GetMaxGongFaSp(battlerId, 1, true),
                    DateFile.instance.GetMaxGongFaSp(battlerId, 2, true),
                    DateFile.instance.GetMaxGongFaSp(battlerId, 3, true),
                    0 });
                // State dictionaries keyed 0, 1 and 2 are created per battler. Add throws if the
                // battler already has an entry, so battlerStates must not hold these ids yet.
                DateFile.instance.battlerStates.Add(battlerId, new Dictionary<int, Dictionary<int, int>>());
                DateFile.instance.battlerStates[battlerId].Add(0, new Dictionary<int, int>());
                DateFile.instance.battlerStates[battlerId].Add(1, new Dictionary<int, int>());
                DateFile.instance.battlerStates[battlerId].Add(2, new Dictionary<int, int>());
                // Only the first battler receives the state named by item field 999 of the enemy's
                // starting item, and only when that item id is positive.
                if (i == 0 && StartBattle.instance.enemyUseItemId > 0) {
                    AddBattleState(battlerId, 0, int.Parse(DateFile.instance.GetItemDate(StartBattle.instance.enemyUseItemId, 999, true)), attackMaxPower);
                }
                battlerDpValue.Add(battlerId, new int[2]);
                int maxDp = BattleVaule.instance.GetMaxDp(false, battlerId);
                // Current defence points start at maxDp * defBaseDetackScore / attackMaxPower, or
                // maxDp * 25 / attackMaxPower when the first-move type is 103. Index 1 keeps the
                // full maxDp, which caps UpdateDpDamage and divides the bar.
                battlerDpValue[battlerId][0] = StartBattle.instance.useFirstTyp != 103 ? maxDp * defBaseDetackScore / attackMaxPower : maxDp * 25 / attackMaxPower;
                battlerDpValue[battlerId][1] = maxDp;
                // Heal size is actor value 509 divided by attackMaxPower and clamped to at most 3.
                // The minimum is 1 when actor field 23 is positive and 0 otherwise. Example with
                // attackMaxPower 100: 250 gives 2; 50 gives 0, raised to 1 if field 23 is
                // positive.
                enemyDoHealSize.Add(battlerId, Mathf.Clamp(DateFile.instance.GetActorValue(battlerId, 509, true) / attackMaxPower, int.Parse(DateFile.instance.GetActorDate(battlerId, 23, true)) <= 0 ? 0 : 1, 3));
                // Poison-removal size follows the same rule with actor value 510 and actor field
                // 1110.
                enemyDoRemovePoisonSize.Add(battlerId, Mathf.Clamp(DateFile.instance.GetActorValue(battlerId, 510, true) / attackMaxPower, int.Parse(DateFile.instance.GetActorDate(battlerId, 1110, true)) <= 0 ? 0 : 1, 3));
                // When enemyBorn is 0 or 1, both sizes are capped at enemyBorn, so 0 forces both
                // to 0 and 1 caps both at 1.
                if (DateFile.instance.enemyBorn <= 1) {
                    enemyDoHealSize[battlerId] = Mathf.Min(enemyDoHealSize[battlerId], DateFile.instance.enemyBorn);
                    enemyDoRemovePoisonSize[battlerId] = Mathf.Min(enemyDoRemovePoisonSize[battlerId], DateFile.instance.enemyBorn);
                }
                enemyDoRageSize.Add(battlerId, 1);
                // The injury ids are copied into a list first; the loop below only reads the
                // injury dictionary.
                List<int> injuryIds = new List<int>(DateFile.instance.battleActorsInjurys[battlerId].Keys);
                for (int j = 0; j < injuryIds.Count; j++) {
                    int injuryId = injuryIds[j];
                    // An injury's first value divided by 200 gives a damage-part level, and its
                    // part type (column 3) is capped at 7. A part is only raised, never lowered,
                    // and never above GetMaxDamagePart. Example: 650 / 200 = 3, so a part
                    // currently at 1 becomes the smaller of 3 and that maximum.
                    int damagePart = DateFile.instance.battleActorsInjurys[battlerId][injuryId][0] / 200;
                    int partTyp = Mathf.Min(int.Parse(DateFile.instance.injuryDate[injuryId][3]), 7);
                    if (damagePart > 0 && damagePart > battlerDamagePart[battlerId][partTyp]) {
                        battlerDamagePart[battlerId][partTyp] = Mathf.Min(damagePart, BattleVaule.instance.GetMaxDamagePart(battlerId));
                    }
                }
            }
        }
        int enemyId = ActorId(false, false);
        UpdateXXPoint(enemyId);
        // enemyValue is built once per enemy id. It holds the summed maximum points for indexes 0
        // to 3, the summed item field 8 over the listed equipment slots, and actor field 901.
        if (!enemyValue.ContainsKey(enemyId)) {
            int maxGongFaSp = DateFile.instance.GetMaxGongFaSp(enemyId, 0, false) + DateFile.instance.GetMaxGongFaSp(enemyId, 1, false) + DateFile.instance.GetMaxGongFaSp(enemyId, 2, false) + DateFile.instance.GetMaxGongFaSp(enemyId, 3, false);
            int[] equipSlots = new int[] { 301, 302, 303, 304, 306, 307, 308, 309, 310 };
            int equipValue = 0;
            for (int i = 0; i < equipSlots.Length; i++) {
                int itemId = int.Parse(DateFile.instance.GetActorDate(enemyId, equipSlots[i], false));
                if (itemId > 0) {
                    equipValue += int.Parse(DateFile.instance.GetItemDate(itemId, 8, true));
                }
            }
            enemyValue.Add(enemyId, new int[] { maxGongFaSp, equipValue, int.Parse(DateFile.instance.GetActorDate(enemyId, 901, false)) });
        }
        enemyQiLevelText.text = DateFile.instance.GetActorDate(enemyId, 901, false);
        for (int i = 0; i < enemyMaxSpText.Length; i++) {
            // enemyGongFaSp must already contain this enemy; only the newBattle branch above adds
            // entries.
            enemyMaxSpText[i].text = enemyGongFaSp[enemyId][i].ToString();
        }
        enemyAttackTimeBar.fillAmount = 0f;
        enemyMoreTurn = 0;
        enemyUseGongFaId = 0;
        enemyUseGongFaTime = 0f;
        enemyNeedUseGongFa = 0;
        enemyNowUseingGongFa = 0;
        // The move timer starts at 18000, the same scale used for the starting magic and strength.
        enemyMoveTime = 18000f;
        enemyMoveTimeBar.fillAmount = 0f;
        BattleVaule.instance.enemyMoveCosts.Clear();
        // One move cost is queued when battleFirst is true, and three otherwise.
        int moveCostSize = battleFirst ? 1 : 3;
        for (int i = 0; i < moveCostSize; i++) {
            AddMoveCost(false, 0, attackMaxPower);
        }
        enemyAttackRangeText.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        enemyIsDefing = false;
        BattleVaule.instance.enemyDefGongFa[0] = 0;
        BattleVaule.instance.enemyDefGongFa[1] = 0;
        BattleVaule.instance.enemyDefGongFa[2] = 0;
        for (int i = 0; i < enemyDefGongFaBar.Length; i++) {
            enemyDefGongFaBar[i].fillAmount = 0.5f;
        }
        // Scaling to zero on x and y hides the defence GongFa panel until it is used.
        enemyDefGongFa.transform.localScale = new Vector3(0f, 0f, 1f);
        enemyCostIndex = 0;
        enemyCostDiskIndex = 0;
        for (int i = 0; i < enemyCostIconBack.Length; i++) {
            enemyCostIconBack[i].eulerAngles = new Vector3(0f, 0f, 0f);
        }
        // The cost list is cleared before RestActionCostIcon, so the icons are rebuilt from an
        // empty list.
        enemyActionCost.Clear();
        RestActionCostIcon(false);
        // The team panels are rebuilt first, then the GongFa tables, then the active weapon.
        SetEnemyDate();
        GetEnemyGongFa();
        GetEnemyWeapon();
        // Cooldowns are zeroed after GetEnemyWeapon, so any cooldown set during that weapon change
        // is cleared as well.
        for (int i = 0; i < enemyWeaponCd.Length; i++) {
            enemyWeaponCd[i] = 0f;
        }
        enemyDoOtherTyp = 0;
        enemyDoingOtherTyp = 0;
        enemyDoOtherTime = 0f;
        enemyDoOtherMaxTime = 0;
        enemyDoOtherPower = 0;
        // With all state rebuilt, the damage parts, defence bar, points, state icons and move
        // display are refreshed for the current enemy.
        UpdateDamagePartIcon(enemyId);
        UpdateQiDamagePartIcon(enemyId);
        UpdateDpBar(false, enemyId);
        UpdateActorGongFaSp(false);
        UpdateBattleStateIcon();
        UpdateMove(false, attackMaxPower);
    }

    /// <summary>
    /// Rebuilds every enemy team slot with face, name, star icons, boss marker and HP/SP bars, and
    /// hides slots beyond the battler count. Only slots above 0 are activated and get their action
    /// cooldown refreshed here.
    /// </summary>
    private void SetEnemyDate() {
        // Old stars are queued for destruction first. Destroy affects only the existing children,
        // so the stars added below survive.
        RemoveEnemyStar();
        for (int i = 0; i < teamEnemys.Length; i++) {
            if (i < DateFile.instance.enemyBattlerIdDate.Count) {
                int battlerId = DateFile.instance.enemyBattlerIdDate[i];
                enemyActorFace[i].SetActorFace(battlerId, false);
                teamEnemyName[i].text = DateFile.instance.GetActorName(battlerId, false, false);
                // SetTeamActorStar returns a pair: element 0 selects the icon prefab (1-based, 0
                // means none) and element 1 is the number of copies to create.
                int[] attackStar = ActorMenu.instance.SetTeamActorStar(battlerId, 1);
                if (attackStar[0] > 0) {
                    for (int j = 0; j < attackStar[1]; j++) {
                        GameObject star = Object.Instantiate(ActorMenu.instance.actorAttackFeatureStarIcons[attackStar[0] - 1], Vector3.zero, Quaternion.identity);
                        star.transform.SetParent(teamEnemyAttackStarHolder[i], false);
                    }
                }
                int[] defStar = ActorMenu.instance.SetTeamActorStar(battlerId, 2);
                if (defStar[0] > 0) {
                    for (int j = 0; j < defStar[1]; j++) {
                        GameObject star = Object.Instantiate(ActorMenu.instance.actorDefFeatureStarIcons[defStar[0] - 1], Vector3.zero, Quaternion.identity);
                        star.transform.SetParent(teamEnemyDefStarHolder[i], false);
                    }
                }
                if (i > 0) {
                    teamEnemys[i].SetActive(true);
                    UpdateTeamEnemyActionCd(i, true);
                }
                // The boss icon marks the battler recorded as mianEnemyId in GetEnemy.
                teamEnemys[i].transform.Find("BossIcon").gameObject.SetActive(battlerId == mianEnemyId);
                // getWin is false, so the swap and death checks in UpdateActorHpSpBar are skipped
                // and only the bars and the tail checks run.
                UpdateActorHpSpBar(i, false, true, false);
            } else {
                teamEnemys[i].SetActive(false);
            }
        }
    }

    private void RemoveEnemyStar() {
        for (int i = 0; i < teamEnemyAttackStarHolder.Length; i++) {
            for (int j = 0; j < teamEnemyAttackStarHolder[i].childCount; j++) {
                Object.Destroy(teamEnemyAttackStarHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < teamEnemyDefStarHolder.Length; i++) {
            for (int j = 0; j < teamEnemyDefStarHolder[i].childCount; j++) {
                Object.Destroy(teamEnemyDefStarHolder[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// Rebuilds the current enemy's GongFa tables from its equipped GongFa. Columns 1, 2 and 3 feed
    /// the attack, move and defence dictionaries, and every entry is also added to enemyGongFas.
    /// Column 4 contributes effect ids to enemyOtherEffect. All nine positions are read, and an id
    /// of 0 or below means the position is empty.
    /// </summary>
    private void GetEnemyGongFa() {
        enemyBugSize = 0;
        enemyGongFas = new Dictionary<int, int[]>();
        enemyAttackGongFas = new Dictionary<int, int[]>();
        enemyMoveGongFas = new Dictionary<int, int[]>();
        enemyDefGongFas = new Dictionary<int, int[]>();
        enemyOtherEffect = new List<int>();
        int enemyId = ActorId(false, false);
        // Copies the dictionary before reading; the arrays inside it are still shared with the
        // source.
        Dictionary<int, int[]> equipGongFa = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(enemyId));
        for (int i = 0; i < 9; i++) {
            int attackGongFaId = equipGongFa[1][i];
            int moveGongFaId = equipGongFa[2][i];
            int defGongFaId = equipGongFa[3][i];
            int otherGongFaId = equipGongFa[4][i];
            if (attackGongFaId > 0) {
                // Each entry holds the level, the GetGongFaFLevel result, and a score equal to
                // base score times defBaseDefScore plus column 14 of the GongFa data.
                int[] value = new int[] {
                    DateFile.instance.GetGongFaLevel(enemyId, attackGongFaId, 0),
                    DateFile.instance.GetGongFaFLevel(enemyId, attackGongFaId, false),
                    DateFile.instance.GetGongFaBaseScore(enemyId, attackGongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[attackGongFaId][14]) };
                // The same array is stored in both dictionaries. enemyGongFas.Add throws if one
                // GongFa id appears in more than one column.
                enemyAttackGongFas.Add(attackGongFaId, value);
                enemyGongFas.Add(attackGongFaId, value);
                // A positive column 39 counts this attack GongFa toward enemyBugSize.
                if (int.Parse(DateFile.instance.gongFaDate[attackGongFaId][39]) > 0) {
                    enemyBugSize++;
                }
            }
            if (moveGongFaId > 0) {
                int[] value = new int[] {
                    DateFile.instance.GetGongFaLevel(enemyId, moveGongFaId, 0),
                    DateFile.instance.GetGongFaFLevel(enemyId, moveGongFaId, false),
                    DateFile.instance.GetGongFaBaseScore(enemyId, moveGongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[moveGongFaId][14]) };
                enemyMoveGongFas.Add(moveGongFaId, value);
                enemyGongFas.Add(moveGongFaId, value);
            }
            if (defGongFaId > 0) {
                int[] value = new int[] {
                    DateFile.instance.GetGongFaLevel(enemyId, defGongFaId, 0),
                    DateFile.instance.GetGongFaFLevel(enemyId, defGongFaId, false),
                    DateFile.instance.GetGongFaBaseScore(enemyId, defGongFaId) * defBaseDefScore + int.Parse(DateFile.instance.gongFaDate[defGongFaId][14]) };
                enemyDefGongFas.Add(defGongFaId, value);
                enemyGongFas.Add(defGongFaId, value);
            }
            if (otherGongFaId > 0) {
                int fTyp = DateFile.instance.GetGongFaFTyp(enemyId, otherGongFaId);
                // A negative type or type 2 adds nothing. Any other type reads its effect id from
                // column 103 + fTyp, so type 0 reads column 103 and type 1 reads column 104.
                if (fTyp >= 0 && fTyp != 2) {
                    enemyOtherEffect.Add(int.Parse(DateFile.instance.gongFaDate[otherGongFaId][103 + fTyp]));
                }
            }
        }
        // The icon and ChangeBugSize use the count only after all nine positions have been
        // scanned.
        enemyBugIcon.SetActive(enemyBugSize > 0);
        ChangeBugSize(false, enemyBugSize);
    }

    /// <summary>
    /// Picks the first of the enemy's slots 3 to 5 that holds an item, or slot 0 when all three are
    /// empty, and applies it. Unlike GetActorWeapon, it changes no toggles, icons or break
    /// overlays.
    /// </summary>
    private void GetEnemyWeapon() {
        int weaponIndex = 0;
        bool noWeapon = true;
        for (int i = 3; i < 6; i++) {
            int itemId = int.Parse(DateFile.instance.GetActorDate(ActorId(false, false), 298 + i, false));
            if (noWeapon && itemId > 0) {
                noWeapon = false;
                weaponIndex = i;
            }
        }
        if (noWeapon) {
            weaponIndex = 0;
        }
        ChangeWeapon(false, weaponIndex, false);
    }

    /// <summary>
    /// 刷新队伍成员的HP/SP条，并判断胜负与敌方换人
    /// </summary>
    private void UpdateActorHpSpBar(int index, bool isActor, bool getWin, bool initialize = false) {
        // Once battleEnd is set, further bar updates are ignored, so no second BattleEnd can start
        // from here.
        if (battleEnd) {
            return;
        }
        if (isActor) {
            int actorId = DateFile.instance.actorBattlerIdDate[index];
            // Each rate is the current value divided by the maximum, with the divisor raised to at
            // least 1 so that a zero maximum cannot divide by zero.
            float hpRate = ActorMenu.instance.Hp(actorId, true) / Mathf.Max(1f, (float)ActorMenu.instance.MaxHp(actorId, attackMaxPower));
            float spRate = ActorMenu.instance.Sp(actorId, true) / Mathf.Max(1f, (float)ActorMenu.instance.MaxSp(actorId, attackMaxPower));
            // initialize sets the fill at once; otherwise DOTween animates the fill over 0.25
            // seconds.
            if (initialize) {
                teamActorHpBar[index].fillAmount = hpRate;
                teamActorSpBar[index].fillAmount = spRate;
            } else {
                teamActorHpBar[index].DOFillAmount(hpRate, 0.25f);
                teamActorSpBar[index].DOFillAmount(spRate, 0.25f);
            }
        } else {
            int enemyId = DateFile.instance.enemyBattlerIdDate[index];
            float hpRate = ActorMenu.instance.Hp(enemyId, true) / Mathf.Max(1f, (float)ActorMenu.instance.MaxHp(enemyId, attackMaxPower));
            float spRate = ActorMenu.instance.Sp(enemyId, true) / Mathf.Max(1f, (float)ActorMenu.instance.MaxSp(enemyId, attackMaxPower));
            if (initialize) {
                teamEnemyHpBar[index].fillAmount = hpRate;
                teamEnemySpBar[index].fillAmount = spRate;
            } else {
                teamEnemyHpBar[index].DOFillAmount(hpRate, 0.25f);
                teamEnemySpBar[index].DOFillAmount(spRate, 0.25f);
            }
            // World points are considered only when the enemy team's data row holds 1 in the
            // checked column and the enemy's actor field 6 is 2.
            if (int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][maxDoOtherTime]) == 1 && int.Parse(DateFile.instance.GetActorDate(enemyId, 6, false)) == 2) {
                int xxId = int.Parse(DateFile.instance.GetActorDate(enemyId, 997, false));
                // Three tiers are checked, with thresholds 0.25, 0.5 and baseBackSize on either
                // rate. Each tier grants only while its xxPointValue flag is 0, and each grant
                // increments getXXPoint. Example: hpRate 0.6 and spRate 0.1 satisfy the first two
                // thresholds.
                if (DateFile.instance.xxPointValue[xxId][0] == 0 && (hpRate >= 0.25f || spRate >= 0.25f)) {
                    DateFile.instance.SetWorldXXLevel(xxId, 0, 1);
                    getXXPoint++;
                }
                if (DateFile.instance.xxPointValue[xxId][1] == 0 && (hpRate >= 0.5f || spRate >= 0.5f)) {
                    // The second tier passes 1 while the world level is below 6, and 3 from then
                    // on.
                    DateFile.instance.SetWorldXXLevel(xxId, 1, DateFile.instance.GetWorldXXLevel(false) < 6 ? 1 : 3);
                    getXXPoint++;
                }
                if (DateFile.instance.xxPointValue[xxId][2] == 0 && (hpRate >= baseBackSize || spRate >= baseBackSize)) {
                    DateFile.instance.SetWorldXXLevel(xxId, 2, 1);
                    getXXPoint++;
                }
                UpdateXXPoint(enemyId);
            }
            if (getWin) {
                int nowEnemyId = ActorId(isActor, false);
                // A swap is considered only for the lead slot, while battleGo is set, when
                // changeEnemyObbs is positive, there is more than one enemy and the current enemy
                // is in danger.
                if (index == 0 && battleGo && StartBattle.instance.changeEnemyObbs > 0 && DateFile.instance.enemyBattlerIdDate.Count > 1 && BattlerIsDanger(nowEnemyId)) {
                    // A dying main enemy ends the battle outright instead of being swapped out.
                    if (nowEnemyId == mianEnemyId && BattlerIsDead(isActor, 0)) {
                        BattleEnd(!isActor, 0);
                        return;
                    }
                    List<int> canChangeIndex = new List<int>();
                    List<int> fastChangeIndex = new List<int>();
                    int mianEnemyIndex = 0;
                    // Index 0 is the current lead, so candidates start at 1. mianEnemyIndex is
                    // recorded before the field-11 skip, so the main enemy can still be the last
                    // fallback.
                    for (int i = 1; i < DateFile.instance.enemyBattlerIdDate.Count; i++) {
                        int battlerId = DateFile.instance.enemyBattlerIdDate[i];
                        if (battlerId == mianEnemyId) {
                            mianEnemyIndex = i;
                        }
                        // Battlers whose actor field 11 is 3 or less are never added as
                        // candidates.
                        if (int.Parse(DateFile.instance.GetActorDate(battlerId, 11, false)) <= 3) {
                            continue;
                        }
                        if (!BattlerIsDead(isActor, i) && !BattlerIsDanger(battlerId)) {
                            canChangeIndex.Add(i);
                            float cdSpeed = BattleVaule.instance.GetActionCdSpeed(isActor, battlerId);
                            // A candidate is fast with odds of cdSpeed * 2 out of attackMaxPower.
                            // Example: cdSpeed 20 with attackMaxPower 100 gives Random.Range(0,
                            // 100) < 40, which is 40 of the 100 possible values.
                            if (Random.Range(0, attackMaxPower) < cdSpeed * 2f) {
                                fastChangeIndex.Add(i);
                            }
                        }
                    }
                    // Fast candidates are preferred, then any living candidate not in danger, then
                    // the main enemy. Each choice removes the player's extra turn and only sets
                    // changeEnemyIndex, which MianEnemyBattleLoop acts on at its next tick.
                    if (fastChangeIndex.Count > 0) {
                        actorCanGetMoreTurn = false;
                        changeEnemyIndex = fastChangeIndex[Random.Range(0, fastChangeIndex.Count)];
                        return;
                    }
                    if (canChangeIndex.Count > 0) {
                        actorCanGetMoreTurn = false;
                        changeEnemyIndex = canChangeIndex[Random.Range(0, canChangeIndex.Count)];
                        return;
                    }
                    if (nowEnemyId != mianEnemyId) {
                        actorCanGetMoreTurn = false;
                        changeEnemyIndex = mianEnemyIndex;
                        return;
                    }
                }
            }
        }
        // Reached when no swap was chosen. A dead lead battler on either side ends the battle with
        // !isActor.
        if (getWin && index == 0 && battleGo && BattlerIsDead(isActor, 0)) {
            BattleEnd(!isActor, 0);
            return;
        }
        // This tail runs after every bar update, including calls with getWin false.
        if (battleDefAttack == 0) {
            BattleEnd(true, 0);
        } else {
            SetAddAttackRange(isActor);
            UpdateXXStateIcon(isActor);
        }
    }

    /// <summary>
    /// A battler counts as dead when its slot is inactive or its HP or SP value has reached the
    /// maximum for battleLoseTyp. Effect 5319 overrides this while point indexes 1, 2 and 3 are all
    /// positive: it shows the state and returns false, so every check that passes through this can
    /// display that state.
    /// </summary>
    private bool BattlerIsDead(bool isActor, int index) {
        bool hpDead = false;
        bool spDead = false;
        if (isActor) {
            if (!teamActors[index].activeSelf) {
                return true;
            }
            int actorId = DateFile.instance.actorBattlerIdDate[index];
            hpDead = ActorMenu.instance.Hp(actorId, true) >= ActorMenu.instance.MaxHp(actorId, StartBattle.instance.battleLoseTyp);
            spDead = ActorMenu.instance.Sp(actorId, true) >= ActorMenu.instance.MaxSp(actorId, StartBattle.instance.battleLoseTyp);
            if ((hpDead || spDead) && GetGongFaFEffect(5319, isActor, actorId, 0)) {
                if (actorGongFaSp[actorId][1] > 0 && actorGongFaSp[actorId][2] > 0 && actorGongFaSp[actorId][3] > 0) {
                    ShowBattleState(5319, isActor);
                    return false;
                }
            }
        } else {
            if (!teamEnemys[index].activeSelf) {
                return true;
            }
            int enemyId = DateFile.instance.enemyBattlerIdDate[index];
            hpDead = ActorMenu.instance.Hp(enemyId, true) >= ActorMenu.instance.MaxHp(enemyId, StartBattle.instance.battleLoseTyp);
            spDead = ActorMenu.instance.Sp(enemyId, true) >= ActorMenu.instance.MaxSp(enemyId, StartBattle.instance.battleLoseTyp);
            if ((hpDead || spDead) && GetGongFaFEffect(5319, isActor, enemyId, 0)) {
                if (enemyGongFaSp[enemyId][1] > 0 && enemyGongFaSp[enemyId][2] > 0 && enemyGongFaSp[enemyId][3] > 0) {
                    ShowBattleState(5319, isActor);
                    return false;
                }
            }
        }
        return hpDead || spDead;
    }

    /// <summary>
    /// Scales defence-point damage by battleRange. At or below doStateTime the damage is unchanged;
    /// above it the damage is multiplied by 65 / attackMaxPower, and above defBaseDetackScore by 35
    /// / attackMaxPower, using integer division. Example with attackMaxPower 100: 100 damage at a
    /// middle range gives 65.
    /// </summary>
    private int GetDpDamage(int dpDamage) {
        return dpDamage * (battleRange > doStateTime ? (battleRange > defBaseDetackScore ? 35 : 65) : attackMaxPower) / attackMaxPower;
    }

    /// <summary>
    /// Defence effect 5242 cancels positive damage when its check passes. The result is clamped to
    /// 0 through the stored maximum, so negative damage restores points up to the cap.
    /// </summary>
    private void UpdateDpDamage(bool isActor, int dpDamage, int actorId) {
        int defEffectId = NowDefEffectId(isActor, actorId);
        if (defEffectId == 5242 && dpDamage > 0 && GetGongFaDefEffect(defEffectId, isActor, actorId, 0)) {
            dpDamage = 0;
        }
        // hadDp is captured before the subtraction, so effects 247 and 5247 are shown only on the
        // hit that takes a positive value down to 0, not on hits while already empty.
        bool hadDp = battlerDpValue[actorId][0] > 0;
        battlerDpValue[actorId][0] = Mathf.Clamp(battlerDpValue[actorId][0] - dpDamage, 0, battlerDpValue[actorId][1]);
        if (hadDp && battlerDpValue[actorId][0] <= 0 && GetGongFaFEffect(247, isActor, actorId, 0)) {
            ShowBattleState(247, isActor);
        }
        if (hadDp && battlerDpValue[actorId][0] <= 0 && GetGongFaFEffect(5247, isActor, actorId, 0)) {
            ShowBattleState(5247, isActor);
        }
        UpdateDpBar(isActor, actorId);
    }

    private void UpdateDpBar(bool isActor, int actorId) {
        // Only the battler currently fighting on that side has a bar, so all other battlers are
        // skipped.
        if (actorId != ActorId(isActor, false)) {
            return;
        }
        if (isActor) {
            actorDpIcon.SetActive(battlerDpValue[actorId][0] <= 0);
            // The fill is current over maximum points, and the icon appears when the points are
            // exhausted.
            actorDpBar.fillAmount = (float)battlerDpValue[actorId][0] / (float)battlerDpValue[actorId][1];
        } else {
            enemyDpIcon.SetActive(battlerDpValue[actorId][0] <= 0);
            enemyDpBar.fillAmount = (float)battlerDpValue[actorId][0] / (float)battlerDpValue[actorId][1];
        }
    }

    /// <summary>
    /// Runs one player tick in a fixed priority. A queued GongFa starts and ends the tick, and a
    /// GongFa in use keeps counting down. Otherwise a queued weapon change is applied, a queued
    /// other action starts its animation and ends the tick, an ongoing one is updated, and only
    /// then do the AI, defence, attack and cooldown updates run. While defending, movement uses
    /// defBaseDetackScore and the tick returns before magic, strength and UpdateBattlerIn.
    /// </summary>
    private void MianActorBattleLoop() {
        UpdateBattlerTeamActionCd(true);
        if (actorNeedUseGongFa != 0) {
            actorUseGongFaId = actorNeedUseGongFa;
            actorUseGongFaMaxTime = BattleVaule.instance.GetGongFaMaxUseTime(actorUseGongFaId);
            actorUseGongFaTime = actorUseGongFaMaxTime;
            actorNeedUseGongFa = 0;
            UseGongFaStart(true, actorUseGongFaId);
            return;
        }
        if (actorUseGongFaId != 0) {
            UpdateGongFaUseTime(true);
        } else {
            // -1 means no weapon change is pending.
            if (actorNeedUseWeapon != -1) {
                ChangeWeapon(true, actorNeedUseWeapon, true);
                actorNeedUseWeapon = -1;
            }
            if (actorDoOtherTyp > 0) {
                actorDoingOtherTyp = actorDoOtherTyp;
                actorDoOtherTyp = 0;
                PlayAnimation(0, "C_006", false, true, false);
                return;
            }
            if (actorDoingOtherTyp > 0) {
                UpdateActorDo(true);
                UpdateDefGongFaRund(true);
                return;
            }
            UpdatePlayerAI(true);
            UpdateDefGongFaRund(true);
            UpdateAttack(true);
            UpdateBattlerWeaponCd(true);
            if (actorIsDefing) {
                UpdateMove(true, defBaseDetackScore);
                return;
            }
            UpdateBattlerMagicAndStrength(true, attackMaxPower);
            UpdateMove(true, attackMaxPower);
        }
        UpdateBattlerIn(true);
    }

    /// <summary>
    /// Mirrors the player loop for the enemy, with two extra gates first. Enemy team 2 stays idle
    /// unless teachingOpening is 303, and a pending swap replaces the whole tick. There is no
    /// queued weapon-change step on this side.
    /// </summary>
    private void MianEnemyBattleLoop() {
        if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening != 303) {
            return;
        }
        // Index 0 is the current lead, so only a value above 0 marks a pending swap.
        if (changeEnemyIndex > 0) {
            ChangeEnemy(changeEnemyIndex);
            return;
        }
        UpdateBattlerTeamActionCd(false);
        if (enemyNeedUseGongFa != 0) {
            enemyUseGongFaId = enemyNeedUseGongFa;
            enemyUseGongFaMaxTime = BattleVaule.instance.GetGongFaMaxUseTime(enemyUseGongFaId);
            enemyUseGongFaTime = enemyUseGongFaMaxTime;
            enemyNeedUseGongFa = 0;
            UseGongFaStart(false, enemyUseGongFaId);
            return;
        }
        if (enemyUseGongFaId != 0) {
            UpdateGongFaUseTime(false);
        } else {
            if (enemyDoOtherTyp > 0) {
                enemyDoingOtherTyp = enemyDoOtherTyp;
                enemyDoOtherTyp = 0;
                PlayAnimation(0, "C_006", false, false, false);
                return;
            }
            if (enemyDoingOtherTyp > 0) {
                UpdateActorDo(false);
                UpdateDefGongFaRund(false);
                return;
            }
            UpdateEnemyAI(false);
            UpdateDefGongFaRund(false);
            UpdateAttack(false);
            UpdateBattlerWeaponCd(false);
            if (enemyIsDefing) {
                UpdateMove(false, defBaseDetackScore);
                return;
            }
            UpdateBattlerMagicAndStrength(false, attackMaxPower);
            UpdateMove(false, attackMaxPower);
        }
        UpdateBattlerIn(false);
    }

    /// <summary>
    /// Adds value to point index of the current battler on one side, never going below 0. Defence
    /// effect 242 cancels losses. On a gain, effect 283 adds a random action cost drawn from the
    /// current weapon's cost list. On a loss, effect 5283 calls UpdateMagic and UpdateStrength with
    /// 5400.
    /// </summary>
    private void ChangeActorSp(bool isActor, int index, int value) {
        int battlerId = ActorId(isActor, false);
        int defEffectId = NowDefEffectId(isActor, battlerId);
        if (defEffectId == 242 && value < 0 && GetGongFaDefEffect(defEffectId, isActor, battlerId, 0)) {
            value = 0;
        }
        if (isActor) {
            actorGongFaSp[battlerId][index] = Mathf.Max(actorGongFaSp[battlerId][index] + value, 0);
        } else {
            enemyGongFaSp[battlerId][index] = Mathf.Max(enemyGongFaSp[battlerId][index] + value, 0);
        }
        if (value > 0 && GetGongFaFEffect(283, isActor, battlerId, 0)) {
            // Random.Range with int bounds excludes the upper bound, so any index of the cost list
            // can be picked.
            List<int> weaponCost = new List<int>(BattleVaule.instance.GetWeaponCost(GetWeaponId(isActor, -1, false)));
            AddActionCostIcon(isActor, weaponCost[Random.Range(0, weaponCost.Count)]);
        }
        if (value < 0 && GetGongFaFEffect(5283, isActor, battlerId, 0)) {
            UpdateMagic(isActor, 5400f);
            UpdateStrength(isActor, 5400f);
        }
        UpdateActorGongFaSp(isActor);
    }

    /// <summary>
    /// 随机扣除指定数量的功法点数
    /// </summary>
    /// <returns>可扣除的点数</returns>
    private int RandChangeSp(bool isActor, int size, bool change = true) {
        // Counts how many points can be removed: at most size, and at most the total of all
        // positive entries. When change is true it removes them one at a time from randomly chosen
        // non-empty indexes; change false only returns the count. Example: points {2, 0, 1, 0, 0}
        // and size 5 give a total of 3, so 3 are removed.
        int totalSp = 0;
        int changeSize = 0;
        int battlerId = ActorId(isActor, false);
        List<int> spIndexes = new List<int>();
        // This array is used only to build the pool of non-empty indexes and the total.
        int[] gongFaSp = isActor ? actorGongFaSp[battlerId] : enemyGongFaSp[battlerId];
        for (int i = 0; i < gongFaSp.Length; i++) {
            if (gongFaSp[i] > 0) {
                totalSp += gongFaSp[i];
                spIndexes.Add(i);
            }
        }
        if (spIndexes.Count > 0) {
            changeSize = Mathf.Min(size, totalSp);
            if (change) {
                for (int i = 0; i < changeSize; i++) {
                    int spIndex = spIndexes[Random.Range(0, spIndexes.Count)];
                    ChangeActorSp(isActor, spIndex, -1);
                    // The array is read again after each removal because ChangeActorSp changes it.
                    // An index leaves the pool once its value reaches 0, so it is not drawn again.
                    int[] nowGongFaSp = isActor ? actorGongFaSp[battlerId] : enemyGongFaSp[battlerId];
                    if (nowGongFaSp[spIndex] <= 0) {
                        spIndexes.Remove(spIndex);
                    }
                }
            }
        }
        // The display is refreshed even when nothing was removed.
        UpdateActorGongFaSp(isActor);
        return changeSize;
    }
}
