/*
 * Plays the death animation once. When it ends, the owner's entity is hidden if it is still
 * registered, and the death is reported to the battle component. The FSM is stored on entry
 * because the animation callback receives no FSM argument.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class DeathState : BaseFsmState<XCharacter>
{
    IFsm<XCharacter> mFsm;
    public DeathState()
    {

    }
    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);

    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);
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
        // Bruise is subscribed only while in this state, so that a hit during the death animation
        // is taken here and the death plays out.
        SubscribeEvent((int)eActionEvent.Bruise, OnBruise);
        mFsm = fsm;
        fsm.Owner.PlayAnimation(CStateData.GetActionName(eActionState.Death), 1, false, OnOver);




    }
    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
        UnsubscribeEvent((int)eActionEvent.Bruise, OnBruise);
    }

    void OnBruise(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
    }
    void OnOver(object[] args)
    {
        // The check skips hiding an entity that is no longer registered. DeathOver runs in both
        // cases.
        if (GameEntry.GetComponent<EntityComponent>().HasEntity(mFsm.Owner.Entity.Id))
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(mFsm.Owner.Entity.Id);
        }
        GameEntry.GetComponent<BattleComponent>().DeathOver(this.mFsm.Owner);
    }
}
