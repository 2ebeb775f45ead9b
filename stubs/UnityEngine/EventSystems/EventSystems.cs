// Stand-in for the Unity engine's EventSystems: pointer event data and the handler interfaces.
// ExecuteEvents.Click sends a pointer click to an object's Button/Toggle and its handlers, as a
// click of the mouse would.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
    }

    public static class ExecuteEvents
    {
        /// <summary>A pointer click on the object: down, up, then click, to every handler it carries.</summary>
        public static void Click(GameObject target)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerPress = target, pointerEnter = target, rawPointerPress = target };
            foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerClick(data);
        }

        /// <summary>The pointer moves onto (true) or off (false) the object: its active handlers hear it.</summary>
        public static void Hover(GameObject target, bool enter)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerEnter = target };
            if (enter) foreach (IPointerEnterHandler h in target.GetComponents<IPointerEnterHandler>()) { if (((Behaviour)h).isActiveAndEnabled) h.OnPointerEnter(data); }
            else foreach (IPointerExitHandler h in target.GetComponents<IPointerExitHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerExit(data);
        }

        /// <summary>
        /// The pointer moves from one object to another (either may be null): the objects it leaves,
        /// from the one it stood on up to the parent both share, hear the exit; then those it enters,
        /// from the one it now stands on up to that parent.
        /// </summary>
        public static void MovePointer(GameObject from, GameObject to)
        {
            HashSet<Transform> under = new HashSet<Transform>();
            for (Transform t = to != null ? to.transform : null; t != null; t = t.parent) under.Add(t);
            Transform shared = null;
            for (Transform t = from != null ? from.transform : null; t != null && shared == null; t = t.parent)
                if (under.Contains(t)) shared = t;
                else Hover(t.gameObject, false);
            for (Transform t = to != null ? to.transform : null; t != null && t != shared; t = t.parent) Hover(t.gameObject, true);
        }

        /// <summary>Drags the object onto a drop target: begin, drag, drop on the target, end.</summary>
        public static void DragTo(GameObject dragged, GameObject target)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerDrag = dragged, pointerPress = dragged, dragging = true };
            foreach (IBeginDragHandler h in dragged.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (IDragHandler h in dragged.GetComponents<IDragHandler>()) h.OnDrag(data);
            data.pointerEnter = target;
            foreach (IDropHandler h in target.GetComponents<IDropHandler>()) h.OnDrop(data);
            foreach (IEndDragHandler h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }
    }
}
