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
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public partial class AbstractEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
        public virtual void Reset() => used = false;
    }
    public partial class BaseEventData : AbstractEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public BaseInputModule currentInputModule => system?.currentInputModule;
        public GameObject selectedObject { get => system?.currentSelectedGameObject; set => system?.SetSelectedGameObject(value); }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public Vector3 worldPosition, worldNormal;
        public Vector2 screenPosition;
        public int index, depth, sortingLayer, sortingOrder;
        public bool isValid => gameObject != null;
        public void Clear() => this = default;
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        GameObject press;
        public GameObject pointerPress { get => press; set { if (press != value) { lastPress = press; press = value; } } }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera enterEventCamera => pointerCurrentRaycast.module?.eventCamera;
        public Camera pressEventCamera => pointerPressRaycast.module?.eventCamera;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0;
    }

    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static T ValidateEventData<T>(BaseEventData data) where T : class => data as T ?? throw new ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e));
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, e) => h.OnSubmit(e);

        static IEnumerable<T> Handlers<T>(GameObject go) where T : IEventSystemHandler =>
            go == null || !go.activeInHierarchy ? Enumerable.Empty<T>() : go.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled && !b.destroyed);
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target).ToList();
            foreach (T h in hs)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return hs.Count > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root?.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Any();
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root?.transform; t != null; t = t.parent) if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 5;
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        public bool alreadySelecting => false;
        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }
        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData data)
        {
            if (selected == currentSelectedGameObject) return;
            ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }
        public bool IsPointerOverGameObject() => EngineHost.hovered != null;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in Object.FindObjectsOfType<BaseRaycaster>()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }
    }

    public abstract partial class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public virtual int sortOrderPriority => int.MinValue;
        public virtual int renderOrderPriority => int.MinValue;
    }
    public partial class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera c = eventCamera; if (c == null) return;
            foreach (RaycastHit h in Physics.RaycastAll(c.ScreenPointToRay(eventData.position), c.farClipPlane))
                resultAppendList.Add(new RaycastResult { gameObject = h.collider.gameObject, module = this, distance = h.distance, worldPosition = h.point, worldNormal = h.normal, screenPosition = eventData.position });
        }
    }

    public abstract partial class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public virtual void Process() { }
        public virtual bool IsModuleSupported() => true;
        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsPointerOverGameObject(int pointerId) => false;
    }
    public partial class PointerInputModule : BaseInputModule { }
    public partial class StandaloneInputModule : PointerInputModule { }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16 }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [Serializable] public partial class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers { get; set; } = new List<Entry>();
        public List<Entry> delegates { get => triggers; set => triggers = value; }
        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToList()) if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Execute(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
        public virtual void OnScroll(PointerEventData eventData) => Execute(EventTriggerType.Scroll, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Execute(EventTriggerType.Submit, eventData);
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;

    public static partial class EngineHost
    {
        internal static GameObject hovered;
        static GameObject pressed;

        static PointerEventData Data(GameObject over) => new PointerEventData(EventSystem.current)
        {
            position = Input.mousePosition, pointerEnter = hovered, pointerPress = pressed, eligibleForClick = pressed != null,
            pointerCurrentRaycast = new RaycastResult { gameObject = over, distance = over == null || Camera.main == null ? 0 : Vector3.Distance(Camera.main.transform.position, over.transform.position), worldPosition = over == null ? Vector3.zero : over.transform.position },
        };

        // Moves the hover to target: exit for the old chain, enter for the new one (shared ancestors keep their hover).
        static bool Hover(GameObject target)
        {
            bool any = false;
            var oldChain = Chain(hovered); var newChain = Chain(target);
            foreach (GameObject g in oldChain.Where(g => !newChain.Contains(g))) any |= ExecuteEvents.Execute(g, Data(target), ExecuteEvents.pointerExitHandler);
            GameObject before = hovered; hovered = target;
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
            PointerEventData d = Data(target);
            GameObject p = ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.pointerDownHandler);
            pressed = p ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return p != null;
        }
        static bool Up(GameObject target)
        {
            PointerEventData d = Data(target);
            GameObject p = pressed ?? target; bool any = ExecuteEvents.Execute(p, d, ExecuteEvents.pointerUpHandler);
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (click != null && (pressed == null || click == pressed)) { d.clickCount = 1; d.clickTime = Time.unscaledTime; any |= ExecuteEvents.Execute(click, d, ExecuteEvents.pointerClickHandler); }
            pressed = null;
            return any;
        }

        // Pointer events on a scene object: click, enter, exit, down, up, drag (target dragged onto dragTo).
        public static bool Pointer(string kind, GameObject target, GameObject dragTo = null)
        {
            switch (kind)
            {
                case "enter": return Hover(target);
                case "exit": { bool any = Hover(null); return any; }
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
                        bool any = hovered != target && Hover(target);
                        any |= Down(target);
                        PointerEventData d = Data(target);
                        ExecuteEvents.Execute(target, d, ExecuteEvents.initializePotentialDrag);
                        GameObject drag = ExecuteEvents.ExecuteHierarchy(target, d, ExecuteEvents.beginDragHandler) ?? ExecuteEvents.GetEventHandler<IDragHandler>(target);
                        any |= drag != null;
                        if (drag != null) { d = Data(dragTo); d.pointerDrag = drag; d.dragging = true; ExecuteEvents.Execute(drag, d, ExecuteEvents.dragHandler); }
                        Hover(dragTo);
                        d = Data(dragTo); d.pointerDrag = drag; d.dragging = true;
                        ExecuteEvents.Execute(pressed ?? target, d, ExecuteEvents.pointerUpHandler);
                        pressed = null;
                        any |= ExecuteEvents.ExecuteHierarchy(dragTo, d, ExecuteEvents.dropHandler) != null;
                        if (drag != null) ExecuteEvents.Execute(drag, d, ExecuteEvents.endDragHandler);
                        return any;
                    }
                default: throw new ArgumentException("unknown pointer event " + kind);
            }
        }
    }
}
