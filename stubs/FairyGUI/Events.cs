// Stand-in for FairyGUI: event dispatching (EventDispatcher, EventListener, EventContext).
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public EventDispatcher sender;
        public string type;
        public object data;
        internal bool prevented;
        public void PreventDefault() { prevented = true; }
    }

    public class EventDispatcher
    {
        class Bridge { public EventCallback0 c0; public EventCallback1 c1; }
        Dictionary<string, Bridge> bridges = new Dictionary<string, Bridge>();

        Bridge Get(string type)
        {
            if (!bridges.TryGetValue(type, out var b)) bridges[type] = b = new Bridge();
            return b;
        }

        public void AddEventListener(string type, EventCallback0 callback) { var b = Get(type); b.c0 -= callback; b.c0 += callback; }
        public void AddEventListener(string type, EventCallback1 callback) { var b = Get(type); b.c1 -= callback; b.c1 += callback; }
        /// <summary>
        /// Only the EventCallback1 overload exists in this stub; FairyGUI can also remove a single
        /// EventCallback0 listener.
        /// </summary>
        public void RemoveEventListener(string type, EventCallback1 callback) { Get(type).c1 -= callback; }
        public void RemoveEventListeners(string type) { bridges.Remove(type); }
        public void RemoveEventListeners() { bridges.Clear(); }

        public bool DispatchEvent(string type, object data = null) => Dispatch(new EventContext { type = type, data = data });

        internal bool Dispatch(EventContext context)
        {
            context.sender = this;
            if (bridges.TryGetValue(context.type, out var b))
            {
                b.c1?.Invoke(context);
                b.c0?.Invoke();
            }
            return context.prevented;
        }
    }

    public class EventListener
    {
        EventDispatcher owner;
        public string type { get; private set; }

        public EventListener(EventDispatcher owner, string type) { this.owner = owner; this.type = type; }

        public void Add(EventCallback0 callback) => owner.AddEventListener(type, callback);
        public void Add(EventCallback1 callback) => owner.AddEventListener(type, callback);
        public void Remove(EventCallback1 callback) => owner.RemoveEventListener(type, callback);
        public void Set(EventCallback0 callback) { Clear(); Add(callback); }
        public void Clear() => owner.RemoveEventListeners(type);
        public bool Call() => owner.DispatchEvent(type);
        public bool Call(object data) => owner.DispatchEvent(type, data);
    }
}
