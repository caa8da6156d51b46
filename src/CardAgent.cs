/*
 * Shows a single shared card model that either follows the pointer's laser while a skill is
 * dragged or floats in front of the camera as an enlarged preview while a card is touched. Start
 * builds the model once, and each drag or touch redraws it from the skill's magic table row. The
 * skillInfo field is set for the length of a drag and cleared at its end. Both the touch coroutine
 * and EndTouch check that field, so a preview never takes over the model mid-drag. When the button
 * is released, the drop is handed to UITools.CallOnDrop.
 */
using DG.Tweening;
using FairyGUI;
using CALMENO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

public class CardAgent : MonoBehaviour {

    /// <summary>
    /// Set in Awake. Card items reach the agent only through this field.
    /// </summary>
    public static CardAgent Agent;

    /// <summary>
    /// Skill being dragged. It is non-null only between BeginDrag and the end of OnDrag, and that
    /// is what suppresses touch previews.
    /// </summary>
    TSkillInfos skillInfo;

    public TSkillInfos SkillInfo
    {
        get { return skillInfo; }
    }

    /// <summary>
    /// Equip slot a drag started from. The dragged skill is written back into it if CallOnDrop
    /// returns false.
    /// </summary>
    EquipCard pointer;

    GameObject card;

    CardExp ce;

    Avatar player;

    void Awake () {
        Agent = this;

    }

    void Start () {
        // One model is created and reused. It is parented under the scene object named "agent", so
        // that object must exist when Start runs.
        card = Instantiate(Resources.Load("DragCard") as GameObject, GameObject.Find("agent").transform);
        card.transform.localScale = Vector3.one * 2.2f;
        // The level and experience bar shown on the card comes from the panel inside the prefab.
        ce = card.GetComponentInChildren<UIPanel>().ui as CardExp;
        card.gameObject.SetActive(false);
        player = KBEngine.KBEngineApp.app.player() as Avatar;
    }


