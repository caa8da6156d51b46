/*
 * Pet-birth effect entity. OnShow takes the EggEntityLogic from the first slot of an object array,
 * hides that entity and attaches itself under the egg's Tip at a small offset. MediaKill shows the
 * egg again after 0.5 s and hides this effect 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaShowPet : MediaEntityLogic
{
    protected override internal void OnShow(object userData)
    {
        gameObject.SetActive(true);
        EggEntityLogic egg = ((object[])userData)[0] as EggEntityLogic;
        Tip = (egg).gameObject;
        Tip.SetActive(false);
        name = "Effect_PetBorn" ;
        transform.parent = egg.Tip.transform;
        transform.localPosition = new Vector3(0, 0, 0.2f) ;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        transform.localScale = new Vector3(1f, 1f, 1f);
        StartCoroutine(MediaKill(1.5f));
    }

    override protected IEnumerator MediaKill(float killtime, object data1 = null)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            Tip.SetActive(true);
            yield return new WaitForSeconds(killtime);
            GameEntry.GetComponent<EntityComponent>().HideEntity(Entity.Id);
        }
    }
}
