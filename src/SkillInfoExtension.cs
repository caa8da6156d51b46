/*
 * Reads a skill's display data from the game's data tables. Each call fetches the DRmagic row
 * whose id is the skill's skillID and returns one field of it; the name and description fields are
 * used as keys into localization. The experience cap instead comes from the DRCardLevelUP row for
 * the skill's current skillLevel. Nothing is cached, so every call repeats the table lookup.
 */
using CALMENO;
using UnityGameFramework.Runtime;

public static class SkillInfoExtension
{
    // Element names in DRmagic.Type order, as DRpet.GetProps names them.
    private static readonly string[] s_Props = { "Physics", "Fire", "Water", "Wind", "Thunder", "Soil", "Light", "Dark" };

    private static DRmagic GetDRmagic(TSkillInfos info)
    {
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>()[info.skillID];
    }

    public static string GetName(this TSkillInfos info)
    {
        return GameEntry.GetComponent<LocalizationComponent>().Get(GetDRmagic(info).Name);
    }

    public static string GetDescription(this TSkillInfos info)
    {
        return GameEntry.GetComponent<LocalizationComponent>().Get(GetDRmagic(info).SkillDetail);
    }

    public static int GetProperty(this TSkillInfos info)
    {
        return GetDRmagic(info).Type;
    }

    public static string GetProp(this TSkillInfos info)
    {
        // Type is used directly as an index into s_Props, so Type 1 gives "Fire"; a Type outside 0
        // to 7 throws IndexOutOfRangeException.
        return s_Props[GetDRmagic(info).Type];
    }

    public static int GetPower(this TSkillInfos info)
    {
        return GetDRmagic(info).Intensity;
    }

    public static int GetIntensity(this TSkillInfos info)
    {
        return GetDRmagic(info).Intensity;
    }

    public static int GetFare(this TSkillInfos info)
    {
        return GetDRmagic(info).MPCost;
    }

    public static int GetSkillExpMax(this TSkillInfos info)
    {
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRCardLevelUP>()[info.skillLevel].Exp;
    }
}