    /// <summary>
    /// Drag from the card package. No source slot is kept, and the result of the drop call is not
    /// checked.
    /// </summary>
    public void BeginDrag(TSkillInfos info)
    {
        skillInfo = info;

        // drm is used directly, so the skill ID must have a row in this table; the row supplies
        // the MP cost drawn on the card.
        DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(skillInfo.skillID);

        GameEntry.GetComponent<CardResourceComponent>().DrawCard(info, card.transform.GetChild(0).gameObject, drm, drm.MPCost, ShaderType.G_Star_Actor);

        ce.DisplayInfo(info.skillLevel, info.skillExp, info.GetSkillExpMax());
        StartCoroutine(OnDrag(true));
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.grab_card,null);
    }

    /// <summary>
    /// Drag out of an equip slot. Unlike the package overload, it keeps the slot so OnDrag can put
    /// the skill back, and it plays no grab sound.
    /// </summary>
    public void BeginDrag(TSkillInfos info,EquipCard reference)
    {
        skillInfo = info;
        pointer = reference;
        DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(skillInfo.skillID);

        GameEntry.GetComponent<CardResourceComponent>().DrawCard(info, card.transform.GetChild(0).gameObject, drm, drm.MPCost, ShaderType.G_Star_Actor);
        ce.DisplayInfo(info.skillLevel, info.skillExp, info.GetSkillExpMax());
        StartCoroutine(OnDrag(false));
    }


    /// <summary>
    /// Runs once per drag. isFromPackage picks how the drop is resolved after the button is
    /// released.
    /// </summary>
    IEnumerator OnDrag(bool isFromPackage)
    {
        // The card sits 0.13 units back along the laser from the line renderer's second point and
        // turns to face the camera.
        card.transform.position = HandleInput.LR.GetPosition(1) - HandleInput.Laser.transform.forward * 0.13f;
        card.transform.LookAt(Camera.main.transform);
        // Touch previews enlarge the model to 5, so the drag size is restored here before the card
        // is shown.
        card.transform.localScale = Vector3.one * 2.2f;
        card.SetActive(true);

        while (true)
        {
            // Yielding first means the release check never runs on the frame the drag began.
            yield return null;
            card.transform.position = HandleInput.LR.GetPosition(1) - HandleInput.Laser.transform.forward * 0.13f;
            card.transform.LookAt(Camera.main.transform);
            if (GvrController.ClickButtonUp)
            {
                break;
            }
        }

        // Package drags pass the skill itself to the drop handler. Slot drags pass the source slot
        // and, when CallOnDrop returns false, write the dragged skill back into that slot.
        if(isFromPackage)
        {
            UITools.CallOnDrop<EquipCard>(skillInfo);

        }
        else
        {
            if(!UITools.CallOnDrop<EquipCard>(pointer))
            {
                pointer.SkillInfo = skillInfo;
            }
        }

        // Clearing skillInfo lets touch previews and EndTouch act again.
        skillInfo = null;
        pointer = null;
        card.SetActive(false);
    }


    /// <summary>
    /// Each overload cancels a pending or running preview before starting a new one. The name-based
    /// Start and StopCoroutine pair is needed because only coroutines started by name can be
    /// stopped by name.
    /// </summary>
    public void BeginTouch(CardItem ci)
    {
        StopCoroutine("OnTouch");
        StartCoroutine("OnTouch", ci);
        
    }

    public void BeginTouch(EquipCard ec)
    {
        StopCoroutine("OnTouch");
        StartCoroutine("OnTouch", ec);
    }

    public void BeginTouch(TSkillInfos info)
    {
        StopCoroutine("OnTouch");
        StartCoroutine("OnTouch", info);
    }

    public void BeginTouch(int id)
    {
        StopCoroutine("OnTouch");
        StartCoroutine("OnTouch", id);
    }

    /// <summary>
    /// While a drag is running, the shared model belongs to OnDrag, so leaving a card must not hide
    /// it.
    /// </summary>
    public void EndTouch()
    {
        
        if (skillInfo!=null)
        {
            return;
        }
        StopCoroutine("OnTouch");
        card.SetActive(false);
    }
    
    /// <summary>
    /// Accepts a CardItem, an EquipCard, a TSkillInfos or a plain int ID. Each case draws the card,
    /// places it 1.2 units ahead of the camera and shows it after a further 0.2 seconds. It then
    /// keeps the card facing the camera until a click, a touch release or loss of touch.
    /// </summary>
    IEnumerator OnTouch(object reference)
    {
        // Because of the 0.3 second delay, a brief roll-over never opens a preview, since
        // BeginTouch or EndTouch cancels the coroutine first.
        yield return new WaitForSeconds(0.3f);
        if (skillInfo == null && GvrController.IsTouching)
        {
            // Previews are shown larger than drags. OnDrag sets the scale back to 2.2.
            card.transform.localScale = Vector3.one * 5;
            if (reference is CardItem)
            {
                CardItem ci = reference as CardItem;



                if (ci.SkillInfo != null)
                {
                    // Only the CardItem case makes this call. It passes false for the hovered
                    // skill's serial before drawing.
                    player.setSkillState(ci.SkillInfo.serial, false);
                    DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(ci.SkillInfo.skillID);

                    GameEntry.GetComponent<CardResourceComponent>().DrawCard(ci.SkillInfo, card.transform.GetChild(0).gameObject, drm, drm.MPCost, ShaderType.G_Star_Actor);

                    // The experience bar is visible for the CardItem and EquipCard cases and
                    // hidden for the TSkillInfos and ID cases.
                    ce.visible = true;
                    ce.DisplayInfo(ci.SkillInfo.skillLevel, ci.SkillInfo.skillExp, ci.SkillInfo.GetSkillExpMax());
                    // Card-list previews sit 0.2 units higher than the other cases.
                    card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f + Camera.main.transform.up * 0.2f;
                    card.transform.LookAt(Camera.main.transform);
                    yield return new WaitForSeconds(0.2f);
                    card.SetActive(true);
                    while (true)
                    {
                        yield return null;
                        if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
                        {

                            break;
                        }
                        card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f + Camera.main.transform.up * 0.2f;
                        card.transform.LookAt(Camera.main.transform);
                    }
                    card.SetActive(false);
                }
                
            }
            if (reference is EquipCard)
            {
                EquipCard ec = reference as EquipCard;
                if (ec.SkillInfo != null)
                {
                    DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(ec.SkillInfo.skillID);

                    GameEntry.GetComponent<CardResourceComponent>().DrawCard(ec.SkillInfo, card.transform.GetChild(0).gameObject, drm, drm.MPCost, ShaderType.G_Star_Actor);

                    ce.visible = true;
                    ce.DisplayInfo(ec.SkillInfo.skillLevel, ec.SkillInfo.skillExp, ec.SkillInfo.GetSkillExpMax());
                    card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                    card.transform.LookAt(Camera.main.transform);
                    yield return new WaitForSeconds(0.2f);
                    card.SetActive(true);
                    while (true)
                    {
                        yield return null;
                        if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
                        {
                            break;
                        }
                        card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                        card.transform.LookAt(Camera.main.transform);
                    }
                    card.SetActive(false);
                }
            }

            if (reference is TSkillInfos)
            {
                TSkillInfos info = reference as TSkillInfos;
                DRmagic drm = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRmagic>().GetDataRow(info.skillID);
                GameEntry.GetComponent<CardResourceComponent>().DrawCard(info, card.transform.GetChild(0).gameObject, drm, drm.MPCost, ShaderType.G_Star_Actor);
                ce.visible = false;
                ce.DisplayInfo(info.skillLevel, info.skillExp, info.GetSkillExpMax());
                card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                card.transform.LookAt(Camera.main.transform);
                yield return new WaitForSeconds(0.2f);
                card.SetActive(true);
                while (true)
                {
                    yield return null;
                    if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
                    {
                        break;
                    }
                    card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                    card.transform.LookAt(Camera.main.transform);
                }
                card.SetActive(false);
            }

            if(reference is int)
            {
                int id = (int)reference;
                // With only an ID there are no skill values, so this DrawCard overload is used and
                // no experience is displayed.
                GameEntry.GetComponent<CardResourceComponent>().DrawCard(id, card.transform.GetChild(0).gameObject, ShaderType.G_Star_Actor, true);
                ce.visible = false;
                card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                card.transform.LookAt(Camera.main.transform);
                yield return new WaitForSeconds(0.2f);
                card.SetActive(true);
                while (true)
                {
                    yield return null;
                    if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
                    {
                        break;
                    }
                    card.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.2f;
                    card.transform.LookAt(Camera.main.transform);
                }
                card.SetActive(false);
            }

        }
    }
}
