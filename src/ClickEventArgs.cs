using GameFramework.Event;

/// <summary>
/// Event without data, raised by a click, for the given event id.
/// </summary>
public class ClickEventArgs : GameEventArgs
{
    readonly int id;

    public ClickEventArgs(int id)
    {
        this.id = id;
    }

    public override int Id
    {
        get { return id; }
    }
}
