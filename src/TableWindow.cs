/*
 * Runs the card-bag table: it lists the player's card bags as bag entities on the desk, lets one
 * be dragged into the open area, asks the server to use it, and on the OnGetRewards reply lays out
 * one card entity per received card, each flying in along its own path. Spawned entity ids are
 * kept in _tableIDs (desk bags), _cardIDs (opened cards) and _cardopenID (the open-port bag, 0
 * when none) so each refresh can hide them before spawning new ones. DataInit must run before the
 * scene refreshes, since the scene reads m_CardDC and DataReceiveOpenCardBag reads m_SM.
 */
using DG.Tweening;
using FairyGUI;
using KBEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityGameFramework.Runtime;

public class TableWindow : ShopWindow
{
    int _cardopenID;

    Dictionary<ulong, TItemInfos> m_CardDC = new Dictionary<ulong, TItemInfos>();
    /// <summary>
    /// Cards from an opening that the player already had, first occurrence per item id.
    /// </summary>
    Dictionary<int, itemGetInfo> m_CardHintDC = new Dictionary<int, itemGetInfo>();
    /// <summary>
    /// Rewards of the latest opening; each entry becomes ItemCount card entities.
    /// </summary>
    List<itemGetInfo> m_DrcardLst = new List<itemGetInfo>();

    List<int> _tableIDs = new List<int>();
    List<int> _cardIDs = new List<int>();

    #region 游戏生命函数
    protected override void OnInit()
    {
        base.Hide();
        DataInit();
        SceneInit();
        // OnInit runs again when a bought pack arrives, so the handlers are registered once.
        KBEngine.Event.deregisterOut(this);
        KBEngine.Event.registerOut("OnGetRewards", this, "GetRewards");
        KBEngine.Event.registerOut("onGetScoreRewards", this, "GetScoreRewards");
    }
    
    /// <summary>
    /// Server reply to using an item: data and desk are rebuilt, and only when the used item is a
    /// card bag does the card reveal run with the received items.
    /// </summary>
    public void GetRewards(Dictionary<int, itemGetInfo> items, int itemId, int source)
    {
        DataInit();
        SceneInit();
        if (DataGetDRItem(itemId).ItemType == (int)ItemType.cardbag)
            FunReceiveOpenCardBag(items);
    }

    public void GetScoreRewards(Dictionary<int, int> items)
    {
        DataInit();
        SceneInit();
    }

    /// <summary>
    /// Swaps the dragged bag's old entity id for the newly reserved one in _tableIDs, or just adds
    /// the new id when the old one isn't tracked; the old entity is hidden directly by
    /// SceneHideCardBag, the new one with the rest on the next refresh.
    /// </summary>
    public void SceneShowCardBag(int id, int ID)
    {
        if (_tableIDs.Contains(ID))
        {
            _tableIDs.Remove(ID);
        }
        _tableIDs.Add(id);
    }


    public void SceneHideCardBag(int id)
    {
        SceneHideEntity(id);
    }

    #endregion

    #region 场景生命函数
    /// <summary>
    /// 场景初始化
    /// </summary>
    public override void SceneInit()
    {
        SceneDeskInit();
        SceneRefreshTableList();
    }

    void SceneDeskInit() 
    {
        GameObject desk = GameObject.Find("desk_cld").gameObject;
        SceneSetEvent(desk, a => { SceneOnClickDesk(); }, EventTriggerType.PointerClick);
        GameObject.Find("open").transform.Find("EF_UI_Glow_01").gameObject.SetActive(false);
    }

    void SceneInitTableTxt() 
    {
        // Slots 1 to 9 map to objects desk_package_01 to desk_package_09; each has its number text
        // emptied and its num and count children hidden.
        for (int i = 1; i < 10; i++)
        {
            Transform t = GameObject.Find("desk_package_0" + i).transform;
            t.Find("Canvas/num").gameObject.SetActive(false);
            t.Find("Canvas/count").gameObject.SetActive(false);
            Text t1 = t.Find("Canvas/num").GetComponent<Text>();
            t1.text = string.Empty;
            t1.color = Color.white;
        }
    }

