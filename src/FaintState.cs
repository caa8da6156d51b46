/*
 * Holds the owner in the faint animation until the faint avatar state is removed, then returns to
 * ActionState. A death event during the faint goes straight to DeathState.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class FaintState:BaseFsmState<XCharacter>
{
    public FaintState()
    {

    }
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);
        // Subscribed in OnInit rather than OnEnter, so these handlers exist for the state's whole
        // lifetime; OnDestroy removes them.
        SubscribeEvent((int)eActionEvent.RemoveAvatarState, OnRemoveAvatarState);

        SubscribeEvent((int)eActionEvent.Dead, OnDeath);
    }

    void OnDeath(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<DeathState>(fsm);
    }
    void OnRemoveAvatarState(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        // Removing any other avatar state keeps the owner fainted. userData must be a boxed int.
        if ((int)userData == (int)AvatarState.eFaint)
        {
            ChangeState<ActionState>(fsm);
        }
    }

    protected override void OnEnter(IFsm<XCharacter> fsm)
    {
        base.OnEnter(fsm);
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Faint), 1f, false);
    }

    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);

        UnsubscribeEvent((int)eActionEvent.RemoveAvatarState, OnRemoveAvatarState);
        UnsubscribeEvent((int)eActionEvent.Dead, OnDeath);
    }
}
