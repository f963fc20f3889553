/*
 * On any trigger contact, plays a splash effect and sound and then destroys this object; Player
 * reads Ammo from this component.
 */
using UnityEngine;

public class PickupObject : MonoBehaviour {

	public GameObject SplashParticle;
	public AudioClip Clip;

	public int Ammo = 5;
	public float Damage = 5f;

	void OnTriggerEnter(Collider other) {

		if(SplashParticle) {
			GameObject particleInstance = Instantiate(SplashParticle, transform.position, Quaternion.identity) as GameObject;

			SoundManager.GetInstance().PlaySound(Clip);

			// The splash instance is removed after one second.
			Destroy(particleInstance, 1f);
		}
		

		Destroy(gameObject);
	}
}
