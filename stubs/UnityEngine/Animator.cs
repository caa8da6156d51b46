// Stand-in for the Unity engine: Animator and Animation (state names and parameters kept; each clip is a nominal 1 s, nothing is animated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object { }
    public partial class AnimationClip : Object { public float length { get; set; } = 1; public bool legacy { get; set; } }

    public partial struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length => 1;
        public int shortNameHash => Animator.StringToHash(state ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + (state ?? ""));
        public bool loop => false;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
        public bool IsTag(string tag) => false;
    }

    public partial class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();
        [NonSerialized] bool listed;
        public string state { get; set; } = "";
        float time0;
        public Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Animator() { }
        void List() { if (!listed) { listed = true; all.Add(this); } }
        internal static void StepAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all) if (a.enabled && a.gameObject.activeInHierarchy) a.time0 += Time.deltaTime * a.speed;
        }
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { List(); state = stateName; time0 = float.IsInfinity(normalizedTime) || normalizedTime < 0 ? 0 : normalizedTime; }
        public void Play(int hash, int layer = -1, float normalizedTime = 0) => Play(hash.ToString(), layer, normalizedTime);
        public void CrossFade(string stateName, float transition, int layer = -1, float normalizedTime = 0) => Play(stateName, layer, normalizedTime);
        public void CrossFadeInFixedTime(string stateName, float transition, int layer = -1, float fixedTime = 0) => Play(stateName, layer, fixedTime);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { List(); parameters[id] = true; }
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public void SetBool(string name, bool v) => SetBool(StringToHash(name), v);
        public void SetBool(int id, bool v) { List(); parameters[id] = v; }
        public void SetFloat(string name, float v) => SetFloat(StringToHash(name), v);
        public void SetFloat(int id, float v) { List(); parameters[id] = v; }
        public void SetInteger(string name, int v) => SetInteger(StringToHash(name), v);
        public void SetInteger(int id, int v) { List(); parameters[id] = v; }
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0;
        public int GetInteger(string name) => parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { List(); return new AnimatorStateInfo { state = state, normalizedTime = time0 }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
        public bool IsInTransition(int layer) => false;
        public void Update(float dt) => time0 += dt * speed;
        public void Rebind() { state = ""; time0 = 0; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public partial class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public string current { get; private set; }
        public bool isPlaying => current != null;
        public bool Play() { current = clip?.name ?? ""; return true; }
        public bool Play(string name) { current = name; return true; }
        public void CrossFade(string name) => current = name;
        public void Stop() => current = null;
    }
}
