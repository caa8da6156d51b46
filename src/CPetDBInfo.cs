/*
 * Holds per-pet battle stats and fills in each pet's eight elemental intensities from its pet
 * table row. ObjectDataList groups the pets by position. Its CalculatedAttributes runs the per-pet
 * calculation for every entry, and each calculation looks up the row by petID and scales it by
 * level. The constructor sizes the attribute lists, so index writes only work on objects built
 * through it.
 */
using System.Collections.Generic;

using UnityGameFramework.Runtime;

public class CPetSkillDBInfo
{
    public int dbId;
    public int skillId; //技能id
    public int level; //技能等级
    public int skillMpCostChange; //技能mp消耗改变
    public CPetSkillDBInfo()
    {
    }
};

///<summary>
/// 玩家宠物数据库信息
///</summary>
public class CPetDBInfo
{
    public int dbId;  //数据库Id
    public int petID;  //宠物Id
    public int maxHp; //血量 
    public int currentHp; //当前血量
    public int maxMP; //法力值
    public int currentMP; //当前法力值
    public int petLevel;  //宠物等级


    public int missOdds; // 必中几率
    public int Evasion; //闪避率

    public int mpResumeSpeed = 1;  
    public float mpResumeTick = 2.0f;

    public List<CPetSkillDBInfo> skillLst = new List<CPetSkillDBInfo>();
    public List< int> intensity = new List<int>();

    public List<int> damageAddition = new List<int>();
    public List<int> damageFixedAddition = new List<int>();
    public List<int> damageReduction = new List<int>();
    public List<int> damageFixedReduction = new List<int>();

    /// <summary>
    /// Adds one zero per PetAttributes entry to each of the five lists, so indexes 0 to Count-1 can
    /// be assigned directly. CalculatedAttributes writes indexes 0 to 7 of intensity, so Count must
    /// be at least 8.
    /// </summary>
    public CPetDBInfo()
    {
        for (int i = 0; i < (int)PetAttributes.Count;i++ )
        {
            intensity.Add(0);
            damageAddition.Add(0);
            damageFixedAddition.Add(0);
            damageReduction.Add(0);
            damageFixedReduction.Add(0);
        }
    }

    public void CalculatedAttributes()   //计算宠物属性 
    {
        // When no row has this petID, the method returns and the intensities keep their previous
        // values.
        var actorData = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRpet>().GetDataRow(x => x.Id == petID);
        if(null == actorData)
        {
            return;
        }

        // Level 1 and below, including 0 or negative, use base values only. Example: level 5 with
        // Physics {10, 3} gives 10 + 4*3 = 22.
        var pLevel = petLevel - 1 >= 0 ? petLevel - 1 : 0;

        intensity[0] = actorData.Physics[0] + pLevel * actorData.Physics[1];  //物理
        intensity[1] = actorData.Fire[0] + pLevel * actorData.Fire[1];        //火
        intensity[2] = actorData.Water[0] + pLevel * actorData.Water[1];       //水
        intensity[3] = actorData.Wind[0] + pLevel * actorData.Wind[1];        //风
        intensity[4] = actorData.Thunder[0] + pLevel * actorData.Thunder[1];     //雷
        intensity[5] = actorData.Soil[0] + pLevel * actorData.Soil[1];        //土
        intensity[6] = actorData.Light[0] + pLevel * actorData.Light[1];      //光
        intensity[7] = actorData.Dark[0] + pLevel * actorData.Dark[1];       //暗
       
    }
};

public class SingleObjectData
{
    public uint pos;
    public CPetDBInfo pet;
}

public class ObjectDataList
{
    public string sceneName;
    public string scenePath;
    public List<SingleObjectData> objectDataList = new List<SingleObjectData>();
    public int leftID = 10000;//对方
    public int rightID = 10002;//自己
    public void CalculatedAttributes()
    {
        for (int i = 0; i < objectDataList.Count; ++i)
        {
            objectDataList[i].pet.CalculatedAttributes();

        }

    }
}
