using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, the home village: HomeSystem (map, building window, workers, study), Warehouse, QuquBox.</summary>
public static partial class Scenes
{
    static partial void HomeScene(SceneTable t)
    {
        // The top bar's home button opens the list of villages.
        HomeClick(t, "HomeSystem.homeSystemButton", o => ((HomeSystem)o).ShowHomeSystem(true));
        // The village view: the list of villages and the map's grid of building slots (side = place col 32, at most 3).
        // Its skill button shows the family's skill view over the map, or the map again.
        Parts(t, "HomeSystem.homeSystem", "Image", "CloseButton/Button", "SkillViewButton/Button");
        t.wiring["HomeSystem.homeSystem"] = (o, go) =>
        {
            go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((HomeSystem)o).CloseHomeSystem);
            go.transform.Find("SkillViewButton").GetComponent<Button>().onClick.AddPersistentListener(((HomeSystem)o).ShowSkillView);
        };
        Under(t, "HomeSystem", "homeSystem", "homeListHolder", "homeMapHolder", "skillView");
        Parts(t, "HomeSystem.homeListHolder", "ToggleGroup");
        Parts(t, "HomeSystem.homeMapHolder", "GridLayoutGroup");
        Lengths(t, "HomeSystem", 9, "allHomeBulding");
        Under(t, "HomeSystem", "homeMapHolder", "allHomeBulding");
        Under(t, "HomeBuilding", "placeImage", "placeName", "placeTime", "buildingText", "placeLevelBack", "actorIcon", "newMassageIcon");
        Under(t, "HomeBuilding", "placeLevelBack", "placeLevel");
        Under(t, "HomeBuilding", "actorIcon", "pctText");
        Under(t, "HomeBuilding", "newMassageIcon", "newMassageText");
        HomeClick(t, "HomeBuilding.buildingButton", o => ((HomeBuilding)o).SetBuilding());
        // A village row "ListHome,<part>,<place>" draws that village's map when chosen.
        t.prefabs["HomeSystem.listHome"] = new[] { "Toggle", "ListHomeNameText/Text", "ListHomeFavorText/Text", "ListHomeSizeText/Text" };
        t.wiring["HomeSystem.listHome"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).MakeHomeMap(HomeId(go, 1), HomeId(go, 2)); });

        // The building window: tab 0 the building, 1 a new building, 2 upgrade, 3 demolish, 4 the shop's log and output.
        Under(t, "HomeSystem", "buildingWindow", "buildingTypHolder", "buildingMassageWindow", "newBuildingWindowBack", "buildingUPWindowBack", "removeBuildingWindowBack", "shopWindowBack", "workingActor");
        Parts(t, "HomeSystem.buildingWindow", "CloseButton/Button");
        // Closing the window marks the building's messages read: its count of new ones is cleared and its place on the map redrawn without the mark.
        t.wiring["HomeSystem.buildingWindow"] = (o, go) =>
        {
            HomeSystem h = (HomeSystem)o;
            Button close = go.transform.Find("CloseButton").GetComponent<Button>();
            close.onClick.AddPersistentListener(h.RestMassageSize);
            close.onClick.AddPersistentListener(() => h.UpdateHomePlace(h.homeMapPartId, h.homeMapPlaceId, h.homeMapbuildingIndex));
            close.onClick.AddPersistentListener(h.CloseBuildingWindow);
        };
        Parts(t, "HomeSystem.buildingTypHolder", "ToggleGroup");
        Lengths(t, "HomeSystem", 5, "buildingTyp");
        Under(t, "HomeSystem", "buildingTypHolder", "buildingTyp");
        Parts(t, "HomeSystem.buildingTyp", "Toggle");
        t.wiring["HomeSystem.buildingTyp"] = (o, go) =>
        {
            HomeSystem h = (HomeSystem)o;
            int tab = HomeId(go, 1);
            go.GetComponent<Toggle>().group = h.buildingTypHolder;
            go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on =>
            {
                new[] { h.buildingMassageWindow.gameObject, h.newBuildingWindowBack, h.buildingUPWindowBack, h.removeBuildingWindowBack, h.shopWindowBack }[tab].SetActive(on);
                if (on && tab == 2) h.UpdateBuildingUpWindow();
                if (on && tab == 3) h.UpdateBuildingRemoveWindow();
                if (on && tab == 4) h.UpdateShopMassage();
            });
        };
        // The tabs' pages other than the first start hidden; the tabs show them.
        foreach (string page in new[] { "newBuildingWindowBack", "buildingUPWindowBack", "removeBuildingWindowBack", "shopWindowBack" })
            t.wiring["HomeSystem." + page] = (o, go) => go.SetActive(false);
        // GetBuildingMassage shows and hides the parent of the state, level and odds texts.
        Under(t, "HomeSystem", "buildingMassageWindow", "buildingName", "buildingMassage", "buildingImage", "buildingNeedResourceText", "warehouseSizeText", "buildingHpText", "makeStateText",
            "templeWindowButton", "openStudyWindowButton", "openMakeWindowButton", "showQuquBoxButton", "warehouseButton", "stopRemoveButton");
        Under(t, "HomeSystem", "buildingMassageWindow/StateBack", "buildingState", "needTimeText");
        Under(t, "HomeSystem", "buildingMassageWindow/LevelBack", "buildingLevelText");
        Under(t, "HomeSystem", "buildingMassageWindow/LevelUPBack", "buildingLevelUPText");
        Under(t, "HomeSystem", "buildingMassageWindow/LevelMoveBack", "buildingLevelMoveText");
        Under(t, "HomeSystem", "openMakeWindowButton", "makButtonText");
        // The building's buttons: study or practice, make, the cricket box, the warehouse, stop demolishing.
        HomeClick(t, "HomeSystem.templeWindowButton", o => ((HomeSystem)o).OpenStudyWindow());
        HomeClick(t, "HomeSystem.openStudyWindowButton", o => ((HomeSystem)o).OpenStudyWindow());
        HomeClick(t, "HomeSystem.openMakeWindowButton", o => MakeSystem.instance.ShowMakeWindow());
        HomeClick(t, "HomeSystem.showQuquBoxButton", o => QuquBox.instance.ShowQuquBox());
        HomeClick(t, "HomeSystem.warehouseButton", o => Warehouse.instance.OpenWarehouse());
        HomeClick(t, "HomeSystem.stopRemoveButton", o => ((HomeSystem)o).StopRemoveBuilding());
        // Study, practice and reading: set the chosen art, practise it, start its breakthrough, take the chosen book, read it.
        HomeClick(t, "HomeSystem.setGongFaButton", o => ((HomeSystem)o).StartStudy());
        HomeClick(t, "HomeSystem.gongFaLevelUpButton", o => ((HomeSystem)o).StudySkillUp());
        HomeClick(t, "HomeSystem.removeGongFaButton", o => ((HomeSystem)o).RemoveStudySkill());
        HomeClick(t, "HomeSystem.StartLevelUPButton", o => ((HomeSystem)o).StartStudyGongFa());
        HomeClick(t, "HomeSystem.removeLevelUPButton", o => ((HomeSystem)o).RemoveLevelUPSkill());
        HomeClick(t, "HomeSystem.chooseBookButton", o => ((HomeSystem)o).SetReadBookId());
        HomeClick(t, "HomeSystem.startReadBookButton", o => ((HomeSystem)o).StartReadBook());
        HomeClick(t, "HomeSystem.removeReadBookButton", o => ((HomeSystem)o).RemoveReadBook());
        Lengths(t, "HomeSystem", 7, "needResource", "needResourceText", "buildingUpNeedResource", "buildingUpNeedResourceText", "buildingRemoveGetResource", "buildingRemoveGetResourceText");
        Under(t, "HomeSystem", "needResource", "needResourceText");
        Under(t, "HomeSystem", "buildingUpNeedResource", "buildingUpNeedResourceText");
        Under(t, "HomeSystem", "buildingRemoveGetResource", "buildingRemoveGetResourceText");
        Under(t, "HomeSystem", "newBuildingWindowBack", "itemHolder", "needResource", "newBuildingNameText", "newBuildingMassage", "newNeedTimeText", "haveMenpowerText",
            "needMenpowerText", "useMenpowerText", "useMenpowerUpButton", "useMenpowerDownButton", "useMenpowerIconHolder", "canBuildingButton");
        Parts(t, "HomeSystem.itemHolder", "ToggleGroup");
        Under(t, "HomeSystem", "buildingUPWindowBack", "buildingUpNeedResource", "buildingUpNameText", "buildingUpMassage", "buildingUpNeedTimeText",
            "buildingUpHaveMenpowerText", "buildingUpNeedMenpowerText", "buildingUpUseMenpowerText", "buildingUpUseMenpowerUpButton", "buildingUpUseMenpowerDownButton",
            "buildingUpUseMenpowerIconHolder", "buildingUpCanBuildingButton", "levelChanageText");
        Lengths(t, "HomeSystem", 2, "removeToggle");
        Under(t, "HomeSystem", "removeBuildingWindowBack", "buildingRemoveGetResource", "buildingRemoveNameText", "buildingRemoveMassage",
            "buildingRemoveNeedTimeText", "buildingRemoveHaveMenpowerText", "buildingRemoveNeedMenpowerText", "buildingRemoveUseMenpowerText", "buildingRemoveUseMenpowerUpButton",
            "buildingRemoveUseMenpowerDownButton", "buildingRemoveUseMenpowerIconHolder", "buildingRemoveCanBuildingButton", "levelRemoveText", "removeToggle");
        // Build, upgrade and demolish ask to confirm (501-503); the code turns each button off while its checks fail.
        HomeClick(t, "HomeSystem.canBuildingButton", o => ((HomeSystem)o).StartNewBuilding());
        HomeClick(t, "HomeSystem.buildingUpCanBuildingButton", o => ((HomeSystem)o).StartBuildingUp());
        HomeClick(t, "HomeSystem.buildingRemoveCanBuildingButton", o => ((HomeSystem)o).StartBuildingRemove());
        // Pointing at the build or upgrade button while it is off tells why (WindowManage).
        foreach (string f in new[] { "canBuildingButton", "buildingUpCanBuildingButton" }) Parts(t, "HomeSystem." + f, "Button", "PointerEnter");
        Parts(t, "HomeSystem.removeToggle", "Toggle");
        t.wiring["HomeSystem.removeToggle"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).SetRemoveTyp(HomeId(go, 1)); });
        // The manpower buttons repeat while held.
        HomePush(t, "useMenpowerUpButton", h => h.UesMenpowerUp1());
        HomePush(t, "useMenpowerDownButton", h => h.UesMenpowerDown1());
        HomePush(t, "buildingUpUseMenpowerUpButton", h => h.UesMenpowerUp2());
        HomePush(t, "buildingUpUseMenpowerDownButton", h => h.UesMenpowerDown2());
        HomePush(t, "buildingRemoveUseMenpowerUpButton", h => h.UesMenpowerUp3());
        HomePush(t, "buildingRemoveUseMenpowerDownButton", h => h.UesMenpowerDown3());
        // The shop's log and the output to take ("ShopBooty,<i>").
        Under(t, "HomeSystem", "shopWindowBack", "shopMassageHolder", "shopBootyHolder", "shopMassageScrollbar");
        t.prefabs["HomeSystem.shopMassageImage"] = new[] { "AgeText/Text", "TimeText/Text", "HomeShopMassageText/Text", "NewMassageIcon/Image" };
        t.prefabs["HomeSystem.shopBootyIcon"] = new[] { "Button", "ItemBack/Image", "ItemIcon/Image", "ItemIcon/PointerEnter", "ItemNumberText/Text" };
        t.wiring["HomeSystem.shopBootyIcon"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => ((HomeSystem)o).GetShopBooty(HomeId(go, 1)));

        // The worker of a building and the list of villagers to choose ("Actor,<id>").
        Under(t, "HomeSystem", "workingActor", "homeActorFace", "noActorBack", "actorFaceBack", "skillTypBack", "favorChangeBack", "buildingPctNameText", "buildingMassageText");
        Under(t, "HomeSystem", "actorFaceBack", "actorName", "actorGoodness", "actorMood", "actorAge", "actorHealth", "actorHealthBar", "favorBack", "samsaraBack");
        Under(t, "HomeSystem", "favorBack", "actorFavor");
        Under(t, "HomeSystem", "samsaraBack", "actorSamsara");
        Under(t, "HomeSystem", "skillTypBack", "buildingSkillIcon", "skillLevelText", "buildingPctBar");
        Parts(t, "HomeSystem.buildingSkillIcon", "PointerEnter");
        Under(t, "HomeSystem", "favorChangeBack", "favorChangeText", "favorBar1", "favorBar2");
        Under(t, "HomeSystem", "actorListWindow", "listActorsHolder", "canChanageActorButton", "removeActorButton");
        // The worker's place (empty or filled) opens the list; its buttons put the chosen one to work or take the worker off.
        HomeClick(t, "HomeSystem.noActorBack", o => ((HomeSystem)o).ShowWorkingAcotrWindow());
        HomeClick(t, "HomeSystem.actorFaceBack", o => ((HomeSystem)o).ShowWorkingAcotrWindow());
        HomeClick(t, "HomeSystem.canChanageActorButton", o => ((HomeSystem)o).ChanageWorkingAcotr());
        HomeClick(t, "HomeSystem.removeActorButton", o => ((HomeSystem)o).RemoveWorkingActor(true));
        Parts(t, "HomeSystem.listActorsHolder", "ToggleGroup");
        t.prefabs["HomeSystem.listActor"] = new[] { "SetWorkActorIcon", "Toggle", "PointerEnter" };
        t.wiring["HomeSystem.listActor"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).SetWorkingActor(HomeId(go, 1)); });

        // Study: the school's villagers ("StudyActor,<id>", slot "StudySkill,<i>" of 10), the lists to choose from, practice, books.
        Under(t, "HomeSystem", "studyWindow", "templeBack", "gongfaBack");
        // The study window and the list to choose from each close by their own button.
        Parts(t, "HomeSystem.studyWindow", "CloseButton/Button");
        t.wiring["HomeSystem.studyWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((HomeSystem)o).CloseStudyWindow);
        Parts(t, "HomeSystem.setStudyWindow", "CloseButton/Button");
        t.wiring["HomeSystem.setStudyWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((HomeSystem)o).CloseSetStudyWindow);
        Under(t, "HomeSystem", "templeBack", "studyVauleText", "mianActorAgeText", "ageLevelBar", "ageLevelBack", "mianActorFace", "actorGenerationText", "actorNameText", "genderText",
            "charmText", "healthText", "healthBar", "studyActorHolder");
        Lengths(t, "HomeSystem", 2, "mianActorAgeText", "levelUPNameText");
        t.prefabs["HomeSystem.studyActor"] = new[] { "ActorNameText/Text", "AgeText/Text", "GenderText/Text", "ActorFaceHolder/FaceMask/MianActorFace/ActorFace",
            "SkillMassageButton,0/RectTransform", "GongFaMassageButton,1/RectTransform" }.Concat(Enumerable.Range(0, 10).SelectMany(i => new[] {
            "StudySkill," + i + "/Button", "StudySkill," + i + "/StudySkillIcon," + i + "/Image", "StudySkill," + i + "/StudyEffectText/Text" })).ToArray();
        t.wiring["HomeSystem.studyActor"] = (o, go) =>
        {
            for (int i = 0; i < 10; i++)
            {
                int slot = i;
                go.transform.Find("StudySkill," + i).GetComponent<Button>().onClick.AddPersistentListener(() => ((HomeSystem)o).SetStudy(HomeId(go, 1), slot));
            }
        };
        Under(t, "HomeSystem", "setStudyWindow", "gongFaStudyToggle", "skillStudyToggle", "gongFaListHolder", "gongFaHolder", "skillListHolder", "skillHolder", "setGongFaButton");
        Lengths(t, "HomeSystem", 14, "baseMianActorGongFa");
        Lengths(t, "HomeSystem", 16, "baseMianActorSkill");
        t.names["HomeSystem.baseMianActorGongFa"] = "GongFaTyp,{0}";
        t.names["HomeSystem.baseMianActorSkill"] = "SkillTyp,{0}";
        Under(t, "HomeSystem", "gongFaListHolder", "baseMianActorGongFa");
        Under(t, "HomeSystem", "skillListHolder", "baseMianActorSkill");
        foreach (string list in new[] { "gongFaHolder", "skillHolder", "bookHolder" }) Parts(t, "HomeSystem." + list, "ToggleGroup");
        foreach (string typ in new[] { "baseMianActorGongFa", "baseMianActorSkill" })
        {
            Parts(t, "HomeSystem." + typ, "Toggle", "LevelText/Text", "FamilyLevelText/Text", "GongFaNumberText/Text");
            t.wiring["HomeSystem." + typ] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on =>
            {
                if (on && typ == "baseMianActorGongFa") ((HomeSystem)o).SetGongFa(HomeId(go, 1));
                if (on && typ == "baseMianActorSkill") ((HomeSystem)o).SetSkill(HomeId(go, 1));
            });
        }
        t.prefabs["HomeSystem.studygongFa"] = new[] { "Toggle", "GongFaIcon/Image", "GongFaNameText/Text", "GongFaLevelText/Text", "GongFaFLevelText/Text", "GongFaStudyText/Text", "PointerEnter" };
        t.wiring["HomeSystem.studygongFa"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).UpdateGongFaInformation(HomeId(go, 1)); });
        t.prefabs["HomeSystem.studySkill"] = new[] { "Toggle", "SkillIcon/Image", "SkillNameText/Text", "SkillLevelText/Text", "SkillFLevelText/Text", "SkillStudyText/Text", "PointerEnter" };
        t.wiring["HomeSystem.studySkill"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).UpdateSkillInformation(HomeId(go, 1)); });
        // The practice window: three panels (train, level up, read), each with its icon under its own back (the code renames the icon's parent).
        Lengths(t, "HomeSystem", 3, "studyWindowImage", "studyWindowBack");
        Under(t, "HomeSystem", "gongfaBack", "studyWindowImage", "studyWindowBack", "SkillStudyWindow");
        // A panel's tab is the "Image" button the code reads; a panel's choose button picks the art to practise or break through (panels 0, 1) or the book to read (2).
        Parts(t, "HomeSystem.studyWindowImage", "Image/Button");
        t.wiring["HomeSystem.studyWindowImage"] = (o, go) => go.transform.Find("Image").GetComponent<Button>().onClick.AddPersistentListener(() => ((HomeSystem)o).MoveStudyImage(HomeId(go, 1)));
        Parts(t, "HomeSystem.studyWindowBack", "ChooseButton/Button");
        t.wiring["HomeSystem.studyWindowBack"] = (o, go) => go.transform.Find("ChooseButton").GetComponent<Button>().onClick.AddPersistentListener(() =>
        {
            if (HomeId(go, 1) < 2) ((HomeSystem)o).SetStudySkill();
            else ((HomeSystem)o).SetChooseBookWindow();
        });
        Under(t, "HomeSystem", "SkillStudyWindow", "gongFaBaseBack", "gongFaLevelUpButton", "gongFaLevel", "gongFaLevelBarText", "gongFaLevelBar", "gongFaNeedCostText", "gongFaTypText",
            "actorLevelText", "needLevelText", "removeGongFaButton", "LevelUPBaseBack", "levelUPNameText", "removeLevelUPButton", "StartLevelUPButton", "levelUPHpText", "levelUPSpText",
            "levelUPHpBar", "levelUPSpBar", "levelUPTypText", "levelUPSizeText", "levelUPUseExpText", "levelUPActorLevelText", "levelUPNeedLevelText", "readBookBaseBack", "pageIcon",
            "readedPageText", "readTurnText", "bookTypText", "actorIntText", "needIntText", "startReadBookButton", "removeReadBookButton");
        Under(t, "HomeSystem", "gongFaBaseBack/IconBack", "gongFaIcon");
        Under(t, "HomeSystem", "gongFaBaseBack", "gongFaNameText", "gongFaLevelText", "gongFaFLevelText");
        Under(t, "HomeSystem", "LevelUPBaseBack/IconBack", "levelUPIcon");
        Under(t, "HomeSystem", "LevelUPBaseBack", "levelUPName", "levelUPLevelText", "levelUPFLevelText");
        Under(t, "HomeSystem", "readBookBaseBack/IconBack", "readBookIcon");
        Under(t, "HomeSystem", "readBookBaseBack", "readBookName", "readBookLevelText", "readBookFLevelText");
        foreach (string icon in new[] { "gongFaIcon", "levelUPIcon", "readBookIcon" }) Parts(t, "HomeSystem." + icon, "Image", "PointerEnter");
        Lengths(t, "HomeSystem", 10, "pageIcon", "readedPageText");
        Lengths(t, "HomeSystem", 9, "gongFaLevelParts");
        // The family's skill view (hidden until its button): per life-skill kind ("<field>,<kind>") its name, family and hero levels,
        // its nine skills' levels, and their names in skillNames, which show once the view is in place.
        Under(t, "HomeSystem", "skillView", "baseHomeActorSkill", "skillLevelTexts", "skillNames");
        Under(t, "HomeSystem", "skillNames", "skillNameTexts");
        Lengths(t, "HomeSystem", 16, "baseHomeActorSkill", "skillLevelTexts", "skillNameTexts");
        foreach (string f in new[] { "baseHomeActorSkill", "skillLevelTexts", "skillNameTexts" }) t.names["HomeSystem." + f] = f + ",{0}";
        // The rows are those of the sheet's skill view (ActorScene, built before this).
        foreach (string f in new[] { "skillLevelTexts", "skillNameTexts" }) Parts(t, "HomeSystem." + f, t.parts["ActorMenu." + f]);
        Parts(t, "HomeSystem.baseHomeActorSkill", t.parts["ActorMenu.baseSkill"]);
        t.wiring["HomeSystem.skillNames"] = (o, go) => go.SetActive(false);
        // The wheel over the family's skill view zooms it and shows its skills' names.
        t.wiring["HomeSystem.skillView"] = (o, go) =>
        {
            PointerScroll zoom = go.AddComponent<PointerScroll>();
            zoom.parent = go.transform;
            zoom.changeSize = 1.5f;
            zoom.skillView = zoom.homeSkillView = true;
            go.SetActive(false);
        };
        Under(t, "HomeSystem", "bookWindow", "bookHolder", "chooseBookButton");
        t.prefabs["HomeSystem.bookIcon"] = new[] { "Toggle", "ItemBack/Image", "ItemIcon/Image", "ItemHpText/Text", "PageBack/RectTransform", "PointerEnter" };
        t.wiring["HomeSystem.bookIcon"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((HomeSystem)o).UpdateBookInformation(HomeId(go, 1)); });

        // The warehouse: one list per item class (item col 4) on each side, a toggle per class; bag icons drop onto the warehouse (201) and back (202).
        Under(t, "Warehouse", "warehouseWindow", "actorItemSize", "warehouseItemSize", "actorItemHolder", "warehouseItemHolder", "actorItemToggle", "warehouseItemToggle", "actorItemDes", "warehouseItemDes");
        Parts(t, "Warehouse.warehouseWindow", "CloseButton/Button");
        t.wiring["Warehouse.warehouseWindow"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((Warehouse)o).CloseWarehouse);
        Lengths(t, "Warehouse", 6, "actorItemHolder", "warehouseItemHolder", "actorItemToggle", "warehouseItemToggle");
        Parts(t, "Warehouse.actorItemDes", "Image", "DropObject");
        Parts(t, "Warehouse.warehouseItemDes", "Image", "DropObject");
        t.wiring["Warehouse.actorItemDes"] = (o, go) => HomeDrop(go, 202);
        t.wiring["Warehouse.warehouseItemDes"] = (o, go) => HomeDrop(go, 201);
        t.prefabs["Warehouse.warehouseItemIcon"] = new[] { "DragObject", "SetItem", "PointerEnter" };
        t.wiring["Warehouse.warehouseItemIcon"] = (o, go) => go.GetComponent<SetItem>().itemDrag = go.GetComponent<DragObject>();
        foreach (string side in new[] { "actor", "warehouse" })
        {
            Parts(t, "Warehouse." + side + "ItemToggle", "Toggle");
            t.wiring["Warehouse." + side + "ItemToggle"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on =>
            {
                Warehouse w = (Warehouse)o;
                (side == "actor" ? w.actorItemHolder : w.warehouseItemHolder)[HomeId(go, 1)].gameObject.SetActive(on);
                if (on) w.UpdateActorItems(side == "actor", HomeId(go, 1));
            });
        }

        // The cricket box: one slot per cricketBoxDate row (3), each with its cricket and its jar, and the window to choose either.
        Lengths(t, "QuquBox", 3, "ququBoxImage", "ququImage", "ququNameText", "ququHpText", "setQuquButton", "ququReBar", "ququCall");
        Under(t, "QuquBox", "ququBoxWindow", "ququBoxImage", "ququImage", "setQuquButton", "allQuquPrestigeText", "ququCall", "itemWindow", "itemMask", "itemCloseButton");
        // A slot's name and health stand on its cricket's call, which hides while the slot holds no cricket.
        Under(t, "QuquBox", "ququCall", "ququNameText", "ququHpText");
        Under(t, "QuquBox", "ququBoxWindow/ReBarBack", "ququReBar");
        Under(t, "QuquBox", "itemWindow", "itemHolder", "useItemButton", "removeItemButton");
        Parts(t, "QuquBox.itemHolder", "ToggleGroup");
        Parts(t, "QuquBox.ququBoxImage", "Image", "Button");
        Parts(t, "QuquBox.ququImage", "PointerEnter");
        Parts(t, "QuquBox.setQuquButton", "Button");
        // The jar's image is renamed "QuquBox,<item>", so its slot is kept when wired.
        t.wiring["QuquBox.setQuquButton"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => ((QuquBox)o).SetQuqu(HomeId(go, 1)));
        t.wiring["QuquBox.ququBoxImage"] = (o, go) =>
        {
            int slot = HomeId(go, 1);
            go.GetComponent<Button>().onClick.AddPersistentListener(() => ((QuquBox)o).SetQuquBox(slot));
        };
        // The picker's buttons put the chosen item in the slot or take the slot's item back.
        HomeClick(t, "QuquBox.useItemButton", o => ((QuquBox)o).SetQuquBoxId());
        HomeClick(t, "QuquBox.removeItemButton", o => ((QuquBox)o).RemoveQuquBoxId());
    }

    /// <summary>The number after the n-th comma of an object's name, read when its listener runs.</summary>
    static int HomeId(GameObject go, int n) { return int.Parse(go.name.Split(',')[n]); }

    /// <summary>A scene object with a Button calling the handler.</summary>
    static void HomeClick(SceneTable t, string key, Action<Component> click)
    {
        Parts(t, key, "Button");
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => click(o));
    }

    /// <summary>A manpower button of HomeSystem: a ButtonPush, which repeats its click while held.</summary>
    static void HomePush(SceneTable t, string field, Action<HomeSystem> click)
    {
        Parts(t, "HomeSystem." + field, "ButtonPush");
        t.wiring["HomeSystem." + field] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => click((HomeSystem)o));
    }

    /// <summary>A drop target of the given type that takes drags listing this image.</summary>
    static void HomeDrop(GameObject go, int typ)
    {
        DropObject drop = go.GetComponent<DropObject>();
        drop.dropObjectTyp = typ;
        drop.dropDesImage = go.GetComponent<Image>();
        drop.containerImage = go.GetComponent<Image>();
    }
}
