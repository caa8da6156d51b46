/*
 * On each frame where GvrController.ClickButtonDown is true, swaps which of count1 and count2 is
 * active, based on count1's current state.
 */
using UnityEngine;

public class countdowntest : MonoBehaviour
{
    public GameObject count1;
    public GameObject count2;

    void Start ()
    {
	
	}
	
	void Update () {
	    if (GvrController.ClickButtonDown)
	    {
	        if (count1.activeSelf)
	        {
	            count1.SetActive(false);
                count2.SetActive(true);
	        }
	        else
	        {
                count1.SetActive(true);
                count2.SetActive(false);
            }
	    }
	}
}
