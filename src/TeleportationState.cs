using UnityEngine;
using GameFramework.Fsm;
using UnityGameFramework.Runtime;
using System.Collections;

/// <summary>
/// Hides the fighter when the teleport data arrives, stores the magic row and action rows, and
/// brings the fighter back for the reappearance.
/// </summary>
public class TeleportationState:BaseFsmState<XCharacter>
{
    CALMENO.DRmagic dr;
    CALMENO.DRaction[] dras;
    IFsm<XCharacter> fsm;
    public TeleportationState()
    {
    }

    protected override void OnInit(IFsm<XCharacter> fsm)
    {
        base.OnInit(fsm);
        SubscribeEvent((int)DROutfits.AP.Teleportation, OnTeleportation);
    }
    protected override void OnDestroy(IFsm<XCharacter> fsm)
    {
        base.OnDestroy(fsm);
        UnsubscribeEvent((int)DROutfits.AP.Teleportation, OnTeleportation);
    }
    void OnTeleportation(IFsm<XCharacter> fsm, System.Object sender, System.Object userData)
    {
        // userData must be an object array whose first element is the magic row and whose second
        // is the action rows.
        var a = userData as object[];
        dr = a[0] as CALMENO.DRmagic;
        dras = a[1] as CALMENO.DRaction[];
        this.fsm = fsm;
        fsm.Owner.gameObject.SetActive(false);
        // The fighter stays hidden for the first action's key frame (30 frames a second).
        GameEntry.GetComponent<CoroutineComponent>().StartCoroutine(Teleportation(dras[0].KeyFrame[0] / 30f));
    }

    IEnumerator Teleportation(float frame)
    {

        yield return new WaitForSeconds(frame);
        // The fighter reappears on the opposing side, 80% of the way from its current position,
        // and plays the second action row from its first key frame.
        Vector3 endPos = ((XBattleObject)fsm.Owner).ObjectPosData.Group == EBattleGroupType.eLeft ? BattleGlobal.s_rFightPos : BattleGlobal.s_lFightPos;
        endPos = Vector3.Lerp(fsm.Owner.transform.position, endPos, 0.8f);
        fsm.Owner.gameObject.transform.position = endPos;
        fsm.Owner.gameObject.SetActive(true);
        fsm.Owner.PlayAnimation(dras[1].Name, 1f, true, null, null, dras[1].KeyFrame[0]);
    }
}
