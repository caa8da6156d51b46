/*
 * Moves a playable card. A card that is released flies along a curve toward its XBattleCard
 * target, and it returns to its stored rest position when it misses or is told to. fly sets the
 * side-dependent bend direction and the curve constants. Update then moves the root straight at a
 * speed that depends on the remaining distance, offsetting the child card sideways. OnTriggerEnter
 * decides what a hit means, and DOTween tweens handle the return trips. Whether the card can be
 * dragged depends on the notmoving flag and on XBattleCard's cost check.
 */
using UnityEngine;
using DG.Tweening;
using CALMENO;

public class MagicCard : MonoBehaviour {

    public Vector3 position;
	Renderer render;
    Transform card;

    bool flying = false;
    float MaxDistence;
    public GameObject effect;
    private bool notmoving = true;
    float speed = 10f;
    float minspeed = 5f;
    float MaxDev = 1;
 
    Vector3 devOri;
    /// <summary>
    /// Reads the rest orientation from XBattleCard each time it is used.
    /// </summary>
    public Vector3 rotation { get { return GetComponent<XBattleCard>().endeuler; } }
    float a = 2 / 5;

    Vector3 lastpos;
    Vector3 ro;

    /// <summary>
    /// Reading requires both not moving and enough cost; writing sets only notmoving.
    /// </summary>
    public bool canbedrag { get { return notmoving&&GetComponent<XBattleCard>().enoughcost(); } set { notmoving = value; } }
    void Start() {

        position = transform.position;
        render = GetComponent<Renderer>();
        // The first child is the visible card; it is offset from the root during flight and reset
        // to the root when not flying.
        card = transform.GetChild(0);
        card.localPosition = Vector3.zero;

    }

    void Update () {

     
        if (flying)
        {
            
           
 
            Vector3 target = GetComponent<XBattleCard>().GetPosition();
            float speednow = speed;
            float dis = Vector3.Distance(transform.position, target);
            float dev = 0;
          
            // In the near half the speed lerps from speed at the target to minspeed at the
            // midpoint, and in the far half from minspeed back up to speed, so the card is slowest
            // midway. For example, MaxDistence 10 and dis 2.5 give t = 0.5 and 7.5 units/s. At
            // exactly the midpoint, or at MaxDistence or beyond, speed stays 10 and dev stays 0.
            if (0 < dis && dis < MaxDistence / 2)
            {
                dev = parabolic(dis - MaxDistence / 2);
                speednow = Mathf.Lerp(speed, minspeed, dis / (MaxDistence / 2));
            }
            else if (dis > MaxDistence / 2 && dis < MaxDistence)
            {
                dev = parabolic(dis - MaxDistence / 2);
                speednow = Mathf.Lerp(minspeed, speed, (dis - MaxDistence / 2) / (MaxDistence / 2));
            }

            transform.position = Vector3.MoveTowards(transform.position, target, speednow * Time.deltaTime);
            // Offsets the child along devOri by the curve value, points its forward axis back
            // toward the previous position, then tilts it 90 degrees.
            card.position = transform.position + devOri * dev;
            card.forward = lastpos - card.position;
            card.Rotate(Vector3.left * 90f);
            lastpos = card.position;
        }
        else
        {
            card.localPosition = Vector3.zero;
            card.localRotation = new Quaternion();
        }


 
    }

    public void init() {
        position = transform.position;
        canbedrag = false;
    }

    /// <summary>
    /// With a set in fly to -MaxDev/(d/2)^2, the value is 0 at x = ±d/2 and MaxDev at x = 0. For
    /// example, d = 10 and MaxDev 1 give a = -0.04, and x = 2.5 gives 0.75.
    /// </summary>
    float parabolic(float x) {

        return x * x * a + MaxDev;
    
    }

    public void stopback() {
        transform.DOKill(true);
    }

