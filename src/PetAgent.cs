/*
 * Carries a dragged pet image that follows the controller's pointer, as a singleton reached
 * through Agent. Start builds a top-most, non-touchable, half-scale UIPanel under the "agent"
 * object. BeginDrag stores the pet and starts OnDrag, which moves the panel every frame until the
 * button is released. OnDrag then delivers the drop through UITools.CallOnDrop and resets.
 */
using System.Collections;
using CALMENO;
using FairyGUI;
using UnityEngine;

public class PetAgent : MonoBehaviour
{
    public static PetAgent Agent;

    private GLoader loader;

    private TPetInfos petInfo;
    public TPetInfos PetInfo
    {
        get { return petInfo; }
    }

    private EquipPet pointer;

    void Awake()
    {
        Agent = this;
    }

    void Start()
    {
        var p = new GameObject("PetAgent").AddComponent<UIPanel>();
        p.transform.SetParent(GameObject.Find("agent").transform);
        // The panel takes no touches, so it does not catch input meant for the slots beneath the
        // drag image.
        p.container.touchable = false;
        p.packageName = "Config";
        p.componentName = "PetAgent";
        p.SetSortingOrder(int.MaxValue, true);
        p.ui.displayObject.gameObject.transform.localScale = Vector3.one*0.5f;
        loader = p.ui.GetChild("avatar").asLoader;
        loader.SetPivot(0.5f, 0.5f, true);
        loader.align = AlignType.Center;
        loader.verticalAlign = VertAlignType.Middle;
    }

    public void BeginDrag(TPetInfos info)
    {
        petInfo = info;
        loader.url = UIPackage.GetItemURL("Config", "a" + info.petID);
        StartCoroutine(OnDrag(true));
    }

    public void BeginDrag(TPetInfos info, EquipPet reference)
    {
        petInfo = info;
        pointer = reference;
        loader.url = UIPackage.GetItemURL("Config", "a" + info.petID);
        StartCoroutine(OnDrag(false));
    }

    IEnumerator OnDrag(bool isFromPackage)
    {
        while (true)
        {
            yield return null;
            // Each frame the image sits at point 1 of the HandleInput.LR line. LookAt aims it at
            // the camera, and the 180° turn flips its face toward the viewer.
            loader.parent.displayObject.gameObject.transform.position = HandleInput.LR.GetPosition(1);
            loader.parent.displayObject.gameObject.transform.LookAt(Camera.main.transform);
            loader.parent.displayObject.gameObject.transform.Rotate(Vector3.up*180);
            if (GvrController.ClickButtonUp)
            {
                break;
            }
        }

        if (isFromPackage)
        {
            UITools.CallOnDrop<EquipPet>(petInfo);
        }
        else
        {
            // When no EquipPet takes the drop, the pet goes back to the slot it came from.
            if (!UITools.CallOnDrop<EquipPet>(pointer))
            {
                pointer.PetInfo = petInfo;
            }
        }
        // The agent is cleared and the panel moved back to its parent's origin, ready for the next
        // drag.
        petInfo = null;
        pointer = null;
        loader.url = null;
        loader.parent.displayObject.gameObject.transform.localPosition = Vector3.zero;
    }
}
