/*
 * Runs the home scene and hands over to battle. OnInit caches the TaskHandleComponent; OnEnter
 * subscribes to the ProcedureMain event and loads scene 10000, whose callback sets up the world,
 * scene components, FairyGUI packages and extensions, the Config, Task and Rank prefabs, the
 * localized Match form, player agents, the camera Block and music. OnUpdate advances tasks while
 * everything is idle. The ProcedureMain event switches to ProcedureBattle, after a delay from the
 * Block when one exists, and OnLeave undoes the setup so a later entry can repeat it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using UnityGameFramework.Runtime;
using FairyGUI;
using System.Collections;


public class ProcedureMain : ProcedureBase
{
    /// <summary>
    /// The four player components are added in the load callback and kept here so OnLeave can
    /// destroy them.
    /// </summary>
    ControllerInput_Home input;
    PetAgent petAgent;
    CardAgent cardAgent;
    TaskAgent taskAgent;
    /// <summary>
    /// The main camera's Block, or null; it decides whether OnEnterBattle waits before switching.
    /// </summary>
    Block block;
    /// <summary>
    /// Id of the Match form, needed by OnLeave to find it in the Home group.
    /// </summary>
    int uiid;
    TaskHandleComponent taskHandle;
    /// <summary>
    /// Set in the load callback; OnUpdate checks its Tutorial each frame.
    /// </summary>
    GameObject s10000;
    protected override void OnInit(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnInit(procedureOwner);
        // Cached once because OnUpdate uses it every frame.
        taskHandle = GameEntry.GetComponent<TaskHandleComponent>();
    }

    protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
   
        // Subscribed before the scene load starts, so the handler is live while the scene is still
        // loading.
        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.ProcedureMain, OnEnterBattle);
        XUtil.LoadScene("Assets/Assetslibrary/Scenes/Scenes/10000.unity",true, () =>
        {
            loading._loading.gameObject.SetActive(false);

            GameEntry.GetComponent<_WorldEvent>().enterSpace = true;
            GameEntry.GetComponent<_WorldEvent>().createEntity();
            GameEntry.GetComponent<FairyGUIComponent>().OpenUIForm<ShopWindow>(new string[] { "Shop" }, "Shop", "shop", null);
            GameObject player = GameObject.Find("Player");
            // Without a Player object the rest of the setup is skipped: s10000 stays unset and no
            // agents, Match form, Block or music are set up.
            if(null == player)
            {
                return;
            }
            // Fixed spawn pose for the home scene: this position, with no rotation.
            player.transform.position = new Vector3(0.987f,1.6f,-0.56f);
            player.transform.rotation = Quaternion.identity;
            s10000 = GameObject.Find("s10000");
            s10000.GetOrAddComponent<Tutorial>();
            if(GameObject.Find("s10000").GetComponent<Tutorial>() == null)
            {
                GameObject.Find("Hand").GetComponentInChildren<UnityEngine.UI.Image>().transform.localScale = Vector3.zero;
            }
            GameObject.Find("Zoo").AddComponent<Zoo>();
            GameObject.Find("GiftAndChest").AddComponent<GiftAndChest>();


            // tran parents the Config, Task and Rank prefab instances.
            Transform tran = new GameObject("UI").transform;
            Transform agent = new GameObject("agent").transform;
            // Added only when not loaded yet, so repeated entries do not add it twice; OnLeave
            // removes it again.
            if (UIPackage.GetByName("Config") == null)
            {
                UIPackage.AddPackage("UI/Config");
            }
            // Extensions are registered before the prefabs are instantiated, so FairyGUI builds
            // objects for these package items as the listed classes.
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5l32h2", typeof(ConfigMain));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5n4qtn", typeof(EquipPet));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5qrsc3q", typeof(EquipCard));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5l32h5", typeof(PetList));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5r7s9q", typeof(PetItem));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5iw9924", typeof(CardList));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5s1sz3o", typeof(CardItem));
            UIObjectFactory.SetPackageItemExtension("ui://yl6qm5s5zs2x8y", typeof(CardExp));
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Config"),tran);

            UIObjectFactory.SetPackageItemExtension("ui://5u70hs5phuk62", typeof(AvailableTask));
            UIObjectFactory.SetPackageItemExtension("ui://5u70hs5phuk60", typeof(TaskBoard));
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Task"), tran);
                
            if (UIPackage.GetByName("Rank") == null)
            {
                UIPackage.AddPackage("UI/Rank");
            }
            UIObjectFactory.SetPackageItemExtension("ui://55cnljfotnf315", typeof(RankWindow));
            UIObjectFactory.SetPackageItemExtension("ui://55cnljforlla1f", typeof(RankItem));
            // EquipCard is also bound to a Rank package item, so both packages share that class.
            UIObjectFactory.SetPackageItemExtension("ui://55cnljfot8nf1l", typeof(EquipCard));
            

            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Rank"),tran);




            // A new local entity id on each entry; OnLeave looks the form up by it.
            uiid = LocalEntityId.instence.GetNextLocalEntityId();
            // Simplified Chinese opens Match.prefab and English opens Match-en.prefab; for any
            // other language no form opens and OnLeave finds nothing to close.
            if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            {
                GameEntry.GetComponent<UIComponent>().OpenUIForm(uiid, "Assets/UI/Match/Match.prefab", "Home");
            }
            else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            {
                GameEntry.GetComponent<UIComponent>().OpenUIForm(uiid, "Assets/UI/Match/Match-en.prefab", "Home");
            }

       

            GameObject.Find("jy_wj_deskbutton_01").AddComponent<Stone>();

            // All four components go on the second child of Player's second child; GetChild throws
            // if either level has fewer than two children.
            input = player.transform.GetChild(1).GetChild(1).gameObject.GetOrAddComponent<ControllerInput_Home>();
            petAgent = player.transform.GetChild(1).GetChild(1).gameObject.AddComponent<PetAgent>();
            cardAgent = player.transform.GetChild(1).GetChild(1).gameObject.AddComponent<CardAgent>();
            taskAgent = player.transform.GetChild(1).GetChild(1).gameObject.AddComponent<TaskAgent>();

            // Opened here; OnEnterBattle later calls Close and waits for the seconds it returns.
            block = Camera.main.GetComponent<Block>();
            if(block != null)
            {
                block.Open();
            }
     

            GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Home);

            // 更换多语言
            GameObject go = GameObject.Find("jy_wj_sz_01");
            if (null != go)
            {
                go.GetOrAddComponent<LanguageSettings>();
            }

            // 加载肉
            GameObject.Find("jy_wj_shop_02").GetOrAddComponent<meat>();
            GameObject.Find("Rou").GetOrAddComponent<meat>();
        });
       



    }
    
    protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.ProcedureMain, OnEnterBattle);

        GameEntry.GetComponent<FairyGUIComponent>().HideUIForm("panel_main", "main");
        GameEntry.GetComponent<FairyGUIComponent>().Dispose("Shop", "shop");
        // The group check and null check let OnLeave run even when the Match form was never
        // opened.
        if (GameEntry.GetComponent<UIComponent>().HasUIGroup("Home"))
        {
            UIForm v = GameEntry.GetComponent<UIComponent>().GetUIForm(uiid, "Home");
            if(null != v)
            {
                GameEntry.GetComponent<UIComponent>().CloseUIForm(v);
            }
        }


        // Removes the packages the load callback added, only while they are still loaded.
        if (UIPackage.GetByName("Config") != null)
        {
            UIPackage.RemovePackage("UI/Config");
        }
        if (UIPackage.GetByName("Rank") != null)
        {
            UIPackage.RemovePackage("UI/Rank");
        }
        
        // Only the components are destroyed; the player child object itself remains.
        UnityEngine.Object.Destroy(input);
        UnityEngine.Object.Destroy(petAgent);
        UnityEngine.Object.Destroy(cardAgent);
        UnityEngine.Object.Destroy(taskAgent);
        // The market list is requested only when a KBEngine app exists and its player entity is an
        // Avatar.
        if (KBEngine.KBEngineApp.app != null && KBEngine.KBEngineApp.app.player() is Avatar)
        {
            (KBEngine.KBEngineApp.app.player() as Avatar).reqMarketList();
        }

        GameEntry.GetComponent<FairyGUIComponent>().Dispose("Shop", "shop");
        GameEntry.GetComponent<FairyGUIComponent>().Dispose("Shop", "egg");
        GameEntry.GetComponent<FairyGUIComponent>().Dispose("Shop", "table");
        GameEntry.GetComponent<CardResourceComponent>().RecycleEffects();
    }
    /// <summary>
    /// Handler for the ProcedureMain event: hides all entities, switches to the silent track and
    /// plays the match sound before leaving for battle.
    /// </summary>
    void OnEnterBattle(object sender, GameEventArgs e)
    {
        GameEntry.GetComponent<EntityComponent>().HideAllEntities();
        GameEntry.GetComponent<SoundResourceComponent>().PlayBackgroundSound(BackgoundMusic.Slience);
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.player_match);

        if(block != null)
        {
            // Close returns the delay in seconds; with 0.5 the switch to ProcedureBattle happens
            // half a second later, in scaled time.
            GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(wait(block.Close()));
        }
        else
        {
            ChangeState<ProcedureBattle>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
        }
        
    }
    IEnumerator wait(float f)
    {
        yield return new WaitForSeconds(f);
        ChangeState<ProcedureBattle>(GameEntry.GetComponent<FsmComponent>().GetFsm<IProcedureManager>());
    }
    protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
        // Pressing 6 sends a synthetic pointer click to the EventTrigger on GD_item06's item
        // child.
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            GameObject.Find("GD_item06").transform.FindChild("item").gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }
        // Tasks advance only when GiftAndChest exists, the task handler and GiftAndChest are both
        // idle and s10000 no longer has a Tutorial; Iterate runs at most once per frame.
        if(GiftAndChest.Instance != null && taskHandle.Idle && GiftAndChest.Instance.Idle && s10000.GetComponent<Tutorial>() == null)
        {
            taskHandle.Iterate();
        }
    }

}
