/*
 * Runs the owner towards the opposite side's fight position and enters AttackState once MoveTo
 * reports arrival. A faint switches to FaintState during the run.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class UseSkillRunState: BaseFsmState<XCharacter>
{
    public UseSkillRunState()
    {

    }
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);
        SubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);
    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);
        UnsubscribeEvent((int)eActionEvent.AddAvatarState, OnAddAvatarState);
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
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Run), 1f, false);
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        // The left group targets the right fight position and any other group the left, the
        // reverse of the homing and preparation states.
        Vector3 pos = ((XBattleObject)fsm.Owner).ObjectPosData.Group == EBattleGroupType.eLeft ? BattleGlobal.s_rFightPos : BattleGlobal.s_lFightPos;
        // Aims 80% of the way from where the owner is now. Example: at x 0 with the opposite
        // position at x 10, the aim is x 8. Because it is recomputed each frame from the current
        // position, the aim moves along with the owner.
        pos = Vector3.Lerp(fsm.Owner.transform.position, pos, 0.8f);
        if (fsm.Owner.MoveTo(pos, 0.3f))
        {
            ChangeState<AttackState>(fsm);
        }
    }

}
