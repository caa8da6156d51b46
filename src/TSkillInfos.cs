/*
 * Converts one server skill dictionary into settable properties, turning the integer isNew flag
 * into a bool.
 */
using System;
using System.Collections.Generic;

public class TSkillInfos
{
    public TSkillInfos(Dictionary<string, object> infos)
    {
        serial = (UInt64)infos["serial"];
        skillID = (int)infos["skillID"];
        skillLevel = (int)infos["skillLevel"];
        skillExp = (int)infos["skillExp"];
        // Only exactly 1 counts as new; 0 or any other value gives false.
        skillIsNew = (int)infos["isNew"] == 1 ? true : false;
    }


    public UInt64 serial { get; set; }
    public int skillID { get; set; }
    public int skillLevel { get; set; }
    public int skillExp { get; set; }
    public bool skillIsNew { get; set; }
}
