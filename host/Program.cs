/*
 * Drives the game from standard input. After the start-up scene and a first frame, each non-blank
 * line goes to Run, which turns it into a command: click, drag, point at, set or call into live
 * objects and then step one frame, or wait, or print the visible texts. Objects are addressed by
 * slash paths from a scene root through Find, and Call reaches methods by reflection on a live
 * instance. An error from any command is printed and the loop goes on. The loop ends on "quit", at
 * the end of input, or when the quit handler fires.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The console host: plays the engine's part. It starts the game's start-up scene, steps frames
/// on the simulated clock and takes typed commands, one a line (see README.md).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool quit = false;
        // Game code that quits flips this flag. The loop tests it before each read, so a quit
        // raised inside a command ends the session once that command returns.
        Application.quitHandler = () => quit = true;
        Engine.frameSleepMilliseconds = 1;
        Scenes.Start();
        Engine.Step();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped as script comments. "quit" ends
            // the loop the same way the end of input does.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown by a called method in
                // TargetInvocationException, so the inner message is printed to show the game's
                // own error. The session then reads the next line.
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
            }
        }
        return 0;
    }

    /// <summary>The object the pointer stands on, which it leaves when it moves on.</summary>
    static GameObject pointedAt;

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // words drives the commands that take several arguments (call, drag, set). rest keeps
        // everything after the first space, so "click Canvas/Menu/Ok Button" can find an object
        // whose last name holds a space.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "call":
                object result = Call(words[1], words[2..]);
                // Each acting command steps exactly one frame after it, so whatever it set off has
                // run once before the next command. A coroutine returns null from Call, so only a
                // real return value is printed, one per line.
                Engine.Step();
                return result == null ? "" : result + "\n";
            case "click":
                ExecuteEvents.Click(Find(rest) ?? throw new ArgumentException("no object " + rest));
                Engine.Step();
                return "";
            case "drag":
                ExecuteEvents.DragTo(Find(words[1]) ?? throw new ArgumentException("no object " + words[1]), Find(words[2]) ?? throw new ArgumentException("no object " + words[2]));
                Engine.Step();
                return "";
            case "point":
                // An empty argument means the pointer leaves every object. A named object must be
                // active in the hierarchy, since a player cannot point at what is hidden.
                GameObject pointed = rest.Length == 0 ? null : Find(rest) ?? throw new ArgumentException("no object " + rest);
                if (pointed != null && !pointed.activeInHierarchy) throw new ArgumentException(rest + " is not shown");
                // MovePointer gets both the old and the new target, and pointedAt remembers the
                // new one across commands, so the next point can leave it.
                ExecuteEvents.MovePointer(pointedAt, pointed);
                pointedAt = pointed;
                Engine.Step();
                return "";
            case "set":
                // The value is everything after the object path, so a typed text keeps its spaces:
                // "set Canvas/Name Hello there" sets "Hello there".
                Set(Find(words[1]) ?? throw new ArgumentException("no object " + words[1]), line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim());
                Engine.Step();
                return "";
            case "wait":
                // The seconds are parsed with the invariant culture, so "wait 0.5" reads the same
                // on every machine, and no Step follows here.
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "show":
                // With no argument every scene root is listed. show changes nothing and steps no
                // frame.
                return Show(rest.Length == 0 ? null : Find(rest) ?? throw new ArgumentException("no object " + rest));
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>Calls a public method of the live instance of a class, as a button's wiring does.</summary>
    public static object Call(string target, string[] args)
    {
        // The target splits at its last dot: "ActorMenu.SetMassagePage" gives the class
        // "ActorMenu" and the method "SetMassagePage".
        int dot = target.LastIndexOf('.');
        Type type = Scenes.FindType(target.Substring(0, dot)) ?? throw new ArgumentException("no class " + target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        object instance = null;
        // The instance is taken first from a static field named instance, public or not. Only when
        // that is null does FindObjectOfType run, built generically because the type is known only
        // at run time.
        FieldInfo field = type.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        if (field != null) instance = field.GetValue(null);
        if (instance == null && typeof(UnityEngine.Object).IsAssignableFrom(type)) instance = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        // Overloads are tried in the order GetMethods gives, and the first with the right name
        // whose parameter count fits takes the call. A failing argument conversion throws rather
        // than moving on to the next overload.
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (m.Name != name || args.Length > ps.Length) continue;
            int required = 0;
            foreach (ParameterInfo p in ps) if (!p.IsOptional) required++;
            if (args.Length < required) continue;
            object[] values = new object[ps.Length];
            // Missing trailing arguments take their declared defaults. For a method (int a, int b
            // = 2) and args ["5"], required is 1 and values become [5, 2].
            for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            // The instance is checked only once a method matches. A static method therefore still
            // runs when no live object exists, and a missing object gives "no live" rather than
            // "no method".
            if (!m.IsStatic && instance == null) throw new ArgumentException("no live " + type.Name);
            object result = m.Invoke(m.IsStatic ? null : instance, values);
            // A method that returns IEnumerator is started as a coroutine on the instance, as a
            // button's wiring would run it, and prints nothing.
            if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)instance).StartCoroutine(routine);
            return result is System.Collections.IEnumerator ? null : result;
        }
        throw new ArgumentException("no method " + target + " taking " + args.Length + " arguments");
    }

    /// <summary>What a player's hand does to a control: moves a slider, picks an option, types a text, ticks a box.</summary>
    static void Set(GameObject go, string value)
    {
        // A control that is not interactable refuses the value, as it would refuse the player.
        if (go.GetComponent<Selectable>() is Selectable control && !control.IsInteractable()) throw new ArgumentException(go.name + " is not interactable");
        // The checks run in order, so an object with a Slider is always set as a slider. Sliders
        // parse with the invariant culture, dropdowns take the option index, and toggles take
        // "true" or "false" in any letter case.
        if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value);
        else if (go.GetComponent<InputField>() is InputField input) input.text = value;
        else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else throw new ArgumentException(go.name + " takes no value");
    }

    static object Convert(string arg, Type type)
    {
        // Each argument is converted by its parameter type: a GameObject by path through Find
        // (null when nothing matches), an enum by name.
        if (type == typeof(string)) return arg;
        if (type == typeof(GameObject)) return Find(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        // Program's own Convert hides System.Convert inside this class, so the library method is
        // named in full. The invariant culture makes "1.5" the same float everywhere.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>An object by its path of names from a scene root ("Canvas/Menu/Button").</summary>
    public static GameObject Find(string path)
    {
        // Only objects with no parent start a search, so the first part must be a root's name. The
        // first root that yields a match wins.
        string[] parts = path.Split('/');
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().ConvertAll())
        {
            if (go.transform.parent != null) continue;
            Transform found = Find(go.transform, parts, 0);
            if (found != null) return found.gameObject;
        }
        return null;
    }

    /// <summary>The first object down the path; where children share a name, each is tried.</summary>
    static Transform Find(Transform at, string[] parts, int index)
    {
        // The search is depth first and backtracks. For "A/B/C" where A has two children named B
        // and only the second holds C, the first B fails and the second one's C is returned.
        if (at.name != parts[index]) return null;
        if (index == parts.Length - 1) return at;
        foreach (Transform child in at)
        {
            Transform found = Find(child, parts, index + 1);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Lets the root scans walk game objects instead of transforms, one at a time.
    /// </summary>
    static IEnumerable<GameObject> ConvertAll(this Transform[] transforms)
    {
        foreach (Transform t in transforms) yield return t.gameObject;
    }

    /// <summary>The renderer's stand-in: every active text under the object, as "path: text" lines.</summary>
    public static string Show(GameObject root)
    {
        StringBuilder sb = new StringBuilder();
        List<GameObject> roots = new List<GameObject>();
        if (root != null) roots.Add(root);
        else foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().ConvertAll()) if (go.transform.parent == null) roots.Add(go);
        // Each path runs from the text's scene root, even when a root object was given. Line
        // breaks inside a text become " / ", so every text stays on one output line.
        foreach (GameObject r in roots)
            foreach (Text text in r.GetComponentsInChildren<Text>())
                if (Visible(text)) sb.Append(PathOf(text.transform)).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
        return sb.ToString();
    }

    /// <summary>A text the player would see: active, not blank, and not faded out by itself or a canvas group.</summary>
    static bool Visible(Text text)
    {
        // Only a zero or negative alpha hides a text, so one at alpha 0.3 is still listed. An
        // enabled CanvasGroup at zero alpha on the text's object or any ancestor hides it too; a
        // disabled group is ignored.
        if (!text.isActiveAndEnabled || text.text.Length == 0 || text.color.a <= 0f || text.crossFadeAlpha <= 0f) return false;
        foreach (CanvasGroup group in text.GetComponentsInParent<CanvasGroup>())
            if (group.enabled && group.alpha <= 0f) return false;
        return true;
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        // Names are prepended while walking up, which gives "Canvas/Menu/Title" for Title under
        // Menu under the root Canvas.
        for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
        return path;
    }
}
