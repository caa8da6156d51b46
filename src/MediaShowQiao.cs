/*
 * Hit effect entity. OnShow expects the parent GameObject as user data and attaches itself under
 * it at a fixed local offset and rotation. MediaKill hides the effect after 1 s plus the 5 s kill
 * time, 6 s in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaShowQiao : MediaEntityLogic
{
    protected override internal void OnShow(object userData)
    {
        gameObject.SetActive(true);

        GameObject parent = userData as GameObject;

        name = "Effect_qiao" ;
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(0, -0.013f, 0.272f);
        transform.localRotation = Quaternion.Euler(0, 90, 100);
        transform.localScale = new Vector3(1f , 1f , 1f);
        StartCoroutine(MediaKill(5f));
    }

    override protected IEnumerator MediaKill(float killtime , object data1=null)
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            yield return new WaitForSeconds(killtime);
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        }
    }
}
