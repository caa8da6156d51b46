// Stand-in for the KBEngine client plugin: the entity base class (defined properties, calls up to the server's base and cell parts).
using System.Collections.Generic;
using UnityEngine;

namespace KBEngine
{
    public class Entity
    {
        public int id;
        public Vector3 position = Vector3.zero;
        public Vector3 direction = Vector3.zero;
        public object renderObj;
        public Dictionary<string, object> defpropertys = new Dictionary<string, object>();

        public virtual void __init__() { }

        public virtual void onDestroy() { }

        public bool isPlayer() { return id == KBEngineApp.app.entity_id; }

        public object getDefinedProperty(string name)
        {
            defpropertys.TryGetValue(name, out object v);
            return v;
        }

        public void baseCall(string methodname, params object[] arguments) { KBEngineApp.server.Call(id, false, methodname, arguments); }

        public void cellCall(string methodname, params object[] arguments) { KBEngineApp.server.Call(id, true, methodname, arguments); }
    }
}
