using UnityEngine;

public class ShadowGround : MonoBehaviour {
	public RenderTexture t;
	GameObject sunlight;
	// Use this for initialization
	void Start () {
		sunlight = GameObject.Find ("sun light");

		// Reading .material gives this renderer its own material instance, so t is shown only
		// here.
		GetComponent<Renderer> ().material.mainTexture = t;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI(){
	}
}
