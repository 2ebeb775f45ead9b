/*
 * Keeps the team panel and the sect member list of the actor menu in step with game data.
 * SetActorTeam fills the five team slots, the averaged team resources and the star icons, then
 * calls SetTeamList(false). SetTeamList rebuilds the member rows for the selected page. If asked
 * to re-sort, it first runs that page's TeamListNSort, which rebuilds the shared newTeamList
 * through SortTeamList. Star rows on both the panel and the list come from SetTeamActorStar's
 * [kind, count] pair. Rows carry actor ids after a comma in their object names, the same
 * "text,number" form the sort toggles use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
public partial class ActorMenu : MonoBehaviour
{
    /// <summary>
    /// Builds the team panel from scratch each time. Old star icons are destroyed before new ones
    /// are made, and the member list is refreshed afterwards without re-sorting.
    /// </summary>
    public void SetActorTeam()
    {
        // Only slots holding an id of 0 or more are shown; a negative entry in acotrTeamDate marks
        // an empty slot.
        for (int i = 0; i < 5; i++)
        {
            teamManages[i].SetActive(DateFile.instance.acotrTeamDate[i] >= 0);
        }
        // The averaged resources have seven entries, so teamResourcesText must not hold more than
        // seven texts.
        int[] resources = GetTeamResources();
        for (int i = 0; i < teamResourcesText.Length; i++)
        {
            teamResourcesText[i].text = " " + resources[i];
        }
        // Destroy takes effect at the end of the frame, so old icons still sit under the holders
        // while the new ones are added below them in this same call.
        RemoveTeamFeatureStar();

        for (int i = 0; i < 5; i++)
        {
            int _actorId = DateFile.instance.acotrTeamDate[i];
            if (_actorId >= 0)
            {
                teamActorFace[i].SetActorFace(_actorId);
                // Slot 0 takes its name from GetActorName(0) rather than from its id. It also has
                // no favor or samsara text, which is why those arrays are indexed with i - 1 for
                // slots 1 to 4.
                if (i == 0)
                {
                    teamActorName[i].text = DateFile.instance.GetActorName(0);
                }
                else
                {
                    teamActorName[i].text = DateFile.instance.GetActorName(_actorId);
                    int _favor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), _actorId);
                    // A favor of -1 shows the fixed message massageDate[303][2] in colour 20002
                    // instead of a favor rating.
                    teamActorFavor[i - 1].text = _favor == -1 ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]) : Color5(_favor, true);
                    teamActorSamsara[i - 1].text = DateFile.instance.GetLifeDateList(_actorId, 801).Count.ToString();
                }
                // Each call returns [kind, count]. Kind 0 means no icons. Otherwise kind - 1 picks
                // the icon prefab, and count is how many copies go into this slot's holder.
                int[] actorAttackFeatureStar = SetTeamActorStar(_actorId, 1);
                int[] actorDefFeatureFeatureStar = SetTeamActorStar(_actorId, 2);
                int[] actorPlanFeatureFeatureStar = SetTeamActorStar(_actorId, 3);
                if (actorAttackFeatureStar[0] > 0)
                {
                    for (int j = 0; j < actorAttackFeatureStar[1]; j++)
                    {
                        GameObject star = Instantiate(actorAttackFeatureStarIcons[actorAttackFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                        star.transform.SetParent(actorAttackFeatureStarHolder[i], false);
                    }
                }
                if (actorDefFeatureFeatureStar[0] > 0)
                {
                    for (int j = 0; j < actorDefFeatureFeatureStar[1]; j++)
                    {
                        GameObject star = Instantiate(actorDefFeatureStarIcons[actorDefFeatureFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                        star.transform.SetParent(actorDefFeatureStarHolder[i], false);
                    }
                }
                if (actorPlanFeatureFeatureStar[0] > 0)
                {
                    for (int j = 0; j < actorPlanFeatureFeatureStar[1]; j++)
                    {
                        GameObject star = Instantiate(actorPlanFeatureStarIcons[actorPlanFeatureFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                        star.transform.SetParent(actorPlanFeatureStarHolder[i], false);
                    }
                }
            }
        }
        SetTeamList(false);
    }
    /// <summary>
    /// Reads the seven resource values stored under keys 2001 to 2007 and clamps each to 0..100. A
    /// value that is not an integer makes int.Parse throw.
    /// </summary>
    public int[] GetActorResources(int key)
    {
        int[] v = new int[7];
        for (int i = 0; i < v.Length; i++)
        {
            v[i] = Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 2001 + i, true)), 0, 100);
        }
        return v;
    }
    /// <summary>
    /// Averages the clamped resources of a group with integer division, so fractions are cut off.
    /// For example, two members with 30 and 45 food give 75 / 2 = 37.
    /// </summary>
    public int[] GetTeamResources(bool isActor = true)
    {
        int[] v = new int[7];
        int pp = 0;
        // During battle the group is the battler list of the chosen side; otherwise it is the five
        // team slots. isActor only matters while a battle is running.
        if (DateFile.instance.battleStart)
        {
            if (isActor)
            {
                // Player battler entries below 0 are skipped and not counted in the divisor.
                for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++)
                {
                    if (DateFile.instance.actorBattlerIdDate[i] >= 0)
                    {
                        pp++;
                        int[] ar = GetActorResources(DateFile.instance.actorBattlerIdDate[i]);
                        for (int i2 = 0; i2 < v.Length; i2++)
                        {
                            v[i2] += ar[i2];
                        }
                    }
                }
            }
            else
            {
                // Every enemy entry is counted and read, with no check for negative ids.
                for (int i = 0; i < DateFile.instance.enemyBattlerIdDate.Count; i++)
                {
                    pp++;
                    int[] ar = GetActorResources(DateFile.instance.enemyBattlerIdDate[i]);
                    for (int i2 = 0; i2 < v.Length; i2++)
                    {
                        v[i2] += ar[i2];
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                if (DateFile.instance.acotrTeamDate[i] >= 0)
                {
                    pp++;
                    int[] ar = GetActorResources(DateFile.instance.acotrTeamDate[i]);
                    for (int i2 = 0; i2 < v.Length; i2++)
                    {
                        v[i2] += ar[i2];
                    }
                }
            }
        }
        for (int i = 0; i < v.Length; i++)
        {
            // Max(pp, 1) keeps an empty group from dividing by zero, so it returns seven zeros.
            v[i] /= Mathf.Max(pp, 1);
        }
        return v;
    }

    /// <summary>
    /// Tallies the star markers of all the actor's features for category _typ and returns {kind,
    /// count}. Kind is 1 when attack tallies win, 2 when defence tallies win, and 0 on a tie, where
    /// both slots stay 0.
    /// </summary>
    public int[] SetTeamActorStar(int key, int _typ)
    {
        int attack = 0;
        int Def = 0;
        int plan = 0;
        int[] _atk = new int[2];
        List<int> FeatureList = new List<int>(DateFile.instance.GetActorFeature(key));
        for (int i = 0; i < FeatureList.Count; i++)
        {
            // Each marker adds one to attack (1), defence (2) or plan (3). A negative marker
            // subtracts its size from both attack and defence; other values are ignored.
            List<int> star = new List<int>(GetFeatureStar(FeatureList[i], _typ));
            for (int a = 0; a < star.Count; a++)
            {
                if (star[a] == 1) attack++;
                else if (star[a] == 2) Def++;
                else if (star[a] == 3) plan++;
                else if (star[a] < 0)
                {
                    attack += star[a];
                    Def += star[a];
                }
            }
        }
        // Negative totals are lifted to 0 before comparing. For example, markers {1, -1} give
        // attack 0 and defence -1, then 0 and 0, a tie that yields {0, 0}.
        attack = Mathf.Max(attack, 0);
        Def = Mathf.Max(Def, 0);
        if (attack > Def)
        {
            // Plan tallies only add to the winning side's margin, capped at 8. For example,
            // markers {1, 1, 2, 3} give attack 2, defence 1 and plan 1, so the result is {1,
            // clamp(2 - 1 + 1)} = {1, 2}.
            attack = Mathf.Clamp(attack - Def + plan, 0, 8);
            _atk[0] = 1;
            _atk[1] = attack;
        }
        else if (Def > attack)
        {
            Def = Mathf.Clamp(Def - attack + plan, 0, 8);
            _atk[0] = 2;
            _atk[1] = Def;
        }

        return _atk;
    }
    /// <summary>
    /// Lights one star per 20 points of each base attribute, always keeping the first one lit. For
    /// example, 65 gives 65 / 20 = 3, so children 0 to 2 are shown. All stars are red below 100 and
    /// green at 100 or more.
    /// </summary>
    private void ShowBaseAttrStar(int key)
    {
        for (int i = 0; i < baseAttrStarHolder.Length; i++)
        {
            int _star = DateFile.instance.GetAttrAgeVaule(key, i);
            for (int j = 0; j < baseAttrStarHolder[i].childCount; j++)
            {
                GameObject star = baseAttrStarHolder[i].GetChild(j).gameObject;
                star.GetComponent<Image>().color = _star < 100 ? Color.red : Color.green;
                star.SetActive(j < _star / 20 || j == 0);
            }
        }
    }
    /// <summary>
    /// 移除原来的锚定图标
    /// </summary>
    private void RemoveTeamFeatureStar()
    {
        // Looping up to childCount while destroying works because Destroy is deferred, so the
        // child count does not shrink during the loop.
        for (int i = 0; i < actorAttackFeatureStarHolder.Length; i++)
        {
            for (int j = 0; j < actorAttackFeatureStarHolder[i].childCount; j++)
            {
                Destroy(actorAttackFeatureStarHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < actorDefFeatureStarHolder.Length; i++)
        {
            for (int j = 0; j < actorDefFeatureStarHolder[i].childCount; j++)
            {
                Destroy(actorDefFeatureStarHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < actorPlanFeatureStarHolder.Length; i++)
        {
            for (int j = 0; j < actorPlanFeatureStarHolder[i].childCount; j++)
            {
                Destroy(actorPlanFeatureStarHolder[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// 门派人物列表
    /// </summary>
    /// <param name="_sortchanage">是否更新排列</param>
    public void SetTeamList(bool _sortchanage)
    {
        // Removes every row on all five pages, not only the page being rebuilt.
        RemoveTeamList();
        int _toggleSortTyp = 0;
        // Every later step works on the family list from GetFamily(false, true) with actors on the
        // enemy battle side removed.
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i = 0; i < _newTeamList.Count; i++)
        {
            int _actorId = _newTeamList[i];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                // Remove drops the first match, and i-- rechecks the same index, which now holds
                // the next element.
                _newTeamList.Remove(_actorId);
                i--;
            }
        }
        // The stored order is kept while the membership still matches (same count and every old id
        // still present), so a sort survives plain refreshes. Any change in members resets it to
        // the family order.
        if (!newTeamList.All(_newTeamList.Contains) || newTeamList.Count != _newTeamList.Count)
        {
            newTeamList = new List<int>(_newTeamList);
        }
        for (int i = 0; i < teamListToggles.childCount; i++)
        {
            // The page number is the number after the comma in the name of an active toggle; if
            // several are on, the last one wins. With none on, page 0 is used.
            if (teamListToggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _toggleSortTyp = int.Parse(teamListToggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        // Each sort call flips its page's direction flag, so every call with _sortchanage true
        // reverses the order of the previous sort on that page.
        if (_sortchanage)
        {
            switch (_toggleSortTyp)
            {
                case 0:
                    TeamList1Sort();
                    break;
                case 1:
                    TeamList2Sort();
                    break;
                case 2:
                    TeamList3Sort();
                    break;
                case 3:
                    TeamList4Sort();
                    break;
                case 4:
                    TeamList5Sort();
                    break;
            }
        }
        // Each page uses its own row template and holder from teamListGameObject and
        // teamListHolder at the page index. A page number above 4 builds no rows.
        switch (_toggleSortTyp)
        {
            case 0:
                for (int i = 0; i < newTeamList.Count; i++)
                {
                    int _actorId = newTeamList[i];
                    GameObject actor = UnityEngine.Object.Instantiate<GameObject>(teamListGameObject[0], Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(teamListHolder[0], false);
                    actor.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId);
                    actor.transform.Find("AgeText").GetComponent<Text>().text = DateFile.instance.GetActorDate(_actorId, 11, false);
                    // Health is shown as "???" unless actor field 8 parses to 1. Otherwise it is
                    // coloured by Color3 against MaxHealth.
                    actor.transform.Find("HealthText").GetComponent<Text>().text = int.Parse(DateFile.instance.GetActorDate(_actorId, 8, false)) == 1 ? string.Format("{0}{1}</color>", Color3(Health(_actorId), MaxHealth(_actorId)), Health(_actorId)) : "???";
                    actor.transform.Find("HpText").GetComponent<Text>().text = string.Format("{0}{1}</color>", Color1(Hp(_actorId, true), MaxHp(_actorId, 100)), Hp(_actorId, true));
                    actor.transform.Find("SpText").GetComponent<Text>().text = string.Format("{0}{1}</color>", Color1(Sp(_actorId, true), MaxSp(_actorId, 100)), Sp(_actorId, true));
                    int _favor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), _actorId);
                    // The main actor, or anyone whose favor is -1, gets the fixed message text
                    // instead of a favor rating.
                    actor.transform.Find("FavorText").GetComponent<Text>().text = _actorId != DateFile.instance.MianActorID() && _favor != -1 ? Color5(_favor, true) : DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]);
                    actor.transform.Find("SamsaraText").GetComponent<Text>().text = DateFile.instance.GetLifeDateList(_actorId, 801).Count.ToString();
                    // These are the same star rules as the team panel. Here the icons are parented
                    // to the row's own AttackHolder, DefHolder and PlanHolder children.
                    int[] actorAttackFeatureStar = SetTeamActorStar(_actorId, 1);
                    int[] actorDefFeatureFeatureStar = SetTeamActorStar(_actorId, 2);
                    int[] actorPlanFeatureFeatureStar = SetTeamActorStar(_actorId, 3);
                    if (actorAttackFeatureStar[0] > 0)
                    {
                        for (int j = 0; j < actorAttackFeatureStar[1]; j++)
                        {
                            GameObject star = UnityEngine.Object.Instantiate<GameObject>(actorAttackFeatureStarIcons[actorAttackFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                            star.transform.SetParent(actor.transform.Find("AttackHolder").transform, false);
                        }
                    }
                    if (actorDefFeatureFeatureStar[0] > 0)
                    {
                        for (int j = 0; j < actorDefFeatureFeatureStar[1]; j++)
                        {
                            GameObject star = UnityEngine.Object.Instantiate<GameObject>(actorDefFeatureStarIcons[actorDefFeatureFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                            star.transform.SetParent(actor.transform.Find("DefHolder").transform, false);
                        }
                    }
                    if (actorPlanFeatureFeatureStar[0] > 0)
                    {
                        for (int j = 0; j < actorPlanFeatureFeatureStar[1]; j++)
                        {
                            GameObject star = UnityEngine.Object.Instantiate<GameObject>(actorPlanFeatureStarIcons[actorPlanFeatureFeatureStar[0] - 1], Vector3.zero, Quaternion.identity);
                            star.transform.SetParent(actor.transform.Find("PlanHolder").transform, false);
                        }
                    }
                    SetTeamListActor(_actorId, actor.transform);
                }

                break;
            case 1:
                for (int i = 0; i < newTeamList.Count; i++)
                {
                    int _actorId = newTeamList[i];
                    // Any non-zero result from ActorIsInBattle counts as in battle for the six
                    // defence values below.
                    bool _isInBattle = DateFile.instance.ActorIsInBattle(_actorId) != 0;
                    GameObject actor = Instantiate(teamListGameObject[1], Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(teamListHolder[1], false);
                    actor.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId);
                    actor.transform.Find("StrText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 0, 0).ToString();
                    actor.transform.Find("ConText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 1, 0).ToString();
                    actor.transform.Find("AgiText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 2, 0).ToString();
                    actor.transform.Find("BonText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 3, 0).ToString();
                    actor.transform.Find("IntText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 4, 0).ToString();
                    actor.transform.Find("PatText").GetComponent<Text>().text = DateFile.instance.BaseAttr(_actorId, 5, 0).ToString();
                    // Defence indexes 0 to 5 fill the six columns in order. TeamList2Sort maps its
                    // sort codes 81 to 86 onto these same indexes.
                    actor.transform.Find("DefText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 0, 0).ToString();
                    actor.transform.Find("MefText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 1, 0).ToString();
                    actor.transform.Find("DirText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 2, 0).ToString();
                    actor.transform.Find("BloText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 3, 0).ToString();
                    actor.transform.Find("RelText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 4, 0).ToString();
                    actor.transform.Find("EveText").GetComponent<Text>().text = BattleVaule.instance.GetDeferDefuse(true, _actorId, _isInBattle, 5, 0).ToString();
                    SetTeamListActor(_actorId, actor.transform);
                }
                break;
            case 2:
                for (int i = 0; i < newTeamList.Count; i++)
                {
                    int _actorId = newTeamList[i];
                    GameObject actor = Instantiate(teamListGameObject[2], Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(teamListHolder[2], false);
                    actor.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId);

                    // The seven columns use the same clamped values and slot order that
                    // TeamList3Sort sorts by with codes 101 to 107.
                    int[] resources = GetActorResources(_actorId);
                    actor.transform.Find("FoodText").GetComponent<Text>().text = resources[0].ToString();
                    actor.transform.Find("WoodText").GetComponent<Text>().text = resources[1].ToString();
                    actor.transform.Find("StoneText").GetComponent<Text>().text = resources[2].ToString();
                    actor.transform.Find("SilkText").GetComponent<Text>().text = resources[3].ToString();
                    actor.transform.Find("HerbalText").GetComponent<Text>().text = resources[4].ToString();
                    actor.transform.Find("MoneyText").GetComponent<Text>().text = resources[5].ToString();
                    actor.transform.Find("PrestigeText").GetComponent<Text>().text = resources[6].ToString();
                    SetTeamListActor(_actorId, actor.transform);
                }
                break;
            case 3:
                for (int i = 0; i < newTeamList.Count; i++)
                {
                    int _actorId = newTeamList[i];
                    GameObject actor = Instantiate(teamListGameObject[3], Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(teamListHolder[3], false);
                    actor.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId);
                    // The sixteen columns read actor keys 501 to 516. Each row template needs a
                    // child named Skill501Text through Skill516Text, or Find returns null and the
                    // line throws.
                    for (int j = 0; j < 16; j++)
                    {
                        actor.transform.Find(string.Format("Skill{0}Text", 501 + j)).GetComponent<Text>().text = DateFile.instance.GetActorDate(_actorId, 501 + j, true);
                    }
                    SetTeamListActor(_actorId, actor.transform);
                }
                break;
            case 4:
                for (int i = 0; i < newTeamList.Count; i++)
                {
                    int _actorId = newTeamList[i];
                    GameObject actor = Instantiate(teamListGameObject[4], Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(teamListHolder[4], false);
                    actor.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId);
                    // The fourteen columns read actor keys 601 to 614, and the template must hold
                    // children GongFa601Text to GongFa614Text.
                    for (int j = 0; j < 14; j++)
                    {
                        actor.transform.Find(string.Format("GongFa{0}Text", 601 + j)).GetComponent<Text>().text = DateFile.instance.GetActorDate(_actorId, 601 + j, true);
                    }
                    SetTeamListActor(_actorId, actor.transform);
                }
                break;
        }
    }

    /// <summary>
    /// 设置门派人物列表中人物对象
    /// </summary>
    private void SetTeamListActor(int key, Transform teamListActor)
    {
        // Marks the row if the actor sits in any team slot or if ActorIsWorking returns a non-null
        // value. Then it sets up the drag icon.
        teamListActor.Find("IsInTeam").gameObject.SetActive(DateFile.instance.acotrTeamDate.Contains(key));
        teamListActor.Find("IsInWorking").gameObject.SetActive(DateFile.instance.ActorIsWorking(key) != null);
        Transform _dragIcon = teamListActor.Find("ActorDargIcon");
        for (int i = 0; i < teamDragDes.Length; i++)
        {
            // Every target in teamDragDes is added to the icon's dragDes list. A fresh row is made
            // for each rebuild, so the list starts from whatever the template holds.
            _dragIcon.GetComponent<DragObject>().dragDes.Add(teamDragDes[i]);
        }
        // The icon name carries the actor id after a comma, in the same "text,number" form as the
        // toggle names parsed in this file.
        _dragIcon.gameObject.name = "ActorDargIcon," + key;
    }

    /// <summary>
    /// 第一页人物排序数据处理
    /// </summary>
    private void TeamList1Sort()
    {
        // The sort code comes from the active toggle's name. Code 0 sorts by actor id and code 5
        // by the text of actor field 5. The other codes pick the numeric key listed in the switch.
        int _a = 0;
        sortTeamList1Typ = !sortTeamList1Typ;
        for (int i = 0; i < list1Toggles.childCount; i++)
        {
            if (list1Toggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _a = int.Parse(list1Toggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        // newTeamList is emptied here and refilled by SortTeamList, so the sort result replaces
        // the order kept by SetTeamList.
        newTeamList.Clear();
        Dictionary<int, int> _dIntSort = new Dictionary<int, int>();
        Dictionary<int, string> _dStringSort = new Dictionary<int, string>();
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i2 = 0; i2 < _newTeamList.Count; i2++)
        {
            int _actorId = _newTeamList[i2];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                _newTeamList.Remove(_actorId);
                i2--;
            }
        }
        switch (_a)
        {
            case 0:
                foreach (int i in _newTeamList)
                {
                    // Dictionary.Add throws on a repeated key, so each actor id may appear only
                    // once in the family list.
                    _dIntSort.Add(i, i);
                }
                break;

            case 3:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), i, false));
                }
                break;

            case 5:
                foreach (int i in _newTeamList)
                {
                    _dStringSort.Add(i, DateFile.instance.GetActorDate(i, _a, true));
                }
                break;

            case -1:
                foreach (int i in _newTeamList)
                {
                    // Star sorts use only the count, element 1, so an attack-leaning and a
                    // defence-leaning actor with equal counts sort as equal.
                    int[] attack = SetTeamActorStar(i, 1);
                    _dIntSort.Add(i, attack[1]);
                }
                break;
            case -2:
                foreach (int i in _newTeamList)
                {
                    int[] attack = SetTeamActorStar(i, 2);
                    _dIntSort.Add(i, attack[1]);
                }
                break;
            case -3:
                foreach (int i in _newTeamList)
                {
                    int[] attack = SetTeamActorStar(i, 3);
                    _dIntSort.Add(i, attack[1]);
                }
                break;
            case -4:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, DateFile.instance.GetLifeDateList(i, 801).Count);
                }
                break;
            case 32:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, Hp(i, true));
                }
                break;
            case 33:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, Sp(i, true));
                }
                break;
            default:
                foreach (int i in _newTeamList)
                {
                    // Any other code reads actor field _a, which must parse as an integer for
                    // every member.
                    _dIntSort.Add(i, int.Parse(DateFile.instance.GetActorDate(i, _a, true)));
                }
                break;
        }
        SortTeamList(sortTeamList1Typ, _dIntSort, _dStringSort);
    }

    /// <summary>
    /// 左二页人物排序数据处理
    /// </summary>
    private void TeamList2Sort()
    {
        int _a = 0;
        sortTeamList2Typ = !sortTeamList2Typ;
        for (int i = 0; i < list2Toggles.childCount; i++)
        {
            if (list2Toggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _a = int.Parse(list2Toggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        newTeamList.Clear();
        Dictionary<int, int> _dIntSort = new Dictionary<int, int>();
        Dictionary<int, string> _dStringSort = new Dictionary<int, string>();
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i2 = 0; i2 < _newTeamList.Count; i2++)
        {
            int _actorId = _newTeamList[i2];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                _newTeamList.Remove(_actorId);
                i2--;
            }
        }
        if (_a == 0)
        {
            foreach (int i in _newTeamList)
            {
                _dIntSort.Add(i, i);
            }
        }
        else if (_a == 5)
        {
            foreach (int i in _newTeamList)
            {
                _dStringSort.Add(i, DateFile.instance.GetActorDate(i, _a, true));
            }
        }
        else if (_a >= 81)
        {
            foreach (int i in _newTeamList)
            {
                _dIntSort.Add(i, BattleVaule.instance.GetDeferDefuse(true, i, DateFile.instance.ActorIsInBattle(i) != 0, _a - 81, 0));
            }
        }
        else if (_a >= 61)
        {
            foreach (int i in _newTeamList)
            {
                _dIntSort.Add(i, DateFile.instance.BaseAttr(i, _a - 61, 0));
            }
        }
        SortTeamList(sortTeamList2Typ, _dIntSort, _dStringSort);
    }

    /// <summary>
    /// 左三页人物排序数据处理
    /// </summary>
    private void TeamList3Sort()
    {
        int _a = 0;
        sortTeamList3Typ = !sortTeamList3Typ;
        for (int i = 0; i < list3Toggles.childCount; i++)
        {
            if (list3Toggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _a = int.Parse(list3Toggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        newTeamList.Clear();
        Dictionary<int, int> _dIntSort = new Dictionary<int, int>();
        Dictionary<int, string> _dStringSort = new Dictionary<int, string>();
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i2 = 0; i2 < _newTeamList.Count; i2++)
        {
            int _actorId = _newTeamList[i2];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                _newTeamList.Remove(_actorId);
                i2--;
            }
        }
        switch (_a)
        {
            case 0:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, i);
                }
                break;
            case 5:
                foreach (int i in _newTeamList)
                {
                    _dStringSort.Add(i, DateFile.instance.GetActorDate(i, _a, true));
                }
                break;
            default:
                foreach (int i in _newTeamList)
                {
                    int[] _resources = GetActorResources(i);
                    // Codes 101 to 107 select resource slots 0 to 6. For example, 103 sorts by the
                    // third value shown in the StoneText column.
                    _dIntSort.Add(i, _resources[_a - 101]);
                }
                break;
        }
        SortTeamList(sortTeamList3Typ, _dIntSort, _dStringSort);
    }

    /// <summary>
    /// 左四页人物排序数据处理
    /// </summary>
    private void TeamList4Sort()
    {
        int _a = 0;
        sortTeamList4Typ = !sortTeamList4Typ;
        for (int i = 0; i < list4Toggles.childCount; i++)
        {
            if (list4Toggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _a = int.Parse(list4Toggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        newTeamList.Clear();
        Dictionary<int, int> _dIntSort = new Dictionary<int, int>();
        Dictionary<int, string> _dStringSort = new Dictionary<int, string>();
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i2 = 0; i2 < _newTeamList.Count; i2++)
        {
            int _actorId = _newTeamList[i2];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                _newTeamList.Remove(_actorId);
                i2--;
            }
        }
        switch (_a)
        {
            case 0:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, i);
                }
                break;
            case 5:
                foreach (int i in _newTeamList)
                {
                    _dStringSort.Add(i, DateFile.instance.GetActorDate(i, _a, true));
                }
                break;
            default:
                foreach (int i in _newTeamList)
                {
                    // Same pattern as page 1's default: the toggle code is used directly as the
                    // actor field key and parsed as an integer.
                    _dIntSort.Add(i, int.Parse(DateFile.instance.GetActorDate(i, _a, true)));
                }
                break;
        }
        SortTeamList(sortTeamList4Typ, _dIntSort, _dStringSort);
    }

    /// <summary>
    /// 左五页人物排序数据处理
    /// </summary>
    private void TeamList5Sort()
    {
        int _a = 0;
        sortTeamList5Typ = !sortTeamList5Typ;
        for (int i = 0; i < list5Toggles.childCount; i++)
        {
            if (list5Toggles.GetChild(i).GetComponent<Toggle>().isOn)
            {
                _a = int.Parse(list5Toggles.GetChild(i).gameObject.name.Split(',')[1]);
            }
        }
        newTeamList.Clear();
        Dictionary<int, int> _dIntSort = new Dictionary<int, int>();
        Dictionary<int, string> _dStringSort = new Dictionary<int, string>();
        List<int> _newTeamList = new List<int>(DateFile.instance.GetFamily(false, true));
        for (int i2 = 0; i2 < _newTeamList.Count; i2++)
        {
            int _actorId = _newTeamList[i2];
            if (DateFile.instance.enemyBattlerIdDate.Contains(_actorId))
            {
                _newTeamList.Remove(_actorId);
                i2--;
            }
        }
        switch (_a)
        {
            case 0:
                foreach (int i in _newTeamList)
                {
                    _dIntSort.Add(i, i);
                }
                break;
            case 5:
                foreach (int i in _newTeamList)
                {
                    _dStringSort.Add(i, DateFile.instance.GetActorDate(i, _a, true));
                }
                break;
            default:
                foreach (int i in _newTeamList)
                {
                    // Page 5 follows the same rules as page 4: id for 0, text for 5, and a parsed
                    // actor field otherwise.
                    _dIntSort.Add(i, int.Parse(DateFile.instance.GetActorDate(i, _a, true)));
                }
                break;
        }
        SortTeamList(sortTeamList5Typ, _dIntSort, _dStringSort);
    }

    /// <summary>
    /// 人物列表排序处理
    /// </summary>
    private void SortTeamList(bool _sortTeamList, Dictionary<int, int> _intSort, Dictionary<int, string> _stringSort)
    {
        if (_stringSort.Count > 0)
        {
            List<KeyValuePair<int, string>> _sortList = new List<KeyValuePair<int, string>>(_stringSort);
            _sortList.Sort(delegate (KeyValuePair<int, string> v6, KeyValuePair<int, string> v7)
            {
                // Text values are compared by length only. For example, names of 2 and 3
                // characters sort 2-first when ascending, whatever the letters.
                return _sortTeamList ? v6.Value.Length.CompareTo(v7.Value.Length) : v7.Value.Length.CompareTo(v6.Value.Length);
            });
            foreach (KeyValuePair<int, string> item in _sortList)
            {
                newTeamList.Add(item.Key);
            }
        }
        else
        {
            List<KeyValuePair<int, int>> _sortList = new List<KeyValuePair<int, int>>(_intSort);
            // List.Sort is not stable, so actors with equal values may come out in any order from
            // one sort to the next.
            _sortList.Sort(delegate (KeyValuePair<int, int> v6, KeyValuePair<int, int> v7)
            {
                return _sortTeamList ? v6.Value.CompareTo(v7.Value) : v7.Value.CompareTo(v6.Value);
            });
            foreach (KeyValuePair<int, int> item in _sortList)
            {
                newTeamList.Add(item.Key);
            }
        }
    }

    /// <summary>
    /// 隐藏门派人物列表人物条
    /// </summary>
    private void RemoveTeamList()
    {
        for (int i = 0; i < teamListHolder.Length; i++)
        {
            for (int j = 0; j < teamListHolder[i].childCount; j++)
            {
                Destroy(teamListHolder[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// Rebuilds the actor tab list from showActors in its current order, then hands ordering to
    /// SortActorList.
    /// </summary>
    public void SetActorList()
    {
        RemoveActorList();
        for (int i = 0; i < showActors.Count; i++)
        {
            int _actorId = showActors[i];
            GameObject tab = Instantiate(listActor, Vector3.zero, Quaternion.identity);
            // The tab name carries the actor id after a comma, in the same form as the other names
            // in this menu.
            tab.name = "Actor," + _actorId;
            tab.transform.SetParent(listActorsHolder, false);
            // Joining the holder's ToggleGroup means turning one tab on turns the others off.
            tab.GetComponent<Toggle>().group = listActorsHolder.GetComponent<ToggleGroup>();
            tab.GetComponent<SetListActor>().SetActor(_actorId);
        }
        SortActorList();
    }
}
