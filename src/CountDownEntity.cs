/*
 * On show, attaches itself under the Transform given as userData at a fixed offset, turned 180
 * degrees. After 4 seconds it sends the player avatar's ready request and fires
 * CountDownFinshArgs, and one second later it hides its own entity.
 */
using System.Collections;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using UnityGameFramework.Runtime;

public class CountDownEntity : EntityLogic
{
    public CountDownEntity()
    {
    }

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        Transform parent = userData as Transform;
        transform.parent = parent;
        transform.localPosition = new Vector3(0, 1.2f, -0.4f);
        transform.localRotation = Quaternion.Euler(0, 180, 0);
        // The coroutine runs on this entity's object.
        StartCoroutine(ready());
    }

    private IEnumerator ready()
    {
        yield return new WaitForSeconds(4);
        ((Avatar)KBEngineApp.app.player()).reqReady();
        GameEntry.GetComponent<EventComponent>().Fire(this, new CountDownFinshArgs());
        yield return new WaitForSeconds(1);
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
    }
}
