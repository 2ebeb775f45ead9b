using UnityEngine;

/// <summary>
/// Esc closes the topmost open window, one a key press, through the same method as the window's
/// own close button. Windows that confirm closing (study, reading) ask through their dialog.
/// stopEscKey is set while a window opens or closes with an animation that must not be cut.
/// </summary>
public class EscKeyboardHandler : MonoBehaviour
{
	public static bool stopEscKey;

	private void Update()
	{
		if (EscKeyboardHandler.stopEscKey || !Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		this.CloseTopWindow();
	}

	private void CloseTopWindow()
	{
		if (YesOrNoWindow.instance != null && YesOrNoWindow.instance.yesOrNoIsShow)
		{
			// A notice without a No button must be answered.
			if (YesOrNoWindow.instance.no.gameObject.activeSelf)
			{
				YesOrNoWindow.instance.CloseYesOrNoWindow();
			}
			return;
		}
		if (SystemSetting.instance != null && SystemSetting.instance.SystemSettingWindow.activeInHierarchy)
		{
			SystemSetting.instance.CloseSettingWindow();
			return;
		}
		if (MassageWindow.instance != null && MassageWindow.instance.itemWindowIsShow)
		{
			if (MassageWindow.instance.itemWindow.activeSelf)
			{
				MassageWindow.instance.CloseItemsWidow();
			}
			else
			{
				MassageWindow.instance.CloseActorsWidow();
			}
			return;
		}
		if (StudyWindow.instance != null && StudyWindow.instance.studyWindow.gameObject.activeInHierarchy)
		{
			if (StudyWindow.instance.closeButton.activeSelf)
			{
				StudyWindow.instance.CloseStudyWindowButton();
			}
			return;
		}
		if (ReadBook.instance != null && ReadBook.instance.readBookWindow.gameObject.activeInHierarchy)
		{
			if (ReadBook.instance.closeButton.activeSelf)
			{
				ReadBook.instance.CloseReadBookWindowButton();
			}
			return;
		}
		if (MakeSystem.instance != null && MakeSystem.instance.makeWindowBack.gameObject.activeInHierarchy)
		{
			MakeSystem.instance.CloseMakeWindow();
			return;
		}
		if (ShopSystem.instance != null && ShopSystem.instance.shopWindow.activeInHierarchy)
		{
			ShopSystem.instance.CloseShopWindow();
			return;
		}
		if (BookShopSystem.instance != null && BookShopSystem.instance.shopWindow.activeInHierarchy)
		{
			BookShopSystem.instance.CloseShopWindow();
			return;
		}
		if (Warehouse.instance != null && Warehouse.instance.warehouseWindow.activeInHierarchy)
		{
			Warehouse.instance.CloseWarehouse();
			return;
		}
		if (QuquBox.instance != null && QuquBox.instance.ququBoxWindow.activeInHierarchy)
		{
			QuquBox.instance.CloseQuquBox();
			return;
		}
		if (TipsWindow.instance != null && TipsWindow.instance.tipsReadWindow.activeInHierarchy)
		{
			TipsWindow.instance.ColseTipsRead();
			return;
		}
		if (ActorMenu.instance != null && ActorMenu.instance.actorMenu.activeSelf)
		{
			// The close button is hidden while a new main actor must be chosen.
			if (ActorMenu.instance.closeButton.activeSelf)
			{
				ActorMenu.instance.CloseActorMenu();
			}
			return;
		}
		if (HomeSystem.instance != null && HomeSystem.instance.homeSystem.activeInHierarchy)
		{
			if (HomeSystem.instance.buildingWindow.gameObject.activeInHierarchy)
			{
				HomeSystem.instance.CloseBuildingWindow();
			}
			else
			{
				HomeSystem.instance.CloseHomeSystem();
			}
			return;
		}
		if (WorldMapSystem.instance != null && WorldMapSystem.instance.partWorldMapWindow.activeInHierarchy)
		{
			WorldMapSystem.instance.ColsePartWorldMapWindow();
		}
	}
}
