/*
 * Walks an enemy toward its player at Speed units a second, hurting the player once within
 * ReachDistance and then destroying itself; a touching PickupObject takes its Damage off Health,
 * and at zero the enemy scores and is destroyed.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public float Speed = 1f;
	public float Health = 10f;
	public float Damage = 5f;
	public float ReachDistance = 1f;

	/// <summary>
	/// Set by SetTarget; Update needs it.
	/// </summary>
	Player _target;

	public void SetTarget(Player target) {
		_target = target;
	}

	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, Speed * Time.deltaTime);

		// On reaching the player the enemy hurts them once and is gone.
		if(Vector3.Distance(transform.position, _target.transform.position) <= ReachDistance) {
			_target.Damage(Damage);
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		PickupObject item = other.GetComponent<PickupObject>();
		if(item == null) return;

		Health -= item.Damage;

		if(Health <= 0f) {
			ScoreManager.GetInstance().AddScore();
			Destroy(gameObject);
		}
	}
}
