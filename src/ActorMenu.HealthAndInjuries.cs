/*
 * Fills the actor menu's panels from DateFile.instance tables and keeps the health, HP, SP, poison
 * and mian-qi readouts in step with the stored actor data. SetActorAttr draws one tab, chosen by
 * actorMenuIndex. Afterwards it refreshes the base attributes, except on the equipment tab. Injury
 * totals come from GetInjuryDamage. Hp and Sp sum them over either the battle injury table or the
 * stored injury table, and MaxHp and MaxSp supply the divisors for the bars. The Change methods
 * write clamped values back into actorsDate as strings and then redraw the matching widgets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ActorMenu类表示游戏中的角色菜单，管理角色的显示和操作。
/// </summary>
public partial class ActorMenu : MonoBehaviour
{
    /// <summary>
    /// 设置角色的属性和信息。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    public void SetActorAttr(int key)
    {
        // acotrId is written first, even when the switch draws nothing, so it always holds the
        // last key passed here.
        this.acotrId = key;
        // num is the id returned by MianActorID. Several tabs compare key against it and show
        // otherwise hidden values when they match.
        int num = DateFile.instance.MianActorID();
        // flag stays true except on tab 2. While it is true, UpdateBaseAttr runs after the switch.
        bool flag = true;
        // Only indices 1 to 7 draw a tab. Any other value goes straight to the base-attribute
        // refresh and the gong fa view check.
        switch (actorMenuIndex)
        {
            case 1:
                mianActorFace.SetActorFace(key, false);
                this.actorNameText.text = DateFile.instance.GetActorName(key, true, false);
                this.actorGenerationText.text = DateFile.instance.generationDate[int.Parse(DateFile.instance.GetActorDate(key, 1, false))][0];
                this.ageText.text = DateFile.instance.ShowActorAge(key);
                // The label comes from splitting massageDate[7][0] on '|' and indexing the parts
                // with field 14, so field 14 must be a valid index into that split.
                this.genderText.text = DateFile.instance.massageDate[7][0].Split(new char[]
                {
                    '|'
                })[int.Parse(DateFile.instance.GetActorDate(key, 14, false))];
                // This is a three-way choice. If field 11 is 14 or less, part 0 of
                // massageDate[25][5] is shown. If field 8 is 1 and field 305 is 0, part 1 of that
                // entry is shown. Otherwise row massageDate[25][field14 - 1] is split and indexed
                // by field 15 / 100, clamped to 0..9. For example, field 15 = 750 gives index 7,
                // and 1200 gives 12, which is clamped to 9.
                this.charmText.text = ((int.Parse(DateFile.instance.GetActorDate(key, 11, false)) > 14) ? ((!(int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(key, 305, false)) == 0)) ? DateFile.instance.massageDate[25][int.Parse(DateFile.instance.GetActorDate(key, 14, false)) - 1].Split(new char[]
                {
                    '|'
                })[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 15, true)) / 100, 0, 9)] : DateFile.instance.massageDate[25][5].Split(new char[]
                {
                    '|'
                })[1]) : DateFile.instance.massageDate[25][5].Split(new char[]
                {
                    '|'
                })[0]);
                this.goodnessText.text = DateFile.instance.massageDate[9][0].Split(new char[]
                {
                    '|'
                })[DateFile.instance.GetActorGoodness(key)];
                // The object name carries comma-separated parts ending in the key, so key 305
                // gives "FameIcon,19,305".
                this.actorFameName.name = "FameIcon,19," + key;
                this.fameText.text = this.Color7(DateFile.instance.GetActorFame(key));
                int num2 = int.Parse(DateFile.instance.GetActorDate(key, 19, false));
                int num3 = int.Parse(DateFile.instance.GetActorDate(key, 20, false));
                // num4 picks the column of presetGangGroupDateValue. It is 1001 when field 20 is
                // zero or positive, otherwise 1001 plus field 14. So a negative field 20 with
                // field 14 = 2 reads column 1003.
                int num4 = (num3 >= 0) ? 1001 : (1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false)));
                int gangValueId = DateFile.instance.GetGangValueId(num2, num3);
                // num5 is the favor between the MianActorID actor and key. A value of -1 is
                // handled below as a case with no favor to colour.
                int num5 = DateFile.instance.GetActorFavor(false, num, key, false, false);
                this.gangText.text = DateFile.instance.GetGangDate(num2, 0);
                // The colour id is 20011 minus |field 20| when gangValueId is non-zero, so field
                // 20 = -3 gives 20008. A zero id uses 20002.
                this.gangLevelText.text = DateFile.instance.SetColoer((gangValueId != 0) ? (20011 - Mathf.Abs(num3)) : 20002, DateFile.instance.presetGangGroupDateValue[gangValueId][num4], false);
                // When the actor is viewing itself, or when favor is -1, the fixed text
                // massageDate[303][2] replaces the coloured favor value.
                this.favorText.text = ((key == num || num5 == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false) : this.Color5(num5, true, -1));
                this.moodText.text = this.Color2(DateFile.instance.GetActorDate(key, 4, false));
                // The shown count is the number of entries in life-date list 801 for this actor.
                this.samsaraText.text = DateFile.instance.GetLifeDateList(key, 801, false).Count.ToString();
                // Old feature icons are cleared first, so repeated calls do not stack icons under
                // actorFeatureHolder.
                this.RemoveActorFeature();
                List<int> list = new List<int>(DateFile.instance.GetActorFeature(key));
                for (int i = 0; i < list.Count; i++)
                {
                    int num6 = list[i];
                    // A feature whose column 95 parses to 1 gets no icon.
                    if (int.Parse(DateFile.instance.actorFeaturesDate[num6][95]) == 1)
                    {
                        continue;
                    }
                    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.actorFeature, Vector3.zero, Quaternion.identity);
                    gameObject.transform.SetParent(this.actorFeatureHolder, false);
                    gameObject.name = "ActorFeatureIcon," + num6;
                    gameObject.transform.Find("ActorFeatureNameText").GetComponent<UnityEngine.UI.Text>().text = DateFile.instance.actorFeaturesDate[num6][0];
                    // GetFeatureStar is read with modes 1, 2 and 3 in turn. Each mode draws into
                    // the same ActorFeatureStarHolder, using actorAttackFeatureStarIcons,
                    // actorDefFeatureStarIcons and actorPlanFeatureStarIcons respectively.
                    List<int> list2 = new List<int>(this.GetFeatureStar(num6, 1));
                    for (int j = 0; j < list2.Count; j++)
                    {
                        int num7 = list2[j];
                        // A positive star value v instantiates prefab v - 1, so 2 uses element 1.
                        // Any negative value uses element 3, and zero adds nothing.
                        if (num7 > 0)
                        {
                            GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.actorAttackFeatureStarIcons[num7 - 1], Vector3.zero, Quaternion.identity);
                            gameObject2.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                        else if (num7 < 0)
                        {
                            GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this.actorAttackFeatureStarIcons[3], Vector3.zero, Quaternion.identity);
                            gameObject3.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                    }
                    list2 = new List<int>(this.GetFeatureStar(num6, 2));
                    for (int k = 0; k < list2.Count; k++)
                    {
                        int num8 = list2[k];
                        if (num8 > 0)
                        {
                            GameObject gameObject4 = UnityEngine.Object.Instantiate<GameObject>(this.actorDefFeatureStarIcons[num8 - 1], Vector3.zero, Quaternion.identity);
                            gameObject4.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                        else if (num8 < 0)
                        {
                            GameObject gameObject5 = UnityEngine.Object.Instantiate<GameObject>(this.actorDefFeatureStarIcons[3], Vector3.zero, Quaternion.identity);
                            gameObject5.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                    }
                    list2 = new List<int>(this.GetFeatureStar(num6, 3));
                    for (int l = 0; l < list2.Count; l++)
                    {
                        int num9 = list2[l];
                        if (num9 > 0)
                        {
                            GameObject gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.actorPlanFeatureStarIcons[num9 - 1], Vector3.zero, Quaternion.identity);
                            gameObject6.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                        else if (num9 < 0)
                        {
                            GameObject gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.actorPlanFeatureStarIcons[3], Vector3.zero, Quaternion.identity);
                            gameObject7.transform.SetParent(gameObject.transform.Find("ActorFeatureStarHolder"), false);
                        }
                    }
                }
                // Random.Range with int bounds excludes the upper bound, so any index into list3
                // can be picked. An empty list falls back to massageDate[11][1].
                List<int> list3 = new List<int>(this.GetActorTalk(key));
                this.actorTalkText.text = ((list3.Count > 0) ? DateFile.instance.talkDate[list3[UnityEngine.Random.Range(0, list3.Count)]][0] : DateFile.instance.massageDate[11][1]);
                break;
            case 2:
                this.UpdateEquips(key, this.equipTyp);
                // Tab 2 clears flag, so UpdateBaseAttr does not run after the equipment update.
                flag = false;
                break;
            case 3:
                this.UpdateActorResource(key);
                // The hobby label is shown only when field 207 is 1 or key is the MianActorID
                // actor. In that case field 202 indexes the '|' split of massageDate[301][0];
                // otherwise massageDate[301][1] is shown. The next statement follows the same rule
                // with fields 208 and 203.
                this.hobbyAndAbhorText[0].text = ((int.Parse(DateFile.instance.GetActorDate(key, 207, false)) == 1 || key == num) ? DateFile.instance.massageDate[301][0].Split(new char[]
                {
                    '|'
                })[int.Parse(DateFile.instance.GetActorDate(key, 202, false))] : DateFile.instance.massageDate[301][1]);
                this.hobbyAndAbhorText[1].text = ((int.Parse(DateFile.instance.GetActorDate(key, 208, false)) == 1 || key == num) ? DateFile.instance.massageDate[301][0].Split(new char[]
                {
                    '|'
                })[int.Parse(DateFile.instance.GetActorDate(key, 203, false))] : DateFile.instance.massageDate[301][1]);
                break;
            case 4:
                // Skill levels are refreshed for any actor, but SetFamilySkill runs only when key
                // is the MianActorID actor.
                this.GetSkillLevel(key);
                if (key == num)
                {
                    this.SetFamilySkill();
                }
                break;
            case 5:
                this.GetGongFaValue(key);
                if (key == num)
                {
                    // For that actor, the stored mianActorEquipGongFaIndex turns its toggle on,
                    // and GetMianActorEquipGongFa reloads that set before SetActorEquipQiGongFa
                    // draws it.
                    this.equipGongFaTypToggle[DateFile.instance.mianActorEquipGongFaIndex].isOn = true;
                    DateFile.instance.GetMianActorEquipGongFa(DateFile.instance.mianActorEquipGongFaIndex);
                    this.SetActorEquipQiGongFa(key);
                }
                // The gong fa view is redrawn only while the family toggle is on.
                if (this.familyGongFasToggle.GetComponent<UnityEngine.UI.Toggle>().isOn)
                {
                    this.UpdateGongFaView(false);
                }
                break;
            case 6:
                this.ShowActorMassage(key);
                break;
            case 7:
                this.ShowActorPeople(key);
                break;
        }
        if (flag)
        {
            this.UpdateBaseAttr(key);
        }
        // After any tab update, an open gong fa view (its close button active) is reset with
        // RestGongFaView.
        if (this.closeGongFaViewButton.activeSelf)
        {
            this.RestGongFaView();
        }
    }

    /// <summary>
    /// 显示轮回角色的信息。
    /// </summary>
    /// <param name="key">轮回角色的唯一标识符。</param>
    public void ShowSamsaraActor(int key)
    {
        // This uses the same field lookups as tab 1 of SetActorAttr, but writes into the samsara
        // detail widgets.
        this.samsaraActorFace.SetActorFace(key, true);
        this.samsaraActorGenerationText.text = DateFile.instance.generationDate[int.Parse(DateFile.instance.GetActorDate(key, 1, false))][0];
        this.samsaraActorName.text = DateFile.instance.GetActorName(key, true, false);
        this.samsaraActorGender.text = DateFile.instance.massageDate[7][0].Split(new char[]
        {
            '|'
        })[int.Parse(DateFile.instance.GetActorDate(key, 14, false))];
        // This is the same charm choice as in SetActorAttr, except that field 15 is read here with
        // the last GetActorDate argument set to false.
        this.samsaraActorChame.text = ((int.Parse(DateFile.instance.GetActorDate(key, 11, false)) > 14) ? ((!(int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(key, 305, false)) == 0)) ? DateFile.instance.massageDate[25][int.Parse(DateFile.instance.GetActorDate(key, 14, false)) - 1].Split(new char[]
        {
            '|'
        })[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 15, false)) / 100, 0, 9)] : DateFile.instance.massageDate[25][5].Split(new char[]
        {
            '|'
        })[1]) : DateFile.instance.massageDate[25][5].Split(new char[]
        {
            '|'
        })[0]);
        int num = int.Parse(DateFile.instance.GetActorDate(key, 19, false));
        int num2 = int.Parse(DateFile.instance.GetActorDate(key, 20, false));
        // The column choice matches SetActorAttr: 1001 when field 20 is non-negative, otherwise
        // 1001 plus field 14.
        int num3 = (num2 >= 0) ? 1001 : (1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false)));
        int gangValueId = DateFile.instance.GetGangValueId(num, num2);
        this.samsaraActorGangText.text = DateFile.instance.GetGangDate(num, 0);
        this.samsaraActorGangLevelText.text = DateFile.instance.SetColoer((gangValueId != 0) ? (20011 - Mathf.Abs(num2)) : 20002, DateFile.instance.presetGangGroupDateValue[gangValueId][num3], false);
        this.samsaraActorGoodnessText.text = DateFile.instance.massageDate[9][0].Split(new char[]
        {
            '|'
        })[DateFile.instance.GetActorGoodness(key)];
        this.samsaraFameName.name = "FameIcon,19," + key;
        this.samsaraActorFameText.text = this.Color7(DateFile.instance.GetActorFame(key));
        // One text is filled per element of samsaraActorAttText, with text i reading field 61 + i.
        // int.Parse throws FormatException if a field is not numeric.
        for (int i = 0; i < this.samsaraActorAttText.Length; i++)
        {
            this.samsaraActorAttText[i].text = int.Parse(DateFile.instance.GetActorDate(key, 61 + i, false)).ToString();
        }
        // Both button names end in the key after 100 or 101, in the same comma-separated form as
        // the fame icon name.
        this.samsaraActorSkillButton.name = "SkillMassageButton,100," + key;
        this.samsaraActorGongFaButton.name = "GongFaMassageButton,101," + key;
    }

    /// <summary>
    /// 更新轮回角色的信息。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    private void UpdateSamsaraActor(int key)
    {
        // Existing entries are removed, then one toggle is created per entry in life-date list
        // 801.
        this.RemoveSamsaraActor();
        List<int> lifeDateList = new List<int>(DateFile.instance.GetLifeDateList(key, 801, false));
        for (int i = 0; i < lifeDateList.Count; i++)
        {
            int num = lifeDateList[i];
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.samsaraActor, Vector3.zero, Quaternion.identity);
            gameObject.name = "Actor," + num;
            gameObject.transform.SetParent(this.samsaraActorsHolder, false);
            // Every entry joins the holder's ToggleGroup, and the first is switched on, so a
            // non-empty list starts with a selection.
            gameObject.GetComponent<UnityEngine.UI.Toggle>().group = this.samsaraActorsHolder.GetComponent<UnityEngine.UI.ToggleGroup>();
            gameObject.GetComponent<SetSamsaraActor>().SetActor(num);
            if (i == 0)
            {
                gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            }
        }
    }

    /// <summary>
    /// 移除轮回角色。
    /// </summary>
    private void RemoveSamsaraActor()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
        // during this loop.
        for (int i = 0; i < this.samsaraActorsHolder.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.samsaraActorsHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 获取角色的伤势信息。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="typ">伤势类型。</param>
    public void GetActorInjury(int key, int typ)
    {
        // Old icons are cleared and typ is stored in injuryTyp before the new icons are built.
        this.RemoveActorInjury();
        this.injuryTyp = typ;
        // In battle, injuries come from battleActorsInjurys, whose values are arrays holding the
        // power at element 0. Otherwise they come from actorInjuryDate, whose values are the power
        // itself.
        if (DateFile.instance.ActorIsInBattle(key) != 0)
        {
            List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[key].Keys);
            for (int i = 0; i < list.Count; i++)
            {
                int key2 = list[i];
                // An injury is shown when its column 3 equals typ. Any typ of 7 or higher shows
                // every injury.
                if (int.Parse(DateFile.instance.injuryDate[key2][3]) == typ || typ >= 7)
                {
                    this.SetInjuryIcon(typ, key2, DateFile.instance.battleActorsInjurys[key][key2][0]);
                }
            }
        }
        else
        {
            List<int> list2 = new List<int>(DateFile.instance.actorInjuryDate[key].Keys);
            for (int j = 0; j < list2.Count; j++)
            {
                int key3 = list2[j];
                if (int.Parse(DateFile.instance.injuryDate[key3][3]) == typ || typ >= 7)
                {
                    this.SetInjuryIcon(typ, key3, DateFile.instance.actorInjuryDate[key][key3]);
                }
            }
        }
        // HP, SP and the item list for itemTyp are then redrawn for the same actor.
        this.ChangeHp(key);
        this.ChangeSp(key);
        this.UpdateItems(key, this.itemTyp);
    }

    /// <summary>
    /// 设置伤势图标。
    /// </summary>
    /// <param name="typ">伤势类型。</param>
    /// <param name="injuryId">伤势ID。</param>
    /// <param name="injuryPower">伤势强度。</param>
    private void SetInjuryIcon(int typ, int injuryId, int injuryPower)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.injuryBack, Vector3.zero, Quaternion.identity);
        gameObject.name = "injury," + injuryId;
        // The sprite index comes from column 98 of the injury row.
        gameObject.transform.Find("InjuryIcon").GetComponent<UnityEngine.UI.Image>().sprite = GetSprites.instance.injuryIcon[int.Parse(DateFile.instance.injuryDate[injuryId][98])];
        // Every typ of 7 or above shares holder 7.
        gameObject.transform.SetParent(this.actorInjuryHolder[Mathf.Min(typ, 7)], false);
        // If column 1 is 0 or less, column 2 is scaled by power in colour 20007; otherwise column
        // 1 is scaled in colour 20010. Scaling is value * power / 100 with a floor of 1, so 30 at
        // 50 gives 15, and 1 at 10 gives 0, which is raised to 1.
        gameObject.transform.Find("HpSpText").GetComponent<UnityEngine.UI.Text>().text = ((int.Parse(DateFile.instance.injuryDate[injuryId][1]) <= 0) ? DateFile.instance.SetColoer(20007, Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][2]) * injuryPower / 100).ToString(), false) : DateFile.instance.SetColoer(20010, Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][1]) * injuryPower / 100).ToString(), false));
    }

    /// <summary>
    /// 移除角色的伤势信息。
    /// </summary>
    private void RemoveActorInjury()
    {
        for (int i = 0; i < this.actorInjuryHolder.Length; i++)
        {
            for (int j = 0; j < this.actorInjuryHolder[i].childCount; j++)
            {
                // Each child is hidden at once, because Destroy only removes it at the end of the
                // frame.
                this.actorInjuryHolder[i].GetChild(j).gameObject.SetActive(false);
                UnityEngine.Object.Destroy(this.actorInjuryHolder[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// 获取伤势带来的伤害。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="damageTyp">伤害类型。</param>
    /// <param name="typ">伤势类型。</param>
    /// <param name="injuryId">伤势ID。</param>
    /// <param name="injuryPower">伤势强度。</param>
    /// <returns>伤势带来的伤害值。</returns>
    private int GetInjuryDamage(int key, int damageTyp, int typ, int injuryId, int injuryPower)
    {
        // damageTyp is the injury column to read: Hp passes 1 and Sp passes 2.
        int num = int.Parse(DateFile.instance.injuryDate[injuryId][damageTyp]);
        if (num > 0)
        {
            // For typ 3 to 6, damage counts only when actor field 34 to 37 respectively equals 1.
            // Every other typ always counts.
            bool flag = true;
            switch (typ)
            {
                case 3:
                    flag = (int.Parse(DateFile.instance.GetActorDate(key, 34, false)) == 1);
                    break;
                case 4:
                    flag = (int.Parse(DateFile.instance.GetActorDate(key, 35, false)) == 1);
                    break;
                case 5:
                    flag = (int.Parse(DateFile.instance.GetActorDate(key, 36, false)) == 1);
                    break;
                case 6:
                    flag = (int.Parse(DateFile.instance.GetActorDate(key, 37, false)) == 1);
                    break;
            }
            if (flag)
            {
                // Scaling is column * power / 100 with a floor of 1, so any positive column at any
                // power adds at least 1. A column of 0 or less returns 0.
                return Mathf.Max(1, int.Parse(DateFile.instance.injuryDate[injuryId][damageTyp]) * injuryPower / 100);
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取角色的当前生命值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <returns>角色的当前生命值。</returns>
    public int Health(int key)
    {
        int value = int.Parse(DateFile.instance.GetActorDate(key, 12, false));
        // Field 12 is clamped to 0..MaxHealth, so a stored value above the maximum reads as the
        // maximum.
        return Mathf.Clamp(value, 0, this.MaxHealth(key));
    }

    /// <summary>
    /// 获取角色的最大生命值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <returns>角色的最大生命值。</returns>
    public int MaxHealth(int key)
    {
        // Field 13 (read with true) minus field 11, floored at 1. So 70 and 25 give 45, and any
        // result of 0 or less gives 1.
        int value = int.Parse(DateFile.instance.GetActorDate(key, 13, true)) - int.Parse(DateFile.instance.GetActorDate(key, 11, false));
        return Mathf.Max(value, 1);
    }

    /// <summary>
    /// 改变角色的生命值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="value">要改变的生命值值。</param>
    public void ChangeHealth(int key, int value = 0)
    {
        int num = this.Health(key);
        int num2 = this.MaxHealth(key);
        // A gain smaller than the missing amount is cut to a fifth, but never below 1. At 40 of
        // 100, +20 becomes +4, while +60 is kept and lands at 100. Losses are applied in full.
        if (value > 0 && num2 - num > value)
        {
            value = Mathf.Max(value / 5, 1);
        }
        value = Mathf.Clamp(num + value, 0, num2);
        // The clamped result is stored back into field 12 as a string.
        DateFile.instance.actorsDate[key][12] = value.ToString();
        // When field 8 is not 1, the text is masked as "??? / ???" and the bar is shown full.
        if (int.Parse(DateFile.instance.GetActorDate(key, 8, false)) != 1)
        {
            this.healthText.text = "??? / ???";
            this.healthBar.fillAmount = 1f;
        }
        else
        {
            // The format string closes the colour tag that Color3 opens before the value.
            this.healthText.text = string.Format("{0}{1}</color> / {2}", this.Color3(value, num2), value, num2);
            this.healthBar.fillAmount = Mathf.Clamp((float)value / (float)num2, 0f, 1f);
        }
        // The item panel mirrors the same text and fill.
        this.itemActorHealth.text = this.healthText.text;
        this.itemActorHealthBar.fillAmount = this.healthBar.fillAmount;
    }

    /// <summary>
    /// 改变角色的气血值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="value">要改变的气血值值。</param>
    /// <param name="cut">气血值改变的比例。</param>
    public void ChangeMianQi(int key, int value, int cut = 5)
    {
        int num = DateFile.instance.GetActorMianQi(key);
        // A loss smaller than the current value is divided by cut (default 5), so 1000 with -200
        // becomes -40. A loss of 1000 or more is applied in full. Gains are never reduced.
        if (value < 0 && num > Mathf.Abs(value))
        {
            value /= cut;
        }
        // Field 39 holds the result, clamped to 0..8000.
        DateFile.instance.actorsDate[key][39] = Mathf.Clamp(num + value, 0, 8000).ToString();
        this.UpdateMianQi(key, cut);
    }

    /// <summary>
    /// 更新角色的气血值信息。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="cut">气血值改变的比例。</param>
    private void UpdateMianQi(int key, int cut)
    {
        int actorMianQi = DateFile.instance.GetActorMianQi(key);
        // num is the band, mian qi / 2000. So 0..1999 gives 0 and exactly 8000 gives 4. It indexes
        // ageDate for the label and its colour id, and picks the backing colour below.
        int num = actorMianQi / 2000;
        this.actorMianQiText.text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.ageDate[num][303]), DateFile.instance.ageDate[num][301], false);
        // The bar is the fraction of 8000, and the marker moves 400 units across a full bar. For
        // example, 2000 gives fill 0.25 and x = 100.
        this.actorMianQiBar.fillAmount = (float)actorMianQi / 8000f;
        this.actorMianQiBack.localPosition = new Vector3(400f * this.actorMianQiBar.fillAmount, 35f, 0f);
        // Colour components are written as 0..255 values divided by 255.
        float num2 = 255f;
        switch (num)
        {
            case 0:
                this.actorMianQiBack.GetComponent<UnityEngine.UI.Image>().color = new Color(46f / num2, 56f / num2, 36f / num2);
                break;
            case 1:
                this.actorMianQiBack.GetComponent<UnityEngine.UI.Image>().color = new Color(10f / num2, 80f / num2, 80f / num2);
                break;
            case 2:
                this.actorMianQiBack.GetComponent<UnityEngine.UI.Image>().color = new Color(69f / num2, 53f / num2, 17f / num2);
                break;
            case 3:
                this.actorMianQiBack.GetComponent<UnityEngine.UI.Image>().color = new Color(57f / num2, 40f / num2, 62f / num2);
                break;
            case 4:
                this.actorMianQiBack.GetComponent<UnityEngine.UI.Image>().color = new Color(66f / num2, 29f / num2, 29f / num2);
                break;
        }
        // num3 is the value of the field indexed by maxMassageSize, clamped to 0..8000.
        int num3 = Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, maxMassageSize, true)), 0, 8000);
        int deferDefuse = BattleVaule.instance.GetDeferDefuse(!this.isEnemy, key, DateFile.instance.ActorIsInBattle(key) != 0, 2, 0);
        // Below num3 the actor gains a fifth of num3, and at or above it gains nothing.
        // GetDeferDefuse is subtracted to get the net change num5. For example, num3 = 2000 gives
        // 400, and minus 150 gives +250.
        int num4 = (actorMianQi < num3) ? (num3 / 5) : 0;
        int num5 = num4 - deferDefuse;
        // A net loss is divided by cut under the same rule as ChangeMianQi, so the arrows match
        // what MianQiAutoChange would apply with that cut.
        if (num5 < 0 && actorMianQi > Mathf.Abs(num5))
        {
            num5 /= cut;
        }
        // The left arrow shows only for a net loss while mian qi is above 0. Its bar width is
        // |num5| / 20, capped at current / 20, so a loss of 300 at 100 gives width 5.
        this.mianQiArrowLeft.SetActive(actorMianQi > 0 && num5 < 0);
        this.mianQiLeftAddBar.gameObject.SetActive(this.mianQiArrowLeft.activeSelf);
        if (this.mianQiArrowLeft.activeSelf)
        {
            this.mianQiArrowLeft.transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
            this.mianQiLeftAddBar.transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
            this.mianQiLeftAddBar.sizeDelta = new Vector2(Mathf.Min((float)Mathf.Abs(num5) / 20f, (float)actorMianQi / 20f), 5f);
        }
        // The right arrow shows for a net gain. Its width is num5 / 20, capped by the remaining
        // room (8000 - current) / 20.
        this.mianQiArrowRight.SetActive(num5 > 0);
        this.mianQiRightAddBar.gameObject.SetActive(this.mianQiArrowRight.activeSelf);
        if (this.mianQiArrowRight.activeSelf)
        {
            this.mianQiArrowRight.transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
            this.mianQiRightAddBar.transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
            this.mianQiRightAddBar.sizeDelta = new Vector2(Mathf.Min((float)num5 / 20f, (float)(8000 - actorMianQi) / 20f), 5f);
        }
        // Text i shows BaseAttr index i, so the order of this array fixes which attribute each
        // text displays.
        UnityEngine.UI.Text[] array = new UnityEngine.UI.Text[]
        {
            this.strText,
            this.conText,
            this.agiText,
            this.bonText,
            this.intText,
            this.patText
        };
        for (int i = 0; i < array.Length; i++)
        {
            array[i].text = DateFile.instance.BaseAttr(key, i, 0).ToString();
        }
        this.ShowBaseAttrStar(key);
    }

    /// <summary>
    /// 自动改变角色的气血值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    public void MianQiAutoChange(int key)
    {
        // This computes the same gain and GetDeferDefuse subtraction as UpdateMianQi, then applies
        // the result through ChangeMianQi with cut 2, so a partial loss is halved.
        int num = Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, maxMassageSize, true)), 0, 8000);
        int num2 = (DateFile.instance.GetActorMianQi(key) < num) ? (num / 5) : 0;
        this.ChangeMianQi(key, num2 - BattleVaule.instance.GetDeferDefuse(!this.isEnemy, key, DateFile.instance.ActorIsInBattle(key) != 0, 2, 0), 2);
    }

    /// <summary>
    /// 获取角色的当前伤势值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="battle">是否在战斗中。</param>
    /// <returns>角色的当前伤势值。</returns>
    public int Hp(int key, bool battle = true)
    {
        int num = 0;
        // With battle false, the stored injury table is used even during battle. ChangeHp relies
        // on this for the background bar.
        if (battle && DateFile.instance.ActorIsInBattle(key) != 0)
        {
            List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[key].Keys);
            for (int i = 0; i < list.Count; i++)
            {
                int key2 = list[i];
                // Column 3 of each injury row supplies the typ that GetInjuryDamage checks against
                // fields 34 to 37.
                num += this.GetInjuryDamage(key, 1, int.Parse(DateFile.instance.injuryDate[key2][3]), key2, DateFile.instance.battleActorsInjurys[key][key2][0]);
            }
        }
        else
        {
            List<int> list2 = new List<int>(DateFile.instance.actorInjuryDate[key].Keys);
            for (int j = 0; j < list2.Count; j++)
            {
                int key3 = list2[j];
                num += this.GetInjuryDamage(key, 1, int.Parse(DateFile.instance.injuryDate[key3][3]), key3, DateFile.instance.actorInjuryDate[key][key3]);
            }
        }
        // The total is floored at 0.
        return Mathf.Max(0, num);
    }

    /// <summary>
    /// 获取角色的最大生命值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="cut">生命值的比例。</param>
    /// <returns>角色的最大生命值。</returns>
    public int MaxHp(int key, int cut = 100)
    {
        // The base is field 32 (read with true) plus BaseAttr 1.
        int val = int.Parse(DateFile.instance.GetActorDate(key, 32, true));
        val += DateFile.instance.BaseAttr(key, 1, 0);
        // The four GetMaxGongFaSp values are summed and integer-divided by 3. The result is
        // multiplied by column 6 of the row picked by GetActorQiTyp.
        int num = (DateFile.instance.GetMaxGongFaSp(key, 0, false) + DateFile.instance.GetMaxGongFaSp(key, 1, false) + DateFile.instance.GetMaxGongFaSp(key, 2, false) + DateFile.instance.GetMaxGongFaSp(key, 3, false)) / 3;
        val += num * int.Parse(DateFile.instance.qiValueStateDate[DateFile.instance.GetActorQiTyp(key)][6]);
        // For each of fields 34 to 37 that is not 1, the total is cut by the percentage in column
        // 99 of bodyInjuryDate rows 3 to 6. For example, 200 with 25 becomes 150.
        for (int i = 0; i < 4; i++)
        {
            if (int.Parse(DateFile.instance.GetActorDate(key, 34 + i, false)) != 1)
            {
                val = val * (100 - int.Parse(DateFile.instance.bodyInjuryDate[3 + i][99])) / 100;
            }
        }
        // The total is floored at 10 before scaling by cut / 100, so a computed 8 with cut 50
        // returns 5.
        return Mathf.Max(10, val) * cut / 100;
    }

    /// <summary>
    /// 改变角色的伤势值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    public void ChangeHp(int key)
    {
        // In battle, battleHpBar shows battle-table HP while hpBar shows stored-table HP over the
        // same maximum. The text shows the battle value.
        if (DateFile.instance.ActorIsInBattle(key) != 0)
        {
            this.battleHpBar.gameObject.SetActive(true);
            int num = this.Hp(key, true);
            int num2 = this.MaxHp(key, 100);
            // The divisor is kept at least 1, and the fill is clamped to 0..1 because Hp is not
            // bounded by MaxHp.
            this.hpBar.fillAmount = Mathf.Clamp((float)this.Hp(key, false) / Mathf.Max(1f, (float)num2), 0f, 1f);
            this.battleHpBar.fillAmount = Mathf.Clamp((float)num / Mathf.Max(1f, (float)num2), 0f, 1f);
            this.hpText.text = string.Format("{0}{1}</color> / {2}", this.Color1(num, num2), num, num2);
        }
        else
        {
            this.battleHpBar.gameObject.SetActive(false);
            int num3 = this.Hp(key, false);
            int num4 = this.MaxHp(key, 100);
            this.hpBar.fillAmount = Mathf.Clamp((float)num3 / Mathf.Max(1f, (float)num4), 0f, 1f);
            this.hpText.text = string.Format("{0}{1}</color> / {2}", this.Color1(num3, num4), num3, num4);
        }
    }

    /// <summary>
    /// 获取角色的当前斗志值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="battle">是否在战斗中。</param>
    /// <returns>角色的当前斗志值。</returns>
    public int Sp(int key, bool battle = true)
    {
        int num = 0;
        // As in Hp, but summing column 2. With battle false, the stored table is used even during
        // battle.
        if (battle && DateFile.instance.ActorIsInBattle(key) != 0)
        {
            List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[key].Keys);
            for (int i = 0; i < list.Count; i++)
            {
                int key2 = list[i];
                num += this.GetInjuryDamage(key, 2, int.Parse(DateFile.instance.injuryDate[key2][3]), key2, DateFile.instance.battleActorsInjurys[key][key2][0]);
            }
        }
        else
        {
            List<int> list2 = new List<int>(DateFile.instance.actorInjuryDate[key].Keys);
            for (int j = 0; j < list2.Count; j++)
            {
                int key3 = list2[j];
                num += this.GetInjuryDamage(key, 2, int.Parse(DateFile.instance.injuryDate[key3][3]), key3, DateFile.instance.actorInjuryDate[key][key3]);
            }
        }
        return Mathf.Max(0, num);
    }

    /// <summary>
    /// 获取角色的最大斗志值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="cut">斗志值的比例。</param>
    /// <returns>角色的最大斗志值。</returns>
    public int MaxSp(int key, int cut = 100)
    {
        // This follows the same pattern as MaxHp, using field 33, BaseAttr 3 and qi column 7, with
        // the same body-field cuts and floor of 10.
        int val = int.Parse(DateFile.instance.GetActorDate(key, 33, true));
        val += DateFile.instance.BaseAttr(key, 3, 0);
        int num = (DateFile.instance.GetMaxGongFaSp(key, 0, false) + DateFile.instance.GetMaxGongFaSp(key, 1, false) + DateFile.instance.GetMaxGongFaSp(key, 2, false) + DateFile.instance.GetMaxGongFaSp(key, 3, false)) / 3;
        val += num * int.Parse(DateFile.instance.qiValueStateDate[DateFile.instance.GetActorQiTyp(key)][7]);
        for (int i = 0; i < 4; i++)
        {
            if (int.Parse(DateFile.instance.GetActorDate(key, 34 + i, false)) != 1)
            {
                val = val * (100 - int.Parse(DateFile.instance.bodyInjuryDate[3 + i][99])) / 100;
            }
        }
        return Mathf.Max(10, val) * cut / 100;
    }

    /// <summary>
    /// 改变角色的斗志值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    public void ChangeSp(int key)
    {
        // This mirrors ChangeHp: battleSpBar shows the battle-table value, and spBar shows the
        // stored-table value.
        if (DateFile.instance.ActorIsInBattle(key) != 0)
        {
            this.battleSpBar.gameObject.SetActive(true);
            int num = this.Sp(key, true);
            int num2 = this.MaxSp(key, 100);
            this.spBar.fillAmount = Mathf.Clamp((float)this.Sp(key, false) / Mathf.Max(1f, (float)num2), 0f, 1f);
            this.battleSpBar.fillAmount = Mathf.Clamp((float)num / Mathf.Max(1f, (float)num2), 0f, 1f);
            this.spText.text = string.Format("{0}{1}</color> / {2}", this.Color1(num, num2), num, num2);
        }
        else
        {
            this.battleSpBar.gameObject.SetActive(false);
            int num3 = this.Sp(key, false);
            int num4 = this.MaxSp(key, 100);
            this.spBar.fillAmount = Mathf.Clamp((float)num3 / Mathf.Max(1f, (float)num4), 0f, 1f);
            this.spText.text = string.Format("{0}{1}</color> / {2}", this.Color1(num3, num4), num3, num4);
        }
    }

    /// <summary>
    /// 获取角色的中毒值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="poisonId">中毒ID。</param>
    /// <param name="battle">是否在战斗中。</param>
    /// <returns>角色的中毒值。</returns>
    public int Poison(int key, int poisonId, bool battle = true)
    {
        // The poison reads as 0 when the preset row selected by field 997 holds -1 in column 41 +
        // poisonId.
        if (int.Parse(DateFile.instance.presetActorDate[int.Parse(DateFile.instance.GetActorDate(key, 997, false))][41 + poisonId]) == -1)
        {
            return 0;
        }
        // The stored poison is field 51 + poisonId. In battle, the matching battleActorsPoisons
        // entry is added, and the result is not clamped.
        int num = int.Parse(DateFile.instance.GetActorDate(key, 51 + poisonId, false));
        if (battle && DateFile.instance.ActorIsInBattle(key) != 0)
        {
            num += DateFile.instance.battleActorsPoisons[key][poisonId];
        }
        return num;
    }

    /// <summary>
    /// 获取角色的最大中毒值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="poisonId">中毒ID。</param>
    /// <returns>角色的最大中毒值。</returns>
    public int MaxPoison(int key, int poisonId)
    {
        // The same -1 check applies here, except field 997 is read with true, and the maximum
        // returned is 100.
        if (int.Parse(DateFile.instance.presetActorDate[int.Parse(DateFile.instance.GetActorDate(key, 997, true))][41 + poisonId]) == -1)
        {
            return 100;
        }
        int val = int.Parse(DateFile.instance.GetActorDate(key, 41 + poisonId, true));
        int num = (DateFile.instance.GetMaxGongFaSp(key, 0, false) + DateFile.instance.GetMaxGongFaSp(key, 1, false) + DateFile.instance.GetMaxGongFaSp(key, 2, false) + DateFile.instance.GetMaxGongFaSp(key, 3, false)) / 3;
        // Field 41 + poisonId plus the gong fa average times qi column 8 + poisonId, floored at
        // 100.
        val += num * int.Parse(DateFile.instance.qiValueStateDate[DateFile.instance.GetActorQiTyp(key)][8 + poisonId]);
        return Mathf.Max(100, val);
    }

    /// <summary>
    /// 改变角色的中毒值。
    /// </summary>
    /// <param name="key">角色的唯一标识符。</param>
    /// <param name="typ">中毒类型。</param>
    /// <param name="value">要改变的中毒值值。</param>
    public void ChangePoison(int key, int typ, int value)
    {
        int num = int.Parse(DateFile.instance.GetActorDate(key, 51 + typ, false));
        // A reduction is cut to a fifth when the stored value exceeds three times its size. So 100
        // with -20 becomes -4 and leaves 96, while 100 with -40 applies in full and leaves 60.
        if (value < 0 && num > Mathf.Abs(value) * 3)
        {
            value /= 5;
        }
        // The result is floored at 0 and stored in field 51 + typ before UpdatePoison redraws that
        // type.
        DateFile.instance.actorsDate[key][51 + typ] = Mathf.Max(0, num + value).ToString();
        this.UpdatePoison(key, typ);
    }
}
