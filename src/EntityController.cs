/*
 * Drives the on-screen body of one battle pet. OnShow binds it to the networked Pet entity whose
 * id arrives as userData, builds its life bar, head panel, animator, effect manager and state
 * machine, and preloads the effect prefabs its skills and buffs can use. Each frame, OnUpdate
 * walks the model toward the server position, keeps the life bar facing the camera and updates
 * floating text. Server callbacks such as onUserskill, onSkillHit, onAddBuff, SetHp and set_MP
 * become animations, effects, sounds and state changes, and the card methods keep a four-slot
 * record of which skill cards are shown. OnHide tears down what OnShow built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using DG.Tweening;
using UnityEngine;
using System.Reflection;
using GameFramework.Resource;
using GameFramework.Sound;
using UnityEngine.UI;
using FairyGUI;
using GameFramework.Fsm;
using GameFramework;
using GameFramework.DataTable;
using GameFramework.DataNode;
using System.Linq;

public class EntityController : EntityLogic
{
    private FloatFontManager floatFonts;
    HeadComponent headComponent;
    private Image buttom;
    private Image up;
    /// <summary>
    /// Cached Bip001 child. OnUpdate looks it up while it is null and reads its local height to
    /// offset the head panel.
    /// </summary>
    Transform bip;
    [SerializeField]
    Transform blood;

    public Transform Blood
    {
        get { return blood; }
    }

    [SerializeField]
    protected int petId;

    protected CAnimator m_Animator;
    protected IFsm<EntityController> m_Fsm;
    protected List<CombatPetSkill> skillLst;
    protected CharacterController m_CharacterController;
    protected EffectManager m_EffectManager;
    /// <summary>
    /// Units per second for the walk toward petPoition. Init reads it once from the pet's MoveSpeed
    /// property.
    /// </summary>
    protected float moveSpeed;
    /// <summary>
    /// Target position from the server. OnUpdate forces its y to 0 and moves the model toward it
    /// each frame.
    /// </summary>
    public Vector3 petPoition;

    public CALMENO.DRpet DRP
    {
        get
        {
            return drp;
        }
    }

    public MPController mpshow;

	public RageController Rage;

    private CALMENO.DRpet drp;

	private SoundComponent sound;

    /// <summary>
    /// Eight element names. loadAssets builds one card trail prefab path from each of them.
    /// </summary>
    private string[] m_property = new string[]
	{
		"Physics",
		"Fire",
		"Water",
		"Wind",
		"Lighting",
		"Soil",
        "Light",
        "Dark"
	};

    public string[] property
    {
        get
        {
            return m_property;
        }
    }

    /// <summary>
    /// Set by ShowCard or ShowBigCard. While it is false, onLossCardsByCount ignores the event,
    /// set_MP fires no MP event, the death callback hides no cards and OnHide fires no death event.
    /// </summary>
    private bool isshowcard;

    /// <summary>
    /// 宠物信息
    /// </summary>
    public Pet PetInfos
    {
        get
        {
			// Looked up from the client entity table on every access. Several methods check it for
			// null before use.
			return (Pet)KBEngine.KBEngineApp.app.findEntity(petId);
		}
	}

    public EffectManager EffectMgr
    {
        get
        {
            return m_EffectManager;
        }
    }

    protected internal override void OnInit(object userData)
	{
		base.OnInit(userData);

    }
 
    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        floatFonts = new FloatFontManager(this);
        // The LifeBar prefab is instantiated under this entity. Its child 1 is the bottom bar that
        // SetHp tweens, and the same parent's child 2 is the top bar that SetHp sets directly.
        buttom = ((GameObject)Instantiate(Resources.Load("LifeBar"), transform)).transform.GetChild(1).GetComponent<Image>();
        up =buttom.transform.parent.GetChild(2).GetComponent<Image>();
        blood = transform.FindChild("GD_Blood");
        m_EffectManager = new EffectManager(this);

        // PetInfos reads petId, so this assignment must come before every use of PetInfos below.
        // userData must be a boxed int.
        petId = (int)userData;
        PetInfos.renderObj = this;
        m_CharacterController = GetComponent<CharacterController>();
        m_Animator = new CAnimator(GetComponent<Animator>(), this);
        // Pet table row whose Id equals the pet's PetID property. ShowEffect and the buff methods
        // later read its EffId, and PlayAniSound reads its sound lists.
        drp = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRpet>().GetDataRow((x) => x.Id == (int)PetInfos.getDefinedProperty("PetID"));
		sound = GameEntry.GetComponent<SoundComponent> ();

        // The FSM is keyed by the entity id as a string, the same key OnHide passes to DestroyFsm.
        // It must exist before ChangeState runs below.
        m_Fsm = GameEntry.GetComponent<FsmComponent>().CreateFsm(Entity.Id.ToString(), this, new EntityIdleState(), new EntityStatePlayed(), new EntityStateRun(), new EntityStateUseSkill());
        m_Fsm.Start<EntityIdleState>();
        Init();
        skillLst = PetInfos.getSkillList();
        // Moves the ultimate skill to the front of the list, where ShowCard skips it. The break is
        // required because Remove and Insert change the list, and continuing the foreach would
        // throw on its next step.
        foreach (CombatPetSkill cdpt in skillLst)
        {
            if (cdpt.skillID == getUltimateSkill().Id)
            {
                skillLst.Remove(cdpt);
                skillLst.Insert(0, cdpt);
                break;
            }
        }
        // Moves from idle into whatever state the server reports for the pet.
        ChangeState(ePetState.eState_Idle, PetInfos.getState());

        petPoition = PetInfos.position;

        ShowShadow();

        CreateHeadComponent();
        set_MP(PetInfos.getDefinedProperty("MP").ToString());

        loadAssets();

        // Subscribes onLossCardsByCount by name. OnHide deregisters every handler of this object.
        KBEngine.Event.registerOut("onLossCardsByCount", this, "onLossCardsByCount");
        if (PetInfos.getBattleIndex()>0)
        {
            gameObject.SetActive(false);
        }
		// Everything above runs for every pet. The experience record below is kept only for pets
		// in the player's own battle group, where the pet's exp is stored under PetInBattle, keyed
		// by the pet's serial.
		if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() != PetInfos.getBattleGroups())
		{
			return;
		}
		int exp = ((Avatar)KBEngine.KBEngineApp.app.player()).PetsList [(ulong)PetInfos.getDefinedProperty ("PetSerial")].petExp;
		IDataNode dataNode = GameEntry.GetComponent<DataNodeComponent>().GetOrAddNode("PetInBattle");
		dataNode.GetOrAddChild (PetInfos.getDefinedProperty ("PetSerial").ToString ()).SetData<VarInt> (exp);
    }

    /// <summary>
    /// Shared registry of requested asset paths. HasLoad and AddLoad keep each path from being
    /// requested twice.
    /// </summary>
    private CardResourceComponent cardResources;


    /// <summary>
    /// Preloads effect prefabs for every skill in skillLst. It covers each attack action's effects,
    /// then the continuing and show effects of the self buff and the target buff when their ids are
    /// non-zero, and finally one card trail prefab per element. A zero id in a buff's continuing
    /// list is skipped.
    /// </summary>
    void loadAssets()
    {
        cardResources = GameEntry.GetComponent<CardResourceComponent>();
        foreach(CombatPetSkill cps in skillLst)
        {
            CALMENO.DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(x => x.Id == cps.skillID);
            foreach(int i in drm.Attack)
            {
                CALMENO.DRaction dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == i);
                foreach(int effid in dr.Effects)
                {
                    CheckAndAdd(effid);
                }
            }
            if (drm.SelfBuffID!=0)
            {
                CALMENO.DRbuff selfbuff = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRbuff>().GetDataRow(x => x.Id == drm.SelfBuffID);
                foreach(int showid in selfbuff.Effect_continue)
                {
                    if (showid == 0) continue;
                    CheckAndAdd(showid);
                }
                if (selfbuff.Effect_Show != 0)
                {
                    CheckAndAdd(selfbuff.Effect_Show);
                }
            }

            if (drm.BuffID != 0)
            {
                CALMENO.DRbuff buff = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRbuff>().GetDataRow(x => x.Id == drm.BuffID);
                foreach (int showid in buff.Effect_continue)
                {
                    if (showid == 0) continue;
                    CheckAndAdd(showid);
                }
                if (buff.Effect_Show != 0)
                {
                    CheckAndAdd(buff.Effect_Show);
                }
            }
        }
        foreach (string s in property)
        {
            if (!cardResources.HasLoad("Assets/SFX/Effects/Prefab/EF_CardTrail_" + s + ".prefab"))
            {
                // The path is marked right after the request, before loading finishes, so a second
                // request made while the first is still loading is skipped.
                GameEntry.GetComponent<ResourceComponent>().LoadAsset("Assets/SFX/Effects/Prefab/EF_CardTrail_" + s + ".prefab", new LoadAssetCallbacks(LoadPrefabSuccess, LoadPrefabFailure));
                cardResources.AddLoad("Assets/SFX/Effects/Prefab/EF_CardTrail_" + s + ".prefab");
            }
        }
    }

    /// <summary>
    /// Tries the pet-specific row first, whose id is the effect id plus PetID times 1000000. For
    /// example, effect 12 with PetID 3 tries row 3000012 and falls back to row 12. With no row in
    /// either place, nothing is loaded.
    /// </summary>
    void CheckAndAdd(int j)
    {
        CALMENO.DReffect dre;
        if (GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == j+ (int)PetInfos.getDefinedProperty("PetID")*1000000))
        {
            dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == j+ (int)PetInfos.getDefinedProperty("PetID") * 1000000);
        }
        else
        {
            dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == j);
        }
        if (dre == null)
        {
            return;
        }
        if (!cardResources.HasLoad(dre.AssetPath))
        {
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(dre.AssetPath, new LoadAssetCallbacks(LoadPrefabSuccess, LoadPrefabFailure));
            cardResources.AddLoad(dre.AssetPath);
        }
    }

    void LoadPrefabSuccess(string assetName, object asset, float duration, object userData)
    {
		// Loaded prefabs go to the shared card resource component. Failed loads are ignored.
		GameEntry.GetComponent<CardResourceComponent>().AddEffect(asset);
	}

    void LoadPrefabFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
    {

    }

    /// <summary>
    /// Adds a FairyGUI panel built from the Head package to the GD_Blood child and keeps its root
    /// as the head component. Buff icons and the height offset go through that component.
    /// </summary>
    void CreateHeadComponent()
    {
        UIPanel up = transform.FindChild("GD_Blood").gameObject.AddComponent<UIPanel>();
        up.componentName = up.packageName = "Head";
        headComponent = (up.ui as HeadComponent);
    }

    /// <summary>
    /// Picks the shadow prefab from the last digit of PetID: 1 takes the _S prefab, 2 the _M and 3
    /// the _L. For example, PetID 1012 gets _M. Any other last digit shows no shadow, and the
    /// shadow entity is attached to this game object.
    /// </summary>
    void ShowShadow()
    {
        if (PetInfos.getDefinedProperty("PetID").ToString().EndsWith("1"))
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<Shadow>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Prefab/Shadow/actor_shadow_01_S.prefab", "Pet", gameObject);
        }
        else if (PetInfos.getDefinedProperty("PetID").ToString().EndsWith("2"))
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<Shadow>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Prefab/Shadow/actor_shadow_01_M.prefab", "Pet", gameObject);
        }
        else if (PetInfos.getDefinedProperty("PetID").ToString().EndsWith("3"))
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<Shadow>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Prefab/Shadow/actor_shadow_01_L.prefab", "Pet", gameObject);
        }
    }

    /// <summary>
    /// Handles the skill whose serial matches, using the first action in its Attack list. Effects
    /// start in a fixed order: bone effects, bone-following effects, then FlyBack and Positon aimed
    /// at entityid. A missing action row ends the call with nothing shown.
    /// </summary>
    public void onUserskill(UInt64 skill , Int32 entityid)
    {

        foreach (CombatPetSkill cps in PetInfos.getSkillList())
        {
            if (cps.serial != skill)
                continue;
            CALMENO.DRaction dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == cps.dr.Attack[0]);
            if (dr == null)
            {
                return;
            }
            ShowEffect(dr, eEffectType.Skeleton);
            ShowEffect(dr, eEffectType.SkeletonPositon);
            ShowEffect(dr, eEffectType.FlyBack, entityid,cps.dr.Id);
            ShowEffect(dr, eEffectType.Positon, entityid,cps.dr.Id);

            // Types 1, 2, 3, 4 and 8 play the action animation and return to the played state when
            // it ends. Type 7 also sets a keyframe callback. Type 5 and unknown types play
            // nothing, but the switch to the use-skill state below still happens.
            switch (cps.dr.SkillType)
            {
                //近战
                case 1:
                    PlayAnimation(dr.Name, dr.Speed, false, new PlayOnceFinised(ChangeStateBackToPlayed));
                    break;
                //击退
                case 2:
                //远程
                case 3:
                case 8:
                    PlayAnimation(dr.Name, dr.Speed, false, new PlayOnceFinised(ChangeStateBackToPlayed));
                    break;
                //radom
                case 7:
                    // Arguments for the keyframe callback are the action row, the Positon effect
                    // type and the target id. The keyframe itself is the action's first KeyFrame.
                    object[] obj = new object[3];
                    obj[0] = dr;
                    obj[1] = eEffectType.Positon;
                    obj[2] = entityid;
                    PlayAnimation(dr.Name, dr.Speed, false, new PlayOnceFinised(ChangeStateBackToPlayed),null,dr.KeyFrame[0],obj);
                    break;
                //隐身步 特殊处理
                case 4:
                    PlayAnimation(dr.Name, dr.Speed, false, new PlayOnceFinised(ChangeStateBackToPlayed));
                    break;
                //无敌技能
                case 5:
                    break;

                default:
                    break;
            }

            ChangeState(ePetState.eState_Played, ePetState.ENTITY_STATE_UseSkill);
            // Only the first skill with this serial is handled.
            break;
        }


    }

	/// <summary>
	/// Starts each effect of an action. A type of None plays all of them, while any other type
	/// plays only rows of that type, which is how onUserskill starts them in a set order. Positon
	/// and FlyBack effects take the controller of entity entityid as their target, so that entity
	/// must exist. Fly rows start nothing.
	/// </summary>
	public void ShowEffect(CALMENO.DRaction dra,eEffectType type = eEffectType.None,int entityid = 0,int skillid = 0)
    {
        for (int i = 0; i <dra.Effects.Count;i++)
        {
            int effid = dra.Effects[i];
            //先查找是否有特殊配置的粒子，若没有则查找全局粒子配置
            CALMENO.DReffect dre;
            // Worked example: with EffId 7, effect 25 tries row 7000025 before row 25.
            if (GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == effid + drp.EffId * 1000000))
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == effid + drp.EffId * 1000000);
            }
            else
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == effid);
            }

            if (dre == null)
            {
                continue;
            }
            if (type!= eEffectType.None&&dre.Type!=(int)type)
            {
                continue;
            }

            switch ((eEffectType)dre.Type)
            {
                //骨骼
                case eEffectType.Skeleton:
                    m_EffectManager.AddEffect(dre.Id);
                    break;
                //传送
                case eEffectType.Positon:
                    SkillEffectInfo sei = new SkillEffectInfo();
                    sei.dre = dre;
                    sei.self = this;
                    sei.target = GameEntry.GetComponent<EntityComponent>().GetEntity(entityid).GetComponent<EntityController>();
                    m_EffectManager.AddEffect(dre.Id, sei);
                    break;
                case eEffectType.Fly:
                    break;
                //跟随移动的骨骼
                case eEffectType.SkeletonPositon:
                    SkillEffectInfo sei2 = new SkillEffectInfo();
                    sei2.dre = dre;
                    sei2.self = this;
                    m_EffectManager.AddEffect(dre.Id, sei2);
                    break;
                case eEffectType.Rotate:
                    SkillEffectInfo sei3 = new SkillEffectInfo();
                    sei3.dre = dre;
                    sei3.self = this;
                    m_EffectManager.AddEffect(dre.Id, sei3);
                    break;
                case eEffectType.FlyBack:
                    SkillEffectInfo sei4 = new SkillEffectInfo();
                    sei4.dre = dre;
                    sei4.self = this;
                    sei4.target = GameEntry.GetComponent<EntityComponent>().GetEntity(entityid).GetComponent<EntityController>();
                    sei4.skillid = skillid;
                    m_EffectManager.AddEffect(dre.Id, sei4);
                    break;
                default:
                    break;
            }
        }
    }

    //仅用于持续类buff的播放
    public void ShowEffect(CALMENO.DRbuff drb)
    {
        // The show effect is appended after the continuing effects so both kinds start. Unlike the
        // action overload, Positon effects here target this pet itself and no type filter applies.
        List<int> dres = new List<int>(drb.Effect_continue);
        dres.Add(drb.Effect_Show);
        for (int i = 0; i < dres.Count; i++)
        {
            CALMENO.DReffect dre;
            if (GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == dres[i]+ drp.EffId*1000000))
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == dres[i] + drp.EffId * 1000000);
            }
            else
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == dres[i]);
            }
            if (dre == null)
            {
                continue;
            }
            switch ((eEffectType)dre.Type)
            {
                //骨骼
                case eEffectType.Skeleton:
                    m_EffectManager.AddEffect(dre.Id);
                    break;
                //传送
                case eEffectType.Positon:
                    SkillEffectInfo sei = new SkillEffectInfo();
                    sei.dre = dre;
                    sei.self = this;
                    sei.target = this;
                    m_EffectManager.AddEffect(dre.Id, sei);
                    break;
                case eEffectType.Fly:
                    break;
                //跟随移动的骨骼
                case eEffectType.SkeletonPositon:
                    SkillEffectInfo sei2 = new SkillEffectInfo();
                    sei2.dre = dre;
                    sei2.self = this;
                    m_EffectManager.AddEffect(dre.Id, sei2);
                    break;
                case eEffectType.Rotate:
                    SkillEffectInfo sei3 = new SkillEffectInfo();
                    sei3.dre = dre;
                    sei3.self = this;
                    m_EffectManager.AddEffect(dre.Id, sei3);
                    break;
                case eEffectType.FlyBack:
                    SkillEffectInfo sei4 = new SkillEffectInfo();
                    sei4.dre = dre;
                    sei4.self = this;
                    m_EffectManager.AddEffect(dre.Id, sei4);
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// For the skill with this serial, resolves each effect of its first attack action the same way
    /// ShowEffect did, so the id removed matches the id that was added.
    /// </summary>
    public void onUserskillOver(UInt64 skill, Int32 entityid)
    {
        foreach (CombatPetSkill cps in PetInfos.getSkillList())
        {
            if (cps.serial != skill)
                continue;
            CALMENO.DRaction dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == cps.dr.Attack[0]);
            foreach(int effid in dr.Effects)
            {
                CALMENO.DReffect dre;
                if (GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == effid + drp.EffId * 1000000))
                {
                    dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == effid + drp.EffId * 1000000);
                }
                else
                {
                    dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == effid);
                }
                // Every effect instance with this id is removed, not just one, so all copies
                // started by repeated uses end together. An id with no row has no effect to remove.
                if (dre != null)
                {
                    EffectMgr.RemoveAllEffectById(dre.Id);
                }
            }
            
        }
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (m_Animator != null)
        {
            m_Animator.Update();
        }

        // Height is ignored: the target's y is forced to 0 and the distance is measured on the XZ
        // plane.
        petPoition = new Vector3(petPoition.x, 0, petPoition.z);
        float distance = Vector3.Distance(new Vector3(petPoition.x, 0, petPoition.z), new Vector3(transform.position.x, 0, transform.position.z));
        // Under 500 units the model walks, and beyond that it jumps straight to the target. Within
        // 0.01 it stays where it is.
        if (distance < 500)
        {
            if (distance > 0.01f)
            {
                Vector3 tmpPos = this.transform.position;
                Vector3 direction = petPoition - tmpPos;
                direction.y = 0;
                direction.Normalize();
                // One frame's step. With moveSpeed 5 and a 0.02 s frame, the step is 0.1, so a
                // remaining distance of 0.05 snaps the model to the target instead of overshooting
                // it.
                direction *= moveSpeed * Time.deltaTime;
                if (distance > moveSpeed * Time.deltaTime || direction.magnitude > moveSpeed * Time.deltaTime)
                {
                    tmpPos += direction;
                }
                else
                {
                    tmpPos = petPoition;
                }
                // Keeps the model's own height; only x and z follow the server.
                tmpPos.y = this.transform.position.y;
                this.transform.position = tmpPos;
            }
        }
        else
        {
            transform.position = petPoition;
        }
        // The F key starts the rotate effect coroutine. The J key hides one entry of
        // AngleTransform, picked at random by its place in enumeration order.
        if (Input.GetKeyDown(KeyCode.F))
        {
            StartCoroutine(rota());
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            int i = 0;
            int o = UnityEngine.Random.Range(0, AngleTransform.Count);
            foreach (KeyValuePair<float, Transform> k in AngleTransform)
            {
                if (i == o)
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(k.Value.GetComponent<Entity>());
                }
                i = i + 1;
            }
        }
        if (bip == null)
        {
            bip = transform.FindChild("Bip001");
        }
        // The head panel follows the Bip001 height. The life bar's parent keeps its x rotation at
        // 90 degrees while taking the yaw and roll of the rotation that faces the main camera.
        headComponent.Offset(bip.localPosition.y);
        Quaternion rot = Quaternion.LookRotation(Camera.main.transform.position - buttom.transform.parent.position);
        buttom.transform.parent.rotation = Quaternion.Euler(90, rot.eulerAngles.y, rot.eulerAngles.z);
        floatFonts.OnUpdate();
      }

    /// <summary>
    /// Shows one rotate effect entity with a fixed effect row and prefab, with this pet as owner.
    /// The loop runs once, then waits 0.1 s.
    /// </summary>
    IEnumerator rota()
    {
        SkillEffectInfo sei = new SkillEffectInfo();
        sei.self = this;
        sei.dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == 102911);
        for (int i = 0; i < 1; i++)
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<SkillEffect_Rotate>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab/EF_Sce_Fei_02.prefab", "Effect", sei);
            yield return new WaitForSeconds(0.1f);
        }

    }

    protected internal override void OnHide(object userData)
	{
		base.OnHide(userData);
        // The life bar and the head panel that OnShow adds go with the hide, so a pooled entity
        // shown again has one of each.
        Destroy(buttom.transform.parent.gameObject);
        Destroy(blood.GetComponent<UIPanel>());
        if (mpshow != null)
        {
            mpshow.changeMP("10");
        }
		// Uses the same key OnShow created the FSM under. deregisterOut then drops the
		// onLossCardsByCount subscription.
		GameEntry.GetComponent<FsmComponent>().DestroyFsm<EntityController>(Entity.Id.ToString());
		KBEngine.Event.deregisterOut(this);
		m_Animator = null;
		m_Fsm = null;
		// renderObj is cleared only while the pet entity can still be found.
		if( PetInfos != null )
            PetInfos.renderObj = null;
        m_EffectManager.Release();
        
        if (isshowcard)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, new DeathEventArgs(petId));
        }
    }

	public void UpdatePosition()
    {
		if (PetInfos == null)
		{
			return;
		}
        // Places the model at the server's x and z with y at 0, with no walk.
        transform.position = new Vector3(PetInfos.position.x, 0, PetInfos.position.z);
    }

    public void UpdateDirection()
    {
		if (PetInfos == null)
		{
			return;
		}
		// The server direction's y, z and x become the Euler x, y and z angles, in that order.
		transform.rotation =Quaternion.Euler( new Vector3(PetInfos.direction.y, PetInfos.direction.z, PetInfos.direction.x));
    }

    /// <summary>
    /// Sets position and facing directly and reads the move speed that OnUpdate uses. Nothing
    /// happens if the pet entity is gone.
    /// </summary>
    private void Init()
    {
		if (PetInfos == null)
		{
			return;
		}
		UpdatePosition();
		UpdateDirection();
		moveSpeed = (float)PetInfos.getDefinedProperty("MoveSpeed");
    }

	/// <summary>
	/// Hides the entity only while the entity component still has it, so a later call does nothing.
	/// </summary>
	public virtual void onLeaveWorld()
	{
		if (GameEntry.GetComponent<EntityComponent>().HasEntity (Entity.Id))
		{
			GameEntry.GetComponent<EntityComponent>().HideEntity (Entity.Id);
		}
	}

    /// <summary>
    /// Only the target state now picks the branch. Played, run and use-skill are passed, along with
    /// old, to the current FSM state's ChangeStateByTstate. Idle does nothing, and dead plays the
    /// death animation once. Nothing happens if the pet entity is gone.
    /// </summary>
    internal void ChangeState(ePetState old, ePetState now)
    {
        if (PetInfos == null)
            return;

        switch (now)
        {
            case ePetState.eState_Idle:
                break;
            case ePetState.eState_Played:
				((EntityStateBase)m_Fsm.CurrentState).ChangeStateByTstate<EntityStatePlayed>(m_Fsm, old, now);
                break;
            case ePetState.ENTITY_STATE_Run:
                ((EntityStateBase)m_Fsm.CurrentState).ChangeStateByTstate<EntityStateRun>(m_Fsm, old, now);
                break;
            case ePetState.ENTITY_STATE_DEAD:
                //播个死亡动画,然后把实体数据与渲染对象隔离
                PlayAnimation(CStateData.GetActionName(eActionState.Death), 1.0f,false, delegate(object[] obj)
                {
                    //把技能卡牌先隐藏
                    if (isshowcard)
                    {
                        foreach (CombatPetSkill cps in skillLst)
                        {
                            // Card entities are looked up by the hash of each skill serial's
                            // string. Only those still present are hidden.
                            if (GameEntry.GetComponent<EntityComponent>().HasEntity(cps.serial.ToString().GetHashCode()))
                            {
                                GameEntry.GetComponent<EntityComponent>().HideEntity(cps.serial.ToString().GetHashCode());
                            }
                        }
                    }
                    // At the end of the death animation, this pet's own entity is hidden if it is
                    // still present, and the pet entity is unlinked from it.
                    if (GameEntry.GetComponent<EntityComponent>().HasEntity(Entity.Id))
                    {
                        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
                    }
                    if (PetInfos != null)
                        PetInfos.renderObj = null;
                });
                break;
            case ePetState.ENTITY_STATE_UseSkill:
                ((EntityStateBase)m_Fsm.CurrentState).ChangeStateByTstate<EntityStateUseSkill>(m_Fsm, old, now);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing once OnHide has cleared the animator. A keyframe of -10000 means none; any
    /// other value is passed to startcal with kfparms. Every action played here also tries its
    /// sound through PlayAniSound.
    /// </summary>
    public void PlayAnimation(string aniName, float speed = 1.0f, bool bRepeat = false, PlayOnceFinised playCallBack = null, object[] parms = null,int keyframe = -10000,object[] kfparms = null)
    {
        if (m_Animator != null)
        {
            m_Animator.PlayAction(aniName, speed, bRepeat, playCallBack, parms);
            if (keyframe != -10000)
            {
                m_Animator.startcal(keyframe, kfparms);
            }
            PlayAniSound(aniName);


        }
    }

    /// <summary>
    /// 显示具有三张卡牌的限制力
    /// </summary>
    public void ShowCard()
    {
        // Skill 0, the ultimate after OnShow, is skipped. Skills 1 to 4 become cards in slots 3
        // down to 0, and the i-th card appears after i seconds. With 6 skills, skill 1 fills slot
        // 3 at 1 s, skill 4 fills slot 0 at 4 s, and skill 5 is never shown. CardIndex is filled
        // at once, before each card appears.
        isshowcard = true;

        for (int i = 1; i < skillLst.Count; i++)
        {
            if (i == 5)
            {
                return;
            }
            XBattleSkillCard.XCharacterSkill xCharacterSkill = new XBattleSkillCard.XCharacterSkill();
            xCharacterSkill.character = this;
            xCharacterSkill.skill = skillLst[i];
            xCharacterSkill.index = 4 - i;
            xCharacterSkill.isborn = true;
            StartCoroutine(showcardonebyone(1.0f*i,xCharacterSkill));
            CardIndex[xCharacterSkill.index]=xCharacterSkill.skill.dr.Id;
        }
    }

    /// <summary>
    /// 显示限制力卡牌依次出现
    /// </summary>
    /// <param name="time"></param>
    /// <param name="skillinfo"></param>
    /// <returns></returns>
    IEnumerator showcardonebyone(float time,XBattleSkillCard.XCharacterSkill skillinfo)
    {
        // Waits the given delay, then shows one card entity carrying the skill info.
        yield return new WaitForSeconds(time);
        GameEntry.GetComponent<EntityComponent>().ShowEntity(LocalEntityId.instence.GetNextLocalEntityId(), typeof(XBattleSkillCard), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", skillinfo);
    }

    /// <summary>
    /// 显示大卡牌（玩家限制力）
    /// </summary>
    public void ShowBigCard()
    {
        // Marks cards as shown and shows one big card entity bound to this pet.
        isshowcard = true;
        GameEntry.GetComponent<EntityComponent>().ShowEntity<XBattleBigSkillCard>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", this);
    }

    public List<float> Angle = new List<float>() { 360,60,120,180,240,300};
    public Dictionary<float, Transform> AngleTransform = new Dictionary<float, Transform>();
    public Vector3 originpos;

    /// <summary>
    /// 消耗掉后出现卡牌
    /// </summary>
    public void ShowAfterLoss(CombatPetSkill info  ,int index)
    {
        // The used skill moves to the end of the list. The new card takes skillLst[4], the first
        // skill past the four shown, or the last skill when there are fewer than five.
        skillLst.Remove(info);
        skillLst.Add(info);
        XBattleSkillCard.XCharacterSkill xCharacterSkill = new XBattleSkillCard.XCharacterSkill();
        xCharacterSkill.character = this;
        xCharacterSkill.index = index;
        xCharacterSkill.isborn = false;
        if( skillLst.Count >=5)
        {
            xCharacterSkill.skill = skillLst[4];
        }
        else
        {
            xCharacterSkill.skill = skillLst[skillLst.Count-1];
        }
        GameEntry.GetComponent<EntityComponent>().ShowEntity(LocalEntityId.instence.GetNextLocalEntityId(),typeof(XBattleSkillCard),"Assets/Model/Card/Card01/Kapai.prefab", "Skill", xCharacterSkill);
        // Shifts slots 0 to index-1 up by one, overwriting the id at index, and puts the new skill
        // id in slot 0. The loop runs downward so each copy reads a slot not yet overwritten: for
        // index 2 and slots [a,b,c,d], the result is [new,a,b,d]. index must be 0 to 3.
        for (int i = index; i >=0; i--)
        {
            if (i>0)
            {
                CardIndex[i] = CardIndex[i - 1];
            }
            else if (i == 0)
            {
                //消耗的时候进行数据赋值
                CardIndex[i] = xCharacterSkill.skill.dr.Id;
            }
        }
        // Fired after CardIndex has been updated, with the slot that was used.
        GameEntry.GetComponent<EventComponent>().Fire(this, new CardMoveEventArgs(index));
    }

    /// <summary>
    /// Four slots of skill ids for the cards on show. ShowCard fills them and ShowAfterLoss shifts
    /// them.
    /// </summary>
    private int[] CardIndex = new int[4];

    public int[] cardindex
    {
        get
        {
            return CardIndex;
        }
    }

    /// <summary>
    /// Returns the first slot holding cardid, or -1 when no slot does.
    /// </summary>
    public int GetCardIndex(int cardid)
    {
        for(int i =0; i < cardindex.Length; i++)
        {
            if (cardindex[i] == cardid)
            {
                return i;
            }
        }
        return -1;
    }

    public void onLossCardsByCount(Pet self, Int32 count)
    {
        // Acts only when self is the pet this controller renders and its cards are shown. The
        // count argument is replaced by 2, so two distinct slot indexes from 1 to 4 are drawn;
        // slot 0 is never chosen.
        if (this != (EntityController)self.renderObj || isshowcard==false)
            return;
        count = 2;
        int[] temp = new int[count];
        //随机生成消除卡牌的索引
        for (int i = 0; i < count; i++)
        {
            int indexloss = UnityEngine.Random.Range(1, 5);
            foreach (int num in temp)
            {
                //随机到重复的索引则跳过当前此次随机
                if (indexloss == num)
                {
                    // A repeated draw steps i back so the draw is redone, and the slot it lands on
                    // keeps its value. For example, draws of 3 then 3 return i to 0, temp[0] stays
                    // 3, and temp[1] is drawn again. Draws are never 0, so the zeros still in temp
                    // never count as repeats.
                    i--;
                    break;
                }
            }
            if (temp[i] == 0)
                temp[i] = indexloss;
        }
        //消除卡牌并重新设置限制力
        GameEntry.GetComponent<EventComponent>().Fire(this, new CardLossEventArgs(temp));
    }

    public void onAddBuff(UInt64 serial, int buffId)
    {
        // Starts the buff's effects, then adds its icon to the head panel under serial.
        ShowEffect(GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRbuff>().GetDataRow(x => x.Id == buffId));
        headComponent.AddBuff(serial, buffId);
    }

    public void onRemoveBuff(UInt64 serial, int buffId)
    {
        CALMENO.DRbuff dra = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRbuff>().GetDataRow(x => x.Id == buffId);
        // The show effect goes with the continuing ones, each under the row ShowEffect added it with.
        List<int> dres = new List<int>(dra.Effect_continue);
        dres.Add(dra.Effect_Show);
        foreach (int i in dres)
        {
            CALMENO.DReffect dre;
            if (GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == i + drp.EffId * 1000000))
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == i + drp.EffId * 1000000);
            }
            else
            {
                dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == i);
            }
            if (dre != null)
            {
                // Removes one instance per id, where onUserskillOver removes all of them.
                m_EffectManager.RemoveOneEffectById(dre.Id);
            }
        }
        // The head icon is removed by serial alone.
        headComponent.RemoveBuff(serial);
    }

    /// <summary>
    /// The hit reaction is the action named by the skill's Bruise field in the magic table. An
    /// action named "0" plays no animation and leaves the state alone, but its effects still start,
    /// with this pet's own entity id as target.
    /// </summary>
    public void onSkillHit(int skillid)
    {
        CALMENO.DRaction dra = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(y => y.Id == skillid).Bruise);
        if (dra == null)
        {
            return;
        }
        if (!dra.Name.Equals("0"))
        {
            PlayAnimation(dra.Name, dra.Speed, false, new PlayOnceFinised(ChangeStateBackToPlayed));
            ChangeState(ePetState.eState_Played, ePetState.ENTITY_STATE_UseSkill);
        }
        ShowEffect(dra,eEffectType.None,Entity.Id);
    }
    /// <summary>
    /// The bottom bar eases to the new ratio over 0.5 s while the top bar jumps there at once; 30
    /// of 100 HP sends both toward 0.3. For the player's own group, the climax track plays once HP,
    /// read from PetInfos rather than from now, is at or below 30 percent.
    /// </summary>
    public void SetHp(Int32 old, Int32 now)
    {
        UITools.TweenFillAmount(buttom, (float)now / (float)PetInfos.getHPMax(), 0.5f);
        up.fillAmount = (float)now / (float)PetInfos.getHPMax();

        if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == PetInfos.getBattleGroups())
        {
            if ((float)PetInfos.getHP() / (float)PetInfos.getHPMax() > 0.3f)
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Battle);
            }
            else
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.BattleClimax);
            }
        }
    }

    /// <summary>
    /// Ignored for pets outside the player's battle group. The first call binds mpshow to desk01's
    /// cost display when the player is in group 1, or to desk02's otherwise, and calls CloseALL on
    /// the other desk's. now must be an integer string whenever cards are shown, because it is
    /// parsed for the MP event.
    /// </summary>
    public void set_MP(string now)
    {
        if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() != PetInfos.getBattleGroups())
        {
            return;
        }
        if (mpshow == null)
        {
            if (((Avatar)KBEngine.KBEngineApp.app.player()).getBattleGroups() == 1)
            {
                mpshow = GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.GetOrAddComponent<MPController>();

                GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.GetOrAddComponent<MPController>().CloseALL();
            }
            else
            {
                mpshow = GameObject.Find("desk02").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.GetOrAddComponent<MPController>();
                GameObject.Find("desk01").transform.GetChild(0).FindChild("gs_wj_cost_00").gameObject.GetOrAddComponent<MPController>().CloseALL();
            }
        }
        mpshow.changeMP(now);
        if (isshowcard)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, new OnSetMpEventArgs(int.Parse(now)));
        }
    }

	public void set_Rage(float rage)
    {
        if (Rage != null)
        {
			Rage.setrage(rage);
		}
	}

	/// <summary>
	/// Completion callback for skill and hit animations, returning from use-skill to the played
	/// state.
	/// </summary>
	void ChangeStateBackToPlayed(params object[] obj)
    {
        ChangeState(ePetState.ENTITY_STATE_UseSkill, ePetState.eState_Played);
    }

    /// <summary>
    /// The ultimate is the magic row named by the first entry of the pet row's CluthSkill list.
    /// </summary>
    public CALMENO.DRmagic getUltimateSkill()
    {
        CALMENO.DRpet dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRpet>().GetDataRow(x => x.Id == (int)PetInfos.getDefinedProperty("PetID"));
        return GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(x => x.Id == dr.CluthSkill[0]);
    }

    /// <summary>
    /// Returns the first entry of skillLst that is the ultimate, or null when none is.
    /// </summary>
    public CombatPetSkill getpetUltimateSkill()
    {
        foreach (CombatPetSkill cps in skillLst)
        {
            if (cps.skillID == getUltimateSkill().Id)
            {
                return cps;
            }
        }
        return null;
    }

    public void PlayAniSound(string aniName)
    {
        // Each pet plays its sounds in its own group, named by its entity id and created on first
        // use.
        if (!sound.HasSoundGroup(Entity.Id.ToString()))
        {
            sound.AddSoundGroup(Entity.Id.ToString(), 1);
        }
        List<int> listsoundid = new List<int>();
        PropertyInfo[] propertyInfos = drp.GetType().GetProperties();
        foreach (PropertyInfo p in propertyInfos)
        {
            // Only the property name is lowercased, so aniName must already be lowercase to match.
            // Among matching properties, the last one wins.
            if (p.Name.ToLower().Contains(aniName) && p.Name.ToLower().StartsWith("pet"))
                listsoundid = new List<int>((List<int>)p.GetValue(drp, null));
        }
        // Names containing skill or attack use the pet's attack sound list instead.
        if (aniName.Contains("skill")|| aniName.Contains("attack"))
        {
            listsoundid = drp.PetAttackId;
        }
        // Any running step-sound loop stops before a new sound is chosen.
        StopCoroutine("run");

        // A single id plays once, and an id of 0 means silence. A longer list is used only for run
        // actions: the entity id is appended as its last element, and the run coroutine uses that
        // element as the sound group name.
        if (listsoundid.Count == 1)
        {
            int soundid = listsoundid[0];
            if (soundid == 0)
                return;
            CALMENO.DRSound dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRSound>().GetDataRow(x => x.Id == soundid);
            if (dr == null)
                return;
            PlaySoundParams pa = new PlaySoundParams();
            pa.Loop = dr.Loop == 0 ? false : true;
            pa.VolumeInSoundGroup = dr.Volume;
            sound.PlaySound(dr.ResourcePath, Entity.Id.ToString(), pa, Entity);
        }
        else if (aniName.Contains("run"))
        {
            listsoundid.Add(Entity.Id);
            StartCoroutine("run", listsoundid);
        }
    }


	/// <summary>
	/// Loops until stopped, playing each sound in turn in the group named by the last element and
	/// waiting each row's Interval. For [11, 12, 7] it plays 11, waits, plays 12, waits, then plays
	/// 11 again, all in group 7.
	/// </summary>
	IEnumerator run(List<int> soundid)
	{
        CALMENO.DRSound[] drs = new CALMENO.DRSound[soundid.Count-1];
        for(int i = 0;i<soundid.Count-1;i++)
        {
            drs[i] = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRSound>().GetDataRow(x => x.Id == soundid[i]);
        }
		for (int i = 0; ; i++)
		{
            if (i >= drs.Length)
                i = 0;
			PlaySoundParams pp = new PlaySoundParams();
            pp.Loop = drs[i].Loop == 0 ? false : true;
            pp.VolumeInSoundGroup = drs[i].Volume;
            pp.SpatialBlend = 1f;
            pp.MaxDistance = 15f;
            sound.PlaySound(drs[i].ResourcePath, soundid[soundid.Count-1].ToString(), pp, Entity);
			yield return new WaitForSeconds(drs[i].Interval);
		}
	}

    /// <summary>
    /// damage must parse as an integer, and a value of 0 also plays the dodge animation.
    /// </summary>
    public void ReceiveDamage(string damage, FloatFont font)
    {
        floatFonts.ReceiveDamage(damage, font);
        if (int.Parse(damage) == 0)
        {
            PlayAnimation(CStateData.GetActionName(eActionState.Dodge), 1f);
        }
    }

}
