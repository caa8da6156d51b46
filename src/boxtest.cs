/*
 * Logs the names of colliding and triggering objects, and writes two test values at Start.
 */
using UnityEngine;

public class boxtest : MonoBehaviour
{
	void Start () {
	    float randomValue= Random.Range(0, 0);
	    Debug.Log(randomValue);
        float sample = 2.2999f;
        int count = 2;
	    // The "#0.0" format prints 2 as 2.0, so this logs zzz2.0.
	    Debug.Log("zzz"+count.ToString("#0.0"));
	}
    void Update()
    {
    }
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.name + "+++++++++++++++++++++++++++++++++++++++++++++++++collider" );
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name + "+++++++++++++++++++++++++++++++++++++++++++++++++trigger");
    }
}
