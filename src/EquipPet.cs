/*
 * Shows one battle-pet slot as a button. Assigning PetInfo swaps the icon, and clicking a filled
 * slot makes the parent ConfigMain show that pet. Starting a drag hands the pet to PetAgent and
 * empties the slot. Drops become setBattlePet requests, or a local return for a pet dragged from
 * another slot. ConfigMain drives the Select controller, and OnPetUpdate refreshes the slot.
 */
using CALMENO;
using FairyGUI;
using FairyGUI.Utils;
using KBEngine;
using UnityGameFramework.Runtime;

public class EquipPet : GButton
{
    private Avatar player;

    private TPetInfos petInfo;
    private Controller select;

    public TPetInfos PetInfo
    {
        get { return petInfo; }
        set
        {
            petInfo = value;
            onSetPetInfo();
        }
    }

    public Controller Select
    {
        get { return select; }
    }

    private void onSetPetInfo()
    {
        if (petInfo == null)
        {
            icon = null;
        }
        else
        {
            icon = UIPackage.GetItemURL("Config", "a" + petInfo.petID);
        }
    }

    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        player = KBEngineApp.app.player() as Avatar;

        select = GetController("select");
        onClick.Add(onClickCallback);
        onDragStart.Add(onDragStartCallback);
        onDrop.Add(onDropCallback);
        draggable = true;

        Event.registerOut("OnPetUpdate", this, "UpdatePet");
    }


    private void onClickCallback()
    {
        // Clicking an empty slot does nothing, so the parent keeps its current pet.
        if (petInfo != null)
        {
            ((ConfigMain) parent).PetInfo = petInfo;
        }
    }

    void onDragStartCallback(EventContext ec)
    {
        // The built-in drag is suppressed; PetAgent draws the dragged pet and later restores or
        // hands it off.
        ec.PreventDefault();
        if (petInfo != null)
        {
            PetAgent.Agent.BeginDrag(petInfo, this);

            PetInfo = null;
        }
    }


    void onDropCallback(EventContext ec)
    {
        if (ec.data is TPetInfos)
        {
            if (petInfo == null)
            {
                // A pet dropped from outside the slots is placed with mode 1 and 0 when this slot
                // is empty. Otherwise it is swapped with mode 3 against this slot's pet.
                player.setBattlePet(((TPetInfos) ec.data).serial, 1, 0);
            }
            else
            {
                player.setBattlePet(petInfo.serial, 3, ((TPetInfos) ec.data).serial);
            }
        }
        if (ec.data is EquipPet)
        {
            // When the data is an EquipPet, a filled target sends a mode 3 swap with PetAgent's
            // pet. An empty target gives the pet back to that EquipPet locally, with no request.
            if (petInfo != null)
            {
                player.setBattlePet(petInfo.serial, 3, PetAgent.Agent.PetInfo.serial);
            }
            else
            {
                var pet = ec.data as EquipPet;
                pet.PetInfo = PetAgent.Agent.PetInfo;
            }
        }
    }

    public void UpdatePet(ulong serial)
    {
        // Only the slot holding the updated serial reloads from PetsList.
        if (petInfo != null && petInfo.serial == serial)
        {
            PetInfo = player.PetsList[serial];
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Event.deregisterOut(this);
    }
}
