/*
 * Plays the hit reaction named by the action row whose id is stored in the FSM data under
 * bruiseid. It adds that row's skeleton-type effects and returns to ActionState when the animation
 * ends. A collision during the hit switches to CollideState and passes the collide data on. A
 * faint switches to FaintState.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class HitState:BaseFsmState<XCharacter>
{
    IFsm<XCharacter> mFsm;
    public HitState()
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
        mFsm = fsm;
        // bruiseid must be set before entry. It is read but not removed here, so the value stays
        // in the FSM data.
        int bruiseid = (int)( fsm.GetData("bruiseid").GetValue());
        var dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == bruiseid);
        // dr is used without a null check, so the id must match an action row.
        fsm.Owner.PlayAnimation(dr.Name, 1f, false, OnEnd);
        // A first effect id of 0 means the row lists no effects. Otherwise every listed id is
        // looked up, and only skeleton effects are added here.
        if (dr.Effects[0] != 0)
        {
            foreach (var id in dr.Effects)
            {
                CALMENO.DReffect drf = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == id);
                if (drf != null)
                {
                    if (drf.Type == (int)eEffectType.Skeleton)
                    {
                        fsm.Owner.EffectMgr.AddEffect(id);
                    }
                }
            }
        }
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
    }

    protected void OnEnd(params object[] args)
    {
        ChangeState<ActionState>(mFsm);
    }

}
