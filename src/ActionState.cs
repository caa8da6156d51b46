/*
 * Runs a character's action phase in its state machine. On entry it plays an idle clip chosen by
 * health, then waits for events that move it on. Collide and faint handlers are registered in
 * OnInit and kept until OnDestroy. Idle, death, hit, skill-start and dodge handlers exist only
 * between OnEnter and OnLeave. A skill start reads the chosen skill id from the "skill" data node,
 * pays its MP cost, removes the card and routes to a run or attack state by skill type.
 */
using CALMENO;
using GameFramework.Fsm;
using System;
using UnityGameFramework.Runtime;

public class ActionState :  BaseFsmState<XCharacter>
{
    protected override void OnInit(IFsm<XCharacter> fsm  )
    {
        base.OnInit(fsm);
        // These two subscriptions are made once when the state is created and last until
        // OnDestroy, unlike the ones made in OnEnter.
        base.SubscribeEvent((int)BTState.AddAvatarState, OnAddAvatarState);
        base.SubscribeEvent((int)ATstate.Collide, OnCollide);

    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);
        base.UnsubscribeEvent((int)BTState.AddAvatarState, OnAddAvatarState);
        base.UnsubscribeEvent((int)ATstate.Collide, OnCollide);
    }


    private void OnCollide(IFsm<XCharacter> fsm, object sender, object userData)
    {


        // The state is changed before HomingOver is fired, and the collision's userData is passed
        // on unchanged.
        ChangeState<CollideState>(fsm);

        fsm.FireEvent(this, (int)AMState.HomingOver, userData);

    }




    private void OnAddAvatarState(IFsm<XCharacter> fsm, object sender, object userData)
    {
        // userData is unboxed as an int. Only the faint avatar state causes a change; other values
        // are ignored.
        if ((int)userData == (int)DStateType.Faint)
        {
            ChangeState<FaintState>(fsm);
        }
    }



    protected override void OnEnter(IFsm<XCharacter> fsm)
    {
        base.OnEnter(fsm);

        base.SubscribeEvent((int)AMState.Idle, OnIdle);
        base.SubscribeEvent((int)AMState.Death, OnDeath);
        base.SubscribeEvent((int)AMState.Hit, OnBruise);
        base.SubscribeEvent((int)ATstate.SkillStart, OnSkillStart);
        base.SubscribeEvent((int)ATstate.Dodge, OnDodgeStart);



        // Picks the idle clip by health ratio: above 0.3 plays Idle, otherwise Idle2. For example,
        // 40/100 = 0.4 gives Idle, while 30/100 = 0.3 gives Idle2 because the test is strict. Both
        // values are cast to float so the division is not integer division.
        if ((float)fsm.Owner.PetInfo.currentHp / (float)fsm.Owner.PetInfo.maxHp > 0.3f)
        {
            fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle), 1.0f, false, null, null);
        }
        else
        {
            fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Idle2), 1.0f, false, null, null);

        }


    }


    protected override void OnLeave(IFsm<XCharacter> fsm, bool  isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
 
        // Mirrors the OnEnter subscriptions one for one, so none of these handlers stays attached
        // after leaving.
        base.UnsubscribeEvent((int)AMState.Idle, OnIdle);
        base.UnsubscribeEvent((int)AMState.Death, OnDeath);
        base.UnsubscribeEvent((int)AMState.Hit, OnBruise);
        base.UnsubscribeEvent((int)ATstate.SkillStart, OnSkillStart);
        base.UnsubscribeEvent((int)ATstate.Dodge, OnDodgeStart);
 
 
    }

    private void OnBruise(IFsm<XCharacter> fsm, object sender, object userData)
    {

        ChangeState<HitState>(fsm);

    }





    private void OnDeath(IFsm<XCharacter> fsm, object sender, object userData)
    {

        ChangeState<DeathState>(fsm);

    }

    private void OnIdle(IFsm<XCharacter> fsm, object sender, object userData)
    {

        ChangeState<IdeState>(fsm);

    }

    private void OnSkillStart(IFsm<XCharacter> fsm, object sender, object userData)
    {


        // Finds the DRmagic row whose Id equals the id in the "skill" data node. The node is read
        // twice more below, so it must still hold the id here; AttackState removes it when
        // entered.
        System.Predicate<DRmagic> moshi = (DRmagic x) => { return x.Id == (int)GameEntry.GetComponent<DataNodeComponent>().GetData("skill").GetValue(); };
        DRmagic data2 = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(moshi);

        // The cost is the table's MPCost plus the owner's skillMpCostChange for this skill; for
        // example, 5 + (-2) = 3 MP.
        int num = data2.MPCost + fsm.Owner.GetSkillInfo((int)GameEntry.GetComponent<DataNodeComponent>().GetData("skill").GetValue()).skillMpCostChange;

        // If MP would go negative, the event is dropped with no state change and no card lost.
        // Spending exactly all MP is allowed, for example 3 - 3 = 0.
        if (fsm.Owner.PetInfo.currentMP - num < 0)
        {
            return;
        }
        fsm.Owner.PetInfo.currentMP -= num;

        fsm.Owner.LossCardById((int)GameEntry.GetComponent<DataNodeComponent>().GetData("skill").GetValue(), false);

        // Attack skills go to the run state; Magic, Shoot, Collide and SpellChannel go to
        // AttackState. Any other type still pays MP and loses its card but stays in this state.
        if (data2.SkillType == (int)SkillType.Attack)
        {
            ChangeState<UseSkillRunState>(fsm);

        }
        else
        if (data2.SkillType == (int)SkillType.Magic || data2.SkillType == (int)SkillType.Shoot || data2.SkillType == (int)SkillType.Collide ||data2.SkillType==(int)SkillType.SpellChannel)
        {
            
            ChangeState<AttackState>(fsm);

        }

    }

    private void OnDodgeStart(IFsm<XCharacter> fsm, object sender, object userData)
    {

        ChangeState<DodgeState>(fsm);
    }

    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

    }


}
