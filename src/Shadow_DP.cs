/*
 * Keeps a flat shadow under the Bip001 child of its parent. Each frame it copies that bone's local
 * x and z at a fixed height of 0.01, and shrinks the shadow uniformly as the bone rises above its
 * starting height.
 */
using UnityEngine;

public class Shadow_DP : MonoBehaviour {
	Vector3 scale;
	Transform Skeleton;
	float y;
	// Use this for initialization
	void Start () {
		scale = transform.localScale;
		// FindChild looks up Bip001 by name under the parent, so the shadow must sit beside that
		// bone in the hierarchy.
		Skeleton = transform.parent.FindChild ("Bip001");
		transform.localPosition = new Vector3(Skeleton.localPosition.x,0.01f,Skeleton.localPosition.z);
		y = Skeleton.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = new Vector3(Skeleton.localPosition.x,0.01f,Skeleton.localPosition.z);
		// Lerp clamps t to 0..1. At the start height the scale is the original x scale, half a
		// unit higher it is the midpoint, and one unit or more higher it is 0.01. Below the start
		// height t clamps to 0, which keeps the original scale.
		float f = Mathf.Lerp (scale.x, 0.01f, Skeleton.localPosition.y-y);
		transform.localScale = new Vector3 (f, f, f);
	}
}
