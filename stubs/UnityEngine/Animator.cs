// Stand-in for the Unity engine: Animator (the state played is kept; each state is a nominal 1 s clip, nothing is animated).
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string state;
        public float length => 1;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    public partial class Animator : Behaviour
    {
        string state = "";
        public float speed { get; set; } = 1;
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }
        public void SetBool(string name, bool v) { }
        public void SetBool(int id, bool v) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }
}
