// Stand-in for UnityGameFramework's event system: EventComponent, GameEventArgs and the framework's own event args.
using System;
using System.Collections.Generic;
using GameFramework.Event;

namespace GameFramework.Event
{
    public abstract class GameEventArgs
    {
        public abstract int Id { get; }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, EventHandler<GameEventArgs>> m_Handlers = new Dictionary<int, EventHandler<GameEventArgs>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        /// <summary>
        /// Subscribing the same handler twice makes it run twice here, while UnityGameFramework's
        /// default event pool throws on a duplicate handler.
        /// </summary>
        public void Subscribe(EventId id, EventHandler<GameEventArgs> handler)
        {
            m_Handlers.TryGetValue((int)id, out EventHandler<GameEventArgs> handlers);
            m_Handlers[(int)id] = handlers + handler;
        }

        public void Unsubscribe(EventId id, EventHandler<GameEventArgs> handler)
        {
            if (m_Handlers.TryGetValue((int)id, out EventHandler<GameEventArgs> handlers)) m_Handlers[(int)id] = handlers - handler;
        }

        public void Fire(object sender, GameEventArgs e)
        {
            lock (m_Events) m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
        }

        /// <summary>
        /// Private here; UnityGameFramework's EventComponent exposes FireNow publicly for immediate
        /// dispatch.
        /// </summary>
        private void FireNow(object sender, GameEventArgs e)
        {
            if (m_Handlers.TryGetValue(e.Id, out EventHandler<GameEventArgs> handlers) && handlers != null) handlers(sender, e);
        }

        private void Update()
        {
            while (true)
            {
                KeyValuePair<object, GameEventArgs> e;
                lock (m_Events)
                {
                    if (m_Events.Count == 0) return;
                    e = m_Events.Dequeue();
                }
                FireNow(e.Key, e.Value);
            }
        }
    }

    /// <summary>
    /// Ids come from EventId values, not from hash codes of the args types as in
    /// UnityGameFramework, and these args carry only a few of its fields; the resource update args,
    /// for instance, have no asset name or error message.
    /// </summary>
    public sealed class LoadDataTableSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadDataTableSuccess; public string DataTableName { get; set; } public object UserData { get; set; } }
    public sealed class LoadDataTableFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadDataTableFailure; public string DataTableName { get; set; } public string ErrorMessage { get; set; } public object UserData { get; set; } }
    public sealed class LoadDictionarySuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadDictionarySuccess; public string DictionaryName { get; set; } public object UserData { get; set; } }
    public sealed class LoadDictionaryFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadDictionaryFailure; public string DictionaryName { get; set; } public string ErrorMessage { get; set; } public object UserData { get; set; } }
    public sealed class LoadSceneSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadSceneSuccess; public string SceneAssetName { get; set; } }
    public sealed class LoadSceneFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.LoadSceneFailure; public string SceneAssetName { get; set; } }
    public sealed class UnloadSceneSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.UnloadSceneSuccess; }
    public sealed class ShowEntitySuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.ShowEntitySuccess; public Entity Entity { get; set; } }
    public sealed class HideEntityCompleteEventArgs : GameEventArgs { public override int Id => (int)EventId.HideEntityComplete; }
    public sealed class WebRequestSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.WebRequestSuccess; }
    public sealed class WebRequestFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.WebRequestFailure; }
    public sealed class ResourceInitCompleteEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceInitComplete; }
    public sealed class VersionListUpdateSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.VersionListUpdateSuccess; }
    public sealed class VersionListUpdateFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.VersionListUpdateFailure; }
    public sealed class ResourceCheckCompleteEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceCheckComplete; public int UpdateCount { get; set; } }
    public sealed class ResourceUpdateStartEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceUpdateStart; public string DownloadPath { get; set; } public string DownloadUri { get; set; } }
    public sealed class ResourceUpdateChangedEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceUpdateChanged; }
    public sealed class ResourceUpdateSuccessEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceUpdateSuccess; }
    public sealed class ResourceUpdateFailureEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceUpdateFailure; }
    public sealed class ResourceUpdateAllCompleteEventArgs : GameEventArgs { public override int Id => (int)EventId.ResourceUpdateAllComplete; }
}
