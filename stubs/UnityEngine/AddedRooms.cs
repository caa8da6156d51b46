// Stand-in for the Unity engine: an EventTrigger's entries set in a scene (an event calls a method on its own object or on one at a path from the scene root).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine.EventSystems
{
    public partial class EventTrigger
    {
        // "Event:Method" or "Event:root/path/object:Method", as set in a view, e.g. entries=[PointerClick:3d_ui/move_05/point:Move]
        public string[] entries
        {
            set
            {
                foreach (string[] e in value.Select(e => e.Split(':')))
                {
                    GameObject target = e.Length > 2 ? transform.root.Find(e[1].Substring(e[1].IndexOf('/') + 1)).gameObject : gameObject;
                    var entry = new Entry { eventID = Enum.Parse<EventTriggerType>(e[0]) };
                    entry.callback.AddListener(d =>
                    {
                        foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
                            m.GetType().GetMethod(e[^1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(m, null);
                    });
                    triggers.Add(entry);
                }
            }
        }
    }
}
