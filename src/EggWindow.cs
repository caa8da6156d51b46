/*
 * Runs the egg-smashing shop scene. On init it gives each shelf egg named by the market list a
 * behaviour, a material texture and a price label, and listens for the server's OnGetRewards
 * event. Egg clicks arrive through UIClickEgg; FunOpenEgg counts hits, and the third hit sends a
 * buy request. The reward that comes back for sources above 10 is routed by item type to a
 * FunReceiveData overload that spawns an EggEntityLogic with the matching prefab. Clicks on those
 * spawned entities come back through SceneOnClick.
 */
using UnityEngine;
using System.Collections;
using UnityGameFramework.Runtime;
using FairyGUI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using CALMENO;
using System.Linq;

public class EggWindow : ShopWindow
{

    /// <summary>
    /// Set by SceneInitHammer from the scene object "jy_wj_zadantai_chuizi".
    /// </summary>
    GameObject _hammer;
    /// <summary>
    /// Hit counters per egg, indexed by market index minus 11, so indices 11, 12 and 13 map to 0, 1
    /// and 2.
    /// </summary>
    int[] _count = new int[3];

    protected override void OnInit()
    {
        Hide();
        DataInit();
        SceneInit();
        // KBEngine calls GetRewards by its method name, so renaming that method breaks the link.
        KBEngine.Event.registerOut("OnGetRewards", this, "GetRewards");
    }

    // Egg prizes come with the shelf index of the egg, 11 to 13.
    public void GetRewards(Dictionary<int, itemGetInfo> items, int itemId, int source)
    {
        // Rewards from sources 10 and below are ignored here; FunReceiveData is called with type
        // 1.
        if (source > 10)
            FunReceiveData(1, source, items);
    }

    override public void SceneInit()
    {
        SceneRefreshEggList();
    }

    void SceneInitHammer()
    {
        _hammer = GameObject.Find("jy_wj_zadantai_chuizi");
        // Each call adds another EggHammerMove and aims it at "egg_02".
        EggHammerMove eggHammerMove = _hammer.AddComponent<EggHammerMove>();
        eggHammerMove.SetTarget(GameObject.Find("egg_02").gameObject);
    }

    void SceneRefreshEggList()
    {
        // Entries with itemID 0 or no item row are skipped; only egglv0, egglv1 and egglv2 items
        // get an egg set up.
        foreach (var info in m_MS.ShopList.Values)
        {
            var dr = DataGetDRItem(info);
            if (info.itemID == 0 || dr == null) continue;
            switch ((ItemType)dr.ItemType)
            {

                case ItemType.egglv0:
                    SceneInitEgg(info);
                    break;
                case ItemType.egglv1:
                    SceneInitEgg(info);
                    break;
                case ItemType.egglv2:
                    SceneInitEgg(info);
                    break;
            }
        }
    }

    void SceneInitEgg(TMarketItemInfos  info)
    {
        // Market index minus 10 gives the shelf number, e.g. index 12 uses "Dan02" and the price
        // label under "egg_02".
        GameObject egg = GameObject.Find("Dan0" + (info.index - 10)).gameObject;
        EggBehaviour eggb = egg.AddComponent<EggBehaviour>();
        eggb.Data = info;

        var dr = DataGetDRItem(info);
        // ItemRes must parse as an integer; it is written to the material's "_DiffuseID" to choose
        // the egg's texture.
        int num = int.Parse(dr.ItemRes );
        Material targetMat = egg.GetComponent<MeshRenderer>().materials[0];
        targetMat.SetInt("_DiffuseID", num);

        // A sold-out egg (remainCount 0) is hidden and its price shows dashes; otherwise the price
        // is the first BuyItemCount entry.
        if (info.remainCount == 0)
        {
            egg.SetActive(false);
            GameObject.Find("Egg").transform.FindChild("egg_0" + (info.index - 10) + "/Canvas/cost/gold").GetComponent<UnityEngine.UI.Text>().text = "-----";
        }
        else
        {
            egg.SetActive(true);
            GameObject.Find("Egg").transform.FindChild("egg_0" + (info.index - 10) + "/Canvas/cost/gold").GetComponent<UnityEngine.UI.Text>().text = dr.BuyItemCount[0].ToString();
        }
    }

