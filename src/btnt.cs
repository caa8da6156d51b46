/*
 * Switches t3 between two fixed poses. Start places it at (1, 1, 11) turned 180 degrees about y.
 * Each call to t flips tf and moves it to (2, 1, 3) with no rotation, or back again.
 */
using UnityEngine;

public class btnt : MonoBehaviour
{
    public GameObject t3;
    private Vector3 t1 = new Vector3(1, 1, 11);
    private Vector3 t2 = new Vector3(2, 1, 3);
    private Vector3 r1 = new Vector3(0, 180, 0);

    private Vector3 r2 = new Vector3(0, 0, 0);

    private bool tf;
	void Start () {
	    t3.transform.position = t1;
        t3.transform.rotation = Quaternion.Euler(r1);
	    tf = false;
	}
	
	void Update () {
	    
	}

    public void t()
    {
        tf = !tf;
        if (tf)
        {
            t3.transform.position = t2;
            t3.transform.rotation = Quaternion.Euler(r2);
        }
        else
        {
            t3.transform.position = t1;
            t3.transform.rotation = Quaternion.Euler(r1);
        }
    }
}
