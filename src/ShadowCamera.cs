/*
 * Places a shadow camera once at start. It moves onto the line from its grandparent transform
 * toward the "sun light" object, keeping its original distance from that target, turns to look at
 * the target, and then deactivates itself.
 */
using UnityEngine;

public class ShadowCamera : MonoBehaviour {
	Transform tar;
	Vector3 lightpos;
	float distance;
	float lightdis;
	// Use this for initialization
	void Start () {
		tar = transform.parent.parent;
		lightpos = GameObject.Find ("sun light").transform.position;
		distance = Vector3.Distance (tar.position, transform.position);
		lightdis = Vector3.Distance (tar.position, lightpos);

		// If the camera starts 5 units from the target and the light is 20 away, t is 0.25, a
		// quarter of the way to the light; Lerp clamps t at 1, so a camera farther away than the
		// light sits at the light.
		transform.position = Vector3.Lerp (tar.position, lightpos, distance / lightdis);
		transform.LookAt (tar);
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
