using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes' contents, in place of the scene files: which objects each scene holds, with which
/// components, and the scene table (array lengths, element names, prefab parts) that the engine
/// stand-in fills their fields from (see ../shared/gaps/scenes.md).
/// </summary>
public static class Scenes
{
    /// <summary>Scene id → its objects in creation order: name and component class names.</summary>
    public static readonly Dictionary<int, string[][]> objects = new Dictionary<int, string[][]>
    {
        [0] = new[] {
            new[] { "GetSprites", "GetSprites" },
            new[] { "SaveDateFile", "SaveDateFile" },
            new[] { "DateFile", "DateFile" },
            new[] { "Loading", "Loading" },
        },
    };

    public static readonly SceneTable table = MakeTable();

    static SceneTable MakeTable()
    {
        SceneTable t = new SceneTable();
        t.findType = FindType;
        return t;
    }

    /// <summary>A class of the game (or of the engine) by its name.</summary>
    public static Type FindType(string name)
    {
        return typeof(GetSprites).Assembly.GetType(name) ?? Type.GetType("UnityEngine." + name + ", Stubs") ?? Type.GetType("UnityEngine.UI." + name + ", Stubs");
    }

    /// <summary>Registers every scene's builder with the engine stand-in.</summary>
    public static void Register()
    {
        foreach (int id in objects.Keys)
        {
            int scene = id;
            SceneManager.builders[scene] = () => Build(scene);
        }
    }

    /// <summary>Creates one scene's objects; those of scene 0 are kept alive across scenes.</summary>
    public static void Build(int scene)
    {
        foreach (string[] spec in objects[scene])
        {
            List<Type> types = new List<Type>();
            for (int i = 1; i < spec.Length; i++)
            {
                Type type = FindType(spec[i]);
                if (type != null) types.Add(type);
            }
            if (types.Count == 0) continue;
            GameObject go = SceneFill.Build(spec[0], types, table);
            if (scene == 0) UnityEngine.Object.DontDestroyOnLoad(go);
        }
    }

    /// <summary>Starts the game: the start-up scene, as the engine loads scene 0 at launch.</summary>
    public static void Start()
    {
        Register();
        SceneManager.LoadScene(0);
    }
}
