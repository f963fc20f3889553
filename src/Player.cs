/*
 * Handles picking up and throwing items while the screen is touched or Fire1 is held. The camera
 * ray first looks for a Basket within 5 units; a hit selects the basket's Throwable, loads its
 * ammo and shows a copy in the socket. With no basket hit, the selected item is thrown forward if
 * the fire timer and ammo allow. The socket copy is removed once ammo runs out, and Damage loads
 * scene 2 when health reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Player : MonoBehaviour {

	//NOTE: this is coupled with the Camera one must differentiate
	public Vector3 Spawnpoint;
	public GameObject SelectedObjectSocket;


	public float ThrowForce = 5f;
	public float Health = 20f;
	public float FireRate = 1f;


	GameObject _currentObject;
	GameObject _demoObject;

	int _ammo;
	float _fireTimer;

	void Start () {}
	
	void Update () {

		_fireTimer += Time.deltaTime;


		// PC/VR controls
		if(Input.touchCount > 0 || Input.GetButton("Fire1")) {

			GameObject pickupObject = GetPickupObject();
			if(pickupObject == null) {

				// With FireRate at 1 and the button held, this throws one item per second until
				// ammo reaches 0.
				if(_currentObject != null && _fireTimer >= FireRate && _ammo > 0) {
					GameObject throwableInstance = Instantiate(_currentObject.gameObject, Camera.main.transform.TransformPoint(Spawnpoint), Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f))) as GameObject;
					throwableInstance.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * ThrowForce, ForceMode.Impulse);
					
					_ammo--;
					_fireTimer = 0f;
				}
			} else {
				_currentObject = pickupObject;
				_ammo = _currentObject.GetComponent<PickupObject>().Ammo;

				

				// Any earlier socket copy is destroyed first, so only one is shown.
				if(SelectedObjectSocket.transform.childCount > 0)
					Destroy(SelectedObjectSocket.transform.GetChild(0).gameObject);

				// The copy loses its Rigidbody and BoxCollider so it does not fall or collide,
				// then is moved onto the socket and parented to follow it.
				GameObject socketInstance = Instantiate(_currentObject.gameObject, SelectedObjectSocket.transform.localPosition, Quaternion.identity) as GameObject;
				Destroy(socketInstance.GetComponent<Rigidbody>());
				Destroy(socketInstance.GetComponent<BoxCollider>());

				socketInstance.transform.position = SelectedObjectSocket.transform.position;
				socketInstance.transform.SetParent(SelectedObjectSocket.transform);

				

			}
			
		}
		
		if(_ammo <= 0 && SelectedObjectSocket.transform.childCount > 0)
			Destroy(SelectedObjectSocket.transform.GetChild(0).gameObject);
	}

	GameObject GetPickupObject() {
		RaycastHit hit;

		if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 5f)){

			if(hit.transform.CompareTag("Basket")) {

				return hit.transform.GetComponent<Basket>().Throwable;
			}
		}

		return null;
	}

	void OnDrawGizmosSelected() {
		Gizmos.DrawSphere(Camera.main.transform.TransformPoint(Spawnpoint), 0.05f);
	}

	void OnDrawGizmos() {
		Gizmos.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * 1f);
	}

	public void Damage(float damage) {
		Health -= damage;

		if(Health <= 0f) {
			Debug.Log("Player dead");

			SceneManager.LoadScene(2);
		}
	}
}
