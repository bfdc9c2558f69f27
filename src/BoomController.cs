/*
 * Moves an effect left at 60 units per second times game speed, copies the slow-motion factor into
 * its animator, and destroys it 50 units past the left edge.
 */
using UnityEngine;

public class BoomController : MonoBehaviour {
	
	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void FixedUpdate () {
		anim.SetFloat("slowmo", GameController.instance.SlowMo);
		transform.position -= new Vector3(60 * GameController.instance.GameSpeed * Time.fixedDeltaTime, 0);
		if (transform.position.x < -GameController.HWIDTH - 50) Destroy(gameObject);
	}
}
