/*
 * Declares three event-argument types whose Id returns the matching EventId value as an int, which
 * the event system uses to route subscribers. Two of them carry no data, and OpenCardPackageStage
 * carries one integer Stage fixed at construction.
 */
using UnityEngine;
using GameFramework.Event;
public class TaskClearingCompleteArgs : GameEventArgs
{
    public override int Id
    {
        get
        {
            return (int)UnityGameFramework.Runtime.EventId.TaskClearingComplete;
        }
    }
    public TaskClearingCompleteArgs() { }
}
public class CountDownFinshArgs : GameEventArgs
{
    public override int Id
    {
        get
        {
            return (int)UnityGameFramework.Runtime.EventId.eCountDownFinsh;
        }
    }
    public CountDownFinshArgs() { }
}
public class OpenCardPackageStage : GameEventArgs
{
    public override int Id
    {
        get
        {
            return (int)UnityGameFramework.Runtime.EventId.OpenCardPackageStage;
        }
    }
    public int Stage
    {
        get;
        private set;
    }

    public OpenCardPackageStage(int stage)
    {
        Stage = stage;
    }

}
