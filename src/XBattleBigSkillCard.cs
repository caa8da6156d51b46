/*
 * Shows a pet's ultimate-skill card at a fixed spot on the local player's desk. It draws the card
 * face from the pet's ultimate skill record and starts a trail and two effect entities. OnShow
 * must run first, because it stores the record, the pet id and the face renderer that OnUpdate,
 * OnDeath, SkillStart and the getters read. Each frame while the face is off screen, OnUpdate
 * places a glow in front of the camera, mirrored to the side the card lies on. The card hides
 * itself when its pet dies or its skill is sent, and OnHide then clears the glow, border, trail
 * and death subscription.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

using GameFramework.Event;
using UnityGameFramework.Runtime;
using CALMENO;
using KBEngine;
using Entity = UnityGameFramework.Runtime.Entity;
public class XBattleBigSkillCard : XBattleCard
{
    EntityController character;
    int petid;
    Transform characterPos;
    DRmagic dr;
    CombatPetSkill cps;
    GameObject light;
    MeshRenderer r;

    public XBattleBigSkillCard()
    {
        
    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        border.SetActive(false);
        character = userData as EntityController;

        // Ultimate skills without a skill record return here, so dr, petid, r and characterPos
        // stay unset; OnUpdate then does nothing and OnHide finds no trail, while the getters
        // still run on them.
        cps = character.getpetUltimateSkill();

        if (cps == null)
        {
            return;
        }
        dr = cps.dr;
        // Zeroing the consume before DrawCard makes the face show a cost of 0, in line with
        // enoughcost always returning true.
        cps.skillConsume = 0;
        GameEntry.GetComponent<CardResourceComponent>().DrawCard(cps, gameObject, cps.dr, cps.skillConsume,ShaderType.G_Star_Actor);

        petid = character.PetInfos.id;
        transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        // Battle group 1 uses desk01 and any other value uses desk02. Child 4 of CardGroup lies
        // past the four slots that skill cards take, and the two yaw angles differ by exactly 180
        // degrees, so the card faces its own side of the table.
        if ((((Avatar)KBEngineApp.app.player())).getBattleGroups() == 1)
        {
            transform.position= GameObject.Find("desk01").transform.GetChild(0).FindChild("CardGroup").GetChild(4).transform.position;
            transform.eulerAngles = new Vector3(-20.227f, 122.44f, 2.063f);
        }
        else
        {
            transform.position = GameObject.Find("desk02").transform.GetChild(0).FindChild("CardGroup").GetChild(4).transform.position;
            transform.eulerAngles = new Vector3(-20.227f, 302.44f, 2.063f);
        }

        gameObject.tag = "Card";
        gameObject.GetOrAddComponent<MagicCard>().init();

         
        // OnHide removes this subscription, so each show has to be matched by a hide.
        GameEntry.GetComponent<EventComponent>().Subscribe(DeathEventArgs.EventId, OnDeath);

        characterPos = character.transform.FindChild("Bip001");

        // The trail prefab name ends with the character's property entry for the skill's Type, and
        // this card's entity id goes along as userData.
        GameEntry.GetComponent<EntityComponent>().ShowEntity<CardTrail_Effect>(LocalEntityId.instence.GetNextLocalEntityId(),
      "Assets/SFX/Effects/Prefab/EF_CardTrail_" + character.property[dr.Type] + ".prefab", "Effect", Entity.Id);

        GetComponent<MagicCard>().canbedrag = true;
        endeuler = transform.eulerAngles;
        // Each card has its own glow object; OnHide destroys it, after which a later show creates it
        // again.
        if (light == null)
        {
            light = Instantiate(Resources.Load<GameObject>("light"));
        }
        r = transform.FindChild("Card/ui").GetComponent<MeshRenderer>();

        // Row 9001 of DReffect supplies one asset path. Both effect entities get this card's
        // Entity, with 1 or 2 as userData.
        var de = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(9001);
        object[] vs = { Entity, 1 };
        GameEntry.GetComponent<EntityComponent>().ShowEntity(LocalEntityId.instence.GetNextLocalEntityId(), typeof(XbattleBigSkillCardEffect),de.AssetPath, "Effect", vs);
         object[] vss = { Entity,2};
        GameEntry.GetComponent<EntityComponent>().ShowEntity<XbattleBigSkillCardEffect>(LocalEntityId.instence.GetNextLocalEntityId(),"Assets/SFX/Effects/Prefab_Y/A_kapai_dazhao.prefab", "Effect", vss);
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        if (cps == null)
        {
            return;
        }
        // Key 5 throws the ultimate the way a drag does, along direction (-1, 1).
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            GetComponent<MagicCard>().fly(new Vector2(-1, 1));
        }

        if (r.isVisible == true)
        {
            light.SetActive(false);
        }
        else
        {
            // The y of this cross product is positive when the card lies to the camera's right.
            // For example, forward (0,0,1) with offset (1,0,0) gives (0,1,0), so the x scale stays
            // 0.001; to the left it becomes -0.001, mirroring the glow.
            var lightdir = Vector3.Cross(Camera.main.transform.forward,transform.position-Camera.main.transform.position);
            var lightsc = light.transform.localScale;
            lightsc.x= (lightdir.y < 0) ? -0.001f : 0.001f;
            light.transform.localScale = lightsc;
            // The glow sits 0.8 units ahead of the camera. LookAt aims its forward at the camera,
            // and the 180-degree local turn then points it back along the view.
            light.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 0.8f;
            light.transform.LookAt(Camera.main.transform);

            light.transform.Rotate(Vector3.up*180);
            light.SetActive(true);
        }
    }
    /// <summary>
    /// 隐藏时重置状态。
    /// </summary>
    /// <param name="userData"></param>
    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        if (light != null)
        {
            Destroy(light);
        }
        // Each entity is hidden only while the entity component still holds it, so a border or
        // trail already removed elsewhere is skipped.
        if (border.GetComponent<Entity>() != null && GameEntry.GetComponent<EntityComponent>().HasEntity(border.GetComponent<Entity>().Id))
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(border.GetComponent<Entity>());
        }

        // cardtrail stays unset for a card without a skill record, which shows no trail.
        if (cardtrail != null && GameEntry.GetComponent<EntityComponent>().HasEntity(cardtrail.GetComponent<Entity>().Id))
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(cardtrail.GetComponent<Entity>().Id);
        }
        GameEntry.GetComponent<EventComponent>().Unsubscribe(DeathEventArgs.EventId, OnDeath);
    }


    void OnDeath(object sender, GameEventArgs e)
    {

        DeathEventArgs args = e as DeathEventArgs;
        if (args.ID == petid)
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        }
    }
    /// <summary>
    /// 按下显示技能演出界面
    /// </summary>
    public override bool SkillStart()
    {
        ((Avatar)KBEngineApp.app.player()).userSkill(cps.serial);
        // There is no MP check: the serial goes to the player avatar, the card hides at once and
        // the result is always true.
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        return true;
    }
    /// <summary>
    /// 获取特效发射点
    /// </summary>
    /// <returns></returns>
    public override Vector3 GetPosition()
    {
        return characterPos.position;
    }
    /// <summary>
    /// 获取卡牌类型
    /// </summary>
    /// <returns></returns>
    public override int GetCardType()
    {
        return cps.dr.Type;
    }
    /// <summary>
    /// 判断mp是否足够
    /// </summary>
    public override bool enoughcost()
    {
        return true;
    }
    public override void lighton()
    {
        base.lighton();
        border.SetActive(true);
    }
    public override void lightoff()
    {
        base.lightoff();
        border.SetActive(false);
    }
}
