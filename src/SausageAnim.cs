using UnityEngine;

/// <summary>
/// This component holds two fields and has no behaviour yet.
/// </summary>
public class SausageAnim : MonoBehaviour {

	float z = 0;
	float startZ = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
