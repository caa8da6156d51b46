/*
 * Reads a quest's id, progress and state from a server dictionary; a missing key throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

public class TQuestInfo
{
    public TQuestInfo(Dictionary<string, object> infos)
    {
        QuestID = (int)infos["questID"];
        Progress = (int)infos["progress"];
        QuestState = (int)infos["questState"];
    }

    public int QuestID { get; private set; }
    public int Progress { get; private set; }
    public int QuestState { get; private set; }
}
