using CALMENO;
using UnityEngine;

/// <summary>
/// Plays a pet's actions on its Animator and reports their end. The state info starts once the
/// Animator has entered the action's state; a one-shot action then ends after the state's length
/// and calls its callback, a repeated one starts over. A key frame (30 frames a second) fires the
/// entity's effect given to startcal once per play, or once per loop when it was given negative.
/// A one-shot action replaced by another before its end has ended: its callback runs then.
/// </summary>
public class CAnimator
{
    Animator animator;
    EntityController owner;
    CAnimatorStateInfo info = new CAnimatorStateInfo();
    string action;
    bool repeat;
    PlayOnceFinised finished;
    object[] parms;
    int keyframe = -10000;
    bool keyframeFired;
    object[] kfparms;

    public CAnimator(Animator animator, EntityController owner)
    {
        this.animator = animator;
        this.owner = owner;
    }

    public void PlayAction(string name, float speed, bool bRepeat, PlayOnceFinised callback, object[] parms)
    {
        PlayOnceFinised pending = action != null && !repeat ? finished : null;
        finished = null;
        if (pending != null)
        {
            pending(this.parms);
        }
        action = name;
        repeat = bRepeat;
        finished = callback;
        this.parms = parms;
        info.bStartPlay = false;
        keyframe = -10000;
        animator.speed = speed;
        animator.Play(name, 0, 0);
    }

    public void startcal(int frame, object[] parms)
    {
        keyframe = frame;
        keyframeFired = false;
        kfparms = parms;
    }

    public void closekeyframe()
    {
        keyframe = -10000;
    }

    public void Update()
    {
        if (action == null)
        {
            return;
        }
        if (!info.bStartPlay)
        {
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            if (!state.IsName(action))
            {
                return;
            }
            info.bStartPlay = true;
            info.startTime = Time.time;
            info.originalLength = state.length;
        }
        float elapsed = Time.time - info.startTime;
        if (keyframe != -10000 && !keyframeFired && elapsed >= Mathf.Abs(keyframe) / 30f)
        {
            keyframeFired = true;
            owner.ShowEffect((DRaction)kfparms[0], (eEffectType)kfparms[1], (int)kfparms[2]);
        }
        if (elapsed < info.originalLength)
        {
            return;
        }
        if (repeat)
        {
            info.startTime = Time.time;
            keyframeFired = keyframe > 0;
            return;
        }
        action = null;
        if (finished != null)
        {
            finished(parms);
        }
    }
}
