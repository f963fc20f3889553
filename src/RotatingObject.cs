/*
 * Spins this object about its local z axis at RotateSpeed degrees per second.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour {

	public float RotateSpeed = 5f;

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate(new Vector3(0f, 0f, RotateSpeed * Time.deltaTime));
	}
}
