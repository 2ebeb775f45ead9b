using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, the end of a turn: the buttons of UIDate's turn report (its parts stand in Scenes.World.cs).</summary>
public static partial class Scenes
{
    static partial void TurnScene(SceneTable t)
    {
        // A click on the report closes it; a click on the term disk of the top bar shows it again.
        Parts(t, "UIDate.trunChangeWindow", "Button");
        t.wiring["UIDate.trunChangeWindow"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(((UIDate)o).CloseTrunChangeWindow);
        Parts(t, "UIDate.trunDisk", "Button");
        t.wiring["UIDate.trunDisk"] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(((UIDate)o).ReShowTrunEvent);
    }
}
