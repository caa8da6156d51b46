/*
 * Logs the name of anything that collides with this object or enters its trigger, marking each
 * line as collider or trigger. Start calls GetOrAddComponent for a CharacterController.
 */
using UnityEngine;

public class boxpettest : MonoBehaviour
{
	void Start ()
    {
	    CharacterController controller = gameObject.GetOrAddComponent<CharacterController>();
	    
	}
	void Update () {
	}
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.name + "+++++++++++++++++++++++++++++++++++++++++++++++++collider+++++++++");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name + "+++++++++++++++++++++++++++++++++++++++++++++++++trigger++++++++++");
    }
}
