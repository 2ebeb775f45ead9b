/*
 * Runs a crafting panel with four modes chosen by makeTyp. Mode 0 starts a timed job in the
 * current home building that later yields items, mode 1 raises a chosen item's hp toward its
 * maximum, and modes 2 and 3 fold the values of up to three additive items into a chosen item's
 * data. The player fills slots by dragging entries that SetItem builds; each Set…Id or Remove…Id
 * call stores an id and reruns UpdateMakeWindow. UpdateMakeWindow redraws the slot panels, then
 * UpdateUseResource prices the job into useResourceTyp, useResourceSize, usemoney, useTime and
 * fixPower and enables the start button. The Start… methods open a confirm dialog, and the
 * Start…Item methods spend those cached costs, so they rely on the most recent refresh; a mode-0
 * job is then kept in slots 4, 9, 10, 15 and 16 of the building's int array until GetItem collects
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MakeSystem : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; if more than one MakeSystem wakes, the last one to do so is
    /// the one kept here.
    /// </summary>
    public static MakeSystem instance;
    public RectTransform makeWindowBack;
    public Text[] uiTitle;
    public Toggle[] makeToggle;
    /// <summary>
    /// Filled by UpdateUseResource with the reason the current job cannot start, always ending in a
    /// newline, and reset to an empty string at each refresh, so it stays empty when every check
    /// passes.
    /// </summary>
    public string buttonMassage;
    /// <summary>
    /// Skill index for the window. It is added to 500 to read the actor's skill and used as
    /// baseSkillDate[baseMakeTyp - 1], so any path that reads baseSkillDate needs a value of at
    /// least 1.
    /// </summary>
    public int baseMakeTyp = 0;
    /// <summary>
    /// True when the window was opened through ShowFixWindow. Neighbouring buildings then give no
    /// requirement reduction, and closing refreshes the actor's item list instead of the home
    /// building.
    /// </summary>
    private bool itemWindowFix = false;
    /// <summary>
    /// Active mode, 0 to 3. It selects the branch in every switch and also indexes the
    /// pipe-separated labels, makeMassageWindowName and startWorkButton, so those arrays need an
    /// entry per mode.
    /// </summary>
    private int makeTyp = 0;
    public Text mianItemWindowName;
    public Text secondItemWindowName;
    public Text[] makeMassageWindowName;
    public Transform mianItemHolder;
    public Transform secondItemHolder;
    public Transform[] thirdItemHolder;
    /// <summary>
    /// Selected main tool id; 0 means the slot is empty, and every panel and check tests for values
    /// above 0.
    /// </summary>
    public int mianItemId = 0;
    public int secondItemId = 0;
    /// <summary>
    /// Three additive slots used by modes 2 and 3. SetThirdItemId fills the first slot holding 0 or
    /// less, and a value of 0 marks a free slot.
    /// </summary>
    public int[] thirdItemId = new int[3];
    public Image mianItemDragDes;
    public Image secondItemDragDes;
    public GameObject mianItem;
    public GameObject secondItem;
    public GameObject thirdItem;
    /// <summary>
    /// Resource row index for the material cost; UpdateUseResource derives it from field 44 minus
    /// 1, or sets it to 4 in mode 3.
    /// </summary>
    private int useResourceTyp = 0;
    /// <summary>
    /// The next four fields are reset to 0 at the start of every UpdateUseResource and recomputed
    /// for the current selection. The Start…Item methods and SetMakeItem deduct them as they stand,
    /// so a stale value would be charged if no refresh ran after a selection changed.
    /// </summary>
    private int useResourceSize = 0;
    private int usemoney = 0;
    private int useTime = 0;
    public Text[] makeStateText;
    public Image[] makeStateBack;
    public Image startMakeImage;
    public Text useTimeText;
    public GameObject[] useResource;
    public Text[] useResourceText;
    public Text actorPowerText;
    public Text secondItemNeedPowerText;
    public Image mianItemIcon;
    public Image secondItemIcon;
    public Text mianItemName;
    public Text secondItemName;
    public Text mianItemHpText;
    public Text mianItemPowerText;
    public GameObject makeingImage;
    public Image makeingMask;
    public Text makeingItemNameText;
    public Text makeingStateText;
    public Text makeingTimeText;
    public Image makeingItemImage;
    public Button getItemButton;
    public GameObject closeMakeBack;
    /// <summary>
    /// Divisor for the food jobs in SetMakeItem: each full maxFoodLevel of skill adds one tier,
    /// capped at 7 before the second item's own level is subtracted.
    /// </summary>
    public int maxFoodLevel = 60;
    /// <summary>
    /// Number of resource units the player has added with the plus and minus buttons.
    /// SetUseResourceLevel clamps it between 0 and a per-mode maximum, and it feeds makeItemTyp,
    /// the costs and fixPower.
    /// </summary>
    public int useResourceLevel = 0;
    public Transform[] useResourceLevelHolder;
    public Text[] useResourceLevelText;
    public Button[] addResourceLevelButton;
    public Button[] removeResourceLevelButton;
    public Button[] startWorkButton;
    public GameObject resourceLevelIcon;
    public Text getItemTypText;
    /// <summary>
    /// Row of makeItemDate for the mode-0 job. It is 0 when no resource level is chosen, and that
    /// blocks starting.
    /// </summary>
    public int makeItemTyp;
    /// <summary>
    /// Hp that StartFixItem adds to the second item: 10% of the item's maximum per resource level,
    /// rounded down.
    /// </summary>
    private int fixPower = 0;
    public Image fixMianItemIcon;
    public Text fixMianItemName;
    public Text fixMianItemHpText;
    public Text fixMianItemPowerText;
    public Image fixSecondItemIcon;
    public Text fixSecondItemName;
    public Text fixSecondItemHpText;
    public GameObject[] fixUseResource;
    public Text[] fixUseResourceText;
    public Text fixSecondItemNeedPowerText;
    public Text fixActorPowerText;
    public Image[] fixStateBack;
    public Text[] fixStateText;
    public Text hpChangeText;
    public Image fixMianItemDragDes;
    public Image fixSecondItemDragDes;
    public Image changeMianItemIcon;
    public Text changeMianItemName;
    public Text changeMianItemHpText;
    public Text changeMianItemPowerText;
    public Text changeSecondItemHpText;
    public Image changeSecondItemIcon;
    public Text changeSecondItemName;
    public Image[] changeThirdItemIdIcon;
    public Text[] changeMassage;
    public Image[] changeMassageIcon;
    public GameObject[] changeUseResource;
    public Text[] changeUseResourceText;
    public Text chengeSecondItemNeedPowerText;
    public Text chengeActorPowerText;
    public Image[] changeStateBack;
    public Text[] changeStateText;
    public Image changeMianItemDragDes;
    public Image changeSecondItemDragDes;
    public Image[] thirdItemDragDes;
    public Image poisonMianItemIcon;
    public Text poisonMianItemName;
    public Text poisonMianItemHpText;
    public Text poisonMianItemPowerText;
    public Text poisonSecondItemHpText;
    public Image poisonSecondItemIcon;
    public Text poisonSecondItemName;
    public Image[] poisonThirdItemIdIcon;
    public Text[] poisonMassage;
    public Image[] poisonMassageIcon;
    public GameObject[] poisonUseResource;
    public Text[] poisonUseResourceText;
    public Text poisonSecondItemNeedPowerText;
    public Text poisonActorPowerText;
    public Image[] poisonStateBack;
    public Text[] poisonStateText;
    public Image poisonMianItemDragDes;
    public Image poisonSecondItemDragDes;
    public Image[] poisonThirdItemDragDes;
    public Transform[] makeSystemWindows;
    /// <summary>
    /// Public drop flags. LateUpdate consumes each one by clearing it and hiding the matching …Off
    /// object.
    /// </summary>
    public bool mianItemDropEnd = false;
    public bool secondItemDropEnd = false;
    public bool changeThirdItemDropEnd = false;
    public bool poisonThirdItemDropEnd = false;
    public GameObject mianItemOff;
    public GameObject secondItemOff;
    public GameObject changeThirdItemOff;
    public GameObject poisonThirdItemOff;
    /// <summary>
    /// Re-entrancy guard for SetUseResourceLevel, which calls UpdateUseResource while it runs.
    /// </summary>
    private bool setResourceing = false;
    // Start is called before the first frame update
    void Start()
    {
        // Both panels are parked 1200 units up so that the DOLocalMoveY tweens slide them in from
        // above the screen.
        makeingImage.transform.localPosition = new Vector3(0, 1200, 0);
        makeWindowBack.transform.localPosition = new Vector3(0, 1200, 0);
        makeWindowBack.gameObject.SetActive(false);
        // Each title takes the entry at its own index from one pipe-separated string, so that
        // string needs at least uiTitle.Length entries or the indexer throws.
        for (int i = 0; i < uiTitle.Length; i++)
        {
            uiTitle[i].text = DateFile.instance.massageDate[7011][3].Split('|')[i];
        }
        // All mode sub-windows are moved to the origin of their parent so they overlap in the same
        // place.
        for (int i = 0; i < makeSystemWindows.Length; i++)
        {
            makeSystemWindows[i].localPosition = new Vector3(0, 0, 0);
        }
    }

    private void Awake()
    {
        // The handle is set in Awake so it already exists when any Start runs.
        instance = this;
        // The remove and start buttons begin disabled. SetUseResourceLevel and UpdateUseResource
        // enable them once a level or a valid selection exists.
        for (int i = 0; i < removeResourceLevelButton.Length; i++)
        {
            removeResourceLevelButton[i].interactable = false;
        }
        for (int i = 0; i < startWorkButton.Length; i++)
        {
            startWorkButton[i].interactable = false;
        }
    }
    /// <summary>
    /// The drop flags are checked once per frame after all Update calls. Each raised flag is
    /// cleared first so the hide happens only once per raise.
    /// </summary>
    private void LateUpdate()
    {
        if (mianItemDropEnd)
        {
            mianItemDropEnd = false;
            mianItemOff.SetActive(false);
        }
        if (secondItemDropEnd)
        {
            secondItemDropEnd = false;
            secondItemOff.SetActive(false);
        }
        if (changeThirdItemDropEnd)
        {
            changeThirdItemDropEnd = false;
            changeThirdItemOff.SetActive(false);
        }
        if (poisonThirdItemDropEnd)
        {
            poisonThirdItemDropEnd = false;
            poisonThirdItemOff.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the window in mode 1 only. typ becomes the skill index, and itemWindowFix makes the
    /// cost checks ignore the home building.
    /// </summary>
    public void ShowFixWindow(int typ)
    {
        baseMakeTyp = typ;
        itemWindowFix = true;
        makeWindowBack.gameObject.SetActive(true);
        // SetUpdate(true) makes the DOTween tween ignore Time.timeScale, so the panel still
        // animates while the game is paused. OutBack overshoots slightly before it settles at y =
        // 0.
        makeWindowBack.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        // All toggles are activated before toggle 1 is switched on, then every toggle except index
        // 1 is hidden, which leaves the repair tab as the only visible choice.
        for (int i = 0; i < makeToggle.Length; i++)
        {
            makeToggle[i].gameObject.SetActive(true);
        }
        makeToggle[1].isOn = true;
        for (int i = 0; i < makeToggle.Length; i++)
        {
            makeToggle[i].gameObject.SetActive(i == 1);
        }
        // The mode is applied directly here. It does not depend on a toggle callback firing.
        SetMakeWindow(1);
        // No building job is involved in this mode, so the in-progress panel and its mask are
        // forced hidden, transparent and offscreen.
        makeingImage.SetActive(false);
        makeingImage.transform.localPosition = new Vector3(0, 1200, 0);
        makeingMask.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        makeingMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the window for the home building that HomeSystem currently points at. The building
    /// type decides which mode tabs are shown and which skill index is used.
    /// </summary>
    public void ShowMakeWindow()
    {
        itemWindowFix = false;
        makeWindowBack.gameObject.SetActive(true);
        makeWindowBack.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        for (int i = 0; i < makeToggle.Length; i++)
        {
            makeToggle[i].gameObject.SetActive(true);
        }
        makeToggle[0].isOn = true;
        int homeMapPartId = HomeSystem.instance.homeMapPartId;
        int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
        int homeMapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
        // The building's int array. Slot 0 is the building type row in basehomePlaceDate, and slot
        // 4 is the job counter written by SetMakeItem.
        int[] homeMapBuilding = DateFile.instance.homeBuildingsDate[homeMapPartId][homeMapPlaceId][homeMapbuildingIndex];
        // Field 71 of the building type is a pipe-separated list with one entry per toggle. A tab
        // is shown only where its entry parses to 1, and the list must have at least
        // makeToggle.Length entries.
        string[] makeList = DateFile.instance.basehomePlaceDate[homeMapBuilding[0]][71].Split('|');
        for (int i = 0; i < makeToggle.Length; i++)
        {
            makeToggle[i].gameObject.SetActive(int.Parse(makeList[i]) == 1);
        }
        // Field 72 of the building type gives the skill index for every mode opened from this
        // building.
        baseMakeTyp = int.Parse(DateFile.instance.basehomePlaceDate[homeMapBuilding[0]][72]);
        SetMakeWindow(0);
        // A positive job counter means a job started earlier is still in the building. The
        // in-progress panel is placed at y = -20 over a 75% black mask, which covers the selection
        // panels until the item is collected.
        if (homeMapBuilding[4] > 0)
        {
            SetMakeingImage();
            makeingImage.SetActive(true);
            makeingImage.transform.localPosition = new Vector3(0, -20, 0);
            makeingMask.GetComponent<Image>().color = new Color(0, 0, 0, 0.75f);
            makeingMask.gameObject.SetActive(true);
        }
        else
        {
            makeingImage.SetActive(false);
            makeingImage.transform.localPosition = new Vector3(0, 1200, 0);
            makeingMask.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            makeingMask.gameObject.SetActive(false);
        }
    }

    public void CloseMakeWindow()
    {
        // The close path refreshes whatever opened the window: the home building's buttons and
        // place view normally, or the actor's item list when opened as a fix window.
        if (!itemWindowFix)
        {
            int homeMapPartId = HomeSystem.instance.homeMapPartId;
            int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
            int homeMapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
            HomeSystem.instance.UpdateButtonText();
            HomeSystem.instance.UpdateHomePlace(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex);
        }
        else
        {
            ActorMenu.instance.UpdateItems(ActorMenu.instance.acotrId, ActorMenu.instance.itemTyp);
        }
        // The panel is deactivated only in the tween's OnComplete, so it stays visible while it
        // slides back up to y = 1200.
        makeWindowBack.GetComponent<RectTransform>().DOLocalMoveY(1200, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
        {
            makeWindowBack.gameObject.SetActive(false);
            // When teachingOpening is 204 (the value StartMakeItem sets during the tutorial),
            // closing also closes the building window.
            if (DateFile.instance.teachingOpening == 204)
            {
                HomeSystem.instance.CloseBuildingWindow();
            }
        });
    }

    /// <summary>
    /// Switching mode clears all slots and the resource level. RemoveAllUseResourceLevel already
    /// runs a cost refresh through SetUseResourceLevel(0), and UpdateMakeWindow then redraws
    /// everything for the empty selection.
    /// </summary>
    public void SetMakeWindow(int typ)
    {
        makeTyp = typ;
        mianItemId = 0;
        secondItemId = 0;
        thirdItemId[0] = 0;
        thirdItemId[1] = 0;
        thirdItemId[2] = 0;
        RemoveAllUseResourceLevel();
        UpdateMakeWindow();
    }

    /// <summary>
    /// Redraws the slot panels of the active mode, then rebuilds the item lists and prices the job.
    /// Every Set…Id and Remove…Id call ends here, so this is the single place where the panels
    /// follow the selection.
    /// </summary>
    public void UpdateMakeWindow()
    {
        // Three label rows are read from fields 0, 1 and 2 of massageDate[7011]. Each is a
        // pipe-separated list indexed by makeTyp.
        mianItemWindowName.text = DateFile.instance.massageDate[7011][0].Split('|')[makeTyp];
        secondItemWindowName.text = DateFile.instance.massageDate[7011][1].Split('|')[makeTyp];
        makeMassageWindowName[makeTyp].text = DateFile.instance.massageDate[7011][2].Split('|')[makeTyp];
        switch (makeTyp)
        {
            case 0:
                // A filled slot shows the icon from field 98, the name from field 0, nowHp and
                // maxHp from fields 901 and 902, and field 42 as a "+" bonus. An empty slot shows
                // sprite 0 and the placeholder text in colour 20002.
                if (mianItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 902));
                    mianItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(mianItemId, 98))];
                    mianItemName.text = DateFile.instance.GetItemDate(mianItemId, 0);
                    // The format string closes Color3's opening tag with </color>, so only nowHp
                    // is coloured. For example, 3 and 10 display as the coloured "3" followed by
                    // "/10".
                    mianItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    mianItemPowerText.text = "+" + DateFile.instance.GetItemDate(mianItemId, 42);
                }
                else
                {
                    mianItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    mianItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                    mianItemHpText.text = DateFile.instance.SetColoer(20002, "0 / 0");
                    mianItemPowerText.text = DateFile.instance.SetColoer(20002, "+0");
                }
                // In mode 0 the second item shows only its icon and name, because SetItem lists it
                // with a stack count rather than hp.
                if (secondItemId > 0)
                {
                    secondItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(secondItemId, 98))];
                    secondItemName.text = DateFile.instance.GetItemDate(secondItemId, 0);
                }
                else
                {
                    secondItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    secondItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                }
                break;
            case 1:
                if (mianItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 902));
                    fixMianItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(mianItemId, 98))];
                    fixMianItemName.text = DateFile.instance.GetItemDate(mianItemId, 0);
                    fixMianItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    fixMianItemPowerText.text = "+" + DateFile.instance.GetItemDate(mianItemId, 42);
                }
                else
                {
                    fixMianItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    fixMianItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                    fixMianItemHpText.text = DateFile.instance.SetColoer(20002, "0 / 0");
                    fixMianItemPowerText.text = DateFile.instance.SetColoer(20002, "+0");
                }
                if (secondItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 902));
                    fixSecondItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    fixSecondItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(secondItemId, 98))];
                    fixSecondItemName.text = DateFile.instance.GetItemDate(secondItemId, 0);
                }
                else
                {
                    // An empty second slot blanks the hp text rather than showing "0 / 0" as the
                    // main slot does.
                    fixSecondItemHpText.text = "";
                    fixSecondItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    fixSecondItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                }
                break;
            case 2:
                if (mianItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 902));
                    changeMianItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(mianItemId, 98))];
                    changeMianItemName.text = DateFile.instance.GetItemDate(mianItemId, 0);
                    changeMianItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    changeMianItemPowerText.text = "+" + DateFile.instance.GetItemDate(mianItemId, 42);
                }
                else
                {
                    changeMianItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    changeMianItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                    changeMianItemHpText.text = DateFile.instance.SetColoer(20002, "0 / 0");
                    changeMianItemPowerText.text = DateFile.instance.SetColoer(20002, "+0");
                }
                if (secondItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 902));
                    changeSecondItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    changeSecondItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(secondItemId, 98))];
                    changeSecondItemName.text = DateFile.instance.GetItemDate(secondItemId, 0);
                }
                else
                {
                    changeSecondItemHpText.text = "";
                    changeSecondItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    changeSecondItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                }
                // Each filled additive slot shows its icon, and its effect line is shown only once
                // a second item is chosen, because the effect row depends on the second item's
                // field 1.
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        changeMassage[i].gameObject.SetActive(secondItemId > 0);
                        changeThirdItemIdIcon[i].sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 98))];
                        if (secondItemId > 0)
                        {
                            // Field 51 of the additive picks a changeEquipDate row. When field 4
                            // of that row is 0, the row moves by (second item field 1 − 1) × 100;
                            // for example, row 1005 with field 1 = 3 becomes 1205. GetChangeVaule
                            // applies the same shift, so the label and the applied value match.
                            int changeItem = int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 51));
                            int needLevel = int.Parse(DateFile.instance.GetItemDate(secondItemId, 1));
                            if (int.Parse(DateFile.instance.changeEquipDate[changeItem][4]) == 0)
                            {
                                changeItem += (needLevel - 1) * 100;
                            }
                            // Field 5 of the row is a display divisor. An amount of 15 with
                            // divisor 10 prints "1.5", because of the f1 format and the float
                            // division.
                            float val = int.Parse(DateFile.instance.changeEquipDate[changeItem][5]);
                            changeMassageIcon[i].sprite = GetSprites.instance.attSprites[int.Parse(DateFile.instance.changeEquipDate[changeItem][98])];
                            // The text colour comes from field 97 of the row, the label from field
                            // 1, and the icon from attSprites via field 98. The absolute value is
                            // printed, so a negative amount shows no sign.
                            changeMassage[i].text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.changeEquipDate[changeItem][97]), DateFile.instance.changeEquipDate[changeItem][1] + ($"{(Mathf.Abs(GetChangeVaule(i, 1)) / val):f1}"));
                        }
                    }
                    else
                    {
                        changeMassage[i].gameObject.SetActive(false);
                        changeThirdItemIdIcon[i].sprite = GetSprites.instance.itemSprites[0];
                    }
                }
                break;
            case 3:
                if (mianItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(mianItemId, 902));
                    poisonMianItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(mianItemId, 98))];
                    poisonMianItemName.text = DateFile.instance.GetItemDate(mianItemId, 0);
                    poisonMianItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    poisonMianItemPowerText.text = "+" + DateFile.instance.GetItemDate(mianItemId, 42);
                }
                else
                {
                    poisonMianItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    poisonMianItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                    poisonMianItemHpText.text = DateFile.instance.SetColoer(20002, "0 / 0");
                    poisonMianItemPowerText.text = DateFile.instance.SetColoer(20002, "+0");
                }
                if (secondItemId > 0)
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 902));
                    poisonSecondItemHpText.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                    poisonSecondItemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(secondItemId, 98))];
                    poisonSecondItemName.text = DateFile.instance.GetItemDate(secondItemId, 0);
                }
                else
                {
                    poisonSecondItemHpText.text = "";
                    poisonSecondItemIcon.sprite = GetSprites.instance.itemSprites[0];
                    poisonSecondItemName.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[7011][4]);
                }
                // hasChange holds the second item's current fields 71 to 76 multiplied by 10.
                // needChange holds, per key, the largest additive amount multiplied by 10, so the
                // two can be compared on one scale.
                int[] hasChange = new int[6];
                int[] needChange = new int[6];
                for (int i = 0; i < 6; i++)
                {
                    hasChange[i] = int.Parse(DateFile.instance.GetItemDate(secondItemId, 71 + i)) * 10;
                }
                //得到取消上限的最高新增数值
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        // Only attribute keys above 70 go into needChange, at index key − 71. A
                        // key above 76 would fall outside the six-entry arrays.
                        int vaule = GetChangeVaule(i, 0);
                        if (vaule > 70)
                        {
                            int val = Mathf.Abs(GetChangeVaule(i, 1));
                            int index = vaule - 71;
                            if ((val * 10) > needChange[index])
                            {
                                needChange[index] = val * 10;
                            }
                        }
                    }
                }
                // Builds each additive's line from changeEquipDate via field 51, with the icon
                // taken from poisonSprites. Lines for keys above 70 may get a suffix from
                // massageDate[7016][1] when they would not raise the stored value.
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        poisonMassage[i].gameObject.SetActive(true);
                        poisonThirdItemIdIcon[i].sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 98))];
                        int pisonItem = int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 51));
                        poisonMassageIcon[i].sprite = GetSprites.instance.poisonSprites[int.Parse(DateFile.instance.changeEquipDate[pisonItem][98])];
                        int vaule = GetChangeVaule(i, 0);
                        int val = Mathf.Abs(GetChangeVaule(i, 1));
                        if (vaule > 70)
                        {
                            int index = vaule - 71;
                            poisonMassage[i].text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.changeEquipDate[pisonItem][97]), DateFile.instance.changeEquipDate[pisonItem][1] + " " + val);
                            // The suffix is added when the amount does not exceed what the item
                            // already has, or is below the strongest additive for the same key.
                            // The first additive that exactly matches the maximum bumps needChange
                            // by 1, so later equal ones are marked. Example: the item holds 2 on
                            // key 72 (20), and two slots give 3 (30 each). The first slot is not
                            // marked and raises needChange to 31; the second has 30 < 31 and is
                            // marked.
                            if ((val * 10) <= hasChange[index] || (val * 10) < needChange[index])
                            {
                                poisonMassage[i].text += DateFile.instance.SetColoer(20002, $" ({DateFile.instance.massageDate[7016][1]})");
                            }
                            else if ((val * 10) == needChange[index])
                            {
                                needChange[index]++;
                            }
                        }
                        else
                        {
                            // Additives with keys of 70 or less are always listed without the
                            // suffix, because StartPoisonItem adds them rather than keeping only
                            // the maximum.
                            poisonMassage[i].text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.changeEquipDate[pisonItem][97]), DateFile.instance.changeEquipDate[pisonItem][1] + " " + val);
                        }
                    }
                    else
                    {
                        poisonMassage[i].gameObject.SetActive(false);
                        poisonThirdItemIdIcon[i].sprite = GetSprites.instance.itemSprites[0];
                    }
                }
                break;
        }
        // SetItem rebuilds the draggable lists from the new selection, since already placed items
        // are left out. UpdateUseResource then prices the job and sets the start button.
        SetItem();
        UpdateUseResource();
    }

    /// <summary>
    /// The skill is read from actor value typ + 500. With addPower, 120 more is added while
    /// DateFile.instance.makePower is set; SetMakeItem clears that flag once a job starts.
    /// </summary>
    public int GetSkillLevel(int typ, int actorId, bool addPower = false)
    {
        int level = DateFile.instance.GetActorValue(actorId, typ + 500);
        if (addPower)
        {
            if (DateFile.instance.makePower)
            {
                level += 120;
            }
        }
        return level;
    }

    /// <summary>
    /// Returns the second item's requirement (field 43) lowered by the neighbouring buildings whose
    /// field 80 equals makeTyp, floored at 0. With getDownValue it returns only the reduction. An
    /// itemId of 0 or less returns 0 in both cases.
    /// </summary>
    public int GetItemNeedSkillValue(int itemId, int makeTyp, int partId, int placeId, int buildingIndex, bool getDownValue = false)
    {
        if (itemId <= 0)
        {
            return 0;
        }
        int sameTypLevel = 0;
        // The neighbour indices come from HomeSystem. Indices with no building entry and buildings
        // of type 0 are skipped.
        int[] neighborIndexList = HomeSystem.instance.GetBuildingNeighbor(partId, placeId, buildingIndex, 1);
        for (int i = 0; i < neighborIndexList.Length; i++)
        {
            if (DateFile.instance.homeBuildingsDate[partId][placeId].ContainsKey(neighborIndexList[i]))
            {
                int[] homeMapBuilding = DateFile.instance.homeBuildingsDate[partId][placeId][neighborIndexList[i]];
                int buildingTyp = homeMapBuilding[0];
                if (buildingTyp > 0)
                {
                    if (int.Parse(DateFile.instance.basehomePlaceDate[buildingTyp][80]) == makeTyp)
                    {
                        // Each matching neighbour lowers the requirement by twice its level, from
                        // slot 1. For example, neighbours of level 3 and 5 give 16, so a
                        // requirement of 60 becomes 44, and a requirement of 10 becomes 0 instead
                        // of −6.
                        sameTypLevel += homeMapBuilding[1] * 2;
                    }
                }
            }
        }
        if (getDownValue)
        {
            return sameTypLevel;
        }
        return Mathf.Max(int.Parse(DateFile.instance.GetItemDate(itemId, 43)) - sameTypLevel, 0);
    }

    /// <summary>
    /// Prices the current selection for the active mode, fills the resource rows, the requirement
    /// texts and one state banner, sets buttonMassage, and enables the start button only when every
    /// check passes. All costs start at 0, so an incomplete selection costs nothing.
    /// </summary>
    private void UpdateUseResource()
    {
        useResourceTyp = 0;
        useResourceSize = 0;
        usemoney = 0;
        useTime = 0;
        fixPower = 0;
        int acotrId = DateFile.instance.MianActorID();
        int homeMapPartId = HomeSystem.instance.homeMapPartId;
        int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
        // Per-resource amounts held by the main actor. Index 5 is compared against usemoney, and
        // the other indices against useResourceSize.
        int[] actorResourceAll = ActorMenu.instance.ActorResource(acotrId);
        buttonMassage = "";
        bool canMake = false;
        switch (makeTyp)
        {
            case 0:
                // The job row is the level-th entry of baseSkillDate[baseMakeTyp − 1] (fields 21
                // and up) plus the second item's field 54. At level 0 it stays 0, which later
                // blocks the start.
                makeItemTyp = useResourceLevel <= 0 ? 0 : int.Parse(DateFile.instance.baseSkillDate[baseMakeTyp - 1][20 + useResourceLevel]) + int.Parse(DateFile.instance.GetItemDate(secondItemId, 54));
                if (secondItemId > 0 && useResourceLevel > 0)
                {
                    // Time comes from field 47 and the resource row from field 44 minus 1, so a
                    // field-44 value of 1 selects row 0.
                    useTime = int.Parse(DateFile.instance.GetItemDate(secondItemId, 47));
                    useResourceTyp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 44)) - 1;
                    //做食物和钱耗材 動態
                    int itemCost = int.Parse(DateFile.instance.makeItemDate[makeItemTyp][97]);
                    // A negative field 97 on the job row means the base cost scales with the
                    // level: 100 plus (level − 1) × |value|. For example, −20 at level 3 gives 100
                    // + 2 × 20 = 140.
                    if (itemCost < 0)
                    {
                        itemCost = 100 + (useResourceLevel - 1) * Mathf.Abs(itemCost);
                    }
                    int tzlCost = int.Parse(DateFile.instance.GetItemDate(secondItemId, 45));
                    int moneyCost = int.Parse(DateFile.instance.GetItemDate(secondItemId, 46));
                    // The costs scale by itemCost/500 and are then rounded down to a multiple of 5
                    // by the integer division before × 5. A money field of 30 with itemCost 140
                    // gives 4200 / 500 = 8, then 40.
                    usemoney = moneyCost * itemCost / 500 * 5;
                    useResourceSize = tzlCost * itemCost / 500 * 5;
                    // Item 5003 at level 1 is priced at one unit of its resource and no money,
                    // whatever the scaled formula gives.
                    if (secondItemId == 5003 && useResourceLevel == 1)
                    {
                        usemoney = 0;
                        useResourceSize = 1;
                    }
                }
                bool canUse = true;
                // A row is shown for the material resource when its size is positive, and row 5
                // when money is due. A shown row turns colour 10004 and clears canUse if the actor
                // holds less than the price; otherwise it uses colour 20004.
                for (int i = 0; i < useResource.Length; i++)
                {
                    useResource[i].SetActive((useResourceTyp == i && useResourceSize > 0) || (i == 5 && usemoney > 0));
                    if (useResource[i].activeSelf)
                    {
                        int size = i != 5 ? useResourceSize : usemoney;
                        if (size > actorResourceAll[i])
                        {
                            canUse = false;
                            useResourceText[i].text = $"{DateFile.instance.SetColoer(10004, actorResourceAll[i].ToString())} / {size}";
                        }
                        else
                        {
                            useResourceText[i].text = $"{DateFile.instance.SetColoer(20004, actorResourceAll[i].ToString())} / {size}";
                        }
                    }
                }
                // A counter of 1 or less shows the text from massageDate[303][2]; larger values
                // are shown minus 1, so a time of 4 displays 3. SetMakeingImage uses the same
                // rule.
                if (useTime <= 1)
                {
                    useTimeText.text = DateFile.instance.massageDate[303][2];
                }
                else
                {
                    useTimeText.text = (useTime - 1).ToString();
                }
                // The actor's power is the skill plus the 120 bonus while makePower is set, plus
                // the main tool's field 42.
                int value = GetSkillLevel(baseMakeTyp, acotrId, true) + int.Parse(DateFile.instance.GetItemDate(mianItemId, 42));
                // In a fix window neighbours do not count. Otherwise the reduction from
                // GetItemNeedSkillValue is subtracted from field 43 here and shown in colour 20004
                // as "(-n)".
                int sameTypLevel = itemWindowFix ? 0 : GetItemNeedSkillValue(secondItemId, baseMakeTyp, homeMapPartId, homeMapPlaceId, HomeSystem.instance.homeMapbuildingIndex, true);
                int needValue = secondItemId <= 0 ? 0 : Mathf.Max(int.Parse(DateFile.instance.GetItemDate(secondItemId, 43)) - sameTypLevel, 0);
                secondItemNeedPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + needValue + (sameTypLevel <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (-{sameTypLevel})"));
                actorPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + DateFile.instance.SetColoer(value < needValue ? 20010 : 20004, value.ToString()) + (int.Parse(DateFile.instance.GetItemDate(mianItemId, 42)) <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (+{int.Parse(DateFile.instance.GetItemDate(mianItemId, 42))})"));
                // All banners are hidden, then exactly one is shown. The first failing check wins
                // in this order: no tool, tool at 0 hp, no second item, skill too low, resources
                // short, no job row; if none fails, banner 0 shows and canMake is set.
                for (int i = 0; i < makeStateBack.Length; i++)
                {
                    makeStateBack[i].gameObject.SetActive(false);
                }
                if (mianItemId <= 0)
                {
                    makeStateBack[1].gameObject.SetActive(true);
                    makeStateBack[1].color = new Color(1, 200f / 255, 0, makeStateBack[1].color.a);
                    makeStateText[1].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][0].Split('|')[makeTyp]);
                    // buttonMassage picks an entry of the pipe list in massageDate[658][2], so
                    // each failing reason maps to one fixed index of that list.
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[0] + "\n";
                }
                else if (int.Parse(DateFile.instance.GetItemDate(mianItemId, 901)) <= 0)
                {
                    makeStateBack[1].gameObject.SetActive(true);
                    makeStateBack[1].color = new Color(1, 0, 0, makeStateBack[1].color.a);
                    makeStateText[1].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[2]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[2] + "\n";
                }
                else if (secondItemId <= 0)
                {
                    makeStateBack[2].gameObject.SetActive(true);
                    makeStateBack[2].color = new Color(1, 200f / 255, 0, makeStateBack[2].color.a);
                    makeStateText[2].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][1].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[1] + "\n";
                }
                else if (value < needValue)
                {
                    makeStateBack[2].gameObject.SetActive(true);
                    makeStateBack[2].color = new Color(1, 0, 0, makeStateBack[2].color.a);
                    makeStateText[2].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[1]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[3] + "\n";
                }
                else if (!canUse)
                {
                    makeStateBack[3].gameObject.SetActive(true);
                    makeStateBack[3].color = new Color(1, 0, 0, makeStateBack[3].color.a);
                    makeStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[0]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[4] + "\n";
                }
                else if (makeItemTyp <= 0)
                {
                    makeStateBack[3].gameObject.SetActive(true);
                    makeStateBack[3].color = new Color(1, 200f / 255, 0, makeStateBack[3].color.a);
                    makeStateText[3].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][3]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[5] + "\n";
                }
                else
                {
                    makeStateBack[0].gameObject.SetActive(true);
                    makeStateBack[0].color = new Color(125f / 255, 185f / 255, 1, makeStateBack[0].color.a);
                    makeStateText[0].text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7012][4]);
                    canMake = true;
                }
                // The result label and picture are drawn even when makeItemTyp is 0, which then
                // reads row 0 of makeItemDate.
                getItemTypText.text = DateFile.instance.massageDate[7013][2] + DateFile.instance.SetColoer(20009, DateFile.instance.makeItemDate[makeItemTyp][0]);
                startMakeImage.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.makeItemDate[makeItemTyp][98])];
                break;
            case 1:
                int mianItemPower = 0;
                int mianItemHp = 0;
                // Mode 1 prices a repair. Here mianItemPower takes the second item's field 901 and
                // mianItemHp its field 902, so they hold the current and maximum hp of the item
                // being repaired.
                if (secondItemId > 0 && useResourceLevel > 0)
                {
                    useResourceTyp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 44)) - 1;
                    mianItemPower = int.Parse(DateFile.instance.GetItemDate(secondItemId, 901));
                    mianItemHp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 902));
                    // The repair amount is 10% of the maximum per level, rounded down. A maximum
                    // of 50 at level 3 gives 50 × 30 / 100 = 15; a maximum of 5 at level 1 gives
                    // 0, and that blocks the start further down.
                    fixPower = mianItemHp * useResourceLevel * 10 / 100;
                    int tzlCost = int.Parse(DateFile.instance.GetItemDate(secondItemId, 46)) / 4;
                    int moneyCost = int.Parse(DateFile.instance.GetItemDate(secondItemId, 45)) / 4;
                    // The base multiplier is 5 when the item still has hp and 25 when it is at 0
                    // or below. With field 46 = 40 (tzlCost 10) at level 3, usemoney = 10 × 5 + 10
                    // × 3 = 80, which field 49 then scales.
                    int xs = mianItemPower > 0 ? 5 : 25;
                    usemoney = tzlCost * xs + tzlCost * useResourceLevel;
                    useResourceSize = moneyCost * xs + moneyCost * useResourceLevel;
                    int val = int.Parse(DateFile.instance.GetItemDate(secondItemId, 49));
                    // Both costs scale by field 49 / 500 and are rounded down to multiples of 5.
                    // With 80 and a field-49 value of 100, 8000 / 500 = 16, giving 80.
                    useResourceSize = useResourceSize * val / 500 * 5;
                    usemoney = usemoney * val / 500 * 5;
                }
                bool canUseFix = true;
                for (int i = 0; i < fixUseResource.Length; i++)
                {
                    fixUseResource[i].SetActive((useResourceTyp == i && useResourceSize > 0) || (i == 5 && usemoney > 0));
                    if (fixUseResource[i].activeSelf)
                    {
                        int size = i != 5 ? useResourceSize : usemoney;
                        if (size > actorResourceAll[i])
                        {
                            canUseFix = false;
                            fixUseResourceText[i].text = $"{DateFile.instance.SetColoer(10004, actorResourceAll[i].ToString())} / {size}";
                        }
                        else
                        {
                            fixUseResourceText[i].text = $"{DateFile.instance.SetColoer(20004, actorResourceAll[i].ToString())} / {size}";
                        }
                    }
                }
                // Shows the current hp and, after the text from massageDate[21][1], the hp after
                // repair, capped at the maximum. The colour is taken from that capped value.
                hpChangeText.text = $"{ActorMenu.instance.Color3(Mathf.Min(mianItemPower + fixPower, mianItemHp), mianItemHp)}{mianItemPower} {DateFile.instance.massageDate[21][1]} {Mathf.Min(mianItemPower + fixPower, mianItemHp)}</color> / {mianItemHp}";
                // Unlike mode 0, the makePower bonus is not included here.
                int valueFix = GetSkillLevel(baseMakeTyp, acotrId) + int.Parse(DateFile.instance.GetItemDate(mianItemId, 42));
                // In a fix window the reduction is −(field 8) × 10, which raises the requirement
                // instead. A field 8 of 4 adds 40 to field 43, and the "(-n)" suffix is left off
                // because the value is not positive.
                int sameTypLevelFix = itemWindowFix ? -int.Parse(DateFile.instance.GetItemDate(secondItemId, 8)) * 10 : GetItemNeedSkillValue(secondItemId, baseMakeTyp, homeMapPartId, homeMapPlaceId, HomeSystem.instance.homeMapbuildingIndex, true);
                int needValueFix = secondItemId <= 0 ? 0 : Mathf.Max(int.Parse(DateFile.instance.GetItemDate(secondItemId, 43)) - sameTypLevelFix, 0);
                fixSecondItemNeedPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + needValueFix + (sameTypLevelFix <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (-{sameTypLevelFix})"));
                fixActorPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + DateFile.instance.SetColoer(valueFix < needValueFix ? 20010 : 20004, valueFix.ToString()) + (int.Parse(DateFile.instance.GetItemDate(mianItemId, 42)) <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (+{int.Parse(DateFile.instance.GetItemDate(mianItemId, 42))})"));
                for (int i = 0; i < fixStateBack.Length; i++)
                {
                    fixStateBack[i].gameObject.SetActive(false);
                }
                if (mianItemId <= 0)
                {
                    fixStateBack[1].gameObject.SetActive(true);
                    fixStateBack[1].color = new Color(1, 200f / 255, 0, fixStateBack[1].color.a);
                    fixStateText[1].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][0].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[0] + "\n";
                }
                else if (int.Parse(DateFile.instance.GetItemDate(mianItemId, 901)) <= 0)
                {
                    fixStateBack[1].gameObject.SetActive(true);
                    fixStateBack[1].color = new Color(1, 0, 0, fixStateBack[1].color.a);
                    fixStateText[1].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[2]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[2] + "\n";
                }
                else if (secondItemId <= 0)
                {
                    fixStateBack[2].gameObject.SetActive(true);
                    fixStateBack[2].color = new Color(1, 200f / 255, 0, fixStateBack[2].color.a);
                    fixStateText[2].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][1].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[6] + "\n";
                }
                else if (valueFix < needValueFix)
                {
                    fixStateBack[2].gameObject.SetActive(true);
                    fixStateBack[2].color = new Color(1, 0, 0, fixStateBack[2].color.a);
                    fixStateText[2].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[1]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[3] + "\n";
                }
                else if (!canUseFix)
                {
                    fixStateBack[3].gameObject.SetActive(true);
                    fixStateBack[3].color = new Color(1, 0, 0, fixStateBack[3].color.a);
                    fixStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[0]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[4] + "\n";
                }
                else if (useResourceLevel <= 0 || fixPower <= 0)
                {
                    fixStateBack[3].gameObject.SetActive(true);
                    fixStateBack[3].color = new Color(1, 200f / 255, 0, fixStateBack[3].color.a);
                    fixStateText[3].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][3]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[5] + "\n";
                }
                else
                {
                    fixStateBack[0].gameObject.SetActive(true);
                    fixStateBack[0].color = new Color(125f / 255, 185f / 255, 1, fixStateBack[0].color.a);
                    fixStateText[0].text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7012][4]);
                    canMake = true;
                }
                break;
            case 2:
                // Mode 2 costs the sum of fields 45 and 46 over the filled additive slots. Two
                // additives priced 10/20 and 5/15 cost 15 of the resource and 20 money. With no
                // second item, all costs stay 0 and no row is shown.
                if (secondItemId > 0)
                {
                    useResourceTyp = int.Parse(DateFile.instance.GetItemDate(secondItemId, 44)) - 1;
                    useResourceSize = 0;
                    usemoney = 0;
                    for (int i = 0; i < thirdItemId.Length; i++)
                    {
                        if (thirdItemId[i] > 0)
                        {
                            useResourceSize += int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 45));
                            usemoney += int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 46));
                        }
                    }
                }
                bool canUseChange = true;
                for (int i = 0; i < changeUseResource.Length; i++)
                {
                    changeUseResource[i].SetActive((useResourceTyp == i && useResourceSize > 0) || (i == 5 && usemoney > 0));
                    if (changeUseResource[i].activeSelf)
                    {
                        int size = i != 5 ? useResourceSize : usemoney;
                        if (size > actorResourceAll[i])
                        {
                            canUseChange = false;
                            changeUseResourceText[i].text = $"{DateFile.instance.SetColoer(10004, actorResourceAll[i].ToString())} / {size}";
                        }
                        else
                        {
                            changeUseResourceText[i].text = $"{DateFile.instance.SetColoer(20004, actorResourceAll[i].ToString())} / {size}";
                        }
                    }
                }
                // Field 996 counts the additives already applied to the second item;
                // StartChangeItem adds to it.
                int changeTimes = int.Parse(DateFile.instance.GetItemDate(secondItemId, 996));
                int valueChange = GetSkillLevel(baseMakeTyp, acotrId) + int.Parse(DateFile.instance.GetItemDate(mianItemId, 42));
                int sameTypLevelChange = 0;
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        int levelNeed = int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 43));
                        // Each additive's requirement is its field 43 in full when the actor's
                        // skill for its field 41 is below that value, and half of it otherwise.
                        // The largest value over all slots is used; a requirement of 80 with skill
                        // 90 gives 40.
                        int levelMax = GetSkillLevel(int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 41)), acotrId) < levelNeed ? levelNeed : (levelNeed * 50 / 100);
                        if (levelMax > sameTypLevelChange)
                        {
                            sameTypLevelChange = levelMax;
                        }
                    }
                }
                // Every earlier additive adds 10 to the requirement. With 40 from the slots and 3
                // earlier additives the requirement is 70, and the "+30" suffix is shown in colour
                // 20010.
                sameTypLevelChange += changeTimes * 10;
                chengeSecondItemNeedPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + sameTypLevelChange + (changeTimes <= 0 ? "" : DateFile.instance.SetColoer(20010, $" (+{changeTimes * 10})"));
                chengeActorPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + DateFile.instance.SetColoer(valueChange < sameTypLevelChange ? 20010 : 20004, valueChange.ToString()) + (int.Parse(DateFile.instance.GetItemDate(mianItemId, 42)) <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (+{int.Parse(DateFile.instance.GetItemDate(mianItemId, 42))})"));
                int thirdItem = 0;
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        thirdItem++;
                    }
                }
                for (int i = 0; i < changeStateBack.Length; i++)
                {
                    changeStateBack[i].gameObject.SetActive(false);
                }
                if (mianItemId <= 0)
                {
                    changeStateBack[1].gameObject.SetActive(true);
                    changeStateBack[1].color = new Color(1, 200f / 255, 0, changeStateBack[1].color.a);
                    changeStateText[1].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][0].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[0] + "\n";
                }
                else if (int.Parse(DateFile.instance.GetItemDate(mianItemId, 901)) <= 0)
                {
                    changeStateBack[1].gameObject.SetActive(true);
                    changeStateBack[1].color = new Color(1, 0, 0, changeStateBack[1].color.a);
                    changeStateText[1].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[2]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[2] + "\n";
                }
                else if (secondItemId <= 0)
                {
                    changeStateBack[2].gameObject.SetActive(true);
                    changeStateBack[2].color = new Color(1, 200f / 255, 0, changeStateBack[2].color.a);
                    changeStateText[2].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][1].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[7] + "\n";
                }
                else if (thirdItem <= 0)
                {
                    changeStateBack[3].gameObject.SetActive(true);
                    changeStateBack[3].color = new Color(1, 200f / 255, 0, changeStateBack[2].color.a);
                    changeStateText[3].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][2].Split('|')[3]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[8] + "\n";
                }
                else if (changeTimes + thirdItem > 10)
                {
                    changeStateBack[3].gameObject.SetActive(true);
                    changeStateBack[3].color = new Color(1, 0, 0, changeStateBack[3].color.a);
                    changeStateText[3].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][2].Split('|')[5]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[11] + "\n";
                }
                else if (valueChange < sameTypLevelChange)
                {
                    changeStateBack[3].gameObject.SetActive(true);
                    changeStateBack[3].color = new Color(1, 0, 0, changeStateBack[3].color.a);
                    changeStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[1]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[3] + "\n";
                }
                else if (!canUseChange)
                {
                    changeStateBack[3].gameObject.SetActive(true);
                    changeStateBack[3].color = new Color(1, 0, 0, changeStateBack[3].color.a);
                    changeStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[0]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[4] + "\n";
                }
                else
                {
                    changeStateBack[0].gameObject.SetActive(true);
                    changeStateBack[0].color = new Color(125f / 255, 185f / 255, 1, changeStateBack[0].color.a);
                    changeStateText[0].text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7012][4]);
                    canMake = true;
                }
                break;
            case 3:
                // Mode 3 always charges resource row 4, plus money, again summed from fields 45
                // and 46 of the filled slots.
                if (secondItemId > 0)
                {
                    useResourceTyp = 4;
                    useResourceSize = 0;
                    usemoney = 0;
                    for (int i = 0; i < thirdItemId.Length; i++)
                    {
                        if (thirdItemId[i] > 0)
                        {
                            useResourceSize += int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 45));
                            usemoney += int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 46));
                        }
                    }
                }
                bool canUsePoison = true;
                for (int i = 0; i < poisonUseResource.Length; i++)
                {
                    poisonUseResource[i].SetActive((useResourceTyp == i && useResourceSize > 0) || (i == 5 && usemoney > 0));
                    if (poisonUseResource[i].activeSelf)
                    {
                        int size = i != 5 ? useResourceSize : usemoney;
                        if (size > actorResourceAll[i])
                        {
                            canUsePoison = false;
                            poisonUseResourceText[i].text = $"{DateFile.instance.SetColoer(10004, actorResourceAll[i].ToString())} / {size}";
                        }
                        else
                        {
                            poisonUseResourceText[i].text = $"{DateFile.instance.SetColoer(20004, actorResourceAll[i].ToString())} / {size}";
                        }
                    }
                }
                int valuePoison = GetSkillLevel(baseMakeTyp, acotrId) + int.Parse(DateFile.instance.GetItemDate(mianItemId, 42));
                int sameTypLevelPoison = 0;
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        int levelNeed = int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 43));
                        int levelMax = GetSkillLevel(int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 41)), acotrId) < levelNeed ? levelNeed : (levelNeed * 50 / 100);
                        if (levelMax > sameTypLevelPoison)
                        {
                            sameTypLevelPoison = levelMax;
                        }
                    }
                }
                // The requirement grows by 5 per point of the second item's field 902 above twice
                // the magnitude of field 902 on its preset row (found via field 999). With 30
                // against a preset of 10, the excess is 30 − 20 = 10, which adds 50; a negative
                // excess adds nothing.
                sameTypLevelPoison += Mathf.Max(int.Parse(DateFile.instance.GetItemDate(secondItemId, 902)) - Mathf.Abs(int.Parse(DateFile.instance.presetitemDate[int.Parse(DateFile.instance.GetItemDate(secondItemId, 999))][902])) * 2, 0) * 5;
                poisonSecondItemNeedPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + sameTypLevelPoison;
                poisonActorPowerText.text = DateFile.instance.massageDate[10][0].Split('|')[0] + DateFile.instance.baseSkillDate[baseMakeTyp - 1][0] + DateFile.instance.massageDate[10][0].Split('|')[1] + DateFile.instance.SetColoer(valuePoison < sameTypLevelPoison ? 20010 : 20004, valuePoison.ToString()) + (int.Parse(DateFile.instance.GetItemDate(mianItemId, 42)) <= 0 ? "" : DateFile.instance.SetColoer(20004, $" (+{int.Parse(DateFile.instance.GetItemDate(mianItemId, 42))})"));
                int poisonThirdItem = 0;
                for (int i = 0; i < thirdItemId.Length; i++)
                {
                    if (thirdItemId[i] > 0)
                    {
                        poisonThirdItem++;
                    }
                }
                for (int i = 0; i < poisonStateBack.Length; i++)
                {
                    poisonStateBack[i].gameObject.SetActive(false);
                }
                if (mianItemId <= 0)
                {
                    poisonStateBack[1].gameObject.SetActive(true);
                    poisonStateBack[1].color = new Color(1, 200f / 255, 0, poisonStateBack[1].color.a);
                    poisonStateText[1].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][0].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[0] + "\n";
                }
                else if (int.Parse(DateFile.instance.GetItemDate(mianItemId, 901)) <= 0)
                {
                    poisonStateBack[1].gameObject.SetActive(true);
                    poisonStateBack[1].color = new Color(1, 0, 0, poisonStateBack[1].color.a);
                    poisonStateText[1].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[2]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[2] + "\n";
                }
                else if (secondItemId <= 0)
                {
                    poisonStateBack[2].gameObject.SetActive(true);
                    poisonStateBack[2].color = new Color(1, 200f / 255, 0, poisonStateBack[2].color.a);
                    poisonStateText[2].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][1].Split('|')[makeTyp]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[9] + "\n";
                }
                else if (poisonThirdItem <= 0)
                {
                    poisonStateBack[3].gameObject.SetActive(true);
                    poisonStateBack[3].color = new Color(1, 200f / 255, 0, poisonStateBack[2].color.a);
                    poisonStateText[3].text = DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7012][2].Split('|')[4]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[10] + "\n";
                }
                else if (valuePoison < sameTypLevelPoison)
                {
                    poisonStateBack[3].gameObject.SetActive(true);
                    poisonStateBack[3].color = new Color(1, 0, 0, poisonStateBack[3].color.a);
                    poisonStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[1]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[3] + "\n";
                }
                else if (!canUsePoison)
                {
                    poisonStateBack[3].gameObject.SetActive(true);
                    poisonStateBack[3].color = new Color(1, 0, 0, poisonStateBack[3].color.a);
                    poisonStateText[3].text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[7012][2].Split('|')[0]);
                    buttonMassage = DateFile.instance.massageDate[658][2].Split('|')[4] + "\n";
                }
                else
                {
                    poisonStateBack[0].gameObject.SetActive(true);
                    poisonStateBack[0].color = new Color(125f / 255, 185f / 255, 1, poisonStateBack[0].color.a);
                    poisonStateText[0].text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[7012][4]);
                    canMake = true;
                }
                break;
        }
        // Only the active mode's start button is touched, so startWorkButton needs an entry for
        // every makeTyp.
        startWorkButton[makeTyp].interactable = canMake;
    }

    /// <summary>
    /// Rebuilds the draggable lists for the active mode from the main actor's items, sorted by
    /// GetItemSort. Old entries are destroyed first, and items already placed in a slot are counted
    /// out or skipped so they cannot be placed twice.
    /// </summary>
    private void SetItem()
    {
        RemoveMianItem();
        int acotrId = DateFile.instance.MianActorID();
        List<int> keyList = new List<int>(ActorMenu.instance.GetActorItems(acotrId, 0).Keys);
        List<int> itemList = new List<int>(DateFile.instance.GetItemSort(keyList));
        switch (makeTyp)
        {
            case 0:
                for (int i = 0; i < itemList.Count; i++)
                {
                    int key = itemList[i];
                    // A main tool needs field 41 equal to the skill index and a positive field 42.
                    // Skill index 10 also accepts tools whose field 41 is 9.
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp || (baseMakeTyp == 10 && int.Parse(DateFile.instance.GetItemDate(key, 41)) == 9))
                    {
                        if (int.Parse(DateFile.instance.GetItemDate(key, 42)) > 0)
                        {
                            SetMianToolItem(key, mianItem, mianItemHolder, mianItemDragDes, false);
                        }
                    }
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        // Second items in mode 0 need a positive field 48, which is also the
                        // makeItemDate column that SetMakeItem reads. They are listed with their
                        // stack count instead of hp.
                        if (int.Parse(DateFile.instance.GetItemDate(key, 48)) > 0)
                        {
                            SetMianToolItem(key, secondItem, secondItemHolder, secondItemDragDes, true);
                        }
                    }
                }
                // During tutorial stage 203, Teaching2 points the tutorial window at the newly
                // built entries.
                if (DateFile.instance.teachingOpening == 203)
                {
                    StartCoroutine(Teaching2());
                }
                break;
            case 1:
                for (int i = 0; i < itemList.Count; i++)
                {
                    int key = itemList[i];
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        if (int.Parse(DateFile.instance.GetItemDate(key, 42)) > 0)
                        {
                            SetMianToolItem(key, mianItem, mianItemHolder, fixMianItemDragDes, false);
                        }
                    }
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        // Only items with a positive field 49 and nowHp below maxHp can be
                        // repaired, so items at full hp never appear.
                        if (int.Parse(DateFile.instance.GetItemDate(key, 49)) > 0 && int.Parse(DateFile.instance.GetItemDate(key, 901)) < int.Parse(DateFile.instance.GetItemDate(key, 902)))
                        {
                            SetMianToolItem(key, secondItem, secondItemHolder, fixSecondItemDragDes, false);
                        }
                    }
                }
                break;
            case 2:
                for (int i = 0; i < itemList.Count; i++)
                {
                    int key = itemList[i];
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        if (int.Parse(DateFile.instance.GetItemDate(key, 42)) > 0)
                        {
                            SetMianToolItem(key, mianItem, mianItemHolder, changeMianItemDragDes, false);
                        }
                    }
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        if (int.Parse(DateFile.instance.GetItemDate(key, 50)) > 0)
                        {
                            SetMianToolItem(key, secondItem, secondItemHolder, changeSecondItemDragDes, false);
                        }
                    }
                    // Any item with a positive field 51 can be an additive, whatever the skill
                    // index, except those whose field 41 is 10.
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) != 10 && int.Parse(DateFile.instance.GetItemDate(key, 51)) > 0)
                    {
                        // The listed count is the amount held minus the slots it already fills.
                        // Holding 3 with two slots filled lists it with ×1; holding 2 with two
                        // slots filled hides it.
                        int itemNumfber = DateFile.instance.GetItemNumber(acotrId, key);
                        for (int j = 0; j < thirdItemId.Length; j++)
                        {
                            if (thirdItemId[j] == key)
                            {
                                itemNumfber--;
                            }
                        }
                        if (itemNumfber > 0)
                        {
                            SetThirdItem(key, thirdItemHolder[0], thirdItemDragDes, itemNumfber);
                        }
                    }
                }
                break;
            case 3:
                for (int i = 0; i < itemList.Count; i++)
                {
                    int key = itemList[i];
                    // In mode 3 the main tool is picked by field 41 being 9, not by the skill
                    // index.
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == 9)
                    {
                        if (int.Parse(DateFile.instance.GetItemDate(key, 42)) > 0)
                        {
                            SetMianToolItem(key, mianItem, mianItemHolder, poisonMianItemDragDes, false);
                        }
                    }
                    if (int.Parse(DateFile.instance.GetItemDate(key, 41)) == baseMakeTyp)
                    {
                        int itemNumfber = DateFile.instance.GetItemNumber(acotrId, key);
                        for (int j = 0; j < thirdItemId.Length; j++)
                        {
                            if (thirdItemId[j] == key)
                            {
                                itemNumfber--;
                            }
                        }
                        // Additives match the skill index and are placed in thirdItemHolder[1].
                        // The chosen second item is left out, so it cannot also be used up as its
                        // own additive.
                        if (itemNumfber > 0 && key != secondItemId)
                        {
                            SetThirdItem(key, thirdItemHolder[1], poisonThirdItemDragDes, itemNumfber);
                        }
                    }
                    if (int.Parse(DateFile.instance.GetItemDate(key, 53)) > 0)
                    {
                        // A target item needs a positive field 53 and is hidden while it sits in
                        // any additive slot.
                        if (key != thirdItemId[0] && key != thirdItemId[1] && key != thirdItemId[2])
                        {
                            SetMianToolItem(key, secondItem, secondItemHolder, poisonSecondItemDragDes, false);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Waits one frame because the old entries removed by RemoveMianItem are destroyed only at the
    /// end of the frame; without the wait, Find could return one of them. It then shows tutorial
    /// window 9, 10 or 11 according to which of the tutorial's items are already selected.
    /// </summary>
    IEnumerator Teaching2()
    {
        yield return DateFile.instance.waitForFrame;
        if (mianItemId == 1000002)
        {
            Teaching.instance.RemoveTeachingWindow(9);
            if (secondItemId == 5003)
            {
                Teaching.instance.RemoveTeachingWindow(10);
                Teaching.instance.SetTeachingWindow(11);
            }
            else
            {
                if (secondItemHolder.childCount > 0)
                {
                    Teaching.instance.RemoveTeachingWindow(11);
                    // Entries are found by the "Item,<id>" name that SetMianToolItem gives them. A
                    // missing or hidden entry leaves the tutorial window unshown.
                    Transform t = secondItemHolder.Find("Item,5003");
                    if (t != null && t.gameObject.activeSelf)
                    {
                        Teaching.instance.teaching2Holder[10] = t;
                        Teaching.instance.SetTeachingWindow(10);
                    }
                }
            }
        }
        else
        {
            if (mianItemHolder.childCount > 0)
            {
                Teaching.instance.RemoveTeachingWindow(10);
                Teaching.instance.RemoveTeachingWindow(11);
                Transform t = mianItemHolder.Find("Item,1000002");
                if (t != null && t.gameObject.activeSelf)
                {
                    Teaching.instance.teaching2Holder[9] = t;
                    Teaching.instance.SetTeachingWindow(9);
                }
            }
        }
    }

    /// <summary>
    /// Creates one list entry from the item prefab under holder. The prefab needs children named
    /// ItemBack, ItemNumberText and ItemIcon, with a DragObject on ItemIcon whose dragDes list
    /// receives the single drop target.
    /// </summary>
    private void SetMianToolItem(int id, GameObject item, Transform holder, Image dragDes, bool showSize)
    {
        int nowHp = int.Parse(DateFile.instance.GetItemDate(id, 901));
        int maxHp = int.Parse(DateFile.instance.GetItemDate(id, 902));
        GameObject itemBoxObj = Instantiate(item, Vector3.zero, Quaternion.identity);
        // The "Item,<id>" and "ItemIcon,<id>" names are how Teaching2 finds entries by item id.
        itemBoxObj.name = "Item," + id;
        itemBoxObj.transform.SetParent(holder, false);
        Image itemBack = itemBoxObj.transform.Find("ItemBack").GetComponent<Image>();
        itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(id, 4))];
        itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(id, 8)));
        // With showSize the entry shows the held count as "×n"; otherwise it shows nowHp/maxHp,
        // with nowHp coloured by Color3.
        itemBoxObj.transform.Find("ItemNumberText").GetComponent<Text>().text = showSize ? "×" + DateFile.instance.GetItemNumber(DateFile.instance.MianActorID(), id) : $"{ActorMenu.instance.Color3(nowHp, maxHp)}{nowHp}</color>/{maxHp}";
        GameObject itemIconObj = itemBoxObj.transform.Find("ItemIcon").gameObject;
        itemIconObj.name = "ItemIcon," + id;
        itemIconObj.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(id, 98))];
        itemIconObj.GetComponent<DragObject>().dragDes.Add(dragDes);
    }

    /// <summary>
    /// Same as SetMianToolItem for additives, but every image in dragDes becomes a drop target.
    /// Field 6 decides whether haveSize is shown as a count or the item's hp is shown instead.
    /// </summary>
    private void SetThirdItem(int id, Transform holder, Image[] dragDes, int haveSize)
    {
        GameObject itemBoxObj = Instantiate(thirdItem, Vector3.zero, Quaternion.identity);
        itemBoxObj.name = "Item," + id;
        itemBoxObj.transform.SetParent(holder, false);
        Image itemBack = itemBoxObj.transform.Find("ItemBack").GetComponent<Image>();
        itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(id, 4))];
        itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(id, 8)));
        if (int.Parse(DateFile.instance.GetItemDate(id, 6)) > 0)
        {
            itemBoxObj.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + haveSize;
        }
        else
        {
            int nowHp = int.Parse(DateFile.instance.GetItemDate(id, 901));
            int maxHp = int.Parse(DateFile.instance.GetItemDate(id, 902));
            itemBoxObj.transform.Find("ItemNumberText").GetComponent<Text>().text = $"{ActorMenu.instance.Color3(nowHp, maxHp)}{nowHp}</color>/{maxHp}";
        }
        GameObject itemIconObj = itemBoxObj.transform.Find("ItemIcon").gameObject;
        itemIconObj.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(id, 98))];
        itemIconObj.name = "ItemIcon," + id;
        for (int i = 0; i < dragDes.Length; i++)
        {
            itemIconObj.GetComponent<DragObject>().dragDes.Add(dragDes[i]);
        }
    }

    /// <summary>
    /// Stores the main tool and redraws; 0 or less is treated as empty everywhere.
    /// </summary>
    public void SetMianItemId(int id)
    {
        mianItemId = id;
        UpdateMakeWindow();
    }

    public void SetSecondItemId(int id)
    {
        secondItemId = id;
        UpdateMakeWindow();
    }

    /// <summary>
    /// Fills the first free additive slot. When all three slots are filled the id is dropped and
    /// nothing is redrawn.
    /// </summary>
    public void SetThirdItemId(int id)
    {
        int index = -1;
        for (int i = 0; i < thirdItemId.Length; i++)
        {
            if (thirdItemId[i] <= 0)
            {
                index = i;
                break;
            }
        }
        if (index >= 0)
        {
            thirdItemId[index] = id;
            UpdateMakeWindow();
        }
    }

    public void RemoveMianItemId()
    {
        mianItemId = 0;
        UpdateMakeWindow();
    }

    public void RemoveSecondItemId()
    {
        secondItemId = 0;
        UpdateMakeWindow();
    }

    /// <summary>
    /// Clears one additive slot by index; index has to be 0 to 2.
    /// </summary>
    public void RemoveThirdItemId(int index)
    {
        thirdItemId[index] = 0;
        UpdateMakeWindow();
    }

    /// <summary>
    /// The loops destroy children by index without shrinking the count, which works because Destroy
    /// takes effect only at the end of the frame, so childCount and GetChild stay stable while they
    /// run.
    /// </summary>
    private void RemoveMianItem()
    {
        for (int i = 0; i < mianItemHolder.childCount; i++)
        {
            Destroy(mianItemHolder.GetChild(i).gameObject);
        }
        for (int i = 0; i < secondItemHolder.childCount; i++)
        {
            Destroy(secondItemHolder.GetChild(i).gameObject);
        }
        for (int j = 0; j < thirdItemHolder.Length; j++)
        {
            for (int i = 0; i < thirdItemHolder[j].childCount; i++)
            {
                Destroy(thirdItemHolder[j].GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Removes every resource icon from all holders and resets the level. SetUseResourceLevel(0)
    /// then refreshes the level buttons, the level text and the costs for modes 0 and 1.
    /// </summary>
    private void RemoveAllUseResourceLevel()
    {
        for (int i = 0; i < useResourceLevelHolder.Length; i++)
        {
            for (int j = 0; j < useResourceLevelHolder[i].childCount; j++)
            {
                Destroy(useResourceLevelHolder[i].GetChild(j).gameObject);
            }
        }
        useResourceLevel = 0;
        SetUseResourceLevel(0);
    }

    /// <summary>
    /// Only opens the confirmation dialog with code 511 and two texts from massageDate[7013][3];
    /// the job starts later in StartMakeItem.
    /// </summary>
    public void StartMake()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(511, DateFile.instance.massageDate[7013][3].Split('|')[0], DateFile.instance.massageDate[7013][3].Split('|')[1]);
    }

    /// <summary>
    /// Shows the in-progress panel sliding down to y = −20 over a mask fading to 75% black.
    /// SetMakeItem has to run before SetMakeingImage, because the panel reads the job counter and
    /// row that SetMakeItem writes into the building.
    /// </summary>
    public void StartMakeItem()
    {
        makeingMask.gameObject.SetActive(true);
        makeingMask.DOFade(0.75f, 0.5f).SetUpdate(true);
        makeingImage.SetActive(true);
        makeingImage.transform.localPosition = new Vector3(0, 1200, 0);
        SetMakeItem();
        SetMakeingImage();
        makeingImage.GetComponent<RectTransform>().DOLocalMoveY(-20, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
        // Completing the tutorial job moves teachingOpening from 203 to 204 and removes tutorial
        // windows 6, 8 and 11.
        if (DateFile.instance.teachingOpening == 203)
        {
            DateFile.instance.teachingOpening = 204;
            Teaching.instance.RemoveTeachingWindow(6);
            Teaching.instance.RemoveTeachingWindow(8);
            Teaching.instance.RemoveTeachingWindow(11);
        }
    }

    /// <summary>
    /// Commits a mode-0 job: it stores the time and job row in building slots 4 and 9, picks and
    /// creates the result item, may add up to two extra items, and then spends the cached costs,
    /// one hp of the main tool and one second item.
    /// </summary>
    private void SetMakeItem()
    {
        int homeMapPartId = HomeSystem.instance.homeMapPartId;
        int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
        int homeMapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
        int actorId = DateFile.instance.MianActorID();
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 4, useTime);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 9, makeItemTyp);
        bool addValue = false;
        int[] neighborIndexList = HomeSystem.instance.GetBuildingNeighbor(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 1);
        // Checks whether any neighbour's field 79 equals the skill index; if one does, the result
        // may gain a second tier further down.
        for (int i = 0; i < neighborIndexList.Length; i++)
        {
            if (DateFile.instance.homeBuildingsDate[homeMapPartId][homeMapPlaceId].ContainsKey(neighborIndexList[i]))
            {
                int[] homeMapBuilding = DateFile.instance.homeBuildingsDate[homeMapPartId][homeMapPlaceId][neighborIndexList[i]];
                int buildingTyp = homeMapBuilding[0];
                if (buildingTyp > 0)
                {
                    if (int.Parse(DateFile.instance.basehomePlaceDate[buildingTyp][79]) == baseMakeTyp)
                    {
                        addValue = true;
                        break;
                    }
                }
            }
        }
        int actorSkill = GetSkillLevel(baseMakeTyp, actorId, true);
        int value = actorSkill + int.Parse(DateFile.instance.GetItemDate(mianItemId, 42));
        int buildingLevel = int.Parse(DateFile.instance.baseSkillDate[baseMakeTyp - 1][14]);
        int secondLevel = int.Parse(DateFile.instance.GetItemDate(secondItemId, 8));
        int sameTypLevel = GetItemNeedSkillValue(secondItemId, baseMakeTyp, homeMapPartId, homeMapPlaceId, homeMapbuildingIndex);
        // The first bonus tier needs power of at least the reduced requirement plus 20 per level
        // of the second item; the second tier needs 20 × (level + 1) more. At level 4 with a
        // requirement of 40, the thresholds are 120 and 220.
        int minNeed = sameTypLevel + (secondLevel * 20);
        int minNeedUp = minNeed + ((secondLevel + 1) * 20);
        // Rows 1501 and 1502 turn the tier into an offset from the second item: min(skill /
        // maxFoodLevel, 7) minus its level, floored at 0. Skill 250 with level 1 gives 4 − 1 = 3.
        // The thresholds are then recomputed from the item at secondItemId + 3.
        if (makeItemTyp == 1501 || makeItemTyp == 1502)
        {
            secondLevel = Mathf.Max(Mathf.Min(actorSkill / maxFoodLevel, 7) - secondLevel, 0);
            int item = secondItemId + secondLevel;
            int itemLevel = int.Parse(DateFile.instance.GetItemDate(item, 8));
            sameTypLevel = GetItemNeedSkillValue(item, baseMakeTyp, homeMapPartId, homeMapPlaceId, homeMapbuildingIndex);
            minNeed = sameTypLevel + (itemLevel * 20);
            minNeedUp = minNeed + ((itemLevel + 1) * 20);
        }
        else if (makeItemTyp == 901)
        {
            // Row 901 maps the level to level / 2 − 1 within 0–3, so level 7 gives 2. Other rows
            // use level − 2 within 0–6, so level 4 gives 2.
            secondLevel = Mathf.Clamp(secondLevel / 2 - 1, 0, 3);
        }
        else
        {
            secondLevel = Mathf.Clamp(secondLevel - 2, 0, 6);
        }
        // Each bonus needs enough resource units as well as power. With field 14 = 2, the first
        // bonus needs a level of at least 4, and the second needs at least 6 plus a qualifying
        // neighbour.
        if (useResourceLevel >= buildingLevel * 2 && value >= minNeed)
        {
            secondLevel++;
        }
        if (addValue && useResourceLevel >= buildingLevel * 3 && value >= minNeedUp)
        {
            secondLevel++;
        }
        // Item 5003 on row 801 always yields the unmodified result and sets stopEscKey. GetItem
        // clears that flag only when the collected item's field 999 is 5004.
        bool isReading = secondItemId == 5003 && makeItemTyp == 801;
        if (isReading)
        {
            EscKeyboardHandler.stopEscKey = true;
            secondLevel = 0;
        }
        int resource = int.Parse(DateFile.instance.GetItemDate(secondItemId, 48));
        // The column named by the second item's field 48 holds a pipe-separated list of base
        // results. One is picked uniformly at random, and the tier is added to its number.
        string[] dateList = DateFile.instance.makeItemDate[makeItemTyp][resource].Split('|');
        int itemMake = int.Parse(dateList[UnityEngine.Random.Range(0, dateList.Length)]);
        int makeItemId = DateFile.instance.MakeNewItem(itemMake + secondLevel, 0, 0, DateFile.instance.makePower ? 999 : 50, DateFile.instance.makePower ? 100 : 20);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 10, makeItemId);
        if (!isReading)
        {
            int addGoodId = int.Parse(DateFile.instance.GetItemDate(secondItemId, 52));
            if (addGoodId != 0)
            {
                // The extra item from field 52 is added with a chance of (10 − its level) × 10
                // percent, so level 3 gives 70 of the 100 outcomes, and always while makePower is
                // set. A level of 10 or more never succeeds without makePower.
                if (DateFile.instance.makePower || UnityEngine.Random.Range(0, 100) < (10 - int.Parse(DateFile.instance.GetItemDate(addGoodId, 8))) * 10)
                {
                    DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 15, addGoodId);
                }
            }
            // The second extra uses the skill row named by the result's field 41. Its chance is
            // field 16 of that row in percent, forced to 100 under makePower when positive.
            int makeTyp = int.Parse(DateFile.instance.GetItemDate(makeItemId, 41)) - 1;
            int canGet2 = int.Parse(DateFile.instance.baseSkillDate[makeTyp][16]);
            if (canGet2 > 0 && DateFile.instance.makePower)
            {
                canGet2 = 100;
            }
            if (UnityEngine.Random.Range(0, 100) < canGet2)
            {
                // The extra's base comes from field 15, raised by the result's level minus 1 minus
                // a random 0 to 2, within 0–8; a result of level 5 gives 4, 3 or 2.
                int makeItemId2 = DateFile.instance.MakeNewItem(int.Parse(DateFile.instance.baseSkillDate[makeTyp][15]) + Mathf.Clamp(int.Parse(DateFile.instance.GetItemDate(makeItemId, 8)) - 1 - UnityEngine.Random.Range(0, 3), 0, 8), 0, 0, 50, 20);
                DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 16, makeItemId2);
            }
        }
        // makePower is cleared so its bonuses apply to one job only.
        DateFile.instance.makePower = false;
        // The costs charged are those cached by the most recent UpdateUseResource.
        UIDate.instance.ChangeResource(actorId, useResourceTyp, -useResourceSize, false);
        UIDate.instance.ChangeResource(actorId, 5, -usemoney, false);
        DateFile.instance.ChangeItemHp(actorId, mianItemId, -1);
        DateFile.instance.LoseItem(actorId, secondItemId, 1);
    }

    /// <summary>
    /// Fills the in-progress panel from the building: picture and name come from the makeItemDate
    /// row in slot 9, and the time from slot 4. Collecting is allowed once the counter is 1 or
    /// less, and the close button is shown only when teachingOpening is 0.
    /// </summary>
    private void SetMakeingImage()
    {
        int homeMapPartId = HomeSystem.instance.homeMapPartId;
        int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
        int homeMapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
        int[] homeMapBuilding = DateFile.instance.homeBuildingsDate[homeMapPartId][homeMapPlaceId][homeMapbuildingIndex];
        makeingItemImage.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.makeItemDate[homeMapBuilding[9]][98])];
        makeingItemNameText.text = DateFile.instance.makeItemDate[homeMapBuilding[9]][0];
        makeingStateText.text = homeMapBuilding[4] <= 1 ? DateFile.instance.massageDate[7013][4].Split('|')[1] : DateFile.instance.massageDate[7013][4].Split('|')[0];
        makeingTimeText.text = homeMapBuilding[4] <= 1 ? DateFile.instance.massageDate[303][2] : (homeMapBuilding[4] - 1).ToString();
        getItemButton.interactable = homeMapBuilding[4] <= 1;
        closeMakeBack.SetActive(DateFile.instance.teachingOpening == 0);
    }

    /// <summary>
    /// Collects the finished job: it hands over the result from slot 10 and any extras from slots
    /// 15 and 16, adds score, clears all five job slots, then resets the selection and slides the
    /// in-progress panel away.
    /// </summary>
    public void GetItem()
    {
        int acotrId = DateFile.instance.MianActorID();
        int homeMapPartId = HomeSystem.instance.homeMapPartId;
        int homeMapPlaceId = HomeSystem.instance.homeMapPlaceId;
        // The items go to the main actor only when the building sits at the main part and place;
        // otherwise −999 is passed to GetItem as the receiver.
        int actorId = homeMapPartId == DateFile.instance.mianPartId && homeMapPlaceId == DateFile.instance.mianPlaceId ? acotrId : -999;
        int homeMapbuildingIndex = HomeSystem.instance.homeMapbuildingIndex;
        int[] homeMapBuilding = DateFile.instance.homeBuildingsDate[homeMapPartId][homeMapPlaceId][homeMapbuildingIndex];
        int itemId = homeMapBuilding[10];
        int itemId2 = homeMapBuilding[15];
        int itemId3 = homeMapBuilding[16];
        List<int[]> idList = new List<int[]>
        {
            new int[] { itemId, 1 }
        };
        if (itemId2 > 0)
        {
            idList.Add(new int[] { itemId2, 1 });
        }
        if (itemId3 > 0)
        {
            idList.Add(new int[] { itemId3, 1 });
        }
        DateFile.instance.GetItem(actorId, idList, false);
        // The score added is 100 plus a tenth of the result's field 904, rounded down.
        DateFile.instance.AddActorScore(404, 100 + int.Parse(DateFile.instance.GetItemDate(itemId, 904)) / 10);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 4, 0);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 9, 0);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 10, 0);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 15, 0);
        DateFile.instance.SetHomeBuildingValue(homeMapPartId, homeMapPlaceId, homeMapbuildingIndex, 16, 0);
        // A result whose field 999 is 5004 opens tutorial window 12, fires event 13115 and lifts
        // the Esc block set in SetMakeItem.
        if (int.Parse(DateFile.instance.GetItemDate(itemId, 999)) == 5004)
        {
            Teaching.instance.SetTeachingWindow(12);
            DateFile.instance.SetEvent(new int[] { 0, -1, 13115 }, true);
            EscKeyboardHandler.stopEscKey = false;
        }
        SetMakeWindow(makeTyp);
        CloseMakeingWindow();
    }

    private void CloseMakeingWindow()
    {
        // The panel slides up while the mask fades. The two objects are deactivated only when the
        // fade completes, through CloseMakeingMask.
        makeingImage.GetComponent<RectTransform>().DOLocalMoveY(1200, 0.5f).SetUpdate(true).SetEase(Ease.InBack);
        makeingMask.DOFade(0, 0.5f).SetUpdate(true).OnComplete(CloseMakeingMask);
    }

    private void CloseMakeingMask()
    {
        makeingImage.gameObject.SetActive(false);
        makeingMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only asks for confirmation (code 512); StartFixItem does the work.
    /// </summary>
    public void StartFix()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(512, DateFile.instance.massageDate[7014][0].Split('|')[0], DateFile.instance.massageDate[7014][0].Split('|')[1]);
    }

    /// <summary>
    /// Spends the cached costs and one hp of the main tool, adds fixPower to the second item, and
    /// then passes the item through GetChangeItem with type 1.
    /// </summary>
    public void StartFixItem()
    {
        int acotrId = DateFile.instance.MianActorID();
        UIDate.instance.ChangeResource(acotrId, useResourceTyp, -useResourceSize, false);
        UIDate.instance.ChangeResource(acotrId, 5, -usemoney, false);
        DateFile.instance.ChangeItemHp(acotrId, mianItemId, -1);
        DateFile.instance.ChangeItemHp(acotrId, secondItemId, fixPower);
        GetChangeItem(secondItemId, 1);
        // When mission 10001 is active, its slot 0 holds an item id. If that is the repaired item
        // and it is now at or above its maximum hp, one event from the fixed list is fired at
        // random with the mission's field 2.
        if (DateFile.instance.missionDate.ContainsKey(10001))
        {
            int level = DateFile.instance.missionDate[10001][0];
            if (secondItemId == level && int.Parse(DateFile.instance.GetItemDate(level, 901)) >= int.Parse(DateFile.instance.GetItemDate(level, 902)))
            {
                int[] eventList = new int[] { 50801, 50901, 70201, 70301, 60801, 60901, 61001, 61101, 61201, 61301, 61401, 61501, 61601, 61701, 61801, 61901, 62001, 62101 };
                int eventTyp = eventList[UnityEngine.Random.Range(0, eventList.Length)];
                DateFile.instance.SetEvent(new int[] { 0, -1, int.Parse(DateFile.instance.baseMissionDate[10001][2]), eventTyp }, true);
            }
        }
        SetMakeWindow(makeTyp);
    }

    public void StartChange()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(513, DateFile.instance.massageDate[7015][1].Split('|')[0], DateFile.instance.massageDate[7015][1].Split('|')[1]);
    }

    /// <summary>
    /// Spends the cached costs and one hp of the main tool, then adds every filled additive's
    /// amount to its attribute key on the second item and uses up one of each additive.
    /// </summary>
    public void StartChangeItem()
    {
        int acotrId = DateFile.instance.MianActorID();
        UIDate.instance.ChangeResource(acotrId, useResourceTyp, -useResourceSize, false);
        UIDate.instance.ChangeResource(acotrId, 5, -usemoney, false);
        DateFile.instance.ChangeItemHp(acotrId, mianItemId, -1);
        int itemTimes = 0;
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        // Every filled slot adds 1 to the enhancement count, even when its attribute key is 0 and
        // so changes nothing.
        for (int i = 0; i < thirdItemId.Length; i++)
        {
            if (thirdItemId[i] > 0)
            {
                int vaule = GetChangeVaule(i, 0);
                int val = GetChangeVaule(i, 1);
                itemTimes += 1;
                // A key of 0 is not written, but the additive is still consumed and counted.
                if (vaule > 0)
                {
                    if (dictionary.ContainsKey(vaule))
                    {
                        // Amounts on the same key add up: slots giving +5 and +3 on one key write
                        // +8 with one ChangItemDate call.
                        dictionary[vaule] += val;
                    }
                    else
                    {
                        dictionary.Add(vaule, val);
                    }
                }
                DateFile.instance.LoseItem(acotrId, thirdItemId[i], 1);
            }
        }
        List<int> keyList = new List<int>(dictionary.Keys);
        for (int i = 0; i < dictionary.Count; i++)
        {
            DateFile.instance.ChangItemDate(secondItemId, keyList[i], dictionary[keyList[i]], false);
        }
        // The count in field 996 is raised by 1 per additive. UpdateUseResource reads it back as
        // changeTimes to raise the requirement and cap further enhancements.
        DateFile.instance.ChangItemDate(secondItemId, 996, itemTimes, false);
        // An item left at 0 hp or less after the change gets 1 hp back through ChangeItemHp.
        if (int.Parse(DateFile.instance.GetItemDate(secondItemId, 901)) <= 0)
        {
            DateFile.instance.ChangeItemHp(acotrId, secondItemId, 1);
        }
        GetChangeItem(secondItemId, 2);
        SetMakeWindow(makeTyp);
    }

    public void StartPoison()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(514, DateFile.instance.massageDate[7016][0].Split('|')[0], DateFile.instance.massageDate[7016][0].Split('|')[1]);
    }

    /// <summary>
    /// Spends the cached costs and one hp of the main tool, then rewrites keys 71 to 76 of the
    /// second item. Each starts from the item's stored change value (0 if none), keys above 70 keep
    /// the largest additive amount × 10, and lower keys add their amount.
    /// </summary>
    public void StartPoisonItem()
    {
        int acotrId = DateFile.instance.MianActorID();
        UIDate.instance.ChangeResource(acotrId, useResourceTyp, -useResourceSize, false);
        UIDate.instance.ChangeResource(acotrId, 5, -usemoney, false);
        DateFile.instance.ChangeItemHp(acotrId, mianItemId, -1);
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        for (int i = 0; i < 6; i++)
        {
            int val = 0;
            if (DateFile.instance.itemsChangeDate.ContainsKey(secondItemId) && DateFile.instance.itemsChangeDate[secondItemId].ContainsKey(71 + i))
            {
                val = DateFile.instance.itemsChangeDate[secondItemId][71 + i];
            }
            dictionary.Add(71 + i, val);
        }
        for (int i = 0; i < thirdItemId.Length; i++)
        {
            if (thirdItemId[i] > 0)
            {
                int vaule = GetChangeVaule(i, 0);
                int val = GetChangeVaule(i, 1) * 10;
                if (vaule > 70)
                {
                    // Keys above 70 replace the value only when the new amount is larger, so an
                    // additive below what the item holds changes nothing. This is the case
                    // UpdateMakeWindow marks with a suffix.
                    if (val > dictionary[vaule])
                    {
                        dictionary[vaule] = val;
                    }
                }
                else
                {
                    // A key of 70 or less is moved up by 10 onto the 71–76 range and added to it,
                    // floored at 0. Key 62 with +30 lands on 72, and only keys 61–66 exist in the
                    // dictionary.
                    int key = vaule + 10;
                    dictionary[key] = Mathf.Max(dictionary[key] + val, 0);
                }
                // Stackable additives (positive field 6) lose one unit; the others lose one hp
                // instead.
                if (int.Parse(DateFile.instance.GetItemDate(thirdItemId[i], 6)) > 0)
                {
                    DateFile.instance.LoseItem(acotrId, thirdItemId[i], 1);
                }
                else
                {
                    DateFile.instance.ChangeItemHp(acotrId, thirdItemId[i], -1);
                }
            }
        }
        List<int> keyList = new List<int>(dictionary.Keys);
        // All six keys are written back, even those left unchanged.
        for (int i = 0; i < keyList.Count; i++)
        {
            int vaule = keyList[i];
            DateFile.instance.ChangItemDate(secondItemId, vaule, dictionary[vaule], true);
        }
        GetChangeItem(secondItemId, 3);
        SetMakeWindow(makeTyp);
    }

    /// <summary>
    /// Moves the resource level by change, with 0 used to refresh only. It then updates the plus
    /// and minus buttons, the "×level (max)" text and the costs, and adds or removes falling icons
    /// to match.
    /// </summary>
    public void SetUseResourceLevel(int change = 0)
    {
        if (setResourceing)
        {
            return;
        }
        setResourceing = true;
        int levelMax = 0;
        switch (makeTyp)
        {
            case 0:
                // The maximum level in mode 0 is the number of positive entries among fields 21 to
                // 40 of the skill row; mode 1 uses a fixed maximum of 10.
                for (int i = 0; i < 20; i++)
                {
                    if (int.Parse(DateFile.instance.baseSkillDate[baseMakeTyp - 1][21 + i]) > 0)
                    {
                        levelMax++;
                    }
                }
                // The level is clamped to 0..levelMax, so a click past either end leaves it
                // unchanged.
                useResourceLevel = Mathf.Clamp(useResourceLevel + change, 0, levelMax);
                addResourceLevelButton[makeTyp].interactable = useResourceLevel < levelMax;
                removeResourceLevelButton[makeTyp].interactable = useResourceLevel > 0;
                this.useResourceLevelText[makeTyp].text = $"×{useResourceLevel} ({DateFile.instance.massageDate[7013][1]}{levelMax})";
                UpdateUseResource();
                break;
            case 1:
                levelMax = 10;
                useResourceLevel = Mathf.Clamp(useResourceLevel + change, 0, levelMax);
                addResourceLevelButton[makeTyp].interactable = useResourceLevel < levelMax;
                removeResourceLevelButton[makeTyp].interactable = useResourceLevel > 0;
                this.useResourceLevelText[makeTyp].text = $"×{useResourceLevel} ({DateFile.instance.massageDate[7013][1]}{levelMax})";
                UpdateUseResource();
                break;
        }
        if (change > 0)
        {
            // Each added unit spawns one icon 150 units up with a random sideways push of up to
            // 50, which its Rigidbody2D then moves. The sprite comes from field 17 of the skill
            // row.
            for (int i = 0; i < change; i++)
            {
                GameObject resourceIcon = Instantiate(resourceLevelIcon, Vector3.zero, Quaternion.identity);
                resourceIcon.transform.SetParent(useResourceLevelHolder[makeTyp], false);
                resourceIcon.transform.localPosition = new Vector3(0, 150, 0);
                resourceIcon.GetComponent<Image>().sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.baseSkillDate[baseMakeTyp - 1][17])];
                resourceIcon.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-50f, 50f), 0));
            }
        }
        else if (change < 0)
        {
            // At most as many icons are destroyed as exist. Indices stay valid during the loop
            // because Destroy is deferred to the end of the frame.
            int size = Mathf.Min(Mathf.Abs(change), useResourceLevelHolder[makeTyp].childCount);
            for (int i = 0; i < size; i++)
            {
                Destroy(useResourceLevelHolder[makeTyp].GetChild(i).gameObject);
            }
        }
        setResourceing = false;
    }

    /// <summary>
    /// For additive slot index, typ 0 returns the attribute key from field 2 of the changeEquipDate
    /// row, and typ 1 returns the amount. The row is moved by (second item field 1 − 1) × 100 when
    /// its field 4 is 0, as in UpdateMakeWindow.
    /// </summary>
    private int GetChangeVaule(int index, int typ)
    {
        int val = 0;
        int changeItem = int.Parse(DateFile.instance.GetItemDate(thirdItemId[index], 51));
        int type = int.Parse(DateFile.instance.changeEquipDate[changeItem][4]);
        if (type == 0)
        {
            int needLevel = int.Parse(DateFile.instance.GetItemDate(secondItemId, 1));
            changeItem += (needLevel - 1) * 100;
        }
        int itemLevel = int.Parse(DateFile.instance.GetItemDate(thirdItemId[index], 8));
        switch (typ)
        {
            case 0:
                val = int.Parse(DateFile.instance.changeEquipDate[changeItem][2]);
                break;
            case 1:
                // When field 4 of the row is 1, the amount is read from the additive itself under
                // the key named by field 2. Otherwise it is the additive's level (field 8) times
                // field 3, so level 4 with 5 gives 20.
                if (type == 1)
                {
                    val = int.Parse(DateFile.instance.GetItemDate(thirdItemId[index], int.Parse(DateFile.instance.changeEquipDate[changeItem][2])));
                }
                else
                {
                    val = itemLevel * int.Parse(DateFile.instance.changeEquipDate[changeItem][3]);
                }
                break;
        }
        return val;
    }

    /// <summary>
    /// Passes the changed item through ChangeTwoActorItem with getTyp. If the main actor wore it in
    /// one of the 12 slots from 301 up, it is put back into that same slot afterwards, so a worn
    /// item stays worn.
    /// </summary>
    private void GetChangeItem(int itemId, int getTyp)
    {
        int useWZ = 0;
        int acotrId = DateFile.instance.MianActorID();
        for (int i = 0; i < 12; i++)
        {
            int eItemId = int.Parse(DateFile.instance.GetActorDate(acotrId, 301 + i, false));
            // An itemId of 0 never matches, so an empty slot is not taken as a hit.
            if (itemId != 0 && eItemId == itemId)
            {
                useWZ = 301 + i;
                break;
            }
        }
        DateFile.instance.ChangeTwoActorItem(acotrId, acotrId, itemId, 1, getTyp);
        if (useWZ != 0)
        {
            DateFile.instance.SetActorEquip(acotrId, useWZ, itemId);
        }
    }
}
