/*
 * Puts this effect at the world position of the GameObject in userData element 0 by parenting to
 * it, zeroing its local position and returning to its old parent, then hides it; element 1 must
 * hold a boxed Vector3.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Event;

public class MP_Effect : EntityLogic
{
    public MP_Effect()
    {

    }
   
    protected internal override void OnShow(object userData)
    {

        base.OnShow(userData);

        Transform trs = this.transform.parent;

        object[] param = userData as object[];

        GameObject target = param[0] as GameObject;

        Vector3 offset = (Vector3)param[1];

        this.transform.parent = target.transform;

        this.transform.localPosition = Vector3.zero;

        this.transform.parent = trs;

        this.gameObject.SetActive(false);

    }

}
