// Stand-in for the Unity engine: Animator (state and parameters kept; each state is a nominal 1 s clip, nothing is animated).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length => 1;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    public partial class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();
        string state = "";
        float stateTime;
        Dictionary<string, string> exitTo = new Dictionary<string, string>();
        // "state:next" entries, as set in a view: at the end of its clip the state goes on to the next, e.g. exits=[fondle:idle]
        public string[] exits { set { foreach (string[] e in value.Select(e => e.Split(':'))) exitTo[e[0]] = e[1]; } }
        internal string State => state;
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed { get; set; } = 1;
        public Animator() { all.Add(this); }
        internal static void StepAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all)
            {
                if (a.gameObject == null || a.gameObject.asset || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.stateTime += Time.deltaTime * a.speed;
                if (a.stateTime >= 1 && a.exitTo.TryGetValue(a.state, out string next)) a.Play(next);
            }
        }
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; stateTime = normalizedTime; }
        public void SetBool(string name, bool v) => SetBool(StringToHash(name), v);
        public void SetBool(int id, bool v) => parameters[id] = v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = stateTime };
    }
}
