// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract partial class UnityEventBase { }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        /// <summary>
        /// Only listeners added by AddListener run; Unity also runs persistent ones.
        /// </summary>
        public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> c in calls.ToList()) c(a); }
    }
}
