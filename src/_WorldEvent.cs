using System;
using KBEngine;
using UnityGameFramework.Runtime;
using Entity = KBEngine.Entity;

/// <summary>
/// Shows the game's entities for the server's entities in the space and passes the pets' events on to their views.
/// </summary>
public class _WorldEvent : GameFrameworkComponent
{
    public bool enterSpace;

    void Start()
    {
        foreach (string name in new string[] { "onEnterWorld", "onLeaveWorld", "onUserskill", "onUserskillOver", "onRecvDamage", "onSkillHit", "OnMiss",
            "set_HP", "set_MP", "set_Rage", "set_state", "onAddBuff", "onRemoveBuff" })
        {
            KBEngine.Event.registerOut(name, this, name);
        }
    }

    public void createEntity()
    {
        foreach (Entity entity in KBEngineApp.app.entities.Values)
        {
            onEnterWorld(entity);
        }
    }

    public void onEnterWorld(Entity entity)
    {
        // Until the scene of the space is loaded, entities are left for createEntity.
        if (!enterSpace)
            return;
        if (entity is Pet)
            GameEntry.GetComponent<EntityComponent>().ShowEntity<EntityController>(entity.id, "Assets/Character/" + entity.getDefinedProperty("PetID") + ".prefab", "Pet", entity.id);
        else if (entity is Spell)
            ((Spell)entity).show();
    }

    public void onLeaveWorld(Entity entity)
    {
        if (entity.renderObj == null)
            return;
        if (entity is Spell)
            ((Spell)entity).Destory();
        else
            ((EntityController)entity.renderObj).onLeaveWorld();
    }

    EntityController View(Entity entity)
    {
        return entity.renderObj as EntityController;
    }

    public void onUserskill(Entity pet, UInt64 skill, int entityId)
    {
        if (View(pet) != null)
        {
            View(pet).onUserskill(skill, entityId);
        }
    }

    public void onUserskillOver(Entity pet, UInt64 skill, int entityId)
    {
        if (View(pet) != null)
        {
            View(pet).onUserskillOver(skill, entityId);
        }
    }

    // The damage type is the font of the floating number.
    public void onRecvDamage(Entity pet, int attackID, int skillID, int damageType, int damage)
    {
        if (View(pet) != null)
        {
            View(pet).ReceiveDamage(damage.ToString(), (FloatFont)damageType);
        }
    }

    public void onSkillHit(Entity pet, int attackID, int skillID)
    {
        if (View(pet) != null)
        {
            View(pet).onSkillHit(skillID);
        }
    }

    // A damage of 0 shows the miss symbol and plays the dodge.
    public void OnMiss(Entity pet)
    {
        if (View(pet) != null)
        {
            View(pet).ReceiveDamage("0", FloatFont.def);
        }
    }

    public void set_HP(Entity pet, int old, int now)
    {
        if (View(pet) != null)
        {
            View(pet).SetHp(old, now);
        }
    }

    public void set_MP(Entity pet, object old, object now)
    {
        if (View(pet) != null)
        {
            View(pet).set_MP(now.ToString());
        }
    }

    // Anger runs from 0 to 100; the rage gauge takes a fraction.
    public void set_Rage(Entity pet, object old, float now)
    {
        if (View(pet) != null)
        {
            View(pet).set_Rage(now / 100);
        }
    }

    public void set_state(Entity pet, object old, object now)
    {
        EntityController view = View(pet);
        if (view == null)
            return;
        // A pet waiting its turn was hidden when shown; a change of state brings it in.
        view.gameObject.SetActive(true);
        view.ChangeState(State(old), State(now));
    }

    ePetState State(object state)
    {
        return (ePetState)Enum.Parse(typeof(ePetState), state.ToString());
    }

    public void onAddBuff(Entity pet, UInt64 serial, int buffId)
    {
        if (View(pet) != null)
        {
            View(pet).onAddBuff(serial, buffId);
        }
    }

    public void onRemoveBuff(Entity pet, UInt64 serial, int buffId)
    {
        if (View(pet) != null)
        {
            View(pet).onRemoveBuff(serial, buffId);
        }
    }
}
