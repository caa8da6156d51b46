/*
 * Runs the owner back to its own side's fight position and switches to ActionState once MoveTo
 * reports arrival. The left group goes to the left position and any other group to the right.
 * Collisions and faint can interrupt the return.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class HomingState:BaseFsmState<XCharacter>
{
    public HomingState()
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
    void OnAddAvatarState(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        if ((int)userData == (int)AvatarState.eFaint)
        {
            ChangeState<FaintState>(fsm);
        }
    }
    void OnCollide(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<CollideState>(fsm);
        // Fired after the switch so that CollideState, now current, receives the target data.
        fsm.FireEvent(this, (int)eActionEvent.OnCollideData, userData);
    }

    protected override void OnEnter(IFsm<XCharacter> fsm)
    {
        base.OnEnter(fsm);
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Run), 1f, true);
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        // The owner must be an XBattleObject, because the cast throws otherwise. The target is
        // recomputed every frame.
        var pos = ((XBattleObject)fsm.Owner).ObjectPosData.Group == EBattleGroupType.eLeft ? BattleGlobal.s_lFightPos : BattleGlobal.s_rFightPos;

        if (fsm.Owner.MoveTo(pos, 0.3f))
        {
            ChangeState<ActionState>(fsm);
        }
    }
}
