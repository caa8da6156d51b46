// Stand-in for UnityGameFramework's entities: EntityComponent, Entity and EntityLogic (an entity's GameObject is built from its asset file).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityGameFramework.Runtime
{
    public sealed class EntityComponent : GameFrameworkComponent
    {
        private sealed class EntityToShow
        {
            public int Id;
            public Type LogicType;
            public string AssetName;
            public object UserData;
        }

        private readonly Dictionary<int, Entity> m_Entities = new Dictionary<int, Entity>();
        private readonly List<EntityToShow> m_EntitiesToShow = new List<EntityToShow>();
        private readonly HashSet<string> m_EntityGroups = new HashSet<string>();

        public bool HasEntityGroup(string entityGroupName) => m_EntityGroups.Contains(entityGroupName);

        public string GetEntityGroup(string entityGroupName) => HasEntityGroup(entityGroupName) ? entityGroupName : null;

        /// <summary>
        /// Only records the name and ignores the pool settings, unlike UnityGameFramework, which
        /// builds a pooled entity group.
        /// </summary>
        public bool AddEntityGroup(string entityGroupName, float instanceAutoReleaseInterval, int instanceCapacity, float instanceExpireTime, int instancePriority = 0)
        {
            return m_EntityGroups.Add(entityGroupName);
        }

        public bool HasEntity(int entityId) => m_Entities.ContainsKey(entityId);

        public Entity GetEntity(int entityId)
        {
            m_Entities.TryGetValue(entityId, out Entity entity);
            return entity;
        }

        public void ShowEntity<T>(int entityId, string entityAssetName, string entityGroupName, object userData = null) where T : EntityLogic
        {
            ShowEntity(entityId, typeof(T), entityAssetName, entityGroupName, userData);
        }

        public void ShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            if (HasEntity(entityId) || m_EntitiesToShow.Exists(e => e.Id == entityId)) throw new InvalidOperationException(string.Format("Entity id '{0}' is already exist.", entityId));
            // An unknown group is quietly created here, whereas UnityGameFramework's ShowEntity
            // throws for a group that was never added.
            m_EntityGroups.Add(entityGroupName);
            m_EntitiesToShow.Add(new EntityToShow { Id = entityId, LogicType = entityLogicType, AssetName = entityAssetName, UserData = userData });
        }

        public void HideEntity(Entity entity)
        {
            HideEntity(entity.Id);
        }

        public void HideEntity(int entityId)
        {
            if (m_EntitiesToShow.RemoveAll(e => e.Id == entityId) > 0) return;
            Entity entity = m_Entities[entityId];
            foreach (Entity child in entity.Children.ToArray()) HideEntity(child.Id);
            if (entity.Parent != null) DetachEntity(entityId);
            m_Entities.Remove(entityId);
            entity.Logic.OnHide(null);
            // The instance is destroyed instead of being returned to a pool as UnityGameFramework
            // does, so every show builds a fresh GameObject and runs OnInit again.
            Object.Destroy(entity.gameObject);
            GameEntry.GetComponent<EventComponent>().Fire(this, new HideEntityCompleteEventArgs());
        }

        public void HideAllEntities()
        {
            m_EntitiesToShow.Clear();
            foreach (int entityId in new List<int>(m_Entities.Keys))
            {
                if (m_Entities.ContainsKey(entityId)) HideEntity(entityId);
            }
        }

        public void AttachEntity(int childEntityId, int parentEntityId)
        {
            Entity child = m_Entities[childEntityId], parent = m_Entities[parentEntityId];
            child.Parent = parent;
            parent.Children.Add(child);
            child.Logic.OnAttachTo(parent.Logic, parent.transform, null);
            parent.Logic.OnAttached(child.Logic, parent.transform, null);
        }

        private void DetachEntity(int childEntityId)
        {
            Entity child = m_Entities[childEntityId], parent = child.Parent;
            child.Parent = null;
            parent.Children.Remove(child);
            child.Logic.OnDetachFrom(parent.Logic, null);
            parent.Logic.OnDetached(child.Logic, null);
        }

        private void Update()
        {
            foreach (EntityToShow toShow in m_EntitiesToShow.ToArray())
            {
                if (!m_EntitiesToShow.Remove(toShow)) continue;
                // The asset is loaded at once through ViewFile on this component's next Update,
                // not through UnityGameFramework's resource system.
                GameObject gameObject = (GameObject)Object.Instantiate(ViewFile.LoadAsset(toShow.AssetName, typeof(GameObject)), transform);
                Entity entity = gameObject.AddComponent<Entity>();
                entity.Id = toShow.Id;
                entity.Logic = (EntityLogic)(gameObject.GetComponent(toShow.LogicType) ?? gameObject.AddComponent(toShow.LogicType));
                m_Entities.Add(entity.Id, entity);
                entity.Logic.OnInit(toShow.UserData);
                entity.Logic.OnShow(toShow.UserData);
                GameEntry.GetComponent<EventComponent>().Fire(this, new ShowEntitySuccessEventArgs { Entity = entity });
            }
            foreach (Entity entity in new List<Entity>(m_Entities.Values))
            {
                if (GetEntity(entity.Id) == entity) entity.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }

    public sealed class Entity : MonoBehaviour
    {
        internal Entity Parent;
        internal readonly List<Entity> Children = new List<Entity>();

        public int Id { get; internal set; }
        public EntityLogic Logic { get; internal set; }
    }

    public abstract class EntityLogic : MonoBehaviour
    {
        private Transform m_OriginalTransform;

        public Entity Entity { get; private set; }

        protected internal virtual void OnInit(object userData)
        {
            Entity = GetComponent<Entity>();
            m_OriginalTransform = transform.parent;
        }

        protected internal virtual void OnShow(object userData)
        {
            gameObject.SetActive(true);
        }

        protected internal virtual void OnHide(object userData)
        {
            gameObject.SetActive(false);
        }

        protected internal virtual void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData) { }
        protected internal virtual void OnDetached(EntityLogic childEntity, object userData) { }

        protected internal virtual void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            transform.SetParent(parentTransform);
        }

        protected internal virtual void OnDetachFrom(EntityLogic parentEntity, object userData)
        {
            transform.SetParent(m_OriginalTransform);
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }
    }
}
