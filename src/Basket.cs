/*
 * Names the condiment prefab that this basket hands out; Program's level builder sets it.
 */
using UnityEngine;

public class Basket : MonoBehaviour {

	public GameObject Throwable;
}
