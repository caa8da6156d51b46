/*
 * Pulses the material's "_OpacityPower" between 0 and its starting value in one-second ramps that
 * alternate direction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PayBorder : MonoBehaviour
{

    public GameObject border;
    private float start;
    private float border_a_range;
    private bool ligher = false;


    // Use this for initialization
    void Start()
    {
        start = Time.time;
        border = gameObject;

        border_a_range = border.GetComponent<Renderer>().material.GetFloat("_OpacityPower");
    }

    // Update is called once per frame
    void Update()
    {
        float value;
        // ligher starts false, so the first second fades out. With a starting value of 2, half a
        // second in gives 1. Lerp clamps t, so the value holds at the end until the flip.
        if (ligher)
        { value = Mathf.Lerp(0, border_a_range, (Time.time - start) / 1f); }
        else
        { value = Mathf.Lerp(border_a_range, 0, (Time.time - start) / 1f); }
        if (Time.time - start > 1)
        {
            start = Time.time;
            ligher = !ligher;
        }
        if (border != null && border.activeSelf)
        {
            border.GetComponent<Renderer>().material.SetFloat("_OpacityPower", value);
        }
    }
}
