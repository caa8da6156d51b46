/*
 * Hides the base ChangeState with a public one that forwards unchanged, so other code can switch
 * states.
 */
using GameFramework.Fsm;

public class BaseFsmState<T> : FsmState<T> where T : class
{
    public new void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
    {
        base.ChangeState<TState>(fsm);
    }
}
