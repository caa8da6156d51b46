/*
 * Fills three AvailableTask children, task0 to task2, from the player's QuestList in dictionary
 * order. This happens at construction and on every OnQuestListUpdate event, which Dispose
 * unregisters.
 */
using CALMENO;
using FairyGUI;
using FairyGUI.Utils;
using KBEngine;
using UnityEngine;
using UnityGameFramework.Runtime;

public class TaskBoard : GComponent
{
    private Avatar player;
    private AvailableTask[] tasks;

    private Controller distance;
    public Controller Distance { get { return distance; } }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        player = KBEngineApp.app.player() as Avatar;

        tasks = new AvailableTask[3];

        distance = GetController("distance");
        // The distance controller starts at index 1.
        distance.selectedIndex = 1;
        for (int i = 0; i < 3; i++)
        {
            tasks[i] = GetChild("task" + i) as AvailableTask;
        }

        UpdateQuestList();
        KBEngine.Event.registerOut("OnQuestListUpdate", this, "UpdateQuestList");
    }

    public void UpdateQuestList()
    {
        // Expects at most three quests. With fewer, the remaining cards keep their previous info.
        int k = 0;
        foreach (var q in player.QuestList.Values)
        {
            tasks[k++].TaskInfo = q;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        KBEngine.Event.deregisterOut(this);
    }
}
