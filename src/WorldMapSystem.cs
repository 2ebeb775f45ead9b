/*
 * Runs the world map screen. It lays out the current part's places as a square grid of tiles,
 * keeps the player icon and selection marker parented to tile images, and scrolls the tile holder
 * so the player's tile comes into view. A step inside a part goes through MoveToChoosePlace,
 * MoveToPlace and the delayed PlayerMoveDone coroutine, which charges time and resources and fires
 * place events. A move to another part or world goes through MoveToMap, an optional confirmation
 * dialog, StartMoveToNewMap, the MapMoveing travel coroutine and StartMove, which rebuilds the
 * grid. The s-prefixed fields carry a pending inter-map move across that dialog, the choose fields
 * hold the selected tile behind the place menu, actor list and work window, and the DateFile flags
 * doMapMoveing and playerMoveing make new move requests return early while one is running; the
 * component also runs timed work, manpower jobs, healing, path markers and keyboard movement
 * polled in Update.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//世界地图系统
public class WorldMapSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other components reach the map through this static field, so it refers to
    /// whichever instance woke last.
    /// </summary>
    public static WorldMapSystem instance;
    public Transform worldMapSystemHolder;//世界地图系统的整体窗口
    public Transform worldMapView;//地图窗口
    public Transform worldMapPlaceHolder;//地图地点整体
    public GameObject worldMapPlayer;//玩家地图图标
    public GameObject mianPlaceImage;//玩家当前地点图标
    public GameObject xxEnemyFace;
    /// <summary>
    /// Scratch holder offset written only by GetActorXY and read by MoveToPlace, RestMapView and
    /// the story openers, so each reader calls GetActorXY for the place it needs first; OpenToStory
    /// can leave it describing a place other than the player's.
    /// </summary>
    private float playerX;
    private float playerY;
    public WorldMapPlace[] worldMapPlaces;//地图所有地点
    //移动时进入某个地块的参数
    private int sWorldId;
    private int sPartId;
    private int sPlaceId;
    private int sEventId;
    private bool sShowLoading;
    private bool sNoNeed;
    //过场动画图标
    public Text mapMoveNameText;
    public GameObject mapMoveWindow;
    public Image moveTimeBar;
    public RectTransform moveIcon;
    public Text moveTimeText;
    public Text fromPlaceText;
    public Text toPlaceText;
    public Image fromPlaceImage;
    public Image ToPlaceImage;
    //世界地图界面所显示的各项信息
    public Button showPartMapButton;
    public GameObject partWorldMapWindow;
    public RectTransform partWorldView;
    public GameObject[] miniPartMapBaseImage;
    public GameObject[] miniPartMapSetImage;
    public GameObject[] miniPartMapEnemyImage;
    public GameObject[] stationIcon;
    public Image[] miniPartMapImage;
    public Text[] miniPartNameText;
    public Text worldMapNameText;
    public GameObject[] partButton;
    public Text worldName;
    public Toggle[] placeToggles;
    public GameObject[] worldMapPlayerSet;
    public GameObject[] partNameBack;
    public Text[] partNameText;
    public Transform[] enemySizeIconHolder;
    public Transform[] allPartValueIconHolder;
    public GameObject[] partDangeImage;
    public Text[] allPartValueText;
    //移动路线标识
    public GameObject movePathIcon;
    /// <summary>
    /// Travel progress for MapMoveing: maxMoveNeedTime is the time cost from GetMoveTime and
    /// moveNeedTime counts ticks up to it; StartMoveToNewMap resets both before the coroutine
    /// starts.
    /// </summary>
    private int maxMoveNeedTime = 0;
    private int moveNeedTime = 0;
    //玩家距离目标地点需要的时间
    public int[] moveNeed = new int[2];
    //是否可以不消耗时间和资源到达目标地点
    public bool moveNoNeed = false;
    //世界地图移动标识
    private bool mapViewMoveing = false;
    //点击选择地点菜单
    public int chooseWorldId;
    public int choosePartId;
    public int choosePlaceId;
    public Transform choosePlace;
    public GameObject choosePlaceAnim;
    public Button lookToChoosePlaceButton;
    public Button openToStoryButton;
    public Button inToPlaceHomeButton;
    public Button showGongFaTreeButton;
    public Button[] mapHealingButton;
    public Text populousText;
    public Transform actorHolder;
    public GameObject actorIcon;
    public RectTransform movePlaceActorUI;
    public Toggle[] placeActorToggle;
    public RectTransform workWindow;//选择地点菜单中的任务菜单窗口
    public GameObject workTypWindow;//选择地点菜单中的任务菜单窗口
    public GameObject removeWorkButton;
    public Text timeWorkTime;
    public Text useManpowerText;
    public Text workingText;
    public Text workPowerText;
    public Button[] allworkButton;
    public Image workTypImage;
    public Image removeButtonImage;
    public Text workNeedManpowerText;
    public GameObject[] workTimeNeed;
    public Image timeWorkBar;
    public GameObject timeWorkWindow;
    public Text timeWorkText;
    public Image timeWorkImage;
    /// <summary>
    /// Multipliers for timed work yields: type 5 uses getMoneyPower, every other type
    /// getResourcePower, and both double when DateFile.worldResource is 0; 30 units of type 2
    /// become 60, or 120 with worldResource 0.
    /// </summary>
    private const int getMoneyPower = 5;
    private const int getResourcePower = 2;
    public Transform useResourceLevelHolder;
    //下玄门
    public Transform doMapHealingWindow;
    public GameObject[] doMapHealingImage;
    public Text[] mapPlaceText;
    public Text[] mapGongText;
    //玩家附近的地点List
    public List<int> playerNeighbor = new List<int>();
    //是否在显示世界地图界面
    private bool isShowPartWorldMap = false;
    //世界地图界面当前显示的世界
    public int miniShowWorldId = -1;
    //目标地点
    public int targetPlaceId = -1;
    //寻路计算得到的移动路径节点
    private List<Node> movePath = new List<Node>();
    //移动路径标识物体列表
    private List<GameObject> movePathObject = new List<GameObject>();
    //是否显示选择地点按钮
    public bool showChoosePlaceButton = false;
    //选择地点菜单中显示的角色类型
    private int showPlaceActorTyp = 1;//1、本门派 2、敌门派 3、其他门派
    //标识是否处于移动过程中
    private bool doPathMoveing = false;
    //标识正在进行连续移动到目标地点
    public bool startPathMove = false;
    //空的移动路径（节点数为0）
    private readonly List<Node> emptyMovePath = new List<Node>();
    //任务菜单窗口是否显示
    public bool workWindowIsShow = false;
    /// <summary>
    /// Re-entry guard for LookToChoosePlace, set there and cleared only by the completion callback
    /// of the ShowWorkWindow slide tween.
    /// </summary>
    private bool showChossePlace = false;
    //当前选择地点菜单中任务菜单显示的任务类型
    public int chooseWorkTyp = 0;
    /// <summary>
    /// Day time one timed work costs; ShowWorkNeed and ChooseTimeWork compare it with dayTime and
    /// EndTimeWork deducts it once the work finishes.
    /// </summary>
    private readonly int timeWorkNeed = 1;
    //是否已经按下方向键
    private bool moveButtonDown = false;
    //生成地图
    private void MakeWorldMap(int worldId, int partId)
    {
        // The part's value under key 98 is used as the grid's side length; squaring it gives the
        // tile count, so a side of 7 gives 49 tiles laid out by the GridLayoutGroup in rows of 7.
        int partSizeWeightn = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
        int partSize = partSizeWeightn * partSizeWeightn;
        worldMapPlaceHolder.GetComponent<GridLayoutGroup>().constraintCount = partSizeWeightn;
        // Place ids come from the part's dictionary keys in enumeration order, tile i getting key
        // i, so the part needs at least side² entries; other methods index worldMapPlaces directly
        // by place id, which matches only while those keys enumerate as 0, 1, 2 and so on.
        List<int> placeIdList = new List<int>(DateFile.instance.newWorldDate[partId].Keys);
        for (int i = 0; i < worldMapPlaces.Length; i++)
        {
            // Tiles past side² stay in the pool but are hidden; a part larger than the array shows
            // only as many tiles as the array holds.
            if (i > partSize - 1)
            {
                worldMapPlaces[i].gameObject.SetActive(false);
            }
            else
            {
                int placeId = placeIdList[i];
                worldMapPlaces[i].gameObject.SetActive(true);
                // The tile name packs world, part and place ids separated by commas, the same
                // comma format used for the part buttons and actor icons.
                worldMapPlaces[i].name = $"WorldMapPlace,{worldId},{partId},{placeId}";
                worldMapPlaces[i].Initialize(placeId);
                // SetParent with false keeps the local positions of the player icon and selection
                // animation relative to the player's tile image, so both scroll with the grid
                // afterwards.
                if (partId == DateFile.instance.mianPartId && placeId == DateFile.instance.mianPlaceId)
                {
                    worldMapPlayer.transform.SetParent(worldMapPlaces[i].GetComponent<WorldMapPlace>().placeImage.transform, false);
                    choosePlaceAnim.transform.SetParent(worldMapPlaces[i].GetComponent<WorldMapPlace>().placeImage.transform, false);
                }
            }
        }
    }
    //刷新地图
    public void UpdateWorldMap()
    {
        // Refreshes only the first side² tiles, the ones MakeWorldMap activated, and reads the
        // side from mianPartId, so it assumes the grid currently shows the player's part.
        int partSizeWeightn = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
        int sizeWeightn = partSizeWeightn * partSizeWeightn;
        for (int i = 0; i < sizeWeightn; i++)
        {
            worldMapPlaces[i].UpdatePlaceImage();
        }
    }
    //刷新玩家地图图标
    public void UpdateWorldMapPlayer()
    {
        int mianActorId = DateFile.instance.MianActorID();
        // The icon index is actor field 14 minus one, floored at 0, so values 0 and 1 both give
        // icon 0; a weapon in field 311 whose item field 901 is positive overrides it with 3 when
        // item field 49 is nonzero and 2 otherwise.
        int typ = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(mianActorId, 14, false)) - 1, 0);
        int mianWeaponId = int.Parse(DateFile.instance.GetActorDate(mianActorId, 311, false));
        if (mianWeaponId > 0 && int.Parse(DateFile.instance.GetItemDate(mianWeaponId, 901, true)) > 0)
        {
            typ = int.Parse(DateFile.instance.GetItemDate(mianWeaponId, 49, true)) != 0 ? 3 : 2;
        }
        worldMapPlayer.GetComponent<Image>().sprite = GetSprites.instance.worldMapPlayerIcon[typ];
    }
    //移动到目标地图
    public void MoveToMap(int worldId, int partId, int placeId, bool noNeed, bool showLoading, bool showYesOrNo, int eventId = 0)
    {
        // doMapMoveing stays true from StartMoveToNewMap until StartMove ends, so a request
        // arriving during travel or loading is dropped rather than queued.
        if (DateFile.instance.doMapMoveing)
            return;
        // Arguments are stored before any dialog so StartMoveToNewMap can pick them up later
        // without parameters.
        sWorldId = worldId;
        sPartId = partId;
        sPlaceId = placeId;
        sEventId = eventId;
        sShowLoading = showLoading;
        sNoNeed = noNeed;
        // The cost dialog appears only when both showLoading and showYesOrNo are set; any other
        // combination starts the move at once, as Start does with noNeed true and no loading.
        if (showLoading && showYesOrNo)
        {
            //计算移动时间和损耗
            int[] needKeyValue = GetMoveTime(worldId, partId);
            // Checks run in order and the first match shows an information dialog with id -1 and
            // no move: no target place (-1), the current part's base flag not equal to 1, a
            // talisman cost (index 2) above resource 6, then a ration cost (index 1) above
            // resource 5. Only when all pass is confirmation dialog 601 shown.
            if (placeId == -1)
            {
                YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[157][5].Split(new[] { '|' })[0], DateFile.instance.massageDate[157][5].Split(new[] { '|' })[1], false, true);
            }
            else if (DateFile.instance.baseWorldDate[DateFile.instance.mianWorldId][DateFile.instance.mianPartId][0] != 1)
            {
                YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[157][4].Split(new[] { '|' })[0], DateFile.instance.massageDate[157][4].Split(new[] { '|' })[1], false, true);
            }
            else if (needKeyValue[2] > ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[6])
            {
                YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[157][2].Split(new[] { '|' })[0], DateFile.instance.massageDate[157][2].Split(new[] { '|' })[1], false, true);
            }
            else if (needKeyValue[1] > ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[5])
            {
                YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[201][1].Split(new[] { '|' })[0], DateFile.instance.massageDate[201][1].Split(new[] { '|' })[1], false, true);
            }
            else
            {
                // Both confirmation texts are '|'-separated templates whose piece 0 is the title
                // and whose later pieces are interleaved with the coloured costs and destination;
                // the first includes the talisman count and is used only when that cost is
                // positive.
                if (needKeyValue[2] > 0)
                {
                    string massage = $"{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[1]}{DateFile.instance.SetColoer(20005, needKeyValue[0].ToString())}{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[2]}{DateFile.instance.SetColoer(20008, needKeyValue[1].ToString())}{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[3]}{DateFile.instance.SetColoer(20007, needKeyValue[2].ToString())}{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[4]}{DateFile.instance.SetColoer(10002, DateFile.instance.allWorldDate[worldId][0] + DateFile.instance.massageDate[10][2] + DateFile.instance.partWorldMapDate[partId][0])}{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[5]}{DateFile.instance.SetColoer(10003, DateFile.instance.GetNewMapDate(partId, placeId, 0))}{DateFile.instance.massageDate[157][3].Split(new[] { '|' })[6]}";
                    YesOrNoWindow.instance.SetYesOrNoWindow(601, DateFile.instance.massageDate[157][3].Split(new[] { '|' })[0], massage, false, true);
                }
                else
                {
                    string massage = $"{DateFile.instance.massageDate[201][0].Split(new[] { '|' })[1]}{DateFile.instance.SetColoer(20005, needKeyValue[0].ToString())}{DateFile.instance.massageDate[201][0].Split(new[] { '|' })[2]}{DateFile.instance.SetColoer(20008, needKeyValue[1].ToString())}{DateFile.instance.massageDate[201][0].Split(new[] { '|' })[3]}{DateFile.instance.SetColoer(10002, DateFile.instance.allWorldDate[worldId][0] + DateFile.instance.massageDate[10][2] + DateFile.instance.partWorldMapDate[partId][0])}{DateFile.instance.massageDate[201][0].Split(new[] { '|' })[4]}{DateFile.instance.SetColoer(10003, DateFile.instance.GetNewMapDate(partId, placeId, 0))}{DateFile.instance.massageDate[201][0].Split(new[] { '|' })[5]}";
                    YesOrNoWindow.instance.SetYesOrNoWindow(601, DateFile.instance.massageDate[201][0].Split(new[] { '|' })[0], massage, false, true);
                }
            }
        }
        else
            StartMoveToNewMap();
    }
    //开始地图移动
    public void StartMoveToNewMap()
    {
        // Set before branching so MoveToMap ignores new requests for the whole travel; StartMove
        // clears it as its last step.
        DateFile.instance.doMapMoveing = true;
        // With noNeed the travel window is skipped; GetMoveTime is still passed along, but
        // StartMove skips the talisman placement and ChangeMoveNeed charges nothing when noNeed is
        // true.
        if (sNoNeed)
        {
            if (sShowLoading)
            {
                Loading.instance.LoadingScene(-1, 0);
                StartCoroutine(LoadingMap(1f, sWorldId, sPartId, sPlaceId, sShowLoading, GetMoveTime(sWorldId, sPartId), sNoNeed));
            }
            else
                StartMove(sWorldId, sPartId, sPlaceId, sShowLoading, GetMoveTime(sWorldId, sPartId), sNoNeed);
        }
        else
        {
            // The travel window starts with an empty bar, the countdown at the full time cost and
            // the travelling icon at x 0, then shows both endpoints' place backgrounds (key 83)
            // and names.
            maxMoveNeedTime = GetMoveTime(sWorldId, sPartId)[0];
            moveNeedTime = 0;
            moveTimeBar.fillAmount = 0;
            moveTimeText.text = maxMoveNeedTime.ToString();
            fromPlaceImage.sprite = GetSprites.instance.placeBack[int.Parse(DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 83))][0];
            ToPlaceImage.sprite = GetSprites.instance.placeBack[int.Parse(DateFile.instance.GetNewMapDate(sPartId, sPlaceId, 83))][0];
            fromPlaceText.text = $"{DateFile.instance.massageDate[0][1].Split(new[] { '|' })[0]}\n{DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][0]} {DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][0]}\n{DateFile.instance.SetColoer(20008, DateFile.instance.GetNewMapDate(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0))}";
            toPlaceText.text = $"{DateFile.instance.massageDate[0][1].Split(new[] { '|' })[1]}\n{DateFile.instance.allWorldDate[sWorldId][0]} {DateFile.instance.partWorldMapDate[sPartId][0]}\n{DateFile.instance.SetColoer(20008, DateFile.instance.GetNewMapDate(sPartId, sPlaceId, 0))}";
            moveIcon.localPosition = new Vector3(0, 50, 0);
            mapMoveWindow.SetActive(true);
            // Each Graphic under the window is set to alpha 0 instantly and then faded to 1 over
            // 0.5 seconds, so the window fades in as a whole.
            Component[] allChildObject = mapMoveWindow.GetComponentsInChildren<Component>();
            foreach (var childObj in allChildObject)
            {
                if (childObj is Graphic)
                {
                    (childObj as Graphic).CrossFadeAlpha(0f, 0f, false);
                    (childObj as Graphic).CrossFadeAlpha(1f, 0.5f, false);
                }
            }
            // The coroutine waits one second before counting so the fade-in can finish first.
            StartCoroutine(MapMoveing(1f));
        }
    }
    //行路状态
    IEnumerator MapMoveing(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Each 0.1 s tick advances only while no event message, turn change, masking dialog or
        // main-actor change is showing, so those pause travel. With dayTime at 0 or less the tick
        // calls ChangeTime without adding progress; otherwise progress rises by one. A cost of 10
        // needs at least ten ticks, one second plus pauses, and a cost of 0 skips the loop.
        while (!DateFile.instance.gameOver && moveNeedTime < maxMoveNeedTime)
        {
            if (!MassageWindow.instance.evenIsShowing && !DateFile.instance.showTrunChange && !YesOrNoWindow.instance.MaskShow() && !DateFile.instance.setNewMianActor)
            {
                //如果行走时间用完，则时间不增加，改为消耗资源
                if (DateFile.instance.dayTime <= 0)
                {
                    UIDate.instance.ChangeTime(moveNeedTime < maxMoveNeedTime, 1);
                }
                else
                {
                    moveNeedTime++;
                    // Mathf.Max with 1f makes the division floating-point and avoids dividing by
                    // zero; with a cost of 10 after 3 ticks the bar is 0.3, the countdown shows 7
                    // and the icon sits at x 120 of its 400 px track.
                    moveTimeBar.fillAmount = moveNeedTime / Mathf.Max(maxMoveNeedTime, 1f);
                    moveTimeText.text = (maxMoveNeedTime - moveNeedTime).ToString();
                    moveIcon.localPosition = new Vector3(400 * moveTimeBar.fillAmount, 50, 0);
                    UIDate.instance.ChangeTime(moveNeedTime < maxMoveNeedTime, 1);
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
        //行路结束
        if (!DateFile.instance.gameOver)
        {
            // Costs are read again after travel; mianWorldId has not changed yet, so GetMoveTime
            // gives the figures the dialog showed unless the weapon or base flags changed
            // meanwhile.
            yield return new WaitForSeconds(waitTime);
            //生成地图
            int[] moveNeedValue = GetMoveTime(sWorldId, sPartId);
            //如果显示Loading界面，则生成地图之前再次Load
            if (sShowLoading)
            {
                Loading.instance.LoadingScene(-1, 0);
                StartCoroutine(LoadingMap(1f, sWorldId, sPartId, sPlaceId, sShowLoading, moveNeedValue, sNoNeed));
            }
            else
                StartMove(sWorldId, sPartId, sPlaceId, sShowLoading, moveNeedValue, sNoNeed);
        }
    }
    //再次Load界面
    IEnumerator LoadingMap(float waitTime, int worldId, int partId, int placeId, bool showLoading, int[] moveNeedValue, bool noNeed)
    {
        // The pause lets the loading screen opened by the caller appear before StartMove rebuilds
        // the grid.
        yield return new WaitForSeconds(waitTime);
        StartMove(worldId, partId, placeId, showLoading, moveNeedValue, noNeed);
    }
    //开始地图移动
    private void StartMove(int worldId, int partId, int placeId, bool showLoading, int[] moveNeedValue, bool noNeed)
    {
        // Hides the travel window and any open work window before the grid under them is replaced.
        mapMoveWindow.SetActive(false);
        if (workWindowIsShow)
        {
            CloseWorkWindow(true);
        }
        DateFile.instance.mianWorldId = worldId;
        DateFile.instance.mianPartId = partId;
        //需要消耗神行符时，随机设置到地图边缘的位置
        if (!noNeed && moveNeedValue[2] > 0)
        {
            int limitePlace = 1;
            int partSizeWeightn = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
            int sizeWeightn = partSizeWeightn * partSizeWeightn;
            List<int> placeIdList = new List<int>();
            for (int i = 0; i < sizeWeightn; i++)
            {
                if (i < partSizeWeightn * limitePlace || i > sizeWeightn - partSizeWeightn * limitePlace || i % partSizeWeightn < limitePlace || i % partSizeWeightn >= partSizeWeightn - limitePlace)
                {
                    placeIdList.Add(i);
                }
            }
            placeId = placeIdList[UnityEngine.Random.Range(0, placeIdList.Count)];
        }
        // Order matters: the player's ids are set before MakeWorldMap so it finds the player's
        // tile, and targetPlaceId is cleared and Pathfinding initialised for the new part before
        // MoveToPlace and UpdateMovePath use them.
        DateFile.instance.mianPlaceId = placeId;
        MakeWorldMap(worldId, partId);
        UpdateMiniMapWindow();
        targetPlaceId = -1;
        Pathfinding.InitMapPart(partId);
        // fastMove true snaps the holder and starts no PlayerMoveDone, so here the costs in
        // moveNeedValue are only recorded into moveNeed and moveNoNeed, not deducted.
        MoveToPlace(worldId, partId, placeId, moveNeedValue, true, noNeed, showLoading);
        UpdateMovePath(placeId);
        // Only moves that showed a loading screen close the part map window here.
        if (showLoading)
        {
            ColsePartWorldMapWindow();
        }
        // Cleared last, after the grid, selection and path have all been rebuilt.
        DateFile.instance.doMapMoveing = false;
    }
    //玩家移动到目标地块
    private void MoveToPlace(int worldId, int partId, int placeId, int[] newMoveNeed, bool fastMove, bool noNeed, bool showLoading = false)
    {
        // A step requested while the previous step's 0.4 s animation runs is ignored.
        if (DateFile.instance.playerMoveing)
            return;
        //记录玩家当前地点到达此时需要损耗的资源
        moveNeed = newMoveNeed;
        moveNoNeed = noNeed;
        DateFile.instance.mianWorldId = worldId;
        DateFile.instance.mianPartId = partId;
        DateFile.instance.mianPlaceId = placeId;
        DateFile.instance.SetPlayerSeatName(worldId, partId);
        // Moving also selects the destination, so the place menu, actor list and path markers
        // refer to where the player now stands.
        chooseWorldId = worldId;
        choosePartId = partId;
        choosePlaceId = placeId;
        SetPlaceActor(partId, placeId);
        // The destination is marked shown and its neighbours revealed; playerNeighbor then decides
        // one-click moves in ShowChoosePlaceMenu and whether actor details are shown.
        DateFile.instance.SetMapPlaceShow(partId, placeId, true);
        SetPlayerNeighbor(partId, placeId);
        // The part map button works only where the part's key 101 value is 1.
        showPartMapButton.interactable = int.Parse(DateFile.instance.partWorldMapDate[partId][101]) == 1;
        GetActorXY(partId, placeId);
        UpdateChoosePlaceMenu();
        if (!showChoosePlaceButton)
        {
            showChoosePlaceButton = true;
            UIMove.instance.ChoosePlaceUimove(true);
        }
        // A fast move snaps the holder; a normal step sets playerMoveing, tweens the player icon
        // to local zero inside the tile image it was just reparented to and the holder to the new
        // offset, both over 0.4 s, and PlayerMoveDone clears the flag after the same delay.
        if (fastMove)
        {
            worldMapPlaceHolder.localPosition = new Vector3(playerX, playerY, 0);
        }
        else
        {
            DateFile.instance.playerMoveing = true;
            worldMapPlayer.transform.localScale = new Vector3(1, 1, 1);
            worldMapPlayer.transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f);
            worldMapPlaceHolder.DOLocalMove(new Vector3(playerX, playerY, 0), 0.4f);
            StartCoroutine(PlayerMoveDone(0.4f, showLoading, noNeed, newMoveNeed, worldId, partId, placeId));
        }
        UpdateWorldMapPlayer();
    }
    //玩家角色移动完成
    IEnumerator PlayerMoveDone(float waitTime, bool showLoading, bool noNeed, int[] newMoveNeed, int worldId, int partId, int placeId)
    {
        // Runs once the step animation ends; charges time and resources only when showLoading is
        // false, then recomputes the path from the new position to targetPlaceId, which gives
        // DoPathMove its next step.
        yield return new WaitForSeconds(waitTime);
        //扣除行走时间和资源
        if (!showLoading)
        {
            ChangeMoveNeed(noNeed, newMoveNeed, true);
        }
        //移动结束后要重新计算下终点路线
        UpdateMovePath(targetPlaceId);
        //如果此地点状态为20002，则队伍成员有一定概率受伤
        int badActorPlaceToday = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 999));
        // A place whose key 999 value is 20002 may hurt each family member: Random.Range(0, 100)
        // >= 75 holds for 25 of the 100 values, so each has a 25% chance that MakeRandInjury gets
        // 10 instead of 0; tip 20 is shown afterwards.
        if (badActorPlaceToday == 20002)
        {
            foreach (int key in new List<int>(DateFile.instance.GetFamily(true, true)))
            {
                DateFile.instance.MakeRandInjury(key, UnityEngine.Random.Range(0, 100) >= 75 ? 10 : 0, 200);
            }
            TipsWindow.instance.SetTips(20, new[] { "" }, 300);
        }
        //如果玩家来到了此地点所在势力的据点位置，则使玩家前往的地块标记为据点
        if (placeId == DateFile.instance.baseWorldDate[worldId][partId][1] && DateFile.instance.baseWorldDate[worldId][partId][0] != 1)
        {
            DateFile.instance.baseWorldDate[worldId][partId][0] = 1;
            TipsWindow.instance.SetTips(19, new[] { DateFile.instance.GetNewMapDate(partId, placeId, 0) }, 300);
            DateFile.instance.AddActorScore(601, 100);
        }
        //进入此地是否触发门派事件
        int placeGangId = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 94));
        // A place whose gang (key 94) has gang field 2 equal to 1 and field 10 equal to 0 fires
        // event 1282 plus the gang id, so gang 3 fires 1285.
        if (placeGangId > 0 && int.Parse(DateFile.instance.GetGangDate(placeGangId, 2)) == 1 && int.Parse(DateFile.instance.GetGangDate(placeGangId, 10)) == 0)
        {
            DateFile.instance.SetEvent(new[] { 0, -1, 1282 + placeGangId, placeGangId }, true, true);
        }
        // Tutorial steps tied to arrivals: stage 200 at place 11 advances to 201 and swaps its
        // windows, and stage 202 at place 12 removes window 4.
        if (DateFile.instance.teachingOpening > 0)
        {
            if (placeId == 11 && DateFile.instance.teachingOpening == 200)
            {
                DateFile.instance.teachingOpening = 201;
                Teaching.instance.RemoveTeachingWindow(0);
                Teaching.instance.SetTeachingWindow(1);
            }
            if (placeId == 12 && DateFile.instance.teachingOpening == 202)
            {
                Teaching.instance.RemoveTeachingWindow(4);
            }
        }
        // playerMoveing is cleared last so no new step starts before the arrival effects above
        // have run.
        DateFile.instance.UpdatePlaceBgm(partId, placeId);
        DateFile.instance.playerMoveing = false;
    }
    //更新行走状态需要的资源
    public void ChangeMoveNeed(bool noNeed, int[] moveNeed, bool useTime)
    {
        // With noNeed nothing is charged; otherwise the ration cost (index 1) comes off resource
        // 5, the talisman cost (index 2) off resource 6, and the time (index 0) goes to ChangeTime
        // only when useTime is set. A pending sEventId fires regardless of noNeed and is reset so
        // it fires once.
        if (!noNeed)
        {
            if (moveNeed[1] != 0)
            {
                UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 5, -moveNeed[1], false);
            }
            if (moveNeed[2] != 0)
            {
                UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 6, -moveNeed[2], false);
            }
            if (useTime)
            {
                UIDate.instance.ChangeTime(false, moveNeed[0]);
            }
        }
        if (sEventId != 0)
        {
            DateFile.instance.SetEvent(new[] { 0, -1, sEventId });
            sEventId = 0;
        }
    }
    //格局玩家位置移动地图场景
    public void RestMapView()
    {
        // The flag blocks overlapping recentre tweens and is cleared in the tween's completion
        // callback.
        if (mapViewMoveing)
            return;
        GetActorXY(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
        Vector3 nowPosition = worldMapPlaceHolder.GetComponent<RectTransform>().anchoredPosition;
        // Compares the holder's anchored position with the offset just computed and tweens only
        // when they differ, after a 0.2 s delay and over 0.5 s.
        if (Math.Abs(playerX - nowPosition.x) > 0 || Math.Abs(playerY - nowPosition.y) > 0)
        {
            mapViewMoveing = true;
            worldMapPlaceHolder.DOLocalMove(new Vector3(playerX, playerY, 0), 0.5f).SetDelay(0.2f).OnComplete(delegate { mapViewMoveing = false; });
        }
    }
    //根据地点位置计算地图中对应的XY
    private void GetActorXY(int partId, int placeId)
    {
        // Place ids are row-major: column = id % side, row = id / side. Negated x and positive y
        // shift the grid so that tile's centre comes into view. Example: side 5, 100x100 cells, 10
        // px left and top padding, place 7 gives column 2 and row 1, so playerX = -(10 + 200) - 50
        // = -260 and playerY = 10 + 100 + 50 = 160.
        int partSizeWeightn = int.Parse(DateFile.instance.partWorldMapDate[partId][98]);
        GridLayoutGroup mapGridLayoutGroup = worldMapPlaceHolder.GetComponent<GridLayoutGroup>();
        float leftWight = mapGridLayoutGroup.padding.left;
        float topHeight = mapGridLayoutGroup.padding.top;
        float placeWeight = mapGridLayoutGroup.cellSize.x;
        float placeHeight = mapGridLayoutGroup.cellSize.y;
        int _playerX = Convert.ToInt32(placeId % partSizeWeightn * placeWeight);
        int _playerY = Convert.ToInt32(placeId / partSizeWeightn * placeHeight);
        playerX = -1 * (leftWight + _playerX) - placeWeight / 2;
        playerY = topHeight + _playerY + placeHeight / 2;
    }
    //设置Neighbor
    private void SetPlayerNeighbor(int partId, int placeId)
    {
        // Copies the neighbour list into a new List and reveals each neighbour whose HaveShow
        // value is 0 or less, so tiles next to the player are shown as soon as the player arrives.
        playerNeighbor = new List<int>(DateFile.instance.GetWorldMapNeighbor(partId, placeId));
        for (int i = 0; i < playerNeighbor.Count; i++)
        {
            int neighborPlace = playerNeighbor[i];
            if (DateFile.instance.HaveShow(partId, neighborPlace) <= 0)
            {
                DateFile.instance.SetMapPlaceShow(partId, neighborPlace, true);
            }
        }
    }
    //打开世界地图界面
    public void ShowPartWorldMapWindow(int worldId)
    {
        // The flag blocks re-entry until the slide-in tween completes. Opening stops any path move
        // and closes story windows first; worldId -1 means the player's world. SetUpdate(true)
        // runs the tween on unscaled time, so it still plays when Time.timeScale is 0.
        if (isShowPartWorldMap)
            return;
        startPathMove = false;
        isShowPartWorldMap = true;
        if (StorySystem.instance.itemWindowIsShow)
        {
            StorySystem.instance.CloseItemWindow();
        }
        if (StorySystem.instance.toStoryIsShow)
        {
            StorySystem.instance.ClossToStoryMenu();
        }
        partWorldMapWindow.SetActive(true);
        if (worldId == -1)
        {
            UpdatePartWorldMapWindow(DateFile.instance.mianWorldId);
        }
        else
        {
            UpdatePartWorldMapWindow(worldId);
        }
        partWorldView.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate { isShowPartWorldMap = false; });
    }
    //关闭世界地图界面
    public void ColsePartWorldMapWindow()
    {
        // Slides the window to y 1500 on unscaled time and deactivates it on completion;
        // isShowPartWorldMap is left as it is.
        partWorldView.DOLocalMoveY(1500, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate { partWorldMapWindow.SetActive(false); });
    }
    //更新小地图界面
    public void UpdateMiniMapWindow()
    {
        // Resets every slot to its base image only, then fills slot j from the j-th part key of
        // the player's world; a key of -1 leaves that slot's image hidden. A part in xxPartIds
        // shows the enemy image and the player's part the set image, and either hides the base
        // image.
        worldMapNameText.text = DateFile.instance.SetColoer(10002, DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][0]) + DateFile.instance.SetColoer(10003, DateFile.instance.massageDate[10][0].Split(new[] { '|' })[0] + DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][0] + DateFile.instance.massageDate[10][0].Split(new[] { '|' })[1]);
        int i;
        for (i = 0; i < miniPartMapBaseImage.Length; i++)
        {
            miniPartNameText[i].text = "";
            miniPartMapBaseImage[i].SetActive(true);
            miniPartMapSetImage[i].SetActive(false);
            miniPartMapEnemyImage[i].SetActive(false);
            miniPartMapImage[i].gameObject.SetActive(false);
        }
        List<int> partIdList = new List<int>(DateFile.instance.baseWorldDate[DateFile.instance.mianWorldId].Keys);
        for (int j = 0; j < partIdList.Count; j++)
        {
            int partId = partIdList[j];
            if (partId != -1)
            {
                miniPartMapImage[j].gameObject.SetActive(true);
                miniPartMapImage[j].GetComponent<Image>().sprite = GetSprites.instance.partIcon[int.Parse(DateFile.instance.partWorldMapDate[partId][94])];
                miniPartMapImage[j].name = $"partWorldButton,{DateFile.instance.mianWorldId},{partId},{j}";
                miniPartNameText[j].text = DateFile.instance.partWorldMapDate[partId][0];
            }
            bool showMapBase = true;
            if (DateFile.instance.xxPartIds.Contains(partId))
            {
                showMapBase = false;
                miniPartMapEnemyImage[j].SetActive(true);
            }
            if (partId == DateFile.instance.mianPartId)
            {
                showMapBase = false;
                miniPartMapSetImage[j].SetActive(true);
            }
            miniPartMapBaseImage[j].SetActive(showMapBase);
        }
    }
    //更新世界地图界面的世界Toggle
    public void UpdateWorldToggle(int worldId)
    {
        // Skips the refresh when the toggle picks the world already shown;
        // UpdatePartWorldMapWindow sets miniShowWorldId first, so a same-id call made when its
        // toggle turns on returns here early.
        if (worldId == miniShowWorldId)
            return;
        miniShowWorldId = worldId;
        UpdatPartMassage(worldId);
    }
    //更新整体地图界面
    private void UpdatePartWorldMapWindow(int worldId)
    {
        miniShowWorldId = worldId;
        // Only the selected world's toggle is set on and only its player marker stays active;
        // placeToggles and worldMapPlayerSet are both indexed by world id.
        placeToggles[worldId].isOn = true;
        for (int i = 0; i < worldMapPlayerSet.Length; i++)
        {
            worldMapPlayerSet[i].SetActive(false);
        }
        worldMapPlayerSet[worldId].SetActive(true);
        UpdatPartMassage(worldId);
    }
    //更新地图小窗口中的势力按钮信息
    private void UpdatPartMassage(int worldId)
    {
        // The world name uses colour 10002 when it is the player's world and 20002 otherwise.
        worldName.text = DateFile.instance.SetColoer(DateFile.instance.mianWorldId == worldId ? 10002 : 20002, DateFile.instance.allWorldDate[worldId][0]);
        int i;
        //重置地图小窗口中的势力按钮信息
        for (i = 0; i < partButton.Length; i++)
        {
            // All buttons are reset first because button i is reused for a different part each
            // time another world is shown.
            partButton[i].GetComponent<Button>().interactable = true;
            partDangeImage[i].SetActive(false);
            stationIcon[i].SetActive(false);
        }
        //设置势力按钮信息
        List<int> partIdList = new List<int>(DateFile.instance.baseWorldDate[worldId].Keys);
        for (i = 0; i < partIdList.Count; i++)
        {
            int partId = partIdList[i];
            // Button i shows the i-th part key of the world. A nonzero base flag shows the station
            // icon; enemy strength (base index 2) and GetBasePartValue each give 0 to 10 bars at
            // 100 per bar, and the percentage is the part value divided by 10. Part value 735
            // gives 7 bars and "73%"; enemy value 1250 gives 12, clamped to 10.
            if (DateFile.instance.baseWorldDate[worldId][partId][0] != 0)
            {
                stationIcon[i].SetActive(true);
            }
            int basePartValue = DateFile.instance.GetBasePartValue(worldId, partId);
            int sliderEnemyValue = Mathf.Clamp(DateFile.instance.baseWorldDate[worldId][partId][2] / 100, 0, 10);
            int sliderPartValue = Mathf.Clamp(basePartValue / 100, 0, 10);
            allPartValueText[i].text = $"{basePartValue / 10}%";
            // Child j is shown when j + 1 does not exceed the bar count; the loop is bounded by
            // the enemy holder, so the part holder needs at least as many children.
            for (int j = 0; j < enemySizeIconHolder[i].childCount; j++)
            {
                GameObject sliderEnemy = enemySizeIconHolder[i].GetChild(j).gameObject;
                GameObject sliderPart = allPartValueIconHolder[i].GetChild(j).gameObject;
                sliderEnemy.SetActive(j + 1 <= sliderEnemyValue);
                sliderPart.SetActive(j + 1 <= sliderPartValue);
            }
            partButton[i].GetComponent<Image>().sprite = GetSprites.instance.partIcon[int.Parse(DateFile.instance.partWorldMapDate[partId][94])];
            if (DateFile.instance.xxPartIds.Contains(partId))
            {
                partDangeImage[i].SetActive(true);
            }
            partButton[i].name = $"partWorldButton,{worldId},{partId},{i}";
            // The player's own part can't be picked as a destination from this window.
            if (partId == DateFile.instance.mianPartId)
            {
                partButton[i].GetComponent<Button>().interactable = false;
            }
            partNameText[i].text = DateFile.instance.partWorldMapDate[partId][0];
        }
    }
    //设置显示的角色类型
    public void SetShowPlaceActorTyp(int typ)
    {
        // Takes 1, 2 or 3 and redraws the actor list for the selected place in that group.
        showPlaceActorTyp = typ;
        UpdatePlaceActor(choosePartId, choosePlaceId);
    }
    //设置地点中角色显示
    private void SetPlaceActor(int partId, int placeId)
    {
        // With nobody at the place the panel is hidden. Otherwise the first non-empty group among
        // friendCount, enemyCount and otherCount, in that order, is chosen and its toggle set on,
        // and each toggle is usable only when its group is non-empty.
        if (DateFile.instance.HaveActor(partId, placeId, true, true, true, true).Count <= 0)
        {
            UIMove.instance.PlaceActorUimove(false);
        }
        else
        {
            showPlaceActorTyp = 1;
            int friendCount = DateFile.instance.HaveActor(partId, placeId, true, false, false, true).Count;
            int enemyCount = DateFile.instance.HaveActor(partId, placeId, false, true, false, true).Count;
            int otherCount = DateFile.instance.HaveActor(partId, placeId, false, false, true, true).Count;
            // All three toggles are turned off before one is set, so at most one stays on.
            placeActorToggle[0].isOn = false;
            placeActorToggle[1].isOn = false;
            placeActorToggle[2].isOn = false;
            if (friendCount > 0)
            {
                showPlaceActorTyp = 1;
                placeActorToggle[0].isOn = true;
            }
            else if (enemyCount > 0)
            {
                showPlaceActorTyp = 2;
                placeActorToggle[1].isOn = true;
            }
            else if (otherCount > 0)
            {
                showPlaceActorTyp = 3;
                placeActorToggle[2].isOn = true;
            }
            placeActorToggle[0].interactable = friendCount > 0;
            placeActorToggle[1].interactable = enemyCount > 0;
            placeActorToggle[2].interactable = otherCount > 0;
            UIMove.instance.PlaceActorUimove(true);
            UpdatePlaceActor(partId, placeId);
        }
    }
    //刷新地点角色
    public void UpdatePlaceActor(int partId, int placeId)
    {
        //如果地点和选中地点的不一致，同时不与玩家所在地点相连，则不显示
        bool showDetails = DateFile.instance.mianPlaceId == choosePlaceId || playerNeighbor.Contains(choosePlaceId);
        // A showPlaceActorTyp outside 1 to 3 leaves the list empty and takes the branch that hides
        // all icons.
        List<int> actorKeyList = new List<int>();
        switch (showPlaceActorTyp)
        {
            case 1:
                actorKeyList = new List<int>(DateFile.instance.HaveActor(partId, placeId, true, false, false, true));
                break;
            case 2:
                actorKeyList = new List<int>(DateFile.instance.HaveActor(partId, placeId, false, true, false, true));
                break;
            case 3:
                actorKeyList = new List<int>(DateFile.instance.HaveActor(partId, placeId, false, false, true, true));
                break;
        }
        if (actorKeyList.Count > 0)
        {
            List<int> newActorKeyList = new List<int>();
            Dictionary<int, int> actorValueDict = new Dictionary<int, int>();
            int actorId;
            for (int i = 0; i < actorKeyList.Count; i++)
            {
                actorId = actorKeyList[i];
                int actorIsEnemy = int.Parse(DateFile.instance.GetActorDate(actorId, 20, false));
                // Sort key = |field 20| x (20000 if positive, else 21000) - field 11, ascending.
                // With field 20 at 0, field 11 of 50 (key -50) comes before 20 (key -20). Field 20
                // of 1 gives 20000 - field 11 and -1 gives 21000 - field 11, so negatives follow
                // positives of the same size. Dictionary.Add throws if HaveActor lists an actor id
                // twice.
                actorValueDict.Add(actorId, Mathf.Abs(actorIsEnemy) * (actorIsEnemy > 0 ? 20000 : 21000) - int.Parse(DateFile.instance.GetActorDate(actorId, 11, false)));
            }
            List<KeyValuePair<int, int>> actorDictList = new List<KeyValuePair<int, int>>(actorValueDict);
            actorDictList.Sort(delegate (KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) { return s1.Value.CompareTo(s2.Value); });
            foreach (KeyValuePair<int, int> val in actorDictList)
            {
                newActorKeyList.Add(val.Key);
            }
            // Existing children are reused in order and reactivated, new ones are instantiated
            // only past the pool, and leftovers are hidden. With 5 children and 3 actors, 0 to 2
            // are reused and 3 to 4 hidden; with 7 actors all 5 are reused and 2 created.
            int size = 0;
            int holderMaxChild = actorHolder.childCount;
            for (int j = 0; j < newActorKeyList.Count; j++)
            {
                int key = newActorKeyList[j];
                size++;
                GameObject actor;
                if (holderMaxChild >= size)
                {
                    actor = actorHolder.GetChild(size - 1).gameObject;
                    actor.SetActive(true);
                }
                else
                {
                    actor = Instantiate(actorIcon, Vector3.zero, Quaternion.identity);
                    actor.transform.SetParent(actorHolder, false);
                }
                // The "Actor,<id>" name is what UpdatePlaceActor(int) parses to find an actor's
                // icon.
                actor.name = "Actor," + key;
                actor.GetComponent<SetPlaceActor>().SetActor(key, showDetails);
            }
            if (holderMaxChild > size)
            {
                for (int i = size; i < holderMaxChild; i++)
                {
                    actorHolder.GetChild(i).gameObject.SetActive(false);
                }
            }
            UIMove.instance.PlaceActorUimove(true);
            // Only tiles of the displayed part exist, so the tile is refreshed only when the place
            // lies in the player's part; it is looked up by place id.
            if (partId == DateFile.instance.mianPartId)
            {
                worldMapPlaces[placeId].UpdatePlaceActors();
            }
        }
        else
        {
            for (int i = 0; i < actorHolder.childCount; i++)
            {
                actorHolder.GetChild(i).gameObject.SetActive(false);
            }
            UIMove.instance.PlaceActorUimove(false);
        }
    }
    //刷新地点角色在岗状态
    public void UpdatePlaceActor(int key)
    {
        //如果地点和选中地点的不一致，同时不与玩家所在地点相连，则不显示
        bool showDetails = DateFile.instance.mianPlaceId == choosePlaceId || playerNeighbor.Contains(choosePlaceId);
        // Works only while the actor panel is shown; it parses the id after the comma in each icon
        // name and updates every icon carrying that id, hidden pooled ones included.
        if (UIMove.instance.movePlaceActorIn)
        {
            for (int i = 0; i < actorHolder.childCount; i++)
            {
                GameObject actor = actorHolder.GetChild(i).gameObject;
                int actorKey = int.Parse(actor.name.Split(new[] { ',' })[1]);
                if (actorKey == key)
                {
                    actor.GetComponent<SetPlaceActor>().SetActor(key, showDetails);
                }
            }
        }
    }
    //移除地点角色
    private void RemoveActor()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child is reached.
        for (int i = 0; i < actorHolder.childCount; i++)
        {
            Destroy(actorHolder.GetChild(i).gameObject);
        }
    }
    //更新选择地点窗口的信息
    private void UpdateChoosePlaceMenu()
    {
        // Place texts and the actor list are refreshed for the selected place. A population above
        // 1000 is shown in thousands with integer division, so 2500 reads "2K" and exactly 1000
        // reads "1000".
        SetPlaceMassageDate(choosePartId, choosePlaceId);
        SetPlaceActor(choosePartId, choosePlaceId);
        int addition = DateFile.instance.GetPlaceResource(choosePartId, choosePlaceId)[8];
        if (addition > 1000)
        {
            addition = addition / 1000;
            populousText.text = addition + "K";
        }
        else
        {
            populousText.text = addition.ToString();
        }
        UpdateToStoryButton();
        // The home and healing buttons work only for the place the player stands on; healing also
        // needs its DateFile flag and no tutorial stage running.
        bool mianPlace = choosePartId == DateFile.instance.mianPartId && choosePlaceId == DateFile.instance.mianPlaceId;
        inToPlaceHomeButton.interactable = DateFile.instance.baseHomeDate[choosePartId].ContainsKey(choosePlaceId) && mianPlace;
        mapHealingButton[0].interactable = DateFile.instance.mapHealing1 && mianPlace && DateFile.instance.teachingOpening == 0;
        mapHealingButton[1].interactable = DateFile.instance.mapHealing2 && mianPlace && DateFile.instance.teachingOpening == 0;
        // showGongFaTreeButton follows field 2 of the place's gang, found through the place's key
        // 94, being 1.
        showGongFaTreeButton.interactable = int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 94)), 2)) == 1;
    }
    //显示选择地点菜单窗口
    public void ShowChoosePlaceMenu(int worldId, int partId, int placeId, Transform placeImage)
    {
        // Any click cancels a running path walk, and clicks during a step are ignored.
        startPathMove = false;
        if (DateFile.instance.playerMoveing)
            return;
        //如果点击相邻地点，直接移动
        if (worldId == chooseWorldId && partId == choosePartId && placeId == choosePlaceId && placeImage == choosePlace && worldId == DateFile.instance.mianWorldId && partId == DateFile.instance.mianPartId && placeId != DateFile.instance.mianPlaceId)
        {
            // A second click on the selected tile of the player's part, other than the player's
            // own tile, acts as a command: a neighbour is entered when dayTime covers
            // GetMapMoveNeed, while a need of 3 with dayTime 2 opens dialog 201 instead, except in
            // 1xx tutorial stages; the method then returns.
            if (playerNeighbor.Contains(placeId))
            {
                int needDayTime = DateFile.instance.GetMapMoveNeed(choosePartId, choosePlaceId);
                if (DateFile.instance.dayTime >= needDayTime)
                {
                    MoveToChoosePlace(true, -1);
                }
                else
                {
                    if (DateFile.instance.teachingOpening / 100 != 1)
                    {
                        // The strings from ChangeTrunYONMassage are joined one per line and placed
                        // before the dialog body.
                        List<string> trunChangeList = new List<string>(UIDate.instance.ChangeTrunYONMassage(DateFile.instance.massageDate[7021][1].Split(new[] { '|' })[3]));
                        string actorNameList = "";
                        for (int i = 0; i < trunChangeList.Count; i++)
                        {
                            actorNameList += trunChangeList[i] + "\n";
                        }
                        YesOrNoWindow.instance.SetYesOrNoWindow(201, DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[0], actorNameList + DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[1], false, true);
                    }
                }
                return;
            }
            else if (placeId == targetPlaceId && movePath.Count > 0)
            {
                // Clicking the current target again while a path exists starts the step-by-step
                // walk; execution then reaches the same-tile check below and returns without
                // refreshing.
                startPathMove = true;
                StartCoroutine(DoPathMove());
            }
        }
        //点击相同地块不刷新数据
        if (chooseWorldId == worldId && choosePartId == partId && choosePlaceId == placeId && choosePlace == placeImage)
            return;
        // A new selection stores the tile, recomputes the path markers for it and refreshes the
        // menu before moving the selection animation onto the tile image.
        chooseWorldId = worldId;
        choosePartId = partId;
        choosePlaceId = placeId;
        choosePlace = placeImage;
        UpdateMovePath(placeId);
        UpdateChoosePlaceMenu();
        choosePlaceAnim.transform.SetParent(placeImage, false);
        if (WindowManage.instance.informationWindow.activeInHierarchy)
        {
            WindowManage.instance.UpdateMianPlaceMassage(partId, placeId);
        }
        // Any open work window belonged to the previous selection, so it is closed.
        CloseWorkWindow(true);
        if (!showChoosePlaceButton)
        {
            showChoosePlaceButton = true;
            UIMove.instance.ChoosePlaceUimove(true);
        }
        // Tutorial stages 201, 203 and 400 show their hint window only while the place they point
        // at (11 or 12) is selected and remove it otherwise.
        if (DateFile.instance.teachingOpening > 0)
        {
            switch (DateFile.instance.teachingOpening)
            {
                case 201:
                    if (choosePlaceId != 11)
                    {
                        Teaching.instance.RemoveTeachingWindow(1);
                        Teaching.instance.RemoveTeachingWindow(2);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(1);
                    }
                    break;
                case 203:
                    if (choosePlaceId != 12)
                    {
                        Teaching.instance.RemoveTeachingWindow(5);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(5);
                    }
                    break;
                case 400:
                    if (choosePlaceId != 12)
                    {
                        Teaching.instance.RemoveTeachingWindow(0);
                    }
                    else
                    {
                        Teaching.instance.SetTeachingWindow(0);
                    }
                    break;
            }
        }
    }
    //执行连续移动
    IEnumerator DoPathMove()
    {
        // Each pass tries the first path node: MoveToChoosePlace with that id moves without
        // changing the selection and returns false when a step is running or a tutorial blocks it,
        // ending the loop. The 0.5 s wait outlasts the 0.4 s step, so PlayerMoveDone has rebuilt
        // movePath from the new position before the next pass. The loop also stops when
        // startPathMove is cleared, the path is empty or day time runs short.
        do
        {
            //检查下一步距离是否可达，不可达则终止移动
            doPathMoveing = false;
            if (movePath.Count > 0)
            {
                int nextPlaceId = movePath[0].placeId;
                int mapMoveNeed = DateFile.instance.GetMapMoveNeed(DateFile.instance.mianPartId, nextPlaceId);
                if (DateFile.instance.dayTime >= mapMoveNeed)
                {
                    doPathMoveing = MoveToChoosePlace(true, movePath[0].placeId);
                }
                else
                {
                    if (DateFile.instance.teachingOpening / 100 != 1)
                    {
                        List<string> trunChangeList = new List<string>(UIDate.instance.ChangeTrunYONMassage(DateFile.instance.massageDate[7021][1].Split(new[] { '|' })[3]));
                        string actorNameList = "";
                        for (int i = 0; i < trunChangeList.Count; i++)
                        {
                            actorNameList += trunChangeList[i] + "\n";
                        }
                        YesOrNoWindow.instance.SetYesOrNoWindow(201, DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[0], actorNameList + DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[1], false, true);
                    }
                    startPathMove = false;
                }
            }
            else
            {
                startPathMove = false;
            }
            yield return new WaitForSeconds(0.5f);
        }
        while (doPathMoveing && startPathMove);
    }
    //刷新移动路线
    public void UpdateMovePath(int toPlaceId)
    {
        // Old markers are destroyed first so each call shows just one route.
        for (int i = 0; i < movePathObject.Count; i++)
        {
            Destroy(movePathObject[i]);
        }
        movePathObject.Clear();
        // An id of -1 points movePath at the shared empty list and leaves targetPlaceId as it is;
        // any other id becomes the new target and a path is looked up from the player's place.
        if (toPlaceId == -1)
            movePath = emptyMovePath;
        else
        {
            targetPlaceId = toPlaceId;
            movePath = Pathfinding.FindPath(DateFile.instance.mianPlaceId, toPlaceId, true);
            // Each node gets a marker on its tile showing the cost to reach it, in colour 20005
            // when it fits in the remaining dayTime and 20010 otherwise; cost 4 with dayTime 3
            // shows 20010.
            foreach (var placeIdCost in movePath)
            {
                int placeId = placeIdCost.placeId;
                int cost = placeIdCost.costToHere;

                GameObject icon = Instantiate(movePathIcon, Vector3.zero, Quaternion.identity);
                icon.transform.SetParent(worldMapPlaces[placeId].GetComponent<WorldMapPlace>().placeImage.transform, false);
                icon.transform.Find("MovePathCostText").GetComponent<Text>().text = DateFile.instance.SetColoer(cost <= DateFile.instance.dayTime ? 20005 : 20010, cost.ToString());
                movePathObject.Add(icon);
            }
        }
    }
    //设置行走键盘按键
    private void GetMoveKey(int typ)
    {
        // Keyboard moves are refused while a dialog mask, the part map, settings, story, battle,
        // turn-change image or home window is up; the flag is reset so a later frame can try
        // again.
        if (YesOrNoWindow.instance.MaskShow() || partWorldMapWindow.activeInHierarchy || SystemSetting.instance.SystemSettingWindow.activeInHierarchy || StorySystem.instance.storySystem.activeInHierarchy || DateFile.instance.battleStart || UIDate.instance.trunChangeImage[0].gameObject.activeSelf || HomeSystem.instance.homeSystem.activeInHierarchy)
        {
            moveButtonDown = false;
            return;
        }
        int placeId = 0;
        int partSizeWeightn = int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][98]);
        // Up subtracts the side, left and right step by one with a wrap check, down adds the side
        // with a bound check. With side 5, left from 10 gives 9 but (9 + 1) % 5 == 0 marks it -1;
        // right from 14 gives 15, and 15 % 5 == 0 marks it -1. Up from row 0 goes negative, which
        // the >= 0 test rejects.
        switch (typ)
        {
            case 1:
                placeId = DateFile.instance.mianPlaceId - partSizeWeightn;
                break;
            case 2:
                placeId = DateFile.instance.mianPlaceId - 1;
                if ((placeId + 1) % partSizeWeightn == 0)
                {
                    placeId = -1;
                }
                break;
            case 3:
                placeId = DateFile.instance.mianPlaceId + partSizeWeightn;
                if (placeId >= partSizeWeightn * partSizeWeightn)
                {
                    placeId = -1;
                }
                break;
            case 4:
                placeId = DateFile.instance.mianPlaceId + 1;
                if (placeId % partSizeWeightn == 0)
                {
                    placeId = -1;
                }
                break;
        }
        if (placeId >= 0)
        {
            // Day time is checked before selecting, the same test ShowChoosePlaceMenu applies to
            // neighbour clicks.
            int needDayTime = DateFile.instance.GetMapMoveNeed(DateFile.instance.mianPartId, placeId);
            if (DateFile.instance.dayTime >= needDayTime)
            {
                Transform placeImage = worldMapPlaces[placeId].GetComponent<WorldMapPlace>().placeImage.transform;
                // When the tile was already selected, ShowChoosePlaceMenu itself starts the step
                // and the following MoveToChoosePlace returns false because playerMoveing is set;
                // otherwise the first call selects and the second moves.
                ShowChoosePlaceMenu(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, placeId, placeImage);
                MoveToChoosePlace(true, -1);
            }
            else
            {
                if (DateFile.instance.teachingOpening / 100 != 1)
                {
                    List<string> trunChangeList = new List<string>(UIDate.instance.ChangeTrunYONMassage(DateFile.instance.massageDate[7021][1].Split(new[] { '|' })[3]));
                    string actorNameList = "";
                    for (int i = 0; i < trunChangeList.Count; i++)
                    {
                        actorNameList += trunChangeList[i] + "\n";
                    }
                    YesOrNoWindow.instance.SetYesOrNoWindow(201, DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[0], actorNameList + DateFile.instance.massageDate[7021][0].Split(new[] { '|' })[1], false, true);
                }
            }
        }
        // Cleared at the end of each call, so a held key calls GetMoveKey again every frame; steps
        // are paced by playerMoveing, which rejects calls during the 0.4 s animation.
        moveButtonDown = false;
    }
    //玩家移动到选中地块 
    //toPlaceId：不更改choosePlaceId情况下跳转到该节点
    public bool MoveToChoosePlace(bool needTime = true, int toPlaceId = -1)
    {
        // A step is refused while another is animating. Without toPlaceId the selected tile is the
        // destination; with one, the player moves there while the selection stays put.
        if (DateFile.instance.playerMoveing)
            return false;
        int placeId = toPlaceId < 0 ? choosePlaceId : toPlaceId;
        Transform placeImage = placeId == choosePlaceId ? choosePlace : worldMapPlaces[placeId].GetComponent<WorldMapPlace>().placeImage.transform;
        // Tutorial stages restrict moves: 200 and 201 allow only place 11, 202 only place 12, and
        // 203 and 4xx allow none; each refusal fires its tutorial event and returns false.
        if (DateFile.instance.teachingOpening > 0)
        {
            if (DateFile.instance.teachingOpening == 200 || DateFile.instance.teachingOpening == 201)
            {
                if (placeId != 11)
                {
                    DateFile.instance.SetEvent(new[] { 0, -1, 13106 });
                    return false;
                }
            }
            if (DateFile.instance.teachingOpening == 202 && placeId != 12)
            {
                DateFile.instance.SetEvent(new[] { 0, -1, 13110 });
                return false;
            }
            if (DateFile.instance.teachingOpening == 203)
            {
                DateFile.instance.SetEvent(new[] { 0, -1, 13119 });
                return false;
            }
            if (DateFile.instance.teachingOpening / 100 == 4)
            {
                DateFile.instance.SetEvent(new[] { 0, -1, 13307 });
                return false;
            }
        }
        CloseWorkWindow(true);
        // SetParent without a second argument keeps the icon's world position, so MoveToPlace's
        // tween to local zero slides it from the old tile to the new one.
        worldMapPlayer.transform.SetParent(placeImage);
        // The move uses chooseWorldId and choosePartId, so it stays inside the selected part; the
        // cost array holds only the step's time, zero when needTime is false, and no ration or
        // talisman cost.
        MoveToPlace(chooseWorldId, choosePartId, placeId, new[] { !needTime ? 0 : DateFile.instance.GetMapMoveNeed(choosePartId, placeId), 0, 0 }, false, false);
        return true;
    }
    //获取移动需要
    //0-时间；1-干粮；2-神行符
    public int[] GetMoveTime(int worldId, int partId)
    {
        //时间
        int needTime = 10;
        //跨世界移动的干粮系数
        int worldMoveAdd = 0;
        //干粮
        int moveValue = 0;
        //前往其他世界
        if (worldId != DateFile.instance.mianWorldId)
        {
            // A move inside the same world costs 10 time and no rations; to another world, time
            // comes from the current world's key 201 + target id and the ration factor from the
            // target world's key 301.
            needTime = int.Parse(DateFile.instance.allWorldDate[DateFile.instance.mianWorldId][201 + worldId]);
            worldMoveAdd = int.Parse(DateFile.instance.allWorldDate[worldId][301]);
        }
        //神行万里加成，移动时间减少
        int mianWeaponId = int.Parse(DateFile.instance.GetActorDate(DateFile.instance.MianActorID(), 311, false));
        // The weapon's item key 907 is a percentage cut with integer division: time 30 with 20
        // gives 30 - 600/100 = 24. Rations are time x factor x 5, so 24 with factor 2 gives 240.
        if (mianWeaponId != 0)
        {
            needTime -= needTime * int.Parse(DateFile.instance.GetItemDate(mianWeaponId, 907, true)) / 100;
        }
        moveValue = needTime * worldMoveAdd * 5;
        //神行符
        int getResource = 0;
        // Talismans are due only when the target part's base flag is 0; the price is 50 for each
        // flagged part across all worlds beyond the first, floored at 0, so three flagged parts
        // cost 100 and none or one cost 0.
        if (DateFile.instance.baseWorldDate[worldId][partId][0] == 0)
        {
            int baseCount = 0;
            List<int> baseCountList = new List<int>(DateFile.instance.baseWorldDate.Keys);
            for (int i = 0; i < baseCountList.Count; i++)
            {
                int worldKey = baseCountList[i];
                List<int> worldPartKey = new List<int>(DateFile.instance.baseWorldDate[worldKey].Keys);
                for (int j = 0; j < worldPartKey.Count; j++)
                {
                    if (DateFile.instance.baseWorldDate[worldKey][worldPartKey[j]][0] != 0)
                    {
                        baseCount++;
                    }
                }
            }
            getResource = Mathf.Max((baseCount - 1) * 50, 0);
        }
        // Returns time, rations and talismans in that order, which MoveToMap, StartMove and
        // ChangeMoveNeed read by position.
        return new[] { needTime, moveValue, getResource };
    }
    //查看选择的地点
    public void LookToChoosePlace()
    {
        // Guarded by showChossePlace; it refreshes the work window contents and then toggles the
        // window open or closed.
        if (showChossePlace)
            return;
        showChossePlace = true;
        UpdateWorkWindow();
        if (workWindowIsShow)
        {
            CloseWorkWindow(true);
        }
        else
        {
            ShowWorkWindow();
        }
    }
    //更新任务窗口
    private void UpdateWorkWindow()
    {
        // When the place already has a work, its manpower (key 12), name, power and remove icon
        // come from worldMapWorkState minus 1, because DoManpowerWork stores type + 1; power of 0
        // or less is coloured 20002.
        if (DateFile.instance.HaveWork(choosePartId, choosePlaceId))
        {
            removeWorkButton.SetActive(true);
            useManpowerText.text = DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12);
            int typ = DateFile.instance.worldMapWorkState[choosePartId][choosePlaceId] - 1;
            workingText.text = DateFile.instance.massageDate[151][0].Split(new[] { '|' })[typ];
            int add = UIDate.instance.GetWorkPower(typ, choosePartId, choosePlaceId);
            workPowerText.text = DateFile.instance.SetColoer(add <= 0 ? 20002 : 20004, $"+{add} / {DateFile.instance.massageDate[3][1]}");
            removeButtonImage.sprite = GetSprites.instance.timeWorkImage[typ + 12];
        }
        else
        {
            removeWorkButton.SetActive(false);
        }
        // Work buttons are usable only on the player's own place, when its key 12 value is above 0
        // and PlaceIsBad is false; tutorial stage 201 leaves just button 1, and other stages
        // disable all.
        bool able = DateFile.instance.mianWorldId == chooseWorldId && DateFile.instance.mianPartId == choosePartId && DateFile.instance.mianPlaceId == choosePlaceId && int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12)) > 0 && !DateFile.instance.PlaceIsBad(choosePartId, choosePlaceId);
        for (int i = 0; i < allworkButton.Length; i++)
        {
            allworkButton[i].interactable = able;
            if (able)
            {
                if (DateFile.instance.teachingOpening == 201)
                {
                    allworkButton[i].interactable = i == 1;
                }
                else if (DateFile.instance.teachingOpening != 0)
                {
                    allworkButton[i].interactable = false;
                }
            }
        }
        // The time-cost markers appear under the same condition that makes WorkButton start timed
        // work directly, and only on usable buttons.
        bool showNeed = DateFile.instance.HaveWork(choosePartId, choosePlaceId) || UIDate.instance.GetMaxManpower() <= 0 || UIDate.instance.GetUseManPower() <= 0;
        for (int i = 0; i < workTimeNeed.Length; i++)
        {
            workTimeNeed[i].SetActive(showNeed && allworkButton[i].interactable);
        }
        if (choosePlaceId == 11 && DateFile.instance.teachingOpening == 201)
        {
            Teaching.instance.RemoveTeachingWindow(1);
            Teaching.instance.SetTeachingWindow(2);
        }
    }
    //显示窗口
    private void ShowWorkWindow()
    {
        workWindowIsShow = true;
        workWindow.gameObject.SetActive(true);
        // Slides the window up to y 267 on unscaled time; showChossePlace is cleared when it
        // arrives, so LookToChoosePlace is locked during the slide.
        workWindow.DOAnchorPosY(267, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(delegate { showChossePlace = false; });

        lookToChoosePlaceButton.interactable = false;
    }
    //关闭窗口
    public void CloseWorkWindow(bool allClose)
    {
        // A full close, or any close with no type window open, hides everything and resets the
        // window to y -300 so the next ShowWorkWindow slides from there; otherwise only the type
        // window closes, giving a two-step back-out.
        if (allClose || !workTypWindow.activeSelf)
        {
            if (workTypWindow.activeSelf)
            {
                workTypWindow.SetActive(false);
            }
            lookToChoosePlaceButton.interactable = true;
            workWindow.anchoredPosition = new Vector3(164.5f, -300, 0);
            workWindow.gameObject.SetActive(false);
            workWindowIsShow = false;
            if (choosePlaceId == 11 && DateFile.instance.teachingOpening == 201)
            {
                Teaching.instance.RemoveTeachingWindow(2);
                Teaching.instance.SetTeachingWindow(1);
            }
        }
        else
        {
            workTypWindow.SetActive(false);
        }
    }
    //按下按钮
    public void WorkButton(int workTyp)
    {
        // Timed work starts directly when the place already has a work or when max or usable
        // manpower is 0 or less; otherwise the type window opens with its costs.
        chooseWorkTyp = workTyp;
        if (DateFile.instance.HaveWork(choosePartId, choosePlaceId) || UIDate.instance.GetMaxManpower() <= 0 || UIDate.instance.GetUseManPower() <= 0)
        {
            ChooseTimeWork();
        }
        else
        {
            ShowWorkNeed();
            workTypWindow.SetActive(true);
        }
    }
    //展示雇佣需要
    public void ShowWorkNeed()
    {
        // Time is coloured 20010 when dayTime is below the cost. Manpower is coloured 20002 when
        // the place already uses manpower, 20008 when enough is free and 20010 otherwise.
        timeWorkTime.text = DateFile.instance.SetColoer(DateFile.instance.dayTime < timeWorkNeed ? 20010 : 20008, "-" + timeWorkNeed);
        int needManpower = int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12));
        workNeedManpowerText.text = DateFile.instance.SetColoer(DateFile.instance.manpowerUseList.ContainsKey(choosePartId) && DateFile.instance.manpowerUseList[choosePartId].ContainsKey(choosePlaceId) ? 20002 : (UIDate.instance.UpdateManpower() >= needManpower ? 20008 : 20010), "-" + needManpower);
        workTypImage.sprite = GetSprites.instance.timeWorkImage[chooseWorkTyp];
    }
    //选择雇佣
    public void ChooseTimeWork()
    {
        // Too little day time only shows a dialog; the work itself, and its time cost, come later
        // through StartTimeWork and EndTimeWork.
        if (DateFile.instance.dayTime < timeWorkNeed)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp] + DateFile.instance.massageDate[157][1], DateFile.instance.massageDate[112][1], false, true);
        }
        else
        {
            // Old icons are destroyed at the end of the frame, and StartTimeWork waits 0.3 s
            // before counting icons, so leftovers are gone by then.
            RemoveAllResourceIcon();
            YesOrNoWindow.instance.ShwoWindowMask(timeWorkWindow.transform, true);
            timeWorkBar.fillAmount = 0;
            timeWorkText.text = $"{DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp])}\n{0}";
            timeWorkImage.sprite = GetSprites.instance.timeWorkImage[chooseWorkTyp + 6];
            timeWorkWindow.SetActive(true);

            Component[] allChildObject = timeWorkWindow.GetComponentsInChildren<Component>();
            foreach (var childObj in allChildObject)
            {
                if (childObj is Graphic)
                {
                    (childObj as Graphic).CrossFadeAlpha(0f, 0f, false);
                    (childObj as Graphic).CrossFadeAlpha(1f, 0.3f, false);
                }
            }

            int resource = DateFile.instance.GetPlaceResource(choosePartId, choosePlaceId)[chooseWorkTyp];
            // Yield is 40% of the place's resource below 100 and 60% from 100 up, then jittered by
            // up to 20% either way; the +1 makes the upper bound reachable. Resource 150 gives 90
            // and a range of 72 to 108; resource 50 gives 20 and 16 to 24. Negative results are
            // clamped to 0.
            int getValue = resource < 100 ? resource * 40 / 100 : resource * 60 / 100;
            getValue += UnityEngine.Random.Range(-getValue * 20 / 100, getValue * 20 / 100 + 1);
            // The item is picked now with getItem false, so nothing is granted until TimeWorkEnd.
            StartCoroutine(StartTimeWork(0.3f, Mathf.Max(getValue, 0), GetTimeWorkItem(DateFile.instance.MianActorID(), choosePartId, choosePlaceId, chooseWorkTyp, -1, false, true)));
            if (DateFile.instance.teachingOpening == 201)
            {
                DateFile.instance.teachingOpening = 202;
                Teaching.instance.RemoveTeachingWindow(2);
            }
        }
    }
    //生成获取到的资源
    IEnumerator StartTimeWork(float waitTime, int addResource, int getItemId)
    {
        // Without an item the threshold 999 is out of reach; with one, a random point between 0.2
        // and 0.8 of the bar triggers the single large item icon.
        bool getItemChance = getItemId != 0;
        float getItemChanceValue = getItemId == 0 ? 999f : UnityEngine.Random.Range(0.2f, 0.8f);
        yield return new WaitForSeconds(waitTime);
        // The bar grows 0.005 per frame, about 200 frames, and icons are spawned until their count
        // matches the share of the yield filled so far.
        while (timeWorkBar.fillAmount < 1f)
        {
            timeWorkBar.fillAmount += 0.005f;
            // Convert.ToInt32 rounds to the nearest integer, ties to even: yield 90 at half the
            // bar gives 45.
            int getResource = System.Convert.ToInt32(addResource * timeWorkBar.fillAmount / 1f);
            // GetResourceIcon adds its child before its first yield and StartCoroutine runs that
            // part at once, so childCount grows inside this inner loop and the loop ends.
            while (useResourceLevelHolder.childCount < getResource)
            {
                if (getItemChance && timeWorkBar.fillAmount >= getItemChanceValue)
                {
                    getItemChance = false;
                    StartCoroutine(GetResourceIcon(getResource, true));
                }
                else
                    StartCoroutine(GetResourceIcon(getResource, false));
            }
            yield return (DateFile.instance.waitForFrame);
        }
        yield return new WaitForSeconds(0.5f);
        TimeWorkEnd(addResource, getItemId);
    }
    /// <summary>
    /// Each icon drops from a random x with a random sideways push on its Rigidbody2D; after 0.5 s
    /// the shown total becomes the icon count times the multipliers TimeWorkEnd pays out, so 30
    /// icons of type 2 with worldResource 0 show 120.
    /// </summary>
    IEnumerator GetResourceIcon(int getResource, bool getItem)
    {
        GameObject icon = Instantiate(MakeSystem.instance.resourceLevelIcon, Vector3.zero, Quaternion.identity);
        icon.transform.SetParent(useResourceLevelHolder, false);
        icon.transform.localPosition = new Vector3(UnityEngine.Random.Range(-150, 151), 150, 0);
        if (getItem)
        {
            icon.transform.localScale = new Vector3(1.5f, 1.5f);
            icon.GetComponent<Image>().sprite = GetSprites.instance.makeResourceIcon[7];
        }
        else
        {
            icon.transform.localScale = new Vector3(0.75f, 0.75f);
            icon.GetComponent<Image>().sprite = GetSprites.instance.makeResourceIcon[chooseWorkTyp];
        }
        icon.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-50f, 50f), 0));
        yield return new WaitForSeconds(0.5f);
        int powerAdd = DateFile.instance.worldResource != 0 ? getMoneyPower : getMoneyPower * 2;
        int resourcePowerAdd = DateFile.instance.worldResource != 0 ? getResourcePower : getResourcePower * 2;
        timeWorkText.text =$"{DateFile.instance.SetColoer(10002, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp])}\n{(chooseWorkTyp != 5 ? getResource * resourcePowerAdd : getResource * powerAdd)}";
    }
    //清除所有的资源图标
    private void RemoveAllResourceIcon()
    {
        // Destroy is deferred to the end of the frame, so the loop reaches every child.
        for (int i = 0; i < useResourceLevelHolder.childCount; i++)
        {
            Destroy(useResourceLevelHolder.GetChild(i).gameObject);
        }
    }
    //获取resource
    private void TimeWorkEnd(int addResource, int getItemId)
    {
        // The item picked when the work started is granted here; tutorial stage 202 then opens
        // hint window 3.
        if (getItemId != 0)
        {
            DateFile.instance.GetItem(DateFile.instance.MianActorID(), getItemId, 1, true, 0, 0);
            if (DateFile.instance.teachingOpening == 202)
            {
                Teaching.instance.SetTeachingWindow(3);
            }
        }
        // Each timed work lowers that resource at the place by 25% of its cap.
        UIDate.instance.ChangePlaceResource(false, -25, choosePartId, choosePlaceId, chooseWorkTyp, true);
        UpdateWorkWindow();

        int powerAdd = DateFile.instance.worldResource != 0 ? getMoneyPower : getMoneyPower * 2;
        int resourcePowerAdd = DateFile.instance.worldResource != 0 ? getResourcePower : getResourcePower * 2;

        // The main actor receives yield x multiplier in the worked resource type, matching the
        // last number on screen.
        UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), chooseWorkTyp, chooseWorkTyp != 5 ? addResource * resourcePowerAdd : addResource * powerAdd, true);
        // Fades the window out; EndTimeWork then charges timeWorkNeed, hides it and lifts the
        // mask, and in 2xx tutorial stages also closes the work window and fires event 13107.
        Component[] allChildObject = timeWorkWindow.GetComponentsInChildren<Component>();
        foreach (var childObj in allChildObject)
        {
            if (childObj is Graphic)
            {
                (childObj as Graphic).CrossFadeAlpha(0f, 0.3f, false);
            }
        }
        StartCoroutine(EndTimeWork(0.3f));
    }
    IEnumerator EndTimeWork(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        UIDate.instance.ChangeTime(false, timeWorkNeed);
        timeWorkWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(timeWorkWindow.transform, false);
        if (DateFile.instance.teachingOpening / 100 == 2)
        {
            CloseWorkWindow(true);
            DateFile.instance.SetEvent(new[] { 0, -1, 13107 });
        }
    }
    //获取获取到的物品
    public int GetTimeWorkItem(int actorId, int partId, int placeId, int workTyp, int showGetTyp, bool getItem = true, bool actorWork = false)
    {
        // In 2xx tutorial stages work type 1 returns fixed item 3003 without rolling.
        if (DateFile.instance.teachingOpening / 100 == 2 && workTyp == 1)
        {
            return 3003;
        }
        else
        {
            int itemId = 0;
            int powerValue = DateFile.instance.GetPlaceResource(partId, placeId)[workTyp];
            // The max (place key workTyp + 1) is floored at 1 to avoid dividing by zero. The drop
            // chance is fill percent minus 25: 80 of 100 gives 55%, and at 25% fill or less no
            // item drops.
            int maxValue = Mathf.Max(int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, workTyp + 1)), 1);
            if (UnityEngine.Random.Range(0, 100) < powerValue * 100 / maxValue - 25)
            {
                int placeTypeId = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 13));
                string[] getItemKey = DateFile.instance.timeWorkBootyDate[placeTypeId][workTyp + 1].Split(new[] { '|' });
                // One id is drawn from the place type's '|'-separated list under workTyp + 1; an
                // id of 0 or less means no item.
                itemId = int.Parse(getItemKey[UnityEngine.Random.Range(0, getItemKey.Length)]);
                if (itemId > 0)
                {
                    // When an actor works, each neighbour whose key 83 type equals the place's
                    // adds 200 to the base of 100.
                    int chance = 100;
                    if (actorWork)
                    {
                        int partTyp = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 83));
                        List<int> neighbor = DateFile.instance.GetWorldMapNeighbor(partId, placeId);
                        for (int i = 0; i < neighbor.Count; i++)
                        {
                            if (int.Parse(DateFile.instance.GetNewMapDate(partId, neighbor[i], 83)) == partTyp)
                            {
                                chance += 200;
                            }
                        }
                    }
                    // Upgrade chance = table value (workTyp + 1001) + max(max - 100, 0) / 10 x
                    // chance / 100. Base 10, max 300 and chance 300 give 10 + 20 x 300 / 100 = 70.
                    int mianValue = int.Parse(DateFile.instance.timeWorkBootyDate[placeTypeId][workTyp + 1001]) + Mathf.Max(maxValue - 100, 0) / 10 * chance / 100;
                    if (UnityEngine.Random.Range(0, 100) < mianValue)
                    {
                        int mianCount = int.Parse(DateFile.instance.timeWorkBootyDate[placeTypeId][workTyp + 101]);
                        // On success, mianCount rolls of exValue percent each add 1 to the item
                        // id; exValue scales the upgrade chance by fill, so 70 at 50% fill gives
                        // 35.
                        int exValue = mianValue * (powerValue * 100 / maxValue) / 100;
                        for (int i = 0; i < mianCount; i++)
                        {
                            if (UnityEngine.Random.Range(0, 100) < exValue)
                            {
                                itemId++;
                            }
                        }
                    }
                    if (getItem)
                    {
                        // With getItem the item is granted through GetItem and its return value
                        // becomes the result.
                        itemId = DateFile.instance.GetItem(actorId, itemId, 1, true, showGetTyp, 0);
                    }
                }
            }
            return itemId;
        }
    }
    //根据在岗角色而不是人力消耗
    public void ChooseManpowerWork()
    {
        // Three outcomes: place already on the manpower list gives an info dialog, too little free
        // manpower gives another, otherwise confirmation dialog 152 opens.
        int workCost = int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12));
        if (DateFile.instance.manpowerUseList.ContainsKey(choosePartId) && DateFile.instance.manpowerUseList[choosePartId].ContainsKey(choosePlaceId))
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp] + DateFile.instance.massageDate[157][1], DateFile.instance.massageDate[113][0], false, true);
        }
        else if (UIDate.instance.UpdateManpower() < workCost)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp] + DateFile.instance.massageDate[157][1], DateFile.instance.massageDate[112][0], false, true);
        }
        else
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(152, DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp] + DateFile.instance.massageDate[157][1], DateFile.instance.massageDate[110][0], false, true);
        }
    }
    //执行雇佣
    public void DoManpowerWork()
    {
        // Reports the job, adds it to the work list with its manpower cost, and stores type + 1 so
        // that UpdateWorkWindow's minus 1 recovers the type.
        TipsWindow.instance.SetTips(16, new[] { DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 0), DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12), DateFile.instance.massageDate[151][0].Split(new[] { '|' })[chooseWorkTyp] }, 300);
        UIDate.instance.UPlistAdd(chooseWorkTyp, choosePartId, choosePlaceId, int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12)));
        DateFile.instance.SetMapWork(choosePartId, choosePlaceId, chooseWorkTyp + 1);
        UpdateWorkWindow();
        // Closing with false returns from the type window to the work window.
        CloseWorkWindow(false);
    }
    //地点窗口下方工作场所一键移除
    public void RemoveWorking()
    {
        YesOrNoWindow.instance.SetYesOrNoWindow(151, DateFile.instance.massageDate[115][0], DateFile.instance.massageDate[116][0], false, true);
    }
    public void RemoveWorkingDate()
    {
        // The work type comes from index 1 of the place's manpower list entry.
        int typ = DateFile.instance.manpowerUseList[choosePartId][choosePlaceId][1];
        TipsWindow.instance.SetTips(17, new[] { DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 0), DateFile.instance.massageDate[151][0].Split(new[] { '|' })[typ] }, 300);
        // minusPower counts how many of place, part and world differ from the player's place and
        // gang 16's fields 3 and 11; the 0 to 3 result goes to AddBackManpower, which isn't called
        // at 0.
        int minusPower = 0;
        if (choosePlaceId != DateFile.instance.mianPlaceId)
        {
            minusPower++;
        }
        if (choosePartId != int.Parse(DateFile.instance.GetGangDate(16, 3)))
        {
            minusPower++;
        }
        if (chooseWorldId != int.Parse(DateFile.instance.GetGangDate(16, 11)))
        {
            minusPower++;
        }
        if (minusPower > 0)
        {
            UIDate.instance.AddBackManpower(choosePartId, choosePlaceId, int.Parse(DateFile.instance.GetNewMapDate(choosePartId, choosePlaceId, 12)), minusPower);
        }
        UIDate.instance.UPlistRemove(typ, choosePartId, choosePlaceId);
        DateFile.instance.SetMapWork(choosePartId, choosePlaceId, 0);
        UpdateWorkWindow();
        if (removeWorkButton.activeSelf)
        {
            removeWorkButton.SetActive(false);
        }
    }
    //世界地图界面地点队伍在岗时一键遣散功能
    private int removeWorkPart;
    /// <summary>
    /// The map icon's target is stored here for IconRemoveWorkingDate, which takes no arguments and
    /// runs after dialog 155.
    /// </summary>
    private int removeWorkPlace;
    //地图界面右下角工作场所Icon点击处理
    public void IconRemoveWorking(int partId, int placeId)
    {
        removeWorkPart = partId;
        removeWorkPlace = placeId;
        YesOrNoWindow.instance.SetYesOrNoWindow(155, DateFile.instance.massageDate[115][0], DateFile.instance.massageDate[116][0], false, true);
    }
    //地图界面地点队伍在岗时一键遣散功能
    public void IconRemoveWorkingDate()
    {
        // Mirrors RemoveWorkingDate for the stored part and place; the work window refresh
        // afterwards still targets the selected place.
        int typ = DateFile.instance.manpowerUseList[removeWorkPart][removeWorkPlace][1];
        TipsWindow.instance.SetTips(17, new[] { DateFile.instance.GetNewMapDate(removeWorkPart, removeWorkPlace, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(removeWorkPart, removeWorkPlace, 0), DateFile.instance.massageDate[151][0].Split(new[] { '|' })[typ] }, 300);
        int minusPower = 0;
        if (removeWorkPlace != DateFile.instance.mianPlaceId)
        {
            minusPower++;
        }
        if (removeWorkPart != int.Parse(DateFile.instance.GetGangDate(16, 3)))
        {
            minusPower++;
        }
        if (chooseWorldId != int.Parse(DateFile.instance.GetGangDate(16, 11)))
        {
            minusPower++;
        }
        if (minusPower > 0)
        {
            UIDate.instance.AddBackManpower(removeWorkPart, removeWorkPlace, int.Parse(DateFile.instance.GetNewMapDate(removeWorkPart, removeWorkPlace, 12)), minusPower);
        }
        UIDate.instance.UPlistRemove(typ, removeWorkPart, removeWorkPlace);
        DateFile.instance.SetMapWork(removeWorkPart, removeWorkPlace, 0);
        UpdateWorkWindow();
        if (removeWorkButton.activeSelf)
        {
            removeWorkButton.SetActive(false);
        }
    }
    //关闭下玄门界面
    IEnumerator DoMapHealingOver()
    {
        // The healing window stays 1.5 s, then its graphics fade out over 0.2 s on unscaled time
        // before DoMapHealingDone hides it.
        yield return new WaitForSeconds(1.5f);
        Component[] allChildObject = doMapHealingWindow.GetComponentsInChildren<Component>();
        foreach (var childObj in allChildObject)
        {
            if (childObj is Graphic)
            {
                (childObj as Graphic).CrossFadeAlpha(0f, 0.2f, true);
            }
        }
        StartCoroutine(DoMapHealingDone());
    }
    IEnumerator DoMapHealingDone()
    {
        yield return new WaitForSeconds(0.2f);
        doMapHealingWindow.gameObject.SetActive(false);
    }
    //玩家雇佣下玄门服务
    public void MapHealing(int typ)
    {
        // Texts come from message row 523 + typ; if resource 4 is below the place's cost an info
        // dialog quotes it, otherwise confirmation dialog 153 + typ does, so typ 1 uses row 524
        // and dialog 154.
        int mianEventId = 523 + typ;
        int needValue = MapHealingNeed(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
        int actorResource = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[4];
        if (actorResource < needValue)
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[mianEventId][2].Split(new[] { '|' })[0], $"{DateFile.instance.massageDate[mianEventId][3].Split(new[] { '|' })[0]}{needValue}{DateFile.instance.massageDate[mianEventId][3].Split(new[] { '|' })[1]}", false, false);
        }
        else
            YesOrNoWindow.instance.SetYesOrNoWindow(153 + typ, DateFile.instance.massageDate[mianEventId][2].Split(new[] { '|' })[0], $"{DateFile.instance.massageDate[mianEventId][2].Split(new[] { '|' })[1]}{needValue}{DateFile.instance.massageDate[mianEventId][2].Split(new[] { '|' })[2]}", false, true);
    }
    public void DoMapHealing(int typ)
    {
        // Only the chosen service's image is shown; its graphics fade in over 0.5 s and
        // DoMapHealingOver schedules the close.
        for (int i = 0; i < doMapHealingImage.Length; i++)
        {
            doMapHealingImage[i].SetActive(false);
        }
        doMapHealingImage[typ].SetActive(true);
        doMapHealingWindow.gameObject.SetActive(true);
        Component[] allChildObject = doMapHealingWindow.GetComponentsInChildren<Component>();
        foreach (var childObj in allChildObject)
        {
            if (childObj is Graphic)
            {
                (childObj as Graphic).CrossFadeAlpha(0f, 0f, true);
                (childObj as Graphic).CrossFadeAlpha(1f, 0.5f, true);
            }
        }
        StartCoroutine(DoMapHealingOver());
        int actorId = DateFile.instance.MianActorID();
        List<int> teamActorList = new List<int>(DateFile.instance.GetFamily(false, true));
        // Using a service clears its DateFile flag, which UpdateChoosePlaceMenu requires before
        // enabling that button.
        if (typ == 0)
        {
            DateFile.instance.mapHealing1 = false;
            // Strength = main actor's value 509 plus half of every other member's, and the amount
            // is 100 + half of that, capped at 350. Main 200 with two others of 100 gives 300 and
            // heals 250; a strength of 500 or more reaches the cap.
            int healingValue = DateFile.instance.GetActorValue(actorId, 509);
            for (int i = 0; i < teamActorList.Count; i++)
            {
                int key = teamActorList[i];
                if (key != actorId)
                {
                    healingValue += DateFile.instance.GetActorValue(key, 509, false) * 50 / 100;
                }
            }
            int healingInjuryValue = Mathf.Min(100 + healingValue * 50 / 100, 350);
            for (int i = 0; i < teamActorList.Count; i++)
            {
                int key = teamActorList[i];
                // Only members with Hp or Sp above 0 are treated; injury keys are copied into a
                // list so the loop doesn't enumerate the dictionary RemoveInjury works on, and
                // each gets the negated amount.
                if (ActorMenu.instance.Hp(key) > 0 || ActorMenu.instance.Sp(key) > 0)
                {
                    List<int> injuryList = new List<int>(DateFile.instance.actorInjuryDate[key].Keys);
                    for (int j = 0; j < injuryList.Count; j++)
                    {
                        DateFile.instance.RemoveInjury(key, injuryList[j], -healingInjuryValue);
                    }
                }
            }
        }
        else
        {
            DateFile.instance.mapHealing2 = false;
            int healingValue = DateFile.instance.GetActorValue(actorId, 510);
            for (int i = 0; i < teamActorList.Count; i++)
            {
                int key = teamActorList[i];
                if (key != actorId)
                {
                    healingValue += DateFile.instance.GetActorValue(key, 510, false) * 50 / 100;
                }
            }
            // Same formula with value 510; each of six poison kinds (actor keys 51 to 56) above 0
            // is lowered by the amount, floored at 0 and written back as a string.
            int healingPoisonValue = Mathf.Min(100 + healingValue * 50 / 100, 350);
            for (int i = 0; i < teamActorList.Count; i++)
            {
                int key = teamActorList[i];
                for (int j = 0; j < 6; j++)
                {
                    int actorPoison = ActorMenu.instance.Poison(key, j);
                    if (actorPoison > 0)
                    {
                        DateFile.instance.actorsDate[key][51 + j] = Mathf.Max(0, actorPoison - healingPoisonValue).ToString();
                    }
                }
            }
        }
        mapHealingButton[typ].interactable = false;
        // The cost is recomputed from the player's place, giving the value MapHealing checked.
        UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 4, -MapHealingNeed(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId), true);
    }
    //获取下玄门服务的消耗
    public int MapHealingNeed(int partId, int placeId)
    {
        int foodNeed = 0;
        // Cost by key 89: 1 or 2 give 60, 3 gives 120, 4 gives 240, 5 gives 180, 6 gives 600, and
        // anything else 300.
        switch (int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 89)))
        {
            case 1:
                foodNeed = 60;
                break;
            case 2:
                foodNeed = 60;
                break;
            case 3:
                foodNeed = 120;
                break;
            case 4:
                foodNeed = 240;
                break;
            case 5:
                foodNeed = 180;
                break;
            case 6:
                foodNeed = 600;
                break;
            default:
                foodNeed = 300;
                break;
        }
        return foodNeed;
    }
    //跳转到剧情选择菜单
    public void OpenToStory()
    {
        // GetActorXY overwrites playerX and playerY with the selected place. For the player's own
        // place more than 200 px off on either axis, the holder tweens there over 1 s, snaps
        // exactly and opens the story menu on completion; otherwise the menu opens at once.
        CloseWorkWindow(true);
        GetActorXY(choosePartId, choosePlaceId);
        // The distance test runs only when the outer place test holds, since the inner if is the
        // outer one's whole body.
        if (chooseWorldId == DateFile.instance.mianWorldId && choosePartId == DateFile.instance.mianPartId && choosePlaceId == DateFile.instance.mianPlaceId)
            if (Math.Abs(worldMapPlaceHolder.localPosition.x - playerX) > 200 || Math.Abs(worldMapPlaceHolder.localPosition.y - playerY) > 200)
            {
                worldMapPlaceHolder.DOLocalMove(new Vector3(playerX, playerY, 0), 1f).OnComplete(delegate
               {
                   worldMapPlaceHolder.localPosition = new Vector3(playerX, playerY, 0);
                   StorySystem.instance.ShowToStoryMenu(choosePartId, choosePlaceId, DateFile.instance.worldMapState[choosePartId][choosePlaceId][0]);
               });
                return;
            }
        StorySystem.instance.ShowToStoryMenu(choosePartId, choosePlaceId, DateFile.instance.worldMapState[choosePartId][choosePlaceId][0]);
    }
    //根据图标跳转随机事件
    public void IconOpenToStory(int partId, int placeId)
    {
        // Same flow for an icon's part and place; the world is not compared.
        CloseWorkWindow(true);
        GetActorXY(partId, placeId);
        if (partId == DateFile.instance.mianPartId && placeId == DateFile.instance.mianPlaceId)
            if (Math.Abs(worldMapPlaceHolder.localPosition.x - playerX) > 200 || Math.Abs(worldMapPlaceHolder.localPosition.y - playerY) > 200)
            {
                worldMapPlaceHolder.DOLocalMove(new Vector3(playerX, playerY, 0), 1f).OnComplete(delegate
               {
                   worldMapPlaceHolder.localPosition = new Vector3(playerX, playerY, 0);
                   StorySystem.instance.ShowToStoryMenu(partId, placeId, DateFile.instance.worldMapState[partId][placeId][0]);
               });
                return;
            }
        StorySystem.instance.ShowToStoryMenu(partId, placeId, DateFile.instance.worldMapState[partId][placeId][0]);
    }
    //设置相遇按钮是否可用
    public void UpdateToStoryButton()
    {
        openToStoryButton.interactable = DateFile.instance.HaveStory(choosePartId, choosePlaceId);
    }
    //跳转到家园界面
    public void InToPlaceHome()
    {
        HomeSystem.instance.ShowHomeSystem(false);
    }
    //设置选择地点窗口中显示的属性
    public void SetPlaceMassageDate(int partId, int placeId)
    {
        // The place title shows key 98 on the first line and the coloured name (key 0) below.
        UIDate.instance.UpdatePlaceResource(partId, placeId);
        UIDate.instance.moveMapPlaceName.text = DateFile.instance.GetNewMapDate(partId, placeId, 98) + "\n" + DateFile.instance.SetColoer(10003, DateFile.instance.GetNewMapDate(partId, placeId, 0));
    }
    //初始化
    void Awake()
    {
        // DateFile.instance is read here, so it must already be set when this Awake runs. Text i
        // shows world i's name, a separator and placeWorldDate[i + 1] key 98; mapGongText i reads
        // placeWorldDate[i + 101].
        instance = this;
        worldMapView.localPosition = new Vector3(0, 0, 0);
        for (int i = 0; i < mapPlaceText.Length; i++)
        {
            mapPlaceText[i].text = DateFile.instance.allWorldDate[i][0] + DateFile.instance.massageDate[10][2] + DateFile.instance.placeWorldDate[i + 1][98];
        }
        for (int i = 0; i < mapGongText.Length; i++)
        {
            mapGongText[i].text = DateFile.instance.placeWorldDate[i + 101][98];
        }
    }
    void Start()
    {
        mapMoveNameText.text = DateFile.instance.massageDate[0][3];
        // The first move uses the saved position with noNeed true and neither dialog nor loading,
        // so StartMove builds the grid at once and charges nothing.
        MoveToMap(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, true, false, false);
        // The healing window is centred and hidden until DoMapHealing shows it.
        doMapHealingWindow.localPosition = new Vector3(0, 0, 0);
        doMapHealingWindow.gameObject.SetActive(false);
    }
    //键盘按键
    void Update()
    {
        // Space goes to the turn button without checking open windows.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UIDate.instance.ChangeTrunButton();
        }
        // Either mouse button cancels a path walk; DoPathMove stops after its current wait.
        if (startPathMove && (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)))
        {
            startPathMove = false;
        }
        // Keys are checked in W, A, S, D order with arrows counted the same, and only one
        // direction is handled per frame.
        if (!moveButtonDown)
        {
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                moveButtonDown = true;
                GetMoveKey(1);
            }
            else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                moveButtonDown = true;
                GetMoveKey(2);
            }
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                moveButtonDown = true;
                GetMoveKey(3);
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                moveButtonDown = true;
                GetMoveKey(4);
            }
        }
    }
}