    void SceneInitTableList() 
    {
        for (int i = 0; i < _tableIDs.Count; i++)
        {
            // Each hide is guarded on its own, so one id that fails to hide does not stop the
            // rest; the list is cleared either way.
            try
            {
                SceneHideEntity(_tableIDs[i]);
            }
            catch
            {
            }
        }
        _tableIDs.Clear();
    }

    void SceneInitCardOpenList() 
    {
        for (int i = 0; i < _cardIDs.Count; i++)
        {
            // The card's logic is fetched before the entity is hidden, then its glow is switched
            // off and the collection sound plays once per card.
            TableEntityLogic tel = GameEntry.GetComponent<EntityComponent>().GetEntity(_cardIDs[i]).GetComponent<TableEntityLogic>();
            SceneHideEntity(_cardIDs[i]);
            tel.Tip.transform.Find("EF_UI_Glow_02").gameObject.SetActive(false);
            MediaControl(Media.cardtocollection, tel);
        }
        _cardIDs.Clear();
    }

    void SceneHideEntity(int id) 
    {
        GameEntry.GetComponent<EntityComponent>().HideEntity(id);
    }

    void SceneInitTableOpen() 
    {
        if (_cardopenID != 0)
        {
            SceneHideEntity(_cardopenID);
            _cardopenID = 0;
        }
    }

