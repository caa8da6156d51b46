// Stand-in for the Unity engine: animation events (a clip's event calls its method on the Animator's object when the clip passes its time).
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Animator
    {
        (string state, float time, string method)[] clipEvents;
        string lastState;
        float lastTime;

        // "state:time:Method" entries, as set in a view, e.g. events=[open:0.5:Open]
        public string[] events
        {
            set
            {
                clipEvents = value.Select(e => e.Split(':')).Select(e => (e[0], float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture), e[2])).ToArray();
                EngineHost.OnFrame += FireEvents;
            }
        }

        void FireEvents()
        {
            if (destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
            float from = state == lastState ? lastTime : -1;
            lastState = state;
            lastTime = stateTime;
            foreach (var e in clipEvents.Where(e => e.state == state && from < e.time && stateTime >= e.time))
                foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
                    m.GetType().GetMethod(e.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(m, null);
        }
    }
}
