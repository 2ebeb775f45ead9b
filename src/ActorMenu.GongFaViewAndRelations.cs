/*
 * Drives the actor menu's GongFa selection panel, the qi allocation controls, the paged
 * life-record text and the relationships panel, reading and writing the shared DateFile.instance
 * tables. The equip and remove handlers compute a slot from gongFaViewTyp and equipGongFaTyp,
 * which SetGongFaViewTyp and SetEquipGongFaTyp must set beforehand, and write into the main
 * actor's actorEquipGongFas. Those handlers and the universal-slot handlers then call
 * SetMianActorEquipGongFa and SetActorEquipQiGongFa, so the derived equip state and the view
 * refresh. The qi handlers spend from a pool that GetAllQi totals and GetQi reduces by a quadratic
 * per-point cost. ShowActorMassage fills showMassage, and ShowMassage and SetMassagePage page
 * through it using showMassageIndex.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class ActorMenu : MonoBehaviour
{
    /// <summary>
    /// Refreshes the GongFa icons for acotrId. Passing showCloseButton true switches to choosing
    /// mode, which filters icons by gongFaViewTyp, shows the close, equip and remove buttons and
    /// sets canChooseGongFa. The method ends by turning on the first active list entry and passing
    /// its index to SetGongFa.
    /// </summary>
    private void UpdateGongFaView(bool showCloseButton)
    {
        // mianActorId drives the equip table and the family-level row, while icon visibility and
        // levels use acotrId. The panel can therefore show another actor while the equip data
        // stays the main actor's.
        int mianActorId = DateFile.instance.MianActorID();
        for (int i = 0; i < this.baseMianActorGongFa.Length; i++)
        {
            Transform gongFaIcon = this.baseMianActorGongFa[i];
            // The type comes from the second comma-separated part of the icon's object name, so
            // "X,3" gives 3. A name without a comma throws here.
            int gongFaTyp = int.Parse(gongFaIcon.gameObject.name.Split(new char[]
            {
                ','
            })[1]);
            int familyGongFaLevel = DateFile.instance.GetFamilyGongFaLevel(this.acotrId, gongFaTyp, true);
            // Only types whose family level is above zero can show; in choosing mode the switch
            // below may hide more of them.
            bool show = familyGongFaLevel > 0;
            if (show)
            {
                if (showCloseButton)
                {
                    int viewTyp = this.gongFaViewTyp;
                    // View 100 shows only type 0; 101 shows types 3 and up; 102 shows only type 1;
                    // 103 and 104 show only type 2. Any other view value leaves every qualifying
                    // icon shown.
                    if (viewTyp != 100)
                    {
                        switch (viewTyp)
                        {
                        case 101:
                            if (gongFaTyp < 3)
                            {
                                show = false;
                            }
                            break;
                        case 102:
                            if (gongFaTyp != 1)
                            {
                                show = false;
                            }
                            break;
                        case 103:
                            if (gongFaTyp != 2)
                            {
                                show = false;
                            }
                            break;
                        case 104:
                            if (gongFaTyp != 2)
                            {
                                show = false;
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (gongFaTyp != 0)
                        {
                            show = false;
                        }
                    }
                }
            }
            if (show)
            {
                // The value at actor key 601 + gongFaTyp is both displayed and used to pick the
                // colour below.
                int gongFaLevel = int.Parse(DateFile.instance.GetActorDate(this.acotrId, 601 + gongFaTyp, true));
                // Colour step from the level. Level 55 gives (55-20)/10 = 3, so 20005. Integer
                // division truncates toward zero, so 25 gives 0 and 10 gives -1, which clamps to 0
                // (20002). Level 120 gives 10, which clamps to 8 (20010).
                int colorId = 20002 + Mathf.Clamp((gongFaLevel - 20) / 10, 0, 8);
                GameObject levelText = gongFaIcon.Find("LevelText").gameObject;
                GameObject familyLevelText = gongFaIcon.Find("FamilyLevelText").gameObject;
                levelText.GetComponent<Text>().text = DateFile.instance.SetColoer(colorId, DateFile.instance.massageDate[2002][0] + gongFaLevel, false);
                // The family-level line is shown only when the panel views the main actor.
                if (this.acotrId == mianActorId)
                {
                    familyLevelText.SetActive(true);
                    familyLevelText.GetComponent<Text>().text = DateFile.instance.massageDate[2002][1] + DateFile.instance.GetFamilyGongFaLevel(this.acotrId, gongFaTyp, false);
                }
                else
                {
                    familyLevelText.SetActive(false);
                }
                gongFaIcon.gameObject.SetActive(true);
                gongFaIcon.Find("GongFaNumberText").GetComponent<Text>().text = familyGongFaLevel.ToString();
            }
            else
            {
                gongFaIcon.gameObject.SetActive(false);
                // Turning the toggle off keeps a hidden icon from staying selected.
                gongFaIcon.GetComponent<Toggle>().isOn = false;
            }
        }
        // The three buttons follow the mode. Equip is disabled on every call, and nothing in this
        // method re-enables it.
        this.closeGongFaViewButton.SetActive(showCloseButton);
        this.equipGongFaViewButton.SetActive(showCloseButton);
        this.removeGongFaViewButton.SetActive(showCloseButton);
        this.equipGongFaViewButton.GetComponent<Button>().interactable = false;
        if (showCloseButton)
        {
            Button removeButton = this.removeGongFaViewButton.GetComponent<Button>();
            // The main actor's equip table is indexed by gongFaViewTyp - 100, so view 100 reads
            // list 0 and view 102 reads list 2.
            int[] equipGongFa = DateFile.instance.GetActorEquipGongFa(mianActorId)[this.gongFaViewTyp - 100];
            int equipTyp = this.equipGongFaTyp;
            int offset;
            // View 100 numbers its slots from 0 and the other views from 1, so equipGongFaTyp 3 in
            // view 102 maps to slot 2. EquipGongFaButton and RemoveEquipGongFaButton use the same
            // mapping.
            if (this.gongFaViewTyp == 100)
            {
                offset = 0;
            }
            else
            {
                offset = 1;
            }
            // Remove is usable only when that slot holds a nonzero id.
            removeButton.interactable = (equipGongFa[equipTyp - offset] != 0);
            this.canChooseGongFa = true;
        }
        else
        {
            this.canChooseGongFa = false;
        }
        int firstIndex = 0;
        // Every list toggle is cleared first so that at most one entry ends up on. If no child is
        // active, firstIndex stays 0 and SetGongFa(0) still runs.
        for (int j = 0; j < this.gongFaListHolder.childCount; j++)
        {
            this.gongFaListHolder.GetChild(j).GetComponent<Toggle>().isOn = false;
        }
        for (int k = 0; k < this.gongFaListHolder.childCount; k++)
        {
            GameObject listItem = this.gongFaListHolder.GetChild(k).gameObject;
            if (listItem.gameObject.activeSelf)
            {
                firstIndex = k;
                listItem.GetComponent<Toggle>().isOn = true;
                break;
            }
        }
        this.SetGongFa(firstIndex);
    }

    /// <summary>
    /// Re-enables the equip-type toggles and plays the panel tween in reverse. The equip and remove
    /// handlers call this after their data writes.
    /// </summary>
    public void CloseGongFaView()
    {
        for (int i = 0; i < this.equipGongFaTypToggle.Length; i++)
        {
            this.equipGongFaTypToggle[i].interactable = true;
        }
        this.gongFaView.DOPlayBackwards();
        this.closeGongFaViewButton.SetActive(false);
    }

    /// <summary>
    /// Works like CloseGongFaView, but first moves the panel to anchored x 1600 and then reverses
    /// the tween.
    /// </summary>
    public void RestGongFaView()
    {
        for (int i = 0; i < this.equipGongFaTypToggle.Length; i++)
        {
            this.equipGongFaTypToggle[i].interactable = true;
        }
        this.gongFaView.GetComponent<RectTransform>().anchoredPosition = new Vector3(1600f, 0f, 0f);
        this.gongFaView.DOPlayBackwards();
        this.closeGongFaViewButton.SetActive(false);
    }

    /// <summary>
    /// Stores the slot type that the next refresh, equip or remove reads.
    /// </summary>
    public void SetEquipGongFaTyp(int typ)
    {
        this.equipGongFaTyp = typ;
    }

    /// <summary>
    /// Stores the view type, 100 and up. It selects both the icon filter and the equip list (value
    /// - 100).
    /// </summary>
    public void SetGongFaViewTyp(int typ)
    {
        this.gongFaViewTyp = typ;
    }

    /// <summary>
    /// Writes equipGongFaId into the chosen slot of the main actor's equip list, then clears the
    /// slots that depend on it.
    /// </summary>
    public void EquipGongFaButton()
    {
        int mianActorId = DateFile.instance.MianActorID();
        int gongFaTyp = this.gongFaViewTyp - 100;
        int equipTyp = this.equipGongFaTyp;
        int offset = 1;
        if (this.gongFaViewTyp == 100)
        {
            offset = 0;
        }
        int slot = equipTyp - offset;
        // The write comes before the clearing. For slot 0 of list 0 the loops below start at slot
        // 1, so the new id stays in place.
        DateFile.instance.actorEquipGongFas[mianActorId][gongFaTyp][slot] = this.equipGongFaId;
        // Slot 0 of list 0 is special. Replacing it resets the four gongFaUniversa counters, slots
        // 1 to 3 of list 0 and slots 0 to 8 of lists 1 to 4.
        if (gongFaTyp == 0 && slot == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                DateFile.instance.gongFaUniversa[i] = 0;
            }
            for (int j = 1; j < 4; j++)
            {
                DateFile.instance.actorEquipGongFas[mianActorId][0][j] = 0;
            }
            for (int k = 0; k < 9; k++)
            {
                DateFile.instance.actorEquipGongFas[mianActorId][1][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][2][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][3][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][4][k] = 0;
            }
        }
        else
        {
            // Field 7 of the GongFa record gives how many consecutive slots it takes. With size 3
            // placed at slot 2, slots 3 and 4 are zeroed so no other id overlaps it. An index past
            // the end of the list would throw.
            int gongFaSize = int.Parse(DateFile.instance.gongFaDate[this.equipGongFaId][7]);
            if (gongFaSize > 1)
            {
                for (int l = 1; l < gongFaSize; l++)
                {
                    DateFile.instance.actorEquipGongFas[mianActorId][gongFaTyp][slot + l] = 0;
                }
            }
        }
        // The order is: rebuild the derived equip state, refresh the view, then close, so the
        // panel reverses only after the data is final.
        DateFile.instance.SetMianActorEquipGongFa();
        this.SetActorEquipQiGongFa(mianActorId);
        this.CloseGongFaView();
    }

    /// <summary>
    /// Mirrors EquipGongFaButton but writes 0 into the slot. Clearing slot 0 of list 0 triggers the
    /// same full reset, and no size-based clearing is done.
    /// </summary>
    public void RemoveEquipGongFaButton()
    {
        int mianActorId = DateFile.instance.MianActorID();
        int gongFaTyp = this.gongFaViewTyp - 100;
        int equipTyp = this.equipGongFaTyp;
        int offset = 1;
        if (this.gongFaViewTyp == 100)
        {
            offset = 0;
        }
        int slot = equipTyp - offset;
        DateFile.instance.actorEquipGongFas[mianActorId][gongFaTyp][slot] = 0;
        if (gongFaTyp == 0 && slot == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                DateFile.instance.gongFaUniversa[i] = 0;
            }
            for (int j = 1; j < 4; j++)
            {
                DateFile.instance.actorEquipGongFas[mianActorId][0][j] = 0;
            }
            for (int k = 0; k < 9; k++)
            {
                DateFile.instance.actorEquipGongFas[mianActorId][1][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][2][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][3][k] = 0;
                DateFile.instance.actorEquipGongFas[mianActorId][4][k] = 0;
            }
        }
        DateFile.instance.SetMianActorEquipGongFa();
        this.SetActorEquipQiGongFa(mianActorId);
        this.CloseGongFaView();
    }

    public void SetQiGongFaUniversal(int typ)
    {
        // The increment is skipped while the battle window is open with enemyTeamId 4, the same
        // state that drives the Teaching windows in SetQiValue.
        if ((!StartBattle.instance.startBattleWindow.activeSelf || StartBattle.instance.enemyTeamId != 4))
        {
            // gongFaUniversa[typ] counts the extra slots opened for list typ + 1.
            // RemoveQiGongFaUniversal reads it to locate the most recent one.
            DateFile.instance.gongFaUniversa[typ]++;
            DateFile.instance.SetMianActorEquipGongFa();
            this.SetActorEquipQiGongFa(DateFile.instance.MianActorID());
        }
    }

    /// <summary>
    /// Takes back the last universal slot of list typ + 1 and empties whatever it held.
    /// </summary>
    public void RemoveQiGongFaUniversal(int typ)
    {
        int mianActorId = DateFile.instance.MianActorID();
        // new Dictionary copies only the key/value pairs; the int[] values are the same arrays the
        // source dictionary holds.
        Dictionary<int, int[]> equipGongFa = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(mianActorId));
        int mainGongFaId = equipGongFa[0][0];
        List<int[]> equipBases = new List<int[]>
        {
            this.equipBase1,
            this.equipBase2,
            this.equipBase3,
            this.equipBase4
        };

        // Gives the index of the last opened slot: the main GongFa's field 921 + typ, plus the
        // open count, minus one. For example, field value 2 with count 1 gives index 2.
        int index = int.Parse(DateFile.instance.gongFaDate[mainGongFaId][921 + typ]) + DateFile.instance.gongFaUniversa[typ] - 1;
        int baseValue = equipBases[typ][index];
        // A negative equipBase entry clears, together, every slot whose equipBase value has the
        // same absolute value. Otherwise only that one slot is cleared, and only if it holds a
        // positive id.
        if (baseValue < 0)
        {
            for (int i = 0; i < equipBases[typ].Length; i++)
            {
                if (Mathf.Abs(baseValue) == Mathf.Abs(equipBases[typ][i]))
                {
                    DateFile.instance.actorEquipGongFas[mianActorId][typ + 1][i] = 0;
                }
            }
        }
        else if (equipGongFa[typ + 1][index] > 0)
        {
            DateFile.instance.actorEquipGongFas[mianActorId][typ + 1][index] = 0;
        }
        // The counter drops even when no slot was cleared.
        DateFile.instance.gongFaUniversa[typ]--;
        DateFile.instance.SetMianActorEquipGongFa();
        this.SetActorEquipQiGongFa(mianActorId);
    }

    /// <summary>
    /// Raises qi entry typ (actor key 902 + typ) by one if the free qi covers the cost of the new
    /// value n, which is n + n*n/100. For example, going to 30 needs 30 + 9 = 39 free.
    /// </summary>
    public void SetQiValue(int typ)
    {
        int key = DateFile.instance.MianActorID();
        int newValue = int.Parse(DateFile.instance.GetActorDate(key, 902 + typ, false)) + 1;
        // GetQi also refreshes the value labels and the +/- button states as a side effect. That
        // is why it is called again after the write, to get the new remainder.
        if (this.GetQi(key) >= newValue + newValue * newValue / 100)
        {
            // actorsDate stores every value as a string.
            DateFile.instance.actorsDate[key][902 + typ] = newValue.ToString();
            int qi = this.GetQi(key);
            this.allQiText.text = string.Format("{0}{1}</color> / {2}", this.Color4(qi), qi, this.GetAllQi(key));
        }
        // During the battle window with enemyTeamId 4, qi entries 0, 1 and 2 are compared with 60,
        // 35 and 50. Each matching entry removes its Teaching window (3, 4 or 5). Only when all
        // three match is closeButton shown and window 7 shown in place of window 6.
        if (StartBattle.instance.startBattleWindow.activeSelf && StartBattle.instance.enemyTeamId == 4)
        {
            // Only typ 0 to 2 update a per-entry window; typ 3 skips the switch and reaches only
            // the combined check.
            switch (typ)
            {
                case 0:
                    if (int.Parse(DateFile.instance.actorsDate[key][902]) == 60)
                    {
                        Teaching.instance.RemoveTeachingWindow(3);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(3);
                    }
                    break;
                case 1:
                    if (int.Parse(DateFile.instance.actorsDate[key][903]) == 35)
                    {
                        Teaching.instance.RemoveTeachingWindow(4);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(4);
                    }
                    break;
                case 2:
                    if (int.Parse(DateFile.instance.actorsDate[key][904]) == 50)
                    {
                        Teaching.instance.RemoveTeachingWindow(5);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(5);
                    }
                    break;
            }
            if (int.Parse(DateFile.instance.actorsDate[key][902]) == 60 && int.Parse(DateFile.instance.actorsDate[key][903]) == 35 && int.Parse(DateFile.instance.actorsDate[key][904]) == 50)
            {
                this.closeButton.SetActive(true);
                Teaching.instance.RemoveTeachingWindow(6);
                Teaching.instance.SetTeachingWindow(7);
                return;
            }
            this.closeButton.SetActive(false);
            Teaching.instance.SetTeachingWindow(6);
            Teaching.instance.RemoveTeachingWindow(7);
        }
    }

    /// <summary>
    /// Lowers qi entry typ by one when it is above zero, so that point's cost flows back into the
    /// free qi that GetQi computes. The tutorial updates match SetQiValue.
    /// </summary>
    public void RemoveQiValue(int typ)
    {
        int key = DateFile.instance.MianActorID();
        // The write below lowers the value by one, so the cost of that point (qiValue +
        // qiValue*qiValue/100) no longer counts against the pool.
        int qiValue = int.Parse(DateFile.instance.GetActorDate(key, 902 + typ, false));
        if (qiValue > 0)
        {
            DateFile.instance.actorsDate[key][902 + typ] = (qiValue - 1).ToString();
            int qi = this.GetQi(key);
            this.allQiText.text = string.Format("{0}{1}</color> / {2}", this.Color4(qi), qi, this.GetAllQi(key));
        }
        if (StartBattle.instance.startBattleWindow.activeSelf && StartBattle.instance.enemyTeamId == 4)
        {
            switch (typ)
            {
                case 0:
                    if (int.Parse(DateFile.instance.actorsDate[key][902]) == 60)
                    {
                        Teaching.instance.RemoveTeachingWindow(3);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(3);
                    }
                    break;
                case 1:
                    if (int.Parse(DateFile.instance.actorsDate[key][903]) == 35)
                    {
                        Teaching.instance.RemoveTeachingWindow(4);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(4);
                    }
                    break;
                case 2:
                    if (int.Parse(DateFile.instance.actorsDate[key][904]) == 50)
                    {
                        Teaching.instance.RemoveTeachingWindow(5);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(5);
                    }
                    break;
            }
            if (int.Parse(DateFile.instance.actorsDate[key][902]) == 60 && int.Parse(DateFile.instance.actorsDate[key][903]) == 35 && int.Parse(DateFile.instance.actorsDate[key][904]) == 50)
            {
                this.closeButton.SetActive(true);
                Teaching.instance.RemoveTeachingWindow(6);
                Teaching.instance.SetTeachingWindow(7);
                return;
            }
            this.closeButton.SetActive(false);
            Teaching.instance.SetTeachingWindow(6);
            Teaching.instance.RemoveTeachingWindow(7);
        }
    }

    /// <summary>
    /// Free qi is the total from GetAllQi minus, for each of the four entries, the cost of every
    /// point from 1 to its value. A value of 3 costs 1+2+3 = 6, since j*j/100 is 0 below 10. A
    /// value of 12 costs 78 + 3 = 81, because points 10, 11 and 12 each add 1.
    /// </summary>
    private int GetQi(int key)
    {
        int qi = this.GetAllQi(key);
        for (int i = 0; i < 4; i++)
        {
            int qiValue = int.Parse(DateFile.instance.GetActorDate(key, 902 + i, false));
            // The labels refresh here, so every GetQi caller also updates the four value texts.
            this.qiVauleText[i].text = qiValue.ToString();
            for (int j = 1; j < qiValue + 1; j++)
            {
                qi -= j + j * j / 100;
            }
        }
        for (int k = 0; k < 4; k++)
        {
            int nextValue = int.Parse(DateFile.instance.GetActorDate(key, 902 + k, false)) + 1;
            // The + button needs enough free qi for the next point, and the - button needs a value
            // above zero. Both are disabled while inToBattle.
            this.qiValueCanSet[k].interactable = (qi >= nextValue + nextValue * nextValue / 100 && !DateFile.instance.inToBattle);
            this.qiValueCantSet[k].interactable = (int.Parse(DateFile.instance.GetActorDate(key, 902 + k, false)) > 0 && !DateFile.instance.inToBattle);
        }
        return qi;
    }

    /// <summary>
    /// Total qi is actor key 706 divided by 10, plus the five values from GetActorAllQi. The last
    /// digit of key 706 sets how many addQivalueIcon entries are active. For example, 1234
    /// activates 4 icons and starts the total at 123.
    /// </summary>
    public int GetAllQi(int key)
    {
        int qiDate = int.Parse(DateFile.instance.GetActorDate(key, 706, false));
        int addQiCount = qiDate % 10;
        for (int i = 0; i < this.addQivalueIcon.Length; i++)
        {
            this.addQivalueIcon[i].SetActive(addQiCount > i);
        }
        int allQi = qiDate / 10;
        int[] actorAllQi = (int[])DateFile.instance.GetActorAllQi(key).Clone();
        for (int j = 0; j < 5; j++)
        {
            // The five components are shown before being summed into the total.
            this.qi5Text[j].text = actorAllQi[j].ToString();
            allQi += actorAllQi[j];
        }
        return allQi;
    }

    /// <summary>
    /// Switches which equip set the main actor uses; this is refused while inToBattle. The index is
    /// stored before GetMianActorEquipGongFa runs.
    /// </summary>
    public void ChangeEquipGongFa(int index)
    {
        if (DateFile.instance.inToBattle)
        {
            return;
        }
        DateFile.instance.mianActorEquipGongFaIndex = index;
        DateFile.instance.GetMianActorEquipGongFa(index);
        this.SetActorEquipQiGongFa(DateFile.instance.MianActorID());
    }

    /// <summary>
    /// Builds the life-record lines for actor key into showMassage, then shows the first page.
    /// </summary>
    private void ShowActorMassage(int key)
    {
        this.showMassage.Clear();
        int mianActorId = DateFile.instance.MianActorID();
        // The header template massageDate[8010][1] is split on '|' into three pieces. They wrap
        // around the coloured solar term from actor key 25 and the actor's name.
        this.showMassage.Add(string.Concat(new string[]
        {
            DateFile.instance.SetColoer(20002, "·", false),
            " ",
            DateFile.instance.massageDate[8010][1].Split(new char[]
            {
                '|'
            })[0],
            DateFile.instance.SetColoer(10002, DateFile.instance.solarTermsDate[int.Parse(DateFile.instance.GetActorDate(key, 25, false))][102], false),
            DateFile.instance.massageDate[8010][1].Split(new char[]
            {
                '|'
            })[1],
            DateFile.instance.GetActorName(key, false, true),
            DateFile.instance.massageDate[8010][1].Split(new char[]
            {
                '|'
            })[2],
            "\n"
        }));
        if (DateFile.instance.actorLifeMassage.ContainsKey(key))
        {
            for (int i = 0; i < DateFile.instance.actorLifeMassage[key].Count; i++)
            {
                // Each record holds: [0] the message id, [1] a number, [2] a solar-term index, and
                // [3] and [4] the part and place for GetNewMapDate. From [5] on come arguments
                // whose kinds come, one per argument, from field 2 of the message definition.
                int[] lifeMassage = DateFile.instance.actorLifeMassage[key][i];
                int massageId = lifeMassage[0];
                string[] massageTyps = DateFile.instance.actorMassageDate[massageId][2].Split(new char[]
                {
                    '|'
                });
                string[] massageTexts = DateFile.instance.actorMassageDate[massageId][99].Split(new char[]
                {
                    '|'
                });
                List<string> newArgs = new List<string>();
                // Placeholder {0} wraps record value [1] between massageDate[16][1] and
                // massageDate[16][3].
                newArgs.Add(DateFile.instance.massageDate[16][1] + DateFile.instance.SetColoer(10002, lifeMassage[1].ToString(), false) + DateFile.instance.massageDate[16][3]);
                newArgs.Add(DateFile.instance.SetColoer(20002, DateFile.instance.solarTermsDate[lifeMassage[2]][0], false));
                List<string> massageArgs = newArgs;
                // For another actor, a favor below field 4 percent of 30000 hides the details; a
                // field 4 of 50 needs 15000. The line then uses only {0}{1} and the fixed text
                // massageDate[12][2]. The main actor's own records always show in full.
                if (key != mianActorId && DateFile.instance.GetActorFavor(false, mianActorId, key, false, false) < 30000 * int.Parse(DateFile.instance.actorMassageDate[massageId][4]) / 100)
                {
                    massageArgs.Add(DateFile.instance.SetColoer(10001, DateFile.instance.massageDate[12][2], false));
                    this.showMassage.Add(string.Format(DateFile.instance.SetColoer(20002, "·", false) + " {0}{1}：{2}\n", massageArgs.ToArray()));
                }
                else
                {
                    // The argument order matches the field-1 template. It is {0} the number, {1}
                    // the solar term, {2} the place, then the '|' pieces of field 99, then one
                    // entry per record value from index 5 on.
                    massageArgs.Add(DateFile.instance.SetColoer(10001, DateFile.instance.GetNewMapDate(lifeMassage[3], lifeMassage[4], 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(lifeMassage[3], lifeMassage[4], 0), false));
                    for (int j = 0; j < massageTexts.Length; j++)
                    {
                        massageArgs.Add(massageTexts[j]);
                    }
                    for (int k = 5; k < lifeMassage.Length; k++)
                    {
                        int targetId = lifeMassage[k];
                        // The kinds are: 0 an actor name (colour 20010 when that actor's key 26 is
                        // above zero), 1 an item coloured by its field 8, 2 a GongFa coloured by
                        // its field 2, 3 a resource, 4 a gang, 5 a gang-group title. Any other
                        // kind adds no argument.
                        switch (int.Parse(massageTyps[k - 5]))
                        {
                            case 0:
                                {
                                    int actorDead = int.Parse(DateFile.instance.GetActorDate(targetId, 26, false));
                                    int first = 10002;
                                    if (actorDead > 0)
                                    {
                                        first = 20010;
                                    }
                                    massageArgs.Add(DateFile.instance.SetColoer(first, DateFile.instance.GetActorName(targetId, false, false), false));
                                    break;
                                }
                            case 1:
                                massageArgs.Add(DateFile.instance.massageDate[10][0].Split(new char[]
                                {
                                    '|'
                                })[0] + DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(targetId, 8, true)), DateFile.instance.GetItemDate(targetId, 0, false), false) + DateFile.instance.massageDate[10][0].Split(new char[]
                                {
                                    '|'
                                })[1]);
                                break;
                            case 2:
                                massageArgs.Add(DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.gongFaDate[targetId][2]), DateFile.instance.massageDate[10][0].Split(new char[]
                                {
                                    '|'
                                })[0] + DateFile.instance.gongFaDate[targetId][0] + DateFile.instance.massageDate[10][0].Split(new char[]
                                {
                                    '|'
                                })[1], false));
                                break;
                            case 3:
                                massageArgs.Add(DateFile.instance.SetColoer(20008, DateFile.instance.resourceDate[targetId][0], false));
                                break;
                            case 4:
                                massageArgs.Add(DateFile.instance.SetColoer(20008, DateFile.instance.GetGangDate(targetId, 0), false));
                                break;
                            case 5:
                                {
                                    // The sign of targetId picks the title column. A positive
                                    // value uses column 1001; zero or negative uses 1001 plus key
                                    // 14 of the record's owner (key, not targetId).
                                    int gangGroupId = Mathf.Abs(targetId);
                                    int gangLevelIndex = 1001;
                                    if (targetId <= 0)
                                    {
                                        gangLevelIndex = 1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false));
                                    }
                                    massageArgs.Add(DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.presetGangGroupDateValue[gangGroupId][2]), DateFile.instance.presetGangGroupDateValue[gangGroupId][gangLevelIndex], false));
                                    break;
                                }
                        }
                    }
                    // The line template is field 1 of the message definition, preceded by
                    // "{0}{1}：".
                    this.showMassage.Add(string.Format(DateFile.instance.SetColoer(20002, "·", false) + " {0}{1}：" + DateFile.instance.actorMassageDate[massageId][1] + "\n", massageArgs.ToArray()));
                }
            }
        }
        // A nonzero key 26 appends a closing line built from massageDate[8010][2] around key 11.
        int deadState = int.Parse(DateFile.instance.GetActorDate(key, 26, false));
        if (deadState > 0)
        {
            this.showMassage.Add(string.Concat(new string[]
            {
                "■ ",
                DateFile.instance.massageDate[8010][2].Split(new char[]
                {
                    '|'
                })[0],
                DateFile.instance.SetColoer(10002, DateFile.instance.GetActorDate(key, 11, false), false),
                DateFile.instance.massageDate[8010][2].Split(new char[]
                {
                    '|'
                })[1],
                "\n"
            }));
        }
        // Every rebuild returns to the first page.
        this.showMassageIndex = 0;
        this.ShowMassage(this.showMassageIndex);
    }

    /// <summary>
    /// Shows page baseIndex, from line baseIndex*maxMassageSize up to the end of the list. The
    /// format string holds only this page's indices while the whole list is passed, so
    /// string.Format picks out just those lines. With a page size of 40, page 1 becomes
    /// "{40}{41}…".
    /// </summary>
    private void ShowMassage(int baseIndex)
    {
        int startIndex = baseIndex * maxMassageSize;
        int endIndex = Mathf.Min(this.showMassage.Count, startIndex + maxMassageSize);
        string text = "";
        for (int i = startIndex; i < endIndex; i++)
        {
            text = text + "{" + i + "}";
        }
        for (int j = startIndex; j < endIndex; j++)
        {
            this.actorMassageText.text = string.Format(text, this.showMassage.ToArray());
        }
        // The page total divides by 40 with a floor of 1, so an empty list still reads "1 / 1".
        this.pagSizeText.text = string.Format("{0} / {1}", startIndex / maxMassageSize + 1, Mathf.Max(Mathf.CeilToInt((float)this.showMassage.Count / 40f), 1));
    }

    /// <summary>
    /// A negative value steps back and a positive one steps forward, both wrapping around; zero
    /// does nothing. With 85 lines the last index is ceil(85/40) - 1 = 2. Forward from 2 goes to 0,
    /// and back from 0 goes to 2.
    /// </summary>
    public void SetMassagePage(int value)
    {
        int maxIndex = Mathf.Max(Mathf.CeilToInt((float)this.showMassage.Count / 40f), 1) - 1;
        if (value < 0)
        {
            if (this.showMassageIndex > 0)
            {
                this.showMassageIndex--;
                this.ShowMassage(this.showMassageIndex);
                return;
            }
            if (this.showMassageIndex <= 0)
            {
                this.showMassageIndex = maxIndex;
                this.ShowMassage(this.showMassageIndex);
                return;
            }
        }
        else if (value > 0)
        {
            if (this.showMassageIndex < maxIndex)
            {
                this.showMassageIndex++;
                this.ShowMassage(this.showMassageIndex);
                return;
            }
            if (this.showMassageIndex >= maxIndex)
            {
                this.showMassageIndex = 0;
                this.ShowMassage(this.showMassageIndex);
            }
        }
    }

    /// <summary>
    /// Fills the relationships panel for key: the actor's own face and attributes, then one face
    /// per related actor. Faces go into twelve groups (life keys 301 to 312) and two more (401 and
    /// 402), and each group is labelled with its count.
    /// </summary>
    private void ShowActorPeople(int key)
    {
        // The toggle name carries the actor id after a comma, in the same "name,id" form as the
        // generated faces below.
        this.mianActorToggle.name = "MianPeopleActor," + key;
        this.mianActorToggle.isOn = true;
        this.SetActorPeopleAttr(key);
        this.mianActorPeopleFace.SetActorFace(key, false);
        // Old faces are removed before new ones are parented under the same holders.
        this.RemovePeopleActorList();
        for (int i = 0; i < 12; i++)
        {
            int socialCount = 0;
            if (DateFile.instance.HaveLifeDate(key, 301 + i))
            {
                List<int> socialList = new List<int>(DateFile.instance.GetActorSocial(key, 301 + i, true, true));
                if (socialList.Count > 0)
                {
                    socialCount = socialList.Count;
                    for (int j = 0; j < socialList.Count; j++)
                    {
                        int socialActorId = socialList[j];
                        // Each face is a new prefab instance named "Actor,<id>" and joined to
                        // peopleGroup. A Unity ToggleGroup keeps at most one face across all
                        // holders on at a time.
                        GameObject peopleFace = UnityEngine.Object.Instantiate<GameObject>(this.actorPeopleFace, Vector3.zero, Quaternion.identity);
                        peopleFace.name = "Actor," + socialActorId;
                        peopleFace.transform.SetParent(this.peopleHolder[i], false);
                        peopleFace.GetComponent<Toggle>().group = this.peopleGroup;
                        peopleFace.transform.Find("FaceMask").Find("MianActorFace").GetComponent<ActorFace>().SetActorFace(socialActorId, false);
                    }
                }
            }
            // Group labels come from massageDate[8008][3] split on '|', one piece per group index,
            // followed by the count in colour 10001. A group without life data shows (0).
            this.peopleNameText[i].text = string.Format("{0} {1}", DateFile.instance.massageDate[8008][3].Split(new char[]
            {
                '|'
            })[i], DateFile.instance.SetColoer(10001, string.Concat(new object[]
            {
                "(",
                socialCount,
                ")"
            }), false));
        }
        // The two enemy groups follow the same pattern, with labels from massageDate[8008][5].
        for (int k = 0; k < 2; k++)
        {
            int enemyCount = 0;
            if (DateFile.instance.HaveLifeDate(key, 401 + k))
            {
                List<int> enemyList = new List<int>(DateFile.instance.GetActorSocial(key, 401 + k, true, true));
                if (enemyList.Count > 0)
                {
                    enemyCount = enemyList.Count;
                    for (int l = 0; l < enemyList.Count; l++)
                    {
                        int enemyActorId = enemyList[l];
                        GameObject enemyFace = UnityEngine.Object.Instantiate<GameObject>(this.actorPeopleFace, Vector3.zero, Quaternion.identity);
                        enemyFace.name = "Actor," + enemyActorId;
                        enemyFace.transform.SetParent(this.enemyPeopleHolder[k], false);
                        enemyFace.GetComponent<Toggle>().group = this.peopleGroup;
                        enemyFace.transform.Find("FaceMask").Find("MianActorFace").GetComponent<ActorFace>().SetActorFace(enemyActorId, false);
                    }
                }
            }
            this.enemyPeopleNameText[k].text = string.Format("{0} {1}", DateFile.instance.massageDate[8008][5].Split(new char[]
            {
                '|'
            })[k], DateFile.instance.SetColoer(10001, string.Concat(new object[]
            {
                "(",
                enemyCount,
                ")"
            }), false));
        }
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so childCount stays fixed while these
    /// index loops run and every child is reached.
    /// </summary>
    private void RemovePeopleActorList()
    {
        for (int i = 0; i < this.peopleHolder.Length; i++)
        {
            for (int j = 0; j < this.peopleHolder[i].childCount; j++)
            {
                UnityEngine.Object.Destroy(this.peopleHolder[i].GetChild(j).gameObject);
            }
        }
        for (int k = 0; k < this.enemyPeopleHolder.Length; k++)
        {
            for (int l = 0; l < this.enemyPeopleHolder[k].childCount; l++)
            {
                UnityEngine.Object.Destroy(this.enemyPeopleHolder[k].GetChild(l).gameObject);
            }
        }
    }

    /// <summary>
    /// Fills the detail fields for key, including health, place, traits, gang title and favor
    /// toward the main actor.
    /// </summary>
    public void SetActorPeopleAttr(int key)
    {
        int mianActorId = DateFile.instance.MianActorID();
        int gangId = int.Parse(DateFile.instance.GetActorDate(key, 19, false));
        int gangLevel = int.Parse(DateFile.instance.GetActorDate(key, 20, false));
        int gangLevelNameIndex = 1001;
        // A negative gang level selects the title column from key 14, as 1001 + key 14; other
        // levels use column 1001.
        if (gangLevel < 0)
        {
            gangLevelNameIndex = 1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false));
        }
        int gangValueId = DateFile.instance.GetGangValueId(gangId, gangLevel);
        int favor = DateFile.instance.GetActorFavor(false, mianActorId, key, false, false);
        this.peopleActorFace.SetActorFace(key, false);
        // When key 8 is not 1, health and place show placeholders. Otherwise health comes from
        // Health and MaxHealth only while key 26 is 0, and is 0/0 when it is not.
        if (int.Parse(DateFile.instance.GetActorDate(key, 8, false)) != 1)
        {
            this.peopleHealthText.text = "??? / ???";
            this.peopleHealthBar.fillAmount = 1f;
            this.PeopleActorPlaceText.text = DateFile.instance.massageDate[8010][3].Split(new char[]
            {
                '|'
            })[1];
        }
        else
        {
            int health = 0;
            int maxHealth = 0;
            bool alive = int.Parse(DateFile.instance.GetActorDate(key, 26, false)) == 0;
            if (alive)
            {
                health = this.Health(key);
                maxHealth = this.MaxHealth(key);
            }
            this.peopleHealthText.text = string.Format("{0}{1}</color> / {2}", this.Color3(health, maxHealth), health, maxHealth);
            this.peopleHealthBar.fillAmount = Mathf.Clamp((float)health / (float)maxHealth, 0f, 1f);
            // Family members show the main actor's current part and place. Actors with life key 11
            // show the first two values of GetActorAtPlace (part, then place). All others show a
            // fixed text. Each text has a variant chosen by whether key 26 is 0.
            if (DateFile.instance.GetFamily(true, true).Contains(key))
            {
                this.PeopleActorPlaceText.text = string.Format("{0}{1}-\n{2}{3}", new object[]
                {
                    DateFile.instance.massageDate[8010][3].Split(new char[]
                    {
                        '|'
                    })[(!alive) ? 2 : 0],
                    DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][0],
                    DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 98) + DateFile.instance.massageDate[11][2],
                    DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0)
                });
            }
            else if (DateFile.instance.HaveLifeDate(key, 11))
            {
                List<int> placeList = new List<int>(DateFile.instance.GetActorAtPlace(key));
                this.PeopleActorPlaceText.text = string.Format("{0}{1}-\n{2}{3}", new object[]
                {
                    DateFile.instance.massageDate[8010][3].Split(new char[]
                    {
                        '|'
                    })[(!alive) ? 2 : 0],
                    DateFile.instance.partWorldMapDate[placeList[0]][0],
                    DateFile.instance.GetNewMapDate(placeList[0], placeList[1], 98) + DateFile.instance.massageDate[11][2],
                    DateFile.instance.GetNewMapDate(placeList[0], placeList[1], 0)
                });
            }
            else
            {
                this.PeopleActorPlaceText.text = DateFile.instance.massageDate[8010][3].Split(new char[]
                {
                    '|'
                })[(!alive) ? 3 : 1];
            }
        }
        this.peopleAgeText.text = DateFile.instance.ShowActorAge(key);
        this.peopleActorNameText.text = DateFile.instance.GetActorName(key, true, false);
        // Key 1 indexes generationDate for the generation label.
        this.peopleActorGenerationText.text = DateFile.instance.generationDate[int.Parse(DateFile.instance.GetActorDate(key, 1, false))][0];
        this.peopleGenderText.text = DateFile.instance.massageDate[7][0].Split(new char[]
        {
            '|'
        })[int.Parse(DateFile.instance.GetActorDate(key, 14, false))];
        // When key 11 is 14 or less, this shows text 0 of massageDate[25][5]. When it is above 14,
        // it shows text 1 of that row if key 8 is 1 and key 305 is 0. Otherwise it uses row key 14
        // minus 1, indexed by key 15 / 100 clamped to 0–9, so 750 gives 7.
        this.peopleCharmText.text = ((int.Parse(DateFile.instance.GetActorDate(key, 11, false)) > 14) ? ((int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1 && int.Parse(DateFile.instance.GetActorDate(key, 305, false)) == 0) ? DateFile.instance.massageDate[25][5].Split(new char[]
        {
            '|'
        })[1] : DateFile.instance.massageDate[25][int.Parse(DateFile.instance.GetActorDate(key, 14, false)) - 1].Split(new char[]
        {
            '|'
        })[Mathf.Clamp(int.Parse(DateFile.instance.GetActorDate(key, 15, true)) / 100, 0, 9)]) : DateFile.instance.massageDate[25][5].Split(new char[]
        {
            '|'
        })[0]);
        // GetActorGoodness indexes the '|' pieces of massageDate[9][0].
        this.peopleGoodnessText.text = DateFile.instance.massageDate[9][0].Split(new char[]
        {
            '|'
        })[DateFile.instance.GetActorGoodness(key)];
        // The fame icon's object name carries "FameIcon,19," followed by the actor id.
        this.peopleFameName.name = "FameIcon,19," + key;
        this.peopleFameText.text = this.Color7(DateFile.instance.GetActorFame(key));
        this.peopleGangText.text = DateFile.instance.GetGangDate(gangId, 0);
        // The colour steps down from 20011 by the gang level's magnitude, so a level of -3 or 3
        // gives 20008.
        this.peopleGangLevelText.text = DateFile.instance.SetColoer(20011 - Mathf.Abs(gangLevel), DateFile.instance.presetGangGroupDateValue[gangValueId][gangLevelNameIndex], false);
        // Shows how many life entries key 801 holds.
        this.peopleSamsaraText.text = DateFile.instance.GetLifeDateList(key, 801, false).Count.ToString();
        // The main actor, and any favor of -1, get the fixed text massageDate[303][2] instead of a
        // coloured favor.
        this.peopleFavorText.text = ((key == mianActorId || favor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false) : this.Color5(favor, true, -1));
        this.peopleMoodText.text = this.Color2(DateFile.instance.GetActorDate(key, 4, false));
    }

    /// <summary>
    /// Capacity is column 713 of the gang-group value times 100, plus field 908 of the item at
    /// actor key 311 and of each item at keys 308 to 310. Base 5 with one item of 120 gives 620. An
    /// id of 0 or below adds nothing.
    /// </summary>
    public int GetMaxItemSize(int key)
    {
        int gangValueId = DateFile.instance.GetGangValueId(int.Parse(DateFile.instance.GetActorDate(key, 19, false)), int.Parse(DateFile.instance.GetActorDate(key, 20, false)));
        int baseSize = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][713]);
        int maxSize = baseSize * 100;
        int equipItemId = int.Parse(DateFile.instance.GetActorDate(key, 311, false));
        if (equipItemId > 0)
        {
            maxSize += int.Parse(DateFile.instance.GetItemDate(equipItemId, 908, true));
        }
        for (int i = 0; i < 3; i++)
        {
            int itemId = int.Parse(DateFile.instance.GetActorDate(key, 308 + i, false));
            if (itemId > 0)
            {
                maxSize += int.Parse(DateFile.instance.GetItemDate(itemId, 908, true));
            }
        }
        return maxSize;
    }

    /// <summary>
    /// Used space is field 501 of each item times the number the actor holds, summed over every
    /// positive id in actorItemsDate.
    /// </summary>
    public int GetUseItemSize(int key)
    {
        int useSize = 0;
        // The keys are copied into a list first; the loop only reads.
        List<int> itemList = new List<int>(DateFile.instance.actorItemsDate[key].Keys);
        for (int i = 0; i < itemList.Count; i++)
        {
            int itemId = itemList[i];
            if (itemId > 0)
            {
                useSize += int.Parse(DateFile.instance.GetItemDate(itemId, 501, true)) * DateFile.instance.GetItemNumber(key, itemId);
            }
        }
        return useSize;
    }

}
