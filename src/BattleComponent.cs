/*
 * Runs a two-sided battle. StartBattle sets the opening active ids and asks for a monster entity
 * for each pet in the roster, then waits until every one of them reports ShowEntitySuccess before
 * it fires ReadyCombat for both sides. RedayComplete marks a side ready, and StartAction fires
 * once both sides are ready. DeathOver picks the next pet on the dead pet's side; if either side
 * is left with none, every pet is hidden and the scene is swapped, and otherwise only that side is
 * readied again. SetBattleObject must be called before StartBattle, because StartBattle writes to
 * the roster directly.
 */
using System;
using System.Collections.Generic;
using CALMENO;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
using UnityEngine.SceneManagement;

public class BattleComponent : GameFrameworkComponent
{
    /// <summary>
    /// Pet dbIds whose show request is still pending. When the last one succeeds, the ReadyCombat
    /// events fire.
    /// </summary>
    private List<int> mLoadEntityList = new List<int>();

    /// <summary>
    /// The current roster, plus the active leftID and rightID: the pet fighting on each side, or 0
    /// when that side has no one left.
    /// </summary>
    private ObjectDataList mCurObjectData;

    /// <summary>
    /// Set by RedayComplete and cleared whenever ReadyCombat is fired again for this side.
    /// StartAction needs both flags set.
    /// </summary>
    private bool bLeftReady;

    private bool bRightReady;