    override public void SceneOnClick(System.Object info)
    {
        if (info is TMarketItemInfos)
        {
        }
        if (info is EggEntityLogic)
        {
            // Item prizes are dismissed on click: the entity is hidden by its Index and the "get"
            // sound plays.
            if ((info as EggEntityLogic).Type == EntityLogicType.showeggitem)
            {
                GameEntry.GetComponent<EntityComponent>().HideEntity((info as EggEntityLogic).Index);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_get);
            }
            else if ((info as EggEntityLogic).Type == EntityLogicType.showeggpet)
            {
                // A pet click plays its fondle sounds again and makes it jump.
                EggEntityLogic te = info as EggEntityLogic;
                var pet = (info as EggEntityLogic).transform;
                Rigidbody rb = pet.gameObject.GetOrAddComponent<Rigidbody>();

                List<int> soundid = (te.item as DRpet).PetFondleId;
                foreach (var i in soundid)
                {
                    var dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRSound>().GetDataRow(x => x.Id == i);
                    GameFramework.Sound.PlaySoundParams data = new GameFramework.Sound.PlaySoundParams();
                    data.Loop = dr.Loop == 0 ? false : true;
                    data.VolumeInSoundGroup = dr.Volume;
                    data.SpatialBlend = 1f;
                    data.MaxDistance = 15f;
                    GameEntry.GetComponent<SoundComponent>().PlaySound(dr.ResourcePath, "Pet", data, te.Entity);

                }

               
                // The coroutine waits 0.1 s before the push, so the jump animation on the next
                // line starts first.
                GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(jump(rb));
                pet.GetComponent<Animator>().Play("jump");
            }
            else if ((info as EggEntityLogic).Type == EntityLogicType.showeggcard)
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_appear);
            }
            else if ((info as EggEntityLogic).Type == EntityLogicType.showeggcardbag)
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_appear);
            }

        }
    }

    IEnumerator jump(Rigidbody rb)
    {
        yield return new WaitForSeconds(0.1f);
        rb.AddForce(new Vector3(0, 100, 100));
    }

    void UIRefreshEggList()
    {
    }
    void UIShowEgg()
    {
    }
    void UIGetHammer()
    {
    }
    void UIClickEgg(FairyGUI.EventContext context)
    {
        // The UI passes the clicked market entry as the event data.
        FunOpenEgg(context.data as TMarketItemInfos);
    }
    void UIShowGet()
    {
    }
    /// <summary>
    /// Hits 1 and 2 set the material's "_EggCrackID" to 1 and 2; the third requests one unit of
    /// that market index and resets the count. Example: index 13 uses slot 2, and the third click
    /// sends reqBuyMarket with {13: 1}.
    /// </summary>
    void FunOpenEgg(TMarketItemInfos info)
    {
        _count[info.index - 11]++;
        if (_count[info.index - 11] == 3)
        {
            //请求购买
            Dictionary<int, int> tempDic = new Dictionary<int, int>();
            tempDic.Add(info.index, 1);
            m_MS.reqBuyMarket(tempDic);
            _count[info.index - 11] = 0;
        }
        else
        {
            GameObject egg = GameObject.Find("Dan0" + (info.index - 10)).gameObject;
            var dr = DataGetDRItem(info);
            int num = int.Parse(dr.ItemRes);
            Material targetMat = egg.GetComponent<MeshRenderer>().materials[0];
            if (_count[info.index - 11] == 1) targetMat.SetInt("_EggCrackID", 1);
            if (_count[info.index - 11] == 2) targetMat.SetInt("_EggCrackID", 2);
            
        }
    }

    public override void FunReceiveData(int type, int source, object data)
    {
        // Data must be the rewards dictionary. A single prize goes by type to an overload:
        // ItemType.all to the itemGetInfo one, card through its DRmagic row, pet through its DRpet
        // row; other types fall through the switch.
        var itemInfos = data as Dictionary<int, itemGetInfo>;
        if (itemInfos.Count == 1)
        {//只抽中一个物品
            foreach (itemGetInfo item in itemInfos.Values)
            {
                item.ToString();
                switch (item.ItemType)
                {
                    case (int)ItemType.all:
                        FunReceiveData(item, source);
                        break;
                    case (int)ItemType.card:
                        FunReceiveData(DataGetDRmagic(item.ItemID), source);
                        break;
                    case (int)ItemType.pet:
                        FunReceiveData(DataGetDRpet(item.ItemID), source);
                        break;
                }
            }
        }
        else
        {//抽中多个物品
            foreach (itemGetInfo item in itemInfos.Values)
            {
                item.ToString();
                switch (item.ItemType)
                {
                    case (int)ItemType.card:
                        var mc = GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRItem>().GetDataRow(item.ItemID);
                        break;
                    case (int)ItemType.pet:
                        var mm = GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(item.ItemID);
                        break;

                }
            }
        }
    }
    protected void FunReceiveData(itemGetInfo item, int source)
    {
        // The item table's type decides the prefab: cardbag shows the package model, "another"
        // shows a coin or meat model, and egglv0, egglv2 and any other type spawn nothing.
        switch ((ItemType)DataGetDRItem(item.ItemID).ItemType)
        {
            case ItemType.cardbag:
                List<object> useradt = new List<object>();
                useradt.Add(this);
                useradt.Add(item);
                useradt.Add(EntityLogicType.showeggcardbag);
                // The slot number is both the entity ID and the fourth user-data item, e.g. source
                // 12 gives 2.
                useradt.Add(source - 10);

                GameEntry.GetComponent<EntityComponent>().ShowEntity(source - 10, typeof(EggEntityLogic), "Assets/Model/Packge/jy_wj_Package_01.prefab", "CardBag", useradt);
                break;
            case ItemType.egglv0:
                break;
            case ItemType.egglv2:
                break;
            case ItemType.another:
                List<object> useradt3 = new List<object>();
                useradt3.Add(this);
                useradt3.Add(item);
                useradt3.Add(EntityLogicType.showeggitem);
                useradt3.Add(source - 10);
                // Item 990001 uses the Jinbi model; every other "another" item uses Rou.
                if  (item.ItemID == 990001)
                {
                    GameEntry.GetComponent<EntityComponent>().ShowEntity(source - 10, typeof(EggEntityLogic), "Assets/Model/Coin/Jinbi.prefab", "CardBag", useradt3);
                }
                else
                {
                    GameEntry.GetComponent<EntityComponent>().ShowEntity(source - 10, typeof(EggEntityLogic), "Assets/Model/Coin/Rou.prefab", "CardBag", useradt3);
                }
                break;
        }
    }
    protected void FunReceiveData(CALMENO.DRmagic card, int source)
    {
        List<object> useradt2 = new List<object>();
        useradt2.Add(this);
        useradt2.Add(card);
        useradt2.Add(EntityLogicType.showeggcard);
        useradt2.Add(source - 10);
        GameEntry.GetComponent<EntityComponent>().ShowEntity(source - 10, typeof(EggEntityLogic), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", useradt2);
    }

    protected void FunReceiveData(CALMENO.DRpet pet, int source)
    {
        List<object> useradt = new List<object>();
        useradt.Add(this);
        useradt.Add(pet);
        useradt.Add(EntityLogicType.showeggpet);
        useradt.Add(source - 10);
        // The model row shares the pet's Id; with no such row the method returns and no pet is
        // shown.
        CALMENO.DRmodelres modelres = GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRmodelres>().GetDataRow(pet.Id);
        if (modelres == null)
        {
            return;
        }
        GameEntry.GetComponent<EntityComponent>().ShowEntity(source - 10, typeof(EggEntityLogic), modelres.Path, "Pet", useradt);
    }

    override public void MediaControl(Media type, object data1 = null, object data2 = null)
    {
        switch (type)
        {
            case Media.eggtopet:
                // Starts effect 9002 as a MediaShowPet with data1, which OnShow passes as the
                // EggEntityLogic, and plays the pet-egg sound; opencardbag does nothing.
                MediaShow(9002, typeof(MediaShowPet), data1);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.petegg_get);
                break;
            case Media.opencardbag:
                break;
        }
    }
}
