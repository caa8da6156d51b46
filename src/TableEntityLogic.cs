/*
 * Entity logic for the bags and cards on the table. OnShow reads a five-element list: TableWindow,
 * item state (TItemInfos for bags, itemGetInfo for cards), table row (DRItem or DRmagic),
 * EntityLogicType and a slot index. The type decides what is drawn, which pointer events are
 * routed back to TableWindow and which SetGameObject call places it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class TableEntityLogic : ShopEntityLogic
{
    protected TableWindow _main;

    protected object _info;
    public object Info
    {
        get { return _info; }
        private set { _info = value; }
    }
    protected CALMENO.DRmagic _card;

    public CALMENO.DRmagic Card
    {
        get { return _card; }
        private set { _card = value; }
    }

    /// <summary>
    /// Starts true and this class never changes it, so bags get a TableCardBagMove drag handler
    /// rather than a plain click event.
    /// </summary>
    bool opration=true;

    protected internal override void OnShow(object userData)
    {
        gameObject.SetActive(true);         
        List<object> data = userData as List<object>;
        _main = data[0] as TableWindow;
        _type = (EntityLogicType)data[3];
        _index = (int)data[4];

        if (data[1] is TItemInfos)
        {
            _info = data[1] as TItemInfos;
        }
        if (data[1] is itemGetInfo)
        {
            _info = data[1] as itemGetInfo;
        }
        if (data[2] is CALMENO.DRItem)
        {
            item = data[2] as CALMENO.DRItem;
        }
        if (data[2] is CALMENO.DRmagic)
        {
            _card = data[2] as CALMENO.DRmagic;
        }

        switch (_type)
        {
            case EntityLogicType.showtablecard:

                ShowCard();
                // Pointer enter calls OnEnter with a fixed position, rotation and scale of 4,
                // pointer exit calls OnExit, and a click hands the card to TableWindow, which
                // sends it to the collection.
                _main.SceneSetEvent(gameObject, a => { OnEnter(new Vector3(3.838f, 1, -5.061f), Quaternion.Euler(0, 30, 0), new Vector3(4, 4, 4)); }, EventTriggerType.PointerEnter);
                _main.SceneSetEvent(gameObject, a => { OnExit();}, EventTriggerType.PointerExit);
                _main.SceneSetEvent(gameObject, a => { _main.SceneOnClick(this); }, EventTriggerType.PointerClick);

                SetGameObject("open_cards_0", new Vector3(0, 0.01f, 0.01f), Quaternion.Euler(0, 0, 0), new Vector3(1, 1, 1));
                // Starts the trajectory for this card; MediaTrajectory.Init deactivates the card
                // until the flight ends.
                _main.MediaControl(Media.opencardbagtocard, this);

                break;
            case EntityLogicType.showtablecardbag:
                
                ShowCardBag();
                if (opration)
                {
                    TableCardBagMove mover = gameObject.AddComponent<TableCardBagMove>();
                    mover.SetTarget(GameObject.Find("open").gameObject);
                    mover.UserData = data;
                    // ID is this bag's entity id, which the window later swaps out through
                    // SceneShowCardBag and hides through SceneHideCardBag.
                    mover.ID = Entity.Id;
                }
                else
                {
                    _main.SceneSetEvent(gameObject, a => { _main.SceneOnClick(this); }, EventTriggerType.PointerClick);
                }

                

                gameObject.name = "item_" + Item.Id;

                SetGameObject("desk_package_0", new Vector3(0, 0.015f, 0), new Quaternion(0, 0, 0, 0), new Vector3(1, 1, 1));
                ShowTxt();
                break;
            case EntityLogicType.showtabletxt:
                break;
            case EntityLogicType.showtablecardopen:
                ShowCardBag();

                _main.SceneSetEvent(gameObject, a => { _main.SceneOnClick(this); }, EventTriggerType.PointerClick);

                SetGameObject("open_package_0", new Vector3(0, 0.015f, 0), new Quaternion(0, 0, 0, 0), new Vector3(1, 1, 1));
                break;
        }
    }

    public override void ShowTxt() 
    {
        base.ShowTxt();
        Transform canvs=_tip.transform.FindChild("Canvas");
        canvs.gameObject.SetActive(true);
        Text t1 = canvs.Find("num").GetComponent<Text>();
        // Requires _info to be a TItemInfos; for an itemGetInfo the as cast yields null and
        // reading itemCount throws.
        t1.text = (_info as TItemInfos).itemCount.ToString();
        t1.color = Color.white;


        // Only desk bags show the stack count, capped at four characters.
        if (_type == EntityLogicType.showtablecardbag)
        {
            canvs.Find("count").gameObject.SetActive(true);
            tk2dTextMesh t2 = canvs.FindChild("count/num").GetComponent<tk2dTextMesh>();
            t2.text = (_info as TItemInfos).itemCount.ToString();
            t2.maxChars = 4;
        }
        else
        {
            canvs.Find("count").gameObject.SetActive(false);
        }
    }

    protected override void ShowCard()
    {
        // Builds a level-1 skill record with serial 0 from the card's item id and looks up its
        // DRmagic row, whose MPCost is passed to DrawCard; requires _info to be an itemGetInfo.
        TSkillInfos si = new TSkillInfos(new Dictionary<string, object>() { { "skillID", (_info as itemGetInfo).ItemID }, { "skillLevel", 1 }, { "serial", 0ul }, { "skillExp", 0 },{ "isNew",0 } });
        CALMENO.DRmagic rm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(si.skillID);
        GameEntry.GetComponent<CardResourceComponent>().DrawCard(si, gameObject, rm, rm.MPCost, ShaderType.G_Star_Actor_Alpha);

        transform.FindChild("Card/Canvas").gameObject.SetActive(false);
    }

    protected override void ShowCardBag()
    {
        GameEntry.GetComponent<CardResourceComponent>().DrawPackage((_info as TItemInfos).itemID, gameObject, ShaderType.G_Star_Actor);
    }
    
}
