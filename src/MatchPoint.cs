/*
 * Every second a marker child under "mask" steps to the next of four fixed x positions, cycling
 * through them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchPoint : MonoBehaviour {

    private GameObject point;
    private float[] x = new float[4] {-2.2f,-17f,-11.12f,-6.8f };
    private float start;
    private int i =0;
    // Use this for initialization
    void Start () {
        transform.localPosition = new Vector3(0, 0, 0.5f);
        point = transform.FindChild("mask").GetChild(0).gameObject;
        start = Time.time;
    }
	
	// Update is called once per frame
	void Update () {
        // For example, with start at 0, the first frame at or after 1 s puts the marker at -2.2,
        // sets i to 1 and resets start.
        if (Time.time - start >= 1)
        {
            Vector3 v = point.transform.localPosition;
            v.x = x[i];
            point.transform.localPosition = v;
            i++;
            if (i >= 4)
            {
                i = 0;
            }
            start = Time.time;
        }
	}
}
