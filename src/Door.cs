using DG.Tweening;
using UnityEngine;

/// <summary>
/// The shop door: it swings open when the player arrives at the shop and shut elsewhere.
/// </summary>
public class Door : MonoBehaviour
{
    public void shop_open()
    {
        transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f);
    }

    public void shop_close()
    {
        transform.DOLocalRotate(Vector3.zero, 0.5f);
    }
}
