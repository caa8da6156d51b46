/*
 * Drives the card an enemy throws at its pet. OnShow binds it to the owning EnemyEntity, hides it
 * and requests one trail per element, which AddEffect files by element index. Fly lights one trail
 * and fits a parabola to the distance to the pet's Bip001 bone. OnUpdate then moves the root
 * straight at the bone while pushing the child card off that line along the curve, until a trigger
 * contact ends the flight and hides card and trails.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Event;
using DG.Tweening;

public class EnemyCard : EntityLogic
{
    EnemyEntity self;

    Transform card;

    public bool isflying { get; private set; }

    private float speed = 10;

    private float minspeed = 5;

    private float MaxDistence;

    private Vector3 devOri;

    private float a;

    private float MaxDev = 1;

    private Vector3 lastpos;

    /// <summary>
    /// Indexed like property, so a typeid picks both an element and its trail; a slot stays null
    /// until AddEffect fills it.
    /// </summary>
    GameObject[] effects = new GameObject[8];

    private string[] property = new string[8] { "Physics", "Fire" ,"Water" ,"Wind" ,"Lighting" ,"Soil" ,"Light" ,"Dark" };

    Vector3 ro;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);


        self = userData as EnemyEntity;

        self.card = this.gameObject.transform;

        // The root travels the straight line; only this child is pushed off it and turned.
        card = transform.GetChild(0);

        isflying = false;

        gameObject.SetActive(false);

        foreach (string s in property)
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<CardTrail_Effect>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab/EF_CardTrail_" + s + ".prefab", "Effect", Entity.Id);
        }
    }

    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);

        foreach (GameObject go in effects)
        {
            // Slots whose trail has not loaded yet are still null and are skipped.
            if (go != null && GameEntry.GetComponent<EntityComponent>().HasEntity(go.GetComponent<Entity>().Id))
            {
                GameEntry.GetComponent<EntityComponent>().HideEntity(go.GetComponent<Entity>());
            }
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (isflying)
        {
            Vector3 targetpos = self.pet.FindChild("Bip001").position;

            float currentspeed = speed;

            float currentdis = Vector3.Distance(transform.position, targetpos);

            float dev = 0;

            // Speed is minspeed half-way and rises toward speed at both ends, while dev peaks at
            // MaxDev half-way. With MaxDistence 8, a is -1/16; 2 units from the bone, dev = 4 *
            // -1/16 + 1 = 0.75 and speed = Lerp(10, 5, 0.5) = 7.5.
            if (0 < currentdis && currentdis < MaxDistence / 2)
            {
                dev = parabolic(currentdis - MaxDistence / 2);

                currentspeed = Mathf.Lerp(speed, minspeed, currentdis / (MaxDistence / 2));
            }
            else if (currentdis > MaxDistence / 2 && currentdis < MaxDistence)
            {
                dev = parabolic(currentdis - MaxDistence / 2);

                currentspeed = Mathf.Lerp(minspeed, speed, (currentdis - MaxDistence / 2) / (MaxDistence / 2));
            }

            transform.position = Vector3.MoveTowards(transform.position, targetpos, currentspeed * Time.deltaTime);

            card.position = transform.position + devOri * dev;

            // The card faces back along its last step, then is tipped 90 degrees about its own x
            // axis.
            Vector3 dir = lastpos - card.position;

            card.forward = dir;

            card.Rotate(Vector3.left * 90f);

            lastpos = card.position;

        }
        else
        {
            card.localPosition = Vector3.zero;

            card.localRotation = new Quaternion();
        }



    }

    public void Fly(Vector2 devOri, int typeid)
    {
        if (typeid < 0 || typeid >= effects.Length || effects[typeid] == null)
        {
            return;
        }

        effects[typeid].SetActive(true);

        isflying = true;

        // Input x becomes a downward y offset and input y becomes z, with z's sign depending on
        // the battle group: (1, 0.5) gives (0, -1, 0.5) in group 2 and (0, -1, -0.5) otherwise.
        if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == 2)
        {
            this.devOri = new Vector3(0, -devOri.x, devOri.y);
        }
        else
        {
            this.devOri = new Vector3(0, -devOri.x, -devOri.y);
        }

        // Measured from where the root sits now, so callers must place the card before calling
        // Fly.
        MaxDistence = Vector3.Distance(transform.position, self.pet.FindChild("Bip001").position);

        // Chosen so parabolic returns MaxDev at the midpoint and 0 at both ends.
        a = -MaxDev / Mathf.Pow(MaxDistence / 2, 2);

        lastpos = card.position;

        ro = transform.eulerAngles;
    }

    float parabolic(float x)
    {
        return x * x * a + MaxDev;
    }

    public void AddEffect(GameObject effect)
    {
        // The first element name contained in the object name wins, so Lighting is tested before
        // Light; an unmatched name is dropped and a repeat element replaces the earlier trail.
        for (int i = 0; i < 8; i++)
        {
            if (effect.name.Contains(property[i]))
            {
                effects[i] = effect;
                break;
            }
        }
    }

    void OnTriggerEnter(Collider line)
    {
        // Any entity stops the card, not only the pet; trail slots not yet filled are skipped.
        if (line.gameObject.GetComponent<EntityController>() != null)
        {
            isflying = false;

            foreach (GameObject go in effects)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }

            gameObject.SetActive(false);

            return;
        }
    }

}
