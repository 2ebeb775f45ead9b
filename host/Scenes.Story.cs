using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, story maps: StorySystem's menu, item window and story map, their arrays and prefabs.</summary>
public static partial class Scenes
{
    static partial void StoryScene(SceneTable t)
    {
        // The world map's meet button opens the story menu of the chosen place.
        StoryClick(t, "WorldMapSystem.openToStoryButton", o => ((WorldMapSystem)o).OpenToStory());

        // The story menu: three resource needs (Story_Date cols 101-103), three item slots (201-203), the food slot, level and terrain icons.
        Lengths(t, "StorySystem", 3, "need", "needIcon", "needNameText", "needText", "needItem", "useItems");
        Under(t, "StorySystem", "toStoryMenu", "storyName", "informationText", "storyTimeText", "need", "openStoryButton", "storyLevelHolder", "storyTerrainHolder", "needItem", "useFood", "useTimeText");
        Under(t, "StorySystem", "need", "needIcon", "needNameText", "needText");
        Under(t, "StorySystem", "needItem", "useItems");
        Under(t, "StorySystem", "useFood", "useFoodIcon");
        t.prefabs["StorySystem.storyTerrainIcon"] = new[] { "Image", "NumberText/Text" };
        t.prefabs["StorySystem.enemyLevelIcon"] = t.prefabs["StorySystem.SkillLevelIcon"] = new string[0];
        StoryClick(t, "StorySystem.openStoryButton", o => ((StorySystem)o).OpenStory());
        // Pointing at it while it is off tells why (WindowManage).
        Parts(t, "StorySystem.openStoryButton", "Button", "PointerEnter");
        StoryClick(t, "StorySystem.needItem", (o, go) => ((StorySystem)o).UpdateItems(int.Parse(go.name.Split(',')[1])));
        StoryClick(t, "StorySystem.useFood", o => ((StorySystem)o).UpdateItems(-1));
        Parts(t, "StorySystem.toStoryMenu", "CloseButton/Button");
        t.wiring["StorySystem.toStoryMenu"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((StorySystem)o).ClossToStoryMenu);
        // The item window lists the hero's "Item,<id>" clones (ActorMenu.itemIconNoDrag); its mask closes it.
        Under(t, "StorySystem", "itemWindow", "itemHolder", "useItemButton", "removeItemButton");
        Parts(t, "StorySystem.itemHolder", "ToggleGroup");
        StoryClick(t, "StorySystem.useItemButton", o => ((StorySystem)o).SetItem());
        StoryClick(t, "StorySystem.removeItemButton", o => ((StorySystem)o).RemoveItem());
        StoryClick(t, "StorySystem.itemMask", o => ((StorySystem)o).CloseItemWindow());

        // The story map: a grid of "BasePoint,a,b,c" cells over their "BasePointImage,a,b,c" tiles, the player, the two disks
        // (ten skill and ten weather segments), the disk button, one plan button per team resource (7) and the leave button.
        Lengths(t, "StorySystem", 10, "useSkillText", "weatherText");
        Lengths(t, "StorySystem", 7, "teamResourcesText");
        Lengths(t, "StorySystem", 1, "Buttons");
        Lengths(t, "StorySystem", 8, "uiNameText");
        Under(t, "StorySystem", "storySystem", "storyBackImage", "storyImageHolder", "storyMapHolder", "storyPlayer", "storyDisk1", "storyDisk2", "Buttons", "teamResourcesText", "planText",
            "storyBuffSize", "storyDebuffSize", "diskSkillImage", "diskSkillLevel", "storyFoodIcon", "uiNameText");
        Under(t, "StorySystem", "storyDisk1", "useSkillText");
        Under(t, "StorySystem", "storyDisk2", "weatherText");
        Parts(t, "StorySystem.storyMapHolder", "GridLayoutGroup");
        Parts(t, "StorySystem.storyPlayer", "PlayerIcon/Image");
        t.prefabs["StorySystem.stroyMapImage"] = new[] { "TerrainImage/Image" };
        List<string> cell = new List<string>();
        for (int n = 0; n < 6; n++)
            cell.AddRange(new[] { "StoryMapArrow/StoryMapArrow," + n + "/Image", "StoryMapBack/StoryMapBack," + n + "/Image", "StoryEventMask," + n + "/Image",
                "StoryEventMask," + n + "/StoryEvent/Image", "EventPath," + n + "/Image" });
        t.prefabs["StorySystem.stroyMapBack"] = cell.ToArray();
        StoryClick(t, "StorySystem.Buttons", o => ((StorySystem)o).SotryDiskRotation());
        StoryClick(t, "StorySystem.teamResourcesText", (o, go) => ((StorySystem)o).UsePlanCost(int.Parse(go.name.Split(',')[1])));
        Parts(t, "StorySystem.storySystem", "CloseButton/Button");
        t.wiring["StorySystem.storySystem"] = (o, go) => go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(((StorySystem)o).CloseStory);
    }

    /// <summary>A scene object with a Button whose click calls the handler.</summary>
    static void StoryClick(SceneTable t, string key, Action<Component> handler)
    {
        StoryClick(t, key, (o, go) => handler(o));
    }

    static void StoryClick(SceneTable t, string key, Action<Component, GameObject> handler)
    {
        Parts(t, key, "Button");
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => handler(o, go));
    }
}
