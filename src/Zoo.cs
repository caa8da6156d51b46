/*
 * Shows the avatar's battle pets as local entities in the Zoo entity group and rebuilds them
 * whenever the pet list changes or a pet advances. Awake publishes the instance. Start shows the
 * pets and registers the KBEngine handlers, and OnDestroy deregisters them and hides the pets. The
 * entity ids handed out by show are kept in entityIds so that hide can release exactly those
 * entities.
 */
using System.Collections.Generic;
using UnityEngine;
using KBEngine;
using Random = UnityEngine.Random;
using UnityGameFramework.Runtime;

public class Zoo : MonoBehaviour {

    private static Zoo instance;
    private Avatar avatar;
    /// <summary>
    /// Three preset spots, each turned 138 degrees about the vertical axis, exposed through
    /// Positions and Rotations.
    /// </summary>
    private Vector3[] positions = new Vector3[] { new Vector3(-2.7f, 0.04f, 4.7f), new Vector3(-3.7f, 0.04f, 4.6f), new Vector3(-3.9f, 0.04f, 3.4f) };
    private Quaternion[] rotations = new Quaternion[] { Quaternion.Euler(Vector3.up * 138), Quaternion.Euler(Vector3.up * 138), Quaternion.Euler(Vector3.up * 138) };
    private List<int> entityIds = new List<int>();
    public Vector3[] Positions
    {
        get
        {
            return positions;
        }
    }
    public Quaternion[] Rotations
    {
        get
        {
            return rotations;
        }
    }
    public List<int> EntityIds
    {
        get
        {
            return entityIds;
        }
    }

    public static Zoo Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        avatar = KBEngine.KBEngineApp.app.player() as Avatar;

        if (!GameEntry.GetComponent<EntityComponent>().HasEntityGroup("Zoo"))
        {
            GameEntry.GetComponent<EntityComponent>().AddEntityGroup("Zoo", 0f, 0, 0f, 0);
        }

        show();

        // Handlers are bound by method name, so UpdatePets and Evolute must keep these names.
        KBEngine.Event.registerOut("OnBattlePetsChange", this, "UpdatePets");
        KBEngine.Event.registerOut("OnAdvanceSuccess", this, "Evolute");
    }
    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
        hide();
    }
    /// <summary>
    /// Both arguments are ignored; the whole set is rebuilt from BattlePetList.
    /// </summary>
    public void UpdatePets(ulong before, ulong now)
    {
        hide();
        show();
    }
    public void Evolute(ulong serial)
    {
        // evolute animation
        foreach (var item in entityIds)
        {
            var zoo = GameEntry.GetComponent<EntityComponent>().GetEntity(item).Logic as ZooPetLogic;
            // Each pet whose Serial matches gets the birth effect at its transform and the
            // evolution sound, and then all pets are rebuilt.
            if (zoo.Serial == serial)
            {
                GameEntry.GetComponent<EntityComponent>().ShowEntity<DieAwayLogic>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab/EF_PetBorn_01.prefab", "Zoo", zoo.transform);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.pet_evolution);
            }
        }
        hide();
        show();
    }

    void show()
    {
        foreach (var item in avatar.BattlePetList)
        {
            // Each pet gets a fresh local id, recorded so hide can release it; the pet's serial is
            // passed along as user data.
            int id = LocalEntityId.instence.GetNextLocalEntityId();
            entityIds.Add(id);
            GameEntry.GetComponent<EntityComponent>().ShowEntity<ZooPetLogic>(id, "Assets/Character/" + item.petID + ".prefab", "Zoo", item.serial);
        }
    }
    void hide()
    {
        // Hides a copy of the ids, skipping any no longer present, then clears the list so the
        // next show starts fresh.
        List<int> tmp = new List<int>(entityIds);
        foreach (var item in tmp)
        {
            if (GameEntry.GetComponent<EntityComponent>().HasEntity(item))
                GameEntry.GetComponent<EntityComponent>().HideEntity(item);
        }
        entityIds.Clear();
    }
}
