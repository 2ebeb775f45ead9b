using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 3's map jobs beyond the core map: the place menu's buttons (look, work, manpower,
/// healing, gong-fa tree), the region window's region buttons (MoveToNewMap) and world toggles,
/// the gong-fa tree's and the tips log's buttons.
/// </summary>
public static partial class Scenes
{
    static partial void MapScene(SceneTable t)
    {
        // One work button per resource a place yields (0 food .. 5 money: GetPlaceResource, UPlistAdd).
        Lengths(t, "WorldMapSystem", 6, "allworkButton", "workTimeNeed");
        MapWire(t, "WorldMapSystem.showPartMapButton", o => () => ((WorldMapSystem)o).ShowPartWorldMapWindow(-1));
        MapWire(t, "WorldMapSystem.lookToChoosePlaceButton", o => ((WorldMapSystem)o).LookToChoosePlace);
        MapWire(t, "WorldMapSystem.showGongFaTreeButton", o => () => Object.FindObjectOfType<GongFaTreeWindow>().ShowGongFaTreeWindow());
        MapWire(t, "WorldMapSystem.removeWorkButton", o => ((WorldMapSystem)o).RemoveWorking, true);
        MapWire(t, "WorldMapSystem.inToPlaceHomeButton", o => ((WorldMapSystem)o).InToPlaceHome);
        // The bottom bar's place icons (WorldMapPlaceIcons): its work places and its region's stories, each icon a button with the place's name.
        Parts(t, "UIMove.moveBottomUI", "WorldMapPlaceIcons");
        t.prefabs["WorldMapPlaceIcons.placeIcon"] = new[] { "Button", "PlaceNameText/Text" };
        // The top bar's buttons: the hero's sheet, the settings (with the way back to the menu) and the end of the turn.
        Parts(t, "UIMove.moveTopUI", "ActorMenuButton/Button", "SystemSettingButton/Button", "ChangeTrunButton/Button");
        t.wiring["UIMove.moveTopUI"] = (o, go) =>
        {
            go.transform.Find("ActorMenuButton").GetComponent<Button>().onClick.AddPersistentListener(() => ActorMenu.instance.ShowActorMenu(false));
            go.transform.Find("SystemSettingButton").GetComponent<Button>().onClick.AddPersistentListener(() => SystemSetting.instance.ShowSystemSettingWindow(true));
            go.transform.Find("ChangeTrunButton").GetComponent<Button>().onClick.AddPersistentListener(() => UIDate.instance.ChangeTrunButton());
        };
        // The work in hand is shown on its remove button, which UpdateWorkWindow hides when the place has none.
        Under(t, "WorldMapSystem", "removeWorkButton", "workingText", "workPowerText", "useManpowerText", "removeButtonImage");
        MapWire(t, "WorldMapSystem.mapHealingButton", (o, i) => () => ((WorldMapSystem)o).MapHealing(i));
        MapWire(t, "WorldMapSystem.allworkButton", (o, i) => () => ((WorldMapSystem)o).WorkButton(i));
        // The work-type window: its time cost is the timed-work button, its manpower cost the manpower button.
        MapWire(t, "WorldMapSystem.timeWorkTime", o => ((WorldMapSystem)o).ChooseTimeWork, true);
        MapWire(t, "WorldMapSystem.workNeedManpowerText", o => ((WorldMapSystem)o).ChooseManpowerWork, true);
        // People tabs 1-3 (own sect, enemy sect, others); world toggles pick the world the region window shows.
        t.wiring["WorldMapSystem.placeActorToggle"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((WorldMapSystem)o).SetShowPlaceActorTyp(MapIndex(go) + 1); });
        t.wiring["WorldMapSystem.placeToggles"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((WorldMapSystem)o).UpdateWorldToggle(MapIndex(go)); });
        // A region button travels to the region it is named after ("partWorldButton,world,part,slot").
        t.wiring["WorldMapSystem.partButton"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(go.AddComponent<MoveToNewMap>().moveToNewMapButton);
        Parts(t, "WorldMapSystem.partWorldView", "GongFaTreeButton/Button", "CloseButton/Button");
        t.wiring["WorldMapSystem.partWorldView"] = (o, go) =>
        {
            go.transform.Find("GongFaTreeButton").GetComponent<Button>().onClick.AddPersistentListener(() => Object.FindObjectOfType<GongFaTreeWindow>().MapGongFaTreeWindow());
            go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((WorldMapSystem)o).ColsePartWorldMapWindow);
        };
        Parts(t, "GongFaTreeWindow.gongFaTreeWindow", "CloseButton/Button");
        t.wiring["GongFaTreeWindow.gongFaTreeWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((GongFaTreeWindow)o).CloseGongFaTreeWindow);

        // The tips log: opened by the tips button, paged back and forth, closed.
        MapWire(t, "TipsWindow.tipsButton", o => ((TipsWindow)o).ShowTipsRead);
        Parts(t, "TipsWindow.tipsReadWindow", "BackButton/Button", "NextButton/Button", "CloseButton/Button");
        t.wiring["TipsWindow.tipsReadWindow"] = (o, go) =>
        {
            TipsWindow tips = (TipsWindow)o;
            go.transform.Find("BackButton").GetComponent<Button>().onClick.AddPersistentListener(() => tips.SetTipsPage(-1));
            go.transform.Find("NextButton").GetComponent<Button>().onClick.AddPersistentListener(() => tips.SetTipsPage(1));
            go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(tips.ColseTipsRead);
        };
    }

    static int MapIndex(GameObject go) { return int.Parse(go.name.Split(',')[1]); }

    /// <summary>A scene button (a Button field, or an object given a Button) that calls the handler.</summary>
    static void MapWire(SceneTable t, string key, System.Func<Component, UnityEngine.Events.UnityAction> handler, bool addButton = false)
    {
        if (addButton) Parts(t, key, "Button");
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(handler(o));
    }

    /// <summary>An array of buttons, element i calling the handler for i.</summary>
    static void MapWire(SceneTable t, string key, System.Func<Component, int, UnityEngine.Events.UnityAction> handler)
    {
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(handler(o, MapIndex(go)));
    }
}
