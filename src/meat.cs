/*
 * Makes a scene object act as a shop entry with a hover tip. Start wires pointer enter, exit and
 * click on an EventTrigger and loads the CoinShop prefab for the current language. Hovering runs a
 * polling coroutine that turns the tip on and off from GvrController touch state, and leaving
 * stops it. A click makes a CoinShop instance when needed and sets it to meat mode for an object
 * named "Rou", coin mode otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using CALMENO;
using System.Collections.Generic;
using FairyGUI;
using UnityGameFramework.Runtime;

class meat : MonoBehaviour
{
    GameObject tip;
    Object shop;

    GameObject Shop;
    // Use this for initialization
    void Start()
    {
        tip = transform.FindChild("tip").gameObject;
        EventTrigger element = gameObject.GetOrAddComponent<EventTrigger>();
        // Assigning a new list drops any trigger entries already on the EventTrigger.
        element.triggers = new List<EventTrigger.Entry>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(PointerEnter);
        element.triggers.Add(entry);
        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerExit;
        entry2.callback = new EventTrigger.TriggerEvent();
        entry2.callback.AddListener(PointerExit);
        element.triggers.Add(entry2);

        EventTrigger.Entry entry3 = new EventTrigger.Entry();
        entry3.eventID = EventTriggerType.PointerClick;
        entry3.callback = new EventTrigger.TriggerEvent();
        entry3.callback.AddListener(PointerClick);
        element.triggers.Add(entry3);

        // Only Simplified Chinese and English load a prefab; any other language leaves shop null.
        if (GameEntry.GetComponent<UnityGameFramework.Runtime.LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
            shop = Resources.Load("CoinShop");
        else if(GameEntry.GetComponent<UnityGameFramework.Runtime.LocalizationComponent>().Language == GameFramework.Localization.Language.English)
            shop = Resources.Load("CoinShop-en");
    }

    private void PointerClick(BaseEventData arg0)
    {
        // A new shop is made when no CoinShop.coinshop exists or it is not the same object as
        // Shop; otherwise the stored one is reused.
        if (CoinShop.coinshop == null || CoinShop.coinshop != Shop)
        {
            Shop = Instantiate(shop) as GameObject;
        }
        CoinShop cs = Shop.GetComponent<CoinShop>();
        if (gameObject.name == "Rou")
        {
            // Only "Rou" moves the shop to a fixed position; the coin branch leaves its transform
            // as it is.
            cs.SetTransform(new Vector3(4.347f, 1.4f, -3.26f), new Vector3(0, -0.03f, 0));
            cs.SetCoinorMeat(false);
        }
        else
        {
            cs.SetCoinorMeat(true);
        }
    }
    void PointerExit(BaseEventData arg0)
    {
        // StopCoroutine by name only stops coroutines started by name, so both handlers use
        // "OnTouching".
        StopCoroutine("OnTouching");
        tip.SetActive(false);
    }

    void PointerEnter(BaseEventData arg0)
    {
        StartCoroutine("OnTouching");
    }

    IEnumerator OnTouching()
    {
        while (true)
        {
            // Every 0.5 s the tip hides when the button is pressed, the touch is released or there
            // is no touch, and shows only while a touch is held with neither.
            if (GvrController.ClickButtonDown || GvrController.TouchUp || !GvrController.IsTouching)
            {
                tip.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            if (!GvrController.ClickButtonDown && !GvrController.TouchUp && GvrController.IsTouching)
            {
                tip.SetActive(true);
            }
        }
    }
}
