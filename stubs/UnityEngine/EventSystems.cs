// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, pointer event data, ExecuteEvents, EventTrigger) and EngineHost.Pointer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public partial class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub, unlike Unity, whose BaseEventData
        /// keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        static PointerEventData P(BaseEventData e) => (PointerEventData)e;
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter(P(e));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit(P(e));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown(P(e));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp(P(e));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick(P(e));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag(P(e));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag(P(e));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag(P(e));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, e) => h.OnDrop(P(e));

        static List<T> Handlers<T>(GameObject go) =>
            go == null || !go.activeInHierarchy ? new List<T>() : go.components.Where(h => h is T && (!(h is Behaviour b) || b.isActiveAndEnabled && !b.destroyed)).Cast<T>().ToList();
        // Runs the function on every enabled handler of T on the target; true if there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target);
            foreach (T h in hs)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return hs.Count > 0;
        }
        // Runs it on the first object from root upwards that handles T, and returns that object.
        internal static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            for (Transform t = root?.transform; t != null; t = t.parent) if (Execute(t.gameObject, eventData, functor)) return t.gameObject;
            return null;
        }
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root?.transform; t != null; t = t.parent) if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }
    }

    public abstract partial class UIBehaviour : MonoBehaviour { }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }
        /// <summary>
        /// The behaviour enabled last becomes current, and disabling it leaves current null even
        /// when another EventSystem is still enabled, unlike Unity, which keeps a list of the
        /// enabled systems and reports the first.
        /// </summary>
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    /// <summary>
    /// Only the pointer and drag kinds are defined in this stub, with Unity's numbers kept; Unity
    /// also defines kinds such as Scroll, Select, Submit and Cancel.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, BeginDrag = 13, EndDrag = 14 }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Serializable] public partial class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers { get; set; } = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToList()) if (e.eventID == id) e.callback?.Invoke(eventData);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;

    public static partial class EngineHost
    {
        static GameObject hovered, pressed;

        static PointerEventData Data(GameObject over) => new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = over } };

        // Moves the hover to target: exit for the old chain, enter for the new one (shared ancestors keep their hover).
        static bool Hover(GameObject target)
        {
            bool any = false;
            List<GameObject> oldChain = Chain(hovered), newChain = Chain(target);
            foreach (GameObject g in oldChain.Where(g => !newChain.Contains(g))) any |= ExecuteEvents.Execute(g, Data(target), ExecuteEvents.pointerExitHandler);
            hovered = target;
            foreach (GameObject g in newChain.Where(g => !oldChain.Contains(g))) any |= ExecuteEvents.Execute(g, Data(target), ExecuteEvents.pointerEnterHandler);
            return any;
        }
        static List<GameObject> Chain(GameObject g)
        {
            var r = new List<GameObject>();
            for (Transform t = g?.transform; t != null; t = t.parent) r.Add(t.gameObject);
            return r;
        }
        static bool Down(GameObject target)
        {
            GameObject p = ExecuteEvents.ExecuteHierarchy(target, Data(target), ExecuteEvents.pointerDownHandler);
            pressed = p ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return p != null;
        }
        static bool Up(GameObject target)
        {
            bool any = ExecuteEvents.Execute(pressed ?? target, Data(target), ExecuteEvents.pointerUpHandler);
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (click != null && (pressed == null || click == pressed)) any |= ExecuteEvents.Execute(click, Data(target), ExecuteEvents.pointerClickHandler);
            pressed = null;
            return any;
        }

        // Pointer events on a scene object, as the event system sends them: enter/exit move the hover; down/up hold
        // and release mouse button 0; click = enter (if needed) + down + up + click; drag = down, beginDrag, drag
        // over dragTo, enter dragTo, up, drop on dragTo, endDrag. True if any handler received an event.
        public static bool Pointer(string kind, GameObject target, GameObject dragTo = null)
        {
            switch (kind)
            {
                case "enter": return Hover(target);
                case "exit": return Hover(null);
                case "down": Input.Hold(KeyCode.Mouse0, true); return Down(target);
                case "up": Input.Hold(KeyCode.Mouse0, false); return Up(target);
                case "click":
                    {
                        Input.Press(KeyCode.Mouse0);
                        bool any = hovered != target && Hover(target);
                        any |= Down(target);
                        return Up(target) | any;
                    }
                case "drag":
                    {
                        Input.Press(KeyCode.Mouse0);
                        bool any = (hovered != target && Hover(target)) | Down(target);
                        GameObject drag = ExecuteEvents.ExecuteHierarchy(target, Data(target), ExecuteEvents.beginDragHandler) ?? ExecuteEvents.GetEventHandler<IDragHandler>(target);
                        if (drag != null) { any = true; ExecuteEvents.Execute(drag, Data(dragTo), ExecuteEvents.dragHandler); }
                        Hover(dragTo);
                        ExecuteEvents.Execute(pressed ?? target, Data(dragTo), ExecuteEvents.pointerUpHandler);
                        pressed = null;
                        any |= ExecuteEvents.ExecuteHierarchy(dragTo, Data(dragTo), ExecuteEvents.dropHandler) != null;
                        if (drag != null) ExecuteEvents.Execute(drag, Data(dragTo), ExecuteEvents.endDragHandler);
                        return any;
                    }
                default: throw new ArgumentException("unknown pointer event " + kind);
            }
        }
    }
}
