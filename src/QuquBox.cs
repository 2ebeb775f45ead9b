/*
 * Shows the cricket panel: one slot per entry of DateFile.instance.cricketBoxDate, where column 0
 * holds a cricket item id, column 1 a container item id and column 2 a value drawn as a bar.
 * ShowQuquBox slides the panel in, seeds a call timer per slot and redraws every slot. A slot
 * button calls SetQuqu or SetQuquBox, which records the column and slot in chooseBoxTyp and
 * chooseBoxIndex and opens a filtered item picker. SetQuquBoxId or RemoveQuquBoxId then write
 * through those two fields, redraw the slot and total, and close the picker. While the panel is
 * active, Update advances the timers and has each QuquPlace play a call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class QuquBox : MonoBehaviour
{
    public static QuquBox instance;

    public Image[] ququBoxImage;
    public Image[] ququImage;
    public Text[] ququNameText;
    public Text[] ququHpText;
    public Button[] setQuquButton;
    public GameObject ququBoxWindow;
    public Image[] ququReBar;
    public Text allQuquPrestigeText;//所有蛐蛐的投入

    /// <summary>
    /// Set for the 0.3 s slide-in only and cleared when it finishes, so repeated ShowQuquBox calls
    /// during the animation are ignored.
    /// </summary>
    private bool ququBoxWindowOpen = false;//window窗口状态

    //item相关
    public Transform itemHolder;
    public GameObject itemWindow;
    public GameObject itemMask;
    public Button useItemButton;
    public Button removeItemButton;
    public GameObject itemCloseButton;
    public bool itemWindowIsShow = false;

    //检测类型和Index
    private int chooseBoxTyp = 0;
    /// <summary>
    /// chooseBoxTyp is also the column index into the cricketBoxDate entry (0 = cricket, 1 =
    /// container), so the picker, SetQuquBoxId and RemoveQuquBoxId all act on whichever column the
    /// last SetQuqu or SetQuquBox chose.
    /// </summary>
    private int chooseBoxIndex = 0;

    //战斗界面的ui _cricketCallImage
    public QuquPlace[] ququCall;
    /// <summary>
    /// Per-slot frame counters, created in SetQuquBoxDate, so ShowQuquBox must run before Update
    /// reads them.
    /// </summary>
    private int[] ququCallTime;
    /// <summary>
    /// Base threshold for ququCallTime; item field 8 of the cricket adds 100 per point.
    /// </summary>
    private const int maxCallSpeed = 600;

    //----------------------------------------------------------------------------------------------//

    //显示
    public void ShowQuquBox()
    {
        if (ququBoxWindowOpen)
        {
            return;
        }
        ququBoxWindowOpen = true;
        ququBoxWindow.SetActive(true);
        SetQuquBoxDate();
        UpdateAllQuquPrestige();
        ququBoxWindow.transform.localPosition = new Vector3(-20f, 1200f, 0);
        // SetUpdate(true) makes the tween ignore Time.timeScale, so the panel still animates while
        // the game is paused.
        ququBoxWindow.transform.DOLocalMoveY(-20f, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate
        {
            ququBoxWindowOpen = false;
        });
    }

    //关闭
    public void CloseQuquBox()
    {
        ququBoxWindow.transform.DOLocalMoveY(1200f, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate
        {
            ququBoxWindow.SetActive(false);
        });
    }

    //设置蛐蛐容器数据
    private void SetQuquBoxDate()
    {
        // Each slot starts at a random 0–299 so slots reach their call threshold at different
        // times instead of together.
        ququCallTime = new int[DateFile.instance.cricketBoxDate.Count];
        for (int i = 0; i < DateFile.instance.cricketBoxDate.Count; i++)
        {
            ququCallTime[i] = UnityEngine.Random.Range(0, 300);
            UpdateQuquBoxDate(i);
        }
    }

    //刷新蛐蛐数据
    private void UpdateQuquBoxDate(int index)
    {
        int ququId = DateFile.instance.cricketBoxDate[index][0];
        int ququBoxId = DateFile.instance.cricketBoxDate[index][1];
        // Negative ids mark an empty column; the cricket button stays disabled until the slot has
        // a container.
        setQuquButton[index].interactable = ququBoxId >= 0;
        ququCall[index].gameObject.SetActive(ququBoxId >= 0);

        ququImage[index].name = "Ququ," + ququId;
        ququBoxImage[index].name = "QuquBox," + ququBoxId;
        ququImage[index].sprite = ququId >= 0 ? DateFile.instance.GetCricketImage(ququId) : GetSprites.instance.cricketImage[36][0];//空的显示示意图
        // Container sprites are indexed by item id minus 70; an empty slot shows sprite 0.
        ququBoxImage[index].sprite = ququBoxId >= 0 ? GetSprites.instance.cricketBox[ququBoxId - 70] : GetSprites.instance.cricketBox[0];

        ququReBar[index].transform.parent.gameObject.SetActive(false);
        if (ququId >= 0)
        {
            int hp = int.Parse(DateFile.instance.GetItemDate(ququId, 901));
            int maxHp = int.Parse(DateFile.instance.GetItemDate(ququId, 902));
            // The bar only appears for a cricket that is alive but below full; e.g. a column-2
            // value of 1 fills it halfway.
            if (hp > 0 && hp < maxHp)
            {
                ququReBar[index].transform.parent.gameObject.SetActive(true);
                ququReBar[index].fillAmount = DateFile.instance.cricketBoxDate[index][2] / 2f;
            }
            ququCall[index].gameObject.SetActive(true);
            ququNameText[index].text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(ququId, 8)), DateFile.instance.GetItemDate(ququId, 0, true));
            ququHpText[index].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(hp, maxHp), hp, maxHp);
        }
        else
        {
            ququCall[index].gameObject.SetActive(false);
        }
    }

    //设置蛐蛐，调取Item界面
    public void SetQuqu(int index)
    {
        // Cricket changes are only allowed while the home map part and place match the main part
        // and place; otherwise a message from massageDate[1004] is shown and nothing is recorded.
        if (HomeSystem.instance.homeMapPartId != DateFile.instance.mianPartId || HomeSystem.instance.homeMapPlaceId != DateFile.instance.mianPlaceId)//判断当前地点
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[1004][0], DateFile.instance.massageDate[1004][2], false, true);
            return;
        }
        chooseBoxTyp = 0;
        chooseBoxIndex = index;
        ShowChooseItemWindow();
    }

    //设置箱子，调取Item界面
    public void SetQuquBox(int index)
    {
        if (HomeSystem.instance.homeMapPartId != DateFile.instance.mianPartId || HomeSystem.instance.homeMapPlaceId != DateFile.instance.mianPlaceId)//判断当前地点
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[1004][0], DateFile.instance.massageDate[1004][1], false, true);
            return;
        }
        chooseBoxTyp = 1;
        chooseBoxIndex = index;
        ShowChooseItemWindow();
    }

    //刷新蛐蛐的总投入
    private void UpdateAllQuquPrestige()
    {
        // The text at massageDate[649][2] is split on '|' into a prefix and a suffix placed around
        // the total.
        allQuquPrestigeText.text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[649][2].Split('|')[0], GetAllQuquPrestige(), DateFile.instance.massageDate[649][2].Split('|')[1]);
    }

    //获取总名声
    public int GetAllQuquPrestige()
    {
        int allPrestige = 0;
        for (int i = 0; i < DateFile.instance.cricketBoxDate.Count; i++)
        {
            int ququid = DateFile.instance.cricketBoxDate[i][0];

            // Each filled slot adds the cricket's prestige raised by the container's field 2005 as
            // a percent, in integer math; e.g. 50 with a bonus of 20 gives 50 * 120 / 100 = 60.
            if (ququid > 0)
            {
                allPrestige += DateFile.instance.GetQuquPrestige(ququid) * (100 + int.Parse(DateFile.instance.GetItemDate(DateFile.instance.cricketBoxDate[i][1], 2005))) / 100;
            }
        }
        return allPrestige;
    }

    //----------------------------------------------------------------------------------------------//

    //向右的tweener动画初始化暂停
    private void SetTweener()
    {
        // The tween is kept paused and is not auto-killed, so ShowChooseItemWindow and
        // CloseItemWindow can replay it with DOPlayForward and DOPlayBackwards on the same
        // transform.
        Tweener myTweener = itemWindow.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
        myTweener.SetAutoKill(false);
        myTweener.Pause();
    }

    //选择window
    private void ShowChooseItemWindow()
    {
        GetItem();
        itemCloseButton.SetActive(true);
        itemWindow.transform.DOPlayForward();
        // Every Graphic under the window is faded to full alpha over 0.2 s, ignoring time scale.
        Component[] allComponent = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component component in allComponent)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(1, 0.2f, true);
            }
        }
        useItemButton.interactable = false;
        // Remove is allowed for the cricket column when a cricket is present, and for the
        // container column only when a container is present and no cricket is in it.
        removeItemButton.interactable = chooseBoxTyp == 0 ? DateFile.instance.cricketBoxDate[chooseBoxIndex][0] >= 0 : (DateFile.instance.cricketBoxDate[chooseBoxIndex][1] >= 0 && DateFile.instance.cricketBoxDate[chooseBoxIndex][0] < 0);
        useItemButton.gameObject.SetActive(true);
        removeItemButton.gameObject.SetActive(true);
        itemMask.SetActive(true);
        itemWindowIsShow = true;
    }

    //关闭window
    public void CloseItemWindow()
    {
        itemCloseButton.SetActive(false);
        itemWindow.transform.DOPlayBackwards();
        Component[] allComponent = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component component in allComponent)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0.2f, true);
            }
        }
        useItemButton.gameObject.SetActive(false);
        removeItemButton.gameObject.SetActive(false);
        itemMask.SetActive(false);
        itemWindowIsShow = false;
    }

    //设置itemWindow数据
    private void GetItem()
    {
        // The picker is rebuilt from scratch each time it opens, so it reflects the main actor's
        // current inventory.
        RemoveItems();
        int mianActorID = DateFile.instance.MianActorID();
        List<int> actorItem = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(mianActorID, 0, false).Keys)));//获取道具信息
        for (int i = 0; i < actorItem.Count; i++)
        {
            int itemId = actorItem[i];
            // Cricket column lists items whose field 2001 is 1; the container column lists items
            // whose field 5 is 33.
            if (chooseBoxTyp == 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 2001)) == 1 || chooseBoxTyp == 1 && int.Parse(DateFile.instance.GetItemDate(itemId, 5)) == 33)//判断类型
            {
                GameObject itemButton = GameObject.Instantiate(ActorMenu.instance.itemIconNoDrag, Vector3.zero, Quaternion.identity);
                itemButton.name = "Item," + itemId;
                itemButton.transform.SetParent(itemHolder, false);
                // Sharing the holder's ToggleGroup lets only one item be selected at a time.
                itemButton.GetComponent<Toggle>().group = itemHolder.GetComponent<ToggleGroup>();
                Image itemBack = itemButton.transform.Find("ItemBack").GetComponent<Image>();
                itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4))];
                itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8)));
                // Items with field 6 above zero show a stack count; the others show their field
                // 901/902 pair as a coloured current/max.
                if (int.Parse(DateFile.instance.GetItemDate(itemId, 6)) > 0)
                {
                    itemButton.transform.Find("ItemNumberText").GetComponent<Text>().text = "×" + DateFile.instance.GetItemNumber(mianActorID, itemId);
                }
                else
                {
                    int nowHp = int.Parse(DateFile.instance.GetItemDate(itemId, 901));
                    int maxHp = int.Parse(DateFile.instance.GetItemDate(itemId, 902));
                    itemButton.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
                }

                GameObject itemIcon = itemButton.transform.Find("ItemIcon").gameObject;
                itemIcon.name = "ItemIcon," + itemId;
                itemIcon.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98))];
            }
        }
    }

    //移除所有item
    private void RemoveItems()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every child is reached.
        for (int i = 0; i < itemHolder.childCount; i++)
        {
            Destroy(itemHolder.GetChild(i).gameObject);//删除此按键
        }
    }

    //更换蛐蛐容器
    public void SetQuquBoxId()
    {
        // The chosen item comes from ActorMenu's current selection; any item already in the column
        // is first handed back to the main actor before one of the new item is taken away.
        int itemId = ActorMenu.instance.choseItemId;
        if (DateFile.instance.cricketBoxDate[chooseBoxIndex][chooseBoxTyp] >= 0)
        {
            DateFile.instance.GetItem(DateFile.instance.MianActorID(), DateFile.instance.cricketBoxDate[chooseBoxIndex][chooseBoxTyp], 1, false);
        }
        DateFile.instance.cricketBoxDate[chooseBoxIndex][chooseBoxTyp] = itemId;
        DateFile.instance.LoseItem(DateFile.instance.MianActorID(), itemId, 1, false);
        // Column 2 is reset whenever a slot's contents change, which also hides the bar.
        DateFile.instance.cricketBoxDate[chooseBoxIndex][2] = 0;
        UpdateQuquBoxDate(chooseBoxIndex);
        UpdateAllQuquPrestige();
        CloseItemWindow();
    }

    //移除蛐蛐或者容器
    public void RemoveQuquBoxId()
    {
        DateFile.instance.GetItem(DateFile.instance.MianActorID(), DateFile.instance.cricketBoxDate[chooseBoxIndex][chooseBoxTyp], 1, false);
        // The column gets a negative marker, -97 for the cricket and -96 for the container, so
        // every >= 0 check treats it as empty.
        int itemId = -97 + chooseBoxTyp;
        DateFile.instance.cricketBoxDate[chooseBoxIndex][chooseBoxTyp] = itemId;
        DateFile.instance.cricketBoxDate[chooseBoxIndex][2] = 0;
        UpdateQuquBoxDate(chooseBoxIndex);
        UpdateAllQuquPrestige();
        CloseItemWindow();
    }

    //刷新蛐蛐鸣叫的频率和需求
    private void UpdateBattleQuquCall()
    {
        for (int i = 0; i < ququCall.Length; i++)
        {
            int ququId = DateFile.instance.cricketBoxDate[i][0];
            // Slots without a cricket, or whose cricket has field 901 at or below zero, neither
            // advance their timer nor call.
            if (ququId <= 0 || int.Parse(DateFile.instance.GetItemDate(ququId, 901)) <= 0)
            {
                continue;
            }
            // Random.Range(0, 5) returns 0–4, so the timer grows by 1–5 per frame.
            ququCallTime[i] += 1 + UnityEngine.Random.Range(0, 5);
            // E.g. field 8 of 3 gives a threshold of 600 + 300 = 900; on reaching it the timer is
            // reseeded to 0–299 and the slot plays one call that fades out after 0.6 s.
            if (ququCallTime[i] >= maxCallSpeed + int.Parse(DateFile.instance.GetItemDate(ququId, 8)) * 100)
            {
                ququCallTime[i] = UnityEngine.Random.Range(0, 300);
                ququCall[i].UpdateBattleQuquCall(ququId);
                ququCall[i].CallvolumeRest(0.6f, 0.6f);
            }
        }
    }

    //----------------------------------------------------------------------------------------------//

    //单例模式
    void Awake()
    {
        // Other scripts reach this panel through the static instance, which is the last QuquBox to
        // wake.
        instance = this;
    }

    //初始化
    void Start()
    {
        SetTweener();
        ququBoxWindow.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The panel is hidden in Start, so calls only run after ShowQuquBox activates it.
        if (ququBoxWindow.activeInHierarchy)
        {
            UpdateBattleQuquCall();
        }
    }
}
