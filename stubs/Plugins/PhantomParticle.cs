// Stand-in for the PhantomParticle ("PP") particle plugin: effect, layers, node data and events (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

namespace PP
{
    public class PhantomParticle : MonoBehaviour
    {
        // Re-applies the layers' node data to the live particles; with nothing drawn there are none.
        public void InitializeNoMeshRecreate()
        {
        }
    }

    // A layer's node data is set up in the effect's prefab, which the view files do not carry,
    // so a layer holds one datum of each kind, made when first asked for.
    public class PPLayer : MonoBehaviour
    {
        readonly Dictionary<NodeModifierData.EType, NodeModifierData> modifiers = new Dictionary<NodeModifierData.EType, NodeModifierData>();
        readonly Dictionary<NodeInitializerData.EType, NodeInitializerData> initializers = new Dictionary<NodeInitializerData.EType, NodeInitializerData>();

        public NodeModifierData GetModifier(NodeModifierData.EType type)
        {
            if (!modifiers.TryGetValue(type, out var data)) modifiers[type] = data = new NodeModifierData();
            return data;
        }

        public NodeInitializerData GetInitializer(NodeInitializerData.EType type)
        {
            if (!initializers.TryGetValue(type, out var data)) initializers[type] = data = new NodeInitializerData();
            return data;
        }
    }

    public class NodeModifierData
    {
        public enum EType { UV }
        public Vector2 UVStart;
    }

    public class NodeInitializerData
    {
        public enum EType { Color }
        public DColor StartColor = new DColor();
    }

    public class DColor
    {
        public Color Color1 = Color.white;
    }

    public class PPNode
    {
    }

    public class EventData
    {
        public bool IsSoundLoop;
        public float StartTime, EndTime, Volume, Pitch;
        public AudioClip Clip;
    }

    public class PPEvent
    {
        protected EventData _eventData;

        public PPEvent(EventData data, PhantomParticle pp)
        {
            _eventData = data;
        }

        public virtual void OnInitialize()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }
    }

    public static class PPConfig
    {
        public static bool PlaySound = true;
    }
}
