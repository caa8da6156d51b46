/*
 * Short-lived effect entities that attach themselves under a scene object and then hide their own
 * entity after a delay. MediaClick and MediaShowItem replace OnShow without calling the base, so
 * they start MediaKill with a lifetime from userData instead of the base's one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaEntityLogic : EntityLogic {

    protected GameObject Tip;

    protected internal override void OnShow(object userData)
    {

        gameObject.SetActive(true);
        StartCoroutine(MediaKill(1));
    }

    /// <summary>
    /// Waits killtime seconds, then asks the EntityComponent to hide this entity by id; the loop
    /// repeats this every killtime for as long as the coroutine keeps running.
    /// </summary>
    protected virtual IEnumerator MediaKill(float killtime, object data1=null)
    {

        while (true)
        {
            yield return new WaitForSeconds(killtime);
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        }
    }
}

class MediaClick : MediaEntityLogic
{

    protected internal override void OnShow(object userData)
    {
        gameObject.SetActive(true);

        // userData must be an object array: element 0 is either an int suffix for a "pay4_0"
        // object name or a ShopEntityLogic whose Tip is used, and element 1 is a boxed float
        // lifetime; unboxing a boxed int or double with (float) throws InvalidCastException.
        object[] data1= userData as object[];
        GameObject tip;
        if (data1[0] is int)
        {
           tip= GameObject.Find("pay4_0" + (int)data1[0]);
        }
        else 
        {
            ShopEntityLogic sel = data1[0] as ShopEntityLogic;
            tip = sel.Tip;
        }

        name = "Effect_Click";
        transform.parent = tip.transform;
        transform.localPosition = new Vector3(0, 0, 0);
        // Adds 90 degrees to the world x angle while keeping the local y and z angles.
        transform.localRotation = Quaternion.Euler(transform.eulerAngles.x + 90, transform.localEulerAngles.y, transform.localEulerAngles.z);

        // Tips whose name starts with "GD" get the effect turned 180 degrees about y and moved 0.1
        // out on local z.
        if (tip.name.StartsWith("GD"))
        {
            transform.localRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z);
            transform.localPosition = new Vector3(0, 0, 0.1f);
        }

        transform.localScale = new Vector3(1, 1, 1);

        StartCoroutine(MediaKill((float)data1[1]));
    }
}

class MediaShowItem: MediaEntityLogic
{
    float start;

    protected internal override void OnShow(object userData)
    {
        gameObject.SetActive(true);
        object[] data1 = userData as object[];
        GameObject tip = GameObject.Find("pay4_0" + (int)data1[0]);
        
        name = "Effect_Click";
        transform.parent = tip.transform;
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = Quaternion.Euler(transform.eulerAngles.x + 90, transform.localEulerAngles.y, transform.localEulerAngles.z);
        

        transform.localScale = new Vector3(1, 1, 1);
        start = Time.time;

        StartCoroutine(MediaKill((float)data1[1]));
    }

    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }
}
