/*
 * Scrolls a chimney left at the building rate of 80 per second times game speed, copies slow
 * motion to its animator, and destroys it 50 units past the left edge.
 */
using UnityEngine;

public class ChimneyController : MonoBehaviour {
	
	private Animator anim;
	
	void Start() {
		anim = GetComponent<Animator>();
	}
	
	void FixedUpdate() {
		anim.SetFloat("slowmo", GameController.instance.SlowMo);
		transform.position -= new Vector3(80 * GameController.instance.GameSpeed * Time.fixedDeltaTime, 0);
		if (transform.position.x < -GameController.HWIDTH - 50) Destroy(gameObject);
	}
}
