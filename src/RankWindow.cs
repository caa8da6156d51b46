using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

/// <summary>
/// Rank package window: the list "list" holds one RankItem per ranked player, in the server's order.
/// A click on the window closes it.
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

    public void Refresh(List<object> rows)
    {
        list.RemoveChildrenToPool();
        foreach (Dictionary<string, object> row in rows)
        {
            ((RankItem)list.AddItemFromPool()).Show((string)row["name"], (int)row["score"]);
        }
    }
}
