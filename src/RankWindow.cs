using FairyGUI;
using FairyGUI.Utils;
using KBEngine;

/// <summary>
/// Rank package window: the list "list" holds one RankItem per ranked player. The client only knows
/// its own player, so that is the one row. A click on the window closes it.
/// </summary>
public class RankWindow : GComponent
{
    GList list;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        list = GetChild("list").asList;
        onClick.Add(() => RankControl.Instance.Close());
    }

    public void Refresh()
    {
        list.RemoveChildrenToPool();
        ((RankItem)list.AddItemFromPool()).Show(KBEngineApp.app.player() as Avatar);
    }
}
