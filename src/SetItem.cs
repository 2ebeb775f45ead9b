/*
 * Fills one item slot's widgets (background, icon, count text, price, blocked marker) from item
 * data in DateFile and sets up the slot's DragObject, meaning its list of accepted drop targets
 * (dragDes) and its drag type code. Each Set...Icon method serves one screen (shop, book shop,
 * warehouse, actor inventory, equipment) and recomputes the slot from the item id, so a pooled
 * slot can be refilled by calling it again. Slot and list objects carry ids in names split on ',',
 * and the code reads ids back from those names. SetItemAdd only appends targets, so it belongs
 * after a setup call that has cleared dragDes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SetItem : MonoBehaviour
{
	public UnityEngine.UI.Image itemBack;
	public UnityEngine.UI.Image itemIcon;
	public UnityEngine.UI.Image itemDragDes;
	public Text itemNumber;
	public Text itemMoneyText;
	public GameObject notakeIcon;
	public DragObject itemDrag;
	public Button itemButton;
	/// <summary>
	/// Only items whose field 3 equals 1 can be dragged. They get the single dragDes target and
	/// drag type 301 plus desIndex, so desIndex 2 gives 302. Other items show notakeIcon and get
	/// type 0.
	/// </summary>
	public void SetShopItemIcon(int itemId, int itemSize, int desIndex, int changeTyp, int itemMoney, UnityEngine.UI.Image dragDes)
	{
		this.itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		this.itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		// Clearing first drops targets left by an earlier fill of this slot; without it, targets
		// would pile up across refreshes.
		this.itemDrag.dragDes.Clear();
		this.itemIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) != 1)
		{
			this.notakeIcon.SetActive(true);
			this.itemDrag.dragObjectTyp = 0;
		}
		else
		{
			this.notakeIcon.SetActive(false);
			this.itemDrag.dragDes.Add(dragDes);
			this.itemDrag.dragObjectTyp = 301 + desIndex;
		}
		// Items with field 6 above zero show a stack count, e.g. "×3" for itemSize 3. Other items
		// show field 901 over field 902, with the first value wrapped in the colour tag from
		// Color3 and closed by </color>.
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
		{
			this.itemNumber.text = "×" + itemSize;
		}
		else
		{
			int num = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
			int max = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
			this.itemNumber.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num, max), num, max);
		}
		this.itemMoneyText.text = itemMoney.ToString();
		// The name encodes itemId, desIndex and changeTyp, e.g. "ItemIcon,120,1,0".
		this.itemIcon.name = string.Concat(new object[]
		{
			"ItemIcon,",
			itemId,
			",",
			desIndex,
			",",
			changeTyp
		});
	}
	/// <summary>
	/// Works like SetShopItemIcon, but a false canSell also blocks the slot, and the drag type base
	/// is 306 instead of 301.
	/// </summary>
	public void SetBookShopItemIcon(int itemId, int itemSize, int desIndex, int changeTyp, int itemMoney, UnityEngine.UI.Image dragDes, bool canSell, bool needFavor)
	{
		this.itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		this.itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		this.itemDrag.dragDes.Clear();
		this.itemIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		this.itemIcon.name = string.Concat(new object[]
		{
			"ItemIcon,",
			itemId,
			",",
			desIndex,
			",",
			changeTyp
		});
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) != 1 || !canSell)
		{
			this.notakeIcon.SetActive(true);
			// Overwrites the name set above so a blocked icon carries a reason suffix in place of
			// changeTyp, e.g. "ItemIcon,120,1,NeedFavor" when needFavor is true.
			this.itemIcon.name = string.Concat(new object[]
			{
				"ItemIcon,",
				itemId,
				",",
				desIndex,
				needFavor ? ",NeedFavor" : ",NeedGongFa"
			});
			this.itemDrag.dragObjectTyp = 0;
		}
		else
		{
			this.notakeIcon.SetActive(false);
			this.itemDrag.dragDes.Add(dragDes);
			this.itemDrag.dragObjectTyp = 306 + desIndex;
		}
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
		{
			this.itemNumber.text = "×" + itemSize;
		}
		else
		{
			int num = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
			int max = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
			this.itemNumber.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num, max), num, max);
		}
		this.itemMoneyText.text = itemMoney.ToString();
	}
	/// <summary>
	/// The optional parameters let a caller leave drag setup alone. With itemDragDes null, the
	/// target list is neither cleared nor extended. With itemDragTyp -1, the drag type keeps its
	/// previous value.
	/// </summary>
	public void SetWarehouseItemIcon(int actorId, int itemId, bool cantTake, UnityEngine.UI.Image itemDragDes = null, int itemDragTyp = -1)
	{
		this.itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		this.itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		if (itemDragDes != null)
		{
			this.itemDrag.dragDes.Clear();
		}
		this.itemIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		if (cantTake)
		{
			this.notakeIcon.SetActive(true);
			// itemButton is optional and is toggled only when assigned.
			if (this.itemButton != null)
			{
				this.itemButton.interactable = false;
			}
			if (itemDragTyp != -1)
			{
				this.itemDrag.dragObjectTyp = 0;
			}
		}
		else
		{
			this.notakeIcon.SetActive(false);
			if (this.itemButton != null)
			{
				this.itemButton.interactable = true;
			}
			if (itemDragDes != null)
			{
				this.itemDrag.dragDes.Add(itemDragDes);
			}
			if (itemDragTyp != -1)
			{
				this.itemDrag.dragObjectTyp = itemDragTyp;
			}
		}
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
		{
			// The stack count comes from the actor's actual holdings, not from a passed size.
			this.itemNumber.text = "×" + DateFile.instance.GetItemNumber(actorId, itemId);
		}
		else
		{
			int num = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
			int max = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
			this.itemNumber.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num, max), num, max);
		}
		this.itemIcon.name = "ItemIcon," + itemId;
	}
	/// <summary>
	/// Gathers drop targets for an item in an actor's inventory into a list, then appends them all
	/// to dragDes. The drag type starts at 2, and later checks overwrite it in order (8, then 5,
	/// then 6), so the last matching rule wins.
	/// </summary>
	public void SetActorMenuItemIcon(int actorId, int itemId, int actorFavor, int injuryTyp)
	{
		this.itemIcon.name = "ItemIcon," + itemId;
		this.itemBack.name = "DorpDes," + itemId;
		this.itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		this.itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		this.itemIcon.GetComponent<UnityEngine.UI.Image>().sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		this.itemDrag.dragDes.Clear();
		this.itemDrag.dragObjectTyp = 2;
		List<UnityEngine.UI.Image> list = new List<UnityEngine.UI.Image>();
		// flag starts as "item is transferable" (field 3 equals 1) and ends as "slot is not
		// blocked". flag2 marks items recorded in giveItemsDate for this actor.
		bool flag = int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) == 1;
		bool flag2 = DateFile.instance.giveItemsDate.ContainsKey(actorId) && DateFile.instance.giveItemsDate[actorId].ContainsKey(itemId);
		if (flag)
		{
			// A transferable item may go to other actors if it was given, if this is the main
			// actor, if actor field 27 is 1, or if actorFavor reaches item field 101. For example,
			// field 101 = 30 with actorFavor 45 allows it. Every listed actor except this one then
			// becomes a target.
			if (flag2 || actorId == DateFile.instance.MianActorID() || int.Parse(DateFile.instance.GetActorDate(actorId, 27, false)) == 1 || int.Parse(DateFile.instance.GetItemDate(itemId, 101, true)) <= actorFavor)
			{
				for (int i = 0; i < ActorMenu.instance.listActorsHolder.childCount; i++)
				{
					// Each list child's name is split on ',' and its second part is parsed as an
					// actor id. A name without that form makes int.Parse or the index throw.
					if (int.Parse(ActorMenu.instance.listActorsHolder.GetChild(i).name.Split(new char[]
					{
						','
					})[1]) != actorId)
					{
						list.Add(ActorMenu.instance.listActorsHolder.GetChild(i).GetComponent<UnityEngine.UI.Image>());
					}
				}
			}
			else
			{
				flag = false;
			}
		}
		// The marker defaults to red. It turns green only for a given item held by an actor other
		// than the main actor, and that case also blocks the slot.
		this.notakeIcon.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.red;
		if (actorId == DateFile.instance.MianActorID())
		{
			if (flag)
			{
				// Only the main actor gets these use targets: useItemDes[4] for transferable
				// items, useItemDes[5] only when holding more than one, and useItemDes[6] when
				// fields 42 and 901 are both positive.
				list.Add(ActorMenu.instance.useItemDes[4]);
				if (DateFile.instance.GetItemNumber(actorId, itemId) > 1)
				{
					list.Add(ActorMenu.instance.useItemDes[5]);
				}
			}
			if (int.Parse(DateFile.instance.GetItemDate(itemId, 42, true)) > 0 && int.Parse(DateFile.instance.GetItemDate(itemId, 901, true)) > 0)
			{
				list.Add(ActorMenu.instance.useItemDes[6]);
			}
		}
		else if (flag2)
		{
			flag = false;
			this.notakeIcon.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.green;
		}
		this.notakeIcon.SetActive(!flag);
		// A negative field 11 makes active injury icons targets when their injuryDate column 1 is
		// positive. A negative field 12 does the same using column 2. The injury id is read from
		// each icon's name after the first comma.
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 11, true)) < 0)
		{
			Transform transform = ActorMenu.instance.actorInjuryHolder[injuryTyp];
			for (int j = 0; j < transform.childCount; j++)
			{
				if (transform.GetChild(j).gameObject.activeSelf)
				{
					UnityEngine.UI.Image component = transform.GetChild(j).GetComponent<UnityEngine.UI.Image>();
					if (int.Parse(DateFile.instance.injuryDate[int.Parse(component.name.Split(new char[]
					{
						','
					})[1])][1]) > 0)
					{
						list.Add(component);
					}
				}
			}
			this.itemDrag.dragObjectTyp = 8;
		}
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 12, true)) < 0)
		{
			Transform transform2 = ActorMenu.instance.actorInjuryHolder[injuryTyp];
			for (int k = 0; k < transform2.childCount; k++)
			{
				if (transform2.GetChild(k).gameObject.activeSelf)
				{
					UnityEngine.UI.Image component2 = transform2.GetChild(k).GetComponent<UnityEngine.UI.Image>();
					if (int.Parse(DateFile.instance.injuryDate[int.Parse(component2.name.Split(new char[]
					{
						','
					})[1])][2]) > 0)
					{
						list.Add(component2);
					}
				}
			}
			this.itemDrag.dragObjectTyp = 8;
		}
		// useItemDes[0] is added if any of fields 61 to 66 is negative or any of fields 71 to 76
		// is positive.
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 61, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 62, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 63, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 64, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 65, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 66, true)) < 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 71, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 72, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 73, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 74, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 75, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 76, true)) > 0)
		{
			list.Add(ActorMenu.instance.useItemDes[0]);
		}
		// These two checks overwrite dragObjectTyp in turn, so an item matching both this check
		// and the field 39 check ends with type 6.
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 13, true)) > 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 2012, true)) > 0)
		{
			list.Add(ActorMenu.instance.useItemDes[1]);
			this.itemDrag.dragObjectTyp = 5;
		}
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 39, true)) < 0)
		{
			list.Add(ActorMenu.instance.useItemDes[2]);
			this.itemDrag.dragObjectTyp = 6;
		}
		if (list.Count > 0)
		{
			for (int l = 0; l < list.Count; l++)
			{
				this.itemDrag.dragDes.Add(list[l]);
			}
		}
		// The stack count is read from the actor's holdings; non-stacking items show the field
		// 901/902 ratio.
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 6, true)) > 0)
		{
			this.itemNumber.text = "×" + DateFile.instance.GetItemNumber(actorId, itemId);
		}
		else
		{
			int num = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
			int max = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
			this.itemNumber.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num, max), num, max);
		}
	}
	/// <summary>
	/// Sets up an equipment slot for the actor shown in ActorMenu (acotrId). Field 2 lists equip
	/// slot indexes separated by '|', and each one maps to an equipDes target, so "1|2" adds
	/// equipDes[1] and equipDes[2]. Transfer and marker rules follow SetActorMenuItemIcon, with
	/// favour computed from the main actor toward acotrId.
	/// </summary>
	public void SetActorEquipIcon(int itemId)
	{
		int num = DateFile.instance.MianActorID();
		this.itemDrag.dragDes.Clear();
		this.itemBack.sprite = GetSprites.instance.itemBackSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 4, true))];
		this.itemBack.color = ActorMenu.instance.LevelColor(int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)));
		this.itemIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(itemId, 98, true))];
		// Equipment always shows the field 901/902 ratio, never a stack count.
		int num2 = int.Parse(DateFile.instance.GetItemDate(itemId, 901, true));
		int max = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
		this.itemNumber.text = string.Format("{0}{1}</color>/{2}", ActorMenu.instance.Color3(num2, max), num2, max);
		string[] array = DateFile.instance.GetItemDate(itemId, 2, true).Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array.Length; i++)
		{
			this.itemDrag.dragDes.Add(ActorMenu.instance.equipDes[int.Parse(array[i])]);
		}
		bool flag = int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) == 1;
		bool flag2 = DateFile.instance.giveItemsDate.ContainsKey(ActorMenu.instance.acotrId) && DateFile.instance.giveItemsDate[ActorMenu.instance.acotrId].ContainsKey(itemId);
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) == 1)
		{
			if (flag2 || ActorMenu.instance.acotrId == num || int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 27, false)) == 1 || int.Parse(DateFile.instance.GetItemDate(itemId, 101, true)) <= DateFile.instance.GetActorFavor(false, num, ActorMenu.instance.acotrId, false, false))
			{
				for (int j = 0; j < ActorMenu.instance.listActorsHolder.childCount; j++)
				{
					if (int.Parse(ActorMenu.instance.listActorsHolder.GetChild(j).name.Split(new char[]
					{
						','
					})[1]) != ActorMenu.instance.acotrId)
					{
						this.itemDrag.dragDes.Add(ActorMenu.instance.listActorsHolder.GetChild(j).GetComponent<UnityEngine.UI.Image>());
					}
				}
			}
			else
			{
				flag = false;
			}
		}
		this.notakeIcon.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.red;
		// The marker turns green and blocks the slot only for a given item on an actor other than
		// the main actor.
		if (ActorMenu.instance.acotrId != num)
		{
			if (flag2)
			{
				flag = false;
				this.notakeIcon.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.green;
			}
		}
		this.notakeIcon.SetActive(!flag);
		this.itemIcon.name = "EquipIcon," + itemId;
	}
	/// <summary>
	/// Lets this item be dropped onto other slots in actorAllItemHolder that share its field 999
	/// value, by adding their itemDragDes as targets. It does nothing when field 909 is 0. The main
	/// actor may combine with any matching item; another actor only when both items are in that
	/// actor's giveItemsDate.
	/// </summary>
	public void SetItemAdd(int actorId, int itemId, Transform actorAllItemHolder)
	{
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 909, true)) == 0)
		{
			return;
		}
		if (actorId == DateFile.instance.MianActorID())
		{
			for (int i = 0; i < actorAllItemHolder.childCount; i++)
			{
				GameObject gameObject = actorAllItemHolder.GetChild(i).gameObject;
				int num = int.Parse(gameObject.name.Split(new char[]
				{
					','
				})[1]);
				if (num != itemId)
				{
					if (int.Parse(DateFile.instance.GetItemDate(num, 999, true)) == int.Parse(DateFile.instance.GetItemDate(itemId, 999, true)))
					{
						// Each holder child must carry a SetItem component. Its itemDragDes image
						// becomes the target, not the whole slot.
						this.itemDrag.dragDes.Add(gameObject.GetComponent<SetItem>().itemDragDes);
					}
				}
			}
			return;
		}
		if (DateFile.instance.giveItemsDate.ContainsKey(actorId) && DateFile.instance.giveItemsDate[actorId].ContainsKey(itemId))
		{
			for (int j = 0; j < actorAllItemHolder.childCount; j++)
			{
				GameObject gameObject = actorAllItemHolder.GetChild(j).gameObject;
				int num2 = int.Parse(gameObject.name.Split(new char[]
				{
		',',
				})[1]);
				if (num2 != itemId && DateFile.instance.giveItemsDate[actorId].ContainsKey(num2) && int.Parse(DateFile.instance.GetItemDate(num2, 999, true)) == int.Parse(DateFile.instance.GetItemDate(itemId, 999, true)))
				{
					this.itemDrag.dragDes.Add(gameObject.GetComponent<SetItem>().itemDragDes);
				}
			}
		}
	}
}
