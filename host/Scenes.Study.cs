/*
 * Registers in the SceneTable how the study disk, the reading window and the make window are laid
 * out and hooked up. StudyScene's local helpers read an element's index from its name at click
 * time, fetch or add a component, and wire a button whose click casts the owning component and
 * calls into StudyWindow, ReadBook or MakeSystem. The tile wiring renames each study tile by
 * appending its off-board neighbour slots after '|', which is why Index cuts the name at '|'
 * before reading past the comma. The make window's four pages are hidden when built, and its tabs
 * share one ToggleGroup so that the tab that is on shows its page.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, study and making: the study disk (StudyWindow), reading (ReadBook) and the make window (MakeSystem).</summary>
public static partial class Scenes
{
    static partial void StudyScene(SceneTable t)
    {
        // The number after the comma of an object's name, read when its listener runs.
        int Index(GameObject go) => int.Parse(go.name.Split('|')[0].Split(',')[1]);
        // This returns the existing component, or adds one, so wiring never gets null for T.
        T Comp<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
        // The cast to T happens on each click, and go is passed along so the handler can read the
        // index then. The assignment replaces any earlier wiring for the key.
        void Click<T>(string key, Action<T, GameObject> call) where T : Component =>
            t.wiring[key] = (o, go) => Comp<Button>(go).onClick.AddPersistentListener(() => call((T)o, go));

        // The study disk: 98 tiles, 56 in 7 columns of 8 and 42 in 6 columns of 7 between them; a tile's
        // name lists after '|' its neighbour slots (0-5, as GetStudyGameobjectNeighbor numbers them) off the board.
        Lengths(t, "StudyWindow", 98, "studyGameobject", "chooseButton", "chooseImage", "studyGamgeobjectNameText", "studyObbsText", "studyPowerText");
        // startStudyImage and endStudyImage hold three images each, and uiTitles holds eight.
        Lengths(t, "StudyWindow", 3, "startStudyImage", "endStudyImage");
        Lengths(t, "StudyWindow", 8, "uiTitles");
        Under(t, "StudyWindow", "studyWindow", "closeButton", "studyTypNameText", "studySkillNameText", "studyStateText", "studyTurnText", "studyStateImage", "actorHpBar", "actorSpBar",
            "actorHpText", "actorSpText", "skillLevelText", "skillLevelChangeText", "studyGameobject", "dangerImage", "uiTitles");
        Under(t, "StudyWindow", "studyGameobject", "chooseButton", "chooseImage", "studyGamgeobjectNameText", "studyObbsText", "studyPowerText");
        t.wiring["StudyWindow.studyGameobject"] = (o, go) =>
        {
            // For the first 56 tiles, c is the column (0 to 6) and p the position in it (0 to 7).
            // For the other 42, only p = (i - 56) % 7 is used, and c plays no part.
            int i = Index(go), c = i / 8, p = i < 56 ? i % 8 : (i - 56) % 7;
            // In the outer grid, a tile at p 0 or 7, or in column 0 or 6, loses the slots on that
            // side. The inner tiles lose only slot 0 at p 0 and slot 3 at p 6. For example, tile 0
            // has c = 0 and p = 0, so slots 0, 1, 4 and 5 are off.
            bool[] off = i < 56 ? new[] { p == 0, c == 6 || p == 0, c == 6 || p == 7, p == 7, c == 0 || p == 7, c == 0 || p == 0 } : new[] { p == 0, false, false, p == 6, false, false };
            string list = string.Join(",", Enumerable.Range(0, 6).Where(slot => off[slot]));
            // Tile 0 gets "|0,1,4,5". A tile with no slots off, such as 60 (p = 4), gets "|-1"
            // instead of an empty list.
            go.name += "|" + (list.Length == 0 ? "-1" : list);
        };
        // The index is read at click time, and Index skips the "|…" suffix that the tile wiring
        // adds.
        Click<StudyWindow>("StudyWindow.chooseButton", (s, go) => s.SetStudyButton(Index(go)));
        // The study and reading windows start hidden; each shows while open.
        t.wiring["StudyWindow.studyWindow"] = t.wiring["ReadBook.readBookWindow"] = (o, go) => go.SetActive(false);
        Parts(t, "StudyWindow.closeButton", "Button");
        Click<StudyWindow>("StudyWindow.closeButton", (s, go) => s.CloseStudyWindowButton());

        // Reading: ten pages, each with three tactic marks ("IconBack" images), and a button per tactic (readBookDate rows 1-9).
        Lengths(t, "ReadBook", 3, "startReadImage", "endReadImage");
        Lengths(t, "ReadBook", 2, "getExpName");
        // The ten pages share their index across the page name, icon, read text and state holder.
        Lengths(t, "ReadBook", 10, "pageNameText", "pageIcon", "readedPageText", "pageStateHolder");
        Lengths(t, "ReadBook", 9, "intPowerButton", "intPowerIntText");
        Under(t, "ReadBook", "readBookWindow", "getExpName", "closeButton", "haveSameLevelText", "bookNameText", "getSkillWindow", "PatienceText", "pageNameText", "pageIcon",
            "pageStateHolder", "bookTypText", "actorIntText", "actorFace", "getExpText", "getFlevelText", "readLevelText", "readOKBack", "getIntIconHolder", "getIntIconToHolder",
            "timePase", "readEyeTweener", "intPowerButton");
        Under(t, "ReadBook", "pageIcon", "readedPageText");
        Under(t, "ReadBook", "intPowerButton", "intPowerIntText");
        Under(t, "ReadBook", "getSkillWindow", "getSkillNameText");
        Under(t, "ReadBook", "readOKBack", "readOKBar");
        // Each page's state holder gets three children, PageState,0 to PageState,2, each with an
        // Image under IconBack.
        Parts(t, "ReadBook.pageStateHolder", "PageState,0/IconBack/Image", "PageState,1/IconBack/Image", "PageState,2/IconBack/Image");
        Parts(t, "ReadBook.timePase", "Image");
        Parts(t, "ReadBook.readEyeTweener", "DOTweenAnimation");
        t.prefabs["ReadBook.getIntIcon"] = new[] { "GetIntText/Text" };
        // The power buttons are zero-based in their names, but UseIntPower gets 1 to 9. For
        // example, intPowerButton,0 calls UseIntPower(1).
        Click<ReadBook>("ReadBook.intPowerButton", (r, go) => r.UseIntPower(Index(go) + 1));
        Parts(t, "ReadBook.closeButton", "Button");
        Click<ReadBook>("ReadBook.closeButton", (r, go) => r.CloseReadBookWindowButton());

        // The make window: a tab per mode (0 make, 1 repair, 2 refine, 3 poison), each page holding its own slots and texts.
        string[] page = { "makeWindowBack/MakeWindow,0", "makeWindowBack/MakeWindow,1", "makeWindowBack/MakeWindow,2", "makeWindowBack/MakeWindow,3" };
        Lengths(t, "MakeSystem", 4, "makeToggle", "makeSystemWindows", "makeMassageWindowName", "startWorkButton", "makeStateText", "makeStateBack", "fixStateBack", "fixStateText",
            "changeStateBack", "changeStateText", "poisonStateBack", "poisonStateText");
        Lengths(t, "MakeSystem", 2, "thirdItemHolder", "useResourceLevelHolder", "useResourceLevelText", "addResourceLevelButton", "removeResourceLevelButton");
        Lengths(t, "MakeSystem", 3, "changeThirdItemIdIcon", "changeMassage", "changeMassageIcon", "thirdItemDragDes", "poisonThirdItemIdIcon", "poisonMassage", "poisonMassageIcon",
            "poisonThirdItemDragDes");
        Lengths(t, "MakeSystem", 6, "useResource", "useResourceText", "fixUseResource", "fixUseResourceText", "changeUseResource", "changeUseResourceText", "poisonUseResource",
            "poisonUseResourceText");
        Lengths(t, "MakeSystem", 8, "uiTitle");
        // With this name pattern, element i is called MakeWindow,i, which fits the paths in page.
        t.names["MakeSystem.makeSystemWindows"] = "MakeWindow,{0}";
        // All four pages start hidden; a page is shown only by its tab's toggle.
        t.wiring["MakeSystem.makeSystemWindows"] = (o, go) => go.SetActive(false);
        Under(t, "MakeSystem", "makeWindowBack", "uiTitle", "makeToggle", "makeSystemWindows", "mianItemWindowName", "secondItemWindowName", "mianItemHolder", "secondItemHolder",
            "thirdItemHolder", "makeingMask", "makeingImage");
        Under(t, "MakeSystem", "makeSystemWindows", "makeMassageWindowName", "startWorkButton", "useResourceLevelHolder", "useResourceLevelText",
            "addResourceLevelButton", "removeResourceLevelButton");
        Under(t, "MakeSystem", page[0], "mianItemDragDes", "secondItemDragDes", "makeStateText", "makeStateBack", "startMakeImage", "useTimeText", "useResource", "actorPowerText",
            "secondItemNeedPowerText", "mianItemIcon", "secondItemIcon", "mianItemName", "secondItemName", "mianItemHpText", "mianItemPowerText", "getItemTypText");
        Under(t, "MakeSystem", page[1], "fixMianItemIcon", "fixMianItemName", "fixMianItemHpText", "fixMianItemPowerText", "fixSecondItemIcon", "fixSecondItemName",
            "fixSecondItemHpText", "fixUseResource", "fixSecondItemNeedPowerText", "fixActorPowerText", "fixStateBack", "fixStateText", "hpChangeText", "fixMianItemDragDes",
            "fixSecondItemDragDes");
        Under(t, "MakeSystem", page[2], "changeMianItemIcon", "changeMianItemName", "changeMianItemHpText", "changeMianItemPowerText", "changeSecondItemHpText",
            "changeSecondItemIcon", "changeSecondItemName", "changeThirdItemIdIcon", "changeMassage", "changeMassageIcon", "changeUseResource", "chengeSecondItemNeedPowerText",
            "chengeActorPowerText", "changeStateBack", "changeStateText", "changeMianItemDragDes", "changeSecondItemDragDes", "thirdItemDragDes");
        Under(t, "MakeSystem", page[3], "poisonMianItemIcon", "poisonMianItemName", "poisonMianItemHpText", "poisonMianItemPowerText", "poisonSecondItemHpText",
            "poisonSecondItemIcon", "poisonSecondItemName", "poisonThirdItemIdIcon", "poisonMassage", "poisonMassageIcon", "poisonUseResource", "poisonSecondItemNeedPowerText",
            "poisonActorPowerText", "poisonStateBack", "poisonStateText", "poisonMianItemDragDes", "poisonSecondItemDragDes", "poisonThirdItemDragDes");
        // The cost lines and the state lines: each text stands on its own line, which the code shows or hides.
        Under(t, "MakeSystem", "useResource", "useResourceText");
        Under(t, "MakeSystem", "fixUseResource", "fixUseResourceText");
        Under(t, "MakeSystem", "changeUseResource", "changeUseResourceText");
        Under(t, "MakeSystem", "poisonUseResource", "poisonUseResourceText");
        Under(t, "MakeSystem", "makeStateBack", "makeStateText");
        Under(t, "MakeSystem", "fixStateBack", "fixStateText");
        Under(t, "MakeSystem", "changeStateBack", "changeStateText");
        Under(t, "MakeSystem", "poisonStateBack", "poisonStateText");
        Under(t, "MakeSystem", "makeingImage", "makeingItemNameText", "makeingStateText", "makeingTimeText", "makeingItemImage", "getItemButton", "closeMakeBack");
        // A tab shows its page while on, and a click on it sets the mode; the tabs are one group.
        Parts(t, "MakeSystem.makeToggle", "Toggle");
        t.wiring["MakeSystem.makeToggle"] = (o, go) =>
        {
            MakeSystem m = (MakeSystem)o;
            // The group is the ToggleGroup on the tab's parent, added there if missing. Tabs with
            // the same parent share it, so only one stays on at a time.
            go.GetComponent<Toggle>().group = Comp<ToggleGroup>(go.transform.parent.gameObject);
            // Index is read when the value changes. Turning a tab on shows page i, and turning it
            // off hides it, so switching tabs swaps the visible page.
            go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => m.makeSystemWindows[Index(go)].gameObject.SetActive(on));
            // A Button is added to the tab if it has none, so a click also sets the mode,
            // alongside the Toggle's change.
            Comp<Button>(go).onClick.AddPersistentListener(() => m.SetMakeWindow(Index(go)));
        };
        // The list entries ("Item,<id>"): a click puts the item in its slot, and its icon drags onto the slot; a click on a slot takes it out.
        t.prefabs["MakeSystem.mianItem"] = new[] { "Button", "ItemBack/Image", "ItemIcon/Image", "ItemIcon/DragObject", "ItemNumberText/Text", "PointerEnter" };
        // All three keys hold the same array object, so changing one prefab's part list changes
        // all three.
        t.prefabs["MakeSystem.secondItem"] = t.prefabs["MakeSystem.mianItem"];
        t.prefabs["MakeSystem.thirdItem"] = t.prefabs["MakeSystem.mianItem"];
        // List entries are named "Item,<id>", so the id after the comma goes to the slot's setter.
        Click<MakeSystem>("MakeSystem.mianItem", (m, go) => m.SetMianItemId(Index(go)));
        Click<MakeSystem>("MakeSystem.secondItem", (m, go) => m.SetSecondItemId(Index(go)));
        Click<MakeSystem>("MakeSystem.thirdItem", (m, go) => m.SetThirdItemId(Index(go)));
        foreach (string f in new[] { "mianItemIcon", "fixMianItemIcon", "changeMianItemIcon", "poisonMianItemIcon" })
            Click<MakeSystem>("MakeSystem." + f, (m, go) => m.RemoveMianItemId());
        foreach (string f in new[] { "secondItemIcon", "fixSecondItemIcon", "changeSecondItemIcon", "poisonSecondItemIcon" })
            Click<MakeSystem>("MakeSystem." + f, (m, go) => m.RemoveSecondItemId());
        // Only the additive slots pass an index, the element's slot, 0 to 2, taken from its name.
        foreach (string f in new[] { "changeThirdItemIdIcon", "poisonThirdItemIdIcon" })
            Click<MakeSystem>("MakeSystem." + f, (m, go) => m.RemoveThirdItemId(Index(go)));
        // The slots take the dragged icons: 101 the tool, 102 the item, 106 an additive in slot i (its name's index).
        foreach (string f in new[] { "mianItemDragDes", "fixMianItemDragDes", "changeMianItemDragDes", "poisonMianItemDragDes", "secondItemDragDes", "fixSecondItemDragDes",
            "changeSecondItemDragDes", "poisonSecondItemDragDes", "thirdItemDragDes", "poisonThirdItemDragDes" })
            t.wiring["MakeSystem." + f] = (o, go) =>
            {
                // The lambda captures f, which a foreach loop gives each pass its own copy of, so
                // each slot keeps its own field name.
                DropObject drop = Comp<DropObject>(go);
                drop.dropDesImage = drop.containerImage = Comp<Image>(go);
                // The name is lowercased because the capitals differ ("fixMianItemDragDes",
                // "poisonThirdItemDragDes"). "third" is checked first, then "mian", and anything
                // else gets 102. For example, poisonThirdItemDragDes gets 106 and
                // changeSecondItemDragDes gets 102.
                drop.dropObjectTyp = f.ToLower().Contains("third") ? 106 : f.ToLower().Contains("mian") ? 101 : 102;
                // OnEnable is called by hand after the images and type are set, so it runs with
                // these values.
                drop.OnEnable();
            };
        Parts(t, "MakeSystem.makeingMask", "Image");
        t.prefabs["MakeSystem.resourceLevelIcon"] = new[] { "Image", "Rigidbody2D" };
        Click<MakeSystem>("MakeSystem.addResourceLevelButton", (m, go) => m.SetUseResourceLevel(1));
        Click<MakeSystem>("MakeSystem.removeResourceLevelButton", (m, go) => m.SetUseResourceLevel(-1));
        // The button's index picks the action: 0 StartMake, 1 StartFix, 2 StartChange and 3
        // StartPoison. The array matches startWorkButton's length of 4.
        Click<MakeSystem>("MakeSystem.startWorkButton", (m, go) => new Action[] { m.StartMake, m.StartFix, m.StartChange, m.StartPoison }[Index(go)]());
        // Pointing at a mode's start button while it is off tells why (WindowManage).
        Parts(t, "MakeSystem.startWorkButton", "PointerEnter");
        Click<MakeSystem>("MakeSystem.getItemButton", (m, go) => m.GetItem());
        Parts(t, "MakeSystem.closeMakeBack", "Button");
        Click<MakeSystem>("MakeSystem.closeMakeBack", (m, go) => m.CloseMakeWindow());
        Parts(t, "MakeSystem.makeWindowBack", "CloseButton/Button");
        // The CloseButton child, made by the part above, closes the window the same way
        // closeMakeBack does.
        t.wiring["MakeSystem.makeWindowBack"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((MakeSystem)o).CloseMakeWindow);
    }
}
