/*
 * Turns this object into an egg that cracks over three knocks while it is pressed, and shows an
 * item tooltip while the pointer hovers over it. Pointer or mouse down starts the OpenEgg
 * coroutine, which calls FunOpenEgg on a timed schedule; pointer or mouse up stops it and resets
 * the shared knock counter. The third knock sends a buy request for the market item stored in
 * Data. Hovering builds and caches the tooltip once, then polls the controller to show or hide it.
 */
using CALMENO;
using GameFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

internal class EggBehaviour : MonoBehaviour
{
    /// <summary>
    /// Expected to hold a TMarketItemInfos; if it holds anything else, the as-cast gives null and
    /// reading tmarket.index throws.
    /// </summary>
    private object _data;

    public object Data
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value;
        }
    }

    /// <summary>
    /// Knocks counted so far, from 0 to 3; FunOpenEgg sets it back to 0 on the third knock, as do
    /// pointer up and mouse up.
    /// </summary>
    private int _knocknum;

    public int Knocknum
    {
        get
        {
            return _knocknum;
        }

        set
        {
            _knocknum = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        EventTrigger trigger = gameObject.GetOrAddComponent<EventTrigger>();
        // Replaces any existing trigger list, so only the four entries added below stay active.
        trigger.triggers = new List<EventTrigger.Entry>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(PointerDown);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(PointerUp);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(PointerEnter);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(PointerExit);
        trigger.triggers.Add(entry);

        // Assigned in Start, so pointer handlers that run before Start would find hammer still
        // null.
        hammer = transform.Find("hammer").gameObject;
    }

    GameObject hammer;

    void PointerDown(BaseEventData data)
    {
        if (!hammer.activeSelf)
        {
            hammer.SetActive(true);
        }
        StartCoroutine(OpenEgg());
    }

    void PointerUp(BaseEventData data)
    {
        if (hammer.activeSelf)
        {
            hammer.SetActive(false);
        }
        // This also stops the tooltip polling coroutine, not just OpenEgg.
        StopAllCoroutines();

        _knocknum = 0;
    }

    GameObject _tooltip;
    void PointerEnter(BaseEventData data)
    {
        // The tooltip is looked up and filled only once, then reused; for index 11 the root object
        // searched for is "egg_01".
        if (!_tooltip)
        {
            TMarketItemInfos tmarket = _data as TMarketItemInfos;
            _tooltip = GameObject.Find("egg_0" + (tmarket.index - 10)).transform.FindChild("Canvas/tooltip").gameObject;
            var itemInfo = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(tmarket.itemID);
            tk2dTextMesh title = _tooltip.transform.FindChild("title").GetComponent<tk2dTextMesh>();
            title.text = GameEntry.GetComponent<LocalizationComponent>().Get(itemInfo.Name);

            tk2dTextMesh desc = _tooltip.transform.FindChild("desc").GetComponent<tk2dTextMesh>();
            desc.text = GameEntry.GetComponent<LocalizationComponent>().Get(itemInfo.ItemDesc);
        }

        // Passes the tooltip's current local transform, so ShowTip reapplies the values it already
        // has.
        OnEnter(_tooltip.transform.localPosition, _tooltip.transform.localRotation, _tooltip.transform.localScale, _tooltip);
    }

    void PointerExit(BaseEventData data)
    {
        OnExit();
    }

    public virtual void OnEnter(Vector3 pos, Quaternion rot, Vector3 scl, GameObject obj = null)
    {
        StartCoroutine(OnTouching(pos, rot, scl, obj));
    }

    IEnumerator OnTouching(Vector3 pos, Quaternion rot, Vector3 scl, GameObject obj = null)
    {
        while (true)
        {
            // Re-checked every half second; the loop only ends when OnExit or StopAllCoroutines
            // stops it.
            if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
            {
                StopCoroutine("OnTouching");
                HideTip();
            }

            yield return new WaitForSeconds(0.5f);

            if (!GvrController.ClickButtonDown && !GvrController.TouchUp && GvrController.IsTouching)
            {
                ShowTip(pos, rot, scl, obj);
            }
        }
    }

    public void OnExit()
    {
        // Stopping every coroutine here also cancels any knock sequence still running.
        StopAllCoroutines();
        HideTip();
    }

    void ShowTip(Vector3 pos, Quaternion rot, Vector3 scl, GameObject obj = null)
    {
        // On the hover path _tooltip is already set, so only this branch runs.
        if (_tooltip)
        {
            _tooltip.SetActive(true);
            return;
        }

        if (obj != null)
        {
            _tooltip = obj;
            _tooltip.SetActive(true);
        }
        else
        {
            // With no cached tooltip and no obj, this clones the whole egg object to act as the
            // tooltip.
            _tooltip = Instantiate(gameObject);
        }

        _tooltip.transform.localPosition = pos;
        _tooltip.transform.localRotation = rot;
        _tooltip.transform.localScale = scl;
    }

    void HideTip()
    {
        if (_tooltip != null)
        {
            _tooltip.SetActive(false);
        }
    }

    void FunOpenEgg()
    {
        _knocknum++;
        TMarketItemInfos tmarket = _data as TMarketItemInfos;
        // The effect anchor is found by name; index 12 gives "Dan02".
        GameObject qiaoPos = GameObject.Find("Dan0" + (tmarket.index - 10)).gameObject;
        var itemInfo = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRItem>().GetDataRow(tmarket.itemID);
        var resID = int.Parse(itemInfo.ItemRes);
        Material mat = GetComponent<MeshRenderer>().materials[0];
        // Knocks one and two set the shader crack stage; knock three plays the effect and sends
        // the purchase instead.
        if (_knocknum == 1)
        {
            mat.SetInt("_EggCrackID", 1);
            GameEntry.GetComponent<EntityComponent>().ShowEntity<MediaShowQiao>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab_Y/EF_eggqiao.prefab", "Effect", qiaoPos);
        }
        if (_knocknum == 2)
        {
            mat.SetInt("_EggCrackID", 2);
            GameEntry.GetComponent<EntityComponent>().ShowEntity<MediaShowQiao>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab_Y/EF_eggqiao.prefab", "Effect", qiaoPos);
        }
        if (_knocknum == 3)
        {
            GameEntry.GetComponent<EntityComponent>().ShowEntity<MediaShowQiao>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/SFX/Effects/Prefab_Y/EF_eggqiao.prefab", "Effect", qiaoPos);
            Dictionary<int, int> itemQueue = new Dictionary<int, int>();
            // Requests one unit of the market slot given by tmarket.index.
            itemQueue.Add(tmarket.index, 1);
            ((Avatar)KBEngine.KBEngineApp.app.player()).reqBuyMarket(itemQueue);
            _knocknum = 0;
        }
    }

    private void OnMouseUp()
    {
        StopAllCoroutines();
        _knocknum = 0;
    }

    private void OnMouseDown()
    {

        StartCoroutine(OpenEgg());
    }

    IEnumerator OpenEgg()
    {
        float time = 0;
        // 1.25, 2.5 and 3.75 are exact in binary floating point, so the == tests below match. The
        // loop runs three times: knock one at once, knock two after 1.25 s, and knock three after
        // another 1 s. The whole press takes about 2.25 s.
        float dt = 1.25f;
        while (time < 3 * dt)
        {
            time = time + dt;

            if (time == 3 * dt)
            {
                yield return new WaitForSeconds(1f);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.petegg_break3, null);
                FunOpenEgg();

            }
            else if (time == 1f * dt)
            {
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.petegg_break1, null);
                FunOpenEgg();

            }
            else
            {
                yield return new WaitForSeconds(dt);
                GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.petegg_break2, null);
                FunOpenEgg();
            }
        }
        yield return 0;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A hit from the object with this name counts as one knock, outside the timed sequence.
        if (collision.gameObject.name == "jy_wj_zadantai_chuizi")
        {
            FunOpenEgg();
        }
    }

    void OnDisable()
    {
        // Keeps the tooltip from staying visible after the egg is disabled.
        HideTip();
    }
}
