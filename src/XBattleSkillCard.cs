/*
 * Runs a pet's ordinary skill card. OnShow draws it from the XCharacterSkill passed in and flies
 * it from the desk's creation point, first to slot 0 and then to its own slot. It also wires the
 * card to death, MP, card-move and card-loss events. The slot Index is re-read from the character
 * on every use, so cards leaving earlier slots change where this one moves. MP updates toggle the
 * border that marks the card as affordable, but only between lighton and lightoff. SkillStart
 * checks MP, sends the skill serial to the player avatar and hides the card.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

using GameFramework.Event;
using UnityGameFramework.Runtime;
using CALMENO;
using KBEngine;
using Entity = UnityGameFramework.Runtime.Entity;
using DG.Tweening;
using UnityEngine.EventSystems;
using GameFramework.Resource;

public class XBattleSkillCard : XBattleCard,IPointerEnterHandler, IPointerDownHandler
{
    /// <summary>
    /// Payload that OnShow expects as userData: the owning character, the skill record, and the
    /// index that GetIndex reports.
    /// </summary>
    public class XCharacterSkill
    {
        public EntityController character;
        public CombatPetSkill skill;
        public int index;
        public bool isborn;
    }
    XCharacterSkill skillInfo;
    /// <summary>
    /// Positions of CardGroup children 0 to 3, filled in OnShow.
    /// </summary>
    public Vector3[] indexpos = new Vector3[4];
    Transform characterPos;
    int petid;
    bool ec;
    /// <summary>
    /// Assigning ecost also shows or hides the border, so this setter is what lights an affordable
    /// card.
    /// </summary>
    public bool ecost {
        set
        {
            border.SetActive(value);
            ec = value;
        }
        get
        {
            return ec;
        }
    }
    /// <summary>
    /// True between lighton and lightoff; OnSetMP updates ecost only while it is true.
    /// </summary>
    bool canlight = true;
    public delegate void move(float delaytime,bool isnotchange = false);
    public move aftershow;
    /// <summary>
    /// Set when the entry flight ends and cleared in OnHide; OnCardMove moves the card only while
    /// it is set.
    /// </summary>
    bool canmove;

   public bool Canmove
    {
        get
        {
            return canmove;
        }

        set
        {
            canmove = value;
        }
    }
    /// <summary>
    /// Asks the character each time, using the skill's dr.Id, so the value can differ from
    /// skillInfo.index, which GetIndex returns.
    /// </summary>
    int Index
    {
        get
        {
            return skillInfo.character.GetCardIndex(skillInfo.skill.dr.Id);
        }
    }


    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        skillInfo = userData as XCharacterSkill;

        GameEntry.GetComponent<CardResourceComponent>().DrawCard(skillInfo.skill, gameObject, skillInfo.skill.dr, skillInfo.skill.skillConsume, ShaderType.G_Star_Actor);
       
        petid = skillInfo.character.PetInfos.id;



        transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);

        if ((((Avatar)KBEngineApp.app.player())).getBattleGroups()== 1)
        {
            transform.position = GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_shiban_1/createpoint").transform.position;
            transform.rotation = Quaternion.Euler(0, -90, -90);
            endeuler = new Vector3(284.66f, 66.93f, -0.51f);
            for (int i = 0; i < indexpos.Length; i++)
            {
                indexpos[i] = GameObject.Find("desk01").transform.GetChild(0).FindChild("CardGroup").GetChild(i).transform.position;
            }
        }
        else
        {
            transform.position = GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_shiban_1/createpoint").transform.position;
            transform.rotation = Quaternion.Euler(0, -90, -90);
            endeuler = new Vector3(284.66f, 246.93f, 2.53f);
            for (int i = 0; i < indexpos.Length; i++)
            {
                indexpos[i] = GameObject.Find("desk02").transform.GetChild(0).FindChild("CardGroup").GetChild(i).transform.position;
            }
        }
        // Lighting stays off during the entry flight, so MP events cannot light the border
        // mid-flight.
        lightoff();
        // The flight rises to y 0.5 in 0.1 s, turns to endeuler in 0.5 s, then moves to slot 0 in
        // 0.3 s before sliding to its own slot in 0.5 s, 1.4 s in all.
        transform.DOMoveY(0.5f, 0.1f).OnComplete(()=> {
            transform.DORotate(endeuler, 0.5f).OnComplete(()=> {
                transform.DOMove(indexpos[0], 0.3f).OnComplete(()=> {
                    canmove = true;
                    GetComponent<MagicCard>().canbedrag = true;
                    // ecost is true when MP is at least the consume; for example, MP 3 with
                    // consume 3 gives true.
                    ecost = skillInfo.character.PetInfos.getMP() < skillInfo.skill.skillConsume ? false : true;
                    lighton();
                    // Index is read again on completion, so a shift during the move lands the card
                    // on its current slot.
                    transform.DOMove(indexpos[Index], 0.5f).OnComplete(()=>{ GetComponent<MagicCard>().position = indexpos[Index]; });
                });
            });
        });
        gameObject.tag = "Card";

        gameObject.GetOrAddComponent<MagicCard>().init();

        GameEntry.GetComponent<EventComponent>().Subscribe(DeathEventArgs.EventId, OnDeath);

        GameEntry.GetComponent<EventComponent>().Subscribe(OnSetMpEventArgs.EventId, OnSetMP);

        GameEntry.GetComponent<EventComponent>().Subscribe(CardMoveEventArgs.EventId, OnCardMove);

        GameEntry.GetComponent<EventComponent>().Subscribe(CardLossEventArgs.EventId, OnCardLoss);


        characterPos = skillInfo.character.transform.FindChild("Bip001");

        GameEntry.GetComponent<EntityComponent>().ShowEntity<CardTrail_Effect>(LocalEntityId.instence.GetNextLocalEntityId(),
      "Assets/SFX/Effects/Prefab/EF_CardTrail_" + skillInfo.character.property[skillInfo.skill.dr.Type] + ".prefab", "Effect", Entity.Id);
        transform.FindChild("Card/Canvas/description").gameObject.SetActive(false);
    }
    void OnCardLoss(object sender, GameEventArgs e)
    {
        CardLossEventArgs args = e as CardLossEventArgs;
        // Loss ids are 1-based: a card in slot 2 matches id 3 and starts after 0.2 s, so losses
        // are staggered by slot.
        foreach(var v in args.lossid)
        {
            if(Index == v-1)
            {
                StartCoroutine(lossdelay(Index * 0.1f));
                
            }
        }
    }
    IEnumerator lossdelay(float time)
    {
        yield return new WaitForSeconds(time);
        GetComponent<MagicCard>().canbedrag = false;
        // Running tweens are killed without completing, then the card slides by (-0.4, -0.2, -0.2)
        // in local space for 0.2 s. After that it hides and reports its slot to the character.
        transform.DOKill(false);
        var pos = transform.localPosition;
        transform.DOLocalMove(new Vector3(pos.x - 0.4f, pos.y - 0.2f, pos.z - 0.2f), 0.2f).OnComplete(()=> {
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
            skillInfo.character.ShowAfterLoss(skillInfo.skill, Index);
        });
    }
    void OnCardMove(object sender, GameEventArgs e)
    {
        CardMoveEventArgs args = e as CardMoveEventArgs;
        // Only cards at or before the event's slot move, delayed by their distance from it. For
        // example, event index 3 with a card in slot 1 waits 0.2 s.
        if (canmove && Index <= args.index)
        {
            StartCoroutine(delay((args.index - Index) * 0.1f));
        }
        // MagicCard's stored spot follows the current slot even when the card does not move.
        GetComponent<MagicCard>().position = indexpos[Index];
    }
    IEnumerator delay(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        // Index is read after the wait, so the card goes to the slot it holds by then.
        transform.DOKill(false);
        transform.DOMove(indexpos[Index], 0.5f);
    }

    void OnSetMP(object sender, GameEventArgs e)
    {

        OnSetMpEventArgs args = e as OnSetMpEventArgs;
        // While lit, the border follows whether the event's MP covers the consume.
        if(canlight)
        ecost = args.mp < skillInfo.skill.skillConsume?false:true;
    }
    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds,realElapseSeconds);
        // The key is Alpha0 plus the slot, so slot 2 responds to key 2.
        if (Input.GetKeyDown((KeyCode)Index+(int)KeyCode.Alpha0))
        {
            GetComponent<MagicCard>().fly(new Vector2(-1, 1));
            lightoff();
        }

    }

    /// <summary>
    /// 隐藏时重置状态。
    /// </summary>
    /// <param name="userData"></param>
    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        // Tweens still running would call back into the card once it is reused, so they end here
        // and the card waits for its next entry flight before it moves again.
        transform.DOKill(false);
        canmove = false;
        if (GameEntry.GetComponent<EntityComponent>().HasEntity(cardtrail.GetComponent<Entity>().Id))
        {
            GameEntry.GetComponent<EntityComponent>().HideEntity(cardtrail.GetComponent<Entity>().Id);
        }
        GameEntry.GetComponent<EventComponent>().Unsubscribe(DeathEventArgs.EventId, OnDeath);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(OnSetMpEventArgs.EventId, OnSetMP);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(CardMoveEventArgs.EventId, OnCardMove);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(CardLossEventArgs.EventId, OnCardLoss);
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
        // Too little MP, for example MP 2 against consume 3, leaves the card in hand, re-enables
        // lighting and returns false.
        if(skillInfo.character.PetInfos.getMP()- skillInfo.skill.skillConsume<0)
        {
            canlight = true;
            return false;
        }
        ((Avatar)KBEngineApp.app.player()).userSkill(skillInfo.skill.serial);
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        skillInfo.character.ShowAfterLoss(skillInfo.skill, Index);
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
    /// Returns the index stored at creation; XBattleObject.LossCardById uses it.
    /// </summary>
    public int GetIndex()
    {
        return skillInfo.index;
    }


    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);

    }

    /// <summary>
    /// 获取卡牌类型
    /// </summary>
    /// <returns></returns>
    public override int GetCardType()
    {
        return skillInfo.skill.dr.Type;
    }
    /// <summary>
    /// 判断是否耗费
    /// </summary>
    public override bool enoughcost()
    {
       return ecost;
    }

    public override void lighton()
    {
        base.lighton();
        canlight = true;
        // The border shows only when the last cost check found enough MP.
        border.SetActive(ecost);
    }

    public override void lightoff()
    {
        base.lightoff();
        canlight = false;

        border.SetActive(false);
    }

    /// <summary>
    /// Pointer events reach this handler only through the scene's EventSystem and a raycaster.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.lazer_directing);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.grab_card);
    }
}
