/*
 * Refreshes the skill and martial-art (gong fa) parts of the actor menu from the global DateFile
 * tables. Skill and gong fa level panels show exact values for the main actor, while for other
 * actors they show a rounded or hidden value depending on favor. The qi gong fa level decides how
 * many slots are open in each equip category. It records that state in the equipBase0–equipBase4
 * arrays, which GetEquipGongFa then fills and UpdateGongFaInformation later reads to decide
 * whether a chosen gong fa fits. Gong fa list items are rebuilt from the selected actor's gong fa
 * dictionary, and the list view slides in through a reusable tween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using System;

public partial class ActorMenu : MonoBehaviour
{
    /// <summary>
    /// Refreshes one poison type's row (typ indexes every poison array) with the current value from
    /// Poison and the cap from MaxPoison. The battle-only bar for that type is hidden here.
    /// </summary>
    private void UpdatePoison(int key, int typ)
    {
        battlePoisonBar[typ].gameObject.SetActive(false);
        // Negative poison values are shown as zero.
        int playerPoison = Mathf.Max(0, Poison(key, typ, true));
        int poisonMax = MaxPoison(key, typ);
        // The backing width grows with the cap, poisonMax / 20 + 20, clamped to 20..150. For
        // example, a cap of 1000 gives 70 and a cap of 3000 gives 150.
        poisonDef[typ].sizeDelta = new Vector2(Mathf.Clamp(poisonMax / 20 + 20, 20, 150), 10);
        // Dividing by a float that is at least 1 keeps the fill ratio fractional and avoids
        // division by zero when the cap is 0. For example, 250 / 1000 gives 0.25.
        poisonBar[typ].fillAmount = Mathf.Clamp(playerPoison / Mathf.Max(1f, poisonMax), 0f, 1f);
        poisonText[typ].text = playerPoison == 0 ? DateFile.instance.SetColoer(20002, playerPoison.ToString()) : playerPoison.ToString();
        // The full-poison marker shows once the value reaches or passes the cap, including a 0/0
        // case.
        poisonImage[typ].SetActive(playerPoison >= poisonMax);
    }
    /// <summary>
    /// Builds one talk index per feature of the actor, with duplicates dropped and first-seen order
    /// kept. The column read is 96 plus the actor's value 14, so that value selects which talk
    /// column is used.
    /// </summary>
    public List<int> GetActorTalk(int key)
    {
        List<int> tmp = new List<int>();
        List<int> actorFeature = new List<int>(DateFile.instance.GetActorFeature(key));
        for (int i = 0; i < actorFeature.Count; i++)
        {
            int featureTalkIndex = int.Parse(DateFile.instance.actorFeaturesDate[actorFeature[i]][96 + int.Parse(DateFile.instance.GetActorDate(key, 14, false))]);
            if (!tmp.Contains(featureTalkIndex))
            {
                tmp.Add(featureTalkIndex);
            }
        }
        return tmp;
    }
    /// <summary>
    /// Parses a '|'-separated cell of one feature row into ints. An empty cell or a non-numeric
    /// part makes int.Parse throw.
    /// </summary>
    public List<int> GetFeatureStar(int key,int typ)
    {
        List<int> tmp = new List<int>();
        string[] strings= DateFile.instance.actorFeaturesDate[key][typ].Split('|');
        for(int i = 0; i < strings.Length; i++)
        {
            tmp.Add(int.Parse(strings[i]));
        }
        return tmp;
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during the loop
    /// and stepping forward by index reaches every child.
    /// </summary>
    private void RemoveActorFeature()
    {
        for (int i = 0; i < actorFeatureHolder.childCount; i++)
        {
            Destroy(actorFeatureHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Fills the skill panel for actor key. The development line comes from the actor's age row,
    /// and each base skill row gets a family level and a personal level.
    /// </summary>
    private void GetSkillLevel(int key)
	{
        int mianActorId = DateFile.instance.MianActorID();
        // Only the main actor shows the experience pool; other actors get a greyed message
        // instead.
        talentPText.text = key == mianActorId ? DateFile.instance.gongFaExperienceP.ToString() : DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]);
        int gongFaExperienceType = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(key, 551, false)), 2);
        // Age (actor value 11) is clamped to 0..100 before it indexes ageDate, so out-of-range
        // ages reuse the edge rows.
        int num = int.Parse(DateFile.instance.ageDate[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 11, false)), 0, 100)][gongFaExperienceType]);
        // Positive bonuses get color 20005 with a plus sign, zero gets 20002 with "+0", and
        // negatives get 20010 with a minus sign and the absolute value.
        actorSkillDevelopText.text = gongFaExperienceType == 0 ? DateFile.instance.massageDate[7006][0] : string.Format("{0} {1}", DateFile.instance.massageDate[2002][2].Split('|')[gongFaExperienceType], (num > 0) ? DateFile.instance.SetColoer(20005, "+" + num) : ((num == 0) ? DateFile.instance.SetColoer(20002, "+" + num) : DateFile.instance.SetColoer(20010, "-" + Mathf.Abs(num))));

        //获取武功等级
        for (int i = 0; i < baseSkill.Length; i++)
		{
			Transform transform = baseSkill[i];
			// The skill index comes from the part after the first comma in the row object's name
			// (for example "X,3" gives 3), so renaming these objects breaks the lookup.
			int num3 = int.Parse(transform.gameObject.name.Split(',')[1]);
            int num4 = int.Parse(DateFile.instance.GetActorDate(key, 501 + num3, true));
            // For the main actor this is the family skill level. For others it is the full value
            // minus the base value, which is the portion added above the base.
            string text = key == mianActorId ? DateFile.instance.GetFamilySkillLevel(num3, false).ToString() : (DateFile.instance.GetActorValue(key, 501 + num3, true) - num4).ToString();
            if (key != mianActorId)
            {
                // The favor needed to see another actor's level depends on goodness: 1 needs 3, 2
                // needs 4, 3 needs 6, 4 needs 99, and any other value needs 5.
                int num5 = 5;
                switch (DateFile.instance.GetActorGoodness(key))
                {
                    case 1:
                        num5 = 3;
                        break;
                    case 2:
                        num5 = 4;
                        break;
                    case 3:
                        num5 = 6;
                        break;
                    case 4:
                        num5 = 99;
                        break;
                }
                if (DateFile.instance.GetActorFavor(false, mianActorId, key, true, false) < num5)
                {
                    text = "???";
                }
                else
                {
                    // Integer division rounds the shown value down to a multiple of ten. For
                    // example, 47 becomes "≈40" and -7 becomes "≈0".
                    text = "≈" + int.Parse(text) / 10 * 10;
                }
            }
            transform.Find("FamilyLevelText").GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + text;
            // The color id steps by one per 10 points above 20, clamped to 8 steps. For example,
            // 55 gives 20005, 15 gives 20002 because -5/10 truncates to 0, and 120 gives 20010.
            transform.Find("LevelText").GetComponent<Text>().text = DateFile.instance.SetColoer(20002 + Mathf.Clamp((num4 - 20) / 10, 0, 8), DateFile.instance.massageDate[2002][0] + num4);
        }
        if (key == mianActorId)
        {
            // The extra rows shown only for the main actor always use the family skill level, with
            // no favor check.
            for (int i = 0; i < baseMianActorSkill.Length; i++)
            {
                Transform transform = baseMianActorSkill[i];
                int num3 = int.Parse(transform.gameObject.name.Split(',')[1]);
                int num4 = int.Parse(DateFile.instance.GetActorDate(key, 501 + num3, true));
                transform.Find("FamilyLevelText").GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilySkillLevel(num3, false);
                transform.Find("LevelText").GetComponent<Text>().text = DateFile.instance.SetColoer(20002 + Mathf.Clamp((num4 - 20) / 10, 0, 8), DateFile.instance.massageDate[2002][0] + num4);
            }
        }
        else
        {
            // For another actor the family tab is turned off before the actor tab is forced on, so
            // the toggle group never ends up with the hidden tab selected.
            if (familySkillsToggle.GetComponent<Toggle>().isOn)
            {
                familySkillsToggle.GetComponent<Toggle>().isOn = false;
            }
            actorSkillsToggle.GetComponent<Toggle>().isOn = true;
            familySkillsToggle.SetActive(false);
        }
        // This final assignment decides visibility in both branches: the family tab is shown only
        // for the main actor.
        familySkillsToggle.SetActive(key == mianActorId);
    }
    /// <summary>
    /// For every skill row, fills the 9 children named "SkillLevelText,0".."SkillLevelText,8" with
    /// the matching skill id taken from baseSkillDate columns 1..9. Skills missing from actorSkills
    /// leave their text empty.
    /// </summary>
    private void SetFamilySkill()
    {
        for (int i = 0; i < skillLevelTexts.Length; i++)
        {
            int baseSkillIndex = int.Parse(skillLevelTexts[i].name.Split(',')[1]);
            for (int j = 0; j < 9; j++)
            {
                int skillId = int.Parse(DateFile.instance.baseSkillDate[baseSkillIndex][1 + j]);
                GameObject skillLevelTextObject = skillLevelTexts[i].Find("SkillLevelText," + j).gameObject;
                if (DateFile.instance.actorSkills.ContainsKey(skillId))
                {
                    skillLevelTextObject.GetComponent<Text>().text = string.Format("{0}%  {1}", DateFile.instance.GetSkillLevel(skillId), DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[2003][0] + DateFile.instance.GetSkillFLevel(skillId)));
                }
                else
                {
                    skillLevelTextObject.GetComponent<Text>().text = "";
                }
            }
        }
    }
    /// <summary>
    /// 设置 人物 装备的 武功
    /// </summary>
    /// <param name="key">人物id</param>
    /// <param name="typ">设置 装备武功 类型</param>
    /// <param name="equipGongFa">装备界面</param>
    /// <param name="baseEquip">槽位占用信息</param>
    private void GetEquipGongFa(int key,int typ, GameObject[] equipGongFa, int[] baseEquip)
    {
        // Category 0 has 3 display slots, which map to dictionary slots 1..3. Every other category
        // has 9 slots, which map one to one.
        int equipNum = typ == 0 ? 3 : 9;

        // Slot contents are always read from the main actor's equip dictionary, while level text
        // uses key.
        Dictionary<int, int[]> equipGongFaDic = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(DateFile.instance.MianActorID()));
        for (int i = 0; i < equipNum; i++)
        {
            int gongFaSlot = typ == 0 ? i + 1 : i;
            Image gongFaEquipButton= equipGongFa[i].transform.Find(string.Format("GongFaEquipButton,{0},{1}", typ, gongFaSlot)).GetComponent<Image>();
            Text gongFaNameText= equipGongFa[i].transform.Find("GongFaNameText").GetComponent<Text>();
            Text gongFaLevelText= equipGongFa[i].transform.Find("GongFaLevelText").GetComponent<Text>();
            // Each slot is reset to an empty look at the standard 110x100 size before it is
            // filled. Slots left locked keep this state.
            gongFaNameText.text = "";
            gongFaLevelText.text = "";
            gongFaEquipButton.sprite = GetSprites.instance.gongFaSprites[3];
            equipGongFa[i].GetComponent<RectTransform>().sizeDelta = new Vector2(110,100);

            // Entries of 0 mark open slots and -999 marks locked ones, as set up by
            // SetActorEquipQiGongFa. A negative entry written by a wide gong fa earlier in this
            // loop also skips the slot here.
            if (baseEquip[i] >= 0)
            {
                int gongFaID = equipGongFaDic[typ][gongFaSlot];
                if (typ == 1)
                {
                    // Up to three cost icons are filled in order: qi cost (column 40), wound cost
                    // (39) and HP wound cost (38). Any icons left over show attack types from
                    // columns 11 onward.
                    int costNum = 0;
                    int attackingQi = int.Parse(DateFile.instance.gongFaDate[gongFaID][40]);
                    if (attackingQi > 0)
                    {
                        GameObject attackCostIcon = gongFaCostIcon[i].transform.Find($"Cost{costNum + 1}Icon").gameObject;
                        attackCostIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[15];
                        attackCostIcon.transform.Find("CostText").GetComponent<Text>().text = attackingQi.ToString();
                        attackCostIcon.SetActive(true);
                        costNum++;
                    }
                    int wound = int.Parse(DateFile.instance.gongFaDate[gongFaID][39]);
                    if (wound > 0)
                    {
                        GameObject woundCostIcon = gongFaCostIcon[i].transform.Find($"Cost{costNum + 1}Icon").gameObject;
                        woundCostIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[16];
                        woundCostIcon.transform.Find("CostText").GetComponent<Text>().text = wound.ToString();
                        woundCostIcon.SetActive(true);
                        costNum++;
                    }
                    int hpWound = int.Parse(DateFile.instance.gongFaDate[gongFaID][38]);
                    if (hpWound > 0)
                    {
                        GameObject woundHPCostIcon = gongFaCostIcon[i].transform.Find($"Cost{costNum + 1}Icon").gameObject;
                        woundHPCostIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[17];
                        woundHPCostIcon.transform.Find("CostText").GetComponent<Text>().text = hpWound.ToString();
                        woundHPCostIcon.SetActive(true);
                        costNum++;
                    }
                    // The remaining icons read columns starting at 11 whatever costNum is. For
                    // example, with only a qi cost, icons 2 and 3 read columns 11 and 12. An entry
                    // whose amount after the '|' is 0 hides its icon.
                    for (int costIndex = costNum; costIndex < 3; costIndex++)
                    {
                        GameObject kindCostIcon = gongFaCostIcon[i].transform.Find($"Cost{costIndex + 1}Icon").gameObject;
                        string[] attackingTypeInformation = DateFile.instance.gongFaDate[gongFaID][11 + costIndex - costNum].Split('|');
                        int num5 = int.Parse(attackingTypeInformation[1]);
                        if (num5 != 0)
                        {
                            kindCostIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[int.Parse(attackingTypeInformation[0])][98])];
                            kindCostIcon.transform.Find("CostText").GetComponent<Text>().text = attackingTypeInformation[1];
                        }

                        kindCostIcon.SetActive(num5 != 0);
                    }
                }
                if (gongFaID > 0)
                {
                    // Storing the id turns this slot's entry positive. UpdateGongFaInformation
                    // later reads this value when it checks for -999 entries.
                    baseEquip[i] = gongFaID;
                    gongFaNameText.text = DateFile.instance.gongFaDate[gongFaID][0];
                    gongFaLevelText.text = string.Format("{0}%  {1}", DateFile.instance.GetGongFaLevel(key, gongFaID), DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(key, gongFaID, false)));
                    gongFaEquipButton.sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[gongFaID][98])];
                    int gridWidth = int.Parse(DateFile.instance.gongFaDate[gongFaID][7]);
                    // A gong fa with width w stretches its slot to 110*w wide. It then hides the
                    // next w-1 slot objects and marks them with -gongFaID, so later iterations
                    // skip filling them.
                    equipGongFa[i].GetComponent<RectTransform>().sizeDelta = new Vector2(110 *gridWidth,100);
                    if (gridWidth > 1)
                    {
                        for (int j = 1; j < gridWidth; j++)
                        {
                            equipGongFa[i + j].SetActive(false);
                            baseEquip[i + j] = -gongFaID;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the qi gong fa header and slot layout from the main actor's qi gong fa (category 0,
    /// slot 0). It resets and unlocks the equipBase arrays, sets the buttons for adding and
    /// removing universal points, then fills each category through GetEquipGongFa.
    /// </summary>
    private void SetActorEquipQiGongFa(int key)
    {
        int mianActorId = DateFile.instance.MianActorID();
        int qiGongFaId = DateFile.instance.GetActorEquipGongFa(mianActorId)[0][0];
        qiGongFaNameText.text = DateFile.instance.gongFaDate[qiGongFaId][0];
        qiGongFaIcon.sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[qiGongFaId][98])];

        int num = 0;
        // An id of 0 means no qi gong fa is equipped, and in that case the level counts as 100.
        if (qiGongFaId != 0)
        {
            num = DateFile.instance.GetGongFaLevel(key, qiGongFaId);
        }
        else
        {
            num = 100;
        }
        qiGongFaLevelText.text = num + "%";
        allQiText.text = string.Format("{0}{1}</color> / {2}", Color4(GetQi(key)), GetQi(key), GetAllQi(key));
        qiLevelText.text = DateFile.instance.GetActorDate(key, 901);
        // The level bar maps 10..100 onto 0..1. For example, a level of 55 gives 0.5, and the
        // marker moves to x = 990 * 0.5 = 495.
        qiGongFaLevelBar.fillAmount = (num - 10) / 90f;
        qiGongFaLevel.localPosition = new Vector3(990f * qiGongFaLevelBar.fillAmount, 35, 0f);
        int num2 = 0;
        int num3 = 0;
        // num2 is the total of universal points already assigned across all four categories.
        for (int i = 0; i < DateFile.instance.gongFaUniversa.Length; i++)
        {
            num2 += DateFile.instance.gongFaUniversa[i];
        }
        // num3 is the total universal points granted by the qi gong fa. Entry i counts only once
        // the level reaches (i+1)*10. For example, at 35% only entries 0..2 count.
        for (int i = 0; i < qiGongFaLevelUniversal.Length; i++)
        {
            int num5 = int.Parse(DateFile.instance.gongFaDate[qiGongFaId][901 + i]);
            if (num5 > 0 && num >= (i + 1) * 10)
            {
                num3 += num5;
            }
            useUniversalText[i].text = "+" + num5;
            qiGongFaLevelUniversal[i].SetActive(num5 > 0);
        }
        for (int i = 0; i < qiGongFaMaxUniversalIcon.Length; i++)
        {
            // The first row of icons shows all granted points, and the second shows the unspent
            // ones (num3 - num2).
            qiGongFaMaxUniversalIcon[i].SetActive(i < num3);
            qiGongFaUniversalIcon[i].SetActive(i < num3 - num2);
        }

        int attackLevelEffect = DateFile.instance.gongFaUniversa[0];
        int positioningLevelEffect = DateFile.instance.gongFaUniversa[1];
        int defLevelEffect = DateFile.instance.gongFaUniversa[2];
        int otherEffect = DateFile.instance.gongFaUniversa[3];
        // Every slot starts as -999 (locked), and the loops below set the slots the level allows
        // to 0. This reset has to come before the GetEquipGongFa calls at the end.
        equipBase0 = new int[] {-999, -999, -999 };
        equipBase1 = new int[] { -999, -999, -999, -999, -999, -999, -999, -999, -999 };
        equipBase2 = new int[] { -999, -999, -999, -999, -999, -999, -999, -999, -999 };
        equipBase3 = new int[] { -999, -999, -999, -999, -999, -999, -999, -999, -999 };
        equipBase4 = new int[] { -999, -999, -999, -999, -999, -999, -999, -999, -999 };
        for (int i = 0; i < equipBase0.Length; i++)
        {
            // Qi slot i opens at a level of 80 + i*10, so the slots open at 80%, 90% and 100%.
            if (num >= 80 + i * 10)
            {
                equipBase0[i] = 0;
                qiGongFa[i].SetActive(true);
                qiGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
            else
            {
                qiGongFa[i].SetActive(false);
                qiGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
        }
        // All category slots are hidden first. The loops below show only the count for the current
        // qi gong fa.
        for (int i = 0; i < attackGongFa.Length; i++)
        {
            attackGongFa[i].SetActive(false);
            positioningGongFa[i].SetActive(false);
            defGongFa[i].SetActive(false);
            otherGongFa[i].SetActive(false);
            attackGongFaBack[i].SetActive(false);
            positioningGongFaBack[i].SetActive(false);
            defGongFaBack[i].SetActive(false);
            otherGongFaBack[i].SetActive(false);
        }
        // A category's slot count is its base from column 921+category plus the universal points
        // assigned to it. Slot i opens once the level reaches (i+2)*10, so the first slot opens at
        // 20%.
        for (int i = 0; i < int.Parse(DateFile.instance.gongFaDate[qiGongFaId][921]) + attackLevelEffect; i++)
        {
            attackGongFa[i].SetActive(true);
            attackGongFaBack[i].SetActive(true);
            if (num >= (i + 2) * 10)
            {
                equipBase1[i] = 0;
                attackGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
            else
            {
                attackGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < int.Parse(DateFile.instance.gongFaDate[qiGongFaId][922]) + positioningLevelEffect; i++)
        {
            positioningGongFa[i].SetActive(true);
            positioningGongFaBack[i].SetActive(true);
            if (num >= (i + 2) * 10)
            {
                equipBase2[i] = 0;
                positioningGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
            else
            {
                positioningGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < int.Parse(DateFile.instance.gongFaDate[qiGongFaId][923]) + defLevelEffect; i++)
        {
            defGongFa[i].SetActive(true);
            defGongFaBack[i].SetActive(true);
            if (num >= (i + 2) * 10)
            {
                equipBase3[i] = 0;
                defGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
            else
            {
                defGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < int.Parse(DateFile.instance.gongFaDate[qiGongFaId][924]) + otherEffect; i++)
        {
            otherGongFa[i].SetActive(true);
            otherGongFaBack[i].SetActive(true);
            if (num >= (i + 2) * 10)
            {
                equipBase4[i] = 0;
                otherGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(true);
            }
            else
            {
                otherGongFa[i].transform.Find("EquipGongFaIcon").gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < 4; i++)
        {
            bool flag = true;
            bool flag2 = false;
            // Adding a point is blocked when no points are unspent, or when the category already
            // has num/10 - 1 or more slots. For example, a level of 60 caps it at 5.
            if (num2 >= num3 || int.Parse(DateFile.instance.gongFaDate[qiGongFaId][921 + i]) + DateFile.instance.gongFaUniversa[i] >= num / 10 - 1)
            {
                flag = false;
            }
            // Removing a point is allowed only when the category already has assigned points. Both
            // buttons are disabled during battle.
            if (DateFile.instance.gongFaUniversa[i] > 0)
            {
                flag2 = true;
            }
            universalCanSet[i].interactable = flag && !DateFile.instance.inToBattle;
            universalCantSet[i].interactable = (flag2 && !DateFile.instance.inToBattle);
        }

        // These calls must come after the equipBase arrays are set, because each one reads and
        // updates its array.
        GetEquipGongFa(key, 0, qiEquipGongFa, equipBase0);
        GetEquipGongFa(key, 1, attackEquipGongFa, equipBase1);
        GetEquipGongFa(key, 2, positioningEquipGongFa, equipBase2);
        GetEquipGongFa(key, 3, defEquipGongFa, equipBase3);
        GetEquipGongFa(key, 4, otherEquipGongFa, equipBase4);
    }
    /// <summary>
    /// 设置 武功列表
    /// </summary>
    public void SetGongFa(int typ)
    {
        RemoveGongFa();
        gongFaBackImage.sprite = GetSprites.instance.bigGongFaImage[typ];
        int mianActorId = DateFile.instance.MianActorID();
        List<int> acotrAllGongFa = new List<int>(DateFile.instance.actorGongFas[acotrId].Keys);
        int modelType = -1;//武功预设类型
        // In choose mode gongFaViewTyp, which is 100 + category, also filters by column 6 and sets
        // GongFaBaseTyp. A modelType of -1 disables that filter.
        if (canChooseGongFa)
        {
            GongFaBaseTyp = gongFaViewTyp;
            modelType = GongFaBaseTyp - 100;
        }
        else
        {
            GongFaBaseTyp = 0;
        }

        for (int i = 0; i < acotrAllGongFa.Count; i++)
        {
            int actorGongFaKey = acotrAllGongFa[i];
            if (int.Parse(DateFile.instance.gongFaDate[actorGongFaKey][1]) == typ && (modelType == -1 || int.Parse(DateFile.instance.gongFaDate[actorGongFaKey][6]) == modelType))
            {
                GameObject gameObject = (GameObject)Instantiate(canChooseGongFa ? gongFa : gongFaNoToggle, Vector3.zero, Quaternion.identity);
                gameObject.name = "GongFa," + actorGongFaKey;
                gameObject.transform.SetParent(gongFaHolder, false);

                if (canChooseGongFa)
                {
                    Toggle component = gameObject.GetComponent<Toggle>();
                    component.group = gongFaHolder.GetComponent<ToggleGroup>();
                    // In choose mode an entry can be toggled only when the main actor's level in
                    // that gong fa is at least 25.
                    component.interactable = DateFile.instance.GetGongFaLevel(mianActorId, actorGongFaKey) >= 25;
                }
                SetGongFaIcon component2 = gameObject.GetComponent<SetGongFaIcon>();
                component2.SetGongFa(actorGongFaKey, acotrId);
                // The equipped marker is shown only when the list belongs to the main actor.
                component2.SetEquipIcon(acotrId == mianActorId&&GongFaIsEquip(actorGongFaKey));
            }
        }
    }
    /// <summary>
    /// Destroy is deferred until the end of the frame, so new entries added right after this call
    /// sit beside the old ones until then.
    /// </summary>
    private void RemoveGongFa()
    {
        for (int i = 0; i < gongFaHolder.childCount; i++)
        {
            Destroy(gongFaHolder.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Searches the main actor's equip dictionary: indices 0..3 of category 0 and indices 0..8 of
    /// categories 1..4. It returns on the first match.
    /// </summary>
    private bool GongFaIsEquip(int gongFaId)
    {
        int mianActorId = DateFile.instance.MianActorID();
        Dictionary<int, int[]> equipGongFaDic = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(mianActorId));
        for (int i = 0; i < 4; i++)
        {
            if (gongFaId == equipGongFaDic[0][i])
            {
                return true;
            }
        }
        for (int i = 0; i < 9; i++)
        {
            if (gongFaId == equipGongFaDic[1][i])
            {
                return true;
            }
            if (gongFaId == equipGongFaDic[2][i])
            {
                return true;
            }
            if (gongFaId == equipGongFaDic[3][i])
            {
                return true;
            }
            if (gongFaId == equipGongFaDic[4][i])
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateGongFaInformation(int id)
    {
        // The id is kept even when the view is closed, so it is available once the view opens.
        equipGongFaId = id;
        if (!closeGongFaViewButton.activeSelf)
        {
            return;
        }
        // A gong fa that is already equipped can never be equipped again, so the button stays
        // disabled.
        bool flag = !GongFaIsEquip(id);

        if (flag && equipGongFaTyp != 0)
        {
            int replaceSlotNum = 0;
            if (gongFaViewTyp > 100)
            {
                Dictionary<int, int[]> equipGongFaDic = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(DateFile.instance.MianActorID()));
                for (int i = 0; i < 9; i++)
                {
                    if (equipGongFaDic[gongFaViewTyp - 100][i] > 0)
                    {
                        replaceSlotNum++;
                    }
                }
            }
            // A multi-slot gong fa fits only if it does not run past the end of the category and
            // none of the slots it would cover is locked.
            int gongFaWidth = int.Parse(DateFile.instance.gongFaDate[id][7]);
            if (gongFaWidth > 1)
            {
                List<int[]> list = new List<int[]>
                {
                    equipBase0,
                    equipBase1,
                    equipBase2,
                    equipBase3,
                    equipBase4
                };
                int[] array = list[GongFaBaseTyp - 100];
                // equipGongFaTyp is used as a 1-based start slot. For example, in a 9-slot
                // category, width 3 fails from slot 8 because 8 + 2 > 9.
                if (equipGongFaTyp + (gongFaWidth - 1) > array.Length)
                {
                    flag = false;
                }
                else
                {
                    // From start slot 2 with width 3, this checks array entries 2 and 3, the two
                    // slots after array index 1.
                    for (int j = 1; j < gongFaWidth; j++)
                    {
                        if (array[equipGongFaTyp - 1 + j] == -999)
                        {
                            flag = false;
                            break;
                        }
                    }
                }
            }
        }
        equipGongFaViewButton.GetComponent<Button>().interactable = flag;
    }
    /// <summary>
    /// Works like GetSkillLevel, but for gong fa. It uses actor values 651 and 601+n, the ageDate
    /// column shifted by 3, and the family gong fa level.
    /// </summary>
    private void GetGongFaValue(int key)
    {
        int mianActorId = DateFile.instance.MianActorID();
        experiencePText.text = key == DateFile.instance.MianActorID() ? DateFile.instance.gongFaExperienceP.ToString() : DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]);
        int gongFaExperienceType = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(key, 651, false)), 2);
        int num = int.Parse(DateFile.instance.ageDate[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 11, false)), 0, 100)][gongFaExperienceType + 3]);
        actorGongFaDevelopText.text = gongFaExperienceType == 0 ? DateFile.instance.massageDate[7006][0] : string.Format("{0} {1}", DateFile.instance.massageDate[2002][2].Split('|')[gongFaExperienceType], (num > 0) ? DateFile.instance.SetColoer(20005, "+" + num) : ((num == 0) ? DateFile.instance.SetColoer(20002, "+" + num) : DateFile.instance.SetColoer(20010, "-" + Mathf.Abs(num))));

        for (int i = 0; i < baseGongFa.Length; i++)
        {
            Transform transform = baseGongFa[i];
            int num3 = int.Parse(transform.gameObject.name.Split(',')[1]);
            int num4 = int.Parse(DateFile.instance.GetActorDate(key, 601 + num3, true));
            string text = key == mianActorId ? DateFile.instance.GetFamilyGongFaLevel(key, num3, false).ToString() : (DateFile.instance.GetActorValue(key, 601 + num3, true) - num4).ToString();
            if (key != mianActorId)
            {
                int num5 = 5;
                switch (DateFile.instance.GetActorGoodness(key))
                {
                    case 1:
                        num5 = 3;
                        break;
                    case 2:
                        num5 = 4;
                        break;
                    case 3:
                        num5 = 6;
                        break;
                    case 4:
                        num5 = 99;
                        break;
                }
                if (DateFile.instance.GetActorFavor(false, mianActorId, key, true, false) < num5)
                {
                    text = "???";
                }
                else
                {
                    text = "≈" + int.Parse(text) / 10 * 10;
                }
            }
            transform.Find("FamilyLevelText").GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + text;
            transform.Find("LevelText").GetComponent<Text>().text = DateFile.instance.SetColoer(20002 + Mathf.Clamp((num4 - 20) / 10, 0, 8), DateFile.instance.massageDate[2002][0] + num4);
        }
        // Another actor cannot use the equip tab, so it is hidden. If it was selected, the actor
        // gong fa tab is selected instead.
        if (key != mianActorId)
        {
            equipGongFasToggle.SetActive(false);
            if (equipGongFasToggle.GetComponent<Toggle>().isOn)
            {
                equipGongFasToggle.GetComponent<Toggle>().isOn = false;
                actorGongFasToggle.GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            equipGongFasToggle.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a single paused tween that slides gongFaView to x = 0 in 0.3s after a 0.3s delay,
    /// running on unscaled time. Turning off auto-kill keeps it alive so ShowGongFaView can replay
    /// it with DOPlayForward.
    /// </summary>
    private void SetTweener()
    {
        gongFaView.DOAnchorPosX(0f, 0.3f).SetUpdate(true).SetEase(Ease.Linear)
            .SetDelay(0.3f).SetAutoKill(false).Pause<Tweener>();
    }
    public void ShowGongFaView( bool showCloseButton)
    {
        // Opening with a close button is refused during battle, and while the start-battle window
        // is open against enemy team 4. In that mode the equip category toggles are disabled.
        if (showCloseButton)
        {
            if (DateFile.instance.inToBattle)
            {
                return;
            }
            if (StartBattle.instance.startBattleWindow.activeSelf && StartBattle.instance.enemyTeamId == 4)
            {
                return;
            }
            for (int i = 0; i < equipGongFaTypToggle.Length; i++)
            {
                equipGongFaTypToggle[i].interactable = false;
            }
        }

        UpdateGongFaView(showCloseButton);
        // This replays the tween built in SetTweener, so SetTweener must run before this.
        gongFaView.DOPlayForward();
    }
}
