/*
 * Moves the owner to its own side's fight position before combat. On arrival it switches to
 * IdeState and tells the battle component that this entity is ready. Bruise is listened to only
 * while preparing and leads to HitState. Collision and faint are handled for the state's whole
 * lifetime.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class PreparationsState:BaseFsmState<XCharacter>
{
    public PreparationsState()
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
        SubscribeEvent((int)eActionEvent.Bruise, OnBruise);
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Run), 1f, false);
    }
    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
        UnsubscribeEvent((int)eActionEvent.Bruise, OnBruise);
    }

    private void OnBruise(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<HitState>(fsm);
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        // Same side mapping as HomingState: the left group goes to the left fight position, any
        // other group to the right.
        var pos = ((XBattleObject)fsm.Owner).ObjectPosData.Group == EBattleGroupType.eLeft ? BattleGlobal.s_lFightPos : BattleGlobal.s_rFightPos;
        if (fsm.Owner.MoveTo(pos, 0.3f))
        {
            // The switch comes before the ready report, so the owner is already idle, with
            // ReadyCombat and StartAction subscribed, when the battle component is told.
            ChangeState<IdeState>(fsm);
            GameEntry.GetComponent<BattleComponent>().RedayComplete((uint)fsm.Owner.Entity.Id);
        }
    }
}
