// Stand-in for the Unity engine's UI controls: Selectable, Button, Toggle, ToggleGroup, Slider,
// Scrollbar, InputField, Dropdown, ScrollRect and the layout groups. They hold their values and
// raise their UnityEvents as the engine does (a click on an interactable Button or Toggle).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        bool interactableValue = true;
        public Graphic targetGraphic;

        public bool interactable { get { return interactableValue; } set { interactableValue = value; } }

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable()
        {
            if (!interactableValue) return false;
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
            {
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        [System.NonSerialized] bool isPointerDown;

        /// <summary>Whether the pointer went down on this active, interactable control and is still held.</summary>
        protected bool IsPressed() { return IsActive() && IsInteractable() && isPointerDown; }

        public virtual void OnPointerDown(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = true; }

        public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }

        protected internal override void OnDisableMessage()
        {
            isPointerDown = false;
            base.OnDisableMessage();
        }

        /// <summary>
        /// Pointer enter and exit do nothing here. In Unity they update the control's highlighted
        /// state and its transition.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) { }

        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button fires onClick in this stub, while Unity's Button reacts only to the
        /// left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        ToggleGroup groupValue;
        bool isOnValue;

        public ToggleGroup group
        {
            get { return groupValue; }
            set { SetToggleGroup(value, true); }
        }

        /// <summary>As the engine does: only an active toggle is registered with its group.</summary>
        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            groupValue?.UnregisterToggle(this);
            if (setMemberValue) groupValue = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && isOnValue && IsActive()) newGroup.NotifyToggleOn(this);
        }

        public bool isOn { get { return isOnValue; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (isOnValue == value) return;
            isOnValue = value;
            // The last toggle on in a group that may not be all off turns back on, and still
            // reports its value (a click on the chosen toggle calls its listeners with true again).
            if (groupValue != null && groupValue.isActiveAndEnabled && IsActive() && (isOnValue || (!groupValue.AnyTogglesOn() && !groupValue.allowSwitchOff)))
            {
                isOnValue = true;
                groupValue.NotifyToggleOn(this, notify);
            }
            if (graphic != null) graphic.CrossFadeAlpha(isOnValue ? 1f : 0f, 0f, true);
            if (notify) onValueChanged.Invoke(isOnValue);
        }

        protected internal override void OnEnableMessage()
        {
            base.OnEnableMessage();
            SetToggleGroup(groupValue, false);
        }

        protected internal override void OnDisableMessage()
        {
            SetToggleGroup(null, false);
            base.OnDisableMessage();
        }

        /// <summary>
        /// As with Button, the pointer button is not checked here, unlike Unity, where only a left
        /// click flips the toggle.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }

        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

        /// <summary>
        /// A toggle that is not in the group is accepted here, whereas Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle || !t.isOn) continue;
                bool allow = allowSwitchOff;
                allowSwitchOff = true;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                allowSwitchOff = allow;
            }
        }

        public bool AnyTogglesOn() { foreach (Toggle t in toggles) if (t.isOn) return true; return false; }

        public void SetAllTogglesOff() { SetAllTogglesOff(true); }

        public void SetAllTogglesOff(bool sendCallback)
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in toggles.ToArray()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            allowSwitchOff = allow;
        }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public Direction direction;
        public RectTransform fillRect, handleRect;
        public bool wholeNumbers;
        float minValueField, maxValueField = 1f, valueField;

        public float minValue { get { return minValueField; } set { minValueField = value; Set(valueField, true); } }

        public float maxValue { get { return maxValueField; } set { maxValueField = value; Set(valueField, true); } }

        public float value { get { return valueField; } set { Set(value, true); } }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, minValueField, maxValueField);
            if (wholeNumbers) v = Mathf.Round(v);
            if (valueField == v) return;
            valueField = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public RectTransform handleRect;
        public float size = 0.2f;
        float valueField;
        public float value { get { return valueField; } set { float v = Mathf.Clamp01(value); if (v == valueField) return; valueField = v; onValueChanged.Invoke(v); } }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        string textValue = "";

        public string text
        {
            get { return textValue; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == textValue) return;
                textValue = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }

    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        Text caption;

        /// <summary>The label that shows the chosen option: the control's own child, as the engine's default dropdown has.</summary>
        public Text captionText
        {
            get
            {
                if (caption == null)
                {
                    GameObject label = new GameObject("Label", false);
                    label.transform.SetParentRaw(transform);
                    caption = label.AddComponent<Text>();
                }
                return caption;
            }
            set { caption = value; }
        }
        int valueField;

        public int value
        {
            get { return valueField; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == valueField) return;
                valueField = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// The value is stored without clamping to the options here, unlike Unity, which clamps it
        /// as the value setter does.
        /// </summary>
        public void SetValueWithoutNotify(int input) { valueField = input; RefreshShownValue(); }

        public void RefreshShownValue() { if (valueField < options.Count) captionText.text = options[valueField].text; }

        public void AddOptions(List<string> list) { foreach (string s in list) options.Add(new OptionData(s)); RefreshShownValue(); }

        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }

        public void ClearOptions() { options.Clear(); valueField = 0; }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content, viewport;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public bool horizontal = true, vertical = true;
        public Vector2 velocity;
        /// <summary>
        /// The normalized positions are plain fields here and move no content. Unity computes them
        /// from the content and viewport bounds and moves the content when they are set.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
        public float horizontalNormalizedPosition;
    }

    /// <summary>
    /// The layout groups in this stub do no layout, whereas in Unity they size and place their
    /// children.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour { }

    public class LayoutElement : UIBehaviour
    {
    }

}
