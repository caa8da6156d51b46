/*
 * Unpacks one pet record from a server dictionary into read-only properties, including its list of
 * skill serials.
 */
using System;
using System.Collections.Generic;

public class TPetInfos
{
    public TPetInfos(Dictionary<string, object> infos)
    {
        // Unboxing casts need the exact stored type: serial must be a boxed UInt64 and the level
        // fields boxed ints, or InvalidCastException is thrown.
        serial = (UInt64 )infos["serial"];
        petID = (int)infos["petID"];
        petLevel = (int)infos["petLevel"];
        petExp = (int)infos["petExp"];
        petInitID = (int)infos["petInitID"];
        // A new list is built, so each record holds its own list of skill serials.
        petSkillLst = new List<UInt64>();
        var temp = (List<object>)infos["skillList"];
        for (int i = 0; i < temp.Count; i++)
            petSkillLst.Add((UInt64 )temp[i]);

        string skillSerials = string.Empty;

        for (int i = 0; i < petSkillLst.Count; i++)
            skillSerials = skillSerials + petSkillLst[i]+ ",";

    }

    public UInt64 serial { get; private set; }
    public int petID { get; private set; }
    public int petLevel { get; private set; }
    public int petExp { get; private set; }
    public List<UInt64> petSkillLst { get; private set; }
    public int petInitID { get; private set; }
    
}
