/*
 * Runs the event dialogue window. SetMassageWindow takes an event array (slot 1 the speaker, slot
 * 2 the event id, slots 3 on the token values) and clones it into mianEventDate. From the DateFile
 * tables it works out the speaker, background and favour indicators, fills the event text through
 * ChangeText and builds one button per reply, each checked by GetEventIF. mianEventDate is the
 * state these methods share: SetMassageItem and ChangeText both read it, so it is replaced before
 * either runs. Reply lists come from the event row, from special-case events or from the chosen
 * reply's column 7, and removeChooseIds and massageGetGongFas then filter them.
 * BackToMassageWindow reopens the window on a result event after an item or actor picker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MassageWindow : MonoBehaviour
{
    public static MassageWindow instance;

    public GameObject massageWindow;
    public GameObject massageWindowBack;
    public GameObject allBlackMask;
    public Image battleMask;
    public Image eventBackImage;
    public GameObject actorFavor;
    public Image actorFavorBar1;
    public Image actorFavorBar2;
    public GameObject actorGoodIcon;
    public GameObject actorWariness;
    public Image actorWarinessBar1;
    public GameObject actorLifeFace;
    public Image actorLifeFaceBar;
    public Text actorPartValue;
    public GameObject mianActorName;
    public Text mianActorNameText;
    public Text mianActorGenerationText;
    public ActorFace mianActorFace;
    public GameObject showActorMenuButton;
    public Text mianMassageText;
    public Text mianMassageShowText;
    public Text inputMassageText;
    public InputField inputTextField;
    public GameObject massageChoose1;
    public GameObject massageChoose2;
    public Transform chooseHolder;
    public GameObject itemWindow;
    public GameObject itemMask;
    public Transform itemHolder;
    public Button useItemButton;
    public GameObject actorWindow;
    public GameObject actorIcon;
    public Transform actorHolder;
    public Button useActorButton;
    /// <summary>
    /// The key label shown before each reply, one a reply button.
    /// </summary>
    public string[] massageKeyCodeName = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    /// <summary>
    /// Layout of the shown event: slot 1 is the speaker id and slot 2 the event id. Slots from 3 on
    /// hold the values that the event's D0, D1… tokens and column 4 types refer to, so D0 reads
    /// slot 3. The three-slot default holds no such values.
    /// </summary>
    public int[] mianEventDate = new int[] { 0, -1, -1 };
    public List<int> eventValue = new List<int>();
    public int eventActorId;
    public int eventItmeId;
    public List<int[]> eventItemIds = new List<int[]>();
    /// <summary>
    /// Set by SetMassageWindow to the resolved speaker, which may be the main actor, a literal id
    /// from the event row, -99 for none, or a negative id.
    /// </summary>
    public int eventMianActorId;
    public int chooseActorId;
    public int massageItemTyp;
    public int robItemId;
    public string inputText = "";
    public bool evenIsShowing;
    public bool battleMaskIsShow;
    public bool itemWindowIsShow;
    /// <summary>
    /// Set to 2 each time BackToMassageWindow reopens the window on a result event.
    /// </summary>
    public int sizeDeltaChange;
    /// <summary>
    /// Rebuilt on every SetMassageWindow call and holds only the speaker slot (mianEventDate[1])
    /// afterward.
    /// </summary>
    public List<int> massageActors = new List<int>();
    /// <summary>
    /// Reply event ids skipped while the reply buttons are built. A skipped reply uses no key
    /// label, so later replies keep consecutive numbers.
    /// </summary>
    public List<int> removeChooseIds = new List<int>();
    /// <summary>
    /// When this is non-empty, a reply whose condition column starts with GTYP&amp;n is shown only
    /// if some key here is a gong fa whose gongFaDate column 1 equals n. When it is empty, GTYP
    /// replies are not filtered.
    /// </summary>
    public Dictionary<int, int> massageGetGongFas = new Dictionary<int, int>();
    /// <summary>
    /// Event ids that run from the queue even while a new main actor is being chosen: event 11,
    /// queued when the main actor dies, is the one that offers the choice of an heir; event 17,
    /// queued when an heir chosen from the family takes over, so it comes before the place's events.
    /// </summary>
    public List<int> deadEvents = new List<int>() { 11, 17 };
    /// <summary>
    /// Event id to the tutorial windows that close when that event shows.
    /// </summary>
    public Dictionary<int, int[]> closeTeachingWindow = new Dictionary<int, int[]>();

    /// <summary>
    /// Binds the item and the actor the event names to the ITEM and ACTOR rewards of its replies:
    /// the first item placeholder (types 2 and 5 in column 4) becomes eventItmeId and the first
    /// actor placeholder (type 1) becomes eventActorId. Leftovers from an earlier event are cleared.
    /// </summary>
    private void SetMassageItem(int eventId)
    {
        this.eventItmeId = 0;
        this.eventActorId = 0;
        this.eventItemIds.Clear();
        // Column 4 holds one type per placeholder slot, and its i-th entry describes
        // mianEventDate[i + 3].
        string[] typs = DateFile.instance.eventDate[eventId][4].Split('|');
        // The bound stops at the event array's end when column 4 lists more slots than were
        // passed. For example, column 4 "1|2|1" with a five-slot array reads slots 3 and 4 only.
        for (int i = 0; i < typs.Length && i + 3 < this.mianEventDate.Length; i++)
        {
            // Example: column 4 "1|2" with slot 3 = 77 and slot 4 = 3001 gives eventActorId 77 and
            // eventItmeId 3001. A slot of 0 or below is skipped, so a later slot of the same type
            // can still fill the id.
            int typ = int.Parse(typs[i]);
            int id = this.mianEventDate[i + 3];
            if (id <= 0)
            {
                continue;
            }
            if ((typ == 2 || typ == 5) && this.eventItmeId == 0)
            {
                this.eventItmeId = id;
            }
            else if (typ == 1 && this.eventActorId == 0)
            {
                this.eventActorId = id;
            }
        }
    }

    /// <summary>
    /// After the item or actor picker has closed, reopens the message window on the result event:
    /// the speaker stays, id (the picked item or actor) fills D0 and slot 4, where the result
    /// events' handlers read it, and value goes to slot 6 (a price, or the item given in return).
    /// An event id of 0 or less closes the window.
    /// </summary>
    private IEnumerator BackToMassageWindow(float wait, int id, int eventId, int value)
    {
        // WaitForSeconds runs on scaled time, so the window reopens only after wait seconds of
        // game time have passed.
        yield return new WaitForSeconds(wait);
        if (eventId <= 0)
        {
            this.CloseMassageWindow();
            yield break;
        }
        // Slots 3 and 4 both get id, so D0, D1 and type 9's fixed read of slot 4 all see the
        // picked thing. A chooseId of -1 skips the reply-driven list changes in SetMassageWindow.
        this.SetMassageWindow(new int[] { 0, this.mianEventDate[1], eventId, id, id, 0, value }, -1);
        this.sizeDeltaChange = 2;
    }

    /// <summary>
    /// Tests the condition of a reply (eventDate[eventId][6]). Groups split by '|' must all hold; a
    /// group holds when one of its '#' alternatives holds. An alternative is "TAG&amp;a&amp;b":
    /// ATT&amp;key&amp;n the replying actor's value key is at least n, RES&amp;typ&amp;n the
    /// replying actor's resource typ is at least n, ITEM&amp;itemId&amp;n the replying actor holds
    /// n of the item, FAVOR&amp;n the event actor's favour level toward the main actor is at least
    /// n, TIME&amp;n the day time left is at least n, FAMILY&amp;n the main actor's living family
    /// (not counting him or the prisoners) numbers at least n. GN (goodness label) and GTYP (gong fa type,
    /// filtered by the reply builder) always hold; an empty or "0" condition holds.
    /// </summary>
    private bool GetEventIF(int replyActorId, int eventActorId, int eventId)
    {
        string condition = DateFile.instance.eventDate[eventId][6];
        if (condition == "" || condition == "0")
        {
            return true;
        }
        // Example: "ATT&5&60#RES&1&500|TIME&10" holds when the replying actor's value 5 is at
        // least 60 or resource 1 is at least 500, and the day time left is at least 10. The first
        // group that fails returns false at once.
        foreach (string group in condition.Split('|'))
        {
            bool groupOk = false;
            foreach (string alternative in group.Split('#'))
            {
                string[] need = alternative.Split('&');
                // ok starts true, so a tag the switch does not list, such as GN or GTYP, passes
                // and satisfies its whole group.
                bool ok = true;
                switch (need[0])
                {
                    case "ATT":
                        ok = DateFile.instance.GetActorValue(replyActorId, int.Parse(need[1]), true) >= int.Parse(need[2]);
                        break;
                    case "RES":
                        ok = ActorMenu.instance.ActorResource(replyActorId)[int.Parse(need[1])] >= int.Parse(need[2]);
                        break;
                    case "ITEM":
                        ok = DateFile.instance.GetItemNumber(replyActorId, int.Parse(need[1])) >= int.Parse(need[2]);
                        break;
                    case "FAVOR":
                        // FAVOR is measured from the main actor toward eventActorId (the speaker
                        // SetMassageWindow passes), not toward the replying actor.
                        ok = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), eventActorId, true, false) >= int.Parse(need[1]);
                        break;
                    case "TIME":
                        ok = DateFile.instance.dayTime >= int.Parse(need[1]);
                        break;
                    case "FAMILY":
                        // Counts the entries of GetFamily(false, false) whose column 26 is 0 or
                        // below.
                        ok = DateFile.instance.GetFamily(false, false).FindAll(a => int.Parse(DateFile.instance.GetActorDate(a, 26, false)) <= 0).Count >= int.Parse(need[1]);
                        break;
                }
                if (ok)
                {
                    groupOk = true;
                    break;
                }
            }
            if (!groupOk)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rebuilds the whole window for baseEventDate: speaker header and indicators, background, main
    /// text, then one button per reply. chooseId is the reply event that led here; when it is
    /// positive, that reply's column 7 can swap or extend the reply list. The array is cloned, so
    /// later writes to mianEventDate do not reach the caller's array.
    /// </summary>
    private void SetMassageWindow(int[] baseEventDate, int chooseId)
    {
        // Destroy is deferred to the end of the frame, so the old buttons stay under chooseHolder
        // until then and the new ones are added after them.
        this.RestChooseWindow();
        this.massageActors.Clear();
        this.mianEventDate = (int[]) baseEventDate.Clone();
        this.massageActors.Add(this.mianEventDate[1]);
        int num1 = this.mianEventDate[2];
        // Column 2 picks the speaker: 0 uses slot 1, -1 the main actor, and any other value is
        // taken as the id itself. So -99 means no speaker, and other negatives get their name from
        // column 28 below. Example: column 2 "-1" with main actor 10 gives num2 10.
        int index = int.Parse(DateFile.instance.eventDate[num1][2]);
        int mianActorId = DateFile.instance.MianActorID();
        int num2 = index == 0 ? this.mianEventDate[1] : (index == -1 ? mianActorId : index);
        // num3 is the speaker's column 19, used as its sect row in GetGangDate and GetGangValueId.
        // num4 is column 20, paired with num3 for GetGangValueId and taken as an absolute value in
        // the range checks below.
        int num3 = int.Parse(DateFile.instance.GetActorDate(num2, 19, false));
        int num4 = int.Parse(DateFile.instance.GetActorDate(num2, 20, false));
        this.SetMassageItem(num1);
        if (num1 == 13415)
            DateFile.instance.actorsDate[mianActorId][995] = "2014";
        this.eventMianActorId = num2;
        if (this.showActorMenuButton != null)
            this.showActorMenuButton.SetActive(num2 != mianActorId && int.Parse(DateFile.instance.GetActorDate(num2, 8, false)) == 1);
        int num5 = int.Parse(DateFile.instance.eventDate[num1][1]);
        // A positive column 1 names the background directly, e.g. 12 loads
        // Graphics/EventBack/EventBack_12. Zero or negative uses EventBack_101_ plus column 82 of
        // the current map place. A column 1 of -1 also enables the identity reply insertion
        // further down.
        if (num5 > 0)
            this.eventBackImage.sprite = Resources.Load<Sprite>("Graphics/EventBack/EventBack_" + (object)num5);
        else
            this.eventBackImage.sprite = Resources.Load<Sprite>("Graphics/EventBack/EventBack_101_" + int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 82)));
        // All four indicators start hidden. Only the branch for a non-main speaker with column 8
        // of 1 shows them again, and the bonus icon appears only in its own sub-branch.
        if (this.actorFavor != null)
            this.actorFavor.SetActive(false);
        if (this.actorGoodIcon != null)
            this.actorGoodIcon.SetActive(false);
        if (this.actorWariness != null)
            this.actorWariness.SetActive(false);
        if (this.actorLifeFace != null)
            this.actorLifeFace.SetActive(false);
        // thingFaceId comes from the speaker's life record 1001 when that record's second value is
        // at least 100. Otherwise it comes from column 15 of the item in the main actor's column
        // 305, and otherwise it stays 0. Example: record 1001 holding (42, 120) gives 42, while
        // (42, 80) falls back to the item.
        int thingFaceId = 0;
        int num6 = int.Parse(DateFile.instance.GetActorDate(mianActorId, 305, true));
        bool flag = DateFile.instance.HaveLifeDate(num2, 1001);
        if (flag && DateFile.instance.GetLifeDate(num2, 1001, 1) >= 100)
            thingFaceId = DateFile.instance.GetLifeDate(num2, 1001, 0);
        else if (num6 > 0)
            thingFaceId = int.Parse(DateFile.instance.GetItemDate(num6, 15, true));
        if (num2 != mianActorId && int.Parse(DateFile.instance.GetActorDate(num2, 8, false)) == 1)
        {
            // Only a speaker whose column 26 is 0 enters here. If that speaker has no record 1001
            // yet, one is built from thingFaceId with 5 as the last argument.
            if (int.Parse(DateFile.instance.GetActorDate(num2, 26, false)) == 0)
            {
                if (!flag)
                    DateFile.instance.ResetActorLifeFace(num2, thingFaceId, 5);
                // Both calls run on every showing in which the speaker's column 3 still reads -1
                // at this point.
                if (int.Parse(DateFile.instance.GetActorDate(num2, 3, false)) == -1)
                {
                    DateFile.instance.ChangeFavor(num2, 0, true, true);
                    DateFile.instance.AddActorScore(1, 100);
                }
            }
            if (this.actorFavor != null)
            {
                this.actorFavor.SetActive(true);
                // The bonus icon needs both a positive column 47 on the speaker and column 2 of
                // the speaker's sect row equal to 1. GetActorPartValue is shown in tenths of a
                // percent, so 125 reads "+12.5%".
                if (int.Parse(DateFile.instance.GetActorDate(num2, 47, false)) > 0 && int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1)
                {
                    this.actorGoodIcon.SetActive(true);
                    this.actorPartValue.text = "+" + (DateFile.instance.GetActorPartValue(num2) / 10f).ToString("f1") + "%";
                }
                this.UpdateActorFavorBar(num2);
            }
            if (this.actorWariness != null)
            {
                this.actorWariness.SetActive(true);
                this.UpdateActorWarinessBar(num2);
            }
            if (this.actorLifeFace != null)
            {
                // The object name carries the speaker id after a fixed prefix, e.g. speaker 88
                // gives "LifeFaceIcon,525,88". It is renamed on each showing, so it names the
                // current speaker.
                this.actorLifeFace.name = "LifeFaceIcon,525," + (object) num2;
                this.actorLifeFace.SetActive(true);
                this.UpdateActorFaceBar(num2);
            }
        }
        // A num2 of -99 hides the name and generation; any other value shows a header for the
        // absolute id. Negative ids take their name from column 28 instead of GetActorName, e.g.
        // -40 shows record 40 with column 28 as its name.
        if (num2 != -99)
        {
            int id = Mathf.Abs(num2);
            if (this.mianActorName != null)
                this.mianActorName.SetActive(true);
            // A non-zero column 1 shows row index1 of generationDate, and 0 hides the generation
            // line.
            int index1 = int.Parse(DateFile.instance.GetActorDate(id, 1, false));
            if (index1 != 0)
            {
                this.mianActorGenerationText.gameObject.SetActive(true);
                this.mianActorGenerationText.text = DateFile.instance.generationDate[index1][0];
            }
            else
                this.mianActorGenerationText.gameObject.SetActive(false);
            this.mianActorNameText.text = num2 >= 0 ? DateFile.instance.GetActorName(id, false, false) + WindowManage.instance.Mut() : DateFile.instance.GetActorDate(id, 28, false) + WindowManage.instance.Mut();
            this.mianActorFace.SetActorFace(id, false);
        }
        else
        {
            if (this.mianActorGenerationText != null)
                this.mianActorGenerationText.gameObject.SetActive(false);
            if (this.mianActorName != null)
                this.mianActorName.SetActive(false);
        }
        // Column 11 of 1 moves the event text into the input field's label and leaves a single
        // space in the main text. Any other value hides the field and clears its label.
        if (int.Parse(DateFile.instance.eventDate[num1][11]) == 1)
        {
            if (this.inputTextField != null)
            {
                this.inputMassageText.text = this.ChangeText(num1, DateFile.instance.eventDate[num1][3], false);
                this.inputTextField.gameObject.SetActive(true);
            }
            this.mianMassageText.text = " ";
        }
        else
        {
            if (this.inputTextField != null)
            {
                this.inputMassageText.text = "";
                this.inputTextField.gameObject.SetActive(false);
            }
            this.mianMassageText.text = this.ChangeText(num1, DateFile.instance.eventDate[num1][3], false);
        }
        // The shown copy mirrors the main text just set, in both branches.
        this.mianMassageShowText.text = mianMassageText.text;
        if (Teaching.instance != null && this.closeTeachingWindow.ContainsKey(num1))
        {
            // The ids are copied to a list first, and each is passed to RemoveTeachingWindow in
            // order.
            List<int> intList = new List<int>((IEnumerable<int>) this.closeTeachingWindow[num1]);
            for (int index1 = 0; index1 < intList.Count; ++index1)
                Teaching.instance.RemoveTeachingWindow(intList[index1]);
        }
        // stringList1 is the ordered reply list. stringList2 lists replies that, when present in
        // stringList1, are drawn greyed and disabled.
        List<string> stringList1 = new List<string>();
        List<string> stringList2 = new List<string>();
        switch (num1)
        {
            // Event 9229 borrows column 5 of event 9142 plus the speaker's column 19, e.g. a
            // column 19 of 3 reads event 9145.
            case 9229:
                stringList1 = new List<string>((IEnumerable<string>) DateFile.instance.eventDate[9142 + int.Parse(DateFile.instance.GetActorDate(num2, 19, false))][5].Split('|'));
                break;
            case 9334:
                // Event 9334 takes its replies from column 813 of the speaker's sect group value
                // row and always ends with reply 900700001.
                int gangValueId1 = DateFile.instance.GetGangValueId(num3, num4);
                List<string> collection1 = new List<string>((IEnumerable<string>) DateFile.instance.presetGangGroupDateValue[gangValueId1][813].Split('|'));
                collection1.Add("900700001");
                stringList1 = collection1;
                break;
            default:
                stringList1 = new List<string>((IEnumerable<string>) DateFile.instance.eventDate[num1][5].Split('|'));
                break;
        }
        // When the background column is -1 and thingFaceId is set, the identity row can add one
        // reply (its column 1). This happens only when its sect rule (column 2) and range (column
        // 3) fit the speaker.
        if (num5 == -1 && thingFaceId > 0)
        {
            int num7 = int.Parse(DateFile.instance.identityDate[thingFaceId][1]);
            if (num7 > 0)
            {
                int num8 = int.Parse(DateFile.instance.identityDate[thingFaceId][2]);
                int num9 = int.Parse(DateFile.instance.GetGangDate(num3, 2));
                // && binds before ||, so rule 0 always passes, rule 1 needs sect column 2 to be 0,
                // and rule 2 needs it to be 1.
                if (num8 == 0 || num8 == 1 && num9 == 0 || (num8 == 2 && num9 == 1))
                {
                    int num10 = 1;
                    int num11 = 9;
                    // Column 3 bounds |num4|: a positive n gives 1..n, a negative n gives 10+n..9,
                    // and 0 keeps 1..9. Example: -3 gives 7..9, so a |num4| of 8 qualifies.
                    int num12 = int.Parse(DateFile.instance.identityDate[thingFaceId][3]);
                    if (num12 > 0)
                    {
                        num11 = num12;
                    }
                    else if (num12 < 0)
                    {
                        num10 = 10 + num12;
                    }
                    int num13 = Mathf.Abs(num4);
                    if (num13 >= num10 && num13 <= num11)
                    {
                        // Rebuilds the list with the identity reply X inserted just before the
                        // last reply. [A, B, C] becomes [A, B, X, C], a single reply becomes [X,
                        // A], and an empty list stays empty.
                        List<string> collection1 = new List<string>((IEnumerable<string>) stringList1);
                        stringList1.Clear();
                        for (int index1 = 0; index1 < collection1.Count; ++index1)
                        {
                            if (index1 >= collection1.Count - 1)
                                stringList1.Add(num7.ToString());
                            stringList1.Add(collection1[index1]);
                        }
                    }
                }
            }
        }
        if (chooseId > 0)
        {
            // Column 7 of the chosen reply steers the next list. A value below -99 replaces the
            // list with column 5 of event |value|, e.g. -9002 reads event 9002's replies before
            // its case adds more.
            int num19 = int.Parse(DateFile.instance.eventDate[chooseId][7]);
            if (num19 < -99)
                stringList1 = new List<string>((IEnumerable<string>) DateFile.instance.eventDate[Mathf.Abs(num19)][5].Split('|'));
            // flag3 needs the speaker's actorTalkFavor entry to hold at least three values with
            // the third non-zero. The -9001 and -9002 tests check the first and fourth values the
            // same way.
            bool flag3 = DateFile.instance.actorTalkFavor.ContainsKey(num2) && DateFile.instance.actorTalkFavor[num2].Count >= 3 && DateFile.instance.actorTalkFavor[num2][2] != 0;
            switch (num19)
            {
                case -9001:
                    if (DateFile.instance.actorTalkFavor.ContainsKey(num2) && DateFile.instance.actorTalkFavor[num2].Count >= 1 && DateFile.instance.actorTalkFavor[num2][0] != 0)
                        stringList2.Add("900100001");
                    break;
                case -9002:
                    if (DateFile.instance.actorTalkFavor.ContainsKey(num2) && DateFile.instance.actorTalkFavor[num2].Count >= 4 && DateFile.instance.actorTalkFavor[num2][3] != 0)
                        stringList2.Add("900200002");
                    if (flag3)
                    {
                        stringList2.Add("900200006");
                        stringList2.Add("900400002");
                    }
                    // Appends the positive ids from column 812 of the speaker's sect group value
                    // row. Entries of 0 or below are skipped, though each must still parse as a
                    // number.
                    string[] strArray1 = DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num3, num4)][812].Split('|');
                    for (int index1 = 0; index1 < strArray1.Length; ++index1)
                    {
                        int int32 = int.Parse(strArray1[index1]);
                        if (int32 > 0)
                            stringList1.Add(strArray1[index1]);
                    }
                    break;
                case -9004:
                    // When num4 is 1, sect column 2 is 1 and sect column 10 is not 2, event 9004's
                    // list is replaced by the two fixed replies. The column 818 ids and the book
                    // reply are still added after them.
                    if (num4 == 1 && int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1 && int.Parse(DateFile.instance.GetGangDate(num3, 10)) != 2)
                    {
                        stringList1.Clear();
                        stringList1.Add("900600009");
                        stringList1.Add("900200003");
                    }
                    string[] strArray2 = DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num3, num4)][818].Split('|');
                    for (int index1 = 0; index1 < strArray2.Length; ++index1)
                    {
                        int int32 = int.Parse(strArray2[index1]);
                        if (int32 > 0)
                            stringList1.Add(strArray2[index1]);
                    }
                    // 900200005 appears only when GetActorBook returns at least one entry for the
                    // speaker.
                    if (DateFile.instance.GetActorBook(num2, false, false).Count > 0)
                    {
                        stringList1.Add("900200005");
                        break;
                    }
                    break;
                case -9006:
                    // Event 9006's own list is discarded, and every reply here is added by a test
                    // on the speaker, the main actor's social lists or the family.
                    stringList1.Clear();
                    if (int.Parse(DateFile.instance.GetGangDate(num3, 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(num2, 47, false)) == 0)
                        stringList1.Add("900200004");
                    // Sect 16 gives replies 900300001 and 900300002. Otherwise, the speaker being
                    // in any of the main actor's social lists 302, 303, 308, 309 or 310 gives
                    // 900300003.
                    bool flag1 = num3 == 16;
                    if (flag1 || DateFile.instance.GetActorSocial(mianActorId, 302, false, false).Contains(num2) || (DateFile.instance.GetActorSocial(mianActorId, 303, false, false).Contains(num2) || DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2)) || (DateFile.instance.GetActorSocial(mianActorId, 309, false, false).Contains(num2) || DateFile.instance.GetActorSocial(mianActorId, 310, false, false).Contains(num2)))
                    {
                        if (flag1)
                        {
                            stringList1.Add("900300001");
                            stringList1.Add("900300002");
                        }
                        else
                            stringList1.Add("900300003");
                    }
                    List<int> list1 = new List<int>((IEnumerable<int>) DateFile.instance.GetFamily(false, true));
                    int num14 = int.Parse(DateFile.instance.GetActorDate(num2, 11, false));
                    int num15 = int.Parse(DateFile.instance.GetActorDate(num2, 14, false));
                    int num16 = int.Parse(DateFile.instance.GetActorDate(num2, 19, false));
                    int num17 = Mathf.Abs(num4);
                    // Replies 900600001 to 900600008 are offered only when the two actors differ
                    // in the first value of both life records 601 and 602.
                    if (DateFile.instance.GetLifeDate(mianActorId, 601, 0) != DateFile.instance.GetLifeDate(num2, 601, 0) && DateFile.instance.GetLifeDate(mianActorId, 602, 0) != DateFile.instance.GetLifeDate(num2, 602, 0))
                    {
                        if (!DateFile.instance.GetActorSocial(mianActorId, 301, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 304, false, false).Contains(num2) && (!DateFile.instance.GetActorSocial(mianActorId, 306, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2)) && (!DateFile.instance.GetActorSocial(mianActorId, 309, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 311, false, false).Contains(num2)))
                            stringList1.Add("900600001");
                        if (!DateFile.instance.GetActorSocial(mianActorId, 304, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 306, false, false).Contains(num2) && (!DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 309, false, false).Contains(num2)) && !DateFile.instance.GetActorSocial(mianActorId, 311, false, false).Contains(num2))
                            stringList1.Add("900600002");
                        int num18 = int.Parse(DateFile.instance.GetActorDate(mianActorId, 11, false));
                        // These two tests mirror each other on column 11. One needs the speaker at
                        // 14 or below and the main actor at 30 or above, the other the reverse; a
                        // speaker column 14 of 1 picks the first id of each pair.
                        if (num14 <= 14 && num18 >= 30 && (!DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2) && DateFile.instance.GetActorSocial(num2, 303, false, false).Count <= 0) && (DateFile.instance.GetActorSocial(num2, 304, false, false).Count <= 0 && int.Parse(DateFile.instance.GetGangDate(num16, 2)) == 0))
                            stringList1.Add(int.Parse(DateFile.instance.GetActorDate(num2, 14, false)) == 1 ? "900600005" : "900600006");
                        if (num18 <= 14 && num14 >= 30 && (!DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2) && DateFile.instance.GetActorSocial(mianActorId, 303, false, false).Count <= 0) && DateFile.instance.GetActorSocial(mianActorId, 304, false, false).Count <= 0)
                            stringList1.Add(int.Parse(DateFile.instance.GetActorDate(num2, 14, false)) == 1 ? "900600007" : "900600008");
                        // When both actors are above 14 in column 11, 900600004 also needs: the
                        // speaker in the main actor's list 306, both actors' 309 lists empty,
                        // column 803 of the speaker's group row non-zero, and column 2 of 0 on
                        // both actors.
                        if (num18 > 14 && num14 > 14)
                        {
                            if (!DateFile.instance.GetActorSocial(mianActorId, 304, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 306, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 308, false, false).Contains(num2) && (!DateFile.instance.GetActorSocial(mianActorId, 309, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(mianActorId, 311, false, false).Contains(num2)))
                                stringList1.Add("900600003");
                            if (DateFile.instance.GetActorSocial(mianActorId, 306, false, false).Contains(num2) && DateFile.instance.GetActorSocial(mianActorId, 309, false, false).Count <= 0 && (DateFile.instance.GetActorSocial(num2, 309, false, false).Count <= 0 && int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num16, num17)][803]) != 0 && (int.Parse(DateFile.instance.GetActorDate(mianActorId, 2, false)) == 0 && int.Parse(DateFile.instance.GetActorDate(num2, 2, false)) == 0)))
                                stringList1.Add("900600004");
                        }
                    }
                    // 900600010 needs the speaker's sect column 2 to be 1, |num4| to be 1, and a
                    // family member other than the main actor in GetFamily(false, true).
                    if (int.Parse(DateFile.instance.GetGangDate(num16, 2)) == 1 && num17 == 1)
                    {
                        bool flag2 = false;
                        for (int index1 = 0; index1 < list1.Count; ++index1)
                        {
                            int num7 = list1[index1];
                            if (num7 != mianActorId)
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (flag2)
                            stringList1.Add("900600010");
                    }
                    // 900600011 needs a family member other than the main actor in the speaker's
                    // social list 401 or 402.
                    List<int> list2 = new List<int>((IEnumerable<int>) DateFile.instance.GetActorSocial(num2, 401, false, false));
                    List<int> list3 = new List<int>((IEnumerable<int>) DateFile.instance.GetActorSocial(num2, 402, false, false));
                    if (list2.Count > 0 || list3.Count > 0)
                    {
                        bool flag2 = false;
                        for (int index1 = 0; index1 < list1.Count; ++index1)
                        {
                            int num7 = list1[index1];
                            if (num7 != mianActorId && (list2.Contains(num7) || list3.Contains(num7)))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (flag2)
                            stringList1.Add("900600011");
                    }
                    // 900600012 needs the speaker's 309 list empty, column 11 above 14, and one
                    // family member passing the long test. That member needs: favour of at least 4
                    // from the main actor, an empty 309 list, column 11 above 14, a column 14
                    // unlike the speaker's, and column 803 non-zero. Column 2 must be 0 on both,
                    // the speaker must be absent from the member's 304, 308 and 311 lists, and
                    // life records 601 and 602 must differ from the speaker's.
                    if (DateFile.instance.GetActorSocial(num2, 309, false, false).Count <= 0 && num14 > 14)
                    {
                        bool flag2 = false;
                        for (int index1 = 0; index1 < list1.Count; ++index1)
                        {
                            int actorId = list1[index1];
                            if (actorId != mianActorId && DateFile.instance.GetActorFavor(false, mianActorId, actorId, true, false) >= 4 && (DateFile.instance.GetActorSocial(actorId, 309, false, false).Count <= 0 && int.Parse(DateFile.instance.GetActorDate(actorId, 11, false)) > 14 && (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) != num15 && int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num16, num17)][803]) != 0 && (int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) == 0 && int.Parse(DateFile.instance.GetActorDate(num2, 2, false)) == 0) && (!DateFile.instance.GetActorSocial(actorId, 304, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(actorId, 308, false, false).Contains(num2) && !DateFile.instance.GetActorSocial(actorId, 311, false, false).Contains(num2))) && (DateFile.instance.GetLifeDate(actorId, 601, 0) != DateFile.instance.GetLifeDate(num2, 601, 0) && DateFile.instance.GetLifeDate(actorId, 602, 0) != DateFile.instance.GetLifeDate(num2, 602, 0))))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (flag2)
                            stringList1.Add("900600012");
                        break;
                    }
                    break;
                case -9008:
                    stringList1.Clear();
                    // Each travel reply is left out when the player is already in that region. The
                    // world's slots 401 and 402 are compared as stored, as the text's MCITY and MGNG
                    // read them.
                    int int32_1 = int.Parse(DateFile.instance.GetGangDate(16, 3));
                    int int32_2 = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][401]);
                    int int32_3 = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][402]);
                    if (DateFile.instance.mianPartId != int32_1)
                        stringList1.Add("900800001");
                    if (DateFile.instance.mianPartId != int32_2)
                        stringList1.Add("900800002");
                    if (DateFile.instance.mianPartId != int32_3)
                        stringList1.Add("900800003");
                    break;
            }
            // Every list redirected through a value below -99 ends with 900700001, after whatever
            // its case added.
            if (num19 < -99)
                stringList1.Add("900700001");
        }
        // index2 numbers only the buttons actually made, so removed or GTYP-filtered replies use
        // no key label. Example: [a, b, c] with b in removeChooseIds labels a (1) and c (2).
        int index2 = 0;
        for (int index1 = 0; index1 < stringList1.Count; ++index1)
        {
            int eventId = int.Parse(stringList1[index1]);
            if (!removeChooseIds.Contains(eventId))
            {
                if (this.massageGetGongFas.Count > 0)
                {
                    bool flag4 = false;
                    // The GTYP test splits column 6 on '&' only, so it applies when the column
                    // begins with GTYP&n. A reply with no matching gong fa type is skipped before
                    // any button is made.
                    string[] strArray3 = DateFile.instance.eventDate[eventId][6].Split('&');
                    if (strArray3[0] == "GTYP")
                    {
                        int int32 = int.Parse(strArray3[1]);
                        List<int> list1 = new List<int>((IEnumerable<int>) this.massageGetGongFas.Keys);
                        for (int index3 = 0; index3 < list1.Count; ++index3)
                        {
                            int index4 = list1[index3];
                            if (int.Parse(DateFile.instance.gongFaDate[index4][1]) == int32)
                            {
                                flag4 = true;
                                break;
                            }
                        }
                        if (!flag4)
                            continue;
                    }
                }
                // Column 2 of the reply picks who replies: -1 the main actor, -99 nobody, and
                // other negatives the event slot |n|, e.g. -3 reads slot 3. 0 and positive ids are
                // kept as they are.
                int num7 = int.Parse(DateFile.instance.eventDate[eventId][2]);
                int num8 = num7;
                if (num7 == -1)
                    num8 = mianActorId;
                else if (num7 != -99 && num7 < 0)
                    num8 = this.mianEventDate[Mathf.Abs(num7)];
                int int32_1 = -1;
                // A replier of -99 uses the second prefab and skips the name, face and icons set
                // below.
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(num8 == -99 ? this.massageChoose2 : this.massageChoose1, Vector3.zero, Quaternion.identity);
                gameObject.transform.SetParent((Transform) this.chooseHolder, false);
                // The object name carries the reply's event id after "Choose,", e.g.
                // "Choose,900600001".
                gameObject.name = "Choose," + (object) eventId;
                if (num8 != -99)
                {
                    gameObject.transform.Find("NameText").GetComponent<Text>().text = DateFile.instance.GetActorName(num8, false, false) + WindowManage.instance.Mut();
                    gameObject.transform.Find("FaceHolder").Find("FaceMask").Find("MianActorFace").GetComponent<ActorFace>().SetActorFace(num8, false);
                    GameObject go = gameObject.transform.Find("IconHolder").Find("NeedIcon").gameObject;
                    // GN labels 0 to 4, with either separator, are stripped before deciding on the
                    // need icon. So "GN&2|ATT&5&60" still shows the icon, while "GN&2" alone hides
                    // it.
                    string str = DateFile.instance.eventDate[eventId][6].Replace("|GN&0", "").Replace("|GN&1", "").Replace("|GN&2", "").Replace("|GN&3", "").Replace("|GN&4", "").Replace("GN&0|", "").Replace("GN&1|", "").Replace("GN&2|", "").Replace("GN&3|", "").Replace("GN&4|", "").Replace("GN&0", "").Replace("GN&1", "").Replace("GN&2", "").Replace("GN&3", "").Replace("GN&4", "");
                    go.SetActive(!(str == "") && !(str == "0"));
                    go.name = "NeedIcon," + (object) eventId;
                    if (DateFile.instance.eventDate[eventId][6] != "" && DateFile.instance.eventDate[eventId][6] != "0")
                    {
                        // Scans every alternative. The last GN found wins: it sets the label
                        // prefix below and shows LikeIcon,774 when the main actor's goodness
                        // equals it.
                        foreach (string str2 in DateFile.instance.eventDate[eventId][6].Split('|'))
                        {
                            foreach (string str3 in str2.Split('#'))
                            {
                                string[] strArray3 = str3.Split('&');
                                string str4 = strArray3[0];
                                if (str4 == "GN")
                                {
                                    int32_1 = int.Parse(strArray3[1]);
                                    gameObject.transform.Find("IconHolder").Find("LikeIcon,774").gameObject.SetActive(DateFile.instance.GetActorGoodness(mianActorId) == int32_1);
                                }
                            }
                        }
                    }
                }
                bool flag1 = false;
                // An RM entry in column 8 only changes the enabled colour, to 20005 instead of
                // 20003.
                string[] strArray4 = DateFile.instance.eventDate[eventId][8].Split('|');
                for (int index3 = 0; index3 < strArray4.Length; ++index3)
                {
                    if (strArray4[index3] == "RM")
                    {
                        flag1 = true;
                        break;
                    }
                }
                // Reply text is filled using num1, the shown event. So D tokens in a reply read
                // the shown event's column 4 types and slots, not the reply's own.
                string text = this.ChangeText(num1, DateFile.instance.eventDate[eventId][3], true);
                // With a GN label n, the text begins with part n of massageDate[9][0] wrapped in
                // the two halves of massageDate[10][0], followed by the reply text.
                if (int32_1 >= 0)
                    text = string.Format("{2}{0}{3}{1}", (object) DateFile.instance.massageDate[9][0].Split('|')[int32_1], (object) text, (object) DateFile.instance.massageDate[10][0].Split('|')[0], (object) DateFile.instance.massageDate[10][0].Split('|')[1]);
                // A reply in stringList2 is disabled even if its condition holds. Otherwise
                // GetEventIF, given the replying actor and the speaker, decides between enabled
                // and greyed (colour 10001).
                if (stringList2.Contains(stringList1[index1]))
                {
                    gameObject.transform.Find("MassageChooseText").GetComponent<Text>().text = DateFile.instance.SetColoer(10001, string.Format("({0}).{1}", (object) this.massageKeyCodeName[index2], (object) text));
                    gameObject.GetComponent<Button>().interactable = false;
                }
                else if (GetEventIF(num8, num2, eventId))
                {
                    gameObject.transform.Find("MassageChooseText").GetComponent<Text>().text = DateFile.instance.SetColoer(!flag1 ? 20003 : 20005, string.Format("({0}).{1}", (object) this.massageKeyCodeName[index2], (object) text));
                    gameObject.GetComponent<Button>().interactable = true;
                }
                else
                {
                    gameObject.transform.Find("MassageChooseText").GetComponent<Text>().text = DateFile.instance.SetColoer(10001, string.Format("({0}).{1}", (object) this.massageKeyCodeName[index2], (object) text));
                    gameObject.GetComponent<Button>().interactable = false;
                }
                ++index2;
            }
        }
    }
    /// <summary>
    /// Fills the tokens of massageText: fixed tokens first, then D0, D1… (and GFM/SFM) by the type
    /// each slot has in column 4 of eventId. The values are taken from mianEventDate starting at
    /// slot 3, and noChange is passed on to SetColoer.
    /// </summary>
    private string ChangeText(int eventId, string massageText, bool noChange = false)
    {
        int num1 = DateFile.instance.MianActorID();
        int int32_1 = int.Parse(DateFile.instance.GetActorDate(num1, 11, false));
        // index1 is the main actor's column 14 minus one, never below 0, and selects the '&' part
        // of each GN_ entry.
        int index1 = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(num1, 14, false)) - 1, 0);
        int int32_2 = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][401]);
        int int32_3 = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][402]);
        // Each Replace works on the previous result, left to right. GN_R picks part 1, 2 or 3 of
        // massageDate[5][1] for a column 11 below 30, from 30 to 39, or 40 and up. Example: column
        // 11 of 35 and column 14 of 2 take part 2, sub-part 1. GANG uses the speaker's sect, or
        // the main actor's when slot 1 is 0 or less.
        string str = massageText.Replace("GANG", DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[1] <= 0 ? num1 : this.mianEventDate[1], 19, false)), 0)).Replace("MN", DateFile.instance.GetActorName(0, false, false)).Replace("BN", DateFile.instance.GetActorName(this.mianEventDate[1], false, false)).Replace("GN_R", DateFile.instance.massageDate[5][1].Split('|')[int32_1 >= 30 ? (int32_1 >= 40 ? 3 : 2) : 1].Split('&')[index1]).Replace("GN_0", DateFile.instance.massageDate[5][1].Split('|')[0].Split('&')[index1]).Replace("GN_1", DateFile.instance.massageDate[5][1].Split('|')[1].Split('&')[index1]).Replace("GN_2", DateFile.instance.massageDate[5][1].Split('|')[2].Split('&')[index1]).Replace("GN_3", DateFile.instance.massageDate[5][1].Split('|')[3].Split('&')[index1]).Replace("GN_4", DateFile.instance.massageDate[5][1].Split('|')[4].Split('&')[index1]).Replace("GN_5", DateFile.instance.massageDate[5][1].Split('|')[5].Split('&')[index1]).Replace("GN_6", DateFile.instance.massageDate[5][1].Split('|')[6].Split('&')[index1]).Replace("MCITY", DateFile.instance.placeWorldDate[int32_2][0]).Replace("MGNG", DateFile.instance.placeWorldDate[int32_3][0]);
        string[] strArray = DateFile.instance.eventDate[eventId][4].Split('|');
        for (int index2 = 0; index2 < strArray.Length; ++index2)
        {
            // Type 0 leaves its slot's D token untouched.
            int int32_4 = int.Parse(strArray[index2]);
            if (int32_4 != 0)
            {
                int index3 = this.mianEventDate[index2 + 3];
                // Example: column 4 "1|2" with slot 3 = 77 and slot 4 = 3001 turns D0 into actor
                // 77's name and D1 into item 3001's coloured name.
                switch (int32_4)
                {
                    case 1:
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.GetActorName(index3, false, false));
                        break;
                    case 2:
                        // The massageDate[11][4] bracket pair is stripped from the item name,
                        // which is rewrapped in the massageDate[10][0] pair and coloured 20001
                        // plus item column 8. Type 5 is drawn the same way.
                        string str2 = DateFile.instance.GetItemDate(index3, 0, false).Replace(DateFile.instance.massageDate[11][4].Split('|')[0], "").Replace(DateFile.instance.massageDate[11][4].Split('|')[1], "");
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(index3, 8, true)), DateFile.instance.massageDate[10][0].Split('|')[0] + str2 + DateFile.instance.massageDate[10][0].Split('|')[1], noChange));
                        break;
                    case 3:
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.gongFaDate[index3][2]), DateFile.instance.massageDate[11][4].Split('|')[0] + DateFile.instance.gongFaDate[index3][0] + DateFile.instance.massageDate[11][4].Split('|')[1], noChange));
                        // GFMn gets gong fa column 99 with curly double quotes turned into single
                        // ones and each '。' turned into '……'. SFMn for type 8 works the same way.
                        str = str.Replace(string.Format("GFM{0}", (object) index2), DateFile.instance.gongFaDate[index3][99].Replace("“", "‘").Replace("”", "’").Replace("。", "……"));
                        break;
                    case 4:
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.SetColoer(20008, DateFile.instance.resourceDate[index3][0], noChange));
                        break;
                    case 5:
                        string str3 = DateFile.instance.GetItemDate(index3, 0, false).Replace(DateFile.instance.massageDate[11][4].Split('|')[0], "").Replace(DateFile.instance.massageDate[11][4].Split('|')[1], "");
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(index3, 8, true)), DateFile.instance.massageDate[10][0].Split('|')[0] + str3 + DateFile.instance.massageDate[10][0].Split('|')[1], noChange));
                        break;
                    case 6:
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[index3][0] + DateFile.instance.massageDate[10][0].Split('|')[1]);
                        break;
                    case 7:
                        str = str.Replace(string.Format("D{0}", (object) index2), index3.ToString());
                        break;
                    case 8:
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.skillDate[index3][2]), DateFile.instance.massageDate[11][4].Split('|')[0] + DateFile.instance.skillDate[index3][0] + DateFile.instance.massageDate[11][4].Split('|')[1], noChange));
                        str = str.Replace(string.Format("SFM{0}", (object) index2), DateFile.instance.skillDate[index3][99].Replace("“", "‘").Replace("”", "’").Replace("。", "……"));
                        break;
                    case 9:
                        // Type 9 always reads slot 4, whatever slot it sits in, as an index into
                        // massageDate[25][2].
                        int index4 = this.mianEventDate[4];
                        str = str.Replace(string.Format("D{0}", (object) index2), DateFile.instance.massageDate[11][3].Split('|')[0] + DateFile.instance.massageDate[25][2].Split('|')[index4] + DateFile.instance.massageDate[11][3].Split('|')[1]);
                        break;
                    case 10:
                        // A favour of -1 shows massageDate[303][2] coloured 20002; any other level
                        // goes through ActorMenu.Color5. Both are wrapped in the
                        // massageDate[11][3] pair.
                        int actorFavor = DateFile.instance.GetActorFavor(false, num1, this.mianEventDate[1], false, false);
                        str = str.Replace(string.Format("D{0}", (object) index2), actorFavor == -1 ? DateFile.instance.massageDate[11][3].Split('|')[0] + DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], noChange) + DateFile.instance.massageDate[11][3].Split('|')[1] : DateFile.instance.massageDate[11][3].Split('|')[0] + ActorMenu.instance.Color5(actorFavor, true, -1) + DateFile.instance.massageDate[11][3].Split('|')[1]);
                        break;
                }
            }   
        }
        return str;
    }
    /// <summary>
    /// Destroy is deferred, so childCount stays the same through the loop and indexing forward
    /// reaches every child.
    /// </summary>
    private void RestChooseWindow()
    {
        for (int index = 0; index < this.chooseHolder.childCount; ++index)
            UnityEngine.Object.Destroy(this.chooseHolder.GetChild(index).gameObject);
    }
}
