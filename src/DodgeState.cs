/*
 * Plays a looping dodge animation for one second of game time, then returns the owner to
 * ActionState. The start time is taken from Time.time in OnEnter and compared each frame in
 * OnUpdate.
 */
using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
public class DodgeState : BaseFsmState<XCharacter>
{
    IFsm<XCharacter> mFsm;
    float DodgeTime;
    float continuetime;
    public DodgeState()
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

    /// <summary>
    /// Switches first and then fires the collide data, so the newly entered CollideState receives
    /// its target.
    /// </summary>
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
        mFsm = fsm;
        fsm.Owner.PlayAnimation("dodge", 1, true);


        // Reset on every entry, so each dodge lasts a full second whatever happened before.
        DodgeTime = 1f;
        continuetime = Time.time;
    }
    protected override void OnUpdate(IFsm<XCharacter> fsm, float elapseSeconds, float realElapseSeconds)
    {
        // Example: entered at Time.time 12.4, the switch happens on the first frame at or after
        // 13.4. Time.time follows the time scale, so the dodge stretches or stops with it.
        if (Time.time - continuetime >= DodgeTime)
        {
            ChangeState<ActionState>(fsm);
        }
    }
    protected override void OnLeave(IFsm<XCharacter> fsm, bool isShutdown)
    {
        base.OnLeave(fsm, isShutdown);
    }

    private void OnBruise(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
    }

    void OnDeath(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<DeathState>(fsm);
    }

    void OnIdle(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<IdeState>(fsm);
    }

    private void OnOver(object[] args)
    {

    }

    void OnSkillFinshed(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        ChangeState<HomingState>(fsm);
    }

    void OnFinshed(object[] args)
    {
        ChangeState<HomingState>(mFsm);

    }

}
