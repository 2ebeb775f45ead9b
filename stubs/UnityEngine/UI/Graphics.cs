// Stand-in for the Unity engine's UI graphics: Graphic, Text, Image, RawImage, Mask and CanvasGroup
// hold their values (no rendering); CrossFadeAlpha runs on the simulated clock.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        float canvasAlpha = 1f;
        float fadeFrom, fadeTo = 1f, fadeStart, fadeLength;
        bool fading;
        static readonly List<Graphic> fadingGraphics = new List<Graphic>();
        static bool hooked;

        public RectTransform rectTransform { get { return transform as RectTransform ?? (RectTransform)transform.ReplaceWith(typeof(RectTransform)); } }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// <summary>The alpha that CrossFadeAlpha leaves on the canvas renderer.</summary>
        public float crossFadeAlpha { get { return canvasAlpha; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (duration <= 0f) { canvasAlpha = alpha; fading = false; return; }
            fadeFrom = canvasAlpha; fadeTo = alpha; fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time; fadeLength = duration;
            fadeIgnoresTimeScale = ignoreTimeScale;
            fading = true;
            if (!fadingGraphics.Contains(this)) fadingGraphics.Add(this);
            if (!hooked) { hooked = true; Engine.FrameHooks += UpdateFades; }
        }

        bool fadeIgnoresTimeScale;

        static void UpdateFades()
        {
            foreach (Graphic g in fadingGraphics.ToArray())
            {
                if (!g || !g.fading) { fadingGraphics.Remove(g); continue; }
                float t = ((g.fadeIgnoresTimeScale ? Time.unscaledTime : Time.time) - g.fadeStart) / g.fadeLength;
                g.canvasAlpha = Mathf.Lerp(g.fadeFrom, g.fadeTo, t);
                if (t >= 1f) { g.fading = false; fadingGraphics.Remove(g); }
            }
        }

    }

    public class MaskableGraphic : Graphic
    {
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Text : MaskableGraphic
    {
        string textValue = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public float lineSpacing = 1f;

        public virtual string text { get { return textValue; } set { textValue = value ?? ""; } }

        /// <summary>
        /// Width and height follow a fixed rule here, characters or lines times font size, whereas
        /// Unity measures the text with its font.
        /// </summary>
        public float preferredWidth { get { return textValue.Length * fontSize; } }

        public float preferredHeight { get { return (textValue.Split('\n').Length) * fontSize * lineSpacing; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type;
        float fillAmountValue = 1f;

        public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    /// <summary>
    /// Mask has no behaviour in this stub. In Unity it clips its children's graphics to its own
    /// shape.
    /// </summary>
    public class Mask : UIBehaviour
    {
    }

    public class RectMask2D : UIBehaviour { }

    public class Outline : UIBehaviour
    {
    }

    public class Shadow : Outline { }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups;
        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
    }

    public class CanvasRenderer : Component
    {
        public float alpha = 1f;
    }
}
