/*
 * When shown, the effect copies the first material of the entity whose id comes in userData onto
 * its "gs_wj_kabao" child. It attaches itself under the scene object "open" with a fixed local
 * pose and shakes its scale. It then hides the source entity and removes itself after one second
 * through MediaKill.
 */
using DG.Tweening;
using UnityGameFramework.Runtime;

internal class MediaOpenCardBag : MediaEntityLogic

{
    public MediaOpenCardBag()
    {
    }

    protected internal override void OnShow(object userData)
    {
        gameObject.SetActive(true);

        // userData must be a boxed int entity id for this unboxing cast.
        var e = GameEntry.GetComponent<EntityComponent>().GetEntity((int) userData);

        var mtrl = e.GetComponent<UnityEngine.MeshRenderer>().materials[0];

        transform.Find("gs_wj_kabao").GetComponent<UnityEngine.Renderer>().sharedMaterial = mtrl;

        Tip = UnityEngine.GameObject.Find("open");

        name = "Effect_OpenCardBag";
        transform.parent = Tip.transform;
        transform.localPosition = new UnityEngine.Vector3(0, 0.5f, 0.8f);
        transform.localRotation = UnityEngine.Quaternion.Euler(-90, 0, 0);
        transform.localScale = new UnityEngine.Vector3(0.8008694F, 0.5407578F, 2.187088F);

        transform.DOShakeScale(0.3f, 0.3f, 10, 90, true).SetEase(Ease.OutExpo);


        GameEntry.GetComponent<EntityComponent>().HideEntity((int) userData);

        StartCoroutine(MediaKill(1));
    }
}
