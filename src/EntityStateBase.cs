/*
 * Base state for entity controllers that lets a caller hand parameters to the next state's OnEnter
 * through one shared static field.
 */
using GameFramework.Fsm;
using UnityGameFramework.Runtime;

public class EntityStateBase : FsmState<EntityController>
{
    protected static object[] m_Parms;
    /// <summary>
    /// m_Parms is static and set only around ChangeState, so the target state must read it during
    /// OnEnter; afterwards it is null again.
    /// </summary>
    public virtual void ChangeStateByTstate<TState>(IFsm<EntityController> fsm, params object[] parms) where TState : EntityStateBase
    {
        m_Parms = parms;
        ChangeState<TState>(fsm);
        m_Parms = null;
    }
}
