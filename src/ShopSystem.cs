/*
 * Runs a trading window between the main actor and a shop: either a story shop whose stock is
 * rolled from level tiers, or a merchant actor whose stock is kept in DateFile.actorShopDate.
 * SetShopItems must run first, because it fixes the shop type, the buy and sell percentages and
 * the contents of shopItems. OpenShopWindow then reads those values to build the UI and creates
 * empty pending dictionaries. Player actions go through ChangeItem, which only edits buyItems,
 * sellItems and wSellItems. Icons are rebuilt by UpdateMoneyText and SetItems, often deferred
 * through the drop flags checked in LateUpdate. ShopingEnd applies the pending lists to real
 * inventories, settles money, raises favor and shop level, then clears the lists through ShopRest.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 店铺系统
public class ShopSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one overwrites it.
    /// </summary>
    public static ShopSystem instance;
    // 当前最大可调整范围
    private const int maxShopCostChange = 100;
    // 当前店铺所拥有的物品id和数量，整局游戏中玩家可使用的物品id都在里面
    // 商人角色的商店物品直接保存在角色数值中
    public Dictionary<int, int> shopItems;
    // 买入物品id和数量
    private Dictionary<int, int> buyItems;
    // 卖出物品id和数量
    private Dictionary<int, int> sellItems;
    // 他的仓库卖出物品id和数量
    private Dictionary<int, int> wSellItems;
    // 店铺窗口对象
    public GameObject shopWindow;
    // 店铺UI文本对象
    public Text[] shopUiText;
    // 店铺名文本对象
    public Text shopNameText;
    // 店铺金钱文本对象
    public Text shopMoneyText;
    // 角色金钱文本对象
    public Text actorMoneyText;
    // 角色物品容量文本对象
    public Text actorItemSizeText;
    // 金钱变化文本
    public Text moneyChangeText;
    // 店铺基础影响力指标
    public Image shopBaseLevelBarRight;
    // 店铺基础恶名指标
    public Image shopBaseLevelBarLeft;
    // 店铺影响力指标
    public Image shopLevelBarRight;
    // 店铺恶名指标
    public Image shopLevelBarLeft;
    // 角色物品类型切换
    public Toggle[] actorItemToggle;
    // 商店物品类型切换
    public Toggle[] shopItemToggle;
    // 确定按钮
    public Button shopOkButton;
    // 还原按钮
    public Button shopRestButton;
    // 角色物品目录
    public Transform[] actorItemHolder;
    // 商店物品目录
    public Transform[] shopItemHolder;
    // 买入物品目录
    public Transform buyItemHolder;
    // 卖出物品目录
    public Transform sellItemHolder;
    // 物品图标预制
    public GameObject itemIcon;
    // 物品说明
    public Image[] dragItemDes;
    // 角色装备图标
    public Image[] equipIcons;
    // 角色装备血量
    public Text[] equipHpText;
    // 角色装备重量
    public Text equipWeightText;
    // 物品交易类型切换
    public Toggle[] changeItemTypToggle;
    // 商店分类ID
    private int shopSystemTyp = 0;
    // 商人ID，非商人为0
    private int actorShopId = 0;
    // 商店购买物品所需加权，百分比
    private int shopSystemCost = 0;
    // 商店出售物品得到加权，百分比
    private int shopSellCost = 0;
    // 商店窗口已打开
    private bool shopWindowOpen = false;
    // 商店最新当前属性
    private int newShopLevel = 0;
    // 影响力变化量
    private int showLevelAdd = 0;
    // 当前角色物品类型
    public int actorItemTyp = 0;
    // 当前商店物品类型
    public int shopItemTyp = 0;
    // 点击切换物品状态中
    private bool itemChangeIng = false;
    // 需要刷新
    public bool needUpdate = false;
    // 角色物品拖进结束
    public bool actorItemDropEnd = false;
    // 角色装备物品拖进结束
    public bool actorEquipDropEnd = false;
    // 卖出物品拖进结束
    public bool sellItemDropEnd = false;
    // 商店物品拖进结束
    public bool shopItemDropEnd = false;
    // 购买物品拖进结束
    public bool buyItemDropEnd = false;
    // 当前物品交易类型，0储物空间，1他的仓库
    private int changeItemTyp = 0;

    /// <summary>
    /// 改变商店影响力
    /// </summary>
    /// <param name="shopTyp">商店id</param>
    /// <param name="value">影响力</param>
    public void ChangeShopLevel(int shopTyp, int value)
    {
        // Positive gains are scaled by the current level; negative values are added unscaled.
        int storyShopLevel = DateFile.instance.storyShopLevel[shopTyp];
        // Example: at level 2500 the factor is 300 - 2500*400/5000 = 100%, so +10 stays 10. At
        // level 0 it is 300%, giving +30. At 5000 the raw 300 - 400 = -100 is raised to the 10%
        // floor, so +10 becomes 1. Any negative level uses 100%.
        if (value > 0)
        {
            // 恶名时按原值增加，影响力越高增幅越低，最低10%
            value = value * (storyShopLevel < 0 ? 100 : Mathf.Max(300 - storyShopLevel * 400 / 5000, 10)) / 100;
        }
        // The result is clamped to -5000 below and to 5000 * GetMaxWorldValue() / 1000 above; with
        // a world value of 1000 the cap is 5000, the same scale the level bars divide by.
        DateFile.instance.storyShopLevel[shopTyp] = Mathf.Clamp(storyShopLevel + value, -5000, 5000 * DateFile.instance.GetMaxWorldValue() / 1000);
    }

    /// <summary>
    /// 打开店铺窗口，初始化UI信息
    /// </summary>
    public void OpenShopWindow()
    {
        // shopWindowOpen acts as a busy flag while a tween runs: it is true during both the open
        // and the close animation, so calls made meanwhile are ignored.
        if (shopWindowOpen)
        {
            return;
        }
        shopWindowOpen = true;
        shopWindow.SetActive(true);
        YesOrNoWindow.instance.ShwoWindowMask(shopWindow.transform, true);
        // 物品类型归为初始状态
        changeItemTyp = 0;
        actorItemTyp = 0;
        shopItemTyp = 0;
        changeItemTypToggle[0].isOn = true;
        actorItemToggle[0].isOn = true;
        shopItemToggle[0].isOn = true;
        // 当前太吾村有仓库才能和仓库交易
        bool base1 = false;
        // The warehouse trade type is enabled only when baseHomeDate has an entry for the current
        // part and place, and some building there in homeBuildingsDate has 1007 or 1004 as its
        // first value. The loop stops at the first match.
        if (DateFile.instance.baseHomeDate.ContainsKey(DateFile.instance.mianPartId) && DateFile.instance.baseHomeDate[DateFile.instance.mianPartId].ContainsKey(DateFile.instance.mianPlaceId))
        {
            List<int> intList = new List<int>(DateFile.instance.homeBuildingsDate[DateFile.instance.mianPartId][DateFile.instance.mianPlaceId].Keys);
            for (int i = 0; i < intList.Count; i++)
            {
                int[] mapBuilding = DateFile.instance.homeBuildingsDate[DateFile.instance.mianPartId][DateFile.instance.mianPlaceId][intList[i]];
                if (mapBuilding[0] == 1007 || mapBuilding[0] == 1004)
                {
                    base1 = true;
                    break;
                }
            }
        }
        changeItemTypToggle[1].interactable = base1;
        // All four bars start empty. Only the base bars are filled here; the current-level bars
        // are filled by ShopingEnd after a trade.
        shopBaseLevelBarRight.fillAmount = 0;
        shopBaseLevelBarLeft.fillAmount = 0;
        shopLevelBarRight.fillAmount = 0;
        shopLevelBarLeft.fillAmount = 0;
        // 如果是商人的话则显示商人名字
        if (actorShopId != 0)
        {
            // Relies on SetShopItems having set actorShopId and shopSystemTyp. A merchant title
            // joins the shop-type name, a message fragment and the merchant's name.
            shopNameText.text = string.Format("{0}{1}{2}", DateFile.instance.storyShopDate[shopSystemTyp][0], DateFile.instance.massageDate[11][2], DateFile.instance.GetActorName(actorShopId));
        }
        else
        {
            shopNameText.text = DateFile.instance.storyShopDate[shopSystemTyp][0];
        }
        // 影响力
        if (newShopLevel > 0)
        {
            // Level maps to fill by dividing by 5000, so 2500 gives 0.5. A negative level fills
            // the left bar with its absolute value, and zero leaves both bars empty.
            shopBaseLevelBarRight.fillAmount = newShopLevel / 5000f;
        }
        // 恶名
        else if (newShopLevel < 0)
        {
            shopBaseLevelBarLeft.fillAmount = Mathf.Abs(newShopLevel) / 5000f;
        }
        // Pending lists are recreated on every opening, so anything not confirmed during an
        // earlier visit is dropped.
        buyItems = new Dictionary<int, int>();
        sellItems = new Dictionary<int, int>();
        wSellItems = new Dictionary<int, int>();
        UpdateShopEquips();
        UpdateMoneyText();
        // 打开动画
        shopWindow.transform.localPosition = new Vector3(0f, 1200f, 0f);
        shopWindow.transform.DOLocalMoveY(0f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate
        {
            shopWindowOpen = false;
        });
    }

    /// <summary>
    /// 设置店铺物品列表
    /// </summary>
    /// <param name="shopTyp">店铺分类</param>
    /// <param name="moneyCost">店铺交易物品所需金钱加权，百分比</param>
    /// <param name="levelAdd">店铺影响力变化量</param>
    /// <param name="isTaiWu">店铺特储物品</param>
    /// <param name="shopActorId">商人ID，非商人为0</param>
    public void SetShopItems(int shopTyp, int moneyCost, int levelAdd = 0, int isTaiWu = 0, int shopActorId = 0)
    {
        // Stored first because it also selects the pricing rule and the stock source below.
        actorShopId = shopActorId;
        // For merchants the shopTyp argument is ignored and replaced by field 16 of the gang entry
        // found through field 9 of the merchant's actor data.
        if (actorShopId != 0)
        {
            // 当前店铺类型取决于商人的门派身份
            shopTyp = int.Parse(DateFile.instance.GetGangDate(int.Parse(DateFile.instance.GetActorDate(actorShopId, 9, false)), 16));
        }
        // Requires Start to have created shopItems; the previous stock is discarded.
        shopItems.Clear();
        shopSystemTyp = shopTyp;
        // The levelAdd offset shifts the level used for pricing and display but is never written
        // to storyShopLevel. Example for a non-merchant shop at level 1000 with moneyCost 150:
        // sell is 25 + 1000/200 = 30%, buy is 150 - 100*1000/5000 = 130%. At -5000 the reduction
        // is -100, so buy becomes 250%.
        showLevelAdd = levelAdd;
        // 最新影响力
        newShopLevel = DateFile.instance.storyShopLevel[shopTyp] + levelAdd;
        // 商人的价格规则使用的是商人与玩家的好感度
        if (actorShopId != 0)
        {
            // Example: favor 2 gives sell 30 + 10 = 40% and buy moneyCost - 30. Negative favor
            // raises buy prices and lowers sell prices by the same rates.
            int actorFavo = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorShopId, true);
            // 基础30%，每点好感度加5%
            shopSellCost = 30 + actorFavo * 5;
            // 每点好感度减15%
            shopSystemCost = moneyCost - actorFavo * 15;
        }
        else
        {
            // 基础25%，每200影响力加1%
            shopSellCost = 25 + newShopLevel / 200;
            // 每50影响力减1%，最多增减100%
            shopSystemCost = moneyCost - Mathf.Clamp(maxShopCostChange * newShopLevel / 5000, -maxShopCostChange, maxShopCostChange);
        }
        // 生成商店物品
        if (actorShopId != 0 && DateFile.instance.actorShopDate.ContainsKey(actorShopId))
        {
            // A merchant that already has saved stock reuses it unchanged, skipping entries whose
            // id or count is not positive; nothing is rolled.
            List<int> intList = new List<int>(DateFile.instance.actorShopDate[actorShopId].Keys);
            for (int i = 0; i < intList.Count; i++)
            {
                int itemId = intList[i];
                int number = DateFile.instance.actorShopDate[actorShopId][itemId];
                if (itemId > 0 && number > 0)
                {
                    shopItems.Add(itemId, number);
                }
            }
        }
        else
        {
            // 基础物品列表
            List<string> shopItemString = new List<string>(DateFile.instance.storyShopDate[shopTyp][2].Split('|'));
            // 影响力最高5000
            int shopLevel = Mathf.Clamp(newShopLevel, 0, 5000);
            // 每1000影响力物品列表一阶
            int shopLevelStep = shopLevel * 5 / 5000;
            // shopLevelStep is 0 to 5, so at most tiers 3 to 7 of the shop row are appended. For
            // example, level 2500 gives 2, which appends rows 3 and 4. Rows equal to "0&0" are
            // skipped.
            if (shopLevelStep > 0)
            {
                for (int i = 0; i < shopLevelStep; i++)
                {
                    if (DateFile.instance.storyShopDate[shopTyp][3 + i] != "0&0")
                    {
                        shopItemString.AddRange(DateFile.instance.storyShopDate[shopTyp][3 + i].Split('|'));
                    }
                }
            }
            // 先各自生成数量不一的基础物品
            List<int> saveIds = new List<int>();
            // Each entry is "id&count". The id is the base item, and the count, scaled by level,
            // gives how many follow-on ids id+1, id+2, ... are tried.
            for (int j = 0; j < shopItemString.Count; j++)
            {
                string[] itemOne = shopItemString[j].Split('&');
                int itemId = int.Parse(itemOne[0]);
                if (itemId <= 0)
                {
                    continue;
                }
                // 衍生物品数量
                int itemSize = Mathf.Max(int.Parse(itemOne[1]) * shopLevel / 5000, 0);
                // Example: count 4 at level 2500 gives itemSize 4*2500/5000 = 2, so ids id+1 and
                // id+2 are tried. When field 6 is non-zero the base quantity is 3 times a 50 to
                // 150% roll, which is 1 to 4; otherwise it is 1.
                int itemType = int.Parse(DateFile.instance.GetItemDate(itemId, 6));
                // 基础数量
                int moneys = (itemType != 0 ? Mathf.Max(3 * Random.Range(50, 151) / 100, 1) : 1);

                // 该类物品数量固定为1
                if (int.Parse(DateFile.instance.GetItemDate(itemId, 5)) == 20)
                {
                    moneys = 1;
                }
                // 品级
                int newGrade = int.Parse(DateFile.instance.GetItemDate(itemId, 8));
                // 品级3以下必定保留
                if (newGrade <= 3 || Random.Range(0, 100) < 100 - newGrade * 10)
                {
                    // The keep chance is 100 - grade*10 percent, so grade 5 survives half the time
                    // and grade 10 or above never does. Grades up to 3 always stay. saveIds
                    // records each kept base id for the special-stock step.
                    saveIds.Add(itemId);
                    // An item whose field 6 is 0 gets a fresh id from MakeNewItem with quantity 1,
                    // so each copy is its own entry. Other items are keyed by their template id.
                    shopItems.Add(itemType != 0 ? itemId : DateFile.instance.MakeNewItem(itemId, 0, 0, 50, 20), moneys);
                    // 生成基础物品衍生出的后续物品
                    if (itemSize > 0)
                    {
                        for (int k = 0; k < itemSize; k++)
                        {
                            // Each follow-on id rolls its own grade check, and its quantity
                            // shrinks with k. With moneys 4 and itemSize 2, k=0 gives 4 - 2 = 2,
                            // and k=1 gives 4 - 4 = 0, which is raised to 1.
                            int itemxId = itemId + k + 1;
                            if (Random.Range(0, 100) < 100 - int.Parse(DateFile.instance.GetItemDate(itemxId, 8)) * 10)
                            {
                                int itemType1 = int.Parse(DateFile.instance.GetItemDate(itemxId, 6));
                                // 不可叠加的物品数量为1
                                int xItemSize = itemType1 != 0 ? Mathf.Max(moneys - moneys * (k + 1) / itemSize, 1) : 1;
                                shopItems.Add(itemType1 != 0 ? itemxId : DateFile.instance.MakeNewItem(itemxId, 0, 0, 50, 20), xItemSize);
                            }
                        }
                    }
                }
            }
            // 技能书
            int bookNum = 0;
            // Shop type 5 also lists every non-zero book id from column 1 of skillDate for each
            // actor skill type whose level is at least 75. bookNum counts these books to widen the
            // trim below.
            if (shopTyp == 5)
            {
                List<int> skillTypeList = new List<int>(DateFile.instance.actorSkills.Keys);
                for (int j = 0; j < skillTypeList.Count; j++)
                {
                    int skillType = skillTypeList[j];
                    if (DateFile.instance.GetSkillLevel(skillType) >= 75)
                    {
                        string[] bookStrings = DateFile.instance.skillDate[skillType][1].Split('|');
                        for (int k = 0; k < bookStrings.Length; k++)
                        {
                            int bookId = int.Parse(bookStrings[k]);
                            if (bookId != 0)
                            {
                                shopItems.Add(bookId, 1);
                                bookNum++;
                            }
                        }
                    }
                }
            }

            // 随机减去部分物品
            int deleNum = shopItems.Count - ((15 + Mathf.Max(shopLevel / 200, 0)) * Random.Range(50, 100 + 1) / 100 + (bookNum / 2));
            // The number kept is (15 + shopLevel/200) times a 50 to 100% roll, plus half the
            // books. At level 2500 that base is 27, so 13 to 27 entries stay, plus bookNum/2. Each
            // removed id is picked uniformly and also passed to DeleteItemDate.
            if (deleNum > 0)
            {
                for (int j = 0; j < deleNum; j++)
                {
                    List<int> itemsId = new List<int>(shopItems.Keys);
                    int itemId = itemsId[Random.Range(0, itemsId.Count)];
                    shopItems.Remove(itemId);
                    DateFile.instance.DeleteItemDate(itemId);
                }
            }

            // 再生成必定同时出现的物品
            List<string> mustItemString = new List<string>(DateFile.instance.storyShopDate[shopTyp][99].Split('|'));
            // Entries from row 99 are added after the trim, so the trim cannot remove them. They
            // still pass the same grade check and follow the same quantity and follow-on rules as
            // the base list.
            for (int j = 0; j < mustItemString.Count; j++)
            {
                string[] itemOne1 = mustItemString[j].Split('&');
                int itemId = int.Parse(itemOne1[0]);
                if (itemId <= 0)
                {
                    continue;
                }
                int itemSize = Mathf.Max(int.Parse(itemOne1[1]) * shopLevel / 5000, 0);
                int itemType = int.Parse(DateFile.instance.GetItemDate(itemId, 6));
                int moneys = (itemType != 0 ? Mathf.Max(3 * Random.Range(50, 151) / 100, 1) : 1);
                int newGrade = int.Parse(DateFile.instance.GetItemDate(itemId, 8));
                if (newGrade <= 3 || Random.Range(0, 100) < 100 - newGrade * 10)
                {
                    saveIds.Add(itemId);
                    shopItems.Add(itemType != 0 ? itemId : DateFile.instance.MakeNewItem(itemId, 0, 0, 50, 20), moneys);
                    if (itemSize > 0)
                    {
                        for (int k = 0; k < itemSize; k++)
                        {
                            int itemxId = itemId + k + 1;
                            if (Random.Range(0, 100) < 100 - int.Parse(DateFile.instance.GetItemDate(itemxId, 8)) * 10)
                            {
                                int itemType1 = int.Parse(DateFile.instance.GetItemDate(itemxId, 6));
                                int xItemSize = itemType1 != 0 ? Mathf.Max((moneys - moneys * (k + 1) / itemSize), 1) : 1;
                                shopItems.Add(itemType1 != 0 ? itemxId : DateFile.instance.MakeNewItem(itemxId, 0, 0, 50, 20), xItemSize);
                            }
                        }
                    }
                }
            }

            // 最后生成特储物品
            if (isTaiWu > 0)
            {
                // Special stock comes from row isTaiWu of shop entry 99. Each entry is skipped
                // with a 25% chance, and so is any id with a non-zero field 6 that was already
                // kept as a base id. Quantity is the entry's count times a 50 to 150% roll, at
                // least 1.
                List<string> taiwuItemString = new List<string>(DateFile.instance.storyShopDate[99][isTaiWu].Split('|'));
                for (int j = 0; j < taiwuItemString.Count; j++)
                {
                    if (Random.Range(0, 100) < 25)
                    {
                        continue;
                    }
                    string[] itemOne = taiwuItemString[j].Split('&');
                    int itemId = int.Parse(itemOne[0]);
                    if (itemId <= 0)
                    {
                        continue;
                    }
                    int itemType = int.Parse(DateFile.instance.GetItemDate(itemId, 6));
                    if (itemType != 0 && saveIds.Contains(itemId))
                    {
                        continue;
                    }
                    int moneys = (itemType != 0 ? Mathf.Max(int.Parse(itemOne[1]) * Random.Range(50, 151) / 100, 1) : 1);
                    shopItems.Add(itemType != 0 ? itemId : DateFile.instance.MakeNewItem(itemId, 0, 0, 50, 20), moneys);
                }
            }

            // 商人则保存物品列表
            if (actorShopId != 0)
            {
                // Reached only for a merchant with no saved stock, so the first rolled stock is
                // stored here and reused by later calls. ShopingEnd rewrites it after each trade.
                DateFile.instance.actorShopDate.Add(actorShopId, new Dictionary<int, int>());
                List<int> itemList = new List<int>(shopItems.Keys);
                for (int i = 0; i < itemList.Count; i++)
                {
                    int itemId = itemList[i];
                    DateFile.instance.actorShopDate[actorShopId].Add(itemId, shopItems[itemId]);
                }
            }
        }
    }

    /// <summary>
    /// 关闭店铺窗口
    /// </summary>
    public void CloseShopWindow()
    {
        // Set to true at once, so OpenShopWindow is refused while the window slides out.
        shopWindowOpen = true;
        shopWindow.transform.DOLocalMoveY(1200f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(delegate
        {
            // 把原物拿回来
            RemoveAllActorItems();
            // Icons are destroyed only after the tween ends, so the lists stay visible while
            // sliding. The next SetItems call then instantiates new icons, because the holders are
            // empty.
            RemoveAllShopItems();
            shopWindowOpen = false;
            shopWindow.SetActive(false);
            YesOrNoWindow.instance.ShwoWindowMask(shopWindow.transform, false);
        });
    }

    /// <summary>
    /// 确定交易
    /// </summary>
    public void ShopOK()
    {
        // A positive moneySub means the player pays and a negative one means the shop pays.
        // Example: buying for 120 and selling for 50 gives 70.
        int moneySub = GetBuyItemMoney() - GetSellItemMoney();
        // If the shop's payout exceeds its money, window 405 shows message part 1. If the player's
        // cost exceeds resource 5, window -1 shows part 2. Otherwise window 405 shows part 3, a
        // direction word chosen by sign, the absolute amount in colour 20008, and part 4.
        if (moneySub < 0 && Mathf.Abs(moneySub) > DateFile.instance.storyShopMoney[shopSystemTyp])
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(405, DateFile.instance.massageDate[3005][4].Split('|')[0], DateFile.instance.massageDate[3005][4].Split('|')[1]);
        }
        else if (moneySub > 0 && moneySub > ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[5])
        {
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[3005][4].Split('|')[0], DateFile.instance.massageDate[3005][4].Split('|')[2]);
        }
        else
        {
            string text = $"{DateFile.instance.massageDate[3005][4].Split('|')[3]}{((moneySub <= 0) ? DateFile.instance.massageDate[3005][5].Split('|')[0] : DateFile.instance.massageDate[3005][5].Split('|')[1])}{DateFile.instance.SetColoer(20008, Mathf.Abs(moneySub).ToString())}{DateFile.instance.massageDate[3005][4].Split('|')[4]}";
            YesOrNoWindow.instance.SetYesOrNoWindow(405, DateFile.instance.massageDate[3005][4].Split('|')[0], text);
        }
    }

    /// <summary>
    /// 交易结束
    /// </summary>
    public void ShopingEnd()
    {
        // 物品类型，0储物空间，1他的仓库
        int item = changeItemTyp != 0 ? -999 : DateFile.instance.MianActorID();
        // 买入的物品，将物品从店铺的列表移动到人物的物品数据列表则完成了交易
        List<int> intList = new List<int>(buyItems.Keys);
        // Bought items go to the main actor when changeItemTyp is 0 and to owner -999 otherwise.
        // Shop stock is reduced, and emptied entries are removed.
        for (int i = 0; i < intList.Count; i++)
        {
            int itemId = intList[i];
            DateFile.instance.GetItem(item, itemId, buyItems[itemId], false);
            shopItems[itemId] -= buyItems[itemId];
            if (shopItems[itemId] <= 0)
            {
                shopItems.Remove(itemId);
            }
        }
        int actorId = DateFile.instance.MianActorID();
        // 卖出的物品，把人物的物品数量扣除，并写入店铺的列表
        List<int> intList2 = new List<int>(sellItems.Keys);
        for (int i = 0; i < intList2.Count; i++)
        {
            int itemId = intList2[i];
            DateFile.instance.LoseItem(actorId, itemId, sellItems[itemId], false);
            if (shopItems.ContainsKey(itemId))
            {
                shopItems[itemId] += sellItems[itemId];
            }
            else
            {
                shopItems.Add(itemId, sellItems[itemId]);
            }
        }
        // 他的仓库
        List<int> intList3 = new List<int>(wSellItems.Keys);
        // Warehouse sales are taken from owner -999 whatever the current trade type is.
        for (int i = 0; i < intList3.Count; i++)
        {
            int itemId = intList3[i];
            DateFile.instance.LoseItem(-999, itemId, wSellItems[itemId], false);
            if (shopItems.ContainsKey(itemId))
            {
                shopItems[itemId] += wSellItems[itemId];
            }
            else
            {
                shopItems.Add(itemId, wSellItems[itemId]);
            }
        }
        // Totals are computed after the stock moves but before ShopRest clears the pending lists
        // they read. Prices depend only on the cost percentages, not on stock.
        int num = GetBuyItemMoney();
        int num2 = GetSellItemMoney();
        // 交易结算，店铺金钱不足时只支付店铺现有金钱
        int num3 = num - num2;
        // Example: buying for 100 and selling for 500 with 300 shop money gives -400, capped at
        // -300. The shop drops to 0, the player gains 300, and the rest of the sale value is not
        // paid.
        if (num3 < 0)
        {
            num3 = Mathf.Max(num3, -DateFile.instance.storyShopMoney[shopSystemTyp]);
        }
        DateFile.instance.storyShopMoney[shopSystemTyp] += num3;
        // The player's resource 5 changes by the opposite of the shop's change.
        UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 5, -num3);
        // 商人则更新数据
        if (actorShopId != 0)
        {
            // The merchant's saved stock is replaced by the post-trade shopItems, so the next
            // SetShopItems call starts from it.
            DateFile.instance.actorShopDate[actorShopId].Clear();
            List<int> intList4 = new List<int>(shopItems.Keys);
            for (int i = 0; i < intList4.Count; i++)
            {
                int itemId = intList4[i];
                DateFile.instance.actorShopDate[actorShopId].Add(itemId, shopItems[itemId]);
            }
        }
        if (num > 0 || num2 > 0)
        {
            // 交易不足80不增加好感和影响力
            int num4 = (num + num2) / 80;
            // Each full 80 of combined buy and sell value gives one point: 250 gives 3 and 79
            // gives none. The point goes to the merchant's favor and to ChangeShopLevel, which
            // applies its level-based scaling.
            if (num4 > 0)
            {
                if (actorShopId != 0)
                {
                    DateFile.instance.ChangeFavor(actorShopId, num4);
                }
                ChangeShopLevel(shopSystemTyp, num4);
            }
            // The current-level bars use the updated storyShopLevel plus the same temporary offset
            // as newShopLevel. A level of zero leaves the bars as they were.
            int newLevel = DateFile.instance.storyShopLevel[shopSystemTyp] + showLevelAdd;
            if (newLevel > 0)
            {
                shopLevelBarRight.fillAmount = newLevel / 5000f;
            }
            else if (newLevel < 0)
            {
                shopLevelBarLeft.fillAmount = Mathf.Abs(newLevel) / 5000f;
            }
        }

        // Clearing the pending lists also redraws both item panels and the totals.
        ShopRest();
    }

    /// <summary>
    /// 还原交易
    /// </summary>
    public void ShopRest()
    {
        // Only the pending lists are cleared; stock and inventories are untouched, so calling this
        // before ShopingEnd cancels the trade.
        buyItems.Clear();
        sellItems.Clear();
        wSellItems.Clear();
        // 更新窗口显示
        UpdateMoneyText();
    }

    /// <summary>
    /// 更新窗口金钱说明文本
    /// </summary>
    public void UpdateMoneyText()
    {
        // The owner whose capacity is shown follows the trade type: the main actor for 0, and -999
        // for 1, whose maximum comes from Warehouse.
        int look = changeItemTyp != 0 ? -999 : DateFile.instance.MianActorID();
        int money = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[5];
        // 左边是店铺，右边自己
        shopMoneyText.text = DateFile.instance.storyShopMoney[shopSystemTyp].ToString();
        actorMoneyText.text = money.ToString();
        int num = changeItemTyp != 0 ? Warehouse.instance.GetWarehouseMaxSize() : ActorMenu.instance.GetMaxItemSize(look);
        int num2 = ActorMenu.instance.GetUseItemSize(look);
        // Sizes are stored in hundredths and shown with one decimal, so 1234 becomes 12.3. The
        // label is part changeItemTyp of message 807.
        actorItemSizeText.text = string.Format("{0}{3}{1} / {2}</color>", new object[]
        {
            ActorMenu.instance.Color8(num2, num),
            (num2 / 100f).ToString("f1"),
            (num / 100f).ToString("f1"),
            DateFile.instance.massageDate[807][2].Split('|')[changeItemTyp]
        });
        int num3 = GetBuyItemMoney() - GetSellItemMoney();
        // Shows "-70" when the player pays 70, a "+" sign when the player receives money, and no
        // sign at zero. Colour 20010 marks a cost above the player's money, 20002 marks zero, and
        // 20008 covers everything else.
        moneyChangeText.text = DateFile.instance.SetColoer((num3 <= money) ? ((num3 == 0) ? 20002 : 20008) : 20010, ((num3 <= 0) ? ((num3 >= 0) ? "" : "+") : "-") + Mathf.Abs(num3).ToString());
        // Confirm and reset are enabled only while some pending list has entries.
        bool interactable = buyItems.Count > 0 || sellItems.Count > 0 || wSellItems.Count > 0;
        shopOkButton.interactable = interactable;
        shopRestButton.interactable = interactable;
        // 左边的物品类型
        SetItems(false, shopItemTyp);
        // 右边的物品类型
        SetItems(true, actorItemTyp);
        // Releases the lock set by ChangeItem; until execution passes here, ChangeItem ignores
        // every call.
        itemChangeIng = false;
    }

    /// <summary>
    /// 设置物品到指定物品类型列表
    /// </summary>
    /// <param name="actor">是否是角色的物品列表</param>
    /// <param name="typ">物品类型</param>
    public void SetItems(bool actor, int typ)
    {
        // indexSize counts icons placed in the visible category holder. It is shared by the
        // storage loop and the warehouse loop, so both fill one sequence.
        int indexSize = 0;
        int actorId = DateFile.instance.MianActorID();
        if (actor)
        {
            // The category toggle is switched only when the current category is non-zero and
            // differs from typ.
            if (actorItemTyp != 0 && actorItemTyp != typ)
            {
                actorItemToggle[typ].isOn = true;
            }
            actorItemTyp = typ;
            int actorSellIndex = 0;
            // 临时物品列表的尽限长度
            int actorItemsMax = actorItemHolder[typ].childCount;
            int sellItemsMax = sellItemHolder.childCount;
            List<int> sellItemInt = new List<int>(sellItems.Keys);
            List<int> actorItemSort = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(actorId, 0).Keys)));
            // 先生成角色原有的物品，同时移除被锁定卖出的物品
            for (int i = 0; i < actorItemSort.Count; i++)
            {
                int isortId = actorItemSort[i];
                int itemSizes = DateFile.instance.GetItemNumber(actorId, isortId);
                int itemMoney = BaseSellItemMoney(isortId);
                // An item being sold gets an icon in the sell holder with its pending count. If
                // the pending count covers the whole stack, the item is left off the actor side;
                // otherwise the remainder is listed there.
                if (sellItemInt.Contains(isortId))
                {
                    actorSellIndex++;
                    MakeItem(isortId, sellItems[isortId], itemMoney, 0, sellItemHolder, 0, sellItemsMax, actorSellIndex);
                    if (sellItems[isortId] >= DateFile.instance.GetItemNumber(actorId, isortId))
                    {
                        continue;
                    }
                    itemSizes -= sellItems[isortId];
                }
                // 商品类型为0时或者与当前角色交易类型相同时显示其角色的物品，否则不显示
                if (changeItemTyp == 0 && (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(isortId, 4))))
                {
                    // Storage items are listed only in trade type 0, filtered by field 4 unless
                    // typ is 0.
                    indexSize++;
                    MakeItem(isortId, itemSizes, itemMoney, 1, actorItemHolder[typ], 0, actorItemsMax, indexSize);
                }

            }
            // Warehouse items of owner -999 are handled the same way. Their pending sales always
            // appear in the sell holder, but their stock is listed only in trade type 1.
            // actorSellIndex continues from the first loop.
            List<int> wsellItemInt = new List<int>(wSellItems.Keys);
            List<int> wactorItemSort = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(-999, 0).Keys)));
            for (int i = 0; i < wactorItemSort.Count; i++)
            {
                int wisortId = wactorItemSort[i];
                int wiItemSize = DateFile.instance.GetItemNumber(-999, wisortId);
                int iItemMoney = BaseSellItemMoney(wisortId);
                if (wsellItemInt.Contains(wisortId))
                {
                    actorSellIndex++;
                    MakeItem(wisortId, wSellItems[wisortId], iItemMoney, 0, sellItemHolder, 1, sellItemsMax, actorSellIndex);
                    if (wSellItems[wisortId] >= DateFile.instance.GetItemNumber(-999, wisortId))
                    {
                        continue;
                    }
                    wiItemSize -= wSellItems[wisortId];
                }
                if (changeItemTyp == 1 && (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(wisortId, 4))))
                {
                    indexSize++;
                    MakeItem(wisortId, wiItemSize, iItemMoney, 1, actorItemHolder[typ], 1, actorItemsMax, indexSize);
                }
            }
            // 隐藏多出识别的物品列表的物品
            if (actorItemsMax > indexSize)
            {
                // Children from indexSize onward are left over from earlier, longer lists, so they
                // are hidden rather than destroyed.
                for (int i = indexSize; i < actorItemsMax; i++)
                {
                    actorItemHolder[typ].GetChild(i).gameObject.SetActive(false);
                }
            }
            if (sellItemsMax > actorSellIndex)
            {
                for (int i = actorSellIndex; i < sellItemsMax; i++)
                {
                    sellItemHolder.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (shopItemTyp != 0 && shopItemTyp != typ)
            {
                shopItemToggle[typ].isOn = true;
            }
            shopItemTyp = typ;
            int shopBuyIndex = 0;
            // 临时物品列表的尽限长度
            int shopItemsMax = shopItemHolder[typ].childCount;
            int buyItemsMax = buyItemHolder.childCount;
            List<int> buyItemInt = new List<int>(buyItems.Keys);
            // The shop side mirrors the actor side, with buyItems in place of sellItems. Pending
            // purchases go to the buy holder with desIndex 2, and the remaining stock goes to the
            // category holder with desIndex 3.
            List<int> shopItemSort = new List<int>(DateFile.instance.GetItemSort(new List<int>(shopItems.Keys)));
            for (int i = 0; i < shopItemSort.Count; i++)
            {
                int isortId = shopItemSort[i];
                int itemSizes = shopItems[isortId];
                // Shop prices come from BaseBuyItemMoney, while the actor side uses
                // BaseSellItemMoney.
                int itemMoney = BaseBuyItemMoney(isortId);
                if (buyItemInt.Contains(isortId))
                {
                    shopBuyIndex++;
                    MakeItem(isortId, buyItems[isortId], itemMoney, 2, buyItemHolder, 0, buyItemsMax, shopBuyIndex);
                    if (buyItems[isortId] >= shopItems[isortId])
                    {
                        continue;
                    }
                    itemSizes -= buyItems[isortId];
                }
                if (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(isortId, 4)))
                {
                    indexSize++;
                    MakeItem(isortId, itemSizes, itemMoney, 3, shopItemHolder[typ], 0, shopItemsMax, indexSize);
                }
            }
            if (shopItemsMax > indexSize)
            {
                for (int i = indexSize; i < shopItemsMax; i++)
                {
                    shopItemHolder[typ].GetChild(i).gameObject.SetActive(false);
                }
            }
            if (buyItemsMax > shopBuyIndex)
            {
                for (int i = shopBuyIndex; i < buyItemsMax; i++)
                {
                    buyItemHolder.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 生成物品图标
    /// </summary>
    /// <param name="itemId">物品id</param>
    /// <param name="itemSize">物品库存数量</param>
    /// <param name="itemMoney">物品价值</param>
    /// <param name="desIndex">物品说明状态,0不可取出移入,1移出,2不可移入,3移入</param>
    /// <param name="holder">要生成的物品父级</param>
    /// <param name="changeTyp">物品交易类型,0储物,1他物</param>
    /// <param name="showSize">作用于可显示物品数量，与doShowSize确定是否需要生成新物品</param>
    /// <param name="doShowSize">当前物品显示位置</param>
    private void MakeItem(int itemId, int itemSize, int itemMoney, int desIndex, Transform holder, int changeTyp, int showSize, int doShowSize)
    {
        GameObject gameObject = null;
        // Example: with 5 pooled children, positions 1 to 5 reuse children 0 to 4 and position 6
        // instantiates a new one. The new child lands at index 5, and because showSize stays at 5,
        // later positions keep aligning with child indices.
        if (showSize >= doShowSize)
        {
            gameObject = holder.GetChild(doShowSize - 1).gameObject;
            gameObject.SetActive(value: true);
        }
        else
        {
            gameObject = Object.Instantiate(itemIcon, Vector3.zero, Quaternion.identity);
            gameObject.transform.SetParent(holder, worldPositionStays: false);
        }
        // The name carries the id, desIndex and changeTyp separated by commas;
        // dragItemDes[desIndex] is the description panel passed for that state.
        gameObject.name = $"Item,{itemId},{desIndex},{changeTyp}";
        gameObject.GetComponent<SetItem>().SetShopItemIcon(itemId, itemSize, desIndex, changeTyp, itemMoney, dragItemDes[desIndex]);
    }

    /// <summary>
    /// 移除角色物品列表的全部物品
    /// </summary>
    private void RemoveAllActorItems()
    {
        // Unity defers Destroy until the end of the frame, so childCount stays constant and
        // indexing by j reaches every child.
        for (int i = 0; i < actorItemHolder.Length; i++)
        {
            for (int j = 0; j < actorItemHolder[i].childCount; j++)
            {
                Destroy(actorItemHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < sellItemHolder.childCount; i++)
        {
            Destroy(sellItemHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 移除商店物品列表的全部物品
    /// </summary>
    private void RemoveAllShopItems()
    {
        for (int i = 0; i < shopItemHolder.Length; i++)
        {
            for (int j = 0; j < shopItemHolder[i].childCount; j++)
            {
                Destroy(shopItemHolder[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < buyItemHolder.childCount; i++)
        {
            Destroy(buyItemHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 物品出售价格
    /// </summary>
    /// <param name="itemId">物品id</param>
    private int BaseSellItemMoney(int itemId)
    {
        // The price is field 905 times the percentage, truncated: a base of 200 at 30% gives 60.
        return int.Parse(DateFile.instance.GetItemDate(itemId, 905)) * shopSellCost / 100;
    }

    /// <summary>
    /// 物品购买价格
    /// </summary>
    /// <param name="itemId">物品id</param>
    private int BaseBuyItemMoney(int itemId)
    {
        // Uses shopSystemCost, so a base of 200 at 130% costs 260.
        return int.Parse(DateFile.instance.GetItemDate(itemId, 905)) * shopSystemCost / 100;
    }

    /// <summary>
    /// 买入物品的总价格
    /// </summary>
    private int GetBuyItemMoney()
    {
        int money = 0;
        List<int> intList = new List<int>(buyItems.Keys);
        for (int i = 0; i < intList.Count; i++)
        {
            int intOne = intList[i];
            // An item whose field 6 is 0 is priced once, whatever its pending count.
            int num = int.Parse(DateFile.instance.GetItemDate(intOne, 6)) != 0 ? buyItems[intOne] : 1;
            money += BaseBuyItemMoney(intList[i]) * num;
        }
        return money;
    }

    /// <summary>
    /// 卖出物品的总价格
    /// </summary>
    private int GetSellItemMoney()
    {
        int money = 0;
        List<int> intList = new List<int>(sellItems.Keys);
        for (int i = 0; i < intList.Count; i++)
        {
            int intOne = intList[i];
            int num = int.Parse(DateFile.instance.GetItemDate(intOne, 6)) != 0 ? sellItems[intOne] : 1;
            money += BaseSellItemMoney(intOne) * num;
        }
        // Warehouse sales add to the same total as storage sales.
        List<int> intList2 = new List<int>(wSellItems.Keys);
        for (int i = 0; i < intList2.Count; i++)
        {
            int intOne = intList2[i];
            int num = int.Parse(DateFile.instance.GetItemDate(intOne, 6)) != 0 ? wSellItems[intOne] : 1;
            money += BaseSellItemMoney(intOne) * num;
        }
        return money;
    }

    /// <summary>
    /// 移动物品到交易列表
    /// </summary>
    /// <param name="itemId">物品id</param>
    /// <param name="typ">要移动的物品所在列表，0卖出列表,1角色,2买入列表,3店铺</param>
    /// <param name="changeTyp">物品交易类型，0储物空间,1他的仓库</param>
    /// <param name="number">移动数量</param>
    public void ChangeItem(int itemId, int typ, int changeTyp, int number = 1)
    {
        // 不可交易的物品不处理
        if (itemChangeIng || int.Parse(DateFile.instance.GetItemDate(itemId, 3)) != 1)
        {
            return;
        }
        // Items whose field 3 is not 1 are rejected above. After one accepted change, every later
        // call is ignored until UpdateMoneyText runs.
        itemChangeIng = true;
        // 无限定
        bool noLimit = int.Parse(DateFile.instance.GetItemDate(itemId, 6)) == 0;
        // A number of -99, or a field 6 of 0, means the whole quantity: the full pending count
        // when removing, and the full owned or stocked amount when adding.
        switch (typ)
        {
            case 0:
                // 移除角色卖出列表的指定物品及数量
                if (changeTyp == 0)
                {
                    // Removal reads the existing pending entry, and the entry is dropped once it
                    // reaches zero or below.
                    if (noLimit || number == -99)
                    {
                        number = sellItems[itemId];
                    }
                    sellItems[itemId] -= number;
                    if (sellItems[itemId] <= 0)
                    {
                        sellItems.Remove(itemId);
                    }
                }
                // 移除卖出列表的指定物品及数量
                else
                {
                    if (noLimit || number == -99)
                    {
                        number = wSellItems[itemId];
                    }
                    wSellItems[itemId] -= number;
                    if (wSellItems[itemId] <= 0)
                    {
                        wSellItems.Remove(itemId);
                    }
                }
                // 修改为换入的交易类型
                if (changeItemTyp != changeTyp)
                {
                    // The trade-type toggle is switched to the source of the returned item.
                    changeItemTypToggle[changeTyp].isOn = true;
                }
                // 如果是角色物品列表不再显示这个卖出的物品，则定位到其对应物品列表
                if (!actorItemToggle[0].isOn)
                {
                    // If a category other than 0 is shown, the category toggle follows the item's
                    // field 4.
                    actorItemToggle[int.Parse(DateFile.instance.GetItemDate(itemId, 4))].isOn = true;
                }
                break;
            case 1:
                // 角色卖出列表的增加
                if (changeTyp == 0)
                {
                    // 限定物品，则替换为总数量
                    if (noLimit || number == -99)
                    {
                        // Adding everything replaces the pending count with the full amount the
                        // source owns, rather than adding to it.
                        number = DateFile.instance.GetItemNumber((changeTyp != 0) ? (-999) : DateFile.instance.MianActorID(), itemId);
                        sellItems[itemId] = number;
                        break;
                    }
                    // 不是限定物品，则将物品加入卖出列表准备卖出
                    if (sellItems.ContainsKey(itemId))
                    {
                        sellItems[itemId] += number;
                    }
                    else
                    {
                        sellItems.Add(itemId, number);
                    }
                }
                // 卖出列表的增加
                else
                {
                    // 限定物品，则替换为总数量
                    if (noLimit || number == -99)
                    {
                        number = DateFile.instance.GetItemNumber((changeTyp != 0) ? (-999) : DateFile.instance.MianActorID(), itemId);
                        wSellItems[itemId] = number;
                        break;
                    }
                    // 不是限定物品，则将物品加入卖出列表准备卖出
                    if (wSellItems.ContainsKey(itemId))
                    {
                        wSellItems[itemId] += number;
                    }
                    else
                    {
                        wSellItems.Add(itemId, number);
                    }
                }
                break;
            case 2:
                // 移除购入中的物品
                if (noLimit || number == -99)
                {
                    // Removing from the buy list follows the same rules as case 0.
                    number = buyItems[itemId];
                }
                buyItems[itemId] -= number;
                if (buyItems[itemId] <= 0)
                {
                    buyItems.Remove(itemId);
                }
                // 如果是店铺列表不再显示这个买入的物品，则定位到其对应物品列表
                if (!shopItemToggle[0].isOn)
                {
                    shopItemToggle[int.Parse(DateFile.instance.GetItemDate(itemId, 4))].isOn = true;
                }
                break;
            case 3:
                // 从店铺买入列表增加购入中的物品
                // 限定物品，则替换为总数量
                if (noLimit || number == -99)
                {
                    // Buying everything sets the pending count to the whole shop stock.
                    number = shopItems[itemId];
                    buyItems[itemId] = number;
                    break;
                }
                // 不是限定物品，则将物品加入买入列表准备买入
                if (buyItems.ContainsKey(itemId))
                {
                    buyItems[itemId] += number;
                }
                else
                {
                    buyItems.Add(itemId, number);
                }
                break;
        }
    }

    private void Awake()
    {
        // Unity runs Awake before any Start in a loaded scene, so the singleton is set before
        // other Start methods run.
        instance = this;
    }

    private void Start()
    {
        // shopItems exists from here on; the pending dictionaries are created only by
        // OpenShopWindow.
        shopItems = new Dictionary<int, int>();
        for (int i = 0; i < shopUiText.Length; i++)
        {
            // Static labels take successive parts of message 3005 part 2, one for each Text in
            // array order.
            shopUiText[i].text = DateFile.instance.massageDate[3005][2].Split('|')[i];
        }
    }

    /// <summary>
    /// 更新角色装备和血量及物品尽限
    /// </summary>
    private void UpdateShopEquips()
    {
        int actorId = DateFile.instance.MianActorID();
        for (int i = 0; i < equipIcons.Length; i++)
        {
            // Slots are actor fields 301, 302, ..., one for each equip icon.
            equipIcons[i].sprite = GetShopEquipIcon(actorId, 301 + i);
            int equipId = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + i, false));
            // An empty slot has id 0 and shows no durability text.
            if (equipId == 0)
            {
                equipHpText[i].text = "";
            }
            else
            {
                int nowHp = int.Parse(DateFile.instance.GetItemDate(equipId, 901));
                int maxHp = int.Parse(DateFile.instance.GetItemDate(equipId, 902));
                equipHpText[i].text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(nowHp, maxHp), nowHp, maxHp);
            }
        }
        int actorWeight = DateFile.instance.GetEquipWeight(actorId);
        int actorMaxWeight = DateFile.instance.GetActorMaxWeight(actorId);
        // Weights are stored in hundredths, so 2550 and 4000 show as 25.5 / 40.0.
        equipWeightText.text = string.Format("{0}{3}{1:f1} / {2:f1}</color>", ActorMenu.instance.Color8(actorWeight, actorMaxWeight), (actorWeight / 100f).ToString("f1"), (actorMaxWeight / 100f).ToString("f1"), DateFile.instance.massageDate[1001][3]);
    }

    /// <summary>
    /// 物品图标
    /// </summary>
    /// <param name="key">角色id</param>
    /// <param name="id">装备位置type</param>
    /// <returns>装备类型物品图标,无装备图标id为0</returns>
    private Sprite GetShopEquipIcon(int key, int id)
    {
        // An empty slot uses sprite 0; otherwise field 98 of the equipped item indexes
        // itemSprites.
        if (int.Parse(DateFile.instance.GetActorDate(key, id, false)) == 0)
        {
            return GetSprites.instance.itemSprites[0];
        }
        return GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(int.Parse(DateFile.instance.GetActorDate(key, id, false)), 98))];
    }

    /// <summary>
    /// 交易操作后的信息更新
    /// </summary>
    private void LateUpdate()
    {
        // Drag handlers set these flags, and Unity runs LateUpdate after Update in the same frame.
        // Each flag hides its description panel, 0 to 4. needUpdate is consumed by the first flag
        // that sees it, so one refresh serves several drops in a frame.
        if (actorItemDropEnd)
        {
            actorItemDropEnd = false;
            dragItemDes[0].gameObject.SetActive(value: false);
            if (needUpdate)
            {
                needUpdate = false;
                // 更新信息
                UpdateMoneyText();
            }
        }
        if (sellItemDropEnd)
        {
            sellItemDropEnd = false;
            dragItemDes[1].gameObject.SetActive(value: false);
            if (needUpdate)
            {
                needUpdate = false;
                // 更新信息
                UpdateMoneyText();
            }
        }
        if (shopItemDropEnd)
        {
            shopItemDropEnd = false;
            dragItemDes[2].gameObject.SetActive(value: false);
            if (needUpdate)
            {
                needUpdate = false;
                // 更新信息
                UpdateMoneyText();
            }
        }
        if (buyItemDropEnd)
        {
            buyItemDropEnd = false;
            dragItemDes[3].gameObject.SetActive(value: false);
            if (needUpdate)
            {
                needUpdate = false;
                // 更新信息
                UpdateMoneyText();
            }
        }
        if (actorEquipDropEnd)
        {
            actorEquipDropEnd = false;
            dragItemDes[4].gameObject.SetActive(value: false);
            // An equipment drop resets the trade type to storage and rebuilds the actor list, in
            // category 4 if any category is shown and 0 otherwise. It then refreshes the slots and
            // weight.
            if (changeItemTyp == 1)
            {
                changeItemTypToggle[0].isOn = true;
            }
            SetItems(actor: true, actorItemTyp == 0 ? 0 : 4);
            UpdateShopEquips();
        }
    }

    /// <summary>
    /// 改变交易类型
    /// </summary>
    /// <param name="typ">交易类型，0储物，1他物</param>
    public void ChangeItemTyp(int typ)
    {
        // SetItems rebuilds only the actor side for the new type; UpdateMoneyText then refreshes
        // the totals, the capacity and both sides again.
        changeItemTyp = typ;
        SetItems(actor: true, actorItemTyp);
        // 更新信息
        UpdateMoneyText();
    }
}
