// Stand-in for GameFramework's finite state machines: IFsm, FsmState and UnityGameFramework's FsmComponent.
using System;
using System.Collections.Generic;
using GameFramework.Fsm;
using UnityEngine;

namespace GameFramework.Fsm
{
    public delegate void FsmEventHandler<T>(IFsm<T> fsm, object sender, object userData) where T : class;

    public interface IFsm<T> where T : class
    {
        T Owner { get; }
        FsmState<T> CurrentState { get; }
        void Start<TState>() where TState : FsmState<T>;
        TState GetState<TState>() where TState : FsmState<T>;
        void FireEvent(object sender, int eventId, object userData = null);
        Variable GetData(string name);
        void SetData<TData>(string name, TData data) where TData : Variable;
        bool RemoveData(string name);
    }

    public abstract class FsmState<T> where T : class
    {
        private readonly Dictionary<int, FsmEventHandler<T>> m_EventHandlers = new Dictionary<int, FsmEventHandler<T>>();

        protected virtual void OnInit(IFsm<T> fsm) { }
        protected virtual void OnEnter(IFsm<T> fsm) { }
        protected virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { }
        protected virtual void OnLeave(IFsm<T> fsm, bool isShutdown) { }
        protected virtual void OnDestroy(IFsm<T> fsm) { m_EventHandlers.Clear(); }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ((Fsm<T>)fsm).ChangeState(typeof(TState));
        }

        protected void SubscribeEvent(int eventId, FsmEventHandler<T> eventHandler)
        {
            m_EventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handlers);
            m_EventHandlers[eventId] = handlers + eventHandler;
        }

        protected void UnsubscribeEvent(int eventId, FsmEventHandler<T> eventHandler)
        {
            if (m_EventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handlers)) m_EventHandlers[eventId] = handlers - eventHandler;
        }

        internal void Init(IFsm<T> fsm) => OnInit(fsm);
        internal void Enter(IFsm<T> fsm) => OnEnter(fsm);
        internal void Update(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) => OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        internal void Leave(IFsm<T> fsm, bool isShutdown) => OnLeave(fsm, isShutdown);
        internal void Destroy(IFsm<T> fsm) => OnDestroy(fsm);

        internal void OnEvent(IFsm<T> fsm, object sender, int eventId, object userData)
        {
            if (m_EventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handlers) && handlers != null) handlers(fsm, sender, userData);
        }
    }

    internal interface IFsmUpdate
    {
        string Name { get; }
        Type OwnerType { get; }
        void Update(float elapseSeconds, float realElapseSeconds);
        void Shutdown();
    }

    internal sealed class Fsm<T> : IFsm<T>, IFsmUpdate where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private readonly Dictionary<string, Variable> m_Datas = new Dictionary<string, Variable>();

        public Fsm(string name, T owner, FsmState<T>[] states)
        {
            Name = name;
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
                state.Init(this);
            }
        }

        public string Name { get; }
        public T Owner { get; }
        public Type OwnerType => typeof(T);
        public FsmState<T> CurrentState { get; private set; }

        public void Start<TState>() where TState : FsmState<T>
        {
            Start(typeof(TState));
        }

        /// <summary>
        /// Calling Start twice just enters the new state, while GameFramework throws when the
        /// machine is already running.
        /// </summary>
        internal void Start(Type stateType)
        {
            CurrentState = m_States[stateType];
            CurrentState.Enter(this);
        }

        public TState GetState<TState>() where TState : FsmState<T>
        {
            m_States.TryGetValue(typeof(TState), out FsmState<T> state);
            return (TState)state;
        }

        internal void ChangeState(Type stateType)
        {
            CurrentState.Leave(this, false);
            CurrentState = m_States[stateType];
            CurrentState.Enter(this);
        }

        public void FireEvent(object sender, int eventId, object userData = null)
        {
            // Before Start, CurrentState is null and this throws NullReferenceException, where
            // GameFramework throws its own exception for an invalid current state.
            CurrentState.OnEvent(this, sender, eventId, userData);
        }

        public Variable GetData(string name)
        {
            m_Datas.TryGetValue(name, out Variable data);
            return data;
        }

        public void SetData<TData>(string name, TData data) where TData : Variable
        {
            m_Datas[name] = data;
        }

        public bool RemoveData(string name)
        {
            return m_Datas.Remove(name);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState != null) CurrentState.Update(this, elapseSeconds, realElapseSeconds);
        }

        public void Shutdown()
        {
            if (CurrentState != null) CurrentState.Leave(this, true);
            foreach (FsmState<T> state in m_States.Values) state.Destroy(this);
            CurrentState = null;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class FsmComponent : GameFrameworkComponent
    {
        private readonly List<IFsmUpdate> m_Fsms = new List<IFsmUpdate>();

        public IFsm<T> CreateFsm<T>(T owner, params FsmState<T>[] states) where T : class
        {
            return CreateFsm(string.Empty, owner, states);
        }

        /// <summary>
        /// GameFramework throws when an FSM with the same owner type and name exists; this adds the
        /// duplicate, and GetFsm then finds the first one.
        /// </summary>
        public IFsm<T> CreateFsm<T>(string name, T owner, params FsmState<T>[] states) where T : class
        {
            Fsm<T> fsm = new Fsm<T>(name, owner, states);
            m_Fsms.Add(fsm);
            return fsm;
        }

        public IFsm<T> GetFsm<T>(string name = "") where T : class
        {
            return (IFsm<T>)m_Fsms.Find(f => f.OwnerType == typeof(T) && f.Name == name);
        }

        public bool HasFsm<T>(string name) where T : class
        {
            return GetFsm<T>(name) != null;
        }

        public bool DestroyFsm<T>(string name) where T : class
        {
            return DestroyFsm(GetFsm<T>(name));
        }

        public bool DestroyFsm<T>(IFsm<T> fsm) where T : class
        {
            if (!m_Fsms.Remove((IFsmUpdate)fsm)) return false;
            ((IFsmUpdate)fsm).Shutdown();
            return true;
        }

        private void Update()
        {
            foreach (IFsmUpdate fsm in m_Fsms.ToArray())
            {
                if (m_Fsms.Contains(fsm)) fsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }
}
