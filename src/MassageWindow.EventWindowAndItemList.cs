/*
 * Runs the event dialog and the item picker that opens beside it. SetActorMassage picks an event
 * id for an actor and passes it to DateFile.SetEvent. SetEventWindow shows the window, sliding it
 * in after an optional black-mask fade, and ChangeMassageWindow moves to the next event when a
 * reply is chosen, closing the window when the next id is -1. mianEventDate is shared state: index
 * 1 is the actor and index 2 is the current event id, read by the bar updates, the reply text and
 * the item filter. ShowItemsWindow fills itemHolder through GetItem, which filters by
 * massageItemTyp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public partial class MassageWindow : MonoBehaviour
{
    public void UpdateActorFavorBar(int actorId)
    {
        // Refreshes only while the event window is up, the favor panel is active and the actor is
        // the one the current event is about.
        if (!evenIsShowing || !actorFavor.activeSelf || actorId != mianEventDate[1])
        {
            return;
        }
        int favor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorId, false, false);
        // The two bars split the favor range: the first covers 0 to 30000 and the second 30000 to
        // 90000. For example, favor 45000 gives 1.5 and 0.25, and fillAmount clamps the first
        // value to 1.
        actorFavorBar1.fillAmount = favor / 30000f;
        actorFavorBar2.fillAmount = (favor - 30000) / 60000f;
        // The part value is kept in tenths, so 125 shows "+12.5%". When field 47 is 0 or below,
        // the text keeps whatever it showed before.
        if (int.Parse(DateFile.instance.GetActorDate(actorId, 47, false)) > 0)
        {
            actorPartValue.text = "+" + ((float)DateFile.instance.GetActorPartValue(actorId) / 10f).ToString("f1") + "%";
        }
    }
    public void UpdateActorWarinessBar(int actorId)
    {
        // Wariness fills the bar over 0 to 400, so 100 gives a quarter bar.
        actorWarinessBar1.fillAmount = DateFile.instance.GetActorWariness(actorId) / 400f;
    }
    public void UpdateActorFaceBar(int actorId)
    {
        // Life data 1001, slot 1, is read on a 0 to 100 scale.
        actorLifeFaceBar.fillAmount = DateFile.instance.GetLifeDate(actorId, 1001, 1) / 100f;
    }
    /// <summary>
    /// The checks run in a fixed order and the first match wins. Each match sends {0, actorId,
    /// eventId, actorId} to SetEvent and returns, so later checks never override an earlier one.
    /// The actor menu is closed first so it does not stay open behind the event.
    /// </summary>
    public void SetActorMassage(int actorId)
    {
        if (ActorMenu.instance.actorMenu.activeSelf)
        {
            ActorMenu.instance.CloseActorMenu();
        }
        int mianActorId = DateFile.instance.MianActorID();
        // An actor whose field 8 is not 1 gets no event at all.
        if (int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1)
        {
            return;
        }
        if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) != 0)
        {
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        12001,
        actorId
            }, true, true);
            return;
        }
        if (int.Parse(DateFile.instance.GetActorDate(actorId, 11, false)) <= 3)
        {
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        12000,
        actorId
            }, true, true);
            return;
        }
        // groupIndex and goodness feed the digits of the default event id computed at the end.
        int groupIndex = int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) - 1;
        int goodness = DateFile.instance.GetActorGoodness(actorId);
        // Clamping to 0 to 6 keeps the favor level within the last digit of the default id.
        int favorLevel = Mathf.Clamp(DateFile.instance.GetActorFavor(false, mianActorId, actorId, true, false), 0, 6);
        // This check comes before the social and consort checks. When the main actor's field 305
        // is 0 or less, the actor loses 100 favor and event 9296 is shown.
        if (int.Parse(DateFile.instance.GetActorDate(mianActorId, 305, true)) <= 0)
        {
            DateFile.instance.ChangeFavor(actorId, -100, true, true);
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        9296,
        actorId
            }, true, true);
            return;
        }
        // The social lists 401 and 402 are checked in that order, so an actor on both gets 9288.
        if (DateFile.instance.HaveLifeDate(actorId, 401) && DateFile.instance.GetActorSocial(actorId, 401, false, false).Contains(mianActorId))
        {
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        9288,
        actorId
            }, true, true);
            return;
        }
        if (DateFile.instance.HaveLifeDate(actorId, 402) && DateFile.instance.GetActorSocial(actorId, 402, false, false).Contains(mianActorId))
        {
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        9289,
        actorId
            }, true, true);
            return;
        }
        if (DateFile.instance.HaveLifeDate(actorId, 708))
        {
            int consortActorId = DateFile.instance.GetLifeDate(actorId, 708, 2);
            // All four must hold: the stored actor is the main actor, slot 3 is below 3, and the
            // main actor's part and place equal slots 0 and 1. The event id is then offset by
            // goodness.
            if (mianActorId == consortActorId && DateFile.instance.GetLifeDate(actorId, 708, 3) < 3 && DateFile.instance.mianPartId == DateFile.instance.GetLifeDate(actorId, 708, 0) && DateFile.instance.mianPlaceId == DateFile.instance.GetLifeDate(actorId, 708, 1))
            {
                DateFile.instance.SetEvent(new int[]
                {
          0,
          actorId,
          9107 + goodness,
          actorId
                }, true, true);
                return;
            }
        }
        int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
        // The generic gang event 9009 is sent without the trailing actor id that the other events
        // carry.
        if (int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)) == 1 && int.Parse(DateFile.instance.GetGangDate(gangId, 2)) == 1 && int.Parse(DateFile.instance.GetGangDate(gangId, 10)) == 0)
        {
            DateFile.instance.SetEvent(new int[]
            {
        0,
        actorId,
        9009
            }, true, true);
            return;
        }
        // Worked example: groupIndex 2, goodness 3 and favorLevel 5 give 10000 + 2000 + 300 + 5 =
        // 12305.
        DateFile.instance.SetEvent(new int[]
        {
      0,
      actorId,
      10000 + groupIndex * 1000 + goodness * 100 + favorLevel,
      actorId
        }, true, true);
    }
    /// <summary>
    /// A reply is enabled only while the input field has text. Each reply object's name holds the
    /// event id after its comma; that row's column 3 text goes through ChangeText, and it is
    /// coloured with SetColoer(10001, ...) when the input is empty.
    /// </summary>
    private void UpdateInputText()
    {
        this.inputText = this.inputTextField.text;
        for (int i = 0; i < this.chooseHolder.childCount; i++)
        {
            GameObject choose = this.chooseHolder.GetChild(i).gameObject;
            if (this.inputText != "")
            {
                choose.GetComponent<Button>().interactable = true;
                choose.transform.Find("MassageChooseText").GetComponent<Text>().text = this.ChangeText(this.mianEventDate[2], DateFile.instance.eventDate[int.Parse(choose.name.Split(new char[]
                {
          ','
                })[1])][3], true);
            }
            else
            {
                choose.GetComponent<Button>().interactable = false;
                choose.transform.Find("MassageChooseText").GetComponent<Text>().text = DateFile.instance.SetColoer(10001, this.ChangeText(this.mianEventDate[2], DateFile.instance.eventDate[int.Parse(choose.name.Split(new char[]
                {
          ','
                })[1])][3], true), false);
            }
        }
    }
    public void SetEventWindow(int[] eventDate, bool showBattleMask = false)//设置事件信息
    {
        // evenIsShowing is set first so that favor-bar updates made during setup are not ignored.
        this.evenIsShowing = true;
        if (WorldMapSystem.instance != null)
        {
            // Stops world-map path movement while the event is open.
            WorldMapSystem.instance.startPathMove = false;
        }
        // Previous removals are cleared before SetMassageWindow builds the replies; -1 means no
        // reply led here.
        this.removeChooseIds.Clear();
        this.SetMassageWindow(eventDate, -1);
        this.massageWindowBack.SetActive(true);
        // The window is parked off-screen at y 1200 with a reset size; MassageWindowShow then
        // slides it down.
        this.massageWindow.transform.localPosition = new Vector3(0f, 1200f, 0f);
        this.massageWindow.GetComponent<RectTransform>().sizeDelta = new Vector2(960f, 300f);
        // CloseMassageWindow reads battleMaskIsShow to undo whichever mask was used here.
        if (showBattleMask)
        {
            battleMaskIsShow = true;
            battleMask.DOFade(0.75f, 0.2f).SetUpdate(true);
        }
        else
        {
            YesOrNoWindow.instance.ShwoWindowMask(massageWindowBack.transform, true, 0.75f, 0.2f);
        }
        // If the event's column 9 is 1, the black mask first fades in over 2 seconds and the
        // window slides only once the fade completes. If the mask is already active, the window
        // shows at once.
        if (int.Parse(DateFile.instance.eventDate[eventDate[2]][9]) == 1 && !this.allBlackMask.activeSelf)
        {
            this.allBlackMask.SetActive(true);
            this.allBlackMask.GetComponent<Image>().DOFade(1f, 2f).SetUpdate(true).OnComplete(new TweenCallback(this.MassageWindowShow));
            return;
        }
        this.MassageWindowShow();
    }
    private void MassageWindowShow()
    {
        // The target is y 40 outside battle and y 100 in battle, reached in 0.3 seconds.
        int posY = (!DateFile.instance.inToBattle) ? 40 : 100;
        this.massageWindow.transform.DOLocalMoveY((float)posY, 0.3f).SetUpdate(true).OnComplete(new TweenCallback(this.SetSizeDelta));
    }
    private void SetSizeDelta()
    {
        // Runs only when the slide-in completes, so the value 20 takes effect once the window is
        // in place.
        this.sizeDeltaChange = 20;
    }
    public void ChangeMassageWindow(int chooseId)
    {
        // A reply first gives its booty (column 8) to the player. A column 7 of -1 or above 0 is
        // the event that follows it (-1 closes); the other values keep the event and only change
        // the replies offered (see SetMassageWindow).
        if (chooseId > 0)
        {
            // A column 7 value of 0 or below -1 leaves mianEventDate[2] unchanged, so the same
            // event is rebuilt with the replies shaped by chooseId.
            int nextEventId = int.Parse(DateFile.instance.eventDate[chooseId][7]);
            if (nextEventId == -1 || nextEventId > 0)
            {
                this.mianEventDate[2] = nextEventId;
            }
            this.GetEventBooty(DateFile.instance.MianActorID(), chooseId);
        }
        // EndEvent runs for every choice. A negative chooseId stops right after it and leaves the
        // window as it is.
        this.EndEvent();
        if (chooseId < 0)
        {
            return;
        }
        // A non-empty column 10 is a wait in seconds before the black mask fades out; it is
        // cancelled when the next event wants the mask itself.
        bool blackMaskOff = DateFile.instance.eventDate[chooseId][10] != "";
        int eventId = this.mianEventDate[2];
        if (eventId != -1)
        {
            if (int.Parse(DateFile.instance.eventDate[eventId][9]) == 1)
            {
                blackMaskOff = false;
                if (!this.allBlackMask.activeSelf)
                {
                    this.allBlackMask.SetActive(true);
                    this.allBlackMask.GetComponent<Image>().DOFade(1f, 2f).SetUpdate(true);
                }
            }
            // Passing chooseId lets SetMassageWindow shape the next reply list; sizeDeltaChange is
            // set to 2 here, where the slide-in sets 20.
            this.SetMassageWindow(this.mianEventDate, chooseId);
            this.sizeDeltaChange = 2;
        }
        else
        {
            this.CloseMassageWindow();
        }
        if (blackMaskOff)
        {
            // Column 10 must parse as a float, for example "1.5" waits 1.5 seconds.
            base.StartCoroutine(this.AllBlackMaskOff(float.Parse(DateFile.instance.eventDate[chooseId][10])));
        }
    }
    public void CloseMassageWindow()
    {
        // The mask undone matches the one SetEventWindow used, as tracked by battleMaskIsShow.
        this.massageWindowBack.SetActive(false);
        if (battleMaskIsShow)
        {
            battleMaskIsShow = false;
            battleMask.DOFade(0f, 0.2f).SetUpdate(true);
        }
        else
        {
            YesOrNoWindow.instance.ShwoWindowMask(massageWindowBack.transform, false, 0.75f, 0.2f);
        }
        this.evenIsShowing = false;
    }
    private IEnumerator AllBlackMaskOff(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // SetUpdate(true) lets the tween run regardless of Time.timeScale. The mask object is
        // deactivated only after the 2-second fade ends.
        this.allBlackMask.GetComponent<Image>().DOFade(0f, 2f).SetUpdate(true).OnComplete(delegate
        {
            this.allBlackMask.SetActive(false);
        });
        yield break;
    }
    public void ShowActorMenu()
    {
        ActorMenu.instance.ShowActorMenu(true);
    }
    public void ShowItemsWindow(int chooseId)
    {
        // Must be set before GetItem, because both the item source and the filter there read it.
        massageItemTyp = chooseId;
        GetItem();
        // The item window starts at x 800 and slides to 450 while the event window moves to x -200
        // to make room.
        itemWindow.transform.localPosition = new Vector3(800, 0, 0);
        massageWindow.transform.DOLocalMoveX(-200f, 0.2f).SetEase(Ease.OutBack);
        itemWindow.SetActive(true);
        itemWindow.GetComponent<RectTransform>().DOLocalMoveX(450f, 0.2f).SetEase(Ease.OutBack);
        // Every Graphic is set to alpha 0 immediately and then faded to 1 over 0.2 seconds,
        // matching the slide.
        Component[] componentsInChildren = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component temp in componentsInChildren)
        {
            if (temp is Graphic)
            {
                (temp as Graphic).CrossFadeAlpha(0, 0, true);
                (temp as Graphic).CrossFadeAlpha(1, 0.2f, true);
            }
        }
        // The use button starts disabled on every open.
        useItemButton.interactable = false;
        useItemButton.gameObject.SetActive(true);
        itemMask.SetActive(true);
        itemWindowIsShow = true;
    }
    public void CloseItemsWidow()
    {
        useItemButton.gameObject.SetActive(false);
        massageWindow.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutBack);
        Component[] componentsInChildren = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component temp in componentsInChildren)
        {
            if (temp is Graphic)
            {
                (temp as Graphic).CrossFadeAlpha(0, 0.2f, true);
            }
        }
        // Deactivation and the flag reset wait for the 0.2-second slide-out, so itemWindowIsShow
        // stays true until then.
        itemWindow.GetComponent<RectTransform>().DOLocalMoveX(800f, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            itemWindow.SetActive(false);
            itemMask.SetActive(false);
            itemWindowIsShow = false;
        });
    }
    private void GetItem()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount stays stable while
        // RemoveItems loops.
        RemoveItems();
        List<int> list = new List<int>();
        int actorId = mianEventDate[1];
        int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
        // For example, field 20 of -3 gives a limit of 7; some modes skip items whose field 104 is
        // below it.
        int levelLimit = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)));
        int mianActorId = DateFile.instance.MianActorID();
        int ownerId = mianActorId;
        // Three modes list the event actor's own items and count them from that actor (ownerId).
        // Mode 941900001 reads the main actor's items with argument 4, and every other mode reads
        // the main actor's items with argument 0.
        switch (massageItemTyp)
        {
            case 900500001:
            case 900500002:
            case 941700001:
                list = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(actorId, 0, true).Keys)));
                ownerId = actorId;
                break;
            case 941900001:
                list = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(mianActorId, 4, true).Keys)));
                break;
            default:
                list = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(mianActorId, 0, false).Keys)));
                break;
        }
        for (int i = 0; i < list.Count; i++)
        {
            int itemId = list[i];
            // An item is listed only if its field 3 is 1, before any mode filter applies.
            if (int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) != 1)
            {
                continue;
            }
            int itemType = int.Parse(DateFile.instance.GetItemDate(itemId, 5, true));
            // A continue skips the item. Modes not listed here keep every item that passed the
            // field 3 check.
            switch (massageItemTyp)
            {
                case 900200001:
                    // Item types 35 and 37 are excluded when the actor's gang has flag 7 or flag
                    // 15 set, respectively.
                    if ((itemType == 35 && int.Parse(DateFile.instance.GetGangDate(gangId, 7)) == 1) || (itemType == 37 && int.Parse(DateFile.instance.GetGangDate(gangId, 15)) == 1))
                    {
                        continue;
                    }
                    // Also skipped: items whose field 901 is below 902, and items whose field 104
                    // is below levelLimit.
                    if (int.Parse(DateFile.instance.GetItemDate(itemId, 901, true)) < int.Parse(DateFile.instance.GetItemDate(itemId, 902, true)) || int.Parse(DateFile.instance.GetItemDate(itemId, 104, true)) < levelLimit)
                    {
                        continue;
                    }
                    break;
                case 900500003:
                    switch (itemType)
                    {
                        case 28:
                        case 30:
                            break;
                        default:
                            continue;
                    }
                    break;
                case 940600001:
                    if (itemType != 21)
                    {
                        continue;
                    }
                    break;
                case 952700001:
                case 953200001:
                    if (itemType != 37 || int.Parse(DateFile.instance.GetItemDate(itemId, 104, true)) < levelLimit)
                    {
                        continue;
                    }
                    break;
                case 941500001:
                    // Type 31 items are kept only if at least one of the ten listed fields is
                    // non-zero.
                    if (itemType != 31 || (int.Parse(DateFile.instance.GetItemDate(itemId, 11, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 12, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 13, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 39, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 61, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 62, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 63, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 64, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 65, true)) == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 66, true)) == 0))
                    {
                        continue;
                    }
                    break;
                case 956500001:
                case 957000001:
                    if (itemType != 41 || int.Parse(DateFile.instance.GetItemDate(itemId, 104, true)) < levelLimit)
                    {
                        continue;
                    }
                    break;

                case 941900001:
                    switch (itemType)
                    {
                        case 19:
                            // In this mode only type 19 items with field 901 above 0 are kept.
                            if (int.Parse(DateFile.instance.GetItemDate(itemId, 901, true)) <= 0)
                            {
                                continue;
                            }
                            break;
                        default:
                            continue;
                    }
                    break;
            }
            GameObject itemIcon = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.itemIconNoDrag, Vector3.zero, Quaternion.identity);
            // Both the toggle and the icon carry the item id after a comma, so other code can
            // recover it from the object name.
            itemIcon.name = "Item," + itemId;
            itemIcon.transform.SetParent(itemHolder, false);
            itemIcon.GetComponent<Toggle>().group = itemHolder.GetComponent<ToggleGroup>();
            Image itemBack = itemIcon.transform.Find("ItemBack").GetComponent<Image>();
            itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
            itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
            // Items whose field 6 is positive show their count, read from ownerId. Other items
            // show field 901 over 902, with the first number coloured by Color3.
            if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
            {
                itemIcon.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + DateFile.instance.GetItemNumber(ownerId, itemId);
            }
            else
            {
                int f = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
                int m = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
                itemIcon.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(f, m), f, m);
            }
            GameObject iconObject = itemIcon.transform.Find("ItemIcon").gameObject;
            iconObject.name = "ItemIcon," + itemId;
            iconObject.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
        }
    }
    private void RemoveItems()
    {
        for (int i = 0; i < itemHolder.childCount; i++)
        {
            Destroy(itemHolder.GetChild(i).gameObject);
        }
    }
}
