/*
 * Runs a book-trading window between the main actor and a shop actor, and keeps each pending trade
 * in dictionaries until it is committed. OpenShopWindow sets up the shop stock and the list of
 * tradable ids. ChangeItem moves quantities into or out of the pending sell and buy dictionaries.
 * When a public drop flag is set, LateUpdate calls UpdateMoneyText, which recomputes the net price
 * and redraws the four item panes through SetItems and MakeItem. ShopOK only shows a confirmation
 * dialog; ShopingEnd applies the trade to inventories, shop stock and money, and then ShopRest
 * clears the pending state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

//书店系统
public class BookShopSystem : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake, so it refers to the last instance that woke.
	/// </summary>
	public static BookShopSystem instance;
	//可出售物品
	private List<int> canSellItems;
	//商店的物品
	private Dictionary<int, int> shopItems;
	//想要购买的物品
	private Dictionary<int, int> buyItems;
	//想要出售的物品
	private Dictionary<int, int> sellItems;
	//稳珍阁的物品
	private Dictionary<int, int> wSellItems;

	//商店价格系数
	private int shopSystemCost = 0;
	//商店的角色ID
	private int shopActorId = 0;
	//商店窗口是否在开启过程中
	private bool shopWindowOpen = false;
	//商店物品是否需要达到某种条件才进行出售
	private bool shopNeedFavor;
	//是否正在改变物品
	private bool itemChangeIng = false;

	//商店的UI物体
	public GameObject shopWindow;
	//商店UI文本
	public Text[] shopUiText;
	//商店主人的姓名
	public Text shopNameText;
	//商店拥有的金钱文本
	public Text shopMoneyText;
	//角色拥有的金钱文本
	public Text actorMoneyText;
	//角色背包的使用量
	public Text actorItemSizeText;
	//金钱变化的总量文本
	public Text moneyChangeText;
	//确认交易按钮
	public Button shopOkButton;
	//重置物品按钮
	public Button shopRestButton;
	//角色背包的物品
	public Transform actorItemHolder;
	//商店的物品
	public Transform shopItemHolder;
	//购买的物品
	public Transform buyItemHolder;
	//卖出的物品
	public Transform sellItemHolder;
	//物品图标物体
	public GameObject itemIcon;
	//拖拽物品时的物体
	public Image[] dragItemDes;
	/// <summary>
	/// Index 0 selects the main actor's items and index 1 the -999 holder; OpenShopWindow makes
	/// index 1 interactable only when a qualifying building exists.
	/// </summary>
	public Toggle[] changeItemTypToggle;
	//是否需要更新信息
	public bool needUpdate = false;
	//物品掉落的到物体，都结束了才能进行金钱变化更新。
	public bool actorItemDropEnd = false;
	public bool actorEquipDropEnd = false;
	public bool sellItemDropEnd = false;
	public bool shopItemDropEnd = false;
	public bool buyItemDropEnd = false;

	//是角色还是稳珍阁
	private int changeItemTyp = 0;

	//开启商店窗口
	public void OpenShopWindow(int actorId, int moneyCost, bool needFavor, bool needGongFa)
	{
		// Blocks a second open while the open or close tween is still running; each tween's
		// OnComplete clears the flag.
		if (shopWindowOpen)
		{
			return;
		}
		//设置商店相关变量
		shopActorId = actorId;
		shopNeedFavor = needFavor;
		shopWindowOpen = true;
		//开启窗口
		shopWindow.SetActive(true);
		YesOrNoWindow.instance.ShwoWindowMask(shopWindow.transform, true, 0.75f, 0.2f, false);
		//设置商店星级
		shopSystemCost = moneyCost;
		//获取商店主人ID
		shopNameText.text = DateFile.instance.GetActorName(shopActorId);
		//一开始打开的总是本地的
		changeItemTyp = 0;
		changeItemTypToggle[0].isOn = true;
		//判断能否使用仓库系统
		bool needBase = false;
		// The warehouse toggle is enabled only when the current part and place have an entry in
		// baseHomeDate and one of their buildings has a first data value of 1007 or 1004;
		// otherwise needBase stays false.
		if (DateFile.instance.baseHomeDate.ContainsKey(DateFile.instance.mianPartId) && DateFile.instance.baseHomeDate[DateFile.instance.mianPartId].ContainsKey(DateFile.instance.mianPlaceId))
		{
			List<int> mianKeys = new List<int>(DateFile.instance.homeBuildingsDate[DateFile.instance.mianPartId][DateFile.instance.mianPlaceId].Keys);
			for (int a = 0; a < mianKeys.Count; a++)
			{
				int[] baseMapDate = DateFile.instance.homeBuildingsDate[DateFile.instance.mianPartId][DateFile.instance.mianPlaceId][mianKeys[a]];
				if (baseMapDate[0] == 1007 || baseMapDate[0] == 1004)
				{
					needBase = true;
					break;
				}
			}
		}
		changeItemTypToggle[1].interactable = needBase;
		//初始化商店系统
		buyItems = new Dictionary<int, int>();
		sellItems = new Dictionary<int, int>();
		wSellItems = new Dictionary<int, int>();
		shopItems = new Dictionary<int, int>();
		// canSellItems holds only the books that the needFavor and needGongFa flags allow, while
		// shopItems lists every book from the unfiltered call with stock 1. ChangeItem refuses ids
		// not in canSellItems, so such shop books are shown but cannot be moved.
		canSellItems = new List<int>(DateFile.instance.GetActorBook(shopActorId, needFavor, needGongFa));
		List<int> baseBooks = new List<int>(DateFile.instance.GetActorBook(shopActorId, false, false));
		for(int a = 0; a < baseBooks.Count; a++)
		{
			shopItems.Add(baseBooks[a], 1);
		}
		//更新文本
		UpdateMoneyText();
		//窗口动画
		shopWindow.transform.localPosition = new Vector3(0, 1200, 0);
		// Starts 1200 units above and drops in over 0.3 s; SetUpdate(true) lets the tween run even
		// when Time.timeScale is 0.
		shopWindow.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
		{
			shopWindowOpen = false;
		});
	}

	//关闭商店窗口
	public void CloseShopWindow()
	{
		// Set at once, so OpenShopWindow is ignored until the closing tween finishes.
		shopWindowOpen = true;
		shopWindow.transform.DOLocalMoveY(1200, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
		{
			//清除之前开启窗口的物品
			RemoveAllActorItems();
			// Icons are destroyed only after the slide-out, so the next open rebuilds them from an
			// empty holder.
			RemoveAllShopItems();
			shopWindowOpen = false;
			shopWindow.SetActive(false);
			YesOrNoWindow.instance.ShwoWindowMask(shopWindow.transform, false, 0.75f, 0.2f, false);
		});
	}

	//重置物品的数量
	public void ShopRest()
	{
		// Clears only the pending trade; the shopItems stock and canSellItems keep their values,
		// and UpdateMoneyText then redraws both panes.
		buyItems.Clear();
		sellItems.Clear();
		wSellItems.Clear();
		UpdateMoneyText();
	}

	//确认商店物品交易
	public void ShopOK()
	{
		// The net price is positive when the actor pays and negative when the shop pays. A shop
		// short of money still gets dialog id 406, the same as a normal confirmation, while an
		// actor short of money gets -1; ShopingEnd caps the shop's payment at its money.
		int actorMoney = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[6];
		int shopActorMoney = ActorMenu.instance.ActorResource(shopActorId)[6];
		int toTalMoney = GetBuyItemMoney() - GetSellItemMoney();
		if (toTalMoney < 0 && Mathf.Abs(toTalMoney) > shopActorMoney)
		{
			YesOrNoWindow.instance.SetYesOrNoWindow(406, DateFile.instance.massageDate[3006][4].Split('|')[0], DateFile.instance.massageDate[3006][4].Split('|')[1], true, true);
		}
		else if (toTalMoney > 0 && toTalMoney > actorMoney)
		{
			YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[3006][4].Split('|')[0], DateFile.instance.massageDate[3006][4].Split('|')[2], true, true);
		}
		else
		{
			// Example: toTalMoney -300 picks the first part of message 3005/5 and shows 300 in
			// colour 20008.
			string moneyChangeText = string.Format("{0}{1}{2}{3}", DateFile.instance.massageDate[3006][4].Split('|')[3], toTalMoney <= 0 ? DateFile.instance.massageDate[3005][5].Split('|')[0] : DateFile.instance.massageDate[3005][5].Split('|')[1], DateFile.instance.SetColoer(20008, Mathf.Abs(toTalMoney).ToString()), DateFile.instance.massageDate[3006][4].Split('|')[4]);
			YesOrNoWindow.instance.SetYesOrNoWindow(406, DateFile.instance.massageDate[3006][4].Split('|')[0], moneyChangeText, true, true);
		}
	}

	//交易结束
	public void ShopingEnd()
	{
		// Computed first because ShopRest, at the end, clears the dictionaries that
		// GetBuyItemMoney and GetSellItemMoney read.
		int totalMoney = GetBuyItemMoney() - GetSellItemMoney();
		// Bought books go to the main actor, or to the -999 holder when the warehouse tab is
		// selected; sold books come from both sources regardless of the tab.
		int toActorId = changeItemTyp == 0 ? DateFile.instance.MianActorID() : -999;
		//添加购买的物品
		List<int> buyBooks = new List<int>(buyItems.Keys);
		for (int a = 0; a < buyBooks.Count; a++)
		{
			int bookId = buyBooks[a];
			DateFile.instance.GetItem(toActorId, bookId, buyItems[bookId], false);
			// Example: with stock 2, buying 2 leaves 0, so the id leaves shopItems and the shop
			// actor's actorBookDate list, and the actor's entry is dropped once that list is
			// empty.
			shopItems[bookId] = shopItems[bookId] - buyItems[bookId];
			//只有买空了这本书才会从这个角色的技能书列表中移除
			if (shopItems[bookId] <= 0)
			{
				shopItems.Remove(bookId);
				if (DateFile.instance.actorBookDate.ContainsKey(shopActorId))
				{
					DateFile.instance.actorBookDate[shopActorId].Remove(bookId);
					if(DateFile.instance.actorBookDate[shopActorId].Count <= 0)
					{
						DateFile.instance.actorBookDate.Remove(shopActorId);
					}
				}
			}
		}
		//添加卖出的物品
		int fromActorId = DateFile.instance.MianActorID();
		List<int> sellBooks = new List<int>(sellItems.Keys);
		for (int a = 0; a < sellBooks.Count; a++)
		{
			int bookId = sellBooks[a];
			DateFile.instance.LoseItem(fromActorId, bookId, sellItems[bookId], false);
			// Each sold book is also registered with the shop actor via SetActorBook and added to
			// the stock, counting from 0 when the shop had none.
			DateFile.instance.SetActorBook(shopActorId, bookId, 0);
			shopItems[bookId] = (shopItems.ContainsKey(bookId) ? shopItems[bookId] : 0) + sellItems[bookId];
		}
		List<int> wSellBooks = new List<int>(wSellItems.Keys);
		for (int a = 0; a < wSellBooks.Count; a++)
		{
			int bookId = wSellBooks[a];
			DateFile.instance.LoseItem(-999, bookId, wSellItems[bookId], false);
			DateFile.instance.SetActorBook(shopActorId, bookId, 0);
			shopItems[bookId] = (shopItems.ContainsKey(bookId) ? shopItems[bookId] : 0) + wSellItems[bookId];
		}
		//计算总金钱
		if (totalMoney < 0)
		{
			// Example: a net of -500 while the shop holds 300 becomes -300, so the actor gains at
			// most what the shop has.
			totalMoney = Mathf.Max(totalMoney, -ActorMenu.instance.ActorResource(shopActorId)[6]);
		}
		// The same amount moves in opposite directions, so a positive net takes money from the
		// actor and gives it to the shop.
		UIDate.instance.ChangeResource(shopActorId, 6, totalMoney);
		UIDate.instance.ChangeResource(fromActorId, 6, -totalMoney);
		//重置物品数量
		ShopRest();
	}

	//更新金钱文本
	public void UpdateMoneyText()
	{
		// Chooses whose bag capacity is shown; the money shown is always the main actor's.
		int actorId = changeItemTyp == 0 ? DateFile.instance.MianActorID() : -999;
		//角色拥有的金钱
		int actorMoney = ActorMenu.instance.ActorResource(DateFile.instance.MianActorID())[6];
		//商店拥有的金钱
		int shopMoney = ActorMenu.instance.ActorResource(shopActorId)[6];
		//商店的文本
		shopMoneyText.text = shopMoney.ToString();
		//角色的文本
		actorMoneyText.text = actorMoney.ToString();
		//现在背包使用量
		int bagMaxSize = changeItemTyp == 0 ? ActorMenu.instance.GetMaxItemSize(actorId) : Warehouse.instance.GetWarehouseMaxSize();
		int bagNowSize = ActorMenu.instance.GetUseItemSize(actorId);
		// Sizes are stored in hundredths: 1250 of 3000 shows as 12.5 / 30.0, prefixed by the
		// Color8 colour and the label picked by changeItemTyp.
		actorItemSizeText.text = string.Format("{0}{3}{1} / {2}</color>", ActorMenu.instance.Color8(bagNowSize, bagMaxSize), (bagNowSize / 100f).ToString("f1"), (bagMaxSize / 100f).ToString("f1"), DateFile.instance.massageDate[807][2].Split('|')[changeItemTyp]);
		//金钱变化总量
		int totalMoney = GetBuyItemMoney() - GetSellItemMoney();
		// A positive net means the actor pays and is shown with a minus sign, a negative net with
		// a plus; colour 20010 marks a net above the actor's money. Example: net 200 with 150
		// money shows -200 in 20010.
		moneyChangeText.text = DateFile.instance.SetColoer(totalMoney <= actorMoney ? (totalMoney == 0 ? 20002 : 20007) : 20010, (totalMoney <= 0 ? (totalMoney >= 0 ? "" : "+") : "-") + Mathf.Abs(totalMoney));
		//是否激活确认按钮
		bool needChange = !(buyItems.Count <= 0 && sellItems.Count <= 0) || wSellItems.Count > 0;
		shopOkButton.interactable = needChange;
		shopRestButton.interactable = needChange;
		//更新物品
		SetItems(false);
		SetItems(true);
		// Releases the lock that ChangeItem sets, so only one change is accepted per redraw.
		itemChangeIng = false;
	}

	//设置角色和商店物品
	public void SetItems(bool actor)
	{
		// A 1-based count of icons placed in the visible list. Icons reuse the holder's existing
		// children in order, and MakeItem creates more only when the count exceeds childCount.
		int now = 0;
		int actorId = DateFile.instance.MianActorID();
		//角色的物品
		if (actor)
		{
			//显示数量
			int nowExShow = 0;
			//拥有的物品数量
			int maxShow = actorItemHolder.childCount;
			//拥有的装备数量
			int maxExShow = sellItemHolder.childCount;
			List<int> sellBooks = new List<int>(sellItems.Keys);
			List<int> allItems = DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(actorId, 0).Keys));
			for (int a = 0; a < allItems.Count; a++)
			{
				int thisBookId = allItems[a];
				int thisBookNumber = DateFile.instance.GetItemNumber(actorId, thisBookId);
				//调整角色物品
				int itemMoney = BaseSellItemMoney(thisBookId);
				// A book being sold appears in the sell pane with its pending quantity. If that
				// covers the whole stack, it is left out of the actor pane; otherwise only the
				// remainder shows. Example: owning 3 and selling 1 shows 1 in the sell pane and 2
				// in the actor pane.
				if (sellBooks.Contains(thisBookId))
				{
					nowExShow++;
					MakeItem(thisBookId, sellItems[thisBookId], itemMoney, 0, sellItemHolder, 0, maxExShow, nowExShow);
					if (sellItems[thisBookId] >= DateFile.instance.GetItemNumber(actorId, thisBookId))
					{
						continue;
					}
					thisBookNumber -= sellItems[thisBookId];
				}
				// Only items whose data fields 5 and 31 are 21 and 17 are listed and become
				// tradable; the pending-sell icon above is drawn without this check.
				if (int.Parse(DateFile.instance.GetItemDate(thisBookId, 5)) == 21 && int.Parse(DateFile.instance.GetItemDate(thisBookId, 31)) == 17)
				{
					if (!canSellItems.Contains(thisBookId))
					{
						canSellItems.Add(thisBookId);
					}
					// Both sources are scanned every time so canSellItems covers both, but only
					// the selected source fills actorItemHolder.
					if (changeItemTyp == 0)
					{
						now++;
						MakeItem(thisBookId, thisBookNumber, itemMoney, 1, actorItemHolder, 0, maxShow, now);
					}
				}
			}
			List<int> wareSellBooks = new List<int>(wSellItems.Keys);
			List<int> allWareItems = DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(-999, 0).Keys));
			for (int a = 0; a < allWareItems.Count; a++)
			{
				int thisBookId = allWareItems[a];
				int thisBookNumber = DateFile.instance.GetItemNumber(-999, thisBookId);
				//调整角色物品
				int itemMoney = BaseSellItemMoney(thisBookId);
				if (wareSellBooks.Contains(thisBookId))
				{
					nowExShow++;
					// Warehouse sells share nowExShow, so they follow the main actor's sells in
					// the sell pane.
					MakeItem(thisBookId, wSellItems[thisBookId], itemMoney, 0, sellItemHolder, 1, maxExShow, nowExShow);
					if (wSellItems[thisBookId] >= DateFile.instance.GetItemNumber(-999, thisBookId))
					{
						continue;
					}
					thisBookNumber -= wSellItems[thisBookId];
				}
				if (int.Parse(DateFile.instance.GetItemDate(thisBookId, 5)) == 21 && int.Parse(DateFile.instance.GetItemDate(thisBookId, 31)) == 17)
				{
					if (!canSellItems.Contains(thisBookId))
					{
						canSellItems.Add(thisBookId);
					}
					if (changeItemTyp == 1)
					{
						now++;
						MakeItem(thisBookId, thisBookNumber, itemMoney, 1, actorItemHolder, 1, maxShow, now);
					}
				}
			}
			// Pooled children beyond those filled are hidden rather than destroyed, so the next
			// redraw can reuse them.
			if (maxShow > now)
			{
				for (int a = now; a < maxShow; a++)
				{
					actorItemHolder.GetChild(a).gameObject.SetActive(false);
				}
			}
			if (maxExShow > nowExShow)
			{
				for (int a = nowExShow; a < maxExShow; a++)
				{
					sellItemHolder.GetChild(a).gameObject.SetActive(false);
				}
			}
		}
		else
		{
			int shopNowExShow = 0;
			int shopMaxShow = shopItemHolder.childCount;
			int shopMaxExShow = buyItemHolder.childCount;
			List<int> buyBooks = new List<int>(buyItems.Keys);
			List<int> allItems = new List<int>(shopItems.Keys);
			for (int a = 0; a < allItems.Count; a++)
			{
				int thisBookId = allItems[a];
				int thisBookNumber = shopItems[thisBookId];
				//调整角色物品
				int itemMoney = BaseBuyItemMoney(thisBookId);
				// The same split as the actor side: a book wholly in buyItems leaves the shop
				// pane; otherwise its remaining stock shows.
				if (buyBooks.Contains(thisBookId))
				{
					shopNowExShow++;
					MakeItem(thisBookId, buyItems[thisBookId], itemMoney, 2, buyItemHolder, 0, shopMaxExShow, shopNowExShow);
					if (buyItems[thisBookId] >= shopItems[thisBookId])
					{
						continue;
					}
					thisBookNumber -= buyItems[thisBookId];
				}
				if (int.Parse(DateFile.instance.GetItemDate(thisBookId, 5)) == 21 && int.Parse(DateFile.instance.GetItemDate(thisBookId, 31)) == 17)
				{
					now++;
					MakeItem(thisBookId, thisBookNumber, itemMoney, 3, shopItemHolder, 0, shopMaxShow, now);
				}
			}
			//不用的物品直接隐藏下了。
			if (shopMaxShow > now)
			{
				for (int a = now; a < shopMaxShow; a++)
				{
					shopItemHolder.GetChild(a).gameObject.SetActive(false);
				}
			}
			if (shopMaxExShow > shopNowExShow)
			{
				for (int a = shopNowExShow; a < shopMaxExShow; a++)
				{
					buyItemHolder.GetChild(a).gameObject.SetActive(false);
				}
			}
		}
	}

	//生成物品物体
	private void MakeItem(int itemId, int itemSize, int itemMoney, int desIndex, Transform holder, int changeTyp, int showSize, int doShowSize)
	{
		//根据情况获取或者生成物品物体
		GameObject thisIcon = null;
		// doShowSize is 1-based, so child doShowSize - 1 is reused when it exists. Otherwise a new
		// icon is appended, which lands at that index because callers count up one at a time.
		if (showSize >= doShowSize)
		{
			thisIcon = holder.GetChild(doShowSize - 1).gameObject;
			thisIcon.SetActive(true);
		}
		else
		{
			thisIcon = Instantiate(itemIcon, Vector3.zero, Quaternion.identity);
			thisIcon.transform.SetParent(holder, false);
		}
		// The name joins the id, pane index and source with commas; desIndex also selects the
		// dragItemDes image.
		thisIcon.name = "Item," + itemId + "," + desIndex + "," + changeTyp;
		thisIcon.GetComponent<SetItem>().SetBookShopItemIcon(itemId, itemSize, desIndex, changeTyp, itemMoney, dragItemDes[desIndex], canSellItems.Contains(itemId), shopNeedFavor);
	}

	//移除角色所有的物品
	private void RemoveAllActorItems()
	{
		// Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
		// while this loop walks them.
		for (int a = 0; a < actorItemHolder.childCount; a++)
		{
			Destroy(actorItemHolder.GetChild(a).gameObject);
		}
		for (int a = 0; a < sellItemHolder.childCount; a++)
		{
			Destroy(sellItemHolder.GetChild(a).gameObject);
		}
	}

	//移除商店所有物品
	private void RemoveAllShopItems()
	{
		for (int a = 0; a < shopItemHolder.childCount; a++)
		{
			Destroy(shopItemHolder.GetChild(a).gameObject);
		}
		for (int a = 0; a < buyItemHolder.childCount; a++)
		{
			Destroy(buyItemHolder.GetChild(a).gameObject);
		}
	}

	//计算出售物品的金钱基础值
	private int BaseSellItemMoney(int itemId)
	{
		//出售物品的钱是 100% * (25 + 好感度 / 2400) / 100
		return int.Parse(DateFile.instance.GetItemDate(itemId, 904)) * (25 + DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), shopActorId, false) / 2400) / 100;
	}

	//计算购买物品的金钱基础值
	private int BaseBuyItemMoney(int itemId)
	{
		int baseMoney = shopSystemCost;
		//获取根据城镇规模折算的售价
		List<int> mapKeys = new List<int>(DateFile.instance.baseHomeDate.Keys);
		for (int a = 0; a < mapKeys.Count; a++)
		{
			int scenarioId = mapKeys[a];
			List<int> subMapKeys = new List<int>(DateFile.instance.baseHomeDate[scenarioId].Keys);
			for (int b = 0; b < subMapKeys.Count; b++)
			{
				int subScenarioId = subMapKeys[b];
				if (DateFile.instance.baseHomeDate[scenarioId][subScenarioId] != 0)
				{
					List<int> allBuildKeys = new List<int>(DateFile.instance.homeBuildingsDate[scenarioId][subScenarioId].Keys);
					for (int c = 0; c < allBuildKeys.Count; c++)
					{
						int buildKey = allBuildKeys[c];
						int[] buildingDate = DateFile.instance.homeBuildingsDate[scenarioId][subScenarioId][buildKey];
						int addMoney = int.Parse(DateFile.instance.basehomePlaceDate[buildingDate[0]][81]);
						if (addMoney > 0)
						{
							// Example: rate 100 and one building with buildingDate[1] 3 and
							// addMoney 2 give 100 - 31 = 69. The final price clamps the rate at no
							// less than 50, so an item priced 1000 costs 690.
							baseMoney -= 25 + buildingDate[1] * addMoney;
						}
					}
				}
			}
		}
		//卖价是 100% * 价格 / 100
		return int.Parse(DateFile.instance.GetItemDate(itemId, 904)) * Mathf.Max(baseMoney, 50) / 100;
	}

	//计算购买物品的金钱总量
	private int GetBuyItemMoney()
	{
		int totalMoney = 0;
		List<int> buyBooks = new List<int>(buyItems.Keys);
		for (int a = 0; a < buyBooks.Count; a++)
		{
			int thisBookId = buyBooks[a];
			// When item data field 6 is 0, the quantity is ignored and one copy is charged;
			// otherwise the price is multiplied by the quantity. Example: 3 copies at 690 add
			// 2070.
			int thisBookSize = int.Parse(DateFile.instance.GetItemDate(thisBookId, 6)) != 0 ? buyItems[thisBookId] : 1;
			totalMoney += BaseBuyItemMoney(buyBooks[a]) * thisBookSize;
		}
		return totalMoney;
	}

	//计算出售物品的金钱总量
	private int GetSellItemMoney()
	{
		int totalMoney = 0;
		List<int> sellBooks = new List<int>(sellItems.Keys);
		for (int a = 0; a < sellBooks.Count; a++)
		{
			int thisBookId = sellBooks[a];
			int thisBookSize = int.Parse(DateFile.instance.GetItemDate(thisBookId, 6)) != 0 ? sellItems[thisBookId] : 1;
			// BaseSellItemMoney gives price field 904 times (25 + favour / 2400) / 100 in integer
			// steps: price 1000 at favour 0 gives 250, and at favour 24000 gives 350.
			totalMoney += BaseSellItemMoney(thisBookId) * thisBookSize;
		}
		List<int> wSellBooks = new List<int>(wSellItems.Keys);
		for (int a = 0; a < wSellBooks.Count; a++)
		{
			int thisBookId = wSellBooks[a];
			int thisBookSize = int.Parse(DateFile.instance.GetItemDate(thisBookId, 6)) != 0 ? wSellItems[thisBookId] : 1;
			totalMoney += BaseSellItemMoney(thisBookId) * thisBookSize;
		}
		return totalMoney;
	}

	//改变物品
	public void ChangeItem(int itemId, int typ, int changeTyp, int number = 1)
	{
		// Ignored while an earlier change is still waiting for UpdateMoneyText, when item field 3
		// is not 1, or when the id is not in canSellItems.
		if (itemChangeIng || int.Parse(DateFile.instance.GetItemDate(itemId, 3)) != 1 || !canSellItems.Contains(itemId))
		{
			return;
		}
		itemChangeIng = true;
		// For such books, and for number -99, the whole available amount moves at once.
		bool sigleBook = int.Parse(DateFile.instance.GetItemDate(itemId, 6)) == 0;
		//删除物品
		if (typ == 0)
		{
			//本地
			if (changeTyp == 0)
			{
				// typ 0 takes books back out of a sell list; a whole removal takes the full
				// pending count, and the entry is dropped at 0 or below.
				if (sigleBook || number == -99)
				{
					number = sellItems[itemId];
				}
				sellItems[itemId] = sellItems[itemId] - number;
				if (sellItems[itemId] <= 0)
				{
					sellItems.Remove(itemId);
				}
			}
			//稳珍阁
			else
			{
				if (sigleBook || number == -99)
				{
					number = wSellItems[itemId];
				}
				wSellItems[itemId] = wSellItems[itemId] - number;
				if (wSellItems[itemId] <= 0)
				{
					wSellItems.Remove(itemId);
				}
			}
			//角色物品减少到0了，自动切换回角色物品
			if(changeItemTyp != changeTyp)
			{
				// Switches the tab to the source the book returned to.
				changeItemTypToggle[changeTyp].isOn = true;
			}
		}
		//添加物品
		else if (typ == 1)
		{
			//本地
			if (changeTyp == 0)
			{
				// Returns straight after setting the full count; on every path itemChangeIng stays
				// true until UpdateMoneyText runs.
				if (sigleBook || number == -99)
				{
					// Inside this branch changeTyp is 0, so the main actor's count is read; the
					// warehouse branch reads -999.
					number = DateFile.instance.GetItemNumber(changeTyp == 0 ? DateFile.instance.MianActorID() : -999, itemId);
					sellItems[itemId] = number;
					return;
				}
				else if (sellItems.ContainsKey(itemId))
				{
					sellItems[itemId] = sellItems[itemId] + number;
				}
				else
				{
					sellItems.Add(itemId, number);
				}
			}
			//仓库
			else
			{
				if (sigleBook || number == -99)
				{
					number = DateFile.instance.GetItemNumber(changeTyp == 0 ? DateFile.instance.MianActorID() : -999, itemId);
					wSellItems[itemId] = number;
					return;
				}
				else if (wSellItems.ContainsKey(itemId))
				{
					wSellItems[itemId] = wSellItems[itemId] + number;
				}
				else
				{
					wSellItems.Add(itemId, number);
				}
			}
		}
		//减少店铺的物品
		else if (typ == 2)
		{
			// typ 2 returns books from the buy list to the shop, and typ 3 moves them from shop
			// stock into it; any other typ changes nothing but still sets the lock.
			if (sigleBook || number == -99)
			{
				number = buyItems[itemId];
			}
			buyItems[itemId] = buyItems[itemId] - number;
			if (buyItems[itemId] <= 0)
			{
				buyItems.Remove(itemId);
			}
		}
		//添加商店物品
		else if (typ == 3)
		{
			if (sigleBook || number == -99)
			{
				// Takes the whole shop stock for this id.
				number = shopItems[itemId];
				buyItems[itemId] = number;
				return;
			}
			else if (buyItems.ContainsKey(itemId))
			{
				buyItems[itemId] = buyItems[itemId] + number;
			}
			else
			{
				buyItems.Add(itemId, number);
			}
		}
	}

	void Awake()
	{
		instance = this;
	}

	/*界面初始化*/
	void Start()
	{
		// Fills the static labels from the '|'-separated message 3005/3, one part for each entry
		// of shopUiText.
		for (int a = 0; a < shopUiText.Length; a++)
		{
			shopUiText[a].text = DateFile.instance.massageDate[3005][3].Split('|')[a];
		}
	}

	//物品掉落到出售状态且物品掉落判定结束，都结束了才能进行金钱变化
	void LateUpdate()
	{
		// Each set flag is consumed here and hides its dragItemDes image. needUpdate is cleared by
		// the first flag that finds it set, so several drops in one frame trigger a single
		// refresh.
		if (actorItemDropEnd)
		{
			actorItemDropEnd = false;
			dragItemDes[0].gameObject.SetActive(false);
			if (needUpdate)
			{
				needUpdate = false;
				UpdateMoneyText();
			}
		}
		if (sellItemDropEnd)
		{
			sellItemDropEnd = false;
			dragItemDes[1].gameObject.SetActive(false);
			if (needUpdate)
			{
				needUpdate = false;
				UpdateMoneyText();
			}
		}
		if (shopItemDropEnd)
		{
			shopItemDropEnd = false;
			dragItemDes[2].gameObject.SetActive(false);
			if (needUpdate)
			{
				needUpdate = false;
				UpdateMoneyText();
			}
		}
		if (buyItemDropEnd)
		{
			buyItemDropEnd = false;
			dragItemDes[3].gameObject.SetActive(false);
			// A finished drop on the buy side switches back to the main actor tab.
			if (changeItemTyp == 1)
			{
				changeItemTypToggle[0].isOn = true;
			}
			if (needUpdate)
			{
				needUpdate = false;
				UpdateMoneyText();
			}
		}
	}

	//切换仓库物品的类型
	public void ChangeItemTyp(int typ)
	{
		// SetItems(true) runs before UpdateMoneyText, which then redraws both panes again.
		changeItemTyp = typ;
		SetItems(true);
		UpdateMoneyText();
	}
}
