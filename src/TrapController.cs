/*
 * Moving hazard: it scrolls with the buildings and copies slow motion to its animator. It removes
 * itself 50 units past the left edge, and otherwise kills the player when its box overlaps the
 * player's hitbox.
 */
using UnityEngine;

public class TrapController : MonoBehaviour {
	
	private BoxCollider2D hbox;
	private Animator anim;
	
	// Use this for initialization
	void Start () {
		hbox = GetComponent<BoxCollider2D>();
		anim = GetComponent<Animator>();
	}
	
	void FixedUpdate () {
		anim.SetFloat("slowmo", GameController.instance.SlowMo);
		transform.position -= new Vector3(80 * GameController.instance.GameSpeed * Time.fixedDeltaTime, 0);
		// On the step it is destroyed, the overlap is not checked.
		if (transform.position.x < -GameController.HWIDTH - 50) Destroy(gameObject);
		else if (hbox.bounds.Intersects(GameController.instance.Player.HBox.bounds)) {
			GameController.instance.Player.Die();
		}
	}
}
