/*
 * These extension methods read pet data by looking up the DRpet row whose key is the pet's petID
 * and returning its fields. GetName passes Petname through localization.
 */
using CALMENO;
using UnityGameFramework.Runtime;

public static class PetInfoExtension
{

    private static DRpet GetDRpet(TPetInfos info)
    {
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>()[info.petID];
    }

    public static int GetUniqueSkillId(this TPetInfos info)
    {
        // Returns the first entry of the CluthSkill array.
        return GetDRpet(info).CluthSkill[0];
    }

    public static int GetEvolutionCardId(this TPetInfos info)
    {
        return GetDRpet(info).EvolutionCard;
    }

    public static string GetProp(this TPetInfos info)
    {
        return GetDRpet(info).Prop;
    }

    public static string GetName(this TPetInfos info)
    {
        return GameEntry.GetComponent<LocalizationComponent>().Get(GetDRpet(info).Petname);
    }

    public static int GetLevelUpExp(this TPetInfos info)
    {
        return GetDRpet(info).EvolutionEXP;
    }

    public static PetProp[] GetProps(this TPetInfos info)
    {
        return GetDRpet(info).GetProps();
    }

    /// <summary>
    /// Scans the props in order and returns the value of the first one whose name matches, or -1 if
    /// none does.
    /// </summary>
    public static int GetPropValueByName(this TPetInfos info,string name)
    {
        var props= GetProps(info);
        for(var i = 0; i < props.Length; i++)
        {
            if (props[i].Name == name)
                return props[i].Value;
        }
        return -1;
    }
}
