/*
 * Removes its object two seconds after it starts, so a one-off effect can play out.
 */
using UnityEngine;

public class BurstController : MonoBehaviour {
	
	void Start() {
		Destroy(gameObject, 2.0f);
	}
}
