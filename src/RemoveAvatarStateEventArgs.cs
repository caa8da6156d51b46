/*
 * Event arguments raised under the RemoveAvatarState event id, carrying one integer State that is
 * set once in the constructor.
 */
using UnityEngine;
using GameFramework.Event;
public class RemoveAvatarStateEventArgs : GameEventArgs
{
    public override int Id
    {
        get
        {
            return (int)UnityGameFramework.Runtime.EventId.RemoveAvatarState;
        }
    }

    public RemoveAvatarStateEventArgs(int state)
    {
        State = state;
    }

    public int id
    {
        get;
        private set;
    }

    public int State
    {
        get;
        private set;
    }
}
