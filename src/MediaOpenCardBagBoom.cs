/*
 * Burst effect for a bag being opened: it attaches under the scene object named "open", raised 0.8
 * and scaled 6, switches off that object's EF_UI_Glow_01 highlight (the one TableCardBagMove turns
 * on while dragging) and hides itself after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaOpenCardBagBoom : MediaEntityLogic
{
    protected internal override void OnShow(object userData)
    {

        gameObject.SetActive(true);
        Tip = GameObject.Find("open");

        name = "Effect_CardBagBoom";
        transform.parent = Tip.transform;
        transform.localPosition = new Vector3(0, 0.8f, 0);
        transform.localRotation = Quaternion.Euler(0, 0, 0);

        transform.localScale = new Vector3(6, 6, 6);
        Tip.transform.Find("EF_UI_Glow_01").gameObject.SetActive(false);

        // userData holds the shown data and the lifetime; the override ignores the lifetime and
        // always waits one second.
        StartCoroutine(MediaKill((float)((object[])userData)[1]));
    }

    protected override IEnumerator MediaKill(float killtime, object data1 = null)
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        }
    }
}