    public void returnback()
    {
 
        flying = false;
        // canbedrag turns true only when the one-second move completes, and the card lights up
        // again then if it has an XBattleCard.
        transform.DOMove(position, 1f).OnComplete(() => {
            canbedrag = true;
            if (GetComponent<XBattleCard>() != null)
            {
                GetComponent<XBattleCard>().lighton();
            }
        });
        transform.DORotate(rotation, 1f);
        uiclose();
    }
    public void returnbackquickly()
    {
        // Same return as returnback, but over 0.1 s; it also turns off the effect and clears the
        // bend direction.
        flying = false;
        canbedrag = false;
        effect.SetActive(false);
        devOri = Vector2.zero;
        transform.DOMove(position, 0.1f).OnComplete(() => {
            canbedrag = true;
            if (GetComponent<XBattleCard>() != null)
            {
                GetComponent<XBattleCard>().lighton();
            }
        });
        transform.DORotate(rotation, 0.1f);
        uiclose();
    }

    public void uiclose() {
        transform.FindChild("Card/Canvas/description").gameObject.SetActive(false);



    }
    public void uiopen() {
        transform.FindChild("Card/Canvas/description").gameObject.SetActive(true);


    }
    private void OnTriggerEnter(Collider line)
    {
 
        if (line.gameObject.GetComponent<EntityController>() != null)
        {

            // The card is hidden before SkillStart; if SkillStart returns true, the card stays
            // hidden and nothing is reset.
            gameObject.SetActive(false);
            if (GetComponent<XBattleCard>().SkillStart())
            {
                return;
            }

            if (GetComponent<XBattleSkillCard>() != null)
            {
                GetComponent<XBattleSkillCard>().Canmove = true;
            }

            // Otherwise the tweens are paused and the card snaps back to its rest position and
            // rotation, becomes visible and can be dragged again.
            transform.DOPause();
         

    transform.position=position ;
           transform.eulerAngles = rotation;
            gameObject.SetActive(true);
           flying = false;
      

    effect.SetActive(false);
         

        devOri = Vector2.zero;

        canbedrag = true;
          

         

        }
        else if (line.gameObject.tag == "Card")
        {
            // Touching another object tagged Card is ignored.
            return;

        }
       else
        {
            // Any other collider sends the card back over 0.1 s.
            returnbackquickly();
        }
 
    }

    public void fly(Vector2 devOri)
    {
        
 
        transform.DOKill(false);
        // Turns the 2D bend into an offset in the card's y-z plane, flipping the z sign for battle
        // groups other than 1.
        if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == 1)
        {
            this.devOri = new Vector3(0, -devOri.x, devOri.y);
        }
        else {
            this.devOri = new Vector3(0, -devOri.x, -devOri.y);
        }
        flying = true;
        effect.SetActive(true);
        canbedrag = false;
        MaxDistence = Vector3.Distance(transform.position, GetComponent<XBattleCard>().GetPosition());
        Vector3 target = GetComponent<XBattleCard>().GetPosition();
        float dis = Vector3.Distance(transform.position, target);
   
       
        // dis equals MaxDistence here. If the card already sits on its target, dis is 0 and a
        // becomes infinite, but Update then skips both curve branches and dev stays 0.
        a = -MaxDev/Mathf.Pow(dis/2, 2f);

        // lastpos starts at the card's current position so the first flying frame has a previous
        // point to face from.
        lastpos = card.position;
        ro = transform.eulerAngles;
        if (GetComponent<XBattleSkillCard>() != null)
        {
            GetComponent<XBattleSkillCard>().Canmove = false;
        }
    }

    public void showOutLine() {



    }
    public void closeOutLine() {


    }

    public float getdistence(Vector3 controller)
    {
        return Vector3.Distance(controller, position);
   
    }
    public Vector3 getforward(Vector3 controller)
    {
        // Vector from the given point to the rest position, not normalized.
        return position- controller;
    }
    
}
