/*
 * Defines three FSM states for ConfigControl. On entry, each moves the owner to a fixed position
 * and yaw, refreshes the card list and plays the open tween. ShopState also unfolds the card panel
 * and hides the Config and Pet panels. It disables the BoxCollider on each panel's parent so they
 * cannot be hit, and OnLeave restores all four.
 */
using FairyGUI;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;

public class ZooState : BaseFsmState<ConfigControl>
{
    protected override void OnEnter(IFsm<ConfigControl> fsm)
    {
        base.OnEnter(fsm);
        fsm.Owner.transform.position = new Vector3(-4, 1.7f, 4.5f);
        // Vector3.down × 50 as Euler angles is a -50° turn about Y. ShopState's Vector3.up × 130
        // is +130°.
        fsm.Owner.transform.rotation = Quaternion.Euler(Vector3.down*50);
        fsm.Owner.Card.UpdateList();
        fsm.Owner.TweenOpen();
    }
}


public class IslandState : BaseFsmState<ConfigControl>
{
    protected override void OnEnter(IFsm<ConfigControl> fsm)
    {
        base.OnEnter(fsm);
        fsm.Owner.transform.position = new Vector3(1.279f, 1.509f, 5.68f);
        fsm.Owner.transform.rotation = Quaternion.identity;
        fsm.Owner.Card.UpdateList();
        fsm.Owner.TweenOpen();
    }
}


public class ShopState : BaseFsmState<ConfigControl>
{
    protected override void OnEnter(IFsm<ConfigControl> fsm)
    {
        base.OnEnter(fsm);
        fsm.Owner.transform.position = new Vector3(4.85f, 1.5f, -6);
        fsm.Owner.transform.rotation = Quaternion.Euler(Vector3.up*130);
        fsm.Owner.Card.UpdateList();
        fsm.Owner.TweenOpen();
        fsm.Owner.Card.Unfold();
        fsm.Owner.Config.visible = false;
        fsm.Owner.Pet.visible = false;
        // The parent of each panel's GameObject must carry a BoxCollider, otherwise GetComponent
        // returns null here.
        fsm.Owner.Config.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
        fsm.Owner.Pet.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = false;
    }

    protected override void OnLeave(IFsm<ConfigControl> fsm, bool isShutdown)
    {
        // OnLeave runs on shutdown too, so the panels and colliders come back in either case.
        base.OnLeave(fsm, isShutdown);
        fsm.Owner.Config.visible = true;
        fsm.Owner.Pet.visible = true;
        fsm.Owner.Config.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = true;
        fsm.Owner.Pet.displayObject.gameObject.transform.parent.GetComponent<BoxCollider>().enabled = true;
    }
}
