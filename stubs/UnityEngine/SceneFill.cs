// Stand-in for what a scene or prefab file holds: the engine fills a component's inspector fields
// from the file. Here every unset public or [SerializeField] field of an engine object type gets
// a new child object named after the field, carrying that component; arrays get the length, and
// their elements the names, that the host's scene table gives; prefab fields get an object kept
// out of the scene, with the components and children the table lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class SceneTable
    {
        /// <summary>"Class.field" (or "Class.*", or "*") → length of an array field.</summary>
        public readonly Dictionary<string, int> lengths = new Dictionary<string, int>();
        /// <summary>"Class.field" → element name format, {0} being the index ("Toggle,{0}").</summary>
        public readonly Dictionary<string, string> names = new Dictionary<string, string>();
        /// <summary>"Class.field" → a prefab's parts: "Toggle", "NameText/Text", "FaceMask/MianActorFace/ActorFace".</summary>
        public readonly Dictionary<string, string[]> prefabs = new Dictionary<string, string[]>();
        /// <summary>"Class.field" → the extra components and children of a scene object, as for prefabs.</summary>
        public readonly Dictionary<string, string[]> parts = new Dictionary<string, string[]>();
        /// <summary>"Class.field" → where its object stands: another field of the class, and a path below it ("window/Holder");
        /// an array under an array stands element by element (element i under element i).</summary>
        public readonly Dictionary<string, string> parents = new Dictionary<string, string>();
        /// <summary>"Class.field" → the wiring a scene file gives its object (a button's or toggle's
        /// listeners): called with the owning component and the object, or for a prefab with each clone.</summary>
        public readonly Dictionary<string, Action<Component, GameObject>> wiring = new Dictionary<string, Action<Component, GameObject>>();
        /// <summary>Resolves a component class name of the game or the engine.</summary>
        public Func<string, Type> findType = name => Type.GetType("UnityEngine." + name) ?? Type.GetType("UnityEngine.UI." + name);
    }

    public static class SceneFill
    {
        const int MaxDepth = 4;

        /// <summary>Builds a scene object with its components, fills their fields, then activates it (Awake runs).</summary>
        public static GameObject Build(string name, IEnumerable<Type> components, SceneTable table, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.activeSelfValue = false;
            if (parent != null) go.transform.SetParentRaw(parent);
            go.transform.ReplaceWith(typeof(RectTransform));
            List<Component> added = new List<Component>();
            foreach (Type t in components) added.Add(go.AttachComponent(t, false));
            foreach (Component c in added) Fill(c, table, 0);
            go.SetActive(true);
            return go;
        }

        /// <summary>Fills the unset inspector fields of a component as its scene file would.</summary>
        public static void Fill(Component c, SceneTable table, int depth)
        {
            if (depth > MaxDepth) return;
            HashSet<FieldInfo> done = new HashSet<FieldInfo>();
            foreach (FieldInfo f in InspectorFields(c.GetType())) FillField(c, f, table, depth, done);
        }

        static IEnumerable<FieldInfo> InspectorFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsInitOnly && f.GetCustomAttribute<NonSerializedAttribute>() == null)
                        yield return f;
        }

        static void FillField(Component c, FieldInfo f, SceneTable table, int depth, HashSet<FieldInfo> done)
        {
            if (!done.Add(f)) return;
            Type type = c.GetType();
            int length = Length(table, type, f);
            object current = f.GetValue(c);
            if (current != null && !(current is Array a0 && a0.Length == 0 && length > 0)) return;
            string key = type.Name + "." + f.Name;
            Transform owner = c.transform;
            Func<int, Transform> ownerOf = null;
            if (table.parents.TryGetValue(key, out string parentPath))
            {
                string[] path = parentPath.Split('/');
                foreach (FieldInfo pf in InspectorFields(type))
                    if (pf.Name == path[0]) FillField(c, pf, table, depth, done);
                object holder = type.GetField(path[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)?.GetValue(c);
                owner = (holder as GameObject)?.transform ?? (holder as Component)?.transform ?? owner;
                for (int i = 1; i < path.Length; i++) owner = Child(owner, path[i]);
                if (holder is Array holders) ownerOf = e =>
                {
                    object h = e < holders.Length ? holders.GetValue(e) : null;
                    Transform at = (h as GameObject)?.transform ?? (h as Component)?.transform ?? c.transform;
                    for (int i = 1; i < path.Length; i++) at = Child(at, path[i]);
                    return at;
                };
            }
            object value = Make(f.FieldType, f.Name, key, owner, table, depth, length, ownerOf);
            if (value != null) f.SetValue(c, value);
        }

        /// <summary>The component that declares the field named by key ("Class.field"), at or above the object.</summary>
        static Component OwnerOf(Transform at, string key)
        {
            string type = key.Substring(0, key.IndexOf('.'));
            for (Transform t = at; t != null; t = t.parentValue)
                foreach (Component c in t.gameObject.components)
                    for (Type ct = c.GetType(); ct != null; ct = ct.BaseType)
                        if (ct.Name == type) return c;
            return null;
        }

        static Transform Child(Transform at, string name)
        {
            Transform next = at.Find(name);
            if (next != null) return next;
            GameObject child = new GameObject(name, false);
            child.transform.SetParentRaw(at);
            return child.transform.ReplaceWith(typeof(RectTransform));
        }

        static void AddParts(GameObject go, string[] parts, SceneTable table, int depth)
        {
            foreach (string part in parts)
            {
                string[] path = part.Split('/');
                Transform at = go.transform;
                for (int i = 0; i < path.Length - 1; i++) at = Child(at, path[i]);
                Type type = table.findType(path[path.Length - 1]);
                if (type == null) throw new ArgumentException("No component type " + path[path.Length - 1] + " for " + go.name);
                if (at.gameObject.GetComponent(type) != null) continue;
                Component comp = typeof(Transform).IsAssignableFrom(type) ? at : at.gameObject.AttachComponent(type, false);
                if (comp.GetType().Assembly != typeof(Object).Assembly) Fill(comp, table, depth + 1);
            }
        }

        static int Length(SceneTable table, Type type, FieldInfo f)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (table.lengths.TryGetValue(t.Name + "." + f.Name, out int n)) return n;
                if (table.lengths.TryGetValue(t.Name + ".*", out n)) return n;
            }
            return table.lengths.TryGetValue("*", out int d) ? d : 0;
        }

        static object Make(Type ft, string name, string key, Transform owner, SceneTable table, int depth, int length, Func<int, Transform> ownerOf = null)
        {
            if (ft.IsArray && IsEngineObject(ft.GetElementType()))
            {
                Array array = Array.CreateInstance(ft.GetElementType(), length);
                string format = table.names.TryGetValue(key, out string fmt) ? fmt : name + ",{0}";
                for (int i = 0; i < length; i++) array.SetValue(MakeOne(ft.GetElementType(), string.Format(format, i), key, ownerOf?.Invoke(i) ?? owner, table, depth), i);
                return array;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsEngineObject(ft.GetGenericArguments()[0]))
                return Activator.CreateInstance(ft);
            if (IsEngineObject(ft)) return MakeOne(ft, name, key, owner, table, depth);
            return null;
        }

        static bool IsEngineObject(Type t) { return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract; }

        static Object MakeOne(Type t, string name, string key, Transform owner, SceneTable table, int depth)
        {
            if (t == typeof(GameObject) && table.prefabs.TryGetValue(key, out string[] parts))
            {
                GameObject prefab = MakePrefab(name, parts, table, depth);
                if (table.wiring.TryGetValue(key, out Action<Component, GameObject> wireClone)) prefab.onCloned = clone => wireClone(OwnerOf(owner, key), clone);
                return prefab;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = Child(owner, name).gameObject;
                if (table.parts.TryGetValue(key, out string[] extra)) AddParts(child, extra, table, depth);
                // The object carries its own component before its wiring runs, as in a scene file.
                Component comp = t == typeof(GameObject) ? null : typeof(Transform).IsAssignableFrom(t) ? child.transform : child.GetComponent(t) ?? child.AttachComponent(t, false);
                if (table.wiring.TryGetValue(key, out Action<Component, GameObject> wire)) wire(OwnerOf(owner, key), child);
                if (comp == null) return child;
                if (comp.GetType().Assembly != typeof(Object).Assembly) Fill(comp, table, depth + 1);
                return comp;
            }
            if (t == typeof(Sprite) || t == typeof(Font) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(TextAsset))
            {
                Object asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            if (t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
            return null;
        }

        /// <summary>A prefab: an object outside the scene whose components wake only in its clones.</summary>
        public static GameObject MakePrefab(string name, string[] parts, SceneTable table, int depth = 0)
        {
            GameObject prefab = new GameObject(name, false);
            prefab.transform.ReplaceWith(typeof(RectTransform));
            AddParts(prefab, parts, table, depth);
            return prefab;
        }
    }
}