    private void Start()
    {
        // Subscribed in Start, so the entity loads that StartBattle requests later are counted.
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ShowEntitySuccess, OnShowEntitySuccess);
    }

    public void DeathOver(XCharacter character)
    {
        XBattleObject obj = character as XBattleObject;
        if (null == obj)
        {
            return;
        }

        // ChangeAction must run first. It replaces the dead side's active id, and the check below
        // reads 0 as meaning there is no successor.
        ChangeAction(obj.ObjectPosData);

        // Either side at 0 ends the battle: every roster entity still present is hidden, then
        // "demo1" is loaded and "00001" unloaded.
        if (mCurObjectData.leftID == 0 || mCurObjectData.rightID == 0)
        {
            for (int i = 0; i < mCurObjectData.objectDataList.Count; i++)
            {
                if (GameEntry.GetComponent<EntityComponent>().HasEntity(mCurObjectData.objectDataList[i].pet.dbId))
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(mCurObjectData.objectDataList[i].pet.dbId);
                }
            }
            GameEntry.GetComponent<SceneComponent>().LoadScene("demo1", "Assets/demo1.unity");
            GameEntry.GetComponent<SceneComponent>().UnloadScene("00001");
        }
        else
        {
            // Only the dead pet's side is reset. StartAction fires again only after RedayComplete
            // comes back for the new id.
            switch (obj.ObjectPosData.Group)
            {
                case EBattleGroupType.eLeft:
                    bLeftReady = false;
                    GameEntry.GetComponent<EventComponent>().Fire(this, new ReadyCombatEventArgs(mCurObjectData.leftID));
                    break;
                case EBattleGroupType.eRight:
                    bRightReady = false;
                    GameEntry.GetComponent<EventComponent>().Fire(this, new ReadyCombatEventArgs(mCurObjectData.rightID));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The successor is the same-group pet with the smallest position above the dead one's. For
    /// example, if a left pet at position 1 dies and the left roster holds positions 0, 1, 3 and 5,
    /// position 3 is chosen. With no such pet, id stays 0.
    /// </summary>
    private void ChangeAction(XBattlePosition battlePos)
    {
        // This start value is above any position that fits in five bits, so the first candidate
        // always wins.
        uint minPos = 1000000;
        int id = 0;
        for (int i = 0; i < mCurObjectData.objectDataList.Count; i++)
        {
            var pos = mCurObjectData.objectDataList[i].pos;
            var p = XBattlePosition.Create(pos);
            if (p.Group == battlePos.Group && p.Position > battlePos.Position && p.Position < minPos)
            {
                minPos = p.Position;
                id = mCurObjectData.objectDataList[i].pet.dbId;
            }
        }
        id = 0 == id ? 0 : id;

        if (battlePos.Group == EBattleGroupType.eLeft)
        {
            mCurObjectData.leftID = id;
        }
        else if (battlePos.Group == EBattleGroupType.eRight)
        {
            mCurObjectData.rightID = id;
        }
    }

        private void OnHideEntityComplete(object sender, GameEventArgs e)
    {
        HideEntityCompleteEventArgs args = e as HideEntityCompleteEventArgs;
    }

    /// <summary>
    /// Entities this component did not request are ignored. The last pending one clears both flags
    /// and fires ReadyCombat for both active ids.
    /// </summary>
    private void OnShowEntitySuccess(object sender, GameEventArgs e)
    {
        ShowEntitySuccessEventArgs args = e as ShowEntitySuccessEventArgs;
        if (mLoadEntityList.Contains(args.Entity.Id))
        {
            mLoadEntityList.Remove(args.Entity.Id);
            if (mLoadEntityList.Count <= 0)
            {
                bLeftReady = false;
                bRightReady = false;
                GameEntry.GetComponent<EventComponent>().Fire(this, new ReadyCombatEventArgs(mCurObjectData.leftID));
                GameEntry.GetComponent<EventComponent>().Fire(this, new ReadyCombatEventArgs(mCurObjectData.rightID));
            }
        }
    }
    
    public void SetBattleObject(ObjectDataList data)
    {
        mCurObjectData = data;
    }
    
    public void Death(int id)
    {
        GameEntry.GetComponent<EventComponent>().Fire(this, new DeathEventArgs(id));
    }
    
    /// <summary>
    /// The fixed ids 10000 and 10002 become the opening active pets before the roster loads.
    /// </summary>
    public void StartBattle()
    {
        mCurObjectData.leftID = 10000;
        mCurObjectData.rightID = 10002;
        _SetObjectData();
    }
    
    private void _SetObjectData()
    {
        if (mCurObjectData == null)
        {
            return;
        }
        // The pending list is rebuilt from scratch for each start.
        mLoadEntityList.Clear();
        for (int i = 0; i < mCurObjectData.objectDataList.Count; i++)
        {
            SingleObjectData data = mCurObjectData.objectDataList[i];
            if (data == null)
            {
                continue;
            }

            // An entry with no pet config row is skipped and never waited for.
            DRpet cfg = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>().GetDataRow(x => x.Id == data.pet.petID);
            if (cfg == null)
            {
                continue;
            }

            // type is always eMonster here, so only the CreateMonster branch runs.
            eBattleData_ObjectType type = eBattleData_ObjectType.eMonster;
            // The id is added before CreateMonster so that CreateMonster can remove it again when
            // no model is found.
            mLoadEntityList.Add(data.pet.dbId);
            switch (type)
            {
                case eBattleData_ObjectType.eInvalid:
                    break;
                case eBattleData_ObjectType.ePlayer:
                    break;
                case eBattleData_ObjectType.eMonster:
                    CreateMonster(data, cfg);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// An id matching neither active id changes no flag, but the start check still runs.
    /// </summary>
    public void RedayComplete(uint id)
    {
        if (id == mCurObjectData.leftID)
        {
            bLeftReady = true;
        }
        else if (id == mCurObjectData.rightID)
        {
            bRightReady = true;
        }

        CheckCanStartAction();
    }

    private void CheckCanStartAction()
    {
        if (bLeftReady && bRightReady)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, new StartActionEventArgs(mCurObjectData.leftID));
            GameEntry.GetComponent<EventComponent>().Fire(this, new StartActionEventArgs(mCurObjectData.rightID));
        }
    }

    /// <summary>
    /// Shows an XBattleMonster in the "Monster" group. The entity id is the pet dbId, and the data
    /// is passed as userData.
    /// </summary>
    private void CreateMonster(SingleObjectData data, DRpet cfg)
    {
        if (cfg == null)
        {
            return;
        }

        DRmodelres res = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmodelres>().GetDataRow(x => x.Id == cfg.ModelId);
        if (res == null)
        {
            // A pet with no model is not waited for, like an entry with no pet config.
            mLoadEntityList.Remove(data.pet.dbId);
            return;
        }

        GameEntry.GetComponent<EntityComponent>().ShowEntity<XBattleMonster>(data.pet.dbId, res.Path, "Monster", data);
    }

    /// <summary>
    /// Any id other than leftID, including an unknown one, maps to leftID.
    /// </summary>
    public int GetTarget(int id)
    {
        return id == mCurObjectData.leftID ? mCurObjectData.rightID : mCurObjectData.leftID;
    }
}
