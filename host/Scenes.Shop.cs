using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, talk and trade: MassageWindow's replies and pickers, the shop and the book shop.</summary>
public static partial class Scenes
{
    static partial void ShopScene(SceneTable t)
    {
        // A person of the place ("Actor,<id>"): a click talks to them, unless the map's table wires it.
        if (!t.wiring.ContainsKey("WorldMapSystem.actorIcon"))
            t.wiring["WorldMapSystem.actorIcon"] = (o, go) => (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddPersistentListener(go.GetComponent<SetPlaceActor>().ShowEventMassage);
        // Replies, named "Choose,<eventId>": a click answers with that reply; the pointer on the need icon shows the condition.
        t.prefabs["MassageWindow.massageChoose1"] = new[] { "Button", "MassageChooseText/Text", "NameText/Text", "FaceHolder/FaceMask/MianActorFace/ActorFace", "IconHolder/NeedIcon/Image", "IconHolder/NeedIcon/PointerEnter", "IconHolder/LikeIcon,774/Image", "IconHolder/LikeIcon,774/PointerEnter" };
        t.prefabs["MassageWindow.massageChoose2"] = new[] { "Button", "MassageChooseText/Text" };
        // A reply that SetItem resolves opens the item picker, one that SetActor resolves the people picker, with the reply as massageItemTyp.
        int[] itemReplies = { 900200001, 900500001, 900500002, 900500003, 940600001, 941500001, 941700001, 941900001, 952700001, 953200001, 956500001, 957000001 };
        int[] actorReplies = { 900600010, 900600011, 900600012, 930100001, 930300001, 930400001, 930500001, 930700001, 930800001, 931000001, 931200001, 931500001, 932100001, 936600001, 941000001 };
        foreach (string key in new[] { "MassageWindow.massageChoose1", "MassageWindow.massageChoose2" })
            t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() =>
            {
                int id = int.Parse(go.name.Split(',')[1]);
                if (System.Array.IndexOf(itemReplies, id) >= 0) ((MassageWindow)o).ShowItemsWindow(id);
                else if (System.Array.IndexOf(actorReplies, id) >= 0) ((MassageWindow)o).ShowActorsWindow(id);
                else ((MassageWindow)o).ChangeMassageWindow(id);
            });
        // The sheet button shows the speaker's sheet; the pickers stand closed, each with a close button that closes it, as Esc does.
        Parts(t, "MassageWindow.showActorMenuButton", "Button");
        WireObject<Button>(t, "MassageWindow.showActorMenuButton", (o, b) => b.onClick.AddPersistentListener(((MassageWindow)o).ShowActorMenu));
        Parts(t, "MassageWindow.itemWindow", "CloseButton/Button");
        t.wiring["MassageWindow.itemWindow"] = (o, go) => { go.SetActive(false); go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((MassageWindow)o).CloseItemsWidow); };
        Parts(t, "MassageWindow.actorWindow", "CloseButton/Button");
        t.wiring["MassageWindow.actorWindow"] = (o, go) => { go.SetActive(false); go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((MassageWindow)o).CloseActorsWidow); };
        // The people picker: "Actor,<id>" toggles choose that actor; the use buttons give the picked item or actor.
        t.prefabs["MassageWindow.actorIcon"] = new[] { "Toggle", "ListActorFaceHolder/FaceMask/MianActorFace/ActorFace", "ListActorNameText/Text", "ListActorFavorText/Text", "IsInTeamIcon/Image", "IsInBuildingIcon/Image", "PointerEnter" };
        t.wiring["MassageWindow.actorIcon"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((MassageWindow)o).ChooseActor(int.Parse(go.name.Split(',')[1])); });
        Parts(t, "MassageWindow.itemHolder", "ToggleGroup");
        Parts(t, "MassageWindow.actorHolder", "ToggleGroup");
        WireObject<Button>(t, "MassageWindow.useItemButton", (o, b) => b.onClick.AddPersistentListener(((MassageWindow)o).SetItem));
        WireObject<Button>(t, "MassageWindow.useActorButton", (o, b) => b.onClick.AddPersistentListener(((MassageWindow)o).SetActor));
        // The hover window's texts stand in it, so they hide with it.
        Under(t, "WindowManage", "informationWindow", "informationName", "informationMassage");
        // The speaker's looks: pointing at it shows what they are (LifeFaceIcon through WindowManage).
        Parts(t, "MassageWindow.actorLifeFace", "PointerEnter");

        // The shop and the book shop: lists by item class (item column 4), and the drop targets of
        // their item icons (dragItemDes[i] takes drag type 301+i, 306+i in the book shop).
        Lengths(t, "ShopSystem", 8, "shopUiText");
        Lengths(t, "ShopSystem", 6, "actorItemToggle", "shopItemToggle", "actorItemHolder", "shopItemHolder");
        Lengths(t, "ShopSystem", 5, "dragItemDes");
        Lengths(t, "ShopSystem", 12, "equipIcons", "equipHpText");
        Lengths(t, "BookShopSystem", 8, "shopUiText");
        Lengths(t, "BookShopSystem", 4, "dragItemDes");
        foreach (string shop in new[] { "ShopSystem", "BookShopSystem" })
        {
            int firstDrop = shop == "ShopSystem" ? 301 : 306;
            // Closed at the start; its close button closes it, as Esc does.
            Parts(t, shop + ".shopWindow", "CloseButton/Button");
            t.wiring[shop + ".shopWindow"] = (o, go) =>
            {
                go.SetActive(false);
                go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(o is ShopSystem s ? s.CloseShopWindow : ((BookShopSystem)o).CloseShopWindow);
            };
            Under(t, shop, "shopWindow", "shopUiText", "shopNameText", "shopMoneyText", "actorMoneyText", "actorItemSizeText", "moneyChangeText", "shopBaseLevelBarRight", "shopBaseLevelBarLeft",
                "shopLevelBarRight", "shopLevelBarLeft", "actorItemToggle", "shopItemToggle", "shopOkButton", "shopRestButton", "actorItemHolder", "shopItemHolder", "buyItemHolder", "sellItemHolder",
                "dragItemDes", "equipIcons", "equipHpText", "equipWeightText", "changeItemTypToggle");
            Lengths(t, shop, 2, "changeItemTypToggle");
            // The dragged part of an icon is its ItemIcon image, named "ItemIcon,<id>,<list>,<side>".
            t.prefabs[shop + ".itemIcon"] = new[] { "itemIcon/DragObject", "SetItem", "PointerEnter" };
            t.wiring[shop + ".itemIcon"] = (o, go) => { SetItem s = go.GetComponent<SetItem>(); s.itemDrag = s.itemIcon.GetComponent<DragObject>(); };
            Parts(t, shop + ".dragItemDes", "DropObject");
            t.wiring[shop + ".dragItemDes"] = (o, go) =>
            {
                DropObject drop = go.GetComponent<DropObject>();
                drop.dropDesImage = go.GetComponent<Image>();
                drop.dropObjectTyp = firstDrop + int.Parse(go.name.Split(',')[1]);
            };
        }
        WireObject<Button>(t, "ShopSystem.shopOkButton", (o, b) => b.onClick.AddPersistentListener(((ShopSystem)o).ShopOK));
        WireObject<Button>(t, "ShopSystem.shopRestButton", (o, b) => b.onClick.AddPersistentListener(((ShopSystem)o).ShopRest));
        WireObject<Button>(t, "BookShopSystem.shopOkButton", (o, b) => b.onClick.AddPersistentListener(((BookShopSystem)o).ShopOK));
        WireObject<Button>(t, "BookShopSystem.shopRestButton", (o, b) => b.onClick.AddPersistentListener(((BookShopSystem)o).ShopRest));
        // Toggle rows, the first of each on as the scene has it: bag or warehouse, and the item classes.
        WireShopToggles(t, "ShopSystem.changeItemTypToggle", (o, i) => ((ShopSystem)o).ChangeItemTyp(i));
        WireShopToggles(t, "ShopSystem.actorItemToggle", (o, i) => ((ShopSystem)o).SetItems(true, i));
        WireShopToggles(t, "ShopSystem.shopItemToggle", (o, i) => ((ShopSystem)o).SetItems(false, i));
        WireShopToggles(t, "BookShopSystem.changeItemTypToggle", (o, i) => ((BookShopSystem)o).ChangeItemTyp(i));
    }

    static void WireShopToggles(SceneTable t, string key, System.Action<Component, int> handler)
    {
        t.wiring[key] = (o, go) =>
        {
            int i = int.Parse(go.name.Split(',')[1]);
            go.GetComponent<Toggle>().SetIsOnWithoutNotify(i == 0);
            go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) handler(o, i); });
        };
    }
}
