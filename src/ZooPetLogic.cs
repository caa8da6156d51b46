/*
 * Places a pet entity in the zoo scene from the player's battle pet list and responds to pointer
 * input on it. OnShow reads the serial passed as user data and finds its index in the player's
 * "battlePetList" property. That index picks the matching slot from Zoo.Instance positions and
 * rotations. If the serial is absent, the entity is hidden instead. Hovering may play a petting
 * animation with sounds. Clicking invokes the matching config callbacks and then moves the
 * ConfigControl state machine to ZooState.
 */
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.ObjectPool;
using GameFramework.Resource;
using GameFramework.Sound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;
using UnityEngine.UI;
using CALMENO;

public class ZooPetLogic : EntityLogic, IPointerEnterHandler, IPointerClickHandler
{
    private ulong serial;

    public ulong Serial { get { return serial; } }

    private Animator anim;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        anim = GetComponent<Animator>();
        // userData must be a boxed ulong; any other type makes this cast throw.
        serial = (ulong)userData;
        List<ulong> pets = new List<ulong>();
        // The defined property comes back as a list of objects. Each element is unboxed into a
        // ulong list so that IndexOf can compare serials by value.
        var pets2 = (List<object>)((Avatar)KBEngine.KBEngineApp.app.player()).getDefinedProperty("battlePetList");
        for (int i = 0; i < pets2.Count; i++)
        {
            pets.Add((ulong)pets2[i]);
        }
        // The list position is also the slot index: a serial third in the list gets Positions[2]
        // and Rotations[2].
        int index = pets.IndexOf(serial);
        if (index == -1)        //删除
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
            return;
        }
        transform.position = Zoo.Instance.Positions[index];
        transform.rotation = Zoo.Instance.Rotations[index];
    }

    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        // Removes this entity's id from Zoo's list, including when OnShow hid the entity because
        // its serial was missing.
        Zoo.Instance.EntityIds.Remove(Entity.Id);
    }
    /// <summary>
    /// 撸宠物
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Reacts only while animator layer 0 is in "idle", so hovering during stand3 or fondle
        // starts nothing new.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            // Picks stand3 or fondle with equal odds.
            if (Random.Range(0f, 1f) < 0.5f)
            {
                anim.Play("stand3");
            } else
            {
                anim.Play("fondle");
                // Finds the pet table row for this serial's petID in PetsList. Each id in its
                // PetFondleId is then looked up in the sound table and played attached to the
                // entity, fully 3D, with a 15-unit max distance.
                var soundIds = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRpet>().
                    GetDataRow(x => x.Id == ((Avatar)KBEngine.KBEngineApp.app.player()).PetsList[serial].petID).PetFondleId;

                foreach (var id in soundIds)
                {

                    var drSound = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRSound>().GetDataRow(x => x.Id == id);
                    // Any nonzero Loop value in the table makes the sound loop.
                    PlaySoundParams playSoundParams = new PlaySoundParams { Loop = drSound.Loop == 0 ? false : true, VolumeInSoundGroup = (float)drSound.Volume, SpatialBlend = 1, MaxDistance = 15 };
                    GameEntry.GetComponent<SoundComponent>().PlaySound(drSound.ResourcePath, "Pet", playSoundParams, Entity);
                }
            }

        }
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        for (int i = 0; i < ConfigControl.Instance.Config.Pets.Length; i++)
        {
            if (ConfigControl.Instance.Config.Pets[i].PetInfo != null &&
                ConfigControl.Instance.Config.Pets[i].PetInfo.serial == serial)
            {
                // Every configured pet whose serial matches has its callback invoked, not just the
                // first one.
                ConfigControl.Instance.Config.Pets[i].onClick.Call();
            }
        }
        // The current state must derive from BaseFsmState<ConfigControl> for this cast to work.
        var fsm = GameEntry.GetComponent<FsmComponent>().GetFsm<ConfigControl>();
        ((BaseFsmState<ConfigControl>)fsm.CurrentState).ChangeState<ZooState>(fsm);
    }
}
