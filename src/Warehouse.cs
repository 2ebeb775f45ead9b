/*
 * Runs a two-pane transfer window between the main actor's items and a storage pool addressed by
 * actor id -999. OpenWarehouse drops the window in and fills both panes; CloseWarehouse slides it
 * away and destroys every icon once the tween ends. UpdateActorItems rebuilds one pane for one
 * category by reusing icon children, creating more when short and hiding the surplus, then writes
 * a usage label against a capacity from GetWarehouseMaxSize. ChangeItem moves items through
 * DateFile.ChangeTwoActorItem and refreshes both panes, and LateUpdate does the same refresh when
 * the public drop flags are raised.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Warehouse : MonoBehaviour
{
	public static Warehouse instance;
	public GameObject warehouseWindow;
	/// <summary>
	/// Busy flag for the open and close tweens; OpenWarehouse ignores calls while it is true.
	/// </summary>
	private bool warehouseWindowOpen;
	public Text actorItemSize;
	public Text warehouseItemSize;
	public Transform[] actorItemHolder;
	public Transform[] warehouseItemHolder;
	public Toggle[] actorItemToggle;
	public Toggle[] warehouseItemToggle;
	public Image actorItemDes;
	public Image warehouseItemDes;
	public GameObject warehouseItemIcon;
	/// <summary>
	/// Held true for the whole of ChangeItem so a nested call during the transfer or refresh does
	/// nothing.
	/// </summary>
	private bool itemChangeing;
	/// <summary>
	/// These three flags are consumed and cleared in LateUpdate.
	/// </summary>
	public bool needUpdate;
	public bool actorDropEnd;
	public bool warehouseDropEnd;
	/// <summary>
	/// Category shown per pane: 0 means all items, other values match item field 4 and index the
	/// holder and toggle arrays.
	/// </summary>
	public int actorItemTyp;
	public int warehouseItemTyp;

	public int GetWarehouseMaxSize()
	{
		// Base capacity 20000, plus building[1] * 2000 for each building whose type row has a
		// non-zero field 63 at every place with a non-zero baseHomeDate entry. Two such buildings
		// with values 3 and 1 give 20000 + 8000 = 28000, shown as 280.0.
		int maxSize = 20000;
		List<int> partIds = new List<int>(DateFile.instance.baseHomeDate.Keys);
		for (int i = 0; i < partIds.Count; i++)
		{
			int partId = partIds[i];
			List<int> placeIds = new List<int>(DateFile.instance.baseHomeDate[partId].Keys);
			for (int j = 0; j < placeIds.Count; j++)
			{
				int placeId = placeIds[j];
				if (DateFile.instance.baseHomeDate[partId][placeId] != 0)
				{
					List<int> buildingIndexes = new List<int>(DateFile.instance.homeBuildingsDate[partId][placeId].Keys);
					for (int k = 0; k < buildingIndexes.Count; k++)
					{
						int buildingIndex = buildingIndexes[k];
						int[] building = DateFile.instance.homeBuildingsDate[partId][placeId][buildingIndex];
						if (int.Parse(DateFile.instance.basehomePlaceDate[building[0]][63]) != 0)
						{
							maxSize += building[1] * 2000;
						}
					}
				}
			}
		}
		return maxSize;
	}

	public void OpenWarehouse()
	{
		if (warehouseWindowOpen)
		{
			return;
		}
		warehouseWindowOpen = true;
		warehouseWindow.SetActive(value: true);
		actorItemToggle[0].isOn = true;
		warehouseItemToggle[0].isOn = true;
		UpdateActorItems(actor: true, 0);
		UpdateActorItems(actor: false, 0);
		// Starts 1200 above and slides to -20; the busy flag clears only on completion, so opening
		// again mid-animation is ignored.
		warehouseWindow.transform.localPosition = new Vector3(-20f, 1200f, 0f);
		warehouseWindow.transform.DOLocalMoveY(-20f, 0.3f).SetUpdate(isIndependentUpdate: true)
			.SetEase(Ease.OutBack)
			.OnComplete(delegate
			{
				warehouseWindowOpen = false;
			});
	}

	public void CloseWarehouse()
	{
		// Sets the busy flag without checking it; icons are destroyed and the window hidden only
		// after the slide-out completes.
		warehouseWindowOpen = true;
		warehouseWindow.transform.DOLocalMoveY(1200f, 0.3f).SetUpdate(isIndependentUpdate: true).SetEase(Ease.OutBack)
			.OnComplete(delegate
			{
				RemoveAllActorItems();
				RemoveAllWarehouseItems();
				warehouseWindowOpen = false;
				warehouseWindow.SetActive(value: false);
			});
		// During teaching step 203, closing while the main actor holds both items 5003 and 1000002
		// swaps teaching window 7 for 8.
		if (DateFile.instance.teachingOpening == 203)
		{
			List<int> list = new List<int>(ActorMenu.instance.GetActorItems(DateFile.instance.MianActorID()).Keys);
			if (list.Contains(5003) && list.Contains(1000002))
			{
				Teaching.instance.RemoveTeachingWindow(7);
				Teaching.instance.SetTeachingWindow(8);
			}
		}
	}

	public void UpdateActorItems(bool actor, int typ)
	{
		int count = 0;
		if (actor)
		{
			int actorId = DateFile.instance.MianActorID();
			// When the pane shows a specific category other than typ, typ's toggle is switched on
			// to match; from category 0 the toggles are left alone.
			if (actorItemTyp != 0 && actorItemTyp != typ)
			{
				actorItemToggle[typ].isOn = true;
			}
			actorItemTyp = typ;
			// True when the home map being viewed is not the main actor's current part and place;
			// passed to each icon, and for actor items also true when field 3 is not 1.
			bool showLingShi = HomeSystem.instance.homeMapPartId != DateFile.instance.mianPartId || HomeSystem.instance.homeMapPlaceId != DateFile.instance.mianPlaceId;
			int childCount = actorItemHolder[typ].childCount;
			List<int> list = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(actorId).Keys)));
			for (int i = 0; i < list.Count; i++)
			{
				int itemId = list[i];
				if (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(itemId, 4)))
				{
					count++;
					GameObject itemIcon = null;
					// Reuse child count-1 while children remain, otherwise instantiate. With 5
					// children and 7 matches, children 0-4 are reused and two icons created; with
					// 3 matches, children 3 and 4 are hidden below.
					if (childCount >= count)
					{
						itemIcon = actorItemHolder[typ].GetChild(count - 1).gameObject;
						itemIcon.SetActive(value: true);
					}
					else
					{
						itemIcon = UnityEngine.Object.Instantiate(warehouseItemIcon, Vector3.zero, Quaternion.identity);
						itemIcon.transform.SetParent(actorItemHolder[typ], worldPositionStays: false);
					}
					// The prefix equals the "ActorItem" string ChangeItem tests; the id follows
					// the comma.
					itemIcon.name = "ActorItem," + itemId;
					itemIcon.GetComponent<SetItem>().SetWarehouseItemIcon(actorId, itemId, int.Parse(DateFile.instance.GetItemDate(itemId, 3)) != 1 || showLingShi, warehouseItemDes, 201);
				}
			}
			if (childCount > count)
			{
				for (int j = count; j < childCount; j++)
				{
					actorItemHolder[typ].GetChild(j).gameObject.SetActive(value: false);
				}
			}
			int maxItemSize = ActorMenu.instance.GetMaxItemSize(actorId);
			int useItemSize = ActorMenu.instance.GetUseItemSize(actorId);
			// Sizes are divided by 100 with one decimal, so 1234 of 5000 reads "12.3 / 50.0",
			// prefixed by Color8's result and the first part of message 807 field 2.
			actorItemSize.text = $"{ActorMenu.instance.Color8(useItemSize, maxItemSize)}{DateFile.instance.massageDate[807][2].Split('|')[0]}{((float)useItemSize / 100f).ToString("f1")} / {((float)maxItemSize / 100f).ToString("f1")}</color>";
		}
		else
		{
			int warehouseId = -999;
			if (warehouseItemTyp != 0 && warehouseItemTyp != typ)
			{
				warehouseItemToggle[typ].isOn = true;
			}
			warehouseItemTyp = typ;
			bool showLingShi = HomeSystem.instance.homeMapPartId != DateFile.instance.mianPartId || HomeSystem.instance.homeMapPlaceId != DateFile.instance.mianPlaceId;
			int childCount = warehouseItemHolder[typ].childCount;
			List<int> list = new List<int>(DateFile.instance.GetItemSort(new List<int>(ActorMenu.instance.GetActorItems(warehouseId).Keys)));
			for (int k = 0; k < list.Count; k++)
			{
				int itemId = list[k];
				if (typ == 0 || typ == int.Parse(DateFile.instance.GetItemDate(itemId, 4)))
				{
					count++;
					GameObject itemIcon = null;
					if (childCount >= count)
					{
						itemIcon = warehouseItemHolder[typ].GetChild(count - 1).gameObject;
						itemIcon.SetActive(value: true);
					}
					else
					{
						itemIcon = UnityEngine.Object.Instantiate(warehouseItemIcon, Vector3.zero, Quaternion.identity);
						itemIcon.transform.SetParent(warehouseItemHolder[typ], worldPositionStays: false);
					}
					itemIcon.name = "WarehouseItem," + itemId;
					// Each pane's icons get the other pane's description image and their own tag,
					// 202 here and 201 for actor icons.
					itemIcon.GetComponent<SetItem>().SetWarehouseItemIcon(warehouseId, itemId, showLingShi, actorItemDes, 202);
				}
			}
			if (childCount > count)
			{
				for (int l = count; l < childCount; l++)
				{
					warehouseItemHolder[typ].GetChild(l).gameObject.SetActive(value: false);
				}
			}
			// Capacity is recomputed on every warehouse refresh by scanning all home buildings.
			int warehouseMaxSize = GetWarehouseMaxSize();
			int useItemSize = ActorMenu.instance.GetUseItemSize(-999);
			warehouseItemSize.text = $"{ActorMenu.instance.Color8(useItemSize, warehouseMaxSize)}{DateFile.instance.massageDate[807][2].Split('|')[1]}{((float)useItemSize / 100f).ToString("f1")} / {((float)warehouseMaxSize / 100f).ToString("f1")}</color>";
			HomeSystem.instance.UpdateButtonText();
		}
	}

	private void RemoveAllActorItems()
	{
		for (int i = 0; i < actorItemHolder.Length; i++)
		{
			for (int j = 0; j < actorItemHolder[i].childCount; j++)
			{
				// Destroy is deferred to the end of the frame, so childCount stays fixed during
				// the loop and every child is reached.
				UnityEngine.Object.Destroy(actorItemHolder[i].GetChild(j).gameObject);
			}
		}
	}

	private void RemoveAllWarehouseItems()
	{
		for (int i = 0; i < warehouseItemHolder.Length; i++)
		{
			for (int j = 0; j < warehouseItemHolder[i].childCount; j++)
			{
				UnityEngine.Object.Destroy(warehouseItemHolder[i].GetChild(j).gameObject);
			}
		}
	}

	public void ChangeItem(string changTyp, int itemId, int number = 1)
	{
		// Transfers are allowed only while viewing the main actor's current part and place, the
		// inverse of the showLingShi test.
		if (!itemChangeing && (HomeSystem.instance.homeMapPartId == DateFile.instance.mianPartId && HomeSystem.instance.homeMapPlaceId == DateFile.instance.mianPlaceId))
		{
			itemChangeing = true;
			if (changTyp == "ActorItem")
			{
				// A filtered receiving pane is switched to the moved item's category so the item
				// stays visible; any changTyp other than "ActorItem" moves from storage to the
				// actor.
				if (!warehouseItemToggle[0].isOn)
				{
					warehouseItemToggle[int.Parse(DateFile.instance.GetItemDate(itemId, 4))].isOn = true;
				}
				DateFile.instance.ChangeTwoActorItem(DateFile.instance.MianActorID(), -999, itemId, number);
			}
			else
			{
				if (!actorItemToggle[0].isOn)
				{
					actorItemToggle[int.Parse(DateFile.instance.GetItemDate(itemId, 4))].isOn = true;
				}
				DateFile.instance.ChangeTwoActorItem(-999, DateFile.instance.MianActorID(), itemId, number);
			}
			UpdateActorItems(actor: true, actorItemTyp);
			UpdateActorItems(actor: false, warehouseItemTyp);
			itemChangeing = false;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		warehouseWindow.SetActive(value: false);
	}

	private void LateUpdate()
	{
		if (actorDropEnd)
		{
			// A drag that ended on either side hides that side's description; needUpdate is
			// cleared on first use, so when both flags fire in one frame the panes refresh once.
			actorDropEnd = false;
			actorItemDes.gameObject.SetActive(value: false);
			if (needUpdate)
			{
				needUpdate = false;
				UpdateActorItems(actor: true, actorItemTyp);
				UpdateActorItems(actor: false, warehouseItemTyp);
			}
		}
		if (warehouseDropEnd)
		{
			warehouseDropEnd = false;
			warehouseItemDes.gameObject.SetActive(value: false);
			if (needUpdate)
			{
				needUpdate = false;
				UpdateActorItems(actor: true, actorItemTyp);
				UpdateActorItems(actor: false, warehouseItemTyp);
			}
		}
	}
}
