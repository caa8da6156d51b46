/*
 * Idle state that waits for battle events. ReadyCombat leads to PreparationsState, StartAction to
 * ActionState, Bruise to HitState, a collision to CollideState and a faint to FaintState. The
 * three battle events are subscribed in OnEnter and removed in OnLeave, so they act only while the
 * owner is idle. The collision and faint handlers live from OnInit to OnDestroy.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class IdeState:BaseFsmState<XCharacter>
{
    public IdeState()
    {

    }
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);
        SubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);
        SubscribeEvent((int)eActionEvent.Collide, OnCollide);
    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);
        UnsubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);

        UnsubscribeEvent((int)eActionEvent.Collide, OnCollide);
    }
    void OnCollide(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<CollideState>(fsm);
        // Order matters here. After ChangeState, the fired event reaches CollideState's handler,
        // which stores the collide data as its chase target.
        fsm.FireEvent(this, (int)eActionEvent.OnCollideData, userData);
    }

    void OnAddAvatarState(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        if ((int)userData == (int)AvatarState.eFaint)
        {
            ChangeState<FaintState>(fsm);
        }
    }

    protected override void OnEnter(IFsm<XCharacter> fsm)
    {
        base.OnEnter(fsm);
        SubscribeEvent((int)eActionEvent.ReadyCombat, OnReadyCombat);
        SubscribeEvent((int)eActionEvent.StartAction, OnStartAction);
        SubscribeEvent((int)eActionEvent.Bruise, OnBruise);
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle), 1f, false);
    }

    private void OnBruise(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        // HitState reads bruiseid from the FSM data on entry, so that value must be set before
        // Bruise fires.
        ChangeState<HitState>(fsm);
    }
    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);

        UnsubscribeEvent((int)eActionEvent.ReadyCombat, OnReadyCombat);
        UnsubscribeEvent((int)eActionEvent.StartAction, OnStartAction);
        UnsubscribeEvent((int)eActionEvent.Bruise, OnBruise);
    }

    private void OnStartAction(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<ActionState>(fsm);
    }

    private void OnReadyCombat(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<PreparationsState>(fsm);
    }
}
