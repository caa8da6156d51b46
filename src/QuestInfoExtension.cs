/*
 * Finds a quest's DRQuest row by its QuestID. Its text ids become localized strings through
 * LocalizationExtension.Get, and its item lists become award counts.
 */
using CALMENO;
using UnityGameFramework.Runtime;

public static class QuestInfoExtension
{
    private static DRQuest GetDRQuest(TQuestInfo info)
    {
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRQuest>()[info.QuestID];
    }

    public static string GetQuestName(this TQuestInfo info)
    {
        return GameEntry.GetComponent<LocalizationComponent>().Get(GetDRQuest(info).QuestName);
    }

    public static string GetQuestDescription(this TQuestInfo info)
    {
        return GameEntry.GetComponent<LocalizationComponent>().Get(GetDRQuest(info).QuestDesc);
    }

    // money, meat and badge are the items 990001, 990002 and 990003; 0 when the quest does not award it.
    public static int GetAwardNumberByName(this TQuestInfo info, string name)
    {
        DRQuest dr = GetDRQuest(info);
        // Any name other than money or meat maps to 990003. QuestItems and QuestItemCount are
        // parallel lists, so items [990002, 990001] with counts [5, 20] give money 20.
        int i = dr.QuestItems.IndexOf(name == "money" ? 990001 : name == "meat" ? 990002 : 990003);
        return i < 0 ? 0 : dr.QuestItemCount[i];
    }
}
