using UnityEngine;

public class DropUpdate : MonoBehaviour
{
	public static DropUpdate instance;

	/// <summary>
	/// The dropObjectTyp of the last drop.
	/// </summary>
	public int updateId = -1;

	private void Awake()
	{
		DropUpdate.instance = this;
	}

	/// <summary>
	/// Hands the last drop to the window that owns its target: a warehouse drop (201, 202) or a
	/// shop drop (301-305 the shop, 306-309 the book shop) raises that list's drop-end flag and
	/// needUpdate, which the window's LateUpdate turns into a redraw; a drop on the character
	/// sheet redraws the sheet.
	/// </summary>
	private void Update()
	{
		if (this.updateId >= 301 && this.updateId <= 305)
		{
			ShopSystem shop = ShopSystem.instance;
			shop.needUpdate = true;
			shop.actorItemDropEnd |= this.updateId == 301;
			shop.sellItemDropEnd |= this.updateId == 302;
			shop.shopItemDropEnd |= this.updateId == 303;
			shop.buyItemDropEnd |= this.updateId == 304;
			shop.actorEquipDropEnd |= this.updateId == 305;
		}
		else if (this.updateId == 201 || this.updateId == 202)
		{
			// A drop into the warehouse (201) or back into the bag (202) redraws both lists.
			Warehouse.instance.needUpdate = true;
			Warehouse.instance.warehouseDropEnd |= this.updateId == 201;
			Warehouse.instance.actorDropEnd |= this.updateId == 202;
		}
		else if (this.updateId >= 306 && this.updateId <= 309)
		{
			BookShopSystem bookShop = BookShopSystem.instance;
			bookShop.needUpdate = true;
			bookShop.actorItemDropEnd |= this.updateId == 306;
			bookShop.sellItemDropEnd |= this.updateId == 307;
			bookShop.shopItemDropEnd |= this.updateId == 308;
			bookShop.buyItemDropEnd |= this.updateId == 309;
		}
		else if (this.updateId >= 101 && this.updateId <= 106)
		{
			// A drop on a slot of the make window (101-106) raises its drop-end flag and redraws the window.
			MakeSystem make = MakeSystem.instance;
			make.mianItemDropEnd |= this.updateId == 101 || this.updateId == 103;
			make.secondItemDropEnd |= this.updateId == 102 || this.updateId == 104;
			make.changeThirdItemDropEnd |= this.updateId == 105 || this.updateId == 106;
			make.poisonThirdItemDropEnd |= this.updateId == 105 || this.updateId == 106;
			make.UpdateMakeWindow();
		}
		else if (this.updateId >= 0 && this.updateId <= 11 && ActorMenu.instance.actorMenu.activeSelf)
		{
			// A drop on the character sheet (0-11) fills the sheet again for the person shown; a
			// team change (5, 6) redraws the team and the list's team marks.
			if (this.updateId == 5 || this.updateId == 6)
			{
				ActorMenu.instance.SetActorTeam();
				ActorMenu.instance.SortActorList();
			}
			else
			{
				ActorMenu.instance.SetActorAttr(ActorMenu.instance.acotrId);
			}
		}
		this.updateId = -1;
	}
}
