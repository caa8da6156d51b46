/*
 * Card-loss event arguments that copy an int array of ids into a new list.
 */
using GameFramework.Event;

public class CardLossEventArgs : GameEventArgs
{
    public static readonly UnityGameFramework.Runtime.EventId EventId = UnityGameFramework.Runtime.EventId.eCardLoss;
    public override int Id
    {
        get
        {
            return (int)EventId;
        }
    }
	public System.Collections.Generic.List<int> lossid
    {
        get;
        private set;
    }
    /// <summary>
    /// The array is copied element by element, so later changes to the caller's array do not show
    /// in lossid.
    /// </summary>
    public CardLossEventArgs(int[] id) 
    {
        lossid = new System.Collections.Generic.List<int>();
        foreach(var s in id)
        {
            lossid.Add(s);
        }
    
    }
}
