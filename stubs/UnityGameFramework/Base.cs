// Stand-in for UnityGameFramework's entry: GameEntry, the component base classes and UnityExtension.
using System.Collections.Generic;
using GameFramework.Localization;
using UnityEngine;

namespace GameFramework.ObjectPool { }
namespace GameFramework.Scene { }

namespace UnityGameFramework.Runtime
{
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component is T t && t != null) return t;
            }
            return null;
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            s_Components.Add(component);
        }
    }

    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        /// <summary>
        /// Nothing reads these fields here; in UnityGameFramework, setting RunInBackground or
        /// NeverSleep changes Unity's application settings.
        /// </summary>
        public bool EditorResourceMode;
        public Language EditorLanguage;
        public bool RunInBackground;
        public bool NeverSleep;
    }
}

// UnityGameFramework.Runtime.UnityExtension: src calls it from files that import only UnityEngine, so it lives there.
namespace UnityEngine
{
    public static class UnityExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static void AddPositionX(this Transform transform, float deltaValue) => transform.position += new Vector3(deltaValue, 0f, 0f);
        public static void AddPositionY(this Transform transform, float deltaValue) => transform.position += new Vector3(0f, deltaValue, 0f);
        public static void AddPositionZ(this Transform transform, float deltaValue) => transform.position += new Vector3(0f, 0f, deltaValue);
    }
}