    void SceneRefreshTableList()
    {
        SceneInitTableList();
        SceneInitTableTxt();

        int i = 1;
        foreach (TItemInfos ii in m_CardDC.Values)
        {
            List<object> infos = new List<object>();

            // 事件类型
            EntityLogicType eelt = EntityLogicType.showtabletxt;
            // 静态表数据行资源
            CALMENO.DRItem dri = DataGetDRItem(ii);

            infos.Add(this);
            infos.Add(ii);
            infos.Add(dri);
            infos.Add(eelt);

            infos.Add(i++);

            // Index 3 is overwritten so every desk bag is shown as showtablecardbag; slot indexes
            // run 1, 2, 3 in the order m_CardDC yields its values.
            infos[3] = EntityLogicType.showtablecardbag;
            int id = LocalEntityId.instence.GetNextLocalEntityId();
            _tableIDs.Add(id);
            GameEntry.GetComponent<EntityComponent>().ShowEntity(id, typeof(TableEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", infos);
            
        }
    }

    void SceneRefreshCardOpenPort(TableEntityLogic tel) 
    {
        // Only one bag is shown in the open port; clicking another bag while one is there adds
        // nothing. The port bag reuses the clicked bag's Info and Item with slot index 1.
        if (_cardopenID == 0)
        {
            List<object> infos = new List<object>();
            EntityLogicType eelt = EntityLogicType.showtablecardopen;
            infos.Add(this);
            infos.Add(tel.Info);
            infos.Add(tel.Item);
            infos.Add(eelt);

            infos.Add(1);

            _cardopenID = LocalEntityId.instence.GetNextLocalEntityId();

            GameEntry.GetComponent<EntityComponent>().ShowEntity(_cardopenID, typeof(TableEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", infos);
        }
    }

    void SceneRefreshCardOpenList() {
        SceneInitCardOpenList();

        int j = 1;
        for (int i = 0; i < m_DrcardLst.Count; i++)
        {
            itemGetInfo ii = m_DrcardLst[i];

            // Every copy gets its own entity and a running index j across all rewards: rewards A
            // x2 and B x1 give indexes 1, 2, 3, and the index picks the trajectory path in
            // MediaOpenCardBagToCard.
            for (int k = 0; k < ii.ItemCount; k++)
            {


                List<object> infos = new List<object>();

                // 事件类型
                EntityLogicType eelt = EntityLogicType.showtabletxt;
                // 静态表数据行资源
                CALMENO.DRmagic drm = DataGetDRmagic(ii.ItemID);

                infos.Add(this);
                infos.Add(ii);
                infos.Add(drm);
                infos.Add(eelt);

                infos.Add(j);
                j++;

                int id = LocalEntityId.instence.GetNextLocalEntityId();
                _cardIDs.Add(id);

                infos[3] = EntityLogicType.showtablecard;
                GameEntry.GetComponent<EntityComponent>().ShowEntity(id, typeof(TableEntityLogic), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", infos);
            }

        }      
    }

    /// <summary>
    /// 场景点击
    /// </summary>
    public override void SceneOnClick(object info)
    {
        TableEntityLogic tel = info as TableEntityLogic;
        switch (tel.Type)
        {
            case EntityLogicType.showtablecard:
                FunCardToCollection(tel);
                break;
            case EntityLogicType.showtablecardbag:
                SceneInitCardOpenList();
                SceneRefreshCardOpenPort(tel);
                break;
            case EntityLogicType.showtabletxt:
                break;
            case EntityLogicType.showtablecardopen:
                if (tel.Tip.name == "open_package_01"){ break; }
                
                break;
        }

        
    }

    /// <summary>
    /// 点击桌面后初始化上牌包
    /// </summary>
    void SceneOnClickDesk() 
    {
        SceneInitCardOpenList();
    }

    /// <summary>
    /// 开始牌包流程
    /// </summary>
    public void SceneOpenCardBag(int id,int Select) 
    {
        // Called by TableCardBagMove when a bag lands in the open area: id is the bag's item id,
        // sent with the use request, and Select is the dragged bag's entity id, passed on to the
        // burst effect.
        SceneInitCardOpenList();
        FunOpenCardBag(id,Select);
    }

    #endregion

    #region UI生命函数
    void UIRefreshTableList()
    {
    }

    void UIShowCardOpen() 
    {
        foreach (itemGetInfo ii in m_DrcardLst)
        {
        }   
    }

    void UIDeleCardOpen() 
    {
    }

    void OnClickCardBag(EventContext context) { }
    void OnDragCardBag() { }
    void OnReleaseCardBag(EventContext context)
    {
        // FunAreaJudg runs FunReturnCardBag only when the drop carries no data.
        FunAreaJudg(context.data);
    }

    void OnClickCardCollect(EventContext context) { }
    void OnDragCard() { }
    void OnClickCard()
    {
    }
    void OnOverCard()
    {
    }
    #endregion

    #region 流程生命函数
    void FunOpenCardBag(int id,int select)
    {
        // Only the request, burst and Start event happen here; the cards are laid out later, when
        // OnGetRewards delivers the items to GetRewards.
        DataRequstUseItem(id);
        MediaControl(Media.opencardbag, select);
        
        GameEntry.GetComponent<EventComponent>().Fire(this, new OpenCardPackageStage(OpenCardPackageStageType.Start));
    }

    void FunReturnCardBag(){ 
    }

    public void FunReceiveOpenCardBag(object infos) 
    {
        (KBEngine.KBEngineApp.app.player() as Avatar).setNewGuides(3);
        // The rewards are stored and the bag list re-read first, then the open-port bag is hidden,
        // the desk bags are rebuilt and one card entity per received card is spawned.
        DataReceiveOpenCardBag(infos);
        SceneInitTableOpen();
        SceneRefreshTableList();
        SceneRefreshCardOpenList();
        UIShowCardOpen();
        UIRefreshTableList();

    }

    void FunAreaJudg(object data)
    {
        if (data != null)
        {
        }
        else
        {
            FunReturnCardBag();
        }
    }

    void FunCardToCollection(TableEntityLogic tel) 
    {
        // Removing the id first keeps a later SceneInitCardOpenList from hiding or sounding this
        // card again while it fades.
        _cardIDs.Remove(tel.Entity.Id);
        tel.Tip.transform.Find("EF_UI_Glow_02").gameObject.SetActive(false);
        MediaControl(Media.cardtocollection, tel);
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(hidecard(tel.Entity.Id));
    }

    IEnumerator hidecard(int id) {
        GameObject card = GameEntry.GetComponent<EntityComponent>().GetEntity(id).gameObject;
        MeshRenderer paibei = card.transform.FindChild("Card/paibei").GetComponent<MeshRenderer>();
        MeshRenderer ui = card.transform.FindChild("Card/ui").GetComponent<MeshRenderer>();
        float starttime = Time.time;
        float delay = 1;
        // Fades both materials' _OpacityPower from 1 to 0 over one second, so 0.5 s in gives 0.5;
        // if the card object is destroyed meanwhile the coroutine stops without hiding it.
        while(Time.time-starttime<=1)
        {
            if (card == null) { yield break; }
                float ff = Mathf.Lerp(1, 0, (Time.time - starttime) / delay);           
                paibei.material.SetFloat("_OpacityPower", ff);
                ui.material.SetFloat("_OpacityPower", ff);
            yield return 0;
        }
        GameEntry.GetComponent<EntityComponent>().HideEntity(id);
    }

    #endregion

    #region 数据生命函数
    protected override void DataInit()
    {
        base.DataInit();
        DataInitTableList();
        DataCardCollection();
    }

    void DataInitTableList()
    {
        m_CardDC.Clear();
        m_IM = KBEngine.KBEngineApp.app.player() as Avatar;
        foreach (TItemInfos i in m_IM.Itemlist.Values)
        {
            CALMENO.DRItem dri = DataGetDRItem(i);
            if (dri.ItemType == (int)ItemType.cardbag)
            {
                // Bags are keyed by serial; Dictionary.Add throws if two items share one.
                m_CardDC.Add(i.serial, i);
            }
        }
    }

    void DataReceiveOpenCardBag(object obj)
    {
        m_DrcardLst.Clear();
        // obj must be a Dictionary<int, itemGetInfo>; the explicit cast throws otherwise.
        Dictionary<int, itemGetInfo> reward = (Dictionary<int, itemGetInfo>)obj;
        foreach (itemGetInfo tmi in reward.Values)
        {
            m_DrcardLst.Add(tmi);
            // m_SM must already be set by DataCardCollection, which GetRewards ensures by calling
            // DataInit first.
            if (m_SM.SkillList.ContainsKey((ulong)tmi.ItemID) && !m_CardHintDC.ContainsKey(tmi.ItemID)) 
            {
                m_CardHintDC.Add(tmi.ItemID, tmi);
            }
        }
        // The bag list is re-read from the player's items after the opening.
        DataInitTableList();
    }

    void DataCardCollection()
    {
        m_SM = KBEngine.KBEngineApp.app.player() as Avatar;
    }

    #endregion

    #region 播放媒体
    public override void MediaControl(Media type,object data1=null, object data2=null)
    {
        // cardtocollection only plays a sound; opencardbag shows effect row 9003 as a
        // MediaOpenCardBagBoom with data1; opencardbagtocard starts the trajectory for the card in
        // data1.
        switch(type)
        {
            case Media.cardtocollection:
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.card_replace);
                break;
            case Media.opencardbag:
                MediaShow(9003, typeof(MediaOpenCardBagBoom), data1);
                break;
            case Media.opencardbagtocard:
                MediaOpenCardBagToCard(data1);
                break;
        }
    }

    void MediaOpenCardBagToCard(object data) 
    {
        TableEntityLogic tel = data as TableEntityLogic;
        GameObject trajectoryGo = GameObject.Find("open").transform.Find("EF_UI_Trajectory").gameObject;
        // The path object is picked by the card's slot index, so index 3 uses lujing/Object003.
        Transform tran = trajectoryGo.transform.Find("lujing/Object00" + tel.Index);
        trajectoryGo.SetActive(true);
        // The MediaTrajectory component is added once per path and reused; Data is set before Init
        // because Init reads it.
        if (!tran.GetComponent<MediaTrajectory>())
        {
            tran.gameObject.AddComponent<MediaTrajectory>();
        }

        tran.GetComponent<MediaTrajectory>().Data = data;
        tran.GetComponent<MediaTrajectory>().Init();
    }

    #endregion
}
