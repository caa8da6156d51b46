/*
 * Shows the prize that comes out of an egg as a scene entity and animates it. OnShow unpacks a
 * four-item list built by EggWindow (window, prize, display kind, shelf slot), then picks a pose,
 * click handler, effect and sound for that kind. For a pet, jump plays its fondle sounds and
 * launches it with a rigid body. OnUpdate catches it once it falls below y = 0, removes the
 * physics and tweens it to the door point, then hides the entity and asks the player to recheck
 * battle pets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameFramework.Runtime;
using KBEngine;
using DG.Tweening;
using CALMENO;
public class EggEntityLogic : ShopEntityLogic
{
    /// <summary>
    /// 小哥的目标位置
    /// </summary>
    Vector3 door;

    /// <summary>
    /// Display kind taken from the user data in OnShow; EggWindow.SceneOnClick branches on it.
    /// </summary>
    public EntityLogicType Type
    {
        get { return _type; }
    }
    protected EggWindow _main;
 
    /// <summary>
    /// Holds a DRmagic for cards, a DRpet for pets, or an itemGetInfo for packs and other items;
    /// ShowCard, ShowCardBag, ShowTxt and jump each cast it to the type they need.
    /// </summary>
    protected object _item;
    public object item
    {
        get { return _item; }
    }
    protected override internal void OnInit(object userData)
    {
        base.OnInit(userData);
        // Stays hidden until shown: the card and pack kinds switch it on in OnShow, and the pet
        // and item kinds are switched on later by MediaShowPet, which MediaControl(Media.eggtopet)
        // starts with this entity.
        gameObject.SetActive(false);
    }

    protected override internal void OnShow(object userData)
    {
        // The list must be in the order window, prize, EntityLogicType, int slot, as
        // EggWindow.FunReceiveData builds it; the slot is source minus 10, so sources 11 to 13
        // give 1 to 3.
        List<object> data = userData as List<object>;
        _main = data[0] as EggWindow;
        _item = data[1];
        _type = (EntityLogicType)data[2];
        _index = (int)data[3];
        switch (_type)
        {
            case EntityLogicType.showeggcard:
                ShowCard();
                _main.SceneSetEvent(gameObject, p => _main.SceneOnClick(this), UnityEngine.EventSystems.EventTriggerType.PointerClick);
                SetGameObject("egg_0", new Vector3(0, -0.15f, 0), Quaternion.identity, new Vector3(2, 2, 2));
                gameObject.SetActive(true);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_appear);
                break;
            case EntityLogicType.showeggcardbag:
                ShowCardBag();
                _main.SceneSetEvent(gameObject, p => _main.SceneOnClick(this), UnityEngine.EventSystems.EventTriggerType.PointerClick);
                SetGameObject("egg_0", new Vector3(0, 0.015f, 0), Quaternion.identity, new Vector3(1, 1, 1));
                gameObject.SetActive(true);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.item_appear);
                break;
            case EntityLogicType.showeggpet:
                SetGameObject("egg_0", new Vector3(0, 0, 0.05f), Quaternion.Euler(-70, -240, 60), new Vector3(1, 1, 1));
                // The slot picks the shelf egg to hide, e.g. slot 2 hides "Dan02", so the prize
                // takes the egg's place.
                GameObject.Find("Dan0" + _index).gameObject.SetActive(false);
                _main.MediaControl(Media.eggtopet, this);
                // Runs on CoroutineComponent; jump waits one second before the sounds and the
                // launch.
                GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(jump(1.0f));
                break;
            case EntityLogicType.showeggitem:
                _main.SceneSetEvent(gameObject, p => _main.SceneOnClick(this), UnityEngine.EventSystems.EventTriggerType.PointerClick);
                SetGameObject("egg_0", new Vector3(0, 0, 0.2f), Quaternion.Euler(-30, 7, 165), new Vector3(1, 1, 1));
                GameObject.Find("Dan0" + _index).gameObject.SetActive(false);
                _main.MediaControl(Media.eggtopet, this);
                ShowTxt();
                break;
        }
        var player = (Avatar)KBEngineApp.app.player();
        // While the player's Guides has fewer than 8 entries, setNewGuides(1) is sent on every
        // show.
        if (player.Guides.Count < 8)
        {
            ((Avatar)KBEngineApp.app.player()).setNewGuides(1);

        }
        Tip.transform.Find("Canvas").gameObject.SetActive(false);
        door = GameObject.Find("3d_ui").transform.FindChild("move_02").position;
    }

    /// <summary>
    /// Waits the given seconds, plays every DRSound row in the pet's PetFondleId list as a sound
    /// attached to this entity, starts the "jump" animation and 0.1 s later pushes the body by (0,
    /// 100, 100); GetOrAddComponent reuses a Rigidbody already present.
    /// </summary>
    IEnumerator jump(float time)
    {
        yield return new WaitForSeconds(time);
        var pet = transform;
        Rigidbody rb = pet.gameObject.GetOrAddComponent<Rigidbody>();

        List<int> soundid = (_item as DRpet).PetFondleId;
        foreach (var i in soundid)
        {
            var dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRSound>().GetDataRow(x => x.Id == i);
            GameFramework.Sound.PlaySoundParams data = new GameFramework.Sound.PlaySoundParams();
            // A Loop value of 0 plays once; any other value loops.
            data.Loop = dr.Loop == 0 ? false : true;
            data.VolumeInSoundGroup = dr.Volume;
            // Spatial blend 1 makes the sound fully 3D, heard up to 15 units away.
            data.SpatialBlend = 1f;
            data.MaxDistance = 15f;
            GameEntry.GetComponent<SoundComponent>().PlaySound(dr.ResourcePath, "Pet", data, Entity);

        }

        pet.GetComponent<Animator>().Play("jump");
        yield return new WaitForSeconds(0.1f);
        // Gravity then pulls the pet back down past y = 0, which OnUpdate picks up.
        rb.AddForce(new Vector3(0, 100, 100));
    }

    // The egg's prize is a magic row (card) or a reward (pack), not a shop item.
    protected override void ShowCard()
    {
        GameEntry.GetComponent<CardResourceComponent>().DrawCard((_item as DRmagic).Id, gameObject, ShaderType.G_Star_Actor_Alpha, true);
    }

    protected override void ShowCardBag()
    {
        GameEntry.GetComponent<CardResourceComponent>().DrawPackage((_item as itemGetInfo).ItemID, gameObject, ShaderType.G_Star_Actor_Alpha);
    }

    public override void ShowTxt()
    {
        base.ShowTxt();
        var item = _item as itemGetInfo;
        // The count is shown with a trailing "G", e.g. 50 becomes "50G".
        transform.FindChild("Canvas/cost/gold").GetComponent<tk2dTextMesh>().text = item.ItemCount + "G";
    }

    override internal protected void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if (transform.position.y < 0)
        {
            if (GetComponent<Rigidbody>() != null)
            {
                // Kinematic and no gravity stop the physics at once, since Destroy only removes
                // the component at the end of the frame.
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().useGravity = false;
                UnityEngine.Object.Destroy(transform.GetComponent<Rigidbody>());
            }
            // Setting y to 0.11 puts the pet back above zero, so this block does not run again on
            // the next frame.
            transform.position = new Vector3(transform.position.x, 0.11f, transform.position.z);

            // Turns to the door over 1 s, then plays "run" and moves there linearly over 5 s; on
            // arrival the entity is hidden and checkBattlePetNum is called.
            transform.DOLookAt(door, 1).OnComplete(()=> {
                GetComponent<Animator>().Play("run");
                transform.DOMove(door, 5).SetEase(Ease.Linear).OnComplete(() =>
                {
                    GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
                    Avatar player = KBEngine.KBEngineApp.app.player() as Avatar;
                    player.checkBattlePetNum();
                });
            } );
        }
    }
}
