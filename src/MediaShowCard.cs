/*
 * Light effect shown after a card's trajectory: userData is that card's TableEntityLogic, the
 * effect becomes a sibling of the card, and after one second it fires the ShowCardEffectEnd stage
 * event before hiding its own entity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaShowCard : MediaEntityLogic {
    protected internal override void OnShow(object userData) {

        gameObject.SetActive(true);

        TableEntityLogic tTel = userData as TableEntityLogic;

        name = "Effect_Light";
        transform.parent = tTel.transform.parent;
        
        transform.localPosition = new Vector3(0,0.125f, 0);
        transform.AddPositionZ(0.1f);
        transform.AddPositionX(0.1f);
        transform.localRotation = Quaternion.Euler(90, 0, 0);
        transform.localScale = new Vector3(1, 1, 1);

        StartCoroutine(kill(this));
    }

    IEnumerator kill(MediaShowCard msc) {
        yield return new WaitForSeconds(1);
        GameEntry.GetComponent<EventComponent>().Fire(this, new OpenCardPackageStage(OpenCardPackageStageType.ShowCardEffectEnd));
        GameEntry.GetComponent<EntityComponent>().HideEntity(msc.Entity);
    }
}
