/*
 * Shows a hand pointer while this object's mesh is off screen: each frame the hand is set in front
 * of the main camera, turned to face it and mirrored toward the object's side. The hand hides when
 * the mesh is visible or this object is disabled.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public GameObject Hand = null;
    MeshRenderer r;
    void Start()
    {
        r = GetComponent<MeshRenderer>();
        // Update runs only once something enables this object again.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (r.isVisible)
        {
            Hand.SetActive(false);
        }
        else
        {

            Vector3 dir = Vector3.Cross(Camera.main.transform.forward, transform.position - Camera.main.transform.position);
            Vector3 scale = Hand.transform.localScale;
            // The sign of the cross product's y tells which side of the camera's view the object
            // lies on; a scale.x of -1 mirrors the hand to point the other way.
            scale.x = dir.y < 0 ? -1 : 1;
            Hand.transform.localScale = scale;
            Hand.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 0.8f;
            Hand.transform.LookAt(Camera.main.transform);

            Hand.transform.Rotate(Vector3.up * 180);

            Hand.SetActive(true);
        }
    }

    void OnDisable()
    {
        Hand.SetActive(false);
    }
}
