/*
 * Chases a target character after a collision until the owner touches it, then hands over to
 * homing. The states that switch here fire the collide data right after the switch, so the target
 * arrives through OnCollideData after OnEnter, and OnUpdate does nothing until then. OnEnter reads
 * RunSpeed from the FSM data and removes it, so whoever switches here must set it before every
 * entry. Faint and death events can cut the chase short at any point.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class CollideState:BaseFsmState<XCharacter>
{
    /// <summary>
    /// Target of the chase. It is null until the collide data arrives and is null again after
    /// leaving.
    /// </summary>
    CollideArgs datas;
    float startTime;
    public CollideState()
    {

    }
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);


        SubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);

        SubscribeEvent((int)eActionEvent.Dead, OnDeath);
        SubscribeEvent((int)eActionEvent.OnCollideData, OnCollideData);
        SubscribeEvent((int)eActionEvent.OnControllerColliderHit, OnControllerColliderHit);
    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);

        UnsubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);
        UnsubscribeEvent((int)eActionEvent.Dead, OnDeath);
        UnsubscribeEvent((int)eActionEvent.OnCollideData, OnCollideData);
        UnsubscribeEvent((int)eActionEvent.OnControllerColliderHit, OnControllerColliderHit);
    }

    void OnControllerColliderHit(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {

        GameObject gameobject = userData as GameObject;
        if (null == gameobject)
        {
            return;
        }

        // Only contact with the chase target ends the state; hits against any other object, or any
        // hit before the collide data has arrived, are ignored.
        if(datas != null && gameobject.Equals( datas.character.gameObject))
        {
            ChangeState<HomingState>(fsm);
        }
    }
    private void OnCollideData(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        datas = userData as CollideArgs;
    }
    void OnAddAvatarState(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        // userData must be a boxed int. Faint is the only avatar state that changes state here.
        if ((int)userData == (int)AvatarState.eFaint)
        {
            ChangeState<FaintState>(fsm);
        }
    }
    void OnDeath(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<DeathState>(fsm);
    }

    protected override void OnEnter(IFsm<XCharacter> fsm)
    {
        base.OnEnter(fsm);


        startTime = Time.time;

        float Speed = (float)fsm.GetData("RunSpeed").GetValue();
        // Removed after reading so that a later entry cannot reuse a stale speed.
        fsm.RemoveData("RunSpeed");
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Run), Speed);
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        if (datas != null)
        {
            Vector3 pos = datas.character.transform.position;
            // Retargets every frame to the target's current position, so a moving target is
            // followed. MoveTo's result is ignored; only a contact event ends the chase.
            fsm.Owner.MoveTo(pos, 0.3f);
        }
    }
    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);

        // Restores the move speed to 5 on leave, whatever speed the chase used, and forgets the
        // target so that the next entry waits for its own collide data.
        fsm.Owner.SetMoveSpeed(5);
        datas = null;
    }
}
