/*
 * Runs a three-round card battle in a Unity window, from opening the window to settling the
 * stakes. The opening chain goes ShowQuquBattleWindow, QuquBattleWindowOpend and then
 * SetQuquBattle, which fills both stakes and builds the three enemy cards from the table row at
 * ququBattleId. The player fills three card slots and a stake through the item and actor windows.
 * StartQuquBattle then runs each round as a chain of DOTween callbacks: ShowStartBattleState,
 * StartBattle, BattleState, QuquBattleLoopStart, QuquAttack, QuquBaseAttacke and ShowDamage.
 * BattleNextPart moves on to the next round or ends the match in BattleEndWindow and
 * QuquBattleWin. The round index ququBattleTurn, the per-slot id, HP and SP arrays, and winTurn
 * are shared by every step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Singleton MonoBehaviour. Most of its state is indexed by round, 0 to 2, and by slot. Inspector
/// arrays such as battleValue, nextButton, hideQuquImage and the per-side text arrays need at least
/// three entries.
/// </summary>
public class QuquBattleSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reachable through this field.
    /// </summary>
    public static QuquBattleSystem instance;
    /// <summary>
    /// Phase flag. It is 1 after the opening slide finishes, which lets Update play idle calls
    /// during preparation. StartQuquBattle sets it to 2 and CloseQuquBattleWindow resets it to 0.
    /// </summary>
    private int ququBattlePart = 0;
    /// <summary>
    /// Index of the round being fought, 0 to 2. It selects the slot in every per-slot array that
    /// the animation callbacks touch. SetQuquBattle resets it and BattleNextPart advances it.
    /// </summary>
    private int ququBattleTurn = 0;
    public GameObject setBattleSpeedHolder;
    public Toggle[] setBattleSpeedToggle;
    public GameObject ququBattleWindow;
    public Transform actorBack, enemyBack;
    public Button chooseActorButton;
    public GameObject[] ququBattleBack;
    public ActorFace actorFace, enemyFace;
    public Text actorNameText, enemyNameText;
    public Text[] battleStateText;
    public Transform[] battleValue;
    public Transform[] actorQuqu, enemyQuqu;
    public GameObject startBattleWindow;
    public Button startBattleButton, loseBattleButton;
    public Text[] uiText;

    public Image actorBodyImage;
    public Text actorBodyNameText;
    public Image enemyBodyImage;
    public Text enemyBodyNameText;
    public Image resourceButtonImage;
    /// <summary>
    /// Opponent's stake. The type is 0 for a resource, 1 for an item and 2 for an actor. The id is
    /// a resource index or an item id, and the size is a resource amount. Worth is the value the
    /// player's own stake must match in ShowChooseBodyTyp, GetItem and GetActor.
    /// </summary>
    private int enemyBodyTyp, enemyBodyId, enemyBodySize, enemyBodyWorth;

    public GameObject[] hideQuquImage;
    /// <summary>
    /// Three slots per side. An empty player slot holds -99. The HP and SP arrays are battle pools
    /// taken from card values 11 and 12. They are kept apart from the item's stored durability in
    /// fields 901 and 902, which QuquIsDead also checks.
    /// </summary>
    private int[] actorQuquId, enemyQuquId, actorQuquHp, enemyQuquHp, actorQuquSp, enemyQuquSp;
    public Text[] actorQuquHpText, enemyQuquHpText;
    public Image[] actorQuquIcon, enemyQuquIcon;
    public Text[] actorBattleQuquNameText, actorBattleQuquPower1Text, actorBattleQuquPower2Text, actorBattleQuquPower3Text, actorBattleQuquStrengthText, actorBattleQuquMagicText, enemyBattleQuquNameText, enemyBattleQuquPower1Text, enemyBattleQuquPower2Text, enemyBattleQuquPower3Text, enemyBattleQuquStrengthText, enemyBattleQuquMagicText;
    public Image[] actorBattleQuquStrengthBar, actorBattleQuquMagicBar, enemyBattleQuquStrengthBar, enemyBattleQuquMagicBar;
    public Text[] actorQuquName, enemyQuquName;

    /// <summary>
    /// actorBodyTyp uses the same 0, 1, 2 codes as the enemy stake. -1 means no stake is chosen
    /// yet, which keeps the start button disabled.
    /// </summary>
    private int actorBodyTyp, actorBodyId, actorBodySize;
    public RectTransform chooseBodyWindow;
    public Text needResourceText;
    public Button useResourceButton;

    public GameObject acotrWindow;
    public Button useActorButton;
    public Transform actorHolder;
    public GameObject actorIcon;
    /// <summary>
    /// Which of the player's three slots the item window is filling. ChooseActorQuqu sets it, and
    /// SetItem and RemoveItem read it.
    /// </summary>
    private int choseItemIndex;

    public GameObject itemWindow;
    public Button useItemButton;
    public GameObject itemMask;
    public Transform itemHolder;
    /// <summary>
    /// 0 while picking a card for a slot and 1 while picking an item as the stake. It selects both
    /// the filter in GetItem and the branch in SetItem.
    /// </summary>
    private int getItemTyp;

    private const float startDelay = 1f;
    public Button[] nextButton;
    public GameObject[] nextButtonMask;
    public Text[] actorQuquDamageText, enemyQuquDamageText;
    public GameObject battleEndWindow, closeBattleButton;
    public Image battleEndTypImage;
    public Text battleEndBodyName, battleEndBodyText;

    /// <summary>
    /// When true at close time, CloseQuquBattleWindow charges the table's surrender cost and fires
    /// the loss event. SetQuquBattle clears it at each battle.
    /// </summary>
    public bool surrender = false;
    /// <summary>
    /// The enemy id and the battle row must be set before ShowQuquBattleWindow, because
    /// SetQuquBattle reads them right away. bodyActorId caches an actor created as a table stake so
    /// reopening reuses it. CloseBattleWindowDone sets it back to 0.
    /// </summary>
    public int ququBattleEnemyId = 0, ququBattleId = 0, bodyActorId = 0;
    /// <summary>
    /// The one enemy slot whose card is shown from the start. The other slots stay under
    /// hideQuquImage until their round begins.
    /// </summary>
    private int showQuquIndex = 0; 

    /// <summary>
    /// Scales game time for the battle speed toggles. Tweens marked SetUpdate(true) run on unscaled
    /// time and ignore it. The battle jumps, WaitForSeconds delays and Invoke all speed up. The
    /// per-frame call counters in Update do not.
    /// </summary>
    public void SetQuquBattleSpeed(int value)
    {
        Time.timeScale = value;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Builds the paused, reusable window tweens first, so later DOPlayForward and
        // DOPlayBackwards calls on these targets have something to play.
        SetTweener();
        ququBattleWindow.SetActive(false);
        // Collapses the stake chooser to zero height so it starts closed. The tween from
        // SetTweener grows it to 120.
        chooseBodyWindow.sizeDelta = new Vector2(280f, 0f);
        for (int i = 0; i < uiText.Length; i++)
        {
            // UI labels come from message 8001 field 3, split on '|'. There must be at least
            // uiText.Length segments or the index throws.
            uiText[i].text = DateFile.instance.massageDate[8001][3].Split('|')[i];
        }
        // Puts the end window at scale 5 and fully transparent. BattleEndWindow can then zoom it
        // down to 1 while fading it in.
        battleEndWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        battleEndWindow.transform.localScale = new Vector3(5f, 5f, 1f);
        Component[] _components = battleEndWindow.GetComponentsInChildren<Component>();
        foreach (Component component in _components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0f, 0f, true);
            }
        }
        battleEndWindow.SetActive(false);
        closeBattleButton.SetActive(false);
    }

    void Update()
    {
        // Idle call sounds play only during the preparation phase, never while rounds are being
        // fought.
        if (ququBattlePart == 1)
        {
            UpdateBattleQuquCall();
        }
    }

    private void SetTweener()
    {
        // Each tween has auto-kill off and is paused, so it survives completion and can be played
        // forward and back many times. SetUpdate(true) keeps window motion independent of the
        // battle speed.
        Tweener _itemTime = itemWindow.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true);
        _itemTime.SetAutoKill(false);
        _itemTime.Pause();
        Tweener _chooseBodyTyp = chooseBodyWindow.DOSizeDelta(new Vector2(280f, 120f), 0.2f, false).SetUpdate(true);
        _chooseBodyTyp.SetAutoKill(false);
        _chooseBodyTyp.Pause();
        Tweener _acotrTime = acotrWindow.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.2f, false).SetEase(Ease.OutBack).SetUpdate(true);
        _acotrTime.SetAutoKill(false);
        _acotrTime.Pause();
    }

    //打开魔卡对战窗口
    private bool showQuquBattleWindow = false;                   
    /// <summary>
    /// The flag blocks repeat calls during the 0.25 s delay before QuquBattleWindowOpend, which
    /// clears it again.
    /// </summary>
    public void ShowQuquBattleWindow()
    {
        if (showQuquBattleWindow)
        {
            return;
        }
        showQuquBattleWindow = true;
        // Resets the speed toggles to the first one and forces time scale 1. A battle never opens
        // at the speed left over from the last one.
        for (int i = 0; i < setBattleSpeedToggle.Length; i++)
        {
            setBattleSpeedToggle[i].isOn = false;
        }
        setBattleSpeedToggle[0].isOn = true;
        Time.timeScale = 1f;
        setBattleSpeedHolder.SetActive(false);
        TipsWindow.instance.showTipsTime = -100;
        // Closes any open story item window or story menu so they don't overlap the battle window.
        if (StorySystem.instance.itemWindowIsShow)
        {
            StorySystem.instance.CloseItemWindow();
        }
        if (StorySystem.instance.toStoryIsShow)
        {
            StorySystem.instance.ClossToStoryMenu();
        }
        // Hides the main GUI. CloseBattleWindowDone shows it again.
        UIMove.instance.CloseGUI();
        // Invoke uses scaled time. The line above has just set the scale to 1, so the delay is a
        // real 0.25 s.
        Invoke("QuquBattleWindowOpend", 0.25f);
    }

    //魔卡对战窗口打开之后
    void QuquBattleWindowOpend()
    {
        // Clears the reentry guard once the delayed open actually runs.
        showQuquBattleWindow = false;
        TipsWindow.instance.showTipsTime = -100;
        // Adds a dim mask behind the battle window. CloseBattleWindowDone removes it with the same
        // call and false.
        YesOrNoWindow.instance.ShwoWindowMask(ququBattleWindow.transform, true, 0.75f, 0.2f, false);
        battleEndWindow.transform.localScale = new Vector3(5f, 5f, 1f);
        battleEndWindow.SetActive(false);
        closeBattleButton.SetActive(false);
        // All content is filled in before the window becomes visible, so the slide-in never shows
        // last battle's data.
        SetQuquBattle();
        // Both side panels start off screen at x ±1400. The window then slides down from y 1200.
        // Its OnComplete starts SetActorAnimation, which brings the panels in to ±960.
        actorBack.transform.localPosition = new Vector3(-1400f, 0f, 0f);
        enemyBack.transform.localPosition = new Vector3(1400f, 0f, 0f);
        ququBattleWindow.SetActive(true);
        ququBattleWindow.transform.localPosition = new Vector3(0, 1200f);
        ququBattleWindow.transform.DOLocalMoveY(0f, 0.2f, false).SetUpdate(true).OnComplete(SetActorAnimation);
        DateFile.instance.SystemAudioPlay(4, 1, 1f);
    }

    //设置魔卡演出动画
    private void SetActorAnimation()
    {
        // Only the actor panel's tween carries SetAnimationDone. Both panels have the same delay
        // and duration, so they finish together.
        actorBack.DOLocalMoveX(-960f, 0.2f, false).SetDelay(0.1f).SetUpdate(true).OnComplete(SetAnimationDone);
        enemyBack.DOLocalMoveX(960f, 0.2f, false).SetDelay(0.1f).SetUpdate(true);
    }

    private void SetAnimationDone()
    {
        // Entering phase 1 starts the idle call sounds in Update and enables the surrender button,
        // which SetQuquBattle had disabled.
        ququBattlePart = 1;
        loseBattleButton.interactable = true;
    }

    //关闭魔卡对战窗口按钮
    public void CloseQuquBattleWindowButton()
    {
        // Builds the surrender confirmation from message 8002 field 4, split on '|' into segments
        // 0 to 3. The segment-2 clause and the cost are added only when battle field 9 is above 0.
        // With field 9 of "50" the body reads seg1 + seg2 + "50" + seg3. With "0" it reads seg1 +
        // seg3.
        YesOrNoWindow.instance.SetYesOrNoWindow(516, DateFile.instance.massageDate[8002][4].Split('|')[0], DateFile.instance.massageDate[8002][4].Split('|')[1] + (int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][9]) <= 0 ? "" : DateFile.instance.massageDate[8002][4].Split('|')[2] + DateFile.instance.cricketBattleDate[ququBattleId][9]) + DateFile.instance.massageDate[8002][4].Split('|')[3]);
    }    
    
    //关闭魔卡对战窗口
    public void CloseQuquBattleWindow()
    {
        // Hides the end window at once, in case the close comes from the end-of-battle button.
        battleEndWindow.SetActive(false);
        if (surrender)
        {
            // The surrender cost in battle field 9 is taken from the main actor's resource 6. It
            // is the same figure shown in CloseQuquBattleWindowButton.
            int _ququSurrenderTael = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][9]);
            UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 6, -_ququSurrenderTael);
            string[] _massageArray = DateFile.instance.cricketBattleDate[ququBattleId][7].Split('&');
            // int.Parse throws if segment 0 is not a number. An empty field 7 cannot be parsed.
            int _eventTyp = int.Parse(_massageArray[0]);
            // The event field is "type" or "type&param". Type 0 means no event, and param 1
            // targets the opponent. Any other param is ignored.
            if (_eventTyp != 0)
            {
                if (_massageArray.Length > 1)
                {
                    int _param = int.Parse(_massageArray[1]);
                    switch (_param)
                    {
                        //对手事件 可以修正角色好感等等
                        case 1: DateFile.instance.SetEvent(new int[] { 0, ququBattleEnemyId, _eventTyp, ququBattleEnemyId }, true, true); break;
                    }
                }
                else //无参数事件
                {
                    DateFile.instance.SetEvent(new int[] { 0, -1, _eventTyp }, true, true);
                }
            }
        }
        // Hides the speed controls, restores normal time and drops to phase 0, so Update stops
        // idle calls while the window slides up.
        setBattleSpeedHolder.SetActive(false);
        Time.timeScale = 1f;
        ququBattlePart = 0;
        // The slide up uses unscaled time. Teardown runs in CloseBattleWindowDone once the window
        // is off screen.
        ququBattleWindow.transform.DOLocalMoveY(1200f, 0.3f, false).SetUpdate(true).OnComplete(CloseBattleWindowDone);
    }

    //关闭魔卡对战窗口完成之后
    void CloseBattleWindowDone()
    {
        // Clearing the cached stake actor makes the next battle with an actor stake create a fresh
        // one.
        bodyActorId = 0;
        ququBattleWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(ququBattleWindow.transform, false, 0.75f, 0.2f, false);
        UIMove.instance.ShowGUI();
        // Switches music back to the current place's background track.
        DateFile.instance.UpdatePlaceBgm(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
    }

    //准备魔卡对战
    private void SetQuquBattle()
    {
        // Per-battle reset. The round index and the surrender flag must be cleared here because
        // the window instance is reused.
        ququBattleTurn = 0;
        surrender = false;
        // Random starting counts of 0 to 299 spread the six idle call sounds out so they don't
        // fire in sync. UpdateBattleQuquCall holds the thresholds.
        actorQuquCallTime = new int[3] { UnityEngine.Random.Range(0, 300), UnityEngine.Random.Range(0, 300), UnityEngine.Random.Range(0, 300) };
        enemyQuquCallTime = new int[3] { UnityEngine.Random.Range(0, 300), UnityEngine.Random.Range(0, 300), UnityEngine.Random.Range(0, 300) };
        int _mianActorId = DateFile.instance.MianActorID();
        // Battle field 1 decides where everything comes from. When it is 0 the opponent is
        // ququBattleEnemyId and the stake comes from that actor's holdings. Any other value is
        // used as the shown opponent, and the stake is built from table fields 3 to 5.
        // QuquBattleWin reads the same field to choose between transferring and creating the
        // prize.
        int _getholeIdFromId = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][1]);
        int _enemyId = _getholeIdFromId != 0 ? _getholeIdFromId : ququBattleEnemyId;
        startBattleWindow.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            // Round backgrounds fade out instantly. StartQuquBattle fades them back in over 0.5 s.
            Component[] _components = ququBattleBack[i].GetComponentsInChildren<Component>();
            foreach (Component componen in _components)
            {
                if (componen is Graphic)
                {
                    (componen as Graphic).CrossFadeAlpha(0f, 0f, true);
                }
            }
        }
        startBattleButton.interactable = false;
        loseBattleButton.interactable = false;
        // Resets every round's covers, buttons, masks, texts and card positions. Those arrays must
        // be at least as long as battleValue.
        for (int i = 0; i < battleValue.Length; i++)
        {
            // Restores each enemy cover to full size and full alpha. ShowHideQuquImage shrinks the
            // covers it reveals, so they must be reset here.
            hideQuquImage[i].transform.localScale = new Vector3(1f, 1f, 1f);
            foreach (Graphic _coverGraphic in hideQuquImage[i].GetComponentsInChildren<Graphic>(true))
            {
                _coverGraphic.CrossFadeAlpha(1f, 0f, true);
            }
            nextButton[i].gameObject.SetActive(false);
            nextButtonMask[i].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            battleStateText[i].text = "";
            battleStateText[i].transform.localScale = new Vector3(1f, 1f, 1f);
            battleValue[i].localPosition = new Vector3(0f, 100f, 0f);
            actorQuqu[i].localPosition = new Vector3(0f, 0f, 0f);
            enemyQuqu[i].localPosition = new Vector3(0f, 0f, 0f);
            actorQuquIcon[i].GetComponent<Button>().interactable = true;
            actorQuquDamageText[i].text = "";
            enemyQuquDamageText[i].text = "";
        }
        // The option to stake an actor is offered only when battle field 8 is exactly 1.
        chooseActorButton.interactable = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][8]) == 1;
        actorBodyImage.GetComponent<Button>().interactable = true;
        actorFace.SetActorFace(_mianActorId, false);
        enemyFace.SetActorFace(_enemyId, false);
        actorNameText.text = DateFile.instance.GetActorName(_mianActorId, false, false);
        enemyNameText.text = DateFile.instance.GetActorName(_enemyId, false);
        // enemyBodySize starts at 1 and is overwritten only for resource stakes. _bodyWorth comes
        // from field 5. It is a percentage for a held-resource stake, an item value cap for a
        // held-item stake, and a base amount for a table resource stake.
        enemyBodyTyp = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][3]);
        enemyBodySize = 1;
        int _bodyWorth = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][5]);
        if (_getholeIdFromId == 0)
        {
            // Only types 0 and 1 are handled for a real opponent's holdings.
            switch (enemyBodyTyp)
            {
                //资源
                case 0: SetResourceBody(_enemyId, _bodyWorth); break;
                //物品
                case 1: enemyBodyId = 0;
                    // Candidates are the opponent's items with item field 3 equal to 1 and item
                    // field 8 no higher than _bodyWorth. One is picked uniformly at random.
                    List<int> _itemsList = new List<int>();
                    List<int> _actorItemKeysList = new List<int>(DateFile.instance.actorItemsDate[_enemyId].Keys);
                    for (int i = 0; i < _actorItemKeysList.Count; i++)
                    {
                        int _actorItemKey = _actorItemKeysList[i];
                        if (int.Parse(DateFile.instance.GetItemDate(_actorItemKey, 3)) == 1 && int.Parse(DateFile.instance.GetItemDate(_actorItemKey, 8)) <= _bodyWorth)
                        {
                            _itemsList.Add(_actorItemKey);
                        }
                    }
                    if (_itemsList.Count > 0)
                    {
                        enemyBodyId = _itemsList[UnityEngine.Random.Range(0, _itemsList.Count)];
                    }
                    // With no candidate, enemyBodyId stays 0. The stake falls back to a resource
                    // stake so the battle always has a prize.
                    if (enemyBodyId != 0)
                    {
                        enemyBodyImage.tag = "ActorItem";
                        enemyBodyImage.name = "EnemyItemIcon,"+enemyBodyId;
                        enemyBodyImage.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 98))];
                        resourceButtonImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[5][98])];
                        enemyBodyNameText.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 8)), DateFile.instance.GetItemDate(enemyBodyId, 0));
                        enemyBodyWorth = int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 904));
                    }
                    else
                    {
                        enemyBodyTyp = 0;
                        SetResourceBody(_enemyId, _bodyWorth);
                    }
                    break;
            }
        }
        else
        {
            // For table stakes, field 4 gives the resource index, the item template, or the actor
            // template, depending on the type.
            enemyBodyId = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][4]);
            // A resource stake amount is the base from field 5, randomly shifted by up to 30%
            // either way. With a base of 100 the range is Random.Range(-30, 31), so the amount is
            // 70 to 130. The integer upper bound is exclusive, hence the +1.
            switch (enemyBodyTyp)
            {
                //资源
                case 0: enemyBodySize = _bodyWorth + UnityEngine.Random.Range(-_bodyWorth * 30 / 100, (_bodyWorth * 30 / 100) + 1);
                    enemyBodyImage.tag = "ResourceIcon";
                    enemyBodyImage.name = "ResourceIcon," + enemyBodyId;
                    enemyBodyImage.sprite = GetSprites.instance.attSprites[int.Parse(DateFile.instance.resourceDate[enemyBodyId][98])];
                    resourceButtonImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[enemyBodyId][98])];
                    // The amount's color code depends on the resource index: 20007 for 6, 20008
                    // for 5, and 20003 for any other.
                    enemyBodyNameText.text = DateFile.instance.resourceDate[enemyBodyId][1] + DateFile.instance.SetColoer(enemyBodyId != 6 ? (enemyBodyId != 5 ? 20003 : 20008) : 20007, "×" + enemyBodySize);
                    enemyBodyWorth = enemyBodySize;
                    break;
                //物品
                case 1:
                    // Only items whose field 6 is 0 get a new instance from MakeNewItem with owner
                    // -4. Other template ids are used as they are.
                    if (int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 6)) == 0)
                    {
                        enemyBodyId = DateFile.instance.MakeNewItem(enemyBodyId, -4);
                        // If the new item is a card (field 2001 equals 1), its contents are rolled
                        // here like one enemy card in MakeQuqu. Field 5 is read as "min|max".
                        // "3|6" rolls 3 to 5, because Random.Range's integer upper bound is
                        // exclusive.
                        if (int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 2001)) == 1)//专用
                        {
                            string[] _cricketSizeArray = DateFile.instance.cricketBattleDate[ququBattleId][5].Split('|');
                            enemyBodySize = (_cricketSizeArray.Length <= 1 ? int.Parse(_cricketSizeArray[0]) : UnityEngine.Random.Range(int.Parse(_cricketSizeArray[0]), int.Parse(_cricketSizeArray[1])));
                            List<int> _itemKeysList = new List<int>(DateFile.instance.cricketDate.Keys);
                            int _actorQuquId = enemyBodySize;
                            int _enemyQuquId = enemyBodySize;
                            int _actorItemQuqu = 0;
                            int _enemyItemQuqu = 0;
                            int _itemQuqu = 0;
                            // Two levels start from the rolled size. At 8 or more, the second part
                            // is 0 and the first part is drawn from every card of exactly that
                            // level. At 7, the first-part level drops by Random.Range(0, 3) and is
                            // capped at 6, giving 6 or 5. Below 7, one of the two levels is
                            // lowered by up to half: the second with 60% chance, the first with
                            // 40%.
                            if (_actorQuquId >= 8)
                            {
                               //己方魔卡星级为8 则 对方魔卡必为8
                               _enemyQuquId = 0;
                                //加入可用的魔卡表 
                                List<int> _cricketKeysList = new List<int>();
                                for (int i = 0; i < _itemKeysList.Count; i++)
                                {
                                    int _cricketKey = _itemKeysList[i];
                                    if(int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _actorQuquId)
                                    {
                                        // Each key is added as many times as its card field 6.
                                        // That field works as a draw weight, and a weight of 0
                                        // excludes the key.
                                        for (int j = 0; j < int.Parse(DateFile.instance.cricketDate[_cricketKey][6]); j++)
                                        {
                                            _cricketKeysList.Add(_cricketKey);
                                        }
                                    }
                                }
                                //设置对方魔卡
                                _enemyItemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                            }
                            else if (_actorQuquId >= 7)
                            {
                                _actorQuquId = Mathf.Clamp(_actorQuquId - (UnityEngine.Random.Range(0, _actorQuquId / 2)), 1, 6);
                            }
                            else
                            {
                                if (UnityEngine.Random.Range(0, 100) < 60)
                                {
                                    _enemyQuquId = Mathf.Clamp(_enemyQuquId - (UnityEngine.Random.Range(0, _enemyQuquId / 2)), 1, 6);
                                }
                                else
                                {
                                    _actorQuquId = Mathf.Clamp(_actorQuquId - (UnityEngine.Random.Range(0, _actorQuquId / 2)), 1, 6);
                                }
                            }
                            // The first part is drawn only when the level-8 branch has not already
                            // set it. Candidates are cards with field 3 not equal to 0 at the
                            // first-part level.
                            if (_enemyItemQuqu == 0)
                            {
                                //没有设置对方魔卡 则 继续设置
                                //加入可用的魔卡表
                                List<int> _cricketKeysList = new List<int>();
                                for (int i = 0; i < _itemKeysList.Count; i++)
                                {
                                    int _cricketKey = _itemKeysList[i];
                                    if (int.Parse(DateFile.instance.cricketDate[_cricketKey][3]) != 0 && int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _actorQuquId)
                                    {
                                        for (int j = 0; j < int.Parse(DateFile.instance.cricketDate[_cricketKey][6]); j++)
                                        {
                                            _cricketKeysList.Add(_cricketKey);
                                        }
                                    }
                                }
                                //设置对方魔卡
                                _actorItemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                            }
                            // The second part is drawn from cards with field 4 equal to 1 at its
                            // own level. It stays 0 when the level-8 branch has cleared that
                            // level.
                            if (_enemyQuquId > 0)//对方魔卡星级不为0
                            {
                                //加入可用的魔卡表
                                List<int> _cricketKeysList = new List<int>();
                                for (int i = 0; i < _itemKeysList.Count; i++)
                                {
                                    int _cricketKey = _itemKeysList[i];
                                    if (int.Parse(DateFile.instance.cricketDate[_cricketKey][4]) == 1 && int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _enemyQuquId)
                                    {
                                        for (int j = 0; j < int.Parse(DateFile.instance.cricketDate[_cricketKey][6]); j++)
                                        {
                                            _cricketKeysList.Add(_cricketKey);
                                        }
                                    }
                                }
                                //设置对方魔卡
                                _itemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                            }
                            // The first part is whichever of the two first-part draws is set, then
                            // the second part.
                            GetQuquWindow.instance.MakeQuqu(enemyBodyId, _enemyItemQuqu <= 0 ? _actorItemQuqu : _enemyItemQuqu, _itemQuqu);
                        }
                    }
                    enemyBodyImage.tag = "ActorItem";
                    enemyBodyImage.name = "EnemyItemIcon," + enemyBodyId;
                    enemyBodyImage.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 98))];
                    resourceButtonImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[5][98])];
                    enemyBodyNameText.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 8)), DateFile.instance.GetItemDate(enemyBodyId, 0));
                    enemyBodyWorth = int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 904));
                    break;
                //门徒
                case 2: if (bodyActorId == 0)
                    {
                        // The stake actor is created once and cached in bodyActorId. Reopening the
                        // same battle reuses it until CloseBattleWindowDone clears it.
                        bodyActorId = DateFile.instance.MakeNewActor(int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][4]), true, -99, -1, -1);
                    }
                    enemyBodyImage.tag = "ShopBootyActor";
                    // The image name packs "ActorIcon", the actor id, a random talk index below
                    // the actor's talk count, and -999, separated by commas.
                    enemyBodyImage.name = "ActorIcon," + bodyActorId + "," + UnityEngine.Random.Range(0, ActorMenu.instance.GetActorTalk(bodyActorId).Count) + "," + (-999);
                    enemyBodyImage.GetComponent<Image>().sprite = GetSprites.instance.attSprites[0];
                    enemyBodyNameText.text = DateFile.instance.SetColoer(10003, DateFile.instance.GetActorName(bodyActorId, false, false));
                    // The actor's worth becomes the value the player's own stake must match.
                    enemyBodyWorth = DateFile.instance.GetActorWorth(bodyActorId);
                    break;
            }
        }
        // The player starts each battle with no stake chosen. UpdateActorBody's default branch
        // shows the empty placeholder.
        actorBodyTyp = -1;
        setActorBodyId = 0;
        UpdateActorBody();
        // Fresh pools for both sides. MakeQuqu and the update loop below fill them from each
        // card's values.
        actorQuquHp = new int[3];
        enemyQuquHp = new int[3];
        actorQuquSp = new int[3];
        enemyQuquSp = new int[3];
        MakeQuqu();
        // Picks one enemy slot, 0 to 2, whose card is visible during preparation.
        showQuquIndex = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < actorQuquHpText.Length; i++)
        {
            // Fills all three rows. UpdateActorQuquValue shows empty slots, UpdateEnemyQuquValue
            // applies the hidden covers, and UpdateQuquHp draws the bars.
            UpdateActorQuquValue(i);
            UpdateEnemyQuquValue(i);
            UpdateQuquHp(i);
        }
    }

    //设置敌方资源魔卡身体
    private void SetResourceBody(int enemyId, int baseBodySize)
    {
        // Picks the opponent's largest holding among resources 0 to 5. It starts from index 5 and
        // switches only on a strictly larger value, so ties go to index 5 first, then to the
        // lowest larger index. The stake size is that holding times the percentage: 2000 held at
        // 30 gives 600.
        int[] _enemyActorResource = ActorMenu.instance.ActorResource(enemyId);
        int _targetResource = 5;
        int _targetResourceValue = _enemyActorResource[_targetResource];
        for (int i = 0; i < 6; i++)
        {
            if (_enemyActorResource[i] > _targetResourceValue)
            {
                _targetResource = i;
                _targetResourceValue = _enemyActorResource[i];
            }
        }
        enemyBodyId = _targetResource;
        enemyBodySize = _targetResourceValue * baseBodySize / 100;
        enemyBodyImage.tag = "ResourceIcon";
        enemyBodyImage.name = "ResourceIcon," + enemyBodyId;
        enemyBodyImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[enemyBodyId][98])];
        resourceButtonImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[enemyBodyId][98])];
        enemyBodyNameText.text = DateFile.instance.resourceDate[enemyBodyId][1] + DateFile.instance.SetColoer(enemyBodyId != 6 ? (enemyBodyId != 5 ? 20003 : 20008) : 20007, "×" + enemyBodySize);
        enemyBodyWorth = enemyBodySize;
    }

    //准备魔卡
    private void MakeQuqu()
    {
        // All three player slots start empty at -99. Enemy cards are always created fresh for each
        // battle.
        actorQuquId = new int[3] { -99, -99, -99 };
        enemyQuquId = new int[3];
        // Battle field 2 sets the total level for the three cards. The base is the total divided
        // by 3, clamped to 1 to 9. Totals up to 27 add the remainder to one random slot. A total
        // of 14 gives a base of 4 and a remainder of 2, so one slot is 6 and the others 4. A total
        // of 30 gives 9, 9, 9.
        int _enemyStarLevel = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][2]);
        int _beseStarLevel = Mathf.Clamp(_enemyStarLevel / 3, 1, 9);
        int[] _ququStarLevel = new int[3] { _beseStarLevel, _beseStarLevel, _beseStarLevel };
        int _remainder = _enemyStarLevel % 3;
        bool _starLevel27 = _enemyStarLevel > 27;
        if (!_starLevel27)
        {
            int _randomQuqu = UnityEngine.Random.Range(0, 3);
            _ququStarLevel[_randomQuqu] = Mathf.Clamp(_ququStarLevel[_randomQuqu] + _remainder, 1, 9);
        }
        //所有KEYS
        List<int> _itemKeysList = new List<int>(DateFile.instance.cricketDate.Keys);
        for (int i = 0; i < 3; i++)
        {
            int _enemyQuquId = _ququStarLevel[i];
            int _actorQuquId = _ququStarLevel[i];
            int _actorItemQuqu = 0;
            int _enemyItemQuqu = 0;
            int _itemQuqu = 0;
            // Battle fields 21 to 23 can fix a slot's two card ids as "first|second". Any other
            // form falls back to the random draw below.
            string[] _idsArray = DateFile.instance.cricketBattleDate[ququBattleId][21 + i].Split('|');//根据此处设定魔卡ID
            if (_idsArray.Length == 2)//衔接
            {
                _enemyItemQuqu = int.Parse(_idsArray[0]);
                _itemQuqu = int.Parse(_idsArray[1]);
            }
            else
            {
                // Same pairing as the table stake in SetQuquBattle, with the local names swapped.
                // At level 8 or more, the second part is 0 and the first part comes from all cards
                // of that level. Weights are card field 6, or field 1006 when the total is above
                // 27.
                if (_enemyQuquId >= 8)
                {
                    //敌方星级为8 则 己方必为8
                    _actorQuquId = 0;
                    //加入可用的魔卡表 
                    List<int> _cricketKeysList = new List<int>();
                    for (int j = 0; j < _itemKeysList.Count; j++)
                    {
                        int _cricketKey = _itemKeysList[j];
                        if (int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _enemyQuquId)
                        {
                            //最高星级可重复机率
                            int _max = !_starLevel27 ? int.Parse(DateFile.instance.cricketDate[_cricketKey][6]) : int.Parse(DateFile.instance.cricketDate[_cricketKey][1006]);
                            for (int k = 0; k < _max; k++)
                            {
                                _cricketKeysList.Add(_cricketKey);
                            }
                        }
                    }
                    //设置己方魔卡
                    _actorItemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                }
                else if (_enemyQuquId >= 7)
                {
                    //-1
                    _enemyQuquId = Mathf.Clamp(_enemyQuquId - (UnityEngine.Random.Range(0, _enemyQuquId / 2)), 1, 6);
                }
                else
                {
                    // Below 7, with 75% chance the second-part level is lowered by up to half.
                    // Otherwise the first-part level is. Both are clamped to 1 to 6.
                    if (UnityEngine.Random.Range(0, 100) < 75)
                    {
                        //敌方星级降级
                        _actorQuquId = Mathf.Clamp(_actorQuquId - (UnityEngine.Random.Range(0, _actorQuquId / 2)), 1, 6);
                    }
                    else
                    {
                        //-1
                        _enemyQuquId = Mathf.Clamp(_enemyQuquId - (UnityEngine.Random.Range(0, _enemyQuquId / 2)), 1, 6);
                    }
                }
                // The first part is drawn only if the level-8 branch did not set it. Candidates
                // are cards with field 3 not equal to 0 at the first-part level, weighted by field
                // 6.
                if (_actorItemQuqu == 0)
                {
                    //没有设置己方魔卡 则 继续设置
                    //加入可用的魔卡表
                    List<int> _cricketKeysList = new List<int>();
                    for (int j = 0; j < _itemKeysList.Count; j++)
                    {
                        int _cricketKey = _itemKeysList[j];
                        if (int.Parse(DateFile.instance.cricketDate[_cricketKey][3]) != 0 && int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _enemyQuquId)
                        {
                            for (int k = 0; k < int.Parse(DateFile.instance.cricketDate[_cricketKey][6]); k++)
                            {
                                _cricketKeysList.Add(_cricketKey);
                            }
                        }
                    }
                    //设置己方魔卡
                    _enemyItemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                }
                // The second part uses cards with field 4 equal to 1 at the second-part level. It
                // stays 0 when that level was cleared at level 8.
                if (_actorQuquId > 0)//己方魔卡星级不为0
                {
                    //加入可用的魔卡表
                    List<int> _cricketKeysList = new List<int>();
                    for (int j = 0; j < _itemKeysList.Count; j++)
                    {
                        int _cricketKey = _itemKeysList[j];
                        if (int.Parse(DateFile.instance.cricketDate[_cricketKey][4]) == 1 && int.Parse(DateFile.instance.cricketDate[_cricketKey][1]) == _actorQuquId)
                        {
                            for (int k = 0; k < int.Parse(DateFile.instance.cricketDate[_cricketKey][6]); k++)
                            {
                                _cricketKeysList.Add(_cricketKey);
                            }
                        }
                    }
                    //设置己方魔卡
                    _itemQuqu = _cricketKeysList[UnityEngine.Random.Range(0, _cricketKeysList.Count)];
                }
            }
            // Each enemy card is a new item from template 10000 with owner -1, -2 or -3 by slot.
            // MakeQuqu then writes the rolled parts into it.
            enemyQuquId[i] = DateFile.instance.MakeNewItem(10000, -(i + 1));
            GetQuquWindow.instance.MakeQuqu(enemyQuquId[i], _actorItemQuqu <= 0 ? _enemyItemQuqu : _actorItemQuqu, _itemQuqu);
        }
    }

    //更新指定魔卡数据
    private void UpdateActorQuquValue(int index)
    {
        // Assigning a card refills that slot's battle pools from card values 11 and 12. Changing a
        // card during preparation resets its HP and SP.
        if(actorQuquId[index] >= 0)
        {
            actorBattleQuquNameText[index].text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(actorQuquId[index], 8)), DateFile.instance.GetItemDate(actorQuquId[index], 0));
            actorBattleQuquPower1Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 21).ToString();
            actorBattleQuquPower2Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 22).ToString();
            actorBattleQuquPower3Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 23).ToString();
            actorQuquName[index].text = actorBattleQuquNameText[index].text;
            actorQuquHp[index] = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 11);
            actorQuquSp[index] = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 12);
            int _hp = int.Parse(DateFile.instance.GetItemDate(actorQuquId[index], 901));
            int _maxHp = int.Parse(DateFile.instance.GetItemDate(actorQuquId[index], 902));
            // The fraction shown is the item's stored durability, fields 901 over 902. It is not
            // the battle HP pool.
            actorQuquHpText[index].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(_hp, _maxHp), _hp, _maxHp);
        }
        else
        {
            actorQuquName[index].text = "";
            actorQuquHpText[index].text = "";
        }
        // Empty slots show the blank item sprite. The icon name records the slot's current id,
        // including -99.
        actorQuquIcon[index].sprite = actorQuquId[index] >= 0 ? DateFile.instance.GetCricketImage(actorQuquId[index]) : GetSprites.instance.itemSprites[0];
        actorQuquIcon[index].name = "ActorQuqu,"+ actorQuquId[index];
    }

    //更新指定敌方魔卡数据
    private void UpdateEnemyQuquValue(int index)
    {
        enemyBattleQuquNameText[index].text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(enemyQuquId[index], 8)), DateFile.instance.GetItemDate(enemyQuquId[index], 0));
        enemyBattleQuquPower1Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 21).ToString();
        enemyBattleQuquPower2Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 22).ToString();
        enemyBattleQuquPower3Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 23).ToString();
        // Slots other than showQuquIndex show placeholder text from message 3 field 2 and keep the
        // cover on. ShowHideQuquImage reveals them when their round starts.
        if (index != showQuquIndex)
        {
            enemyQuquName[index].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[3][2]);
            hideQuquImage[index].SetActive(true);
        }
        else
        {
            enemyQuquName[index].text = enemyBattleQuquNameText[index].text;
            hideQuquImage[index].SetActive(false);
        }
        enemyQuquHp[index] = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 11);
        enemyQuquSp[index] = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 12);
        enemyQuquIcon[index].sprite = DateFile.instance.GetCricketImage(enemyQuquId[index]);
        enemyQuquIcon[index].name = "EnemyQuqu," + enemyQuquId[index];
        int _hp = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[index], 901));
        int _maxHp = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[index], 902));
        enemyQuquHpText[index].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(_hp, _maxHp), _hp, _maxHp);
    }

    //更新指定魔卡的数据
    private void UpdateQuquHp(int index)
    {
        // Caps each pool at its maximum and redraws the bars. The text turns from color 20003 to
        // 20010 below half. With a max of 30, 15 stays 20003 and 14 switches. This runs after
        // every hit, so it must not refill the pools.
        int _actorQuquMaxHp = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 11);
        int _actorQuquMaxSp = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 12);
        actorQuquHp[index] = Mathf.Min(actorQuquHp[index], _actorQuquMaxHp);
        actorQuquSp[index] = Mathf.Min(actorQuquSp[index], _actorQuquMaxSp);
        actorBattleQuquStrengthText[index].text = DateFile.instance.SetColoer(actorQuquHp[index] >= _actorQuquMaxHp * 50 / 100 ? 20003 : 20010, actorQuquHp[index].ToString());
        actorBattleQuquMagicText[index].text = DateFile.instance.SetColoer(actorQuquSp[index] >= _actorQuquMaxSp * 50 / 100 ? 20003 : 20010, actorQuquSp[index].ToString());
        actorBattleQuquStrengthBar[index].fillAmount = (float)actorQuquHp[index] / (float)_actorQuquMaxHp;
        actorBattleQuquMagicBar[index].fillAmount = (float)actorQuquSp[index] / (float)_actorQuquMaxSp;
        actorBattleQuquPower1Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 21).ToString();
        actorBattleQuquPower2Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 22).ToString();
        actorBattleQuquPower3Text[index].text = GetQuquWindow.instance.GetQuquDate(actorQuquId[index], 23).ToString();
        int _actorHp = int.Parse(DateFile.instance.GetItemDate(actorQuquId[index], 901));
        int _actorMaxHp = int.Parse(DateFile.instance.GetItemDate(actorQuquId[index], 902));
        actorQuquHpText[index].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(_actorHp, _actorMaxHp), _actorHp, _actorMaxHp);
        //敌方
        int _enemyQuquMaxHp = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 11);
        int _enemyQuquMaxSp = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 12);
        enemyQuquHp[index] = Mathf.Min(enemyQuquHp[index], _enemyQuquMaxHp);
        enemyQuquSp[index] = Mathf.Min(enemyQuquSp[index], _enemyQuquMaxSp);
        enemyBattleQuquStrengthText[index].text = DateFile.instance.SetColoer(enemyQuquHp[index] >= _enemyQuquMaxHp * 50 / 100 ? 20003 : 20010, enemyQuquHp[index].ToString());
        enemyBattleQuquMagicText[index].text = DateFile.instance.SetColoer(enemyQuquSp[index] >= _enemyQuquMaxSp * 50 / 100 ? 20003 : 20010, enemyQuquSp[index].ToString());
        enemyBattleQuquStrengthBar[index].fillAmount = (float)enemyQuquHp[index] / (float)_enemyQuquMaxHp;
        enemyBattleQuquMagicBar[index].fillAmount = (float)enemyQuquSp[index] / (float)_enemyQuquMaxSp;
        enemyBattleQuquPower1Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 21).ToString();
        enemyBattleQuquPower2Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 22).ToString();
        enemyBattleQuquPower3Text[index].text = GetQuquWindow.instance.GetQuquDate(enemyQuquId[index], 23).ToString();
        int _enemyHp = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[index], 901));
        int _enemyMaxHp = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[index], 902));
        enemyQuquHpText[index].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(_enemyHp, _enemyMaxHp), _enemyHp, _enemyMaxHp);
    }

    //魔卡战中，更新魔卡对战条
    public QuquPlace[] actorQuquCall;
    public QuquPlace[] enemyQuquCall;
    private int[] actorQuquCallTime;
    private int[] enemyQuquCallTime;
    private const int maxCallSpeed = 600;

    /// <summary>
    /// Runs each frame in phase 1. Each card's counter gains 1 to 5. When it reaches 600 plus 100
    /// times item field 8, the card plays a call and the counter restarts at 0 to 299. With field 8
    /// of 3 the threshold is 900. Empty player slots only reroll their counter.
    /// </summary>
    private void UpdateBattleQuquCall()
    {
        for (int i = 0; i < actorQuquCall.Length; i++)
        {
            if (actorQuquId[i] >= 0)
            {
                actorQuquCallTime[i] += UnityEngine.Random.Range(0, 5) + 1;
                if (actorQuquCallTime[i] >= maxCallSpeed + int.Parse(DateFile.instance.GetItemDate(actorQuquId[i], 8)) * 100)
                {
                    actorQuquCallTime[i] = UnityEngine.Random.Range(0, 300);
                    actorQuquCall[i].UpdateBattleQuquCall(actorQuquId[i]);
                    actorQuquCall[i].CallvolumeRest(0.6f, 0.6f);
                }
            }
            else
            {
                actorQuquCallTime[i] = UnityEngine.Random.Range(0, 300);
            }
        }
        // Enemy slots are never empty, so they are not checked.
        for (int i = 0; i < enemyQuquCall.Length; i++)
        {
            enemyQuquCallTime[i] += UnityEngine.Random.Range(0, 5) + 1;
            if (enemyQuquCallTime[i] >= maxCallSpeed + int.Parse(DateFile.instance.GetItemDate(enemyQuquId[i], 8)) * 100)
            {
                enemyQuquCallTime[i] = UnityEngine.Random.Range(0, 300);
                enemyQuquCall[i].UpdateBattleQuquCall(enemyQuquId[i]);
                enemyQuquCall[i].CallvolumeRest(0.6f, 0.6f);
            }
        }
    }

    //显示选择资源的身体
    private bool chooseBodyIsShow = false;
    public void ShowChooseBodyTyp()
    {
        // Acts as a toggle. A second press folds the chooser back instead of reopening it.
        if (chooseBodyIsShow)
        {
            CloseChooseBodyTyp();
        }
        else
        {
            // The player pays in the enemy's own resource when the enemy staked a resource.
            // Otherwise the payment is resource 5, in an amount equal to the enemy stake's worth.
            // An item worth 800 asks for 800 of resource 5.
            int _enemyBodyResourceTyp = enemyBodyTyp == 0 ? enemyBodyId : 5;
            int _enemyBodyResourceValue = enemyBodyWorth;
            int _tael = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[_enemyBodyResourceTyp];
            // With too little of that resource, the use button is disabled and the amount shows in
            // color 20010.
            if (_tael >= _enemyBodyResourceValue)
            {
                useResourceButton.interactable = true;
                needResourceText.text = DateFile.instance.resourceDate[_enemyBodyResourceTyp][1] + DateFile.instance.SetColoer((_enemyBodyResourceTyp != 6 ? (_enemyBodyResourceTyp != 5 ? 20003 : 20008) : 20007), "×" + enemyBodyWorth);
            }
            else
            {
                useResourceButton.interactable = false;
                needResourceText.text = DateFile.instance.resourceDate[_enemyBodyResourceTyp][1] + DateFile.instance.SetColoer(20010, "×" + enemyBodyWorth);
            }
            // Plays the paused size tween from SetTweener forward, to 280 × 120.
            chooseBodyWindow.DOPlayForward();
            chooseBodyIsShow = true;
        }
    }

    //关闭选择资源的身体
    public void CloseChooseBodyTyp()
    {
        // Plays the same tween backward, which collapses the chooser to zero height.
        chooseBodyWindow.DOPlayBackwards();
        chooseBodyIsShow = false;
    }

    //更新魔卡身体
    private void UpdateActorBody()
    {
        // Redraws the player's stake from actorBodyTyp and actorBodyId. The image tag and name
        // follow the same scheme as the enemy stake.
        switch (actorBodyTyp)
        {
            //资源
            case 0: actorBodyImage.tag = "ResourceIcon";
                actorBodyImage.name = "ResourceIcon," + actorBodyId;
                actorBodyImage.sprite = GetSprites.instance.makeResourceIcon[int.Parse(DateFile.instance.resourceDate[actorBodyId][98])];
                actorBodyNameText.text = DateFile.instance.resourceDate[actorBodyId][1] + DateFile.instance.SetColoer((actorBodyId != 6 ? (actorBodyId != 5 ? 20003 : 20008) : 20007), "×" + actorBodySize);
                break;
            //物品
            case 1: actorBodyImage.tag = "ActorItem";
                actorBodyImage.name = "ActorItemIcon," + actorBodyId;
                actorBodyImage.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(actorBodyId, 98))];
                actorBodyNameText.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(actorBodyId, 8)), DateFile.instance.GetItemDate(actorBodyId, 0));
                break;
            //门徒
            case 2: actorBodyImage.tag = "ShopBootyActor";
                actorBodyImage.name = "ActorIcon," + actorBodyId + "," + UnityEngine.Random.Range(0, ActorMenu.instance.GetActorTalk(actorBodyId).Count) + "," + (-999);
                actorBodyImage.GetComponent<Image>().sprite = GetSprites.instance.attSprites[0];
                actorBodyNameText.text = DateFile.instance.SetColoer(10003, DateFile.instance.GetActorName(actorBodyId, false, false));
                break;
            //未设置
            default: actorBodyId = -98;
                // Any other type, including -1, is the unchosen state. The id is set to -98 so
                // GetItemIcon returns the blank sprite.
                actorBodyImage.tag = "ActorItem";
                actorBodyImage.name = "ActorItemIcon," + actorBodyId;
                actorBodyImage.sprite = GetItemIcon(actorBodyId);
                actorBodyNameText.text = DateFile.instance.massageDate[8001][5].Split('|')[0];
                break;
        }
    }

    //使用资源
    public void SetUseResourceButton()
    {
        // A resource stake mirrors the enemy stake: the same resource kind and amount that
        // ShowChooseBodyTyp checked the player can afford.
        actorBodyTyp = 0;
        actorBodyId = enemyBodyTyp == 0 ? enemyBodyId : 5;
        actorBodySize = enemyBodyWorth;
        UpdateActorBody();
        CloseChooseBodyTyp();
        UpdateCanStartBattle();
    }

    //使用物品
    public void SetUseItemButton()
    {
        // Switches the item window to stake mode before GetItem builds the list, since GetItem
        // filters by getItemTyp.
        getItemTyp = 1;
        GetItem();
        itemWindow.transform.DOPlayForward();
        // Fades in every Graphic in the item window over 0.2 s while the slide tween plays.
        Component[] _components = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(1f, 0.2f, true);
            }
        }
        // The confirm button stays disabled until an item is picked. The handler that enables it
        // is not in this class.
        useItemButton.interactable = false;
        useItemButton.gameObject.SetActive(true);
        itemMask.SetActive(true);
        itemWindowIsShow = true;
        CloseChooseBodyTyp();
    }

    //使用门徒
    //获取符合条件的门徒列表
    public void SetUseActorButton()
    {
        // The list is rebuilt every time, so each opening shows current worth and team status.
        GetActor();
        acotrWindow.transform.DOPlayForward();
        Component[] _components = acotrWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(1f, 0.2f, true);
            }
        }
        useActorButton.interactable = false;
        useActorButton.gameObject.SetActive(true);
        itemMask.SetActive(true);
        CloseChooseBodyTyp();
    }

    //关闭门徒选择窗口
    public void CloseActorWindow()
    {
        // Reverses the slide and fades out. Unlike CloseItemWindow, no open flag is reset here.
        acotrWindow.transform.DOPlayBackwards();
        Component[] _components = acotrWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(0f, 0.2f, true);
            }
        }
        useActorButton.gameObject.SetActive(false);
        itemMask.SetActive(false);
    }

    //获取符合条件的门徒列表
    private void GetActor()
    {
        // Old entries are cleared first. Destroy takes effect at end of frame, so the new entries
        // exist alongside them until then.
        RemoveActor();
        int _mianActorId = DateFile.instance.MianActorID();
        List<int> _actorIdList = new List<int>();
        Dictionary<int, int> _actorWorthDictionary = new Dictionary<int, int>();
        // Family members other than the main actor are sorted by worth, highest first. The main
        // actor always heads the list.
        List<int> _actorList = new List<int>(DateFile.instance.GetFamily(true));
        foreach (int _actorId in _actorList)
        {
            if (_actorId != _mianActorId)
            {
                _actorWorthDictionary.Add(_actorId, DateFile.instance.GetActorWorth(_actorId));
            }
        }
        //排序
        List<KeyValuePair<int, int>> _actorWorthList = new List<KeyValuePair<int, int>>(_actorWorthDictionary);
        _actorWorthList.Sort(delegate (KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) { return s2.Value.CompareTo(s1.Value); });//降序
        _actorIdList.Add(_mianActorId);
        foreach (KeyValuePair<int, int> pair in _actorWorthList)
        {
            _actorIdList.Add(pair.Key);
        }
        for (int i = 0; i < _actorIdList.Count; i++)
        {
            int _actorId = _actorIdList[i];
            int _actorValue = DateFile.instance.GetActorWorth(_actorId);
            // The main actor is always offered. Others must be worth at least the enemy stake.
            if(_actorId == _mianActorId || _actorValue >= enemyBodyWorth)
            {
                GameObject _panel = Instantiate(actorIcon, Vector3.zero, Quaternion.identity);
                _panel.name = "Actor,"+ _actorId;
                _panel.transform.SetParent(actorHolder, false);
                // Every entry joins the holder's ToggleGroup, so only one actor can be selected at
                // a time.
                _panel.GetComponent<Toggle>().group = actorHolder.GetComponent<ToggleGroup>();
                if (DateFile.instance.acotrTeamDate.Contains(_actorId))
                {
                    _panel.transform.Find("IsInTeamIcon").gameObject.SetActive(true);
                }
                _panel.transform.Find("IsInBuildingIcon").gameObject.SetActive(DateFile.instance.ActorIsWorking(_actorId) != null);
                int _favourValue = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), _actorId);
                // The main actor, and any actor whose favor value is -1, show message 303 field 2
                // in color 20002 in place of a favor rating.
                _panel.transform.Find("ListActorFavorText").GetComponent<Text>().text = (_actorId == _mianActorId || _favourValue == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]) : ActorMenu.instance.Color5(_favourValue, true);
                _panel.transform.Find("ListActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(_actorId, false);
                _panel.transform.Find("SkillLevelText").GetComponent<Text>().text = _actorId != _mianActorId ? _actorValue.ToString() : DateFile.instance.massageDate[303][2];
                Transform _back = _panel.transform.Find("ListActorFaceHolder").Find("FaceMask").Find("MianActorFace");
                _back.GetComponent<ActorFace>().SetActorFace(_actorId, false);
            }
        }
    }

    //移除门徒列表
    private void RemoveActor()
    {
        // Destroy is deferred to the end of the frame, so childCount and the indexes stay stable
        // during this loop.
        for (int i = 0; i < actorHolder.childCount; i++)
        {
            Destroy(actorHolder.GetChild(i).gameObject);
        }
    }

    //设置已经选择的门徒ID
    private int setActorBodyId = 0;
    public void SetActorId(int id)
    {
        // Stores the selected actor and enables confirmation. SetActorBody commits it.
        setActorBodyId = id;
        useActorButton.interactable = true;
    }

    //确认已经选择的门徒ID
    public void SetActorBody()
    {
        // Actor stakes always have size 1. The id is whatever SetActorId last stored.
        actorBodyTyp = 2;
        actorBodyId = setActorBodyId;
        actorBodySize = 1;
        UpdateActorBody();
        CloseActorWindow();
        UpdateCanStartBattle();
    }

    //选择物品
    public void ChooseActorQuqu(int index)
    {
        // Card-slot mode. The slot index must be stored before the window opens, because SetItem
        // and RemoveItem write to it.
        choseItemIndex = index;                            //选择的物品   INDEX
        getItemTyp = 0;
        GetItem();
        itemWindow.transform.DOPlayForward();
        Component[] _components = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(1f, 0.2f, true);
            }
        }
        useItemButton.interactable = false;
        useItemButton.gameObject.SetActive(true);
        itemMask.SetActive(true);
        itemWindowIsShow = true;
    }

    //关闭物品窗口
    public bool itemWindowIsShow = false;                               //开放物品窗口
    /// <summary>
    /// itemWindowIsShow is public. Openers set it to true and this method clears it.
    /// </summary>
    public void CloseItemWindow()
    {
        itemWindow.transform.DOPlayBackwards();
        Component[] _components = itemWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(0f, 0.2f, true);
            }
        }
        useItemButton.gameObject.SetActive(false);
        itemMask.SetActive(false);
        itemWindowIsShow = false;
    }
    
    //获取物品
    private void GetItem()
    {
        // Candidates are the main actor's items, plus the grave item held in actor field 312 when
        // that field is above 0.
        RemoveItems();
        int _mianActorId = DateFile.instance.MianActorID();
        List<int> _itemKeysList = new List<int>(ActorMenu.instance.GetActorItems(_mianActorId, 0, false).Keys);
        int _graveItemId = int.Parse(DateFile.instance.GetActorDate(_mianActorId, 312, false));
        if (_graveItemId > 0)
        {
            _itemKeysList.Add(_graveItemId); //加入墓碑
        }
        for (int i = 0; i < _itemKeysList.Count; i++)
        {
            int _itemKey = _itemKeysList[i];
            bool _canAdd = false;
            // In card mode, an item already placed in any slot, including the one being edited, is
            // marked and left out of the list.
            if(getItemTyp == 0)
            {
                for (int j = 0; j < actorQuquId.Length; j++)
                {
                    if (actorQuquId[j] == _itemKey)
                    {
                        _canAdd = true;
                    }
                }
            }
            // Card mode lists cards (field 2001 equals 1) with durability field 901 above 0. Stake
            // mode lists items with field 906 equal to 1 and value field 904 at least the enemy
            // stake's worth. These must be either stackable (field 6 equals 1) or non-stacking
            // (field 6 equals 0) with durability left.
            if ((getItemTyp == 0 && !_canAdd && int.Parse(DateFile.instance.GetItemDate(_itemKey, 2001)) == 1 && int.Parse(DateFile.instance.GetItemDate(_itemKey, 901)) > 0) || 
                (getItemTyp == 1 && int.Parse(DateFile.instance.GetItemDate(_itemKey, 906)) == 1 && int.Parse(DateFile.instance.GetItemDate(_itemKey, 904)) >= enemyBodyWorth && (int.Parse(DateFile.instance.GetItemDate(_itemKey, 6)) == 1 || (int.Parse(DateFile.instance.GetItemDate(_itemKey, 6)) == 0 && int.Parse(DateFile.instance.GetItemDate(_itemKey, 901)) > 0))))
            {
                GameObject _panel = Instantiate(ActorMenu.instance.itemIconNoDrag, Vector3.zero, Quaternion.identity);
                _panel.name = "Item," + _itemKey;
                _panel.transform.SetParent(itemHolder, false);
                _panel.GetComponent<Toggle>().group = itemHolder.GetComponent<ToggleGroup>();
                Image _itemBackImage = _panel.transform.Find("ItemBack").GetComponent<Image>();
                _itemBackImage.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(_itemKey, 4))];
                _itemBackImage.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(_itemKey, 8)));
                // Stackable items show the count held. Others show durability as current over max.
                if (int.Parse(DateFile.instance.GetItemDate(_itemKey, 6)) > 0)
                {
                    _panel.transform.Find("ItemNumberText").GetComponent<Text>().text = "×"+ DateFile.instance.GetItemNumber(_mianActorId, _itemKey);
                }
                else
                {
                    int _durable = int.Parse(DateFile.instance.GetItemDate(_itemKey, 901));
                    int _maxDurable = int.Parse(DateFile.instance.GetItemDate(_itemKey, 902));
                    _panel.transform.Find("ItemNumberText").GetComponent<Text>().text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(_durable, _maxDurable), _durable, _maxDurable);
                }
                GameObject _itemIcon = _panel.transform.Find("ItemIcon").gameObject;
                _itemIcon.name = "ItemIcon," + _itemKey;
                _itemIcon.GetComponent<Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(_itemKey, 98))];
            }
        }
    }

    //移除物品窗口
    private void RemoveItems()
    {
        // Deferred Destroy keeps the child count steady for this loop.
        for (int i = 0; i < itemHolder.childCount; i++)
        {
            Destroy(itemHolder.GetChild(i).gameObject);
        }
    }

    //设置物品
    public void SetItem()
    {
        // Reads the id picked in the item list from ActorMenu.instance.choseItemId. In card mode
        // it goes into the chosen slot; otherwise it becomes a size-1 item stake.
        if (getItemTyp == 0)
        {
            actorQuquId[choseItemIndex] = ActorMenu.instance.choseItemId;                         //存储将作用的物品
            UpdateActorQuquValue(choseItemIndex);
            CloseItemWindow();
            UpdateCanStartBattle();
        }
        else
        {
            actorBodyTyp = 1;
            actorBodyId = ActorMenu.instance.choseItemId;
            actorBodySize = 1;
            UpdateActorBody();
            CloseItemWindow();
            UpdateCanStartBattle();
        }
    }

    //移除物品
    public void RemoveItem()
    {
        // Empties the slot back to -99, which disables the start button again through
        // UpdateCanStartBattle.
        actorQuquId[choseItemIndex] = -99;
        UpdateActorQuquValue(choseItemIndex);
        CloseItemWindow();
        UpdateCanStartBattle();
    }
    
    //根据ID获取指定物品ID的图标
    private Sprite GetItemIcon(int id)
    {
        // Any negative id, such as -98 or -99, gets the blank sprite without a table lookup.
        if (id < 0)
        {
            return GetSprites.instance.itemSprites[0];
        }
        Sprite _itemIcon = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(id, 98))];
        return _itemIcon;
    }

    //检测是否可以开始对战
    private void UpdateCanStartBattle()
    {
        // Despite its name, _havenNull stays true only when every slot holds a card id of 0 or
        // more. Start needs that and a chosen stake.
        bool _havenNull = true;
        for (int i = 0; i < actorQuquId.Length; i++)
        {
            if (actorQuquId[i] < 0)
            {
                _havenNull = false;
            }
        }
        startBattleButton.interactable = actorBodyTyp >= 0 && _havenNull;
    }

    //开始魔卡对战常规按钮
    public void StartBattleButton()
    {
        // The confirmation text comes from message 8002 at the stake type's index. Staking the
        // main actor uses index 3. Dialog id 515 is the start confirmation.
        int _btndex = (actorBodyTyp == 2 && actorBodyId == DateFile.instance.MianActorID() ? 3 : actorBodyTyp);
        YesOrNoWindow.instance.SetYesOrNoWindow(515, DateFile.instance.massageDate[8002][_btndex].Split('|')[0], DateFile.instance.massageDate[8002][_btndex].Split('|')[1]);
    }

    //隐藏魔卡图像
    private bool ShowHideQuquImage(int index)
    {
        // Returns true only when a cover was present and is being removed. The caller then waits 1
        // s before the round text. The name swaps to the real one when the 0.6 s shrink ends.
        if (hideQuquImage[index].activeSelf)
        {
            hideQuquImage[index].GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f, 1f), 0.6f).SetEase(Ease.InBack).OnComplete(
                delegate ()
                {
                    enemyQuquName[index].text = enemyBattleQuquNameText[index].text;
                    hideQuquImage[index].SetActive(false);
                });
            Component[] _components = hideQuquImage[index].GetComponentsInChildren<Component>();
            foreach (Component componen in _components)
            {
                if (componen is Graphic)
                {
                    (componen as Graphic).CrossFadeAlpha(0f, 0.6f, false);
                }
            }
            return true;
        }
        return false;
    }

    //魔卡对战开始
    private int winTurn = 0;
    public void StartQuquBattle()
    {
        // Phase 2 ends the idle calls and locks the setup. Card icons and the stake button are
        // disabled from here on.
        winTurn = 0;
        ququBattlePart = 2;
        startBattleWindow.SetActive(false);
        setBattleSpeedHolder.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            Component[] _components = ququBattleBack[i].GetComponentsInChildren<Component>();
            foreach (Component componen in _components)
            {
                if (componen is Graphic)
                {
                    (componen as Graphic).CrossFadeAlpha(1f, 0.5f, true);
                }
            }
        }
        for (int i = 0; i < battleValue.Length; i++)
        {
            nextButtonMask[i].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.5f), 0.5f);
        }
        for (int i = 0; i < actorQuquIcon.Length; i++)
        {
            actorQuquIcon[i].GetComponent<Button>().interactable = false;
        }
        actorBodyImage.GetComponent<Button>().interactable = false;
        // Staking another actor costs favor with that actor, equal to that actor's field 3.
        if (actorBodyTyp == 2 && actorBodyId != DateFile.instance.MianActorID())
        {
            DateFile.instance.ChangeFavor(actorBodyId, -int.Parse(DateFile.instance.GetActorDate(actorBodyId, 3, false)));
        }
        // Redraws all three rows so the bars match the pools at the moment the fight starts.
        UpdateQuquHp(0);
        UpdateQuquHp(1);
        UpdateQuquHp(2);
        ShowStartBattleState();
    }

    //首回合开始
    public void ShowStartBattleState()
    {
        // Picks how the round opens. 1 is an instant player win, 2 an instant enemy win, 0 a full
        // fight. Player wins outright if only the player's card has field 2002 set. Player also
        // wins on a field-8 lead of 6 or more, passing a roll of lead × 10 percent: a lead of 7
        // needs a roll below 70. The enemy is checked the same way second. With neither card's
        // field 2002 set, the round is a coin flip. Both set, with no lead roll passing, gives 0.
        int typ = 0;
        int something1 = int.Parse(DateFile.instance.GetItemDate(actorQuquId[ququBattleTurn], 8));
        int something2 = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[ququBattleTurn], 8));
        int specialAttribute1 = int.Parse(DateFile.instance.GetItemDate(actorQuquId[ququBattleTurn], 2002));
        int specialAttribute2 = int.Parse(DateFile.instance.GetItemDate(enemyQuquId[ququBattleTurn], 2002));
        //我方专属魔卡判定
        if (specialAttribute1 != 0 && specialAttribute2 == 0 || something1 > something2 && something1 - something2 >= 6 && UnityEngine.Random.Range(0, 100) < ((something1 - something2) * 10))
        {
            typ = 1;
        }
        //对方专属魔卡判定
        else if (specialAttribute2 != 0 && specialAttribute1 == 0 || something2 > something1 && something2 - something1 >= 6 && UnityEngine.Random.Range(0, 100) < ((something2 - something1) * 10))
        {
            typ = 2;
        }
        //无专属魔卡判定
        else if (specialAttribute1 == 0 && specialAttribute2 == 0)
        {
            // Neither card has a field-2002 value, so the round is decided 1 or 2 at random
            // without a fight.
            typ = 1 + UnityEngine.Random.Range(0, 2);
        }
        //先显示魔卡图像
        StartCoroutine(StartBattle(ShowHideQuquImage(ququBattleTurn) ? 1 : 0, typ));
    }

    //开始
    private IEnumerator StartBattle(float waitTime, int stateIndex)
    {
        // Waits out the cover reveal before anything else. The wait is scaled time.
        object _ocl = new WaitForSeconds(waitTime);
        yield return _ocl;
        // Timeline from this point: first round text at 1 s, second at 2 s, cards jump in at 3 s,
        // result text at 5 s, outcome at 6.5 s. The round texts pick their entry by ququBattleTurn
        // from '|' lists.
        float _displayTime = 1f;
        SetBattleStateText(DateFile.instance.massageDate[8003][0].Split('|')[ququBattleTurn], _displayTime, 2f);             //回合1
        _displayTime += 1f;
        SetBattleStateText(DateFile.instance.massageDate[8003][1].Split('|')[ququBattleTurn], _displayTime, 2f);             //回合2
        _displayTime += 1f;
        // The player card hops to 280, slides the stat panel in, then settles at 320. It calls
        // only if it is fighting or winning (stateIndex 0 or 1).
        actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(280f, 0f, 0f), 20f, 1, 0.1f, false).SetDelay(_displayTime).OnComplete(
            delegate ()
            {
                actorQuquName[ququBattleTurn].text = "";
                battleValue[ququBattleTurn].DOLocalMoveY(0f, 0.1f, false);
                actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(320f, 0f, 0f), 10f, 1, 0.05f, false).SetDelay(0.2f).OnComplete(
                    delegate ()
                    {
                        SetBattleStateText(DateFile.instance.massageDate[8003][2].Split('|')[0], 0f, 2f);
                        if (stateIndex == 0 || stateIndex == 1)
                        {
                            actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(actorQuquId[ququBattleTurn]);
                            actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                        }
                    });
            });
        // The enemy card hops to -280 and settles at -320. It calls only if it is fighting or
        // winning (stateIndex 0 or 2).
        enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-280f, 0f, 0f), 20f, 1, 0.1f, false).SetDelay(_displayTime).OnComplete(
            delegate ()
            {
                enemyQuquName[ququBattleTurn].text = "";
                enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-320f, 0f, 0f), 10f, 1, 0.05f, false).SetDelay(0.2f).OnComplete(
                    delegate ()
                    {
                        if (stateIndex == 0 || stateIndex == 2)
                        {
                            enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(enemyQuquId[ququBattleTurn]);
                            enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                        }
                    });
            });
        _displayTime += 2f;
        SetBattleStateText(DateFile.instance.massageDate[8003][3].Split('|')[stateIndex], _displayTime, 2f);                  //魔卡战开始
        _displayTime += 1.5f;
        // Only this final text carries an end code. 0 hands off to the fight loop in BattleState,
        // and 1 or 2 records a result.
        if(stateIndex == 0)
        {
            SetBattleStateText(DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[8003][2].Split('|')[1]), _displayTime, 2f, 0);         //魔卡战开始
        }
        else if(stateIndex == 1)
        {
            SetBattleStateText(DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[8003][4].Split('|')[0]), _displayTime, 3f, 1);         //决出胜负
        }
        else if(stateIndex == 2)
        {
            SetBattleStateText(DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[8003][4].Split('|')[1]), _displayTime, 3f, 2);         //决出胜负
        }
    }

    //显示状态文字
    private void SetBattleStateText(string text, float delay, float size, int endTyp = -1)
    {
        // Two-stage pop: from 0 up to size in 0.1 s after the delay, then settling at half size
        // over 0.4 s. The text is swapped in OnStart, so it changes only when its pop begins.
        battleStateText[ququBattleTurn].transform.DOScale(new Vector3(size, size, 1f), 0.1f).SetDelay(delay).SetEase(Ease.OutBack).OnStart(delegate ()
        {
            battleStateText[ququBattleTurn].text = text;
            battleStateText[ququBattleTurn].transform.localScale = new Vector3(0f, 0f, 1f);
        });
        battleStateText[ququBattleTurn].transform.DOScale(new Vector3(size / 2f, size / 2f, 1f), 0.4f).SetDelay(0.1f + delay).SetEase(Ease.OutBack);
        // The result step fires 0.5 s after the text appears. The default -1 means plain text with
        // no follow-up.
        StartCoroutine(BattleState(endTyp, 0.5f + delay));
    }

    //显示状态文字
    private IEnumerator BattleState(int endTyp, float waitTime)
    {
        // Code 0 shrinks the text after 0.8 s, uncovers the round and starts the fight loop. Codes
        // 1 and 2 end the round.
        object _ocl = new WaitForSeconds(waitTime);
        yield return _ocl;
        if (endTyp == 0)
        {
            battleStateText[ququBattleTurn].transform.DOScale(new Vector3(0f, 0f, 1f), 0.1f).SetDelay(0.8f).OnComplete(
             delegate ()
             {
                 nextButtonMask[ququBattleTurn].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 0.2f);
                 QuquBattleLoopStart(0.1f, 0.2f);
             });
        }
        else if (endTyp >= 1)
        {
            // Only player wins increase winTurn, and both outcomes update the player card's record
            // fields.
            if (endTyp == 1)
            {
                winTurn++;
                actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(actorQuquId[ququBattleTurn]);
                actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(1.6f, 0.6f);
                AddQuquBattleMassage(true);
            }
            else
            {
                enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(enemyQuquId[ququBattleTurn]);
                enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(1.6f, 0.6f);
                AddQuquBattleMassage(false);
            }
            // Stored for BattleNextPart. Only this round's next button is shown, which makes the
            // player confirm before moving on.
            battleEndTyp = endTyp;
            for (int j = 0; j < nextButton.Length; j++)
            {
                nextButton[j].gameObject.SetActive(j == ququBattleTurn);
            }
        }
    }

    //开始
    public void BattleNextPart()
    {
        // Ends early on a second win, or on a loss in round index 1 with no wins, which means two
        // losses. Otherwise play continues: a first-round loss or a 1-1 split goes to the third
        // round.
        nextButton[ququBattleTurn].gameObject.SetActive(false);
        if (battleEndTyp == 1)
        {
            if(winTurn >= 2)
            {
                BattleEndWindow(0);
                return;
            }
        }
        else
        {
            if(ququBattleTurn == 1 && winTurn == 0)
            {
                BattleEndWindow(1);
                return;
            }
        }
        // After the third round, two or more wins means victory (0). Anything else is defeat (1).
        // Tweens still running on this round's cards are killed before the index moves on.
        if (ququBattleTurn < 2)
        {
            actorQuqu[ququBattleTurn].DOKill(false);
            enemyQuqu[ququBattleTurn].DOKill(false);
            ququBattleTurn++;
            ShowStartBattleState();
        }
        else
        {
            if (winTurn >= 2)
            {
                BattleEndWindow(0);
            }
            else
            {
                BattleEndWindow(1);
            }
        }
    }

    //魔卡是否死亡检测
    private bool QuquIsDead()
    {
        // A card is out when its HP pool or SP pool reaches 0 or below, or when its stored
        // durability (field 901) does. The check is true when either side is out, and ShowDamage
        // decides the winner by which side was just hit.
        bool actorDead = actorQuquHp[ququBattleTurn] <= 0 || actorQuquSp[ququBattleTurn] <= 0 || int.Parse(DateFile.instance.GetItemDate(actorQuquId[ququBattleTurn], 901)) <= 0;
        bool enemyDead = enemyQuquHp[ququBattleTurn] <= 0 || enemyQuquSp[ququBattleTurn] <= 0 || int.Parse(DateFile.instance.GetItemDate(enemyQuquId[ququBattleTurn], 901)) <= 0;
        return (actorDead || enemyDead);
    }

    //添加魔卡对战信息
    private void AddQuquBattleMassage(bool win)
    {
        // The ids must be read at the current round index before anything else changes.
        int _actorQuquId = actorQuquId[ququBattleTurn];
        int _enemyQuquId = enemyQuquId[ququBattleTurn];
        if (win)
        {
            // A win is recorded, in card field 2006 plus score 502 worth 100 times the enemy's
            // field 8, only if the enemy's field 8 + 3 is at least the player's. A field 8 of 7
            // counts against 4 but not against 3.
            int _actorCricketLevel = int.Parse(DateFile.instance.GetItemDate(_actorQuquId, 8));
            int _enemyCricketLevel = int.Parse(DateFile.instance.GetItemDate(_enemyQuquId, 8));
            if (_enemyCricketLevel + 3 >= _actorCricketLevel)
            {
                DateFile.instance.itemsDate[_actorQuquId][2006] = (int.Parse(DateFile.instance.GetItemDate(_actorQuquId, 2006)) + 1).ToString();
                DateFile.instance.AddActorScore(502, _enemyCricketLevel * 100);
                // Fields 2010 and 2011 hold two card ids. _max is the higher card field 1 of the
                // pair, or 0 when 2010 is 0. Beating an enemy whose field 8 reaches _max
                // overwrites the pair with the enemy's fields 2002 and 2003.
                int _up1 = int.Parse(DateFile.instance.GetItemDate(_actorQuquId, 2010));
                int _up2 = int.Parse(DateFile.instance.GetItemDate(_actorQuquId, 2011));
                int _max = _up1 != 0 ? (int.Parse(DateFile.instance.cricketDate[_up1][1]) < int.Parse(DateFile.instance.cricketDate[_up2][1]) ? int.Parse(DateFile.instance.cricketDate[_up2][1]) : int.Parse(DateFile.instance.cricketDate[_up1][1])) : 0;
                if (_enemyCricketLevel >= _max)
                {
                    DateFile.instance.itemsDate[_actorQuquId][2010] = DateFile.instance.GetItemDate(_enemyQuquId, 2002);
                    DateFile.instance.itemsDate[_actorQuquId][2011] = DateFile.instance.GetItemDate(_enemyQuquId, 2003);
                }
            } 
        }
        else
        {
            // A loss counts in card field 2009, whatever the levels.
            DateFile.instance.itemsDate[_actorQuquId][2009] = (int.Parse(DateFile.instance.GetItemDate(_actorQuquId, 2009)) + 1).ToString();
        }
    }
    
    //魔卡对战开始
    private void QuquBattleLoopStart(float jumpSpeed, float delay)
    {
        // Opening clash of each exchange. The side with the higher card value 21 drains that much
        // SP from the other. That side attacks first with 80% chance, and a tie is a coin flip.
        // The chain stops here if the clash knocks a card out.
        actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(450f, 0f, 0f), 20f, 1, jumpSpeed, false).SetDelay(delay);
        enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-450f, 0f, 0f), 20f, 1, jumpSpeed, false).SetDelay(delay).OnComplete(
                delegate ()
                {
                    actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(actorQuquId[ququBattleTurn]);
                    actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                    enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(enemyQuquId[ququBattleTurn]);
                    enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                    int _actorQuquDamage = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 21);  //攻击数据
                    int _enemyQuquDamage = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 21);
                    int _newTurn = 0;
                    if (_actorQuquDamage > _enemyQuquDamage)
                    {
                        ShowDamage(true, false, 2, _actorQuquDamage, 0.6f, false, false, false, false, false);
                        _newTurn = (UnityEngine.Random.Range(0, 100) >= 80 ? 2 : 1);
                    }
                    else if (_enemyQuquDamage > _actorQuquDamage)
                    {
                        ShowDamage(false, true, 2, _enemyQuquDamage, 0.6f, false, false, false, false, false);
                        _newTurn = (UnityEngine.Random.Range(0, 100) >= 80 ? 1 : 2);
                    }
                    else
                    {
                        _newTurn = 1 + UnityEngine.Random.Range(0, 2);
                    }
                    if (!QuquIsDead())
                    {
                        QuquAttack(1f, _newTurn, false);
                    }
                });
    }

    //魔卡对战攻击
    private void QuquAttack(float baseDelay, int attacker, bool newTurn)
    {
        // Both cards hop toward each other, but only the chosen attacker's tween continues into
        // QuquBaseAttacke. newTurn is false, so the other side gets the reply strike.
        actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(330f, 0f, 0f), 20f, 1, attacker != 1 ? 0.01f : 0.02f, false).SetDelay(1f + baseDelay).OnComplete(
                 delegate ()
                 {
                     if (attacker == 1)
                     {
                         QuquBaseAttacke(1, newTurn);
                     }
                 });
        enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-330f, 0f, 0f), 20f, 1, attacker != 1 ? 0.02f : 0.01f, false).SetDelay(1f + baseDelay).OnComplete(
                 delegate ()
                 {
                     if (attacker == 2)
                     {
                         QuquBaseAttacke(2, newTurn);
                     }
                 });
    }

    //攻击
    private void QuquBaseAttacke(int attacker, bool newTurn)
    {
        // One HP strike. Damage is attacker value 23, plus value 32 on a crit that rolls under
        // value 31. The defender blocks with chance value 33, taking away value 34 but never going
        // below 0. Example: 10 + 5 for a crit, blocked by 8, deals 7. The defender may also
        // counter with chance value 35, which adds 0.4 s.
        bool _cHit = false;
        bool _def = false;
        bool _reAttack = false;
        float _delay = 0.4f;
        //己方魔卡攻击 -> 
        if (attacker == 1)
        {
            // These are the player card's values. The enemy card supplies the block and counter
            // chances.
            int _actorQuquDamage = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 23);                 //攻击力
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 31))//暴击率
            {
                _cHit = true;
                _actorQuquDamage += GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 32);        //暴击伤害
            }
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 33))//敌方魔卡使用防弹机制
            {
                _def = true;
                _actorQuquDamage = Mathf.Max(0, _actorQuquDamage - GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 34));//重置受伤害 - 防弹强度
            }
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 35))//敌方魔卡使用反击机制
            {
                _delay += 0.4f;
                _reAttack = true;
            }
            // The attacker's lunge to 605 lands the hit. ShowDamage always receives 22 as the
            // first counter stat.
            actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(605f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay).OnComplete(
                 delegate ()
                 {
                     ShowDamage(true, false, 1, _actorQuquDamage, 0.1f, _cHit, _def, _reAttack, false, newTurn, 0, 22);
                 });
        }
        //敌方魔卡攻击
        else
        {
            // Same roll with the roles reversed: enemy attack values against the player card's
            // block and counter values.
            int _enemyQuquDamage = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 23);                 //攻击力
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 31)) //暴击率
            {
                _cHit = true;
                _enemyQuquDamage += GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 32);           //暴击伤害
            }
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 33))    //己方魔卡使用防弹机制
            {
                _def = true;
                _enemyQuquDamage = Mathf.Max(0, _enemyQuquDamage - GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 34));    //重置受伤害 - 防弹强度
            }
            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 35))    //己方魔卡使用反击机制
            {
                _delay += 0.4f;
                _reAttack = true;
            }
            enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-605f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay).OnComplete(
                 delegate ()
                 {
                     ShowDamage(false, true, 1, _enemyQuquDamage, 0.1f, _cHit, _def, _reAttack, false, newTurn, 0, 22);
                 });
        }
    }

    //显示伤害
    //-attacker 华丽冲撞目标
    //-defer 先手/后手
    //-typ 1 = 消耗HP 2 = 消耗SP
    //-damage 伤害数值
    //-cHit 绝对伤害
    //-def 保全伤害
    //-reAttack 对手反击
    private void ShowDamage(bool attacker, bool defer, int typ, int damage, float delay, bool cHit, bool def, bool reAttack, bool isReAttack, bool newTurn, int reAttackTutn = 0, int reAttackTyp = 0)
    {
        // defer selects the card that is hit: true means the player card, false the enemy card.
        // attacker records who began the exchange. typ 1 takes HP and typ 2 takes SP. newTurn
        // false means the other side still replies. Counters recurse into this method with
        // isReAttack true and the stat alternating between 22 and 23. Once a hit triggers no
        // counter, the initiator resets and either the other side strikes or a new clash begins.
        bool _cHit = false;
        bool _def = false;
        float _size = (cHit ? 2.4f : 1.8f);
        float _delay = delay;
        string _damageText = "";
        Color _textColor = new Color(1f, 1f, 1f, 1f);
        switch (typ)
        {
            //HP
            case 1:
                // Player card takes the hit. A crit or a counter hit also drains SP equal to the
                // enemy's value 21, which a block reduces by the player card's value 34.
                if (defer)
                {
                    int _actorQuquSPAttackDamage = 0;   //对ACTOR魔卡 MP造成伤害
                    if (cHit || isReAttack)
                    {
                        _actorQuquSPAttackDamage = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 21); //防反时 SP造成伤害+ 
                    }
                    if (def)
                    {
                        _actorQuquSPAttackDamage = Mathf.Max(0, _actorQuquSPAttackDamage - GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 34));
                        _textColor = new Color(1f, 0.78431374f, 0f, 1f);
                    }
                    else if (cHit)
                    {
                        enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(enemyQuquId[ququBattleTurn]);
                        enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                        // An unblocked crit can wound the player card. On a roll under the enemy's
                        // value 31 + 36, durability drops by 1. A second roll against the same
                        // chance adds an injury.
                        int _attackAttakce = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 31) + GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 36); //敌方魔卡触发会心一击导致 我方魔卡受伤
                        if (UnityEngine.Random.Range(0, 100) < _attackAttakce)
                        {
                            DateFile.instance.ChangeItemHp(DateFile.instance.MianActorID(), actorQuquId[ququBattleTurn], -1);
                            if (UnityEngine.Random.Range(0, 100) < _attackAttakce)
                            {
                                GetQuquWindow.instance.QuquAddInjurys(actorQuquId[ququBattleTurn]);
                            }
                        }
                        _textColor = new Color(1f, 0f, 0f, 1f);
                    }
                    //HP伤害
                    actorQuquHp[ququBattleTurn] -= damage;
                    // The damage text uses the HP and SP labels from message 8004 field 0.
                    _damageText = DateFile.instance.massageDate[8004][0].Split('|')[0] + "-" + damage;
                    //SP伤害
                    if (_actorQuquSPAttackDamage > 0)
                    {
                        actorQuquSp[ququBattleTurn] -= _actorQuquSPAttackDamage;
                        _damageText += "\n" + DateFile.instance.massageDate[8004][0].Split('|')[1] + "-" + _actorQuquSPAttackDamage;
                    }
                    // If a card is out, all of this round's motion stops. The round is then forced
                    // to end as an enemy win, code 2, since the player card was hit.
                    if (QuquIsDead())//魔卡死亡检测
                    {
                        actorQuqu[ququBattleTurn].DOKill();
                        enemyQuqu[ququBattleTurn].DOKill();
                        battleStateText[ququBattleTurn].text = "";
                        nextButtonMask[ququBattleTurn].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.5f), 1f).OnComplete(
                             delegate ()
                             {
                                 SetBattleStateText(DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[8003][4].Split('|')[1]), 0.4f, 3f, 2);
                             });
                    }
                    else
                    {
                        // A blocked hit makes the card recoil 20 units and return. The 0.6 s is
                        // added to the follow-up timing.
                        if (def)
                        {
                            actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(actorQuquId[ququBattleTurn]);
                            actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                            actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(actorQuqu[ququBattleTurn].localPosition.x - 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(delay).OnComplete(
                                 delegate ()
                                 {
                                     actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(actorQuqu[ququBattleTurn].localPosition.x + 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(0.4f);
                                 });
                            _delay += 0.6f;
                        }
                        if (reAttack)
                        {
                            // Counter damage uses the stat named by reAttackTyp. Another counter
                            // follows with chance equal to the enemy's value 35 minus 5 ×
                            // reAttackTutn. With value 35 at 30 and reAttackTutn at 0, the chance
                            // is 30%.
                            int _enemyQuquDamage = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], reAttackTyp);                 //攻击力
                            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 31)) //暴击率
                            {
                                _cHit = true;
                                _enemyQuquDamage += GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 32);           //暴击伤害
                            }
                            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 33))    //敌方魔卡使用防弹机制
                            {
                                _def = true;
                                _enemyQuquDamage = Mathf.Max(0, _enemyQuquDamage - GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 34));    //重置受伤害 - 防弹强度
                            }
                            //检测连攻机制
                            bool atkTwice = false;
                            int reAtkLimit = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 35) - reAttackTutn * 5;
                            if (UnityEngine.Random.Range(0, 100) < reAtkLimit)
                            {
                                atkTwice = true;
                            }
                            actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(actorQuqu[ququBattleTurn].localPosition.x + 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 0.6f).OnComplete(
                                 delegate ()
                                 {
                                     // The counter lands on the enemy card (defer false). The
                                     // 22/23 swap makes the next counter in the chain use the
                                     // other stat.
                                     ShowDamage(attacker, false, 1, _enemyQuquDamage, 0.1f, _cHit, _def, atkTwice, true, false, reAttackTutn++, reAttackTyp != 22 ? 22 : 23);
                                     if (!QuquIsDead())
                                     {
                                         actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(actorQuqu[ququBattleTurn].localPosition.x - 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(0.4f);
                                     }
                                 });
                        }
                        else
                        {
                            // End of the exchange. The initiator hops back to its ready spot. With
                            // newTurn it starts a new clash; otherwise the other side strikes with
                            // newTurn true.
                            if (attacker)
                            {
                                actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(330f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 1.4f).OnComplete(
                                     delegate ()
                                     {
                                         if (newTurn)
                                         {
                                             QuquBattleLoopStart(0.02f, 0.6f);
                                         }
                                         else
                                         {
                                             QuquBaseAttacke(2, true);
                                         }
                                     });
                            }
                            else
                            {
                                enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-330f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 1.4f).OnComplete(
                                     delegate ()
                                     {
                                         if (newTurn)
                                         {
                                             QuquBattleLoopStart(0.02f, 0.6f);
                                         }
                                         else
                                         {
                                             QuquBaseAttacke(1, true);
                                         }
                                     });
                            }
                        }
                    }
                }
                else
                {
                    // Mirror of the branch above with the enemy card taking the hit. Crit drain,
                    // wound and injury rolls use the player card's values. A knockout here ends
                    // the round as a player win, code 1.
                    int _enemyQuquSPAttackDamage = 0;
                    if (cHit || isReAttack)
                    {
                        _enemyQuquSPAttackDamage = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 21);
                    }
                    if (def)
                    {
                        _enemyQuquSPAttackDamage = Mathf.Max(0, _enemyQuquSPAttackDamage - GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 34));
                        _textColor = new Color(1f, 0.78431374f, 0f, 1f);
                    }
                    else if (cHit)
                    {
                        actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(actorQuquId[ququBattleTurn]);
                        actorQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                        int _attackAttakce = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 31) + GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 36);
                        if(UnityEngine.Random.Range(0, 100) < _attackAttakce)
                        {
                            DateFile.instance.ChangeItemHp(0, enemyQuquId[ququBattleTurn], -1);
                            if (UnityEngine.Random.Range(0, 100) < _attackAttakce)
                            {
                                GetQuquWindow.instance.QuquAddInjurys(enemyQuquId[ququBattleTurn]);
                            }
                        }
                        _textColor = new Color(1f, 0f, 0f, 1f);
                    }
                    enemyQuquHp[ququBattleTurn] -= damage;
                    _damageText = DateFile.instance.massageDate[8004][0].Split('|')[0] + "-" + damage;
                    if (_enemyQuquSPAttackDamage > 0)
                    {
                        enemyQuquSp[ququBattleTurn] -= _enemyQuquSPAttackDamage;
                        _damageText += "\n" + DateFile.instance.massageDate[8004][0].Split('|')[1] + "-" + _enemyQuquSPAttackDamage;
                    }
                    if (QuquIsDead())
                    {
                        actorQuqu[ququBattleTurn].DOKill();
                        enemyQuqu[ququBattleTurn].DOKill();
                        battleStateText[ququBattleTurn].text = "";
                        nextButtonMask[ququBattleTurn].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.5f), 1f).OnComplete(
                             delegate ()
                             {
                                 SetBattleStateText(DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[8003][4].Split('|')[0]), 0.4f, 3f, 1);
                             });
                    }
                    else
                    {
                        if (def)
                        {
                            enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().UpdateBattleQuquCall(enemyQuquId[ququBattleTurn]);
                            enemyQuqu[ququBattleTurn].GetComponent<QuquPlace>().CallvolumeRest(0.8f, 0.2f);
                            enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(enemyQuqu[ququBattleTurn].localPosition.x + 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(delay).OnComplete(
                                 delegate ()
                                 {
                                     enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(enemyQuqu[ququBattleTurn].localPosition.x - 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(0.4f);
                                 });
                            _delay += 0.6f;
                        }
                        if (reAttack)
                        {
                            int _actorQuquDamage = GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], reAttackTyp);                 //攻击力
                            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 31)) //暴击率
                            {
                                _cHit = true;
                                _actorQuquDamage += GetQuquWindow.instance.GetQuquDate(enemyQuquId[ququBattleTurn], 32);           //暴击伤害
                            }
                            if (UnityEngine.Random.Range(0, 100) < GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 33))    //敌方魔卡使用防弹机制
                            {
                                _def = true;
                                _actorQuquDamage = Mathf.Max(0, _actorQuquDamage - GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 34));    //重置受伤害 - 防弹强度
                            }
                            //检测连攻机制
                            bool atkTwice = false;
                            int reAtkLimit = GetQuquWindow.instance.GetQuquDate(actorQuquId[ququBattleTurn], 35) - reAttackTutn * 5;
                            if (UnityEngine.Random.Range(0, 100) < reAtkLimit)
                            {
                                atkTwice = true;
                            }
                            enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(enemyQuqu[ququBattleTurn].localPosition.x - 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 0.6f).OnComplete(
                                 delegate ()
                                 {
                                     ShowDamage(attacker, true, 1, _actorQuquDamage, 0.1f, _cHit, _def, atkTwice, true, false, reAttackTutn++, reAttackTyp != 22 ? 22 : 23);
                                     if (!QuquIsDead())
                                     {
                                         enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(enemyQuqu[ququBattleTurn].localPosition.x + 20f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(0.4f);
                                     }
                                 });
                        }
                        else
                        {
                            if (attacker)
                            {
                                actorQuqu[ququBattleTurn].DOLocalJump(new Vector3(330f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 1.4f).OnComplete(
                                     delegate ()
                                     {
                                         if (newTurn)
                                         {
                                             QuquBattleLoopStart(0.02f, 0.6f);
                                         }
                                         else
                                         {
                                             QuquBaseAttacke(2, true);
                                         }
                                     });
                            }
                            else
                            {
                                enemyQuqu[ququBattleTurn].DOLocalJump(new Vector3(-330f, 0f, 0f), 20f, 1, 0.01f, false).SetDelay(_delay + 1.4f).OnComplete(
                                     delegate ()
                                     {
                                         if (newTurn)
                                         {
                                             QuquBattleLoopStart(0.02f, 0.6f);
                                         }
                                         else
                                         {
                                             QuquBaseAttacke(1, true);
                                         }
                                     });
                            }
                        }
                    }
                }
                break;
            //SP
            case 2:
                // SP damage comes only from the opening clash. It has no crit, block or counter,
                // and ends the round if the hit card is knocked out.
                if (defer)
                {
                    actorQuquSp[ququBattleTurn] -= damage;
                    _damageText = DateFile.instance.massageDate[8004][0].Split('|')[1] + "-" + damage;
                    if (QuquIsDead())//魔卡死亡检测
                    {
                        actorQuqu[ququBattleTurn].DOKill();
                        enemyQuqu[ququBattleTurn].DOKill();
                        battleStateText[ququBattleTurn].text = "";
                        nextButtonMask[ququBattleTurn].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.5f), 1f).OnComplete(
                             delegate ()
                             {
                                 SetBattleStateText(DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[8003][4].Split('|')[1]), 0.4f, 3f, 2);
                             });
                    }
                }
                else
                {
                    enemyQuquSp[ququBattleTurn] -= damage;
                    _damageText = DateFile.instance.massageDate[8004][0].Split('|')[1] + "-" + damage;
                    if (QuquIsDead())//魔卡死亡检测
                    {
                        actorQuqu[ququBattleTurn].DOKill();
                        enemyQuqu[ququBattleTurn].DOKill();
                        battleStateText[ququBattleTurn].text = "";
                        nextButtonMask[ququBattleTurn].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.5f), 1f).OnComplete(
                             delegate ()
                             {
                                 SetBattleStateText(DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[8003][4].Split('|')[0]), 0.4f, 3f, 1);
                             });
                    }
                }
                break;
        }
        // The popup goes on the side that was hit. Crits use size 2.4 and other hits 1.8.
        Damage(defer, _size, delay, _damageText, _textColor);
    }
    
    //伤害显示动画
    private void Damage(bool isActor, float size, float delay, string damageText, Color textColor)
    {
        //抖动动画
        float _newSize = size / 2f - 0.2f;
        // Killing earlier tweens lets a fast follow-up hit restart the popup cleanly. The text
        // pops to size, settles at half size less 0.2 (1.0 for a crit, 0.7 otherwise), rises to y
        // 60, and fades from 1.5 s. Resetting the color in OnStart restores the alpha that the
        // previous fade removed.
        if (isActor) 
        {
            actorQuquDamageText[ququBattleTurn].DOKill();
            ((actorQuquIcon[ququBattleTurn]).transform).DOShakePosition(0.1f, 20f, 10, 90f, false, true).SetDelay(0.01f + delay).OnComplete(RestBattlerPosition);
            actorQuquDamageText[ququBattleTurn].transform.DOScale(new Vector3(size, size, 1f), 0.1f).SetDelay(delay).SetEase(Ease.OutBack).OnStart(delegate ()
            {
                actorQuquDamageText[ququBattleTurn].color = textColor;
                actorQuquDamageText[ququBattleTurn].transform.localScale = new Vector3(0f, 0f, 1f);
                actorQuquDamageText[ququBattleTurn].transform.localPosition = new Vector3(0f, 0f, 0f);
                actorQuquDamageText[ququBattleTurn].text = damageText;
            });
            actorQuquDamageText[ququBattleTurn].transform.DOScale(new Vector3(_newSize, _newSize, 1f), 0.4f).SetDelay(0.1f + delay).SetEase(Ease.OutBack);
            actorQuquDamageText[ququBattleTurn].transform.DOLocalMoveY(60f, 1.4f).SetDelay(0.4f + delay);
            actorQuquDamageText[ququBattleTurn].DOFade(0f, 0.3f).SetDelay(1.5f + delay);
        }
        else
        {
            enemyQuquDamageText[ququBattleTurn].DOKill();
            ((enemyQuquIcon[ququBattleTurn]).transform).DOShakePosition(0.1f, 20f, 10, 90f, false, true).SetDelay(0.01f + delay).OnComplete(RestBattlerPosition);
            enemyQuquDamageText[ququBattleTurn].transform.DOScale(new Vector3(size, size, 1f), 0.1f).SetDelay(delay).SetEase(Ease.OutBack).OnStart(delegate ()
            {
                enemyQuquDamageText[ququBattleTurn].color = textColor;
                enemyQuquDamageText[ququBattleTurn].transform.localScale = new Vector3(0f, 0f, 1f);
                enemyQuquDamageText[ququBattleTurn].transform.localPosition = new Vector3(0f, 0f, 0f);
                enemyQuquDamageText[ququBattleTurn].text = damageText;
            });
            enemyQuquDamageText[ququBattleTurn].transform.DOScale(new Vector3(_newSize, _newSize, 1f), 0.4f).SetDelay(0.1f + delay).SetEase(Ease.OutBack);
            enemyQuquDamageText[ququBattleTurn].transform.DOLocalMoveY(60f, 1.4f).SetDelay(0.4f + delay);
            enemyQuquDamageText[ququBattleTurn].DOFade(0f, 0.3f).SetDelay(1.5f + delay);
        }
        // Redraws the bars right after the pools change, before the popup animation has played.
        UpdateQuquHp(ququBattleTurn);
    }

    //回合结束恢复位置
    private void RestBattlerPosition()
    {
        // The shake can leave icons off center, so both are snapped back to the origin.
        actorQuquIcon[ququBattleTurn].transform.localPosition = new Vector3(0f, 0f, 0f);
        enemyQuquIcon[ququBattleTurn].transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    //战斗结束对话框
    private void BattleEndWindow(int typ)
    {
        // typ 0 is victory and 1 is defeat. Both the title from message 8004 field 1 and the
        // sprite are picked by that index. The window zooms from the scale-5 state set earlier.
        battleEndBodyText.text = "";
        battleEndBodyName.text = DateFile.instance.massageDate[8004][1].Split('|')[typ];
        battleEndTypImage.sprite = GetSprites.instance.battleEndTypImage[typ];
        battleEndWindow.SetActive(true);
        battleEndWindow.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f).SetEase(Ease.OutQuad);
        Component[] _components = battleEndWindow.GetComponentsInChildren<Component>();
        foreach (Component componen in _components)
        {
            if (componen is Graphic)
            {
                (componen as Graphic).CrossFadeAlpha(1f, 0.25f, true);
            }
        }
        StartCoroutine(QuquBattleWin(0.25f, typ));
    }

    //动作全部完成之后
    private int battleEndTyp = 0;
    /// <summary>
    /// Settlement runs after the 0.25 s zoom. battleEndTyp is the last round's code from
    /// BattleState and is not used here.
    /// </summary>
    private IEnumerator QuquBattleWin(float waitTime, int typ)
    {
        object _ocl = new WaitForSeconds(waitTime);
        yield return _ocl;
        int _actorId = DateFile.instance.MianActorID();
        // On victory against a real opponent (field 1 of 0), resources or the item move from that
        // opponent to the main actor. Table stakes are created for the player instead.
        if (typ == 0)
        {
            battleEndBodyText.text = enemyBodyNameText.text;
            int _cricketStartLevel = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][1]);
            if (_cricketStartLevel == 0)
            {
                switch (enemyBodyTyp)
                {
                    case 0: UIDate.instance.ChangeResource(ququBattleEnemyId, enemyBodyId, -enemyBodySize);
                        UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), enemyBodyId, enemyBodySize);
                        break;
                    case 1: DateFile.instance.ChangeTwoActorItem(ququBattleEnemyId, _actorId, enemyBodyId);
                        break;
                }
            }
            else
            {
                switch (enemyBodyTyp)
                {
                    case 0: UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), enemyBodyId, enemyBodySize);
                        break;
                    case 1:
                        // A non-stacking prize becomes a new item from its base id in field 999,
                        // with every field copied. Stackable prizes are given as they are.
                        if(int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 6)) == 0)
                        {
                            int newItemId = DateFile.instance.MakeNewItem(int.Parse(DateFile.instance.GetItemDate(enemyBodyId, 999)));
                            List<int> itemKeysList = new List<int>(DateFile.instance.itemsDate[enemyBodyId].Keys);
                            for (int i = 0; i < itemKeysList.Count; i++)
                            {
                                int itemKey = itemKeysList[i];
                                DateFile.instance.itemsDate[newItemId][itemKey] = DateFile.instance.itemsDate[enemyBodyId][itemKey];
                            }
                            DateFile.instance.GetItem(DateFile.instance.MianActorID(), newItemId, 1, false);
                        }
                        else
                        {
                            DateFile.instance.GetItem(DateFile.instance.MianActorID(), enemyBodyId, 1, true);
                        }
                        break;
                    // A cached stake actor id of -99 goes through MakeOldActor with mode 0. Any
                    // other id is added directly with mode 4.
                    case 2: if(bodyActorId == -99)
                        {
                            DateFile.instance.GetActor(new List<int>() { DateFile.instance.MakeOldActor(bodyActorId) }, 0);
                        }
                        else
                        {
                            DateFile.instance.GetActor(new List<int>() { bodyActorId }, 4);
                        }
                        break;
                }
            }
            // The victory event uses field 6 in the same "type&param" form as the loss event in
            // field 7.
            string[] _massageArray = DateFile.instance.cricketBattleDate[ququBattleId][6].Split('&');
            int _eventTyp = int.Parse(_massageArray[0]);
            if (_eventTyp != 0)
            {
                if (_massageArray.Length > 1)
                {
                    int _param = int.Parse(_massageArray[1]);
                    switch (_param)
                    {
                        case 1: DateFile.instance.SetEvent(new int[] { 0, ququBattleEnemyId, _eventTyp, ququBattleEnemyId }, true, true); break;
                    }
                }
                else
                {
                    DateFile.instance.SetEvent(new int[] { 0, -1, _eventTyp }, true, true);
                }
            }
        }
        else
        {
            // On defeat against a real opponent, the player's resource or item goes to that
            // opponent. Otherwise the stake is deducted, lost, or removed.
            battleEndBodyText.text = actorBodyNameText.text;
            int _cricketStartLevel = int.Parse(DateFile.instance.cricketBattleDate[ququBattleId][1]);
            if (_cricketStartLevel == 0)
            {
                switch (actorBodyTyp)
                {
                    case 0: UIDate.instance.ChangeResource(ququBattleEnemyId, actorBodyId, actorBodySize);
                        UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), actorBodyId, -actorBodySize);
                        break;
                    case 1: DateFile.instance.ChangeTwoActorItem(_actorId, ququBattleEnemyId, actorBodyId);
                        break;
                }
            }
            else
            {
                switch (actorBodyTyp)
                {
                    case 0: UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), actorBodyId, -actorBodySize);
                        break;
                    case 1: DateFile.instance.LoseItem(DateFile.instance.MianActorID(), actorBodyId, 1);
                        break;
                    case 2: DateFile.instance.RemoveActor(new List<int> { actorBodyId }, false);
                        break;
                }
            }
            string[] _massageArray = DateFile.instance.cricketBattleDate[ququBattleId][7].Split('&');
            int _eventTyp = int.Parse(_massageArray[0]);
            if (_eventTyp != 0)
            {
                if (_massageArray.Length > 1)
                {
                    int _param = int.Parse(_massageArray[1]);
                    switch (_param)
                    {
                        case 1: DateFile.instance.SetEvent(new int[] { 0, ququBattleEnemyId, _eventTyp, ququBattleEnemyId }, true, true); break;
                    }
                }
                else
                {
                    DateFile.instance.SetEvent(new int[] { 0, -1, _eventTyp }, true, true);
                }
            }
        }
        // The close button appears only after settlement is done, so closing cannot cut it short.
        closeBattleButton.SetActive(true);
    }
}
