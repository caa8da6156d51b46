/*
 * When shown, the effect moves under the parent of the TableEntityLogic passed as userData and
 * resets its local pose. It then moves over one second to the world position of
 * "jy_wj_deskbutton_01" and removes itself after one second.
 */
using DG.Tweening;
using UnityGameFramework.Runtime;

internal class MediaShowCardDead : MediaEntityLogic

{
    public MediaShowCardDead()
    {
    }

    protected internal override void OnShow(object userData)
    {
        gameObject.SetActive(true);

        var cube = userData as TableEntityLogic;

        Tip = UnityEngine.GameObject.Find("jy_wj_deskbutton_01");

        name = "Effect_CardDeadRoot";
        transform.parent = cube.transform.parent;
        transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
        transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
        transform.localScale = new UnityEngine.Vector3(1, 1, 1);

        transform.DOMove(Tip.transform.position, 1);

        StartCoroutine(MediaKill(1));
    }
}
