// Stand-in for the Unity engine's assets and services that the game only reads or sets: Debug,
// Application, Screen, Input, Cursor, Resources (blank placeholder sprites and clips, no image
// files), Sprite, Texture2D, TextAsset, Font, AudioClip, AudioSource, Camera, Canvas.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static Action<string> output = s => Console.Error.WriteLine(s);
        public static void Log(object message) { output("[log] " + message); }
        public static void LogWarning(object message) { output("[warning] " + message); }
        public static void LogException(Exception e) { output("[exception] " + e); }
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-saves");
        public static string version = "1.0";
        public static bool isPlaying = true;
        public static Action quitHandler;
        /// <summary>
        /// Quit only runs quitHandler when one is set, and does nothing otherwise, unlike Unity,
        /// which closes the player.
        /// </summary>
        public static void Quit() { quitHandler?.Invoke(); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen;
        public static Resolution[] resolutions = {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        /// <summary>
        /// The preferredRefreshRate argument is ignored here, unlike Unity, which passes it on to
        /// the display.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D current;
        /// <summary>
        /// The hotspot and cursorMode arguments are ignored, and only the texture is kept, unlike
        /// Unity, which uses them to place and draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    /// <summary>Keys and buttons held this frame; the host presses them through Press.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int downFrame = -1;
        static int scrollFrame = -1;
        public static Vector2 mouseScrollDelta;

        public static void Press(KeyCode key) { held.Add(key); down.Add(key); downFrame = Time.frameCount + 1; }

        /// <summary>Turns the mouse wheel for the next frame: up for a positive delta, down for a negative one.</summary>
        public static void Scroll(float delta) { mouseScrollDelta = new Vector2(0f, delta); scrollFrame = Time.frameCount + 1; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return downFrame == Time.frameCount && down.Contains(key); }

        /// <summary>
        /// This stub always returns false, unlike Unity, which reports real mouse-button presses.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }

        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? mouseScrollDelta.y : 0f; }

        internal static void EndFrame()
        {
            // Held keys are cleared along with pressed ones, so GetKey stays true only until the
            // frame after Press, unlike Unity, where it stays true for as long as the key is held.
            if (Time.frameCount >= downFrame) { down.Clear(); held.Clear(); }
            if (Time.frameCount >= scrollFrame) mouseScrollDelta = Vector2.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, LeftAlt = 308, RightAlt = 307,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Resources
    {
        /// <summary>How many blank sprites a sheet holds: enough for every index the data uses.</summary>
        public static int sheetSize = 128;
        static readonly Dictionary<string, Object[]> cache = new Dictionary<string, Object[]>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            Object[] all = LoadAll(path, type);
            // A path with no asset behind it still gives a blank object here, never null, unlike
            // Unity, which returns null for a missing asset.
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] typed = new T[all.Length];
            for (int i = 0; i < all.Length; i++) typed[i] = (T)all[i];
            return typed;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Sprite)); }

        public static Object[] LoadAll(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(Sprite);
            string key = type.Name + ":" + path;
            lock (cache)
            {
                if (cache.TryGetValue(key, out Object[] found)) return found;
                Object[] made = new Object[sheetSize];
                string baseName = path.Substring(path.LastIndexOf('/') + 1);
                for (int i = 0; i < made.Length; i++)
                {
                    made[i] = type == typeof(AudioClip) ? new AudioClip() : type == typeof(Texture2D) ? new Texture2D(1, 1) : type == typeof(TextAsset) ? new TextAsset("") : (Object)new Sprite();
                    made[i].name = baseName + "_" + i;
                }
                cache[key] = made;
                return made;
            }
        }

    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect is always 64 by 64, and each call to texture makes a new blank texture, unlike
        /// Unity, which returns the sprite's real rect and texture.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 64, 64); } }
        public Texture2D texture { get { return new Texture2D(64, 64); } }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active Camera is returned, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
    }
}
