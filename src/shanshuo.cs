/*
 * Makes the RawImage on this object blink by fading its alpha back and forth between 0 and 1, each
 * fade lasting oncetime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class shanshuo : MonoBehaviour {
    private RawImage image;
    private bool islight;
    private float lighttime;
    private float oncetime = 0.5f;
    void Start () {
        image = GetComponent<RawImage>();
        image.color = new Color(1, 1, 1, 0);
        lighttime = Time.time;
    }
	
	void Update ()
    {
	    Color col = image.color;
	    // Alpha follows the elapsed time over 0.5 s; for example, 0.25 s into a fade-in gives 0.5.
	    col.a = islight ? Mathf.Lerp(0f,1f,(Time.time - lighttime)/oncetime) : Mathf.Lerp(1f,0f,(Time.time - lighttime)/oncetime);
	    if (Time.time -lighttime >= oncetime)
	    {
	        islight = !islight;
            lighttime = Time.time;
	    }
	    image.color = col;
	}
}
