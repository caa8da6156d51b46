// Stand-in for the KBEngine client plugin: the app (entities, the player, login) and its link to the in-process server.
using System;
using System.Collections.Generic;

namespace KBEngine
{
    public interface IServerLink
    {
        void Login(string account, string password);
        void CreateAccount(string account, string password);
        void Call(int entityId, bool cell, string method, object[] args);
    }

    public class KBEngineApp
    {
        public static KBEngineApp app = new KBEngineApp();
        public static IServerLink server;

        public Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
        public int entity_id;
        readonly Queue<Action> received = new Queue<Action>();

        public KBEngineApp()
        {
            Event.registerIn("login", this, "login");
            Event.registerIn("createAccount", this, "createAccount");
        }

        /// <summary>
        /// The datas argument is ignored and the account goes straight to the in-process server
        /// link, where the KBEngine plugin sends the login to its login app over the network.
        /// </summary>
        public void login(string username, string password, byte[] datas) { server.Login(username, password); }

        public void createAccount(string username, string password, byte[] datas) { server.CreateAccount(username, password); }

        public Entity player() { return findEntity(entity_id); }

        public Entity findEntity(int entityID)
        {
            entities.TryGetValue(entityID, out Entity entity);
            return entity;
        }

        /// <summary>
        /// This stands in for handling server messages: it runs only the actions queued before the
        /// call, so anything queued while they run waits for the next call.
        /// </summary>
        public void process()
        {
            for (int n = received.Count; n > 0; n--) received.Dequeue()();
        }

        public void CreateEntity(string className, int id, bool isPlayer, Dictionary<string, object> properties)
        {
            received.Enqueue(() =>
            {
                Entity entity = (Entity)Activator.CreateInstance(typeof(Entity).Assembly.GetType(className));
                entity.id = id;
                foreach (var p in properties)
                {
                    if (p.Key == "position") entity.position = (UnityEngine.Vector3)p.Value;
                    else if (p.Key == "direction") entity.direction = (UnityEngine.Vector3)p.Value;
                    else entity.defpropertys[p.Key] = p.Value;
                }
                entities[id] = entity;
                if (isPlayer) entity_id = id;
                entity.__init__();
                Event.fireOut("onEnterWorld", entity);
            });
        }

        public void DestroyEntity(int id)
        {
            received.Enqueue(() =>
            {
                Entity entity = findEntity(id);
                entities.Remove(id);
                Event.fireOut("onLeaveWorld", entity);
                entity.onDestroy();
            });
        }

        public void CallEntity(int id, string method, params object[] args)
        {
            received.Enqueue(() => Event.Invoke(findEntity(id), method, args));
        }

        public void SetProperty(int id, string name, object value)
        {
            received.Enqueue(() =>
            {
                Entity entity = findEntity(id);
                entity.defpropertys.TryGetValue(name, out object old);
                entity.defpropertys[name] = value;
                if (entity.GetType().GetMethod("set_" + name) != null) Event.Invoke(entity, "set_" + name, new[] { old });
            });
        }
    }
}
