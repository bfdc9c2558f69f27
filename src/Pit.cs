/*
 * Each physics step, kills the player if its box collider overlaps the player's hitbox; Die
 * ignores calls once the player is dead.
 */
using UnityEngine;

public class Pit : MonoBehaviour {
	
	private BoxCollider2D hbox;

	// Use this for initialization
	void Start () {
		hbox = GetComponent<BoxCollider2D>();
	}
	
	void FixedUpdate () {
		if (hbox.bounds.Intersects(GameController.instance.Player.HBox.bounds)) {
			GameController.instance.Player.Die();
		}
	}
}
