using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 3's core: the region map (WorldMapSystem and its WorldMapPlace cells), the top bar (UIDate),
/// the sliding panels (UIMove), missions, the message window, tips and the tutorial hints.
/// </summary>
public static partial class Scenes
{
    static partial void WorldScene(SceneTable t)
    {
        // The region map: one cell per place of the largest region (side 11), laid out by a grid.
        Lengths(t, "WorldMapSystem", 121, "worldMapPlaces");
        t.names["WorldMapSystem.worldMapPlaces"] = "WorldMapPlace,{0}";
        Under(t, "WorldMapSystem", "worldMapSystemHolder", "worldMapView");
        Under(t, "WorldMapSystem", "worldMapView", "worldMapPlaceHolder");
        Under(t, "WorldMapSystem", "worldMapPlaceHolder", "worldMapPlaces");
        Parts(t, "WorldMapSystem.worldMapPlaceHolder", "GridLayoutGroup");
        // Pointing at a place, a region of the mini map or of the region window, or a person at the place shows what it is (WindowManage).
        foreach (string f in new[] { "worldMapPlaces", "miniPartMapImage" }) Parts(t, "WorldMapSystem." + f, "PointerEnter");
        Parts(t, "WorldMapSystem.worldMapPlayer", "Image");
        t.prefabs["WorldMapSystem.movePathIcon"] = new[] { "MovePathCostText/Text" };
        t.prefabs["WorldMapSystem.actorIcon"] = new[] { "SetPlaceActor", "PointerEnter" };
        // The region list of the world window: one slot per region of a world, one toggle per world.
        Lengths(t, "WorldMapSystem", 3, "miniPartMapBaseImage", "miniPartMapSetImage", "miniPartMapEnemyImage", "stationIcon", "miniPartMapImage", "miniPartNameText",
            "partButton", "partNameBack", "partNameText", "enemySizeIconHolder", "allPartValueIconHolder", "partDangeImage", "allPartValueText", "placeActorToggle");
        Lengths(t, "WorldMapSystem", 16, "placeToggles", "worldMapPlayerSet");
        Lengths(t, "WorldMapSystem", 15, "mapPlaceText", "mapGongText");
        Lengths(t, "WorldMapSystem", 2, "mapHealingButton", "doMapHealingImage");
        Lengths(t, "WorldMapSystem", 4, "allworkButton", "workTimeNeed");
        Parts(t, "WorldMapSystem.partButton", "Button", "Image", "PointerEnter");
        Under(t, "WorldMapSystem", "partWorldMapWindow", "partWorldView");
        Under(t, "WorldMapSystem", "partWorldView", "worldName", "placeToggles", "worldMapPlayerSet", "partButton", "partNameBack", "partNameText", "enemySizeIconHolder",
            "allPartValueIconHolder", "partDangeImage", "allPartValueText", "stationIcon", "mapPlaceText", "mapGongText");
        Under(t, "WorldMapSystem", "mapMoveWindow", "moveTimeBar", "moveIcon", "moveTimeText", "fromPlaceText", "toPlaceText", "fromPlaceImage", "ToPlaceImage");
        Under(t, "WorldMapSystem", "workWindow", "workTypWindow", "removeWorkButton", "workingText", "workPowerText", "allworkButton", "workTimeNeed", "useManpowerText");
        Under(t, "WorldMapSystem", "workTypWindow", "timeWorkTime", "workNeedManpowerText", "workTypImage");
        Under(t, "WorldMapSystem", "timeWorkWindow", "timeWorkBar", "timeWorkText", "timeWorkImage", "useResourceLevelHolder");
        // Windows that the scene holds closed until the code opens them.
        foreach (string f in new[] { "partWorldMapWindow", "mapMoveWindow", "timeWorkWindow", "workTypWindow", "workWindow" }) t.wiring["WorldMapSystem." + f] = (o, go) => go.SetActive(false);

        // The top bar.
        Lengths(t, "UIDate", 3, "trunChangeImage");
        Lengths(t, "UIDate", 14, "gameStateIcon");
        Lengths(t, "UIDate", 7, "worldLevelIcon");
        // The resources' names, ResourceIcon,7 by the manpower: pointing at one shows its cap and income, or where the hands work (UpdateResourceText through WindowManage).
        Lengths(t, "UIDate", 8, "topResourcesName");
        t.names["UIDate.topResourcesName"] = "ResourceIcon,{0}";
        Parts(t, "UIDate.topResourcesName", "PointerEnter");
        Lengths(t, "UIDate", 5, "teamActorFace");
        // The place panel: six resources by name, then culture and safety (cultureText, stableText); a bar for each of the eight.
        Lengths(t, "UIDate", 6, "placeResources");
        Lengths(t, "UIDate", 8, "resourceBars");
        t.prefabs["UIDate.trunEventIcon"] = new[] { "Image" };
        Under(t, "UIDate", "trunChangeWindow", "trunChangeText", "mianTrunText", "otherTrunText", "trunSaveText", "trunEventHolder", "trunImageBack");

        // Missions: a row per mission with one icon per mission type.
        t.prefabs["MissionSystem.missionGameObject"] = new[] { "Text", "MissionIcon0/Image", "MissionIcon1/Image", "MissionIcon2/Image" };
        Under(t, "MissionSystem", "missionBack", "missionName", "missionHolder");

        // The message window: its replies are buttons named "Choose,<event id>".
        Under(t, "MassageWindow", "massageWindowBack", "massageWindow", "allBlackMask", "itemWindow", "actorWindow");
        Under(t, "MassageWindow", "massageWindow", "eventBackImage", "actorFavor", "actorWariness", "actorLifeFace", "actorPartValue", "mianActorName", "mianActorFace",
            "showActorMenuButton", "mianMassageText", "mianMassageShowText", "inputMassageText", "inputTextField", "chooseHolder");
        Under(t, "MassageWindow", "mianActorName", "mianActorNameText", "mianActorGenerationText");
        Under(t, "MassageWindow", "itemWindow", "itemMask", "itemHolder", "useItemButton");
        Under(t, "MassageWindow", "actorWindow", "actorHolder", "useActorButton");
        Parts(t, "MassageWindow.allBlackMask", "Image");
        t.prefabs["MassageWindow.massageChoose1"] = new[] { "Button", "MassageChooseText/Text", "NameText/Text", "FaceHolder/FaceMask/MianActorFace/ActorFace", "IconHolder/NeedIcon/Image", "IconHolder/LikeIcon,774/Image" };
        t.prefabs["MassageWindow.massageChoose2"] = new[] { "Button", "MassageChooseText/Text" };
        t.wiring["MassageWindow.massageChoose1"] = t.wiring["MassageWindow.massageChoose2"] = (o, go) =>
            go.GetComponent<Button>().onClick.AddPersistentListener(() => ((MassageWindow)o).ChangeMassageWindow(int.Parse(go.name.Split(',')[1])));
        t.prefabs["MassageWindow.actorIcon"] = new[] { "Toggle", "ListActorFaceHolder/FaceMask/MianActorFace/ActorFace", "ListActorNameText/Text", "ListActorFavorText/Text", "IsInTeamIcon", "IsInBuildingIcon" };

        // Tips.
        Under(t, "TipsWindow", "tips", "tipsMassage");
        Under(t, "TipsWindow", "tipsReadWindow", "tipsReadMassage", "tipsReadScrollbar", "showAllTipsRead", "pagSizeText");

        // Tutorial hints: hint i of group N stands in holder i (indices 0-12 occur).
        foreach (string n in new[] { "0", "1", "2", "3", "4", "5" }) Lengths(t, "Teaching", 13, "teaching" + n + "Object", "teaching" + n + "Holder");
    }
}
