/*
 * Carries out the skill chosen in ActionState. On entry it reads the skill id from the "skill"
 * data node, removes that node, finds the DRmagic row and asks the owner to use it, with a
 * completion callback chosen by skill type. Attack skills finish by moving to HomingState, and
 * Magic and Shoot return to ActionState. Collide, SpellChannel and Teleportation pass no callback,
 * so only events such as SkillFinished, Collide or Hit move them on.
 */
using CALMENO;
using GameFramework;
using GameFramework.Fsm;
using System;
using UnityEngine;
using UnityGameFramework.Runtime;

public class AttackState :  BaseFsmState<XCharacter>
{

    /// <summary>
    /// Set in OnEnter; OnOver and OnFinshed need it because their callback signature carries no fsm
    /// parameter.
    /// </summary>
    IFsm<XCharacter> mFsm;
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);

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
 
        ChangeState<CollideState>(fsm);
        fsm.FireEvent(this, (int)AMState.HomingOver, userData);
    }



    private void OnAddAvatarState(IFsm<XCharacter> fsm, object sender, object userData)
    {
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
        base.SubscribeEvent((int)AMState.SkillFinished, OnSkillFinshed);
        base.SubscribeEvent((int)AMState.Hit, OnBruise);

        DataNodeComponent data = GameEntry.GetComponent<DataNodeComponent>();
        int skillid = (int)data.GetData("skill").GetValue();

        // The id is read before the node is removed, so each entry into this state needs the node
        // set again beforehand.
        data.RemoveNode("skill");



        System.Predicate<DRmagic> moshi = (DRmagic x) => { return x.Id == skillid; };
        DRmagic data2 = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(moshi);
        // Skill types matching none of these branches start no skill, although the state is still
        // entered.
        if (data2.SkillType == (int)SkillType.Attack)
        {
            fsm.Owner.UsingSkill(data2, OnFinshed);
        }
        else if (data2.SkillType == (int)SkillType.Magic || data2.SkillType == (int)SkillType.Shoot)
        {
            fsm.Owner.UsingSkill(data2, OnOver);
        }
        else if (data2.SkillType == (int)SkillType.Collide  || data2.SkillType == (int)SkillType.SpellChannel || data2.SkillType==(int)SkillType.Teleportation)
        {
            fsm.Owner.UsingSkill(data2, null);
        }

        mFsm = fsm;


    }

    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
        base.UnsubscribeEvent((int)AMState.Idle, OnIdle);
        base.UnsubscribeEvent((int)AMState.Death, OnDeath);
        base.UnsubscribeEvent((int)AMState.SkillFinished, OnSkillFinshed);
        base.UnsubscribeEvent((int)AMState.Hit, OnBruise);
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


    /// <summary>
    /// Callback for Magic and Shoot skills; args are unused and control returns to ActionState.
    /// </summary>
    private void OnOver(object[] args)
    {
        ChangeState<ActionState>(mFsm);

    }

    private void OnSkillFinshed(IFsm<XCharacter> fsm, object sender, object userData)
    {
        ChangeState<HomingState>(fsm);
    }

    /// <summary>
    /// Callback for Attack skills; it goes to HomingState, the same target as the SkillFinished
    /// event.
    /// </summary>
    private void OnFinshed(object[] args)
    {
        ChangeState<HomingState>(mFsm);
    }
}
