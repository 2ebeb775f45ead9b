/*
 * Runs the new-game screen, where the player builds a character and picks the world settings. UI
 * callbacks write the choices into shared `newActor...` fields on `DateFile.instance`, then
 * refresh the labels and the two `ActorFace` previews. `Update` and `LateUpdate` move the
 * background strips each frame, copy the name fields and enable the start button. Two coroutines
 * then use the stored choices. `SetNewGameDate` fills the world tables, one world per frame.
 * `MakeNewGameMianActor` turns the choices into the player actor and applies the chosen abilities,
 * and clears `Loading.instance.newGameDate` when it finishes. `Start` restores the stored choices
 * and builds `faceColorToggles`, which `RandFace` and `SetFaceColorTyp` need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000071 RID: 113
public class NewGame : MonoBehaviour
{
    // Token: 0x060005A2 RID: 1442 RVA: 0x00051538 File Offset: 0x0004F738
    public void RandName()
    {
        // `MakeActorName` returns two strings for the current gender. Entry 0 is a surname id in
        // text form, looked up in `actorSurnameDate` to get the surname. Entry 1 is the given name
        // itself.
        string[] actorName = DateFile.instance.MakeActorName(DateFile.instance.newActorGender, 0, "", false);
        this.inputSurname.text = DateFile.instance.actorSurnameDate[int.Parse(actorName[0])][0];
        this.inputName.text = actorName[1];
        // Stores both names in `DateFile` now instead of waiting for the next per-frame copy in
        // `UpdateShowName`.
        this.SetSurname();
        this.SetName();
    }

    // Token: 0x060005A3 RID: 1443 RVA: 0x00051598 File Offset: 0x0004F798
    private void SetSurname()
    {
        // The name lives on `DateFile`, not on this component. That lets `MakeNewGameMianActor`
        // read it, and lets `Start` put it back in the input field when the screen is opened
        // again.
        DateFile.instance.newActorSurname = this.inputSurname.text;
    }

    // Token: 0x060005A4 RID: 1444 RVA: 0x000515B0 File Offset: 0x0004F7B0
    private void SetName()
    {
        DateFile.instance.newActorName = this.inputName.text;
    }

    // Token: 0x060005A5 RID: 1445 RVA: 0x000515C8 File Offset: 0x0004F7C8
    private void UpdateShowName()
    {
        // Called every frame from `Update`. The stored names therefore follow the input fields
        // without any change callback.
        this.SetSurname();
        // Appending "" turns a null name into an empty string, so `Length` cannot throw. An empty
        // name shows the placeholder text from message entry 7001 instead of a blank label.
        if ((DateFile.instance.newActorSurname + "").Length == 0)
        {
            this.showSurnameText.text = DateFile.instance.massageDate[7001][2];
        }
        else
        {
            this.showSurnameText.text = DateFile.instance.newActorSurname;
        }
        // Does the same for the given name: store it, then show either the name or the same
        // placeholder.
        this.SetName();
        if ((DateFile.instance.newActorName + "").Length == 0)
        {
            this.showNameText.text = DateFile.instance.massageDate[7001][2];
        }
        else
        {
            this.showNameText.text = DateFile.instance.newActorName;
        }
    }

    // Token: 0x060005A6 RID: 1446 RVA: 0x00051697 File Offset: 0x0004F897
    public void SetGoodness(float goodnessVaule)
    {
        // `goodnessToggleOn` is raised only while `UpdateGoodnessSlider` switches a toggle itself.
        // Calls that arrive during that time are ignored, so the toggle change cannot write a
        // different value back into the slider.
        if (!this.goodnessToggleOn)
        {
            // The value is written to the slider as given, so it must use the slider's own scale;
            // `UpdateGoodnessSlider` multiplies by 1000.
            this.goodnessSlider.value = goodnessVaule;
        }
    }

    // Token: 0x060005A7 RID: 1447 RVA: 0x000516B0 File Offset: 0x0004F8B0
    public void UpdateGoodnessSlider()
    {
        // Scales the slider value to an integer, which `MakeNewGameMianActor` later stores on the
        // actor (field 16). `Convert.ToInt32` rounds to the nearest integer rather than
        // truncating.
        DateFile.instance.newActorGoodnessVaule = Convert.ToInt32(this.goodnessSlider.value * 1000f);
        // Splits the scaled value into five bands: 875 and up is band 4, 625–874 is 3, 375–624 is
        // 0, 125–374 is 1 and below 125 is 2. Example: a slider value of 0.7 gives 700, which is
        // band 3. The middle range maps to band 0, so bands are not in numeric order along the
        // slider.
        if (DateFile.instance.newActorGoodnessVaule >= 875)
        {
            this.newGoodness = 4;
        }
        else if (DateFile.instance.newActorGoodnessVaule >= 625)
        {
            this.newGoodness = 3;
        }
        else if (DateFile.instance.newActorGoodnessVaule >= 375)
        {
            this.newGoodness = 0;
        }
        else if (DateFile.instance.newActorGoodnessVaule >= 125)
        {
            this.newGoodness = 1;
        }
        else
        {
            this.newGoodness = 2;
        }
        // The flag is raised around the toggle change so that `SetGoodness`, if the toggle fires
        // it, returns at once. It is lowered straight after, so later slider drags still pass
        // through.
        this.goodnessToggleOn = true;
        // The band number is used directly as an index into the toggles, the message pieces and
        // the icons. All three must be in the same order and have at least five entries.
        this.goodnessToggle[this.newGoodness].isOn = true;
        this.goodnessToggleOn = false;
        // Message 7002 entry 0 holds pipe-separated descriptions, one per band, and the piece at
        // the band index is shown.
        this.goodnessMassage.text = DateFile.instance.massageDate[7002][0].Split(new char[]
        {
            '|'
        })[this.newGoodness];
        this.goodnessIcon.sprite = GetSprites.instance.goodnessIcon[this.newGoodness];
    }

    // Token: 0x060005A8 RID: 1448 RVA: 0x000517A0 File Offset: 0x0004F9A0
    public void SetClothesIndex(int value)
    {
        // Chooses which of the two face sprite sets to use. With no gender change the set is
        // gender minus 1, so gender 1 gives 0 and gender 2 gives 1. With the change flag on the
        // mapping is swapped: gender 1 gives set 1 and gender 2 gives set 0.
        int faceGender = (DateFile.instance.newActorGenderChange == 0) ? (DateFile.instance.newActorGender - 1) : ((DateFile.instance.newActorGender == 1) ? 1 : 0);
        // Category 10 of the sprite table for this face set and body type holds the clothes;
        // `maxIndex` is its last valid index.
        int maxIndex = GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][10].Length - 1;
        // `value` is a step, normally +1 or -1, and the index wraps at both ends. Example with
        // `maxIndex` 4: index 4 plus 1 becomes 5 and wraps to 0; index 0 minus 1 becomes -1 and
        // wraps to 4.
        DateFile.instance.newActorClothesIndex += value;
        if (DateFile.instance.newActorClothesIndex > maxIndex)
        {
            DateFile.instance.newActorClothesIndex = 0;
        }
        else if (DateFile.instance.newActorClothesIndex < 0)
        {
            DateFile.instance.newActorClothesIndex = maxIndex;
        }
        // Redraws the preview and the "n / total" counters after the change.
        this.UpdateFace();
    }

    // Token: 0x060005A9 RID: 1449 RVA: 0x00051830 File Offset: 0x0004FA30
    public void SetBodyTyp(int typ)
    {
        // Body type selects a branch of the sprite table, so every face and clothes count read
        // afterwards depends on it.
        DateFile.instance.newActorBodyTyp = typ;
        // Slot 0 of the face data always mirrors the body type; `RandFace` copies it the same way.
        // Code that reads the face array sees the body type there rather than a feature index.
        DateFile.instance.newActorFaceDate[0] = DateFile.instance.newActorBodyTyp;
        this.UpdateFace();
    }

    // Token: 0x060005AA RID: 1450 RVA: 0x0005185C File Offset: 0x0004FA5C
    public void SetGender(int gender)
    {
        // Gender is expected to be 1 or 2, because the texts below and in `Start` are taken from
        // pipe lists at index gender minus 1.
        DateFile.instance.newActorGender = gender;
        // Message 7003 holds two pipe lists indexed by gender: entry 0 feeds the gender-change
        // label and entry 1 feeds the preview tab label.
        this.genderChangeText.text = DateFile.instance.massageDate[7003][0].Split(new char[]
        {
            '|'
        })[DateFile.instance.newActorGender - 1];
        this.toggleShowGenderText.text = DateFile.instance.massageDate[7003][1].Split(new char[]
        {
            '|'
        })[DateFile.instance.newActorGender - 1];
        // Redraw needed because the face sprite set and the beard option both depend on gender.
        this.UpdateFace();
    }

    // Token: 0x060005AB RID: 1451 RVA: 0x000518D0 File Offset: 0x0004FAD0
    public void SetAge()
    {
        // The slider value becomes the stored age. The same number goes to field 11 of the player
        // actor, and `UpdateFace` uses it to show or hide the beard option.
        DateFile.instance.newActorAge = Convert.ToInt32(this.ageSlider.value);
        // Both labels show the age followed by the suffix text from message 7004 entry 2.
        this.ageText.text = DateFile.instance.newActorAge + DateFile.instance.massageDate[7004][2];
        this.toggleShowAgeText.text = DateFile.instance.newActorAge + DateFile.instance.massageDate[7004][2];
        // Called last so that the beard check in `UpdateFace`, which needs an age of at least 20,
        // sees the new age.
        this.UpdateFace();
    }

    // Token: 0x060005AC RID: 1452 RVA: 0x0005194D File Offset: 0x0004FB4D
    public void SetBirthday()
    {
        // The birthday slider value is an index into `solarTermsDate`; field 102 of that row is
        // shown after the prefix text from message 8010. The same value later gives feature id
        // 3000 + birthday.
        DateFile.instance.newActorBirthday = Convert.ToInt32(this.birthdaySlider.value);
        this.birthdayText.text = DateFile.instance.massageDate[8010][0] + DateFile.instance.solarTermsDate[DateFile.instance.newActorBirthday][102];
    }

    // Token: 0x060005AD RID: 1453 RVA: 0x00051988 File Offset: 0x0004FB88
    public void SetGenderChange()
    {
        // The change flag is stored as 1 or 0 rather than a bool, because it is copied into actor
        // field 17 and passed to `ActorFace.UpdateFace`.
        if (this.genderChangeToggle.isOn)
        {
            DateFile.instance.newActorGenderChange = 1;
            // White marks the gender-change label as active and gray as inactive. `Start` uses a
            // lighter gray for the off state than this method does.
            this.genderChangeText.color = new Color(1f, 1f, 1f);
        }
        else
        {
            DateFile.instance.newActorGenderChange = 0;
            this.genderChangeText.color = new Color(0.39215687f, 0.39215687f, 0.39215687f);
        }
        // The flag swaps the face sprite set (see `UpdateFace`), so the preview is redrawn.
        this.UpdateFace();
    }

    // Token: 0x060005AE RID: 1454 RVA: 0x00051A14 File Offset: 0x0004FC14
    public void SetFaceIdUp(string setValue)
    {
        // Same face-set choice as in `SetClothesIndex`, so that the limit matches the sprites the
        // preview draws.
        int faceGender = (DateFile.instance.newActorGenderChange == 0) ? (DateFile.instance.newActorGender - 1) : ((DateFile.instance.newActorGender == 1) ? 1 : 0);
        // `setValue` has the form "slot,category". Slot is the index into `newActorFaceDate` that
        // changes. Category is the sprite-table index whose length sets the limit. Example: "3,4"
        // changes slot 3 and wraps at the length of category 4.
        int faceIndex = int.Parse(setValue.Split(new char[]
        {
            ','
        })[0]);
        int maxIndex = GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][int.Parse(setValue.Split(new char[]
        {
            ','
        })[1])].Length - 1;
        // Steps the stored sprite index up by one.
        DateFile.instance.newActorFaceDate[faceIndex] = DateFile.instance.newActorFaceDate[faceIndex] + 1;
        // Wraps past the end back to 0. Example with 6 sprites (`maxIndex` 5): an index of 5
        // becomes 6 and is reset to 0.
        if (DateFile.instance.newActorFaceDate[faceIndex] > maxIndex)
        {
            DateFile.instance.newActorFaceDate[faceIndex] = 0;
        }
        else if (DateFile.instance.newActorFaceDate[faceIndex] < 0)
        {
            DateFile.instance.newActorFaceDate[faceIndex] = maxIndex;
        }
        this.UpdateFace();
    }

    // Token: 0x060005AF RID: 1455 RVA: 0x00051B44 File Offset: 0x0004FD44
    public void SetFaceIdDown(string setValue)
    {
        // `SetFaceIdDown` mirrors `SetFaceIdUp` with a step of -1; the face-set choice and the
        // argument format are the same.
        int faceGender = (DateFile.instance.newActorGenderChange == 0) ? (DateFile.instance.newActorGender - 1) : ((DateFile.instance.newActorGender == 1) ? 1 : 0);
        int faceIndex = int.Parse(setValue.Split(new char[]
        {
            ','
        })[0]);
        int maxIndex = GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][int.Parse(setValue.Split(new char[]
        {
            ','
        })[1])].Length - 1;
        // Steps down by one. From 0 this gives -1, which the branch below turns into `maxIndex`,
        // so the value cycles backwards.
        DateFile.instance.newActorFaceDate[faceIndex] = DateFile.instance.newActorFaceDate[faceIndex] - 1;
        if (DateFile.instance.newActorFaceDate[faceIndex] > maxIndex)
        {
            DateFile.instance.newActorFaceDate[faceIndex] = 0;
        }
        else if (DateFile.instance.newActorFaceDate[faceIndex] < 0)
        {
            DateFile.instance.newActorFaceDate[faceIndex] = maxIndex;
        }
        this.UpdateFace();
    }

    // Token: 0x060005B0 RID: 1456 RVA: 0x00051C74 File Offset: 0x0004FE74
    public void SetFaceColorTyp(string typ)
    {
        // While `faceColorToggleOn` is set, any call returns at once. Switching toggles inside
        // this method therefore cannot run it again through their change events.
        if (!this.faceColorToggleOn)
        {
            // `typ` has the form "part,color". The first number is the slot in
            // `newActorFaceColorDate` and in `faceColorToggles`; the second is the color index.
            // Example: "6,3" sets part 6 to color 3.
            int colorPart = int.Parse(typ.Split(new char[]
            {
                ','
            })[0]);
            int colorIndex = int.Parse(typ.Split(new char[]
            {
                ','
            })[1]);
            DateFile.instance.newActorFaceColorDate[colorPart] = colorIndex;
            this.faceColorToggleOn = true;
            // Clears every toggle of the group and then turns on only the chosen one. This keeps
            // exactly one toggle lit per part, even if the group does not enforce that itself.
            for (int i = 0; i < this.faceColorToggles[colorPart].Length; i++)
            {
                this.faceColorToggles[colorPart][i].isOn = false;
            }
            this.faceColorToggles[colorPart][colorIndex].isOn = true;
            // Lock linking runs only when the changed part is 1, 4 or 6 and that part's own lock
            // is on. Every other lockable part whose lock is on then gets the same color index.
            // Example: changing part 6 to color 3 with the hair and eyebrow locks on also sets
            // part 1 to color 3. A part with its lock off is left alone.
            if ((colorPart == 1 && this.eyebrowsColorLock.isOn) || (colorPart == 4 && this.beardColorLock.isOn) || (colorPart == 6 && this.hairColorLock.isOn))
            {
                // The `isOn` test skips a linked part that already shows this color, which saves a
                // redundant write.
                if (colorPart != 1 && this.eyebrowsColorLock.isOn && !this.faceColorToggles[1][colorIndex].isOn)
                {
                    DateFile.instance.newActorFaceColorDate[1] = colorIndex;
                    this.faceColorToggles[1][colorIndex].isOn = true;
                }
                if (colorPart != 6 && this.hairColorLock.isOn && !this.faceColorToggles[6][colorIndex].isOn)
                {
                    DateFile.instance.newActorFaceColorDate[6] = colorIndex;
                    this.faceColorToggles[6][colorIndex].isOn = true;
                }
                // For part 4 the whole toggle group is cleared before the new one is lit, the same
                // way the changed part is handled above.
                if (colorPart != 4 && this.beardColorLock.isOn && !this.faceColorToggles[4][colorIndex].isOn)
                {
                    DateFile.instance.newActorFaceColorDate[4] = colorIndex;
                    for (int j = 0; j < this.faceColorToggles[4].Length; j++)
                    {
                        this.faceColorToggles[4][j].isOn = false;
                    }
                    this.faceColorToggles[4][colorIndex].isOn = true;
                }
            }
            // The flag is lowered before the redraw so that later user clicks pass the guard
            // again.
            this.faceColorToggleOn = false;
            this.UpdateFace();
        }
    }

    // Token: 0x060005B1 RID: 1457 RVA: 0x00051E80 File Offset: 0x00050080
    public void RandFace()
    {
        // Puts the UI in step with the stored body type before the face is rolled from that body
        // type's sprites.
        this.bodyTypToggles[DateFile.instance.newActorBodyTyp].isOn = true;
        DateFile.instance.newActorFaceDate[0] = DateFile.instance.newActorBodyTyp;
        int faceGender = (DateFile.instance.newActorGenderChange == 0) ? (DateFile.instance.newActorGender - 1) : ((DateFile.instance.newActorGender == 1) ? 1 : 0);
        // Slots 1 to 7 each take a random sprite from category `faceImageIndex[i - 1]`, which
        // covers categories 2, 3, 4, 6, 7, 8 and 9. Slot 6 always draws from face set 0, whatever
        // the gender. `Random.Range` with int bounds excludes the upper bound, so results run from
        // 0 to `Length - 1`.
        for (int i = 1; i < DateFile.instance.newActorFaceDate.Length; i++)
        {
            DateFile.instance.newActorFaceDate[i] = UnityEngine.Random.Range(0, GetSprites.instance.actorFace[(i != 6) ? faceGender : 0][DateFile.instance.newActorBodyTyp][this.faceImageIndex[i - 1]].Length);
        }
        // The clothes index is rolled from category 10 of the current face set in the same way.
        DateFile.instance.newActorClothesIndex = UnityEngine.Random.Range(0, GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][10].Length);
        for (int j = 0; j < DateFile.instance.newActorFaceColorDate.Length; j++)
        {
            // A color index from 0 to 9, which assumes ten color toggles per part.
            int colorIndex = UnityEngine.Random.Range(0, 10);
            if (j == 4 && this.eyebrowsColorLock.isOn || j == 6 && (this.eyebrowsColorLock.isOn || this.beardColorLock.isOn))
            {
                continue;
            }
            // Going through `SetFaceColorTyp` updates the toggles, applies the color locks and
            // redraws the face once per part. It must run after `Start` has built
            // `faceColorToggles`.
            this.SetFaceColorTyp(string.Format("{0},{1}", j, colorIndex));
        }
    }

    // Token: 0x060005B2 RID: 1458 RVA: 0x00051F60 File Offset: 0x00050160
    private void UpdateFace()
    {
        // Same face-set choice as the setters: gender minus 1, swapped when the gender-change flag
        // is 1.
        int faceGender = (DateFile.instance.newActorGenderChange == 0) ? (DateFile.instance.newActorGender - 1) : ((DateFile.instance.newActorGender == 1) ? 1 : 0);
        // The beard settings are shown only for face set 0, gender 1 and age 20 or more. Example:
        // gender 1 with no change at age 25 shows them; the same character at 19, or with the
        // change flag on, hides them.
        this.beardSetting.SetActive(faceGender == 0 && DateFile.instance.newActorGender == 1 && DateFile.instance.newActorAge >= 20);
        for (int i = 1; i < DateFile.instance.newActorFaceDate.Length; i++)
        {
            // Label i-1 shows the 1-based sprite number out of the category total. Example: stored
            // index 2 in a category of 12 shows "3 / 12".
            this.faceDateIdText[i - 1].text = (DateFile.instance.newActorFaceDate[i] + 1) + " / " + GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][this.faceImageIndex[i - 1]].Length;
        }
        // Label 7 is for clothes, so `faceDateIdText` needs eight entries: seven face slots plus
        // clothes.
        this.faceDateIdText[7].text = (DateFile.instance.newActorClothesIndex + 1) + " / " + GetSprites.instance.actorFace[faceGender][DateFile.instance.newActorBodyTyp][10].Length;
        // Both previews get the same data and -1 as the actor id, so they are drawn from the
        // arrays passed in rather than from a stored actor.
        this.baseActorFace.UpdateFace(-1, DateFile.instance.newActorAge, DateFile.instance.newActorGender, DateFile.instance.newActorGenderChange, DateFile.instance.newActorFaceDate, DateFile.instance.newActorFaceColorDate, DateFile.instance.newActorClothesIndex, false);
        this.toggleActorFace.UpdateFace(-1, DateFile.instance.newActorAge, DateFile.instance.newActorGender, DateFile.instance.newActorGenderChange, DateFile.instance.newActorFaceDate, DateFile.instance.newActorFaceColorDate, DateFile.instance.newActorClothesIndex, false);
    }

    // Token: 0x060005B3 RID: 1459 RVA: 0x000520B3 File Offset: 0x000502B3
    public IEnumerator SetNewGameDate()
    {
        // Nine ids drawn without replacement to make a random order.
        List<int> xxPool = new List<int>
        {
            2001,
            2002,
            2003,
            2004,
            2005,
            2006,
            2007,
            2008,
            2009
        };
        DateFile.instance.xxList = new List<int>();
        // Nine draws empty the nine-item pool, so `xxList` ends as a random permutation of
        // 2001–2009. Then 2011 is added as the tenth and last entry.
        for (int i = 0; i < 9; i++)
        {
            int index = UnityEngine.Random.Range(0, xxPool.Count);
            DateFile.instance.xxList.Add(xxPool[index]);
            xxPool.Remove(xxPool[index]);
        }
        DateFile.instance.xxList.Add(2011);
        // One zeroed `int[3]` per entry. `Dictionary.Add` throws on a repeated key, which the draw
        // without replacement prevents.
        DateFile.instance.xxPointValue = new Dictionary<int, int[]>();
        for (int j = 0; j < DateFile.instance.xxList.Count; j++)
        {
            DateFile.instance.xxPointValue.Add(DateFile.instance.xxList[j], new int[3]);
        }
        DateFile.instance.villageNameDate = new Dictionary<int, Dictionary<int, string>>();
        // Village names are loaded before the world loop, because `MakePlaceDate` receives this
        // table below.
        GetSprites.instance.GetDate("VillageName_Date", DateFile.instance.villageNameDate, -1);
        // Builds 16 worlds and yields one frame after each, so the work is spread over 16 frames
        // instead of one long stall.
        for (int worldId = 0; worldId < 16; worldId++)
        {
            Dictionary<int, int[]> worldParts = new Dictionary<int, int[]>();
            // Slots 0 and 1 are always kept, and the loop below adds one more slot chosen at
            // random from 2–8. So each world reads three slots.
            List<int> partSlots = new List<int>
            {
                0,
                1
            };
            List<int> extraPartSlots = new List<int>
            {
                2,
                3,
                4,
                5,
                6,
                7,
                8
            };
            // Runs exactly once; the count in the condition sets how many extra slots are drawn.
            for (int k = 0; k < 1; k++)
            {
                int index = UnityEngine.Random.Range(0, extraPartSlots.Count);
                partSlots.Add(extraPartSlots[index]);
                extraPartSlots.Remove(extraPartSlots[index]);
            }
            for (int l = 0; l < partSlots.Count; l++)
            {
                // The part id is read from field 101 + slot of the world row; -1 marks an empty
                // slot, which is skipped. Example: slot 5 reads field 106.
                int partId = int.Parse(DateFile.instance.allWorldDate[worldId][101 + partSlots[l]]);
                if (partId != -1)
                {
                    // Each part gets an `int[10]` record. Element 1 starts at -1 and element 3 is
                    // copied from field 91 of the part's map data.
                    worldParts.Add(partId, new int[10]);
                    worldParts[partId][1] = -1;
                    worldParts[partId][3] = int.Parse(DateFile.instance.partWorldMapDate[partId][91]);
                }
            }
            // `Add` throws if the key already exists. So `baseWorldDate`, and the part-keyed
            // tables filled below, must not already hold these ids when the coroutine runs.
            DateFile.instance.baseWorldDate.Add(worldId, worldParts);
            List<int> partIds = new List<int>(DateFile.instance.baseWorldDate[worldId].Keys);
            int birthPartId = -1;
            // `newActorBirthPlaceId` is 1-based while `worldId` is 0-based, hence the -1.
            if (worldId == DateFile.instance.newActorBirthPlaceId - 1)
            {
                // The birth part is the third part id in key order. The birth world must therefore
                // have at least three non-empty slots, or this index throws.
                birthPartId = partIds[2];
            }
            for (int m = 0; m < partIds.Count; m++)
            {
                int partId = partIds[m];
                Dictionary<int, string> partDate = new Dictionary<int, string>(DateFile.instance.partWorldMapDate[partId]);
                // Field 96 gives the border width in cells and field 98 the side length of a
                // square map. `placeCount` is the side length squared; example: a side of 9 gives
                // 81 places.
                int edgeSize = int.Parse(partDate[96]);
                int mapSize = int.Parse(partDate[98]);
                int placeCount = mapSize * mapSize;
                Dictionary<int, Dictionary<int, string>> partWorld = new Dictionary<int, Dictionary<int, string>>();
                List<int> edgePlaces = new List<int>();
                List<int> innerPlaces = new List<int>();
                for (int placeId = 0; placeId < placeCount; placeId++)
                {
                    partWorld.Add(placeId, new Dictionary<int, string>());
                    // Every place starts with field 999 taken from the part's field 97, field 98
                    // copied from the part's field 0, and field 84 set to a random 0–4.
                    partWorld[placeId][999] = partDate[97];
                    partWorld[placeId][98] = DateFile.instance.partWorldMapDate[partId][0];
                    partWorld[placeId][84] = UnityEngine.Random.Range(0, 5).ToString();
                    // A place is on the border if it lies in the first `edgeSize` rows, in the
                    // last ones, or in the first or last `edgeSize` columns. Example with side 10
                    // and `edgeSize` 2: place 15 (row 1) is border; place 44 (row 4, column 4) is
                    // inner.
                    if (placeId < mapSize * edgeSize || placeId > placeCount - mapSize * edgeSize || placeId % mapSize < edgeSize || placeId % mapSize >= mapSize - edgeSize)
                    {
                        edgePlaces.Add(placeId);
                    }
                    else
                    {
                        innerPlaces.Add(placeId);
                    }
                }
                // The part map is registered before `MakePlaceDate` and the `GetNewMapDate` calls
                // below read from it.
                DateFile.instance.newWorldDate.Add(partId, partWorld);
                // A part whose field 101 is 0 is treated specially. It records the center place in
                // `mianPlaceId`, sets element 0 of its base record to 1, and below it has resource
                // keys 6 and up zeroed.
                if (int.Parse(DateFile.instance.partWorldMapDate[partId][101]) == 0)
                {
                    // The center of a square map. Side 9 gives (81-1)/2 = 40, which is row 4,
                    // column 4. With an even side such as 10 it gives 49, just left of the middle.
                    int centerPlaceId = (placeCount - 1) / 2;
                    DateFile.instance.mianPlaceId = centerPlaceId;
                    DateFile.instance.baseWorldDate[worldId][partId][0] = 1;
                    int centerPlaceDate = int.Parse(DateFile.instance.partWorldMapDate[partId][6]);
                    // When field 6 is positive, the center place is replaced by a new dictionary
                    // holding only field 999, which drops fields 98 and 84 set above. It is also
                    // removed from `innerPlaces`, so `MakePlaceDate` does not fill it.
                    if (centerPlaceDate > 0)
                    {
                        DateFile.instance.newWorldDate[partId][centerPlaceId] = new Dictionary<int, string>();
                        DateFile.instance.newWorldDate[partId][centerPlaceId][999] = centerPlaceDate.ToString();
                        innerPlaces.Remove(centerPlaceId);
                    }
                }
                // `MakePlaceDate` fills the places from the inner and border lists. The last
                // argument is true only for the birth part chosen above.
                DateFile.instance.MakePlaceDate(worldId, partId, partDate, innerPlaces, edgePlaces, DateFile.instance.villageNameDate, partId == birthPartId);
                Dictionary<int, int> placeShow = new Dictionary<int, int>();
                Dictionary<int, int> homes = new Dictionary<int, int>();
                Dictionary<int, Dictionary<int, int[]>> homeBuildings = new Dictionary<int, Dictionary<int, int[]>>();
                Dictionary<int, int[]> resources = new Dictionary<int, int[]>();
                // This second pass reads the finished places through `GetNewMapDate` and builds
                // the display, home, building, resource and gang tables for the part.
                for (int placeId = 0; placeId < placeCount; placeId++)
                {
                    // Field 93 is parsed twice. Only positive values are recorded, so places that
                    // are not shown stay out of `placeShow`.
                    if (int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 93)) > 0)
                    {
                        placeShow.Add(placeId, int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 93)));
                    }
                    // The outermost ring of cells is always marked 1. The indexer is used instead
                    // of `Add` because the line above may already have added the key.
                    if (placeId < mapSize || placeId > placeCount - mapSize || placeId % mapSize < 1 || placeId % mapSize >= mapSize - 1)
                    {
                        placeShow[placeId] = 1;
                    }
                    // Places whose field 89 is 6 keep their `placeShow` entry but get no home,
                    // resource or gang data.
                    if (int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 89)) == 6)
                    {
                        continue;
                    }
                    if (int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 31)) != 0)
                    {
                        homes.Add(placeId, 0);
                        Dictionary<int, int[]> buildings = new Dictionary<int, int[]>();
                        // Field 32 is squared to give the building slots. Example: 3 gives 9
                        // slots, each an empty `int[20]`.
                        int buildingCount = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32)) * int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32));
                        for (int b = 0; b < buildingCount; b++)
                        {
                            buildings.Add(b, new int[20]);
                        }
                        homeBuildings.Add(placeId, buildings);
                    }
                    // Nine resource totals, read from place fields 1 to 9.
                    int[] placeResource = new int[9];
                    for (int r = 0; r < placeResource.Length; r++)
                    {
                        int dateKey = r + 1;
                        int baseValue = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, dateKey));
                        // Field 9 is copied as is, with none of the rolls below.
                        if (dateKey == 9)
                        {
                            placeResource[r] = baseValue;
                        }
                        else
                        {
                            int newValue = baseValue;
                            if (baseValue < 0)
                            {
                                // A negative base is a random range. Example: -8 gives `Range(4,
                                // 9)`, so 4 to 8, then times 5 for 20 to 40.
                                newValue = UnityEngine.Random.Range(Mathf.Abs(baseValue) / 2, Mathf.Abs(baseValue) + 1) * 5;
                            }
                            else if (baseValue != 0 && UnityEngine.Random.Range(0, 100) < 50)
                            {
                                // A positive base is changed half the time. When changed, it has a
                                // 35% chance to rise by 5–25 in steps of 5; otherwise it falls by
                                // the same amount, floored at 0. Example: 30 becomes 35–55 or
                                // 5–25. A base of 0 is never changed.
                                newValue = Mathf.Max((UnityEngine.Random.Range(0, 100) < 35) ? (baseValue + (1 + UnityEngine.Random.Range(0, 5)) * 5) : (baseValue - (1 + UnityEngine.Random.Range(0, 5)) * 5), 0);
                            }
                            // In the part whose field 101 is 0, fields 6 to 8 are always zeroed.
                            if (int.Parse(DateFile.instance.partWorldMapDate[partId][101]) == 0 && dateKey >= 6)
                            {
                                newValue = 0;
                            }
                            // The place map is written only when the rolled value differs from the
                            // base, so rolled changes are kept while unchanged fields are left as
                            // they are.
                            if (newValue != baseValue)
                            {
                                DateFile.instance.newWorldDate[partId][placeId][dateKey] = newValue.ToString();
                            }
                            // The stored resource is part of the place value: 25–50% (rolled) for
                            // fields 1–6 and a fixed 50% for fields 7 and 8. Integer division
                            // rounds down. Example: 40 at 30% gives 12.
                            placeResource[r] = newValue * ((dateKey < 7) ? UnityEngine.Random.Range(25, 51) : 50) / 100;
                        }
                    }
                    resources.Add(placeId, placeResource);
                    // Field 94 holds a preset gang id; 0 or less means the place has no gang.
                    int presetGangId = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 94));
                    if (presetGangId > 0)
                    {
                        int gangGroupTyp = int.Parse(DateFile.instance.presetGangDate[presetGangId][110]);
                        int gangId = presetGangId;
                        // A group type above 100 gets its own gang id per place, built as part ×
                        // 10000 + place. Example: part 12, place 345 gives 120345. The new id is
                        // written back to place field 94.
                        if (gangGroupTyp > 100)
                        {
                            gangId = partId * 10000 + placeId;
                            DateFile.instance.newWorldDate[partId][placeId][94] = gangId.ToString();
                            DateFile.instance.gangDate.Add(gangId, new Dictionary<int, string>());
                            // The gang name is the place name with the first two pipe pieces of
                            // message 10 entry 0 removed.
                            DateFile.instance.gangDate[gangId][0] = DateFile.instance.GetNewMapDate(partId, placeId, 0).Replace(DateFile.instance.massageDate[10][0].Split(new char[]
                            {
                                '|'
                            })[0], "").Replace(DateFile.instance.massageDate[10][0].Split(new char[]
                            {
                                '|'
                            })[1], "");
                        }
                        else
                        {
                            // Otherwise the preset id is the gang id. `Add` throws if the same
                            // preset id turns up at a second place, so such ids must be unique
                            // across the map.
                            DateFile.instance.gangDate.Add(gangId, new Dictionary<int, string>());
                        }
                        // Records the gang's world, part and place in fields 11, 3 and 4, and its
                        // preset id in field 999.
                        DateFile.instance.gangDate[gangId][11] = worldId.ToString();
                        DateFile.instance.gangDate[gangId][3] = partId.ToString();
                        DateFile.instance.gangDate[gangId][4] = placeId.ToString();
                        DateFile.instance.gangDate[gangId][999] = presetGangId.ToString();
                        // Gang 16 is registered but gets no members; `continue` moves on to the
                        // next place.
                        if (gangId == 16)
                        {
                            continue;
                        }
                        // Nine levels. Level `level` reads group-table column `level + 1` and
                        // passes `level + 1` as the member level.
                        for (int level = 0; level < 9; level++)
                        {
                            int groupValueId = int.Parse(DateFile.instance.presetGangGroupDate[gangGroupTyp][level + 1]);
                            Dictionary<int, string> groupDate = DateFile.instance.presetGangGroupDateValue[groupValueId];
                            // Field 1 of the group row is the member count, reduced to half plus
                            // one by integer division. Example: 5 gives 3, 1 gives 1; 0 or less
                            // creates no one.
                            int actorCount = int.Parse(groupDate[1]);
                            if (actorCount > 0)
                            {
                                actorCount = actorCount / 2 + 1;
                                for (int n = 0; n < actorCount; n++)
                                {
                                    int presetGender = int.Parse(groupDate[101]);
                                    int age = int.Parse(groupDate[401]);
                                    // A positive base age is moved by up to ±25%, with the upper
                                    // end excluded. Example: 40 gives `Range(-10, 10)`, so 30–39.
                                    // A base of 0 or less becomes -1 and then takes `MakeRandAge`.
                                    age = ((age <= 0) ? -1 : (age + UnityEngine.Random.Range(-age * 25 / 100, age * 25 / 100)));
                                    age = ((age == -1) ? DateFile.instance.MakeRandAge() : age);
                                    // Place field 87 is the base actor template. Adding gender
                                    // minus 1 picks the matching template, so gender 1 uses the
                                    // base and gender 2 uses base + 1.
                                    int baseActorId = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 87));
                                    int gender = (presetGender <= 0) ? ((UnityEngine.Random.Range(0, 100) >= 50) ? 2 : 1) : presetGender;
                                    int actorId = DateFile.instance.MakeGangActor(baseActorId + gender - 1, gangId, level + 1, age, partId, placeId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
                                    // The surname id is kept so that relatives created below can
                                    // share it.
                                    int actorSurname = int.Parse(DateFile.instance.GetActorDate(actorId, 29, false));
                                    // For actors older than 14, there is a 10% chance to replace
                                    // feature 4001 with 4002, unless the actor has feature 1001
                                    // (gender 1) or 1002 (gender 2).
                                    if (age > 14 && UnityEngine.Random.Range(0, 100) < 10 && !DateFile.instance.GetActorFeature(actorId).Contains((gender != 1) ? 1002 : 1001))
                                    {
                                        DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
                                    }
                                    int relativeAge = age;
                                    // 75% of actors get no relatives. The rest start with one and
                                    // gain one more for each of two 10% rolls, so at most three.
                                    int relativeCount = (UnityEngine.Random.Range(0, 100) < 25) ? 1 : 0;
                                    if (relativeCount > 0)
                                    {
                                        for (int c = 0; c < 2; c++)
                                        {
                                            if (UnityEngine.Random.Range(0, 100) < 10)
                                            {
                                                relativeCount++;
                                            }
                                        }
                                        for (int c = 0; c < relativeCount; c++)
                                        {
                                            // Each relative is 1–2 years older than the one
                                            // before. Example: starting at 30, three relatives
                                            // could be 32, 33 and 35.
                                            relativeAge += UnityEngine.Random.Range(1, 3);
                                            // The relative's level comes from field 804. Unlike
                                            // the main loop, it is used directly as the column
                                            // index, with no +1.
                                            int relativeLevel = int.Parse(groupDate[804]);
                                            int relativePresetGender = int.Parse(DateFile.instance.presetGangGroupDateValue[int.Parse(DateFile.instance.presetGangGroupDate[gangGroupTyp][relativeLevel])][101]);
                                            int relativeGender = (relativePresetGender <= 0) ? ((UnityEngine.Random.Range(0, 100) >= 50) ? 2 : 1) : relativePresetGender;
                                            int relativeId = 0;
                                            // 75% of relatives share the actor's surname and get
                                            // the actor passed in both parent arguments, linked
                                            // with social type 302. The rest are separate actors
                                            // linked with type 308.
                                            if (UnityEngine.Random.Range(0, 100) < 75)
                                            {
                                                relativeId = DateFile.instance.MakeGangActor(baseActorId + relativeGender - 1, gangId, relativeLevel, relativeAge, partId, placeId, 0, 0, actorSurname, "", -1, null, null, -1, actorId, actorId);
                                                DateFile.instance.AddSocial(actorId, relativeId, 302);
                                            }
                                            else
                                            {
                                                relativeId = DateFile.instance.MakeGangActor(baseActorId + relativeGender - 1, gangId, relativeLevel, relativeAge, partId, placeId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
                                                DateFile.instance.AddSocial(actorId, relativeId, 308);
                                            }
                                            // This check uses the main actor's age, not
                                            // `relativeAge`, but tests the relative's own
                                            // features.
                                            if (age > 14 && UnityEngine.Random.Range(0, 100) < 10 && !DateFile.instance.GetActorFeature(relativeId).Contains((relativeGender != 1) ? 1002 : 1001))
                                            {
                                                DateFile.instance.ChangeActorFeature(relativeId, 4001, 4002);
                                            }
                                        }
                                    }
                                    // Spouses are considered only when group field 803 is non-zero
                                    // and the actor's field 2 is 0.
                                    if (int.Parse(groupDate[803]) != 0 && int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) == 0)
                                    {
                                        // The marriage chance is (age − 20) × 2 percent. Example:
                                        // age 45 gives 50%; age 20 or under gives 0 or less, so
                                        // never.
                                        if (UnityEngine.Random.Range(0, 100) < (age - 20) * 2)
                                        {
                                            // Field 802 decides the spouse's group: the same
                                            // positive level when it is 0, otherwise the negated
                                            // level.
                                            int spouseGroup = (int.Parse(groupDate[802]) == 0) ? (level + 1) : (-level - 1);
                                            // A gender-1 actor's spouse is 0–20 years younger plus
                                            // 0–5 older; a gender-2 actor's spouse is offset the
                                            // other way. Either way the age is at least 15.
                                            // Example: a gender-1 actor aged 30 gets a spouse aged
                                            // 15–35.
                                            int spouseAge = Mathf.Max((gender != 1) ? (age + UnityEngine.Random.Range(0, 21) - UnityEngine.Random.Range(0, 6)) : (age - UnityEngine.Random.Range(0, 21) + UnityEngine.Random.Range(0, 6)), 15);
                                            int spouseGender = (gender != 1) ? 1 : 2;
                                            int spouseId = DateFile.instance.MakeGangActor(baseActorId + spouseGender - 1, gangId, spouseGroup, spouseAge, partId, placeId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
                                            // In 75% of cases both partners swap feature 4001 for
                                            // 4002, but only if neither has the feature that
                                            // blocks it for their gender.
                                            if (UnityEngine.Random.Range(0, 100) < 75 && !DateFile.instance.GetActorFeature(actorId).Contains((gender != 1) ? 1002 : 1001) && !DateFile.instance.GetActorFeature(spouseId).Contains((spouseGender != 1) ? 1002 : 1001))
                                            {
                                                DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
                                                DateFile.instance.ChangeActorFeature(spouseId, 4001, 4002);
                                            }
                                            DateFile.instance.AddSocial(actorId, spouseId, 309);
                                            if (UnityEngine.Random.Range(0, 100) < 10)
                                            {
                                                DateFile.instance.MakeLover(int.Parse(groupDate[804]), age, baseActorId, gangId, actorId, gender, partId, placeId);
                                            }
                                            // The child chance compares a roll below 20000 with
                                            // the product of both partners' field 24. Example: 100
                                            // × 100 = 10000 gives 50%. This branch also swaps 4001
                                            // for 4002 on both and passes relation type 303.
                                            if (UnityEngine.Random.Range(0, 20000) < int.Parse(DateFile.instance.GetActorDate(actorId, 24, true)) * int.Parse(DateFile.instance.GetActorDate(spouseId, 24, true)))
                                            {
                                                DateFile.instance.ChangeActorFeature(spouseId, 4001, 4002);
                                                DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
                                                // The younger partner's age is passed. The gender-1
                                                // partner always goes in the first parent slot and
                                                // the other partner in the second.
                                                DateFile.instance.MakeChildren(gangGroupTyp, int.Parse(groupDate[803]), (age >= spouseAge) ? spouseAge : age, baseActorId, gangId, (gender != 1) ? spouseId : actorId, (gender != 1) ? actorId : spouseId, 303, partId, placeId);
                                            }
                                            else if (UnityEngine.Random.Range(0, 100) < (age - 40) * 2)
                                            {
                                                // Otherwise there is a second chance of (age − 40) ×
                                                // 2 percent, with relation type 304 and no feature
                                                // change. It is never possible at age 40 or under.
                                                DateFile.instance.MakeChildren(gangGroupTyp, int.Parse(groupDate[803]), (age >= spouseAge) ? spouseAge : age, baseActorId, gangId, (gender != 1) ? spouseId : actorId, (gender != 1) ? actorId : spouseId, 304, partId, placeId);
                                            }
                                        }
                                        else if (UnityEngine.Random.Range(0, 100) < 25)
                                        {
                                            // Actors who pass the field 803 and field 2 checks but
                                            // fail the marriage roll still get a 25% chance of a
                                            // lover.
                                            DateFile.instance.MakeLover(int.Parse(groupDate[804]), age, baseActorId, gangId, actorId, gender, partId, placeId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The four per-part tables are added once all of the part's places are done. `Add`
                // throws if two worlds list the same part id.
                DateFile.instance.mapPlaceShowDate.Add(partId, placeShow);
                DateFile.instance.placeResource.Add(partId, resources);
                DateFile.instance.baseHomeDate.Add(partId, homes);
                DateFile.instance.homeBuildingsDate.Add(partId, homeBuildings);
            }
            // `waitForFrame` is a shared yield object on `DateFile`; yielding here hands control
            // back after each world.
            yield return DateFile.instance.waitForFrame;
        }
        // The three color-lock choices are saved so that `Start` can restore them the next time
        // the screen opens.
        DateFile.instance.newActorHairColorLock = this.hairColorLock.isOn;
        DateFile.instance.newActorEyebrowsColorLock = this.eyebrowsColorLock.isOn;
        DateFile.instance.newActorBeardColorLock = this.beardColorLock.isOn;
        // Clears `Loading.instance.newGameDate` once all 16 worlds are built.
        Loading.instance.newGameDate = false;
    }

    // Token: 0x060005B4 RID: 1460 RVA: 0x000520C4 File Offset: 0x000502C4
    private void SetAbilityView()
    {
        // Clears the old items first so that calling this again does not duplicate them.
        this.RemoveAbility();
        List<int> abilityIds = new List<int>(DateFile.instance.abilityDate.Keys);
        for (int i = 0; i < abilityIds.Count; i++)
        {
            int abilityId = abilityIds[i];
            GameObject abilityItem = UnityEngine.Object.Instantiate<GameObject>(this.ability, Vector3.zero, Quaternion.identity);
            // The item name holds "holder,abilityId", with 0 for the selectable list and 1 for the
            // chosen list. `UpdateAbility` and `AbilityIsOk` read this format back.
            abilityItem.name = "0," + abilityId;
            // Field 1 of the ability row is its category and selects which `abilityHolder` column
            // gets the item.
            abilityItem.transform.SetParent(this.abilityHolder[int.Parse(DateFile.instance.abilityDate[abilityId][1])], false);
            abilityItem.transform.Find("AbilityName").GetComponent<Text>().text = DateFile.instance.abilityDate[abilityId][0];
            Text levelText = abilityItem.transform.Find("AbilityPLevelText").GetComponent<Text>();
            levelText.text = "";
            // Field 2 is the point cost, shown with a leading minus sign.
            abilityItem.transform.Find("AbilityPText").GetComponent<Text>().text = "-" + DateFile.instance.abilityDate[abilityId][2];
            // A second copy of the same prefab goes into the chosen list. `UpdateAbility` shows it
            // only while the ability is selected.
            GameObject chooseItem = UnityEngine.Object.Instantiate<GameObject>(this.ability, Vector3.zero, Quaternion.identity);
            chooseItem.name = "1," + abilityId;
            chooseItem.transform.SetParent(this.chooseHolder, false);
            chooseItem.transform.Find("AbilityName").GetComponent<Text>().text = DateFile.instance.abilityDate[abilityId][0];
            Text chooseLevelText = chooseItem.transform.Find("AbilityPLevelText").GetComponent<Text>();
            chooseLevelText.text = "";
            // Field 3 is the required category level. 0 shows the text from message 12 entry 5.
            // Otherwise a symbol is repeated once per level, with a line break before the third.
            // Example: 4 gives two symbols, a new line, then two more.
            int needLevel = int.Parse(DateFile.instance.abilityDate[abilityId][3]);
            if (needLevel == 0)
            {
                levelText.text = DateFile.instance.massageDate[12][5];
                chooseLevelText.text = DateFile.instance.massageDate[12][5];
            }
            else
            {
                for (int j = 0; j < needLevel; j++)
                {
                    levelText.text += ((j == 2) ? ("\n" + DateFile.instance.massageDate[12][3]) : DateFile.instance.massageDate[12][3]);
                    chooseLevelText.text += ((j == 2) ? ("\n" + DateFile.instance.massageDate[12][3]) : DateFile.instance.massageDate[12][3]);
                }
            }
            // The requirement text is colored by category (0, 1 or 2). Any other category keeps
            // the prefab's color.
            switch (int.Parse(DateFile.instance.abilityDate[abilityId][1]))
            {
                case 0:
                    levelText.color = DateFile.instance.levelColor[3];
                    chooseLevelText.color = DateFile.instance.levelColor[3];
                    break;
                case 1:
                    levelText.color = DateFile.instance.levelColor[6];
                    chooseLevelText.color = DateFile.instance.levelColor[6];
                    break;
                case 2:
                    levelText.color = DateFile.instance.levelColor[5];
                    chooseLevelText.color = DateFile.instance.levelColor[5];
                    break;
            }
            chooseItem.transform.Find("AbilityPText").GetComponent<Text>().text = "-" + DateFile.instance.abilityDate[abilityId][2];
        }
        this.UpdateAbility();
    }

    // Token: 0x060005B5 RID: 1461 RVA: 0x0005241C File Offset: 0x0005061C
    private void RemoveAbility()
    {
        // `Destroy` takes effect at the end of the frame, so `childCount` does not shrink during
        // these loops and indexing by `j` reaches every child.
        for (int i = 0; i < this.abilityHolder.Length; i++)
        {
            for (int j = 0; j < this.abilityHolder[i].childCount; j++)
            {
                UnityEngine.Object.Destroy(this.abilityHolder[i].GetChild(j).gameObject);
            }
        }
        for (int k = 0; k < this.chooseHolder.childCount; k++)
        {
            UnityEngine.Object.Destroy(this.chooseHolder.GetChild(k).gameObject);
        }
    }

    // Token: 0x060005B6 RID: 1462 RVA: 0x000524C4 File Offset: 0x000506C4
    private void UpdateAbility()
    {
        // All figures come from `chooseAbility`: remaining points and, per category, the sum of
        // the chosen costs.
        int abilityP = this.GetAbilityP();
        int abilityLevel = this.GetAbilityLevel(0);
        int abilityLevel2 = this.GetAbilityLevel(1);
        int abilityLevel3 = this.GetAbilityLevel(2);
        // Message 7001 entry 4 is split on pipes, and piece 1 is shown before the remaining
        // points.
        this.abilityP.text = DateFile.instance.massageDate[7001][4].Split(new char[]
        {
            '|'
        })[1] + abilityP;
        this.familyPText.text = abilityLevel.ToString();
        this.wealthPText.text = abilityLevel2.ToString();
        this.skillPText.text = abilityLevel3.ToString();
        this.familyPBaseText.text = abilityLevel.ToString();
        this.wealthPBaseText.text = abilityLevel2.ToString();
        this.skillPBaseText.text = abilityLevel3.ToString();
        // Each bar fills in tenths. Example: a category level of 4 gives a fill of 0.4.
        this.familyBar.fillAmount = (float)abilityLevel / 10f;
        this.wealthBar.fillAmount = (float)abilityLevel2 / 10f;
        this.skillBar.fillAmount = (float)abilityLevel3 / 10f;
        for (int i = 0; i < this.abilityHolder.Length; i++)
        {
            for (int j = 0; j < this.abilityHolder[i].childCount; j++)
            {
                GameObject abilityItem = this.abilityHolder[i].GetChild(j).gameObject;
                int abilityId = int.Parse(abilityItem.name.Split(new char[]
                {
                    ','
                })[1]);
                int holderTyp = int.Parse(abilityItem.name.Split(new char[]
                {
                    ','
                })[0]);
                // All items under `abilityHolder` are named with holder 0, so in practice this is
                // "remaining points ≥ cost". It decides whether the cost text is white or the
                // warning color.
                bool canAfford = (holderTyp == 0 && abilityP >= int.Parse(DateFile.instance.abilityDate[abilityId][2])) || holderTyp == 1;
                // A chosen ability is hidden from the selectable list; its copy appears in the
                // chosen list instead.
                abilityItem.SetActive(!this.chooseAbility.Contains(abilityId));
                // A button can be clicked only if the cost fits the remaining points and the
                // required level is at most the current level of its category. Example: with 3
                // points left and category level 2, an ability costing 2 and needing level 3 stays
                // disabled.
                abilityItem.GetComponent<Button>().interactable = (int.Parse(DateFile.instance.abilityDate[abilityId][2]) <= abilityP && int.Parse(DateFile.instance.abilityDate[abilityId][3]) <= this.GetAbilityLevel(int.Parse(DateFile.instance.abilityDate[abilityId][1])));
                abilityItem.transform.Find("AbilityPText").GetComponent<Text>().color = (canAfford ? new Color(1f, 1f, 1f) : DateFile.instance.levelColor[8]);
            }
        }
        for (int k = 0; k < this.chooseHolder.childCount; k++)
        {
            GameObject chooseItem = this.chooseHolder.GetChild(k).gameObject;
            // Chosen-list copies are shown only for abilities currently in `chooseAbility`.
            chooseItem.SetActive(this.chooseAbility.Contains(int.Parse(chooseItem.name.Split(new char[]
            {
                ','
            })[1])));
        }
    }

    // Token: 0x060005B7 RID: 1463 RVA: 0x000527E8 File Offset: 0x000509E8
    public int GetAbilityP()
    {
        // Starting budget of 10 points, minus the cost of each chosen ability. Example: choices
        // costing 3 and 2 leave 5.
        int points = 10;
        for (int i = 0; i < this.chooseAbility.Count; i++)
        {
            // `SetAbilityIcon` adds abilities without checking the budget. The result can fall
            // below 0 only if the disabled buttons in `UpdateAbility` are bypassed.
            points -= int.Parse(DateFile.instance.abilityDate[this.chooseAbility[i]][2]);
        }
        return points;
    }

    // Token: 0x060005B8 RID: 1464 RVA: 0x00052840 File Offset: 0x00050A40
    public int GetAbilityLevel(int typ)
    {
        // A category's level is the total cost of the chosen abilities in that category. Example:
        // choosing costs 2 and 3 in category 1 gives level 5 for category 1.
        int level = 0;
        for (int i = 0; i < this.chooseAbility.Count; i++)
        {
            int abilityId = this.chooseAbility[i];
            if (int.Parse(DateFile.instance.abilityDate[abilityId][1]) == typ)
            {
                level += int.Parse(DateFile.instance.abilityDate[abilityId][2]);
            }
        }
        return level;
    }

    // Token: 0x060005B9 RID: 1465 RVA: 0x000528AC File Offset: 0x00050AAC
    public void SetAbilityIcon(int id)
    {
        // The call toggles: a chosen id is removed and an unchosen one is added.
        if (this.chooseAbility.Contains(id))
        {
            int abilityTyp = int.Parse(DateFile.instance.abilityDate[id][1]);
            int needLevel = int.Parse(DateFile.instance.abilityDate[id][3]);
            // When an ability is removed, others in the same category with a non-zero requirement
            // higher than its own are removed too. Example: removing one with requirement 1 also
            // drops those needing 2 or 3, but keeps those needing 0 or 1.
            this.chooseAbility.Remove(id);
            List<int> removeList = new List<int>();
            for (int i = 0; i < this.chooseAbility.Count; i++)
            {
                int otherId = this.chooseAbility[i];
                int otherNeedLevel = int.Parse(DateFile.instance.abilityDate[otherId][3]);
                if (int.Parse(DateFile.instance.abilityDate[otherId][1]) == abilityTyp && otherNeedLevel != 0 && otherNeedLevel > needLevel)
                {
                    removeList.Add(otherId);
                }
            }
            // The removals go through a separate list because removing from `chooseAbility` while
            // looping over it would shift the indices.
            if (removeList.Count > 0)
            {
                for (int j = 0; j < removeList.Count; j++)
                {
                    this.chooseAbility.Remove(removeList[j]);
                }
            }
        }
        else
        {
            // Adding does not check points or level here; that gating is done by `UpdateAbility`
            // through `Button.interactable`.
            this.chooseAbility.Add(id);
        }
        // Refreshes points, bars and both lists after every toggle.
        this.UpdateAbility();
    }

    // Token: 0x060005BA RID: 1466 RVA: 0x000529A4 File Offset: 0x00050BA4
    private bool AbilityIsOk()
    {
        // Checks every shown chosen ability against the current level of its category. A removal
        // can lower a level below what a remaining choice needs; then this returns false and
        // `UpdateNewGameButton` disables the start button.
        for (int i = 0; i < this.chooseHolder.childCount; i++)
        {
            GameObject chooseItem = this.chooseHolder.GetChild(i).gameObject;
            if (chooseItem.activeInHierarchy)
            {
                int abilityId = int.Parse(chooseItem.name.Split(new char[]
                {
                    ','
                })[1]);
                if (int.Parse(DateFile.instance.abilityDate[abilityId][3]) > this.GetAbilityLevel(int.Parse(DateFile.instance.abilityDate[abilityId][1])))
                {
                    return false;
                }
            }
        }
        return true;
    }

    // Token: 0x060005BB RID: 1467 RVA: 0x00052A58 File Offset: 0x00050C58
    public void SetBirthPlaceId(int placeId)
    {
        // The birthplace id is 1-based and indexes `placeWorldDate` directly.
        DateFile.instance.newActorBirthPlaceId = placeId;
        int[] homeTypAllowed = new int[6];
        // Field 97 lists the allowed home types separated by pipes. Example: "0|3" enables types 0
        // and 3 and disables the rest.
        string[] homeTyps = DateFile.instance.placeWorldDate[placeId][97].Split(new char[]
        {
            '|'
        });
        for (int i = 0; i < homeTyps.Length; i++)
        {
            // Each listed value must be between 0 and 5, or this index throws.
            homeTypAllowed[int.Parse(homeTyps[i])] = 1;
        }
        bool resetHomeTyp = false;
        for (int j = 0; j < homeTypAllowed.Length; j++)
        {
            this.homeTypToggles[j].interactable = (homeTypAllowed[j] == 1);
            // If the selected home type is disabled for the new birthplace, the choice is reset.
            if (this.homeTypToggles[j].isOn && !this.homeTypToggles[j].interactable)
            {
                resetHomeTyp = true;
            }
        }
        if (resetHomeTyp)
        {
            // Falls back to home type 0 and turns on its toggle.
            DateFile.instance.newActorHomeTypId = 0;
            this.homeTypToggles[0].isOn = true;
        }
        this.UpdatePlaceMassage();
    }

    // Token: 0x060005BC RID: 1468 RVA: 0x00052B54 File Offset: 0x00050D54
    private void SetFristPlace(int placeId)
    {
        // Called from `Start` with the 0-based index, birthplace minus 1. It turns on that place's
        // toggle and its three highlight objects.
        this.placeToggles[placeId].isOn = true;
        this.placeImage[placeId].SetActive(true);
        this.placeChoseImage[placeId].SetActive(true);
        this.placeGongImage[placeId].SetActive(true);
    }

    // Token: 0x060005BD RID: 1469 RVA: 0x00052BA5 File Offset: 0x00050DA5
    public void SetHomeTypId(int typ)
    {
        // Toggle groups can fire for more than one toggle during a switch; acting only on a real
        // change avoids refreshing the texts for nothing.
        if (DateFile.instance.newActorHomeTypId != typ)
        {
            DateFile.instance.newActorHomeTypId = typ;
            this.UpdatePlaceMassage();
        }
    }

    // Token: 0x060005BE RID: 1470 RVA: 0x00052BD0 File Offset: 0x00050DD0
    private void UpdatePlaceMassage()
    {
        // Indexing conventions: `placeWorldDate` uses the 1-based id, while `allWorldDate` and
        // `mapPlaceIcon` use id − 1. Example: birthplace 3 reads `placeWorldDate[3]`,
        // `allWorldDate[2]` and icon 2.
        this.birthPlaceNameText.text = DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId][98];
        this.homeTypText.text = DateFile.instance.homeTypDate[DateFile.instance.newActorHomeTypId][0];
        this.placeTypImage.sprite = GetSprites.instance.homeTypIcon[DateFile.instance.newActorHomeTypId];
        this.placeMassageIcon.sprite = GetSprites.instance.mapPlaceIcon[DateFile.instance.newActorBirthPlaceId - 1];
        // Message 7001 entry 5 holds two pipe pieces joining the world name to the colored place
        // name (piece 0) and to the second name (piece 1).
        this.placeNameText.text = DateFile.instance.allWorldDate[DateFile.instance.newActorBirthPlaceId - 1][0] + DateFile.instance.massageDate[7001][5].Split(new char[]
        {
            '|'
        })[0] + DateFile.instance.SetColoer(20008, DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId][0], false);
        // The second entry for each birthplace sits at id + 100. Example: birthplace 3 reads
        // `placeWorldDate[103]` for this name and for the description below.
        this.gongNameText.text = DateFile.instance.allWorldDate[DateFile.instance.newActorBirthPlaceId - 1][0] + DateFile.instance.massageDate[7001][5].Split(new char[]
        {
            '|'
        })[1] + DateFile.instance.SetColoer(20008, DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId + 100][0], false);
        this.placeMassageText.text = DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId][99];
        this.gongMassageText.text = DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId + 100][99];
    }

    // Token: 0x060005BF RID: 1471 RVA: 0x00052EA4 File Offset: 0x000510A4
    private void UpdateMassageHolderSize()
    {
        // The description panel is 140 units tall plus the current heights of both description
        // texts. It is resized every frame from `LateUpdate`, so it follows the texts after their
        // layout has changed.
        this.placeMassageHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 140f + this.placeMassageText.rectTransform.sizeDelta.y + this.gongMassageText.rectTransform.sizeDelta.y);
    }

    // Token: 0x060005C0 RID: 1472 RVA: 0x00052F04 File Offset: 0x00051104
    public void SetAgetTime(int vaule)
    {
        // The six settings setters store the chosen option and re-rate the difficulty. Each value
        // is also an index into its toggle row in `Start`.
        DateFile.instance.newActorAgeTime = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C1 RID: 1473 RVA: 0x00052F17 File Offset: 0x00051117
    public void SetEnemyBorn(int vaule)
    {
        DateFile.instance.newActorEnemyBorn = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C2 RID: 1474 RVA: 0x00052F2A File Offset: 0x0005112A
    public void SetHomeAttack(int vaule)
    {
        DateFile.instance.newActorEnemySize = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C3 RID: 1475 RVA: 0x00052F3D File Offset: 0x0005113D
    public void SetHeirWeaken(int vaule)
    {
        DateFile.instance.newActorXXLevel = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C4 RID: 1476 RVA: 0x00052F50 File Offset: 0x00051150
    public void SetRandomHeir(int vaule)
    {
        DateFile.instance.newActorRandomHeir = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C5 RID: 1477 RVA: 0x00052F63 File Offset: 0x00051163
    public void SetWorldResource(int vaule)
    {
        DateFile.instance.newActorWorldResource = vaule;
        this.UpdateSettingLevel();
    }

    // Token: 0x060005C6 RID: 1478 RVA: 0x00052F78 File Offset: 0x00051178
    private void UpdateSettingLevel()
    {
        // The rating sums the settings, with random heir weighted ×3 and age time left out. Under
        // 4 is tier 0, 4–6 is tier 1, 7–14 is tier 2 and 15 or more is tier 3. Example: 2 + 1 + 1
        // + 1×3 + 0 = 7 gives tier 2.
        int level = DateFile.instance.newActorEnemyBorn + DateFile.instance.newActorEnemySize + DateFile.instance.newActorXXLevel + DateFile.instance.newActorRandomHeir * 3 + DateFile.instance.newActorWorldResource;
        // Message 7002 entry 3 holds the tier names as pipe pieces, so it needs at least four.
        this.settingLevelText.text = DateFile.instance.massageDate[7002][3].Split(new char[]
        {
            '|'
        })[(level >= 4) ? ((level >= 7) ? ((level >= 15) ? 3 : 2) : 1) : 0];
    }

    // Token: 0x060005C7 RID: 1479 RVA: 0x00053000 File Offset: 0x00051200
    public void ShowMassage()
    {
        // Runs at most once per instance of this screen, and only while the settings view is
        // shown.
        if (!this.showSettingMassage && this.settingView.activeSelf)
        {
            this.showSettingMassage = true;
            // The path is built from `SaveDateFile`'s data path, suffix, settings file name and
            // version name.
            string path = string.Format("{0}/SaveFiles{1}{2}{3}", SaveDateFile.instance.datePath, SaveDateFile.instance.GetSaveFilesSuffix(), SaveDateFile.instance.NewGameSettingName, SaveDateFile.instance.saveVersionName);
            // A notice window opens only when that settings file does not exist yet; its title and
            // text are the two pipe pieces of message 8013 entry 1.
            if (!File.Exists(path))
            {
                YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[8013][1].Split(new char[]
                {
                    '|'
                })[0], DateFile.instance.massageDate[8013][1].Split(new char[]
                {
                    '|'
                })[1], false, false);
            }
        }
    }

    // Token: 0x060005C8 RID: 1480 RVA: 0x00053096 File Offset: 0x00051296
    public IEnumerator MakeNewGameMianActor()
    {
        // Copies the chosen settings into the live fields used by the game. From here on the
        // `newActor...` values serve only as inputs.
        DateFile.instance.ageTime = DateFile.instance.newActorAgeTime;
        DateFile.instance.enemyBorn = DateFile.instance.newActorEnemyBorn;
        DateFile.instance.enemySize = DateFile.instance.newActorEnemySize;
        DateFile.instance.xxLevel = DateFile.instance.newActorXXLevel;
        DateFile.instance.randomHeir = DateFile.instance.newActorRandomHeir;
        DateFile.instance.worldResource = DateFile.instance.newActorWorldResource;
        DateFile.instance.homeTypId = DateFile.instance.newActorHomeTypId;
        // Converts the 1-based birthplace id to the 0-based world index, which case 209 below
        // uses.
        DateFile.instance.birthWorldId = DateFile.instance.newActorBirthPlaceId - 1;
        DateFile.instance.mianWorldId = 15;
        DateFile.instance.mianPartId = 9999;
        DateFile.instance.dayTrun = 12;
        // The family list is cleared so that the player actor added below is its first entry.
        DateFile.instance.actorFamilyDate.Clear();
        int birthGangValueId = DateFile.instance.GetGangValueId(DateFile.instance.newActorBirthPlaceId, 3);
        // Field 741 of the birthplace group row is split on pipes. It is passed to `MakeNewActor`,
        // and its first six pieces are later parsed as base values for attributes 61–66.
        string[] presetBaseValues = DateFile.instance.presetGangGroupDateValue[birthGangValueId][741].Split(new char[]
        {
            '|'
        });
        // The actor template is birthplace field 87 plus gender − 1, the same offset used for gang
        // actors. Case 6 below uses the template next to this one.
        int actorTemplateId = int.Parse(DateFile.instance.placeWorldDate[DateFile.instance.newActorBirthPlaceId][87]) + (DateFile.instance.newActorGender - 1);
        int mainActorId = DateFile.instance.MakeNewActor(actorTemplateId, false, 0, -1, -1, presetBaseValues, DateFile.instance.presetGangGroupDateValue[birthGangValueId][721].Split(new char[]
        {
            '|'
        }), DateFile.instance.presetGangGroupDateValue[birthGangValueId][731].Split(new char[]
        {
            '|'
        }), null, 0);
        // Adds feature 3000 + birthday. Example: birthday 5 gives feature 3005.
        DateFile.instance.NewActorFeatures(mainActorId, new List<int>
        {
            3000 + DateFile.instance.newActorBirthday
        }, 0, 0, true, false);
        DateFile.instance.actorFamilyDate.Add(mainActorId);
        DateFile.instance.mianActorId = mainActorId;
        // Overwrites the generated actor's fields with the screen choices: name in 0, surname text
        // in 5 and age in 11.
        DateFile.instance.actorsDate[mainActorId][0] = DateFile.instance.newActorName;
        DateFile.instance.actorsDate[mainActorId][3] = "0";
        DateFile.instance.actorsDate[mainActorId][4] = "50";
        DateFile.instance.actorsDate[mainActorId][5] = DateFile.instance.newActorSurname;
        DateFile.instance.actorsDate[mainActorId][11] = DateFile.instance.newActorAge.ToString();
        // Rolls a value by age-time setting: 0 gives 35–40, 2 gives 55–60, 3 gives 65–70, and any
        // other value (including 1) keeps the default 45–50.
        int lifeValue = UnityEngine.Random.Range(45, 51);
        switch (DateFile.instance.ageTime)
        {
            case 0:
                lifeValue = UnityEngine.Random.Range(35, 41);
                break;
            case 2:
                lifeValue = UnityEngine.Random.Range(55, 61);
                break;
            case 3:
                lifeValue = UnityEngine.Random.Range(65, 71);
                break;
        }
        // The same rolled value is stored in both field 13 and field 12.
        DateFile.instance.actorsDate[mainActorId][13] = lifeValue.ToString();
        DateFile.instance.actorsDate[mainActorId][12] = lifeValue.ToString();
        DateFile.instance.actorsDate[mainActorId][16] = DateFile.instance.newActorGoodnessVaule.ToString();
        DateFile.instance.actorsDate[mainActorId][17] = DateFile.instance.newActorGenderChange.ToString();
        DateFile.instance.actorsDate[mainActorId][25] = DateFile.instance.newActorBirthday.ToString();
        DateFile.instance.actorsDate[mainActorId][207] = "1";
        DateFile.instance.actorsDate[mainActorId][208] = "1";
        DateFile.instance.actorsDate[mainActorId][401] = "50";
        DateFile.instance.actorsDate[mainActorId][402] = "0";
        DateFile.instance.actorsDate[mainActorId][403] = "0";
        DateFile.instance.actorsDate[mainActorId][404] = "0";
        DateFile.instance.actorsDate[mainActorId][405] = "0";
        DateFile.instance.actorsDate[mainActorId][406] = "1000";
        DateFile.instance.actorsDate[mainActorId][407] = "0";
        List<int> surnameIds = new List<int>(DateFile.instance.actorSurnameDate.Keys);
        // Field 29 gets a random surname id from the whole table. It is separate from the typed
        // surname text in field 5.
        DateFile.instance.actorsDate[mainActorId][29] = surnameIds[UnityEngine.Random.Range(0, surnameIds.Count)].ToString();
        DateFile.instance.dayTime = DateFile.instance.GetMaxDayTime();
        // The face and color arrays are turned into strings for the pipe-joined fields below.
        string[] faceColorValues = new string[DateFile.instance.newActorFaceColorDate.Length];
        for (int i = 0; i < DateFile.instance.newActorFaceColorDate.Length; i++)
        {
            faceColorValues[i] = DateFile.instance.newActorFaceColorDate[i].ToString();
        }
        string[] faceValues = new string[DateFile.instance.newActorFaceDate.Length];
        for (int j = 0; j < DateFile.instance.newActorFaceDate.Length; j++)
        {
            faceValues[j] = DateFile.instance.newActorFaceDate[j].ToString();
        }
        // Face charm is derived from gender and face data here. Ability case 7 below can overwrite
        // it with 900.
        DateFile.instance.actorsDate[mainActorId][15] = DateFile.instance.GetFaceCharm(DateFile.instance.newActorGender, DateFile.instance.newActorFaceDate).ToString();
        // The format has exactly eight placeholders. Both arrays need at least eight entries or
        // `string.Format` throws; `Start` creates them with eight.
        DateFile.instance.actorsDate[mainActorId][995] = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", (object[])faceValues);
        DateFile.instance.actorsDate[mainActorId][996] = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", (object[])faceColorValues);
        // The player actor is placed in team slot 0.
        DateFile.instance.acotrTeamDate[0] = mainActorId;
        DateFile.instance.actorsDate[mainActorId][305] = DateFile.instance.MakeNewItem(73601, 0, 0, 50, 20).ToString();
        // Creates a second actor from template 101 and links it to the player with social type
        // 304.
        DateFile.instance.AddSocial(mainActorId, DateFile.instance.MakeNewActor(101, false, 0, -1, -1, null, null, null, null, 20), 304);
        DateFile.instance.cricketBoxDate[0][1] = 71;
        DateFile.instance.cricketBoxDate[1][1] = 72;
        // For attributes 61–66: a preset piece of 0 rolls 35–50, a negative piece rolls 20–35 and
        // a positive piece rolls 50–65. Only the sign of the preset matters.
        for (int k = 0; k < 6; k++)
        {
            int attrValue = int.Parse(presetBaseValues[k]);
            if (attrValue == 0)
            {
                attrValue = UnityEngine.Random.Range(35, 51);
            }
            else if (attrValue < 0)
            {
                attrValue = UnityEngine.Random.Range(20, 36);
            }
            else
            {
                attrValue = UnityEngine.Random.Range(50, 66);
            }
            DateFile.instance.actorsDate[mainActorId][61 + k] = attrValue.ToString();
        }
        bool gainFeature5001 = false;
        bool gainFeature5002 = false;
        // Each chosen ability id applies its own start bonus. Ids not listed in the switch do
        // nothing.
        if (this.chooseAbility.Count > 0)
        {
            for (int x = 0; x < this.chooseAbility.Count; x++)
            {
                switch (this.chooseAbility[x])
                {
                    // Cases 0–5 each replace one attribute with a roll of 65–80, even if the base
                    // roll was higher. The order of fields does not follow the case numbers: case
                    // 1 sets 63 and case 3 sets 62.
                    case 0:
                        DateFile.instance.actorsDate[mainActorId][61] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 1:
                        DateFile.instance.actorsDate[mainActorId][63] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 2:
                        DateFile.instance.actorsDate[mainActorId][66] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 3:
                        DateFile.instance.actorsDate[mainActorId][62] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 4:
                        DateFile.instance.actorsDate[mainActorId][64] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 5:
                        DateFile.instance.actorsDate[mainActorId][65] = UnityEngine.Random.Range(65, 81).ToString();
                        break;
                    case 6:
                        {
                            // Case 6 picks a random world from 1 to 15 and uses that world's group
                            // data to create one more family member.
                            int gangWorldId = UnityEngine.Random.Range(0, 15) + 1;
                            int gangValueId = DateFile.instance.GetGangValueId(gangWorldId, 1);
                            string[] presetActorNameByGangValue = DateFile.instance.presetGangGroupDateValue[gangValueId][741].Split(new char[]
                            {
                                '|'
                            });
                            string[] presetActorSurnameByGangValue = DateFile.instance.presetGangGroupDateValue[gangValueId][721].Split(new char[]
                            {
                                '|'
                            });
                            string[] presetActorByGangValue = DateFile.instance.presetGangGroupDateValue[gangValueId][731].Split(new char[]
                            {
                                '|'
                            });
                            // Gender 1 uses the template one above the player's, and gender 2 the
                            // one below. The relative is created with preset arguments 12 and 900.
                            int familyActorId = DateFile.instance.MakeNewActor((DateFile.instance.newActorGender != 1) ? (actorTemplateId - 1) : (actorTemplateId + 1), true, 0, 12, 900, presetActorNameByGangValue, presetActorSurnameByGangValue, presetActorByGangValue, null, 20);
                            DateFile.instance.NewActorFeatures(familyActorId, new List<int>
                            {
                                3000 + int.Parse(DateFile.instance.GetActorDate(familyActorId, 25, false))
                            }, 0, 0, true, true);
                            // The relative's field 9 gets the chosen world and field 16 copies the
                            // player's goodness.
                            DateFile.instance.actorsDate[familyActorId][9] = gangWorldId.ToString();
                            DateFile.instance.actorsDate[familyActorId][16] = DateFile.instance.newActorGoodnessVaule.ToString();
                            DateFile.instance.actorFamilyDate.Add(familyActorId);
                            // The relative is added to the family with a favor change of 60000 and
                            // linked with social type 301.
                            DateFile.instance.ChangeFavor(familyActorId, 60000, false, false);
                            DateFile.instance.AddSocial(mainActorId, familyActorId, 301);
                            break;
                        }
                    case 7:
                        DateFile.instance.actorsDate[mainActorId][15] = "900";
                        break;
                    case 8:
                        DateFile.instance.actorsDate[mainActorId][901] = "1";
                        break;
                    case 9:
                        // Case 9 repeats the birthday feature call from above, with the last flag
                        // set to true.
                        DateFile.instance.NewActorFeatures(mainActorId, new List<int>
                        {
                            3000 + DateFile.instance.newActorBirthday
                        }, 0, 0, true, true);
                        break;
                    case 100:
                        // -999 as the first argument of `GetItem` is the target for items not
                        // given to the player actor; case 102 uses `mainActorId` instead.
                        DateFile.instance.GetItem(-999, new List<int[]>
                        {
                            new int[] { 11, UnityEngine.Random.Range(0, 3) + 3 },
                            new int[] { 12, UnityEngine.Random.Range(0, 3) + 3 },
                            new int[] { 13, UnityEngine.Random.Range(0, 3) + 3 },
                            new int[] { 14, UnityEngine.Random.Range(0, 3) + 3 },
                            new int[] { 15, UnityEngine.Random.Range(0, 3) + 3 }
                        }, true, -1, 0);
                        break;
                    case 101:
                        DateFile.instance.actorsDate[mainActorId][406] = "10000";
                        break;
                    case 102:
                        DateFile.instance.GetItem(mainActorId, 73605, 1, true, -1, 0);
                        break;
                    case 103:
                        DateFile.instance.GetItem(-999, new List<int[]>
                        {
                            new int[] { 100504, UnityEngine.Random.Range(1, 3) },
                            new int[] { 100505, UnityEngine.Random.Range(0, 2) },
                            new int[] { 100514, UnityEngine.Random.Range(1, 3) },
                            new int[] { 100515, UnityEngine.Random.Range(0, 2) }
                        }, true, -1, 0);
                        break;
                    case 104:
                        DateFile.instance.GetItem(-999, 83605, 1, true, -1, 0);
                        break;
                    case 105:
                        DateFile.instance.GetItem(-999, 76, 1, true, -1, 0);
                        break;
                    case 106:
                        {
                            // `bonusIndex` picks one of the six items, whose count then starts at
                            // 1 instead of 0. So that item gets 1–2 and the others 0–2.
                            int bonusIndex = UnityEngine.Random.Range(0, 6);
                            DateFile.instance.GetItem(mainActorId, new List<int[]>
                            {
                                new int[] { 4205, UnityEngine.Random.Range((bonusIndex != 0) ? 0 : 1, 3) },
                                new int[] { 4212, UnityEngine.Random.Range((bonusIndex != 1) ? 0 : 1, 3) },
                                new int[] { 4219, UnityEngine.Random.Range((bonusIndex != 2) ? 0 : 1, 3) },
                                new int[] { 4226, UnityEngine.Random.Range((bonusIndex != 3) ? 0 : 1, 3) },
                                new int[] { 4233, UnityEngine.Random.Range((bonusIndex != 4) ? 0 : 1, 3) },
                                new int[] { 4240, UnityEngine.Random.Range((bonusIndex != 5) ? 0 : 1, 3) }
                            }, true, -1, 0);
                            break;
                        }
                    case 107:
                        DateFile.instance.GetItem(-999, new List<int[]>
                        {
                            new int[] { 100106, 1 },
                            new int[] { 100118, 1 },
                            new int[] { 100130, 1 },
                            new int[] { 100142, 1 }
                        }, true, -1, 0);
                        break;
                    case 108:
                        {
                            int[] itemIds = new int[]
                            {
                                50809, 50909, 80809, 80818, 80827, 80909, 80918, 80927, 70209, 70309, 74009, 60809, 60909,
                                61009, 61109, 61209, 61309, 61409, 61509, 61609, 61709, 61809, 61909, 62009, 62109
                            };
                            // Makes one new item from a random id in the list and gives it to the
                            // player actor, then sets item fields 92 and 93 to 900 and 1800.
                            int itemId = DateFile.instance.MakeNewItem(itemIds[UnityEngine.Random.Range(0, itemIds.Length)], 0, 0, 100, 20);
                            DateFile.instance.GetItem(mainActorId, itemId, 1, false, -1, 0);
                            DateFile.instance.ChangItemDate(itemId, 92, 900, false);
                            DateFile.instance.ChangItemDate(itemId, 93, 1800, false);
                            break;
                        }
                    case 109:
                        // Case 109 only sets `homeFavorAdd` to 50.
                        DateFile.instance.homeFavorAdd = 50;
                        break;
                    case 200:
                        {
                            // Cases 200–203 each shuffle four skill fields into a random order.
                            List<int> skillPool = new List<int>
                            {
                                501,
                                502,
                                503,
                                504
                            };
                            List<int> skillOrder = new List<int>();
                            while (skillPool.Count > 0)
                            {
                                int index = UnityEngine.Random.Range(0, skillPool.Count);
                                skillOrder.Add(skillPool[index]);
                                skillPool.Remove(skillPool[index]);
                            }
                            for (int l = 0; l < skillOrder.Count; l++)
                            {
                                // The skill at position l rolls 60–70 plus 5 × l, so the last of
                                // the four gets 75–85.
                                int skillValue = UnityEngine.Random.Range(60, 71) + l * 5;
                                // A skill is only raised, never lowered. Example: a current 72
                                // stays when the roll is 68.
                                if (skillValue > int.Parse(DateFile.instance.actorsDate[mainActorId][skillOrder[l]]))
                                {
                                    DateFile.instance.actorsDate[mainActorId][skillOrder[l]] = skillValue.ToString();
                                }
                            }
                            break;
                        }
                    case 201:
                        {
                            List<int> skillPool = new List<int>
                            {
                                506,
                                513,
                                514,
                                515
                            };
                            List<int> skillOrder = new List<int>();
                            while (skillPool.Count > 0)
                            {
                                int index = UnityEngine.Random.Range(0, skillPool.Count);
                                skillOrder.Add(skillPool[index]);
                                skillPool.Remove(skillPool[index]);
                            }
                            for (int m = 0; m < skillOrder.Count; m++)
                            {
                                int skillValue = UnityEngine.Random.Range(60, 71) + m * 5;
                                if (skillValue > int.Parse(DateFile.instance.actorsDate[mainActorId][skillOrder[m]]))
                                {
                                    DateFile.instance.actorsDate[mainActorId][skillOrder[m]] = skillValue.ToString();
                                }
                            }
                            break;
                        }
                    case 202:
                        {
                            List<int> skillPool = new List<int>
                            {
                                505,
                                509,
                                510,
                                516
                            };
                            List<int> skillOrder = new List<int>();
                            while (skillPool.Count > 0)
                            {
                                int index = UnityEngine.Random.Range(0, skillPool.Count);
                                skillOrder.Add(skillPool[index]);
                                skillPool.Remove(skillPool[index]);
                            }
                            for (int n = 0; n < skillOrder.Count; n++)
                            {
                                int skillValue = UnityEngine.Random.Range(60, 71) + n * 5;
                                if (skillValue > int.Parse(DateFile.instance.actorsDate[mainActorId][skillOrder[n]]))
                                {
                                    DateFile.instance.actorsDate[mainActorId][skillOrder[n]] = skillValue.ToString();
                                }
                            }
                            break;
                        }
                    case 203:
                        {
                            List<int> skillPool = new List<int>
                            {
                                507,
                                508,
                                511,
                                512
                            };
                            List<int> skillOrder = new List<int>();
                            while (skillPool.Count > 0)
                            {
                                int index = UnityEngine.Random.Range(0, skillPool.Count);
                                skillOrder.Add(skillPool[index]);
                                skillPool.Remove(skillPool[index]);
                            }
                            for (int o = 0; o < skillOrder.Count; o++)
                            {
                                int skillValue = UnityEngine.Random.Range(60, 71) + o * 5;
                                if (skillValue > int.Parse(DateFile.instance.actorsDate[mainActorId][skillOrder[o]]))
                                {
                                    DateFile.instance.actorsDate[mainActorId][skillOrder[o]] = skillValue.ToString();
                                }
                            }
                            break;
                        }
                    case 204:
                        // Cases 204 and 205 only set flags. The features are added once after the
                        // loop, so choosing the ability never adds them twice.
                        gainFeature5001 = true;
                        break;
                    case 205:
                        gainFeature5002 = true;
                        break;
                    case 206:
                        DateFile.instance.GetItem(-999, new List<int[]>
                        {
                            new int[]
                            {
                                3006,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3013,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3106,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3113,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3206,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3213,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3306,
                                UnityEngine.Random.Range(1, 3)
                            },
                            new int[]
                            {
                                3313,
                                UnityEngine.Random.Range(1, 3)
                            }
                        }, true, -1, 0);
                        break;
                    case 207:
                        {
                            List<int> bookItems = new List<int>
                            {
                                10006,
                                10106,
                                10206,
                                10306,
                                10406,
                                10506
                            };
                            List<int> toolItems = new List<int>
                            {
                                3003,
                                3103,
                                3203,
                                3303,
                                3424,
                                4003
                            };
                            // Three draws without replacement. A book and a tool at the same index
                            // are handed out together, and both lists lose that index, so the
                            // pairs stay aligned.
                            for (int p = 0; p < 3; p++)
                            {
                                int index = UnityEngine.Random.Range(0, bookItems.Count);
                                DateFile.instance.GetItem(-999, bookItems[index], 1, true, -1, 0);
                                DateFile.instance.GetItem(-999, toolItems[index], 1, true, -1, 0);
                                bookItems.Remove(bookItems[index]);
                                toolItems.Remove(toolItems[index]);
                            }
                            break;
                        }
                    case 208:
                        // Fields 601–603 each get 90–100.
                        DateFile.instance.actorsDate[mainActorId][601] = (90 + UnityEngine.Random.Range(0, 11)).ToString();
                        DateFile.instance.actorsDate[mainActorId][602] = (90 + UnityEngine.Random.Range(0, 11)).ToString();
                        DateFile.instance.actorsDate[mainActorId][603] = (90 + UnityEngine.Random.Range(0, 11)).ToString();
                        break;
                    case 209:
                        {
                            List<int[]> birthGongFaIds = new List<int[]>
                            {
                                new int[] { 520107, 530107, 590107 },
                                new int[] { 520207, 530207, 540207, 570207 },
                                new int[] { 520307, 540307 },
                                new int[] { 520407, 530407, 570407 },
                                new int[] { 520507, 550507, 570507, 580507 },
                                new int[] { 530607, 580607, 590607 },
                                new int[] { 520707, 540707, 570707 },
                                new int[] { 520807, 530807, 540807 },
                                new int[] { 520907, 570907, 580907, 590907 },
                                new int[] { 521007, 551007 },
                                new int[] { 521107, 531107, 581107 },
                                new int[] { 521207, 531207, 541207, 571207 },
                                new int[] { 541307, 561307, 571307 },
                                new int[] { 521407, 531407, 581407 },
                                new int[] { 531507, 541507, 551507 }
                            };
                            // `birthWorldId` picks the row of this 15-row table, so it must be
                            // 0–14. One id from that row is chosen at random.
                            int gongFaId = birthGongFaIds[DateFile.instance.birthWorldId][UnityEngine.Random.Range(0, birthGongFaIds[DateFile.instance.birthWorldId].Length)];
                            DateFile.instance.GetItem(mainActorId, gongFaId, 1, true, -1, 20);
                            // The gong-fa id is the item id minus 500000. Example: item 520107
                            // gives 20107.
                            DateFile.instance.ChangeActorGongFa(mainActorId, gongFaId - 500000, 100, 0, 0, false);
                            break;
                        }
                }
            }
            // Yields one frame only when abilities were applied, which gives the applied choices a
            // frame before the final steps run.
            yield return DateFile.instance.waitForFrame;
        }
        if (gainFeature5001)
        {
            DateFile.instance.AddActorFeature(mainActorId, 5001);
        }
        if (gainFeature5002)
        {
            DateFile.instance.AddActorFeature(mainActorId, 5002);
        }
        // Skill 508 is raised to at least a random 40–60 if it is lower, after all ability
        // bonuses.
        int baseSkillValue = 40 + UnityEngine.Random.Range(0, 21);
        if (int.Parse(DateFile.instance.GetActorDate(mainActorId, 508, false)) < baseSkillValue)
        {
            DateFile.instance.actorsDate[mainActorId][508] = baseSkillValue.ToString();
        }
        // Clears `Loading.instance.newGameDate` once the player actor is finished.
        Loading.instance.newGameDate = false;
    }

    // Token: 0x060005C9 RID: 1481 RVA: 0x000530A8 File Offset: 0x000512A8
    private void UpdateNewGameButton()
    {
        // Checked every frame from `Update`. Both names must be non-empty and `AbilityIsOk` must
        // pass.
        this.newGameButton.interactable = (DateFile.instance.newActorSurname != "" && DateFile.instance.newActorName != "" && this.AbilityIsOk());
    }

    // Token: 0x060005CA RID: 1482 RVA: 0x00053100 File Offset: 0x00051300
    public void ToNewGame()
    {
        // Message 7002 entry 2 holds the title and text pieces. Piece 2 is appended on a new line
        // only when points are still unspent.
        string massage = (this.GetAbilityP() > 0) ? (DateFile.instance.massageDate[7002][2].Split(new char[]
        {
            '|'
        })[1] + "\n" + DateFile.instance.massageDate[7002][2].Split(new char[]
        {
            '|'
        })[2]) : DateFile.instance.massageDate[7002][2].Split(new char[]
        {
            '|'
        })[1];
        // Opens a yes/no window with id 305, which is the path the start confirmation takes.
        YesOrNoWindow.instance.SetYesOrNoWindow(305, DateFile.instance.massageDate[7002][2].Split(new char[]
        {
            '|'
        })[0], massage, false, true);
    }

    // Token: 0x060005CB RID: 1483 RVA: 0x000531D5 File Offset: 0x000513D5
    public void BackToStartMenu()
    {
        // Hides the close button before handing the return to the start menu to `DateFile`.
        this.closeButton.SetActive(false);
        DateFile.instance.BackToStartMenu(false);
    }

    // Token: 0x060005CC RID: 1484 RVA: 0x000531EE File Offset: 0x000513EE
    private void Awake()
    {
        // Sets the static `instance` to the latest screen.
        NewGame.instance = this;
        // Randomly orders the two background strips; the scroll code always works through
        // `newScrollMid`.
        this.newScrollMid = ((UnityEngine.Random.Range(0, 100) >= 50) ? new RectTransform[]
        {
            this.scrollMid[1],
            this.scrollMid[0]
        } : new RectTransform[]
        {
            this.scrollMid[0],
            this.scrollMid[1]
        });
    }

    // Token: 0x060005CD RID: 1485 RVA: 0x00053238 File Offset: 0x00051438
    private void Start()
    {
        DateFile.instance.SystemAudioPlay(3, 0, 3f);
        // Starts the first strip at a random x from -1160 to 1159, with the second 4320 to its
        // left so that the two tile.
        float x = (float)UnityEngine.Random.Range(-1160, 1160);
        this.newScrollMid[0].localPosition = new Vector3(x, 0f, 0f);
        this.newScrollMid[1].localPosition = new Vector3(x - 4320f, 0f, 0f);
        this.inputSurname.text = DateFile.instance.newActorSurname;
        this.inputName.text = DateFile.instance.newActorName;
        this.hairColorLock.isOn = DateFile.instance.newActorHairColorLock;
        this.eyebrowsColorLock.isOn = DateFile.instance.newActorEyebrowsColorLock;
        this.beardColorLock.isOn = DateFile.instance.newActorBeardColorLock;
        bool needRandFace = false;
        // If no face was ever made, both arrays are created with eight slots and a random face is
        // rolled below. Otherwise the stored face is kept.
        if (DateFile.instance.newActorFaceDate == null || DateFile.instance.newActorFaceColorDate == null)
        {
            needRandFace = true;
            DateFile.instance.newActorFaceDate = new int[8];
            DateFile.instance.newActorFaceColorDate = new int[8];
        }
        // Gender is 1-based, so its toggle is gender − 1.
        this.actorGenderToggle[DateFile.instance.newActorGender - 1].isOn = true;
        this.toggleShowGenderText.text = DateFile.instance.massageDate[7003][1].Split(new char[]
        {
            '|'
        })[DateFile.instance.newActorGender - 1];
        if (DateFile.instance.newActorGenderChange == 1)
        {
            this.genderChangeToggle.isOn = true;
            this.genderChangeText.color = new Color(1f, 1f, 1f);
        }
        else
        {
            this.genderChangeToggle.isOn = false;
            this.genderChangeText.color = new Color(0.5882353f, 0.5882353f, 0.5882353f);
        }
        this.genderChangeText.text = DateFile.instance.massageDate[7003][0].Split(new char[]
        {
            '|'
        })[DateFile.instance.newActorGender - 1];
        // The slider takes the stored value ÷ 1000, and `UpdateGoodnessSlider` is called directly
        // to set the band, toggle, text and icon.
        this.goodnessSlider.value = (float)DateFile.instance.newActorGoodnessVaule / 1000f;
        this.UpdateGoodnessSlider();
        // Setting a slider and then calling its handler refreshes the labels and preview even if
        // the value equals the slider's current one.
        this.ageSlider.value = (float)DateFile.instance.newActorAge;
        this.SetAge();
        this.birthdaySlider.value = (float)DateFile.instance.newActorBirthday;
        this.SetBirthday();
        // Groups the eight face color toggle rows by part index. This must happen before
        // `RandFace` or the restore loop below, which index into it.
        this.faceColorToggles = new List<Toggle[]>(new Toggle[][]
        {
            this.faceColorToggle1,
            this.faceColorToggle2,
            this.faceColorToggle3,
            this.faceColorToggle4,
            this.faceColorToggle5,
            this.faceColorToggle6,
            this.faceColorToggle7,
            this.faceColorToggle8
        });
        for (int i = 0; i < this.faceColorToggles.Count; i++)
        {
            for (int j = 0; j < this.faceColorToggles[i].Length; j++)
            {
                // Each color toggle is tinted with the matching entry of
                // `DateFile.faceColor[part][index]`.
                this.faceColorToggles[i][j].GetComponent<Image>().color = DateFile.instance.faceColor[i][j];
            }
        }
        this.bodyTypToggles[DateFile.instance.newActorBodyTyp].isOn = true;
        if (needRandFace)
        {
            this.RandFace();
        }
        else
        {
            for (int k = 0; k < DateFile.instance.newActorFaceColorDate.Length; k++)
            {
                // Restores the toggle states from the stored color indices. Each value must be a
                // valid index into its row.
                this.faceColorToggles[k][DateFile.instance.newActorFaceColorDate[k]].isOn = true;
            }
        }
        // Birthplace and home type are restored through their toggles using 0-based indices.
        this.SetFristPlace(DateFile.instance.newActorBirthPlaceId - 1);
        this.homeTypToggles[DateFile.instance.newActorHomeTypId].isOn = true;
        this.closeButton.SetActive(true);
        // Each stored setting value is used directly as the index of its toggle row.
        this.setAgeTimeToggles[DateFile.instance.newActorAgeTime].isOn = true;
        this.setEnemyBornToggles[DateFile.instance.newActorEnemyBorn].isOn = true;
        this.setHomeAttackToggles[DateFile.instance.newActorEnemySize].isOn = true;
        this.setHeirWeakenToggles[DateFile.instance.newActorXXLevel].isOn = true;
        this.setWorldResourceToggles[DateFile.instance.newActorWorldResource].isOn = true;
        this.setRandomHeirToggles[DateFile.instance.newActorRandomHeir].isOn = true;
        this.UpdateSettingLevel();
        // Creates the ability items; `chooseAbility` starts empty on each new instance of this
        // screen.
        this.SetAbilityView();
        for (int l = 0; l < this.views.Length; l++)
        {
            // Moves every view panel to x = -530.
            this.views[l].transform.localPosition = new Vector3(-530f, 0f, 0f);
        }
        for (int m = 0; m < this.toggleNameText.Length; m++)
        {
            // Labels are filled from pipe lists in message 7001 entries 0 and 1 and message 9
            // entry 0, one piece per label.
            this.toggleNameText[m].text = DateFile.instance.massageDate[7001][0].Split(new char[]
            {
                '|'
            })[m];
        }
        for (int n = 0; n < this.nameText.Length; n++)
        {
            this.nameText[n].text = DateFile.instance.massageDate[7001][1].Split(new char[]
            {
                '|'
            })[n];
        }
        for (int o = 0; o < this.goodnessNameText.Length; o++)
        {
            this.goodnessNameText[o].text = DateFile.instance.massageDate[9][0].Split(new char[]
            {
                '|'
            })[o];
        }
        for (int p = 0; p < this.mapPlaceText.Length; p++)
        {
            // Each map label joins the world name (0-based index p), a separator from message 10
            // entry 2 and the place name from the 1-based row p + 1.
            this.mapPlaceText[p].text = DateFile.instance.allWorldDate[p][0] + DateFile.instance.massageDate[10][2] + DateFile.instance.placeWorldDate[p + 1][98];
        }
        for (int q = 0; q < this.mapGongText.Length; q++)
        {
            // The second-name labels read the +100 rows, starting at 101.
            this.mapGongText[q].text = DateFile.instance.placeWorldDate[q + 101][98];
        }
        for (int r = 0; r < this.allHomeTypText.Length; r++)
        {
            this.allHomeTypText[r].text = DateFile.instance.homeTypDate[r][0];
        }
    }

    // Token: 0x060005CE RID: 1486 RVA: 0x00053814 File Offset: 0x00051A14
    private void SetScrollAnimation()
    {
        // Moves only the strip that is further right, by 1.2 units per second scaled by
        // `deltaTime`. The other strip is then placed behind it in `LateUpdate`.
        if (this.newScrollMid[0].localPosition.x > this.newScrollMid[1].localPosition.x)
        {
            this.newScrollMid[0].Translate(Vector3.right * Time.deltaTime * 1.2f);
        }
        else
        {
            this.newScrollMid[1].Translate(Vector3.right * Time.deltaTime * 1.2f);
        }
    }

    // Token: 0x060005CF RID: 1487 RVA: 0x000538B4 File Offset: 0x00051AB4
    private void UpdateScrollAnimation()
    {
        if (this.newScrollMid[0].localPosition.x > this.newScrollMid[1].localPosition.x)
        {
            // Keeps the trailing strip exactly 4320 units left of the leading one, so the two stay
            // edge to edge.
            this.newScrollMid[1].localPosition = new Vector3(this.newScrollMid[0].localPosition.x - 4320f, 0f, 0f);
        }
        else
        {
            this.newScrollMid[0].localPosition = new Vector3(this.newScrollMid[1].localPosition.x - 4320f, 0f, 0f);
        }
        // A strip at 3160 or beyond jumps to -5480, which is 3160 − 2 × 4320. On the next frame
        // the other strip becomes the leader and the pair keeps scrolling.
        if (this.newScrollMid[0].localPosition.x >= 3160f)
        {
            this.newScrollMid[0].localPosition = new Vector3(-5480f, 0f, 0f);
        }
        if (this.newScrollMid[1].localPosition.x >= 3160f)
        {
            this.newScrollMid[1].localPosition = new Vector3(-5480f, 0f, 0f);
        }
    }

    // Token: 0x060005D0 RID: 1488 RVA: 0x000539C7 File Offset: 0x00051BC7
    private void Update()
    {
        // `UpdateShowName` runs before `UpdateNewGameButton`, so the button check sees the names
        // from the same frame.
        this.SetScrollAnimation();
        this.UpdateShowName();
        this.UpdateNewGameButton();
    }

    // Token: 0x060005D1 RID: 1489 RVA: 0x000539DB File Offset: 0x00051BDB
    private void LateUpdate()
    {
        // `LateUpdate` fixes the strip spacing after `Update` has moved the leader, and sizes the
        // description panel after the texts change.
        this.UpdateScrollAnimation();
        this.UpdateMassageHolderSize();
    }

    // Token: 0x0400050F RID: 1295
    public static NewGame instance;

    // Token: 0x04000510 RID: 1296
    private int newGoodness = 0;

    // Token: 0x04000511 RID: 1297
    public Text[] toggleNameText;

    // Token: 0x04000512 RID: 1298
    public Button newGameButton;

    // Token: 0x04000513 RID: 1299
    public GameObject closeButton;

    // Token: 0x04000514 RID: 1300
    public GameObject[] views;

    // Token: 0x04000515 RID: 1301
    public Text[] nameText;

    // Token: 0x04000516 RID: 1302
    public Text[] goodnessNameText;

    // Token: 0x04000517 RID: 1303
    public InputField inputSurname;

    // Token: 0x04000518 RID: 1304
    public InputField inputName;

    // Token: 0x04000519 RID: 1305
    public Text showSurnameText;

    // Token: 0x0400051A RID: 1306
    public Text showNameText;

    // Token: 0x0400051B RID: 1307
    public Slider goodnessSlider;

    // Token: 0x0400051C RID: 1308
    public Toggle[] goodnessToggle;

    // Token: 0x0400051D RID: 1309
    public Text goodnessMassage;

    // Token: 0x0400051E RID: 1310
    public Image goodnessIcon;

    // Token: 0x0400051F RID: 1311
    public Toggle[] faceColorToggle1;

    // Token: 0x04000520 RID: 1312
    public Toggle[] faceColorToggle2;

    // Token: 0x04000521 RID: 1313
    public Toggle[] faceColorToggle3;

    // Token: 0x04000522 RID: 1314
    public Toggle[] faceColorToggle4;

    // Token: 0x04000523 RID: 1315
    public Toggle[] faceColorToggle5;

    // Token: 0x04000524 RID: 1316
    public Toggle[] faceColorToggle6;

    // Token: 0x04000525 RID: 1317
    public Toggle[] faceColorToggle7;

    // Token: 0x04000526 RID: 1318
    public Toggle[] faceColorToggle8;

    // Token: 0x04000527 RID: 1319
    private List<Toggle[]> faceColorToggles;

    // Token: 0x04000528 RID: 1320
    public Text[] faceDateIdText;

    // Token: 0x04000529 RID: 1321
    public GameObject beardSetting;

    // Token: 0x0400052A RID: 1322
    private readonly int[] faceImageIndex = new int[]
    {
        2,
        3,
        4,
        6,
        7,
        8,
        9
    };

    // Token: 0x0400052B RID: 1323
    public Toggle[] actorGenderToggle;

    // Token: 0x0400052C RID: 1324
    public Toggle hairColorLock;

    // Token: 0x0400052D RID: 1325
    public Toggle eyebrowsColorLock;

    // Token: 0x0400052E RID: 1326
    public Toggle beardColorLock;

    // Token: 0x0400052F RID: 1327
    public Slider ageSlider;

    // Token: 0x04000530 RID: 1328
    public Text ageText;

    // Token: 0x04000531 RID: 1329
    public Text birthdayText;

    // Token: 0x04000532 RID: 1330
    public Slider birthdaySlider;

    // Token: 0x04000533 RID: 1331
    public Text genderChangeText;

    // Token: 0x04000534 RID: 1332
    public Toggle genderChangeToggle;

    // Token: 0x04000535 RID: 1333
    public Text toggleShowGenderText;

    // Token: 0x04000536 RID: 1334
    public Text toggleShowAgeText;

    // Token: 0x04000537 RID: 1335
    public ActorFace baseActorFace;

    // Token: 0x04000538 RID: 1336
    public ActorFace toggleActorFace;

    // Token: 0x04000539 RID: 1337
    public Toggle[] bodyTypToggles;

    // Token: 0x0400053A RID: 1338
    private List<int> chooseAbility = new List<int>();

    // Token: 0x0400053B RID: 1339
    private const int maxAbilityP = 10;

    // Token: 0x0400053C RID: 1340
    public Text abilityP;

    // Token: 0x0400053D RID: 1341
    public Image familyBar;

    // Token: 0x0400053E RID: 1342
    public Image wealthBar;

    // Token: 0x0400053F RID: 1343
    public Image skillBar;

    // Token: 0x04000540 RID: 1344
    public Text familyPText;

    // Token: 0x04000541 RID: 1345
    public Text wealthPText;

    // Token: 0x04000542 RID: 1346
    public Text skillPText;

    // Token: 0x04000543 RID: 1347
    public Text familyPBaseText;

    // Token: 0x04000544 RID: 1348
    public Text wealthPBaseText;

    // Token: 0x04000545 RID: 1349
    public Text skillPBaseText;

    // Token: 0x04000546 RID: 1350
    public GameObject ability;

    // Token: 0x04000547 RID: 1351
    public Transform[] abilityHolder;

    // Token: 0x04000548 RID: 1352
    public Transform chooseHolder;

    // Token: 0x04000549 RID: 1353
    public Text birthPlaceNameText;

    // Token: 0x0400054A RID: 1354
    public Text homeTypText;

    // Token: 0x0400054B RID: 1355
    public Text[] allHomeTypText;

    // Token: 0x0400054C RID: 1356
    public Text placeNameText;

    // Token: 0x0400054D RID: 1357
    public Text placeMassageText;

    // Token: 0x0400054E RID: 1358
    public Text gongNameText;

    // Token: 0x0400054F RID: 1359
    public Text gongMassageText;

    // Token: 0x04000550 RID: 1360
    public Toggle[] homeTypToggles;

    // Token: 0x04000551 RID: 1361
    public GameObject placeMassageHolder;

    // Token: 0x04000552 RID: 1362
    public Text[] mapPlaceText;

    // Token: 0x04000553 RID: 1363
    public Text[] mapGongText;

    // Token: 0x04000554 RID: 1364
    public Image placeMassageIcon;

    // Token: 0x04000555 RID: 1365
    public Image placeTypImage;

    // Token: 0x04000556 RID: 1366
    public Toggle[] placeToggles;

    // Token: 0x04000557 RID: 1367
    public GameObject[] placeImage;

    // Token: 0x04000558 RID: 1368
    public GameObject[] placeChoseImage;

    // Token: 0x04000559 RID: 1369
    public GameObject[] placeGongImage;

    // Token: 0x0400055A RID: 1370
    public Text settingLevelText;

    // Token: 0x0400055B RID: 1371
    public Toggle[] setAgeTimeToggles;

    // Token: 0x0400055C RID: 1372
    public Toggle[] setEnemyBornToggles;

    // Token: 0x0400055D RID: 1373
    public Toggle[] setHomeAttackToggles;

    // Token: 0x0400055E RID: 1374
    public Toggle[] setHeirWeakenToggles;

    // Token: 0x0400055F RID: 1375
    public Toggle[] setRandomHeirToggles;

    // Token: 0x04000560 RID: 1376
    public Toggle[] setWorldResourceToggles;

    // Token: 0x04000561 RID: 1377
    public GameObject settingView;

    // Token: 0x04000562 RID: 1378
    public RectTransform[] scrollMid;

    // Token: 0x04000563 RID: 1379
    private RectTransform[] newScrollMid;

    // Token: 0x04000564 RID: 1380
    private bool goodnessToggleOn = false;

    // Token: 0x04000565 RID: 1381
    private bool faceColorToggleOn = false;

    // Token: 0x04000566 RID: 1382
    private bool showSettingMassage = false;
}
