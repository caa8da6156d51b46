/*
 * Holds the player's pets keyed by serial. sendPetInfoList rebuilds the table, while onAddPet and
 * onUpdatePet change it and fire update events. Requests to add pets, change skills, check the
 * battle count and advance a pet go to the cell part of the entity. The on-prefixed replies turn
 * their result codes into events, with 0 meaning success.
 */
using System;
using System.Collections.Generic;
using KBEngine;

public class PetManager:SkillManager
{
    //宠物列表
    protected Dictionary<UInt64, TPetInfos> m_PetsList = new Dictionary<UInt64, TPetInfos>();
    public Dictionary<UInt64, TPetInfos> PetsList
    {
        get { return m_PetsList; }
    }

    #region 宠物相关

    public void sendPetInfoList(Dictionary<string, Object> infos)
    {
       
        m_PetsList.Clear();
        var values = (List<Object>)infos["values"];
        for (int i = 0; i < values.Count; i++)
        {
            var pet = new TPetInfos((Dictionary<string, Object>)values[i]);
            m_PetsList.Add(pet.serial, pet);
        }
    }

    public void onAddPet(object infos, int source)
    {
        var pet = new TPetInfos((Dictionary<string, Object>)infos);
        // Add throws if a pet with this serial is already listed, and in that case no event fires.
        m_PetsList.Add(pet.serial, pet);

        Event.fireOut("OnPetListUpdate");
    }

    public void onUpdatePet(object infos)
    {
        var pet = new TPetInfos((Dictionary<string, Object>)infos);
        if(m_PetsList.ContainsKey(pet.serial))
        {
            m_PetsList[pet.serial] = pet;
        }
        // The event fires even when the serial is unknown and nothing was stored.
        Event.fireOut("OnPetUpdate", pet.serial);
    }

    public void reqAddPet(int petId)
    {
        cellCall("addPet", petId, -3);
    }

    public void reqSetSkill(UInt64 pet, UInt64 skill, byte flag, UInt64 newSkill = 0)
    {
        cellCall("setSkill", pet, skill, flag, newSkill);
    }

    public void checkBattlePetNum()
    {
        cellCall("checkBattlePetNum");
    }

    public void onSetSkill(int code, UInt64 serial, UInt64 newSeria, SByte flag)
    {
        // Only a nonzero code is reported; success raises no event here.
        if(code != 0)
        {
            Event.fireOut("OnSetSkillFail");
        }
    }
    #endregion

    #region 进阶相关
    public void reqAdvance(UInt64 petSerial)
    {
        cellCall("reqAdvance", petSerial);
    }

    public void onReqAdvance(int code, UInt64 petSerial)
    {
        if(code == 0)
        {
            Event.fireOut("OnAdvanceSuccess", petSerial);
        }
        else
        {
            Event.fireOut("OnAdvanceFail");
        }
    }
    #endregion
}
